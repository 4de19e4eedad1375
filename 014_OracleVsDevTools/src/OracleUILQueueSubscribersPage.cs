using System.Data;
using System.ComponentModel;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Forms;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class is a FACADE to the subscribers page object.
    /// This also wraps the underlying Subscribers System.Windows.Forms.Control 
    /// object and hide away all VSIP implementations.
	/// </summary>
	public class OracleUILQueueSubscribersPage : OracleUILTabPageBase
	{
        private OracleUILQueueDesigner m_uilQueueDesigner;

        /// <summary>
        /// Create a tab for the Designer.
        /// </summary>
        public OracleUILQueueSubscribersPage(OracleUILDocDataBase doc)
        : base(doc)
        {
            // The document must be an OracleUILQueueDesigner. Any other type throws
            // InvalidCastException here.
            m_uilQueueDesigner = (OracleUILQueueDesigner)doc;
            UIVTabPage = new OracleUIVQueueSubscribersPage(this);
        }

        public DataSet DataSet
        {
            get
            {
                // The designer's own DataSet is returned, so edits made through this page change
                // the designer's data.
                return m_uilQueueDesigner.DataSet;
            }
        }


        /// <summary>
        /// Dispose the Designer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    } // OracleUILQueueSubscribersPage
}
