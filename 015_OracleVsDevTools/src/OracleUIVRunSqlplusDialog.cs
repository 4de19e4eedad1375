/*
 * Drives a Windows Forms dialog that runs one or more SQL*Plus script files, given as a
 * semicolon-separated list, against a connection picked from a combo box. The logic-layer object
 * m_uilDialog does the work and reports back through AsyncCmdCompleted and ExecuteError. Run
 * passes the connection name and file list to ExecuteScript. Once StartTimer runs, a WinForms
 * timer polls AsyncCmdCompleted, cycles the progress bar and, when the command finishes, restores
 * the controls and reports any error code. When a script needs a value, GetInputValue marshals
 * GetInputValueMethod onto the UI thread to show the prompt, then sleeps in a loop until the OK
 * button (captioned Continue during a run) sets m_bContinue or a cancel sets m_bCancel. Only the
 * constructor that takes the logic-layer object sets m_uilDialog, and the connection lookups and
 * the Run and Cancel handlers all call through it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using System.IO;
using Oracle.VsDevTools.DDEX_Interface;
using System.Threading;
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Oracle Visual Developer Package - Run SQL*Plus Script object view layer class
    /// </summary>
    internal class OracleUIVRunSqlplusDialog: OracleUIVDialogBase
    {
        /// <summary>
        /// Holds the file group box. It is disabled while a script waits for input so the file list
        /// cannot change mid-run, and StopTimer and ResetControls enable it again.
        /// </summary>
        private System.Windows.Forms.Panel m_fileInfoPanel;
        /// <summary>
        /// Holds the connection group box. It is locked and unlocked together with m_fileInfoPanel.
        /// </summary>
        private System.Windows.Forms.Panel m_connInfoPanel;
        /// <summary>
        /// Holds the prompt label and input text box. It is enabled only while GetInputValueMethod
        /// is collecting a value for the running script.
        /// </summary>
        private System.Windows.Forms.Panel m_userInputPanel;
        private System.Windows.Forms.Panel m_statusStripPanel;
        private System.Windows.Forms.Button m_helpButton;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.GroupBox m_userInputGroupBox;
        private System.Windows.Forms.Label m_specifyParamValueLabel;
        private System.Windows.Forms.TextBox m_userInputTextBox;
        private System.Windows.Forms.GroupBox m_connInfoGroupBox;
        private System.Windows.Forms.Label m_specifyConnLabel;
        private System.Windows.Forms.Button m_newConnButton;
        private System.Windows.Forms.ComboBox m_connlistComboBox;
        /// <summary>
        /// Has a single root node with one empty child. Expanding or collapsing the root shows or
        /// hides m_connStringTextBox.
        /// </summary>
        private System.Windows.Forms.TreeView m_connStringTreeView;
        /// <summary>
        /// Read-only display of the connection string for the selected connection. Its being
        /// non-empty is one of the conditions the file text handler checks before enabling Run.
        /// </summary>
        private System.Windows.Forms.TextBox m_connStringTextBox;
        private System.Windows.Forms.GroupBox m_fileInfoGroupBox;
        private System.Windows.Forms.Label m_fileInfoLabel;
        private System.Windows.Forms.Button m_browseButton;
        private System.Windows.Forms.TextBox m_fileNameTextBox;
        /// <summary>
        /// Drives the progress animation and polls the logic layer for completion. Its ticks run on
        /// the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        /// <summary>
        /// Logic-layer object queried for connection names and strings, and used to start and
        /// cancel execution and to read completion state. Only the constructor that takes it sets
        /// this field.
        /// </summary>
        private OracleUILRunSqlplusDialog m_uilDialog;
        /// <summary>
        /// Trimmed connection name from the last Run. ResetControls reselects it after reloading
        /// the list.
        /// </summary>
        private string m_initialConnName = string.Empty;
        /// <summary>
        /// Trimmed file list from the last Run. ResetControls puts it back into the file text box.
        /// </summary>
        private string m_initialFileName = string.Empty;
        /// <summary>
        /// Default Run caption, overwritten by the resource string in InitializeFromResourceFile.
        /// StopTimer and ResetControls put it back on the OK button.
        /// </summary>
        private string m_strBtnCaptionRun = "&Run";        
        /// <summary>
        /// Caption the OK button shows while a script is running, when a click releases a pending
        /// input prompt instead of starting a new run.
        /// </summary>
        private string m_strBtnCaptionContinue = "Co&ntinue";        
        /// <summary>
        /// Set after a cancel is issued, and read by the GetInputValue wait loop, which runs on
        /// another thread. StartTimer clears it for the next run.
        /// </summary>
        private bool m_bCancel;
        /// <summary>
        /// Set by the OK handler, or by the cancel handler when the user declines to cancel, to
        /// release the GetInputValue wait loop. GetInputValue resets it before and after each wait.
        /// </summary>
        private bool m_bContinue;
        /// <summary>
        /// True only while GetInputValue is waiting. While it is set, the Cancel button asks for
        /// confirmation before cancelling.
        /// </summary>
        private bool m_bGetInputValue;
        private string m_msgStrCanceledByUser;        
        /// <summary>
        /// Current progress bar value. During a run it cycles 1..98. Zero means stopped, and both
        /// progress helpers return early at zero.
        /// </summary>
        private int m_progressComplete;        
        private System.Windows.Forms.ProgressBar m_progressBar;        
        /// <summary>
        /// Paths longer than this many characters are shortened before they appear in the
        /// path-too-long message, for example first 20 characters plus "...".
        /// </summary>
        private int m_AllowedPathLengthForDisplay = 20;

        /// <summary>
        /// Constructor - Initialize needed objects and controls
        /// </summary>
        public OracleUIVRunSqlplusDialog()
        {
            // Builds only the controls. It does not set m_uilDialog, load resource captions or
            // fill the connection list.
            InitializeComponent();
        }

        /// <summary>
        /// Process F1 help event
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">Help Event params</param>
        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            // Launch the F1 help for this dialog
            try
            {
                // Uses the help keyword shared with the Help button, through the base class
                // helper.
                DisplayF1Help("Oracle.ODT.VSDevTools.Run_SQLPlus_Script_Dialog");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // Leaving Handled false when help fails lets the help request continue to other
                // handlers. Handled becomes true only on the success path below.
                e.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRunSqlplusDialog.OnHelpRequested",
                    "Exception when launching F1 help for the Run Sqlplus dialog", 0, ex);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Process closing event for form
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">DialogClosing event params</param>
        private void OnClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            //This is for scenarios when someone does ALT+F4 or closes the dialog through the system menu on the dimalog
            if (this.DialogResult == DialogResult.Cancel)
            {
                // A Cancel result here means the form is closing through ALT+F4 or the system
                // menu. Forwarding the FormClosingEventArgs lets the cancel handler recognise that
                // case by its type and veto the close.
                OnCancelButton_Click(sender, e);
            }
        }

        /// <summary>
        /// Help button clicked
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">Args</param>
        private void OnHelpButton_Click(object sender, EventArgs e)
        {
            // Launch the help for this dialog
            try
            {
                // Same help keyword as the F1 path. A failure is logged but not shown to the user.
                DisplayF1Help("Oracle.ODT.VSDevTools.Run_SQLPlus_Script_Dialog");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRunSqlplusDialog.OnHelpButton_Click",
                    "Exception when launching help for the Run Sqlplus dialog by clicking the Help Button", 0, ex);                
                return;
            }
        }

        /// <summary>
        /// Process dialog closing event
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">DialogClosing event params</param>
        private void DialogClosing(object sender, CancelEventArgs e)
        {
            // Set the dialog data output 
            if (DialogResult == DialogResult.OK)
            {                
                // An OK result lets the close go ahead. Any other result is turned into Cancel
                // below.
                e.Cancel = false;
                return;
            }

            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Browse button clicked
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">Args</param>
        private void OnBrowseButton_Click(object sender, EventArgs e)
        {
            // Works out a starting folder and file name for the open dialog from whatever is
            // already typed. A multi-file list gets neither.
            string strFilePath = m_fileNameTextBox.Text;
            string strInitialFolder = null;
            bool useDefaultDirForFullDlg = false;

            //Remove any repeating ;'s from the file list
            //if we end up here with a repeated ';', subsequent calls to
            //Directory.Exists and File.Exists will return false
            if (strFilePath != null && strFilePath.Length > 0)
            {                                
                // Collapses runs of separators. For example "a.sql;;b.sql;" becomes
                // "a.sql;b.sql;", and the trailing ";" is removed next, giving "a.sql;b.sql".
                Regex pattern = new Regex(";+", RegexOptions.IgnoreCase);
                strFilePath = pattern.Replace(strFilePath, ";");

                if (strFilePath.EndsWith(";"))
                {
                    strFilePath = strFilePath.Remove(strFilePath.Length-1,1);
                }

                // Any ';' left means several files are listed. In that case the path lookup is
                // skipped, and the dialog opens without a preset file name or initial folder.
                useDefaultDirForFullDlg = !(strFilePath.IndexOf(';') == -1);
            }

            if (!useDefaultDirForFullDlg && strFilePath != null && strFilePath.Length > 0)
            {
                try
                {
                    // An invalid path throws here and is logged below. The open dialog still
                    // appears, using the unmodified text as its file name.
                    FileInfo fi = new FileInfo(strFilePath);

                    // Only a positive attribute value is trusted. Otherwise the typed text passes
                    // through unchanged as the dialog's file name with no initial folder.
                    if (fi.Attributes > 0)
                    {
                        //Check if it is a Directory
                        if (((fi.Attributes & FileAttributes.Directory).Equals(FileAttributes.Directory)))
                        {
                            // A folder becomes the initial directory with no file preselected.
                            strInitialFolder = strFilePath;
                            strFilePath = null;
                        }
                        else
                        {
                            // An existing file is split into its folder, which becomes the initial
                            // directory, and its bare name, which is preselected.
                            strInitialFolder = fi.DirectoryName;
                            strFilePath = fi.Name;
                        }
                    }
                }
                catch (Exception exc)
                {
                    OracleSVCDbg.WriteLine(exc);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUIVRunSqlplusDialog.OnBrowseButton_Click",
                        "Exception when processing Browse button click in the Run Sqlplus dialog", 0, exc);
                }
            }

            // Multiselect is on, so several scripts can be picked at once. The files must exist,
            // and "sql" is appended when no extension is typed.
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Filter = OracleSVCRes.GetString(OracleRESStr.QueryFileFilter);
            fileDlg.FilterIndex = 1;
            fileDlg.RestoreDirectory = true;
            fileDlg.Multiselect = true;
            fileDlg.CheckFileExists = true;
            fileDlg.CheckPathExists = true;
            fileDlg.AddExtension = true;
            fileDlg.DefaultExt = "sql";
            fileDlg.Title = OracleSVCRes.GetString(OracleRESStr.BrowseDialogTitleForAssembly);

            if (!useDefaultDirForFullDlg && strFilePath != null)
            {
                fileDlg.FileName = strFilePath;
            }
            
            if (strInitialFolder != null)
            {
                fileDlg.InitialDirectory = strInitialFolder;
            }

            // Starts as None so that a ShowDialog failure leaves the file text box unchanged.
            System.Windows.Forms.DialogResult   resOpenDlg = System.Windows.Forms.DialogResult.None;
            
            try
            {
                resOpenDlg = fileDlg.ShowDialog();
            }
            catch (Exception exDlg)
            {
                // A failure to open the dialog is both logged and shown to the user in a critical
                // message box.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRunSqlplusDialog.OnBrowseButton_Click",
                    "Exception when launching Open File Dialog from the Run Sqlplus dialog", 0, exDlg);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
                    exDlg.Message, 0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }

            // Set the text from the selected files
            if (resOpenDlg == System.Windows.Forms.DialogResult.OK)
            {
                // Clearing the text raises TextChanged, which disables Run until the rebuilt list
                // is assigned.
                m_fileNameTextBox.Text = string.Empty;

                int cFilesCount = fileDlg.FileNames.Length;
                if (cFilesCount > 0)
                {
                    //Reserve enough size for list of files
                    StringBuilder strbldrFilePathsForDisplay = new StringBuilder((cFilesCount * 260) + cFilesCount);
                    for (int index = 0; index < cFilesCount; index++)
                    {
                        // Every name is followed by ';'. The last one is stripped below, so two
                        // picks give "C:\x\a.sql;C:\x\b.sql".
                        strbldrFilePathsForDisplay.AppendFormat("{0};", fileDlg.FileNames[index]);
                    }

                    string strBuffer = strbldrFilePathsForDisplay.ToString();
                    strBuffer = strBuffer.Remove(strBuffer.Length-1, 1);
                    m_fileNameTextBox.Text = strBuffer;
                }
            }
        }

        /// <summary>
        /// Process file name text box text changed event
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">file name text box text changed event params</param>
        private void OnFileNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Run is enabled only when a file list, a connection name and a resolved connection
            // string are all present. The connection string box is empty whenever the logic layer
            // returned nothing for the selected name.
            if ((m_fileNameTextBox.Text != null) && (m_fileNameTextBox.TextLength > 0)
                && (m_connlistComboBox.Text != null) && (m_connlistComboBox.Text.Length > 0)
                && (m_connStringTextBox.Text != null) && (m_connStringTextBox.Text.Length > 0))
            {
                m_okButton.Enabled = true;
            }
            else
            {
                m_okButton.Enabled = false;
            }
        }

        /// <summary>
        /// Run button clicked
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">Args</param>
        private void OnOkButton_Click(object sender, EventArgs e)
        {
            // The OK button has two roles. While a command is still running, a click answers an
            // input prompt: it sets m_bContinue to release GetInputValue, disables itself, and
            // resumes the timer that GetInputValueMethod paused. If a cancel was already issued,
            // it does nothing further.
            if (!m_uilDialog.AsyncCmdCompleted)
            {
                m_bContinue = true;

                if (!m_bCancel)
                {
                    m_okButton.Enabled = false;
                    m_timer.Enabled = true;
                    return;
                }
            }
            else 
            {
                string strBuf;
                int iPosSep;
                string [] strTokens;
                string strDelim;
                string strMsg;

                // Check if any filep in the m_fileNameTextBox have path more than 260 charecters, if yes give error. else continue with Run sqlplus ....
                string strLongPath = Array.Find(m_fileNameTextBox.Text.Split(';'), strPath => strPath.Length > 260);
                if (strLongPath != null)
                {
                    strBuf = strLongPath;
                    if (strBuf.Length > m_AllowedPathLengthForDisplay)
                    {
                        // Takes the separator from the first backslash in the path, or from the
                        // first forward slash if there is no backslash.
                        iPosSep = strBuf.IndexOf('\\');
                        if (iPosSep == -1)
                        {
                            iPosSep = strBuf.IndexOf('/');
                        }

                        if (iPosSep != -1)
                        {
                            // Splits the path on the chosen separator. The shortened form keeps
                            // the first two segments and the last one or two.
                            strTokens = strBuf.Split(strBuf.Substring(iPosSep, 1).ToCharArray());
                            if (strTokens.Length > 4)
                            {
                                strDelim = strBuf.Substring(iPosSep, 1);
                                // Used for more than four segments. For example
                                // "C:\aaa\bbb\ccc\ddd\x.sql" (six segments) becomes
                                // "C:\aaa\...\ddd\x.sql".
                                strBuf = strTokens[0] + strDelim + strTokens[1] + strDelim + "..." + strDelim + strTokens[strTokens.Length - 2] + strDelim + strTokens[strTokens.Length - 1];
                            }
                            else if (strTokens.Length > 2)
                            {
                                strDelim = strBuf.Substring(iPosSep, 1);
                                // Used for three or four segments. For example "C:\aaa\bbb\x.sql"
                                // becomes "C:\aaa\...\x.sql".
                                strBuf = strTokens[0] + strDelim + strTokens[1] + strDelim + "..." + strDelim + strTokens[strTokens.Length - 1];
                            }
                            else
                            {
                                // One or two segments cannot be abbreviated by folder, so the path
                                // is cut to its first 20 characters plus "...".
                                strBuf = strBuf.Substring(0, m_AllowedPathLengthForDisplay) + "...";
                            }
                        }
                        else
                        {
                            strBuf = strBuf.Substring(0, m_AllowedPathLengthForDisplay) + "...";
                        }
                    }

                    // The message text comes from the Visual Studio project resource
                    // "PathTooLong", with the shortened path inserted into it.
                    strMsg = String.Format(CultureInfo.CurrentCulture, Microsoft.VisualStudio.Project.SR.GetString("PathTooLong", CultureInfo.CurrentUICulture), strBuf);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
                        strMsg, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    // The button switches to Continue and stays disabled until a script prompt
                    // re-enables it in GetInputValueMethod, or StopTimer restores Run when the
                    // command completes.
                    m_okButton.Text = m_strBtnCaptionContinue;
                    m_okButton.Enabled = false;

                    Cursor.Current = Cursors.WaitCursor;
                    Cursor.Show();

                    //Remember these for future run_sqlplus_script calls
                    m_initialConnName = m_connlistComboBox.Text.Trim();
                    m_initialFileName = m_fileNameTextBox.Text.Trim();

                    //Remove any repeating ;'s from the file list
                    string strSQLPlusFileName = m_initialFileName;
                    string strConnBuf = m_initialConnName;
                    // Collapses repeated separators in the copy passed to ExecuteScript. The
                    // remembered m_initialFileName keeps the trimmed text as typed.
                    Regex pattern = new Regex(";+", RegexOptions.IgnoreCase);
                    strSQLPlusFileName = pattern.Replace(strSQLPlusFileName, ";");
                    m_uilDialog.ExecuteScript(strConnBuf, strSQLPlusFileName);
                }  // End of else; for file path length is not more than 260
            } // End of else; for m_uilDialog.AsyncCmdCompleted
        }

        /// <summary>
        /// Creates a new connection
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">Connection new details event params</param>
        private void OnNewConnButton_Click(object sender, EventArgs e)
        {
            string strConntoSelect = null;
            Guid guidToCreateConn =  Guid.Empty; 

            // Shows the add-connection dialog and returns, through out parameters, the new
            // connection's name and the provider GUID it was created with.
            OracleProviderInterfaceUtilities.LaunchAddConnectionDialog(true, out strConntoSelect, out guidToCreateConn);
            
            // A connection made with this provider GUID is rejected: an error naming it is shown,
            // and the name is discarded so it is never added to the list.
            if (guidToCreateConn == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgNoODPMConnections), strConntoSelect), 0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);                
                strConntoSelect = null;
            }

            // Only a non-empty name that is not already listed is added. Selecting it raises
            // SelectedIndexChanged, which fills the connection string and re-evaluates Run. The
            // list is sorted, so its position follows the sort order.
            if ((strConntoSelect != null) && (!strConntoSelect.Equals(string.Empty))
                && (!m_connlistComboBox.Items.Contains(strConntoSelect)))
            {
                m_connlistComboBox.Items.Add(strConntoSelect);
                m_connlistComboBox.SelectedItem = strConntoSelect;
                m_connlistComboBox.SelectAll();
            }
        }

        /// <summary>
        /// Process connection list box selected index changed event
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">connection list box selected index changed event params</param>
        private void OnConnlistComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the old connection string first, so a name that fails to resolve leaves the
            // box empty and Run disabled.
            m_connStringTextBox.Text = string.Empty;
            string connName = m_connlistComboBox.Text;

            if (connName != null && connName.Length > 0)
            {
                // Run depends on the file list here. The lookup below can still disable it again
                // when no connection string comes back.
                if ((m_fileNameTextBox.Text != null) && (m_fileNameTextBox.TextLength > 0))
                {
                    m_okButton.Enabled = true;
                }
                else
                {
                    m_okButton.Enabled = false;
                }

                string connString = m_uilDialog.GetDisplayConnectionString(connName);
                if ((connString != null) && (connString.Length > 0))
                {
                    //Only one node, at the root; thus simply expanding all will take care of it;
                    m_connStringTreeView.ExpandAll();
                    m_connStringTextBox.Text = connString;
                }
                else
                {
                    m_okButton.Enabled = false;
                }
            }
            else
            {
                m_okButton.Enabled = false;
            }
        }

        /// <summary>
        /// Process connection list box text changed event
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">connection list box text changed event params</param>
        private void OnConnlistComboBox_TextChanged(object sender, EventArgs e)
        {
            m_connStringTextBox.Text = string.Empty;
            string connName = m_connlistComboBox.Text;

            if (connName != null && connName.Length > 0)
            {
                if ((m_fileNameTextBox.Text != null) && (m_fileNameTextBox.TextLength > 0))
                {
                    m_okButton.Enabled = true;
                }
                else
                {
                    m_okButton.Enabled = false;
                }

                string connString = m_uilDialog.GetDisplayConnectionString(connName);
                if ((connString != null) && (connString.Length > 0))
                {
                    //Only one node, at the root; thus simply expanding all will take care of it;
                    m_connStringTreeView.ExpandAll();
                    m_connStringTextBox.Text = connString;
                }
                else
                {
                    m_okButton.Enabled = false;
                }
            }
            else
            {
                m_okButton.Enabled = false;
            }
        }

        /// <summary>
        /// Process connection list box got focus event
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">connection list box got focus event params</param>
        private void OnConnlistComboBox_GotFocus(object sender, EventArgs e)
        {
            // Selects the whole entry on focus, but only when there is text to select.
            if (!m_connlistComboBox.Text.Equals(string.Empty))
            {
                m_connlistComboBox.SelectAll();
            }
        }

        /// <summary>
        /// Cancel button clicked
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">Args</param>
        private void OnCancelButton_Click(object sender, EventArgs e)
        {
            // While a command is running, Cancel either stops the script or, on confirmation
            // refusal, resumes it. Once the command has finished, the dialog is only hidden.
            if (!m_uilDialog.AsyncCmdCompleted)
            {
                //This is for scenarios when someone does ALT+F4 or closes the dialog through the system menu on the dimalog
                bool bVoluntaryExitIssued = (e.GetType() == typeof(System.Windows.Forms.FormClosingEventArgs));

                //If we are probing for user input, we will do a soft cancel,
                //ie. ask the script to go ahead and continue - this will allow
                //the script to end gracefully.
                if (m_bGetInputValue || bVoluntaryExitIssued)
                {
                    //If dialog is still gathering user input, give the user the option to cancel or continue
                    OracleVSGMsgBoxBtn cancelConfirm = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
                        OracleSVCRes.GetString(OracleRESStr.MsgConfirmScriptRunCancel), 0, OracleVSGMsgBoxBtns.YesNo,
                        OracleVSGMsgBoxBtn.Yes, OracleVSGMsgBoxIcon.Query);

                    // Any answer other than Yes keeps the script going. m_bContinue releases the
                    // input wait, the timer resumes, and a pending form close is vetoed so the
                    // dialog stays open.
                    if (cancelConfirm != OracleVSGMsgBoxBtn.Yes)
                    {
                        //Request the script to continue
                        m_bContinue = true;
                        m_timer.Enabled = true;
                        //So that the the connection information tool window behind is not visible
                        if (bVoluntaryExitIssued)
                        {
                            ((System.Windows.Forms.FormClosingEventArgs)e).Cancel = true;
                        }
                        return; //No cancellation required
                    }
                }

                m_cancelButton.Enabled = false;

                // Asks the logic layer to stop the script. Then StopTimer restores the idle
                // controls, and m_bCancel ends any GetInputValue wait and makes later
                // GetInputValue calls return null at once.
                m_uilDialog.CancelScriptExecution();
                StopTimer();
                m_bCancel = true;
            }
            else
            {
                // Hides the form rather than closing it, so the same instance and its remembered
                // names can be shown again.
                Visible = false;
            }
        }

        /// <summary>
        /// Process tree view after expand or collapse event
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">tree view after expand or collapse event params</param>
        private void OnConnStringTreeView_AfterExpandOrCollapse(object sender, TreeViewEventArgs e)
        {
            // Expand shows the connection string box. Collapse and Unknown hide it. Together with
            // the VisibleChanged handler, this keeps the tree's arrow and the box in step in both
            // directions.
            switch (e.Action)
            {
                case TreeViewAction.Expand:
                    m_connStringTextBox.Show();
                    break;
                case TreeViewAction.Unknown:
                case TreeViewAction.Collapse:
                    m_connStringTextBox.Hide();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Process timer tick event
        /// </summary>
        /// <param name="sender">Who fired this event</param>
        /// <param name="e">timer tick event params</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Each tick while the command runs advances the bar by one. For example, 97 becomes
            // 98, and then 98 wraps back to 1, so the value stays in 1..98.
            if (!m_uilDialog.AsyncCmdCompleted)
            {
                if (m_progressComplete < 98)
                {
                    m_progressComplete += 1;
                }
                else
                {
                    m_progressComplete = 1;
                }
                UpdateProgressBar();

            }
            else
            {
                // On completion the controls are restored first, then any non-zero ExecuteError is
                // cast to the error enum and reported. ERROR_NONE and unlisted codes show nothing.
                StopTimer();
                if (m_uilDialog.ExecuteError != 0)
                {
                    switch ((OracleSVCSqlplusErrors)m_uilDialog.ExecuteError)
                    {
                        case OracleSVCSqlplusErrors.ERROR_NONE:
                            break;
                        case OracleSVCSqlplusErrors.GENERIC_ERROR:
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
                                OracleSVCRes.GetString(OracleRESStr.ErrGeneric), 0, OracleVSGMsgBoxBtns.Ok,
                                OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                            break;
                        case OracleSVCSqlplusErrors.ERROR_UNABLE_TO_LOAD_OCI_DLL:
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCannotLoadDll), "OCI.DLL"),
                                0, OracleVSGMsgBoxBtns.Ok,
                                OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                            break;
                        case OracleSVCSqlplusErrors.ERROR_UNABLE_TO_LOAD_ISQLPLUS_DLL:
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCannotLoadDll), "ISQLPLUS.DLL"),
                                0, OracleVSGMsgBoxBtns.Ok,
                                OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the text box's visibility back into the tree, expanding when it is shown and
        /// collapsing when it is hidden.
        /// </summary>
        private void OnConnStringTextBox_VisibleChanged(object sender, EventArgs e)
        {
            if (m_connStringTextBox.Visible == true)
            {
                m_connStringTreeView.ExpandAll();
            }
            else
            {
                m_connStringTreeView.CollapseAll();
            }
        }

        //------------------------------------------------
        //      InitializeFromResourceFile
        //------------------------------------------------
        private void InitializeFromResourceFile()
        {
            // Replaces the designer's literal captions with resource strings. It has to run after
            // InitializeComponent, because it writes to the controls and to the tree's root node,
            // which that method creates.
            this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog);
            this.Icon = OracleSVCRes.GetIcon(OracleRESBmp.RunSqlplusScriptDialog);

            // The Run and Continue captions are kept in fields so that the OK handler, StopTimer
            // and ResetControls can swap them later.
            m_strBtnCaptionRun  = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionRun);
            m_strBtnCaptionContinue = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionContinue);

            // Fetch all the labels and pack them in their respective controls.
            m_fileInfoGroupBox.Text    = OracleSVCRes.GetString(OracleRESStr.LblCaptionFileInformation);
            m_fileInfoLabel.Text       = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyScriptFile);
            m_browseButton.Text        = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionBrowse);

            m_connInfoGroupBox.Text    = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionInformation);
            m_specifyConnLabel.Text    = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyConnInfo);
            m_newConnButton.Text       = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnNew);
            m_connStringTreeView.Nodes[0].Text  = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionString);

            m_userInputGroupBox.Text   = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserInputArea);

            m_okButton.Text            = m_strBtnCaptionRun;
            m_cancelButton.Text        = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            m_helpButton.Text          = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);

            m_msgStrCanceledByUser     = OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser);
        }
        
        //------------------------------------------------
        //      InitializeControls
        //------------------------------------------------
        private void InitializeControls(bool bRefreshConnControls)
        {
            // With refresh requested, it hides and clears the connection string and appends the
            // logic layer's connection names. It does not clear the existing items; ResetControls
            // does that beforehand.
            if (bRefreshConnControls == true)
            {
                m_connStringTextBox.Hide();
                m_connStringTextBox.Text = string.Empty;

                string[] connNames = null;

                m_uilDialog.GetConnectionNames(false, out connNames);

                if (connNames != null && connNames.Length > 0)
                {
                    m_connlistComboBox.Items.AddRange(connNames);
                }
                if (m_connlistComboBox.Items != null && m_connlistComboBox.Items.Count > 0)
                {
                    // Selecting the first entry raises SelectedIndexChanged, which looks up its
                    // connection string through m_uilDialog and sets the Run button state.
                    m_connlistComboBox.SelectedIndex = 0;
                }
            }

            // Always leaves the input area empty and disabled. With the counter set to zero,
            // UpdateProgressBar returns without writing to the bar.
            m_userInputTextBox.Clear();
            m_userInputPanel.Enabled = false;

            m_progressComplete = 0;
            UpdateProgressBar();
            m_progressBar.Enabled = false;            
        }

        /// <summary>
        /// Prepares for a new run: clears m_bCancel so GetInputValue will wait again, sets the
        /// counter to 1, shows it, and starts the polling ticks.
        /// </summary>
        internal void StartTimer()
        {
            if (m_timer != null)
            {
                m_bCancel = false;
                m_progressBar.Enabled = true;
                m_progressComplete = 1;
                UpdateProgressBar();
                m_timer.Start();
            }
        }

        /// <summary>
        /// Brings the dialog back to its idle state after completion or cancellation. It stops
        /// ticking, zeroes the bar, unlocks the file and connection panels, disables input, and
        /// restores the Run caption and both buttons.
        /// </summary>
        private void StopTimer()
        {
            m_timer.Stop();
            StopProgressBar();
            m_progressBar.Enabled = false;
            m_fileInfoPanel.Enabled = true;
            m_connInfoPanel.Enabled = true;
            m_userInputPanel.Enabled = false;
            m_okButton.Text = m_strBtnCaptionRun;
            m_okButton.Enabled = true;
            m_cancelButton.Enabled = true;
        }

        /// <summary>
        /// Restores the dialog for reuse, optionally reloading connections. It reselects the
        /// remembered connection if that name is still listed and otherwise selects the first one.
        /// </summary>
        internal void ResetControls(bool bRefreshConnControls)
        {
            string strConnName = string.Empty;

            if (bRefreshConnControls)
            {
                // The name is captured before the combo box is cleared, because clearing loses the
                // current text.
                strConnName = m_initialConnName;
                m_connlistComboBox.Text = string.Empty;
                if (m_connlistComboBox.Items != null && m_connlistComboBox.Items.Count > 0)
                {
                    //Clearing the combobox will clear the text entry, which we need afterwards,
                    //and issue a conn box SelectedIndexChanged event
                    m_connlistComboBox.SelectedIndex = -1;
                    m_connlistComboBox.Items.Clear();
                    //A bug in the v1 of Framework left items in the edit part of 
                    //the control after clearing the control with Items.Clear.
                    m_connlistComboBox.SelectedIndex = -1;
                }
            }

            // Reloads the names (when refreshing) and selects index 0, which the step below may
            // override.
            InitializeControls(bRefreshConnControls);

            if (bRefreshConnControls)
            {
                if ((strConnName != null) && (!strConnName.Equals(string.Empty)))
                {
                    int iIndex = m_connlistComboBox.Items.IndexOf(strConnName);
                    if (iIndex >= 0)
                    {
                        //Clearing the combobox will clear the text entry, which we need to initialize
                        //but we don't want to clear the list items; so we divert from InitializeControls
                        //usage for this one.
                        m_connlistComboBox.SelectedIndex = iIndex;
                    }
                    else if (m_connlistComboBox.Items != null && m_connlistComboBox.Items.Count > 0)
                    {
                        m_connlistComboBox.SelectedIndex = 0;
                    }
                }
            }

            if (!m_fileInfoPanel.Enabled)
            {
                m_fileInfoPanel.Enabled = true;
            }
            // Putting the remembered file list back raises TextChanged. Run is then decided
            // explicitly below from the connection text and file text alone.
            m_fileNameTextBox.Text = m_initialFileName;

            if (!m_connInfoPanel.Enabled)
            {
                m_connInfoPanel.Enabled = true;
            }

            m_okButton.Text = m_strBtnCaptionRun;

            if (((m_connlistComboBox.Text != null) && (m_connlistComboBox.Text.Length > 0)) &&
                ((m_fileNameTextBox.Text != null) && (m_fileNameTextBox.TextLength > 0)))
            {
                m_okButton.Enabled = true;
            }
            else
            {
                m_okButton.Enabled = false;
            }

            m_cancelButton.Enabled = true;
            // Leaves focus on Run, so Enter (the form's AcceptButton) starts the script again.
            m_okButton.Focus();
        }

        /// <summary>
        /// Called while a script runs to fetch a prompted value. It returns the input box text
        /// after OK, and null if a cancel had already been issued before the call or if an
        /// exception occurs.
        /// </summary>
        internal string GetInputValue(string inputPromptMsg)
        {
            try
            {
                if (m_bCancel)
                {
                    return null;
                }

                m_bGetInputValue = true;
                // Clears any earlier continue flag, so a stale click cannot release this wait
                // immediately.
                m_bContinue = false;
                if (InvokeRequired)
                {
                    GetInputValueDelegate wdMethodDelegate = new GetInputValueDelegate(this.GetInputValueMethod);
                    // BeginInvoke followed at once by EndInvoke blocks the calling thread until
                    // the prompt has been set up on the UI thread.
                    IAsyncResult ar = BeginInvoke(wdMethodDelegate, new object[] {inputPromptMsg});
                    EndInvoke(ar);
                    wdMethodDelegate = null;
                }
                // Polls every 100 ms until the OK handler sets m_bContinue or a cancel sets
                // m_bCancel.
                while (!m_bCancel && !m_bContinue)
                {
                    Thread.Sleep(100);
                }
                m_bContinue = false;
                return m_userInputTextBox.Text;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                return null;
            }
            finally
            {
                // Clearing the flag on every exit path means Cancel stops asking for confirmation
                // once no prompt is pending.
                m_bGetInputValue = false;
            }
        }


        /// <summary>
        /// Matches GetInputValueMethod so it can be passed to BeginInvoke with the prompt string.
        /// </summary>
        delegate void GetInputValueDelegate(string msg);

        /// <summary>
        /// Runs on the UI thread. It pauses the progress timer, shows the prompt, locks the file
        /// and connection panels, and opens the input area for the answer.
        /// </summary>
        internal void GetInputValueMethod(string inputPromptMsg)
        {
            try
            {
                // The progress counter freezes while waiting. The OK or Cancel handlers enable the
                // timer again.
                m_timer.Enabled = false;
                m_specifyParamValueLabel.Text = inputPromptMsg;
                
                //The user will not be allowed to modify any connection information,
                //while the script is running, as this will cause the connection parameters
                //to be invalidated
                m_fileInfoPanel.Enabled = false;
                m_connInfoPanel.Enabled = false;

                //The user will be allowed to input information
                if (!m_userInputPanel.Enabled)
                {
                    m_userInputPanel.Enabled = true;
                }
                if (!m_userInputGroupBox.Enabled)
                {
                    m_userInputGroupBox.Enabled = true;
                }
                if (!m_userInputTextBox.Enabled)
                {
                    m_userInputTextBox.Enabled = true;
                }
                //Clear any userinput from the previous request (enter)
                m_userInputTextBox.Clear();
                m_userInputTextBox.Focus();
                m_userInputTextBox.Update();
                // OK now reads Continue, so clicking it releases GetInputValue's wait with the
                // typed value.
                m_okButton.Enabled = true;
                m_cancelButton.Enabled = true;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRunSqlplusDialog.GetInputValueMethod",
                    String.Format("Exception when getting input value for parameter with prompt message {0} for the Run Sqlplus dialog",
                    inputPromptMsg), 0, ex);
            }
        }


        #region Windows Form Designer generated methods



        //------------------------------------------------
        //      InitializeComponent
        //------------------------------------------------

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>

        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		protected override void Dispose( bool disposing )
        {
            // Disposing the container also disposes the timer, which was created with it in
            // InitializeComponent.
            if(disposing && (components != null))
            {
                components.Dispose();
            }

            // Don't forget to call the base class Dispose()...

            base.Dispose(disposing);
        }
        
        
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_fileInfoPanel = new System.Windows.Forms.Panel();
            this.m_fileInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.m_browseButton = new System.Windows.Forms.Button();
            this.m_fileNameTextBox = new System.Windows.Forms.TextBox();
            this.m_fileInfoLabel = new System.Windows.Forms.Label();
            this.m_connInfoPanel = new System.Windows.Forms.Panel();
            this.m_connInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.m_connStringTextBox = new System.Windows.Forms.TextBox();
            this.m_connStringTreeView = new System.Windows.Forms.TreeView();
            this.m_newConnButton = new System.Windows.Forms.Button();
            this.m_connlistComboBox = new System.Windows.Forms.ComboBox();
            this.m_specifyConnLabel = new System.Windows.Forms.Label();
            this.m_userInputPanel = new System.Windows.Forms.Panel();
            this.m_userInputGroupBox = new System.Windows.Forms.GroupBox();
            this.m_specifyParamValueLabel = new System.Windows.Forms.Label();
            this.m_userInputTextBox = new System.Windows.Forms.TextBox();
            this.m_helpButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_statusStripPanel = new System.Windows.Forms.Panel();
            this.m_timer = new System.Windows.Forms.Timer(this.components);
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_fileInfoPanel.SuspendLayout();
            this.m_fileInfoGroupBox.SuspendLayout();
            this.m_connInfoPanel.SuspendLayout();
            this.m_connInfoGroupBox.SuspendLayout();
            this.m_userInputPanel.SuspendLayout();
            this.m_userInputGroupBox.SuspendLayout();
            this.m_statusStripPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_fileInfoPanel
            // 
            this.m_fileInfoPanel.Controls.Add(this.m_fileInfoGroupBox);
            this.m_fileInfoPanel.Location = new System.Drawing.Point(11, 11);
            this.m_fileInfoPanel.Name = "m_fileInfoPanel";
            this.m_fileInfoPanel.Size = new System.Drawing.Size(404, 73);
            this.m_fileInfoPanel.TabIndex = 0;
            // 
            // m_fileInfoGroupBox
            // 
            this.m_fileInfoGroupBox.Controls.Add(this.m_browseButton);
            this.m_fileInfoGroupBox.Controls.Add(this.m_fileNameTextBox);
            this.m_fileInfoGroupBox.Controls.Add(this.m_fileInfoLabel);
            this.m_fileInfoGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_fileInfoGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_fileInfoGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_fileInfoGroupBox.Name = "m_fileInfoGroupBox";
            this.m_fileInfoGroupBox.Size = new System.Drawing.Size(404, 73);
            this.m_fileInfoGroupBox.TabIndex = 0;
            this.m_fileInfoGroupBox.TabStop = false;
            this.m_fileInfoGroupBox.Text = "File Information";
            // 
            // m_browseButton
            // 
            this.m_browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_browseButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_browseButton.Location = new System.Drawing.Point(273, 37);
            this.m_browseButton.Name = "m_browseButton";
            this.m_browseButton.Size = new System.Drawing.Size(120, 25);
            this.m_browseButton.TabIndex = 2;
            this.m_browseButton.Text = "&Browse...";
            this.m_browseButton.Click += new System.EventHandler(this.OnBrowseButton_Click);
            // 
            // m_fileNameTextBox
            // 
            this.m_fileNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_fileNameTextBox.Location = new System.Drawing.Point(11, 40);
            this.m_fileNameTextBox.Name = "m_fileNameTextBox";
            this.m_fileNameTextBox.Size = new System.Drawing.Size(251, 21);
            this.m_fileNameTextBox.TabIndex = 1;
            this.m_fileNameTextBox.Text = "";
            this.m_fileNameTextBox.TextChanged += new System.EventHandler(this.OnFileNameTextBox_TextChanged);
            // 
            // m_fileInfoLabel
            // 
            this.m_fileInfoLabel.AutoSize = true;
            this.m_fileInfoLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_fileInfoLabel.Location = new System.Drawing.Point(11, 17);
            this.m_fileInfoLabel.Name = "m_fileInfoLabel";
            this.m_fileInfoLabel.Size = new System.Drawing.Size(236, 17);
            this.m_fileInfoLabel.TabIndex = 0;
            this.m_fileInfoLabel.Text = "Specify the full path of the SQL*Plus script file";
            // 
            // m_connInfoPanel
            // 
            this.m_connInfoPanel.Controls.Add(this.m_connInfoGroupBox);
            this.m_connInfoPanel.Location = new System.Drawing.Point(11, 95);
            this.m_connInfoPanel.Name = "m_connInfoPanel";
            this.m_connInfoPanel.Size = new System.Drawing.Size(404, 124);
            this.m_connInfoPanel.TabIndex = 1;
            // 
            // m_connInfoGroupBox
            // 
            this.m_connInfoGroupBox.Controls.Add(this.m_connStringTextBox);
            this.m_connInfoGroupBox.Controls.Add(this.m_connStringTreeView);
            this.m_connInfoGroupBox.Controls.Add(this.m_newConnButton);
            this.m_connInfoGroupBox.Controls.Add(this.m_connlistComboBox);
            this.m_connInfoGroupBox.Controls.Add(this.m_specifyConnLabel);
            this.m_connInfoGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_connInfoGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_connInfoGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_connInfoGroupBox.Name = "m_connInfoGroupBox";
            this.m_connInfoGroupBox.Size = new System.Drawing.Size(404, 124);
            this.m_connInfoGroupBox.TabIndex = 0;
            this.m_connInfoGroupBox.TabStop = false;
            this.m_connInfoGroupBox.Text = "Connection Information";
            // 
            // m_connStringTextBox
            // 
            this.m_connStringTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_connStringTextBox.HideSelection = false;
            this.m_connStringTextBox.Location = new System.Drawing.Point(19, 92);
            this.m_connStringTextBox.Multiline = true;
            this.m_connStringTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_connStringTextBox.Name = "m_connStringTextBox";
            this.m_connStringTextBox.ReadOnly = true;
            this.m_connStringTextBox.Size = new System.Drawing.Size(374, 21);
            this.m_connStringTextBox.TabIndex = 0;
            this.m_connStringTextBox.TabStop = false;
            this.m_connStringTextBox.Text = "";
            this.m_connStringTextBox.VisibleChanged += new System.EventHandler(this.OnConnStringTextBox_VisibleChanged);
            // 
            // m_connStringTreeView
            // 
            this.m_connStringTreeView.BackColor = System.Drawing.SystemColors.Control;
            this.m_connStringTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_connStringTreeView.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_connStringTreeView.ImageIndex = -1;
            this.m_connStringTreeView.Location = new System.Drawing.Point(11, 67);
            this.m_connStringTreeView.Name = "m_connStringTreeView";
            this.m_connStringTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            new System.Windows.Forms.TreeNode("Connection String", new System.Windows.Forms.TreeNode[] {
                                                                                                           new System.Windows.Forms.TreeNode("")})});
            this.m_connStringTreeView.Scrollable = false;
            this.m_connStringTreeView.SelectedImageIndex = -1;
            this.m_connStringTreeView.ShowLines = false;
            this.m_connStringTreeView.Size = new System.Drawing.Size(251, 19);
            this.m_connStringTreeView.TabIndex = 0;
            this.m_connStringTreeView.TabStop = false;
            this.m_connStringTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.OnConnStringTreeView_AfterExpandOrCollapse);
            this.m_connStringTreeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.OnConnStringTreeView_AfterExpandOrCollapse);
            // 
            // m_newConnButton
            // 
            this.m_newConnButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_newConnButton.Location = new System.Drawing.Point(273, 37);
            this.m_newConnButton.Name = "m_newConnButton";
            this.m_newConnButton.Size = new System.Drawing.Size(120, 25);
            this.m_newConnButton.TabIndex = 4;
            this.m_newConnButton.Text = "&New Connection...";
            this.m_newConnButton.Click += new System.EventHandler(this.OnNewConnButton_Click);
            // 
            // m_connlistComboBox
            // 
            this.m_connlistComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_connlistComboBox.Location = new System.Drawing.Point(11, 40);
            this.m_connlistComboBox.Name = "m_connlistComboBox";
            this.m_connlistComboBox.Size = new System.Drawing.Size(251, 21);
            this.m_connlistComboBox.Sorted = true;
            this.m_connlistComboBox.TabIndex = 3;
            this.m_connlistComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_connlistComboBox.GotFocus += new System.EventHandler(this.OnConnlistComboBox_GotFocus);
            this.m_connlistComboBox.SelectedIndexChanged += new System.EventHandler(this.OnConnlistComboBox_SelectedIndexChanged);
            // 
            // m_specifyConnLabel
            // 
            this.m_specifyConnLabel.AutoSize = true;
            this.m_specifyConnLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_specifyConnLabel.Location = new System.Drawing.Point(11, 17);
            this.m_specifyConnLabel.Name = "m_specifyConnLabel";
            this.m_specifyConnLabel.Size = new System.Drawing.Size(226, 17);
            this.m_specifyConnLabel.TabIndex = 0;
            this.m_specifyConnLabel.Text = "Specify the database connection information";
            // 
            // m_userInputPanel
            // 
            this.m_userInputPanel.Controls.Add(this.m_userInputGroupBox);
            this.m_userInputPanel.Location = new System.Drawing.Point(11, 230);
            this.m_userInputPanel.Name = "m_userInputPanel";
            this.m_userInputPanel.Size = new System.Drawing.Size(404, 80);
            this.m_userInputPanel.TabIndex = 2;
            // 
            // m_userInputGroupBox
            // 
            this.m_userInputGroupBox.Controls.Add(this.m_specifyParamValueLabel);
            this.m_userInputGroupBox.Controls.Add(this.m_userInputTextBox);
            this.m_userInputGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_userInputGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_userInputGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_userInputGroupBox.Name = "m_userInputGroupBox";
            this.m_userInputGroupBox.Size = new System.Drawing.Size(404, 80);
            this.m_userInputGroupBox.TabIndex = 0;
            this.m_userInputGroupBox.TabStop = false;
            this.m_userInputGroupBox.Text = "User Input Area";
            // 
            // m_specifyParamValueLabel
            // 
            this.m_specifyParamValueLabel.AutoSize = true;
            this.m_specifyParamValueLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_specifyParamValueLabel.Location = new System.Drawing.Point(11, 17);
            this.m_specifyParamValueLabel.Name = "m_specifyParamValueLabel";
            this.m_specifyParamValueLabel.Size = new System.Drawing.Size(0, 17);
            this.m_specifyParamValueLabel.TabIndex = 0;
            // 
            // m_userInputTextBox
            // 
            this.m_userInputTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_userInputTextBox.Location = new System.Drawing.Point(11, 40);
            this.m_userInputTextBox.Multiline = true;
            this.m_userInputTextBox.Name = "m_userInputTextBox";
            this.m_userInputTextBox.Size = new System.Drawing.Size(382, 29);
            this.m_userInputTextBox.TabIndex = 5;
            this.m_userInputTextBox.Text = "";
            // 
            // m_helpButton
            // 
            this.m_helpButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_helpButton.Location = new System.Drawing.Point(329, 11);
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Size = new System.Drawing.Size(75, 25);
            this.m_helpButton.TabIndex = 8;
            this.m_helpButton.Text = "&Help";
            this.m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
            // 
            // m_okButton
            // 
            this.m_okButton.Enabled = false;
            this.m_okButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_okButton.Location = new System.Drawing.Point(167, 11);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 25);
            this.m_okButton.TabIndex = 6;
            this.m_okButton.Text = "&Run";
            this.m_okButton.Click += new System.EventHandler(this.OnOkButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_cancelButton.Location = new System.Drawing.Point(247, 11);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
            this.m_cancelButton.TabIndex = 7;
            this.m_cancelButton.Text = "Continue";
            this.m_cancelButton.Click += new System.EventHandler(this.OnCancelButton_Click);
            // 
            // m_statusStripPanel
            // 
            this.m_statusStripPanel.Controls.Add(this.m_okButton);
            this.m_statusStripPanel.Controls.Add(this.m_cancelButton);
            this.m_statusStripPanel.Controls.Add(this.m_helpButton);
            this.m_statusStripPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_statusStripPanel.Location = new System.Drawing.Point(11, 310);
            this.m_statusStripPanel.Name = "m_statusStripPanel";
            this.m_statusStripPanel.Size = new System.Drawing.Size(404, 46);
            this.m_statusStripPanel.TabIndex = 3;
            // 
            // m_timer
            // 
            this.m_timer.Tick += new System.EventHandler(this.OnTimerTick);
            // 
            // m_progressBar
            // 
            this.m_progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_progressBar.Location = new System.Drawing.Point(0, 357);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(426, 17);
            this.m_progressBar.TabIndex = 0;
            // 
            // OracleUIVRunSqlplusDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(426, 374);
            this.Controls.Add(this.m_progressBar);
            this.Controls.Add(this.m_statusStripPanel);
            this.Controls.Add(this.m_userInputPanel);
            this.Controls.Add(this.m_connInfoPanel);
            this.Controls.Add(this.m_fileInfoPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Name = "OracleUIVRunSqlplusDialog";
            this.Text = "Run SQL*Plus Script";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.m_fileInfoPanel.ResumeLayout(false);
            this.m_fileInfoGroupBox.ResumeLayout(false);
            this.m_connInfoPanel.ResumeLayout(false);
            this.m_connInfoGroupBox.ResumeLayout(false);
            this.m_userInputPanel.ResumeLayout(false);
            this.m_userInputGroupBox.ResumeLayout(false);
            this.m_statusStripPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        
        #endregion

        #endregion //windows form designer
        
        /// <summary>
        /// Constructor - Initialize the dialog with its logic layer object
        /// </summary>
        public OracleUIVRunSqlplusDialog(OracleUILRunSqlplusDialog uilDialog)
        {
            // Controls must exist before resource captions are applied and before the list is
            // filled.
            InitializeComponent();
            // Must be set before InitializeControls, because filling and selecting connections
            // calls m_uilDialog.
            m_uilDialog = uilDialog;

            InitializeFromResourceFile();
            InitializeControls(true);
            // Register all the keys with their tooltip
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);            
        }
        /// <summary>
        /// Returns early on a disposed form or an already-zero counter. Otherwise it zeroes the
        /// counter and the bar and sets the tick interval to 100 ms.
        /// </summary>
        private void StopProgressBar()
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (m_progressComplete == 0)
            {
                return;
            }
            m_progressComplete = 0;
            m_timer.Interval = 100;
            m_progressBar.Value = m_progressComplete;
        }

        /// <summary>
        /// Writes the counter into the bar, skipping a disposed form and the zero "stopped" value.
        /// Running values 1..98 stay within the ProgressBar's default 0..100 range.
        /// </summary>
        private void UpdateProgressBar()
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (m_progressComplete == 0)
            {
                return;
            }
            m_progressBar.Value = m_progressComplete;
        }
    }
}
