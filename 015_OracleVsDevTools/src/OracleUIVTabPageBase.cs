/*
 * Base tab page for these property pages. It holds the UIL page whose document caption titles
 * error dialogs, and an owning tab control that stays null until set through TabControl.
 * InitializeControls and InitializeControlsFromResource are empty hooks for subclasses to
 * override. ShowErrorDialog shows an OK-only message box; on any exception it asserts and writes
 * the exception to debug output instead of rethrowing.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    public class OracleUIVTabPageBase : TabPage
    {
        private OracleUIVTabControlBase m_tc;
        private OracleUILTabPageBase    m_uil;

        public OracleUIVTabPageBase(OracleUILTabPageBase uil)
        {
            this.m_uil = uil;
            this.m_tc = null;
        }

        public virtual void InitializeControls()
        {
        }

        public virtual void InitializeControlsFromResource()
        {
        }

        public OracleUIVTabControlBase TabControl
        {
            get
            {
                return m_tc;
            }
            set
            {
                m_tc = value;
            }
        }

        protected void ShowErrorDialog(
            OracleRESStr str, params object[] args)
        {
            this.ShowErrorDialog(
                OracleSVCRes.GetString (str),
                args);
        }

        protected void ShowErrorDialog(
            string text, params object[] args)
        {
            OracleSVCDbg.Assert (
                text != null,
                "text cannot be null");

            try
            {
                // Without arguments the text is shown as is, so braces in it are not read as
                // format items.
                if (args.Length > 0)
                {
                    text = String.Format(text, args);
                }

                OracleUILGlobal.VSGPkg.ShowMessageBox(m_uil.Doc.Caption, text, 0,
                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            catch (Exception e)
            {
                OracleSVCDbg.Assert(false, "Unexpected exception.");
                OracleSVCDbg.WriteLine(e);
            }
        }
    }
}
