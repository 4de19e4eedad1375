/*
 * Drives a WPF search-and-edit screen over records described by the controller's schema, plus an
 * admin screen for purging data. Initialize turns the schema's visible columns into RowVM input
 * fields (Data) and matching grid columns (ColumnsData). Find builds a query row from the
 * non-empty fields, keeps the controller's result in _findRows and formats each result into a
 * string list in RowsData. SelectedIndex ties these together: it indexes both _findRows and
 * RowsData, copies the chosen row back into the fields, and gates Save, Delete and Export, each of
 * which writes a GDPR log entry through the controller. The admin part, shown by setting
 * SwitchView, holds a purge date range and auto-purge settings whose commands re-check their
 * enable state whenever those values change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using Oracle.GDPR.Common;
using Oracle.GDPR.Controls;
using System.Data;
using Oracle.GDPR.Convertes;

namespace Oracle.GDPR.VM
{
    public partial class MainViewVM : INotifyPropertyChanged, ISwitchableView
    {
        #region private fields
        /// <summary>
        /// Each command is created lazily on first read of its property and then reused, so later
        /// RaiseCanExecuteChanged calls reach the same instance the view bound to.
        /// </summary>
        private RelayCommand _findCommand;
        private RelayCommand _deleteCommand;
        private RelayCommand _saveCommand;
        private RelayCommand<Window> _closeCommand;
        private RelayCommand _adminCommand;
        private RelayCommand _exportCommand;
        private RelayCommand _closeAdminCommand;
        private RelayCommand _editPurgeFromCommand;
        private RelayCommand _editPurgeToCommand;
        private RelayCommand _purgeCommand;
        private RelayCommand _editAutoPurgeDaysCommand;
        private RelayCommand _saveAutoPurgeSettingsCommand;
        private RelayCommand _clearCommand;

        /// <summary>
        /// Purge range picked on the admin view; both must be set and From must not be later than
        /// To before PurgeCommand can run.
        /// </summary>
        private DateTime? _purgeFrom;
        private DateTime? _purgeTo;
        /// <summary>
        /// Local copies of the auto-purge settings, compared with the controller's values to decide
        /// whether SaveAutoPurgeSettingsCommand is enabled.
        /// </summary>
        private int _autoPurgeDays;
        private bool _autoPurgeEnabled;

        #endregion private fields


        #region public properties

        /// <summary>
        /// Runs Find; CanFind is re-queried whenever a non-combo field's value changes, through the
        /// handler hooked up in Initialize.
        /// </summary>
        public RelayCommand FindCommand
        {
            get
            {
                return _findCommand ??
                        (_findCommand = new RelayCommand(
                        () => Find(),
                        () => CanFind()
                    ));
            }
        }

        public RelayCommand DeleteCommand
        {
            get
            {
                return _deleteCommand ??
                        (_deleteCommand = new RelayCommand(
                        () => Delete(),
                        () => CanDelete()
                    ));
            }
        }

        public RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand ??
                        (_saveCommand = new RelayCommand(
                        () => Save(),
                        () => CanSave()
                    ));
            }
        }

        public RelayCommand<Window> CloseCommand
        {
            get
            {
                return _closeCommand ??
                        (_closeCommand = new RelayCommand<Window>(
                        (window) => Close(window)
                    ));
            }
        }

        /// <summary>
        /// Enabled only when the controller reports admin privilege for the signed-in user.
        /// </summary>
        public RelayCommand AdminCommand
        {
            get
            {
                return _adminCommand ??
                        (_adminCommand = new RelayCommand(
                        () => Admin(),
                        () => CanAdmin()
                    ));
            }
        }

        public RelayCommand ExportCommand
        {
            get
            {
                return _exportCommand ??
                        (_exportCommand = new RelayCommand(
                        () => Export(),
                        () => CanExport()
                    ));
            }
        }

        public RelayCommand CloseAdminCommand
        {
            get
            {
                return _closeAdminCommand ??
                        (_closeAdminCommand = new RelayCommand(
                        () => CloseAdmin(),
                        () => CanCloseAdmin()
                    ));
            }
        }

        #endregion

        #region public commands

        public RelayCommand EditPurgeFromCommand
        {
            get
            {
                return _editPurgeFromCommand ??
                        (_editPurgeFromCommand = new RelayCommand(
                            () => EditPurgeFromCommandExecuted(),
                            () => true
                            )
                        );
            }
        }

        public RelayCommand EditPurgeToCommand
        {
            get
            {
                return _editPurgeToCommand ??
                        (_editPurgeToCommand = new RelayCommand(
                            () => EditPurgeToCommandExecuted(),
                            () => true
                            )
                        );
            }
        }

        /// <summary>
        /// Enabled only by CanExecutePurgeCommand; the PurgeFrom and PurgeTo setters raise
        /// CanExecuteChanged so the button follows the chosen dates.
        /// </summary>
        public RelayCommand PurgeCommand
        {
            get
            {
                return _purgeCommand ??
                        (_purgeCommand = new RelayCommand(
                            () => PurgeCommandExecuted(),
                            () => CanExecutePurgeCommand()
                            )
                        );
            }
        }

        public RelayCommand EditAutoPurgeDaysCommand
        {
            get
            {
                return _editAutoPurgeDaysCommand ??
                        (_editAutoPurgeDaysCommand = new RelayCommand(
                            () => EditAutoPurgeDaysCommandExecuted(),
                            () => true
                            )
                        );
            }
        }

        public RelayCommand SaveAutoPurgeSettingsCommand
        {
            get
            {
                return _saveAutoPurgeSettingsCommand ??
                        (_saveAutoPurgeSettingsCommand = new RelayCommand(
                            () => SaveAutoPurgeSettingsCommandExecuted(),
                            () => CanExecuteSaveAutoPurgeSettingsCommand()
                            )
                        );
            }
        }

        public RelayCommand ClearCommand
        {
            get
            {
                return _clearCommand ??
                        (_clearCommand = new RelayCommand(
                            () => ClearCommandExecuted(),
                            () => true
                            )
                        );
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// The setter announces "PurgeFromFormatted", the text the view shows, rather than
        /// PurgeFrom itself, and re-checks the purge command.
        /// </summary>
        public DateTime? PurgeFrom
        {
            get { return _purgeFrom; }
            set
            {
                if (value != _purgeFrom)
                {
                    _purgeFrom = value;
                    OnPropertyChanged("PurgeFromFormatted");
                    PurgeCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Short date text ("d" pattern) in the controller's culture, or null while no date is
        /// chosen.
        /// </summary>
        public string PurgeFromFormatted
        {
            get
            {
                if (!PurgeFrom.HasValue)
                {
                    return null;
                }
                return PurgeFrom.Value.ToString("d", Controller.CultureInfo);
            }
        }

        public DateTime? PurgeTo
        {
            get { return _purgeTo; }
            set
            {
                if (value != _purgeTo)
                {
                    _purgeTo = value;
                    OnPropertyChanged("PurgeToFormatted");
                    PurgeCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string PurgeToFormatted
        {
            get
            {
                if (!PurgeTo.HasValue)
                {
                    return null;
                }
                return PurgeTo.Value.ToString("d", Controller.CultureInfo);
            }
        }

        /// <summary>
        /// Changes re-check SaveAutoPurgeSettingsCommand, which compares this value with the
        /// controller's stored one.
        /// </summary>
        public int AutoPurgeDays
        {
            get { return _autoPurgeDays; }
            set
            {
                if (value != _autoPurgeDays)
                {
                    _autoPurgeDays = value;
                    OnPropertyChanged("AutoPurgeDays");
                    SaveAutoPurgeSettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool AutoPurgeEnabled
        {
            get { return _autoPurgeEnabled; }
            set
            {
                if (value != _autoPurgeEnabled)
                {
                    _autoPurgeEnabled = value;
                    OnPropertyChanged("AutoPurgeEnabled");
                    SaveAutoPurgeSettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private IGdprDataController _controller;
        public IGdprDataController Controller
        {
            get { return _controller; }
        }

        /// <summary>
        /// Editable search/edit fields, one RowVM per visible schema column in schema order;
        /// FillSearchFieldsUsingDataFromSelectedRow relies on that order.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<RowVM> Data { get; set; }

        /// <summary>
        /// Grid columns built in Initialize; each binds by index into one RowsData entry.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GridViewColumn> ColumnsData { get; private set; }
        /// <summary>
        /// One string list per found record: position 0 is the row number, then each visible
        /// column's value, then the description text.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<List<string>> RowsData { get; private set; }

        private int _switchView;
        /// <summary>
        /// Admin sets this to 1 and CloseAdmin sets it to 0; the constructor starts it at 0.
        /// </summary>
        public int SwitchView
        {
            get { return _switchView; }
            set
            {
                if (_switchView != value)
                {
                    _switchView = value;
                    OnPropertyChanged("SwitchView");
                }
            }
        }

        private int? _selectedIndex = null;
        public int? SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Because && binds tighter than ||, a non-null value is accepted only if it
                // differs from the current one and lies within RowsData (for 3 rows, 0 to 2; 3 is
                // ignored), while null is always accepted, even when already null.
                if (_selectedIndex != value
                    && this.RowsData != null
                    && this.RowsData.Any()
                    && value > -1 && value < this.RowsData.Count
                    || !value.HasValue)
                {
                    _selectedIndex = value;
                    // Save, Delete and Export all depend on having a selection, so their enable
                    // state is refreshed on every accepted change.
                    SaveCommand.RaiseCanExecuteChanged();
                    DeleteCommand.RaiseCanExecuteChanged();
                    ExportCommand.RaiseCanExecuteChanged();
                    FillSearchFieldsUsingDataFromSelectedRow();
                    OnPropertyChanged("SelectedIndex");
                }
            }
        }

        /// <summary>
        /// Copies the selected grid row back into the fields. Data[i] takes rowData[i + 1] because
        /// position 0 holds the row number; for a row ["0","42","Smith",...] the first field gets
        /// "42". Nothing happens when the selection is cleared.
        /// </summary>
        private void FillSearchFieldsUsingDataFromSelectedRow()
        {
            if (this.SelectedIndex.HasValue)
            {
                List<string> rowData = RowsData.ElementAt(SelectedIndex.Value);
                int primaryKeyValue = Convert.ToInt32(rowData.FirstOrDefault());

                for (int i = 0; i < Data.Count(); i++)
                {
                    Data[i].Value = rowData[i + 1];
                }
            }
        }

        #endregion public properties

        #region private data
        /// <summary>
        /// Results of the last Find; its row indices match RowsData and SelectedIndex, which Save,
        /// Delete and Export use to reach the underlying record.
        /// </summary>
        private DataTable _findRows = new DataTable();
        #endregion private data


        /// <summary>
        /// Only stores the controller and creates empty collections; Initialize must be called to
        /// build fields and columns from the schema.
        /// </summary>
        public MainViewVM(IGdprDataController controller)
        {
            SwitchView = 0;
            _controller = controller;
            ColumnsData = new System.Collections.ObjectModel.ObservableCollection<GridViewColumn>();
            RowsData = new System.Collections.ObjectModel.ObservableCollection<List<string>>();
            this.Data = new System.Collections.ObjectModel.ObservableCollection<RowVM>();
        }

        /// <summary>
        /// Rebuilds fields and grid columns from the controller's schema, clearing previous fields,
        /// columns and results first; a null schema leaves everything empty.
        /// </summary>
        public void Initialize()
        {
            DataTable schema = Controller.GetSchema();
            Data.Clear();
            ColumnsData.Clear();
            RowsData.Clear();

            if (schema != null)
            {
                // Binding indices start at 1 because position 0 of each RowsData entry is the row
                // number.
                int i = 1;
                foreach (DataColumn column in schema.Columns)
                {
                    double width = 100;

                    GdprDataColumn gdprColumn = column as GdprDataColumn;

                    if (gdprColumn != null)
                    {
                        // Hidden columns get neither a field nor a grid column; FormatGridViewRow
                        // skips the same columns so indices stay aligned.
                        if (gdprColumn.Hidden)
                            continue;
                        // A zero width on the schema column is replaced with the default of 100.
                        if (0 == gdprColumn.Width)
                            gdprColumn.Width = width;
                    }

                    RowVM rowVM = new RowVM();
                    rowVM.DataType = column.DataType;
                    rowVM.Column = column.ColumnName;
                    rowVM.IsEnabled = true;
                    rowVM.IsDate = false;
                    rowVM.Description = column.Caption;
                    
                    // Columns with combo items become combo fields carrying the key/display
                    // dictionary.
                    if (gdprColumn?.ComboItems != null)
                    {
                        rowVM.ComboItems = gdprColumn.ComboItems;
                        rowVM.IsCombo = true;
                    }

                    // Only non-combo fields re-query FindCommand on change, matching CanFind,
                    // which ignores combo fields.
                    if (!rowVM.IsCombo)
                    {
                        rowVM.PropertyChanged += (sender, args) =>
                        {
                            this.FindCommand.RaiseCanExecuteChanged();
                        };
                    }

                    Data.Add(rowVM);

                    //GridView
                    GridViewColumn gridColumn = new GridViewColumn();
                    gridColumn.Width = 0;
                    gridColumn.Header = column.Caption;

                    Binding binding = new Binding(string.Format("[{0}]", i++));

                    // Combo columns display through a TextBlock template whose binding uses a
                    // GridViewColumnConverter built from the combo items; other columns bind the
                    // cell text directly.
                    if (gdprColumn?.ComboItems != null)
                    {
                        DataTemplate template = new DataTemplate();
                        FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));

                        binding.Converter = new GridViewColumnConverter(gdprColumn.ComboItems);
                        textBlock.SetBinding(TextBlock.TextProperty, binding);
                        textBlock.SetValue(TextBlock.WidthProperty, width);

                        template.VisualTree = textBlock;
                        gridColumn.CellTemplate = template;
                    }
                    else
                    {
                        gridColumn.DisplayMemberBinding = binding;
                    }

                    ColumnsData.Add(gridColumn);
                }

                // After the loop i is one past the last visible column, which is the position of
                // the description text appended by FormatGridViewRow.
                GridViewColumn descriptionColumn = GetDescriptionColumn(i);
                ColumnsData.Add(descriptionColumn);
            }
        }

        //for find form - fill table (binded to listview) with found data
        public void InitGridViewCustomers(DataTable data)
        {
            // Clearing the selection first keeps a stale index from pointing into the replaced
            // rows.
            SelectedIndex = null;
            RowsData.Clear();
            DataTable schema = Controller.GetSchema();
            int i = 0;

            for (int z = 0; z < data.Rows.Count; z++)
            {
                DataRow row = data.Rows[z];
                // i counts rows of data and becomes the row number stored at position 0.
                List<string> rowStrings = FormatGridViewRow(data, schema, i, row);
                this.RowsData.Add(rowStrings);
                i++;
            }
        }

        /// <summary>
        /// Produces one grid entry: row number j, then the value of each data column not hidden in
        /// the schema, then the description. A data column absent from the schema gives a null
        /// lookup and is treated as not hidden.
        /// </summary>
        private List<string> FormatGridViewRow(DataTable data, DataTable schema, int j, DataRow row)
        {
            List<string> dataItem = new List<string>();
            for (int i = 0; i < data.Columns.Count; i++)
            {
                // The row number is inserted before data column 0's own value, so when all columns
                // are visible data column k lands at position k + 1.
                if (i == 0)  //first column - column with index
                {
                    dataItem.Add(j.ToString());
                }

                var column = schema.Columns[data.Columns[i].ColumnName];
                if ((column is GdprDataColumn && !(column as GdprDataColumn).Hidden) || !(column is GdprDataColumn))
                {
                    dataItem.Add(row[i].ToString());
                }
            }
            var description = FormatGridViewRowDescription(data, schema, row);
            dataItem.Add(description);
            return dataItem;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// Builds a query row from the schema's default values, overwrites each column whose field
        /// is non-empty, and passes that row to the controller; the result replaces _findRows and
        /// refills the grid.
        /// </summary>
        public void Find()
        {
            this._findRows.Clear();
            DataTable schema = Controller.GetSchema();
            DataTable queryRow = schema;
            // The row holds every column's DefaultValue, so columns with empty fields keep the
            // default rather than null.
            queryRow.Rows.Add(((from DataColumn c in schema.Columns select c.DefaultValue).ToArray()));

            foreach (var o in Data)
            {
                if (!string.IsNullOrEmpty(o.Value))
                {
                    Helper.SetColumnValue(queryRow, o.Column, o.Value);
                }
            }

            _findRows = Controller.FindRecords(queryRow.Rows[0]);

            InitGridViewCustomers(this._findRows);
        }

        /// <summary>
        /// Enabled only when at least one non-combo field has more than two characters after
        /// trimming: "ab " trims to 2 and does not count, "abc" does. Combo selections alone never
        /// enable a search.
        /// </summary>
        public bool CanFind()
        {
            if (this.Data == null)
            {
                return false;
            }
            if (!this.Data.Any())
            {
                return false;
            }
            return this.Data.Where(x => !x.IsCombo && x.Value != null).Any(x => x.Value.Trim().Length > 2);
        }

        /// <summary>
        /// Deletes the selected found record after a yes/no confirmation, then clears the fields,
        /// drops the row from _findRows and rebuilds the grid, so later rows move up one index.
        /// </summary>
        public void Delete()
        {
            if (!this.SelectedIndex.HasValue)
            {
                return;
            }
            // The log entry is written before the confirmation, so it is recorded even if the user
            // answers No.
            WriteToGdprLog(new GdprLogEntry
            {
                Function = GdprFunction.DeleteCustomer,
                EmployeeID = Controller.SignedInEmployeeId
            });

            // The record id is built from the full _findRows row, not from the grid strings.
            RecordId primaryKey = new RecordId(_findRows.Rows[this.SelectedIndex.Value]);

            if (!YesNoPopup.Show(Controller.DeleteCustomerQuestionTitleText, Controller.DeleteCustomerQuestionMessageText, Controller.Yes, Controller.No))
            {
                return;
            }

            // On failure nothing local changes and the controller's error text is shown.
            if (!this.Controller.DeleteRecord(primaryKey))
            {
                ShowErrorMessage(Controller.ErrorDeletingCustomerText);
                return;
            }
            // if sucess, delete data

            Data.ToList().ForEach(x => x.Value = string.Empty);

            this._findRows.Rows.RemoveAt(this.SelectedIndex.Value);
            // Cleared before rebuilding; InitGridViewCustomers clears it as well.
            this.SelectedIndex = null;
            InitGridViewCustomers(this._findRows);

            InfoPopup.Show(Controller.InfoTitleText, Controller.DeleteCustomerConfirmationText, Controller.OkButtonName);
        }

        public bool CanDelete()
        {
            return this.SelectedIndex.HasValue;
        }

        /// <summary>
        /// Saves the field values over the selected record: a query row is built as in Find, its
        /// primary-key columns are forced to the selected record's keys so the update targets that
        /// record, and on success the values are copied into _findRows and the grid row is
        /// re-formatted in place.
        /// </summary>
        public void Save()
        {
            if (!this.SelectedIndex.HasValue)
            {
                return;
            }
            WriteToGdprLog(new GdprLogEntry
            {
                Function = GdprFunction.EditCustomer,
                EmployeeID = Controller.SignedInEmployeeId
            });

            RecordId primaryKey = new RecordId(this._findRows.Rows[this.SelectedIndex.Value]);

            DataTable schema = Controller.GetSchema();
            DataTable queryRow = schema;
            queryRow.Rows.Add(((from DataColumn c in schema.Columns select c.DefaultValue).ToArray()));

            foreach (var o in Data)
            {
                // Empty fields are not written, so those columns keep the schema default in the
                // update row.
                if (!string.IsNullOrEmpty(o.Value))
                {
                    Helper.SetColumnValue(queryRow, o.Column, o.Value);
                }
            }

            foreach (var primaryKeyColumnName in Controller.PrimaryKeyColumnNames)
            {
                // Key values come from _findRows, overriding whatever the fields held for these
                // columns.
                Helper.SetColumnValue(queryRow, primaryKeyColumnName, this._findRows.Rows[this.SelectedIndex.Value][primaryKeyColumnName].ToString());
            }
            
            if (!Controller.UpdateRecord(queryRow.Rows[0]))
            {
                ShowErrorMessage(Controller.ErrorSavingCustomerToDbText);
                return;
            }

            // Copying every column keeps _findRows in step with what was sent to the database, so
            // later saves, deletes and exports see the edited data.
            foreach (DataColumn column in queryRow.Columns)
            {
                this._findRows.Rows[this.SelectedIndex.Value][column.ColumnName] = queryRow.Rows[0][column.ColumnName];
            }

            // Replacing the entry by index keeps SelectedIndex as the row number at position 0.
            RowsData[this.SelectedIndex.Value] = FormatGridViewRow(this._findRows, schema, this.SelectedIndex.Value, this._findRows.Rows[this.SelectedIndex.Value]);
        }

        public bool CanSave()
        {
            return this.SelectedIndex.HasValue;
        }

        public void Close(Window window)
        {
            window.Close();
        }

        /// <summary>
        /// Opens the admin view with no purge range chosen and the auto-purge values loaded from
        /// the controller, so the save command starts disabled until one of them changes.
        /// </summary>
        public void Admin()
        {
            //clear values
            PurgeFrom = null;
            PurgeTo = null;

            AutoPurgeEnabled = Controller.AutoPurgeEnabled;
            AutoPurgeDays = Controller.AutoPurgeDays;

            SwitchView = 1;

            WriteToGdprLog(new GdprLogEntry
            {
                Function = GdprFunction.AdminGdprOpened,
                EmployeeID = Controller.SignedInEmployeeId
            });
        }

        public bool CanAdmin()
        {
            return Controller.HasUserAdminPrivilege;
        }

        public void CloseAdmin()
        {
            SwitchView = 0;
        }

        public bool CanCloseAdmin()
        {
            return true;
        }

        /// <summary>
        /// Writes the selected record to an XML file in the controller's export path. The file name
        /// joins the values of columns marked UseForExportFilename with "_", then appends "_", a
        /// ddMMyyhhmmss timestamp and ".xml"; for values 42 and Smith this gives
        /// "42_Smith_&lt;timestamp&gt;.xml".
        /// </summary>
        public void Export()
        {
            // With an empty export path an error is shown and nothing is logged or written.
            if ("" == _controller.ExportPath)
            {
                ShowErrorMessage(_controller.ErrorExportNotConfiguredText);
                return;
            }
            if (!this.SelectedIndex.HasValue)
            {
                return;
            }
            WriteToGdprLog(new GdprLogEntry
            {
                Function = GdprFunction.ExportCustomer,
                EmployeeID = Controller.SignedInEmployeeId
            });

            var row = this._findRows.Rows[this.SelectedIndex.Value];
            var gridrow = this.RowsData[this.SelectedIndex.Value];
            if (row != null)
            {
                string filename = "";
                // Every schema column is cast to GdprDataColumn in this loop and in the XML loop
                // below.
                foreach (GdprDataColumn column in _controller.GetSchema().Columns)
                {
                    if (column.UseForExportFilename)
                    {
                        if ("" == filename)
                        {
                            filename += row[column.ColumnName].ToString();
                        }
                        else
                        {
                            filename = filename + "_" + row[column.ColumnName].ToString();
                        }
                    }
                }
                // Invariant culture keeps the timestamp digits independent of the user's locale.
                filename = filename + "_" + DateTime.Now.ToString("ddMMyyhhmmss", System.Globalization.CultureInfo.InvariantCulture) + ".xml";

                FileStream f = File.Create(Path.Combine(_controller.ExportPath, filename));

                XmlTextWriter w = new XmlTextWriter(f, System.Text.Encoding.UTF8);
                w.Indentation = 4;
                w.IndentChar = ' ';
                w.WriteStartDocument(true);
                w.WriteStartElement("customer");
                foreach (GdprDataColumn column in row.Table.Columns)
                {
                    if (!column.Hidden)
                    {
                        // Element names are the column captions with spaces removed; hidden
                        // columns are left out.
                        w.WriteStartElement(column.Caption.Replace(" ", ""));
                        w.WriteValue(row[column.ColumnName].ToString());
                        w.WriteEndElement();
                    }
                }

                // Closes the root element; the writer is closed before the underlying stream.
                w.WriteEndElement();
                w.Close();
                f.Close();

                InfoPopup exportInfoPopup = new InfoPopup(_controller.InfoTitleText, _controller.InfoCustomerExportedText, _controller.OkButtonName);
                exportInfoPopup.ShowDialog();
            }
        }

        /// <summary>
        /// Logs through the controller; a false result only shows an error popup, and the calling
        /// action still continues.
        /// </summary>
        private void WriteToGdprLog(GdprLogEntry gdprLogEntry)
        {
            if (!Controller.WriteToGdprLog(gdprLogEntry))
            {
                ErrorPopup.Show(
                    Controller.ErrorTitleText,
                    Controller.ErrorSavingGdrpLogEntry,
                    Controller.OkButtonName);
            }
        }

        public bool CanExport()
        {
            return this.SelectedIndex.HasValue;
        }

        /// <summary>
        /// Opens the date picker and applies the date only when the dialog returns true; cancelling
        /// leaves PurgeFrom unchanged.
        /// </summary>
        public void EditPurgeFromCommandExecuted()
        {
            Controls.DatePicker dp = new Controls.DatePicker(Controller.DatePickerWindowTitle, Controller.DatePickerMessage);
            dp.Translation = this.Controller;

            bool? dialogResult = dp.ShowDialog();

            if (dialogResult.HasValue && dialogResult.Value)
            {
                PurgeFrom = dp.SelectedDate;
            }
        }

        /// <summary>
        /// Same flow for the end of the purge range.
        /// </summary>
        public void EditPurgeToCommandExecuted()
        {
            Controls.DatePicker dp = new Controls.DatePicker(Controller.DatePickerWindowTitle, Controller.DatePickerMessage);

            bool? dialogResult = dp.ShowDialog();

            if (dialogResult.HasValue && dialogResult.Value)
            {
                PurgeTo = dp.SelectedDate;
            }
        }

        /// <summary>
        /// Opens the number keyboard pre-filled with the current day count; a true dialog result
        /// stores the entered value, which re-checks the save command.
        /// </summary>
        private void EditAutoPurgeDaysCommandExecuted()
        {
            NumberKeyboard nk = new NumberKeyboard(Controller.AutoPurgeDaysText, Controller.NumberKeyboardEnterValuePromptMessageText, AutoPurgeDays);
            nk.Translation = this.Controller;

            bool? dialogResult = nk.ShowDialog();

            if (dialogResult.HasValue && dialogResult.Value)
            {
                AutoPurgeDays = nk.Value;
            }
        }

        /// <summary>
        /// Needs two separate confirmations, then logs the purge with the chosen range before
        /// purging. CanExecutePurgeCommand guarantees both dates are set.
        /// </summary>
        private void PurgeCommandExecuted()
        {
            if (!AskQuestion(Controller.ManualPurgeLabel, Controller.ManualPurgeConfirmation1))
            {
                return;
            }

            if (!AskQuestion(Controller.ManualPurgeLabel, Controller.ManualPurgeConfirmation2))
            {
                return;
            }

            GdprLogEntry gdprLogEntry = new GdprLogEntry
            {
                Function = GdprFunction.ManualPurge,
                EmployeeID = Controller.SignedInEmployeeId,
                PeriodFrom = PurgeFrom.Value.Date,
                PeriodTo = PurgeTo.Value.Date
            };

            WriteToGdprLog(gdprLogEntry);

            // The finally clears both dates whether or not the purge throws, which disables
            // PurgeCommand until new dates are picked; an exception still propagates afterwards.
            try
            {
                // The end is widened to the last tick of the To day: a To date of day D becomes D
                // plus one day minus one tick, so records at any time on D fall inside the range.
                Controller.PurgeData(PurgeFrom.Value.Date, PurgeTo.Value.Date.AddDays(1).AddTicks(-1));

                ShowInfoMessage(Controller.ManualPurgeSuccessfullyCompletedText);
            }
            finally
            {
                PurgeTo = null;
                PurgeFrom = null;
            }
        }

        /// <summary>
        /// A range where From equals To (a single day) is allowed; From after To is refused.
        /// </summary>
        private bool CanExecutePurgeCommand()
        {
            if (!PurgeFrom.HasValue)
            {
                return false;
            }

            if (!PurgeTo.HasValue)
            {
                return false;
            }

            if (PurgeFrom.Value > PurgeTo.Value)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enabled when either local value differs from the controller's stored setting.
        /// </summary>
        private bool CanExecuteSaveAutoPurgeSettingsCommand()
        {
            if (this._autoPurgeDays == Controller.AutoPurgeDays
                && this._autoPurgeEnabled == Controller.AutoPurgeEnabled)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// After two confirmations and a log entry, sends both settings to the controller; a false
        /// result shows an error and returns.
        /// </summary>
        private void SaveAutoPurgeSettingsCommandExecuted()
        {
            if (!AskQuestion(string.Empty, Controller.AutoPurgeSaveSettingsConfirmation1Text))
            {
                return;
            }

            if (!AskQuestion(string.Empty, Controller.AutoPurgeSaveSettingsConfirmation2Text))
            {
                return;
            }

            GdprLogEntry gdprLogEntry = new GdprLogEntry
            {
                Function = GdprFunction.SaveAutoPurgeConfiguration,
                EmployeeID = Controller.SignedInEmployeeId
            };

            WriteToGdprLog(gdprLogEntry);

            if (!Controller.UpdateAutoPurgeSettings(AutoPurgeEnabled, AutoPurgeDays))
            {
                ShowErrorMessage(Controller.ErrorSavingAutoPurgeSettingsText);
                return;
            }

            // Re-checks the enable state against the controller's current values.
            this.SaveAutoPurgeSettingsCommand.RaiseCanExecuteChanged();

            ShowInfoMessage(Controller.AutoPurgeSettingsSavedText);
        }

        /// <summary>
        /// Resets the screen: selection, all field values and the result grid. _findRows itself is
        /// left as is.
        /// </summary>
        private void ClearCommandExecuted()
        {
            SelectedIndex = null;

            foreach (RowVM rowVM in Data)
            {
                rowVM.Value = null;
            }

            RowsData.Clear();
        }

        /// <summary>
        /// Header-less, very wide column bound to the description text at position i of each row.
        /// </summary>
        private GridViewColumn GetDescriptionColumn(int i)
        {
            Binding binding = new Binding(string.Format("[{0}]", i++));
            GridViewColumn gridColumn = new GridViewColumn
            {
                Header = "",
                Width = 9999,
                DisplayMemberBinding = binding
            };

            return gridColumn;
        }

        /// <summary>
        /// Joins the non-empty display texts of visible schema columns, from data column 1 on, with
        /// ", ". Combo keys are replaced by their display text. Text lengths (not separators) are
        /// summed; when the sum passes 85 a line break is added and the count restarts at 0. With
        /// texts of 50, 30 and 10 characters the third pushes the sum to 90, so it starts a new
        /// line without a leading comma.
        /// </summary>
        private string FormatGridViewRowDescription(DataTable data, DataTable schema, DataRow row)
        {
            StringBuilder description = new StringBuilder();
            bool first = true;
            const int maxLenght = 85;
            int currentLen = 0;
            string newLine = "\r\n";

            for (int i = 1; i < data.Columns.Count; i++)
            {
                var column = schema.Columns[data.Columns[i].ColumnName];

                // Columns that are not GdprDataColumn, including ones missing from the schema, are
                // skipped here, unlike in FormatGridViewRow.
                if (!(column is GdprDataColumn))
                    continue;

                string text = row[i].ToString();

                GdprDataColumn gdprColumn = (GdprDataColumn)column;

                if (gdprColumn.Hidden)
                    continue;

                //check for combo - dict with keys and values
                if (gdprColumn.ComboItems != null && gdprColumn.ComboItems.Count > 0 && gdprColumn.ComboItems.ContainsKey(text))
                {
                    text = gdprColumn.ComboItems[text];
                }

                if (text == null || text.Length == 0)
                    continue;

                currentLen += text.Length;
                if (currentLen > maxLenght)
                {
                    description.Append(newLine);
                    currentLen = 0;
                    first = true;
                }

                if (!first)
                    description.AppendFormat(", {0}", text);
                else
                {
                    description.Append(text);
                    first = false;
                }
            }
            return description.ToString();
        }


        /// <summary>
        /// Shows a yes/no popup with the controller's button texts; a false result makes every
        /// caller stop.
        /// </summary>
        private bool AskQuestion(string title, string message)
        {
            return YesNoPopup.Show(
                title,
                message,
                Controller.Yes,
                Controller.No);
        }

        private void ShowErrorMessage(string message)
        {
            ErrorPopup.Show(
                Controller.ErrorTitleText,
                message,
                Controller.OkButtonName);
        }

        private void ShowInfoMessage(string message)
        {
            InfoPopup.Show(
                Controller.InfoTitleText,
                message,
                Controller.OkButtonName);
        }
    }

    /// <summary>
    /// Field model for one schema column on the search/edit form. Value and DataType raise
    /// PropertyChanged only when changed; the other setters raise it on every assignment, even with
    /// the same value.
    /// </summary>
    public class RowVM : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        private string _column, _description, _value;
        private bool _isDate;
        private bool _isEnabled;
        private bool _isCombo;
        private Dictionary<string, string> _comboItems;
        private Type _dataType;

        public string Column
        {
            get { return _column; }
            set
            {
                if (_column != value)
                {
                    _column = value;
                }
                OnPropertyChanged("Column");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                }
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// MainViewVM listens to this on non-combo fields to re-query FindCommand.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public bool IsDate
        {
            get { return _isDate; }
            set
            {
                if (_isDate != value)
                {
                    _isDate = value;
                }
                OnPropertyChanged("IsDate");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                }
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool IsCombo
        {
            get { return _isCombo; }
            set
            {
                if (_isCombo != value)
                {
                    _isCombo = value;
                }
                OnPropertyChanged("IsCombo");
            }
        }

        public Dictionary<string, string> ComboItems
        {
            get { return _comboItems; }
            set
            {
                if (_comboItems != value)
                {
                    _comboItems = value;
                }
                OnPropertyChanged("ComboItems");
            }
        }

        public Type DataType
        {
            get { return _dataType; }
            set
            {
                if (_dataType != value)
                {
                    _dataType = value;
                    OnPropertyChanged("DataType");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
