/*
 * Shows a WinForms TreeNode hierarchy as rows of a single-column DataGridView, with one
 * OracleUIVGridTreeNode row per visible node and each row tagged with its TreeNode. Rows exist
 * only for expanded branches: UpdateNodes rebuilds the grid with the root and its direct children,
 * ExpandNode inserts a node's children right below it, and CollapseNode removes descendant rows.
 * Three dictionaries carry state across expansions: cached child rows per TreeNode, the reshaped
 * TreeNode per row, and a child-to-parent map for difference nodes. Clicks on the expand glyph and
 * the arrow, Home and End keys drive expansion and selection, raising BeforeExpand, AfterExpand
 * and AfterSelect.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using OleInterop = Microsoft.VisualStudio.OLE.Interop;
using VsCommandShell = Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.SchemaCompare.UI;
using System.Text;
using Microsoft.VisualStudio.Shell;
using System.Drawing;
using Microsoft.Win32;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
  internal class OracleUIVGridTreeView: DataGridView
  {
    OracleUIVGridTreeColumn m_treeColumn;
    /// <summary>
    /// Child rows built for a TreeNode are kept after collapse, so re-expanding reinserts the same
    /// rows instead of building new ones.
    /// </summary>
    Dictionary<TreeNode, OracleUIVGridTreeNode[]> m_expandedRows;
    /// <summary>
    /// Holds the TreeNode that AddRemoveChildrenFromProperties rewrote for each row, so that
    /// rewrite runs once per row.
    /// </summary>
    Dictionary<OracleUIVGridTreeNode, TreeNode> m_treenodeCollectionWithModProps;
    internal event AfterExpandEventHandlerDelegate AfterExpand;
    internal event BeforeExpandEventHandlerDelegate BeforeExpand;
    /// <summary>
    /// This is a plain delegate field rather than an event, so assigning it replaces any earlier
    /// handler.
    /// </summary>
    internal AfterSelectDelegate AfterSelect;

    /// <summary>
    /// Null when no cell is current or the current row is not a tree row.
    /// </summary>
    internal OracleUIVGridTreeNode SelectedNode
    {
      get
      {
        if (this.CurrentCell == null)
          return null;
        return this.CurrentCell.OwningRow as OracleUIVGridTreeNode;
      }
    }
    
    internal System.Windows.Forms.ImageList m_imageList; // to be used for assoicating images to the tree nodes
    internal OracleUIVGridTreeNode RootNode { get; private set; }

    /// <summary>
    /// Sets only the row template and empty maps; the tree column, read-only mode, handlers and
    /// image list are set up by the constructor that takes a root node.
    /// </summary>
    public OracleUIVGridTreeView()
      : base()
    {
      this.RowTemplate = new OracleUIVGridTreeNode();
      this.RootNode = null;
      m_treeColumn = null;
      this.m_expandedRows = new Dictionary<TreeNode, OracleUIVGridTreeNode[]>();
      this.m_treenodeCollectionWithModProps = new Dictionary<OracleUIVGridTreeNode, TreeNode>();
      this.ChildParentRelation = new Dictionary<TreeNode, TreeNode>();
    }

    internal Dictionary<TreeNode, TreeNode> ChildParentRelation
    {
      get;
      private set;
    }

    /// <summary>
    /// Discards all rows and every map before loading, because the maps are keyed by the old
    /// TreeNodes and rows. The root and its direct children get rows, so the tree starts with one
    /// level open, and images come from m_imageList by each node's ImageKey.
    /// </summary>
    internal void UpdateNodes(TreeNode rootNode)
    {
      this.Rows.Clear();
      m_expandedRows.Clear();
      m_treenodeCollectionWithModProps.Clear();
      ChildParentRelation.Clear();
      if (this.RootNode != null)
      {
        this.RootNode.Dispose();
        this.RootNode = null;
      }
      if(rootNode != null)
      {
        int newRowIndex = this.Rows.Add(new OracleUIVGridTreeNode(null));
        // The row is read back from the grid by index, and that instance is used from here on.
        OracleUIVGridTreeNode ugtn = this.Rows[newRowIndex] as OracleUIVGridTreeNode;
        if (ugtn.Cells.Count == 0) // Non bound mode
        {
          ugtn.CreateCells(this);
        }
        this.RootNode = ugtn;
        ugtn.NodeImage = this.m_imageList.Images[rootNode.ImageKey];
        ugtn.Cells[0].Value = rootNode.Text;
        ugtn.Cells[0].ToolTipText = rootNode.Text;
        ugtn.Tag = rootNode;
        this.AddChildrenToGrid(rootNode, ugtn);
      }
    }

    public OracleUIVGridTreeView(TreeNode rootNode)
    {
      // Layout is suspended while the column and styles are set. The image list is created before
      // UpdateNodes because UpdateNodes looks up images in it.
      this.SuspendLayout();
      m_expandedRows = new Dictionary<TreeNode, OracleUIVGridTreeNode[]>();
      m_treenodeCollectionWithModProps = new Dictionary<OracleUIVGridTreeNode, TreeNode>();
      ChildParentRelation = new Dictionary<TreeNode, TreeNode>();
      m_treeColumn = new OracleUIVGridTreeColumn();
      m_treeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      m_treeColumn.Name = OracleSVCRes.GetString(OracleRESStr.CaptionObject);
      this.EditMode = DataGridViewEditMode.EditProgrammatically;
      this.ReadOnly = true;
      this.CellClick += new DataGridViewCellEventHandler(this.OnGridTreeView_CellClick);
      this.CellDoubleClick += new DataGridViewCellEventHandler(this.OnGridTreeView_CellDoubleClick);
      this.CurrentCellChanged += new EventHandler(this.OnGridTreeView_CurrentCellChanged);
      this.GridColor = System.Drawing.SystemColors.ControlDark;
      this.BackgroundColor = Color.White;
      this.Columns.Add(m_treeColumn);
      this.ResumeLayout();
      this.m_imageList = new System.Windows.Forms.ImageList();
      this.UpdateNodes(rootNode);

    }

    private void OnGridTreeView_CurrentCellChanged(object sender, EventArgs e)
    {
      if (this.CurrentCell == null)
        return;
      OracleUIVGridTreeNode node = this.CurrentCell.OwningRow as OracleUIVGridTreeNode;
      if (node != null && AfterSelect != null)
        AfterSelect(node);
    }

    /// <summary>
    /// Follows the last child while the node is expanded and has children. For example, a root
    /// expanded with A and B, where B is expanded with B1 and B2, gives B2; with B collapsed it
    /// gives B. A null root gives null.
    /// </summary>
    private OracleUIVGridTreeNode GetLastNodeInTree(OracleUIVGridTreeNode tn)
    {
      OracleUIVGridTreeNode lastNode = null;
      if (tn != null)
      {
        if (tn.Nodes.Count > 0 && tn.IsExpanded)
          lastNode = GetLastNodeInTree(tn.Nodes[tn.Nodes.Count - 1]);
        else
          lastNode = tn;
      }
      return lastNode;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // Tree navigation applies only in the first column; other columns keep the grid's default
      // key handling.
      if (this.CurrentCell != null && this.CurrentCell.ColumnIndex == 0)
      {
        OracleUIVGridTreeNode currentNode = this.CurrentCell.OwningRow as OracleUIVGridTreeNode;
        if (currentNode != null)
        {
          switch (e.KeyCode)
          {
            // Right expands a closed node and, on an open one, moves to its first child; Left
            // closes an open node or moves to its parent. These keys, Home and End never reach the
            // base handler, so they replace the grid's own movement.
            case Keys.Right: // Expand node
              if (!currentNode.IsExpanded)
                this.ExpandNode(currentNode);
              else if (currentNode.Nodes.Count > 0)
                this.CurrentCell = currentNode.Nodes[0].Cells[0];
              break;
            case Keys.Left: // Collapse node
              if (currentNode.IsExpanded)
                this.CollapseNode(currentNode);
              else if (currentNode.ParentNode != null)
                this.CurrentCell = currentNode.ParentNode.Cells[0];
              break;
            case Keys.Home:
              if (this.RootNode != null)
                this.CurrentCell = this.RootNode.Cells[0];
              break;
            case Keys.End:
              OracleUIVGridTreeNode lastNode = this.GetLastNodeInTree(this.RootNode);
              if (lastNode != null)
                this.CurrentCell = lastNode.Cells[0];
              break;
            default:
              base.OnKeyDown(e);
              break;
          }
        }
      }
      else
        base.OnKeyDown(e);
    }

    private void OnGridTreeView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)        //Ensures expansion of the node even on double click
    {
      this.OnGridTreeView_CellClick(sender, e);
    }

    private void OnGridTreeView_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      // Ignores clicks outside the first column and on the header row, whose index is -1.
      if (e.ColumnIndex > 0 || e.RowIndex < 0)
        return;
      OracleUIVGridTreeNode node = this.Rows[e.RowIndex] as OracleUIVGridTreeNode;
      if (node == null)
        return;
      OracleUIVGridTreeCell cell = node.Cells[0] as OracleUIVGridTreeCell;
      if(cell == null)
        return;
      
      // Only a click that the cell reports as landing on its expand/collapse glyph toggles the
      // node; a click on the text just selects it.
      if (node != null && cell.IsClickedOnExpandCollapseIcon()) 
      {
        if (node.IsExpanded)
          this.CollapseNode(node);
        else
          this.ExpandNode(node);
      }
    }

    /// <summary>
    /// Inserts one row per child directly after the parent; for example, a parent at row 3 with two
    /// children yields rows 4 and 5 and shifts later rows down by two. The caller must make sure
    /// the parent shows no child rows yet. The array is then refilled from the grid so the cache
    /// keeps the rows the grid holds, which relies on grid order matching curNode.Nodes order.
    /// </summary>
    private void AddChildrenToGrid(TreeNode curNode, OracleUIVGridTreeNode newCurNode)
    {
      if (curNode == null || curNode.Nodes.Count == 0)
        return;

      int curRow = newCurNode.Index + 1;

      OracleUIVGridTreeNode[] childrenCollection = new OracleUIVGridTreeNode[curNode.Nodes.Count];

      TreeNode curChildNode;
      int i;
      
      if (m_expandedRows.ContainsKey(curNode))   // Check if the Dictionary contains any collapsed nodes
      {
        childrenCollection = m_expandedRows[curNode];    // Retrives the node from the dictionary
      }
      else
      {
        for (i = 0; i < curNode.Nodes.Count; ++i)
        {
          curChildNode = curNode.Nodes[i];
          childrenCollection[i] =	new OracleUIVGridTreeNode(newCurNode);
          childrenCollection[i].NodeImage = this.m_imageList.Images[curChildNode.ImageKey];
          childrenCollection[i].Tag = curChildNode;
        }   
      }
      
      // add range
      this.Rows.InsertRange(curRow, childrenCollection);

      OracleUIVGridTreeNode ugtn;
      i = 0;
      foreach (TreeNode tn in curNode.Nodes)
      {    	
        ugtn = this.Rows[curRow] as OracleUIVGridTreeNode;
        childrenCollection[i++] = ugtn;

        curRow++;
        ugtn.Cells[0].Value = tn.Text;
        ugtn.Cells[0].ToolTipText = tn.Text;
        newCurNode.Nodes.Add(ugtn);
      }

      // Stored only on the first build; later expansions reuse the cached array.
      if (!m_expandedRows.ContainsKey(curNode))
        m_expandedRows[curNode] = childrenCollection;
    }

    /// <summary>
    /// Walks every descendant recursively but always passes the same parent, so each matching
    /// descendant at any depth maps to the top node being expanded. Difference and field difference
    /// nodes always map. Aggregate container nodes map only when the parent's column-0 difference
    /// concerns a relational or XML table, judged by the left operand, or by the right one if the
    /// left is null.
    /// </summary>
    private void CreateParentChildRelationship(TreeNode parent, TreeNodeCollection children)
    {
      foreach(TreeNode child in children)
      {
        if (child.Tag is OracleScObjectDifferenceTreeGridControlNodeData || child.Tag is OracleScObjectFieldDifferenceTreeGridControlNodeData)
        {
          //child's parent either should be a difference node or a field difference node
          ChildParentRelation[child] = parent;
        }

        if (child.Tag is OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData)
        {
          if (parent.Tag is OracleScObjectDifferenceTreeGridControlNodeData)
          {
            OracleScObjectDifference column0Value = (parent.Tag as OracleScObjectDifferenceTreeGridControlNodeData).GetColumnNodeData(0) as OracleScObjectDifference;
            IOracleScObject scObject = column0Value.LeftOperand == null ? column0Value.RightOperand : column0Value.LeftOperand;

            if (scObject.ObjectType == OracleScObjectType.RelationalTable || scObject.ObjectType == OracleScObjectType.XMLTable)
            {
              //parent is a difference node corresponding to difference
              //between an object of type table or XMLtable and child's 
              //parent is an OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData
              //indicating that an aggregate container property has changed.
              //For example in child's parent is Partioning difference.

              ChildParentRelation[child] = parent;
            }
          }
        }
        
        if (child.Nodes != null && child.Nodes.Count > 0)
          this.CreateParentChildRelationship(parent, child.Nodes);
      }
    }

    /// <summary>
    /// BeforeExpand fires before any change, and the finally block raises AfterExpand and resumes
    /// layout even if building rows throws. m_AddedChildrenWhileExpanding ends true only when rows
    /// were actually inserted.
    /// </summary>
    internal void ExpandNode(OracleUIVGridTreeNode node)
    {
      if (node == null)
        return;

      if (node.IsExpanded)
        return;

      if (this.BeforeExpand != null)
        this.BeforeExpand(node);

      this.SuspendLayout();
      try
      {
        node.m_AddedChildrenWhileExpanding = false;
        // Rows are built only when none are shown; a TreeNode without children adds nothing.
        if (node.Nodes.Count == 0)
        {
          TreeNode tn = node.Tag as TreeNode;
          if (tn != null && tn.Nodes.Count > 0)
          {
            if (m_treenodeCollectionWithModProps.ContainsKey(node))
              tn = m_treenodeCollectionWithModProps[node];
            else
            {
              // The TreeNode is reshaped once per row and then taken from the map, so later
              // expansions see the same children.
              OracleUIVScFormatOutputTree.AddRemoveChildrenFromProperties(ref tn);
              m_treenodeCollectionWithModProps[node] = tn;

              OracleScObjectDifferenceTreeGridControlNodeData nodeData = tn.Tag as OracleScObjectDifferenceTreeGridControlNodeData;
              if (nodeData != null)
              {
                OracleScObjectDifference difference = nodeData.GetColumnNodeData(0) as OracleScObjectDifference;
                if (difference != null)
                {
                  IOracleScObject scObject = difference.LeftOperand == null ? difference.RightOperand : difference.LeftOperand;
                  // The child-to-parent map is filled only for tables, views, packages, functions,
                  // procedures, XML tables and XML views.
                  if (scObject.ObjectType == OracleScObjectType.RelationalTable ||
                      scObject.ObjectType == OracleScObjectType.RelationalView ||
                      scObject.ObjectType == OracleScObjectType.Package ||
                      scObject.ObjectType == OracleScObjectType.Function ||
                      scObject.ObjectType == OracleScObjectType.Procedure ||
                      scObject.ObjectType == OracleScObjectType.XMLTable ||
                      scObject.ObjectType == OracleScObjectType.XMLView)
                  {
                    if (tn.Nodes != null && tn.Nodes.Count > 0)
                      this.CreateParentChildRelationship(tn, tn.Nodes);
                  }
                }
              }

            }
            this.AddChildrenToGrid(tn, node);
            node.m_AddedChildrenWhileExpanding = true;
          }
        }
      }
      finally
      {
        if (this.AfterExpand != null)
          this.AfterExpand(node);
        this.ResumeLayout();
      }
    }

    internal void CollapseNode(OracleUIVGridTreeNode node)
    {
      if (node == null)
        return;

      if (node.Nodes.Count == 0 || !node.IsExpanded)
        return;

      // Collapses depth first, so grandchild rows are removed before their parents. Nodes is
      // cleared afterwards, which lets ExpandNode rebuild from the m_expandedRows cache without
      // grandchild rows.
      foreach (OracleUIVGridTreeNode childNode in node.Nodes)
      {
        // recursively call collapse on children
        this.CollapseNode(childNode);
       
        // remove the child rows
        this.Rows.Remove(childNode);
      }
      node.Nodes.Clear();
    }

    internal delegate void AfterExpandEventHandlerDelegate(OracleUIVGridTreeNode node);
    internal delegate void BeforeExpandEventHandlerDelegate(OracleUIVGridTreeNode node);

    public delegate void AfterSelectDelegate(OracleUIVGridTreeNode node);
  }
}
