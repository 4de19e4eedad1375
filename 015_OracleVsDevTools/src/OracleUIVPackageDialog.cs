/*
 * Collects a new database package's schema, name, authorization mode and ordered list of functions
 * and procedures, and creates the package when the form closes with OK. Every edit made in the
 * form is passed on to the m_uilPkgDialog object given to the constructor, which holds the package
 * model, previews the SQL and performs the creation. The grid shows a two-column table in
 * m_methodDataSet whose row order must match the method list held by m_uilPkgDialog, because both
 * are addressed by the grid's current row index. Add and Edit open a method dialog built by that
 * object, Up and Down swap neighbouring entries in both lists, and the arrow buttons are
 * re-enabled from the current row after each change.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Text;
using EnvDTE;
using EnvDTE80;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The parameterless constructor leaves m_uilPkgDialog null and skips resource captions and
    /// defaults, so any handler that calls into m_uilPkgDialog needs the form to be built with the
    /// two-argument constructor.
    /// </summary>
    internal class OracleUIVPackageDialog : OracleUIVDialogBase
    {
        #region Member Variables

        private System.Windows.Forms.Label m_schemaNameLabel;
        private System.Windows.Forms.ComboBox m_schemaNameComboBox;
        private System.Windows.Forms.Label m_packageNameLabel;
        private System.Windows.Forms.TextBox m_packageNameTextBox;
        private System.Windows.Forms.Label m_authidLabel;
        private System.Windows.Forms.ComboBox m_authidComboBox;
        private System.Windows.Forms.Label m_addMethodsLabel;
        private System.Windows.Forms.CheckBox m_createPkgBodyCheckBox;
        private System.Windows.Forms.Label m_packageMethodsLabel;
        /// <summary>
        /// Bound by InitDataGrid to the "m_methodTable" table; its CurrentRowIndex is -1 when no
        /// row is selected, and that index is used directly as a position in the m_uilPkgDialog
        /// method list.
        /// </summary>
        private System.Windows.Forms.DataGrid m_packageMethodsDataGrid;
        private System.Windows.Forms.Button m_editButton;
        private System.Windows.Forms.Button m_addButton;
        private System.Windows.Forms.Button m_removeButton;
        private System.Windows.Forms.Button m_upButton;
        private System.Windows.Forms.Button m_downButton;
        private System.Windows.Forms.Button m_previewSqlButton;
        private System.Windows.Forms.Button m_ok;
        private System.Windows.Forms.Button m_cancel;
        private System.Windows.Forms.Button m_help;
        /// <summary>
        /// Holds only the displayed Name and Type strings; the PackageMethod objects themselves
        /// live in m_uilPkgDialog at the same indexes.
        /// </summary>
        private System.Data.DataSet m_methodDataSet;
        private System.Data.DataTable m_methodTable;
        private System.Data.DataColumn m_methodNameColumn;
        private System.Data.DataColumn m_methodTypeColumn;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Receives every change made in this form and performs preview and creation; it is null
        /// only when the parameterless constructor was used.
        /// </summary>
        private OracleUILPackageDialog m_uilPkgDialog;

        #endregion

        #region Constructors

        internal OracleUIVPackageDialog()
        {
            m_uilPkgDialog = null;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The grid is still empty here, so CurrentRowIndex is -1 and both arrow buttons end up
            // disabled.
            EnableDisableMoveBtn(m_packageMethodsDataGrid, m_upButton, m_downButton);
        }

        internal OracleUIVPackageDialog(OracleUILPackageDialog uilPkgDialog, OracleUILConnCtx connCtx)
        {
            // The order of the calls below matters: InitializeComponent creates the controls, the
            // resource captions then overwrite the designer text, SetDefaultValues needs both the
            // controls and m_uilPkgDialog, and the arrow check needs the grid already bound.
            m_uilPkgDialog = uilPkgDialog;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            InitializeFromResourceFile();
            SetDefaultValues();
            EnableDisableMoveBtn(m_packageMethodsDataGrid, m_upButton, m_downButton);
            //set the toolTips
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls,null); //PLEASE DO NOT REMOVE THIS LINE.
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Retreive the Strings and Bitmaps from the RES file
        /// </summary>
        private void InitializeFromResourceFile()
        {
            //set strings
            Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPackage);
            m_schemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName);
            m_packageNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPackageName);
            m_authidLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAuthenticationId);
            m_createPkgBodyCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateEmptyPkgBody);
            m_addMethodsLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAddMethodsToPackage);
            m_packageMethodsLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMethods);
            m_addButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionAddMethod);
            m_removeButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionRemove);
            m_editButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionEditMethod);
            // The caption is the resource string with " >>" appended, matching the designer text
            // "&Preview SQL >>".
            m_previewSqlButton.Text = String.Format("{0} >>", OracleSVCRes.GetString(OracleRESStr.ButtonCaptionPreviewSql));
            m_ok.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_cancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            m_help.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);

            //set bitmaps
            Icon = OracleSVCRes.GetIcon(OracleRESBmp.NewPackageDialog);
            // The arrow buttons show no text, only these images.
            m_downButton.Image = OracleSVCRes.GetBitmap(OracleRESBmp.DownArrow);
            m_upButton.Image = OracleSVCRes.GetBitmap(OracleRESBmp.UpArrow);
        }
        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column widths split the grid's client width between the two columns. For example, with a
        /// client width of 357, Name gets 357/2-2 = 176 and Type gets 357-178-2 = 177, so an odd
        /// pixel goes to Type.
        /// </summary>
        protected void InitDataGrid()
        {
            OracleUIVDataGridReadOnlyColumnStyle tsNameColumn = new OracleUIVDataGridReadOnlyColumnStyle();
            tsNameColumn.MappingName = "Name";
            tsNameColumn.FullRowSelect = true;
            tsNameColumn.Width = m_packageMethodsDataGrid.ClientSize.Width / 2 - 2;
            tsNameColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamName);

            OracleUIVDataGridReadOnlyColumnStyle tsTypeColumn = new OracleUIVDataGridReadOnlyColumnStyle();
            tsTypeColumn.MappingName = "Type";
            tsTypeColumn.FullRowSelect = true;
            tsTypeColumn.Width = m_packageMethodsDataGrid.ClientSize.Width - m_packageMethodsDataGrid.ClientSize.Width / 2 - 2;
            tsTypeColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionMethodType);

            DataGridTableStyle ts = new DataGridTableStyle();
            // A DataGrid applies a table style only when its MappingName matches the bound list
            // name, so this value, the table's TableName and the DataMember below must all be
            // "m_methodTable".
            ts.MappingName = "m_methodTable";
            ts.GridColumnStyles.Add(tsNameColumn);
            ts.GridColumnStyles.Add(tsTypeColumn);

            ts.RowHeadersVisible = false;
            ts.ColumnHeadersVisible = true;
            ts.AllowSorting = false;

            m_packageMethodsDataGrid.TableStyles.Add(ts);

            // The grid is read-only, so rows change only through the Add, Edit, Remove and arrow
            // buttons.
            m_packageMethodsDataGrid.ReadOnly = true;
            m_packageMethodsDataGrid.RowHeadersVisible = false;
            m_packageMethodsDataGrid.ColumnHeadersVisible = true;
            m_packageMethodsDataGrid.CaptionVisible = false;
            m_packageMethodsDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;

            // Binding happens after the table style is added, so the grid shows the two styled
            // columns at once.
            m_packageMethodsDataGrid.DataSource = m_methodDataSet;
            m_packageMethodsDataGrid.DataMember = "m_methodTable";
        }

        /// <summary>
        /// Appends a row and the matching PackageMethod to the end of both lists, so their indexes
        /// stay equal. If MethodType is neither Function nor Procedure, the Type cell is left unset
        /// (DBNull).
        /// </summary>
        protected void AddMethod(PackageMethod method)
        {
            DataRow row = m_methodDataSet.Tables["m_methodTable"].NewRow();
            row["Name"] = method.Name;
            if (MethodType.Function == method.MethodType)
            {
                row["Type"] = "FUNCTION";
            }
            else if (MethodType.Procedure == method.MethodType)
            {
                row["Type"] = "PROCEDURE";
            }

            m_methodDataSet.Tables["m_methodTable"].Rows.Add(row);
            // Committing right away keeps every row in the Unchanged state, so grid row indexes
            // equal Rows indexes.
            m_methodDataSet.Tables["m_methodTable"].AcceptChanges();

            // A count of exactly 1 means the table has just gone from empty to one row, which is
            // the only moment Edit and Remove need enabling.
            if (1 == m_methodDataSet.Tables["m_methodTable"].Rows.Count)
            {
                m_editButton.Enabled = true;
                m_removeButton.Enabled = true;
            }

            m_uilPkgDialog.AddPackageMethod(method);
            // Selects the row just added, at index Count-1.
            m_packageMethodsDataGrid.CurrentRowIndex = m_methodDataSet.Tables["m_methodTable"].Rows.Count - 1;
        }

        /// <summary>
        /// Removes the selected row from the table and the method at the same index from
        /// m_uilPkgDialog. Does nothing when no row is selected (-1) or the index is out of range.
        /// </summary>
        protected void RemoveMethod()
        {
            int spec_num = m_packageMethodsDataGrid.CurrentRowIndex;
            DataRowCollection rows = m_methodDataSet.Tables["m_methodTable"].Rows;

            if (0 <= spec_num && spec_num < rows.Count)
            {
                rows.RemoveAt(spec_num);

                m_methodDataSet.Tables["m_methodTable"].AcceptChanges();

                // With no rows left, there is nothing to edit or remove.
                if (m_methodDataSet.Tables["m_methodTable"].Rows.Count == 0)
                {
                    m_editButton.Enabled = false;
                    m_removeButton.Enabled = false;
                }

                m_uilPkgDialog.RemovePackageMethod(spec_num);
            }
        }

        /// <summary>
        /// Overwrites the row's cells in place. The caller has already removed the old method at
        /// this index, so inserting at CurrentRowIndex puts the replacement back in the same
        /// position; this relies on the selection not having changed while the modal method dialog
        /// was open.
        /// </summary>
        protected void EditMethod(PackageMethod pkgMethod, DataRow row)
        {
            row["Name"] = pkgMethod.Name;
            if (MethodType.Function == pkgMethod.MethodType)
            {
                row["Type"] = "FUNCTION";
            }
            else if (MethodType.Procedure == pkgMethod.MethodType)
            {
                row["Type"] = "PROCEDURE";
            }

            m_methodDataSet.Tables["m_methodTable"].AcceptChanges();
            m_uilPkgDialog.InsertPackageMethod(m_packageMethodsDataGrid.CurrentRowIndex, pkgMethod);
        }

        /// <summary>
        /// Swaps the selected entry with its neighbour in both the table and the method list. For
        /// example, with 3 rows and row 2 selected, moving up gives oldIndex 1 and newIndex 2,
        /// swaps those rows, and moves the selection to row 1. Because &amp;&amp; binds tighter
        /// than ||, the guard returns when moving up from row 0 or -1, or when moving down from the
        /// last row.
        /// </summary>
        protected void MoveCurrentRow(bool moveUp)
        {
            int spec_num = m_packageMethodsDataGrid.CurrentRowIndex;
            int NoOfRows = m_methodDataSet.Tables["m_methodTable"].Rows.Count;
            if (moveUp && 1 > spec_num || !moveUp && spec_num >= NoOfRows - 1)
            {
                return;
            }

            // Do the move if the user has selected an element of the grid.
            if (0 <= spec_num && spec_num < NoOfRows)
            {
                // oldIndex is always the lower of the two indexes and newIndex the higher,
                // whatever the direction, so the swap and the remove/insert below work the same
                // way both ways.
                int oldIndex = 0;
                int newIndex = 0;

                // Get index of element to be moved and element to swap with.
                if (moveUp)
                {
                    oldIndex = spec_num - 1;
                    newIndex = spec_num;
                }
                else
                {
                    oldIndex = spec_num;
                    newIndex = spec_num + 1;
                }

                // Get values of the two datarows
                DataRow rowToMove = m_methodDataSet.Tables["m_methodTable"].Rows[oldIndex];
                DataRow rowToSwapWith = m_methodDataSet.Tables["m_methodTable"].Rows[newIndex];

                // Exchange the two datarows
                m_methodDataSet.Tables["m_methodTable"].BeginLoadData();
                // The first row's values are kept in temporaries before being overwritten; the
                // casts expect both cells to hold strings.
                string cell1Name = (string)rowToMove["Name"];
                string cell1Type = (string)rowToMove["Type"];
                rowToMove["Name"] = rowToSwapWith["Name"];
                rowToMove["Type"] = rowToSwapWith["Type"];
                rowToSwapWith["Name"] = cell1Name;
                rowToSwapWith["Type"] = cell1Type;
                m_methodDataSet.Tables["m_methodTable"].EndLoadData();
                m_methodDataSet.Tables["m_methodTable"].AcceptChanges();

                // Update the arrayList of methods
                PackageMethod methodToMove = m_uilPkgDialog.GetPackageMethod(oldIndex);
                m_uilPkgDialog.RemovePackageMethod(oldIndex);
                m_uilPkgDialog.InsertPackageMethod(newIndex, methodToMove);

                // Move the selection along with the row that was moved.
                if (moveUp)
                {
                    // The selection follows the entry that was moved.
                    m_packageMethodsDataGrid.CurrentRowIndex = m_packageMethodsDataGrid.CurrentRowIndex - 1;
                }
                else
                {
                    m_packageMethodsDataGrid.CurrentRowIndex = m_packageMethodsDataGrid.CurrentRowIndex + 1;
                }
            }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_schemaNameLabel = new System.Windows.Forms.Label();
            this.m_schemaNameComboBox = new System.Windows.Forms.ComboBox();
            this.m_packageNameLabel = new System.Windows.Forms.Label();
            this.m_packageNameTextBox = new System.Windows.Forms.TextBox();
            this.m_authidLabel = new System.Windows.Forms.Label();
            this.m_authidComboBox = new System.Windows.Forms.ComboBox();
            this.m_createPkgBodyCheckBox = new System.Windows.Forms.CheckBox();
            this.m_addMethodsLabel = new System.Windows.Forms.Label();
            this.m_upButton = new System.Windows.Forms.Button();
            this.m_downButton = new System.Windows.Forms.Button();
            this.m_editButton = new System.Windows.Forms.Button();
            this.m_addButton = new System.Windows.Forms.Button();
            this.m_removeButton = new System.Windows.Forms.Button();
            this.m_packageMethodsLabel = new System.Windows.Forms.Label();
            this.m_packageMethodsDataGrid = new System.Windows.Forms.DataGrid();
            this.m_previewSqlButton = new System.Windows.Forms.Button();
            this.m_ok = new System.Windows.Forms.Button();
            this.m_cancel = new System.Windows.Forms.Button();
            this.m_help = new System.Windows.Forms.Button();
            this.m_methodDataSet = new System.Data.DataSet();
            this.m_methodDataSet.CaseSensitive = true;
            this.m_methodTable = new System.Data.DataTable();
            this.m_methodNameColumn = new System.Data.DataColumn();
            this.m_methodTypeColumn = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_packageMethodsDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_methodDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_methodTable)).BeginInit();
            this.SuspendLayout();
            // 
            // m_schemaNameLabel
            // 
            this.m_schemaNameLabel.AutoSize = true;
            this.m_schemaNameLabel.Location = new System.Drawing.Point(12, 12);
            this.m_schemaNameLabel.Name = "m_schemaNameLabel";
            this.m_schemaNameLabel.Size = new System.Drawing.Size(79, 17);
            this.m_schemaNameLabel.TabIndex = 1;
            this.m_schemaNameLabel.Text = "&Schema name:";
            this.m_schemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_schemaNameComboBox
            // 
            this.m_schemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_schemaNameComboBox.ItemHeight = 13;
            this.m_schemaNameComboBox.Location = new System.Drawing.Point(181, 12);
            this.m_schemaNameComboBox.Name = "m_schemaNameComboBox";
            this.m_schemaNameComboBox.Size = new System.Drawing.Size(227, 21);
            this.m_schemaNameComboBox.Sorted = true;
            this.m_schemaNameComboBox.TabIndex = 2;
            this.m_schemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSchemaNameComboBox_SelectedIndexChanged);
            // 
            // m_packageNameLabel
            // 
            this.m_packageNameLabel.AutoSize = true;
            this.m_packageNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_packageNameLabel.Location = new System.Drawing.Point(12, 44);
            this.m_packageNameLabel.Name = "m_packageNameLabel";
            this.m_packageNameLabel.Size = new System.Drawing.Size(82, 17);
            this.m_packageNameLabel.TabIndex = 3;
            this.m_packageNameLabel.Text = "Package &name:";
            this.m_packageNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_packageNameTextBox
            // 
            this.m_packageNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_packageNameTextBox.Location = new System.Drawing.Point(181, 44);
            this.m_packageNameTextBox.Name = "m_packageNameTextBox";
            this.m_packageNameTextBox.Size = new System.Drawing.Size(227, 21);
            this.m_packageNameTextBox.TabIndex = 4;
            this.m_packageNameTextBox.Text = "";
            this.m_packageNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnPackageNameTextBox_Validating);
            // 
            // m_authidLabel
            // 
            this.m_authidLabel.AutoSize = true;
            this.m_authidLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_authidLabel.Location = new System.Drawing.Point(12, 77);
            this.m_authidLabel.Name = "m_authidLabel";
            this.m_authidLabel.Size = new System.Drawing.Size(127, 17);
            this.m_authidLabel.TabIndex = 5;
            this.m_authidLabel.Text = "Authentication i&dentifier:";
            this.m_authidLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_authidComboBox
            // 
            this.m_authidComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_authidComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_authidComboBox.ItemHeight = 13;
            this.m_authidComboBox.Items.AddRange(new object[] {
                                                                  "CURRENT_USER",
                                                                  "DEFINER"});
            this.m_authidComboBox.Location = new System.Drawing.Point(181, 77);
            this.m_authidComboBox.Name = "m_authidComboBox";
            this.m_authidComboBox.Size = new System.Drawing.Size(227, 21);
            this.m_authidComboBox.TabIndex = 6;
            this.m_authidComboBox.SelectedIndexChanged += new System.EventHandler(this.OnAuthIdComboBox_SelectedIndexChanged);
            // 
            // m_createPkgBodyCheckBox
            // 
            this.m_createPkgBodyCheckBox.Checked = true;
            this.m_createPkgBodyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_createPkgBodyCheckBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_createPkgBodyCheckBox.Location = new System.Drawing.Point(12, 109);
            this.m_createPkgBodyCheckBox.Name = "m_createPkgBodyCheckBox";
            this.m_createPkgBodyCheckBox.Size = new System.Drawing.Size(264, 21);
            this.m_createPkgBodyCheckBox.TabIndex = 7;
            this.m_createPkgBodyCheckBox.Text = "&Generate empty package body";
            // 
            // m_addMethodsLabel
            // 
            this.m_addMethodsLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_addMethodsLabel.Location = new System.Drawing.Point(12, 134);
            this.m_addMethodsLabel.Name = "m_addMethodsLabel";
            this.m_addMethodsLabel.Size = new System.Drawing.Size(389, 28);
            this.m_addMethodsLabel.TabIndex = 8;
            this.m_addMethodsLabel.Text = "Use the Add button to add functions and procedures to this package";
            this.m_addMethodsLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_upButton
            // 
            this.m_upButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_upButton.Location = new System.Drawing.Point(383, 224);
            this.m_upButton.Name = "m_upButton";
            this.m_upButton.Size = new System.Drawing.Size(24, 25);
            this.m_upButton.TabIndex = 14;
            this.m_upButton.Click += new System.EventHandler(this.OnUpButton_Click);
            // 
            // m_downButton
            // 
            this.m_downButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_downButton.Location = new System.Drawing.Point(383, 255);
            this.m_downButton.Name = "m_downButton";
            this.m_downButton.Size = new System.Drawing.Size(24, 25);
            this.m_downButton.TabIndex = 15;
            this.m_downButton.Click += new System.EventHandler(this.OnDownButton_Click);
            // 
            // m_editButton
            // 
            this.m_editButton.AllowDrop = true;
            this.m_editButton.Enabled = false;
            this.m_editButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_editButton.Location = new System.Drawing.Point(135, 316);
            this.m_editButton.Name = "m_editButton";
            this.m_editButton.Size = new System.Drawing.Size(75, 25);
            this.m_editButton.TabIndex = 11;
            this.m_editButton.Text = "&Edit...";
            this.m_editButton.Click += new System.EventHandler(this.OnEditButtonClick);
            // 
            // m_addButton
            // 
            this.m_addButton.AllowDrop = true;
            this.m_addButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_addButton.Location = new System.Drawing.Point(216, 316);
            this.m_addButton.Name = "m_addButton";
            this.m_addButton.Size = new System.Drawing.Size(75, 25);
            this.m_addButton.TabIndex = 12;
            this.m_addButton.Text = "&Add...";
            this.m_addButton.Click += new System.EventHandler(this.OnAddButtonClick);
            // 
            // m_removeButton
            // 
            this.m_removeButton.Enabled = false;
            this.m_removeButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_removeButton.Location = new System.Drawing.Point(297, 316);
            this.m_removeButton.Name = "m_removeButton";
            this.m_removeButton.Size = new System.Drawing.Size(75, 25);
            this.m_removeButton.TabIndex = 13;
            this.m_removeButton.Text = "&Remove";
            this.m_removeButton.Click += new System.EventHandler(this.OnRemoveButton_Click);
            // 
            // m_packageMethodsLabel
            // 
            this.m_packageMethodsLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_packageMethodsLabel.Location = new System.Drawing.Point(12, 165);
            this.m_packageMethodsLabel.Name = "m_packageMethodsLabel";
            this.m_packageMethodsLabel.Size = new System.Drawing.Size(216, 22);
            this.m_packageMethodsLabel.TabIndex = 9;
            this.m_packageMethodsLabel.Text = "Methods:";
            this.m_packageMethodsLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_packageMethodsDataGrid
            // 
            this.m_packageMethodsDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_packageMethodsDataGrid.CaptionVisible = false;
            this.m_packageMethodsDataGrid.DataMember = "";
            this.m_packageMethodsDataGrid.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_packageMethodsDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_packageMethodsDataGrid.Location = new System.Drawing.Point(12, 194);
            this.m_packageMethodsDataGrid.Name = "m_packageMethodsDataGrid";
            this.m_packageMethodsDataGrid.Size = new System.Drawing.Size(360, 116);
            this.m_packageMethodsDataGrid.TabIndex = 10;
            this.m_packageMethodsDataGrid.CurrentCellChanged += new System.EventHandler(this.OnDgCurrentCellChanged);
            // 
            // m_previewSqlButton
            // 
            this.m_previewSqlButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_previewSqlButton.Location = new System.Drawing.Point(12, 353);
            this.m_previewSqlButton.Name = "m_previewSqlButton";
            this.m_previewSqlButton.Size = new System.Drawing.Size(168, 25);
            this.m_previewSqlButton.TabIndex = 16;
            this.m_previewSqlButton.Text = "&Preview SQL >>";
            this.m_previewSqlButton.Click += new System.EventHandler(this.OnPreviewSqlButton_Click);
            // 
            // m_ok
            // 
            this.m_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_ok.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ok.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_ok.Location = new System.Drawing.Point(135, 389);
            this.m_ok.Name = "m_ok";
            this.m_ok.Size = new System.Drawing.Size(75, 25);
            this.m_ok.TabIndex = 17;
            this.m_ok.Text = "OK";
            // 
            // m_cancel
            // 
            this.m_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_cancel.Location = new System.Drawing.Point(216, 389);
            this.m_cancel.Name = "m_cancel";
            this.m_cancel.Size = new System.Drawing.Size(75, 25);
            this.m_cancel.TabIndex = 18;
            this.m_cancel.Text = "&Cancel";
            // 
            // m_help
            // 
            this.m_help.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_help.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_help.Location = new System.Drawing.Point(297, 389);
            this.m_help.Name = "m_help";
            this.m_help.Size = new System.Drawing.Size(75, 25);
            this.m_help.TabIndex = 19;
            this.m_help.Text = "&Help";
            this.m_help.Click += new System.EventHandler(this.OnHelpButton_Click);
            // 
            // m_methodDataSet
            // 
            this.m_methodDataSet.DataSetName = "m_methodDataSet";
            this.m_methodDataSet.Locale = new System.Globalization.CultureInfo("en-US");
            this.m_methodDataSet.Tables.AddRange(new System.Data.DataTable[] {
                                                                                 this.m_methodTable});
            // 
            // m_methodTable
            // 
            this.m_methodTable.Columns.AddRange(new System.Data.DataColumn[] {
                                                                                 this.m_methodNameColumn,
                                                                                 this.m_methodTypeColumn});
            this.m_methodTable.TableName = "m_methodTable";
            // 
            // m_methodNameColumn
            // 
            this.m_methodNameColumn.ColumnName = "Name";
            // 
            // m_methodTypeColumn
            // 
            this.m_methodTypeColumn.ColumnName = "Type";
            // 
            // OracleUIVPackageDialog
            // 
            this.AcceptButton = this.m_ok;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.m_cancel;
            this.ClientSize = new System.Drawing.Size(418, 425);
            this.Controls.Add(this.m_schemaNameLabel);
            this.Controls.Add(this.m_packageNameLabel);
            this.Controls.Add(this.m_packageNameTextBox);
            this.Controls.Add(this.m_authidLabel);
            this.Controls.Add(this.m_schemaNameComboBox);
            this.Controls.Add(this.m_authidComboBox);
            this.Controls.Add(this.m_addMethodsLabel);
            this.Controls.Add(this.m_packageMethodsLabel);
            this.Controls.Add(this.m_packageMethodsDataGrid);
            this.Controls.Add(this.m_upButton);
            this.Controls.Add(this.m_downButton);
            this.Controls.Add(this.m_editButton);
            this.Controls.Add(this.m_addButton);
            this.Controls.Add(this.m_removeButton);
            this.Controls.Add(this.m_previewSqlButton);
            this.Controls.Add(this.m_ok);
            this.Controls.Add(this.m_cancel);
            this.Controls.Add(this.m_help);
            this.Controls.Add(this.m_createPkgBodyCheckBox);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVPackageDialog";
            this.Text = "New Package";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Dialog_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_packageMethodsDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_methodDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_methodTable)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens a blank method dialog (null means no existing method) and, only on OK, appends the
        /// result. The arrow buttons are refreshed here only when no row was selected before the
        /// add.
        /// </summary>
        private void OnAddButtonClick(object sender, EventArgs e)
        {
            bool enableDisableUpdowButton = false;
            if (m_packageMethodsDataGrid.CurrentRowIndex == -1)
            {
                enableDisableUpdowButton = true;
            }
            //Now show the Method Dialog
            OracleUILMethodDialog uilMtdDialog = m_uilPkgDialog.CreateNewOracleUILMethodDialog(null);
            OracleUIVMethodDialog vMtdDialog = new OracleUIVMethodDialog(uilMtdDialog);
            // The dialog is modal with this form as owner; its model object is still read after
            // the dialog has closed.
            DialogResult retVal = vMtdDialog.ShowDialog(this);

            if (DialogResult.OK == retVal)
            {
                AddMethod(uilMtdDialog.PackageMethod);
            }

            // The dialog is disposed whether or not OK was chosen.
            vMtdDialog.Dispose();
            vMtdDialog = null;
            uilMtdDialog = null;

            if (enableDisableUpdowButton)
            {
                EnableDisableMoveBtn(m_packageMethodsDataGrid, m_upButton, m_downButton);
            }
        }

        private void OnRemoveButton_Click(object sender, EventArgs e)
        {
            bool enableDisablemoveButton = false;

            //if the current row is the last row in the grid AND the 
            //grid has just one row then we need to refresh 
            if ((m_packageMethodsDataGrid.CurrentRowIndex + 1 != m_methodDataSet.Tables["m_methodTable"].Rows.Count) ||
                (m_packageMethodsDataGrid.CurrentRowIndex == 0 && m_methodDataSet.Tables["m_methodTable"].Rows.Count == 1))
            {
                enableDisablemoveButton = true;
            }

            RemoveMethod();

            //after removing the method from the grid we need to enable 
            //proper button and move the focus to that button
            if (m_packageMethodsDataGrid.CurrentRowIndex < 0)
            {
                m_addButton.Focus();
            }
            else
            {
                m_removeButton.Focus();

            }
            if (enableDisablemoveButton)
            {
                EnableDisableMoveBtn(m_packageMethodsDataGrid, m_upButton, m_downButton);
            }
        }

        /// <summary>
        /// Opens the method dialog pre-filled with the selected method. On OK, the old method is
        /// removed and EditMethod inserts the new one at the same index, so the list length does
        /// not change. Exceptions are written to the activity log and otherwise swallowed.
        /// </summary>
        private void OnEditButtonClick(object sender, EventArgs e)
        {
            try
            {
                int spec_num = m_packageMethodsDataGrid.CurrentRowIndex;

                DataRowCollection rows = m_methodDataSet.Tables["m_methodTable"].Rows;

                if (0 <= spec_num && spec_num < rows.Count)
                {
                    //Flush the table so that data in the grid doesn't hold deleted rows.
                    m_methodDataSet.Tables["m_methodTable"].AcceptChanges();
                    PackageMethod pkgMethod = m_uilPkgDialog.GetPackageMethod(spec_num);
                    OracleUILMethodDialog uilMtdDialog = m_uilPkgDialog.CreateNewOracleUILMethodDialog(pkgMethod);

                    OracleUIVMethodDialog vMtdDialog = new OracleUIVMethodDialog(uilMtdDialog);
                    DialogResult retVal = vMtdDialog.ShowDialog(this);

                    if (DialogResult.OK == retVal)
                    {
                        // Removing before EditMethod inserts keeps the method list the same length
                        // as the table.
                        m_uilPkgDialog.RemovePackageMethod(spec_num);
                        EditMethod(uilMtdDialog.PackageMethod, rows[spec_num]);
                    }
                }
            }
            catch (System.Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVPackageDialog.OnEditButtonClick",
                    "Exception when launching edit method dialog to modify the selected package method signature",
                    0,
                    ex);
            }
        }

        /// <summary>
        /// Normalizes the typed package name by parsing and then formatting it, stores it on
        /// m_uilPkgDialog and writes it back to the box. On failure it logs, shows a warning and
        /// Undo restores the box's previous text; e.Cancel is never set, so focus can still leave
        /// the box.
        /// </summary>
        private void OnPackageNameTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.TextBox txtBox = sender as System.Windows.Forms.TextBox;
            string sPackageName = null;
            try
            {
                OracleUIVHelper.ParseIdentifier(txtBox.Text, out sPackageName, true);
                sPackageName = OracleUIVHelper.FormatIdentifier(sPackageName);
                m_uilPkgDialog.PackageName = sPackageName;
                if (m_createPkgBodyCheckBox.Checked)
                {
                    m_uilPkgDialog.PackageName = sPackageName;
                }
                txtBox.Text = sPackageName;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVPackageDialog.OnPackageNameTextBox_Validating",
                    string.Format("Exception when parsing and formatting package name. Invalid value {0} specified", txtBox.Text),
                    0,
                    ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    this.Text,
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), txtBox.Text),
                    (uint)0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);
                txtBox.Undo();
            }
        }

        private void OnUpButton_Click(object sender, EventArgs e)
        {
            MoveCurrentRow(true);
        }

        private void OnDownButton_Click(object sender, EventArgs e)
        {
            MoveCurrentRow(false);
        }

        private void OnAuthIdComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With a DropDownList combo box, Text is the selected item, either CURRENT_USER or
            // DEFINER.
            m_uilPkgDialog.AuthenticationID = m_authidComboBox.Text;
        }

        private void OnPreviewSqlButton_Click(object sender, EventArgs e)
        {
            // The checkbox state tells the preview whether to include the package body.
            m_uilPkgDialog.DisplayPreviewSqlDialog(m_createPkgBodyCheckBox.Checked);
        }

        private void OnHelpButton_Click(object sender, EventArgs e)
        {
            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.Packages.Package_Designer");
            }
            catch (System.Exception exp)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVPackageDialog.OnHelpButton_Click",
                    "Exception when launching help for the package dialog by clicking the help button",
                    0,
                    exp);
            }
        }

        private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
        {
            try
            {
                // Uses the same help keyword as the Help button.
                DisplayF1Help("Oracle.ODT.VSDevTools.Packages.Package_Designer");
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp);
                // Handled is left false on failure so that default help processing can still run;
                // it is set to true only after help was shown.
                e.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVPackageDialog.OnHelpButtonRequested",
                    "Exception when launching F1 help for the package dialog",
                    0,
                    exp);
                return;
            }
            e.Handled = true;
        }

        private void OnSchemaNameComboBox_SelectedIndexChanged(object o, EventArgs e)
        {
            // A negative index means the selection was cleared; there is nothing to store.
            if (((ComboBox)o).SelectedIndex < 0)
            {
                return;
            }

            // ParseIdentifier writes its result back into this same variable through out.
            String sSchemaname = (string)((ComboBox)o).SelectedItem;

            //get the actual name
            try
            {
                //we have to still run the following just to check
                OracleUIVHelper.ParseIdentifier(sSchemaname, out sSchemaname);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                    "OracleUIVPackageDialog.OnSchemaNameTextBox_SelectedIndexChanged",
                                                    string.Format("Exception when parsing schema name.Invalid value {0} specified", sSchemaname),
                                                    0,
                                                    ex);
                //don't update the UIL if we are here
                return;

            }

            // With PreserveCase set, the parsed name is stored as is; otherwise it is wrapped in
            // double quotes, for example SALES becomes "SALES" with the quotes included.
            if (m_uilPkgDialog.PreserveCase)
            {
                m_uilPkgDialog.OwnerSchemaName = sSchemaname;
            }
            else
            {
                m_uilPkgDialog.OwnerSchemaName = "\"" + sSchemaname + "\"";
            }
        }

        /// <summary>
        /// Closing with OK attempts to create the package, with or without a body depending on the
        /// checkbox. If CreatePackageInDB returns false, closing is cancelled so the user can
        /// correct the input. Any other close result does no database work.
        /// </summary>
        private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = false;
            if (DialogResult == DialogResult.OK  &&
                (! m_uilPkgDialog.CreatePackageInDB (m_createPkgBodyCheckBox.Checked)))
            {
                e.Cancel = true;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// CreateNewPackage must run first because PackageName, OwnerSchemaName and
        /// AuthenticationID are read from the new package below; the body is created with that
        /// default name, and the grid is bound before the name is shown.
        /// </summary>
        private void SetDefaultValues()
        {
            //create new package object with default values
            m_uilPkgDialog.CreateNewPackage();

            m_createPkgBodyCheckBox.Checked = true;
            m_uilPkgDialog.CreateNewPackageBody(m_uilPkgDialog.PackageName);

            OracleUIVHelper.InitializeSchemaComboBox(m_schemaNameComboBox, 
                                                     m_uilPkgDialog.UserSchemaNames, 
                                                     true, 
                                                     m_uilPkgDialog.OwnerSchemaName, 
                                                     m_uilPkgDialog.PreserveCase); 
            // Selecting the item raises SelectedIndexChanged, which writes the same value back to
            // AuthenticationID.
            m_authidComboBox.SelectedItem = m_uilPkgDialog.AuthenticationID;
            InitDataGrid();
            // Setting Text in code does not raise Validating; the name is parsed only when the
            // user leaves the box.
            m_packageNameTextBox.Text = m_uilPkgDialog.PackageName;
        }

        /// <summary>
        /// Enables Up when a row above the selection exists and Down when a row below it exists.
        /// For example, with 3 rows: index 0 enables only Down, index 2 enables only Up, and a
        /// single row disables both. No selection (-1) disables both.
        /// </summary>
        private void EnableDisableMoveBtn(System.Windows.Forms.DataGrid gridofparam, System.Windows.Forms.Button upbtn, System.Windows.Forms.Button downbtn)
        {
            int index = gridofparam.CurrentRowIndex;

            // Disable down and up buttons if there is no selected row.
            if (index == -1)
            {
                upbtn.Enabled = false;
                downbtn.Enabled = false;
                return;
            }

            // Disable down button if selected index is last row
            // (must check number of non-deleted rows in table, not table rows.)
            DataRowCollection rows = m_methodDataSet.Tables["m_methodTable"].Rows;
            // Only rows not in the Deleted state are counted, so rows marked Deleted do not make
            // Down look available.
            int numRows = 0;
            foreach(DataRow row in rows)
            {
                if (row.RowState != DataRowState.Deleted)
                    numRows++;
            }

            if (index + 1 < numRows)
            {
                downbtn.Enabled = true;
            }
            else
            {
                downbtn.Enabled = false;
            }

            // Disable up button if selected index is first row
            if ((index - 1) >= 0)
            {
                upbtn.Enabled = true;
            }
            else
            {
                upbtn.Enabled = false;
            }
        }

        private void OnDgCurrentCellChanged(object sender, EventArgs e)
        {
            // Runs on every change of the current cell, including mouse clicks and selection
            // changes made in code, so the arrows track the selected row.
            EnableDisableMoveBtn(m_packageMethodsDataGrid, m_upButton, m_downButton);
        }

        #endregion
    }
}
