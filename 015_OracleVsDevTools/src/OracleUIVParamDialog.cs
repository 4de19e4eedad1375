/*
 * Shows a modal grid in which the user edits the direction, type and value of each parameter
 * supplied by m_uilParamDialog, then writes the edited rows back into that object's parameter
 * array when OK is pressed. The grid is bound to the object's ParameterTable, and each handler
 * finds its table column by comparing the current grid column's Name with the column-name
 * properties of m_uilParamDialog. On load, display columns are derived from the stored direction
 * and null/default flags. While editing, the combo editing control is refilled per column;
 * selection changes and cell validation write the user's choice back into the row. The nested
 * QWPDataGridView makes Tab and Shift+Tab move between editable cells across rows, Enter click OK
 * and Escape cancel.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Shell;
using System.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Summary description for OracleUIVParamDIalog.
    /// </summary>
    [SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class OracleUIVParamDialog : OracleUIVDialogBase
    {
        #region Private Fields

        /// <summary>
        /// Source of the bound DataTable, the table's column names, the marker strings and the
        /// OracleUILParameter array; every handler reads it, so it is assigned before
        /// InitializeDataGrid runs.
        /// </summary>
        private OracleUILParamDialog m_uilParamDialog;

        #endregion Private Fields

        #region Constructors

        #region OracleUIVParamDialog

        /// <summary>
        /// Order matters: the field is stored first because InitializeDataGrid reads column names
        /// from it, and the columns are built with AutoGenerateColumns turned off before DataSource
        /// is set, so binding maps onto those columns instead of adding one per table column.
        /// </summary>
        public OracleUIVParamDialog(OracleUILParamDialog uilParamdialog)
        {
            m_uilParamDialog = uilParamdialog;

            InitializeComponent();
            m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
            m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            InitializeDataGrid();
            DataTable dt = uilParamdialog.ParameterTable;
            m_parametersDataGrid.DataSource = dt;
            // Reads the first grid row's height, so it relies on the bound table having at least
            // one row at this point.
            ResizeDataGridView(dt);
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);

            //set up event handlers
            m_parametersDataGrid.CurrentCellChanged += new EventHandler(
                this.ParameterDataGridView_CurrentCellChanged);

            m_parametersDataGrid.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(
                this.ParameterDataGridView_RowHeaderMouseClick);

            m_cancelButton.Click += new EventHandler(
                this.OnCmdCancel);

            // Fills the reused combo editing control each time a cell enters edit mode; see the
            // handler for the per-column item lists.
            m_parametersDataGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(OnParametersDataGrid_EditingControlShowing);

            m_okButton.Click += new EventHandler(
               this.OnCmdRun);
            m_helpButton.Click += new EventHandler(
               this.OnHelpButton_Click);

            this.HelpRequested += new HelpEventHandler(OnHelpRequested);

            // Enter on the form clicks OK, which runs OnCmdRun; the grid's own Enter handling also
            // clicks OK.
            this.AcceptButton = (IButtonControl)m_okButton;

            // Validation writes the typed value and the null/default flags into the row and can
            // cancel on bad hex data.
            m_parametersDataGrid.CellValidating += new DataGridViewCellValidatingEventHandler(OnParametersDataGrid_CellValidating);
            // Lets Cancel take focus and close the dialog without first running the grid's cell
            // validation.
            m_cancelButton.CausesValidation = false;
        }

        #endregion OracleUIVParamDialog

        /// <summary>
        /// DataGridView reuses one editing control per column type, so the selection is reset and
        /// the items cleared before the list for the current column is built.
        /// </summary>
        private void OnParametersDataGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            OracleUIVComboBoxEditingControl combo = e.Control as OracleUIVComboBoxEditingControl;
            if (combo != null)
            {
                DataTable dt = m_uilParamDialog.ParameterTable;
                OracleUILParameter[] uilParams = m_uilParamDialog.Parameters;
                combo.SelectedIndex = -1;
                combo.Items.Clear();

                DataGridViewCell dgvCurrentCell = m_parametersDataGrid.CurrentCell;
                // Value column: DropDown style allows free typing, and the list holds only the
                // special markers. Example: an Input parameter with a default gets the default and
                // null markers at indexes 0 and 1; without one it gets only the null marker at
                // index 0. Output rows get no items.
                if (m_uilParamDialog.ParamDisplayValue == dgvCurrentCell.OwningColumn.Name)
                {
                    combo.DropDownStyle = ComboBoxStyle.DropDown;
                    int RowIndex = m_parametersDataGrid.CurrentCell.RowIndex;
                    DataRow dr = dt.Rows[m_parametersDataGrid.CurrentCell.RowIndex];
                    // The stored ParameterDirection enum, not the localized direction text,
                    // decides which markers are offered.
                    if ((ParameterDirection)dr[m_uilParamDialog.ParamActualDirection] == ParameterDirection.Input)
                    {
                        combo.Text = (string)dr[m_uilParamDialog.ParamDisplayValue];
                        if (uilParams[RowIndex].HasDefaultValue)
                        {
                            combo.Items.AddRange(new string[] { m_uilParamDialog.strDefault, m_uilParamDialog.strNull });
                        }
                        else
                        {
                            combo.Items.AddRange(new string[] { m_uilParamDialog.strNull });
                        }
                    }
                    else if ((ParameterDirection)dr[m_uilParamDialog.ParamActualDirection] == ParameterDirection.InputOutput)
                    {
                        dr = dt.Rows[m_parametersDataGrid.CurrentCell.RowIndex];
                        combo.Text = (string)dr[m_uilParamDialog.ParamDisplayValue];
                        combo.Items.AddRange(new string[] { m_uilParamDialog.strNull });
                    }
                    // Selects the existing text so typing replaces it rather than appending.
                    combo.SelectAll();
                }
                else if (m_uilParamDialog.ParamDirColumn == dgvCurrentCell.OwningColumn.Name) // direction column
                {
                    string strIn = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInput);
                    string strInOut = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInputOutput);
                    string strOut = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionOutput);

                    // Direction column: DropDownList limits input to the three localized direction
                    // names, and the SelectedIndexChanged handler writes the choice back into the
                    // row.
                    combo.SelectedIndexChanged += new EventHandler(OnComboxSelectedIndexChanged);
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    combo.Items.Add(strIn);
                    combo.Items.Add(strInOut);
                    combo.Items.Add(strOut);
                }
                else if (m_uilParamDialog.ParamTypeColumn == dgvCurrentCell.OwningColumn.Name) // Type column
                {
                    DataRow dr = dt.Rows[m_parametersDataGrid.CurrentCell.RowIndex];
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    // The type list depends on the row's current direction; the base
                    // GetTypeNamesForDisplay returns an empty list, so the names come from an
                    // override.
                    ArrayList typeNames = GetTypeNamesForDisplay((ParameterDirection)dr[m_uilParamDialog.ParamActualDirection]);
                    typeNames.Sort();

                    combo.SelectedIndexChanged += new EventHandler(OnComboxSelectedIndexChanged);
                    combo.Items.AddRange(typeNames.ToArray());
                }

                // Records the cell's starting text on the combo for every column; a non-string or
                // null cell value becomes an empty string.
                string curValue = dgvCurrentCell.Value as string;
                combo.InitialValue = curValue == null ? String.Empty : curValue;
            }
        }

        /// <summary>
        /// Ignores index -1, which occurs when the selection is reset or the list is cleared while
        /// the control is refilled.
        /// </summary>
        private void OnComboxSelectedIndexChanged(object sender, EventArgs e)
        {
            OracleUIVComboBoxEditingControl combo = sender as OracleUIVComboBoxEditingControl;
            if (combo.SelectedIndex == -1)
            {
                return;
            }
            DataGridViewCell dgvCell = m_parametersDataGrid.CurrentCell;
            DataTable dt = m_uilParamDialog.ParameterTable;
            int RowIndex = dgvCell.RowIndex;

            // Direction change: stores both the enum parsed from the localized name and the
            // display text, so later reads of ParamActualDirection see the new choice.
            if (dgvCell.OwningColumn.Name == m_uilParamDialog.ParamDirColumn)
            {
                if (dt != null)
                {
                    DataRow dr = dt.Rows[RowIndex];
                    dr[m_uilParamDialog.ParamActualDirection] = OracleUILParameter.GetOracleParameterDirection((string)combo.SelectedItem);
                    dr[m_uilParamDialog.ParamDirColumn] = (string)combo.SelectedItem;
                }
            }
            else if (dgvCell.OwningColumn.Name == m_uilParamDialog.ParamTypeColumn)
            {
                // Type change: stores the numeric type from GetParamTypeFromString (the base
                // returns -1) alongside the display text; OnCmdRun later copies that number into
                // ParamType.
                DataRow dr = dt.Rows[RowIndex];
                dr[m_uilParamDialog.ParamEnumPLSQLType] = GetParamTypeFromString((string)combo.SelectedItem);
                dr[m_uilParamDialog.ParamTypeColumn] = (string)combo.SelectedItem;
            }

        }

        private void OnComboBoxEditingControlValidated(object sender, EventArgs e)
        {
            DataGridViewCell dgvCurrentCell = m_parametersDataGrid.CurrentCell;

            if (m_uilParamDialog.ParamDisplayValue == dgvCurrentCell.OwningColumn.Name)
            {
                DataTable dt = m_uilParamDialog.ParameterTable;

                DataRow dr = dt.Rows[dgvCurrentCell.RowIndex];
                string DispValue = (sender as ComboBox).Text;
                dr[m_uilParamDialog.ParamDisplayValue] = DispValue;

                switch ((sender as ComboBox).SelectedIndex)
                {
                    case -1: // No item is selected
                        dr[m_uilParamDialog.ParamNullColumn] = false;
                        dr[m_uilParamDialog.ParamUseDefaultColumn] = false;
                        dr[m_uilParamDialog.ParamActualValueColumn] = DispValue;
                        break;

                    case 0: // One of the items in the drop down list is selected indicating that a special behavior is desired.
                    case 1:
                        if (DispValue == "<" + OracleSVCRes.GetString(OracleRESStr.Default) + ">")
                        {
                            dr[m_uilParamDialog.ParamNullColumn] = false;
                            dr[m_uilParamDialog.ParamUseDefaultColumn] = true;
                        }
                        else
                        {
                            dr[m_uilParamDialog.ParamNullColumn] = true;
                            dr[m_uilParamDialog.ParamUseDefaultColumn] = false;
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Derives the display columns from the stored state: direction text comes from the enum,
        /// and the value shows the default marker if the default flag is set, otherwise the null
        /// marker if the null flag is set, otherwise the actual value.
        /// </summary>
        private void InitializeActualParamDirAndValueColumns()
        {
            DataTable dt = m_uilParamDialog.ParameterTable;
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // for all parameters, ParamActualDirection correspond to Actual Method Prototype Direction   
                    dr[m_uilParamDialog.ParamDirColumn] = OracleUILParameter.GetOracleParamDirectionForDisplay((ParameterDirection)dr[m_uilParamDialog.ParamActualDirection], false);
                    if ((bool)dr[m_uilParamDialog.ParamUseDefaultColumn] == true)
                    {
                        dr[m_uilParamDialog.ParamDisplayValue] = m_uilParamDialog.strDefault;
                    }
                    else if ((bool)dr[m_uilParamDialog.ParamNullColumn] == true)
                    {
                        dr[m_uilParamDialog.ParamDisplayValue] = m_uilParamDialog.strNull;
                    }
                    else
                    {
                        dr[m_uilParamDialog.ParamDisplayValue] = dr[m_uilParamDialog.ParamActualValueColumn];
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the constructor has bound the table, so the derived display columns are
        /// filled before the first cell enters edit mode.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.InitializeActualParamDirAndValueColumns();
            // Starting at the read-only name cell of row 0, this picks the first editable cell to
            // its right, so the dialog opens with that cell's editor active.
            m_parametersDataGrid.CurrentCell = m_parametersDataGrid.GetNextEditableCell(m_parametersDataGrid[0, 0]);
            if (m_parametersDataGrid.CurrentCell != null)
            {
                m_parametersDataGrid.BeginEdit(true);
            }
        }
            #region InitializeDataGrid

        /// <summary>
        /// Each column's Name is set equal to its DataPropertyName, which is what the handlers
        /// compare against the m_uilParamDialog column-name properties.
        /// </summary>
        private void InitializeDataGrid()
        {
            // Stops the grid from showing a blank new row, so every grid row maps to an existing
            // table row by index.
            this.m_parametersDataGrid.AllowUserToAddRows = false;

            DataGridViewTextBoxColumn nameColumn = new DataGridViewTextBoxColumn();
            nameColumn.DataPropertyName = m_uilParamDialog.ParamNameColumn;
            nameColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamName);
            nameColumn.Name = m_uilParamDialog.ParamNameColumn;
            // Read-only, so tab navigation and GetNextEditableCell skip the name column.
            nameColumn.ReadOnly = true;
            nameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_parametersDataGrid.Columns.Add(nameColumn);

            OracleUIVDataGridViewComboBoxColumn dirColumn = new OracleUIVDataGridViewComboBoxColumn();
            dirColumn.DataPropertyName = m_uilParamDialog.ParamDirColumn;
            dirColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamDirection);
            dirColumn.Name = m_uilParamDialog.ParamDirColumn;
            dirColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_parametersDataGrid.Columns.Add(dirColumn);

            OracleUIVDataGridViewComboBoxColumn typeColumn = new OracleUIVDataGridViewComboBoxColumn();
            typeColumn.DataPropertyName = m_uilParamDialog.ParamTypeColumn;
            typeColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
            typeColumn.Name = m_uilParamDialog.ParamTypeColumn;
            typeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_parametersDataGrid.Columns.Add(typeColumn);

            OracleUIVDataGridViewComboBoxColumn valueColumn = new OracleUIVDataGridViewComboBoxColumn();
            valueColumn.DataPropertyName = m_uilParamDialog.ParamDisplayValue;
            valueColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamValue);
            valueColumn.Name = m_uilParamDialog.ParamDisplayValue;
            valueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.m_parametersDataGrid.Columns.Add(valueColumn);

            this.m_parametersDataGrid.AutoGenerateColumns = false;
        }

        #endregion InitializeDataGrid
        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Only ever shrinks the grid and form. Example: font height 13, row height 22, 3 rows
        /// gives 13 + (22 + 6) * 3 - 3 = 94; since 94 &lt; 293, the grid becomes 97 high and the
        /// form loses 293 - 94 = 199 pixels.
        /// </summary>
        protected void ResizeDataGridView(DataTable dt)
        {
            int dataGridHeight = this.m_parametersDataGrid.Height;
            int newHeight = dataGridHeight;
            int cellHeight = this.m_parametersDataGrid.Rows[0].Height;
            if (this.m_parametersDataGrid.Font.Height > cellHeight)
            {
                cellHeight = this.m_parametersDataGrid.Font.Height;
            }

            if (dt.Rows.Count > 1)
            {
                newHeight = this.m_parametersDataGrid.Font.Height +
                    (cellHeight + 6) * dt.Rows.Count - dt.Rows.Count;
            }
            else
            {
                newHeight = this.m_parametersDataGrid.Font.Height +
                    (cellHeight + 6) * dt.Rows.Count - dt.Rows.Count;
            }

            if (newHeight < dataGridHeight)
            {
                this.m_parametersDataGrid.Size = new Size(this.m_parametersDataGrid.Width, newHeight + 3);
                // The buttons are anchored bottom-right, so shrinking the form by the same amount
                // moves them up under the smaller grid.
                this.Size = new Size(this.Width, this.Height - (dataGridHeight - newHeight));
                this.Refresh();
            }
        }

        #endregion Protected Methods

        #region Protected Properties

        /// <summary>
        /// Key passed to DisplayF1Help by both the F1 handler and the Help button.
        /// </summary>
        protected string RunDialogHelpKey
        {
            get;
            set;
        }

        #endregion Protected Properties

        #region Private Methods

        #region OnCmdCancel

        /// <summary>
        /// Also called by the grid when Escape is pressed.
        /// </summary>
        private void OnCmdCancel(object sender, EventArgs e)
        {

            this.DialogResult = DialogResult.Cancel;
        }

        #endregion OnCmdCancel

        /// <summary>
        /// Wired in InitializeComponent; when the dialog regains activation, focus goes back to the
        /// open editor instead of the grid itself.
        /// </summary>
        private void OracleUIVParamDialog_Activated(object sender, EventArgs e)
        {
            m_parametersDataGrid.Focus();
            if (this.m_parametersDataGrid.CurrentCell.IsInEditMode)
            {
                Control uiCtrl = m_parametersDataGrid.EditingControl;
                uiCtrl.Focus();
            }
        }
        /// <summary>
        /// Opens the editor on every editable cell as soon as it becomes current, so one click or
        /// Tab is enough to start editing.
        /// </summary>
        private void ParameterDataGridView_CurrentCellChanged(object sender, EventArgs e)
        {
            if (m_parametersDataGrid.CurrentCell != null && !m_parametersDataGrid.CurrentCell.ReadOnly)
            {
                m_parametersDataGrid.BeginEdit(true);
            }
        }

        /// <summary>
        /// Commits any pending edit when a row header is clicked.
        /// </summary>
        private void ParameterDataGridView_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            this.m_parametersDataGrid.EndEdit();
        }

        /// <summary>
        /// Copies each table row into its OracleUILParameter: direction and type always, and for
        /// non-Output parameters either the default flag with the display text, DBNull for null, or
        /// the actual value. Any exception is logged, shown unless it is an OracleIntEx, and ends
        /// the dialog with Cancel.
        /// </summary>
        private void OnCmdRun(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = m_uilParamDialog.ParameterTable;
                if (dt != null)
                {
                    for (int rowIndx = 0; rowIndx < dt.Rows.Count; rowIndx++)
                    {
                        DataRow dr = dt.Rows[rowIndx];

                        // Falls back to the row's own index when no parameter name matches the
                        // row's name.
                        int uilParamsIndex = rowIndx;
                        // For sake of safety, if parameters are not in same order as in Array construction...
                        OracleUILParameter uilParam = null;
                        OracleUILParameter[] uilParams = m_uilParamDialog.Parameters;
                        for (int paramIndex = 0; paramIndex < uilParams.Length; paramIndex++)
                        {
                            if (uilParams[paramIndex].Name == (string)dr[m_uilParamDialog.ParamNameColumn])
                            {
                                uilParamsIndex = paramIndex;
                                break;
                            }
                        }

                        uilParam = uilParams[uilParamsIndex];
                        uilParam.ParameterDirection = (ParameterDirection)dr[m_uilParamDialog.ParamActualDirection];
                        uilParam.ParamType = (int)dr[m_uilParamDialog.ParamEnumPLSQLType];
                        if (uilParam.ParameterDirection != ParameterDirection.Output)
                        {
                            if ((bool)dr[m_uilParamDialog.ParamUseDefaultColumn] == true)
                            {
                                uilParam.UseDefaultValueForBinding = true;
                                // With the default flag set, the display text (the default marker)
                                // is passed as the value together with UseDefaultValueForBinding.
                                uilParam.InValue = (string)dr[m_uilParamDialog.ParamDisplayValue];
                            }
                            else if ((bool)dr[m_uilParamDialog.ParamNullColumn] == true)
                            {
                                uilParam.UseDefaultValueForBinding = false;
                                uilParam.InValue = System.DBNull.Value;
                            }
                            else
                            {
                                uilParam.UseDefaultValueForBinding = false;
                                uilParam.InValue = (string)dr[m_uilParamDialog.ParamActualValueColumn];
                            }
                        }
                    }
                }
                // Closes the dialog with OK only after every row has been copied.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                if (!(ex is OracleIntEx))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVRunDialog.OnCmdRun", string.Format("Exception in run dialog: {0}", m_uilParamDialog.Caption), 0, ex);
                    // An empty or missing exception message is replaced by the generic error text
                    // so the box is never blank.
                    if ((ex.Message == null) || (ex.Message.Equals(String.Empty)))
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(m_uilParamDialog.Caption, OracleSVCRes.GetString(OracleRESStr.ErrGeneric), 0,
                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    }
                    else
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(m_uilParamDialog.Caption, ex.Message, 0,
                               OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    }
                }
                // A failure closes the dialog with Cancel, so the caller does not treat a partial
                // copy as accepted.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// On failure Handled is left false so the help request continues through normal
        /// processing; on success it is marked handled.
        /// </summary>
        protected void OnHelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                this.DisplayF1Help(this.RunDialogHelpKey);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                e.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVRunDialog.OnHelpRequested", string.Format("Exception when launching F1 help for the Run dialog {0}", this.Text),
                    0, ex);

                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same help path as F1, but failures are only logged.
        /// </summary>
        private void OnHelpButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.DisplayF1Help(this.RunDialogHelpKey);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVRunDialog.OnHelpButton_Click", string.Format("Exception when launching help for the Run dialog {0} by clicking the Help button", this.Text),
                    0, ex);
            }
        }


        #endregion Private Methods

        /// <summary>
        /// Override point: the base class offers no type names.
        /// </summary>
        protected virtual ArrayList GetTypeNamesForDisplay(ParameterDirection paramDir)
        {
            return new ArrayList(0);
        }

        /// <summary>
        /// Override point: the base class maps every name to -1.
        /// </summary>
        protected virtual int GetParamTypeFromString(string typeName)
        {
            return -1;
        }

        /// <summary>
        /// Requires even length and at least one hex digit only. Examples: "0AfF" passes, "ABC"
        /// fails on odd length, "GG" fails the pattern, and "" fails because the pattern needs one
        /// or more characters.
        /// </summary>
        internal static bool IsValidHexData(string hexString)
        {
            // Data should be even length
            if ((hexString.Length % 2) != 0) return false;
            return System.Text.RegularExpressions.Regex.IsMatch(hexString, "^([A-Fa-f0-9])+$");
        }

        /// <summary>
        /// Value column only: writes the combo text into the row and sets the null/default flags
        /// from the selected item. Free text (index -1) clears both flags and becomes the actual
        /// value; for RAW and LONG_RAW types it must be hex data.
        /// </summary>
        private void OnParametersDataGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridViewCell dgvCurrentCell = m_parametersDataGrid.CurrentCell;

            if (m_uilParamDialog.ParamDisplayValue == dgvCurrentCell.OwningColumn.Name)
            {
                // Check whether the editing control is a combobox
                ComboBox cb = this.m_parametersDataGrid.EditingControl as ComboBox;
                if (cb != null)
                {
                    DataTable dt = m_uilParamDialog.ParameterTable;

                    DataRow dr = dt.Rows[dgvCurrentCell.RowIndex];
                    string DispValue = cb.Text;
                    dr[m_uilParamDialog.ParamDisplayValue] = DispValue;

                    switch (cb.SelectedIndex)
                    {
                        case -1: // No item is selected
                            dr[m_uilParamDialog.ParamNullColumn] = false;
                            dr[m_uilParamDialog.ParamUseDefaultColumn] = false;
                            dr[m_uilParamDialog.ParamActualValueColumn] = DispValue;
                            // Empty text skips the hex check, so an empty RAW value is accepted.
                            if (!String.IsNullOrEmpty(DispValue))
                            {
                                PLSQLType type = (PLSQLType) dr[m_uilParamDialog.ParamEnumPLSQLType];
                                if (type == PLSQLType.RAW || type == PLSQLType.LONG_RAW)
                                {
                                    bool addPrefix = false;
                                    // Odd-length input is padded with a leading zero before the
                                    // check. Example: "ABC" becomes "0ABC", which passes.
                                    if ((DispValue.Length % 2) != 0)
                                    {
                                        DispValue = "0" + DispValue;
                                        addPrefix = true;
                                    }
                                    if (!IsValidHexData(DispValue))
                                    {
                                        // Cancelling keeps the cell in edit mode, so the user
                                        // cannot leave the cell until the hex text is fixed.
                                        e.Cancel = true;
                                        // display error dialog
                                        MessageBox.Show(OracleSVCRes.GetString(OracleRESStr.InvalidHexData),  OracleSVCRes.GetString(OracleRESStr.MsgQueryError), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    else
                                    {
                                        // update the column values to reflect the change
                                        if (addPrefix)
                                        {
                                            // Writes the padded value to the cell, both row
                                            // columns and the combo text so all of them show the
                                            // same value.
                                            dgvCurrentCell.Value = DispValue;
                                            dr[m_uilParamDialog.ParamDisplayValue] = DispValue;
                                            dr[m_uilParamDialog.ParamActualValueColumn] = DispValue;
                                            cb.Text = DispValue;
                                        }
                                    }

                                }
                            }
                            break;

                        case 0: // One of the items in the drop down list is selected indicating that a special behavior is desired.
                        case 1:
                            // Any list item other than the default marker is treated as the null
                            // marker, since those are the only items the value column offers.
                            if (DispValue == "<" + OracleSVCRes.GetString(OracleRESStr.Default) + ">")
                            {
                                dr[m_uilParamDialog.ParamNullColumn] = false;
                                dr[m_uilParamDialog.ParamUseDefaultColumn] = true;
                            }
                            else
                            {
                                dr[m_uilParamDialog.ParamNullColumn] = true;
                                dr[m_uilParamDialog.ParamUseDefaultColumn] = false;
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }

#region InitializeComponent
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Standard form disposal: the container is disposed only on explicit disposal, then
			// the base form cleans up.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_parametersDataGrid = new OracleUIVParamDialog.QWPDataGridView();
            this.m_okButton           = new System.Windows.Forms.Button();
            this.m_cancelButton       = new System.Windows.Forms.Button();
            this.m_helpButton         = new System.Windows.Forms.Button();
            this.m_parametersLabel    = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(m_parametersDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_parametersDataGrid
            // 
            this.m_parametersDataGrid.BackgroundColor   = System.Drawing.SystemColors.Control;
            this.m_parametersDataGrid.BorderStyle       = System.Windows.Forms.BorderStyle.None;
            this.m_parametersDataGrid.Font              = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_parametersDataGrid.Location          = new System.Drawing.Point(12, 25);
            this.m_parametersDataGrid.Name              = "m_parametersDataGrid";
            this.m_parametersDataGrid.RowHeadersVisible = false;
            this.m_parametersDataGrid.Size              = new System.Drawing.Size(513, 293);
            this.m_parametersDataGrid.TabIndex          = 2;
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor     = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Font       = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_okButton.ImeMode    = System.Windows.Forms.ImeMode.NoControl;
            this.m_okButton.Location   = new System.Drawing.Point(288, 342);
            this.m_okButton.Name       = "m_okButton";
            this.m_okButton.Size       = new System.Drawing.Size(75, 25);
            this.m_okButton.TabIndex   = 3;
            this.m_okButton.Text       = "OK";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor     = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Font       = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_cancelButton.ImeMode    = System.Windows.Forms.ImeMode.NoControl;
            this.m_cancelButton.Location   = new System.Drawing.Point(369, 342);
            this.m_cancelButton.Name       = "m_cancelButton";
            this.m_cancelButton.Size       = new System.Drawing.Size(75, 25);
            this.m_cancelButton.TabIndex   = 4;
            this.m_cancelButton.Text       = "Cancel";
            // 
            // m_helpButton
            // 
            this.m_helpButton.Anchor     = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_helpButton.Font       = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_helpButton.ImeMode    = System.Windows.Forms.ImeMode.NoControl;
            this.m_helpButton.Location   = new System.Drawing.Point(450, 342);
            this.m_helpButton.Name       = "m_helpButton";
            this.m_helpButton.Size       = new System.Drawing.Size(75, 25);
            this.m_helpButton.TabIndex   = 5;
            this.m_helpButton.Text       = "&Help";
            // 
            // m_parametersLabel
            // 
            this.m_parametersLabel.Location = new System.Drawing.Point(9, 1);
            this.m_parametersLabel.Name     = "m_parametersLabel";
            this.m_parametersLabel.Size     = new System.Drawing.Size(516, 21);
            this.m_parametersLabel.TabIndex = 505;
            this.m_parametersLabel.Text     = "Parameters:";
            this.m_parametersLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // OracleUIVParamDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode    = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize       = new System.Drawing.Size(556, 394);
            this.Controls.Add(this.m_parametersLabel);
            this.Controls.Add(this.m_helpButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_parametersDataGrid);
            this.Name       = "OracleUIVParamDialog";
            this.ShowIcon   = false;
            this.Text       = "Parameters:";
            this.Activated += new System.EventHandler(this.OracleUIVParamDialog_Activated);
            ((System.ComponentModel.ISupportInitialize)(m_parametersDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code
#endregion InitializeComponent

        #region Protected Fields

        /// <summary>
        /// Controls created in InitializeComponent; the constructor assigns their captions and
        /// click handlers afterwards.
        /// </summary>
        protected System.Windows.Forms.Button m_okButton;
        protected System.Windows.Forms.Button m_cancelButton;
        protected System.Windows.Forms.Button m_helpButton;
        protected OracleUIVParamDialog.QWPDataGridView m_parametersDataGrid;
        protected System.Windows.Forms.Label m_parametersLabel;

        #endregion Protected Fields

        new private System.ComponentModel.IContainer components;

        /// <summary>
        /// Grid that replaces default key handling: Tab and Shift+Tab move only between editable,
        /// visible cells and open the editor; when no cell remains, the key goes to base handling.
        /// Enter clicks the parent dialog's OK button and Escape cancels it.
        /// </summary>
        public class QWPDataGridView : DataGridView
        {
            #region Protected Methods

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                DataGridViewCell newCurrentCell;

                if (keyData == (Keys.Tab | Keys.Shift))
                {
                    // Returns null at the first editable cell of row 0, which leaves Shift+Tab to
                    // base handling.
                    newCurrentCell = this.ProcessShiftTabKey();
                    if (newCurrentCell == null)
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }
                    else
                    {
                        try
                        {
                            // Setting CurrentCell throws InvalidOperationException when the
                            // current edit cannot be committed, for example after validation is
                            // cancelled; the key is still consumed, so focus stays on the current
                            // cell.
                            this.CurrentCell = newCurrentCell;
                            this.BeginEdit(true);
                        }
                        catch (InvalidOperationException)
                        {
                        }
                        return true;
                    }
                }

                if (keyData == Keys.Tab)
                {
                    // Returns null on the last row's last column, which leaves Tab to base
                    // handling.
                    newCurrentCell = this.ProcessTabKey();
                    if (newCurrentCell == null)
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }
                    else
                    {
                        try
                        {
                            this.CurrentCell = newCurrentCell;
                            this.BeginEdit(true);
                        }
                        catch (InvalidOperationException)
                        {
                        }
                        return true;
                    }
                }

                // Clicks OK, then still passes the key to base handling.
                if (keyData == Keys.Enter)
                {
                    OracleUIVParamDialog parent = this.Parent as OracleUIVParamDialog;
                    if (parent != null)
                    {
                        parent.m_okButton.PerformClick();
                    }
                }
                else if (keyData == Keys.Escape)
                {
                    OracleUIVParamDialog parent = this.Parent as OracleUIVParamDialog;
                    // Cancels without running validation of the cell being edited.
                    parent.OnCmdCancel(null, new EventArgs());
                    return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }

            /// <summary>
            /// Scans right within the same row and returns the first editable, visible cell. When
            /// there is none, it returns the starting cell unchanged, not null. Example: from the
            /// read-only name cell in column 0, it returns the direction cell in column 1.
            /// </summary>
            public DataGridViewCell GetNextEditableCell(DataGridViewCell dgvCurrentCell)
            {
                int indx;
                DataGridViewCell newCurrentCell;
                indx = 0;
                int cnt = this.ColumnCount;
                newCurrentCell = dgvCurrentCell;
                for (int col = dgvCurrentCell.ColumnIndex; col < cnt - 1; col++)
                {
                    indx++;
                    if (!(this[dgvCurrentCell.ColumnIndex + indx, dgvCurrentCell.RowIndex].ReadOnly)
                        && this[dgvCurrentCell.ColumnIndex + indx, dgvCurrentCell.RowIndex].Visible)
                    {
                        newCurrentCell = this[dgvCurrentCell.ColumnIndex + indx, dgvCurrentCell.RowIndex];
                        break;
                    }
                }
                return newCurrentCell;

            }

            /// <summary>
            /// Scans left from the given cell, starting at offset startIndx, and returns null when
            /// nothing matches. With startIndx 0 from column c it checks columns c-1 down to 0.
            /// With startIndx 1 from the last column of 4 it checks columns 3, 2 and 1, so the
            /// given cell itself is included.
            /// </summary>
            private DataGridViewCell GetPrevEditableCell(DataGridViewCell dgvCurrentCell, int startIndx)
            {
                DataGridViewCell newCurrentCell = null;
                int cnt = this.ColumnCount;
                int indx = startIndx;
                for (int col = dgvCurrentCell.ColumnIndex; col > 0; col--)
                {
                    indx--;
                    if (!(this[dgvCurrentCell.ColumnIndex + indx, dgvCurrentCell.RowIndex].ReadOnly)
                        && this[dgvCurrentCell.ColumnIndex + indx, dgvCurrentCell.RowIndex].Visible)
                    {
                        newCurrentCell = this[dgvCurrentCell.ColumnIndex + indx, dgvCurrentCell.RowIndex];
                        break;
                    }
                }
                return newCurrentCell;
            }

            /// <summary>
            /// Looks first for an editable cell to the left in the same row, then from the last
            /// column of the previous row.
            /// </summary>
            private DataGridViewCell ProcessShiftTabKey()
            {
                DataGridViewCell newCurrentCell = null;
                if (this.CurrentCell.ColumnIndex > 0)
                {
                    newCurrentCell = this.GetPrevEditableCell(this.CurrentCell, 0);
                }

                if ((newCurrentCell == null) && (this.CurrentCell.RowIndex > 0))
                {
                    newCurrentCell = this.GetPrevEditableCell(this[this.ColumnCount - 1, this.CurrentCell.RowIndex - 1], 1);
                }

                return newCurrentCell;
            }

            /// <summary>
            /// Moves right within the row when possible; from the last column it moves to the next
            /// row, scanning from column 1 because GetNextEditableCell never checks its starting
            /// cell.
            /// </summary>
            private DataGridViewCell ProcessTabKey()
            {
                DataGridViewCell newCurrentCell = this.CurrentCell;

                if (newCurrentCell.ColumnIndex < this.ColumnCount - 1)
                {
                    newCurrentCell = this.GetNextEditableCell(this.CurrentCell);
                }
                else
                {
                    int NewRowIndex = this.CurrentCell.RowIndex + 1;
                    if (NewRowIndex < this.RowCount)
                    {
                        newCurrentCell = this.GetNextEditableCell(this[0, NewRowIndex]);
                    }
                    else
                    {
                        newCurrentCell = null;
                    }
                }

                return newCurrentCell;
            }

            #endregion Protected Methods
        }
    }
}
