/*
 * Runs the Columns page of an import-table wizard. The user picks one of the selected destination
 * tables, sees its columns in a grid, sets primary-key and nullable flags, and chooses each
 * column's destination type and type parameters. Init loads the type list once and binds the
 * provider schema, InitializeControls fills the table combo and the grid and attaches the event
 * handlers, and Save writes back the column being edited and detaches those handlers. Edits land
 * in OracleUILImpTblDataRow objects reached through the grid's DataView: check boxes write through
 * data binding, the type combo updates the row at once, and SaveSelectedColumn parses the
 * parameter boxes back when the selected row, the table or the page changes. m_selectedRowIndex
 * and m_selectedTable record what is being edited, so the right row is saved before the view moves
 * on.
 */
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Collections;
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
// Visual Page of Import Table Wizard for "Columns"
internal class OracleUIVImpTblColumnsPanel : OracleUIVImpTblDynamicPanel
{
//--------------------------------------------------------------------
// private
//--------------------------------------------------------------------
    private static readonly int     s_pageMarginY = 10;                 // y gap
    /// <summary>
    /// Layout sizes in pixels. OnSizeChanged combines them into the page geometry, and the two
    /// check-box widths also serve as the minimum widths of the check-box grid columns.
    /// </summary>
    private static readonly int     s_tablesGapY = 3;                   // y gap 
    private static readonly int     s_columnsViewGapY = 8;              // y gap
    private static readonly int     s_tablesHeight = 13;                // height
    private static readonly int     s_columnPropertyWidth = 180;        // width
    private static readonly int     s_columnPropertyMarginX = 13;       // x gap
    private static readonly int     s_nulllableColumnWidth = 45;        // width of the nullable checkbox
    private static readonly int     s_primaryKeyColumnWidth = 55;       // width of the pk checkbox
    private static readonly int     s_tableDetailsMarginX = 10;         // x gap
    private static readonly int     s_tableDetailsMarginY = 10;         // y gap
    private static readonly int     s_tableDetailsBottomGapY = 5;       // y gap
    private static readonly int     s_columnsViewGapX = 10;             // x gap

    /// <summary>
    /// Localized captions. The name, type and source-type strings are also used as the Name of
    /// their grid columns, so lookups such as Cells[s_columnNameName] only work while these match
    /// what CreateTableColumnsView assigned.
    /// </summary>
    private static readonly string    s_columnNameName = OracleSVCRes.GetString(OracleRESStr.CaptionName);
    private static readonly string    s_columnTypeName = OracleSVCRes.GetString(OracleRESStr.PropNameType);
    private static readonly string    s_srcColumnTypeName = OracleSVCRes.GetString(OracleRESStr.PropNameSourceColumnType);
    private static readonly string    s_columnAllowNullName = OracleSVCRes.GetString(OracleRESStr.PropNameAllowsNull);
    private static readonly string    s_columnPrimaryKeyName = OracleSVCRes.GetString(OracleRESStr.PropNamePrimaryKey);

    /// <summary>
    /// Table picker and the frame that holds the grid panel and the column property panel;
    /// OnSizeChanged positions all of them.
    /// </summary>
    private Label                   m_tablesLabel;
    private ComboBox                m_tables;
    private Panel                   m_tableDetailsPanel;
    private Panel                   m_columnsDetailPanel;

    private Panel                   m_columnPropertyPanel;
    private GroupBox                m_columnPropertyGroupBox;
    private Label                   m_columnTypeLabel;
    /// <summary>
    /// Shows the selected column's name; it is set from the grid on each selection and is never
    /// written back.
    /// </summary>
    private TextBox                 m_columnNameTextBox;
    private Label                   m_columnNameLabel;
    /// <summary>
    /// Two shared parameter boxes whose meaning depends on the column type: length for character
    /// and LOB types, precision and scale for NUMBER, day and fractional-second precision for
    /// INTERVAL DAY TO SECOND, schema name and root element for XMLTYPE.
    /// </summary>
    private TextBox                 m_columnTypeParameterTextBox2;
    private TextBox                 m_columnTypeParameterTextBox1;
    private Label                   m_columnTypeScaleLabel;
    private Label                   m_columnTypePrecisionLabel;
    /// <summary>
    /// Alternative captions placed at the same spot as the precision or scale label;
    /// RefreshColumnTypeParameters shows only those that fit the current type, so the stacked
    /// labels never show together.
    /// </summary>
    private Label                   m_columnTypeYearPrecisionLabel;
    private Label                   m_columnTypeDayPrecisionLabel;
    private Label                   m_columnTypeIDSFracSecPrecisionLabel;
    private Label                   m_columnTypeTSFracSecPrecisionLabel;
    private Label                   m_columnTypeLengthLabel;
    private Label                   m_columnTypeLengthSemanticsLabel;
    private Label                   m_columnTypeXMLSchemaNameLabel;
    private Label                   m_columnTypeXMLRootElementLabel;
    /// <summary>
    /// Sits on top of the second parameter box and is shown in its place for character types; its
    /// SelectedIndex is the value stored as the row's LengthSemantics.
    /// </summary>
    private ComboBox                m_columnTypeLengthSemanticsComboBox;
    private OmoTypeComboBox         m_columnTypeComboBox;

    /// <summary>
    /// Grid of the current table's columns, created by CreateTableColumnsView and bound to a
    /// DataView from the provider schema.
    /// </summary>
    private DataGridView            m_columnsView;

    /// <summary>
    /// Shared by every instance of the page and bound to the grid when no tables are selected, so
    /// the grid still has a data source.
    /// </summary>
    private static readonly OracleUILImpTblDataTable s_dummyTable = OracleUILImpTblDataTable.CreateTable();

    private OracleUILImpTblSchema   m_providerSchema;       // the current provider's schema
    /// <summary>
    /// Guards Init so that the supported type list is loaded into the type combo only on the first
    /// visit to the page.
    /// </summary>
    private bool                    m_bInitTypes;
    private Hashtable               m_supportedDataTypes;
    /// <summary>
    /// Grid index of the row whose parameters are in the edit boxes, or -1 for none.
    /// SaveSelectedColumn uses it as an index into the DataView. This works because every grid
    /// column is NotSortable, so grid order and view order stay the same.
    /// </summary>
    private int                     m_selectedRowIndex;
    /// <summary>
    /// Destination name of the table now shown. A non-null value tells OnTablesSelectedIndexChanged
    /// that a column edit is pending and must be saved before another table is loaded.
    /// </summary>
    private String                  m_selectedTable;

//--------------------------------------------------------------------
// Protected/Friend
//--------------------------------------------------------------------
    internal OracleUIVImpTblColumnsPanel(OracleUILImpTblWizard uilImpTblWizard)
        : base(uilImpTblWizard)
    {
        m_providerSchema = null;

        // Creates m_columnsView before InitializeComponent2 runs, because InitializeComponent2
        // docks the grid into its panel and would find no grid if the order were reversed.
        CreateTableColumnsView();               // define columns for DataGridView

        InitializeComponent2();
        // Type loading is left to the first Init call, when the wizard's SupportedDataTypes can be
        // read.
        m_bInitTypes = false;
    }

    /// <summary>
    /// Rebinds the page to the wizard's provider schema, then clears and rebuilds the controls.
    /// </summary>
    internal void InitializeProvider(OracleUILImpTblSchema providerSchema)
    {
        // A new schema replaces the held one only when none is held yet or its connection name
        // differs. With the same connection the existing schema object stays in use, with whatever
        // was already written into its rows.
        if (m_providerSchema == null || !string.Equals(providerSchema.SEConnectionName, m_providerSchema.SEConnectionName))
        {
            m_providerSchema = providerSchema;
        }

        // The controls stay disabled until InitializeControls finds at least one selected table
        // and enables them again.
        DisableControls();
        string selectedTableName = m_tables.Text;

        // Returns the table combo to an empty, unbound state so that InitializeControls can bind a
        // fresh list of names.
        m_tables.SelectedIndex = -1;
        m_tables.DataSource = null;
        m_tables.SelectedIndex = -1;
        m_tables.Items.Clear();
        // Clears what was shown for the previous column before the new binding fills the boxes
        // again.
        m_columnNameTextBox.Text = "";
        m_columnTypeComboBox.SelectedIndex = 0;

        InitializeControls();
    }

