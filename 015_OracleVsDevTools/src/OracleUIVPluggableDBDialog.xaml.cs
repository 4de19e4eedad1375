using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;

namespace Oracle.VsDevTools
{
  public partial class OracleUIVPluggableDBDialog : OracleUIVWPFDialogBase
  {
    // UILGEN
    private OracleUILPluggableDBDialog m_uilPluggableDBDialog;
    // UILGEN

    // data table for storing pluggable db data files.
    private DataTable m_dataFilesDataTable = null;
    /// <summary>
    /// Filled from the resource file in InitializeFromResourceFile; they serve as both the
    /// DataTable column names and the grid column headers.
    /// </summary>
    private string m_dataColumnTablespace = string.Empty;
    private string m_dataColumnDataFileName = string.Empty;
    private string m_dataColumnDataFileLocation = string.Empty;

    private CreatePluggableDBDelegate m_createPluggableDBDelegate = null;
    /// <summary>
    /// The signature must match the UIL CreatePluggableDB method assigned to it in OnOKClick.
    /// </summary>
    private delegate bool CreatePluggableDBDelegate(string adminPassword, out string[] outputPaneStrings, out string[] errorStrings);
    private IAsyncResult m_asyncResult = null;
    private System.Windows.Threading.DispatcherTimer m_timer = null;

    // sets up the dialog.
    public OracleUIVPluggableDBDialog()
    {
      InitializeComponent();
    }

    // sets up the dialog.
    // UILGEN
    internal OracleUIVPluggableDBDialog(OracleUILPluggableDBDialog uilPluggableDBDialog, string helpTopic)
    // UILGEN
      : base(helpTopic)
    {
      // UILGEN
      m_uilPluggableDBDialog = uilPluggableDBDialog;
      // UILGEN

      InitializeComponent();
      InitializeFromResourceFile();

      // initialization
      m_dataFilesDataTable = new System.Data.DataTable();
      // Column names come from the resource strings read in InitializeFromResourceFile, so that
      // call must run first; otherwise all three columns would be created with the same empty
      // name.
      m_dataFilesDataTable.Columns.Add(new DataColumn(m_dataColumnTablespace, typeof(System.String)));
      m_dataFilesDataTable.Columns.Add(new DataColumn(m_dataColumnDataFileName, typeof(System.String)));
      m_dataFilesDataTable.Columns.Add(new DataColumn(m_dataColumnDataFileLocation, typeof(System.String)));

      // Load fills the table before it becomes the grid's DataContext, so the grid's columns are
      // generated from an already populated table.
      Load();

      m_dataFilesDataGrid.DataContext = m_dataFilesDataTable;

      new OracleUIVWPFToolTip(this.LogicalChildren);
    }

