/*
 * Paints a display-only boolean grid column. Each cell is filled with a background colour picked
 * for its row, and a tick bitmap is drawn when the row's value is true. The two shorter Paint
 * overloads forward to the seven-argument one with null brushes. That overload ignores the brushes
 * it is given and builds its own background brush. Every Paint overload returns early once the
 * column is disposed, and each logs exceptions instead of letting them escape. Edit and Abort do
 * nothing and Commit always reports success, so cells never take input. OracleUIVDataGridLayoutMgr
 * adds WidthAdjustmentFactor to the evenly split column width when it autosizes columns.
 */
namespace Oracle.VsDevTools {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Display-only boolean column style for the data grid.  A tick mark is
    /// painted for rows whose value is true.
    /// </summary>
    internal class OracleUIVDataGridBoolColumnStyle : DataGridColumnStyle {
        private bool m_fullRowSelect;
        private bool m_isDisposed;
        private int m_widthAdjustmentFactor;

        public int WidthAdjustmentFactor {
            get {
                return m_widthAdjustmentFactor;
            }
            set {
                m_widthAdjustmentFactor = value;
            }
        }

        public OracleUIVDataGridBoolColumnStyle() : base()
        {
        }

        protected override void Dispose(bool disposing) {
            m_isDisposed = true;
            base.Dispose (disposing);
        }

        public bool IsDisposed {
            get {
                return m_isDisposed;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the read only values in this column
        /// should always be painted with the row's background color.
        /// </summary>
        public bool FullRowSelect {
            get {
                return m_fullRowSelect;
            }
            set {
                if ( m_fullRowSelect != value ) {
                    m_fullRowSelect = value;
                    // The column is repainted only when the value actually changes.
                    Invalidate();
                }
            }
        }

        protected DataGrid DataGrid {
            get {
                return DataGridTableStyle.DataGrid;
            }
        }

        /// <summary>
        /// Gets the proper background color for the row.
        /// </summary>
        protected Color GetBackColor(int rowNum) {
            // A disabled grid paints every cell in the Control colour, whatever the selection or
            // row parity.
            if (!DataGrid.Enabled) {
                return SystemColors.Control;
            }

            // Full-row mode gives the selection colour to a selected row and to the row holding
            // the current cell. Other rows fall through to the alternating scheme.
            if ( m_fullRowSelect ) {
                if ( DataGrid.IsSelected(rowNum) ||
                    DataGrid.CurrentCell.RowNumber == rowNum ) {
                    return DataGridTableStyle.SelectionBackColor;
                }
             }

            // Even rows use BackColor and odd rows use AlternatingBackColor. For example, row 0
            // gets BackColor and row 3 gets AlternatingBackColor.
            if ( (rowNum % 2) == 0 ) {
                return DataGridTableStyle.BackColor;
            }

            return DataGridTableStyle.AlternatingBackColor;
        }

        protected sealed override void Paint
            (Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum) {
            if (IsDisposed) {
                return;
            }
            try {
                Paint(g, bounds, source, rowNum, null, null, false);
            }
            catch (Exception ex) {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        protected sealed override void Paint
            (Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum, bool alignToRight) {
            if (IsDisposed) {
                return;
            }
            try {
                Paint(g, bounds, source, rowNum, null, null, alignToRight);
            }
            catch (Exception ex) {
                OracleSVCDbg.WriteLine(ex);
            }
        }


        protected sealed override void Paint
            (Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum,
            Brush backBrush, Brush foreBrush, bool alignToRight) {
            if (IsDisposed) {
                return;
            }
            try {
                backBrush = new SolidBrush(GetBackColor(rowNum));

                g.FillRectangle(backBrush, bounds);
                // If the value is not a bool, such as DBNull, the cast throws. The catch below
                // logs it, and the cell is left with only its background fill.
                bool value = (bool) GetColumnValueAtRow(source, rowNum);

                if (value) {
                    Bitmap tickMark = OracleSVCRes.GetBitmap(OracleRESBmp.TickMark);
                    // The tick is centred horizontally and drawn at the top of the cell. For
                    // example, bounds X=100 and width 40 with a 16-pixel tick give x = 100 + 20 -
                    // 8 = 112.
                    g.DrawImage(tickMark, bounds.Location.X + bounds.Width/2 - tickMark.Width/2, bounds.Location.Y);
                }
            }
            catch (Exception ex) {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        /// <summary>
        /// An empty size and zero heights mean this column never asks the grid for more room based
        /// on its content.
        /// </summary>
        protected sealed override Size GetPreferredSize
            (Graphics g, object value) {
            return Size.Empty;
        }

        protected sealed override int GetMinimumHeight() {
            return 0;
        }

        protected override int GetPreferredHeight(Graphics g, object value) {
            return 0;
        }

        protected override void Abort(int rowNum) {
            return;
        }

        protected override bool Commit(CurrencyManager dataSource, int rowNum) {
            return true;
        }

        protected sealed override void Edit
            (CurrencyManager source, int rowNum,
            Rectangle bounds, bool readOnly,
            string instantText, bool cellIsVisible) {
            return;
        }
    }
}
