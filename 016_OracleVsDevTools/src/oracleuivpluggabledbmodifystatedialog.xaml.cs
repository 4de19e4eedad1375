namespace Oracle.VsDevTools
{
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.VisualStudio.PlatformUI;
using Oracle.Management.Omo;

/// <summary>
/// Class <c>OracleUIVPluggableDBModifyStateDialog</c>
/// This class implements the user control for the OracleUIVPluggableDBModifyStateDialog
/// </summary>
/// <remarks>
/// This is the implementation for the dialog that requests information for opening or
/// closing a pluggable database.
/// </remarks>

  public partial class OracleUIVPluggableDBModifyStateDialog : OracleUIVWPFDialogBase
  {
    // Member variables
    private OracleUILPluggableDBModifyStateDialog      m_uilPluggableDBModifyStateDialog = null;
    /// <summary>
    /// This is created for each OK click and kept so that EndInvoke is called on the same delegate
    /// that began the call.
    /// </summary>
    private ModifyPluggableDBStateDelegate             m_modifyPluggableDBStateDelegate = null;
    /// <summary>
    /// The timer handler polls this for completion. It is set before the timer starts, so it is
    /// never null on a tick.
    /// </summary>
    private IAsyncResult                               m_asyncResult = null;
    private DispatcherTimer                            m_timer  = null;
    /// <summary>
    /// These four strings are filled from resources and used as combo box items. Only the pair for
    /// the current direction is loaded; the other pair stays empty.
    /// </summary>
    private string                                     m_openModeReadWrite = String.Empty;
    private string                                     m_openModeReadOnly = String.Empty;
    private string                                     m_closeModeImmediate = String.Empty;
    private string                                     m_closeModeNormal = String.Empty;

    /// <summary>
    /// Constructor <c>OracleUIVPluggableDBModifyStateDialog</c>
    /// Initializes a new instance of the OracleUIVPluggableDBModifyStateDialog object.
    /// </summary>
    /// <remarks>
    /// This is the constructor for objects of type OracleUIVPluggableDBModifyStateDialog.
    /// </remarks>
    public OracleUIVPluggableDBModifyStateDialog ()
    {
      // Required to initialize variables
      InitializeComponent ();
    } // end OracleUIVPluggableDBModifyStateDialog() constructor



    /// <summary>
    /// Constructor <c>OracleUIVPluggableDBModifyStateDialog</c>
    /// Initializes a new instance of the OracleUIVPluggableDBModifyStateDialog object.
    /// </summary>
    /// <param name="uilPluggableDBModifyStateDialog">The OracleUILPluggableDBModifyStateDialog object.</param>
    /// <param name="helpTopic">The string with the topic name for the help (F1) dialog.</param>
    /// <remarks>
    /// This is the constructor for objects of type OracleUIVPluggableDBModifyStateDialog. It initializes all controls using
    /// the data passed to it in the constructor.
    /// </remarks>
    internal OracleUIVPluggableDBModifyStateDialog (OracleUILPluggableDBModifyStateDialog uilPluggableDBModifyStateDialog, string helpTopic) : base (helpTopic)
    {
      // Required to initialize variables
      m_uilPluggableDBModifyStateDialog = uilPluggableDBModifyStateDialog;
      InitializeComponent ();
      // This must run after InitializeComponent, because it sets the content of the named
      // controls. It must also run before the mode lists are filled below, because it loads the
      // mode strings that are added as combo box items.
      InitializeFromResourceFile ();
      
      // Intialize the name
      m_databaseNameTextBox.Text = m_uilPluggableDBModifyStateDialog.Name;

      // Initialize the rest of the fields based on whether we are opening or closing a database
      if (m_uilPluggableDBModifyStateDialog.OpenDatabase == true)
      {
        // The order of these items matters. Save maps index 0 to read/write and any other index to
        // read only.
        m_modeComboBox.Items.Add (m_openModeReadWrite);
        m_modeComboBox.Items.Add (m_openModeReadOnly);
        // Index 0 is selected, so Save always starts from a valid choice.
        m_modeComboBox.SelectedIndex = 0;
        m_restrictedCheckBox.Visibility = Visibility.Visible;
      }
      else
      {
        // The order of these items matters. Save maps index 0 to immediate and any other index to
        // normal.
        m_modeComboBox.Items.Add (m_closeModeImmediate);
        m_modeComboBox.Items.Add (m_closeModeNormal);
        m_modeComboBox.SelectedIndex = 0;
        // The restricted option applies only to opening, so it is hidden when closing. Hidden
        // still reserves its layout space, so the dialog size stays the same.
        m_restrictedCheckBox.Visibility = Visibility.Hidden;
      }

      // Add the tooltips
      new OracleUIVWPFToolTip (this.LogicalChildren);
    } // end OracleUIVPluggableDBModifyStateDialog() constructor



    /// <summary>
    /// function <c>InitializeFromResourceFile</c>
    /// (Private)Initializes the state of the control from the resource file.
    /// </summary>
    /// <remarks>
    /// This function will initialize the visual components of the control from the resource
    /// file.
    /// </remarks>
    private void InitializeFromResourceFile ()
    {
      if (m_uilPluggableDBModifyStateDialog.OpenDatabase == true)
      {
        this.Title = OracleSVCRes.GetString (OracleRESStr.DialogCaptionOpenPluggableDB);
        m_modeLabel.Content = OracleSVCRes.GetString (OracleRESStr.CaptionPluggableDBOpenModeLabel);
        m_openModeReadWrite = OracleSVCRes.GetString (OracleRESStr.PluggableDBOpenModeReadWrite);
        m_openModeReadOnly = OracleSVCRes.GetString (OracleRESStr.PluggableDBOpenModeReadOnly);
        m_restrictedCheckBox.Content = OracleSVCRes.GetString (OracleRESStr.CaptionPluggableDBRestrictedLabel);
      }
      else
      {
        this.Title = OracleSVCRes.GetString (OracleRESStr.DialogCaptionClosePluggableDB);
        m_modeLabel.Content = OracleSVCRes.GetString (OracleRESStr.CaptionPluggableDBCloseModeLabel);
        m_closeModeImmediate = OracleSVCRes.GetString (OracleRESStr.PluggableDBCloseModeImmediate);
        m_closeModeNormal = OracleSVCRes.GetString (OracleRESStr.PluggableDBCloseModeNormal);
      }

      m_databaseNameLabel.Content = OracleSVCRes.GetString (OracleRESStr.CaptionPluggableDBDatabaseNameLabel);
      m_previewSQLButton.Content = OracleSVCRes.GetString (OracleRESStr.WPFButtonCaptionPreviewSql);
      m_okButton.Content = OracleSVCRes.GetString (OracleRESStr.ButtonCaptionOk);
      m_cancelButton.Content = OracleSVCRes.GetString (OracleRESStr.WPFButtonCaptionCancel);
      m_helpButton.Content = OracleSVCRes.GetString (OracleRESStr.WPFButtonCaptionHelp);
    } // end InitializeFromResourceFile()

    /// <summary>
    /// Function <c>Save</c>
    /// (Private) Save the data that has been keyed in so far.
    /// </summary>
    /// <remarks>
    /// This function saves off the selected mode and restricted state to the control object.
    /// </remarks>
    private bool Save ()
    {
      // Save the mode if we are opening a database
      if (m_uilPluggableDBModifyStateDialog.OpenDatabase == true)
      {
        // Any index other than 0, including -1 for no selection, is saved as read only.
        if (m_modeComboBox.SelectedIndex == 0)
        {
          m_uilPluggableDBModifyStateDialog.OpenMode = PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_WRITE;
        }
        else
        {
          m_uilPluggableDBModifyStateDialog.OpenMode = PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_ONLY;
        }

        // Save the restricted state
        if ((m_restrictedCheckBox.IsChecked == null) || (m_restrictedCheckBox.IsChecked == false))
        {
          // An indeterminate check box (IsChecked is null) counts as not restricted.
          m_uilPluggableDBModifyStateDialog.Restricted = false;
        }
        else
        {
          m_uilPluggableDBModifyStateDialog.Restricted = true;
        }
      }
      // Otherwise, save the mode if we are closing a database
      else
      {
        // Any index other than 0, including -1 for no selection, is saved as normal.
        if (m_modeComboBox.SelectedIndex == 0)
        {
          m_uilPluggableDBModifyStateDialog.CloseMode = PluggableDBCloseMode.PLUGGABLE_DB_CLOSE_MODE_IMMEDIATE;
        }
        else
        {
          m_uilPluggableDBModifyStateDialog.CloseMode = PluggableDBCloseMode.PLUGGABLE_DB_CLOSE_MODE_NORMAL;
        }
      }

      // This always returns true, so callers never skip their action because of Save.
      return true;
    } // end Save()

    /// <summary>
    /// Function <c>OnPreviewSQLClick</c>
    /// (Private) Handles the event when the "Preview SQL" button is clicked.
    /// </summary>
    /// <remarks>
    /// This function is the event handler for when the Preview SQL button is clicked. This
    /// function will display the dialog that displays the SQL about to be executed.
    /// </remarks>
    private void OnPreviewSQLClick (object sender, RoutedEventArgs e)
    {
      // Save off data currently typed
      if (Save ())
      {
        m_uilPluggableDBModifyStateDialog.DisplayPreviewSqlDialog ();
      }
    } // end OnPreviewSQLClick()

    /// <summary>
    /// Function <c>Dialog_Closing</c>
    /// (Private) Handles the event when the dialog is closing.
    /// </summary>
    /// <remarks>
    /// This function is the event handler to stop if the Ok button is disabled
    /// (i.e. we are doing an update operation).
    /// </remarks>
    private void Dialog_Closing (object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Do nothing if the ok button is enabled, otherwise cancel (i.e. don't close the dialog)
      if (m_okButton.IsEnabled == true)
      {
        e.Cancel = false;
      }
      else
      {
        // The OK button is disabled only while the background change runs. Refusing to close here
        // keeps the dialog alive until the timer has called EndInvoke.
        e.Cancel = true;
      }
    } // end Dialog_Closing()

    /// <summary>
    /// Function <c>OnOKClick</c>
    /// (Private) Modify the state of the pluggable database based on the user input.
    /// </summary>
    /// <remarks>
    /// This function is the event handler for when the OK button is clicked. This
    /// function will start opening or closing the pluggable database in the background
    /// based on the data entered by the user.
    /// </remarks>
    private void OnOKClick (object sender, RoutedEventArgs e)
    {
      // Save off data before doing the modification
      if (Save ())
      {
        // Enable the indeterminate cursor
        m_progressBar.IsIndeterminate = true;

        // Clear the queues
        ProgressQueue.Clear ();

        // Setup the delegate and begin the async call
        m_modifyPluggableDBStateDelegate = new ModifyPluggableDBStateDelegate (m_uilPluggableDBModifyStateDialog.ModifyPluggableDBState);
        String [] outputPaneStrings = null;
        String errorString = null;
        String warningString = null;
        // The delegate runs ModifyPluggableDBState on a thread pool thread. The out variables here
        // are never filled in; the real results are only read back through EndInvoke. No
        // completion callback is passed, because the timer below polls m_asyncResult instead.
        m_asyncResult = m_modifyPluggableDBStateDelegate.BeginInvoke (out outputPaneStrings, out errorString, out warningString, null, null);

        // Setup the timer
        m_timer = new DispatcherTimer ();
        // The DispatcherTimer ticks on the UI thread. This lets the tick handler touch controls
        // and call EndInvoke without marshalling. Progress text therefore refreshes at most once
        // per second.
        m_timer.Interval = System.TimeSpan.FromSeconds (1.0);
        m_timer.Tick += new EventHandler (ModifyPluggableDBStateCallback);
        m_timer.Start ();

        // Disable controls
        DisableControls ();
      } // end if(Save())
    } // end OnOKClick()

    /// <summary>
    /// Function <c>ModifyPluggableDBStateCallback</c>
    /// (Private) Callback function for being notified when the state modification is done.
    /// </summary>
    private void ModifyPluggableDBStateCallback (Object sender, EventArgs e)
    {
      // Update the progress bar
      String progressString = null;
      // The queue is drained on every tick and only the last message is kept. Intermediate
      // messages that arrive within the same second are never shown.
      while (ProgressQueue.Count > 0)
      {
        progressString = ProgressQueue.Dequeue () as String;
      }

      // Update progress text
      if (progressString != null)
      {
        m_progressTextBlock.Text = progressString;
      }

      // See if the async call has finished yet
      if (m_asyncResult.IsCompleted == true)
      {
        // Terminate the timer
        m_timer.Stop ();

        // Enable controls
        EnableControls ();

        // Finish the call
        String [] outputPaneStrings = null;
        String errorString = null;
        String warningString = null;
        // EndInvoke is only reached after IsCompleted is true, so it does not block the UI thread.
        // Any exception thrown by the worker is rethrown here.
        bool returnValue = m_modifyPluggableDBStateDelegate.EndInvoke (out outputPaneStrings, out errorString, out warningString, m_asyncResult);

        // Clear the progress bar
        m_progressTextBlock.Text = String.Empty;
        // Stopping the indeterminate animation resets the bar before the status bar is hidden, so
        // the next run starts from a clean state.
        m_progressBar.IsIndeterminate = false;

        // Write to the output pane
        m_uilPluggableDBModifyStateDialog.WriteToOutputPane (outputPaneStrings);

        // When opening, an error takes precedence and a warning is shown only if there is no
        // error. When closing, warnings are not reported and HandleError is called even when
        // errorString is null.
        if (m_uilPluggableDBModifyStateDialog.OpenDatabase == true)
        {
          // Handle possible errors and warnings
          if (errorString != null)
          {
            // Handle possible errors
            m_uilPluggableDBModifyStateDialog.HandleError (errorString, OracleRESStr.DialogCaptionOpenPluggableDB);
          }
          else if (warningString != null)
          {
            // Handle possible warnings
            OracleUILGlobal.VSGPkg.ShowMessageBox (OracleSVCRes.GetString (OracleRESStr.DialogCaptionOpenPluggableDB),
                                                   warningString,
                                                   0,
                                                   OracleVSGMsgBoxBtns.Ok,
                                                   OracleVSGMsgBoxBtn.Ok,
                                                   OracleVSGMsgBoxIcon.NoIcon);
          }
        } // end if(m_uilPluggableDBModifyStateDialog.OpenDatabase==true)
        else
        {
          // Handle possible errors
          m_uilPluggableDBModifyStateDialog.HandleError (errorString, OracleRESStr.DialogCaptionClosePluggableDB);
        }
        
        // Close the dialog if the state was modified successfully
        if (returnValue == true)
        {
          // Setting DialogResult closes the dialog. On failure it is left open with the controls
          // enabled again, so the user can change the mode and retry.
          this.DialogResult = true;
        }
      } // end if(IsCompleted==true)
    } // end ModifyPluggableDBStateCallback()

    /// <summary>
    /// Function <c>EnableControls</c>
    /// (Private) Enables all controls.
    /// </summary>
    /// <remarks>
    /// This function enables all of the controls in the dialog.
    /// </remarks>
    private void EnableControls ()
    {
      m_databaseNameTextBox.IsEnabled = true;
      m_modeComboBox.IsEnabled = true;
      m_restrictedCheckBox.IsEnabled = true;
      m_previewSQLButton.IsEnabled = true;
      // Closing the dialog depends on this button being enabled, so it must be re-enabled before
      // DialogResult is set.
      m_okButton.IsEnabled = true;
      m_cancelButton.IsEnabled = true;
      m_helpButton.IsEnabled = true;
      m_statusBar.Visibility = Visibility.Hidden;
    } // end EnableControls()

    /// <summary>
    /// Function <c>DisableControls</c>
    /// (Private) Disables all controls.
    /// </summary>
    /// <remarks>
    /// This function disables all of the controls in the dialog.
    /// </remarks>
    private void DisableControls ()
    {
      m_databaseNameTextBox.IsEnabled = false;
      m_modeComboBox.IsEnabled = false;
      m_restrictedCheckBox.IsEnabled = false;
      m_previewSQLButton.IsEnabled = false;
      // Disabling OK also blocks Dialog_Closing, and with it closing by Cancel or Escape, until
      // the change finishes.
      m_okButton.IsEnabled = false;
      // Cancel is disabled as well, because the background call cannot be stopped once it has
      // begun.
      m_cancelButton.IsEnabled = false;
      m_helpButton.IsEnabled = false;
      // The status bar holds the progress text and bar, and it is shown only while the change is
      // running.
      m_statusBar.Visibility = Visibility.Visible;
    } // end DisableControls()

    /// <summary>
    /// Function <c>OnHelpButtonClick</c>
    /// The function is the event handler for the Help button.
    /// </summary>
    /// <remarks> This function opens a Help (F1) window with the help topic for the dialog. </remarks>
    private void OnHelpButtonClick (Object sender, RoutedEventArgs e)
    {
      // This opens help for the topic passed to the base constructor.
      this.InvokeDialogHelp ();
    } // end OnHelpButtonClick()

    // Delegate for the work function
    private delegate bool ModifyPluggableDBStateDelegate (out String [] outputPaneStrings, out String errorString, out String warningString);

  } // end class OracleUIVPluggableDBModifyStateDialog

} // end namespace Oracle.VsDevTools
