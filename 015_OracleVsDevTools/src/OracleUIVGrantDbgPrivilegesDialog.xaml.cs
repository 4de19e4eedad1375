/*
 * A WPF dialog that grants debug privileges to a schema. On 12c and later databases it also
 * collects a host IP address and a port range. The constructor wires in the UIL dialog object,
 * which supplies the version flag, stored values, SQL preview, the grant itself and error
 * handling. OK validates and saves the fields, then runs GrantDebugPrivileges through an
 * asynchronous delegate call. A 100 ms DispatcherTimer polls ProgressQueue and the IAsyncResult
 * until the call finishes, and the dialog then collects the results and closes on success. While
 * the grant runs, DisableControls greys out every button, and the disabled OK button is also the
 * signal that makes Dialog_Closing refuse to close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using System.Text;
using System.Net;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// Interaction logic for OracleUIVGrantDbgPrivilegesDialog.xaml
    /// </summary>
    public partial class OracleUIVGrantDbgPrivilegesDialog : OracleUIVWPFDialogBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OracleUIVGrantDbgPrivilegesDialog() : base()
        {
            // Only builds the XAML tree. No UIL object is attached, so labels and field values are
            // not filled in.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uilGrantDbgPrivilegesDialog">UIL object that the View is based upon</param>
        /// <param name="helpTopic">Help Topic for the dialog</param>
        internal OracleUIVGrantDbgPrivilegesDialog(OracleUILGrantDbgPrivilegesDialog uilGrantDbgPrivilegesDialog, string helpTopic)
            : base(helpTopic)
        {
            // Must be stored before the calls below, because the labels, EnableControls and Load
            // all read this object.
            m_uilGrantDbgPrivilegesDialog = uilGrantDbgPrivilegesDialog;
            InitializeComponent();
            InitializeFromResourceFile();
            // Runs before Load so the IP and port controls are already shown or hidden for the
            // database version before any values are placed in them.
            EnableControls();
            Load();
            // Sets up tooltips over the dialog's logical children. The helper instance is not kept
            // in a field.
            new OracleUIVWPFToolTip(this.LogicalChildren);
        }
        //Action to set labels
        private void InitializeFromResourceFile()
        {
            Title = OracleSVCRes.GetString(OracleRESStr.DialogCaptionGrantDbgPrivileges);

            // The caption is a format string with the schema name as its single argument, passed
            // through OracleUIVHelper.FormatIdentifier first.
            m_grantedPrivilegesLabel.Content = string.Format(OracleSVCRes.GetString(OracleRESStr.LblCaptionGrantedDbgPrivileges), OracleUIVHelper.FormatIdentifier(m_uilGrantDbgPrivilegesDialog.SchemaName));
            m_grantdebugConnectLabel.Content = "DEBUG CONNECT SESSION"; //not translatable for now
            m_debugAnyProcedureLabel.Content = "DEBUG ANY PROCEDURE"; //not translatable for now
            m_specifyIPAddrAndPortsLabel.Content = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyDbgMachineInfo);
            m_hostIpAddressLabel.Content = OracleSVCRes.GetString(OracleRESStr.LblCaptionIPAddress);
            m_startingPortNumberLabel.Content = OracleSVCRes.GetString(OracleRESStr.LblCaptionStartingPortNumber);
            m_endingPortNumberLabel.Content = OracleSVCRes.GetString(OracleRESStr.LblCaptionEndingPortNumber);

            m_okButton.Content = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_cancelButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionCancel);
            m_helpButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionHelp);
            m_previewSQLButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionPreviewSql);
        }


        //Action to initialize Fields
        private void Load()
        {
            // Below 12c the text boxes keep their XAML defaults, and EnableControls has already
            // hidden them.
            if (m_uilGrantDbgPrivilegesDialog.IsDBVersion12)//only 12c and above
            {
                // GetValues has to run first so that HostIPAddress and the two port properties
                // hold current values when they are read.
                m_uilGrantDbgPrivilegesDialog.GetValues();   //read
                // init values
                m_hostIpAddressTextBox.Text = m_uilGrantDbgPrivilegesDialog.HostIPAddress;
                m_startingPortNumberTextBox.Text = m_uilGrantDbgPrivilegesDialog.StartingPortNumber;
                m_endingPortNumberTextBox.Text = m_uilGrantDbgPrivilegesDialog.EndingPortNumber;
            }
        }
         /// <summary>
         /// Save values from dialog to properies in the aprppriate model
         /// </summary>
         /// <param name="bSaveForSession">bool to save in the session</param>
         /// <returns> A bool indicator if the save operation was successful </returns>
        private bool Save(bool bSaveForSession)
        {
            // Below 12c nothing is validated or saved and the method returns true, so OK goes
            // straight to the grant and Preview SQL straight to the preview.
            if (m_uilGrantDbgPrivilegesDialog.IsDBVersion12)//only 12c and above
            {
                    string strHostIpAddress = m_hostIpAddressTextBox.Text;
                    string strStartingPortNumber = m_startingPortNumberTextBox.Text;
                    string strEndingPortNumber = m_endingPortNumberTextBox.Text;

                    // Validation gets the raw text and trims it on its own. Only if all three
                    // fields pass are the trimmed values handed to the UIL object.
                    if (ValidateControls(strHostIpAddress, strStartingPortNumber, strEndingPortNumber))
                    {                      
                        // bSaveForSession is true when called from OK and false when called from
                        // Preview SQL.
                        m_uilGrantDbgPrivilegesDialog.Save(strHostIpAddress.Trim(),strStartingPortNumber.Trim(), strEndingPortNumber.Trim(), bSaveForSession);
                    }
                    else
                        return false;
            }
            return true;
        }

        private bool ValidateControls(string strIPAddress, string strStartPort, string strEndPort)
        {                      
            // The && operators short-circuit, so only the first failing field shows a warning. For
            // example, a bad IP address together with a bad starting port produces only the IP
            // message.
            return ValidateIPAddress(strIPAddress) && ValidatePortNumber(strStartPort) && ValidatePortNumber(strEndPort);
        }
        /// <summary>
        ///  Validate IP address is a valid form
        /// </summary>
        /// <param name="strToValidate"> IP address to validate</param>
        /// <returns>
        /// A bool value if the IP address is valid.
        /// true = valid IP address
        /// false = invalid IP address
        /// </returns>
        private bool ValidateIPAddress(string strToValidate)
        {
            // There are three ways to fail, and each logs, shows the same warning and returns
            // false: null or empty text, whitespace-only text, or text that IPAddress.Parse
            // rejects.
            try
            {
                if (string.IsNullOrEmpty(strToValidate))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVGrantDbgPrivilegesDialog.ValidateIPAddress",
                        String.Format("Exception when validating IPAddress.  \"{0}\" is not a valid value for IP Address.", strToValidate),
                        hr: 0, e: null);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(Title, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), strToValidate), 0, OracleVSGMsgBoxBtns.Ok,
                                                     OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    return false;
                }

                // Trimming and then testing again catches input such as "   ", which passes the
                // first null or empty test.
                strToValidate = strToValidate.Trim();
                if (string.IsNullOrEmpty(strToValidate))
                {

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVGrantDbgPrivilegesDialog.ValidateIPAddress",
                        String.Format("Exception when validating IPAddress.  \"{0}\" is not a valid value for IP Address.", strToValidate),
                        hr: 0, e: null);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(Title, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), strToValidate), 0, OracleVSGMsgBoxBtns.Ok,
                                                     OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    return false;
                }

                else
                {
                       // Only whether parsing succeeds matters; the parsed address is thrown away.
                       // Text that is not an address makes Parse throw FormatException, which the
                       // catch below handles.
                       IPAddress.Parse(strToValidate);
                       return true;
                }
            }
            catch(Exception ex)
            {
                // Unlike the two branches above, this path also writes the exception to the debug
                // output and passes it to the activity log.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVGrantDbgPrivilegesDialog.ValidateIPAddress",
                        String.Format("Exception when validating IPAddress.  \"{0}\" is not a valid value for IP Address.", strToValidate),
                        hr: 0, e: ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(Title, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), strToValidate), 0, OracleVSGMsgBoxBtns.Ok,
                                                 OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Validate port number is a valid number
        /// </summary>
        /// <param name="strToValidate">Port Number to Validate</param>
        /// <returns>
        /// A bool value if the port number is valid.
        /// true = valid port number
        /// false = invalid port number
        /// </returns>
        private bool ValidatePortNumber(string strToValidate)
        {
           try
            {

                // Has the same structure as ValidateIPAddress: separate null or empty and
                // whitespace-only branches, then a parse attempt whose exceptions go to the catch.
                if (string.IsNullOrEmpty(strToValidate))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVGrantDbgPrivilegesDialog.ValidatePortNumber",
                        String.Format("Exception when validating port number. \"{0}\" is not a valid value for port number.", strToValidate),
                        hr: 0, e: null);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(Title, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidPortNumber), strToValidate),
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                    return false;
                }
                strToValidate = strToValidate.Trim();
                //Invalid if consits of spaces only
                if (string.IsNullOrEmpty(strToValidate))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVGrantDbgPrivilegesDialog.ValidatePortNumber",
                        String.Format("Exception when validating port number. \"{0}\" is not a valid value for port number.", strToValidate),
                        hr: 0, e: null);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(Title, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidPortNumber), strToValidate),
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                    return false;
                }
                else
                {
                    //this is only to validate string is a valid number. value is not used.
                    int.Parse(strToValidate);

                    // Any Int32 text passes, for example "70000" or "-1". "80a" throws
                    // FormatException and "99999999999" throws OverflowException, and the catch
                    // turns both into false.
                    return true;
                }
            }
            catch(Exception ex)
            {
                // Any parse exception is written to the debug output and the activity log, and
                // then shown with the same warning as the empty cases.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVGrantDbgPrivilegesDialog.ValidatePortNumber",
                    String.Format("Exception when validating port number. \"{0}\" is not a valid value for port number.", strToValidate),
                    hr: 0, e: ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(Title, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidPortNumber), strToValidate),
                   0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                return false;
            }         
        }

        //Action PreviewSql button clicked
        private void OnPreviewSQLClick(object sender, RoutedEventArgs e)
        {
            m_previewSQLButton.Focus();

            // Save(false) validates the fields and hands them to the UIL object without keeping
            // them for the session. The preview dialog opens only if validation succeeded.
            if (Save(false))
            {  
                m_uilGrantDbgPrivilegesDialog.DisplayPreviewSqlDialog();
            }
        }
        //Action  help button clicked
        private void OnHelpButtonClick(object sender, RoutedEventArgs e)
        {
            InvokeDialogHelp();
        }
        //Action host IP address losts focus
        private void OnHostIPAddressLostFocus(object sender, RoutedEventArgs e)
        {
            // Once OnOKClick's callback sets DialogResult to true, the dialog is closing, so
            // losing focus at that point shows no warning.
            if (DialogResult == null)//validate on losing focus if dialog is still open
            {
                // The text is trimmed here, and ValidateIPAddress trims again. A whitespace-only
                // entry becomes empty and takes the null or empty branch.
                ValidateIPAddress(m_hostIpAddressTextBox.Text.Trim());
            }
        }
        //Action starting port number loses focus
        private void OnStartingPortNumberLostFocus(object sender, RoutedEventArgs e)
        {
            if (DialogResult == null)//validate on losing focus if dialog is still open
            {
                ValidatePortNumber(m_startingPortNumberTextBox.Text.Trim());
            }
        }
        //Action ending port number loses focus
        private void OnEndingPortNumberLostFocus(object sender, RoutedEventArgs e)
        {
            if (DialogResult == null)//validate on losing focus if dialog is still open
            {
                ValidatePortNumber(m_endingPortNumberTextBox.Text.Trim());
            }
        }
        //Action dialog is closing
        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            //while background Grant Debug Privilege op in progress ignore user input, ignore close request
            if (m_okButton.IsEnabled)
            {
                // The OK button is disabled only between DisableControls in OnOKClick and
                // EnableControls in GrantDbgPrivilegeCallback. That is exactly the span in which
                // closing is refused.
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Matches the signature of the UIL GrantDebugPrivileges method. Its out values can only be
        /// read through EndInvoke, not from the variables passed to BeginInvoke.
        /// </summary>
        private delegate void OracleUIVGrantDbgPrivilegesDelegate(out string[] outputPaneStrings, out string errorString);

        private OracleUILGrantDbgPrivilegesDialog m_uilGrantDbgPrivilegesDialog;
        /// <summary>
        /// The delegate, the async result and the timer are set by OnOKClick and read by
        /// GrantDbgPrivilegeCallback, which needs the same delegate instance and IAsyncResult to
        /// call EndInvoke.
        /// </summary>
        private OracleUIVGrantDbgPrivilegesDelegate m_GrantDbgPrivilegesDelegate;
        private IAsyncResult m_asyncResult;
        private DispatcherTimer m_timer;
        //Action OK button clicked
        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Save(true) keeps the validated values for the session. If validation fails, nothing
            // below runs and the controls stay enabled.
            if (Save(true))
            {
                m_progressBar.IsIndeterminate = true;
                // Clears progress messages left from earlier activity, so the first tick shows
                // only messages from this grant.
                ProgressQueue.Clear();
                m_GrantDbgPrivilegesDelegate = new OracleUIVGrantDbgPrivilegesDelegate(m_uilGrantDbgPrivilegesDialog.GrantDebugPrivileges);
                string[] outputPaneStrings = null;
                string errorString = null;
                // The two locals only satisfy the out parameters of BeginInvoke and stay null. The
                // real results are collected in the callback.
                m_asyncResult = m_GrantDbgPrivilegesDelegate.BeginInvoke(out outputPaneStrings, out errorString, null, null);
                m_timer = new DispatcherTimer();
                // The timer's ticks run on the dispatcher thread, so the callback can update
                // controls directly while the grant runs on another thread.
                m_timer.Interval = TimeSpan.FromMilliseconds(100);
                m_timer.Tick += new EventHandler(GrantDbgPrivilegeCallback);
                m_timer.Start();
                // Called after the grant has started. Disabling the OK button here is also what
                // blocks closing the window.
                DisableControls();
            }
        }
        //Action task of OK button ended
        private void GrantDbgPrivilegeCallback(object sender, EventArgs e)
        {
            string progressMessage = null;
            // Empties the queue but keeps only the last entry. If "a", "b" and "c" are queued, the
            // text shows "c". An entry that is not a string turns into null through the as cast,
            // and then the text is left as it was.
            while (ProgressQueue.Count > 0)
            {
                progressMessage = ProgressQueue.Dequeue() as string;
            }
            if (progressMessage != null)
            {
                m_progressTextBlock.Text = progressMessage;
            }
            // If the grant is still running, this tick only updates progress, and the timer fires
            // again after another 100 ms.
            if ((m_asyncResult.IsCompleted))
            {
                // The timer is stopped first so that no later tick runs this completion block a
                // second time.
                m_timer.Stop();
                EnableControls();
                string[] outputPaneStrings = null;
                string errorString = null;
                // EndInvoke returns the out values and rethrows any exception raised inside
                // GrantDebugPrivileges. In that case the steps below do not run, although the
                // timer is already stopped and the controls re-enabled.
                m_GrantDbgPrivilegesDelegate.EndInvoke(out outputPaneStrings, out errorString, m_asyncResult);
                m_progressTextBlock.Text = String.Empty;
                m_progressBar.IsIndeterminate = false;
                // The output lines are written before HandleError runs, so they appear whether or
                // not the grant reported an error.
                m_uilGrantDbgPrivilegesDialog.WriteToOutputPane(outputPaneStrings);
                m_uilGrantDbgPrivilegesDialog.HandleError(errorString, OracleRESStr.DialogCaptionGrantDbgPrivileges, (System.Windows.Forms.IWin32Window)this);
                // Only a null errorString closes the dialog with a true result. Otherwise the
                // dialog stays open with its controls re-enabled, so the user can try again.
                if (errorString == null)
                {
                    DialogResult = true;
                }
            }
        }
        //Action Enable controls
        private void EnableControls()
        {
            // Called from the constructor and again after each grant. Showing or hiding the IP and
            // port controls by database version is repeated on every call.
            if (m_uilGrantDbgPrivilegesDialog.IsDBVersion12)//only 12c and above
            {
                m_specifyIPAddrAndPortsLabel.Visibility = Visibility.Visible;
                m_hostIpAddressTextBox.Visibility = Visibility.Visible;
                m_startingPortNumberTextBox.Visibility = Visibility.Visible;
                m_endingPortNumberTextBox.Visibility = Visibility.Visible;
                m_hostIpAddressLabel.Visibility = Visibility.Visible;
                m_startingPortNumberLabel.Visibility = Visibility.Visible;
                m_endingPortNumberLabel.Visibility = Visibility.Visible;

                m_specifyIPAddrAndPortsLabel.IsEnabled = true;
                m_hostIpAddressTextBox.IsEnabled = true;
                m_startingPortNumberTextBox.IsEnabled = true;
                m_endingPortNumberTextBox.IsEnabled = true;
                m_hostIpAddressLabel.IsEnabled = true;
                m_startingPortNumberLabel.IsEnabled = true;
                m_endingPortNumberLabel.IsEnabled = true;
            }
            else
            {
                // Below 12c the IP and port controls are only hidden; their IsEnabled state is not
                // changed.
                m_specifyIPAddrAndPortsLabel.Visibility = Visibility.Hidden;
                m_hostIpAddressTextBox.Visibility = Visibility.Hidden;
                m_startingPortNumberTextBox.Visibility = Visibility.Hidden;
                m_endingPortNumberTextBox.Visibility = Visibility.Hidden;
                m_hostIpAddressLabel.Visibility = Visibility.Hidden;
                m_startingPortNumberLabel.Visibility = Visibility.Hidden;
                m_endingPortNumberLabel.Visibility = Visibility.Hidden;
            }

            // The buttons are enabled for every database version, and the status bar that shows
            // progress is hidden.
            m_previewSQLButton.IsEnabled = true;
            m_okButton.IsEnabled = true;
            m_cancelButton.IsEnabled = true;
            m_helpButton.IsEnabled = true;
            m_statusBar.Visibility = Visibility.Hidden;
        }
        //Action Disable controls
        private void DisableControls()
        {
            // Mirrors EnableControls: on 12c and later the fields stay visible but are disabled,
            // so the entered values can still be seen while the grant runs.
            if (m_uilGrantDbgPrivilegesDialog.IsDBVersion12)//only 12c and above
            {
                m_specifyIPAddrAndPortsLabel.Visibility = Visibility.Visible;
                m_hostIpAddressTextBox.Visibility = Visibility.Visible;
                m_startingPortNumberTextBox.Visibility = Visibility.Visible;
                m_endingPortNumberTextBox.Visibility = Visibility.Visible;
                m_hostIpAddressLabel.Visibility = Visibility.Visible;
                m_startingPortNumberLabel.Visibility = Visibility.Visible;
                m_endingPortNumberLabel.Visibility = Visibility.Visible;

                m_specifyIPAddrAndPortsLabel.IsEnabled = false;
                m_hostIpAddressTextBox.IsEnabled = false;
                m_startingPortNumberTextBox.IsEnabled = false;
                m_endingPortNumberTextBox.IsEnabled = false;
                m_hostIpAddressLabel.IsEnabled = false;
                m_startingPortNumberLabel.IsEnabled = false;
                m_endingPortNumberLabel.IsEnabled = false;

            }
            else
            {
                m_specifyIPAddrAndPortsLabel.Visibility = Visibility.Hidden;
                m_hostIpAddressTextBox.Visibility = Visibility.Hidden;
                m_startingPortNumberTextBox.Visibility = Visibility.Hidden;
                m_endingPortNumberTextBox.Visibility = Visibility.Hidden;
                m_hostIpAddressLabel.Visibility = Visibility.Hidden;
                m_startingPortNumberLabel.Visibility = Visibility.Hidden;
                m_endingPortNumberLabel.Visibility = Visibility.Hidden;
            }
            m_previewSQLButton.IsEnabled = false;
            m_okButton.IsEnabled = false;
            m_cancelButton.IsEnabled = false;
            m_helpButton.IsEnabled = false;
            // The status bar, with its progress bar and text, is visible only while a grant is
            // running.
            m_statusBar.Visibility = Visibility.Visible;
        }

    }
}
