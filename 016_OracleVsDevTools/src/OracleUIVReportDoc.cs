using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using IOLEServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Summary description for OracleUIReportDoc.
	/// </summary>
	internal class OracleUIVReportDoc : OracleUIVDocViewBase
	{
        protected Guid m_ctxMenuGuid;           // guidCmdSet for the ctx menu
        protected int m_ctxMenuId;              // Id for the ctx menu

		/// <summary>
		/// The caption comes from the resources. The context menu's command set and ID are fixed
		/// here and exposed read-only through CtxMenuGuid and CtxMenuId.
		/// </summary>
		public OracleUIVReportDoc(OracleUILReportDoc uilReportDoc)
            : base(uilReportDoc)
		{
			ViewCaption = OracleSVCRes.GetString(OracleRESStr.CaptionReport);
        
            // Init the ctx menu
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4194;
        }

        /// <summary>
        /// guidCmdSet for the ctx menu
        /// </summary>
        public Guid CtxMenuGuid
        {
            get { return m_ctxMenuGuid; }
        }

        /// <summary>
        /// Id for the ctx menu
        /// </summary>
        public int CtxMenuId
        {
            get { return m_ctxMenuId; }
        }

        protected override OracleVSGDocViewBase CreateVSGDocView()
        {
            return new OracleVSGReportView(this);
        }

		/// <summary>
		/// Calls the base overload with false.
		/// </summary>
		protected override void OnInitCmdTarget()
		{
			OnInitCmdTarget(false);
		}
    }
}