    internal void InitializeControls()
    {
        // Maps each selected source table name (key) to its destination name (value). Keys and
        // values of a SortedList share one order, so combo index i always refers to the pair
        // Keys[i] and Values[i].
        SortedList<String, String> srcAndDestTableNameList = m_providerSchema.GetSelectedSrcAndDestTables();

        if (0 < srcAndDestTableNameList.Count)
        {
            // The handler is attached before DataSource and SelectedIndex are assigned, so those
            // assignments can already run OnTablesSelectedIndexChanged. m_selectedTable is still
            // null at that point, so nothing is saved.
            m_tables.SelectedIndexChanged += new EventHandler(OnTablesSelectedIndexChanged);
            String[] items = new String[srcAndDestTableNameList.Count];
            srcAndDestTableNameList.Values.CopyTo(items, 0);
            m_tables.DataSource = items;
            // The first destination table is shown by default; the combo lists destination names
            // only.
            m_tables.SelectedIndex = 0;
            // Records the shown table so that the next table switch saves the edited column first.
            m_selectedTable = srcAndDestTableNameList.Values[0].ToString();

            // RowsAdded and SelectionChanged are attached before the grid is bound, so the bound
            // rows get their check-box locks and the first selected row is loaded into the
            // property panel. SaveSelectedColumn returns early then, because m_selectedRowIndex is
            // still -1.
            m_columnsView.RowsAdded += new DataGridViewRowsAddedEventHandler(OnColumnsViewRowsAdded);
            m_columnsView.SelectionChanged += new EventHandler(OnColumnsViewSelectionChanged);
            // Binds the grid to the view of the first source/destination pair, using the key and
            // value at index 0 to match the combo's first entry.
            m_columnsView.DataSource = m_providerSchema.GetSourceTableViewFromSrcAndDestName(srcAndDestTableNameList.Keys[0], srcAndDestTableNameList.Values[0]);
            // Attached after binding, so the binding does not run the primary-key/nullable
            // dependency; OnColumnsViewRowsAdded has already set those locks for the new rows.
            m_columnsView.CellValueChanged += new DataGridViewCellEventHandler(OnColumnsViewCellValueChanged);
            m_columnsView.CurrentCellDirtyStateChanged += new EventHandler(OnColumnsViewCurrentCellDirtyStateChanged);
            // Three type-combo events share one write-back step, so a type reaches the row whether
            // it is picked from the list, typed, or left by moving focus away.
            m_columnTypeComboBox.SelectedIndexChanged += new EventHandler(OnColumnTypeComboBoxSelectedIndexChanged);
            m_columnTypeComboBox.TextChanged += new EventHandler(OnColumnTypeTextChanged);
            m_columnTypeComboBox.LostFocus += new EventHandler(OnColumnTypeLostFocus);
            // Save removes every handler added in this branch.
            EnableControls();
        }
        else
        {
            // No selected tables: the combo gets an empty array and the grid the shared dummy
            // table, and the controls stay disabled.
            m_tables.DataSource = new String[0];
            m_columnsView.DataSource = s_dummyTable;
        }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        int pageWidth, pageHeight, columnsViewWidth;
        int tablesY, titleWidth, titleHeight, titleY;
        int tableDetailsY, tableDetailsHeight;

        // Layout is recomputed from the content panel's client size on every resize and replaces
        // the fixed positions set in InitializeComponent2.
        pageWidth = m_pContent.ClientSize.Width;
        pageHeight = m_pContent.ClientSize.Height;
        tablesY = 0;
        // The table combo takes a third of the page width; for a 500-pixel page that is 166
        // pixels.
        titleWidth = pageWidth / 3;
        titleHeight = s_tablesHeight;
        // The label sits 10 pixels below the top and the combo 3 pixels under the label.
        m_tablesLabel.Location = new Point(0, s_pageMarginY);
        m_tables.Location = new Point(0, m_tablesLabel.Bottom + s_tablesGapY);
        m_tables.Size = new Size(titleWidth, titleHeight);
        // The details frame starts 8 pixels below the table combo and fills the rest of the page
        // down to a 5-pixel bottom gap.
        titleY = m_tables.Bottom + s_columnsViewGapY;

        tableDetailsY = titleY;
        // For a 300-pixel page with the frame starting at y = 45, the height is 300 - 45 - 5 =
        // 250.
        tableDetailsHeight = m_pContent.ClientSize.Height - tableDetailsY  - s_tableDetailsBottomGapY;
        m_tableDetailsPanel.Location = new Point(0, tableDetailsY);
        m_tableDetailsPanel.Size = new Size(m_pContent.ClientSize.Width, tableDetailsHeight);
        // The grid panel takes the width left after the fixed 180-pixel property panel, two
        // 10-pixel outer margins and the 10-pixel gap between them. For a 496-pixel client width
        // this gives 496 - 180 - 20 - 10 = 286.
        columnsViewWidth = m_tableDetailsPanel.ClientSize.Width - s_columnPropertyWidth - s_tableDetailsMarginX * 2 - s_columnsViewGapX;
        m_columnsDetailPanel.Location = new Point(s_tableDetailsMarginX, s_tableDetailsMarginY);
        // The grid panel is inset 10 pixels from the frame's top-left corner and keeps a 10-pixel
        // margin at the bottom as well.
        m_columnsDetailPanel.Size = new Size(columnsViewWidth, m_tableDetailsPanel.ClientSize.Height - s_tableDetailsMarginY * 2);

        // The property panel starts one gap to the right of the grid panel, at 10 + 286 + 10 = 306
        // in that example. It is 180 pixels wide and ends at 486, which leaves the 10-pixel right
        // margin, and it has the same top and height as the grid panel.
        m_columnPropertyPanel.Location = new Point(m_columnsDetailPanel.Location.X + m_columnsDetailPanel.Width + s_columnsViewGapX, m_columnsDetailPanel.Location.Y);
        m_columnPropertyPanel.Size = new Size(s_columnPropertyWidth, m_columnsDetailPanel.Height);
    }

    /// <summary>
    /// Runs each time the wizard shows this page: the type list is loaded once, then the current
    /// provider schema is bound again.
    /// </summary>
    internal override void Init()
    {
        if (!m_bInitTypes)
        {
            m_supportedDataTypes = m_uilImpTblWizard.SupportedDataTypes;
            // Fills the type combo from the wizard's supported data types; GetSelectedOmoDbType
            // later reads its selection back as a DataBaseType.
            m_columnTypeComboBox.Initialize(m_uilImpTblWizard.SupportedDataTypes);
            m_bInitTypes = true;
        }
        // The wizard's selected schema is read again on every visit, so a different provider
        // chosen on an earlier page is picked up here.
        InitializeProvider(m_uilImpTblWizard.SelectedProviderSchema);
        // Keyboard focus starts on the table picker.
        ActiveControl = m_tables;
    }

    /// <summary>
    /// Writes back the column being edited and detaches all the handlers InitializeControls
    /// attached, leaving the page ready for the next Init.
    /// </summary>
    internal override void Save()
    {
        // save the table columns to the provider schema

        string selectedTable = m_tables.SelectedItem as string;
        // A null SelectedItem means the combo holds no tables, so no parameter boxes are in use
        // and nothing is saved.
        if (selectedTable != null)
        {
            // save the currently selected column
            SaveSelectedColumn();
        }

        // Delegates compare equal by target and method, so removing a new delegate for the same
        // method detaches the one added in InitializeControls.
        m_tables.SelectedIndexChanged -= new EventHandler(OnTablesSelectedIndexChanged);
        m_columnsView.SelectionChanged -= new EventHandler(OnColumnsViewSelectionChanged);
        m_columnsView.CellValueChanged -= new DataGridViewCellEventHandler(OnColumnsViewCellValueChanged);
        m_columnsView.CurrentCellDirtyStateChanged -= new EventHandler(OnColumnsViewCurrentCellDirtyStateChanged);
        m_columnsView.RowsAdded -= new DataGridViewRowsAddedEventHandler(OnColumnsViewRowsAdded);
        m_columnTypeComboBox.SelectedIndexChanged -= new EventHandler(OnColumnTypeComboBoxSelectedIndexChanged);
        m_columnTypeComboBox.TextChanged -= new EventHandler(OnColumnTypeTextChanged);
        m_columnTypeComboBox.LostFocus -= new EventHandler(OnColumnTypeLostFocus);

        // The selection is cleared only after SelectionChanged is detached, so clearing it does
        // not save or load the property boxes.
        m_columnsView.ClearSelection();
        // Resets the editing state so that the next visit starts with nothing pending and
        // SaveSelectedColumn returns early.
        m_selectedTable = null;
        m_selectedRowIndex = -1;
    }

