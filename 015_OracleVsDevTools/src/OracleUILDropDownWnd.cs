/*
 * Event argument types for tree node notifications: each carries the node the event concerns, and
 * the derived types add one child node, a list of added children, or the node's previous id
 * string. Every field is read-only and set once in its constructor.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
	public class OracleUILNodeEventArgs : System.EventArgs
	{
		public readonly OracleUILNodeBase UILNode;
				
		public OracleUILNodeEventArgs(OracleUILNodeBase uilNode)
		{
			UILNode = uilNode;
		}
	}

	public class OracleUILNodeChildEventArgs : OracleUILNodeEventArgs
	{
		public readonly OracleUILNodeBase ChildNode;

		public OracleUILNodeChildEventArgs(OracleUILNodeBase uilNode, OracleUILNodeBase childNode) : base (uilNode)
		{
			ChildNode = childNode;
		}
	}

	public class OracleUILNodeChildrenAddedEventArgs : OracleUILNodeEventArgs
	{
		/// <summary>
		/// The list passed in is kept by reference, not copied.
		/// </summary>
		public readonly ArrayList Children;

		public OracleUILNodeChildrenAddedEventArgs(OracleUILNodeBase uilNode, ArrayList children) : base (uilNode)
		{
			Children = children;
		}
	}

	public class OracleUILNodeIdChangedEventArgs : OracleUILNodeEventArgs
	{
		public readonly string OldValue;

		public OracleUILNodeIdChangedEventArgs(OracleUILNodeBase uilNode, string  oldValue) : base (uilNode)
		{
			OldValue = oldValue;
		}
	}
}	
