/*
 * A control that shows a tree as a grid: a painted header panel above an owner-drawn TreeView
 * whose rows are split into columns. Construction runs the designer setup, then loads icons keyed
 * by enum names and defines two columns. UpdateNodes swaps in a single root node. Each row is
 * painted by the DrawNode handler. Its background colour comes from the difference type in the
 * node's tag data, and each column's text is clipped at its column edge. Both the header painter
 * and the row painter walk m_vColumns, adding up widths from x = 0, so header cells and row cells
 * line up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Diagnostics = System.Diagnostics;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
  public partial class OracleScTreeGridControl : UserControl
{
    /// <summary>
    /// Column order gives the left-to-right layout, and widths are in pixels. Columns returns this
    /// same list, so changes made through it show on the next paint.
    /// </summary>
    private List<OracleScTreeGridControlColumn> m_vColumns = new List<OracleScTreeGridControlColumn>();
    public List<OracleScTreeGridControlColumn> Columns { get { return m_vColumns; } }

    /// <summary>
    /// Pixel gap between a column's left edge and its text, used by the header captions and by
    /// every row column after the first.
    /// </summary>
    private int m_vTextIndent = 8;

    public OracleScTreeGridControl()
    {
      InitializeComponent();
      // Must follow InitializeComponent, because the custom setup assigns m_vTreeView.ImageList
      // and m_vTreeView is created there.
      InitializeComponentCustom();
    }

    private void InitializeComponentCustom()
    {
      // Image keys are enum member names from ToString, so a node's ImageKey must use the same
      // name to find its icon. Several keys share one Icon instance, loaded from resources located
      // relative to OracleVSGPkg.
      ImageList vImageList = new ImageList();
      vImageList.Images.Add("Schema", new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Schema.ico"));

      Icon  vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Tables.ico");
      vImageList.Images.Add(OracleScAggregateType.Tables.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.RelationalTables.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.XMLTables.ToString(), vGroupingElementTypeIcon);
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Views.ico");
      vImageList.Images.Add(OracleScAggregateType.Views.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.RelationalViews.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.XMLViews.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.Procedures.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Procedures.ico"));
      vImageList.Images.Add(OracleScObjectsCollectionType.Functions.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Functions.ico"));
      vImageList.Images.Add(OracleScObjectsCollectionType.Packages.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Packages.ico"));
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.ObjectTable.ico");
      vImageList.Images.Add(OracleScObjectsCollectionType.TableColumns.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.ViewColumns.ToString(), vGroupingElementTypeIcon);
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Constraints.ico");
      vImageList.Images.Add(OracleScObjectsCollectionType.TableConstraints.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.ViewConstraints.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.Constraints.ToString(), vGroupingElementTypeIcon);
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Triggers.ico");
      vImageList.Images.Add(OracleScObjectsCollectionType.TableTriggers.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.ViewTriggers.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.Triggers.ToString(), vGroupingElementTypeIcon);
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Indexes.ico");
      vImageList.Images.Add(OracleScObjectsCollectionType.TableIndexes.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.ViewIndexes.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.Indexes.ToString(), vGroupingElementTypeIcon);
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.InParam.ico");
      vImageList.Images.Add(OracleScObjectsCollectionType.ProcedureArguments.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.FunctionArguments.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.PackageMethodArguments.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.ObjectMethodArguments.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.Sequences.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Sequences.ico"));
      vImageList.Images.Add(OracleScObjectsCollectionType.Synonyms.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Synonyms.ico"));
      vImageList.Images.Add(OracleScObjectsCollectionType.JavaClasses.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.JavaClasses.ico"));
      vImageList.Images.Add(OracleScObjectsCollectionType.XMLSchemas.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.XMLSchemas.ico"));
      vImageList.Images.Add(OracleScObjectsCollectionType.Roles.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Roles.ico"));
      vImageList.Images.Add(OracleScObjectsCollectionType.Users.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Schemas.ico"));
      vImageList.Images.Add(OracleScObjectsCollectionType.DbLinks.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.DBLink.ico"));
      vImageList.Images.Add(OracleScObjectsCollectionType.Queues.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Synonyms.ico"));
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.CollectionType.ico");
      vImageList.Images.Add(OracleScObjectsCollectionType.NestedTables.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectsCollectionType.Varrays.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.RelationalTable.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.RelationalTable.ico"));
      vImageList.Images.Add(OracleScObjectType.RelationalView.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.RelationalView.ico"));
      vImageList.Images.Add(OracleScObjectType.Procedure.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Procedure.ico"));
      vImageList.Images.Add(OracleScObjectType.Function.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Function.ico"));
      vImageList.Images.Add(OracleScObjectType.Package.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Package.ico"));
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Column.ico");
      vImageList.Images.Add(OracleScObjectType.TableColumn.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.ViewColumn.ToString(), vGroupingElementTypeIcon);
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Constraint.ico");
      vImageList.Images.Add(OracleScObjectType.TableConstraint.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.ViewConstraint.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.Constraint.ToString(), vGroupingElementTypeIcon);
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.TriggerValid.ico");
      vImageList.Images.Add(OracleScObjectType.TableTrigger.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.ViewTrigger.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.Trigger.ToString(), vGroupingElementTypeIcon);
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Index.ico");
      vImageList.Images.Add(OracleScObjectType.TableIndex.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.ViewIndex.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.Index.ToString(), vGroupingElementTypeIcon);
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.InParam.ico");
      vImageList.Images.Add(OracleScObjectType.FunctionArgument.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.ProcedureArgument.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.PackageMethodArgument.ToString(), vGroupingElementTypeIcon);
      vImageList.Images.Add(OracleScObjectType.Sequence.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Sequence.ico"));
      vImageList.Images.Add(OracleScObjectType.Synonym.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.OwnedSynonym.ico"));
      vImageList.Images.Add(OracleScObjectType.Role.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Role.ico"));
      vImageList.Images.Add(OracleScObjectType.User.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.Schema.ico"));
      vImageList.Images.Add(OracleScObjectType.DbLink.ToString(), new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.DBLink.ico"));
      vGroupingElementTypeIcon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.CollectionType.ico");
      vImageList.Images.Add("Property", new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.UserDataTypeAttribute.ico"));

      m_vTreeView.ImageList = vImageList;

      // Default layout: "Object" 250 px, then "Compare status" 150 px, 400 px in total.
      OracleScTreeGridControlColumn vColumn = new OracleScTreeGridControlColumn();
      vColumn.Width = 250;
      vColumn.Text = "Object";
      m_vColumns.Add(vColumn);

      vColumn = new OracleScTreeGridControlColumn();
      vColumn.Width = 150;
      vColumn.Text = "Compare status";
      m_vColumns.Add(vColumn);
    }

    /// <summary>
    /// Sum of all column widths, 400 with the default columns and 0 when the list is empty.
    /// </summary>
    public  int MeasureColumns()
    {
      int  vWidth = 0;
      foreach (OracleScTreeGridControlColumn vColumn in m_vColumns)
      {
        vWidth += vColumn.Width;
      }
      return vWidth;
    }

    /// <summary>
    /// Replaces the whole tree with one root node, or leaves it empty when parentNode is null.
    /// BeginUpdate/EndUpdate keep the tree from repainting between the clear and the add.
    /// </summary>
    public  void UpdateNodes(TreeNode parentNode)
    {
      m_vTreeView.BeginUpdate();
      m_vTreeView.Nodes.Clear();

      if (parentNode != null)
      {
        m_vTreeView.Nodes.Add(parentNode);
      }

      m_vTreeView.EndUpdate();
    }

    private void  treeView1_DrawNode(object sender, DrawTreeNodeEventArgs e)
    {
      // e.Bounds starts at the node's text position, so it moves right with tree depth; its width
      // is widened further down to reach the client area's right edge.
      Rectangle vBounds = e.Bounds;
      Rectangle vClientRectangle = m_vTreeView.ClientRectangle;

      // Empty bounds are skipped, because there is nothing to paint.
      if ((vBounds.Height < 1) || (vBounds.Width < 1))
      {
        return;
      }
      TreeNode vTN = e.Node;

      Brush vBrush;
      Brush vFontBrush;
      int vIndex = 0;

      // Only a tag implementing the node data interface supplies colours and per-column text. For
      // any other tag, vText stays the node's Text and is drawn in every column.
      IOracleScTreeGridControlNodeData vNodeData = vTN.Tag as IOracleScTreeGridControlNodeData;

      // Selected rows use the system highlight colours whatever their compare state.
      if ((e.State & TreeNodeStates.Selected) != 0)
      {
        vFontBrush = SystemBrushes.HighlightText; 
        vBrush = SystemBrushes.Highlight;
      }
      else
      {
        vFontBrush = new SolidBrush(m_vTreeView.ForeColor);
        if (vNodeData != null)
        {
          // The data for column 0 decides the row colour. A difference object maps its Type to a
          // brush, and any other Type falls to the not-compared brush. Non-difference data or a
          // missing tag gives white.
          IOracleScBaseDifference vDifference = vNodeData.GetColumnNodeData(0) as IOracleScBaseDifference;
          if (vDifference != null)
          {
            switch (vDifference.Type)
            {
              case OracleScDifferenceType.Different: vBrush = OracleScSchemaDifferenceBrushes.s_vDifferentObjectBrush; break;
              case OracleScDifferenceType.LeftOperandMissing: vBrush = OracleScSchemaDifferenceBrushes.s_vMissingSourceObjectBrush; break;
              case OracleScDifferenceType.RightOperandMissing: vBrush = OracleScSchemaDifferenceBrushes.s_vMissingTargetObjectBrush; break;
              case OracleScDifferenceType.Identical: vBrush = OracleScSchemaDifferenceBrushes.s_vIdenticalObjectBrush; break;
              default:  vBrush = OracleScSchemaDifferenceBrushes.s_vNotComparedObjectBrush; break;
            }
          }
          else
          {
            vBrush = Brushes.White;
          }
        }
        else
        {
          vBrush = Brushes.White;
        }
      }

      // Stretches the row to the right edge so the background fills every column; with a client
      // width of 400 and X = 40, the width becomes 360.
      vBounds.Width = vClientRectangle.Width - vBounds.X;
      Rectangle vNodeBounds = vTN.Bounds;

      vNodeBounds.Width = vBounds.Width;
      // The first column's text starts at the node's own X, so it keeps the tree indentation;
      // later columns start at their column edge plus m_vTextIndent.
      RectangleF vTextContainer = new RectangleF(vBounds.X, vBounds.Y, vBounds.Width, vBounds.Height);
      e.Graphics.FillRectangle(vBrush, vBounds);

      string vText = vTN.Text;

      Color vGridLineColor = Color.LightGray;
      Pen vGridLinePen = new Pen(vGridLineColor);

      // Trace with X = 40 and client width 400. Column 0: vX = 250, and the right edge 400 > 250
      // gives width 210; a line is drawn at 249. The next text starts at 258 with width 150.
      // Column 1: vX = 400, and the right edge 408 > 400 gives width 142; a line is drawn at 399.
      int vX = 0;
      foreach (OracleScTreeGridControlColumn vColumn in m_vColumns)
      {
        if (vNodeData != null)
        {
          // Column index i takes its text from GetColumnNodeDataDisplayName(i).
          vText = vNodeData.GetColumnNodeDataDisplayName(vIndex);
        }
        vX += vColumn.Width;
        if (vTextContainer.Right > vX)
        {
          // Clips the text rectangle at the column's right edge so long text does not spill into
          // the next column.
          vTextContainer.Width = vX - vTextContainer.X;
        }
        e.Graphics.DrawLine(vGridLinePen, vX - 1, vBounds.Top, vX - 1, vBounds.Bottom - 1);
        e.Graphics.DrawString(vText, this.Font, vFontBrush, vTextContainer);
        vTextContainer.X = vX + m_vTextIndent;
        vTextContainer.Width = vClientRectangle.Width - vX;
        vIndex++;
      }
      // Horizontal grid line under the row, across the full client width.
      e.Graphics.DrawLine(vGridLinePen, 0, vBounds.Bottom - 1, vClientRectangle.Right, vBounds.Bottom - 1);
    }
    

    /// <summary>
    /// On mouse down, selects the node GetNodeAt finds under the pointer; a miss, such as a click
    /// below the last row, does nothing.
    /// </summary>
    private void  m_vTreeView_MouseDown(object sender, MouseEventArgs e)
    {
      TreeNode vNode = m_vTreeView.GetNodeAt(e.X, e.Y);
      if (vNode == null)
      {
        return;
      }

      Rectangle vBounds = vNode.Bounds;

      if ((e.Y >= vBounds.Y) && (e.Y < (vBounds.Y + vBounds.Width)))
      {
        m_vTreeView.SelectedNode = vNode;
      }
    }

    /// <summary>
    /// Paints the header as raised cells, one per column. Each cell gets white top and left edges,
    /// dark gray inner right and bottom lines, a black outer right edge and its caption. A filler
    /// cell, with no caption, then runs from the last column edge to the panel's right edge.
    /// vRightSideSeparatorY holds the current cell's left x, starting at 0 and moving to each
    /// column's right edge.
    /// </summary>
    private void  m_vHeadersPanel_Paint(object sender, PaintEventArgs e)
    {
      Control vControl = sender as Control;

      int vRightSideSeparatorY = 0;

      int vX = 0,
          vY = 0 ;

      int vHeaderHeight;

      Brush vBrush;
      Brush vFontBrush;

      vHeaderHeight = vControl.ClientRectangle.Height;

      vBrush = SystemBrushes.ButtonFace;
      vFontBrush = SystemBrushes.ControlText;

      // Centres the caption vertically. With the 22 px header row and a font height of 13, integer
      // division gives (22 - 13) / 2 = 4.
      int vTextIndentY = (vHeaderHeight - this.Font.Height) / 2;

      // Fills the whole panel first, so the area behind the cells and the filler cell share the
      // ButtonFace background.
      e.Graphics.FillRectangle(vBrush, vControl.ClientRectangle);
      e.Graphics.DrawLine(Pens.Black, vRightSideSeparatorY, vHeaderHeight - 1, vControl.Right - 1, vHeaderHeight - 1);
      e.Graphics.DrawLine(Pens.DarkGray, vRightSideSeparatorY, vY, vControl.Right - 1, vY);
      foreach (OracleScTreeGridControlColumn vColumn in m_vColumns)
      {
        // vX becomes the current column's right edge; the cell's border lines sit at vX - 1 and vX
        // - 2, inside that edge.
        vX += vColumn.Width;
        e.Graphics.DrawLine(Pens.DarkGray, vRightSideSeparatorY, vHeaderHeight - 2, vX - 2, vHeaderHeight - 2);
        e.Graphics.DrawLine(Pens.DarkGray, vX - 2, vY + 2, vX - 2, vHeaderHeight - 3);
        e.Graphics.DrawLine(Pens.Black, vX - 1, vY + 1, vX - 1, vHeaderHeight - 2);
        e.Graphics.DrawLine(Pens.White, vRightSideSeparatorY, vY + 1, vX - 2, vY + 1);
        e.Graphics.DrawLine(Pens.White, vRightSideSeparatorY, vY + 1, vRightSideSeparatorY, vHeaderHeight - 2);
        e.Graphics.DrawString(vColumn.Text, this.Font, vFontBrush, vRightSideSeparatorY + m_vTextIndent, vY + vTextIndentY);
        vRightSideSeparatorY = vX;
      }
      // The filler cell uses the panel's own width, so its size depends on how wide the panel is.
      vX = vControl.ClientRectangle.Width;
      e.Graphics.DrawLine(Pens.DarkGray, vX - 2, vY + 2, vX - 2, vHeaderHeight - 3);
      e.Graphics.DrawLine(Pens.Black, vX - 1, vY + 1, vX - 1, vHeaderHeight - 2);
      e.Graphics.DrawLine(Pens.White, vRightSideSeparatorY, vY + 1, vX - 2, vY + 1);
      e.Graphics.DrawLine(Pens.DarkGray, vRightSideSeparatorY, vHeaderHeight - 2, vX - 2, vHeaderHeight - 2);
      e.Graphics.DrawLine(Pens.White, vRightSideSeparatorY, vY + 1, vRightSideSeparatorY, vHeaderHeight - 2);
    }

    /// <summary>
    /// Repaints the whole header on resize, because the filler cell's right edge moves with the
    /// panel width.
    /// </summary>
    private void m_vHeadersPanel_Resize(object sender, EventArgs e)
    {
      Control vControl = sender as Control;
      vControl.Invalidate();
    }

    /// <summary>
    /// Plain holder for a column's pixel width and header caption; neither value is checked.
    /// </summary>
    public class OracleScTreeGridControlColumn
    {
      private int m_vWidth;
      public int Width
      {
        get { return m_vWidth; }
        set { m_vWidth = value; }
      }

      private string m_vText;
      public string Text
      {
        get { return m_vText; }
        set { m_vText = value; }
      }
    }
  }
}