    /// <summary>
    /// Moves the property panel from the previously selected column to the newly selected one: it
    /// saves the old row first, then loads the new row's name, type and parameters.
    /// </summary>
    private void OnColumnsViewSelectionChanged(object sender, EventArgs e)
    {
        DataGridView columnsView = (DataGridView)sender;
        DataGridViewSelectedRowCollection selectedRows = columnsView.SelectedRows;
        if (selectedRows.Count > 0)
        {
            // before we change the selection, let's first save off the last selection
            SaveSelectedColumn();

            // FullRowSelect with MultiSelect off guarantees at most one selected row.
            DataGridViewRow selectedRow = selectedRows[0];   // we are in single selection mode
            string columnName = selectedRow.Cells[s_columnNameName].Value as string;
            string columnType = selectedRow.Cells[s_columnTypeName].Value as string;

            m_columnNameTextBox.Text = columnName;
            // Setting the combo text can raise the type-combo handlers, which may reset the
            // parameter boxes to the defaults for that type. The refresh below then reloads the
            // row's stored values, so it has to come after this assignment.
            m_columnTypeComboBox.Text = columnType;

            // The grid row index is used directly as a DataView index; without sorting, both
            // follow the same order.
            OracleUILImpTblDataRow tableColumn = ((DataView)columnsView.DataSource)[selectedRow.Index].Row as OracleUILImpTblDataRow;
            DataBaseType selectedOmoDbType = (DataBaseType)tableColumn.ColumnDbType;

            // Passes false and the row so that the boxes show the stored length, precision, scale
            // or XML settings rather than defaults.
            RefreshColumnTypeParameters(selectedOmoDbType, false, tableColumn);

            // Recorded last, so that the save at the top of this handler always targets the row
            // that was selected before.
            m_selectedRowIndex = selectedRow.Index;

        }
    }

    /// <summary>
    /// A check-box edit normally stays uncommitted until the cell loses focus. Committing on the
    /// dirty-state change raises CellValueChanged at the moment of the click, so the dependent
    /// check box is locked or unlocked at once.
    /// </summary>
    protected void OnColumnsViewCurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
        // Need to commit edit immediately in order for the property page's change event to be fired        
        if (m_columnsView.IsCurrentCellDirty)
        {
            m_columnsView.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }

