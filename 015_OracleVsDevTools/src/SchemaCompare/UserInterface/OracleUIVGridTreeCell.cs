/*
 * Draws a DataGridView text cell to look like a tree node: indentation by depth, an optional node
 * image, dotted connector lines to siblings and ancestors, and a plus/minus box. Indentation comes
 * from Style.Padding, which GetInheritedStyle sets up lazily once the row belongs to a grid and
 * then never recalculates. OnMouseDown records the click position in cell coordinates, and
 * IsClickedOnExpandCollapseIcon later tests that stored point against the box area. The indent per
 * level, m_spaceMult, is static and shared by every cell.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface {
    /// <summary>
    /// Custom DataGridView cell to mimic the <see cref="System.Windows.Forms.TreeView"/> layout.
    /// </summary>
    internal class OracleUIVGridTreeCell : DataGridViewTextBoxCell {
        private const int m_iconOffset = 5;
        private const int m_textPaddinfOffset = 3;
        private const int m_tolerance = 6;

        /// <summary>
        /// The box's x position inside the cell. For example, depth 2 gives 2 × 20 + 5 = 45; a row
        /// that is not a tree node is treated as depth 1, giving 25.
        /// </summary>
        protected virtual int PaddingMargin {
            get {
                OracleUIVGridTreeNode node = this.OwningRow as OracleUIVGridTreeNode;
                if (node == null) {
                    return m_spaceMult + m_iconOffset;
                }
                return node.DepthFromRoot * m_spaceMult + m_iconOffset;
            }
        }

        /// <summary>
        /// Pixels of indent per tree level. It is static, so changing it shifts every cell's
        /// padding, hit area and connector lines.
        /// </summary>
        internal static int m_spaceMult = 20;

        /// <summary>
        /// Cell-relative coordinates of the last mouse-down, kept for
        /// IsClickedOnExpandCollapseIcon.
        /// </summary>
        private int m_clickX;
        private int m_clickY;

        private int m_plusMinusImageHeight = 7;
        private int m_plusMinusImageWidth = 7;
        /// <summary>
        /// -1 means the icon padding has not been calculated yet; GetInheritedStyle checks this
        /// sentinel.
        /// </summary>
        private int m_iconImageHeight = -1;
        private int m_iconImageWidth = -1;
        private int m_paddingWidth = 15;

        /// <summary>
        /// Vertical offset for an icon taller than the text. CalculatePaddingForIconImage sets it
        /// to 2.
        /// </summary>
        private int m_imageHeightOffset;
        /// <summary>
        /// Ensures the depth padding is applied only once, because SetPaddingForCell also adds 1 to
        /// the top padding on every call.
        /// </summary>
        private bool m_paddingSet;

        /// <summary>
        /// The icon sizes, padding and value are copied only when the clone already has a row and
        /// column index. m_paddingSet is not copied, so the clone applies its depth padding again
        /// on first style request.
        /// </summary>
        public override object Clone() {
            OracleUIVGridTreeCell newCell = base.Clone() as OracleUIVGridTreeCell;
            if (newCell != null && newCell.ColumnIndex > -1 && newCell.RowIndex > -1) {
                newCell.Style.Padding = this.Style.Padding;
                newCell.m_iconImageHeight = m_iconImageHeight;
                newCell.m_iconImageWidth = m_iconImageWidth;
                newCell.m_imageHeightOffset = m_imageHeightOffset;
                newCell.Value = this.Value;
            }
            return newCell;
        }

        /// <summary>
        /// Same formula as PaddingMargin: depth × 20 + 5, or 25 when the row is not a tree node.
        /// </summary>
        private int TextPadding {
            get {
                OracleUIVGridTreeNode node = this.OwningRow as OracleUIVGridTreeNode;
                if (node != null) {
                    return node.DepthFromRoot * m_spaceMult + m_iconOffset;
                }
                else {
                    return m_spaceMult + m_iconOffset;
                }
            }
        }

        /// <summary>
        /// Replaces the left padding with depth × m_spaceMult and adds 1 to the top.
        /// GetInheritedStyle passes depth + 1, so a root row gets 20 pixels of left padding.
        /// </summary>
        private void SetPaddingForCell(int depth) {
            if (this.OwningRow != null) {
                this.Style.Padding = new Padding(m_spaceMult * depth, this.Style.Padding.Top + 1, this.Style.Padding.Right, this.Style.Padding.Bottom);
            }
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e) {
            base.OnMouseDown(e);
            m_clickX = e.X;
            m_clickY = e.Y;
        }

        /// <summary>
        /// Takes the 7 × 7 box and adds a 6-pixel margin on every side. For example, at depth 1
        /// PaddingMargin is 25, so clicks count for x from 19 to 38 and for y from
        /// ContentBounds.Top − 6 to ContentBounds.Top + 13. A node whose TreeNode tag has no
        /// children never counts as a hit.
        /// </summary>
        internal bool IsClickedOnExpandCollapseIcon() {
            OracleUIVGridTreeNode node = this.OwningRow as OracleUIVGridTreeNode;
            // Return false if no children
            if (node == null || (node.Tag as TreeNode).Nodes.Count == 0) {
                return false;
            }
            // ~6 pixels to the left of the image
            int left = PaddingMargin - 6;
            // ~6 pixels to the right of the image
            int right = PaddingMargin + m_plusMinusImageWidth + 6;
            // 6 pixels above the image
            int top = this.ContentBounds.Top - 6;
            // 6 pixels below the image
            int bottom = this.ContentBounds.Top + m_plusMinusImageHeight + 6;
            if (node != null && m_clickX >= left && m_clickX <= right && m_clickY >= top && m_clickY <= bottom) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Grows the left padding by the icon width plus 2. For example, a 16 × 16 image becomes 18
        /// × 18. If the measured text height is, say, 15 pixels, which is less than 18, the top and
        /// bottom padding each grow by 9 and the image offset becomes 2.
        /// </summary>
        private void CalculatePaddingForIconImage(Image image) {
            // ~2 pixels on all sides
            if (image != null) {
                m_iconImageWidth = image.Width + 2;
                m_iconImageHeight = image.Height + 2;
            }
            else {
                m_iconImageWidth = m_paddingWidth;
                m_iconImageHeight = 0;
            }
            Size textSize;
            using (Graphics g = this.OwningRow.DataGridView.CreateGraphics()) {
                textSize = this.GetPreferredSize(g, this.InheritedStyle, this.RowIndex, new Size(0, 0));
            }
            // We need to increase the padding above and below the text
            // to ensure that the image fits
            // We also want to shift the image down a bit to put it in the
            // center of the node
            if (textSize.Height < m_iconImageHeight) {
                this.Style.Padding = new Padding(this.Style.Padding.Left + m_iconImageWidth, this.Style.Padding.Top + m_iconImageHeight / 2, this.Style.Padding.Right, this.Style.Padding.Bottom + m_iconImageHeight / 2);
                m_imageHeightOffset = 2;
            }
            else {
                this.Style.Padding = new Padding(this.Style.Padding.Left + m_iconImageWidth, this.Style.Padding.Top, this.Style.Padding.Right, this.Style.Padding.Bottom);
            }
        }

        /// <summary>
        /// Lazy one-time setup for the cell. It runs only once the row has an index in a grid.
        /// Padding is set first, then the icon size is calculated, and only when the node has an
        /// image.
        /// </summary>
        public override DataGridViewCellStyle GetInheritedStyle(DataGridViewCellStyle inheritedCellStyle,
                int rowIndex, bool includeColors) {
            OracleUIVGridTreeNode node = this.OwningRow as OracleUIVGridTreeNode;
            if (node != null) {
                if (!m_paddingSet && node.Index > -1) {
                    m_paddingSet = true;
                    SetPaddingForCell(node.DepthFromRoot + 1);
                }
                // After the calculation, the height is at least 2, so this branch does not run
                // again for the same cell.
                if (m_iconImageHeight == -1 && node.Index > -1 && node.NodeImage != null) {
                    CalculatePaddingForIconImage(node.NodeImage);
                }
            }
            return base.GetInheritedStyle(inheritedCellStyle, rowIndex, includeColors);
        }

        /// <summary>
        /// Returns without drawing for rows that are not tree nodes or not visible. Otherwise the
        /// base text cell is drawn first, and then the icon, dotted lines and plus/minus box are
        /// drawn over it.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            OracleUIVGridTreeNode node = this.OwningRow as OracleUIVGridTreeNode;
            // If this node was filtered out, don't paint it.
            if (node == null || !node.Visible) {
                return;
            }

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            int depth = node.DepthFromRoot;
            // Draw specific logic
            // Draw an icon
            Image nodeImage = node.NodeImage;

            // Normal rectangle
            Rectangle buttonRec = new Rectangle(cellBounds.X + PaddingMargin, cellBounds.Y, m_spaceMult - 3, cellBounds.Height - 1);
            if (nodeImage != null) {
                Point imageLocation;
                // Icons taller than the cell are pinned near the top. Otherwise the icon is
                // centred vertically: for example, a 22-pixel cell with an 18-pixel icon places it
                // at cellBounds.Y + 11 − 9, that is 2 pixels down.
                if (m_iconImageHeight > cellBounds.Height) {
                    imageLocation = new Point(buttonRec.X + m_paddingWidth, cellBounds.Y + m_imageHeightOffset);
                }
                else {
                    imageLocation = new Point(buttonRec.X + m_paddingWidth, cellBounds.Height / 2 - m_iconImageHeight / 2 + cellBounds.Y);
                }
                // The container limits the clip to this cell only while the image is drawn, then
                // restores the previous graphics state.
                System.Drawing.Drawing2D.GraphicsContainer container = graphics.BeginContainer();
                graphics.SetClip(cellBounds);
                graphics.DrawImageUnscaled(nodeImage, imageLocation);
                graphics.EndContainer(container);
            }


            using (Pen pen = new Pen(SystemBrushes.ControlDark, 0.2f))
            {
                pen.DashStyle = DashStyle.Dot;
                bool isLastSibling = node.IsLastSibling;
                bool isFirstSibling = node.IsFirstSibling;

                Point middleFar;
                // Root rows always get a horizontal stub toward the node. All of them except a
                // lone root also get a full-height vertical line that links them to the
                // neighbouring roots.
                if (depth == 0) {
                    middleFar = new Point(buttonRec.X + 5, cellBounds.Top + cellBounds.Height / 2);
                    if (isFirstSibling && isLastSibling) {
                        // Draw a line going to icon
                        graphics.DrawLine(pen, middleFar.X, middleFar.Y, buttonRec.Right, middleFar.Y);
                    }
                    else if (isLastSibling) {
                        graphics.DrawLine(pen, middleFar.X, middleFar.Y, buttonRec.Right, middleFar.Y);
                        graphics.DrawLine(pen, middleFar.X, cellBounds.Top, middleFar.X, cellBounds.Bottom);
                    }
                    else if (isFirstSibling) {
                        graphics.DrawLine(pen, middleFar.X, middleFar.Y, buttonRec.Right, middleFar.Y);
                        graphics.DrawLine(pen, middleFar.X, cellBounds.Top, middleFar.X, cellBounds.Bottom);
                    }
                    else {
                        graphics.DrawLine(pen, middleFar.X, middleFar.Y, buttonRec.Right, middleFar.Y);
                        graphics.DrawLine(pen, middleFar.X, cellBounds.Top, middleFar.X, cellBounds.Bottom);
                    }
                }
                else {
                    middleFar = new Point(buttonRec.X + 5, cellBounds.Top + cellBounds.Height / 2);
                    // The last child's vertical line stops at the middle, forming an elbow. Other
                    // children get a full-height line that continues down to the next sibling.
                    if (isLastSibling) {
                        graphics.DrawLine(pen, middleFar.X, middleFar.Y, buttonRec.Right, middleFar.Y);
                        graphics.DrawLine(pen, middleFar.X, cellBounds.Top, middleFar.X, middleFar.Y);
                    }
                    else {
                        graphics.DrawLine(pen, middleFar.X, middleFar.Y, buttonRec.Right, middleFar.Y);
                        graphics.DrawLine(pen, middleFar.X, cellBounds.Top, middleFar.X, cellBounds.Bottom);
                    }

                    // Walks up the ancestors, moving 20 pixels left per level. For each ancestor
                    // that has children, a parent node, and is not the last sibling, it draws a
                    // full-height line so that ancestor's branch continues past this row.
                    OracleUIVGridTreeNode tag = node.ParentNode as OracleUIVGridTreeNode;
                    Point middleRecGoingLeft = new Point(middleFar.X - m_spaceMult, 0);
                    while (!tag.IsRootNode) {
                        if (tag.Nodes.Count > 0 && tag.ParentNode != null && !tag.IsLastSibling) {
                            // Have to paint a vertical line for the ancestor level.
                            graphics.DrawLine(pen, middleRecGoingLeft.X, cellBounds.Top, middleRecGoingLeft.X, cellBounds.Bottom);
                        }
                        tag = (OracleUIVGridTreeNode)tag.ParentNode;
                        middleRecGoingLeft.X -= m_spaceMult;
                    }
                }
            }

            // If a node can be expanded or collapsed, paint the appropriate icon.
            if (node.Nodes.Count > 0 || (node.Tag as TreeNode).Nodes.Count > 0) {
                using (Pen darkPen = new Pen(SystemBrushes.ControlDark, 1.0f), darkPenTwo = new Pen(SystemBrushes.ControlDark, 2.0f)) {
                    int top = buttonRec.Y + buttonRec.Height / 2 - m_plusMinusImageHeight / 2;
                    int left = buttonRec.X + 2;
                    // Both states draw a white 7 × 7 box with a horizontal bar at its middle. The
                    // collapsed state adds a vertical bar at x = left + 3, from top + 1 to top +
                    // 5, to make a plus.
                    if (node.IsExpanded) {
                        graphics.DrawRectangle(darkPenTwo, new Rectangle(left, top, m_plusMinusImageWidth, m_plusMinusImageHeight));
                        graphics.FillRectangle(new SolidBrush(Color.White), new Rectangle(left, top, m_plusMinusImageWidth, m_plusMinusImageHeight));
                        graphics.DrawLine(darkPen, left + 1, top + m_plusMinusImageHeight / 2, left + m_plusMinusImageWidth - 2, top + m_plusMinusImageHeight / 2);
                    } else {
                        graphics.DrawRectangle(darkPenTwo, new Rectangle(left, top, m_plusMinusImageWidth, m_plusMinusImageHeight));
                        graphics.FillRectangle(new SolidBrush(Color.White), new Rectangle(left, top, m_plusMinusImageWidth, m_plusMinusImageHeight));
                        graphics.DrawLine(darkPen, left + 1, top + m_plusMinusImageHeight / 2, left + m_plusMinusImageWidth - 2, top + m_plusMinusImageHeight / 2);
                        graphics.DrawLine(darkPen, left + m_plusMinusImageWidth / 2, top + 1, left + m_plusMinusImageWidth / 2, top + 5);
                    }
                }
            }
        }
    }
}
