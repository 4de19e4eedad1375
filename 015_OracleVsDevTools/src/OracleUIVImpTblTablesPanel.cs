/*
 * Shows the source tables and their columns from a provider schema in a grid, where the user ticks
 * tables to import, edits destination table names and sets the data-error checkbox. Init passes
 * the wizard's selected schema to InitializeProvider, which repopulates the schema and rebuilds
 * the grid only on the first call or when the connection name changes. InitTableView binds a
 * sorted, filtered DataView over the schema's data table and adds three columns. Grid events keep
 * each row's styles, read-only state and checkbox visibility in step with its row kind and checked
 * state, while a data-table handler turns Next and Finish on or off. Save resets the selection and
 * accepts pending table changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Microsoft.VisualStudio;
using System.Collections;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Oracle.VsDevTools;
using Microsoft.VisualStudio.Data.Tools.DataWizard;
using Microsoft.VisualStudio.Data.Tools.DataWizard.Connection;
using Microsoft.VisualStudio.Data.Tools.DataWizard.DataSourceTree;
using Microsoft.VisualStudio.Data.Tools.DataWizard.Actions;
using Microsoft.VisualStudio.Data.Services;
using System.Text;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools {
  /// <summary>
  /// Wizard page whose controls all sit inside the base panel's m_pContent; the grid columns do not
  /// exist until InitTableView runs.
  /// </summary>
  class OracleUIVImpTblTablesPanel : OracleUIVImpTblDynamicPanel {

    
    /// <summary>
    /// Top offset, in pixels, of both the description label in m_pContent and the checkbox inside
    /// the details panel.
    /// </summary>
    private static readonly int s_pageMarginY             = 10;

    /// <summary>
    /// Vertical gap between the bottom of the checkbox and the top of the grid, used by
    /// OnSizeChanged.
    /// </summary>
    private static readonly int s_ignoreDataErrorGapY     = 5;

    /// <summary>
    /// Minimum width of the Import Data column, also subtracted from the grid width before
    /// OnTablesViewResize splits the rest between the name columns.
    /// </summary>
    private static readonly int s_importDataColumnWidth   = 50;

    /// <summary>
    /// Extra width the source column gets over the destination column when OnTablesViewResize
    /// divides the width.
    /// </summary>
    private static readonly int s_sourceTableColumnExtraWidth = 30;

    /// <summary>
    /// Space kept below the Select All and Clear All buttons at the bottom of the details panel.
    /// </summary>
    private static readonly int s_tableDetailsBottomGapY  = 5;

    private static readonly int s_selectAllButtonGapY     = 5;

    private static readonly int s_selectAllButtonGapX     = 10;

    /// <summary>
    /// Created as the nested TablesDataGridView so that Left and Right keys go to the tree cell in
    /// the source column.
    /// </summary>
    private DataGridView m_tablesDataGridView = null;

    /// <summary>
    /// Starts checked; its state is read by other code only through IsImportDataIgnoreErrors.
    /// </summary>
    private CheckBox m_ignoreOnDataErrorCB = null;

    private Label m_tablesDescLabel = null;

    private Panel m_tableDetailsPanel = null;

    private Button m_selectAllButton = null;

    private Button m_clearAllButton = null;

    /// <summary>
    /// The eight cell styles are built once in InitializeComponent2 and picked per row by
    /// SetRowStyle: bold for table rows, normal for column rows, ControlDark text for the disabled
    /// variants, and Select variants that carry the grid's selection colours.
    /// </summary>
    private DataGridViewCellStyle m_normalFontStyle = null;

    private DataGridViewCellStyle m_disableNormalFontStyle = null;

    private DataGridViewCellStyle m_boldFontStyle = null;

    private DataGridViewCellStyle m_disableBoldFontStyle = null;

    private DataGridViewCellStyle m_normalSelectFontStyle = null;

    private DataGridViewCellStyle m_disableNormalSelectFontStyle = null;

    private DataGridViewCellStyle m_boldSelectFontStyle = null;

    private DataGridViewCellStyle m_disableBoldSelectFontStyle = null;

    /// <summary>
    /// Null until the first InitializeProvider call; its SEConnectionName decides whether a later
    /// call rebuilds the grid.
    /// </summary>
    private OracleUILImpTblSchema m_providerSchema = null;

    /// <summary>
    /// Format string whose {0} receives the rejected destination name in
    /// OnTablesViewCellValidating.
    /// </summary>
    private string m_invalidTableMesg = null;

    private string m_emptyTableMesg = null;
   
    internal OracleUIVImpTblTablesPanel(OracleUILImpTblWizard uilImpTblWizard)
      : base(uilImpTblWizard) {

      // Builds the controls and styles only; columns and data binding are added later by Init
      // through InitializeProvider.
      InitializeComponent2();
    }

    internal bool IsImportDataIgnoreErrors {
      get {
        return m_ignoreOnDataErrorCB.Checked;
      }
    }
    internal override void Init() {
      
      // May keep the current schema and grid when the connection name is unchanged, so earlier
      // selections survive.
      InitializeProvider(m_uilImpTblWizard.SelectedProviderSchema);
      this.ActiveControl = m_tablesDataGridView;
    }

    protected override void OnSizeChanged(EventArgs e) {
      base.OnSizeChanged(e);

      // The details panel fills the content area below the label, and the grid fills the panel
      // between the checkbox and the buttons. With a panel height of 256, a checkbox bottom of 24
      // (10 + 14) and a 23-pixel button, the grid height is 256 - 24 - 5 - 23 - 5 - 5 = 194.
      int tablesDescLabelBottom = m_tablesDescLabel.Bottom;
      int tableDetailsPanelHeight = m_pContent.ClientSize.Height - tablesDescLabelBottom;
      m_tableDetailsPanel.Location = new Point(0, tablesDescLabelBottom);
      m_tableDetailsPanel.Size = new System.Drawing.Size(m_pContent.ClientSize.Width, tableDetailsPanelHeight);
      
      m_tablesDataGridView.Location = new Point(0, m_ignoreOnDataErrorCB.Bottom + s_ignoreDataErrorGapY);
      m_tablesDataGridView.Width = m_tableDetailsPanel.Width;
      m_tablesDataGridView.Height = m_tableDetailsPanel.Height - m_ignoreOnDataErrorCB.Bottom - s_ignoreDataErrorGapY -
                                    m_selectAllButton.Height - s_selectAllButtonGapY - s_tableDetailsBottomGapY;
      
      m_selectAllButton.Location = new Point(0, m_tablesDataGridView.Bottom + s_selectAllButtonGapY);
      // Clear All sits to the right of Select All on the same row.
      m_clearAllButton.Location = new Point(m_selectAllButton.Right + s_selectAllButtonGapX,
                                            m_selectAllButton.Top);
    }

    internal override void Save() {
      
      // unselect all the selected rows. otherwise the first item will appear as selected in
      // the destination page
      if (m_tablesDataGridView.Rows.Count > 0) {

        // Scrolls back to the top before selecting row 0, so the selected row is the one in view.
        m_tablesDataGridView.FirstDisplayedScrollingRowIndex = 0;
        m_tablesDataGridView.ClearSelection();
        m_tablesDataGridView.Rows[0].Selected = true;
      }

      // AcceptChanges() method of the DataTable holding the selected tables and columns(m_providerSchema.ImpTblDataTable).
      m_providerSchema.ImpTblDataTable.AcceptChanges();
      
    }


    /// <summary>
    /// Shows the Import Data checkbox only on rows bound to a table and hides it on column rows.
    /// The grid row index is used as a DataView index, which holds because the grid is bound
    /// directly to the view.
    /// </summary>
    private void OnTablesViewRowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {

      DataGridViewRowCollection rows = m_tablesDataGridView.Rows;
      int rowCount = e.RowCount;
      int rowEndIndex = e.RowIndex + rowCount;
      for (int rowIndex = e.RowIndex; rowIndex < rowEndIndex; rowIndex++) {
        
        DataGridViewRow row = m_tablesDataGridView.Rows[rowIndex];
        OracleUIVImpTblCheckBoxCell impTblCheckBoxCell = row.Cells[ImpTblTableDEF.ISCHECKEDIMPORTDATA]
                                                             as OracleUIVImpTblCheckBoxCell;
        if (IsTable(row.Index)) {

          impTblCheckBoxCell.CheckBoxVisible = true;
        }
        else {

          impTblCheckBoxCell.CheckBoxVisible = false;
        }
      }
    }

    private void OnTablesViewResize(object sender, EventArgs e) {
      
      // DisplayRectangle excludes the scroll bars, so the columns fit the visible area.
      int tablesViewWidth = m_tablesDataGridView.DisplayRectangle.Width;
      // The guard covers the time before InitTableView adds columns. For example, a width of 600
      // gives (600 - 50 - 30) / 2 = 260, so the source column gets 290 and the destination column
      // 257.
      if (m_tablesDataGridView.Columns.Count > 0) {

        int columnWidth = (tablesViewWidth - s_importDataColumnWidth - s_sourceTableColumnExtraWidth) / 2;
        m_tablesDataGridView.Columns[ImpTblTableDEF.SOURCENAME].Width 
          = columnWidth + s_sourceTableColumnExtraWidth;
        m_tablesDataGridView.Columns[ImpTblTableDEF.DESTNAME].Width = columnWidth - 3 ;

      }
    }

    protected void OnTablesViewCurrentCellDirtyStateChanged(object sender, EventArgs e) {
      // A checkbox cell normally stays dirty until the cell loses focus. Committing it here makes
      // CellValueChanged fire as soon as the box is clicked.
      if (m_tablesDataGridView.IsCurrentCellDirty &&
          (m_tablesDataGridView.Columns[m_tablesDataGridView.CurrentCell.ColumnIndex].Name
                                                                == ImpTblTableDEF.ISCHECKEDIMPORTDATA)) {

        m_tablesDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
      }
    }

    protected void OnTablesViewCellValueChanged(object sender, DataGridViewCellEventArgs e) {
      if (m_tablesDataGridView.Columns[e.ColumnIndex].Name == ImpTblTableDEF.ISCHECKEDIMPORTDATA) {

        // Repainting the row runs OnTablesViewRowPrePaint, which reapplies the styles for the new
        // checked state.
        m_tablesDataGridView.InvalidateRow(e.RowIndex);
      }
    }

    private void OnDataViewFilterChanged(object sender, ImpTblDVFilterChangedEventArgs e) {

      // Restores the scroll position the tree cell reports after it changes the view's filter, so
      // the grid does not jump.
      m_tablesDataGridView.FirstDisplayedScrollingRowIndex = e.DataGridViewFirstRowDisplayed;
    }

    
    private void OnImpTblDataTableColumnChanged(object sender, DataColumnChangeEventArgs e) {

      DataColumn col = e.Column;
      // Reacts only to ISCHECKED changes on table rows, and it acts on the grid's CurrentRow
      // rather than on e.Row.
      if (col.ColumnName == ImpTblTableDEF.ISCHECKED) { // The first column has been changed

        OracleUILImpTblDataRow impTblDataRow = e.Row as OracleUILImpTblDataRow;
        if (impTblDataRow.IsTable) {

          OracleUIVImpTblWizard uiVImpTblWizard = m_uilImpTblWizard.UIVDialog as OracleUIVImpTblWizard;
          if (impTblDataRow.IsChecked) {
            
            // A newly checked table puts the user straight into editing its destination name.
            // SetRowStyle runs first to make that cell writable, otherwise BeginEdit would find it
            // read-only.
            m_tablesDataGridView.CurrentCell
                                = m_tablesDataGridView.CurrentRow.Cells[ImpTblTableDEF.DESTNAME];
            SetRowStyle(m_tablesDataGridView.CurrentRow);
            m_tablesDataGridView.BeginEdit(false);
            CanMoveNext(true);
            CanFinish(true); // made error free, enable the Finish button
          }
          else {


            SetRowStyle(m_tablesDataGridView.CurrentRow);
            SortedList<string, string> selectedTables = m_providerSchema.GetSelectedSrcAndDestTables();
            // Next and Finish are turned off when the schema reports at most one selected
            // source/destination pair.
            if(selectedTables.Count <= 1) {
              CanMoveNext(false);
              CanFinish(false); // Clearing last selected item; disable Finish button
            }
          }
        }
      }
    }
    
    private void OnTablesViewRowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e) {
      DataGridViewRow viewRow = m_tablesDataGridView.Rows[e.RowIndex];
      bool selected = viewRow.Selected;
      // Styles are applied just before each row is painted, so selection and checked changes
      // always show without being tracked separately.
      SetRowStyle(viewRow);
    }

    private void OnTablesViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
      
      // Only destination table names are validated; other columns are accepted as they are.
      if (m_tablesDataGridView.Columns[e.ColumnIndex].Name != ImpTblTableDEF.DESTNAME) {
        return;
      }

      // Clears any earlier error first, so a value that is now valid loses its error icon.
      m_tablesDataGridView.Rows[e.RowIndex].ErrorText = null;
      String valueStr = e.FormattedValue as String;
      string unQualifiedName = null;
      valueStr = valueStr.Trim();
      // A name that is empty or only spaces is refused. CancelEdit puts the stored value back in
      // the cell, and the message box explains why.
      if (valueStr == string.Empty) {
        e.Cancel = true;
        m_tablesDataGridView.Rows[e.RowIndex].ErrorText = m_emptyTableMesg;
        m_tablesDataGridView.CancelEdit();

        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, m_emptyTableMesg, 0u,
                                              OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                              OracleVSGMsgBoxIcon.Critical);
        return;
      }

      // ParseIdentifier returns the unqualified name through its out argument and throws when the
      // text is not a valid identifier.
      try { 
        //need to take care of quoted table names e.g "EMP  1"
        OracleUIVHelper.ParseIdentifier(valueStr, out unQualifiedName);

      }
      catch {
        try {
          // this is for the case like "EMP  1" - need to make it EMP  1
          OracleUIVHelper.ParseIdentifier(String.Format(@"""{0}""", valueStr), out unQualifiedName);
        }
        catch (Exception ex) {

          e.Cancel = true;
          string errorMsg = String.Format(m_invalidTableMesg, valueStr);
          m_tablesDataGridView.Rows[e.RowIndex].ErrorText = errorMsg;
          m_tablesDataGridView.CancelEdit();
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVImpTblTablesPanel.OnTablesViewCellValidating",
                                              String.Format("Exception when parsing user selected table name. Invalid table name {0}.", valueStr), 0, ex);
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, errorMsg, 0u,
                                                OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                OracleVSGMsgBoxIcon.Critical);
          return;
        }
      }
      // An empty parse result leaves the value exactly as typed.
      if (unQualifiedName != null && unQualifiedName != string.Empty) {
        // format the unqualified name
        unQualifiedName = OracleUIVHelper.FormatIdentifier(unQualifiedName);
        if (!valueStr.Equals(unQualifiedName)) {
          // The newly assigned destination table name differs from its formatted form,
          // so store the formatted name in the data row.
          OracleUILImpTblDataRow impTblDataRow = GetImpTblDataRow(e.RowIndex);
          impTblDataRow.DestColumnName = unQualifiedName;
          if (m_tablesDataGridView.EditingControl != null) {
            m_tablesDataGridView.EditingControl.Text = unQualifiedName;
          }
        }
      }
    }

    private void OnTablesViewCellEndEdit(object sender, DataGridViewCellEventArgs e) {

      if (m_tablesDataGridView.Columns[e.ColumnIndex].Name != ImpTblTableDEF.DESTNAME) {
        return;
      }

      // Clears the error text once editing of a destination cell ends, including after an edit
      // refused in OnTablesViewCellValidating.
      m_tablesDataGridView.Rows[e.RowIndex].ErrorText = null;
    }

    private void OnSelectAllButtonClick(object sender, EventArgs e) {
      DataGridViewRowCollection rows = m_tablesDataGridView.Rows;
      // Sets IsTableChecked on every table row and leaves column rows alone. Invalidate then
      // repaints the whole grid, so RowPrePaint restyles each row.
      foreach (DataGridViewRow row in rows) {
        OracleUILImpTblDataRow impTblDataRow = GetImpTblDataRow(row.Index);
        if (impTblDataRow.IsTable) {
          impTblDataRow.IsTableChecked = true;
        }
      }
      m_tablesDataGridView.Invalidate();
    }

    private void OnClearAllButtonClick(object sender, EventArgs e) {
      DataGridViewRowCollection rows = m_tablesDataGridView.Rows;
      // Clears IsTableChecked only on table rows that are currently checked, then repaints the
      // grid.
      foreach (DataGridViewRow row in rows) {
        OracleUILImpTblDataRow impTblDataRow = GetImpTblDataRow(row.Index);
        if (impTblDataRow.IsTable)
          if (impTblDataRow.IsChecked)
            impTblDataRow.IsTableChecked = false;
      }
      m_tablesDataGridView.Invalidate();
    }

    internal void InitializeProvider(OracleUILImpTblSchema providerSchema) {
      
      // Rebuilds on the first call or when the connection name differs. A schema with the same
      // connection name is ignored and the existing one is kept.
      if ((m_providerSchema == null) || (!string.Equals(providerSchema.SEConnectionName, m_providerSchema.SEConnectionName))) {
        
        m_providerSchema = providerSchema;
        // PopulateTables must fill ImpTblDataTable before InitTableView binds a view to it.
        m_providerSchema.PopulateTables();
        InitTableView();
      }
    }

    private void InitializeComponent2() {

      m_tablesDataGridView = new TablesDataGridView();
      m_ignoreOnDataErrorCB = new CheckBox();
      m_selectAllButton = new Button();
      m_clearAllButton = new Button();
      m_tablesDescLabel = new Label();
      m_tableDetailsPanel = new Panel();

      ((System.ComponentModel.ISupportInitialize)(this.m_tablesDataGridView)).BeginInit();
      this.SuspendLayout();

      m_invalidTableMesg = OracleSVCRes.GetString( OracleRESStr.MsgErrorInvalidTableName );
      m_emptyTableMesg = OracleSVCRes.GetString( OracleRESStr.MsgIdentifierEmpty );

      // 
      // m_tableDetailsPanel
      // 
      m_tableDetailsPanel.Location = new System.Drawing.Point(25, 36);
      m_tableDetailsPanel.Name = "m_tableDetailsPanel";
      m_tableDetailsPanel.BorderStyle = BorderStyle.None;
      m_tableDetailsPanel.Size = new System.Drawing.Size(493, 256);
      m_tableDetailsPanel.TabIndex = 0;
      // The checkbox, buttons and grid live in the details panel, which OnSizeChanged stretches
      // below the description label.
      m_tableDetailsPanel.Controls.Add( m_ignoreOnDataErrorCB );
      m_tableDetailsPanel.Controls.Add( m_selectAllButton );
      m_tableDetailsPanel.Controls.Add( m_clearAllButton );
      m_tableDetailsPanel.Controls.Add( m_tablesDataGridView );

      // m_ignoreOnDataErrorCB
        m_ignoreOnDataErrorCB.Text = OracleSVCRes.GetString(OracleRESStr.PropNameStopOnFirstError);
        m_ignoreOnDataErrorCB.AutoSize = true;
        m_ignoreOnDataErrorCB.Location = new System.Drawing.Point(0, OracleUIVImpTblTablesPanel.s_pageMarginY);
        m_ignoreOnDataErrorCB.Name = "m_ignoreOnDataErrorCB";
        m_ignoreOnDataErrorCB.Size = new System.Drawing.Size(15, 14);
        m_ignoreOnDataErrorCB.TabIndex = 1;
        m_ignoreOnDataErrorCB.UseVisualStyleBackColor = true;
        // Starts checked, so IsImportDataIgnoreErrors is true unless the user clears it.
        m_ignoreOnDataErrorCB.Checked = true;

        // m_tablesDescLabel
        m_tablesDescLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblSelectAndCustomizeTables);
        m_tablesDescLabel.AutoSize = true;
        m_tablesDescLabel.Location = new System.Drawing.Point(0, OracleUIVImpTblTablesPanel.s_pageMarginY);
        m_tablesDescLabel.Name = "m_tablesDescLabel";
        

        // m_tablesDataGridView
        m_tablesDataGridView.ColumnHeadersDefaultCellStyle.Font = new Font(m_tablesDataGridView.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
        m_tablesDataGridView.AllowUserToAddRows = false;
        m_tablesDataGridView.AllowUserToDeleteRows = false;
        m_tablesDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        m_tablesDataGridView.EditingPanel.BorderStyle = BorderStyle.Fixed3D;
        m_tablesDataGridView.Location = new System.Drawing.Point(12, 2);
        m_tablesDataGridView.Name = "m_tablesDataGridView";
        m_tablesDataGridView.Size = new System.Drawing.Size(653, 332);
        m_tablesDataGridView.TabIndex = 2;
        m_tablesDataGridView.BorderStyle = BorderStyle.Fixed3D;
        m_tablesDataGridView.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;

        m_tablesDataGridView.AutoGenerateColumns = false;
        m_tablesDataGridView.MultiSelect = false;
        m_tablesDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        m_tablesDataGridView.AllowUserToAddRows = false;
        m_tablesDataGridView.AllowUserToDeleteRows = false;
        m_tablesDataGridView.AllowUserToOrderColumns = false;
        m_tablesDataGridView.AllowUserToResizeRows = false;
        m_tablesDataGridView.RowHeadersVisible = false;
        m_tablesDataGridView.ScrollBars = ScrollBars.Both;

        // change row selection visual style; default is highlight as a whole
        m_tablesDataGridView.DefaultCellStyle.SelectionBackColor = Color.LightGray;
        m_tablesDataGridView.DefaultCellStyle.SelectionForeColor = m_tablesDataGridView.ForeColor;

        m_selectAllButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionSelectAll);
        m_selectAllButton.AutoSize = true;
        m_selectAllButton.Name = "m_selectAllButton";
        m_selectAllButton.TabIndex = 3;
        m_selectAllButton.UseVisualStyleBackColor = true;
        m_selectAllButton.Click += new EventHandler(OnSelectAllButtonClick);

        m_clearAllButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionClearAll);
        m_clearAllButton.AutoSize = true;
        m_clearAllButton.Name = "m_clearAllButton";
        m_clearAllButton.TabIndex = 4;
        m_clearAllButton.UseVisualStyleBackColor = true;
        m_clearAllButton.Click += new EventHandler(OnClearAllButtonClick);

        // this
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        
        m_pContent.Controls.Add(m_tableDetailsPanel);
        m_pContent.Controls.Add(m_tablesDescLabel);
      
        this.Name = "OracleUIVImpTblTablesPage";
      //
      ((System.ComponentModel.ISupportInitialize)(this.m_tablesDataGridView)).EndInit();
      //
      m_normalFontStyle = new DataGridViewCellStyle(m_tablesDataGridView.DefaultCellStyle);
      m_disableNormalFontStyle = new DataGridViewCellStyle(m_normalFontStyle);
      m_disableNormalFontStyle.ForeColor = SystemColors.ControlDark;
      m_boldFontStyle = new DataGridViewCellStyle(m_normalFontStyle);
      
      // Builds the bold font from the grid's own family, size and style, so it matches the normal
      // font apart from weight.
      m_boldFontStyle.Font = new Font(m_normalFontStyle.Font.FontFamily, m_normalFontStyle.Font.Size,
                                      m_normalFontStyle.Font.Style | FontStyle.Bold);
      
      m_disableBoldFontStyle = new DataGridViewCellStyle(m_boldFontStyle);
      m_disableBoldFontStyle.ForeColor = SystemColors.ControlDark;
      
      // Each Select variant copies its base style and sets the selection colours again, so a
      // selected row keeps that style's text colour (normal, or ControlDark when disabled).
      m_normalSelectFontStyle = new DataGridViewCellStyle(m_normalFontStyle);
      m_normalSelectFontStyle.SelectionBackColor = m_tablesDataGridView.DefaultCellStyle.SelectionBackColor;
      m_normalSelectFontStyle.SelectionForeColor = m_normalFontStyle.ForeColor;

      m_disableNormalSelectFontStyle = new DataGridViewCellStyle(m_disableNormalFontStyle);
      m_disableNormalSelectFontStyle.SelectionBackColor = m_tablesDataGridView.DefaultCellStyle.SelectionBackColor;
      m_disableNormalSelectFontStyle.SelectionForeColor = m_disableNormalFontStyle.ForeColor;
      
      m_boldSelectFontStyle = new DataGridViewCellStyle(m_boldFontStyle);
      m_boldSelectFontStyle.SelectionBackColor = m_tablesDataGridView.DefaultCellStyle.SelectionBackColor;
      m_boldSelectFontStyle.SelectionForeColor = m_boldFontStyle.ForeColor;

      m_disableBoldSelectFontStyle = new DataGridViewCellStyle(m_disableBoldFontStyle);
      m_disableBoldSelectFontStyle.SelectionBackColor = m_tablesDataGridView.DefaultCellStyle.SelectionBackColor;
      m_disableBoldSelectFontStyle.SelectionForeColor = m_disableBoldFontStyle.ForeColor;
      
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private void InitTableView() {

      m_tablesDataGridView.SuspendLayout();

      // unhook the viewrowsadded event handler
      m_tablesDataGridView.RowsAdded -= new DataGridViewRowsAddedEventHandler(OnTablesViewRowsAdded);
      m_tablesDataGridView.RowPrePaint -= new DataGridViewRowPrePaintEventHandler(OnTablesViewRowPrePaint);
      m_tablesDataGridView.CellValidating -= new DataGridViewCellValidatingEventHandler(OnTablesViewCellValidating);
      m_tablesDataGridView.CellEndEdit -= new DataGridViewCellEventHandler( OnTablesViewCellEndEdit );
      m_tablesDataGridView.CurrentCellDirtyStateChanged -= new EventHandler(OnTablesViewCurrentCellDirtyStateChanged);
      m_tablesDataGridView.CellValueChanged -= new DataGridViewCellEventHandler(OnTablesViewCellValueChanged);

      // Detaches this page from the previous schema's data table, so changes there no longer
      // affect Next or Finish.
      if (m_tablesDataGridView.DataSource != null) {
        DataView dataView = m_tablesDataGridView.DataSource as DataView;
        OracleUILImpTblDataTable impDataTable = dataView.Table as OracleUILImpTblDataTable;
        impDataTable.CaseSensitive = true;
        impDataTable.ColumnChanged -= new DataColumnChangeEventHandler(OnImpTblDataTableColumnChanged);
      }
      
      m_tablesDataGridView.Columns.Clear();
      m_tablesDataGridView.DataSource = null;
      
      // Source table column
      OracleUILImpTblDataTable impTblDataTable = m_providerSchema.ImpTblDataTable;
      impTblDataTable.ColumnChanged += new DataColumnChangeEventHandler(OnImpTblDataTableColumnChanged);
      impTblDataTable.CaseSensitive = true;
      // Sorting by source table name and then column position keeps each table's rows together.
      // The schema's filter string decides which rows are visible and is changed through the tree
      // cell.
      DataView tablesView = new DataView( impTblDataTable );
      tablesView.Sort = ImpTblTableDEF.SOURCETABLENAME + " ASC, " + ImpTblTableDEF.COLUMNPOSITION + " ASC"; 
      tablesView.RowFilter = m_providerSchema.ConstructFilterString();
      
      // The view is bound before the columns are added, and AutoGenerateColumns is off, so only
      // the three columns below appear.
      m_tablesDataGridView.DataSource = tablesView;

      // Source Table column
      DataGridViewTextBoxColumn sourceTableCol = new DataGridViewTextBoxColumn();
      // The source column uses the tree cell, which gets the grid, the schema and the normal and
      // bold styles, and raises DataViewFilterChanged when it changes the view's filter.
      OracleUIVIimpTblTreeViewCell treeViewCell = new OracleUIVIimpTblTreeViewCell(m_tablesDataGridView, m_providerSchema,
                                                                                   m_normalFontStyle, m_boldFontStyle);
      treeViewCell.DataViewFilterChanged += new DataViewFilterChangedEventHandler(OnDataViewFilterChanged);
      sourceTableCol.CellTemplate = treeViewCell;
      sourceTableCol.DataPropertyName = ImpTblTableDEF.SOURCENAME;
      sourceTableCol.Name = ImpTblTableDEF.SOURCENAME;
      sourceTableCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.PropNameSourceTable);
      sourceTableCol.ReadOnly = true;
      m_tablesDataGridView.Columns.Add(sourceTableCol);
      sourceTableCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      sourceTableCol.FillWeight = 100;
      sourceTableCol.Resizable = DataGridViewTriState.True;
      sourceTableCol.MinimumWidth = 220;
      sourceTableCol.SortMode = DataGridViewColumnSortMode.NotSortable;

      // Destination Table column
      DataGridViewTextBoxColumn destTableCol = new DataGridViewTextBoxColumn();
      destTableCol.DataPropertyName = ImpTblTableDEF.DESTNAME;
      destTableCol.Name = ImpTblTableDEF.DESTNAME;
      destTableCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.PropNameDestinationTable);
      m_tablesDataGridView.Columns.Add(destTableCol);
      destTableCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      // The fill weights 100, 80 and 20 share the spare width among the source, destination and
      // Import Data columns.
      destTableCol.FillWeight = 80;
      destTableCol.Resizable = DataGridViewTriState.True;
      destTableCol.MinimumWidth = 200;
      destTableCol.SortMode = DataGridViewColumnSortMode.NotSortable;

      // Import Data Column
      DataGridViewCheckBoxColumn importDataCol = new DataGridViewCheckBoxColumn();
      importDataCol.CellTemplate = new OracleUIVImpTblCheckBoxCell();
      importDataCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      importDataCol.FillWeight = 20;
      importDataCol.Resizable = DataGridViewTriState.True;
      importDataCol.MinimumWidth = s_importDataColumnWidth;
      importDataCol.Name = ImpTblTableDEF.ISCHECKEDIMPORTDATA;
      importDataCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.PropNameImportData);
      // The checkbox column is read-only by default; SetRowStyle makes the cell writable only on
      // checked table rows.
      importDataCol.ReadOnly = true;
      importDataCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      m_tablesDataGridView.Columns.Add(importDataCol);

      sourceTableCol.DataPropertyName = ImpTblTableDEF.SOURCENAME;
      destTableCol.DataPropertyName = ImpTblTableDEF.DESTNAME;
      importDataCol.DataPropertyName = ImpTblTableDEF.ISCHECKEDIMPORTDATA;

      // hook the viewrowsadded event handler
      m_tablesDataGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(OnTablesViewRowsAdded);
      m_tablesDataGridView.RowPrePaint += new DataGridViewRowPrePaintEventHandler(OnTablesViewRowPrePaint);
      m_tablesDataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(OnTablesViewCellValidating);
      m_tablesDataGridView.CellEndEdit += new DataGridViewCellEventHandler(OnTablesViewCellEndEdit);
      m_tablesDataGridView.CurrentCellDirtyStateChanged += new EventHandler(OnTablesViewCurrentCellDirtyStateChanged);
      m_tablesDataGridView.CellValueChanged += new DataGridViewCellEventHandler(OnTablesViewCellValueChanged);

      m_tablesDataGridView.ResumeLayout();
    }

    /// <summary>
    /// Maps a grid row index to the underlying data row through the bound DataView. It is valid
    /// only while the grid's DataSource is that view.
    /// </summary>
    private OracleUILImpTblDataRow GetImpTblDataRow(int viewRowIndex) {

      DataView tablesView = m_tablesDataGridView.DataSource as DataView;
      OracleUILImpTblDataRow impTblDataRow = (OracleUILImpTblDataRow)tablesView[viewRowIndex].Row;
      return impTblDataRow;
    }

    private Boolean IsTable(int viewRowIndex) {
      OracleUILImpTblDataRow impTblDataRow = GetImpTblDataRow(viewRowIndex);
      return impTblDataRow.IsTable;
    }

    private Boolean IsChecked(int viewRowIndex) {
      OracleUILImpTblDataRow impTblDataRow = GetImpTblDataRow(viewRowIndex);
      return impTblDataRow.IsChecked;
    }

    /// <summary>
    /// Treats the row as a user-defined type when ColumnDbType, cast to DataBaseType, equals
    /// USERDEFINEDTYPE.
    /// </summary>
    private Boolean IsUDTType(int viewRowIndex) {
      OracleUILImpTblDataRow impTblDataRow = GetImpTblDataRow(viewRowIndex);
      Oracle.Management.Omo.DataBaseType dbType = (Oracle.Management.Omo.DataBaseType)(impTblDataRow.ColumnDbType);
      if (dbType != Oracle.Management.Omo.DataBaseType.USERDEFINEDTYPE ) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Table rows always have a bold source name. The destination cell and the checkbox are
    /// writable and bold only when the table is checked, and gray and read-only otherwise. Column
    /// rows use normal weight, are gray for user-defined types or unchecked rows, and never change
    /// the checkbox cell. Selected rows use the matching Select style.
    /// </summary>
    private void SetRowStyle(DataGridViewRow viewRow) {
      int viewRowIndex = viewRow.Index;
      Boolean isSelected = viewRow.Selected;
      // Get the Import data column cell.
      OracleUIVImpTblCheckBoxCell impTblCheckBoxCell = viewRow.Cells[ImpTblTableDEF.ISCHECKEDIMPORTDATA]
                                                             as OracleUIVImpTblCheckBoxCell;
      if (IsTable(viewRowIndex)) {// Table Row
        if (isSelected) {
          viewRow.Cells[ImpTblTableDEF.SOURCENAME].Style = m_boldSelectFontStyle;
        }
        else {
          viewRow.Cells[ImpTblTableDEF.SOURCENAME].Style = m_boldFontStyle;
        }
        if (IsChecked(viewRowIndex)) {
          if (isSelected) {
            viewRow.Cells[ImpTblTableDEF.DESTNAME].Style = m_boldSelectFontStyle;
          }
          else {
            viewRow.Cells[ImpTblTableDEF.DESTNAME].Style = m_boldFontStyle;
          }
          viewRow.Cells[ImpTblTableDEF.DESTNAME].ReadOnly = false;
          impTblCheckBoxCell.ReadOnly = false;
        }
        else {
          if (isSelected) {
            viewRow.Cells[ImpTblTableDEF.DESTNAME].Style = m_disableBoldSelectFontStyle;
          }
          else {
            viewRow.Cells[ImpTblTableDEF.DESTNAME].Style = m_disableBoldFontStyle;
          }
          viewRow.Cells[ImpTblTableDEF.DESTNAME].ReadOnly = true;
          impTblCheckBoxCell.ReadOnly = true;
        }
      }
      else { // Column Row
        if (isSelected) {
          if (IsUDTType(viewRowIndex)) {
            viewRow.Cells[ImpTblTableDEF.SOURCENAME].Style = m_disableNormalSelectFontStyle;
          }
          else {
            viewRow.Cells[ImpTblTableDEF.SOURCENAME].Style = m_normalSelectFontStyle;
          }
        }
        else {
          if (IsUDTType(viewRowIndex)) {
            viewRow.Cells[ImpTblTableDEF.SOURCENAME].Style = m_disableNormalFontStyle;
          }
          else {
            viewRow.Cells[ImpTblTableDEF.SOURCENAME].Style = m_normalFontStyle;
          }
        }
        if (IsChecked(viewRowIndex)) {
          if (isSelected) {
            viewRow.Cells[ImpTblTableDEF.DESTNAME].Style = m_normalSelectFontStyle;
          }
          else {
            viewRow.Cells[ImpTblTableDEF.DESTNAME].Style = m_normalFontStyle;
          }
          viewRow.Cells[ImpTblTableDEF.DESTNAME].ReadOnly = false;
        }
        else {
          if (isSelected) {
            viewRow.Cells[ImpTblTableDEF.DESTNAME].Style = m_disableNormalSelectFontStyle;
          }
          else {
            viewRow.Cells[ImpTblTableDEF.DESTNAME].Style = m_disableNormalFontStyle;
          }
          viewRow.Cells[ImpTblTableDEF.DESTNAME].ReadOnly = true;
        }
      }
    }
    
    /// <summary>
    /// Grid that sends Left and Right to the tree cell in the current row's source column instead
    /// of moving the current cell.
    /// </summary>
    private class TablesDataGridView : DataGridView {
      
      protected override void OnKeyDown(KeyEventArgs e) {
        if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right) {
          if (CurrentRow != null) {
            OracleUIVIimpTblTreeViewCell treeViewCell = CurrentRow.Cells[ImpTblTableDEF.SOURCENAME] as OracleUIVIimpTblTreeViewCell;
            // The base handler is skipped, so the grid itself never acts on these two keys.
            // Nothing happens when there is no current row.
            treeViewCell.HandleTreeViewKeyStroke(e.KeyCode, treeViewCell.RowIndex);
          }
        }
        else {
          base.OnKeyDown(e);
        }
      }

      protected override void OnKeyUp(KeyEventArgs e) {
        // Key-up for Left and Right is swallowed as well, so only OnKeyDown handles those keys.
        if ((e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right)) {
          // above keys should be handled by OnKeyDown in this class
          return;
        }
        else {
          base.OnKeyUp(e);
        }
      }
    }

  }//class OracleUIVImpTblTablesPanel
  
  
}//namespace Oracle.VsDevTools