    // sets up the dialog title and labels from strings in the resource file.
    private void InitializeFromResourceFile()
    {
      Title = OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPluggableDB);
      m_databaseNameLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDatabaseNameLabel);
      m_adminNameLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBAdminNameLabel);
      m_adminPasswordLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBAdminPasswordLabel);
      m_grantPrivilegesCheckBox.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBGrantPrivilegesLabel);
      m_showAdvancedCheckBox.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBShowAdvancedLabel);
      m_advancedDescLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBNewPDBDescriptionLabel);

      // initialize the pluggable db data table with strings in the resource file.
      m_dataColumnTablespace = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBTablespaceLabel);
      m_dataColumnDataFileName = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDataFileNameLabel);
      m_dataColumnDataFileLocation = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDataFileLocationLabel);

      m_previewSQLButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionPreviewSql);
      m_okButton.Content = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      m_cancelButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionCancel);
      m_helpButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionHelp);
    }

    // initializes the controls in the dialog with values in data members in the
    // corresponding UIL object.
    private void Load()
    {
      // UILGEN
      m_databaseNameTextBox.Text = m_uilPluggableDBDialog.Name;
      m_adminNameTextBox.Text = m_uilPluggableDBDialog.AdminName;

      // load the data table
      LoadDataTable();
      // UILGEN
    }

    // saves the values in the controls to the corresponding data members in the
    // UIL object.
    private bool Save()
    {
      // UILGEN
      // ensure that the data in the data table is saved.
      if (!SaveDataTable())
        return false;

      if (ValidateDatabaseName())
      {
        m_uilPluggableDBDialog.Name = m_databaseNameTextBox.Text; 
        // After the name is stored, the grid is rebuilt from the UIL data files so it shows
        // whatever the UIL object now holds for them.
        LoadDataTable();
      }
      else
        return false;

      if (ValidateAdminName())
        m_uilPluggableDBDialog.AdminName = m_adminNameTextBox.Text;
      else
        return false;

      bool? grantAdminPrivileges = m_grantPrivilegesCheckBox.IsChecked;
      // An indeterminate check box state is treated as not granting privileges.
      if (grantAdminPrivileges != null)
        m_uilPluggableDBDialog.GrantPrivileges = (bool)m_grantPrivilegesCheckBox.IsChecked;
      else
        m_uilPluggableDBDialog.GrantPrivileges = false;

      return true;
      // UILGEN
    }

    // load the data table
    private void LoadDataTable()
    {
      // UILGEN
      // initialize datafiles datatable.
      m_dataFilesDataTable.Clear();

      DataRow dataRow;
      foreach (Oracle.Management.Omo.PluggableDBDataFile dataFile in m_uilPluggableDBDialog.DataFiles)
      {
        dataRow = m_dataFilesDataTable.NewRow();
        dataRow[m_dataColumnTablespace] = dataFile.Tablespace;
        dataRow[m_dataColumnDataFileName] = dataFile.DataFileName;
        dataRow[m_dataColumnDataFileLocation] = dataFile.DataFileLocation;
        m_dataFilesDataTable.Rows.Add(dataRow);
      }
      // UILGEN
    }

    // save the data table
    private bool SaveDataTable()
    {
      // UILGEN
      Oracle.Management.Omo.PluggableDBDataFile[] dataFiles = 
        new Oracle.Management.Omo.PluggableDBDataFile[m_dataFilesDataTable.Rows.Count];

      // iterate through the data files data table and create an array of
      // Oracle.Management.Omo.PluggableDBDataFile objects to be set on m_uilPluggableDBDialog.DataFiles.
      for (int cx = 0; cx < m_dataFilesDataTable.Rows.Count; cx++)
      {
        DataRow dataRow = m_dataFilesDataTable.Rows[cx];
        string tablespace = dataRow[m_dataColumnTablespace] as string;
        string dataFileName = dataRow[m_dataColumnDataFileName] as string;
        string dataFileLocation = dataRow[m_dataColumnDataFileLocation] as string;
        // Row cx is paired with DataFiles[cx] to keep its path separator. This relies on the grid
        // rows matching the UIL data files one to one and in the same order, which holds because
        // LoadDataTable builds the rows in that order and the grid allows no adding or deleting of
        // rows.
        string pathSeparator = m_uilPluggableDBDialog.DataFiles[cx].PathSeparator;

        dataFiles[cx] = new Oracle.Management.Omo.PluggableDBDataFile(tablespace, dataFileName, dataFileLocation, pathSeparator);
       }

       // The whole array is replaced, so the UIL object always holds exactly one entry per grid
       // row.
       m_uilPluggableDBDialog.DataFiles = dataFiles;
       return true;
      // UILGEN
    }


    // database name is valid when it starts with a letter or digit and
    // contains only letters, digits and underscores.
    private bool ValidateDatabaseName()
    {
      try
      {
        string databaseName = OracleUILHelper.RemoveQuotes(m_databaseNameTextBox.Text.Trim());
        // An empty name or one starting with an underscore or other symbol is rejected; "_pdb"
        // fails here, while "1pdb" passes.
        if (databaseName.Length == 0 || (!Char.IsLetterOrDigit(databaseName[0])))
          throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), m_databaseNameTextBox.Text));

        for (int cx = 1; cx < databaseName.Length; cx++)
        {
          if (!Char.IsLetterOrDigit(databaseName[cx]))
          {
            if (!databaseName[cx].Equals('_'))
              throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), m_databaseNameTextBox.Text));
          }
        }

        // The name is stored trimmed and upper-cased, e.g. " pdb_1 " becomes "PDB_1".
        m_databaseNameTextBox.Text = databaseName.ToUpper();

        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPluggableDBDialog.ValidateDatabaseName",
          String.Format("Exception when parsing and formatting pluggable database name.  Invalid value {0} specified", m_databaseNameTextBox.Text), 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(Title, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), m_databaseNameTextBox.Text),
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        // On failure the text box goes back to the last accepted name, so the UIL object and the
        // control stay in agreement.
        m_databaseNameTextBox.Text = m_uilPluggableDBDialog.Name;
        return false;
      }
    }

    // admin name is invalid when it cannot be parsed as an identifier.
    private bool ValidateAdminName()
    {
      try
      {
        string adminName = null;
        // Any parse failure throws and is handled below as an invalid value.
        OracleUIVHelper.ParseIdentifier(m_adminNameTextBox.Text, out adminName, true);
        adminName = OracleUIVHelper.FormatIdentifier(adminName);
        m_adminNameTextBox.Text = adminName;

        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPluggableDBDialog.OnAdminNameLostFocus",
          String.Format("Exception when parsing and formatting administrator name.  Invalid value {0} specified", m_adminNameTextBox.Text), 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(Title, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), m_adminNameTextBox.Text), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        // Restores the last accepted admin name after a failed parse.
        m_adminNameTextBox.Text = m_uilPluggableDBDialog.AdminName;
        return false;
      }
    }

    // admin password is invalid when empty
    private bool ValidateAdminPassword()
    {
      try
      {
        // Trimmed the same way as in OnPreviewSQLClick and OnOKClick, so a password of only spaces
        // counts as empty.
        string adminPassword = OracleUILHelper.RemoveQuotes(m_adminPasswordPasswordBox.Password.Trim());
        if (adminPassword.Length == 0)
          throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgAdminPasswordNotSpecified));

        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPluggableDBDialog.ValidateAdminPassword",
          String.Format("Exception when validating administrator password.  Administrator password not specified."), 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(Title, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgAdminPasswordNotSpecified)),
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        return false;
      }
    }

    // data file name is invalid when empty
    private bool ValidateDataFileName(String dataFileName)
    {
      try
      {
        if (dataFileName.Length == 0)
          throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgXMLDataFileNameNotSpecified));

        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPluggableDBPlugDialog.ValidateDataFileName",
          "Exception when validating data file name.  The data file name must be specified.", 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(Title, OracleSVCRes.GetString(OracleRESStr.MsgXMLDataFileNameNotSpecified), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        return false;
      }
    }

    // data file location is invalid when empty
    private bool ValidateDataFileLocation(String dataFileLocation)
    {
      try
      {
        if (dataFileLocation.Length == 0)
          throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgDataFileLocationNotSpecified));

        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPluggableDBPlugDialog.ValidateDataFileLocation",
          "Exception when validating data file location.  The data file location must be specified.", 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(Title, OracleSVCRes.GetString(OracleRESStr.MsgDataFileLocationNotSpecified), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        return false;
      }
    }

    /// <summary>
    /// Asks the user to confirm the grant choice; the wording depends on whether the box is
    /// checked, and a null state counts as not granted. Returns false when the user declines.
    /// </summary>
    private bool ConfirmGrantPrivilegesSelection()
    {
      bool proceedCreate = false;
      string adminName = m_adminNameTextBox.Text;
      string databaseName = m_databaseNameTextBox.Text;

      bool? grantAdmimPrivileges = m_grantPrivilegesCheckBox.IsChecked;
      if (grantAdmimPrivileges != null && m_grantPrivilegesCheckBox.IsChecked == true)
        proceedCreate = OracleUILPluggableDBUtils.ShowConfirmAdminPrivilegesGrantedMsg(adminName, databaseName);
      else
        proceedCreate = OracleUILPluggableDBUtils.ShowConfirmAdminPrivilegesNotGrantedMsg(adminName, databaseName);

      return proceedCreate;
    }
    // EVENT HANDLERS

    // when the check box is chekced, shows the advanced data of pluggable
    // database data files.
    private void OnShowAdvancedChecked(object sender, RoutedEventArgs e)
    {
      m_advancedDescLabel.Visibility = Visibility.Visible;
      m_dataFilesDataGrid.Visibility = Visibility.Visible;
    }


    // when the advanced check box is unchecked, it hides the advanced data of 
    // pluggable database data files.
    private void OnShowAdvancedUnchecked(object sender, RoutedEventArgs e)
    {
      m_advancedDescLabel.Visibility = Visibility.Collapsed;
      m_dataFilesDataGrid.Visibility = Visibility.Collapsed;
    }


    // when the preview sql button is clicked, it displays the preview sql
    // content of creating pluggable database.
    private void OnPreviewSQLClick(object sender, RoutedEventArgs e)
    {
      // Moving focus to the button ends any pending edit in a text box or grid cell before Save
      // reads the controls.
      m_previewSQLButton.Focus();

      // Save runs first so the name, admin name and data files are validated and stored before the
      // password is checked.
      if (Save() && ValidateAdminPassword())
      {
        string adminPassword = OracleUILHelper.RemoveQuotes(m_adminPasswordPasswordBox.Password.Trim());
        m_uilPluggableDBDialog.DisplayPreviewSqlDialog(adminPassword);
      }
    }


    // when the focus of database name text box is lost, it validates the
    // database name input by clicking outside the database name text box.
    private void OnDatabaseNameLostFocus(object sender, RoutedEventArgs e)
    {
      // Don't bother validating and retrieving the data if user clicked on cancel button.
      if (DialogResult == null)
      {
        if (!Save())
          return;
      }
    }


    // when the focus of admin name text box is lost, it validates the admin
    // name input by clicking outside the admin name text box.
    private void OnAdminNameLostFocus(object sender, RoutedEventArgs e)
    {
      // Don't bother validating and retrieving the data if user clicked on cancel button.
      if (DialogResult == null)
      {
        if (!Save())
          return;
      }
    }

    private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // While the OK button is disabled the creation is running in the background, so closing is
      // refused until it finishes.
      if (m_okButton.IsEnabled == true)
        e.Cancel = false;
      else
        e.Cancel = true;
    }

    private void OnOKClick(object sender, RoutedEventArgs e)
    {
      // Validation order: the stored fields, then the password, then the user's confirmation; any
      // failure leaves the dialog open and unchanged.
      if (!Save())
        return;

      if (!ValidateAdminPassword())
        return;
      
      if (!ConfirmGrantPrivilegesSelection())
        return;

      // use indeterminate progress bar since we cannot really display the
      // progress of the create pluggable database operation.
      m_progressBar.IsIndeterminate = true;

      // clear the progress queue
      ProgressQueue.Clear();

      // call the asynchronous function to do the actual creation of pluggable database.
      m_createPluggableDBDelegate = m_uilPluggableDBDialog.CreatePluggableDB;
      string adminPassword = OracleUILHelper.RemoveQuotes(m_adminPasswordPasswordBox.Password.Trim());
      String[] outputPaneStrings = null;
      String[] errorStrings = null;
      // BeginInvoke runs the creation on a thread-pool thread. These out variables are never
      // filled; the real results arrive from EndInvoke in CreatePluggableDBCallback.
      m_asyncResult = m_createPluggableDBDelegate.BeginInvoke(adminPassword,
        out outputPaneStrings, out errorStrings, null, null);

      // start the timer to poll for asynchronous function completion
      m_timer = new System.Windows.Threading.DispatcherTimer();
      // A DispatcherTimer ticks on the UI thread, so the callback can update controls directly;
      // the status is polled once a second.
      m_timer.Interval = TimeSpan.FromSeconds(1);
      m_timer.Tick += CreatePluggableDBCallback;
      m_timer.Start();

      // let the user know that something is being done
      DisableControls();
    }

    /// <summary>
    /// Runs on each timer tick. It shows the latest progress text and, once the background call is
    /// complete, collects its results and reports them.
    /// </summary>
    private void CreatePluggableDBCallback(object sender, EventArgs e)
    {
      string progress = null;

      // be interested only in the most recent progress update
      while (ProgressQueue.Count > 0)
        progress = ProgressQueue.Dequeue() as string;

      if (progress != null)
        m_progressTextBlock.Text = progress;

      // check if asynchronous function is done
      if (m_asyncResult.IsCompleted == true)
      {
        m_timer.Stop();

        // better get out of the CreatePluggableDB call
        EnableControls(); 

        String[] outputPaneStrings = null;
        String[] errorStrings = null;
        // EndInvoke returns the out values filled by the background call and rethrows any
        // exception it raised.
        bool result = m_createPluggableDBDelegate.EndInvoke(out outputPaneStrings, out errorStrings, m_asyncResult);

        // clear the status bar and indeterminate progress bar
        m_progressTextBlock.Text = string.Empty;
        m_progressBar.IsIndeterminate = false;

        // write the strings to the output pane first.
        m_uilPluggableDBDialog.WriteToOutputPane(outputPaneStrings);

        foreach (String errorString in errorStrings)
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPluggableDB), errorString,
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

        if (result == true)
        {
          // display a message about the creation of pluggable database with connection name if one was created
          if (m_uilPluggableDBDialog.ConnName != null && m_uilPluggableDBDialog.TNSAlias != null)
          {
            string newPDBMsg = null;
            string newPDBMsgFormatted = null;
            // The TNS message takes three format arguments, including the alias; the other message
            // takes only the name and connection name.
            if (m_uilPluggableDBDialog.ConnType == Oracle.VsDevTools.DDEX2.OracleProviderConnectionType.TNS)
            {
              newPDBMsg = OracleSVCRes.GetString(OracleRESStr.MsgCreatedPluggableDB);
              newPDBMsgFormatted = string.Format(newPDBMsg, m_uilPluggableDBDialog.Name, m_uilPluggableDBDialog.ConnName, m_uilPluggableDBDialog.TNSAlias);
            }
            else
            {
              newPDBMsg = OracleSVCRes.GetString(OracleRESStr.MsgCreatedPluggableDBEZConnect);
              newPDBMsgFormatted = string.Format(newPDBMsg, m_uilPluggableDBDialog.Name, m_uilPluggableDBDialog.ConnName);
            }
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPluggableDB),
              newPDBMsgFormatted, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          }

          // The dialog closes only on success; on failure it stays open with the inputs enabled so
          // the user can retry.
          DialogResult = true;
        }
      }  // async completion
    }

    private void EnableControls()
    {
      m_databaseNameTextBox.IsEnabled = true;
      m_adminNameTextBox.IsEnabled = true;
      m_adminPasswordPasswordBox.IsEnabled = true;
      m_grantPrivilegesCheckBox.IsEnabled = true;
      m_showAdvancedCheckBox.IsEnabled = true;
      m_dataFilesDataGrid.IsEnabled = true;
      m_previewSQLButton.IsEnabled = true;
      m_okButton.IsEnabled = true;
      m_cancelButton.IsEnabled = true;
      m_helpButton.IsEnabled = true;
      m_statusBar.Visibility = System.Windows.Visibility.Collapsed;
    }

    private void DisableControls()
    {
      m_databaseNameTextBox.IsEnabled = false;
      m_adminNameTextBox.IsEnabled = false;
      m_adminPasswordPasswordBox.IsEnabled = false;
      m_grantPrivilegesCheckBox.IsEnabled = false;
      m_showAdvancedCheckBox.IsEnabled = false;
      m_dataFilesDataGrid.IsEnabled = false;
      m_previewSQLButton.IsEnabled = false;
      m_okButton.IsEnabled = false;
      m_cancelButton.IsEnabled = false;
      m_helpButton.IsEnabled = false;
      m_statusBar.Visibility = System.Windows.Visibility.Visible;
    }

    private void OnDataFilesAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
    {
      if (e.Column.Header.Equals(m_dataColumnTablespace))
        e.Column.IsReadOnly = true;

      // The location column takes the remaining width.
      if (e.Column.Header.Equals(m_dataColumnDataFileLocation))
        e.Column.Width = new System.Windows.Controls.DataGridLength(1.0f, DataGridLengthUnitType.Star);
    }

    // on cell edit ending (text being changed by user), validate the data file name and data file location.
    private void OnDataFilesCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
      // always assume that the edit operation is successful.
      e.Cancel = false;
      // Commits are not validated while the Cancel button has keyboard focus, so leaving the
      // dialog through Cancel does not raise validation messages.
      if (DataGridEditAction.Commit == e.EditAction && !m_cancelButton.IsKeyboardFocused)
      {
        TextBox textBox = e.EditingElement as TextBox;
        String newData = textBox.Text.Trim();

        String columnHeaderText = e.Column.Header as string;
        if (columnHeaderText.Equals(m_dataColumnDataFileName))
        {
          e.Cancel = !ValidateDataFileName(newData);
        }
        else if (columnHeaderText.Equals(m_dataColumnDataFileLocation))
        {
          e.Cancel = !ValidateDataFileLocation(newData);
        }
        else // The modified cell is not the data file name or location.
        {
          // Only name and location cells are validated; the tablespace column is read-only.
          return;
        }

        if (e.Cancel)
        {
          DataRowView dataRowView = e.Row.DataContext as DataRowView;
          // A rejected edit puts back the value still held in the row.
          textBox.Text = dataRowView[columnHeaderText] as string;
        }
        else
        {
          // An accepted value is written back trimmed.
          textBox.Text = newData;
        }
      }
    }

    // Auto tool tip
    private void OnDataFilesAutoGeneratedColumns(object sender, EventArgs e)
    {
      // Columns appear only after auto-generation, so tooltips are attached again to cover them.
      new OracleUIVWPFToolTip(this.LogicalChildren);
    }

    // UIVGEN
    // when the help button is clicked, it invokes the dialog help
    private void OnHelpButtonClick(object sender, RoutedEventArgs e)
    {
      InvokeDialogHelp();
    }
    // UIVGEN

    private void OnDataFilesSelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
    {
      // Starts editing as soon as a cell is selected, so one click is enough to edit.
      if (e.AddedCells.Count > 0)
        m_dataFilesDataGrid.BeginEdit();
    }
  }
}
