/*
 * Mirrors one logical node as a WinForms TreeNode. The constructor links the two through the
 * TreeNode's Tag, subscribes to caption and icon changes, and sets the starting text and image.
 * The expand and collapse methods raise the base class events around the tree's own expand or
 * collapse. A placeholder child (m_dummyNode) is kept in step with the leaf, expanded and
 * child-count state. The base class calls OnInsertPhysChildren and OnRemPhysChild, which mirror
 * changes to m_physChildren into Nodes by index, after which the root refreshes its visible
 * placeholders.
 */
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
public sealed class OracleUIVChildNode : OracleUIVNodeBase
{
  /// <summary>
  /// Created in the constructor with its Tag pointing back to this object, which is how
  /// TreeNodeToUIVChildNode maps a tree node back.
  /// </summary>
  public readonly TreeNode TreeNode;
  public static OracleUIVChildNode TreeNodeToUIVChildNode(TreeNode treeNode)
  {
    // Returns null for a null node, a missing Tag or a Tag of another type, so callers may pass
    // any tree node.
    if(treeNode == null || treeNode.Tag == null || !(treeNode.Tag is OracleUIVChildNode))
      return null;

    return (OracleUIVChildNode)treeNode.Tag;
  }
  public OracleUIVChildNode(OracleUILNodeBase uilNode)
  : base(uilNode)
  {
    TreeNode       = new TreeNode();
    TreeNode.Tag   = this;

    // Keeps Text and the image indexes in step with the logical node; Initialize sets their
    // starting values.
    UILNode.CaptionChanged += new OracleUILNodeEventHandler(OnNodeCaptionChanged);
    UILNode.IconChanged    += new OracleUILNodeEventHandler(OnNodeIconChanged);

    Initialize();
  }
  public override void BeginRename()
  {
    base.BeginRename();
    TreeView treeView = TreeNode.TreeView;
    if(treeView != null)
    {
      // LabelEdit must be on before BeginEdit can start an edit; if the node is in no TreeView,
      // raising Renaming in the base is the only effect.
      treeView.LabelEdit = true;
      if(TreeNode.IsEditing == false)
        TreeNode.BeginEdit();
    }
  }
  /// <summary>
  /// Placeholder child kept so that a collapsed, non-leaf node with no real children still has a
  /// child in Nodes; null when absent.
  /// </summary>
  private TreeNode m_dummyNode;

  public override bool IsExpanded
  {
    get
    {
      return TreeNode.IsExpanded;
    }
    set
    {
      if(value != IsExpanded)
      {
        try
        {
          // Outside a TreeView the setter raises the expanding or collapsing hooks itself. A
          // UserCancel from them drops the change quietly, and any other error reaches the outer
          // catch and is logged.
          if(TreeNode.TreeView == null)
          {
            
            try
            {
              if(value)
                OnExpanding();
              else
                OnCollapsing();
            }
            catch(OracleIntEx intEx)
            {
              if(intEx.ExType == OracleIntExType.UserCancel)
                return; // ignore
              throw intEx;
            }
          }
          if( value )
            TreeNode.Expand();
          else
            TreeNode.Collapse();
          if(TreeNode.TreeView == null)
          {
            if(value)
              OnExpanded();
            else
              OnCollapsed();
          }
        }
        catch(Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
        }

      }
    }
  }
  public void OnRenamed(string newName)
  {
    OnRenamed(
      this,
      new OracleUIVNodeRenamedEventArgs(this, newName));
  }

  public void OnSelecting()
  {
    OnSelecting(
      this,
      new OracleUIVNodeEventArgs(this));
  }

  public void OnExpanding()
  {
    bool  completed = false;

    // The placeholder is removed before handlers run so they can fill Nodes with real children; if
    // a handler throws, the finally block puts it back.
    RemoveDummyNode();
    TreeView treeView = TreeNode.TreeView;
    if(treeView != null)
    {
      // Layout and painting are held off while handlers add children, and are released in the
      // finally block even on failure.
      treeView.SuspendLayout();
      treeView.BeginUpdate();
    }
    try
    {
      OnExpanding(
        this,
        new OracleUIVNodeEventArgs(this));

      completed = true;
    }
    finally
    {
      if(completed == false)
        UpdateDummyNode();
      if(treeView != null)
      {
        treeView.EndUpdate();
        treeView.ResumeLayout();
      }
    }
  }

  public void OnExpanded()
  {
    UpdateDummyNode();
    OnExpanded(
      this,
      new OracleUIVNodeEventArgs(this));
  }

