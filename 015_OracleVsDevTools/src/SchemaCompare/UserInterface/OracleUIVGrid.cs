/*
 * Models a tree inside a DataGridView: each OracleUIVGridTreeNode is a grid row that also keeps
 * its parent, its child rows and its depth, so the tree shape lives beside the grid's flat row
 * list. Expansion is not stored as a flag but read from whether the first child row is visible.
 * OracleUIVGridTreeColumn is the column type whose new cells come from an OracleUIVGridTreeCell
 * template.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
  /// <summary>
  /// This class represents a node in the GridTreeView control
  /// </summary>
  internal class OracleUIVGridTreeNode : DataGridViewRow
  {
    internal bool m_prevExpanded;
    internal bool m_AddedChildrenWhileExpanding;
    /// <summary>
    /// Index is the row's position in the grid, so only the row at position 0 counts as root,
    /// whatever its ParentNode is.
    /// </summary>
    internal bool IsRootNode { get { return (Index == 0) ? true : false; } }
    new internal String Text
    {
      // A node's text is whatever the first cell holds, converted with ToString.
      get { return Cells[0].Value.ToString() as string; }
      set { Cells[0].Value = value; }
    }//Set

    internal Image NodeImage { get; set; }
    internal OracleUIVGridTreeNode ParentNode { get; private set; }
    internal bool IsExpanded
    {
      get
      {
        // A node with no children is never reported as expanded; otherwise the first child's
        // Visible flag decides, e.g. three children with the first one visible gives true.
        if (Nodes.Count == 0)
        {
          return false;
        }//Endif
        if (Nodes[0].Visible)
        {
          return true;
        }//Endif
        return false;
      }//Get
    }//IsExpanded()
    internal bool IsFirstSibling
    {
      get
      {
        if (ParentNode == null)
        {
          return true;
        }//Endif
        // A parentless node counts as both first and last sibling; a node absent from its parent's
        // list gets index -1 and is neither.
        return (ParentNode.Nodes.IndexOf(this) == 0) ? true : false;
      }//Get
    }//IsFirstSibling
    internal bool IsLastSibling
    {
      get
      {
        if (ParentNode == null)
        {
          return true;
        }//Endif
        return (ParentNode.Nodes.IndexOf(this) == ParentNode.Nodes.Count - 1) ? true : false;
      }//Get
    }//IsLastSibling()
    internal List<OracleUIVGridTreeNode> Nodes { get; private set; }
    internal int DepthFromRoot { get; private set; }
    public OracleUIVGridTreeNode(OracleUIVGridTreeNode parent)
      : base()
    {
      ParentNode = parent;

      if (parent == null)
      {
        DepthFromRoot = 0;
      }
      else
      {
        // Depth counts parent steps: a root is 0, its child 1, a grandchild 2.
        DepthFromRoot = parent.DepthFromRoot + 1;

      }//Endif

      Nodes = new List<OracleUIVGridTreeNode>();
      DefaultCellStyle.BackColor = Color.White;
    }//OracleUIVGridTreeNode()
    public override object Clone()
    {
      var newTreeNode = base.Clone() as OracleUIVGridTreeNode;
      if (newTreeNode != null)
      {
        newTreeNode.ParentNode = ParentNode;
        newTreeNode.DepthFromRoot = DepthFromRoot;
        // The clone shares the same child list instance, so adding a child through either row
        // changes both.
        newTreeNode.Nodes = Nodes;
        newTreeNode.NodeImage = NodeImage;
      }//Endif
      return newTreeNode;
    }//Clone()

    public OracleUIVGridTreeNode()
      : base()
    {
      ParentNode = null;
      DepthFromRoot = 0;
      Nodes = new List<OracleUIVGridTreeNode>();
      DefaultCellStyle.BackColor = Color.White;
    }//OracleUIVGridTreeNode()

  }//OracleUIVGridTreeNode class

  /// <summary>
  /// This class represents a coulmn in the GridTreeView control
  /// </summary>
  internal class OracleUIVGridTreeColumn : DataGridViewTextBoxColumn
  {
    public OracleUIVGridTreeColumn()
      : base()
    {
      CellTemplate = new OracleUIVGridTreeCell();

    }//OracleUIVGridTreeColumn()
  }//OracleUIVGridTreeColumn

}
