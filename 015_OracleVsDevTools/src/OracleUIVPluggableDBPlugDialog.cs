namespace Oracle.VsDevTools
{
    using System;
    using System.Data;
    using System.Windows;
    using System.Windows.Threading;
    using Microsoft.VisualStudio.PlatformUI;

    /// <summary>
    ///   MVVM base view for plug dialog.
    /// </summary>
    public partial class OracleUIVPluggableDBPlugDialog : OracleUIVWPFDialogBase
    {
        #region Data column names
        /// <summary>
        /// These three names are both the DataGrid headers and the keys for reading rows and
        /// matching columns in the grid handlers. InitializeFromResourceFile replaces them with
        /// localized captions.
        /// </summary>
        private string m_dataColumnTablespace = string.Empty;

        private string m_dataColumnDataFileName = string.Empty;

        private string m_dataColumnDataFileLocation = string.Empty;
        #endregion

        #region Private instance variables
        /// <summary>
        /// One to one corresponding view layer UIL object.
        /// </summary>
        private OracleUILPluggableDBPlugDialog m_uilPluggableDBPlugDialog;

        /// <summary>
        /// WPF bound data table for data files data grid.
        /// </summary>
        private DataTable m_dataFilesDataTable;

        /// <summary>
        /// OMO call back used for creating pluggable database synchronously
        /// </summary>
        private CreatePluggableDBDelegate m_createPluggableDBDelegate;

        /// <summary>
        /// IAsyncResult object indicating creating pluggable database status
        /// </summary>
        private IAsyncResult m_asyncResult;

        /// <summary>
        /// Timer used to check the progress of creating pluggable database.
        /// </summary>
        private DispatcherTimer m_timer;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleUIVPluggableDBPlugDialog()
        {
            // This constructor only builds the XAML tree. No object model is attached, so handlers
            // that read m_uilPluggableDBPlugDialog need the other constructor.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the OracleUIVPluggableDBPlugDialog class.
        /// </summary>
        /// <param name="uilPluggableDBPlugDialog">Pluggable database plug dialog UIL object</param>
        /// <param name="helpTopic">Help topic</param>
        internal OracleUIVPluggableDBPlugDialog(OracleUILPluggableDBPlugDialog uilPluggableDBPlugDialog, string helpTopic)
            : base(helpTopic)
        {
            // Must be set before Load and the validators run, because they read values from this
            // object and restore values to it.
            m_uilPluggableDBPlugDialog = uilPluggableDBPlugDialog;

            InitializeComponent();
            // Must run before the columns are added below, because the column names are read from
            // resources here.
            InitializeFromResourceFile();

            // The table is created once and bound once. LoadDataTable clears it and refills it, so
            // the grid stays bound to the same table.
            m_dataFilesDataTable = new DataTable();
            m_dataFilesDataTable.Columns.Add(new DataColumn(m_dataColumnTablespace, typeof(string)));
            m_dataFilesDataTable.Columns.Add(new DataColumn(m_dataColumnDataFileName, typeof(string)));
            m_dataFilesDataTable.Columns.Add(new DataColumn(m_dataColumnDataFileLocation, typeof(string)));

            // Load runs after the table exists because it calls LoadDataTable when data files have
            // already been fetched.
            Load();
            // The grid's ItemsSource binds to its DataContext and generates one column per
            // DataColumn, using the column name as the header.
            m_dataFilesDataGrid.DataContext = m_dataFilesDataTable;

            // Add database names into combo box
            foreach (OracleUILPluggableDBUnplugInfo unplugInfo in OracleUILPluggableDBUtils.UnplugInfoList.Values)
            {
                // Names are added in the enumeration order of UnplugInfoList, so index 0 below is
                // the first name enumerated.
                m_databaseNameComboBox.Items.Add(unplugInfo.DatabaseName);
            }

            if (OracleUILPluggableDBUtils.UnplugInfoList.Count > 0)
            {
                // Always initialize UI xml file name and location correspond to the first 
                // database in combo box.
                m_databaseNameComboBox.SelectedIndex = 0;
                // SelectedItem is one of the strings added above, and UpdateXmlFile uses it as the
                // key into UnplugInfoList.
                string databaseNameResult = m_databaseNameComboBox.SelectedItem as string;
                UpdateXmlFile(databaseNameResult);

                // Save UI changes to object model
                Save();
            }

            // Handle tooltip for isssue
            // the WPF tooltip does not wrap and it runs off the screen i.e. if
            // it is too long.
            new OracleUIVWPFToolTip(this.LogicalChildren);
        }
        #endregion

        #region Private instance methods
        /// <summary>
        /// Initializes UI from resource file.
        /// </summary>
        private void InitializeFromResourceFile()
        {
            Title = OracleSVCRes.GetString(OracleRESStr.DialogCaptionPlugPluggableDB);
            m_databaseNameLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDatabaseNameLabel);
            m_xmlFileNameLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBXMLFileNameLabel);
            m_xmlFileLocationLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBXMLFileLocationLabel);
            m_showAdvancedCheckBox.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBShowAdvancedLabel);
            (m_advancedDescLabel.Content as System.Windows.Controls.TextBlock).Text = 
                OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBPlugPDBDescriptionLabel);
            // These captions become DataColumn names, so they must differ from each other.
            // DataTable rejects duplicate column names, ignoring case.
            m_dataColumnTablespace = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBTablespaceLabel);
            m_dataColumnDataFileName = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDataFileNameLabel);
            m_dataColumnDataFileLocation = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDataFileLocationLabel);
            m_previewSQLButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionPreviewSql);
            m_okButton.Content = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_cancelButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionCancel);
            m_helpButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionHelp);
        }

        /// <summary>
        /// Loads view from object model.
        /// </summary>
        private void Load()
        {
            // Database name combo box is always set to
            // pluggable database name specified on original create
            m_databaseNameComboBox.Text = m_uilPluggableDBPlugDialog.Name;
            // Load copies the model into the controls. It also runs at the end of every successful
            // Save, so controls show the model's stored form of each value.
            m_xmlFileNameTextBox.Text = m_uilPluggableDBPlugDialog.XmlFileName;
            m_xmlFileLocationTextBox.Text = m_uilPluggableDBPlugDialog.XmlFileLocation;

            if (m_uilPluggableDBPlugDialog.DataFilesFetched)
            {
                LoadDataTable();
            }
        }

        /// <summary>
        /// The save method performs validation before saving.
        /// </summary>
        /// <returns>True, save success; False, save failure.</returns>
        private bool Save()
        {
            // Validation must be performed first
            if (!(ValidateDatabaseName() && 
                  ValidateXMLFileName() && 
                  ValidateXMLFileLocation()))
            {
                // Return false for failed save because validation failed
                return false;
            }

            // Save data table rows into object model only if data files have been fetched 
            if (m_uilPluggableDBPlugDialog.DataFilesFetched)
            {
                if (!SaveDataTable())
                {
                    // Return false for failed save and since failed saving data table rows 
                    return false;
                }
            }

            // The validators have already trimmed and uppercased the control text, so the model
            // receives normalized values. The && above short-circuits, so at most one validation
            // message appears per Save. When validation fails, the model is left untouched.
            m_uilPluggableDBPlugDialog.XmlFileName = m_xmlFileNameTextBox.Text;
            m_uilPluggableDBPlugDialog.XmlFileLocation = m_xmlFileLocationTextBox.Text;
            // Copied after ValidateDatabaseName has uppercased the combo box text.
            m_uilPluggableDBPlugDialog.Name = m_databaseNameComboBox.Text;

            // Reload in case of standardization of identifiers
            Load();

            // Return true for successful save operation
            return true;
        }

        /// <summary>
        /// Loads data files data grid
        /// </summary>
        private void LoadDataTable()
        {
            // Cleared first so that repeated loads do not duplicate rows. Save calls Load every
            // time.
            m_dataFilesDataTable.Clear();

            DataRow dataRow;
            foreach (Oracle.Management.Omo.PluggableDBDataFile dataFile in m_uilPluggableDBPlugDialog.DataFiles)
            {
                // Rows are added in model order. SaveDataTable depends on that order.
                dataRow = m_dataFilesDataTable.NewRow();
                dataRow[m_dataColumnTablespace] = dataFile.Tablespace;
                dataRow[m_dataColumnDataFileName] = dataFile.DataFileName;
                dataRow[m_dataColumnDataFileLocation] = dataFile.DataFileLocation;
                m_dataFilesDataTable.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// Saves data table rows into object model
        /// </summary>
        /// <returns>True, save data table rows successfully</returns>
        private bool SaveDataTable()
        {
            // Row i of the table is paired with model file i to carry over its PathSeparator. The
            // table must therefore hold the same files, in the same order, as the model. The grid
            // forbids adding and deleting rows, and grid sorting reorders only the view, not Rows.
            Oracle.Management.Omo.PluggableDBDataFile[] dataFiles = new Oracle.Management.Omo.PluggableDBDataFile[m_dataFilesDataTable.Rows.Count];
            for (int dataFileIndex = 0; dataFileIndex < m_dataFilesDataTable.Rows.Count; dataFileIndex++)
            {
                DataRow dataRow = m_dataFilesDataTable.Rows[dataFileIndex];
                // "as string" yields null for a DBNull cell.
                string dataFileTablespace = dataRow[m_dataColumnTablespace] as string;
                string dataFileName = dataRow[m_dataColumnDataFileName] as string;
                string dataFileLocation = dataRow[m_dataColumnDataFileLocation] as string;
                string pathSeparator = m_uilPluggableDBPlugDialog.DataFiles[dataFileIndex].PathSeparator;

                dataFiles[dataFileIndex] = new Oracle.Management.Omo.PluggableDBDataFile(
                    dataFileTablespace,
                    dataFileName,
                    dataFileLocation,
                    pathSeparator);
            }

            // The new array replaces the model's data files as a whole.
            m_uilPluggableDBPlugDialog.DataFiles = dataFiles;
            return true;
        }

        /// <summary>
        /// Validates database name
        /// </summary>
        /// <returns>True, Database name is valid</returns>
        private bool ValidateDatabaseName()
        {
            string databaseName;
            int index;
            try
            {
                // Remove heading and trailing quote characters for validation
                // that the database name has the first character of a letter or digit.
                databaseName = OracleUILHelper.RemoveQuotes(m_databaseNameComboBox.Text.Trim());
                // After trimming and quote removal, the first character must be a letter or digit
                // and the rest letters, digits or underscores. For example, " pdb_1 " becomes
                // "PDB_1", while "_pdb" and "pdb-1" are rejected. char.IsLetterOrDigit accepts any
                // Unicode letter, not only ASCII.
                if (databaseName.Length == 0 || !(char.IsLetterOrDigit(databaseName[0])))
                {
                    throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), m_databaseNameComboBox.Text));
                }

                for (index = 1; index < databaseName.Length; index++)
                {
                    if (!char.IsLetterOrDigit(databaseName[index]) &&
                        !(databaseName[index].Equals('_')))
                    {
                        throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), m_databaseNameComboBox.Text));
                    }
                }

                // Upcase the pluggable database name for unquoted,
                // specified directly as letters, digits, and the underscore character
                // as permitted in the validation above if the pluggable database name 
                // was also specified directly as unquoted.
                m_databaseNameComboBox.Text = databaseName.ToUpper();

                return true;
            }
            catch (Exception exception)
            {
                // Every failure lands here, whether thrown above or raised by trimming or quote
                // removal. It is logged, shown as a warning, and the last saved name is restored.
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUIVPluggableDPlugBDialog.ValidateDatabaseName", 
                    string.Format("Exception when parsing and formatting pluggable database name.  Invalid value {0} specified", m_databaseNameComboBox.Text), 
                    0, 
                    exception);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    Title, 
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), m_databaseNameComboBox.Text), 
                    0, 
                    OracleVSGMsgBoxBtns.Ok, 
                    OracleVSGMsgBoxBtn.Ok, 
                    OracleVSGMsgBoxIcon.Warning);

                // Set database name combo box text back for correctness because DDL script has not been 
                // generated and database name combo box remains the same as pluggable database name
                // specified initially for plug.
                m_databaseNameComboBox.Text = m_uilPluggableDBPlugDialog.Name;

                return false;
            }
        }

        /// <summary>
        /// Validates XML file name.
        /// </summary>
        /// <returns>True, XML file name is valid</returns>
        private bool ValidateXMLFileName()
        {
            try
            {
                // Whitespace-only text counts as empty. On success the trimmed text is written
                // back, so Save stores it trimmed. On failure the last saved name is restored.
                string xmlFileName = m_xmlFileNameTextBox.Text.Trim();
                if (xmlFileName.Length == 0)
                {
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgXMLFileNameNotSpecified));
                }

                m_xmlFileNameTextBox.Text = xmlFileName;
                return true;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPluggableDBPlugDialog.ValidateXMLFileName", "Exception when validating XML file name.  The XML file name must be specified.", 0, exception);
                OracleUILGlobal.VSGPkg.ShowMessageBox(Title, OracleSVCRes.GetString(OracleRESStr.MsgXMLFileNameNotSpecified), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                // Set xml file name back because DDL script has not been 
                // generated and xml file name remains the same as xml file name 
                // specified initially for plug.
                m_xmlFileNameTextBox.Text = m_uilPluggableDBPlugDialog.XmlFileName;

                return false;
            }
        }

        /// <summary>
        /// Validates XML file location.
        /// </summary>
        /// <returns>True, XML file location is valid</returns>
        private bool ValidateXMLFileLocation()
        {
            try
            {
                // Same rules as the XML file name: whitespace-only text is empty, trimmed text is
                // written back, and failure restores the last saved location.
                string xmlFileLocation = m_xmlFileLocationTextBox.Text.Trim();
                if (xmlFileLocation.Length == 0)
                {
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgXMLFileLocationNotSpecified));
                }

                m_xmlFileLocationTextBox.Text = xmlFileLocation;
                return true;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPluggableDBPlugDialog.ValidateXMLFileLocation", "Exception when validating XML file location.  The XML file location must be specified.", 0, exception);
                OracleUILGlobal.VSGPkg.ShowMessageBox(Title, OracleSVCRes.GetString(OracleRESStr.MsgXMLFileLocationNotSpecified), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                // Set xml file location back because DDL script has not been 
                // generated and xml file location remains the same as xml file location 
                // specified initially for plug.
                m_xmlFileLocationTextBox.Text = m_uilPluggableDBPlugDialog.XmlFileLocation;

                return false;
            }
        }

        /// <summary>
        /// Validates data file name which is a required argument.
        /// </summary>
        /// <param name="dataFileName">Data file name</param>
        /// <returns>True, data file name is valid</returns>
        private bool ValidateDataFileName(string dataFileName)
        {
            try
            {
                // The caller passes trimmed text, so a whitespace-only name fails here. A null
                // name throws inside the try and is reported like an empty one. Nothing is
                // restored here; OnDataFilesCellEditEnding puts the old cell value back.
                if (dataFileName.Length == 0)
                {
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgXMLDataFileNameNotSpecified));
                }

                return true;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVPluggableDBPlugDialog.ValidateDataFileName",
                    "Exception when validating data file name.  The data file name must be specified.",
                    0,
                    exception);
                OracleUILGlobal.VSGPkg.ShowMessageBox(Title, OracleSVCRes.GetString(OracleRESStr.MsgXMLDataFileNameNotSpecified), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                return false;
            }
        }

        /// <summary>
        /// Validates data file location which is a required argument.
        /// </summary>
        /// <param name="dataFileLocation">Data file location</param>
        /// <returns>True, data file location is valid</returns>
        private bool ValidateDataFileLocation(string dataFileLocation)
        {
            try
            {
                // Same rules as ValidateDataFileName: whitespace-only or null text is reported as
                // missing, and the caller restores the cell.
                if (dataFileLocation.Length == 0)
                {
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgDataFileLocationNotSpecified));
                }

                return true;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVPluggableDBPlugDialog.ValidateDataFileLocation",
                    "Exception when validating data file location.  The data file location must be specified.",
                    0,
                    exception);
                OracleUILGlobal.VSGPkg.ShowMessageBox(Title, OracleSVCRes.GetString(OracleRESStr.MsgDataFileLocationNotSpecified), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                return false;
            }
        }
        #endregion

        #region Event handlers
        private void OnShowAdvancedChecked(object sender, RoutedEventArgs e)
        {
            m_advancedDescLabel.Visibility = Visibility.Visible;
            m_dataFilesDataGrid.Visibility = Visibility.Visible;
            // Save runs only until the files are first fetched. Later toggles just show the grid
            // that Load has already filled. LoadDataTable clears before filling, so calling it
            // after Save's own Load does not duplicate rows.
            if (!m_uilPluggableDBPlugDialog.DataFilesFetched && Save())
            {
                // Now that data files have been successfully fetched, the data table for binding 
                // and presentation can be created and loaded.
                LoadDataTable();
            }
        }

        private void OnShowAdvancedUnchecked(object sender, RoutedEventArgs e)
        {
            m_advancedDescLabel.Visibility = Visibility.Hidden;
            m_dataFilesDataGrid.Visibility = Visibility.Hidden;
        }

        private void OnPreviewSQLClick(object sender, RoutedEventArgs e)
        {
            // Taking focus first makes the previously focused field raise LostFocus, so its own
            // validation runs before this Save.
            m_previewSQLButton.Focus();

            if (Save())
            {
                m_uilPluggableDBPlugDialog.DisplayPreviewSqlDialog();
            }
        }

        private void OnDatabaseNameLostFocus(object sender, RoutedEventArgs e)
        {
            // Once DialogResult is set the dialog is closing, and LostFocus raised during teardown
            // must not validate or show message boxes. The name is validated first so that
            // UpdateXmlFile looks up the trimmed, uppercased name.
            if (!DialogResult.HasValue && ValidateDatabaseName())
            {
                UpdateXmlFile(m_databaseNameComboBox.Text);
                Save();
            }
        }

        private void OnXmlFileNameLostFocus(object sender, RoutedEventArgs e)
        {
            // Same closing guard as OnDatabaseNameLostFocus.
            if (!DialogResult.HasValue)
            {
                // Save only has to perform Xml File Name validation
                Save();
            }
        }

        private void OnXmlFileLocationLostFocus(object sender, RoutedEventArgs e)
        {
            if (!DialogResult.HasValue)
            {
                // Save only has to perform Xml File Location validation
                Save();
            }
        }

        /// <summary>
        /// The Dialog_Closing event handler prevents unintended closing of dialog while processing.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The OK button is disabled only between DisableControls and EnableControls, that is,
            // while the create runs in the background. Until then, closing by the title bar or
            // keyboard is refused.
            if (m_okButton.IsEnabled)
            {
                // Always allow closing the dialog when the OK button is enabled
                e.Cancel = false;
            }
            else
            {
                // Always cancel closing the dialog when
                // the OK button is disabled.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The OnOKClick event handler posts create pluggable database function asynchronously.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Last call for performing saving of the User Interface for variations 
            // of keyboard navigation
            // i.e. user tabbed or shift tabbed last control to OK button.
            if (Save())
            {
                // Start progress bar moving constantly immediately
                // for the sake of user experience before asynchronous function
                // begins executing.
                m_progressBar.IsIndeterminate = true;

                // Clear the progress queue in preparation of the queue being used
                // by asynchronous function.
                ProgressQueue.Clear();

                // BeginInvoke runs CreatePluggableDB on a thread-pool thread while the UI thread
                // keeps pumping messages.
                m_createPluggableDBDelegate = new CreatePluggableDBDelegate(m_uilPluggableDBPlugDialog.CreatePluggableDB);

                // BeginInvoke never fills these out arguments. The real values come from EndInvoke
                // in CreatePluggableDBCallback.
                string[] outputPaneStrings = null;
                string errorString = null;
                string warningString = null;
                m_asyncResult = m_createPluggableDBDelegate.BeginInvoke(
                    out outputPaneStrings,
                    out errorString,
                    out warningString,
                    null,   // no call back since status updates performed in OnTimer call back
                    null);

                // A DispatcherTimer ticks on the UI thread, so the callback may touch controls
                // directly. It polls once a second for progress and completion.
                m_timer = new DispatcherTimer();
                m_timer.Interval = TimeSpan.FromSeconds(1.0d);
                m_timer.Tick += new EventHandler(CreatePluggableDBCallback);
                m_timer.Start();

                // Disable controls and enable statusbar in preparation
                // for asynchronous function executing.
                DisableControls();
            }
        }

        /// <summary>
        /// The CreatePluggableDBCallback function displays the progress status bar. 
        /// This function is called back from the View when the create pluggable database
        /// progress timer ticks i.e. is triggered.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void CreatePluggableDBCallback(object sender, EventArgs e)
        {
            // Display the latest progress status
            string progress = null;
            // Only the newest message is shown. Older ones queued since the last tick are
            // discarded.
            while (ProgressQueue.Count > 0)
            {
                progress = ProgressQueue.Dequeue() as string;
            }

            if (null != progress)
            {
                m_progressTextBlock.Text = progress;
            }

            if (m_asyncResult.IsCompleted)
            {
                // Stopped first because the message boxes below are modal and keep the dispatcher
                // running. Otherwise a further tick could reach EndInvoke a second time.
                m_timer.Stop();
                // Controls must be enabled before DialogResult is set below, because
                // Dialog_Closing cancels any close while the OK button is disabled.
                EnableControls();

                string[] outputPaneStrings = null;
                string errorString = null;
                string warningString = null;
                // EndInvoke rethrows here, on the UI thread, any exception thrown by
                // CreatePluggableDB.
                bool result = m_createPluggableDBDelegate.EndInvoke(out outputPaneStrings, out errorString, out warningString, m_asyncResult);
                
                // Clear progress status bar and marqee
                m_progressTextBlock.Text = string.Empty;
                m_progressBar.IsIndeterminate = false;

                m_uilPluggableDBPlugDialog.WriteToOutputPane(outputPaneStrings);

                // An error takes precedence. A warning is shown only when there is no error.
                if (errorString != null)
                {
                    m_uilPluggableDBPlugDialog.HandleError(errorString, OracleRESStr.DialogCaptionPlugPluggableDB);
                }
                else if (warningString != null)
                {
                    // Because the function returned some warning status but there was no
                    // error that aborted the function then the plug completed
                    // launch a message box containing alert text
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionPlugPluggableDB), warningString, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }

                // Close the dialog box only if pluggable database successfully created
                if (result)
                {
                    // When result is false the dialog stays open with controls re-enabled, so
                    // values can be changed and OK pressed again.
                    DialogResult = true;
                }
            }
            else
            {
                // The free busy state has not been reached and timer has 
                // ticked; update progress bar
                if (m_progressBar.Value < m_progressBar.Maximum)
                {
                    // One step per one-second tick up to Maximum (100 in the XAML), so the value
                    // stops rising after about 100 seconds.
                    m_progressBar.Value += 1.0;
                }            
            }
        }

        /// <summary>
        /// Enables all necessary controls and disables status bar in preparation
        /// for when creating pluggable database has completed.
        /// </summary>
        private void EnableControls()
        {
            // This list must mirror DisableControls. Dialog_Closing in particular depends on
            // m_okButton.
            m_databaseNameComboBox.IsEnabled = true;
            m_xmlFileNameTextBox.IsEnabled = true;
            m_xmlFileLocationTextBox.IsEnabled = true;
            m_showAdvancedCheckBox.IsEnabled = true;
            m_dataFilesDataGrid.IsEnabled = true;
            m_previewSQLButton.IsEnabled = true;
            m_okButton.IsEnabled = true;
            m_cancelButton.IsEnabled = true;
            m_helpButton.IsEnabled = true;
            m_statusBar.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Disables all necessary controls and enablse status bar in preparation
        /// for when creating has begun.
        /// </summary>
        private void DisableControls()
        {
            m_databaseNameComboBox.IsEnabled = false;
            m_xmlFileNameTextBox.IsEnabled = false;
            m_xmlFileLocationTextBox.IsEnabled = false;
            m_showAdvancedCheckBox.IsEnabled = false;
            m_dataFilesDataGrid.IsEnabled = false;
            m_previewSQLButton.IsEnabled = false;
            // While this button is disabled, Dialog_Closing refuses to close the dialog.
            m_okButton.IsEnabled = false;
            m_cancelButton.IsEnabled = false;
            m_helpButton.IsEnabled = false;
            m_statusBar.Visibility = Visibility.Visible;
        }

        private void OnDataFilesAutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            // Headers are the DataColumn names, so the localized captions are compared here.
            // Tablespace is display only, so its cells never reach the validators.
            if (e.Column.Header.Equals(m_dataColumnTablespace))
            {
                e.Column.IsReadOnly = true;
            }

            if (e.Column.Header.Equals(m_dataColumnDataFileLocation))
            {
                // Star width lets the location column take the remaining width.
                e.Column.Width = new System.Windows.Controls.DataGridLength(1.0, System.Windows.Controls.DataGridLengthUnitType.Star);
            }
        }

        private void OnDataFilesCellEditEnding(object sender, System.Windows.Controls.DataGridCellEditEndingEventArgs e)
        {
            e.Cancel = false;

            // Validation is skipped while the Cancel button holds keyboard focus, so clicking
            // Cancel does not raise a message for the open cell.
            if (System.Windows.Controls.DataGridEditAction.Commit == e.EditAction
                && !m_cancelButton.IsKeyboardFocused)
            {
                System.Windows.Controls.TextBox textBox = e.EditingElement as System.Windows.Controls.TextBox;
                string updatedString = textBox.Text.Trim();
                string dataColumnHeader = e.Column.Header as string;

                if (dataColumnHeader.Equals(m_dataColumnDataFileName))
                {
                    e.Cancel = !ValidateDataFileName(updatedString);
                }
                else if (dataColumnHeader.Equals(m_dataColumnDataFileLocation))
                {
                    e.Cancel = !ValidateDataFileLocation(updatedString);
                }
                else
                {
                    // The tablespace column is read-only and needs no validation.
                    return;
                }

                if (e.Cancel)
                {
                    // Reload cell with previous value for the sake of user interface
                    // purely in order to perpetuate data-bound datacolumn value because
                    // the cell value is still in edit mode at this point in event.
                    DataRowView dataRowView = e.Row.DataContext as DataRowView;
                    // Setting e.Cancel keeps the cell in edit mode with the rejected text still
                    // showing. The bound row still holds the last accepted value.
                    textBox.Text = dataRowView[dataColumnHeader] as string;
                }
                else
                {
                    // Perpetuate update in the cell in order to cause WPF to perpetuate
                    // UI text after edit has ended.
                    textBox.Text = updatedString;
                }
            }
        }

        /// <summary>
        /// Columns are generated after the constructor's tooltip pass, so the tooltip handling runs
        /// again once they exist.
        /// </summary>
        private void OnDataFilesAutoGeneratedColumns(object sender, EventArgs e)
        {
            // Handle tooltip for isssue
            // the WPF tooltip does not wrap and it runs off the screen i.e. if
            // it is too long.
            new OracleUIVWPFToolTip(this.LogicalChildren);
        }

        /// <summary>
        /// The OnHelpButtonClick event handler launches help.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnHelpButtonClick(object sender, RoutedEventArgs e)
        {
            InvokeDialogHelp();
        }

        /// <summary>
        /// On selection changed, update others controls correspondingly.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void OnDatabaseNameSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only a pick from the open drop-down is handled here. The constructor's SelectedIndex
            // change and typed text are handled by the constructor and by OnDatabaseNameLostFocus.
            if (m_databaseNameComboBox.IsDropDownOpen)
            {
                //the database name is changed   
                string firstItemInListStr = m_databaseNameComboBox.SelectedItem as string;
                UpdateXmlFile(firstItemInListStr);

                Save();
            }
        }

        /// <summary>
        /// Updates xml file name and xml file location textbox.
        /// </summary>
        /// <param name="databaseName">The database name</param>
        private void UpdateXmlFile(string databaseName)
        {
            // A null or empty name changes nothing. When the lookup yields no entry, both text
            // boxes also keep their current values.
            if (null != databaseName && databaseName.Length > 0)
            {
                // Always initialize UI xml file name and location correspond to the first 
                // database in combo box.
                OracleUILPluggableDBUnplugInfo unplugInfo = OracleUILPluggableDBUtils.UnplugInfoList[databaseName] as OracleUILPluggableDBUnplugInfo;
                if (null != unplugInfo)
                {
                    m_xmlFileNameTextBox.Text = unplugInfo.XmlFileName;
                    m_xmlFileLocationTextBox.Text = unplugInfo.XmlFileLocation;
                }
            }
        }

        /// <summary>
        /// When clicking on one cell, edit it immediately.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        void OnDataFilesSelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            if (e.AddedCells.Count > 0)
            {
                // With SelectionUnit Cell and SelectionMode Single, one click selects one cell and
                // this opens it for editing. AddedCells is empty when the selection is only
                // cleared.
                m_dataFilesDataGrid.BeginEdit();
            }
        }
        #endregion

        #region Delegates
        /// <summary>
        /// Delegate for performing create pluggable database function
        /// </summary>
        private delegate bool CreatePluggableDBDelegate(out string[] outputPaneStrings, out string errorString, out string warningString);
        #endregion
    }
}
