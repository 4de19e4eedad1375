using System.Data;
using System.Windows.Forms;
using Oracle.Management;
using ODT_Oracle = Oracle.Management.Omo;
using ODTUtils_Oracle = Oracle.Management.Omo.Utils;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class provides the subscribers page class for the queue designer.
	/// </summary>
	public class OracleUILQueueSubscribersPage : OracleUILTabPageBase
	{
		OracleUILQueueDesigner m_uilQueueDesigner;
			
		/// <summary>Constructor of OracleUILQueueSubscribersPage class.</summary>
		public OracleUILQueueSubscribersPage(OracleUILDocDataBase doc) : base(doc)
		{
			// The cast throws if the document is not an OracleUILQueueDesigner, so this page only
			// works with a queue designer.
			m_uilQueueDesigner = (OracleUILQueueDesigner)doc;
			UIVTabPage = new OracleUIVQueueSubscribersPage(this);
		}

		/// <summary>
		/// This is the designer's own DataSet, not a copy, so edits made on this page go straight
		/// into the designer's data.
		/// </summary>
		public DataSet DataSet 
		{
			get {return m_uilQueueDesigner.DataSet;}
		}

		/// <summary>Release resources when garbage collected.</summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
	}
}
