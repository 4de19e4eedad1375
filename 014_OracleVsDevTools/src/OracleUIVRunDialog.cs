/*
 * Presents a modal dialog that lists a stored procedure's or function's non-output parameters in a
 * grid and writes the values the user enters back onto the parameter objects of the associated
 * OracleUILRunDialog. The constructor builds the DataTable and its grid style, then loads one row
 * per input or input/output parameter and records each row position in the parameter's
 * DataGridIndex. That index is how OnCmdRun and OnComboBoxEditing map a grid row back to its
 * parameter. Only the value column (index 3) is editable: it uses a combo box column whose
 * drop-down offers "<DEFAULT>" and "<NULL>", and enter, mouse and visibility handlers keep focus
 * on that column. Two helper classes pass Tab and another composite key from the embedded combo
 * box to the grid and give the combo box its own caret and paging keys.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.PlatformUI;
using System.Data;


namespace Oracle.VsDevTools
{
    // Summary:
    //      Windows dialog implementation for the PL/SQL Run dialog
    internal class OracleUIVRunDialog : OracleUIVDialogBase
    {
        // Summary:
        //      The DataTable used for storing the values and types of parameters for the
        //      PL/SQL stored procedure/function
        private DataTable m_dataTable;

        // Summary:
        //      The DataGrid that we initialize with the m_dataTable to show the parameter values and types
        private OracleUIVDataGrid m_parametersDataGrid;


        // Summary:
        //     Required designer variable
        private System.Windows.Forms.Button m_okButton;
        /// <summary>
        /// Tab indexes 501 to 505 on these controls, set in InitializeComponent, place them after
        /// the grid (tab index 1) in tab order.
        /// </summary>
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_helpButton;
        private System.Windows.Forms.Label m_enterParameterLabel;
        private System.Windows.Forms.Label m_parametersLabel;


        // Summary:
        //      The associated OracleUILRunDialog instance
        private readonly OracleUILRunDialog m_uilRunDialog;

        // Summary:
        //      This is a hack for not using hard-coded strings in the OnCmdRun function below
        private string m_inparamDirResString;
        /// <summary>
        /// These three hold localized direction captions, and parameters are classified by
        /// comparing their Direction string to them, so a parameter whose Direction text differs
        /// from all three gets a row with "&lt;NULL&gt;" in the value column and no further
        /// handling.
        /// </summary>
        private string m_inoutparamDirResString;
        private string m_outparamDirResString;


        // Summary:
        //      Constructor using a OracleUILRunDialog reference
        internal OracleUIVRunDialog(OracleUILRunDialog uilRunDialog)
        {
            // Assigned first because the caption and the parameter list are both read from it
            // during the rest of construction.
            m_uilRunDialog = uilRunDialog;

            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            // Initialization part

            // Set the caption
            this.Text = m_uilRunDialog.Caption;
            
            // String for Input direction
            m_inparamDirResString = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInput);
            // String for Input/Output direction
            m_inoutparamDirResString = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInputOutput);
            // String for Output direction
            m_outparamDirResString = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionOutput);

            // Set the control texts
            m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
            m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_parametersLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParameters) + ":";

            // Create and load parameters grid for the first time
            CreateParametersGrid();
            // Order matters: InitializeComponent must create the grid before CreateParametersGrid
            // binds it, the direction strings must be loaded before LoadParametersGrid compares
            // against them, and CreateParametersGrid must build m_dataTable before rows are added
            // to it.
            LoadParametersGrid();

            // Set event handler for Load
            Load += new EventHandler(this.OnFormLoad);

            // Set event handler for VisibleChanged
            this.VisibleChanged += new EventHandler(this.OnVisibleChanged);

            // Attach tool tips for controls that need to explain their navigation functionality
            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
        }

        // Summary:
        //      Method for handling OnLoad event
        protected void OnFormLoad(Object o, EventArgs e)
        {
            // Refresh the data grid on the second invocation because the dialog may have
            // been modified after the PL/SQL code change
            if (m_uilRunDialog.IsRefreshed)
            {
                // Rebuilding replaces m_dataTable with an empty table before reloading, so rows
                // from the constructor's load are not duplicated.
                CreateParametersGrid();
                LoadParametersGrid();
            }
        }

        // Summary:
        //      Method for handling OnVisibleChanged event
        protected void OnVisibleChanged(Object o, EventArgs e)
        {
            // Sets the current cell blank for expand operation

            if (m_dataTable != null && m_dataTable.Rows.Count > 0)
            {
                //Create the textbox for the current cell
                m_parametersDataGrid.CurrentCell = new DataGridCell(0, 3);
                // Moving to row 0 of the value column puts the editor on the first parameter's
                // value whenever visibility changes; with no rows nothing is selected, because
                // DataGridCell(0, 3) would not exist.
                m_parametersDataGrid.Invalidate();
                this.Refresh();
            }
        }

        // Summary:
        //      This method sets up the Parameters DataGrid
        private void CreateParametersGrid()
        {
            // Builds four string columns in fixed order: name, direction, type, value. Code
            // throughout this class reads the value as column index 3, so the order must not
            // change.
            DataColumn column = null;
            m_dataTable = new DataTable("Controls");

            // Add the DataTable columns
            for (int column_index = 0; column_index < 4; ++column_index)
            {
                switch (column_index)
                {
                    case 0:
                        column = new DataColumn(
                                OracleSVCRes.GetString(OracleRESStr.CaptionParamName));
                        break;
                    case 1:
                        column = new DataColumn(
                                OracleSVCRes.GetString(OracleRESStr.CaptionParamDirection));
                        break;
                    case 2:
                        column = new DataColumn(
                                OracleSVCRes.GetString(OracleRESStr.CaptionParamType));
                        break;
                    case 3:
                        column = new DataColumn(
                                OracleSVCRes.GetString(OracleRESStr.CaptionParamValue));
                        break;
                }

                // Every column is a string, which is why OnCmdRun can cast row[3] directly to
                // string; the empty default keeps new rows free of DBNull.
                column.DataType = Type.GetType("System.String");
                column.DefaultValue = "";
                m_dataTable.Columns.Add(column);
            }


            // Rebinding on every call points the grid at the newly created table.
            m_parametersDataGrid.DataSource = m_dataTable;

            // Create and add the DataGrid table style
            if (!(m_parametersDataGrid.TableStyles.Contains("Controls")))
            {
                // The table style is created only the first time; later calls skip it, and the new
                // table still binds to it because it keeps the name "Controls", which matches
                // MappingName.
                DataGridTableStyle dataGridTableStyle = new DataGridTableStyle();

                dataGridTableStyle.MappingName = m_dataTable.TableName;
                dataGridTableStyle.RowHeadersVisible = false;
                dataGridTableStyle.AllowSorting = false;
                dataGridTableStyle.HeaderForeColor = SystemColors.ControlText;
                dataGridTableStyle.HeaderFont = new Font("Tahoma", 8.25F,
                        FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                dataGridTableStyle.PreferredRowHeight = 22;
                dataGridTableStyle.PreferredColumnWidth = 121;
                GridColumnStylesCollection dataGridTableColumns = dataGridTableStyle.GridColumnStyles;

                // Add Parameter Name column style
                DataGridTextBoxColumn parametersColumnStyle = new DataGridTextBoxColumn();
                parametersColumnStyle.MappingName = m_dataTable.Columns[0].ColumnName;
                parametersColumnStyle.HeaderText = m_dataTable.Columns[0].ColumnName;
                parametersColumnStyle.ReadOnly = true;
                parametersColumnStyle.Width = 121;
                // Read-only columns are removed from the tab order, and their Enter handler moves
                // focus to the value column if they get focus anyway.
                parametersColumnStyle.TextBox.TabStop = false;
                parametersColumnStyle.TextBox.Enter +=
                    new EventHandler(this.OnTextBoxEnter);
                dataGridTableColumns.Add(parametersColumnStyle);

                // Add Parameter direction column style
                parametersColumnStyle = new DataGridTextBoxColumn();
                parametersColumnStyle.MappingName = m_dataTable.Columns[1].ColumnName;
                parametersColumnStyle.HeaderText = m_dataTable.Columns[1].ColumnName;
                parametersColumnStyle.ReadOnly = true;
                parametersColumnStyle.Width = 121;
                parametersColumnStyle.TextBox.TabStop = false;
                parametersColumnStyle.TextBox.Enter +=
                    new EventHandler(this.OnTextBoxEnter);
                dataGridTableColumns.Add(parametersColumnStyle);

                // Add Parameter Type column style
                parametersColumnStyle = new DataGridTextBoxColumn();
                parametersColumnStyle.MappingName = m_dataTable.Columns[2].ColumnName;
                parametersColumnStyle.HeaderText = m_dataTable.Columns[2].ColumnName;
                parametersColumnStyle.ReadOnly = true;
                parametersColumnStyle.Width = 121;
                parametersColumnStyle.TextBox.TabStop = false;
                parametersColumnStyle.TextBox.Enter +=
                    new EventHandler(this.OnTextBoxEnter);
                dataGridTableColumns.Add(parametersColumnStyle);

                // Add Parameter Value column style
                OracleUIVDataGridComboBoxColumnStyle parametersTextBoxColumnStyle =
                    new OracleUIVDataGridComboBoxColumnStyle(
                        new OracleUIVDataGridComboBox(m_parametersDataGrid));
                // DropDown style lets the user type any value as well as choose one of the list
                // entries that OnComboBoxEditing fills in.
                parametersTextBoxColumnStyle.CbEditControl.DropDownStyle =
                        ComboBoxStyle.DropDown;
                parametersTextBoxColumnStyle.Editing +=
                        new EventHandler(this.OnComboBoxEditing);
                parametersTextBoxColumnStyle.MappingName = "Column1";
                parametersTextBoxColumnStyle.MappingName =
                        m_dataTable.Columns[3].ColumnName;
                parametersTextBoxColumnStyle.HeaderText =
                        m_dataTable.Columns[3].ColumnName;
                parametersTextBoxColumnStyle.CommitText = true;
                parametersTextBoxColumnStyle.ReadOnly = false;
                parametersTextBoxColumnStyle.Width = 121;
                parametersTextBoxColumnStyle.CbEditControl.Dock = DockStyle.Fill;
                parametersTextBoxColumnStyle.CbEditControl.TabStop = true;
                parametersTextBoxColumnStyle.CbEditControl.TabIndex = 2;
                // Copies typed text straight into the DataTable so OnCmdRun sees it even if the
                // grid never commits the edit.
                parametersTextBoxColumnStyle.CbEditControl.TextChanged +=
                        new EventHandler(this.OnComboControlTextChanged);
                dataGridTableColumns.Add(parametersTextBoxColumnStyle);

                m_parametersDataGrid.TableStyles.Add(dataGridTableStyle);

                Refresh();
            }
        }

        // Summary:
        //      This method populates the contents of the parameters data grid from the
        //      OracleUILRunDialog instance
        private void LoadParametersGrid()
        {
            try
            {
                // Initializations
                DataRow row = null;

                // Output parameters get no row, so a parameter's array index can exceed its row
                // index; for example, with parameters (in, out, in) the third parameter lands in
                // row 1.
                for (int param_index = 0; param_index < m_uilRunDialog.Parameters.Length;
                    ++param_index)
                {
                    // Ignore Output parameters
                    if (!(m_uilRunDialog.Parameters[param_index].Direction.Equals(
                            m_outparamDirResString)))
                    {
                        row = m_dataTable.NewRow();
                        row[0] = m_uilRunDialog.Parameters[param_index].Name;
                        row[1] = m_uilRunDialog.Parameters[param_index].Direction;
                        row[2] = m_uilRunDialog.Parameters[param_index].Type;
                        // "<NULL>" is the fallback and stays in place for any direction that
                        // matches neither the input nor the input/output string.
                        row[3] = "<NULL>";

                        // For input parameters
                        if (m_uilRunDialog.Parameters[param_index].Direction.Equals(
                                m_inparamDirResString))
                        {
                            // If the In parameter has a default value, set to <DEFAULT>
                            if (m_uilRunDialog.Parameters[param_index].HasDefaultValue
                            && m_uilRunDialog.Parameters[param_index].UseDefaultValueForBinding)
                            {
                                // "<DEFAULT>" is shown only when a default exists and binding is
                                // set to use it; otherwise the stored InValue is shown, or
                                // "<NULL>" if it is null or DBNull.
                                row[3] = "<DEFAULT>";
                            }
                            else
                            {
                                // Set to Null if the value isn't set by the user
                                if (m_uilRunDialog.Parameters[param_index].InValue == null ||
                                    m_uilRunDialog.Parameters[param_index].InValue == DBNull.Value)
                                {
                                    row[3] = "<NULL>";
                                }
                                // Set the field to any user-specified value
                                else
                                {
                                    row[3] = m_uilRunDialog.Parameters[param_index].InValue;
                                }
                            }
                        }
                        // For input-output parameter
                        else if (m_uilRunDialog.Parameters[param_index].Direction.Equals(
                                    m_inoutparamDirResString))
                        {
                            // Set to Null if the value isn't set by the user
                            if (m_uilRunDialog.Parameters[param_index].InValue == null ||
                                m_uilRunDialog.Parameters[param_index].InValue == DBNull.Value)
                            {
                                row[3] = "<NULL>";
                            }
                            // Set the field to any user-specified value
                            else
                            {
                                row[3] = m_uilRunDialog.Parameters[param_index].InValue;
                            }
                        }

                        m_dataTable.Rows.Add(row);

                        // Records the row just added (Count - 1), which is the link OnCmdRun and
                        // OnComboBoxEditing use to find this parameter from a row number.
                        m_uilRunDialog.Parameters[param_index].DataGridIndex =
                            m_dataTable.Rows.Count - 1;
                    }
                }

                // Update the DataSource
                m_dataTable.AcceptChanges();

                // Re-size the grid with the extracted data
                int origGridHeight = m_parametersDataGrid.Height;
                // The grid starts at the designer height of 324 and is resized to fit the rows it
                // actually holds.
                int newGridHeight = origGridHeight;

                int cellHeight = m_parametersDataGrid.PreferredRowHeight;

                // Uses whichever is taller, the preferred row height or the font height, as the
                // row height.
                if (m_parametersDataGrid.Font.Height > m_parametersDataGrid.PreferredRowHeight)
                {
                    cellHeight = m_parametersDataGrid.Font.Height;
                }

                // Each row adds cellHeight + 6, minus 1 per row when there is more than one row.
                // For example, with a header font height of 14, a cell height of 22 and 3 rows: 14
                // + 28 * 3 - 3 = 95; with 1 row: 14 + 28 = 42; with no rows only the header height
                // remains.
                if (m_dataTable.Rows.Count > 1)
                {
                    newGridHeight = m_parametersDataGrid.HeaderFont.Height +
                    (cellHeight + 6) * (m_dataTable.Rows.Count) - m_dataTable.Rows.Count;
                }
                else
                {
                    newGridHeight = m_parametersDataGrid.HeaderFont.Height +
                        (cellHeight + 6) * (m_dataTable.Rows.Count);
                }

                // Only shrinking is applied, and the form shrinks by the same amount. Because a
                // later load starts from the already reduced height, the grid and form never grow
                // again here.
                if (newGridHeight < origGridHeight)
                {
                    m_parametersDataGrid.Size = new Size(m_parametersDataGrid.Width,
                                                    newGridHeight);
                    this.Size = new Size(this.Width, (this.Height - (origGridHeight - newGridHeight)));
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the dialog still opens with whatever
                // rows were added before the failure.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRunDialog.LoadParametersGrid",
                    String.Format("Exception when loading Parameters data grid in the Run Dialog: {0}",
                    m_uilRunDialog.Caption), 0, ex);
            }
        }

        // Summary:
        //      Required method for Designer support
        private void InitializeComponent()
        {
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_helpButton = new System.Windows.Forms.Button();
            this.m_enterParameterLabel = new System.Windows.Forms.Label();
            this.m_parametersLabel = new System.Windows.Forms.Label();
            this.m_parametersDataGrid = new OracleUIVDataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.m_parametersDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_okButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_okButton.Location = new System.Drawing.Point(252, 392);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 25);
            this.m_okButton.TabIndex = 501;
            this.m_okButton.Text = "OK";
            this.m_okButton.Click += new System.EventHandler(this.OnCmdRun);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_cancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_cancelButton.Location = new System.Drawing.Point(336, 392);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
            this.m_cancelButton.TabIndex = 502;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.Click += new System.EventHandler(this.OnCmdCancel);
            // 
            // m_helpButton
            // 
            this.m_helpButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_helpButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_helpButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_helpButton.Location = new System.Drawing.Point(420, 392);
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Size = new System.Drawing.Size(75, 25);
            this.m_helpButton.TabIndex = 503;
            this.m_helpButton.Text = "&Help";
            this.m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
            // 
            // m_enterParameterLabel
            // 
            this.m_enterParameterLabel.AutoSize = true;
            this.m_enterParameterLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_enterParameterLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_enterParameterLabel.Location = new System.Drawing.Point(10, 10);
            this.m_enterParameterLabel.Name = "m_enterParameterLabel";
            this.m_enterParameterLabel.Size = new System.Drawing.Size(0, 17);
            this.m_enterParameterLabel.TabIndex = 504;
            this.m_enterParameterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_parametersLabel
            // 
            this.m_parametersLabel.AutoSize = true;
            this.m_parametersLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_parametersLabel.Location = new System.Drawing.Point(10, 37);
            this.m_parametersLabel.Name = "m_parametersLabel";
            this.m_parametersLabel.Size = new System.Drawing.Size(65, 17);
            this.m_parametersLabel.TabIndex = 505;
            this.m_parametersLabel.Text = "&Parameters:";
            this.m_parametersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_parametersDataGrid
            // 
            this.m_parametersDataGrid.BackgroundColor = SystemColors.Control;
            this.m_parametersDataGrid.BorderStyle = BorderStyle.None;
            this.m_parametersDataGrid.CaptionVisible = false;
            this.m_parametersDataGrid.DataMember = "";
            this.m_parametersDataGrid.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_parametersDataGrid.HeaderForeColor = SystemColors.ControlText;
            this.m_parametersDataGrid.Location = new System.Drawing.Point(10, 59);
            this.m_parametersDataGrid.Name = "m_parametersDataGrid";
            this.m_parametersDataGrid.PreferredColumnWidth = 121;
            this.m_parametersDataGrid.PreferredRowHeight = 22;
            this.m_parametersDataGrid.ReadOnly = true;
            this.m_parametersDataGrid.RowHeadersVisible = false;
            this.m_parametersDataGrid.Size = new System.Drawing.Size(484, 324);
            this.m_parametersDataGrid.TabIndex = 1;
            this.m_parametersDataGrid.MouseDown += new MouseEventHandler(this.OnParemeterGridMouseDown);
            // 
            // OracleUIVRunDialog
            // 
            this.AcceptButton = m_okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = m_cancelButton;
            this.ClientSize = new System.Drawing.Size(504, 424);
            this.Controls.Add(this.m_helpButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_parametersDataGrid);
            this.Controls.Add(this.m_enterParameterLabel);
            this.Controls.Add(this.m_parametersLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Name = "OracleUIVRunDialog";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_parametersDataGrid)).EndInit();
            this.ResumeLayout(false);
        }

        // Summary:
        //      This method function populates the label above the Parameter grid control
        private string GetEnterParameterLabelText()
        {
            // If this is a function
            if (m_uilRunDialog.ReturnValue != null)
            {
                // A non-null ReturnValue selects the function wording; otherwise the stored
                // procedure wording is used, and MethodName fills the resource string's
                // placeholder in both cases.
                return String.Format(OracleSVCRes.GetString(OracleRESStr.MsgEnterFunctionParameters), m_uilRunDialog.MethodName);
            }
            else
            {
                return String.Format(OracleSVCRes.GetString(OracleRESStr.MsgEnterStoredProcedureParameters), m_uilRunDialog.MethodName);
            }
        }

        // Summary:
        //      Event handler for the OK button click event
        private void OnCmdRun(object sender, EventArgs e)
        {
            try
            {
                // With no table, no parameter is changed but the dialog still closes with OK.
                if (m_dataTable != null)
                {
                    // For every row in the data table
                    for (int row = 0; row < m_dataTable.Rows.Count; ++row)
                    {
                        DataRow dataRow = m_dataTable.Rows[row];
                        string value = (string)dataRow[3];

                        // Find the OracleUILParameter instance corresponding to this row
                        int paramIndex = row;
                        OracleUILParameter param = null;
                        // The search starts at the row number because a parameter's array index is
                        // never below its row index (output parameters only push later rows
                        // ahead). It stops at the first parameter whose DataGridIndex equals the
                        // row.
                        while (m_uilRunDialog.Parameters[paramIndex].DataGridIndex != row)
                        {
                            ++paramIndex;
                        }
                        param = m_uilRunDialog.Parameters[paramIndex];

                        // Ignore out parameters
                        if (!(param.Direction.Equals(m_outparamDirResString)))
                        {
                            // Check if this is a default value
                            if (value.Equals("<DEFAULT>"))
                            {
                                // "<DEFAULT>" turns on default binding and copies DefaultValue
                                // into InValue, so InValue reflects what will be bound.
                                param.UseDefaultValueForBinding = true;
                                param.InValue = param.DefaultValue;
                            }
                            // Check to see if the user has specified the user-specific value "<NULL>"
                            else if (value.Equals("<NULL>"))
                            {
                                // The literal text "<NULL>", whether chosen or typed, becomes
                                // DBNull rather than a string.
                                param.UseDefaultValueForBinding = false;
                                param.InValue = DBNull.Value;
                            }
                            // User has specified his own value
                            else
                            {
                                param.UseDefaultValueForBinding = false;
                                // Any other text is stored as the raw string, and default binding
                                // is turned off.
                                param.InValue = value;
                            }
                        }
                    }
                }

                // Setting DialogResult on a modal form closes it and reports OK to the caller.
                DialogResult = DialogResult.OK;
            }
            // An Exception may have been thrown while casting a string (provided by the 
            // user) into a numeric/date type supported by the database
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // OracleIntEx is neither logged nor shown here; every other exception is logged
                // and its message displayed. In both cases, parameters updated in earlier rows
                // keep their new values.
                if (!(ex is OracleIntEx))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUIVRunDialog.OnCmdRun", 
                    String.Format("Exception in run dialog: {0}", 
                    m_uilRunDialog.Caption), 
                    0, ex);

                    // A null or empty message is replaced with the generic error text so the
                    // message box is never blank.
                    if (ex.Message == null || (ex.Message.Equals(String.Empty)))
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(m_uilRunDialog.Caption, OracleSVCRes.GetString(OracleRESStr.ErrGeneric), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    }
                    else
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(m_uilRunDialog.Caption, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    }
                }

                // Any failure closes the dialog as Cancel.
                DialogResult = DialogResult.Cancel;
            }            
        }

        // Summary:
        //      Event handler for the Cancel button click event
        private void OnCmdCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        // Summary:
        //      Event handler for the TextChanged event 
        private void OnComboControlTextChanged(object sender, EventArgs e)
        {
            //since the node is not in edit mode , the text entered wont appear in the dataSource
            // so set the text from the Textbox to the data source 
            DataRow row = this.m_dataTable.Rows[this.m_parametersDataGrid.CurrentRowIndex];
            // The current row and column are used rather than the row the combo box was opened on,
            // so the text lands wherever the grid's current cell is.
            ComboBox m_comboBox = (ComboBox)sender;
            row[this.m_parametersDataGrid.CurrentCell.ColumnNumber] = m_comboBox.Text;
        }

        // Summary:
        //      Event handler for the OnBeginEdit event 
        private void OnComboBoxEditing(object sender, EventArgs e)
        {
            OracleUIVDataGridComboBoxColumnStyle cbcsMain =
                    (OracleUIVDataGridComboBoxColumnStyle)sender;
            ComboBox m_comboBox = cbcsMain.CbEditControl;
            m_comboBox.Items.Clear();

            // Only for Parameter Value
            DataGridCell dataGridCellMain = m_parametersDataGrid.CurrentCell;
            // The list is cleared on every edit, and items are added back only for the value
            // column, so other columns get an empty list.
            if (dataGridCellMain.ColumnNumber == 3)
            {
                // This search starts at 0, so it also finds parameters whose array index is below
                // the row number being edited.
                int origParamIndex = 0;

                // Find the OracleUILParameter instance corresponding to this row
                while (m_uilRunDialog.Parameters[origParamIndex].DataGridIndex != 
                    m_parametersDataGrid.CurrentCell.RowNumber)
                {
                    ++origParamIndex;
                }

                // Input parameter
                if (m_uilRunDialog.Parameters[origParamIndex].Direction.Equals(m_inparamDirResString))
                {
                    DataRow dataRow = m_dataTable.Rows[m_parametersDataGrid.CurrentCell.RowNumber];
                    m_comboBox.Text = (string)dataRow[3];

                    // The "<DEFAULT>" choice depends only on HasDefaultValue, so it is offered
                    // even when the row currently shows another value.
                    if (m_uilRunDialog.Parameters[origParamIndex].HasDefaultValue)
                    {
                        m_comboBox.Items.AddRange(new string[] { "<DEFAULT>", "<NULL>" });
                    }
                    else
                    {
                        m_comboBox.Items.AddRange(new string[] { "<NULL>" });
                    }
                    // Selecting all the text means the first keystroke replaces the current value
                    // instead of adding to it.
                    m_comboBox.SelectAll();
                }
                // Input/Output parameter
                else if (m_uilRunDialog.Parameters[origParamIndex].Direction.Equals(m_inoutparamDirResString))
                {
                    DataRow dataRow = m_dataTable.Rows[m_parametersDataGrid.CurrentCell.RowNumber];
                    m_comboBox.Text = (string)dataRow[3];
                    // Input/output parameters are offered only "<NULL>", matching
                    // LoadParametersGrid, which never shows "<DEFAULT>" for them.
                    m_comboBox.Items.AddRange(new string[] { "<NULL>" });
                    m_comboBox.SelectAll();
                }
            }
        }

        // Summary:
        //      Event handler for the Enter event 
        private void OnTextBoxEnter(object sender, EventArgs e)
        {
            // Fires for the text boxes of the three read-only columns.
            DataGridTextBox m_textBox = (DataGridTextBox)(sender);
            DataGrid m_dataGrid = (DataGrid)(m_textBox.Parent);

            DataGridCell dataGridCell = m_parametersDataGrid.CurrentCell;
         
            // The text box is hidden and the current cell is moved to column 3 of the same row, so
            // focus always ends on the editable value.
            if (dataGridCell.ColumnNumber != 3)
            {
                m_textBox.Visible = false;
                m_parametersDataGrid.CurrentCell = new DataGridCell(m_parametersDataGrid.CurrentCell.RowNumber, 3);
            }
        }

        // Summary:
        //      Event handler for the mouse down event
        private void OnParemeterGridMouseDown(object sender, MouseEventArgs e)
        {
            // The debug line writes the hit type, column and row for diagnosis only.
            DataGrid.HitTestInfo hitTest = m_parametersDataGrid.HitTest(e.X, e.Y);
            OracleSVCDbg.WriteLine("{0} {1} {2}", hitTest.Type, hitTest.Column, hitTest.Row);
            // For clicks on a cell, a header or empty space, the current row's value cell is
            // selected and put into edit mode. Other hit types, such as scroll bars, are left to
            // the grid.
            if ((hitTest.Type == DataGrid.HitTestType.None) ||
                (hitTest.Type == DataGrid.HitTestType.RowHeader) ||
                (hitTest.Type == DataGrid.HitTestType.ColumnHeader) ||
                (hitTest.Type == DataGrid.HitTestType.Cell))
            {
                m_parametersDataGrid.CurrentCell = new DataGridCell(m_parametersDataGrid.CurrentRowIndex, 3);
                DataGridColumnStyle myGridTextBoxColumn;
                // TableStyles[0] is the single style added by CreateParametersGrid, and
                // GridColumnStyles[3] is its combo box value column.
                myGridTextBoxColumn = m_parametersDataGrid.TableStyles[0].GridColumnStyles[3];
                m_parametersDataGrid.BeginEdit(myGridTextBoxColumn, m_parametersDataGrid.CurrentRowIndex);
            }
        }

        // Summary:
        //      Method for handling the Help button on click event
        private void OnHelpButton_Click(Object sender, EventArgs e)
        {
            try
            {
                // The help keyword string is passed to DisplayF1Help unchanged; any failure is
                // logged so that clicking Help never raises an error out of the dialog.
                this.DisplayF1Help("Oracle.ODT.VSDevTools.Run_Dialog_Box");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRunDialog.OnHelpButton_Click",
                    String.Format("Exception when launching help for the Run dialog {0} by clicking the Help button",
                    this.m_uilRunDialog.Caption),
                    0, ex);
            }
        }

        // Summary:
        //      Method for handling the Help requested event
        private void OnHelpRequested(Object sender, HelpEventArgs e)
        {
            try
            {
                this.DisplayF1Help("Oracle.ODT.VSDevTools.Run_Dialog_Box");
                // Marking the event handled stops further processing of the help request; on
                // failure it is set to false so the request continues past this handler.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                e.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVRunDialog.OnHelpRequested",
                    String.Format("Exception when launching F1 help for the Run dialog {0}",
                    this.m_uilRunDialog.Caption),
                    0, ex);
            }
        }
    }

    // Summary:
    //      Helper class to workaround problematic Tab key handling in datagrid controls
    public class OracleUIVDataGrid : DataGrid
    {
        public OracleUIVDataGrid(): base()
        {
        }

        /// <summary>
        /// WndProc is protected, so this public wrapper is what lets OracleUIVDataGridComboBox pass
        /// key messages to the grid.
        /// </summary>
        public void CallWndProc(ref Message m) 
        {
            this.WndProc(ref m); 
        }
  
    }

    // Summary:
    //      Helper class to workaround problematic Tab key handling in combo box controls
    public class OracleUIVDataGridComboBox : ComboBox
    {
    
        /// <summary>
        /// The grid receives the forwarded Tab and composite key messages, so the combo box must be
        /// built with the grid that contains it.
        /// </summary>
        private OracleUIVDataGrid m_parent;
        public OracleUIVDataGridComboBox(OracleUIVDataGrid gridContainingColStyle)
            : base()
        {
            m_parent = gridContainingColStyle;
        }

        protected override void WndProc(ref Message msg)
        {
            // Only the two key message codes tested here are checked, and only for Tab or the
            // composite key; those messages are sent to the grid's WndProc and never reach the
            // combo box.
            if ((msg.Msg == 0x100) || (msg.Msg == 0x101))
            {
                Keys key = (Keys)(int)msg.WParam;
                if ((key == Keys.Tab) || (key == (Keys.LButton | Keys.Back | Keys.Shift)))
                {
                    m_parent.CallWndProc(ref msg);
                    return;
                }               
            }
            base.WndProc(ref msg);
        }

        public override bool PreProcessMessage(ref Message msg)
        {
            // Same filter as WndProc, applied before normal dispatch. Only the key-down message is
            // forwarded, but both messages are reported as handled.
            if ((msg.Msg == 0x100) || (msg.Msg == 0x101))
            {
                Keys key = (Keys)(int)msg.WParam;
                if ((key == Keys.Tab) || (key == (Keys.LButton | Keys.Back | Keys.Shift)))
                {
                    //Let parent handle it..
                    if (msg.Msg == (int)Win32.WindowMessages.WM_KEYDOWN)
                        m_parent.CallWndProc(ref msg); 
                   
                    // Returning true stops the key-up as well, so the combo box never sees either
                    // half of these keys.
                    return true;
                }
               
            }
            // All other messages get the standard ComboBox preprocessing.
            return base.PreProcessMessage(ref msg);
        }



        // Override ProcessCmdKey to handle the arrow keys in the right way
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Each handled case sets the message result to 0 and returns true, which keeps the
            // base combo box behavior for that key from running.
            switch (keyData)
            {
                // Home key
                case Keys.Home:
                    if (DropDownStyle != ComboBoxStyle.DropDownList)
                    {
                        // With DropDownList style there is no editable text, so Home and End are
                        // consumed without doing anything.
                        Select(0, 0);
                    }
                    msg.Result = (System.IntPtr)0;
                    return true;

                // End key
                case Keys.End:
                    if (DropDownStyle != ComboBoxStyle.DropDownList)
                    {
                        Select(Text.Length, 0);
                    }
                    msg.Result = (System.IntPtr)0;
                    return true;

                // Left key
                case Keys.Left:
                    if (DropDownStyle != ComboBoxStyle.DropDownList)
                    {
                        // Left collapses an existing selection to its start; otherwise it moves
                        // the caret one place back unless it is already at 0.
                        if (SelectionLength > 0)
                        {
                            Select(SelectionStart, 0);
                        }
                        else if (SelectionStart > 0)
                        {
                            Select(SelectionStart - 1, 0);
                        }
                    }
                    msg.Result = (System.IntPtr)0;
                    return true;

                // Right key
                case Keys.Right:
                    if (DropDownStyle != ComboBoxStyle.DropDownList)
                    {
                        if (SelectionLength > 0)
                        {
                            // Right collapses a selection to its end; otherwise it moves the caret
                            // forward by one. For example, a caret at 2 in "abcd" moves to 3.
                            Select(SelectionStart + SelectionLength, 0);
                        }
                        else
                        {
                            Select(SelectionStart + 1, 0);
                        }
                    }
                    msg.Result = (System.IntPtr)0;
                    return true;

                // Up key
                case Keys.Up:
                case Keys.Shift | Keys.Up:

                    // Up and Down step SelectedIndex by one within bounds. With items "<DEFAULT>"
                    // and "<NULL>" and typed text (index -1), Down selects 0, then 1, then stays
                    // at 1; Up from -1 or 0 does nothing.
                    int intSelectedIndex = this.SelectedIndex;
                    if (intSelectedIndex > 0)
                    {
                        this.SelectedIndex -= 1;
                    }
                    msg.Result = (System.IntPtr)0;
                    return true;

                // Down key
                case Keys.Down:
                case Keys.Shift | Keys.Down:
                    int intSelectedIndexPrior = this.SelectedIndex;
                    if (intSelectedIndexPrior < Items.Count - 1)
                    {
                        this.SelectedIndex += 1;
                    }
                    msg.Result = (System.IntPtr)0;
                    return true;

                // Page Up key
                case Keys.Prior:
                case Keys.LButton | Keys.Space | Keys.Shift:
                    if (DroppedDown)
                    {
                        // Page Up moves back MaxDropDownItems - 1 entries, clamped at 0. With 8
                        // visible items, index 10 goes to 3 and index 5 goes to 0 (5 - 8 + 1 =
                        // -2).
                        if ((this.SelectedIndex - this.MaxDropDownItems + 1) >= 0)
                        {
                            this.SelectedIndex = this.SelectedIndex - this.MaxDropDownItems + 1;
                        }
                        else
                        {
                            this.SelectedIndex = 0;
                        }
                        msg.Result = (System.IntPtr)0;
                        return true;
                    }
                    else
                    {
                        // When the list is closed, paging keys get the standard handling.
                        return base.ProcessCmdKey(ref msg, keyData);
                    }

                // Page Down key
                case Keys.Next:
                case Keys.Shift | Keys.Next:
                    if (this.DroppedDown)
                    {
                        // Page Down moves forward MaxDropDownItems - 1 entries while there is
                        // room, otherwise to the last item. With 8 visible items and 20 entries,
                        // index 3 goes to 10 and index 15 goes to 19.
                        if ((this.SelectedIndex + this.MaxDropDownItems) <= Items.Count)
                        {
                            this.SelectedIndex = this.SelectedIndex + this.MaxDropDownItems - 1;
                        }
                        else
                        {
                            this.SelectedIndex = Items.Count - 1;
                        }
                        msg.Result = (System.IntPtr)0;
                        return true;
                    }
                    else
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }

                // For all other keys
                default:
                    // Keys not listed here get the standard ComboBox command key processing.
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }
}
