/*
 * Backs the parameter editor shared by method-creation dialogs. A one-table DataSet holds one row
 * per parameter, a DataGrid lists those rows, and the detail controls in a GroupBox are bound to
 * the grid's current row. Edits are written both to that table and to the OMO ParameterCollection
 * passed in. The methods keep row i of ParamTable paired with omoParams[i], so adds, removals and
 * moves change both lists at the same index. The m_modifyingParameters flag makes the save methods
 * skip their work while the table is being changed in code, and m_uilMethodDialog supplies the
 * type lists, database version, schema names and connection used to classify data types.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Base class for common elements of OracleUIVCreateDatabaseFunctionDialog and
    /// OracleUIVCreateDatabaseProcedureDialog
    /// </summary>
    internal class OracleUIVMethodDialogBase : OracleUIVDialogBase
    {
        // Construct a DataSet of the following format to be bound to param datagrid
        //  DataSet1
        //|Tables|
        //  ____|____
        // |ParamTable|
        //     Name Mode Data Type Default
        protected DataSet ParamDataSet;
        /// <summary>
        /// The single table inside ParamDataSet; grid, detail bindings and every add, remove and
        /// move work against it by the name "ParamTable".
        /// </summary>
        protected DataTable ParamTable;
        /// <summary>
        /// Columns 1 to 5 are protected and column 6 is private, but all six are configured only in
        /// InitializeComponent, where column 1 becomes the Name primary key.
        /// </summary>
        protected DataColumn dataColumn1;
        protected DataColumn dataColumn2;
        protected DataColumn dataColumn3;
        protected DataColumn dataColumn4;
        protected DataColumn dataColumn5;
        private DataColumn dataColumn6;
        /// <summary>
        /// Set to true while rows are added, removed or swapped in code, so SaveParamDetails and
        /// SaveParamDefaultValue return at once instead of copying half-updated control values into
        /// an OMO parameter.
        /// </summary>
        private bool m_modifyingParameters;

        // Keep a handle to all the controls' data bindings we create so they can
        // be removed later
        private Binding m_paramNameBinding;
        /// <summary>
        /// Each binding field is null until BindControls finds the matching named control, and
        /// UnbindControls removes only the non-null ones and resets them to null.
        /// </summary>
        private Binding m_paramModeBinding;
        private Binding m_paramDataTypeBinding;
        private Binding m_paramDefaultBinding;
        private Binding m_paramNocopyBinding;
        private Binding m_paramREFBinding;

        /// <summary>
        /// Source of the PL/SQL type lists, database version, owner schema, connection context and
        /// OMO parameter creation used throughout; null when the parameterless constructor is used.
        /// </summary>
        protected OracleUILMethodDialog m_uilMethodDialog;

        /// <summary>
        /// Builds ParamTable with six columns: Name, Mode, Nocopy, Data Type, Default and REF. Name
        /// is non-null, unique and the primary key, and Nocopy and REF are bool while the other
        /// columns keep the default string type. CaseSensitive is true, so the uniqueness check
        /// treats "P1" and "p1" as different names. The Begin/EndInit pair on the DataSet and table
        /// brackets the setup so both are finalised only once all columns and constraints are in
        /// place.
        /// </summary>
        private void InitializeComponent()
        {
            this.ParamDataSet = new System.Data.DataSet();
            this.ParamDataSet.CaseSensitive = true;
            this.ParamTable = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.ParamDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ParamTable)).BeginInit();
            // 
            // ParamDataSet
            // 
            this.ParamDataSet.DataSetName = "ParamDataSet";
            this.ParamDataSet.Tables.AddRange(new System.Data.DataTable[] {
                                                                              this.ParamTable});
            // 
            // ParamTable
            // 
            this.ParamTable.Columns.AddRange(new System.Data.DataColumn[] {
                                                                              this.dataColumn1,
                                                                              this.dataColumn2,
                                                                              this.dataColumn3,
                                                                              this.dataColumn4,
                                                                              this.dataColumn5,
                                                                              this.dataColumn6});
            this.ParamTable.Constraints.AddRange(new System.Data.Constraint[] {
                                                                                  new System.Data.UniqueConstraint("Constraint1", new string[] {
                                                                                                                                                   "Name"}, true)});
            this.ParamTable.PrimaryKey = new System.Data.DataColumn[] {
                                                                          this.dataColumn1};
            this.ParamTable.TableName = "ParamTable";
            // 
            // dataColumn1
            // 
            this.dataColumn1.AllowDBNull = false;
            this.dataColumn1.ColumnName = "Name";
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "Mode";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "Nocopy";
            this.dataColumn3.DataType = typeof(bool);
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "Data Type";
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "Default";
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "REF";
            this.dataColumn6.DataType = typeof(bool);
            // 
            // OracleUIVMethodDialogBase
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "OracleUIVMethodDialogBase";
            ((System.ComponentModel.ISupportInitialize)(this.ParamDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ParamTable)).EndInit();
        }

        /// <summary>
        /// Does not call InitializeComponent, so ParamDataSet, ParamTable and m_uilMethodDialog
        /// stay null on an instance built this way.
        /// </summary>
        internal OracleUIVMethodDialogBase()
        {
        }

        /// <summary>
        /// The helper is stored before InitializeComponent so it is available to any later call.
        /// The binding handles start null, which lets UnbindControls run safely even before
        /// BindControls.
        /// </summary>
        internal OracleUIVMethodDialogBase(OracleUILMethodDialog uilMethodDialog)
        {
            m_uilMethodDialog = uilMethodDialog;
            InitializeComponent();
            m_modifyingParameters = false;

            m_paramNameBinding = null;
            m_paramModeBinding = null;
            m_paramDataTypeBinding = null;
            m_paramDefaultBinding = null;
            m_paramNocopyBinding = null;
            m_paramREFBinding = null;
        }

        /// <summary>
        /// Fills cb with standard PL/SQL types first, then a block of user-defined types sorted by
        /// schema priority, and optionally mirrors each entry into the auto-complete list, which is
        /// cleared first. The combo box itself is not cleared here, so calling twice appends
        /// duplicates.
        /// </summary>
        protected void PopulateDataTypes(ComboBox cb, OracleUIVAutoCompleteImpl autoComplImpl)
        {
            if (autoComplImpl != null)
                autoComplImpl.Items.Clear();

            // The sorted standard type list; REF, REF CURSOR and USERDEFINEDTYPE are skipped below
            // because they are chosen through the REF check box or a real type name rather than
            // picked by name.
            object[] sortedDataTypes = m_uilMethodDialog.GetPlsqlTypesArray(true).ToArray();
            bool addSysXmlType = false;
            string sysXmlType = string.Empty;
            if (sortedDataTypes != null)
            {
                foreach (string s in sortedDataTypes)
                {
                    if (s.Equals("REF") || s.Equals("REF CURSOR") || s.Equals("USERDEFINEDTYPE"))
                        continue;

                    // On a 9iR1 database with a non-SYS owner, XMLTYPE is kept out of the standard
                    // block and instead joins the user-defined block as SYS.XMLTYPE. Auto-complete
                    // still gets both the plain and the qualified spelling.
                    if (s.Equals("XMLTYPE") && m_uilMethodDialog.DBVersionEnum == DatabaseVersion.Ora9iR1 &&
                        m_uilMethodDialog.ConnCtx.OwnerSchemaName != "SYS")
                    {
                        // XMLTYPE is listed with the user defined types, qualified by SYS
                        sysXmlType = "SYS." + s;
                        addSysXmlType = true;
                        if (autoComplImpl != null)
                        {
                            autoComplImpl.Items.Add(new OracleUIVAutoCompleteItem(s, true, true));
                            autoComplImpl.Items.Add(new OracleUIVAutoCompleteItem("SYS." + s, true, true));
                        }
                        continue;
                    }

                    cb.Items.Add(s);
                    if (autoComplImpl != null)
                        autoComplImpl.Items.Add(new OracleUIVAutoCompleteItem(s, true, true));

                }
            }

            // Add user defined types for the selected schema
            string defSchema = m_uilMethodDialog.GetDefaultOwnerSchemaName();
            // The type collection is read here; the per-row loop below relies on GetDataRows(null)
            // returning exactly Count rows, plus one slot reserved for SYS.XMLTYPE when needed.
            UserDefinedTypeCollection userTypes = m_uilMethodDialog.ConnCtx.GetUserDefinedTypes();

            int i = 0;
            int numTypeItems = userTypes.Count;
            if (addSysXmlType)
            {
                // Need to add an extra row for SYS.XMLTYPE
                numTypeItems += 1;
            }

            // Parallel arrays: keys decide sort order and values are what the combo box shows.
            // Array.Sort reorders the values to follow the keys.
            object[] pairKeyArray = new object[numTypeItems];
            object[] pairValueArray = new object[numTypeItems];
            if (addSysXmlType)
            {
                // SYS.XMLTYPE gets priority 1, so it sorts among types from other schemas rather
                // than with the default schema's types.
                pairValueArray[i] = sysXmlType;
                pairKeyArray[i] = "1_" + sysXmlType;
                i++;
            }

            foreach (DataRowView item in userTypes.GetDataRows(null))
            {
                string itemTypeName = item[DataColumnMapping.ObjectTypeNAME] as string;
                string itemTypeSchema = item[DataColumnMapping.ObjectTypeOWNER] as string;

                // Standardize schema naming if necessary
                string formattedIdentifier =
                    OracleUIVHelper.FormatIdentifier(itemTypeSchema, itemTypeName,
                        null, null, defSchema);

                // Prepend a character to the identifier in the key value because when 
                // keys are strings, they need to be strictly formatted for sorting order
                int priority;
                // Types in the default schema get priority 0 and all others 1. For example, with
                // default schema HR, the keys "0_HR.T_A" and "1_SCOTT.T_B" place HR.T_A first
                // regardless of name.
                if (itemTypeSchema == defSchema)
                    priority = 0;
                else
                    priority = 1;

                // The key uses the raw schema and name, while the displayed value uses the
                // formatted identifier, so sorting does not depend on quoting or on how
                // FormatIdentifier renders the default schema.
                pairKeyArray[i] = priority.ToString() + "_" + itemTypeSchema + "." + itemTypeName;

                pairValueArray[i] = formattedIdentifier;
                if (autoComplImpl != null)
                {
                    // Use the non-quote-escaped names for auto-complete 
                    bool autoCompleteNoQuote = (OracleUIVHelper.IdentifierNeedsQuotes(itemTypeSchema)) ||
                        (OracleUIVHelper.IdentifierNeedsQuotes(itemTypeName));
                    // The second argument is false when either the schema or the type name needs
                    // quotes.
                    autoComplImpl.Items.Add(
                        new OracleUIVAutoCompleteItem(
                            formattedIdentifier,
                            !autoCompleteNoQuote,
                            true));
                }
                i++;
            }

            // Sorting the key array also reorders pairValueArray the same way, so the displayed
            // types appear in priority-then-name order after the standard types added above.
            Array.Sort(pairKeyArray, pairValueArray);
            cb.Items.AddRange(pairValueArray);
        }

        /// <summary>
        /// Shows only the Name and Data Type columns, each read-only with full-row selection; the
        /// other fields are edited only through the detail controls bound in BindControls.
        /// </summary>
        protected void InitDataGrid(DataGrid dg)
        {
            // Define two columns to be displayed: Name and Type
            OracleUIVDataGridReadOnlyColumnStyle paramNameStyle = new OracleUIVDataGridReadOnlyColumnStyle();
            paramNameStyle.MappingName = "Name";
            paramNameStyle.FullRowSelect = true;
            paramNameStyle.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamName);
            // Each column takes about half the client width minus 2 pixels. For example, width 301
            // gives 148 for Name and 301 - 150 - 2 = 149 for Data Type, so an odd pixel goes to
            // the second column.
            paramNameStyle.Width = dg.ClientSize.Width / 2 - 2;

            OracleUIVDataGridReadOnlyColumnStyle paramTypeStyle = new OracleUIVDataGridReadOnlyColumnStyle();
            paramTypeStyle.MappingName = "Data Type";
            paramTypeStyle.FullRowSelect = true;
            paramTypeStyle.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamType);
            paramTypeStyle.Width = dg.ClientSize.Width - dg.ClientSize.Width / 2 - 2;

            // Initialize datagrid with table style
            DataGridTableStyle style = new DataGridTableStyle();
            // The style's MappingName must equal the table name for the grid to apply it when
            // DataMember is "ParamTable".
            style.MappingName = "ParamTable";
            style.GridColumnStyles.Add(paramNameStyle);
            style.GridColumnStyles.Add(paramTypeStyle);
            style.RowHeadersVisible = false;
            style.ColumnHeadersVisible = true;
            style.AllowSorting = false;
            dg.TableStyles.Add(style);

            dg.ReadOnly = true;  // Only parameter add and remove can be done using datagrid, not editing
            dg.RowHeadersVisible = false;
            dg.ColumnHeadersVisible = true;
            dg.CaptionVisible = false;
            dg.BackgroundColor = SystemColors.Window;
        }

        /// <summary>
        /// Binds the grid and the detail controls to the same data source, ParamDataSet, with
        /// member paths rooted at "ParamTable". Because they share that source and table, WinForms
        /// gives them one currency manager, so selecting a grid row moves every detail control to
        /// that row. Controls are found by Name, and any control with a different name is left
        /// unbound.
        /// </summary>
        protected void BindControls(DataGrid dg, GroupBox gb)
        {
            // Needs a built ParamDataSet, so this only works on an instance created through the
            // constructor that takes the helper.
            dg.DataSource = ParamDataSet;
            dg.DataMember = "ParamTable";

            // Bind parameter general detail controls
            for (int i = 0; i < gb.Controls.Count; i++)
            {
                Control ctrl = gb.Controls[i];

                switch (ctrl.Name)
                {
                    case "ParamNameTextBox":
                        // Text of the name box writes straight into the Name column, so duplicate
                        // names raise the table's unique constraint when the row edit is
                        // committed; ValidateParamName is the check to call beforehand.
                        m_paramNameBinding = new Binding("Text", ParamDataSet, "ParamTable.Name");
                        ctrl.DataBindings.Add(m_paramNameBinding);
                        break;
                    case "ParamModeComboBox":
                        // Mode binds SelectedItem, so only values that exist as items in the combo
                        // box map to a row value, whereas Data Type and Default bind Text and
                        // accept free entry.
                        m_paramModeBinding = new Binding("SelectedItem", ParamDataSet, "ParamTable.Mode");
                        ctrl.DataBindings.Add(m_paramModeBinding);
                        break;
                    case "ParamDataTypeComboBox":
                        m_paramDataTypeBinding = new Binding("Text", ParamDataSet, "ParamTable.Data Type");
                        ctrl.DataBindings.Add(m_paramDataTypeBinding);
                        break;
                    case "ParamDefaultComboBox":
                        m_paramDefaultBinding = new Binding("Text", ParamDataSet, "ParamTable.Default");
                        ctrl.DataBindings.Add(m_paramDefaultBinding);
                        break;
                    case "ParamNocopyCheckBox":
                        m_paramNocopyBinding = new Binding("Checked", ParamDataSet, "ParamTable.Nocopy");
                        ctrl.DataBindings.Add(m_paramNocopyBinding);
                        break;
                    case "ParamREFCheckBox":
                        m_paramREFBinding = new Binding("Checked", ParamDataSet, "ParamTable.REF");
                        ctrl.DataBindings.Add(m_paramREFBinding);
                        break;
                }
            }
        }

        /// <summary>
        /// Reverses BindControls: detaches the grid, then removes each stored binding and clears
        /// it. The mode, data type and default combo boxes also have their selection reset, so they
        /// do not keep showing the last row's values.
        /// </summary>
        protected void UnbindControls(DataGrid dg, GroupBox gb)
        {
            dg.DataSource = null;
            dg.DataMember = null;

            // Unbind parameter general detail controls
            for (int i = 0; i < gb.Controls.Count; i++)
            {
                Control ctrl = gb.Controls[i];

                switch (ctrl.Name)
                {
                    case "ParamNameTextBox":
                        if (m_paramNameBinding != null)
                        {
                            ctrl.DataBindings.Remove(m_paramNameBinding);
                            m_paramNameBinding = null;
                        }
                        break;
                    case "ParamModeComboBox":
                        if (m_paramModeBinding != null)
                        {
                            ctrl.DataBindings.Remove(m_paramModeBinding);
                            m_paramModeBinding = null;
                        }
                        ((ComboBox)ctrl).SelectedIndex = -1;
                        break;
                    case "ParamDataTypeComboBox":
                        if (m_paramDataTypeBinding != null)
                        {
                            ctrl.DataBindings.Remove(m_paramDataTypeBinding);
                            m_paramDataTypeBinding = null;
                        }
                        ((ComboBox)ctrl).SelectedIndex = -1;
                        break;
                    case "ParamDefaultComboBox":
                        if (m_paramDefaultBinding != null)
                        {
                            ctrl.DataBindings.Remove(m_paramDefaultBinding);
                            m_paramDefaultBinding = null;
                        }
                        ((ComboBox)ctrl).SelectedIndex = -1;
                        break;
                    case "ParamNocopyCheckBox":
                        if (m_paramNocopyBinding != null)
                        {
                            ctrl.DataBindings.Remove(m_paramNocopyBinding);
                            m_paramNocopyBinding = null;
                        }
                        break;
                    case "ParamREFCheckBox":
                        if (m_paramREFBinding != null)
                        {
                            ctrl.DataBindings.Remove(m_paramREFBinding);
                            m_paramREFBinding = null;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Toggles every child of the group box, including labels and the REF check box; callers
        /// that need REF to stay disabled set it afterwards, as AddNewParameter does.
        /// </summary>
        protected void EnableParamFields(GroupBox gb, bool enable)
        {
            for (int i = 0; i < gb.Controls.Count; i++)
            {
                gb.Controls[i].Enabled = enable;
            }
        }

        /// <summary>
        /// Appends a parameter named PARAM&lt;n+1&gt;, where n is the largest numeric suffix among
        /// names starting with PARAM. For example, PARAM1, PARAM3 and PARAMX give PARAM4, with
        /// PARAMX failing to parse and being logged. The new row defaults to IN, NUMBER, no NOCOPY,
        /// no REF and an empty default, and a matching OMO parameter with the same values is
        /// appended so both lists stay in step.
        /// </summary>
        protected void AddNewParameter(DataGrid dg, GroupBox gb, Button b, ParameterCollection omoParams)
        {
            // Need a unique name for the new parameter, the pattern used here
            // is 1. PARAM1, 2. PARAM2 until there's no match found in the
            // collection
            int i;
            string newParamName = string.Empty;
            m_modifyingParameters = true;
            DataRowCollection rows = ParamDataSet.Tables["ParamTable"].Rows;
            int lastMaxPARAM = 0;
            for (i = 0; i < rows.Count; i++)
            {
                // The Name column disallows nulls, so this cast is always on a string.
                string rowParamName = (string)rows[i]["Name"];
                if (rowParamName.StartsWith("PARAM"))
                {
                    try
                    {
                        // A bare "PARAM" gives an empty suffix, which throws and is logged, so it
                        // does not affect the maximum; a negative suffix parses but is never
                        // larger than the starting 0.
                        int suffix = int.Parse(rowParamName.Substring(5));
                        if (suffix > lastMaxPARAM)
                        {
                            lastMaxPARAM = suffix;
                        }
                    }
                    catch (Exception ex)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleUIVMethodDialogBase.AddNewParameter",
                            "Exception when trying to generate unique name for a new parameter",
                            0, ex);
                    }
                }
            }

            lastMaxPARAM++;
            newParamName = "PARAM" + lastMaxPARAM;
            DataRow newRow = ParamDataSet.Tables["ParamTable"].NewRow();
            newRow["Name"] = newParamName;
            newRow["Mode"] = "IN";
            newRow["Nocopy"] = false;
            newRow["Data Type"] = "NUMBER";
            newRow["Default"] = string.Empty;
            newRow["REF"] = false;
            ParamDataSet.Tables["ParamTable"].Rows.Add(newRow);

            // Committing immediately keeps the row in the Unchanged state, so later AcceptChanges
            // calls and row counts see only live rows.
            ParamDataSet.Tables["ParamTable"].AcceptChanges();

            // Only the transition from no rows to one row re-enables the detail controls and
            // button b; with more rows they are already enabled.
            if (ParamDataSet.Tables["ParamTable"].Rows.Count == 1)
            {
                // 0 > 1
                //Enable all the Parameter widgets
                EnableParamFields(gb, true);
                // The REF check box starts out disabled for the default NUMBER type
                for (i = 0; i < gb.Controls.Count; i++)
                {
                    if (gb.Controls[i].Name == "ParamREFCheckBox")
                    {
                        gb.Controls[i].Enabled = false;
                        break;
                    }
                }
                b.Enabled = true;
            }

            // Appended after the table row so that index Rows.Count - 1 refers to the same
            // parameter in both lists.
            m_uilMethodDialog.AddNewOmoParameter(newParamName, ParameterDirection.Input,
                false, PLSQLType.NUMBER, string.Empty, omoParams);
            //The following updates the selection in the datagrid 
            dg.CurrentRowIndex = ParamDataSet.Tables["ParamTable"].Rows.Count - 1;
            m_modifyingParameters = false;
        }

        /// <summary>
        /// Loads existing OMO parameters into the table in collection order, so row i matches
        /// omoParams[i]. Direction maps to the IN, OUT and IN-OUT strings, and any other direction
        /// leaves Mode at the row's default value. Data type text and the REF flag come from
        /// GetDataTypeFromOmoParameter. An empty or null collection leaves the table and the grid
        /// selection untouched.
        /// </summary>
        protected void AddParameters(DataGrid dg, Button b, ParameterCollection omoParams)
        {
            try
            {
                string omoParamDataType = string.Empty;
                bool omoParamIsRef = false;

                if ((omoParams != null) && (omoParams.Count > 0))
                {
                    m_modifyingParameters = true;
                    foreach (Parameter omoParam in omoParams)
                    {
                        //Clear omoParamDataType
                        omoParamDataType = string.Empty;
                        omoParamIsRef = false;

                        DataRow newRow = ParamDataSet.Tables["ParamTable"].NewRow();
                        newRow["Name"] = omoParam.Name;

                        switch (omoParam.Direction)
                        {
                            case ParameterDirection.Input:
                                newRow["Mode"] = "IN";
                                break;
                            case ParameterDirection.InputOutput:
                                newRow["Mode"] = "IN-OUT";
                                break;
                            case ParameterDirection.Output:
                                newRow["Mode"] = "OUT";
                                break;
                        }

                        newRow["Nocopy"] = omoParam.NoCopy;
                        // Placeholder values are written first so the row holds defined values
                        // even if the lookup below throws; the exception is then logged by the
                        // catch below and the row is not added.
                        newRow["Data Type"] = string.Empty;
                        newRow["REF"] = false;
                        GetDataTypeFromOmoParameter(omoParam, out omoParamDataType, out omoParamIsRef);
                        newRow["Data Type"] = omoParamDataType;

                        newRow["Default"] = omoParam.DefaultValue;
                        newRow["REF"] = omoParamIsRef;
                        newRow.EndEdit();

                        ParamDataSet.Tables["ParamTable"].Rows.Add(newRow);

                        // Each row is committed as it is added, so the table never holds pending
                        // Added rows during the loop.
                        ParamDataSet.Tables["ParamTable"].AcceptChanges();
                    }

                    if (ParamDataSet.Tables["ParamTable"].Rows.Count > 0)
                    {
                        // 0 > 1
                        b.Enabled = true;
                    }

                    // Selecting row 0 moves the bound detail controls to the first parameter.
                    dg.CurrentRowIndex = 0;
                    m_modifyingParameters = false;
                }
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVMethodDialogBase.AddParameters",
                    "Exception when adding parameters from database object to the parameters datagrid",
                    0, ex);
            }
        }

        /// <summary>
        /// Deletes the grid's current row and the OMO parameter at the same index, so both lists
        /// stay aligned. When that was the last row, the detail controls and button b are disabled
        /// and the mode and data type combo boxes are cleared. An out-of-range index, such as -1
        /// with no selection, changes nothing.
        /// </summary>
        protected void RemoveParameter(DataGrid dg, GroupBox gb, Button b, ParameterCollection omoParams)
        {
            // Remove the newly added parameter using the last selected row number in
            // the datagrid
            int selectedRow = dg.CurrentRowIndex;

            m_modifyingParameters = true;

            DataRowCollection rows = ParamDataSet.Tables["ParamTable"].Rows;
            if (0 <= selectedRow && selectedRow < rows.Count)
            {
                rows.RemoveAt(selectedRow);
                // Committing right away removes the deleted row from the collection instead of
                // leaving it in the Deleted state, so Rows.Count and later indexes reflect only
                // live rows.
                ParamDataSet.Tables["ParamTable"].AcceptChanges();
                if (ParamDataSet.Tables["ParamTable"].Rows.Count == 0)
                {
                    // 1 > 0
                    EnableParamFields(gb, false);
                    b.Enabled = false;
                    //Clear values only for mode and datatype combo boxes
                    for (int i = 0; i < gb.Controls.Count; i++)
                    {
                        if ((gb.Controls[i].Name == "ParamModeComboBox") ||
                            (gb.Controls[i].Name == "ParamDataTypeComboBox"))
                        {
                            ((ComboBox)(gb.Controls[i])).SelectedIndex = -1;
                        }

                    }
                }

                omoParams.RemoveAt(selectedRow);
            }

            m_modifyingParameters = false;
        }

        /// <summary>
        /// Copies the detail controls' current values into the OMO parameter at the grid's selected
        /// index. acceptChanges first commits the table so the bound row edit is finalised. The REF
        /// check box state and the data type text are combined at the end: SetRefCheckBoxStatus
        /// adjusts the check box, and SaveParamDataType classifies and stores the type.
        /// </summary>
        protected void SaveParamDetails(DataGrid dg, GroupBox gb, ParameterCollection omoParams,
            bool acceptChanges)
        {
            // When the values in the detail widgets are edited, save back the
            // changes in the corresponding row in ParamDataSet and Omo Parameter

            // Get the currently selected row index in the datagrid
            int selRow = dg.CurrentRowIndex;
            // If modifying the parameter datagrid, don't save back changes to the Omo Parameter
            if (m_modifyingParameters)
                return;

            if (acceptChanges)
                ParamDataSet.Tables["ParamTable"].AcceptChanges();

            // Checked against omoParams.Count rather than the table row count, because the OMO
            // parameter is what gets written.
            if ((0 <= selRow) && (selRow < omoParams.Count))
            {
                // Update the Omo Parameter with the changes
                Parameter omoParam = omoParams[selRow];

                string paramDataType = string.Empty;
                bool paramREF = false;
                CheckBox refCheckBox = null;

                for (int i = 0; i < gb.Controls.Count; i++)
                {
                    Control ctrl = gb.Controls[i];

                    switch (ctrl.Name)
                    {
                        case "ParamNameTextBox":
                            omoParam.Name = ((TextBox)ctrl).Text;
                            break;
                        case "ParamModeComboBox":
                            // Text that is none of IN, OUT or IN-OUT leaves the current Direction
                            // unchanged.
                            if (((ComboBox)ctrl).Text.Equals("IN"))
                                omoParam.Direction = ParameterDirection.Input;
                            else if (((ComboBox)ctrl).Text.Equals("OUT"))
                                omoParam.Direction = ParameterDirection.Output;
                            else if (((ComboBox)ctrl).Text.Equals("IN-OUT"))
                                omoParam.Direction = ParameterDirection.InputOutput;
                            break;
                        case "ParamDataTypeComboBox":
                            paramDataType = ((ComboBox)ctrl).Text;

                            // On a 9iR1 database with a non-SYS owner, both spellings are stored
                            // as XMLTYPE. If the user typed plain XMLTYPE, the combo box and grid
                            // column 1 (Data Type) are rewritten to SYS.XMLTYPE for display, while
                            // the value passed on stays XMLTYPE.
                            if (m_uilMethodDialog.DBVersionEnum == DatabaseVersion.Ora9iR1 &&
                                m_uilMethodDialog.ConnCtx.OwnerSchemaName != "SYS")
                            {
                                if (paramDataType.ToUpper().Equals("SYS.XMLTYPE"))
                                {
                                    paramDataType = "XMLTYPE";
                                }
                                else if (paramDataType.ToUpper().Equals("XMLTYPE"))
                                {
                                    ((ComboBox)ctrl).Text = "SYS.XMLTYPE";

                                    dg[dg.CurrentRowIndex, 1] = "SYS.XMLTYPE";
                                }
                            }
                            break;
                        case "ParamDefaultComboBox":
                            // The "<NULL>" entry is a display marker; it is stored as the literal
                            // NULL, and any other text is stored as typed, including an empty
                            // string.
                            if (((ComboBox)ctrl).Text.Equals("<NULL>"))
                                omoParam.DefaultValue = "NULL";
                            else
                                omoParam.DefaultValue = ((ComboBox)ctrl).Text;
                            break;
                        case "ParamNocopyCheckBox":
                            omoParam.NoCopy = ((CheckBox)ctrl).Checked;
                            break;
                        case "ParamREFCheckBox":
                            paramREF = ((CheckBox)ctrl).Checked;
                            refCheckBox = ctrl as CheckBox;
                            break;
                    }
                }

                SetRefCheckBoxStatus(refCheckBox, paramDataType, paramREF);
                SaveParamDataType(omoParam, paramDataType, paramREF);
            }
        }

        /// <summary>
        /// Decides whether the REF check box applies to the given type text. A generic
        /// USERDEFINEDTYPE keeps the requested state and is enabled, and a known standard type
        /// forces it unchecked and disabled. Other text is parsed as [schema.]name and looked up
        /// among the connection's user-defined types: an object type enables the box, any other
        /// kind of user-defined type disables it, and an unknown name enables it with the requested
        /// state.
        /// </summary>
        internal void SetRefCheckBoxStatus(CheckBox checkCtrl, string paramDataType, bool paramREF)
        {
            if (Connection.PLSQLTypeEnumValue(paramDataType) == PLSQLType.USERDEFINEDTYPE)
            {
                checkCtrl.Checked = paramREF;
                checkCtrl.Enabled = true;
                return;
            }
            else if (m_uilMethodDialog.GetPlsqlTypesArray(false).Contains(paramDataType))
            {
                checkCtrl.Checked = false;
                checkCtrl.Enabled = false;
                return;
            }
            string schema = null;
            string objName = null;
            // A parse failure is ignored, so schema and objName stay null and the lookup below
            // falls through with the owner schema.
            try
            {
                OracleUIVHelper.ParseIdentifier(paramDataType, out schema, out objName);
            }
            catch
            {
            }
            if (schema == null)
            {
                // An unqualified name is resolved against the dialog's owner schema.
                paramDataType = m_uilMethodDialog.OwnerSchemaName + "." + paramDataType;
                schema = m_uilMethodDialog.OwnerSchemaName;
            }
            // User defined object type
            object typeObj = m_uilMethodDialog.ConnCtx.GetUserDefinedTypes()[
                string.Format("\"{0}\".\"{1}\"", schema, objName)];
            if (typeObj != null)
            {
                if (typeObj is ObjectType)
                {
                    checkCtrl.Checked = paramREF;
                    checkCtrl.Enabled = true;
                }
                else
                {
                    checkCtrl.Checked = false;
                    checkCtrl.Enabled = false;
                }
            }
            else
            {
                checkCtrl.Checked = paramREF;
                checkCtrl.Enabled = true;
            }
        }

        /// <summary>
        /// Stores the type text into omoParam.DataType, clearing the schema, package and UDT name
        /// first so nothing from an earlier type remains. A standard type name sets only the enum;
        /// a name found by IsUserDefinedType becomes USERDEFINEDTYPE, or REF_CURSOR when isREF is
        /// true, with its schema and name. Anything else becomes CUSTOM_TYPE with the raw text,
        /// prefixed by "REF " when isREF is true; for example, FOO with REF checked is stored as
        /// "REF FOO".
        /// </summary>
        protected void SaveParamDataType(Parameter omoParam, string paramDataType, bool isREF)
        {
            // Reset this parameter's data type variables first
            omoParam.DataType.TypeSchema = String.Empty;
            omoParam.DataType.UDTPackageName = String.Empty;
            omoParam.DataType.UserDefinedType = String.Empty;

            // First if the DataTypeExtCtrl.ExtCtrlEdit contains a known standard
            // PL/SQL type we just simply get the enum value of that and store it
            // in the DataType object of the parameter
            ArrayList standardPLSQLTypes = m_uilMethodDialog.GetPlsqlTypesArray(true);
            // The comparison is upper-cased, so "number" and "NUMBER" both match the standard
            // list.
            if (standardPLSQLTypes.Contains(paramDataType.ToUpper()))
            {
                PLSQLType plsqlType = Connection.PLSQLTypeEnumValue(paramDataType.ToUpper());
                // A generic USERDEFINEDTYPE name with REF set is stored as REF_CURSOR with that
                // name as the UDT, and on 9iR1 with the SYS schema as well.
                if ((plsqlType == PLSQLType.USERDEFINEDTYPE) && (isREF))
                {
                    omoParam.DataType.PLSQLType = PLSQLType.REF_CURSOR;
                    omoParam.DataType.UserDefinedType = paramDataType;
                    if (m_uilMethodDialog.DBVersionEnum == DatabaseVersion.Ora9iR1)
                    {
                        omoParam.DataType.TypeSchema = "SYS";
                    }
                }
                else
                {
                    omoParam.DataType.PLSQLType = plsqlType;
                }
            }
            else
            {
                // Not a standard PL/SQL type, so first check if this is a user defined type
                string schema = string.Empty;
                string objectName = string.Empty;

                try
                {
                    OracleUIVHelper.ParseIdentifier(paramDataType,
                        out schema, out objectName);
                }
                catch
                {
                    // Don't care if there is a parsing error, will just fall
                    // all the way through to the catch-all case at the end
                    // of this method
                    objectName = null;
                }

                if (objectName != null)
                {
                    // Provided a dot delimited identifier name, so we check
                    // the type against the database to ensure it's a valid
                    // user defined type
                    string orig_schema = string.Empty;
                    // A missing schema is filled with the owner schema only for the existence
                    // check; orig_schema keeps what the user actually typed.
                    if (schema == null || schema.Length == 0)
                    {
                        schema = m_uilMethodDialog.OwnerSchemaName;
                    }
                    else
                    {
                        orig_schema = schema;
                    }
                    // When the name is not a user-defined type, control drops to the CUSTOM_TYPE
                    // branch below with the text as entered.
                    if (m_uilMethodDialog.IsUserDefinedType(objectName, schema))
                    {
                        if (isREF)
                        {
                            omoParam.DataType.PLSQLType = PLSQLType.REF_CURSOR;
                        }
                        else
                        {
                            omoParam.DataType.PLSQLType = PLSQLType.USERDEFINEDTYPE;
                        }
                        // UDT needs to save the schema, config setting will be
                        // considered when CreateSource the object name is formatted
                        // in CreateSource
                        schema = orig_schema;
                        // Unless case is preserved, both parts are stored quoted, for example
                        // schema HR and name T give "HR" and "T"; an empty schema stays empty.
                        if (m_uilMethodDialog.PreserveCase)
                        {
                            omoParam.DataType.TypeSchema = schema;
                            omoParam.DataType.UserDefinedType = objectName;
                        }
                        else
                        {
                            omoParam.DataType.TypeSchema = (schema.Length == 0) ? schema : "\"" + schema + "\"";
                            omoParam.DataType.UserDefinedType = "\"" + objectName + "\"";
                        }
                        return;
                    }

                    // Otherwise just use the entered identifier as is, no
                    // formatting done, exactly as it was entered by the user
                }

                // Not a standard PL/SQL type or a user defined type,
                // so just save the string value instead
                omoParam.DataType.PLSQLType = PLSQLType.CUSTOM_TYPE;
                if (isREF)
                    omoParam.DataType.CustomType = "REF " + paramDataType;
                else
                    omoParam.DataType.CustomType = paramDataType;
            }
        }

        /// <summary>
        /// Returns false only when the grid has a valid current row, the new name differs from that
        /// row's name, and another row already has it as its primary key. For example, with rows
        /// PARAM1 and PARAM2, renaming PARAM1 to PARAM2 fails, while keeping PARAM1 passes. The
        /// comparison is case-sensitive because the DataSet is.
        /// </summary>
        protected bool ValidateParamName(DataGrid dg, string paramName)
        {
            DataRowCollection rows = ParamDataSet.Tables["ParamTable"].Rows;

            // Validate the currently selected row index in the datagrid
            if ((0 <= dg.CurrentRowIndex) && (dg.CurrentRowIndex < rows.Count))
            {
                // The Current version is read, which is the row's committed name; the in-progress
                // name the user is typing is the paramName argument.
                string oldParamName = (string)rows[dg.CurrentRowIndex]["Name", DataRowVersion.Current];

                if ((!paramName.Equals(oldParamName)) &&
                    rows.Contains(paramName))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Swaps the selected parameter with its neighbour above or below, in both the table and
        /// the OMO collection. Moves past the first or last row are ignored.
        /// </summary>
        protected void MoveCurrentRow(DataGrid dg, bool moveUp, ParameterCollection omoParams)
        {
            // Get the currently selected row index in the datagrid
            int selRow = dg.CurrentRowIndex;
            DataRowCollection rows = ParamDataSet.Tables["ParamTable"].Rows;

            if ((moveUp && (0 >= selRow)) ||
                    (!moveUp && (selRow >= rows.Count - 1)))
            {
                return;
            }

            // Field values are swapped rather than DataRow objects moved, so the grid's rows stay
            // in place and only their contents change.
            if ((0 <= selRow) && (selRow < rows.Count))
            {
                // selRowToLower is always the upper row on screen and selRowToGreater the one
                // below it. For example, moving up from row 2 gives 1 and 2, and moving down from
                // row 2 gives 2 and 3.
                int selRowToLower;
                int selRowToGreater;
                if (moveUp)
                {
                    selRowToLower = selRow - 1;
                    selRowToGreater = selRow;
                }
                else
                {
                    selRowToLower = selRow;
                    selRowToGreater = selRow + 1;
                }
                // Update the ParamDataSet -> ParamTable with the changes
                DataRow currRow = rows[selRowToLower];
                DataRow nextRow = rows[selRowToGreater];
                m_modifyingParameters = true;
                // During the swap both rows briefly hold the same Name; BeginLoadData turns off
                // constraint checking so the unique Name constraint is not violated until
                // EndLoadData re-checks the table.
                ParamDataSet.Tables["ParamTable"].BeginLoadData();

                // Swap the contents of the two rows
                string tempRowName = (string)currRow["Name"];
                string tempRowMode = (string)currRow["Mode"];
                bool tempRowNocopy = (bool)currRow["Nocopy"];
                string tempRowDataType = (string)currRow["Data Type"];
                string tempRowDefault = (string)currRow["Default"];
                bool tempRowREF = (bool)currRow["REF"];

                currRow["Name"] = nextRow["Name"];
                currRow["Mode"] = nextRow["Mode"];
                currRow["Nocopy"] = nextRow["Nocopy"];
                currRow["Data Type"] = nextRow["Data Type"];
                currRow["Default"] = nextRow["Default"];
                currRow["REF"] = nextRow["REF"];

                nextRow["Name"] = tempRowName;
                nextRow["Mode"] = tempRowMode;
                nextRow["Nocopy"] = tempRowNocopy;
                nextRow["Data Type"] = tempRowDataType;
                nextRow["Default"] = tempRowDefault;
                nextRow["REF"] = tempRowREF;

                ParamDataSet.Tables["ParamTable"].EndLoadData();
                ParamDataSet.Tables["ParamTable"].AcceptChanges();

                // Update the Omo Param object accordingly to the datagrid reordering
                Parameter currParam = omoParams[selRowToLower];
                // Removing at the lower index and inserting at the greater one swaps the two
                // entries. For example, with [A, B] and indexes 0 and 1, removing A gives [B], and
                // inserting at 1 gives [B, A].
                omoParams.RemoveAt(selRowToLower);
                omoParams.Insert(selRowToGreater, currParam);

                // The selection follows the moved parameter so the bound detail controls keep
                // showing it.
                if (moveUp)
                {
                    dg.CurrentRowIndex = dg.CurrentRowIndex - 1;
                }
                else
                {
                    dg.CurrentRowIndex = dg.CurrentRowIndex + 1;
                }
                m_modifyingParameters = false;
            }
        }

        /// <summary>
        /// A narrower form of SaveParamDetails that writes only the default value; the table is not
        /// committed, and acceptChanges is not used.
        /// </summary>
        protected void SaveParamDefaultValue(DataGrid dg, GroupBox gb, ParameterCollection omoParams,
            bool acceptChanges)
        {
            // When the default value widget is edited, save back the
            // change in the corresponding Omo Parameter

            // Get the currently selected row index in the datagrid
            int selRow = dg.CurrentRowIndex;

            // If modifying the parameter datagrid, don't save back changes to the Omo Parameter
            if (m_modifyingParameters)
                return;

            if ((0 <= selRow) && (selRow < omoParams.Count))
            {
                // Update the Omo Parameter with the changes
                Parameter omoParam = omoParams[selRow];

                for (int i = 0; i < gb.Controls.Count; i++)
                {
                    Control ctrl = gb.Controls[i];

                    switch (ctrl.Name)
                    {
                        case "ParamDefaultComboBox":
                            if (((ComboBox)ctrl).Text.Equals("<NULL>"))
                                omoParam.DefaultValue = "NULL";
                            else
                                omoParam.DefaultValue = ((ComboBox)ctrl).Text;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the display text for a parameter's type and reports whether it is a REF.
        /// User-defined and REF_CURSOR types join the non-empty parts among schema, package and
        /// type name with dots; for example, schema HR, empty package and type T give HR.T. A
        /// REF_CURSOR without a UDT name falls back to its custom text or the enum's name, and
        /// every REF_CURSOR sets bIsREF. A null parameter gives an empty name and false.
        /// </summary>
        internal void GetDataTypeFromOmoParameter(Parameter omoParam, out string dataTypeName,
            out bool bIsREF)
        {
            dataTypeName = string.Empty;
            bIsREF = false;

            if (omoParam == null)
                return;

            switch (omoParam.DataType.PLSQLType)
            {
                case PLSQLType.USERDEFINEDTYPE:
                    // A USERDEFINEDTYPE with an empty UDT name yields an empty type name.
                    if (!omoParam.DataType.UserDefinedType.Equals(string.Empty))
                    {
                        // Not a collection
                        if (!omoParam.DataType.TypeSchema.Equals(string.Empty))
                            dataTypeName = omoParam.DataType.TypeSchema;
                        if (!omoParam.DataType.UDTPackageName.Equals(string.Empty))
                        {
                            if (!dataTypeName.Equals(string.Empty))
                                dataTypeName = dataTypeName + "." + omoParam.DataType.UDTPackageName;
                            else
                                dataTypeName = omoParam.DataType.UDTPackageName;
                        }
                        // UserDefinedType is a required field
                        if (!omoParam.DataType.UserDefinedType.Equals(string.Empty))
                        {
                            if (!dataTypeName.Equals(string.Empty))
                                dataTypeName = dataTypeName + "." + omoParam.DataType.UserDefinedType;
                            else
                                dataTypeName = omoParam.DataType.UserDefinedType;
                        }

                    }
                    break;
                case PLSQLType.REF_CURSOR:
                    if (!omoParam.DataType.UserDefinedType.Equals(string.Empty))
                    {
                        // Not a collection
                        if (!omoParam.DataType.TypeSchema.Equals(string.Empty))
                            dataTypeName = omoParam.DataType.TypeSchema;
                        if (!omoParam.DataType.UDTPackageName.Equals(string.Empty))
                        {
                            if (!dataTypeName.Equals(string.Empty))
                                dataTypeName = dataTypeName + "." + omoParam.DataType.UDTPackageName;
                            else
                                dataTypeName = omoParam.DataType.UDTPackageName;
                        }
                        // UserDefinedType is a required field
                        if (!omoParam.DataType.UserDefinedType.Equals(string.Empty))
                        {
                            if (!dataTypeName.Equals(string.Empty))
                                dataTypeName = dataTypeName + "." + omoParam.DataType.UserDefinedType;
                            else
                                dataTypeName = omoParam.DataType.UserDefinedType;
                        }
                        // Now it is definitely a REF
                    }
                    else
                    {
                        if (!omoParam.DataType.CustomType.Equals(string.Empty))
                            dataTypeName = omoParam.DataType.CustomType;
                        else
                            dataTypeName = omoParam.DataType.PLSQLType.ToString();
                    }
                    bIsREF = true;
                    break;
                case PLSQLType.CUSTOM_TYPE:
                    dataTypeName = omoParam.DataType.CustomType;
                    break;
                default:
                    // The standard types are converted from the enum to their PL/SQL name by
                    // Connection.PLSQLTypeEnumValue, the counterpart of the string-to-enum call
                    // used in SaveParamDataType.
                    dataTypeName = Connection.PLSQLTypeEnumValue(omoParam.DataType.PLSQLType);
                    break;
            }
        }

        /// <summary>
        /// Passed by ref so the caller's field is replaced with the new, initialised helper bound
        /// to cb.
        /// </summary>
        protected void InitializeAutoCompleteImpl(ref OracleUIVAutoCompleteImpl impl,
            ComboBox cb)
        {
            impl = new OracleUIVAutoCompleteImpl();
            impl.Control = cb;
            impl.Initialize();
        }

        /// <summary>
        /// Enables Up only when a row exists above the selection, and Down only when one exists
        /// below. For example, with 3 rows, selection 0 enables only Down and selection 2 enables
        /// only Up. No selection (-1) disables both.
        /// </summary>
        protected void EnableDisableMoveBtn(DataGrid gridofparam  , Button upbtn, Button downbtn)
        {
            int selRow = gridofparam.CurrentRowIndex;
            if (selRow == -1)
            {
                upbtn.Enabled = false;
                downbtn.Enabled = false;   
                return ;
            }
            DataRowCollection rows = ParamDataSet.Tables["ParamTable"].Rows;
            int totalRows = 0;
            // Rows still in the Deleted state are skipped so the count matches what the grid
            // shows.
            foreach (DataRow row in rows)
            {
                if (row.RowState != DataRowState.Deleted)
                    totalRows++;
            }
            if (selRow + 1 < totalRows)
                downbtn.Enabled = true;
            else
                downbtn.Enabled = false;

            if (selRow - 1 >= 0)
                upbtn.Enabled = true;
            else
                upbtn.Enabled = false;   
       }
    }
}
