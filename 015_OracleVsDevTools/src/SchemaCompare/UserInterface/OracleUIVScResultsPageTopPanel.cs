/*
 * Hosts the schema compare results page: a toolbar over a panel that holds a status label and a
 * tree grid built in code. Button and menu clicks are forwarded to the parent results view, which
 * owns the compare state, the filter dictionary and the actual operations. The parent calls
 * UpdateToolbar as the compare moves through Executing, Cancelling and Ready, and the toolbar and
 * label follow that state. The filter menu check marks and the parent's CurrentFilterValues keys
 * are kept in step, and each change ends with ApplyCategoryFilters on the parent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    public partial class OracleUIVScResultsPageTopPanel : UserControl
    {
        #region Delegates
        /// <summary>
        /// Matches EnableButtons so that EnabletoolBar can queue it onto the control's thread with
        /// BeginInvoke.
        /// </summary>
        private delegate void EnableButtonsDelegate();

        /// <summary>
        /// Matches SetLabelText so that SetStatusMessage can queue label updates onto the control's
        /// thread.
        /// </summary>
        private delegate void SetStatusMessageDelegate(string text, bool status);
        #endregion Delegates

        #region Class Data
        /// <summary>
        /// Owning results view. It supplies the font, the filter dictionary and every toolbar
        /// action, so it must be assigned before CustomInitialize runs.
        /// </summary>
        private OracleUIVScResultsDocView m_parentDoc;
        /// <summary>
        /// Created in CustomInitialize, not by the designer; internal so code elsewhere in the
        /// assembly can reach the grid.
        /// </summary>
        internal OracleUIVGridTreeView m_treeGrid;
        /// <summary>
        /// Shows cell tips in place of the grid's own cell tooltips, which end up switched off; it
        /// is created in code, so Dispose frees it separately.
        /// </summary>
        private System.Windows.Forms.ToolTip m_treeGridToolTip;
        /// <summary>
        /// Last cell a tip was shown for. The value -1 matches no real cell, so the first data cell
        /// entered always shows its tip.
        /// </summary>
        private int m_prevCellColIdx = -1;
        private int m_prevCellRowIdx = -1;
        #endregion Class Data

        #region Constructor
        /// <param name="parentDoc"></param>
        public OracleUIVScResultsPageTopPanel(OracleUIVScResultsDocView parentDoc)
        {
            // Assigned before anything else because CustomInitialize reads the parent's Font and
            // CurrentFilterValues.
            m_parentDoc = parentDoc;

            // The designer controls must exist before CustomInitialize replaces their text and
            // images.
            InitializeComponent();

            // Custom Initializations
            this.CustomInitialize();
        }
        #endregion Constructor

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The tooltip is not part of components, so it has to be disposed on its own here.
            if (disposing && (m_treeGridToolTip != null))
            {
                m_treeGridToolTip.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Initialization

        /// <summary>
        /// Runs once from the constructor: swaps designer captions for resource strings, adds the
        /// buttons to the toolbar, builds the grid and its extra columns, sets the first filter
        /// check marks and attaches every event handler.
        /// </summary>
        private void CustomInitialize()
        {
            // Initialize various members
            m_lblComparingResults.Text = OracleSVCRes.GetString(OracleRESStr.LblComparingSchemas);

            // Toolbar
            m_tbBtnCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel2);
            m_tbBtnOptions.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOptions);
            m_tbBtnRefresh.Text = OracleSVCRes.GetString(OracleRESStr.BtnCaptionRefresh);
            m_tbBtnSrcToTgt.Text = OracleSVCRes.GetString(OracleRESStr.BtnCaptionSourceToTarget);
            m_tbMenuAddToDBprj.Text = OracleSVCRes.GetString(OracleRESStr.BtnCaptionAddToDatabaseProject);
            m_tbMenuExpToEd.Text = OracleSVCRes.GetString(OracleRESStr.BtnCaptionExportToEditor);
            // The Filter split button takes its caption from the conditions dialog string.
            m_tbMenuFilters.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogCaption);

            // The "All" item reuses a label string named for PL/SQL warnings.
            m_tbMenuItemFiltersAll.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPlsqlWarningsAll);
            m_tbMenuItemFiltersDiffObj.Text = OracleSVCRes.GetString(OracleRESStr.DifferentObjects);
            m_tbMenuItemFiltersEqObj.Text = OracleSVCRes.GetString(OracleRESStr.IdenticalObjects);
            // "Missing" maps to only-in-source and "New" to only-in-target; the filter handlers
            // below use the same mapping.
            m_tbMenuItemFiltersMissObj.Text = OracleSVCRes.GetString(OracleRESStr.LblOnlyInSource);
            m_tbMenuItemFiltersNewObj.Text = OracleSVCRes.GetString(OracleRESStr.LblOnlyInTarget);

            // The toolbar and the grid both take the parent's font so they match the hosting
            // document.
            m_scResToolBar.Font = m_parentDoc.Font; 
            // The designer put only the progress bar on the toolbar; the buttons are added here in
            // display order. The bar is right-aligned, so it stays at the far end.
            m_scResToolBar.Items.AddRange(new ToolStripItem[] {m_tbBtnCancel,m_tbBtnSrcToTgt, toolStripSeparator1, m_tbBtnRefresh,
                                    toolStripSeparator2, m_tbMenuExport, toolStripSeparator3, 
                                    m_tbBtnOptions, toolStripSeparator4, m_tbMenuFilters });
            // These four show only an icon. Cancel and the Export split button keep their default
            // style, so they can show text as well.
            m_tbBtnOptions.DisplayStyle = m_tbBtnRefresh.DisplayStyle = m_tbBtnSrcToTgt.DisplayStyle = m_tbMenuFilters.DisplayStyle =
                ToolStripItemDisplayStyle.Image;
                                    
            // Set button images
            m_tbBtnOptions.Image = OracleSVCRes.GetBitmap(OracleRESBmp.SetPreferences);
            m_tbBtnRefresh.Image = OracleSVCRes.GetBitmap(OracleRESBmp.Refresh);
            m_tbBtnSrcToTgt.Image = OracleSVCRes.GetBitmap(OracleRESBmp.ChangeSrcAndTarget);
            m_tbMenuExport.Image = OracleSVCRes.GetBitmap(OracleRESBmp.GenerateUpdateScript);
            m_tbMenuAddToDBprj.Image = OracleSVCRes.GetBitmap(OracleRESBmp.AddUpdateScriptToProject);
            m_tbMenuExpToEd.Image = OracleSVCRes.GetBitmap(OracleRESBmp.GenerateUpdateScript);
            m_tbMenuFilters.Image = OracleSVCRes.GetBitmap(OracleRESBmp.ApplyFilterDialog);
            m_tbBtnCancel.Image = OracleSVCRes.GetBitmap(OracleRESBmp.CancelQuery);
            // Hidden until UpdateToolbar enters Executing.
            m_tbBtnCancel.Visible = false;

            // Create New Column
            // Add Different Objects, Additional Objects, Missing Objects, Equal Objects
            DataGridViewTextBoxColumn myGridViewColumn = new DataGridViewTextBoxColumn();
            // Fixed-width compare status column; sorting is off so the row order of the tree stays
            // as built.
            myGridViewColumn.Width = 150;
            myGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            myGridViewColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.LblCompareStatus);

            // Add Schema Name and Objects as columns - Schema Name column width should be fixed
            // Create Data Grid and add columns and Rows
            m_treeGrid = new OracleUIVGridTreeView(null);
            // The grid may come with columns already; if so, the first is widened to 300 and the
            // status column is appended after it.
            if (m_treeGrid.Columns.Count > 0)
            {
                m_treeGrid.Columns[0].Width = 300;
            }
            m_treeGrid.Columns.Add(myGridViewColumn);

            // Create another columns for filler
            myGridViewColumn = new DataGridViewTextBoxColumn();
            myGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // Filler column with no header. Its own Fill mode takes the width left after the fixed
            // columns.
            myGridViewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            m_treeGrid.Columns.Add(myGridViewColumn);

            m_treeGrid.Dock = DockStyle.Fill;
            m_treeGrid.AllowUserToAddRows = false;
            m_treeGrid.AllowUserToDeleteRows = false;
            m_treeGrid.AllowUserToOrderColumns = false;
            m_treeGrid.Font = m_parentDoc.Font;
            // Grid-level auto sizing is off, so the 300 and 150 widths hold; only the filler
            // column stretches.
            m_treeGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            m_treeGrid.AllowUserToResizeRows = false;
            m_treeGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            m_treeGrid.RowHeadersVisible = false;
            m_treeGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            m_treeGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
            m_treeGrid.ShowCellToolTips = true;
            m_treeGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_treeGrid.MultiSelect = false;
            // This later assignment is the one that holds. Tips are shown by
            // TreeGrid_CellMouseEnter through m_treeGridToolTip instead.
            m_treeGrid.ShowCellToolTips = false;
            m_treeGrid.CellMouseEnter += new DataGridViewCellEventHandler(TreeGrid_CellMouseEnter);
            m_treeGridToolTip = new System.Windows.Forms.ToolTip();
            // The label shares the panel with the grid; copying the grid's colors makes it look
            // like part of the grid.
            m_lblComparingResults.BackColor = m_treeGrid.BackgroundColor;
            m_lblComparingResults.ForeColor = m_treeGrid.ForeColor;

            m_treeGrid.Left = m_scResToolBar.Left;
            m_treeGrid.Top = m_scResToolBar.Top + m_scResToolBar.Height + 20;

            // The grid joins the panel after the label the designer already placed there.
            m_treeGridPanel.Controls.Add(m_treeGrid);

            // Menu Item Filters
            m_tbMenuItemFiltersAll.CheckOnClick = true;
            // With CheckOnClick the item flips its Checked value before Click is raised, so the
            // filter handlers read the new state.
            m_tbMenuItemFiltersNewObj.CheckOnClick = true;
            m_tbMenuItemFiltersDiffObj.CheckOnClick = true;
            m_tbMenuItemFiltersEqObj.CheckOnClick = true;
            m_tbMenuItemFiltersMissObj.CheckOnClick = true;

            // Initial check marks come from the parent's filter dictionary; a null dictionary
            // leaves all five unchecked.
            SetFiltersMenuValues();

            m_tbMenuItemFiltersAll.Click += new EventHandler(OnMenuItemFiltersAll_Clicked);
            m_tbMenuItemFiltersNewObj.Click += new EventHandler(OnMenuItemFilters_Click);
            m_tbMenuItemFiltersEqObj.Click += new EventHandler(OnMenuItemFilters_Click);
            m_tbMenuItemFiltersMissObj.Click += new EventHandler(OnMenuItemFilters_Click);
            m_tbMenuItemFiltersDiffObj.Click += new EventHandler(OnMenuItemFilters_Click);
            m_tbBtnRefresh.Click += new EventHandler(OnRefreshBtn_Click);
            m_tbBtnOptions.Click += new EventHandler(OnOptionsBtn_Click);

            // Export starts in editor mode. The disabled item marks the current mode, which
            // OnMenuExport_ButtonClick reads to decide what the main button does.
            m_tbMenuExport.Text = m_tbMenuExpToEd.Text;
            m_tbMenuExpToEd.Enabled = false;
            m_tbMenuAddToDBprj.Click += new EventHandler(OnMenuAddToDBprj_Click);
            m_tbMenuExport.ButtonClick += new EventHandler(OnMenuExport_ButtonClick);
            m_tbMenuExpToEd.Click += new EventHandler(OnMenuExpToEd_Click);

            m_tbBtnSrcToTgt.Click += new EventHandler(OnSrcToTgtBtn_Click);
            m_tbBtnCancel.Click += new EventHandler(OnCancelBtn_Click);
        }

        /// <summary>
        /// Shows the cell's ToolTipText for 1000 ms each time the mouse enters a different data
        /// cell.
        /// </summary>
        private void TreeGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells arrive with index -1 and are ignored; re-entering the cell last shown
            // does not show the tip again.
            if (e.ColumnIndex < 0 || e.RowIndex < 0 || 
            (m_prevCellColIdx == e.ColumnIndex && m_prevCellRowIdx == e.RowIndex))
            {
                return;
            }
            m_prevCellColIdx = e.ColumnIndex;
            m_prevCellRowIdx = e.RowIndex;

            System.Drawing.Rectangle cellDisplayRect = m_treeGrid.GetCellDisplayRectangle(
                e.ColumnIndex, e.RowIndex, false);
            DataGridViewCell cell = m_treeGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // The tip is placed at the cell's left edge plus its left padding. For example, with
            // the grid at (0,0), a cell rectangle at X=300, Y=44 and padding 5, the tip appears at
            // (305,44).
            m_treeGridToolTip.Show(cell.ToolTipText, m_treeGrid,
                m_treeGrid.Location.X + cellDisplayRect.X + cell.Style.Padding.Left,
                m_treeGrid.Location.Y + cellDisplayRect.Y,
                1000);
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            // Only the request is passed on; the toolbar changes when the parent calls
            // UpdateToolbar with Cancelling.
            m_parentDoc.CancelOperation();
        }
        #endregion Initialization

        #region Toolbar
        /// <param name="oldState"></param>
        /// <param name="newState"></param>
        internal void UpdateToolbar(OracleSchemaCompareState oldState, OracleSchemaCompareState newState)
        {
            // State changes can still arrive after the page has been closed.
            if (this.IsDisposed)
            {
                return;
            }

            // oldState is not read; any state other than these three leaves the toolbar unchanged.
            switch (newState)
            {
                // While comparing, only Cancel, the marquee bar and the label stay visible; every
                // action button and separator is hidden.
                case OracleSchemaCompareState.Executing:
                    // continue execution
                    m_tbBtnCancel.Visible = true;
                    m_tbBtnCancel.Enabled = true;
                    m_tsProgressBar.Visible = true;
                    m_tsProgressBar.Style = ProgressBarStyle.Marquee;
                    m_lblComparingResults.Text = OracleSVCRes.GetString(OracleRESStr.LblComparingSchemas);
                    m_lblComparingResults.Visible = true;
                    m_tbBtnSrcToTgt.Visible = false;
                    toolStripSeparator1.Visible = false;
                    m_tbBtnRefresh.Visible = false;
                    toolStripSeparator2.Visible = false;
                    m_tbMenuExport.Visible = false;
                    toolStripSeparator3.Visible = false;
                    m_tbBtnOptions.Visible = false;
                    toolStripSeparator4.Visible = false;
                    m_tbMenuFilters.Visible = false;
                    break;

                // Only Cancel is disabled and the label text swapped. The Ready branch later looks
                // for this exact text to learn that the run was cancelled.
                case OracleSchemaCompareState.Cancelling:
                    // cancel button pushed
                    // wait for operation to complete
                    m_tbBtnCancel.Enabled = false;
                    m_lblComparingResults.Text = OracleSVCRes.GetString(OracleRESStr.MsgSchemaCompareCancel);
                    m_lblComparingResults.Visible = true;
                    break;

                // Restores the buttons. If the label still holds the cancelling text, it becomes
                // the cancelled message and stays visible; otherwise the label is hidden with its
                // text kept.
                case OracleSchemaCompareState.Ready:
                    EnabletoolBar();
                    // Compared with the invariant culture, ignoring case.
                    if (m_lblComparingResults.Text.Equals(OracleSVCRes.GetString(OracleRESStr.MsgSchemaCompareCancel),
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        SetStatusMessage(OracleSVCRes.GetString(OracleRESStr.MsgSchemaCompareOperetationCancelled), true);
                    }
                    else
                    {
                        SetStatusMessage(m_lblComparingResults.Text, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called from the Ready path, which may run off the UI thread. BeginInvoke does not wait,
        /// so the label may change after this returns.
        /// </summary>
        private void SetStatusMessage(string text, bool status)
        {
            if (this.InvokeRequired)
            {
                object[] args = new object[] { text, status };
                SetStatusMessageDelegate ssmd = new SetStatusMessageDelegate(SetLabelText);
                this.BeginInvoke(ssmd, args);
            }
            else
            {
                SetLabelText(text, status);
            }
        }

        private void SetLabelText(string text, bool status)
        {
            // A queued call can run after the control is disposed.
            if (this.IsDisposed)
            {
                return;
            }
            m_lblComparingResults.Text = text;
            m_lblComparingResults.Visible = status;
        }

        /// <summary>
        /// Same marshalling pattern as SetStatusMessage, but for the toolbar buttons.
        /// </summary>
        private void EnabletoolBar()
        {
            if (this.InvokeRequired)
            {
                EnableButtonsDelegate ebd = new EnableButtonsDelegate(EnableButtons);
                this.BeginInvoke(ebd);
            }
            else
            {
                EnableButtons();
            }
        }

        private void EnableButtons()
        {
            if (this.IsDisposed)
            {
                return;
            }
            // Resets the bar to a 0..0 range in Blocks style; the Executing branch switches it
            // back to Marquee.
            m_tsProgressBar.Visible = false;
            m_tsProgressBar.Value = 0;
            m_tsProgressBar.Maximum = 0;
            m_tsProgressBar.Minimum = 0;
            m_tsProgressBar.Style = ProgressBarStyle.Blocks;
            m_tbBtnCancel.Visible = false;
            m_tbBtnSrcToTgt.Visible = true;
            toolStripSeparator1.Visible = true;
            m_tbBtnRefresh.Visible = true;
            toolStripSeparator2.Visible = true;
            m_tbMenuExport.Visible = true;
            toolStripSeparator3.Visible = true;
            m_tbBtnOptions.Visible = true;
            toolStripSeparator4.Visible = true;
            m_tbMenuFilters.Visible = true;
        }

        /// <summary>
        /// Only hides the label. The text is kept, and the Ready branch compares against it.
        /// </summary>
        internal void ClearInfoLabel()
        {
            m_lblComparingResults.Visible = false;
        }

        /// <summary>
        /// Each item is checked when its key is present in the parent's dictionary. "All" is
        /// checked only when all four keys are present; a null dictionary unchecks everything.
        /// </summary>
        internal void SetFiltersMenuValues()
        {
            if (m_parentDoc.CurrentFilterValues == null)
            {
                m_tbMenuItemFiltersNewObj.Checked = m_tbMenuItemFiltersDiffObj.Checked =
                    m_tbMenuItemFiltersMissObj.Checked = m_tbMenuItemFiltersEqObj.Checked =
                    m_tbMenuItemFiltersAll.Checked = false;
                return;
            }
            m_tbMenuItemFiltersNewObj.Checked = m_parentDoc.CurrentFilterValues.ContainsKey(
                SchemaCompareFilters.OnlyInTarget);
            m_tbMenuItemFiltersDiffObj.Checked = m_parentDoc.CurrentFilterValues.ContainsKey(
                SchemaCompareFilters.DifferentObject);
            m_tbMenuItemFiltersMissObj.Checked = m_parentDoc.CurrentFilterValues.ContainsKey(
                SchemaCompareFilters.OnlyInSource);
            m_tbMenuItemFiltersEqObj.Checked = m_parentDoc.CurrentFilterValues.ContainsKey(
                SchemaCompareFilters.IdenticalObject);
            if (m_tbMenuItemFiltersNewObj.Checked && m_tbMenuItemFiltersDiffObj.Checked &&
                m_tbMenuItemFiltersEqObj.Checked && m_tbMenuItemFiltersMissObj.Checked)
            {
                m_tbMenuItemFiltersAll.Checked = true;
            }
            else
            {
                m_tbMenuItemFiltersAll.Checked = false;
            }
        }

        /// <summary>
        /// Turns a filter on and adds its key only when the item was unchecked, so Add never meets
        /// a duplicate as long as check marks and keys agree. An unknown value returns without
        /// reapplying filters.
        /// </summary>
        internal void SelectFilter(SchemaCompareFilters curFilter)
        {
            switch (curFilter)
            {
                case SchemaCompareFilters.DifferentObject:
                    if (!m_tbMenuItemFiltersDiffObj.Checked)
                    {
                        m_tbMenuItemFiltersDiffObj.Checked = true;
                        m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.DifferentObject, null);
                    }
                    break;

                case SchemaCompareFilters.IdenticalObject:
                    if (!m_tbMenuItemFiltersEqObj.Checked)
                    {
                        m_tbMenuItemFiltersEqObj.Checked = true;
                        m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.IdenticalObject, null);
                    }
                    break;

                case SchemaCompareFilters.OnlyInSource:
                    if (!m_tbMenuItemFiltersMissObj.Checked)
                    {
                        m_tbMenuItemFiltersMissObj.Checked = true;
                        m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.OnlyInSource, null);
                    }
                    break;

                case SchemaCompareFilters.OnlyInTarget:
                    if (!m_tbMenuItemFiltersNewObj.Checked)
                    {
                        m_tbMenuItemFiltersNewObj.Checked = true;
                        m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.OnlyInTarget, null);
                    }
                    break;

                default:
                    return;
            }

            // Recomputes "All" from the four item states before filters are reapplied.
            if (m_tbMenuItemFiltersEqObj.Checked && m_tbMenuItemFiltersMissObj.Checked &&
                m_tbMenuItemFiltersNewObj.Checked && m_tbMenuItemFiltersDiffObj.Checked)
            {
                m_tbMenuItemFiltersAll.Checked = true;
            }
            else
            {
                m_tbMenuItemFiltersAll.Checked = false;
            }

            m_parentDoc.ApplyCategoryFilters();
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSrcToTgtBtn_Click(object sender, EventArgs e)
        {
            m_parentDoc.SrcToTgtButtonClicked();
        }

        /// <summary>
        /// The main part of the split button repeats the current mode. For example, while Export To
        /// Editor is disabled, a click exports to the editor again.
        /// </summary>
        private void OnMenuExport_ButtonClick(object sender, EventArgs e)
        {
            if (m_parentDoc.State != OracleSchemaCompareState.Ready)
            {
                return;
            }
            if (m_tbMenuExpToEd.Enabled == false)
            {
                // The item is passed only as the sender; the handler does not read it.
                OnMenuExpToEd_Click(m_tbMenuExpToEd, e);
            }
            else
            {
                OnMenuAddToDBprj_Click(m_tbMenuAddToDBprj, e);
            }
        }

        private void OnMenuExpToEd_Click(object sender, EventArgs e)
        {
            if (m_parentDoc.State != OracleSchemaCompareState.Ready)
            {
                return;
            }
            // Makes editor export the current mode: the caption and image move to the split
            // button, this item is disabled and the other enabled.
            m_tbMenuExport.Text = m_tbMenuExpToEd.Text;
            m_tbMenuExport.Image = m_tbMenuExpToEd.Image;
            m_tbMenuExpToEd.Enabled = false;
            m_tbMenuAddToDBprj.Enabled = true;
            m_parentDoc.ExportToEditor();
        }

        /// <summary>
        /// Switches mode from code and runs the action at once. Unlike the click handlers, it does
        /// not check State or change the image.
        /// </summary>
        internal void SetExportButtonState(bool exportToEditor)
        {
            if (exportToEditor)
            {
                m_tbMenuExport.Text = m_tbMenuExpToEd.Text;
                m_parentDoc.ExportToEditor();
            }
            else
            {
                m_tbMenuExport.Text = m_tbMenuAddToDBprj.Text;
                m_parentDoc.AddToDBProject();
            }
            // Keeps the rule that the disabled item is the current mode, which
            // OnMenuExport_ButtonClick relies on.
            m_tbMenuExpToEd.Enabled = !exportToEditor;
            m_tbMenuAddToDBprj.Enabled = exportToEditor;
        }

        private void OnMenuAddToDBprj_Click(object sender, EventArgs e)
        {
            if (m_parentDoc.State != OracleSchemaCompareState.Ready)
            {
                return;
            }
            m_tbMenuExport.Text = m_tbMenuAddToDBprj.Text;
            m_tbMenuExport.Image = m_tbMenuAddToDBprj.Image;
            m_tbMenuExpToEd.Enabled = true;
            m_tbMenuAddToDBprj.Enabled = false;
            m_parentDoc.AddToDBProject();
        }

        private void OnOptionsBtn_Click(object sender, EventArgs e)
        {
            m_parentDoc.OptionsButtonClicked();
        }

        private void OnRefreshBtn_Click(object sender, EventArgs e)
        {
            m_parentDoc.RefreshWindow();
        }

        /// <summary>
        /// CheckOnClick has already toggled the item; the matching key is added or removed to
        /// match. With no dictionary, the toggle is undone so the item looks unchanged.
        /// </summary>
        private void OnMenuItemFilters_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }
            if (m_parentDoc.CurrentFilterValues == null)
            {
                menuItem.Checked = !menuItem.Checked;
                return;
            }

            if (menuItem == m_tbMenuItemFiltersDiffObj)
            {
                if (menuItem.Checked)
                {
                    // Add fails on an existing key, so this relies on the check mark and the key
                    // having agreed before the click.
                    m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.DifferentObject,
                        null);
                }
                else
                {
                    m_parentDoc.CurrentFilterValues.Remove(SchemaCompareFilters.DifferentObject);
                }
            }
            else if (menuItem == m_tbMenuItemFiltersMissObj)
            {
                if (menuItem.Checked)
                {
                    m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.OnlyInSource,
                        null);
                }
                else
                {
                    m_parentDoc.CurrentFilterValues.Remove(SchemaCompareFilters.OnlyInSource);
                }
            }
            else if (menuItem == m_tbMenuItemFiltersNewObj)
            {
                if (menuItem.Checked)
                {
                    m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.OnlyInTarget, null);
                }
                else
                {
                    m_parentDoc.CurrentFilterValues.Remove(SchemaCompareFilters.OnlyInTarget);
                }
            }
            else if (menuItem == m_tbMenuItemFiltersEqObj)
            {
                if (menuItem.Checked)
                {
                    m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.IdenticalObject,
                        null);
                }
                else
                {
                    m_parentDoc.CurrentFilterValues.Remove(SchemaCompareFilters.IdenticalObject);
                }
            }

            // Same "All" rule as SetFiltersMenuValues, recomputed after one item changed.
            if (m_tbMenuItemFiltersEqObj.Checked && m_tbMenuItemFiltersMissObj.Checked &&
                m_tbMenuItemFiltersNewObj.Checked && m_tbMenuItemFiltersDiffObj.Checked)
            {
                m_tbMenuItemFiltersAll.Checked = true;
            }
            else
            {
                m_tbMenuItemFiltersAll.Checked = false;
            }
            m_parentDoc.ApplyCategoryFilters();
        }

        /// <summary>
        /// Becoming checked rebuilds the dictionary with all four keys and reapplies filters.
        /// Unchecking while all four are still checked re-checks "All", so it cannot be turned off
        /// directly.
        /// </summary>
        private void OnMenuItemFiltersAll_Clicked(object sender, EventArgs e)
        {
            if (m_parentDoc.CurrentFilterValues == null)
            {
                m_tbMenuItemFiltersAll.Checked = !m_tbMenuItemFiltersAll.Checked;
                return;
            }
            if (m_tbMenuItemFiltersAll.Checked)
            {
                // Cleared first so the four Add calls below cannot hit existing keys.
                m_parentDoc.CurrentFilterValues.Clear();
                m_tbMenuItemFiltersDiffObj.Checked = true;
                m_tbMenuItemFiltersEqObj.Checked = true;
                m_tbMenuItemFiltersMissObj.Checked = true;
                m_tbMenuItemFiltersNewObj.Checked = true;
                m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.DifferentObject, null);
                m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.IdenticalObject, null);
                m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.OnlyInSource, null);
                m_parentDoc.CurrentFilterValues.Add(SchemaCompareFilters.OnlyInTarget, null);
                m_parentDoc.ApplyCategoryFilters();
            }
            else if (m_tbMenuItemFiltersDiffObj.Checked && m_tbMenuItemFiltersEqObj.Checked &&
                m_tbMenuItemFiltersMissObj.Checked && m_tbMenuItemFiltersNewObj.Checked)
            {
                m_tbMenuItemFiltersAll.Checked = true;
            }
        }
        #endregion Toolbar
    }
}
