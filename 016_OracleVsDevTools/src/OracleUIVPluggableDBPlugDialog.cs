/*
 * Shows a modal dialog that gathers the settings for plugging a pluggable database and runs the
 * creation in the background while showing its progress. The settings are a database name, the XML
 * file name and location from its unplug description, and optionally the data file names and
 * locations. Values move in both directions between the controls and the logic object
 * `m_uilPluggableDBPlugDialog`. `Load` copies them into the controls, and `Save` validates them,
 * writes them back, then reloads so the controls show the normalized values. Pressing OK starts
 * `CreatePluggableDB` asynchronously, and a one-second dispatcher timer drains `ProgressQueue`,
 * advances the progress bar and, once the call completes, collects its results and closes the
 * dialog on success. While the call runs, every control is disabled and closing the window is
 * refused.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using ComponentModel = System.ComponentModel;
using VS = Microsoft.VisualStudio.Shell;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public partial class OracleUIVPluggableDBPlugDialog : OracleUIVWPFDialogBase
    {
        /// <summary>
        /// Holds the current values for the dialog. `Load` reads from it and `Save` writes to it,
        /// and it also performs the creation, the SQL preview and the output-pane writes.
        /// </summary>
        private OracleUILPluggableDBPlugDialog m_uilPluggableDBPlugDialog;

        /// <summary>
        /// Backs the data-file grid. Its columns are named with the localized captions, so each
        /// caption serves as both the grid header and the key for reading and writing cells.
        /// </summary>
        private DataTable m_dataFilesDataTable = null;

        /// <summary>
        /// The delegate, the async handle and the timer are set together in `OnOKClick` and read on
        /// every tick by `CreatePluggableDBCallback`.
        /// </summary>
        private CreatePluggableDBDelegate m_createPluggableDBDelegate;
        private IAsyncResult m_asyncResult;
        private DispatcherTimer m_timer;

        /// <summary>
        /// These stay empty until `InitializeFromResourceFile` assigns the captions, so the columns
        /// must be created after that call.
        /// </summary>
        private string m_dataColumnTablespace = string.Empty;
        private string m_dataColumnDataFileName = string.Empty;
        private string m_dataColumnDataFileLocation = string.Empty;

        /// <summary>
        /// Matches the signature of `CreatePluggableDB`, so it can run through `BeginInvoke` and
        /// `EndInvoke`. It returns success, and its out strings carry the output lines, an error
        /// and a warning.
        /// </summary>
        private delegate bool CreatePluggableDBDelegate(out string[] outputPaneStrings, out string errorString,
            out string warningString);

        // Constructor.
        // This is provided to make the designer happy
        public OracleUIVPluggableDBPlugDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The steps run in a fixed order: resources, then the table columns, then `Load`, then
        /// binding the grid, then filling the database list and applying its first entry.
        /// </summary>
        internal OracleUIVPluggableDBPlugDialog(OracleUILPluggableDBPlugDialog uilPluggableDBPlugDialog, string helpTopic)
            : base(helpTopic)
        {
            m_uilPluggableDBPlugDialog = uilPluggableDBPlugDialog;

            InitializeComponent();

            // Must run before the columns are added, because it sets the three column-name fields
            // used below.
            InitializeFromResourceFile();

            m_dataFilesDataTable = new DataTable();
            m_dataFilesDataTable.Columns.Add(new DataColumn(m_dataColumnTablespace, typeof(string)));
            m_dataFilesDataTable.Columns.Add(new DataColumn(m_dataColumnDataFileName, typeof(string)));
            m_dataFilesDataTable.Columns.Add(new DataColumn(m_dataColumnDataFileLocation, typeof(string)));

            // Fills the text fields from the logic object, and fills table rows only if the data
            // files were already fetched.
            Load();

            m_dataFilesDataGrid.DataContext = m_dataFilesDataTable;

            // Each unplug entry adds its database name to the combo. `UpdateXmlFile` later looks
            // entries up by the same name.
            foreach (OracleUILPluggableDBUnplugInfo unplugInfo in OracleUILPluggableDBUtils.UnplugInfoList.Values)
            {
                m_databaseNameComboBox.Items.Add(unplugInfo.DatabaseName);
            }

            // Set default database
            if (OracleUILPluggableDBUtils.UnplugInfoList.Count > 0)
            {
                // When at least one unplug entry exists, the first is selected, its XML name and
                // location replace the loaded ones, and `Save` validates them and pushes them to
                // the logic object. With no entries, the fields keep what `Load` put there.
                m_databaseNameComboBox.SelectedIndex = 0;
                string databaseName = m_databaseNameComboBox.SelectedItem as string;
                UpdateXmlFile(databaseName);
                Save();
            }

            // Launch tooptip
            new OracleUIVWPFToolTip(LogicalChildren);
        }

        /// <summary>
        /// Besides the control captions, this sets the grid column names, which later code compares
        /// against column headers.
        /// </summary>
        private void InitializeFromResourceFile()
        {
            Title = OracleSVCRes.GetString(OracleRESStr.DialogCaptionPlugPluggableDB);
            m_databaseNameLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDatabaseNameLabel);
            m_xmlFileNameLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBXMLFileNameLabel);
            m_xmlFileLocationLabel.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBXMLFileLocationLabel);
            m_showAdvancedCheckBox.Content = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBShowAdvancedLabel);
            (m_advancedDescLabel.Content as TextBlock).Text = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBPlugPDBDescriptionLabel);
            m_dataColumnTablespace = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBTablespaceLabel);
            m_dataColumnDataFileName = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDataFileNameLabel);
            m_dataColumnDataFileLocation = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDataFileLocationLabel);
            m_previewSQLButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionPreviewSql);
            m_okButton.Content = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_cancelButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionCancel);
            m_helpButton.Content = OracleSVCRes.GetString(OracleRESStr.WPFButtonCaptionHelp);
        }

        /// <summary>
        /// Copies the logic object's name and XML fields into the controls. The grid is refilled
        /// only when `DataFilesFetched` is set, because before that there are no data files to
        /// show.
        /// </summary>
        private void Load()
        {
            m_databaseNameComboBox.Text = m_uilPluggableDBPlugDialog.Name;
            m_xmlFileNameTextBox.Text = m_uilPluggableDBPlugDialog.XmlFileName;
            m_xmlFileLocationTextBox.Text = m_uilPluggableDBPlugDialog.XmlFileLocation;

            if (m_uilPluggableDBPlugDialog.DataFilesFetched)
            {
                LoadDataTable();
            }
        }

        /// <summary>
        /// Returns false as soon as any of the three validators fails. Each validator has already
        /// shown its message and restored its control. On success the values are written back and
        /// `Load` refreshes the controls, so, for example, a name typed as "pdb1" shows as "PDB1".
        /// </summary>
        private bool Save()
        {
            if (ValidateDatabaseName() && ValidateXMLFileName() && ValidateXMLFileLocation())
            {
                // The grid is written back only once data files exist, and a false result from
                // `SaveDataTable` stops the save before the text fields are stored.
                if (m_uilPluggableDBPlugDialog.DataFilesFetched && !SaveDataTable())
                {
                    return false;
                }

                m_uilPluggableDBPlugDialog.XmlFileName = m_xmlFileNameTextBox.Text;
                m_uilPluggableDBPlugDialog.XmlFileLocation = m_xmlFileLocationTextBox.Text;

                m_uilPluggableDBPlugDialog.Name = m_databaseNameComboBox.Text;

                Load();
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clearing first keeps repeated calls, from `Load` and from `OnShowAdvancedChecked`, from
        /// stacking duplicate rows.
        /// </summary>
        private void LoadDataTable()
        {
            m_dataFilesDataTable.Clear();
            DataRow dataRow;
            foreach (PluggableDBDataFile dataFile in m_uilPluggableDBPlugDialog.DataFiles)
            {
                dataRow = m_dataFilesDataTable.NewRow();
                dataRow[m_dataColumnTablespace] = dataFile.Tablespace;
                dataRow[m_dataColumnDataFileName] = dataFile.DataFileName;
                dataRow[m_dataColumnDataFileLocation] = dataFile.DataFileLocation;
                m_dataFilesDataTable.Rows.Add(dataRow);
            }
        }

        private bool SaveDataTable()
        {
            // Builds a fresh array with one entry per grid row and replaces `DataFiles` with it.
            // Row i is assumed to correspond to `DataFiles[i]`, because only the path separator is
            // taken from the existing entry.
            PluggableDBDataFile[] dataFiles = new PluggableDBDataFile[m_dataFilesDataTable.Rows.Count];
            for (int index = 0; index < m_dataFilesDataTable.Rows.Count; index++)
            {
                DataRow dataRow = m_dataFilesDataTable.Rows[index];
                string tablespace = dataRow[m_dataColumnTablespace] as string;
                string dataFileName = dataRow[m_dataColumnDataFileName] as string;
                string dataFileLocation = dataRow[m_dataColumnDataFileLocation] as string;
                // The separator is not shown in the grid, so it is carried over by index from the
                // previously loaded file.
                string pathSeparator = m_uilPluggableDBPlugDialog.DataFiles[index].PathSeparator;
                dataFiles[index] = new PluggableDBDataFile(tablespace, dataFileName, dataFileLocation, pathSeparator);
            }
            m_uilPluggableDBPlugDialog.DataFiles = dataFiles;

            return true;
        }

        /// <summary>
        /// Trims the text and passes it through `RemoveQuotes`. It then requires a letter or digit
        /// first, and only letters, digits or underscores after that. For example, " pdb_1 "
        /// becomes "PDB_1", while "_a" fails on its first character and "a-b" fails on '-'.
        /// </summary>
        private bool ValidateDatabaseName()
        {
            try
            {
                string databaseName = OracleUILHelper.RemoveQuotes(m_databaseNameComboBox.Text.Trim());
                if (databaseName.Length == 0 || !Char.IsLetterOrDigit(databaseName[0]))
                {
                    // Throwing lets both failure checks share the single logging and message path
                    // in the catch block.
                    throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified),
                        m_databaseNameComboBox.Text));
                }
                for (int index = 1; index < databaseName.Length; index++)
                {
                    if (!Char.IsLetterOrDigit(databaseName[index]))
                    {
                        if (!databaseName[index].Equals('_'))
                        {
                            throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified),
                                m_databaseNameComboBox.Text));
                        }
                    }
                }
                // The uppercased name is written back to the combo, so later reads of `Text` see
                // the normalized form.
                m_databaseNameComboBox.Text = databaseName.ToUpper();
                return true;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVPluggableDPlugBDialog.ValidateDatabaseName",
                    string.Format("Exception when parsing and formatting pluggable database name.  Invalid value {0} " +
                    "specified", m_databaseNameComboBox.Text),
                    0,
                    exception);

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    Title,
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified),
                        m_databaseNameComboBox.Text),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);

                // Puts back the last saved name, so the invalid text does not remain in the combo.
                m_databaseNameComboBox.Text = m_uilPluggableDBPlugDialog.Name;
                return false;
            }
        }

        /// <summary>
        /// Requires a non-empty file name after trimming, and on success stores the trimmed text
        /// back into the box.
        /// </summary>
        private bool ValidateXMLFileName()
        {
            try
            {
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

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVPluggableDBPlugDialog.ValidateXMLFileName",
                    "Exception when validating XML file name.  The XML file name must be specified.",
                    0,
                    exception);

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    Title,
                    OracleSVCRes.GetString(OracleRESStr.MsgXMLFileNameNotSpecified),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);
                // Restores the last saved file name after showing the warning.
                m_xmlFileNameTextBox.Text = m_uilPluggableDBPlugDialog.XmlFileName;
                return false;
            }
        }

        /// <summary>
        /// Uses the same pattern as `ValidateXMLFileName`, applied to the location box.
        /// </summary>
        private bool ValidateXMLFileLocation()
        {
            try
            {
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

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVPluggableDBPlugDialog.ValidateXMLFileLocation",
                    "Exception when validating XML file location.  The XML file location must be specified.",
                    0,
                    exception);

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    Title,
                    OracleSVCRes.GetString(OracleRESStr.MsgXMLFileLocationNotSpecified),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);
                // Restores the last saved location after showing the warning.
                m_xmlFileLocationTextBox.Text = m_uilPluggableDBPlugDialog.XmlFileLocation;
                return false;
            }
        }

        /// <summary>
        /// Receives already-trimmed cell text. It does not restore anything itself;
        /// `OnDataFilesCellEditEnding` resets the cell when this returns false.
        /// </summary>
        private bool ValidateDataFileName(string dataFileName)
        {
            try
            {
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

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    Title,
                    OracleSVCRes.GetString(OracleRESStr.MsgXMLDataFileNameNotSpecified),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Uses the same empty check as `ValidateDataFileName`, for the location cell.
        /// </summary>
        private bool ValidateDataFileLocation(string dataFileLocation)
        {
            try
            {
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

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    Title,
                    OracleSVCRes.GetString(OracleRESStr.MsgDataFileLocationNotSpecified),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Shows the description and the grid. If the data files have not been fetched yet, the
        /// current fields are saved first, and only when they pass validation is the table rebuilt
        /// from `DataFiles`.
        /// </summary>
        private void OnShowAdvancedChecked(object sender, RoutedEventArgs e)
        {
            m_advancedDescLabel.Visibility = Visibility.Visible;
            m_dataFilesDataGrid.Visibility = Visibility.Visible;

            if (!m_uilPluggableDBPlugDialog.DataFilesFetched && Save())
            {
                LoadDataTable();
            }
        }

        /// <summary>
        /// Hides the grid without clearing it, so rows and edits stay in place if it is shown
        /// again.
        /// </summary>
        private void OnShowAdvancedUnchecked(object sender, RoutedEventArgs e)
        {
            m_advancedDescLabel.Visibility = Visibility.Hidden;
            m_dataFilesDataGrid.Visibility = Visibility.Hidden;
        }

        private void OnPreviewSQLClick(object sender, RoutedEventArgs e)
        {
            // Taking focus moves it off any field being edited, so that field's lost-focus handler
            // runs before the preview.
            m_previewSQLButton.Focus();

            if (Save())
            {
                // The preview is built only from values that passed `Save`.
                m_uilPluggableDBPlugDialog.DisplayPreviewSqlDialog();
            }
        }

        private void OnDatabaseNameLostFocus(object sender, RoutedEventArgs e)
        {
            // Once `DialogResult` is set, the dialog is closing, so lost-focus validation is
            // skipped. The name is validated first so that `UpdateXmlFile` receives the uppercased
            // name.
            if (!DialogResult.HasValue && ValidateDatabaseName())
            {
                UpdateXmlFile(m_databaseNameComboBox.Text);
                Save();
            }
        }

        private void OnXmlFileNameLostFocus(object sender, RoutedEventArgs e)
        {
            // Same guard as the database name handler: no saving while the dialog is closing.
            if (!DialogResult.HasValue)
            {
                Save();
            }
        }

        private void OnXmlFileLocationLostFocus(object sender, RoutedEventArgs e)
        {
            if (!DialogResult.HasValue)
            {
                Save();
            }
        }

        /// <summary>
        /// `OnOKClick` disables OK and `CreatePluggableDBCallback` re-enables it when the call
        /// completes, so this refuses to close the window while creation is running.
        /// </summary>
        private void Dialog_Closing(object sender, ComponentModel.CancelEventArgs e)
        {
            if (m_okButton.IsEnabled)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Nothing starts unless every field validates and saves.
            if (Save())
            {
                // Clear modal progress dialog components
                m_progressBar.IsIndeterminate = true;
                // Clears status text left over from any earlier run, so the first tick shows only
                // messages from this one.
                ProgressQueue.Clear();

                // This is just a delegate, not the actual function returning the result
                m_createPluggableDBDelegate = new CreatePluggableDBDelegate(m_uilPluggableDBPlugDialog.CreatePluggableDB);

                // Prepare arguments for the delegate function
                string[] outputPaneStrings;
                string errorString;
                string warningString;

                // Call asychronous function that enqueues progress information while it executes.  Get result once done
                // via m_createPluggableDBDelegate.EndInvoke(...) below, using m_asyncResult as indicator of completion
                m_asyncResult = m_createPluggableDBDelegate.BeginInvoke(out outputPaneStrings,
                    out errorString, out warningString, null, null);

                // Create timer to update modal dialog status using progress queue.  Will be deallocated when execution
                // completes
                m_timer = new DispatcherTimer();
                // A `DispatcherTimer` ticks on the UI thread, which is why the callback can update
                // controls directly.
                m_timer.Interval = TimeSpan.FromSeconds(1);
                m_timer.Tick += new EventHandler(CreatePluggableDBCallback);
                m_timer.Start();

                // Disable controls while we wait
                DisableControls();
            }
        }

        /// <summary>
        /// Runs once per second. It empties the queue but shows only the last status, so
        /// intermediate messages from the same second are skipped.
        /// </summary>
        private void CreatePluggableDBCallback(object sender, EventArgs e)
        {
            // For checking progress queue
            string status = null;
            while (ProgressQueue.Count > 0)
            {
                status = ProgressQueue.Dequeue() as string;
            }
            if (status != null)
            {
                m_progressTextBlock.Text = status;
            }

            // Until the call completes, each tick only advances the progress bar.
            if (m_asyncResult.IsCompleted)
            {
                // Stop progress timer
                m_timer.Stop();

                // Restore controls
                EnableControls();

                // Prepare arguments for the delegate function
                string[] outputPaneStrings;
                string errorString;
                string warningString;

                // Uses the same delegate and handle that `OnOKClick` started, and blocks no longer
                // because the call has already completed.
                bool result = m_createPluggableDBDelegate.EndInvoke(out outputPaneStrings, out errorString,
                    out warningString, m_asyncResult);
                m_progressTextBlock.Text = string.Empty;
                m_progressBar.IsIndeterminate = false;

                // Output the output pane strings
                m_uilPluggableDBPlugDialog.WriteToOutputPane(outputPaneStrings);
                
                // Check for error
                if (errorString != null)
                {
                    m_uilPluggableDBPlugDialog.HandleError(errorString, OracleRESStr.DialogCaptionPlugPluggableDB);
                }
                else if (warningString != null)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.DialogCaptionPlugPluggableDB),
                        warningString,
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
                
                // Call parent 
                if (result)
                {
                   // Setting `DialogResult` closes the modal dialog. On a false result the dialog
                   // stays open with its controls re-enabled, so the user can correct the input
                   // and retry.
                   DialogResult = new Nullable<bool>(true);
                }
            }
            else
            {
                // Increment progress bar from time to time
                if (m_progressBar.Value < m_progressBar.Maximum)
                {
                    m_progressBar.Value += 1;    
                }
            }
        }

        /// <summary>
        /// Mirrors `DisableControls`. The status bar is visible only while a creation call is in
        /// progress.
        /// </summary>
        private void EnableControls()
        {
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

        private void DisableControls()
        {
            m_databaseNameComboBox.IsEnabled = false;
            m_xmlFileNameTextBox.IsEnabled = false;
            m_xmlFileLocationTextBox.IsEnabled = false;
            m_showAdvancedCheckBox.IsEnabled = false;
            m_dataFilesDataGrid.IsEnabled = false;
            m_previewSQLButton.IsEnabled = false;
            m_okButton.IsEnabled = false;
            m_cancelButton.IsEnabled = false;
            m_helpButton.IsEnabled = false;
            m_statusBar.Visibility = Visibility.Visible;
        }

        private void OnDataFilesAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Headers are compared with the captions because the columns were named with them. The
            // tablespace cannot be edited, and the location column takes the remaining width.
            if (e.Column.Header.Equals(m_dataColumnTablespace))
            {
                e.Column.IsReadOnly = true;
            }

            if (e.Column.Header.Equals(m_dataColumnDataFileLocation))
            {
                e.Column.Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
            }
        }

        private void OnDataFilesCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Validation runs only on a commit that is not caused by focus moving to Cancel. Any
            // other edit ending is allowed to proceed.
            e.Cancel = false;

            // Settle edit if Enter key is pressed and the Cancel button doesn't have keyboard focus (or else pressing
            // Cancel could cause validation error)
            if (DataGridEditAction.Commit == e.EditAction && !m_cancelButton.IsKeyboardFocused)
            {
                TextBox textBox = e.EditingElement as TextBox;
                string text = textBox.Text.Trim();
                string columnHeader = e.Column.Header as string;

                if (columnHeader.Equals(m_dataColumnDataFileName))
                {
                    e.Cancel = !ValidateDataFileName(text);
                }
                else if (columnHeader.Equals(m_dataColumnDataFileLocation))
                {
                    e.Cancel = !ValidateDataFileLocation(text);
                }
                else
                {
                    // Columns other than file name and location are not validated here.
                    return;
                }

                if (e.Cancel)
                {
                    // On a rejected edit, the editor shows the row's stored value again instead of
                    // the invalid text.
                    DataRowView dataRowView = e.Row.DataContext as DataRowView;
                    textBox.Text = dataRowView[columnHeader] as string;
                }
                else
                {
                    // On an accepted edit, the trimmed text replaces the editor content, so the
                    // committed cell has no surrounding spaces.
                    textBox.Text = text;
                }
            }
        }

        private void OnDataFilesAutoGeneratedColumns(object sender, EventArgs e)
        {
            // Rebuilds the tooltips over `LogicalChildren` after the grid columns have been
            // generated.
            new OracleUIVWPFToolTip(LogicalChildren);
        }

        private void OnHelpButtonClick(object sender, RoutedEventArgs e)
        {
            InvokeDialogHelp();
        }

        private void OnDatabaseNameSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Don't update if selection change occurred not as a result of user clicking DropDown
            // (e.g. update through combo binding)
            if (!m_databaseNameComboBox.IsDropDownOpen)
            {
                return;
            }

            // Get value of selection
            string databaseName = m_databaseNameComboBox.SelectedItem as string;

            // Update xml file name and location based on selection
            UpdateXmlFile(databaseName);

            // Save settings
            Save();
        }

        private void UpdateXmlFile(string databaseName)
        {
            // A null or empty name is skipped. The fields are replaced only when the lookup yields
            // an `OracleUILPluggableDBUnplugInfo`; otherwise they keep their current text.
            if (databaseName != null && databaseName.Length > 0)
            {
                OracleUILPluggableDBUnplugInfo unplugInfo = OracleUILPluggableDBUtils.UnplugInfoList[databaseName] as OracleUILPluggableDBUnplugInfo;
                if (unplugInfo != null)
                {
                    m_xmlFileNameTextBox.Text = unplugInfo.XmlFileName;
                    m_xmlFileLocationTextBox.Text = unplugInfo.XmlFileLocation;
                }
            }
        }

        private void OnDataFilesSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Move quick to cell edit mode without need for Enter
            if (e.AddedCells.Count > 0)
            {
                m_dataFilesDataGrid.BeginEdit();
            }
        }
    }
}
