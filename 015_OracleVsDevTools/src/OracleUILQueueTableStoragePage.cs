using System.Data;
using Oracle.Management.Omo;

namespace   Oracle.VsDevTools
{
	/// <summary>
	/// The Storage tab for the Table designer. This tab contains all of the storage related DDL for
	/// the table.
	/// </summary>
	public class OracleUILQueueTableStoragePage : OracleUILTabPageBase
	{
		// keep a variable that refers to the parent document
        private OracleUILQueueDesignerBase m_uilQueueDesignerBase;
        public OracleUILQueueTableStoragePage(OracleUILDocDataBase doc)
            : base(doc)
        {
            // The cast requires the document to be an OracleUILQueueDesignerBase; any other type
            // throws here.
            m_uilQueueDesignerBase = (OracleUILQueueDesignerBase)doc;

            // create the View Presenter for this Designer Page
            UIVTabPage = new OracleUIVQueueTableStorageTabPage(this);
        }        

		/// <summary>
		/// Free up any resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            base.Dispose(disposing);
        }
        #region Properties

        public DataSet DataSet
        {
            // The data set is read through the parent document on each access, so it always
            // reflects that document's current DataSet.
            get { return m_uilQueueDesignerBase.DataSet; }
        }
		#endregion
	}
}
//namespace
