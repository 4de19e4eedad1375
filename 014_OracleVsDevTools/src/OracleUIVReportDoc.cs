using System;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Represents the view adaptor for report documents.
	/// </summary>
	internal class OracleUIVReportDoc : OracleUIVDocViewBase
	{
		protected Guid m_ctxMenuGuid;
		protected int m_ctxMenuId;

		#region Constructors

		public OracleUIVReportDoc(OracleUILReportDoc uilReportDoc) : base(uilReportDoc)
		{
			ViewCaption = OracleSVCRes.GetString(OracleRESStr.CaptionReport);

			// The command set and the id together name the context menu that CtxMenuGuid and
			// CtxMenuId report for this view.
			m_ctxMenuGuid = OracleRESSat.guidCmdSet;
			m_ctxMenuId   = 4194;
		}

		#endregion

		#region Properties

		public Guid CtxMenuGuid { get { return m_ctxMenuGuid; } }
		public int CtxMenuId    { get { return m_ctxMenuId; } }

		#endregion

		///
		/// Creates a VSG DocView object that is compatible with this view adaptor.
		///
		protected override OracleVSGDocViewBase CreateVSGDocView()
		{
			return new OracleVSGReportView(this);
		}

		/// <summary>
		/// Forwards to the overload with false; what that flag changes is defined in the base
		/// class.
		/// </summary>
		protected override void OnInitCmdTarget()
		{
			OnInitCmdTarget(false);
		}
	}
}
