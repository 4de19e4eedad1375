/*
 * Base class for a node in a lazily built object tree, whose view node, command target, properties
 * and children are created or populated on first use. Expanding the view node populates children
 * once through OnPopChildren, and selecting it populates properties and builds the help context.
 * Children live in an ArrayList whose leading part is kept sorted by Id, so Id lookups and path
 * walks use binary search after merging newly added entries into that part. Refresh runs in order:
 * save view state, pre-refresh checks, a data pass that collects vanished nodes, then a node pass
 * that may swap in replacement nodes before view state is restored.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;

namespace Oracle.VsDevTools
{
	public abstract class OracleUILNodeBase
	{
		// --------------------
		// events

		public event OracleUILNodeIdChangedEventHandler IdChanged;
		/// <summary>
		/// AddChild raises ChildAdded for a single child, while AddChildren raises ChildrenAdded
		/// once for a whole batch. The value-change events below fire only when a setter receives a
		/// value different from the current one.
		/// </summary>
		public event OracleUILNodeChildEventHandler ChildAdded;
		public event OracleUILNodeChildrenAddedEventHandler ChildrenAdded;
		public event OracleUILNodeChildEventHandler ChildRemoved;
		public event OracleUILNodeEventHandler CaptionChanged;
		public event OracleUILNodeEventHandler VisibleChanged;
		public event OracleUILNodeEventHandler IsLeafChanged;
		public event OracleUILNodeEventHandler IconChanged;
		public event OracleUILNodeEventHandler RankChanged;

		// --------------------
		// comparers

		public static readonly IComparer IdComparer = new OracleUILNodeIdComparer();
		/// <summary>
		/// Orders nodes by ascending rank, then by caption, then by hash code, so two distinct
		/// nodes with equal rank and caption still compare as unequal.
		/// </summary>
		public static readonly IComparer RankComparer = new OracleUILNodeRankComparer();

		// --------------------
		// helpers

		public static OracleUILNodeBase PathToNode(
			OracleUILNodeBase baseNode,
			string[] path)
		{
			return PathToNode(baseNode, path, false);
		}

		/// <summary>
		/// The first path element must equal baseNode's Id, and each later element names a child of
		/// the node reached so far. An empty path, a mismatched first Id or a missing child returns
		/// null. Example: ["a","b","c"] on base "a" returns a.GetChild("b").GetChild("c"). With
		/// popChildren true, each node on the way is populated first, so branches that were never
		/// expanded can still be walked.
		/// </summary>
		public static OracleUILNodeBase PathToNode(
			OracleUILNodeBase baseNode,
			string[] path,
			bool popChildren)
		{
			OracleSVCDbg.Assert(baseNode != null);
			OracleSVCDbg.Assert(path != null);
			IEnumerator enumPath = path.GetEnumerator();
			string strId;
			if (enumPath.MoveNext())
			{
				strId = (string) enumPath.Current;
				if (strId != baseNode.Id)
					return null;
			}
			else
				return null;
			OracleUILNodeBase uiln = baseNode;
			while (enumPath.MoveNext())
			{
				string strNextId = (string) enumPath.Current;
				if (popChildren)
					uiln.PopChildren();
				uiln = uiln.GetChild(strNextId);
				if (uiln == null)
					return null;
			}
			return uiln;
		}

		// --------------------
		// properties

		public OracleUIVNodeBase UIVNode
		{
			get
			{
				// The view node is created on first access, which also hooks the expand, select
				// and double-click handlers.
				if (m_uiv == null)
					InitUIV();
				return m_uiv;
			}
		}

		public ICollection Children
		{
			get
			{
				// m_children stays null until the first child is added; a shared empty array lets
				// callers enumerate without a null check.
				if (m_children == null)
					return NoChildren;
				else
					return m_children;
			}
		}

		public OracleVSGCmdTarget CmdTarget
		{
			get
			{
				// Created once. Commands added by OnInitCmdTarget are registered inside a
				// BeginUpdate/EndUpdate pair.
				if (m_cmdTarget == null)
				{
					m_cmdTarget = new OracleVSGCmdTarget();
					m_cmdTarget.BeginUpdate();
					try
					{
						OnInitCmdTarget();
					}
					catch (Exception x)
					{
						OracleSVCDbg.WriteLine(x);
					}
					// Exceptions from OnInitCmdTarget are logged and swallowed, so EndUpdate
					// always runs and the target is returned with whatever commands were added
					// before the failure.
					m_cmdTarget.EndUpdate();
				}
				return m_cmdTarget;
			}
		}

		public virtual bool DoActionOnDoubleClick { get { return false; } }

		public OracleUILPropertyContainer Properties
		{
			get
			{
				if (m_properties == null)
					m_properties = new OracleUILPropertyContainer();
				return m_properties;
			}
		}

		protected OracleUILProperty PropertyName
		{
			get
			{
				if (m_propertyName == null)
					m_propertyName = new OracleUILProperty(
						OracleRESStr.PropNameName,
						null,
						OracleRESStr.PropDescName,
						OracleRESStr.PropCatMisc);
				return m_propertyName;
			}
		}

		public OracleUILNodeBase Parent { get { return m_parent; } }
		public string Id
		{
			get { return m_id; }
			set
			{
				// Listeners receive the old Id in the event args. A parent's sorted child area is
				// ordered by Id, so Id lookups depend on that order.
				if (m_id != value)
				{
					string strIdOld = m_id;
					m_id = value;
					if (IdChanged != null)
						IdChanged(this,
							new OracleUILNodeIdChangedEventArgs(this, strIdOld));
				}
			}
		}
		public string Caption
		{
			get { return m_caption; }
			set
			{
				OracleSVCDbg.Assert(value != null);
				if (m_caption != value)
				{
					m_caption = value;
					if (CaptionChanged != null)
						CaptionChanged(this,
							new OracleUILNodeEventArgs(this));
				}
			}
		}
		public int Rank
		{
			get { return m_rank; }
			set
			{
				if (m_rank != value)
				{
					m_rank = value;
					if (RankChanged != null)
						RankChanged(this,
							new OracleUILNodeEventArgs(this));
				}
			}
		}


		public virtual OracleRESOENodeIcon Icon
		{
			get { return m_icon; }
			set
			{
				if (m_icon != value)
				{
					m_icon = value;
					if (IconChanged != null)
						IconChanged(this,
							new OracleUILNodeEventArgs(this));
				}
			}
		}

		public bool IsLeaf
		{
			get { return m_leaf; }
			set
			{
				if (m_leaf != value)
				{
					m_leaf = value;
					if (IsLeafChanged != null)
						IsLeafChanged(this,
							new OracleUILNodeEventArgs(this));
				}
			}
		}
		public bool Visible
		{
			get { return m_visible; }
			set
			{
				if (m_visible != value)
				{
					m_visible = value;
					if (VisibleChanged != null)
						VisibleChanged(this,
							new OracleUILNodeEventArgs(this));
				}
			}
		}
		/// <summary>
		/// Ids are collected from this node up to the root. For node "c" under "b" under root "a",
		/// the result is ["c","b","a"].
		/// </summary>
		public string[] Path
		{
			get
			{
				ArrayList arlPath = new ArrayList();
				for (OracleUILNodeBase uiln = this;
					uiln != null;
					uiln = uiln.m_parent)
				{
					arlPath.Add(uiln.Id);
				}
				return (string[]) arlPath.ToArray(typeof(string));
			}
		}
		/// <summary>
		/// When set, Refresh on this node hands the whole refresh to the parent instead of
		/// refreshing itself.
		/// </summary>
		protected bool RefreshParent
		{
			get { return m_refreshParent; }
			set { m_refreshParent = value; }
		}

		public Guid CtxMenuGuid
		{
			get { return m_ctxMenuGuid; }
			set { m_ctxMenuGuid = value; }
		}
		public int CtxMenuId
		{
			get { return m_ctxMenuId; }
			set { m_ctxMenuId = value; }
		}

		// the root node type name can be set but the
		// child nodes will retrieve their type names
		// from the root node
		public string TypeName
		{
			get { return m_typeName; }
			set { SetTypeName(value); }
		}

		public IVsUserContext VsUserContext
		{
			get { return m_userContext; }
		}

		public uint VsUserContextCookie
		{
			get { return m_userContextCookie; }
			set { m_userContextCookie = value; }
		}

		// --------------------
		// member data (general)

		protected OracleUILNodeBase m_parent;
		/// <summary>
		/// Set once OnPopChildren has succeeded. Refresh phases recurse into children and save
		/// child state only while this is true.
		/// </summary>
		protected bool m_childPopped;
		protected ArrayList m_children;
		/// <summary>
		/// Number of leading entries in m_children that are sorted by Id. Entries after it are in
		/// insertion order until GetChildIdx merges them in.
		/// </summary>
		protected int m_cChildrenSorted;
		protected bool m_leaf;
		protected OracleRESOENodeIcon m_icon;
		protected int m_rank;
		protected Guid m_ctxMenuGuid;
		protected int m_ctxMenuId;
		/// <summary>
		/// Set after properties have been populated, including after a failed attempt, so
		/// PopProperties does not run again until DepopProperties clears it.
		/// </summary>
		protected bool m_propsPopped;
		private bool m_refreshParent;
		protected IVsUserContext m_userContext;
		protected uint m_userContextCookie;
		protected OracleVSGCmdTarget m_cmdTarget;
		protected OracleUILPropertyContainer m_properties;
		protected OracleUILProperty m_propertyName;
		protected OracleUIVNodeBase m_uiv;
		protected string[] m_helpKeywords;
		protected string m_id = String.Empty;
		protected bool m_visible = true;
		protected string m_caption = String.Empty;
		protected string m_typeName = String.Empty;
		private static ICollection NoChildren = new OracleUIVNodeBase[]{};

		// --------------------
		// constructor

		protected OracleUILNodeBase()
			: base()
		{
		}

		/// <summary>
		/// A root node gets a root view node and any other node gets a child view node. Expanding
		/// populates children, and selecting populates properties.
		/// </summary>
		public void InitUIV()
		{
			if (this is OracleUILRootNode)
				m_uiv = new OracleUIVRootNode(this);
			else
				m_uiv = new OracleUIVChildNode(this);

			m_uiv.Expanding +=
				new OracleUIVNodeEventHandler(OnUIVNodeExpanding);
			m_uiv.Selecting +=
				new OracleUIVNodeEventHandler(OnUIVNodeSelecting);
			m_uiv.DoubleClicked +=
				new OracleUIVNodeEventHandler(OnUIVNodeDoubleClicked);
		}

		// --------------------
		// cmd target

		protected virtual void OnInitCmdTarget()
		{
			// By default only the standard Refresh command is registered, and it is routed to
			// Refresh().
			m_cmdTarget.AddCmd(new OracleVSGCmd(
				OracleEXTVs.guidVSStd97,
				(uint) VSConstants.VSStd97CmdID.Refresh,
				new OracleVSGCmdExecHandler(OnCmdRefresh)));
		}

		// --------------------
		// drag & drop

		internal virtual void PopDragAndDrop(
			OracleUILDragDropContainer dragDropContainer)
		{
			// no-op
		}

		// --------------------
		// methods

		public void AddChildren(ArrayList children)
		{
			// New children go to the unsorted tail and m_cChildrenSorted is left unchanged, so the
			// next Id lookup merges them into the sorted area.
			if (m_children == null)
				m_children = new ArrayList();
			m_children.AddRange(children);

			// update their parent pointers
			foreach (OracleUILNodeBase uiln in children)
				uiln.m_parent = this;

			// raise our event
			if (ChildrenAdded != null)
				ChildrenAdded(this,
					new OracleUILNodeChildrenAddedEventArgs(this, children));
		}

		public void AddChild(OracleUILNodeBase child)
		{
			OracleSVCDbg.Assert(child != null);
			// A node may belong to only one parent at a time. Detach it with RemChild before
			// adding it elsewhere.
			OracleSVCDbg.Assert(child.m_parent == null);
			if (m_children == null)
				m_children = new ArrayList();
			m_children.Add(child);
			child.m_parent = this;
			if (ChildAdded != null)
				ChildAdded(this,
					new OracleUILNodeChildEventArgs(this, child));
		}

		public void RemChild(OracleUILNodeBase child)
		{
			OracleSVCDbg.Assert(child != null);
			OracleSVCDbg.Assert(child.m_parent == this);
			OracleSVCDbg.Assert(m_children != null);
			// The index is found by Id, which may first sort and merge any unsorted tail.
			int idx = GetChildIdx(child.m_id);
			m_children.RemoveAt(idx);
			m_cChildrenSorted--;
			child.m_parent = null;
			if (ChildRemoved != null)
				ChildRemoved(this,
					new OracleUILNodeChildEventArgs(this, child));
		}

		public virtual void ExecDefaultAction()
		{
			// no-op
		}

		private void OnCmdRefresh(object sender, OracleVSGCmdExecArgs args)
		{
			Refresh();
		}

		/// <summary>
		/// Exceptions from any phase show an error box when the current context allows prompts, and
		/// are then rethrown to the caller.
		/// </summary>
		public void Refresh()
		{
			try
			{
				if (m_refreshParent && m_parent != null)
				{
					m_parent.Refresh();
				}
				else
				{
					// Null when this node is neither expanded nor selected, in which case nothing
					// is restored afterwards.
					RefreshState rs = SaveStateBeforeRefresh();
					bool preRefreshed;
					OracleUILGlobal.PushUILContext();
					try
					{
						preRefreshed = PreRefresh();
					}
					finally
					{
						OracleUILGlobal.PopUILContext();
					}
					// If any node in the populated subtree vetoes in OnPreRefresh, the refresh
					// stops before any data is touched.
					if (!preRefreshed)
						return;
					ArrayList deletedNodes = new ArrayList();
					OracleUILGlobal.PushUILContext();
					try
					{
						// note: it is important that you don't use
						// the omo factory (e.g., models) when it is
						// in interactive mode; this allows you to
						// avoid interactive prompts from this
						// random thread creating updating objects;
						// error message prompts are currently
						// allowed
						OracleUILGlobal.UILContext.CanPrompt = false;
						RefreshData(deletedNodes);
					}
					finally
					{
						OracleUILGlobal.PopUILContext();
					}
					bool deletedSelf = false;
					// RefreshData only records vanished nodes. Detaching them here, after the
					// whole walk, keeps the tree unchanged while it is traversed.
					foreach (OracleUILNodeBase uiln in deletedNodes)
					{
						if (uiln.m_parent != null)
							uiln.m_parent.RemChild(uiln);
						if (uiln == this)
							deletedSelf = true;
					}
					// A node that removed itself has no view state left to restore and no node
					// pass to run.
					if (deletedSelf)
						return;
					OracleUILNodeBase uilnRefreshed;
					// The result is this node, a replacement node already swapped into the parent,
					// or null if the node no longer exists.
					RefreshNode(out uilnRefreshed);
					if (uilnRefreshed != null)
						uilnRefreshed.RestoreStateAfterRefresh(rs);
				}
			}
			catch (Exception x)
			{
				// error message boxes are allowed when refreshing
				if (OracleUILGlobal.UILContext.CanPrompt)
					OracleUILGlobal.VSGPkg.ShowMessageBox(
						OracleUILGlobal.UILContext.MessageBoxTitle,
						String.Format(OracleSVCRes.GetString(
							OracleRESStr.MsgErrorRefreshing),
							x.Message),
						0,
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.NoIcon);
				throw x;
			}
		}

		/// <summary>
		/// Snapshot of one node's view state, keyed by Id so it can be matched against nodes
		/// rebuilt by a refresh.
		/// </summary>
		internal class RefreshState
		{
			public string Id;
			public bool IsSelected;
			public bool IsExpanded;
			public ArrayList ChildStates;

			public RefreshState()
				: base()
			{
			}
		}

		/// <summary>
		/// Only expanded or selected nodes are recorded. Child states are gathered recursively, and
		/// a child that is collapsed and unselected adds nothing.
		/// </summary>
		private RefreshState SaveStateBeforeRefresh()
		{
			if (!UIVNode.IsExpanded &&
				UIVNode.UILNode !=
				OracleUILGlobal.UILOE.UIVOE.SelectedUILNode)
				return null;
			RefreshState stateRefresh = new RefreshState();
			stateRefresh.Id = this.Id;
			stateRefresh.IsSelected = (this ==
				OracleUILGlobal.UILOE.UIVOE.SelectedUILNode);
			stateRefresh.IsExpanded = UIVNode.IsExpanded;
			if (m_childPopped)
			{
				stateRefresh.ChildStates = new ArrayList();
				foreach (OracleUILNodeBase uilnChild in Children)
				{
					RefreshState stateChild =
						uilnChild.SaveStateBeforeRefresh();
					if (stateChild != null)
						stateRefresh.ChildStates.Add(stateChild);
				}
			}
			return stateRefresh;
		}

		/// <summary>
		/// Returns the child index for an Id, or a negative value if it is absent. Example: sorted
		/// area [a,c] and tail [d,b]; a search for "b" misses, the tail sorts to [b,d], the merge
		/// gives [a,b,c,d], m_cChildrenSorted becomes 4, and the final search returns 1.
		/// </summary>
		private int GetChildIdx(string id)
		{
			IComparer comparer = IdComparer;
			if (m_children == null || m_children.Count <= 0)
				return -1;
			// first try to find it in the sorted area
			int idx = m_children.BinarySearch(0, m_cChildrenSorted, id, comparer);
			if (idx >= 0)
				return idx;
			// next, sort the unsorted area
			int cChildren = m_children.Count;
			m_children.Sort(
				m_cChildrenSorted,
				cChildren - m_cChildrenSorted,
				comparer);
			// finally, merge into the sorted part
			OracleUILNodeBase[] aUilnAll =
				new OracleUILNodeBase[cChildren];
			m_children.CopyTo(aUilnAll);
			int idxLeft = 0;
			int idxRight = m_cChildrenSorted;
			for (int i = 0; i < cChildren; i++)
			{
				// When one run is used up, the remaining entries come from the other run;
				// otherwise the smaller head is taken, and ties take the tail entry.
				if (idxLeft == m_cChildrenSorted)
					m_children[i] = aUilnAll[idxRight++];
				else if (idxRight == cChildren)
					m_children[i] = aUilnAll[idxLeft++];
				else
				{
					int cmpLI =
						comparer.Compare(
						aUilnAll[idxLeft],
						aUilnAll[idxRight]);
					if (cmpLI < 0)
						m_children[i] = aUilnAll[idxLeft++];
					else
						m_children[i] = aUilnAll[idxRight++];
				}
			}
			m_cChildrenSorted = cChildren;
			// try again after sorting
			idx = m_children.BinarySearch(id, comparer);
			return idx;
		}

		public OracleUILNodeBase GetChild(string id)
		{
			int idx = GetChildIdx(id);
			if (idx < 0)
				return null;
			else
				return (OracleUILNodeBase) m_children[idx];
		}

		private void RestoreStateAfterRefresh(RefreshState state)
		{
			// for now we need to do a strict comparison
			if (state == null)
				return;
			// A replacement node whose Id differs from the saved one gets no state back.
			if (state.Id != this.Id)
				return;
			if (state.IsSelected)
				OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = this;
			if (state.IsExpanded)
			{
				UIVNode.IsExpanded = true;
				// ChildStates is null when children were not loaded at save time; the loop
				// runs only when it is set.
				if (state.ChildStates != null)
				foreach (RefreshState stateChild in state.ChildStates)
				{
					// Children are found by Id among the refreshed children. Saved states whose Id
					// no longer exists are skipped.
					OracleUILNodeBase uilnChild = GetChild(stateChild.Id);
					if (uilnChild != null)
						uilnChild.RestoreStateAfterRefresh(stateChild);
				}
			}
		}

		/// <summary>
		/// OnPreRefresh runs on this node first, then the same check runs depth-first over
		/// populated children, and the first false is returned at once.
		/// </summary>
		private bool PreRefresh()
		{
			bool refresh = true;
			refresh = OnPreRefresh();
			if (refresh && m_childPopped)
			{
				try
				{
					OracleUILGlobal.PushUILContext();
					ArrayList deletedNodes = new ArrayList();
					// Children are copied into a separate list before the recursive calls run.
					foreach (OracleUILNodeBase uilnChild in Children)
						deletedNodes.Add(uilnChild);
					foreach (OracleUILNodeBase uilnChild in deletedNodes)
					{
						refresh = uilnChild.PreRefresh();
						if (!refresh)
							return refresh;
					}
				}
				finally
				{
					OracleUILGlobal.PopUILContext();
				}
			}
			return refresh;
		}

		protected virtual bool OnPreRefresh()
		{
			// don't allow message boxes with interactive
			// prompts when doing a refresh
			OracleUILGlobal.UILContext.CanPrompt = false;
			return true;
		}

		/// <summary>
		/// recurse starts as m_childPopped, and OnRefreshData may change it. The recursive walk
		/// appends any nodes found to be gone to deletedNodes.
		/// </summary>
		private void RefreshData(ArrayList deletedNodes)
		{
			bool recurse = m_childPopped;
			try
			{
				OnRefreshData(ref recurse);
			}
			catch (Exception x)
			{
				OracleSVCDbg.WriteLine(x);
				// This error code, an object-no-longer-exists error or an
				// InvalidOperationException marks this node as deleted and skips its children. Any
				// other exception propagates out of Refresh.
				if (x is Oracle.Management.Omo.OmoException &&
					((Oracle.Management.Omo.OmoException) x).ErrorCode == -1451 ||
					x is OracleIntEx &&
					((OracleIntEx) x).ExType ==
					OracleIntExType.ObjNoLongerExists ||
					x is InvalidOperationException)
				{
					deletedNodes.Add(this);
					recurse = false;
				}
				else
				{
					throw x;
				}
			}
			if (recurse)
			{
				// The copy lets an OnRefreshData override change the child list without breaking
				// this enumeration.
				ArrayList aUilnChildren =
					new ArrayList(Children);
				foreach (OracleUILNodeBase uilnChild in aUilnChildren)
					uilnChild.RefreshData(deletedNodes);
			}
		}

		protected virtual void OnRefreshData(ref bool recurse)
		{
			// no-op
		}

		/// <summary>
		/// OnRefreshNode reports the node that should stand in this position. An
		/// object-no-longer-exists error yields null, so the node is removed. Any other error is
		/// logged and keeps this node.
		/// </summary>
		private void RefreshNode(out OracleUILNodeBase node)
		{
			try
			{
				OnRefreshNode(out node);
			}
			catch (Exception x)
			{
				// check for deleted or inaccessible nodes
				if (x is OracleIntEx &&
					((OracleIntEx) x).ExType == OracleIntExType.ObjNoLongerExists)
				{
					node = null;
				}
				else
				{
					OracleSVCDbg.WriteLine(x);
					node = this;
				}
			}
			// A different result replaces this node in its parent: this node is detached, and the
			// replacement, if any, is added as a new child.
			if (node != this)
			{
				OracleUILNodeBase parent = m_parent;
				if (parent != null)
				{
					parent.RemChild(this);
				}
				if (node != null)
				{
					parent.AddChild(node);
				}
			}
		}

		/// <summary>
		/// The default keeps this node and refreshes each populated child in turn. A child's
		/// failure is logged and does not stop its siblings, and a child that is replaced swaps
		/// itself inside its own RefreshNode.
		/// </summary>
		protected virtual void OnRefreshNode(out OracleUILNodeBase node)
		{
			node = this;
			if (m_childPopped)
			{
				ArrayList aUilnChildren =
					new ArrayList(Children);
				foreach (OracleUILNodeBase uilnChild in aUilnChildren)
				{
					OracleUILNodeBase uilnAfterChild;
					try
					{
						uilnChild.RefreshNode(out uilnAfterChild);
					}
					catch (Exception x)
					{
						OracleSVCDbg.WriteLine(x);
					}
				}
			}
		}

		/// <summary>
		/// m_childPopped is set only after OnPopChildren succeeds, so a failed or cancelled
		/// population is attempted again on the next call.
		/// </summary>
		public void PopChildren()
		{
			if (!m_childPopped)
			{
				try
				{
					OnPopChildren();
				}
				catch (Exception x)
				{
					// User cancellation is rethrown without being logged, and every other failure
					// is logged before it is rethrown.
					if (!(x is OracleIntEx) ||
						((OracleIntEx) x).ExType != OracleIntExType.UserCancel)
						OracleSVCDbg.WriteLine(x);
					throw x;
				}
				m_childPopped = true;
			}
		}

		protected virtual void OnPopChildren()
		{
			// no-op
		}

		public void SetTypeName(OracleRESStr res)
		{
			SetTypeName(
				OracleSVCRes.GetString(
				res));
		}

		public void SetTypeName(string value)
		{
			m_typeName = value;
		}

		/// <summary>
		/// Population is batched inside BeginUpdate/EndUpdate, and the finally block ends the batch
		/// even on the early return from the catch block.
		/// </summary>
		public void PopProperties()
		{
			if (!m_propsPopped)
			{
				Properties.BeginUpdate();
				try
				{
					OnPopProperties();
				}
				catch (Exception x)
				{
					// we assume validation here
					m_propsPopped = true;
					OracleSVCDbg.WriteLine(x);
					return;
				}
				finally
				{
					Properties.EndUpdate();
				}
				m_propsPopped = true;
			}
		}

		/// <summary>
		/// The default publishes the caption as both the instance name and the value of a single
		/// Name property.
		/// </summary>
		protected virtual void OnPopProperties()
		{
			Properties.InstanceName = this.Caption;
			Properties.TypeName = m_typeName;
			PropertyName.Value = this.Caption;
			Properties.AddProperty(PropertyName);
		}

		/// <summary>
		/// Returns true only when GetHelpKeywords completed without throwing. An empty keyword list
		/// still counts as success.
		/// </summary>
		public bool SetHelpKeywords()
		{
			try
			{
				ArrayList arlKF1 = new ArrayList();
				GetHelpKeywords(arlKF1);
				m_helpKeywords =
					(string[]) arlKF1.
					ToArray(typeof(string));
			}
			catch (Exception x)
			{
				m_helpKeywords = null;
				OracleSVCDbg.WriteLine(x);
			}
			if (m_helpKeywords == null)
				return false;
			else
				return true;
		}

		// --------------------
		// ui virtual node event handlers

		protected virtual void OnUIVNodeExpanding(object source,
			OracleUIVNodeEventArgs args)
		{
			PopChildren();
		}

		/// <summary>
		/// The help context is built only on the first selection that creates one. Later selections
		/// only call PopProperties, which does nothing once properties are populated.
		/// </summary>
		protected virtual void OnUIVNodeSelecting(object source,
			OracleUIVNodeEventArgs args)
		{
			PopProperties();
			// note: the below code is pretty inefficient but it's rare that
			// we'll have performance issues due to it (vs the cmd update stuff)
			if (m_userContext == null)
			{
				m_userContext = OracleUILGlobal.VSGPkg.ServiceProvider.CreateEmptyUserContext();
				if (m_userContext == null)
					return;
				// get the keywords for this particular node
				if (m_helpKeywords == null)
				{
					if (!SetHelpKeywords())
						return;
				}
				// add them to the user context
				int iKeyword = m_helpKeywords.Length;
				foreach (string strKeyword in m_helpKeywords)
				{
					iKeyword--;
					if (iKeyword == 0)
						m_userContext.AddAttribute(
							VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1_CaseSensitive,
							"keyword",
							strKeyword);
					else
						m_userContext.AddAttribute(
							VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_Lookup_CaseSensitive,
							"keyword",
							strKeyword);
				}
			}
		}

		protected virtual void OnUIVNodeDoubleClicked(object source,
			OracleUIVNodeEventArgs args)
		{
			// no-op
		}

		// --------------------
		// miscellaneous methods

		public bool ChildPopped { get { return m_childPopped; } }
		/// <summary>
		/// The first child is removed one at a time through RemChild, so each removal raises
		/// ChildRemoved. A new enumerator is taken on each pass because removing a child changes
		/// the list.
		/// </summary>
		public void DepopChildren()
		{
			while (Children.Count > 0)
			{
				IEnumerator enumBC = Children.GetEnumerator();
				enumBC.MoveNext();
				OracleUILNodeBase uilnChild = (OracleUILNodeBase) enumBC.Current;
				RemChild(uilnChild);
			}
			m_childPopped = false;
		}

		/// <summary>
		/// Clears properties and the populated flag so the next PopProperties rebuilds them.
		/// </summary>
		protected void DepopProperties()
		{
			if (m_propsPopped)
			{
				if (m_properties != null)
					m_properties.Clear();
				m_propsPopped = false;
			}
		}

		/// <summary>
		/// The outer update batch makes the clear and the rebuild a single batched update of the
		/// property container.
		/// </summary>
		protected void RepopProperties()
		{
			Properties.BeginUpdate();
			try
			{
				DepopProperties();
				PopProperties();
			}
			finally
			{
				Properties.EndUpdate();
			}
		}
		
		/// <summary>
		/// Unlike the Icon setter, this raises IconChanged even when the icon is unchanged, and it
		/// passes null event args.
		/// </summary>
		public void FireIconChangedEvent()
		{
			if (IconChanged != null)
				IconChanged(this, null);
		}

		public virtual void UpdateContextMenu()
		{
			// no-op
		}

		/// <summary>
		/// The base version only collects the parent chain's keywords, so a root that does not
		/// override this adds none.
		/// </summary>
		protected internal virtual void GetHelpKeywords(ArrayList helpKeywords)
		{
			if (m_parent != null)
				m_parent.GetHelpKeywords(helpKeywords);
		}

		internal class OracleUILNodeIdComparer : IComparer
		{
			public OracleUILNodeIdComparer()
				: base()
			{
			}

			/// <summary>
			/// Each side can be a node or a bare Id string, which lets BinarySearch take a string
			/// key. Ids are compared with culture-sensitive string comparison.
			/// </summary>
			public int Compare(object x, object y)
			{
				OracleUILNodeBase uilnl = x as OracleUILNodeBase;
				string strIdl;
				if (uilnl != null)
					strIdl = uilnl.Id;
				else
					strIdl = (string) x;
				OracleUILNodeBase uilnr = y as OracleUILNodeBase;
				string strIdr;
				if (uilnr != null)
					strIdr = uilnr.Id;
				else
					strIdr = (string) y;
				return strIdl.CompareTo(strIdr);
			}
		}

		internal class OracleUILNodeRankComparer : IComparer
		{
			public OracleUILNodeRankComparer()
				: base()
			{
			}

			public int Compare(object x, object y)
			{
				OracleUILNodeBase uilnl = x as OracleUILNodeBase;
				OracleUILNodeBase uilnr = y as OracleUILNodeBase;
				if (uilnl.m_rank == uilnr.m_rank)
				{
					int iCompareByName =
						String.Compare(uilnl.m_caption, uilnr.m_caption);
					if (iCompareByName != 0)
						return iCompareByName;
					return uilnl.GetHashCode().CompareTo(uilnr.GetHashCode());
				}
				else if (uilnl.m_rank > uilnr.m_rank)
					return 1;
				else
					return -1;
			}
		}

		internal virtual void UpdateNodeInfo(bool bResult)
		{
			// do nothing
		}

		/// <summary>
		/// The query document is looked up by an Id derived from the connection. If none exists,
		/// one is created over a copy of the connection and refreshed. Any failure is only logged.
		/// </summary>
		public void LaunchQueryWindow(OracleUILConn UILConn)
		{
			try
			{
				OracleUIVQueryDoc uivQueryWindow = null;
				// see if there's already a window for the node
				string strQueryWindowId = OracleUILQueryDoc.GetId(UILConn);
				OracleUILQueryDoc uilQueryWindow =
					(OracleUILQueryDoc) OracleUILGlobal.GetDoc(strQueryWindowId);
				if (uilQueryWindow == null)
				{
					// on first use, make a hidden connection
					// this keeps its state nicely invisible
					// until the user is ready to go
					OracleUILConn newUILConn =
						new OracleUILConn(UILConn);
					uilQueryWindow =
						new OracleUILQueryDoc(newUILConn);
					uilQueryWindow.Refresh(true);
				}
				// The first existing view of the document is reused, or a new one is created, and
				// it is then made visible.
				IList aDocViews = uilQueryWindow.GetDocViews(typeof(OracleUIVQueryDoc));
				if (aDocViews.Count > 0)
				{
					uivQueryWindow = (OracleUIVQueryDoc) aDocViews[0];
				}
				else
					uivQueryWindow = new OracleUIVQueryDoc(uilQueryWindow);
				uivQueryWindow.VSGDocView.SetVisible(true, true);
			}
			catch (Exception x)
			{
				OracleSVCDbg.WriteLine(x);
			}
		}
	}
}
