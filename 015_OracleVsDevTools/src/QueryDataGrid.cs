/*
 * Extends the Windows Forms DataGrid for query results. QueryDataGrid keeps its own row and column
 * counts and its bound mode, and handles selection itself: click, Ctrl-toggle, Shift-range and
 * drag. It raises RowSelectionChanged so the owning page can enable Copy, and in explain-plan mode
 * it handles the arrow and paging keys itself. EPDataGridColumn is a non-editable text column that
 * paints selection colours, alternating row colours, and left- or right-aligned values.
 * OracleUIVQueryBasePage is a user control with a read-only RichTextBox for messages and a context
 * menu. It splits its area between a registered child control and that text box. It also requests
 * the next batch of text results when the text box is scrolled to the bottom.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Data.Odbc;
using System.Windows.Forms.Design;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class is the datagrid used in the query results window (.grid file)
	/// Basically the class provide added methods so we can select a row by clicking
	/// on headers, as well as making the highlight colors work.
	/// </summary>
	internal sealed class QueryDataGrid: DataGrid
	{
		public delegate void LeftAndRightArrowKeysEventHandler(Keys keyData);
	    public delegate void RowSelectionChangedEventHandler(bool bSelected);
	    public delegate void VerticalScrollBarScrolledEventHandler();

	    public event LeftAndRightArrowKeysEventHandler LeftRightArrowKeyPressed;
	    public event RowSelectionChangedEventHandler RowSelectionChanged;
	    public event VerticalScrollBarScrolledEventHandler VerticalScrollBarScrolled;

		/// <summary>
		/// Written by the owning page's focus handlers: true after the grid loses focus, false
		/// after it gains it.
		/// </summary>
		public bool m_lostFocus = true;

		/// <summary>
		/// The row where a left-button drag began, or -1 when no drag is active. OnMouseMove reads
		/// it.
		/// </summary>
		private int m_nMouseDownRow = -1;
		/// <summary>
		/// The lowest and highest rows the current drag has reached above and below the start row.
		/// They let OnMouseMove select or unselect only the change since the last move.
		/// </summary>
		private int m_nBoundAbove = -1;
		private int m_nBoundBelow = -1;
		/// <summary>
		/// The anchor for Shift-click ranges. It stays -1 until the first left click.
		/// </summary>
		private int m_nMouseShiftSelBase = -1;

		/// <summary>
		/// Windows message codes for key-down, key-up and system key-down, compared with msg.Msg in
		/// ProcessCmdKey.
		/// </summary>
		private const int WM_KEYDOWN = 0x100;
		private const int WM_KEYUP = 0x0101;
		private const int WM_SYSKEYDOWN = 0x0104;

		/// <summary>
		/// Set by the owner and not derived from the binding. They bound the selection scans, key
		/// navigation and drag clamping.
		/// </summary>
		private int m_datagridColumnCount;
		private int m_datagridRowCount;
		private QueryExecuteMode m_datagridBoundType;

        public QueryExecuteMode BoundType
        {
            get { return m_datagridBoundType; }
            set { m_datagridBoundType = value; }
        }

        public int ColumnCount
        {
            get { return m_datagridColumnCount; }
            set { m_datagridColumnCount = value; }
        }

        public int RowCount
        {
            get { return m_datagridRowCount; }
            set { m_datagridRowCount = value; }
        }

        /// <summary>
        /// Capture changes both when a scrollbar drag starts and when it ends. The owner's handler
        /// checks VertScrollBarCapture to act only on release.
        /// </summary>
        public QueryDataGrid()
        {
            this.VertScrollBar.MouseCaptureChanged += new EventHandler(VertScrollBar_MouseCaptureChanged);
        }

        internal void RefreshVerticalScrollBar()
        {
            VertScrollBar.Refresh();
        }
        internal int VertScrollBarMaximum
        {
            get { return VertScrollBar.Maximum; }
            set { VertScrollBar.Maximum = value; }
        }
        internal bool VertScrollBarCapture
        {
            get { return VertScrollBar.Capture; }
        }
        internal int VertScrollBarValue
        {
            get { return VertScrollBar.Value; }
        }
        internal int VertScrollBarLargeChange
        {
            get { return VertScrollBar.LargeChange; }
        }

        void VertScrollBar_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (VerticalScrollBarScrolled != null)
                VerticalScrollBarScrolled();
        }

        /// <summary>
        /// Calls the protected DataGrid scroll handler with the current row number as the new
        /// scroll position.
        /// </summary>
        public void ScrollToSelectRow()
        {
            this.GridVScrolled(this, new ScrollEventArgs(ScrollEventType.SmallIncrement, this.CurrentCell.RowNumber));
        }

        /// <summary>
        /// Override this method to prevent the special keys from causing you to leave the cell.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.C) ||
               keyData == (Keys.Right) || keyData == (Keys.Left))
                return true;

            return base.IsInputKey(keyData);
        }

        //scroll to the specified row
        public void MakeRowVisible(int nRow)
        {
            // Finds the first visible row by hit-testing just inside the first data row. The last
            // row counted is first + VisibleRowCount − 2. Example: first 10 and VisibleRowCount 12
            // give last 20. nRow 23 scrolls to 10 + (23 − 20) = 13, and nRow 5 scrolls to 5.
            DataGrid.HitTestInfo info =
                  this.HitTest(this.RowHeaderWidth + 10, this.PreferredRowHeight + 10);

            int first = info.Row;
            int last = info.Row + this.VisibleRowCount - 2;

            // No data row at the probe point (for example, an empty grid) means no scrolling.
            if (first < 0 || last < 0)
            {
                return;
            }

            if (last >= this.RowCount)
            {
                last = this.RowCount - 1;
            }

            if (last < nRow)
            {
                this.GridVScrolled(this, new ScrollEventArgs(ScrollEventType.SmallIncrement, first + (nRow - last)));
            }
            else if (first > nRow)
            {
                this.GridVScrolled(this, new ScrollEventArgs(ScrollEventType.SmallDecrement, nRow));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {

            DataGrid.HitTestInfo hti = this.HitTest(e.X, e.Y);
            // Right clicks, middle clicks and clicks outside the data rows get the default
            // DataGrid handling.
            if (e.Button != MouseButtons.Left || hti.Row <= -1)
            {
                base.OnMouseDown(e);
                return;
            }
            m_nMouseDownRow = hti.Row;
			m_nBoundBelow = hti.Row;
			m_nBoundAbove = hti.Row;

            // The first left click ever only sets the anchor and selects that row.
            if (m_nMouseShiftSelBase == -1)
            {
                m_nMouseShiftSelBase = hti.Row;
                base.OnMouseDown(e);
                this.Select(hti.Row);
                return;
            }

            bool bCtrlPressed = ((ModifierKeys & Keys.Control) == Keys.Control);
            bool bShiftPressed = ((ModifierKeys & Keys.Shift) == Keys.Shift);

            // Ctrl-clicks skip the base handling, so other selected rows stay selected while this
            // row is toggled.
            if (!bCtrlPressed)
            {
                base.OnMouseDown(e);
                this.Select(hti.Row);
            }

            // Shift selects every row from the anchor to the clicked row, in either direction. The
            // anchor does not move.
            if (bShiftPressed)
            {
                if (m_nMouseShiftSelBase < hti.Row)
                {
                    SelectRows(m_nMouseShiftSelBase, hti.Row);
                }
                else
                {
                    SelectRows(hti.Row, m_nMouseShiftSelBase);
                }
            }
            else if (bCtrlPressed)
            {

                if (this.IsSelected(hti.Row))
                {
                    this.UnSelect(hti.Row);
                }
                else
                {
                    this.Select(hti.Row);
                }
            }

            // Any click without Shift makes the clicked row the new anchor.
            if (!bShiftPressed)
            {
                m_nMouseShiftSelBase = hti.Row;
            }
        }

        /// <summary>
        /// Releasing the left button ends the drag, so later mouse moves no longer change the
        /// selection.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_nMouseDownRow = -1;
                m_nBoundAbove = -1;
                m_nBoundBelow = -1;
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Drag-selects while the left button is held. It extends or shrinks the selected range on
        /// each move.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (m_nMouseDownRow == -1)
            {
                return;
            }

            DataGrid.HitTestInfo hti = this.HitTest(e.X, e.Y);

            int nRow = -1;

            // Outside the rows (above or below the grid), the row is estimated from the distance
            // to the first visible row, in steps of PreferredRowHeight, and clamped to the valid
            // rows. Example: with a row height of 20, pointer y = −10 gives (30 + 10) / 20 = 2
            // rows above the first visible row.
            if (hti.Row < 0)
            {
                int nHeight = PreferredRowHeight + 10;
                int nOffset = PreferredRowHeight;

                int nVisRows = VisibleRowCount;

                DataGrid.HitTestInfo first =
                                    this.HitTest(this.RowHeaderWidth + 10, nHeight);

                int nFirstRow = first.Row;
                if (e.Y <= nHeight)
                {
                    int nRowOff = (nHeight - e.Y) / this.PreferredRowHeight;
                    nRow = nFirstRow - nRowOff;
                }
                else
                {
                    int nRowOff = (e.Y - nHeight) / this.PreferredRowHeight;
                    nRow = nFirstRow + nRowOff;
                }
                if (nRow >= this.RowCount)
                {
                    nRow = this.RowCount - 1;
                }
                if (nRow < 0)
                {
                    nRow = 0;
                }
            }
            else
            {
                nRow = hti.Row;
            }

            // Example: the drag starts at row 5 and moves to row 8, so SelectRows(5, 8) selects
            // rows 5 to 8 and BoundBelow becomes 8. Moving back to 6 calls SelectRows(8, 6), which
            // unselects rows 8 and 7.
            if (nRow >= m_nMouseDownRow)
            {
                SelectRows(m_nBoundBelow, nRow);
                // The drag had gone above the start row, so rows from just above the start up to
                // BoundAbove are unselected.
                if (m_nBoundAbove < m_nMouseDownRow)
                {
                    SelectRows(m_nMouseDownRow - 1, m_nBoundAbove - 1);
                    m_nBoundAbove = m_nMouseDownRow;
                }
                m_nBoundBelow = nRow;
            }
            else if (nRow < m_nMouseDownRow)
            {
                if (m_nBoundAbove > nRow)
                {
                    SelectRows(nRow, m_nBoundAbove);
                }
                else
                {
                    SelectRows(nRow - 1, m_nBoundAbove - 1);
                }

                // Crossing back above the start row unselects the rows below it that the drag had
                // reached.
                if (m_nBoundBelow > m_nMouseDownRow)
                {
                    SelectRows(m_nBoundBelow, m_nMouseDownRow);
                    m_nBoundBelow = m_nMouseDownRow;
                }
                m_nBoundAbove = nRow;
            }
            MakeRowVisible(nRow);
        }

        /// <summary>
        /// When nStart &lt; nEnd, rows nStart to nEnd are selected, both ends included. Otherwise
        /// rows are unselected from nStart down to nEnd + 1, leaving nEnd as it was; equal
        /// arguments change nothing.
        /// </summary>
        private void SelectRows(int nStart, int nEnd)
        {
            if (nStart < nEnd)
            {
                for (int i = nStart; i <= nEnd; i++)
                {
                    this.Select(i);
                }
            }
            else
            {
                for (int i = nStart; i > nEnd; i--)
                {
                    this.UnSelect(i);
                }
            }
        }

        /// <summary>
        /// Process all command keys received (i.e. Keys that will
        /// be sent to all currently selected controls on the Form)
        /// and not normally sent to the datagrid.
        /// the only keys caught are: Left, Right, PgUp, PgDown(Next), Up, Down,
        ///                           Ctrl-Home and Ctrl-End
        /// The actions are to select a record and scroll if needed
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The custom navigation runs only in explain-plan mode and only on key-down messages.
            // Everything else gets the default handling.
            if (m_datagridBoundType == QueryExecuteMode.ExplainPlan)
            {
                if (msg.Msg == QueryDataGrid.WM_KEYDOWN ||
                    msg.Msg == QueryDataGrid.WM_SYSKEYDOWN)
                {
                    // Left and Right go to LeftRightArrowKeyPressed subscribers, which
                    // GridExplainResult connects to the tree column.
                    if (keyData == Keys.Left || keyData == Keys.Right)
                    {
                        LeftRightArrowKeyPressed(keyData);
                        return true;
                    }

                    bool flag = false;
                    int oldRow = this.CurrentCell.RowNumber;

                    switch (keyData)
                    {
                        case Keys.Next:
                            this.UnSelect(oldRow);
                            // Moves by a page and clamps to the last row. Example: row 10, 15
                            // visible rows and RowCount 20 give 25, which clamps to 19.
                            oldRow = ((oldRow + this.VisibleRowCount) <= (RowCount-1)) ?
                                        (oldRow + this.VisibleRowCount) : RowCount-1;
                            base.ProcessCmdKey(ref msg, keyData);
                            flag = true;
                            break;
                        case Keys.Prior:
                            this.UnSelect(oldRow);
                            oldRow = ((oldRow - this.VisibleRowCount) >= 0) ?
                                        (oldRow - this.VisibleRowCount) : 0;
                            base.ProcessCmdKey(ref msg, keyData);
                            flag = true;
                            break;
                        case Keys.Down:
                            // Up and Down clear the whole selection first, so exactly one row ends
                            // up selected. They stop at the first and last rows.
                            this.ResetSelection();
                            if (oldRow != this.RowCount - 1)
                                oldRow++;
                            flag = true;
                            break;
                        case Keys.Up:
                            this.ResetSelection();
                            if (oldRow != 0)
                                oldRow--;
                            flag = true;
                            break;
                        case Keys.Home | Keys.Control:
                            this.ResetSelection();
                            oldRow = 0;
                            flag = true;
                            break;
                        // Ctrl+End selects the last row through the base method and puts the
                        // current cell on its last column. It returns here instead of reaching the
                        // Select call below, which would move the cell to column 0.
                        case Keys.End | Keys.Control:
                            this.ResetSelection();
                            oldRow = this.RowCount - 1;
                            base.Select(oldRow);
                            this.CurrentCell = new DataGridCell(oldRow, this.ColumnCount - 1);
                            if (this.RowSelectionChanged != null)
                                this.RowSelectionChanged(true);
                            return true;
                        default:
                            break;
                    }

                    if (flag)
                    {
                        this.Select(oldRow);
                        return true;
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// This adds notification of Row selection changed in the grid.
        /// </summary>
        public new void Select(int nRow)
        {
            base.Select(nRow);
            this.CurrentCell = new DataGridCell(nRow, 0);
            if (this.RowSelectionChanged != null)
                this.RowSelectionChanged(true);
        }

        /// <summary>
        /// This adds notification of Row selection changed in the grid.
        /// </summary>
        public new void UnSelect(int nRow)
        {
            base.UnSelect(nRow);
            if (this.RowSelectionChanged != null && !HasRowsSelected())
                this.RowSelectionChanged(false);
        }

        /// <summary>
        /// Scans rows 0 to RowCount − 1, so it is only as accurate as the owner-set RowCount.
        /// </summary>
        internal bool HasRowsSelected()
        {
            for (int i = 0; i < this.RowCount; i++)
            {
                if (this.IsSelected(i))
                {
                    return true;
                }
            }
            return false;
        }
	}

    /// <summary>
    /// This is the class to specify column types on an EP datagrid.
    /// Columns are not editable, which is why the edit function doesn't do
    /// anything, and alignment is set to the left by default.
    /// </summary>
    internal sealed class EPDataGridColumn : DataGridTextBoxColumn
    {
        /// <summary>
        /// ValueAlignment decides whether cell text is drawn against the left or the right edge.
        /// HorizontalAlignment.Right right-aligns; every other value left-aligns.
        /// </summary>
        private HorizontalAlignment m_valueAlignment;
        /// <summary>
        /// The column's position number, given by GridExplainResult when it builds the column.
        /// </summary>
        private int m_columnNum;

        internal HorizontalAlignment ValueAlignment
        {
            get { return m_valueAlignment; }
            set { m_valueAlignment = value; }
        }

        /// <summary>
        /// Numbers start at 1, because column 0 is the tree-style operation column.
        /// </summary>
        internal EPDataGridColumn(int ColNum)
        {
            m_columnNum = ColNum;
        }

        /// <summary>
        /// Disables editing of the column
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum,
                Rectangle bounds, bool readOnly, string instantText,
                bool cellIsVisible)
        {
            //do nothing, explain plan's should not be edited
        }

        /// <summary>
        /// Need to override this in order to have an alignment properity
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds,
          CurrencyManager source, int rowNum,
          Brush backBrush, Brush foreBrush,
          bool alignToRight)
        {
            // Copy the DataGrid instance property to a local variable.
            DataGrid _instDataGrid = this.DataGridTableStyle.DataGrid;
            // Selected rows use the table style's selection colours. Other rows alternate between
            // BackColor on even rows and AlternatingBackColor on odd rows. Example: row 3 gets the
            // alternating colour, which GridExplainResult sets to Beige.
            Color backColor;
            Color foreColor;

            //
            //Check to see whether the current row has been selected.
            if (_instDataGrid.IsSelected(rowNum) == true)
            {
                backColor = this.DataGridTableStyle.SelectionBackColor;
                foreColor = this.DataGridTableStyle.SelectionForeColor;
            }
            else
            {
                if ((rowNum % 2) == 0)
                {
                    backColor = this.DataGridTableStyle.BackColor;
                }
                else
                {
                    backColor = this.DataGridTableStyle.AlternatingBackColor;
                }
                foreColor = this.DataGridTableStyle.ForeColor;
            }
            //
            //Paint the background.
            g.FillRectangle(new SolidBrush(backColor), bounds);

            //
            //Now, paint the contents of a single cell in the grid.

            string columnValue = this.GetColumnValueAtRow(source, rowNum).ToString();

            // Right alignment uses the right-to-left flag so the text sits against the right edge.
            // NoWrap keeps every value on one line. NullText is not used here; DBNull values draw
            // as empty because DBNull.ToString returns an empty string.
            g.DrawString(columnValue, _instDataGrid.Font,
                                new SolidBrush(foreColor), bounds,
                                (this.ValueAlignment == HorizontalAlignment.Right) ?
                                new StringFormat(StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap) :
                                new StringFormat(StringFormatFlags.NoWrap));
        }
    }

    internal class OracleUIVQueryBasePage : UserControl
    {
        /// <summary>
        /// The height in pixels of the text box when it shares the page with the child control.
        /// </summary>
        const int m_textHeight = 70;

        protected RichTextBox m_rtb;
        /// <summary>
        /// The grid page registered through InitializeChildComponent. ShowText asks it whether it
        /// has output.
        /// </summary>
        private IOracleUIVQueryChildControl m_childControl;
        MenuItem m_copyMenuItem;
        MenuItem m_selectAllMenuItem;
        MenuItem m_clearAllMenuItem;
        private ContextMenu m_contextMenu;
        /// <summary>
        /// Set by the Append methods and cleared by ResetTextResult(false). GetChildControlCoord
        /// uses it to leave room for the text box.
        /// </summary>
        protected bool m_hasTextOutput;
        protected OracleUIVQueryDoc m_queryDoc;
        bool m_enableSelectAll;
        bool m_enableCopy;
        /// <summary>
        /// True from a text fetch request in RichTextBox_VScroll until AppendQueryResult runs. Key
        /// and scroll triggers are ignored while it is set.
        /// </summary>
        bool m_FetchingNextSet = false;
        /// <summary>
        /// Set just before a Ctrl+A SelectAll, so the VScroll that SelectAll causes is not taken as
        /// a user scroll.
        /// </summary>
        protected bool m_selectAllFired = false;
        private System.ComponentModel.Container components = null;

        // set while text is being appended, so the scroll handler doesn't fetch more records
        private bool m_isAppendingText = false;

        public OracleUIVQueryBasePage()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The context menu offers Copy, Select All and Clear All for the text box, with
            // captions from the string resources.
            m_contextMenu = new ContextMenu();

            m_copyMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionCopy));
            m_copyMenuItem.Click += new EventHandler(CopyCmd);
            m_contextMenu.MenuItems.Add(m_copyMenuItem);

            m_selectAllMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionSelectAll));
            m_selectAllMenuItem.Click += new EventHandler(SelectAllCmd);
            m_contextMenu.MenuItems.Add(m_selectAllMenuItem);

            m_clearAllMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionClearAll));
            m_clearAllMenuItem.Click += new EventHandler(ClearAllCmd);
            m_contextMenu.MenuItems.Add(m_clearAllMenuItem);

            m_rtb.ContextMenu = m_contextMenu;

            // add event listener
            this.m_rtb.GotFocus += new EventHandler(RichTextBox_GotFocus);
            m_rtb.LostFocus += new EventHandler(RichTextBox_LostFocus);
            m_rtb.SelectionChanged += new EventHandler(RichTextBox_SelectionChanged);
            m_rtb.VScroll += new EventHandler(RichTextBox_VScroll);
            m_rtb.KeyDown += new KeyEventHandler(RichTextBox_KeyDown);
            m_FetchingNextSet = false;
            // With true this call changes nothing; the text box made by InitializeComponent is
            // kept.
            ResetTextResult(true);
        }

        private void CopyCmd(object o, EventArgs args)
        {
            m_rtb.Copy();
        }

        private void SelectAllCmd(object o, EventArgs args)
        {
            m_rtb.SelectAll();
        }

        private void ClearAllCmd(object o, EventArgs args)
        {
            m_rtb.Text = String.Empty;
        }

        /// <summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // MethodTracer brackets disposal with trace output. Disposing the components container
            // releases the designer-owned components.
            using (new MethodTracer("OracleUIVGridQueryOutput.Dispose"))
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                        components = null;
                    }
                }

                base.Dispose(disposing);
            }
        }

        /// <summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.m_rtb = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // m_rtb
            // 
            this.m_rtb.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right;
            this.m_rtb.BackColor = System.Drawing.SystemColors.Window;
            this.m_rtb.DetectUrls = false;
            this.m_rtb.Font = new System.Drawing.Font("Courier New", 10F);
            this.m_rtb.Location = new System.Drawing.Point(0, 226);
            this.m_rtb.Name = "m_rtb";
            this.m_rtb.ReadOnly = true;
            this.m_rtb.Size = new System.Drawing.Size(448, 48);
            this.m_rtb.TabIndex = 0;
            this.m_rtb.Text = "";
            // 
            // OracleUIVQueryBasePage
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "OracleUIVQueryBasePage";
            this.Size = new System.Drawing.Size(448, 274);
            this.ResumeLayout(false);

        }

        protected void InitializeChildComponent(IOracleUIVQueryChildControl childControl)
        {
            m_childControl = childControl;
        }

        /// <summary>
        /// With child output, the child fills the top and the text box takes a fixed 70 pixels at
        /// the bottom. Example: a 448×274 page gives a 448×204 grid and text starting at y = 204.
        /// Without child output, the child is removed and the text box fills the page.
        /// </summary>
        protected void ShowText()
        {
            this.SuspendLayout();

            if (m_childControl.ControlHasOutput())
            {
                int grid_height = this.Size.Height - m_textHeight;

                m_childControl.Control().Location = new Point(0, 0);
                m_childControl.Control().Size = new Size(this.Size.Width, grid_height);

                m_rtb.Location = new Point(0, grid_height);
                m_rtb.Size = new Size(this.Size.Width, m_textHeight);
                m_rtb.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right;
            }
            else
            {
                if (this.Controls.Contains(m_childControl.Control()))
                {
                    Controls.Remove(m_childControl.Control());
                }

                m_rtb.Location = new Point(0, 0);
                m_rtb.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height);
                m_rtb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) |
                (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            }

            this.Controls.Add(m_rtb);

            this.ResumeLayout(false);
        }

        protected bool HasTextOutput()
        {
            return m_hasTextOutput;
        }

        /// <summary>
        /// Computes the area for the child control. When text output exists, it also moves the text
        /// box into the bottom strip as a side effect.
        /// </summary>
        protected void GetChildControlCoord(out Point location, out Size size)
        {
            if (m_hasTextOutput)
            {
                int grid_height = this.Size.Height - m_textHeight;

                location = new Point(0, 0);
                size = new Size(this.Size.Width, grid_height);

                m_rtb.Location = new Point(0, grid_height);
                m_rtb.Size = new Size(this.Size.Width, m_textHeight);
                m_rtb.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right;
            }
            else
            {
                location = new Point(0, 0);
                size = new Size(this.Size.Width, this.Size.Height);
            }
        }

        internal void AppendQueryResult(string s)
        {
            // m_isAppendingText is raised around AppendText so the VScroll events from the append
            // do not start another fetch.
            ShowText();
            int index = m_rtb.TextLength;
            m_isAppendingText = true;
            m_rtb.AppendText(s);
            // Puts the caret at the start of the newly appended text.
            m_rtb.SelectionStart = index;
            m_isAppendingText = false;
            // Clears the fetch flag, so scrolling can request the next batch again.
            m_FetchingNextSet = false;

            if (!m_hasTextOutput)
                m_hasTextOutput = true;
        }

        /// <summary>
        /// A new text box is made but not added to Controls. It appears only when ShowText adds it.
        /// Its handlers and context menu are attached again because the old ones belonged to the
        /// disposed box.
        /// </summary>
        internal void ResetTextResult(bool changeMode)
        {
            // only dispose of the text output if we are not changing modes
            // it will be reset when the next query execute the text 
            if (!changeMode)
            {
                if (m_rtb != null)
                {
                    this.Controls.Remove(m_rtb);
                    m_rtb.Dispose();
                }

                m_rtb = new System.Windows.Forms.RichTextBox();
                m_rtb.BackColor = System.Drawing.SystemColors.Window;
                m_rtb.DetectUrls = false;
                m_rtb.Font = new System.Drawing.Font("Courier New", 10F);
                m_rtb.Name = "m_rtb";
                m_rtb.ReadOnly = true;
                m_rtb.Text = String.Empty;
                m_rtb.ContextMenu = m_contextMenu;
                this.m_rtb.GotFocus += new EventHandler(RichTextBox_GotFocus);
                m_rtb.LostFocus += new EventHandler(RichTextBox_LostFocus);
                m_rtb.SelectionChanged += new EventHandler(RichTextBox_SelectionChanged);
                m_rtb.VScroll += new EventHandler(RichTextBox_VScroll);
                m_rtb.KeyDown += new KeyEventHandler(RichTextBox_KeyDown);
                m_FetchingNextSet = false;
                m_selectAllFired = false;
                m_hasTextOutput = false;
            }

        }

        /// <summary>
        /// Errors and status messages use the same layout as results but leave the fetch flag
        /// alone.
        /// </summary>
        internal void AppendQueryError(string s)
        {
            ShowText();
            m_rtb.AppendText(s);

            if (!m_hasTextOutput)
                m_hasTextOutput = true;
        }

        internal void EnableContextMenu()
        {
            m_copyMenuItem.Enabled = true;
            m_selectAllMenuItem.Enabled = true;
            m_clearAllMenuItem.Enabled = true;
        }

        internal void DisableContextMenu()
        {
            m_copyMenuItem.Enabled = false;
            m_selectAllMenuItem.Enabled = false;
            m_clearAllMenuItem.Enabled = false;
        }

        internal void AppendQueryStatus(string s)
        {
            ShowText();
            m_rtb.AppendText(s);

            if (!m_hasTextOutput)
                m_hasTextOutput = true;
        }

        /// <summary>
        /// Select-all follows bEnable. Copy also needs a non-empty text selection.
        /// </summary>
        private void UpdateEditMenuCommand(bool bEnable)
        {
            if (this.m_queryDoc == null ||
                this.m_queryDoc.IsDisposed ||
                this.m_queryDoc.CmdTarget == null ||
                this.m_queryDoc.CmdTarget.IsDisposed)
                return;

            m_enableSelectAll = bEnable;

            if (bEnable && m_rtb.SelectedText.Length > 0)
            {
                m_enableCopy = true;
            }
            else
            {
                m_enableCopy = false;
            }
        }

        /// <summary>
        /// Returns true for every key, so dialog keys such as Tab and Enter are used up here.
        /// Ctrl+C and Ctrl+A act only when their flags are set.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData) 
        {
            switch (keyData)
            {
                case Keys.C | Keys.Control:
                    if (m_enableCopy)
                    {
                        m_rtb.Copy();
                    }
                    break;
                case Keys.A | Keys.Control:
                    if (m_enableSelectAll)
                    {
                        m_selectAllFired = true;
                        m_rtb.SelectAll();
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Must be called before the text box's focus, key or scroll events fire, because those
        /// handlers read m_queryDoc without a null check.
        /// </summary>
        internal void Initialize(OracleUIVQueryDoc queryDoc)
        {
            m_queryDoc = queryDoc;
        }

        void RichTextBox_SelectionChanged(object sender, EventArgs e)
        {
            // Selection changes count only while the text box has focus. Changes made by appending
            // text leave the flags alone.
            if (((RichTextBox)sender).Focused)
                UpdateEditMenuCommand(true);
        }

        void RichTextBox_GotFocus(object sender, EventArgs e)
        {
            UpdateEditMenuCommand(true);
        }

        void RichTextBox_LostFocus(object sender, EventArgs e)
        {
            // Focus goes back to the query editor before copy and select-all are disabled.
            m_queryDoc.ActiveControl = m_queryDoc.QueryEditor;

            UpdateEditMenuCommand(false);
        }

        void RichTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // we're already fetching more, so don't fetch again
            // also don't do it if we're not executing a query -- this counteracts a .NET bug 
            // where we access a RichTextBox that has been Disposed of.
            if (m_FetchingNextSet || m_queryDoc.CurrentQueryState != QueryStates.Retrieving)
                return;

            // Page Down and Down run the same bottom-of-text check as a scroll.
            if (e.KeyData == Keys.Next || e.KeyData == Keys.Down)
                RichTextBox_VScroll(m_rtb, new EventArgs());
        }

        private void RichTextBox_VScroll(object sender, EventArgs e)
        {
            if (m_isAppendingText || m_FetchingNextSet || m_queryDoc.CurrentQueryState != QueryStates.Retrieving)
                return;
            if (m_selectAllFired)
            {
                // this means that this was not caused by VScroll
                // it is only caused by SelectAll which sends out VScroll message, let's reset it.
                m_selectAllFired = false;
                return;
            }

            // getting the Scrollvalue from the RichTextBox is not the
            // right way to get the number we want.  We need to check if we are at the
            // bottom from fetching
            OracleEXTWin32.ScrollInfo Info = new OracleEXTWin32.ScrollInfo();

            Info.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(Info);
            Info.fMask = 0x17; // SIF_ALL
            OracleEXTWin32.GetScrollInfo(m_rtb.Handle, OracleEXTWin32.SB_VERT, ref Info);

            // The text counts as scrolled to the bottom when the position reaches max − page.
            // Example: nMax 999 and nPage 100 trigger a fetch at position 899 or more.
            if (Info.nPos >= Info.nMax - Info.nPage)
            {
                OracleUIVQueryResultPage parent = this.Parent as OracleUIVQueryResultPage;
                if (parent == null)
                    return;

                // The flag is set before the request and cleared by AppendQueryResult when the
                // rows arrive.
                m_FetchingNextSet = true;
                parent.AsyncQueryCommand.QueryCommand.FetchNextSetOfRecords();
            }
        }
    }
}
