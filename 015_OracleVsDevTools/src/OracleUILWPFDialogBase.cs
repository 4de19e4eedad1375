using System;
using Oracle.VsDevTools;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Models the controller that drives the WPF views derived from OracleUIVWPFDialogBase.
    /// It provides a Run() method which does the following:
    /// uivDialog.ShowDialog();
    /// if user cancelled, throw new OracleIntEx(OracleIntExType.UserCancel);
	/// </summary>
	public abstract class OracleUILWPFDialogBase
	{
        private OracleUIVWPFDialogBase m_uivDialog;
        private bool m_cancelled;
        
        public OracleUILWPFDialogBase()
        {
            m_cancelled = false;
        }

        public OracleUIVWPFDialogBase UIVDialog
        {
            get
            {
                return m_uivDialog;
            }
            set
            {
                m_uivDialog = value;
            }
        }
        
        public bool Cancelled
        {
            get
            {
                return m_cancelled;
            }
        }

        protected void SetCancelled(bool value)
        {
            m_cancelled = value;
        }
        
        /// <summary>
        /// Cancelled is reset on every run, so a controller can be run again after a cancel.
        /// PostRun must call SetCancelled(true) for a cancel to surface as a UserCancel exception.
        /// </summary>
        public virtual void Run()
        {
            m_cancelled = false;
            PreRun();
            // A subclass must assign UIVDialog, either beforehand or in PreRun, because PreRun
            // runs before this check.
            OracleSVCDbg.ThrowIf(m_uivDialog == null);
            bool? result = m_uivDialog.ShowModal();
            PostRun(result);
            if (m_cancelled)
            {
                throw new OracleIntEx(OracleIntExType.UserCancel);
            }
        }

        protected virtual void PreRun()
        {
        }
        
        protected virtual void PostRun(bool?result)
        {
        }
        
        /// <summary>
        /// Called to write lines to the output pane. 
        /// </summary>
        /// <param name="outputPaneStrings">Double array of
        /// output strings. The first element is treated as a header string;
        /// the second element is treated as data. A trailing header without
        /// a data element is written on its own.</param>
        public void WriteToOutputPane(string[] outputPaneStrings)
        {
            if (outputPaneStrings == null)
            {
                return;
            }
            // The index advances inside the body: two per header/data pair, one for a trailing
            // lone header. For example, five strings give two pairs plus one header with no
            // footer.
            for (int i = 0; i < outputPaneStrings.Length; )
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(outputPaneStrings[i]);
                
                // See if the array has enough data
                if (++i < outputPaneStrings.Length)
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(outputPaneStrings[i]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    i++;
                }
            }
        }

        /// <summary>
        /// Handle an error; forwards Message to HandleError
        /// </summary>
        /// <param name="errorString">Error message</param>
        /// <param name="title">Title of messagebox (resourceid)</param>
        public void HandleError(string errorString, OracleRESStr title)
        {
            HandleError(errorString, title, null);
        }

        /// <summary>
        /// Handle an error, using the message provided
        /// </summary>
        /// <param name="errorString">Error message</param>
        /// <param name="title">Title of messagebox (resourceid)</param>
        public void HandleError(string errorString, OracleRESStr title, System.Windows.Forms.IWin32Window owner)
        {
            if (errorString == null)
            {
                return;
            }
            // The output pane always logs the failure summary and message, even when a message box
            // is also shown.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorString);
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            
            // Use the owned message box so that the dialog boxes don't get thrown behind 
            // the parent window.
            if (owner != null)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(owner,OracleSVCRes.GetString(title), errorString, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxDefaultButton.Button1);           
            }
            else
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(title), errorString, (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
        }

	}
}
