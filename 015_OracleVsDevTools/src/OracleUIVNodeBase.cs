/*
 * Keeps the displayed ("physical") children of a logical node sorted by RankComparer and in step
 * with the logical tree. Handlers wired in the constructor respond to child, leaf and visibility
 * changes. They move each view node under its parent's view through Update and Remove, or merge a
 * batch of children in one pass. Every change to m_physChildren is passed to the abstract
 * OnInsertPhysChildren or OnRemPhysChild, so a subclass can mirror it by index. The protected
 * helpers at the end raise the public events when anyone has subscribed.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace Oracle.VsDevTools
{

public abstract class OracleUIVNodeBase
{
  public event OracleUIVNodeEventHandler Selecting;
  public event OracleUIVNodeEventHandler Expanding;
  public event OracleUIVNodeEventHandler Expanded;
  public event OracleUIVNodeEventHandler Collapsing;
  public event OracleUIVNodeEventHandler Collapsed;
  public event OracleUIVNodeEventHandler DoubleClicked;
  public event OracleUIVNodeRenamedEventHandler Renamed;
  public event OracleUIVNodeEventHandler Renaming;

  public readonly OracleUILNodeBase  UILNode;
  public abstract bool IsExpanded
  {
    get;
    set;
  }
  /// <summary>
  /// View node this one is currently shown under; null when it is not shown.
  /// </summary>
  protected OracleUIVNodeBase m_physParentUIVNode;
  /// <summary>
  /// Visible children sorted by RankComparer, created on first use; position i here is the i-th
  /// displayed child.
  /// </summary>
  protected ArrayList         m_physChildren;
  /// <summary>
  /// Called after the inserted children are already in m_physChildren; OnRemPhysChild is called
  /// while the removed child is still in it.
  /// </summary>
  protected abstract void OnInsertPhysChildren(int iNew, int cNew, bool append);
  protected abstract void OnRemPhysChild(int iRem);

  public
  OracleUIVNodeBase(OracleUILNodeBase uilNode)
  {
    UILNode    = uilNode;
    UILNode.ChildrenAdded += new OracleUILNodeChildrenAddedEventHandler(OnNodeChildrenAdded);
    UILNode.ChildAdded    += new OracleUILNodeChildEventHandler(OnNodeChildAdded);
    UILNode.ChildRemoved  += new OracleUILNodeChildEventHandler(OnNodeChildRemoved);
    UILNode.IsLeafChanged += new OracleUILNodeEventHandler(OnNodeIsLeafChanged);
    UILNode.VisibleChanged += new OracleUILNodeEventHandler(OnNodeVisibleChanged);
  }

  public virtual void BeginRename()
  {
    if(Renaming != null)
      Renaming(this, new OracleUIVNodeEventArgs(this));
  }

  protected virtual void OnNodeChildrenAdded(
    object                               source,
    OracleUILNodeChildrenAddedEventArgs  args)
  {
    // A leaf shows no children, so the batch is ignored.
    if(UILNode.IsLeaf)
      return;
    
    ArrayList newChildren = args.Children;
    int  cNewUIChildren = newChildren.Count;
    
    if(cNewUIChildren > 1)
      newChildren.Sort(OracleUILNodeBase.RankComparer);
    
    if(m_physChildren == null)
      m_physChildren = new ArrayList();

    // The old sorted list is copied aside and m_physChildren is rebuilt by merging it with the
    // sorted new batch.
    int  cOldUIChildren = m_physChildren.Count;
    OracleUILNodeBase[]  oldUIChildren = new OracleUILNodeBase[cOldUIChildren];
    m_physChildren.CopyTo(oldUIChildren);
    m_physChildren.Clear();

    // Start index and length of the current run of consecutive new visible children waiting to be
    // reported.
    int  iFirstNew  = -1;
    int  cAllNew    = 0;
    int  iOldChild  = 0;
    int  iNewChild  = 0;
    int  iPhysChild = 0;

    OracleUILNodeBase  newChild  = null;
    OracleUIVNodeBase  newUIVChild = null;

    // Example: old A, C and new B, D with ranks A<B<C<D. A is kept (index 0), B starts a run at 1,
    // C flushes Insert(1,1,false) and is kept, and D's run flushes at the end as Insert(3,1,true).
    while(true)
    {
      bool  newChildrenDone  = (iOldChild >= cOldUIChildren);
      bool  oldChildrenDone  = (iNewChild >= cNewUIChildren);

      if(newChildrenDone && oldChildrenDone)
      {
        if(iFirstNew != -1)
          OnInsertPhysChildren(iFirstNew, cAllNew, true);

        break;
      }

      if((newChildrenDone)
      || (oldChildrenDone == false && 
        (OracleUILNodeBase.RankComparer.Compare(oldUIChildren[iOldChild], newChildren[iNewChild]) > 0)))
      {
        newChild = (OracleUILNodeBase)newChildren[iNewChild];
        newUIVChild = newChild.UIVNode;
        // Detaches the child from any view parent it had, before it is placed here.
        newUIVChild.Remove();

        // Invisible children are not placed but still advance the new-child index.
        if(newChild.Visible)
        {
          newUIVChild.m_physParentUIVNode = this;
          m_physChildren.Add(newChild);
          if(iFirstNew == -1)
            iFirstNew = iPhysChild;
          cAllNew++;
          iPhysChild++;
        }
        iNewChild++;
      }
      else
      {
        if(iFirstNew != -1)
        {
          // An old child follows the run, so the run is reported as an insert rather than an
          // append.
          OnInsertPhysChildren(iFirstNew, cAllNew, false);

          iFirstNew = -1;
          cAllNew = 0;
        }
        m_physChildren.Add(oldUIChildren[iOldChild]);
        iPhysChild++;
        iOldChild++;
      }
    }
  }

  protected virtual void OnNodeChildRemoved(
    object                  source,
    OracleUILNodeChildEventArgs  args)
  {
    args.ChildNode.UIVNode.Remove();
  }
  private void Update()
  {
    OracleUILNodeBase parent = UILNode.Parent;

    // Invisible nodes, orphans and children of a leaf are not displayed.
    if(!UILNode.Visible || parent == null || parent.IsLeaf)
    {
      Remove();
      return;
    }
    OracleUIVNodeBase  newPhysParentUIVNode = parent.UIVNode;
    if(m_physParentUIVNode != newPhysParentUIVNode)
    {
      Remove();
      if(newPhysParentUIVNode.m_physChildren == null)
        newPhysParentUIVNode.m_physChildren = new ArrayList();

      // A negative result is the complement of the sorted insertion point, e.g. ~2 means insert at
      // 2.
      int  idx = newPhysParentUIVNode.m_physChildren.BinarySearch(
        UILNode, OracleUILNodeBase.RankComparer);
      if(idx < 0)
      {
        idx = ~idx;
        newPhysParentUIVNode.m_physChildren.Insert(idx, UILNode);
        newPhysParentUIVNode.OnInsertPhysChildren(idx, 1, false);
        m_physParentUIVNode = newPhysParentUIVNode;
      }
    }
  }
  private void UpdateChildren()
  {
    foreach(OracleUILNodeBase child in UILNode.Children)
      child.UIVNode.Update();
  }
  private void Remove()
  {
    if(m_physParentUIVNode != null)
    {
      int  idx = m_physParentUIVNode.m_physChildren.BinarySearch(
        UILNode, OracleUILNodeBase.RankComparer);

        if(idx >= 0)
        {
          // The view removes its entry while the index is still valid in m_physChildren, then the
          // list entry goes.
          m_physParentUIVNode.OnRemPhysChild(idx);
          m_physParentUIVNode.m_physChildren.RemoveAt(idx);
        }
      m_physParentUIVNode = null;
    }
  }

  protected virtual void OnNodeChildAdded(
    object                  source,
    OracleUILNodeChildEventArgs  args)
  {
    // Each handler re-places the affected node; UpdateChildren does so for every child after a
    // leaf change.
    args.ChildNode.UIVNode.Update();
  }

  protected virtual void OnNodeVisibleChanged(
    object                  source,
    OracleUILNodeEventArgs  args)
  {
    args.UILNode.UIVNode.Update();
  }
  protected virtual void OnNodeIsLeafChanged(
    object                  source,
    OracleUILNodeEventArgs  args)
  {
    UpdateChildren();
  }

protected
virtual
void Initialize()
{
}

/// <summary>
/// Each raise helper checks for subscribers first, because invoking an empty event would throw.
/// </summary>
protected void OnSelecting(object sender, OracleUIVNodeEventArgs args)
{
  if(Selecting!=null)
    Selecting(sender, args);
}
protected void OnRenamed(object sender, OracleUIVNodeRenamedEventArgs args)
{
  if(Renamed!=null)
    Renamed(sender, args);
}

protected void OnExpanding(object sender, OracleUIVNodeEventArgs args)
{
  if(Expanding!=null)
    Expanding(sender, args);
}

protected void OnExpanded(object sender, OracleUIVNodeEventArgs args)
{
  if(Expanded!=null)
    Expanded(sender, args);
}

protected void OnCollapsing(object sender, OracleUIVNodeEventArgs args)
{
  if(Collapsing!=null)
    Collapsing(sender, args);
}

protected void OnCollapsed(object sender, OracleUIVNodeEventArgs args)
{
  if(Collapsed!=null)
    Collapsed(sender, args);
}

protected void OnDoubleClicked(object sender, OracleUIVNodeEventArgs args)
{
  if(DoubleClicked!=null)
    DoubleClicked(sender, args);
}

}
}
