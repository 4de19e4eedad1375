/*
 * Shows a WPF dialog that collects an XML file name and location for unplugging a pluggable
 * database, then runs the unplug without blocking the UI. On construction, the text boxes are
 * filled from the OracleUILPluggableDBUnplugDialog object. Save writes the values back only after
 * both trimmed values are non-empty. An accepted OK starts that object's UnplugPluggableDB through
 * a delegate's asynchronous call, disables the controls and polls every second with a
 * DispatcherTimer. Each tick shows the newest progress message. Once the call completes, the tick
 * re-enables the controls, reports output and errors, and closes the dialog when the unplug
 * succeeded.
 */
using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Oracle.VsDevTools;
using Microsoft.VisualStudio.PlatformUI;
using System.Windows.Threading;
using System.ComponentModel;
using System.Data.OleDb;
using Microsoft.Win32;
    

namespace Oracle.VsDevTools
{
    public partial class OracleUIVPluggableDBUnplugDialog : OracleUIVWPFDialogBase
    {
        /// <summary>
        /// Supplies the values shown in the dialog and performs the unplug, preview, output and
        /// error reporting. Only the internal constructor sets it, so the handlers that use it need
        /// an instance built that way.
        /// </summary>
        private OracleUILPluggableDBUnplugDialog m_uilPluggableDBUnplugDialog;

        /// <summary>
        /// Matches the signature of UnplugPluggableDB, so the call can be started with BeginInvoke
        /// and its bool result and two out values read back with EndInvoke.
        /// </summary>
        private delegate bool UnplugPluggableDBDelegate(out System.String[] outputPaneStrings, out System.String errorString);
        /// <summary>
        /// Kept in a field because EndInvoke has to be called on the same delegate instance that
        /// began the call, and that happens in a later timer tick.
        /// </summary>
        private UnplugPluggableDBDelegate m_unplugPluggableDBDelegate;
        /// <summary>
        /// Handle returned by BeginInvoke; it is checked through IsCompleted on each tick and then
        /// passed to EndInvoke.
        /// </summary>
        private IAsyncResult m_asyncResult;
        /// <summary>
        /// Ticks on the dispatcher thread, so its handler can update controls directly. A new timer
        /// is created on each accepted OK click and stopped once the call completes.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer m_timer;


        /// <summary>
        /// Initializes a new instance of the <see cref="OracleUIVPluggableDBUnplugDialog"/> class.
        /// </summary>
        public OracleUIVPluggableDBUnplugDialog()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Copies the name, XML file name and location into the text boxes after
        /// InitializeComponent has created them. The database name is only displayed; Save never
        /// writes it back.
        /// </summary>
        internal OracleUIVPluggableDBUnplugDialog(OracleUILPluggableDBUnplugDialog uilPluggableDBUnplugDialog, string helpTopic)
            : base(helpTopic)
        {
            this.m_uilPluggableDBUnplugDialog = uilPluggableDBUnplugDialog;

            this.InitializeComponent();
            this.InitializeFromResourceFile();
            this.m_databaseNameTextBox.Text = this.m_uilPluggableDBUnplugDialog.Name;
            this.m_xmlFileNameTextBox.Text = this.m_uilPluggableDBUnplugDialog.XmlFileName;
            this.m_xmlFileLocationTextBox.Text = this.m_uilPluggableDBUnplugDialog.XmlFileLocation;
            new OracleUIVWPFToolTip(this.LogicalChildren);
        }

