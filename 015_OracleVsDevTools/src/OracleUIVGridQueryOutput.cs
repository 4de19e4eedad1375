/*
 * Shows query output in a read-only data grid above the base page's text box, and fetches more
 * rows while a query is still retrieving. GridQueryResult binds the first DataSet's "TableData"
 * table and builds its column styles. Later calls copy the new rows into that same table.
 * Scrolling near the bottom, Page Down or Down on the last row, or Tab from the last cell calls
 * AddMoreRecords, which sets m_FetchingNextSet and asks the parent result page's query command for
 * the next set. The next GridQueryResult call clears that flag. GridExplainResult instead binds a
 * DataView of a plan table, with a tree-style operation column and optional columns chosen by a
 * tools-option bit mask.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SqlClient;
using Oracle.Management.Omo;
using System.Collections;
using VSL = Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// A version of the table output control that uses a datagrid.
    /// </summary>
    internal class OracleUIVGridQueryOutput : OracleUIVQueryBasePage, IOracleUIVQueryChildControl, IOracleUIVQueryEditMenu
    {
        #region Constructor

        /// <summary>
        /// Builds the control. The grid made by InitializeComponent is replaced almost at once by
        /// the one ResetQueryResult creates, so later setup must go through ResetQueryResult.
        /// </summary>
        public OracleUIVGridQueryOutput()
        {
            InitializeComponent();

            // Registers this page as the base page's child control, so ShowText can ask
            // ControlHasOutput and move the grid when text output appears.
            InitializeChildComponent(this);
            // Passing false throws away the designer-made grid and text box and builds fresh ones
            // with their key, focus, scroll and mouse handlers. It also clears all output state,
            // so the first GridQueryResult takes the first-batch path.
            ResetQueryResult(false);

            // The tooltip shows the full text of the cell under the pointer. It waits 1000 ms
            // before appearing, hides after 5000 ms, and waits 500 ms between cells.
            m_toolTip = new ToolTip();
            m_toolTip.AutoPopDelay = 5000;
            m_toolTip.InitialDelay = 1000;
            m_toolTip.ReshowDelay = 500;

            this.TabStop = false;

            m_datagrid.MouseMove += new MouseEventHandler(OnResultsGridMouseMove);
        }

        /// <summary>
        /// Hooks the fetch-more triggers (scrollbar capture change and key release) to the grid
        /// held in m_datagrid at the time of the call.
        /// </summary>
        internal void AttachEventHandlrsForResultPage()
        {
            m_datagrid.VerticalScrollBarScrolled += new QueryDataGrid.VerticalScrollBarScrolledEventHandler(QueryDataGrid_VerticalScrollBarScrolled);
            m_datagrid.KeyUp += new System.Windows.Forms.KeyEventHandler(QueryDataGrid_KeyUp);
        }

        /// <summary>
        /// Keyboard trigger for the next fetch: Tab on the last cell of the last row, or Page Down
        /// or Down on the last row. It does nothing while a fetch is pending or once the query has
        /// left the Retrieving state, so only one request is outstanding at a time. AddMoreRecords
        /// still checks the scroll position before it fetches.
        /// </summary>
        private void QueryDataGrid_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (m_FetchingNextSet || (this.m_queryDoc.CurrentQueryState != QueryStates.Retrieving))
                return;

            if (e.KeyData == Keys.Tab)
            {
                // RowCount is QueryDataGrid's own counter. It is refreshed from the bound table by
                // GridQueryResult and GetDataGridRowCount, not by DataGrid itself.
                if (m_datagrid.CurrentCell.RowNumber == m_datagrid.RowCount - 1)
                {
                    if (m_datagrid.CurrentCell.ColumnNumber == m_datagrid.ColumnCount - 1)
                        AddMoreRecords();                        
                }

            }

            if (e.KeyData == Keys.Next || e.KeyData == Keys.Down)
            {
                if (m_datagrid.CurrentCell.RowNumber == m_datagrid.RowCount - 1)
                    AddMoreRecords();
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Form Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            m_datagrid = new QueryDataGrid();
            ((System.ComponentModel.ISupportInitialize)(m_datagrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_datagrid
            // 
            m_datagrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            m_datagrid.BackgroundColor = System.Drawing.SystemColors.Window;
            m_datagrid.CaptionVisible = false;
            m_datagrid.DataMember = "";
            m_datagrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            m_datagrid.Location = new System.Drawing.Point(0, 26);
            m_datagrid.Name = "m_datagrid";
            m_datagrid.ParentRowsVisible = false;
            m_datagrid.ReadOnly = true;
            m_datagrid.Size = new System.Drawing.Size(448, 200);
            m_datagrid.TabIndex = 1;

            this.Name = "OracleUIVGridQueryOutput";
            ((System.ComponentModel.ISupportInitialize)(m_datagrid)).EndInit();
            this.ResumeLayout(false);

            m_datagrid.GotFocus += new EventHandler(QueryDataGrid_GotFocus);
            m_datagrid.LostFocus += new EventHandler(QueryDataGrid_LostFocus);
        }
        #endregion Windows Form Designer generated code

        #region IOracleUIVQueryChildControl Members
        /// <summary>
        /// Implement IOracleUIVQueryChildControl
        /// </summary>
        public bool ControlHasOutput()
        {
            // Read by the base page's ShowText. True means the text box is squeezed below the grid
            // instead of filling the page.
            return m_hasGridOutput;
        }

        public System.Drawing.Size ControlSize()
        {
            return m_datagrid.Size;
        }

        public Point ControlLocation()
        {
            return m_datagrid.Location;
        }

        public System.Windows.Forms.Control Control()
        {
            return m_datagrid;
        }

        #endregion

        #region Grid output
        /// <summary>
        /// Receives each batch of fetched rows; ds must hold a table named "TableData". Example:
        /// the first batch has 100 rows and the second has 100. r is 100 before the import, the
        /// current cell moves to row 99 (the old last row), and rows 100 to 199 appear below it.
        /// </summary>
        public void GridQueryResult(DataSet ds)
        {
            // Bind the object 
            m_datagrid.BoundType = QueryExecuteMode.Query;

            // The first batch binds this table. For later batches it is only a source of rows to
            // import.
            DataTable dataTable = ds.Tables["TableData"];

            if (m_dataSet == null)
            {
                // The grid must be in Controls and sized before the binding is made.
                ShowGrid();
                m_dataSet = ds;
                m_datagrid.SetDataBinding(m_dataSet, "TableData");
                // These counters bound the key handling, selection scans and DoCopy loops in
                // QueryDataGrid and this class.
                m_datagrid.RowCount = dataTable.Rows.Count;
                m_datagrid.ColumnCount = dataTable.Columns.Count;

                // This is required to support case-senstive columns for Oracle
                // The default for DataSet.CaseSensitive is false
                // When the DataSet.CaseSensitive was false, mixed cased columns 
                // are not displayed in the datagrid.
                m_dataSet.CaseSensitive = true;

                // The MappingName must equal the table name, or the grid ignores this style and
                // uses its default columns.
                DataGridTableStyle dtStyle = new DataGridTableStyle();
                dtStyle.MappingName = dataTable.TableName;

                foreach (DataColumn c in dataTable.Columns)
                {
                    // Each column is read-only and selects the whole row; the header uses the
                    // column's Caption.
                    OracleUIVDataGridReadOnlyColumnStyle col = new OracleUIVDataGridReadOnlyColumnStyle();
                    col.MappingName = c.ColumnName;
                    col.HeaderText = c.Caption;
                    col.FullRowSelect = true;
                    dtStyle.GridColumnStyles.Add(col);
                }
                m_datagrid.TableStyles.Add(dtStyle);
                // Subscribed only on the first batch, so each grid gets one handler. It keeps the
                // copy flag in step with row selection.
                m_datagrid.RowSelectionChanged += new QueryDataGrid.RowSelectionChangedEventHandler(this.UpdateEditMenuCommand);
            }
            else
            {
                // Counted before the import, so r is the old row count. GetDataGridRowCount also
                // rewrites RowCount from the table at this point.
                int r = GetDataGridRowCount();
                DataTable dt = m_dataSet.Tables["TableData"];
                foreach (DataRow dr in dataTable.Rows)
                {
                    // ImportRow copies each row, with its values and state, into the bound table,
                    // so the grid grows without being rebound.
                    dt.ImportRow(dr);
                }
                m_datagrid.SuspendLayout();
                // Puts the current cell on the previous last row and scrolls to it, so the view
                // stays where the user was.
                m_datagrid.CurrentCell = new DataGridCell(r - 1, 0);
                m_datagrid.ScrollToSelectRow();
                m_datagrid.ResumeLayout();
            }

            if (!m_hasGridOutput)
            {
                m_hasGridOutput = true;
            }
            // Clearing the flag lets the next scroll or key trigger request another batch. The
            // flag was set in AddMoreRecords.
            m_FetchingNextSet = false;
            // Enlarges the scrollbar range by 15 percent for the new row total.
            SetVertScrollBarMaxValue();
        }

        /// <summary>
        /// Builds the explain-plan view. The operation column is column 0, and each enabled
        /// optional column takes the next number, so ColumnCount ends at nColNumber + 1. Example:
        /// with only bits 0x2 and 0x4 set, cost is column 1, cardinality is column 2, and
        /// ColumnCount is 3.
        /// </summary>
        public void GridExplainResult(DataSet ds, String lastQueryString)
        {
            m_datagrid.BoundType = QueryExecuteMode.ExplainPlan;

            // this field is a work around for bug #5830342 - strip ; from query string
            // we need to store the last Query String;
            // because the query string retrieved from the plan_table is truncated when its length exceed ORA_MAX_NAME_LEN 
            m_strQuery = lastQueryString;

            ShowGrid();

            DataGridTableStyle dtStyle = new DataGridTableStyle();
            dtStyle.RowHeadersVisible = false;
            dtStyle.AllowSorting = false;
            dtStyle.ReadOnly = true;
            dtStyle.GridLineStyle = System.Windows.Forms.DataGridLineStyle.Solid;
            dtStyle.AlternatingBackColor = Color.Beige;

            dtStyle.MappingName = "TableData";
            DataView dv = new DataView();
            dv.Table = ds.Tables["TableData"];
            // The grid is bound to a DataView, not a DataSet. GetDataGridRowCount and DoCopy
            // depend on this when they cast DataSource to DataView.
            m_datagrid.DataSource = dv;

            int nColNumber = 0;

            // The tree column receives the whole plan table. DoCopy later reads its PlanTableRows
            // to find each row's depth.
            OracleUIVDataGridTreeViewColumnStyle dgExplainPlanTextColStyle =
                            new OracleUIVDataGridTreeViewColumnStyle(
                                        ds.Tables["TableData"],
                                        nColNumber);
            dgExplainPlanTextColStyle.MappingName = PlanTableDDF.OPERATION;
            dgExplainPlanTextColStyle.HeaderText = PlanTableDDF.ColumnHeader.OPERATION;
            dgExplainPlanTextColStyle.NullText = "";
            dgExplainPlanTextColStyle.Alignment = HorizontalAlignment.Center;
            dgExplainPlanTextColStyle.Width = 200;
            dtStyle.GridColumnStyles.Add(dgExplainPlanTextColStyle);

            // Mouse down, double click and the Left and Right keys (raised by QueryDataGrid only
            // in explain-plan mode) are passed to the tree column's handlers.
            m_datagrid.MouseDown += new MouseEventHandler(dgExplainPlanTextColStyle.HandleMouseDown);
            m_datagrid.DoubleClick += new EventHandler(dgExplainPlanTextColStyle.HandleMouseDoubleClick);
            m_datagrid.LeftRightArrowKeyPressed += new QueryDataGrid.LeftAndRightArrowKeysEventHandler(dgExplainPlanTextColStyle.HandleLeftRightKeys);
            m_datagrid.RowSelectionChanged += new QueryDataGrid.RowSelectionChangedEventHandler(this.UpdateEditMenuCommand);

            uint uPlanColSetting = 0;

            // read tools option value 
            OracleSVCCfg.ReadToolsOptionsExplainPlanValue(out uPlanColSetting);

            // Some columns are offered only when this server version compares at or above a
            // threshold.
            DatabaseVersion serverType = ((OracleUILQueryDoc)m_queryDoc.UILDocData).GetDatabaseVersion();

            EPDataGridColumn dgColStyle;

            // optimizer
            if ((uPlanColSetting & 0x1u) != 0)
            {
                dgColStyle = new EPDataGridColumn(++nColNumber);
                dgColStyle.MappingName = PlanTableDDF.OPTIMIZER;
                dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.OPTIMIZER;
                dgColStyle.NullText = "";
                dgColStyle.ReadOnly = true;
                dgColStyle.Alignment = HorizontalAlignment.Center;
                dgColStyle.ValueAlignment = HorizontalAlignment.Left;
                dtStyle.GridColumnStyles.Add(dgColStyle);
            }

            // cost
            if ((uPlanColSetting & 0x2u) != 0)
            {
                dgColStyle = new EPDataGridColumn(++nColNumber);
                dgColStyle.MappingName = PlanTableDDF.COST;
                dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.COST;
                dgColStyle.NullText = "";
                dgColStyle.ReadOnly = true;
                dgColStyle.Alignment = HorizontalAlignment.Center;
                dgColStyle.ValueAlignment = HorizontalAlignment.Right;
                dtStyle.GridColumnStyles.Add(dgColStyle);
            }

            // cardinality
            if ((uPlanColSetting & 0x4u) != 0)
            {
                dgColStyle = new EPDataGridColumn(++nColNumber);
                dgColStyle.MappingName = PlanTableDDF.CARDINALITY;
                dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.CARDINALITY;
                dgColStyle.NullText = "";
                dgColStyle.ReadOnly = true;
                dgColStyle.Alignment = HorizontalAlignment.Center;
                dgColStyle.ValueAlignment = HorizontalAlignment.Right;
                dtStyle.GridColumnStyles.Add(dgColStyle);
            }

            // bytes
            if ((uPlanColSetting & 0x8u) != 0)
            {
                dgColStyle = new EPDataGridColumn(++nColNumber);
                dgColStyle.MappingName = PlanTableDDF.BYTES;
                dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.BYTES;
                dgColStyle.NullText = "";
                dgColStyle.ReadOnly = true;
                dgColStyle.Alignment = HorizontalAlignment.Center;
                dgColStyle.ValueAlignment = HorizontalAlignment.Right;
                dtStyle.GridColumnStyles.Add(dgColStyle);
            }
            // CPU cost and IO cost are added only when the version is at least 90. Their bits are
            // ignored below that.
            if (serverType >= (DatabaseVersion)90)
            {
                // cpu cost
                if ((uPlanColSetting & 0x40u) != 0)
                {
                    dgColStyle = new EPDataGridColumn(++nColNumber);
                    dgColStyle.MappingName = PlanTableDDF.CPU_COST;
                    dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.CPU_COST;
                    dgColStyle.NullText = "";
                    dgColStyle.ReadOnly = true;
                    dgColStyle.Alignment = HorizontalAlignment.Center;
                    dgColStyle.ValueAlignment = HorizontalAlignment.Right;
                    dtStyle.GridColumnStyles.Add(dgColStyle);
                }

                // io cost
                if ((uPlanColSetting & 0x80u) != 0)
                {
                    dgColStyle = new EPDataGridColumn(++nColNumber);
                    dgColStyle.MappingName = PlanTableDDF.IO_COST;
                    dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.IO_COST;
                    dgColStyle.NullText = "";
                    dgColStyle.ReadOnly = true;
                    dgColStyle.Alignment = HorizontalAlignment.Center;
                    dgColStyle.ValueAlignment = HorizontalAlignment.Right;
                    dtStyle.GridColumnStyles.Add(dgColStyle);
                }
            }
            // The time column needs version 100 or higher.
            if (serverType >= (DatabaseVersion)100)
            {
                // time
                if ((uPlanColSetting & 0x400u) != 0)
                {
                    dgColStyle = new EPDataGridColumn(++nColNumber);
                    dgColStyle.MappingName = PlanTableDDF.TIME;
                    dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.TIME;
                    dgColStyle.NullText = "";
                    dgColStyle.ReadOnly = true;
                    dgColStyle.Alignment = HorizontalAlignment.Center;
                    dgColStyle.ValueAlignment = HorizontalAlignment.Right;
                    dtStyle.GridColumnStyles.Add(dgColStyle);
                }
            }

            // partition start
            if ((uPlanColSetting & 0x10u) != 0)
            {
                dgColStyle = new EPDataGridColumn(++nColNumber);
                dgColStyle.MappingName = PlanTableDDF.PARTITION_START;
                dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.PARTITION_START;
                dgColStyle.NullText = "";
                dgColStyle.ReadOnly = true;
                dgColStyle.Alignment = HorizontalAlignment.Center;
                dgColStyle.ValueAlignment = HorizontalAlignment.Left;
                dtStyle.GridColumnStyles.Add(dgColStyle);
            }

            // partition stop
            if ((uPlanColSetting & 0x20u) != 0)
            {
                dgColStyle = new EPDataGridColumn(++nColNumber);
                dgColStyle.MappingName = PlanTableDDF.PARTITION_STOP;
                dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.PARTITION_STOP;
                dgColStyle.NullText = "";
                dgColStyle.ReadOnly = true;
                dgColStyle.Alignment = HorizontalAlignment.Center;
                dgColStyle.ValueAlignment = HorizontalAlignment.Left;
                dtStyle.GridColumnStyles.Add(dgColStyle);
            }

            // Access and filter predicates come after the partition columns, under the same
            // version 90 check as the cost columns.
            if (serverType >= (DatabaseVersion)90)
            {
                // Access Predicates 
                if ((uPlanColSetting & 0x100u) != 0)
                {
                    dgColStyle = new EPDataGridColumn(++nColNumber);
                    dgColStyle.MappingName = PlanTableDDF.ACCESS_PREDICATES;
                    dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.ACCESS_PREDICATES;
                    dgColStyle.NullText = "";
                    dgColStyle.ReadOnly = true;
                    dgColStyle.Alignment = HorizontalAlignment.Center;
                    dgColStyle.ValueAlignment = HorizontalAlignment.Left;
                    dtStyle.GridColumnStyles.Add(dgColStyle);
                }

                // filter predicates
                if ((uPlanColSetting & 0x200u) != 0)
                {
                    dgColStyle = new EPDataGridColumn(++nColNumber);
                    dgColStyle.MappingName = PlanTableDDF.FILTER_PREDICATES;
                    dgColStyle.HeaderText = PlanTableDDF.ColumnHeader.FILTER_PREDICATES;
                    dgColStyle.NullText = "";
                    dgColStyle.ReadOnly = true;
                    dgColStyle.Alignment = HorizontalAlignment.Center;
                    dgColStyle.ValueAlignment = HorizontalAlignment.Left;
                    dtStyle.GridColumnStyles.Add(dgColStyle);
                }
            }

            m_datagrid.TableStyles.Add(dtStyle);

            if (!m_hasGridOutput)
            {
                m_hasGridOutput = true;
            }

            // RowCount comes from the view, and ColumnCount counts the operation column plus each
            // optional column added.
            m_datagrid.RowCount = (dv.Table.Rows.Count);
            m_datagrid.ColumnCount = (nColNumber + 1);
        }

        /// <summary>
        /// Adds the grid to the page only once. Its position and size come from
        /// GetChildControlCoord: the whole page, or the area above the text box when text output
        /// exists.
        /// </summary>
        protected void ShowGrid()
        {
            // if the datagrid is showing do nothing
            if (this.Controls.Contains(m_datagrid))
                return;

            this.SuspendLayout();

            Point childLocation;
            Size childSize;

            GetChildControlCoord(out childLocation, out childSize);

            m_datagrid.Location = childLocation;
            m_datagrid.Size = childSize;
            this.Controls.Add(m_datagrid);

            this.ResumeLayout(false);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// When bChangeMode is false (a new query), it rebuilds the text box and the grid and
        /// disposes the previous DataSet. When it is true, the existing grid, data and text are
        /// kept; only the output flag is cleared and the grid is shown again.
        /// </summary>
        public void ResetQueryResult(bool bChangeMode)
        {
            if (!bChangeMode)
            {
                ResetTextResult(bChangeMode);

                if (m_datagrid != null)
                {
                    // The old grid is removed from Controls before it is disposed, so the page
                    // does not keep a disposed child.
                    this.Controls.Remove(m_datagrid);
                    m_datagrid.Dispose();
                }
                m_datagrid = new QueryDataGrid();
                m_datagrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
                m_datagrid.BackgroundColor = System.Drawing.SystemColors.Window;
                m_datagrid.CaptionVisible = false;
                m_datagrid.DataMember = "";
                m_datagrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
                m_datagrid.Name = "m_datagrid";
                m_datagrid.ParentRowsVisible = false;
                m_datagrid.ReadOnly = true;
                ((System.ComponentModel.ISupportInitialize)(m_datagrid)).EndInit();

                // These handlers go on the new grid because the previous grid's subscriptions were
                // lost when it was disposed.
                m_datagrid.VerticalScrollBarScrolled += new QueryDataGrid.VerticalScrollBarScrolledEventHandler(QueryDataGrid_VerticalScrollBarScrolled);

                m_FetchingNextSet = false;
                // Binding an empty DataSet gives the grid a DataSource before the first result
                // arrives.
                m_datagrid.SetDataBinding(new DataSet(), "");
                m_datagrid.KeyUp += new System.Windows.Forms.KeyEventHandler(QueryDataGrid_KeyUp);
                m_datagrid.GotFocus += new EventHandler(QueryDataGrid_GotFocus);
                m_datagrid.LostFocus += new EventHandler(QueryDataGrid_LostFocus);
                m_datagrid.MouseMove += new MouseEventHandler(OnResultsGridMouseMove);
                // Setting m_dataSet to null makes the next GridQueryResult bind afresh instead of
                // importing into the old table.
                if (m_dataSet != null)
                {
                    m_dataSet.Dispose();
                    m_dataSet = null;
                }
            }

            m_hasGridOutput = false;

            ShowGrid();
        }
        #endregion

        #region Data Grid Handling
        /// <summary>
        /// Enlarges the scrollbar maximum by 15 percent so that AddMoreRecords can divide it back
        /// out. Example: a maximum of 200 becomes (1.15 × 200 + 0.5) → 230. With no rows it returns
        /// and leaves the scrollbar alone.
        /// </summary>
        private void SetVertScrollBarMaxValue()
        {
            int nRow = GetDataGridRowCount();
            if (nRow == 0)
            {
                return;
            }
            m_datagrid.VertScrollBarMaximum = (int)((1 + k_verticalScrollbarPctBuffer) * m_datagrid.VertScrollBarMaximum + 0.5);
            m_datagrid.RefreshVerticalScrollBar();
        }

        /// <summary>
        /// Reverses SetVertScrollBarMaxValue. Example: 230 / 1.15 + 0.5 = 200.5, which truncates to
        /// 200.
        /// </summary>
        internal void ResetScrollBarMax()
        {
            m_datagrid.VertScrollBarMaximum = (int)(m_datagrid.VertScrollBarMaximum / (1 + k_verticalScrollbarPctBuffer) + 0.5);
            m_datagrid.RefreshVerticalScrollBar();
        }

        /// <summary>
        /// Raised when the scrollbar's mouse capture changes. While capture is still held (a drag
        /// in progress) it does nothing, so the fetch check runs when the thumb is released.
        /// </summary>
        private void QueryDataGrid_VerticalScrollBarScrolled()
        {
            if (m_datagrid.VertScrollBarCapture || m_FetchingNextSet || 
                (this.m_queryDoc.CurrentQueryState != QueryStates.Retrieving))
                return;

            AddMoreRecords();
        }

        /// <summary>
        /// Requests the next set only when the scroll value is within one LargeChange of the real
        /// bottom. Example: a maximum of 230 gives a real maximum of 200; with LargeChange 20, the
        /// fetch happens once the value passes 180.
        /// </summary>
        private void AddMoreRecords()
        {
            if (this.m_queryDoc.CurrentQueryState != QueryStates.Retrieving)
                return;

            int DataGridRealMaxVal = (int)(m_datagrid.VertScrollBarMaximum / (1 + k_verticalScrollbarPctBuffer));

            if ((!m_FetchingNextSet) && (m_datagrid.VertScrollBarValue > DataGridRealMaxVal - m_datagrid.VertScrollBarLargeChange))
            {
                // The fetch goes through the parent result page's query command. If the parent is
                // not that page type, nothing is requested and the flag stays clear.
                OracleUIVQueryResultPage cmd = this.Parent as OracleUIVQueryResultPage;
                if (cmd == null)
                    return;

                // Set before the call so that key and scroll triggers fired during the request are
                // ignored until GridQueryResult clears it.
                m_FetchingNextSet = true;
                cmd.AsyncQueryCommand.QueryCommand.FetchNextSetOfRecords();
            }
        }

        /// <summary>
        /// Returns 0 when no grid output exists. In Query mode it first copies the bound table's
        /// row count into RowCount, which keeps RowCount correct after ImportRow. In ExplainPlan
        /// mode it uses the DataView count.
        /// </summary>
        internal int GetDataGridRowCount()
        {
            int nRows = 0;

            if (m_hasGridOutput)
            {
                switch (m_datagrid.BoundType)
                {
                    case QueryExecuteMode.Query:
                        DataTable dt = (m_datagrid.DataSource as DataSet).Tables["TableData"];
                        if (dt != null)
                        {
                            m_datagrid.RowCount = dt.Rows.Count;
                        }
                        nRows = m_datagrid.RowCount;
                        break;

                    case QueryExecuteMode.ExplainPlan:
                        DataView dv = (DataView)m_datagrid.DataSource;
                        nRows = dv.Count;
                        break;

                    default:
                        break;
                }
            }

            return nRows;
        }

        // Select all rows and focus the DataGrid
        public void DoSelectAll()
        {
            if (m_hasGridOutput)
            {
                // Each QueryDataGrid.Select call moves the current cell and raises
                // RowSelectionChanged, so selecting N rows raises N notifications.
                int nRows = GetDataGridRowCount();
                m_datagrid.Focus();

                for (int i = 0; i < nRows; i++)
                {
                    if (!m_datagrid.IsSelected(i))
                    {
                        m_datagrid.Select(i);
                    }
                }
            }
            else if (m_hasTextOutput)
            {
                m_rtb.Focus();
                m_rtb.SelectAll();
            }
        }

        /// <summary>
        /// Undo, Redo, Cut, Paste and Delete do nothing here; the grid and the text box are
        /// read-only.
        /// </summary>
        public void DoUndo()
        {             
        }

        public void DoRedo()
        {             
        }

        public void DoCut()
        {             
        }

        public void DoCopy()
        {
            // Copies only while the grid or one of its children has focus and the grid is bound in
            // Query or ExplainPlan mode.
            if (!m_datagrid.ContainsFocus || ((m_datagrid.BoundType != QueryExecuteMode.ExplainPlan) && (m_datagrid.BoundType != QueryExecuteMode.Query)))
                return;

            StringBuilder sb = new StringBuilder();

            int row = 0, col = 0;

            int nRows = GetDataGridRowCount();

            switch (m_datagrid.BoundType)
            {
                case (QueryExecuteMode.Query):
                    // Query rows become tab-separated lines, each cell followed by a tab and each
                    // row by CRLF, for selected rows only.
                    for (row = 0; row < nRows; row++)
                    {
                        if (m_datagrid.IsSelected(row))
                        {
                            for (col = 0; col < m_datagrid.ColumnCount; col++)
                            {
                                sb.Append(m_datagrid[row, col]);
                                sb.Append("\t");
                            }
                            sb.Append("\r\n");
                        }
                    }

                    // add header
                    if (sb.Length > 0)
                    {
                        StringBuilder sbHeader = new StringBuilder();
                        for (col = 0; col < m_datagrid.ColumnCount; col++)
                        {
                            sbHeader.Append(m_datagrid.TableStyles["TableData"].GridColumnStyles[col].HeaderText);
                            sbHeader.Append("\t");
                        }
                        sbHeader.Append("\r\n");
                        sb.Insert(0, sbHeader.ToString());
                    }
                    break;

                case (QueryExecuteMode.ExplainPlan):
                    {
                        // ExplainPlan copies as padded fixed-width text. Each column's width
                        // starts at its header length and grows to its longest selected value. The
                        // operation column also counts two spaces per tree depth level.
                        DataView dv = (DataView)m_datagrid.DataSource;
                        int nID;
                        PlanTableRowInfo rowInfo;
                        System.Collections.Hashtable hashRows =
                            ((OracleUIVDataGridTreeViewColumnStyle)(m_datagrid.TableStyles["TableData"].GridColumnStyles[PlanTableDDF.OPERATION])).PlanTableRows;
                        int[] maxColunmWidth = new int[m_datagrid.ColumnCount];
                        string strData;

                        // initialized column width based on the header text
                        for (col = 0; col < m_datagrid.ColumnCount; col++)
                        {
                            maxColunmWidth[col] = m_datagrid.TableStyles["TableData"].GridColumnStyles[col].HeaderText.Length;
                        }

                        // calculate the width of the Text column based on the indentation
                        for (row = 0; row < nRows; row++)
                        {
                            if (m_datagrid.IsSelected(row))
                            {
                                // The plan row's ID column is the key into the tree column's row
                                // table, which holds the row's depth.
                                nID = Convert.ToInt32(dv[row].Row[PlanTableDDF.ID]);
                                rowInfo = (PlanTableRowInfo)hashRows[nID];

                                // Example: header "Operation" has 9 characters. A selected row
                                // "TABLE ACCESS" (12 characters) at depth 2 needs 16, so column 0
                                // becomes 16 wide.
                                if (maxColunmWidth[0] < m_datagrid[row, 0].ToString().Length + rowInfo.depth * 2)
                                {
                                    maxColunmWidth[0] = m_datagrid[row, 0].ToString().Length + rowInfo.depth * 2;
                                }
                                for (col = 1; col < m_datagrid.ColumnCount; col++)
                                {
                                    if (maxColunmWidth[col] < m_datagrid[row, col].ToString().Length)
                                    {
                                        maxColunmWidth[col] = m_datagrid[row, col].ToString().Length;
                                    }
                                }
                            }
                        }

                        for (row = 0; row < nRows; row++)
                        {
                            if (m_datagrid.IsSelected(row))
                            {
                                nID = Convert.ToInt32(dv[row].Row[PlanTableDDF.ID]);
                                rowInfo = (PlanTableRowInfo)hashRows[nID];

                                strData = m_datagrid[row, 0].ToString();
                                // Indents by two spaces per depth level. The padding then
                                // right-fills to the column width, so the tab-separated columns
                                // line up.
                                strData = strData.PadLeft(rowInfo.depth * 2 + strData.Length);
                                sb.Append(strData.PadRight((int)maxColunmWidth[0]));
                                sb.Append("\t");

                                for (col = 1; col < m_datagrid.ColumnCount; col++)
                                {
                                    strData = m_datagrid[row, col].ToString();
                                    sb.Append(strData.PadRight((int)maxColunmWidth[col]));
                                    sb.Append("\t");
                                }

                                sb.Append("\r\n");
                            }
                        }

                        // add header
                        if (sb.Length > 0)
                        {
                            StringBuilder sbHeader = new StringBuilder();
                            string strHeader;
                            for (col = 0; col < m_datagrid.ColumnCount; col++)
                            {
                                strHeader = m_datagrid.TableStyles["TableData"].GridColumnStyles[col].HeaderText;
                                sbHeader.Append(strHeader.PadRight((int)maxColunmWidth[col]));
                                sbHeader.Append("\t");
                            }
                            sbHeader.Append("\r\n");
                            sb.Insert(0, sbHeader.ToString());
                        }
                        break;
                    }

                default:
                    return;
            }

            Clipboard.SetDataObject(sb.ToString());
        }

        public void DoPaste()
        {             
        }

        public void DoDelete()
        {            
        }
        #endregion 

        #region Event Handlers
        /// <summary>
        /// When the grid loses focus, copy and select-all are switched off, the grid is marked as
        /// not focused, and the document's active control goes back to the query editor.
        /// </summary>
        private void QueryDataGrid_LostFocus(object sender, EventArgs e)
        {
            QueryDataGrid dg = sender as QueryDataGrid;

            this.UpdateEditMenuCommand(false, false);

            dg.m_lostFocus = true;

            // fix the undo/redo issue.
            // set the focus to query editor window to fix the bug 4283011
            m_queryDoc.ActiveControl = m_queryDoc.QueryEditor;
        }

        /// <summary>
        /// If rows are selected, copy and select-all are both enabled. If rows exist but none is
        /// selected, only select-all is enabled. With no rows, the flags are left as they were.
        /// </summary>
        private void QueryDataGrid_GotFocus(object sender, EventArgs e)
        {
            QueryDataGrid dg = sender as QueryDataGrid;

            if (dg.HasRowsSelected())
            {
                this.UpdateEditMenuCommand(true, true);
            }

            else if (dg.RowCount > 0)
            {
                this.UpdateEditMenuCommand(false, true);
            }

            dg.m_lostFocus = false;
        }

        /// <summary>
        /// This one-argument form fits RowSelectionChangedEventHandler. Select-all stays on and
        /// copy follows whether a row is now selected.
        /// </summary>
        internal void UpdateEditMenuCommand(bool bEnable)
        {
            this.UpdateEditMenuCommand(bEnable, true);
        }

        private void UpdateEditMenuCommand(bool bCopyEnable, bool bSelectAllEnable)
        {
            // Once the document or its command target is missing or disposed, the flags are left
            // unchanged.
            if (m_queryDoc == null ||
                m_queryDoc.IsDisposed ||
                m_queryDoc.CmdTarget == null ||
                m_queryDoc.CmdTarget.IsDisposed)
                return;

            // Read by ProcessCmdKey to decide whether Ctrl+C and Ctrl+A go to the grid.
            m_enableCopy = bCopyEnable;
            m_enableSelectAll = bSelectAllEnable;
        }

        /// <summary>
        /// When the output control is in focus, pass select all to that
        /// output control.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool retVal = false;

            // Catch the select all shortcut keys and pass it to the output control.
            switch (keyData)
            {
                // The grid copy takes priority when it is enabled. Otherwise, if the text box has
                // focus, its selected text is copied.
                case (Keys.Control | Keys.C):
                    if (m_enableCopy == true)
                    {
                        this.DoCopy();
                        retVal = true;
                    }
                    else if (m_rtb.Focused)
                    {
                        m_rtb.Copy();
                        retVal = true;
                    }
                    break;

                // Select-all goes to DoSelectAll when enabled, which also covers the text-only
                // case. Otherwise a focused text box selects all of its own text.
                case (Keys.Control | Keys.A):
                    if (m_enableSelectAll == true)
                    {
                        this.DoSelectAll();
                        retVal = true;
                    }
                    else if (m_rtb.Focused)
                    {
                        m_rtb.SelectAll();
                        retVal = true;
                    }
                    break;

                // While rows are being retrieved, these shortcuts are passed to the query editor.
                // In every state they are reported as handled, so nothing else acts on them.
                case (Keys.Q | Keys.Control):
                case (Keys.Shift | Keys.Control | Keys.L):
                    if (!retVal && m_queryDoc.CurrentQueryState == QueryStates.Retrieving)
                        this.m_queryDoc.ProcessMesgForQueryEditor(keyData);

                    retVal = true;
                    break;

                // Ctrl+B gets no special handling and returns false.
                case (Keys.Control | Keys.B):
                    break;
            }
            // Keys not handled here return false without calling the base ProcessCmdKey.
            return retVal;
        }

        private void OnResultsGridMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Hit-tests the pointer. Rows or columns below zero mean headers or empty space, where
            // the tooltip is switched off.
            DataGrid.HitTestInfo hitTestInfo = m_datagrid.HitTest(new Point(e.X, e.Y));

            if (hitTestInfo.Row < 0 || hitTestInfo.Column < 0)
            {
                m_toolTip.Active = false;
                return;
            }

            string toolTipText;
            // this is the special case for earlier version
            // the ExplainPlan query string gets truncated dur to the 30 character limit for column names
            // this is a work around to get back the ExplainPlan query string used to execute the explain plan
            if (m_datagrid.BoundType == QueryExecuteMode.ExplainPlan && hitTestInfo.Row == 0 && hitTestInfo.Column == 0)
            {
                // In explain-plan mode, cell (0, 0) shows the stored query text instead of the
                // text held in the plan table.
                toolTipText = m_strQuery;
            }
            else
                toolTipText = Convert.ToString(m_datagrid[hitTestInfo.Row, hitTestInfo.Column]);

            toolTipText = OracleUIVToolTip.FormatTextForToolTip(toolTipText);

            // The tooltip is set again only when the text under the pointer changes.
            if (!(toolTipText.Equals(m_toolTip.GetToolTip(m_datagrid))))
            {
                m_toolTip.SetToolTip(m_datagrid, toolTipText);
            }
            m_toolTip.Active = true;
        }
        #endregion Event Handlers

        #region Member variables

        /// <summary>
        /// Replaced with a new instance by each ResetQueryResult(false). Handlers must be attached
        /// to the current instance.
        /// </summary>
        private Oracle.VsDevTools.QueryDataGrid m_datagrid;

        /// <summary>
        /// True once a result is bound. ControlHasOutput, GetDataGridRowCount and DoSelectAll read
        /// it.
        /// </summary>
        protected bool m_hasGridOutput;

        /// <summary>
        /// A fraction (15 percent) added to the scrollbar maximum by SetVertScrollBarMaxValue and
        /// removed again by AddMoreRecords and ResetScrollBarMax.
        /// </summary>
        private const double k_verticalScrollbarPctBuffer = 0.15;

        /// <summary>
        /// Set by the focus and selection handlers through UpdateEditMenuCommand, and read by
        /// ProcessCmdKey.
        /// </summary>
        private bool m_enableCopy;
        private bool m_enableSelectAll;

        private ToolTip m_toolTip;
        /// <summary>
        /// The explain-plan query text passed to GridExplainResult, shown as the tooltip of the
        /// first cell.
        /// </summary>
        private string m_strQuery;
        #endregion Member variables

        /// <summary>
        /// The DataSet of the first batch for the current query. Null means the next
        /// GridQueryResult is the first batch.
        /// </summary>
        private DataSet m_dataSet;
        /// <summary>
        /// True from the fetch request in AddMoreRecords until the next GridQueryResult. While it
        /// is set, the key and scroll triggers are ignored.
        /// </summary>
        private bool m_FetchingNextSet;
    } // end of class OracleUIVGridQueryOutput 
} // end of namespace
