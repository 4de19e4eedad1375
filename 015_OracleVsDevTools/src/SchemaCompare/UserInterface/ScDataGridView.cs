/*
 * Shows the property-level differences beneath one node of the schema compare tree as rows in a
 * grid. UpdateGrid clears the grid and then walks the node's direct children. A
 * property-difference child becomes one row through AddPropertyToGrid. A field-difference child of
 * certain object types expands its nested property differences into rows. A collection difference
 * for constraint, index or bitmap join columns becomes a single summary row listing the column
 * names or join conditions of each side. Each row's Tag holds the icon Image.
 * ScDataGridViewTextBoxCell paints that icon at the cell's left edge, and
 * ScDataGridViewTextBoxColumn installs that cell in its column. Cells 0 to 3 hold name, status,
 * source value and target value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    using Oracle.VsDevTools.SchemaCompare.UI;

    internal class ScDataGridView : DataGridView
    {
        #region Constants
        /// <summary>
        /// Image key used for rows that have no tree node of their own; it must exist in
        /// m_imageList for those rows to get an icon.
        /// </summary>
        private const string m_defaultPropertImageKey = "Property";
        private const string m_cCommaSpace = ", ";
        #endregion

        #region Constructor

        /// <summary>
        /// EditProgrammatically keeps users from entering edit mode through the UI. Copying
        /// ForeColor into SelectionForeColor, together with the per-row SelectionBackColor set
        /// later, makes a selected row keep its normal text and difference colors.
        /// </summary>
        public ScDataGridView()
        {
            this.BackgroundColor = System.Drawing.Color.White;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.DefaultCellStyle.SelectionForeColor = this.DefaultCellStyle.ForeColor;
        }
        #endregion

        /// <summary>
        /// Looks the icon up in the node's TreeView image list when the node is attached to a tree,
        /// and in m_imageList otherwise. ImageIndex wins over ImageKey. The result is null when
        /// neither index nor key is set.
        /// </summary>
        private Image GetTreeNodeImage(TreeNode tn)
        {
            Image image = null;

            if (tn.TreeView != null)
            {
                if (tn.ImageIndex != -1)
                {
                    image = tn.TreeView.ImageList.Images[tn.ImageIndex];
                }
                else if (!string.IsNullOrEmpty(tn.ImageKey))
                {
                    image = tn.TreeView.ImageList.Images[tn.ImageKey];
                }       
            }
            else
            {
                if (tn.ImageIndex != -1)
                {
                    image = m_imageList.Images[tn.ImageIndex];
                }
                else if (!string.IsNullOrEmpty(tn.ImageKey))
                {
                    image = m_imageList.Images[tn.ImageKey];
                }
            }
            return image;
        }



        /// <summary>
        /// A null node just empties the grid. Otherwise the rows are cleared on every call, so
        /// repeated selections never accumulate rows.
        /// </summary>
        internal void UpdateGrid(TreeNode tn)
        {
            if (tn == null)
            {
                this.Rows.Clear();
                return; 
            }
            this.Rows.Clear();

            //Need to show the Constraint, Index and Columns columns.
            bool bColumnsRequired = true;

            IOracleScObject baseObject = null;

            //This node's Tag contains the information about the parent difference.
            OracleScObjectDifferenceTreeGridControlNodeData nodeData =
                tn.Tag as OracleScObjectDifferenceTreeGridControlNodeData;
            // Column 0 of the node data holds the node's object difference. The base object is the
            // left (source) operand, falling back to the right (target) operand when the object
            // exists only in the target. If the Tag is not this node data type, baseObject stays
            // null and bColumnsRequired stays true.
            if (nodeData != null)
            {
                //This is same as the Aggregate container difference.
                OracleScObjectDifference objDiff = nodeData.GetColumnNodeData(0) as OracleScObjectDifference;
                baseObject = objDiff.LeftOperand != null ? objDiff.LeftOperand : objDiff.RightOperand;

                // Only the listed object types allow field-difference children to be expanded into
                // rows. This flag does not affect the constraint, index and bitmap join column
                // summary rows further down, which are added for any base type.
                switch (baseObject.ObjectType)
                {
                    case OracleScObjectType.TableColumn:
                    case OracleScObjectType.RelationalTable:
                    case OracleScObjectType.XMLTable:
                    case OracleScObjectType.TableIndex:
                    case OracleScObjectType.Procedure:
                    case OracleScObjectType.Function:
                    case OracleScObjectType.Package:
                        break;
                    default:               //No columns required
                        bColumnsRequired = false;
                        break;
                }
            }


            //We are not handling subnodes except the ones that represent
            //Object differences. (properties, or objects inside collections)
            //We should reset the ones under collections that are aggregates
            //such as TableColumn
            foreach (TreeNode chld in tn.Nodes)
            {
                OracleScObjectPropertyDifferenceTreeGridControlNodeData childNodeData =
                    chld.Tag as OracleScObjectPropertyDifferenceTreeGridControlNodeData;

                if (childNodeData != null)  //Handle the property difference
                {
                    AddPropertyToGrid(childNodeData, chld);
                }

                if (bColumnsRequired)
                {
                    //The grid gets updated only for differences and not for children in sub trees.
                    //Hence there could be sub children which are added through differences, for which
                    //grid is not updated.

                    //Add the children fields of the property difference like StorageClause
                    //IOTClause for the IOT table, OverFlowClause etc.
                    OracleScObjectFieldDifferenceTreeGridControlNodeData fieldDiffNodeData =
                        chld.Tag as OracleScObjectFieldDifferenceTreeGridControlNodeData;
                    if (fieldDiffNodeData != null)
                    {
                        OracleScObjectFieldDifference fieldDiff = fieldDiffNodeData.GetColumnNodeData(0) as OracleScObjectFieldDifference;
                        if (fieldDiff.Children != null)
                        {
                            OracleScObjectType oType =
                                ((fieldDiff.PropertyDescriptor as OracleScFieldPropertyDescriptor)).FieldObjectType;

                            // Storage property fields are skipped when the base table is index
                            // organized, that is when IndexOrganized equals "Y" ignoring case. The
                            // listed IOT, XML column, PL/SQL settings and index storage types are
                            // always expanded, and any other field object type is never expanded.
                            Boolean bUpdateGrid = true;

                            //When the table is Index Organized, Schema Compare does not show
                            //the storage properties of the table.
                            //Hence, do not update the property grid in this case.
                            switch (oType)
                            {
                                case OracleScObjectType.RelTableStorageProperties:
                                case OracleScObjectType.XMLTableStorageProperties:
                                    if (baseObject != null && string.Equals((baseObject as OracleScTable).IndexOrganized, "Y", StringComparison.InvariantCultureIgnoreCase))
                                        bUpdateGrid = false;
                                    break;

                                case OracleScObjectType.XMLTableColumn:
                                case OracleScObjectType.CodeObjectPlSqlSettings:
                                case OracleScObjectType.TableIndexStorageProperties:
                                case OracleScObjectType.RelIOTMappingTable:
                                case OracleScObjectType.XMLIOTMappingTable:
                                case OracleScObjectType.RelIOTOverFlowSegment:
                                case OracleScObjectType.XMLIOTOverFlowSegment:
                                    break;

                                default:
                                    bUpdateGrid = false;
                                    break;
                            }

                            //Add the rows to the property grid.
                            if (bUpdateGrid)
                            {
                                // Two levels are walked. Each child of the field difference is
                                // treated as a collection difference, and each of its children
                                // becomes one row. These rows are passed with no tree node, so
                                // they get the default property icon.
                                foreach (IOracleScBaseDifference coll1 in fieldDiff.Children)
                                {
                                    //This could be a collection difference 
                                    //Create data corresponding to all properties in the collection
                                    foreach (IOracleScBaseDifference prop in coll1.Children)
                                    {
                                        AddPropertyToGrid(new OracleScObjectPropertyDifferenceTreeGridControlNodeData(prop), null);
                                    }
                                    //Not handling subcollection for XSC - not required

                                }
                            }
                        }
                    }
                }
                //Verify the aggregate container info
                OracleScObjectCollectionDifferenceTreeGridControlNodeData collDiffNodeData =
                    chld.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;
                // Column 0 of a collection-difference node is an
                // OracleScObjectCollectionDifference; it is summarised as one row rather than one
                // row per element.
                if (collDiffNodeData != null)
                {
                    OracleScObjectCollectionDifference collDiff =
                        collDiffNodeData.GetColumnNodeData(0) as OracleScObjectCollectionDifference;
                    AddConstraintIndexColumnsToPropertyGrid(collDiff, tn);
                }
            }
        }

        /// <summary>
        /// Adds a row only when the collection holds constraint columns, index columns or bitmap
        /// join index columns; any other collection difference adds nothing. The tree node argument
        /// is not read.
        /// </summary>
        private void AddConstraintIndexColumnsToPropertyGrid(OracleScObjectCollectionDifference collDiff, TreeNode tn)
        {
            OracleScCollectionPropertyDescriptor aggrDesc = collDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;
            if (aggrDesc.ElementObjectType == OracleScObjectType.ConstraintColumn ||
                aggrDesc.ElementObjectType == OracleScObjectType.IndexColumn ||
                aggrDesc.ElementObjectType == OracleScObjectType.BitMapJoinIdxColumn)
            {
                // The row is added first and then filled by index. The icon is the default
                // property image, and a null or empty m_imageList leaves the row without an icon.
                int newIndex = this.Rows.Add();
                // This key has to exist in m_imageList; as in AddPropertyToGrid, the row gets no
                // icon when m_imageList is null or empty.
                if (this.m_imageList != null && this.m_imageList.Images.Count > 0)
                    this.Rows[newIndex].Tag = this.m_imageList.Images[m_defaultPropertImageKey];

                string strValue = string.Empty;
                switch (aggrDesc.ElementObjectType)
                {
                    case OracleScObjectType.IndexColumn:
                    case OracleScObjectType.ConstraintColumn:
                        // The label is looked up by the fixed key "Columns" or "Join Condition" in
                        // the localized string table, and ToString is called on the result, so the
                        // key must be present.
                        strValue = OracleUIVScFormatOutputTree.s_localizedStringsHT["Columns"].ToString();
                        break;
                    case OracleScObjectType.BitMapJoinIdxColumn:
                        strValue = OracleUIVScFormatOutputTree.s_localizedStringsHT["Join Condition"].ToString();
                        break;
                }

                
                   
                this.Rows[newIndex].Cells[0].ToolTipText= strValue;
                this.Rows[newIndex].Cells[0].Value = strValue;

                // Maps the difference type to a status text and row color. For any other type,
                // strValue still holds the label from above, so the status cell repeats it and the
                // row keeps its default color.
                switch (collDiff.Type)
                {
                    case OracleScDifferenceType.Identical:
                        strValue = OracleUIVScHelper.s_identicalLocalized;
                        this.Rows[newIndex].DefaultCellStyle.BackColor = OracleUIVScHelper.s_vIdenticalObjectColor;
                        break;
                    case OracleScDifferenceType.Different:
                        strValue = OracleUIVScHelper.s_differentLocalized;
                        this.Rows[newIndex].DefaultCellStyle.BackColor = OracleUIVScHelper.s_vDifferentObjectColor;
                        break;
                    case OracleScDifferenceType.LeftOperandMissing:
                        this.Rows[newIndex].DefaultCellStyle.BackColor = OracleUIVScHelper.s_vOnlyInTargetColor;
                        strValue = OracleUIVScHelper.s_targetOnly;
                        break;
                    case OracleScDifferenceType.RightOperandMissing:
                        strValue = OracleUIVScHelper.s_sourceOnly;
                        this.Rows[newIndex].DefaultCellStyle.BackColor = OracleUIVScHelper.s_vOnlyInSourceColor;
                        break;
                    default:
                        break;
                }

                
                    this.Rows[newIndex].Cells[1].ToolTipText = strValue;
                    this.Rows[newIndex].Cells[1].Value = strValue;

                
                
                // The left operand fills cell 2 and the right fills cell 3. A missing operand, or
                // one that is not of the cast type, reaches the helper as null and yields an empty
                // string. For example, an index only in the source with columns A and B shows "A,
                // B" in cell 2 and an empty cell 3.
                switch (aggrDesc.ElementObjectType)
                {
                    case OracleScObjectType.IndexColumn:
                        strValue = GetCommaSeperatedIndexColumnNames(collDiff.LeftOperand as OracleScIndex);
                        break;
                    case OracleScObjectType.ConstraintColumn:
                        strValue = GetCommaSeperatedConstraintColumnNames(collDiff.LeftOperand as OracleScConstraint);
                        break;
                    case OracleScObjectType.BitMapJoinIdxColumn:
                        strValue = GetANDSeperatedBMapJoinIndexCondtions(collDiff.LeftOperand as OracleScIndex);
                        break;
                }

                    this.Rows[newIndex].Cells[2].ToolTipText = strValue;
                    this.Rows[newIndex].Cells[2].Value = strValue;

                
                    switch (aggrDesc.ElementObjectType)
                    {
                        case OracleScObjectType.IndexColumn:
                            strValue = GetCommaSeperatedIndexColumnNames(collDiff.RightOperand as OracleScIndex);
                            break;
                        case OracleScObjectType.ConstraintColumn:
                            strValue = GetCommaSeperatedConstraintColumnNames(collDiff.RightOperand as OracleScConstraint);
                            break;
                        case OracleScObjectType.BitMapJoinIdxColumn:
                            strValue = GetANDSeperatedBMapJoinIndexCondtions(collDiff.RightOperand as OracleScIndex);
                            break;
                    }

                    this.Rows[newIndex].Cells[3].ToolTipText = strValue;
                    this.Rows[newIndex].Cells[3].Value = strValue;

                // Selecting the row keeps its difference color instead of switching to the default
                // selection color.
                this.Rows[newIndex].DefaultCellStyle.SelectionBackColor = this.Rows[newIndex].DefaultCellStyle.BackColor;
            }
        }

        /// <summary>
        /// Joins constraint column names with ", ". For example, columns ID and CODE give "ID,
        /// CODE". A null constraint, column collection or data gives an empty string, and an empty
        /// collection gives an empty string as well.
        /// </summary>
        private string GetCommaSeperatedConstraintColumnNames(OracleScConstraint cnst)
        {
            if (cnst == null || cnst.Columns == null || cnst.Columns.TypedCollectionData == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            int iCounter = 0;
            foreach (OracleScConstraintColumn colCons in cnst.Columns.TypedCollectionData)
            {
                if (iCounter++ > 0) sb.Append(m_cCommaSpace);
                sb.Append(colCons.ColumnName);
            }
            return sb.ToString();
        }

        /// <summary>
        /// When the index has at least one bitmap join condition, each column is qualified by its
        /// table, as in "EMP.DEPTNO, DEPT.DNAME"; otherwise only column names are joined. Calling
        /// MoveNext on a fresh enumerator tests for emptiness without counting. BMapJoinConditions
        /// itself is dereferenced before its data is checked.
        /// </summary>
        private string GetCommaSeperatedIndexColumnNames(OracleScIndex idx)
        {
            if (idx == null || idx.Columns == null || idx.Columns.TypedCollectionData == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            int iCounter = 0;
            if (idx.BMapJoinConditions.TypedCollectionData != null &&
                idx.BMapJoinConditions.TypedCollectionData.GetEnumerator().MoveNext())
            {
                foreach (OracleScIndexColumn colCons in idx.Columns.TypedCollectionData)
                {
                    if (iCounter++ > 0) sb.Append(m_cCommaSpace);
                    sb.Append(colCons.TableName).Append(".").Append(colCons.ColumnName);
                }
            }
            else
                foreach (OracleScIndexColumn colCons in idx.Columns.TypedCollectionData)
                {
                    if (iCounter++ > 0) sb.Append(m_cCommaSpace);
                    sb.Append(colCons.ColumnName);
                }
            return sb.ToString();
        }


        /// <summary>
        /// Adds one row for a property difference and returns without adding anything when column 0
        /// is not an OracleScObjectPropertyDifference. With a tree node, the node's ImageIndex or
        /// ImageKey is resolved against m_imageList, not the node's own tree list. Without a node,
        /// the default property key is used. No icon is set when m_imageList is null or empty.
        /// </summary>
        private void AddPropertyToGrid(OracleScObjectPropertyDifferenceTreeGridControlNodeData propData, TreeNode ch)
        {
            OracleScObjectPropertyDifference propDiff =
                    propData.GetColumnNodeData(0) as OracleScObjectPropertyDifference;
            if (propDiff == null) return;

            int iRow = this.Rows.Add();
            int iCol = 0;
            
            if (m_imageList != null && m_imageList.Images.Count > 0)
            {
                if (ch != null)  //ch is the node corresponding to this difference in the tree.
                {
                    if (ch.ImageIndex != -1)
                    {
                        Rows[iRow].Tag = m_imageList.Images[ch.ImageIndex];
                    }
                    else if (!string.IsNullOrEmpty(ch.ImageKey))
                    {
                        Rows[iRow].Tag = m_imageList.Images[ch.ImageKey];
                    }
                }
                else //ch could be null, for instance when the property data is from XSC.
                {
                    Rows[iRow].Tag = m_imageList.Images[m_defaultPropertImageKey];
                }
            }
               

            // One cell is filled per grid column, using the node data's display name at the same
            // index. The grid's column count must therefore not exceed what the node data can
            // supply.
            foreach (DataGridViewColumn col in this.Columns)
            {
                string strValue;
                strValue = propData.GetColumnNodeDataDisplayName(iCol);

                // The status column turns the comparison symbols into localized words. The symbols
                // for source object missing become "target only", and those for target object
                // missing become "source only". Any unmatched text is shown as is.
                if (iCol == 1)
                {
                    if (strValue.Equals(OracleUIVScHelper.s_doubleEqualSign))
                        strValue = OracleUIVScHelper.s_identicalLocalized;
                    else if (strValue.Equals(OracleUIVScHelper.s_unequalSign) || strValue.Equals(OracleUIVScHelper.s_unequalSign2))
                        strValue = OracleUIVScHelper.s_differentLocalized;
                    else if (strValue.Equals(OracleUIVScHelper.s_sourceObjectMissing) || strValue.Equals(OracleUIVScHelper.s_sourceObjectMissing2))
                        strValue = OracleUIVScHelper.s_targetOnly;
                    else if (strValue.Equals(OracleUIVScHelper.s_targetObjectMissing) || strValue.Equals(OracleUIVScHelper.s_targetObjectMissing2))
                        strValue = OracleUIVScHelper.s_sourceOnly;
                }

                    // The name column is replaced by its localized text only when the table has an
                    // entry for it; otherwise the raw display name stays.
                    if (iCol == 0 && OracleUIVScFormatOutputTree.s_localizedStringsHT != null &&
                        OracleUIVScFormatOutputTree.s_localizedStringsHT[strValue] != null)
                    {
                        strValue = OracleUIVScFormatOutputTree.s_localizedStringsHT[strValue].ToString();
                    }

                    Rows[iRow].Cells[iCol].ToolTipText = strValue;
                    Rows[iRow].Cells[iCol].Value = strValue;
                

                iCol++;
            }


            // Row color follows the difference type. Any type not listed gets the identical color,
            // the same as Identical.
            switch (propDiff.Type)
            {
                case OracleScDifferenceType.Different:
                    this.Rows[iRow].DefaultCellStyle.BackColor = OracleUIVScHelper.s_vDifferentObjectColor;
                    break;
                case OracleScDifferenceType.LeftOperandMissing:
                    this.Rows[iRow].DefaultCellStyle.BackColor = OracleUIVScHelper.s_vOnlyInTargetColor;
                    break;
                case OracleScDifferenceType.RightOperandMissing:
                    this.Rows[iRow].DefaultCellStyle.BackColor = OracleUIVScHelper.s_vOnlyInSourceColor;
                    break;
                case OracleScDifferenceType.Identical:
                    this.Rows[iRow].DefaultCellStyle.BackColor = OracleUIVScHelper.s_vIdenticalObjectColor;
                    break;
                default:
                    this.Rows[iRow].DefaultCellStyle.BackColor = OracleUIVScHelper.s_vIdenticalObjectColor;  
                    break;
            }
            this.Rows[iRow].DefaultCellStyle.SelectionBackColor = this.Rows[iRow].DefaultCellStyle.BackColor;
        }

        /// <summary>
        /// Joins bitmap join conditions with " AND ". For example, two conditions "E.D = D.ID" and
        /// "D.L = L.ID" give "E.D = D.ID AND D.L = L.ID". A null index, collection or data gives an
        /// empty string.
        /// </summary>
        private string GetANDSeperatedBMapJoinIndexCondtions(OracleScIndex idx)
        {
            if (idx == null || idx.BMapJoinConditions == null || idx.BMapJoinConditions.TypedCollectionData == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            int iCounter = 0;

            foreach (OracleScBMapJoinIdxCondition colCons in idx.BMapJoinConditions.TypedCollectionData)
            {
                if (iCounter++ > 0) sb.Append(" ").Append("AND").Append(" ");
                sb.Append(colCons.JoinCondition);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Assigned by the owner of the grid; when it is null or empty, rows get no icons.
        /// </summary>
        internal System.Windows.Forms.ImageList m_imageList;
    }


    /// <summary>
    /// A text cell that draws the image stored in its row's Tag to the left of the text. The image
    /// area is reserved by enlarging the cell's own padding, which is computed lazily on the first
    /// paint that finds an image.
    /// </summary>
    internal class ScDataGridViewTextBoxCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// -1 means the padding has not been computed yet. The first paint with an image changes
        /// it, so the padding is added only once.
        /// </summary>
        private int m_iconImageHeight = -1;
        private int m_iconImageWidth = -1;
        private int m_paddingWidth = 15;//From CMenuBar control.

        private int m_iconOffset = 5; //Px This icon is shown from the left boundary. 
        private int m_imageHeightOffset = 0;

        /// <summary>
        /// Reserves the image width plus 3 pixels on the left. When the text's preferred height is
        /// below the image height plus 3, half that height is also added at the top and bottom. For
        /// a 16x16 image and a preferred height of 15, the cell gets 19 pixels extra on the left, 9
        /// at top and 9 at bottom, and an image offset of 2. The values are added to the existing
        /// padding, so a second call would add them again.
        /// </summary>
        private void CalculatePaddingForIconImage(Image image)
        {
            if (image != null)
            {
                m_iconImageWidth = image.Width + 3;
                m_iconImageHeight = image.Height + 3;
            }
            else
            {
                m_iconImageWidth = this.m_paddingWidth;
                m_iconImageHeight = 0;
            }



            Size size;

            // The Graphics object is created from the owning grid only to measure the preferred
            // size, and it is disposed right after.
            using (Graphics graphics = this.OwningRow.DataGridView.CreateGraphics())
            {
                size = GetPreferredSize(graphics, this.InheritedStyle, this.RowIndex, new Size(0, 0));
            }

            this.Style.Padding = new Padding(
                           this.Style.Padding.Left + m_iconImageWidth,
                           this.Style.Padding.Top + (size.Height >= m_iconImageHeight ? 0 : m_iconImageHeight/2),
                           this.Style.Padding.Right,
                           this.Style.Padding.Bottom + (size.Height >= m_iconImageHeight ? 0 : m_iconImageHeight/2));
            m_imageHeightOffset = size.Height >= m_iconImageHeight ? 0 : 2;
        }

        /// <summary>
        /// The base class paints background and text first, within the enlarged padding. The icon
        /// is then drawn on top in the reserved space.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            Image image = null;
            if (this.OwningRow.Tag != null)
            {
                image = this.OwningRow.Tag as Image;
                if (m_iconImageHeight == -1 && image != null)
                    CalculatePaddingForIconImage(image);
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            if (image != null)
            {
                Point point;

                // An icon taller than the cell is drawn at the top plus the small offset.
                // Otherwise it is centred vertically: for a cell at Y 100 with height 22 and an
                // icon height of 19, Y is 100 + 11 - 9 = 102.
                if (m_iconImageHeight > cellBounds.Height) //if the height of the icon image is greater than the cell height
                    point = new Point(cellBounds.X + m_iconOffset, cellBounds.Y + m_imageHeightOffset);
                else //else we want to draw the icon to the middle of the cell.
                    point = new Point(cellBounds.X + m_iconOffset, (cellBounds.Height / 2 - m_iconImageHeight / 2 + cellBounds.Y));

                // BeginContainer and EndContainer save and restore the graphics state, so clipping
                // to this cell does not affect later painting.
                System.Drawing.Drawing2D.GraphicsContainer container = graphics.BeginContainer();
                graphics.SetClip(cellBounds);
                graphics.DrawImageUnscaled(image, point);
                graphics.EndContainer(container);
            }
        }
    }

    /// <summary>
    /// Using this column makes every cell in it an ScDataGridViewTextBoxCell; only columns of this
    /// type show the row icons.
    /// </summary>
    internal class ScDataGridViewTextBoxColumn : DataGridViewTextBoxColumn
    {
        public ScDataGridViewTextBoxColumn()
        {
            this.CellTemplate = new ScDataGridViewTextBoxCell();
        }
    }
}