        private void InitializeFromResourceFile()
        {
            this.Title = OracleSVCRes.GetString(OracleRESStr.DialogCaptionUnplugPluggableDB);
            this.m_databaseNameLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDatabaseNameLabel);
            this.m_xmlFileNameLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBXMLFileNameLabel);
            this.m_xmlFileLocationLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBXMLFileLocationLabel);
            this.m_previewSQLButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionPreviewSql);
            this.m_okButton.Content = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            this.m_cancelButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionCancel);
            this.m_helpButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionHelp);
        }

        /// <summary>
        /// Validates the file name first and the location only if the name passed, because
        /// &amp;&amp; short-circuits, so at most one warning appears per call. The UIL object is
        /// updated only when both pass.
        /// </summary>
        private bool Save()
        {
            if (this.ValidateXMLFileName() && this.ValidateXMLFileLocation())
            {
                this.m_uilPluggableDBUnplugDialog.XmlFileName = this.m_xmlFileNameTextBox.Text;
                this.m_uilPluggableDBUnplugDialog.XmlFileLocation = this.m_xmlFileLocationTextBox.Text;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Trims the text and writes the trimmed value back, so "  a.xml " becomes "a.xml". A blank
        /// value throws inside the try so the catch can log it, warn the user and restore the last
        /// saved name. Returns true only for a non-empty name.
        /// </summary>
        private bool ValidateXMLFileName()
        {
            try
            {
                string text = this.m_xmlFileNameTextBox.Text.Trim();
                if (text.Length == 0)
                {
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgXMLFileNameNotSpecified));
                }
                this.m_xmlFileNameTextBox.Text = text;
                return true;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                       "OracleUIVPluggableDBUnplugDialog.ValidateXMLFileName",
                                       "Exception when validating XML file name.  The XML file name must be specified.",
                                       0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(this.Title,
                                                      OracleSVCRes.GetString(OracleRESStr.MsgXMLFileNameNotSpecified),
                                                      0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                      OracleVSGMsgBoxIcon.Warning);
                // Restoring the last accepted value means a blank entry never stays in the box
                // after the warning.
                this.m_xmlFileNameTextBox.Text = this.m_uilPluggableDBUnplugDialog.XmlFileName;
                return false;
            }
        }

        /// <summary>
        /// Same steps as ValidateXMLFileName, applied to the location box and the UIL object's
        /// XmlFileLocation.
        /// </summary>
        private bool ValidateXMLFileLocation()
        {
            try
            {
                string text = this.m_xmlFileLocationTextBox.Text.Trim();
                if (text.Length == 0)
                {
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgXMLFileLocationNotSpecified));
                }
                this.m_xmlFileLocationTextBox.Text = text;
                return true;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                       "OracleUIVPluggableDBUnplugDialog.ValidateXMLFileLocation",
                                       "Exception when validating XML file location.  The XML file location must be specified.",
                                       0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(this.Title,
                                                      OracleSVCRes.GetString(OracleRESStr.MsgXMLFileLocationNotSpecified),
                                                      0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                      OracleVSGMsgBoxIcon.Warning);
                this.m_xmlFileLocationTextBox.Text = this.m_uilPluggableDBUnplugDialog.XmlFileLocation;
                return false;
            }
        }


        /// <summary>
        /// Saves first so the preview is built from the validated values held by the UIL object. If
        /// validation fails, no preview is shown.
        /// </summary>
        private void OnPreviewSQLClick(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.Save())
            {
                this.m_uilPluggableDBUnplugDialog.DisplayPreviewSqlDialog();
            }
        }

        /// <summary>
        /// Refuses to close while OK is disabled. That covers the span from DisableControls in
        /// OnOKClick to EnableControls in the completion tick, so the window cannot close while the
        /// unplug is still running.
        /// </summary>
        private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.m_okButton.IsEnabled == true)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void OnOKClick(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.Save())
            {
                // update UI controls to indicate we are about to return
                this.m_progressBar.IsIndeterminate = true;
                // Drops messages left from an earlier run, so the first tick shows only messages
                // from this unplug.
                ProgressQueue.Clear();

                // launch separate thread to unplug the database
                this.m_unplugPluggableDBDelegate = new UnplugPluggableDBDelegate(this.m_uilPluggableDBUnplugDialog.UnplugPluggableDB);
                System.String[] outputPaneStrings = null;
                System.String errorString = null;
                // BeginInvoke returns at once and runs the unplug on another thread. The out
                // locals passed here do not receive the results; those come from EndInvoke in
                // UnplugPluggableDBCallback.
                this.m_asyncResult = m_unplugPluggableDBDelegate.BeginInvoke(out outputPaneStrings, out errorString, null, null);

                // create dispatch timer to periodically check for asynchronous call to be completed
                this.m_timer = new System.Windows.Threading.DispatcherTimer();
                this.m_timer.Interval = System.TimeSpan.FromSeconds(1);
                this.m_timer.Tick += new EventHandler(UnplugPluggableDBCallback);
                this.m_timer.Start();

                // Disabling OK also makes Dialog_Closing cancel any close until the call finishes.
                this.DisableControls();
            }
        }

        /// <summary>
        /// Runs on every one-second tick and shows only the newest queued message: with "a", "b"
        /// and "c" queued, the loop dequeues all three and the text block shows "c". Results are
        /// read only once IsCompleted is true, so EndInvoke does not block the UI thread.
        /// </summary>
        private void UnplugPluggableDBCallback(object sender, EventArgs e)
        {
            // update progress queue if there are any new messages
            string message = null;
            while (ProgressQueue.Count > 0)
            {
                message = ProgressQueue.Dequeue() as string;
            }

            if (message != null)
            {
                this.m_progressTextBlock.Text = message;
            }

            // check to see if plug-able database is done being unplugged if so 
            // clean up UI, retrieve the results of using the delegate and report
            // errors if any occur
            if (this.m_asyncResult.IsCompleted)
            {
                this.m_timer.Stop();
                // Controls are re-enabled before DialogResult is set, so OK is enabled when
                // Dialog_Closing runs and the close goes through.
                this.EnableControls();

                string[] outputPaneStrings = null;
                string errorString = null;
                // EndInvoke returns the delegate's bool and fills both out values.
                bool result = this.m_unplugPluggableDBDelegate.EndInvoke(out outputPaneStrings, out errorString, m_asyncResult);

                // update UI controls now that we are about to return 
                this.m_progressTextBlock.Text = String.Empty;
                this.m_progressBar.IsIndeterminate = false;

                // output any messages created from delegate thread to the output pane
                this.m_uilPluggableDBUnplugDialog.WriteToOutputPane(outputPaneStrings);

                // display a message box containing any error that was generated
                this.m_uilPluggableDBUnplugDialog.HandleError(errorString, OracleRESStr.DialogCaptionUnplugPluggableDB);               

                // close the dialog
                if (result == true)
                {
                    // Setting DialogResult closes the dialog with true. When the result is false
                    // the dialog stays open with its controls enabled, so the user can change the
                    // values and run it again.
                    this.DialogResult = new bool?(true);
                }

            }
        }
        
        private void EnableControls()
        {
            this.m_xmlFileNameTextBox.IsEnabled = true;
            this.m_xmlFileLocationTextBox.IsEnabled = true;
            this.m_previewSQLButton.IsEnabled = true;
            this.m_okButton.IsEnabled = true;
            this.m_cancelButton.IsEnabled = true;
            this.m_helpButton.IsEnabled = true;
            this.m_statusBar.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Turns off every input and button, including Cancel and Help, and shows the status bar;
        /// EnableControls reverses each of these settings.
        /// </summary>
        private void DisableControls()
        {
            this.m_xmlFileNameTextBox.IsEnabled = false;
            this.m_xmlFileLocationTextBox.IsEnabled = false;
            this.m_previewSQLButton.IsEnabled = false;
            this.m_okButton.IsEnabled = false;
            this.m_cancelButton.IsEnabled = false;
            this.m_helpButton.IsEnabled = false;
            this.m_statusBar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Checks and stores the values as soon as the user leaves the box. This is skipped once
        /// DialogResult has a value.
        /// </summary>
        private void OnXMLFileNameLostFocus(object sender, RoutedEventArgs e)
        {
            if (this.DialogResult == null)
            {
                this.Save();
            }
        }

        /// <summary>
        /// Same as OnXMLFileNameLostFocus; Save validates both boxes whichever one lost focus.
        /// </summary>
        private void OnXMLFileLocationLostFocus(object sender, RoutedEventArgs e)
        {
            if (this.DialogResult == null)
            {
                this.Save();
            }
        }

        private void OnHelpButtonClick(object sender, RoutedEventArgs e)
        {
            this.InvokeDialogHelp();
        }

    }
}