  public void OnDoubleClicked()
  {
    OnDoubleClicked(
      this,
      new OracleUIVNodeEventArgs(this));
  }

  public void OnCollapsing()
  {
    TreeView treeView = TreeNode.TreeView;
    if(treeView != null)
      treeView.SuspendLayout();
    try
    {
      OnCollapsing(
        this,
        new OracleUIVNodeEventArgs(this));
    }
    finally
    {
      if(treeView != null)
        treeView.ResumeLayout();
    }
  }

  public void OnCollapsed()
  {
    UpdateDummyNode();
    OnCollapsed(
      this,
      new OracleUIVNodeEventArgs(this));
  }

  private void RemoveDummyNode()
  {
    if(m_dummyNode != null)
    {
      if(m_dummyNode.Parent != null || m_dummyNode.TreeView != null)
        m_dummyNode.Remove();
      m_dummyNode = null;
    }
  }

  public void UpdateDummyNode()
  {
    // Example: a collapsed non-leaf node with no children gets one placeholder; with exactly one
    // child nothing changes; with two or more children, or once expanded or a leaf, the
    // placeholder is removed.
    if(UILNode.IsLeaf || IsExpanded || TreeNode.Nodes.Count > 1)
      RemoveDummyNode();
    else
    {
      if(TreeNode.Nodes.Count == 0)
      {
        m_dummyNode = new TreeNode();
        TreeNode.Nodes.Add(m_dummyNode);
      }
    }
  }
  /// <summary>
  /// iNew is where the caller has already stored cNew children in m_physChildren; with the
  /// placeholder removed, the same index holds in Nodes. Each child's view node is cast to
  /// OracleUIVChildNode.
  /// </summary>
  protected override void OnInsertPhysChildren(int iNew, int cNew, bool append)
  {
    OracleUILNodeBase newUILChild = null;
    TreeNode          treeNode    = null;
    TreeNodeCollection treeNodes = TreeNode.Nodes;
    RemoveDummyNode();
    // An insert at the current end of Nodes is handled as an append.
    append = append || (iNew == treeNodes.Count);
    if(append)
    {
      if(treeNodes.Count == 0)
        treeNodes.Clear();
      for(int i=0; i<cNew; i++)
      {
        newUILChild = (OracleUILNodeBase)m_physChildren[iNew];
        treeNode    = ((OracleUIVChildNode)newUILChild.UIVNode).TreeNode;
        treeNodes.Add(treeNode);
        iNew++;
      }
    }
    else
    {
      for(int i=0; i<cNew; i++)
      {
        newUILChild = (OracleUILNodeBase)m_physChildren[iNew];
        treeNode    = ((OracleUIVChildNode)newUILChild.UIVNode).TreeNode;
        treeNodes.Insert(iNew, treeNode);
        iNew++;
      }
    }
    UpdateDummyNode();
    ((OracleUIVRootNode)OracleUILGlobal.UILOE.RootNode.UIVNode).UpdateVisibleDummyNodes();
  }

  protected override void OnRemPhysChild(int iRem)
  {
    RemoveDummyNode();
    // The placeholder goes first so that iRem counts only real children.
    TreeNode.Nodes.RemoveAt(iRem);
    UpdateDummyNode();
    ((OracleUIVRootNode)OracleUILGlobal.UILOE.RootNode.UIVNode).UpdateVisibleDummyNodes();
  }

  private void OnNodeCaptionChanged(object source, OracleUILNodeEventArgs args)
  {
    UpdateCaption();
  }
  private void OnNodeIconChanged(object source, OracleUILNodeEventArgs args)
  {
    try
    {
      UpdateIcon();
    }
    catch(Exception ex)
    {
      OracleSVCDbg.WriteLine(ex);
    }
  }
  private void UpdateIcon()
  {
    // The icon value is used directly as the image index for both the normal and the selected
    // state.
    TreeNode.SelectedImageIndex
    = TreeNode.ImageIndex
    = (int)UILNode.Icon;
  }
  private void UpdateCaption()
  {
    TreeNode.Text = UILNode.Caption;
  }

  protected override void Initialize()
  {
    base.Initialize();
    UpdateIcon();
    UpdateCaption();
  }

  protected override void OnNodeIsLeafChanged(
    object                  source,
    OracleUILNodeEventArgs  args)
  {
    // The placeholder is taken out while the base class re-places the children, so their indexes
    // match m_physChildren, and is then re-evaluated.
    RemoveDummyNode();
    base.OnNodeIsLeafChanged(source, args);
    UpdateDummyNode();
  }
}
}
