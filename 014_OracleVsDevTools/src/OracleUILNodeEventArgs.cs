using System;

namespace Oracle.VsDevTools
{

  /// <summary>
  ///  Base class for event argument passed to OracleUILNodeBase when the node is changed
  /// </summary>
  public class OracleUILNodeEventArgs : EventArgs
  {
    /// <summary>
    /// The node raising the event. It is set once, in the constructor.
    /// </summary>
    public readonly OracleUILNodeBase UILNode;

    public OracleUILNodeEventArgs(OracleUILNodeBase uilNode)
    {
      UILNode = uilNode;
    }
  }

  /// <summary>
  ///  Event argument passed to OracleUILNodeBase when a child node
  ///  is removed or added.
  /// </summary>
  public class OracleUILNodeChildEventArgs : OracleUILNodeEventArgs
  {
    /// <summary>
    /// The child that was added or removed. UILNode is its parent.
    /// </summary>
    public readonly OracleUILNodeBase ChildNode;

    public OracleUILNodeChildEventArgs(OracleUILNodeBase uilNode, OracleUILNodeBase childNode) : base(uilNode)
    {
      ChildNode = childNode;
    }
  }

  /// <summary>
  /// Event argument passed to OracleUILNodeBase when one or more
  /// child nodes are added at the same time. To be specific, this
  /// method is used to alert of node addition when the expansionproperty
  /// of the parent/this node changes.
  /// </summary>
  public class OracleUILNodeChildrenAddedEventArgs : OracleUILNodeEventArgs
  {
    /// <summary>
    /// The list passed by the caller, stored as given.
    /// </summary>
    public readonly System.Collections.ArrayList Children;

    public OracleUILNodeChildrenAddedEventArgs(OracleUILNodeBase uilNode, 
      System.Collections.ArrayList children) : base(uilNode)
    {
      Children = children;
    }
  }

  /// <summary>
  /// Event argument passed to OracleUILNodeBase and its children when the
  /// node Id has changed.
  /// </summary>
  public class OracleUILNodeIdChangedEventArgs : OracleUILNodeEventArgs
  {
    /// <summary>
    /// The id before the change. The new id is read from UILNode.
    /// </summary>
    public readonly string OldValue;
    public OracleUILNodeIdChangedEventArgs(OracleUILNodeBase uilNode, string oldValue) : base(uilNode)
    {
      OldValue = oldValue;
    }
  }
}
