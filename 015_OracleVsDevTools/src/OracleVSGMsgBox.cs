namespace Oracle.VsDevTools
{
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using DlgResult = System.Windows.Forms.DialogResult;

    /// <summary>
    /// This Message Box Button class defines wrappers for button names.
    /// It is used only in conjuction with the Oracle.VsDevTools.OracleVSGMsgBox class.
    /// </summary>
    public class OracleVSGMsgBoxBtn
    {
        public readonly DlgResult DialogResult;
        public readonly bool ToAll;

        /// <summary>
        /// The constructor is private, so only the fixed instances below exist. They can be
        /// compared by reference.
        /// </summary>
        private OracleVSGMsgBoxBtn(DlgResult dialogResult, bool toAll )
        {
            OracleSVCDbg.EnterFxn();
            try
            {
                DialogResult = dialogResult;
                ToAll = toAll;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }

        }

        /// <summary>
        /// YesAll shares DialogResult.Yes with Yes. Only ToAll tells the two apart.
        /// </summary>
        public static readonly OracleVSGMsgBoxBtn
            Abort = new OracleVSGMsgBoxBtn(DlgResult.Abort, false),
            Retry = new OracleVSGMsgBoxBtn(DlgResult.Retry, false),
            Ignore = new OracleVSGMsgBoxBtn(DlgResult.Ignore, false),
            Ok = new OracleVSGMsgBoxBtn(DlgResult.OK, false),
            Cancel = new OracleVSGMsgBoxBtn(DlgResult.Cancel, false),
            Yes = new OracleVSGMsgBoxBtn(DlgResult.Yes, false),
            No = new OracleVSGMsgBoxBtn(DlgResult.No, false),
            YesAll = new OracleVSGMsgBoxBtn(DlgResult.Yes, true);
    }

    /// <summary>
    /// This Message Box Icon class defines wrappers for different kinds of icons.
    /// It is used only in conjuction with the Oracle.VsDevTools.OracleVSGMsgBox class.
    /// </summary>
    public class OracleVSGMsgBoxIcon
    {
        public readonly OLEMSGICON OleMsgIcon;

        /// <summary>
        /// The constructor is private, so only the fixed icon instances below exist.
        /// </summary>
        private OracleVSGMsgBoxIcon(OLEMSGICON oleMsgIcon)
        {
            OracleSVCDbg.EnterFxn();
            try
            {
                OleMsgIcon = oleMsgIcon;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }

        public static readonly OracleVSGMsgBoxIcon
            NoIcon = new OracleVSGMsgBoxIcon(OLEMSGICON.OLEMSGICON_NOICON),
            Critical = new OracleVSGMsgBoxIcon(OLEMSGICON.OLEMSGICON_CRITICAL),
            Query = new OracleVSGMsgBoxIcon(OLEMSGICON.OLEMSGICON_QUERY),
            Warning = new OracleVSGMsgBoxIcon(OLEMSGICON.OLEMSGICON_WARNING);
    }

}
