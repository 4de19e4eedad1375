/*
 * Collects the XML file name and location for unplugging a pluggable database, then runs the
 * unplug on a worker thread while the dialog stays responsive. Validated text is copied into the
 * OracleUILPluggableDBUnplugDialog object, which also performs the unplug, previews SQL and
 * reports results. OK starts UnplugPluggableDB with BeginInvoke, and a one-second DispatcherTimer
 * polls the IAsyncResult on the UI thread, showing the newest string taken from ProgressQueue.
 * When the call completes, EndInvoke collects the output and error strings. On success the dialog
 * closes. While the call runs, the controls are disabled and Dialog_Closing blocks closing.
 */
using System;
using System.Text;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Oracle.VsDevTools
{
  public partial class OracleUIVPluggableDBUnplugDialog : OracleUIVWPFDialogBase
  {
    /// <summary>
    /// Source of the initial text box values and target of validated ones; the worker thread runs
    /// its UnplugPluggableDB method.
    /// </summary>
    private OracleUILPluggableDBUnplugDialog m_uilPluggableDBUnplugDialog = null;
    /// <summary>
    /// Matches UnplugPluggableDB so it can run through BeginInvoke; its out values are only
    /// available from EndInvoke.
    /// </summary>
    private delegate bool UnplugPluggableDBDelegate(out string[] outputPaneStrings, out string errorString);
    private UnplugPluggableDBDelegate m_unplugPluggableDBDelegate = null;
    /// <summary>
    /// Set in OnOKClick, polled by each timer tick and then passed to EndInvoke.
    /// </summary>
    private IAsyncResult m_asyncResult = null;
    private DispatcherTimer m_timer = null;
    /// <summary>
    /// Builds only the XAML layout: no captions are loaded and no UIL object is attached.
    /// </summary>
    public OracleUIVPluggableDBUnplugDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Captions load before the text boxes are filled, so the dialog opens showing the UIL object's
    /// current values.
    /// </summary>
    internal OracleUIVPluggableDBUnplugDialog
      (OracleUILPluggableDBUnplugDialog uilPluggableDBUnplugDialog, string helpTopic)
      : base(helpTopic)
    {
      m_uilPluggableDBUnplugDialog = uilPluggableDBUnplugDialog;
      this.InitializeComponent();
      this.InitializeFromResourceFile();
      this.m_databaseNameTextBox.Text = m_uilPluggableDBUnplugDialog.Name;
      this.m_xmlFileNameTextBox.Text = m_uilPluggableDBUnplugDialog.XmlFileName;
      this.m_xmlFileLocationTextBox.Text = m_uilPluggableDBUnplugDialog.XmlFileLocation;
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
    /// Both checks must pass before anything is copied, so the UIL object never gets one new value
    /// and one old. The &amp;&amp; short-circuits, so a bad name stops before the location is
    /// checked and only one warning appears.
    /// </summary>
    private bool Save()
    {
      if (this.ValidateXMLFileName() && this.ValidateXMLFileLocation())
      {
        m_uilPluggableDBUnplugDialog.XmlFileName = m_xmlFileNameTextBox.Text;
        m_uilPluggableDBUnplugDialog.XmlFileLocation = m_xmlFileLocationTextBox.Text;
      }
      else
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Trims the text and writes it back, so "  a.xml " becomes "a.xml". Empty or whitespace-only
    /// text throws into the local catch. That catch logs, warns, restores the last saved name and
    /// returns false.
    /// </summary>
    private bool ValidateXMLFileName()
    {
      try
      {
        string XmlFileName = m_xmlFileNameTextBox.Text.Trim();
        if (XmlFileName.Length == 0)
        {
          throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgXMLFileNameNotSpecified));
        }

        m_xmlFileNameTextBox.Text = XmlFileName;
        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPluggableDBUnplugDialog.ValidateXMLFileName", "Exception when validating XML file name.  The XML file name must be specified.", 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(this.Title, OracleSVCRes.GetString(OracleRESStr.MsgXMLFileNameNotSpecified), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        m_xmlFileNameTextBox.Text = m_uilPluggableDBUnplugDialog.XmlFileName;
        return false;
      }
    }

    /// <summary>
    /// Same trim, warn and restore rules as ValidateXMLFileName, applied to the location box.
    /// </summary>
    private bool ValidateXMLFileLocation()
    {
      try
      {
        string XmlFileLocation = m_xmlFileLocationTextBox.Text.Trim();
        if (XmlFileLocation.Length == 0)
        {
          throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgXMLFileLocationNotSpecified));
        }

        m_xmlFileLocationTextBox.Text = XmlFileLocation;
        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPluggableDBUnplugDialog.ValidateXMLFileLocation", "Exception when validating XML file location.  The XML file location must be specified.", 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(this.Title, OracleSVCRes.GetString(OracleRESStr.MsgXMLFileLocationNotSpecified), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        m_xmlFileLocationTextBox.Text = m_uilPluggableDBUnplugDialog.XmlFileLocation;
        return false;
      }
    }
    
    /// <summary>
    /// Saves first so the preview reflects the text currently typed.
    /// </summary>
    private void OnPreviewSQLClick(object sender, RoutedEventArgs e)
    {
      if (this.Save())
      {
        m_uilPluggableDBUnplugDialog.DisplayPreviewSqlDialog();
      }
    }

    /// <summary>
    /// OK is disabled only while an unplug runs, so every close attempt, including the title bar,
    /// is cancelled until the callback re-enables controls.
    /// </summary>
    private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (m_okButton.IsEnabled == true)
      {
        e.Cancel = false; ;
      }
      else
      {
        e.Cancel = true;  
      }
    }

    private void OnOKClick(object sender, RoutedEventArgs e)
    {
      if (this.Save())
      {
        this.m_progressBar.IsIndeterminate = true;
        // Clears progress left from an earlier run so it is not shown as this run's status.
        ProgressQueue.Clear();
        m_unplugPluggableDBDelegate = new UnplugPluggableDBDelegate(m_uilPluggableDBUnplugDialog.UnplugPluggableDB);

        // These locals are not filled by BeginInvoke; the real results come only from EndInvoke in
        // the callback.
        string[] outputPaneStrings = null;
        string errorString = null;
        m_asyncResult = m_unplugPluggableDBDelegate.BeginInvoke
          (out outputPaneStrings, out errorString, null, null);

        // Create the timer.
        m_timer = new DispatcherTimer();

        // Start a 1.0-second timer.
        m_timer.Interval = TimeSpan.FromSeconds(1);
        m_timer.Tick += new EventHandler(UnplugPluggableDBCallback);
        m_timer.Start();

        this.DisableControls();
      }
    }

    /// <summary>
    /// Runs on the UI thread every second. It drains the whole queue and keeps only the last entry:
    /// with "a" then "b" queued, "b" is shown. A non-string last entry becomes null and leaves the
    /// text unchanged.
    /// </summary>
    private void UnplugPluggableDBCallback(object sender, EventArgs e)
    {
      // Poll delegate and check if delegate has completed
      string errorString = null;
      while (ProgressQueue.Count > 0)
      {
        errorString = ProgressQueue.Dequeue() as string;
      }
      if (errorString != null)
      {
        this.m_progressTextBlock.Text = errorString;
      }

      if (m_asyncResult.IsCompleted == true)
      {
        // Stopping first prevents a later tick from calling EndInvoke again on the same result.
        m_timer.Stop();

        // Controls must be enabled before DialogResult is set. Otherwise Dialog_Closing would see
        // OK disabled and cancel the close.
        this.EnableControls();
        string[] outputPaneStrings = null;
        errorString = null;
        bool succeeded = m_unplugPluggableDBDelegate.EndInvoke
          (out outputPaneStrings, out errorString, m_asyncResult);
        this.m_progressTextBlock.Text = string.Empty;
        this.m_progressBar.IsIndeterminate = false;

        // Output and error reach the UIL object whether or not the unplug succeeded. On failure
        // the dialog stays open with controls restored so the user can retry.
        m_uilPluggableDBUnplugDialog.WriteToOutputPane(outputPaneStrings);
        m_uilPluggableDBUnplugDialog.HandleError(errorString, OracleRESStr.DialogCaptionUnplugPluggableDB);
        if (succeeded)
        {
          this.DialogResult = true;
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
      this.m_statusBar.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Status bar stays visible for the whole run; EnableControls collapses it.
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
    /// Saves only while the dialog is still open. Invalid text triggers the warning and reverts to
    /// the last saved value.
    /// </summary>
    private void OnXMLFileNameLostFocus(object sender, RoutedEventArgs e)
    {
      if (this.DialogResult == null) { Save(); }
    }

    private void OnXMLFileLocationLostFocus(object sender, RoutedEventArgs e)
    {
      if (this.DialogResult == null) { Save(); }
    }

    private void OnHelpButtonClick(object sender, RoutedEventArgs e)
    {
      this.InvokeDialogHelp();
    }
  }
}
