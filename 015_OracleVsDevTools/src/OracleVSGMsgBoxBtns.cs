/*
 * Pairs each Visual Studio shell OLEMSGBUTTON style with the buttons it shows, listed in the order
 * given for that style. Seven fixed combinations are exposed as static read-only instances.
 * Because the constructor is private, no other combinations can be created. The constructor's
 * assignments sit between debug enter and exit trace calls. The finally block makes the exit trace
 * run even if something throws.
 */
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
	public class OracleVSGMsgBoxBtns
	{
		///////////////////////////////////////////////////////////////////////
		// Static Section

		public readonly OLEMSGBUTTON OleMsgButton;
		/// <summary>
		/// The buttons for OleMsgButton, in the same order as the style's name lists them.
		/// </summary>
		public readonly OracleVSGMsgBoxBtn[] Buttons;

		private OracleVSGMsgBoxBtns(OLEMSGBUTTON oleMsgButton, OracleVSGMsgBoxBtn[] buttons)
		{
            // The try/finally pairs every enter trace with an exit trace.
            OracleSVCDbg.EnterFxn();
            try
            {
                OleMsgButton = oleMsgButton;
                Buttons = buttons;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
		}

        /// <summary>
        /// Each instance is created once, when the class is first used, and shared by every caller.
        /// </summary>
        public static readonly OracleVSGMsgBoxBtns AbortRetryIgnore = new OracleVSGMsgBoxBtns(
			OLEMSGBUTTON.OLEMSGBUTTON_ABORTRETRYIGNORE,
			new OracleVSGMsgBoxBtn[]{
				OracleVSGMsgBoxBtn.Abort,
				OracleVSGMsgBoxBtn.Retry,
				OracleVSGMsgBoxBtn.Ignore
            });

        public static readonly OracleVSGMsgBoxBtns Ok = new OracleVSGMsgBoxBtns(
			OLEMSGBUTTON.OLEMSGBUTTON_OK,
			new OracleVSGMsgBoxBtn[]{
				OracleVSGMsgBoxBtn.Ok
            });

        public static readonly OracleVSGMsgBoxBtns OkCancel = new OracleVSGMsgBoxBtns(
			OLEMSGBUTTON.OLEMSGBUTTON_OKCANCEL,
			new OracleVSGMsgBoxBtn[]{
				OracleVSGMsgBoxBtn.Ok,
				OracleVSGMsgBoxBtn.Cancel
            });

        public static readonly OracleVSGMsgBoxBtns RetryCancel = new OracleVSGMsgBoxBtns(
			OLEMSGBUTTON.OLEMSGBUTTON_RETRYCANCEL,
			new OracleVSGMsgBoxBtn[]{
				OracleVSGMsgBoxBtn.Retry,
				OracleVSGMsgBoxBtn.Cancel
            });

        public static readonly OracleVSGMsgBoxBtns YesNo = new OracleVSGMsgBoxBtns(
			OLEMSGBUTTON.OLEMSGBUTTON_YESNO,
			new OracleVSGMsgBoxBtn[]{
				OracleVSGMsgBoxBtn.Yes,
				OracleVSGMsgBoxBtn.No
            });

        public static readonly OracleVSGMsgBoxBtns YesNoCancel = new OracleVSGMsgBoxBtns(
			OLEMSGBUTTON.OLEMSGBUTTON_YESNOCANCEL,
			new OracleVSGMsgBoxBtn[]{
				OracleVSGMsgBoxBtn.Yes,
				OracleVSGMsgBoxBtn.No,
				OracleVSGMsgBoxBtn.Cancel
            });

        /// <summary>
        /// The only set with four buttons, where YesAll sits between Yes and No.
        /// </summary>
        public static readonly OracleVSGMsgBoxBtns YesAllNoCancel = new OracleVSGMsgBoxBtns(
			OLEMSGBUTTON.OLEMSGBUTTON_YESALLNOCANCEL,
			new OracleVSGMsgBoxBtn[]{
				OracleVSGMsgBoxBtn.Yes,
				OracleVSGMsgBoxBtn.YesAll,
				OracleVSGMsgBoxBtn.No,
				OracleVSGMsgBoxBtn.Cancel
            });
	}
}
