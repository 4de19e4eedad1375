/*
 * Binds a queue options tab page to its owning document: the constructor keeps the document as a
 * queue designer and attaches a new view page built around this object, and DataSet reads through
 * that designer.
 */
using System;
using System.Data;
using System.Windows.Forms;

//ODT dependencies

namespace Oracle.VsDevTools
{
    public class OracleUILQueueOptionsPage : OracleUILTabPageBase
    {
        OracleUILQueueDesigner m_uilQueueDesigner;
        public OracleUILQueueOptionsPage(OracleUILDocDataBase doc)
            : base(doc)
        {
            // The cast throws InvalidCastException if the document is any OracleUILDocDataBase
            // subtype other than OracleUILQueueDesigner.
            m_uilQueueDesigner = (OracleUILQueueDesigner)doc;
            base.UIVTabPage = new OracleUIVQueueOptionsTabPage(this);
        }

        public DataSet DataSet
        {
            get
            {
                // Not cached: each read goes back to the designer, so a DataSet it replaces later
                // is seen here.
                return m_uilQueueDesigner.DataSet;
            }
        }

        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion
    }
}
