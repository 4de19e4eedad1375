using System;

using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms.Design;
using System.Drawing;

namespace Oracle.VsDevTools
{
    class OracleUIVDataGridViewRadioButtonCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Cells have no built-in Enabled state; when this is false, clicks and keys leave the
        /// value unchanged.
        /// </summary>
        bool m_bEnabled = true;

        // on a mouse down, set the value to true (border case)
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            if (m_bEnabled)
            {
                // DataGridView b/c the column includes this cell will unselect this row and set this cell's value to false
                SetValue(e.RowIndex, true);
            }
        }

        // if the key is cancel, keep the value as-is
        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            if (m_bEnabled)
            {
                // Space selects and Escape clears; other keys, or any key on a disabled cell, go
                // to the base handler.
                if (e.KeyCode == Keys.Escape ||
                    e.KeyCode == Keys.Space)
                {
                    SetValue(rowIndex, e.KeyCode == Keys.Space);
                    e.Handled = true;
                    return;
                }
            }
            // the key is a pass-through, pass it on to parent layers
            base.OnKeyDown(e, rowIndex);
        }

        public override Type ValueType { get { return typeof(bool); } }

        public override Type FormattedValueType { get { return typeof(bool); } }

        /// <summary>
        /// A null EditType means the cell never shows an editing control; its value changes only
        /// through SetValue.
        /// </summary>
        public override Type EditType { get { return null; } }

        protected override void Paint(Graphics graphics,
                                      Rectangle clipBounds,
                                      Rectangle cellBounds,
                                      int rowIndex,
                                      DataGridViewElementStates cellState,
                                      object value,
                                      object formattedValue,
                                      string errorText,
                                      DataGridViewCellStyle cellStyle,
                                      DataGridViewAdvancedBorderStyle advancedBorderStyle,
                                      DataGridViewPaintParts paintParts)
        {
            Pen boxBorderPen = new Pen(Color.Gray);
            Rectangle boxBorder;
            // Shifted up and left by one pixel so the gray border lines up with the neighbouring
            // cells' grid lines.
            boxBorder = new Rectangle(cellBounds.X - 1, cellBounds.Y - 1, cellBounds.Width, cellBounds.Height);
            graphics.DrawRectangle(boxBorderPen, boxBorder);

            boxBorder = new Rectangle(cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height - 1);
            SolidBrush boxBrush;

            // The grid may have no current cell while it paints this cell.
            if (m_bEnabled &&
                this.DataGridView.CurrentCell != null &&
                this.RowIndex == this.DataGridView.CurrentCell.RowIndex &&
                this.ColumnIndex == this.DataGridView.CurrentCell.ColumnIndex)
            {
                boxBrush = new SolidBrush(cellStyle.SelectionBackColor);
                graphics.FillRectangle(boxBrush, boxBorder);

                // attach the focus-marker around the cell
                if (this.DataGridView.ContainsFocus)
                {
                    boxBorderPen = new Pen(cellStyle.SelectionForeColor);
                    boxBorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    boxBorder = new Rectangle(cellBounds.X, cellBounds.Y, cellBounds.Width - 2, cellBounds.Height - 2);
                    graphics.DrawRectangle(boxBorderPen, boxBorder);
                }
            }
            else
            {
                boxBrush = new SolidBrush(cellStyle.BackColor);
                graphics.FillRectangle(boxBrush, boxBorder);
            }

            RadioButtonState state;
            if (m_bEnabled)
            {
                // A null or non-bool formatted value is drawn unchecked; checked cells are drawn in the
                // hot state.
                state = (formattedValue is bool && (bool)formattedValue) ? RadioButtonState.CheckedHot : RadioButtonState.UncheckedNormal;
            }
            else
            {
                state = RadioButtonState.UncheckedDisabled;
            }
            
            // dont know why, but the x-position is off when Width = 0 (i.e. default mode of HideRadioButton false)
            RadioButtonRenderer.DrawRadioButton(graphics, 
                                                new Point(cellBounds.X + (cellBounds.Width / 4), cellBounds.Y + (cellBounds.Height / 4)), 
                                                state);
        }

        // need Enabled because Cells don't have a DataGridView default "Enabled" parameter
        internal bool Enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }
    }
}