    /// <summary>
    /// Keeps the primary-key and nullable check boxes of one row exclusive: while one is checked,
    /// the other cannot be changed.
    /// </summary>
    protected void OnColumnsViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        // dependency for the column check box
        DataGridViewRow row = m_columnsView.Rows[e.RowIndex];
        // Example: checking the primary-key box locks that row's nullable cell; unchecking it
        // unlocks the cell again. To make a nullable column a key, the user must first clear its
        // nullable box.
        if (ImpTblTableDEF.COLUMNISPK == m_columnsView.Columns[e.ColumnIndex].Name)
        {   // Primary Key check box
            Boolean isPK = (Boolean)row.Cells[ImpTblTableDEF.COLUMNISPK].Value;
            if (isPK)
            {   // by setting the value > then block setting the dependency 
                row.Cells[ImpTblTableDEF.COLUMNISNULLABLE].ReadOnly = true;
            }
            else
            {
                row.Cells[ImpTblTableDEF.COLUMNISNULLABLE].ReadOnly = false;
            }
            // Repaints the grid so the changed read-only state of the dependent cell is drawn.
            m_columnsView.Invalidate();
        }
        else if (ImpTblTableDEF.COLUMNISNULLABLE == m_columnsView.Columns[e.ColumnIndex].Name)
        {   // Nullable check box
            // This is the mirror case: a checked nullable box locks the primary-key cell, and
            // unchecking it unlocks the cell.
            Boolean isNullable = (Boolean)row.Cells[ImpTblTableDEF.COLUMNISNULLABLE].Value;
            if (isNullable)
            {   // by setting the value > then block setting the dependency 
                row.Cells[ImpTblTableDEF.COLUMNISPK].ReadOnly = true;
            }
            else
            {
                row.Cells[ImpTblTableDEF.COLUMNISPK].ReadOnly = false;
            }
            m_columnsView.Invalidate();
        }
    }

    /// <summary>
    /// Applies the same primary-key/nullable locks to rows created by data binding, because those
    /// rows never pass through CellValueChanged.
    /// </summary>
    private void OnColumnsViewRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
    {
        // make sure the check marks are right
        DataGridViewRowCollection grdViewRows = m_columnsView.Rows;
        int iRowsAdded = e.RowCount;
        // The end is exclusive. For RowIndex 0 and RowCount 4, the loop visits rows 0 to 3.
        int lastRow = e.RowIndex + e.RowCount;
        DataGridViewRow row;
        Boolean isPK, isNullable;
        for (int rowIx = e.RowIndex; rowIx < lastRow; rowIx++)
        {
            row = grdViewRows[rowIx];
            isPK = (Boolean)row.Cells[ImpTblTableDEF.COLUMNISPK].Value;
            isNullable = (Boolean)row.Cells[ImpTblTableDEF.COLUMNISNULLABLE].Value;
            // Both flags are checked on their own. A row bound with both set ends up with both
            // cells read-only.
            if (isPK)
            {   // by setting the value > then block setting the dependency 
                row.Cells[ImpTblTableDEF.COLUMNISNULLABLE].ReadOnly = true;
            }
            else
            {
                row.Cells[ImpTblTableDEF.COLUMNISNULLABLE].ReadOnly = false;
            }
            if (isNullable)
            {   // by setting the value > then block setting the dependency 
                row.Cells[ImpTblTableDEF.COLUMNISPK].ReadOnly = true;
            }
            else
            {
                row.Cells[ImpTblTableDEF.COLUMNISPK].ReadOnly = false;
            }
        }
    }

    private void OnColumnsViewResize(object sender, EventArgs e)
    {
        // do not let the text columns grow too big
        int width = m_columnsView.DisplayRectangle.Width;
        // set the check box columns
        m_columnsView.Columns[ImpTblTableDEF.COLUMNISNULLABLE].Width = s_nulllableColumnWidth;
        m_columnsView.Columns[ImpTblTableDEF.COLUMNISPK].Width = s_primaryKeyColumnWidth;
        int checkBoxPixelsTotal = s_primaryKeyColumnWidth + s_nulllableColumnWidth + 3;  // 3 for borders
        int textColumnPixels = width - checkBoxPixelsTotal;
        // set the text columns
        // the below sets Destination column = 25, and source & type = 30 = 85 in total
        // the above divided by 3 = 28.333, and < 3.5 = 24.28
        int textCellUpperLimit = (int)(textColumnPixels / 3.5);
        m_columnsView.Columns[s_columnTypeName].Width = textCellUpperLimit;
        m_columnsView.Columns[s_srcColumnTypeName].Width = textCellUpperLimit;
        textColumnPixels -= textCellUpperLimit * 2;   // since the source and type have the same size
        m_columnsView.Columns[s_columnNameName].Width = textColumnPixels;
    }

    /// <summary>
    /// Switches the grid to the table picked in the combo. It saves the edited column of the
    /// previous table, then binds the view of the new source/destination pair.
    /// </summary>
    private void OnTablesSelectedIndexChanged(object sender, EventArgs e)
    {
        // save off the column defs of the current table before switching.
        if (m_selectedTable != null)
        {
            // Runs while the grid is still bound to the previous table's view, so the parameters
            // go to the right row.
            SaveSelectedColumn();
        }

        SortedList<String, String> srcAndDestTableNameList = m_providerSchema.GetSelectedSrcAndDestTables();

        String srcTableName, destTableName;

        // The combo index selects the matching pair, because the combo items were copied from
        // Values in SortedList order.
        srcTableName = srcAndDestTableNameList.Keys[m_tables.SelectedIndex];
        destTableName = srcAndDestTableNameList.Values[m_tables.SelectedIndex];

        // Cleared before rebinding, so a selection change raised by the new binding cannot write
        // the old row's parameters into the new table.
        m_selectedRowIndex = -1;
        m_columnNameTextBox.Text = "";
        // Binding a new view adds rows, which runs OnColumnsViewRowsAdded and sets their check-box
        // locks.
        m_columnsView.DataSource = m_providerSchema.GetSourceTableViewFromSrcAndDestName(srcTableName, destTableName);
        // Stores the destination name shown in the combo, not the source name.
        m_selectedTable = destTableName;
    }

    // these events fire whenever there is a tag between the different column elements
    private void OnColumnTypeComboBoxSelectedIndexChanged(object sender, EventArgs e)
    {

        // now save off the column info to the columns data row
        OracleUILImpTblDataRow tableColumn = GetSelectedTableColumn();
        // Null when the grid has no selected row, for example before any table is bound; then
        // nothing is written.
        if (null != tableColumn)
        {
            OmoTypeComboBox typeBox = (OmoTypeComboBox)sender;
            DataBaseType selectedOmoDbType = typeBox.GetSelectedOmoDbType();
            int omoType = (int)selectedOmoDbType;

            // Only a real change of type resets the parameter boxes, and it resets them to that
            // type's defaults. No row is passed because the default branches never read it.
            // Example: switching VARCHAR2 to NUMBER clears both boxes, since the NUMBER defaults
            // are the invalid markers, which show as empty text.
            if (tableColumn.ColumnDbType != omoType)
            {
                tableColumn.ColumnDbType = omoType;
                RefreshColumnTypeParameters(selectedOmoDbType, true, null);
            }
            // For UNDEFINED the user's free text becomes the type name; for a known type the
            // schema supplies the type name for the row.
            if (selectedOmoDbType == DataBaseType.UNDEFINED)
            {
                tableColumn.ColumnTypeName = typeBox.Text;
            }
            else
            {
                tableColumn.ColumnTypeName = m_providerSchema.GetColumnTypeAsString(selectedOmoDbType);
            }
        }
    }

    private void OnColumnTypeTextChanged(object sender, EventArgs e)
    {
        // now save off the column info to the columns data row
        OracleUILImpTblDataRow tableColumn = GetSelectedTableColumn();
        // Same write-back as the selection handler, raised while the user types, so a typed type
        // name updates the row before focus leaves the combo.
        if (null != tableColumn)
        {
            OmoTypeComboBox typeBox = (OmoTypeComboBox)sender;
            DataBaseType selectedOmoDbType = typeBox.GetSelectedOmoDbType();
            int omoType = (int)selectedOmoDbType;

            // The row's type and default parameters change only when the type read from the combo
            // differs from the one stored.
            if (tableColumn.ColumnDbType != omoType)
            {
                tableColumn.ColumnDbType = omoType;
                RefreshColumnTypeParameters(selectedOmoDbType, true, null);
            }

            if (selectedOmoDbType == DataBaseType.UNDEFINED)
            {
                tableColumn.ColumnTypeName = typeBox.Text;
            }
            else
            {
                tableColumn.ColumnTypeName = m_providerSchema.GetColumnTypeAsString(selectedOmoDbType);
            }
        }
    }

    private void OnColumnTypeLostFocus(object sender, EventArgs e)
    {
        // now save off the column info to the columns data row
        OracleUILImpTblDataRow tableColumn = GetSelectedTableColumn();
        // The third trigger of the same write-back, raised when the type combo loses focus, so a
        // type typed and then left is still stored.
        if (null != tableColumn)
        {
            OmoTypeComboBox typeBox = (OmoTypeComboBox)sender;
            DataBaseType selectedOmoDbType = typeBox.GetSelectedOmoDbType();
            int omoType = (int)selectedOmoDbType;

            if (tableColumn.ColumnDbType != omoType)
            {
                tableColumn.ColumnDbType = omoType;
                RefreshColumnTypeParameters(selectedOmoDbType, true, null);
            }
            if (selectedOmoDbType == DataBaseType.UNDEFINED)
            {
                tableColumn.ColumnTypeName = typeBox.Text;
            }
            else
            {
                tableColumn.ColumnTypeName = m_providerSchema.GetColumnTypeAsString(selectedOmoDbType);
            }
        }
    }
    /// <summary>
    /// Builds the controls with fixed starting positions, nests the panels, and adds the page's
    /// controls to the base page's content panel.
    /// </summary>
    private void InitializeComponent2()
    {
        // Starts with nothing selected, so the first SaveSelectedColumn or table switch has
        // nothing to write.
        m_selectedRowIndex = -1;
        m_selectedTable = null;
        this.m_tablesLabel = new System.Windows.Forms.Label();
        this.m_tables = new System.Windows.Forms.ComboBox();
        this.m_tableDetailsPanel = new System.Windows.Forms.Panel();
        this.m_columnPropertyPanel = new System.Windows.Forms.Panel();
        this.m_columnPropertyGroupBox = new System.Windows.Forms.GroupBox();
        this.m_columnTypeParameterTextBox2 = new System.Windows.Forms.TextBox();
        this.m_columnTypeParameterTextBox1 = new System.Windows.Forms.TextBox();
        this.m_columnTypeScaleLabel = new System.Windows.Forms.Label();
        this.m_columnTypePrecisionLabel = new System.Windows.Forms.Label();
        this.m_columnTypeLabel = new System.Windows.Forms.Label();    
        this.m_columnTypeYearPrecisionLabel = new System.Windows.Forms.Label();
        this.m_columnTypeDayPrecisionLabel = new System.Windows.Forms.Label();
        this.m_columnTypeIDSFracSecPrecisionLabel = new System.Windows.Forms.Label();
        this.m_columnTypeTSFracSecPrecisionLabel = new System.Windows.Forms.Label();
        this.m_columnTypeLengthLabel = new System.Windows.Forms.Label();
        this.m_columnTypeLengthSemanticsLabel = new System.Windows.Forms.Label();
        this.m_columnTypeXMLSchemaNameLabel = new System.Windows.Forms.Label();
        this.m_columnTypeXMLRootElementLabel = new System.Windows.Forms.Label();
        this.m_columnTypeComboBox = new OmoTypeComboBox();
        this.m_columnTypeLengthSemanticsComboBox = new OmoTypeComboBox();
        this.m_columnNameTextBox = new System.Windows.Forms.TextBox();
        this.m_columnNameLabel = new System.Windows.Forms.Label();
        this.m_columnsDetailPanel = new System.Windows.Forms.Panel();
        // Layout is suspended while the controls are added and placed, and resumed at the end of
        // this method.
        this.m_tableDetailsPanel.SuspendLayout();
        this.m_columnPropertyPanel.SuspendLayout();
        this.m_columnPropertyGroupBox.SuspendLayout();
        this.SuspendLayout();
        // 
        // m_tablesLabel
        //
        this.m_tablesLabel.Location = new System.Drawing.Point(3, 30);
        this.m_tablesLabel.Name = "m_tablesLabel";
        this.m_tablesLabel.AutoSize = true;
        this.m_tablesLabel.TabIndex = 0;
        this.m_tablesLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblSelectTable);
        // 
        // m_tables
        // 
        this.m_tables.FormattingEnabled = true;
        this.m_tables.Location = new System.Drawing.Point(6, 46);
        this.m_tables.Name = "m_tables";
        this.m_tables.Size = new System.Drawing.Size(149, 21);
        this.m_tables.TabIndex = 1;
        // DropDownList limits the choice to the listed destination tables, so SelectedIndex always
        // points into the schema's table list.
        this.m_tables.DropDownStyle = ComboBoxStyle.DropDownList;
        // 
        // m_tableDetailsPanel
        //
        this.m_tableDetailsPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.m_tableDetailsPanel.Controls.Add(this.m_columnPropertyPanel);
        this.m_tableDetailsPanel.Controls.Add(this.m_columnsDetailPanel);
        this.m_columnsDetailPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.m_tableDetailsPanel.Location = new System.Drawing.Point(7, 75);
        this.m_tableDetailsPanel.Name = "m_tableDetailsPanel";
        this.m_tableDetailsPanel.Size = new System.Drawing.Size(510, 227);
        this.m_tableDetailsPanel.TabIndex = 9;
        // 
        // m_columnPropertyPanel
        //
        this.m_columnPropertyPanel.Controls.Add(this.m_columnPropertyGroupBox);
        // Placed just right of the 323-pixel grid panel; this only holds until the first resize.
        this.m_columnPropertyPanel.Location = new Point(9 + 323, 3);
        this.m_columnPropertyPanel.Name = "m_columnPropertyPanel";
        this.m_columnPropertyPanel.Size = new System.Drawing.Size(175, 221);
        this.m_columnPropertyPanel.TabIndex = 1;
        // 
        // m_columnPropertyGroupBox
        //
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeParameterTextBox2);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeParameterTextBox1);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeScaleLabel);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypePrecisionLabel);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeLabel);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnNameTextBox);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnNameLabel);
        this.m_columnPropertyGroupBox.Location = new Point(3, 3);
        this.m_columnPropertyGroupBox.Name = "m_columnPropertyGroupBox";
        this.m_columnPropertyGroupBox.Size = new System.Drawing.Size(172, 218);
        this.m_columnPropertyGroupBox.TabIndex = 0;
        this.m_columnPropertyGroupBox.TabStop = false;
        this.m_columnPropertyGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionColumnProperties);
        //
        // m_columnTypeParameterTextBox2
        //
        this.m_columnTypeParameterTextBox2.Location = new System.Drawing.Point(13, 180);
        this.m_columnTypeParameterTextBox2.Name = "m_columnTypeParameterTextBox2";
        this.m_columnTypeParameterTextBox2.Size = new System.Drawing.Size(133, 20);
        this.m_columnTypeParameterTextBox2.TabIndex = 7;
        //
        // m_columnTypeParameterTextBox1
        //
        this.m_columnTypeParameterTextBox1.Location = new System.Drawing.Point(13, 141);
        this.m_columnTypeParameterTextBox1.Name = "m_columnTypeParameterTextBox1";
        this.m_columnTypeParameterTextBox1.Size = new System.Drawing.Size(133, 20);
        this.m_columnTypeParameterTextBox1.TabIndex = 5;
        //
        // m_columnTypeScaleLabel
        //
        this.m_columnTypeScaleLabel.Location = new System.Drawing.Point(13, 164);
        this.m_columnTypeScaleLabel.Name = "m_columnTypeScaleLabel";
        this.m_columnTypeScaleLabel.AutoSize = true;
        this.m_columnTypeScaleLabel.TabIndex = 6;
        this.m_columnTypeScaleLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNameScale);
        // 
        // m_columnTypePrecisionLabel
        //
        this.m_columnTypePrecisionLabel.Location = new System.Drawing.Point(13, 121);
        this.m_columnTypePrecisionLabel.Name = "m_columnTypePrecisionLabel";
        this.m_columnTypePrecisionLabel.AutoSize = true;
        this.m_columnTypePrecisionLabel.TabIndex = 4;
        this.m_columnTypePrecisionLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNamePrecision);
        this.m_columnTypePrecisionLabel.UseCompatibleTextRendering = true;
        // 
        // m_columnTypeLabel
        //
        this.m_columnTypeLabel.Location = new System.Drawing.Point(13, 70);
        this.m_columnTypeLabel.Name = "m_columnTypeLabel";
        this.m_columnTypeLabel.AutoSize = true;
        this.m_columnTypeLabel.TabIndex = 2;
        this.m_columnTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParamType);
        // 
        // m_columnNameTextBox
        //
        this.m_columnNameTextBox.Location = new System.Drawing.Point(13, 42);
        this.m_columnNameTextBox.Name = "m_columnNameTextBox";
        this.m_columnNameTextBox.Size = new System.Drawing.Size(141, 20);
        this.m_columnNameTextBox.TabIndex = 1;
        // The column name is display only and is never written back to the row.
        this.m_columnNameTextBox.ReadOnly = true;
        // 
        // m_columnNameLabel
        //
        this.m_columnNameLabel.Location = new System.Drawing.Point(13, 25);
        this.m_columnNameLabel.Name = "m_columnNameLabel";
        this.m_columnNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionName);
        this.m_columnNameLabel.AutoSize = true;
        this.m_columnNameLabel.TabIndex = 0;
        // 
        // m_columnsDetailPanel
        //
        this.m_columnsDetailPanel.Location = new System.Drawing.Point(3, 3);
        this.m_columnsDetailPanel.Name = "m_columnsDetailPanel";
        this.m_columnsDetailPanel.Size = new System.Drawing.Size(323, 223);
        this.m_columnsDetailPanel.TabIndex = 0;
        // 
        // m_columnTypeYearPrecisionLabel
        //
        this.m_columnTypeYearPrecisionLabel.Location = this.m_columnTypePrecisionLabel.Location;
        this.m_columnTypeYearPrecisionLabel.AutoSize = true;
        this.m_columnTypeYearPrecisionLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNameYearPrecision);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeYearPrecisionLabel);
        // 
        // m_columnTypeDayPrecisionLabel
        //
        this.m_columnTypeDayPrecisionLabel.Location = this.m_columnTypePrecisionLabel.Location;
        this.m_columnTypeDayPrecisionLabel.AutoSize = true;
        this.m_columnTypeDayPrecisionLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNameDayPrecision);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeDayPrecisionLabel);
        // 
        // m_columnTypeIDSFracSecPrecisionLabel
        //
        this.m_columnTypeIDSFracSecPrecisionLabel.Location = this.m_columnTypeScaleLabel.Location;
        this.m_columnTypeIDSFracSecPrecisionLabel.AutoSize = true;
        this.m_columnTypeIDSFracSecPrecisionLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNameFracSecPrecision);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeIDSFracSecPrecisionLabel);
        // 
        // m_columnTypeTSFracSecPrecisionLabel
        //
        this.m_columnTypeTSFracSecPrecisionLabel.Location = this.m_columnTypePrecisionLabel.Location;
        this.m_columnTypeTSFracSecPrecisionLabel.AutoSize = true;
        this.m_columnTypeTSFracSecPrecisionLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNameFracSecPrecision);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeTSFracSecPrecisionLabel);
        // 
        // m_columnTypeLengthLabel
        //
        this.m_columnTypeLengthLabel.Location = this.m_columnTypePrecisionLabel.Location;
        this.m_columnTypeLengthLabel.AutoSize = true;
        this.m_columnTypeLengthLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNameLength);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeLengthLabel);
        // 
        // m_columnTypeLengthSemanticsLabel
        //
        this.m_columnTypeLengthSemanticsLabel.Location = this.m_columnTypeScaleLabel.Location;
        this.m_columnTypeLengthSemanticsLabel.AutoSize = true;
        this.m_columnTypeLengthSemanticsLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNameLengthSemantics);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeLengthSemanticsLabel);
        // 
        // m_columnTypeXMLSchemaNameLabel
        //
        this.m_columnTypeXMLSchemaNameLabel.Location = this.m_columnTypePrecisionLabel.Location;
        this.m_columnTypeXMLSchemaNameLabel.AutoSize = true;
        this.m_columnTypeXMLSchemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionXmlSchema);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeXMLSchemaNameLabel);
        // 
        // m_columnTypeXMLRootElementLabel
        //
        this.m_columnTypeXMLRootElementLabel.Location = this.m_columnTypeScaleLabel.Location;
        this.m_columnTypeXMLRootElementLabel.AutoSize = true;
        this.m_columnTypeXMLRootElementLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNameXmlRootElement);
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeXMLRootElementLabel);
        // 
        // m_columnTypeComboBox
        //
        this.m_columnTypeComboBox.FormattingEnabled = true;
        // The type combo sits between the name box and the parameter area.
        this.m_columnTypeComboBox.Location = new System.Drawing.Point(13, 86);
        this.m_columnTypeComboBox.Name = "m_columnTypeComboBox";
        this.m_columnTypeComboBox.Size = new System.Drawing.Size(141, 21);
        this.m_columnTypeComboBox.TabIndex = 3;
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeComboBox);
        // 
        // m_columnTypeLengthSemanticsComboBox
        //
        this.m_columnTypeLengthSemanticsComboBox.FormattingEnabled = true;
        // Takes the second box's exact place and size so that, for character types, it shows where
        // that box would be.
        this.m_columnTypeLengthSemanticsComboBox.Location = this.m_columnTypeParameterTextBox2.Location;
        this.m_columnTypeLengthSemanticsComboBox.Name = "m_columnTypeLengthSemanticsComboBox";
        this.m_columnTypeLengthSemanticsComboBox.Size = this.m_columnTypeParameterTextBox2.Size;
        this.m_columnPropertyGroupBox.Controls.Add(this.m_columnTypeLengthSemanticsComboBox);
        //
        // m_columnsView

        this.m_columnsView.Dock = DockStyle.Fill;
        this.m_columnsView.BackgroundColor = SystemColors.ActiveCaptionText;
        this.m_columnsDetailPanel.Controls.Add(this.m_columnsView);
        // 
        // m_columnTypeLengthSemanticsComboBox.Items
        //
        this.m_columnTypeLengthSemanticsComboBox.Items.Add(OracleSVCRes.GetString(OracleRESStr.EnumLengthSemanticsDefault)); // Refer to Bug
        this.m_columnTypeLengthSemanticsComboBox.Items.Add("Byte");
        this.m_columnTypeLengthSemanticsComboBox.Items.Add("Char");
        // 
        // OracleUIVImpTblColumnsPage
        //
        this.m_columnPropertyPanel.Controls.Add(this.m_columnPropertyGroupBox);
        m_columnPropertyGroupBox.Dock = DockStyle.Fill;
        // All parameter boxes and their labels start hidden until a column is selected.
        DisableColumnParameterControls();

        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        // m_pContent belongs to the base wizard page; OnSizeChanged reads its client size.
        m_pContent.Controls.Add(this.m_tableDetailsPanel);
        m_pContent.Controls.Add(this.m_tables);
        m_pContent.Controls.Add(this.m_tablesLabel);
        this.Name = "OracleUIVImpTblColumnsPage";
        this.m_tableDetailsPanel.ResumeLayout(false);
        this.m_columnPropertyPanel.ResumeLayout(false);
        this.m_columnPropertyGroupBox.ResumeLayout(false);
        this.m_columnPropertyGroupBox.PerformLayout();

        this.ResumeLayout(false);
    }

    /// <summary>
    /// Defines the five bound grid columns by hand (primary key, name, source type, destination
    /// type, nullable) and sets single full-row selection, which the selection handlers depend on.
    /// </summary>
    private void CreateTableColumnsView()
    {
        m_columnsView = new DataGridView();
        DataGridViewCellStyle boldDataGridViewCellStyle;
        // ColumnHeadersDefaultCellStyle returns the grid's own header style, so setting its font
        // makes every header bold.
        boldDataGridViewCellStyle = m_columnsView.ColumnHeadersDefaultCellStyle;
        boldDataGridViewCellStyle.Font = new System.Drawing.Font(m_columnsView.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
        // Rows come only from the bound view; users can neither add nor delete columns here.
        m_columnsView.AllowUserToAddRows = false;
        m_columnsView.AllowUserToDeleteRows = false;
        m_columnsView.AllowUserToOrderColumns = false;
        m_columnsView.AllowUserToResizeRows = false;
        m_columnsView.RowHeadersVisible = false;
        m_columnsView.EnableHeadersVisualStyles = false;

        m_columnsView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        m_columnsView.EnableHeadersVisualStyles = true;
        // Automatic column generation is off, so only the columns defined here appear, each bound
        // through its DataPropertyName.
        m_columnsView.AutoGenerateColumns = false;
        // Selects whole rows and allows one at a time, so SelectedRows[0] is always the one edited
        // row.
        m_columnsView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        m_columnsView.MultiSelect = false;

        // option IsPK - just add it as a check box
        DataGridViewCheckBoxColumn checkBoxCol = new DataGridViewCheckBoxColumn(false);
        // refer to the cell classes, contains format and type info
        checkBoxCol.CellTemplate = new OracleUIVImpTblCheckBoxCell();   // sets the click behavior
        checkBoxCol.DataPropertyName = ImpTblTableDEF.COLUMNISPK;
        checkBoxCol.HeaderText = s_columnPrimaryKeyName;

        // The grid column Name is the data column name, which is what CellValueChanged and
        // RowsAdded compare and index with.
        checkBoxCol.Name = ImpTblTableDEF.COLUMNISPK;
        checkBoxCol.ReadOnly = false;
        checkBoxCol.SortMode = DataGridViewColumnSortMode.NotSortable;
        checkBoxCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        // Fill weights are relative: 10, 25, 30, 30 and 10 add up to 105. With 210 free pixels the
        // shares are 20, 50, 60, 60 and 20, and each MinimumWidth then raises a column that comes
        // out too narrow, for example this column to 55.
        checkBoxCol.FillWeight = 10;  // gets the percentage of the free space
        checkBoxCol.Resizable = DataGridViewTriState.True;
        checkBoxCol.MinimumWidth = s_primaryKeyColumnWidth;
        m_columnsView.Columns.Add(checkBoxCol);

        // the name
        DataGridViewTextBoxColumn textBoxCol = new DataGridViewTextBoxColumn();
        textBoxCol.DataPropertyName = ImpTblTableDEF.DESTNAME;
        textBoxCol.HeaderText = s_columnNameName;
        // Named by the localized caption, so OnColumnsViewSelectionChanged can read the name cell
        // with s_columnNameName.
        textBoxCol.Name = s_columnNameName;
        textBoxCol.ReadOnly = true;
        textBoxCol.SortMode = DataGridViewColumnSortMode.NotSortable;
        textBoxCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        textBoxCol.FillWeight = 25;
        textBoxCol.Resizable = DataGridViewTriState.True;
        textBoxCol.MinimumWidth = 100;
        m_columnsView.Columns.Add(textBoxCol);

        // src type name
        textBoxCol = new DataGridViewTextBoxColumn();
        textBoxCol.DataPropertyName = ImpTblTableDEF.SOURCECOLUMNTYPENAME;
        textBoxCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.PropNameSourceColumnType);   // for bug 7637435
        textBoxCol.Name = s_srcColumnTypeName;
        textBoxCol.ReadOnly = true;
        textBoxCol.SortMode = DataGridViewColumnSortMode.NotSortable;
        textBoxCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        textBoxCol.FillWeight = 30;
        textBoxCol.Resizable = DataGridViewTriState.True;
        textBoxCol.MinimumWidth = 100;
        m_columnsView.Columns.Add(textBoxCol);

        // omo type name
        textBoxCol = new DataGridViewTextBoxColumn();
        textBoxCol.DataPropertyName = ImpTblTableDEF.COLUMNTYPENAME;
        // The header shows a destination-type caption while the Name stays s_columnTypeName, the
        // key the selection handler uses for lookups.
        textBoxCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.PropNameDestinationColumnType); // for bug 7637435
        textBoxCol.Name = s_columnTypeName;
        textBoxCol.ReadOnly = true;
        textBoxCol.SortMode = DataGridViewColumnSortMode.NotSortable;
        textBoxCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        textBoxCol.FillWeight = 30;
        textBoxCol.Resizable = DataGridViewTriState.True;
        textBoxCol.MinimumWidth = 100;
        m_columnsView.Columns.Add(textBoxCol);

        // option nullable - just add it as a check box
        checkBoxCol = new DataGridViewCheckBoxColumn(false); // no invisible- not editable
        // refer to the cell classes, contains format and type info
        checkBoxCol.CellTemplate = new OracleUIVImpTblCheckBoxCell();   // sets the click behavior
        checkBoxCol.DataPropertyName = ImpTblTableDEF.COLUMNISNULLABLE;
        checkBoxCol.HeaderText = s_columnAllowNullName;
        checkBoxCol.Name = ImpTblTableDEF.COLUMNISNULLABLE;
        // Starts editable; the primary-key/nullable handlers lock individual cells per row.
        checkBoxCol.ReadOnly = false;  // force this true if the other column is checked
        checkBoxCol.SortMode = DataGridViewColumnSortMode.NotSortable;
        checkBoxCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        checkBoxCol.FillWeight = 10;
        checkBoxCol.Resizable = DataGridViewTriState.True;
        checkBoxCol.MinimumWidth = s_nulllableColumnWidth;
        m_columnsView.Columns.Add(checkBoxCol);

        m_columnsView.ScrollBars = ScrollBars.Both;
        m_columnsView.Visible = true;
        // Selected rows are drawn light gray and keep the normal text color.
        m_columnsView.DefaultCellStyle.SelectionBackColor = Color.LightGray;
        m_columnsView.DefaultCellStyle.SelectionForeColor = m_columnsView.ForeColor;
        m_columnsView.BorderStyle = BorderStyle.Fixed3D;
    }

    /// <summary>
    /// Hides every type-parameter label, box and the semantics combo; RefreshColumnTypeParameters
    /// calls it first and then shows only what the current type needs.
    /// </summary>
    private void DisableColumnParameterControls()
    {
        m_columnTypePrecisionLabel.Visible = false;
        m_columnTypeScaleLabel.Visible = false;
        m_columnTypeYearPrecisionLabel.Visible = false;
        m_columnTypeDayPrecisionLabel.Visible = false;
        m_columnTypeIDSFracSecPrecisionLabel.Visible = false;
        m_columnTypeTSFracSecPrecisionLabel.Visible = false;
        m_columnTypeLengthLabel.Visible = false;
        m_columnTypeLengthSemanticsLabel.Visible = false;
        m_columnTypeXMLSchemaNameLabel.Visible = false;
        m_columnTypeXMLRootElementLabel.Visible = false;
        m_columnTypeParameterTextBox1.Visible = false;
        m_columnTypeParameterTextBox2.Visible = false;
        m_columnTypeLengthSemanticsComboBox.Visible = false;
    }

    /// <summary>
    /// Shows and fills the parameter controls that fit omoDbType. With bUseDefault true it uses the
    /// defaults for that type and ignores tableColumn, which may then be null. With false it reads
    /// the stored values from tableColumn, which must not be null. SaveSelectedColumn reads the
    /// same boxes back in the same layout.
    /// </summary>
    private void RefreshColumnTypeParameters(DataBaseType omoDbType, Boolean bUseDefault, OracleUILImpTblDataRow tableColumn)
    {
        DisableColumnParameterControls();

        switch (omoDbType)
        {
            case DataBaseType.CHAR:
            case DataBaseType.NCHAR:
            case DataBaseType.NVARCHAR2:
            case DataBaseType.VARCHAR:
            case DataBaseType.VARCHAR2:
            {
                int length;
                int lengthSemantics;

                if (bUseDefault == true)
                {
                    length = OracleUILOracleDataTypeInfo.DefaultVariableLength;
                    lengthSemantics = OracleUILOracleDataTypeInfo.DefaultLengthSemantics;
                }
                else
                {
                    length = tableColumn.Length;
                    lengthSemantics = tableColumn.LengthSemantics;
                }
                m_columnTypeParameterTextBox1.Text = length.ToString();
                // Length semantics is shown as a combo index, so the stored value must lie in 0 to
                // 2, matching the three items.
                m_columnTypeLengthSemanticsComboBox.SelectedIndex = lengthSemantics;

                m_columnTypeLengthLabel.Visible = true;
                m_columnTypeLengthSemanticsLabel.Visible = true;
                m_columnTypeParameterTextBox1.Visible = true;
                m_columnTypeLengthSemanticsComboBox.Visible = true;
                break;
            }
            // LOB, RAW, LONG and BFILE types show only a length in the first box.
            case DataBaseType.LONG:
            case DataBaseType.LONG_RAW:
            case DataBaseType.RAW:
            case DataBaseType.BLOB:
            case DataBaseType.CLOB:
            case DataBaseType.NCLOB:
            case DataBaseType.BFILE:
                {
                    int length;

                    if (bUseDefault == true)
                    {
                        length = OracleUILOracleDataTypeInfo.DefaultVariableLength;
                    }
                    else
                    {
                        length = tableColumn.Length;
                    }

                    m_columnTypeParameterTextBox1.Text = length.ToString();
                    m_columnTypeLengthLabel.Visible = true;
                    m_columnTypeParameterTextBox1.Visible = true;
                    break;
                }
            case DataBaseType.FLOAT:
                {
                    int precision;

                    if (bUseDefault == true)
                    {
                        precision = OracleUILOracleDataTypeInfo.DefaultFloatPrecision;
                    }
                    else
                    {
                        precision = tableColumn.Precision;
                    }

                    m_columnTypeParameterTextBox1.Text = precision.ToString();

                    m_columnTypePrecisionLabel.Visible = true;
                    m_columnTypeParameterTextBox1.Visible = true;
                    break;
                }
            // Day precision is stored in the row's Precision and fractional-second precision in
            // its Scale. SaveSelectedColumn writes them back to the same fields.
            case DataBaseType.INTERVAL_DAY_TO_SECOND:
            {
                int dayPrec;
                int fsPrec;

                if (bUseDefault == true)
                {
                    dayPrec = OracleUILOracleDataTypeInfo.DefaultIDSDayPrec;
                    fsPrec = OracleUILOracleDataTypeInfo.DefaultIDSFSPrec;
                }
                else
                {
                    dayPrec = tableColumn.Precision;
                    fsPrec = tableColumn.Scale;
                }

                m_columnTypeParameterTextBox1.Text = dayPrec.ToString();
                m_columnTypeParameterTextBox2.Text = fsPrec.ToString();

                m_columnTypeDayPrecisionLabel.Visible = true;
                m_columnTypeIDSFracSecPrecisionLabel.Visible = true;
                m_columnTypeParameterTextBox1.Visible = true;
                m_columnTypeParameterTextBox2.Visible = true;
                break;
                }
            case DataBaseType.INTERVAL_YEAR_TO_MONTH:
                {
                    int yearPrec;

                    if (bUseDefault == true)
                    {
                        yearPrec = OracleUILOracleDataTypeInfo.DefaultIYMYearPrec;
                    }
                    else
                    {
                        yearPrec = tableColumn.Precision;
                    }

                    m_columnTypeParameterTextBox1.Text = yearPrec.ToString();

                    m_columnTypeYearPrecisionLabel.Visible = true;
                    m_columnTypeParameterTextBox1.Visible = true;
                    break;
                }
            // NUMBER defaults to the invalid precision and scale markers; both appear as empty
            // boxes instead of numbers.
            case DataBaseType.NUMBER:
                {
                    int precision;
                    int scale;

                    if (bUseDefault == true)
                    {
                        precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
                        scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;
                    }
                    else
                    {
                        precision = tableColumn.Precision;
                        scale = tableColumn.Scale;
                    }

                    // Any stored value equal to the invalid marker shows as an empty box, and
                    // SaveSelectedColumn turns an empty box back into that marker, so an
                    // unspecified precision survives the round trip.
                    if (precision == OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
                        m_columnTypeParameterTextBox1.Text = "";
                    else
                        m_columnTypeParameterTextBox1.Text = precision.ToString();

                    if (scale == OracleUILOracleDataTypeInfo.InvalidNumericScale)
                        m_columnTypeParameterTextBox2.Text = "";
                    else
                        m_columnTypeParameterTextBox2.Text = scale.ToString();

                    m_columnTypePrecisionLabel.Visible = true;
                    m_columnTypeScaleLabel.Visible = true;
                    m_columnTypeParameterTextBox1.Visible = true;
                    m_columnTypeParameterTextBox2.Visible = true;
                    break;
                }
            // All three timestamp types keep their fractional-second precision in the row's
            // Precision field.
            case DataBaseType.TIMESTAMP:
            case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
            case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
                {
                    int fsPrec;

                    if (bUseDefault == true)
                    {
                        fsPrec = OracleUILOracleDataTypeInfo.DefaultTSFSPrec;
                    }
                    else
                    {
                        fsPrec = tableColumn.Precision;
                    }

                    m_columnTypeParameterTextBox1.Text = fsPrec.ToString();

                    m_columnTypeTSFracSecPrecisionLabel.Visible = true;
                    m_columnTypeParameterTextBox1.Visible = true;
                    break;
                }
            // UROWID shows a length, with its own default separate from the one for character
            // types.
            case DataBaseType.UROWID:
                {
                    int length;

                    if (bUseDefault == true)
                    {
                        length = OracleUILOracleDataTypeInfo.DefaultUROWIDLength;
                    }
                    else
                    {
                        length = tableColumn.Length;
                    }

                    m_columnTypeParameterTextBox1.Text = length.ToString();

                    m_columnTypeLengthLabel.Visible = true;
                    m_columnTypeParameterTextBox1.Visible = true;
                    break;
                }
            // XMLTYPE uses both boxes for text, the schema name and the root element, and defaults
            // to empty strings.
            case DataBaseType.XMLTYPE:
                {
                        String xmlSchemaName;
                        String xmlRootElement;

                        if (bUseDefault == true)
                        {
                            xmlSchemaName = "";
                            xmlRootElement = "";
                        }
                        else
                        {
                            xmlSchemaName = tableColumn.XMLSchemaName;
                            xmlRootElement = tableColumn.XMLRootElement;
                        }
                        m_columnTypeParameterTextBox1.Text = xmlSchemaName;
                        m_columnTypeParameterTextBox2.Text = xmlRootElement;

                        m_columnTypeXMLSchemaNameLabel.Visible = true;
                        m_columnTypeParameterTextBox1.Visible = true;
                        m_columnTypeXMLRootElementLabel.Visible = true;
                        m_columnTypeParameterTextBox2.Visible = true;
                        break;
                }
            // Types not listed show no parameter controls and keep nothing beyond the type itself.
            default:
                break;
        }
    }

    /// <summary>
    /// Parses the parameter boxes back into the row at m_selectedRowIndex, reading the boxes in the
    /// layout that fits the row's current type. A box that is empty, not numeric, or out of Int32
    /// range falls back to the default for that type instead of failing.
    /// </summary>
    private void SaveSelectedColumn()
    {
        // Nothing is being edited, for example right after Init, a table switch or Save.
        if (-1 == m_selectedRowIndex)
        {   // No column was selected to save
            return;
        }

        // next, let's save off the column parameters

        DataView object1 = m_columnsView.DataSource as DataView;
        // An empty view has no row at m_selectedRowIndex, so nothing is written.
        if (0 == object1.Count)
        {
            // no columns added yet, nothing to save, so exit
            return;
        }

        OracleUILImpTblDataRow tableColumn = object1[m_selectedRowIndex].Row as OracleUILImpTblDataRow;

        // The row's type, already updated by the type-combo handlers, decides how the boxes are
        // read, so the boxes are always read as the type the user last chose.
        DataBaseType selectedOmoDbType = (DataBaseType)tableColumn.ColumnDbType;

        String param1 = m_columnTypeParameterTextBox1.Text;
        String param2 = m_columnTypeParameterTextBox2.Text;

        switch (selectedOmoDbType) 
        {
            case DataBaseType.CHAR:
            case DataBaseType.NCHAR:
            case DataBaseType.NVARCHAR2:
            case DataBaseType.VARCHAR:               
            case DataBaseType.VARCHAR2:              

            {
                // Example: "abc" makes Convert.ToInt32 throw, the catch keeps
                // DefaultVariableLength, and that default is stored. An empty box skips the
                // conversion and stores the same default.
                int length = OracleUILOracleDataTypeInfo.DefaultVariableLength;
                try
                {
                    if (!String.IsNullOrEmpty(param1))
                    {
                        length = Convert.ToInt32(param1);
                    }
                }
                catch
                {
                    // do nothing - just use the default
                }
 
                int semantics;
                try
                {
                    // The semantics combo's index is stored as it is, matching the item order: 0
                    // default, 1 Byte, 2 Char.
                    semantics = m_columnTypeLengthSemanticsComboBox.SelectedIndex;
                }
                catch (Exception)
                {
                    semantics = OracleUILOracleDataTypeInfo.DefaultLengthSemantics;
                }
                tableColumn.Length = length;
                tableColumn.LengthSemantics = semantics;
                break;
            }
            case DataBaseType.LONG:              
            case DataBaseType.LONG_RAW:               
            case DataBaseType.RAW:                   
            case DataBaseType.BLOB:                  
            case DataBaseType.CLOB:                  
            case DataBaseType.NCLOB:                 
            case DataBaseType.BFILE:                 
                {
                    // LOB and RAW types store only a length; the second box and the semantics
                    // combo are hidden for them and are not read.
                    int length = OracleUILOracleDataTypeInfo.DefaultVariableLength;
                    try
                    {
                        if (!String.IsNullOrEmpty(param1))
                        {
                            length = Convert.ToInt32(param1);
                        }
                    }
                    catch
                    {
                        // do nothing - just use the default
                    }
                    tableColumn.Length = length;
                    break;
                }
            case DataBaseType.FLOAT:               
                {
                    int precision = OracleUILOracleDataTypeInfo.DefaultFloatPrecision;
                    try
                    {
                        if (!String.IsNullOrEmpty(param1))
                        {
                            precision = Convert.ToInt32(param1);
                        }
                    }
                    catch
                    {
                        // do nothing - just use the default
                    }

                    tableColumn.Precision = precision;                
                    break;
                }
            case DataBaseType.INTERVAL_DAY_TO_SECOND:            
                {
                    // The two boxes are parsed separately, so a bad fractional-second value falls
                    // back to its default while a valid day precision is still kept.
                    int dayPrec = OracleUILOracleDataTypeInfo.DefaultIDSDayPrec;
                    int fsPrec = OracleUILOracleDataTypeInfo.DefaultIDSFSPrec;
                    try
                    {
                        if (!String.IsNullOrEmpty(param1))
                        {
                            dayPrec = Convert.ToInt32(param1);
                        }
                    }
                    catch
                    {
                        // do nothing - just use the default
                    }

                    try
                    {
                        if (!String.IsNullOrEmpty(param2))
                        {
                            fsPrec = Convert.ToInt32(param2);
                        }
                    }
                    catch
                    {
                        // do nothing - just use the default
                    }
                    tableColumn.Precision = dayPrec;
                    tableColumn.Scale = fsPrec;
                    break;
                }
            case DataBaseType.INTERVAL_YEAR_TO_MONTH:            
                {
                    int yearPrec = OracleUILOracleDataTypeInfo.DefaultIYMYearPrec;
                    try
                    {
                        if (!String.IsNullOrEmpty(param1))
                        {
                            yearPrec = Convert.ToInt32(param1);
                        }
                    }
                    catch
                    {
                        // do nothing - just use the default
                    }
                    
                    tableColumn.Precision = yearPrec;

                    break;
                }
            case DataBaseType.NUMBER:                
                {
                    // Starting from the invalid markers means an empty box stores "unspecified".
                    // For example, precision "10" with an empty scale stores Precision 10 and the
                    // invalid scale marker.
                    int precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
                    int scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;
                    try
                    {
                        if (!String.IsNullOrEmpty(param1))
                        {
                            precision = Convert.ToInt32(param1);
                        }
                    }
                    catch
                    {
                        // do nothing - just use the default
                    }
                    
                    try
                    {
                        if (!String.IsNullOrEmpty(param2))
                        {
                            scale = Convert.ToInt32(param2);
                        }
                    }
                    catch
                    {
                        // do nothing - just use the default
                    }
                    
                    tableColumn.Precision = precision;
                    tableColumn.Scale = scale;
                    
                    break;
                }
            case DataBaseType.TIMESTAMP:             
            case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
            case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
                {
                    // Timestamp fractional-second precision is parsed from the first box into the
                    // row's Precision, where RefreshColumnTypeParameters reads it.
                    int precision = OracleUILOracleDataTypeInfo.DefaultTSFSPrec;
                    try
                    {
                            if (!String.IsNullOrEmpty(param1))
                            {
                                precision = Convert.ToInt32(param1);
                            }
                    }
                    catch
                    {
                        // do nothing - just use the default
                    }

                    tableColumn.Precision = precision;                
                    break;
                }
            case DataBaseType.UROWID:                
                {
                    // Falls back to the UROWID default length, not the character-type default.
                    int length = OracleUILOracleDataTypeInfo.DefaultUROWIDLength;
                    try
                    {
                        if (!String.IsNullOrEmpty(param1))
                        {
                            length = Convert.ToInt32(param1);
                        }
                    }
                    catch
                    {
                        // do nothing - just use the default
                    }
                    
                    tableColumn.Length = length;
                    break;
                }
            case DataBaseType.XMLTYPE:
                {
                            // XML settings are stored as typed, with no parsing, so an empty box
                            // stores an empty string.
                            String xmlSchemaName;
                            String xmlRootElement;

                            try
                            {
                                xmlSchemaName = m_columnTypeParameterTextBox1.Text;
                            }
                            catch (Exception)
                            {
                                xmlSchemaName = "";
                            }
                            try
                            {
                                xmlRootElement = m_columnTypeParameterTextBox2.Text;
                            }
                            catch (Exception)
                            {
                                xmlRootElement = "";
                            }
                            tableColumn.XMLSchemaName = xmlSchemaName;
                            tableColumn.XMLRootElement = xmlRootElement;
                        
                        break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Locks user input while the page is rebuilt; InitializeControls enables the controls again
    /// only if tables are available.
    /// </summary>
    private void DisableControls()
    {
        m_tables.Enabled = false;
        m_columnsView.Enabled = false;
        m_columnNameTextBox.Enabled = false;
        m_columnTypeComboBox.Enabled = false;
    }

    private void EnableControls()
    {
        m_tables.Enabled = true;
        m_columnsView.Enabled = true;
        m_columnNameTextBox.Enabled = true;
        m_columnTypeComboBox.Enabled = true;
    }
    /// <summary>
    /// Returns the data row behind the selected grid row, found by its index in the bound DataView,
    /// or null when no row is selected. The type-combo handlers use it to write the chosen type.
    /// </summary>
    private OracleUILImpTblDataRow GetSelectedTableColumn()
    {
        DataGridViewSelectedRowCollection selectedRows = m_columnsView.SelectedRows;
        if (selectedRows.Count > 0)
        {
            DataGridViewRow selectedRow = m_columnsView.SelectedRows[0];    // single selection mode
            OracleUILImpTblDataRow tableColumn;
            tableColumn = ((DataView)m_columnsView.DataSource)[selectedRow.Index].Row as OracleUILImpTblDataRow;
            return tableColumn;
        }
        return null;
    }
}
}
