/*
 * Ties a queue designer document to its table options tab. The constructor casts the document to
 * OracleUILQueueDesignerBase, so any other document type throws InvalidCastException. It then
 * creates the UIV page with this object as its owner. DataSet reads through to the designer
 * document on each get.
 */
using System.Data;


namespace Oracle.VsDevTools
{
    public class OracleUILQueueTableOptionsPage : OracleUILTabPageBase
    {
        private OracleUILQueueDesignerBase m_uilDocData = null;

        #region Constructor

        public OracleUILQueueTableOptionsPage(OracleUILDocDataBase doc)
            : base(doc)
        {
            m_uilDocData = (OracleUILQueueDesignerBase)doc;
            this.UIVTabPage = new OracleUIVQueueTableOptionsPage(this);
        }


        #endregion

        #region Private Methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            return;
        }

        #endregion
        #region Public Properties
        public DataSet DataSet
        {
            get
            {
                return m_uilDocData.DataSet;
            }
        }

        #endregion
    }
}
