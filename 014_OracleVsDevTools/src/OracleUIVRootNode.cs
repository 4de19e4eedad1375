using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Root of the explorer tree. It owns the TreeView, routes its events to the child nodes and
	/// tracks clicks, drags and right-clicks across those events.
	/// </summary>
	public sealed class OracleUIVRootNode : OracleUIVNodeBase
	{
		// Events
		public event EventHandler SelectedUILNodeChanged;

		// Fires when the selection is changed to a different node.
	
		// Constructors
		public OracleUIVRootNode(OracleUILNodeBase node)
			: base(node)
		{
			Control = new OracleUIVControlBase();

			// The tree gets the root so it can refresh dummy nodes on scroll messages and resizes.
			m_treeView = new OracleUIVOETreeView(this);
			m_treeView.Dock = DockStyle.Fill;
			m_treeView.Size = new Size(150, 150);
			m_treeView.TabIndex = 0;
			m_treeView.Sorted = false;
			m_treeView.AllowDrop = true;
			// Keeps the selected node highlighted when focus leaves the tree, so commands outside
			// it still show their target.
			m_treeView.HideSelection = false;

			// Set Event Handlers
			m_treeView.BeforeExpand += new TreeViewCancelEventHandler(OnTreeViewBeforeExpand);
			m_treeView.AfterExpand += new TreeViewEventHandler(OnTreeViewAfterExpand);
			m_treeView.BeforeCollapse += new TreeViewCancelEventHandler(OnTreeViewBeforeCollapse);
			m_treeView.AfterCollapse += new TreeViewEventHandler(OnTreeViewAfterCollapse);
			m_treeView.MouseUp += new MouseEventHandler(OnTreeViewMouseUp);
			m_treeView.MouseDown += new MouseEventHandler(OnTreeViewMouseDown);
			m_treeView.BeforeSelect += new TreeViewCancelEventHandler(OnTreeViewBeforeSelect);
			m_treeView.AfterSelect += new TreeViewEventHandler(OnTreeViewAfterSelect);
			m_treeView.AfterLabelEdit += new NodeLabelEditEventHandler(OnTreeViewAfterLabelEdit);
			m_treeView.MouseMove += new MouseEventHandler(OnTreeViewMouseMove);
			m_treeView.DoubleClick += new EventHandler(OnTreeViewDoubleClick);
			m_treeView.MouseLeave += new EventHandler(OnTreeViewMouseLeave);

			// Create dummy context menu for our node to get a message when the context menu is about to appear
			m_dummyContextMenu = new ContextMenu();
			m_dummyContextMenu.Popup += new EventHandler(OnContextMenuPopUp);
			m_treeView.ContextMenu = m_dummyContextMenu;
			
			Control.Controls.Add(m_treeView);

			// Create the image list of the node bitmaps
			m_nodeIconImageList = OracleSVCRes.GetImageList(OracleRESBmp.OENodes);
			// Node images are required; the constructor fails instead of building a tree without
			// icons.
			OracleSVCDbg.ThrowIf(m_nodeIconImageList == null);
			m_treeView.ImageList = m_nodeIconImageList;

			m_dragDropContainer = new OracleUILDragDropContainer();

			m_clickState = 0;
			// Starts the double-click timer from now, so the first tick comparison has a sane
			// base.
			m_clickTime = Environment.TickCount;

			Initialize();
		}

		protected override void Initialize()
		{
			base.Initialize();
		}

		// Public Properties

		// SelectedUILNode
		public OracleUILNodeBase SelectedUILNode
		{
			get
			{
				OracleUIVNodeBase uivnode;
				// Null when the selected tree node maps to no child node, including when nothing
				// is selected.
				uivnode = OracleUIVChildNode.TreeNodeToUIVChildNode(m_treeView.SelectedNode);
				if (uivnode == null)
					return null;

				return uivnode.UILNode;
			}
			set
			{
				// Only nodes backed by a child node have a TreeNode to select; anything else is
				// asserted and ignored.
				if (!(value.UIVNode is OracleUIVChildNode))
				{
					OracleSVCDbg.Assert(false);
					return;
				}

				m_treeView.SelectedNode = ((OracleUIVChildNode)value.UIVNode).TreeNode;
			}
		}

		public override void BeginRename()
		{

		}

		// IsExpanded
		public override bool IsExpanded
		{
			// The root has no TreeNode of its own, so it always reports itself expanded.
			get
			{
				return true;
			}

			set
			{
				// Can't collapse.
			}
		}

		// Protected methods
		protected override void OnInsertPhysChildren(int iNew, int cNew, bool append)
		{
			// Inserts at rising indexes so the tree order matches m_physChildren. m_physChildren
			// must already hold the new nodes at iNew..iNew+cNew-1, and each must be backed by an
			// OracleUIVChildNode, or the cast throws.
			for (int n = 0; n < cNew; n ++)
			{
				OracleUILNodeBase uilnode;
				TreeNode tnode;

				uilnode = (OracleUILNodeBase)m_physChildren[iNew];
				tnode = ((OracleUIVChildNode)uilnode.UIVNode).TreeNode;
				m_treeView.Nodes.Insert(iNew, tnode);
				iNew ++;
			}
			UpdateVisibleDummyNodes();
		}

		protected override void OnRemPhysChild(int iRem)
		{
			m_treeView.Nodes.RemoveAt(iRem);
			UpdateVisibleDummyNodes();
		}

		private bool GetCanPrompt(TreeViewAction action)
		{
		    // True for mouse or keyboard actions, and otherwise only when the context allows
		    // prompts.
		    return (action == TreeViewAction.ByMouse || 
				action == TreeViewAction.ByKeyboard ||
				OracleUILGlobal.UILContext.CanPrompt);
		}

		// Windows Forms Event handlers
		private void OnTreeViewBeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			try
			{
				OracleUIVChildNode uivnode;			

				uivnode = OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
				if (uivnode == null)
				{
					OracleSVCDbg.Assert(false);
					return;
				}

				// If its a double-click and the node attaches an action to double-click then don't expand
				if (m_clickState == 3 && uivnode.UILNode.DoActionOnDoubleClick == true)
				{
					e.Cancel = true;
					return;
				}

				// forget the last click since it may have been the expansion on a double click
				m_clickState = 0;

				// Expansion may load children on demand. Redraw and layout are held off so nodes
				// added during OnExpanding do not repaint one by one.
				Control.Cursor = Cursors.WaitCursor;
				m_treeView.BeginUpdate();
				m_treeView.SuspendLayout();
				try
				{
					uivnode.OnExpanding();
				}
				finally
				{
					// Runs even when OnExpanding throws, so the cursor and painting are always
					// restored.
					UpdateVisibleDummyNodes();
					m_treeView.ResumeLayout();
					m_treeView.EndUpdate();
					Control.Cursor = Cursors.Default;
				}
			}
			catch (Exception ex)
			{
				// A user cancel is silent. Other errors are shown only when prompting is allowed,
				// and every failure cancels the expansion.
				if (ex is OracleIntEx == false || ((OracleIntEx)ex).ExType != OracleIntExType.UserCancel)
				{
					if (OracleUILGlobal.UILContext.CanPrompt)
					{
						string msg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorExpandingNode),
							ex.Message);
						OracleUILGlobal.VSGPkg.ShowMessageBox(
							OracleUILGlobal.UILContext.MessageBoxTitle,
							msg,
							0, // IDS value 
							OracleVSGMsgBoxBtns.Ok,
							OracleVSGMsgBoxBtn.Ok,
							OracleVSGMsgBoxIcon.NoIcon);
					}
				}

				OracleSVCDbg.WriteLine(ex);
				e.Cancel = true;
			}
		}

		private void OnTreeViewAfterExpand(object sender, TreeViewEventArgs e)
		{
			try
			{
				OracleUIVChildNode uivnode;			

				uivnode = OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
				if (uivnode == null)
				{
					OracleSVCDbg.Assert(false);
					return;
				}
				uivnode.OnExpanded();
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
			finally
			{
				UpdateVisibleDummyNodes();
			}
		}

		private void OnTreeViewBeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			try
			{
				OracleUIVChildNode uivnode;

				uivnode = OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);

				if (uivnode == null)
				{
					OracleSVCDbg.Assert(false);
					return;
				}

				// If its a double-click and the node attaches an action to double-click then don't collapse
				if (m_clickState == 3 && uivnode.UILNode.DoActionOnDoubleClick == true)
				{
					e.Cancel = true;
					return;
				}

				// forget the last click since it may have been the collapse on a double click
				m_clickState = 0;

				try
				{
					uivnode.OnCollapsing();
				}
				catch (OracleIntEx ex)
				{
					// A user cancel vetoes the collapse. Other failures are only logged by the
					// outer catch, so the collapse still goes ahead.
					if (ex.ExType == OracleIntExType.UserCancel)
					{
						e.Cancel = true;
					}
					else
					{
						throw new OracleIntEx(ex);
					}
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		private void OnTreeViewAfterCollapse(object sender, TreeViewEventArgs e)
		{
			try
			{
				OracleUIVChildNode uivnode;			

				uivnode = OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
				if (uivnode == null)
				{
					OracleSVCDbg.Assert(false);
					return;
				}

				// Notify the tree node
				uivnode.OnCollapsed();
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
			finally
			{
				UpdateVisibleDummyNodes();
			}
		}


		private void OnTreeViewMouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				// Reset right button pressed indicator
				m_rightButtonPressed = false;

				if (e.Button == MouseButtons.Left)
				{
					// State 1 (first press) becomes 2 (first click released). Releasing in any
					// other state, including 3, resets the tracker.
					if (m_clickState == 1)
					{
						// Indicate that one click has ended
						m_clickState = 2;
					}
					else
					{
						// reset the click state
						m_clickState = 0;
					}
				
					// Save the time
					m_clickTime = Environment.TickCount;
				}
				else
				{
					// reset the click state
					m_clickState = 0;
				}

				// A release ends any drag candidate.
				m_dragBox = System.Drawing.Rectangle.Empty;
				m_dragNode = null;
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		private System.ComponentModel.Design.IDesignerHost GetActiveDesigner()
		{
			EnvDTE.DTE dte;
			System.ComponentModel.Design.IDesignerHost host;

			dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();
			if (dte.ActiveDocument != null)
			{
				foreach (EnvDTE.Window w in dte.ActiveDocument.Windows)
				{
					host = w.Object as System.ComponentModel.Design.IDesignerHost;
					if (host != null)
					{
						return host;
					}
				}
			}
			return null;
		}

		private void OnTreeViewMouseDown(object sender, MouseEventArgs e)
		{
			try
			{

				if (e.Button == MouseButtons.Right)
				{
					m_rightButtonPressed = true;
					m_mouseXPosition = e.X;
					m_mouseYPosition = e.Y;
				}
				else
				{
					m_rightButtonPressed = false;
				}

				if (e.Button == MouseButtons.Left)
				{
					// Track clicks - a maximum of 2 unambiguous clicks can be tracked at any given time
					if (m_clickState == 0)
					{
						m_clickState = 1;
					}
					else if (m_clickState == 2) 
					{
						// The gap since the last release is compared with the system double-click
						// time. A shorter gap counts as a double click; a longer one starts over
						// as a first click.
						if (Environment.TickCount - m_clickTime <= SystemInformation.DoubleClickTime)
						{
							//	Second click has ended - this was a double click
							m_clickState = 3;
						}
						else
						{
							// second click is too slow - just repeat the first click
							m_clickState = 1;
						}
					}
					else
					{
						// reset the click state
						m_clickState = 0;
					}
				}
				else
				{
					// reset the click state
					m_clickState = 0;
				}

				// Both buttons select the node under the cursor first, so context menus and drags
				// act on the clicked node rather than the previous selection.
				if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Left)
				{
					TreeNode node;

					node = m_treeView.GetNodeAt(e.X, e.Y);
					if (node == null)
					{
						// A press on empty space leaves no drag box, so MouseMove will not start a
						// drag.
						m_dragBox = System.Drawing.Rectangle.Empty;
						return;
					}

					// Set the selection to the clicked node
					m_treeView.SelectedNode = node;
					m_dragNode = this.SelectedUILNode;

					// The box is centred on the press point. For example, with a 4x4 DragSize, a
					// press at (100,50) gives a box at (98,48) of size 4x4. Dragging starts only
					// once the pointer leaves it.
					Size dragSize = SystemInformation.DragSize;
					m_dragBox = new Rectangle(new Point(e.X - (dragSize.Width / 2),
										   e.Y - (dragSize.Height / 2)),
							  dragSize);
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		private void OnTreeViewAfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				UpdateVisibleDummyNodes();
				if (this.SelectedUILNodeChanged != null)
					SelectedUILNodeChanged(this, new System.EventArgs());
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		private void OnTreeViewBeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			OracleUIVChildNode uivnode;			
			try
			{
				uivnode = OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
				if (uivnode == null)
				{
					OracleSVCDbg.Assert(false);
					return;
				}
				uivnode.OnSelecting();
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		private void OnTreeViewAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			try
			{
				// Label editing stays on only for the rename in progress; it is switched off
				// before the rename is applied.
				m_treeView.LabelEdit = false;

				OracleUIVChildNode uivnode;

				uivnode = OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
				if (uivnode == null)
				{
					OracleSVCDbg.Assert(false);
					return;
				}
				uivnode.OnRenamed(e.Label);
			}
			catch (Exception ex)
			{
				// Cancel the edit so that a failed rename does not fall back to a standard rename.
				e.CancelEdit = true;
				OracleSVCDbg.WriteLine(ex);
			}
		}

		private void OnTreeViewDoubleClick(object sender, EventArgs e)
		{
			try
			{
				TreeNode tnode = m_treeView.SelectedNode;

				if (tnode == null)
					return;

				OracleUIVChildNode uivnode = OracleUIVChildNode.TreeNodeToUIVChildNode(tnode);
				{
					if (uivnode == null)
					{
						OracleSVCDbg.Assert(false);
						return;
					}
				}

				// Only act on a double-click if the node attaches an action to it
				if (m_clickState == 3 && uivnode.UILNode.DoActionOnDoubleClick == true)
				{
					uivnode.OnDoubleClicked();
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		private void OnTreeViewMouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
				{
					// If user not dragged enough distance then return
					if (m_dragBox == System.Drawing.Rectangle.Empty || m_dragBox.Contains(e.X, e.Y))
					{
						return;
					}

					if (m_dragNode == null)
						return;

					// Cleared first so objects from an earlier drag are not carried into this one.
					m_dragDropContainer.ClearObjects();
					m_dragNode.PopDragAndDrop(m_dragDropContainer);
					m_dragDropContainer.VSGDragDropContainer.DoDragDrop(m_treeView);

				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}


		private void OnContextMenuPopUp(object sender, EventArgs args)
		{
			try
			{
				TreeNode tn = null;
						
				// Find the tree node thats right-clicked and notify it
				if (m_rightButtonPressed)
				{
					tn = m_treeView.GetNodeAt(m_mouseXPosition, m_mouseYPosition);
				}
				else
				{
					// This should get the currently highlighted node
					tn = m_treeView.SelectedNode;
				}

				if (tn == null)
				{
					m_rightButtonPressed = false;
					return;
				}

				Point ptMouse;
				if (m_rightButtonPressed)
				{
					ptMouse = new Point(m_mouseXPosition, m_mouseYPosition);
					// The flag is cleared once used, so a later keyboard-opened menu does not
					// reuse an old mouse position.
					m_rightButtonPressed = false;
				}
				else
				{
					// Pop the context menu just below the currently selected item
					ptMouse = new Point(0, tn.Bounds.Bottom);
				}

				OracleUIVChildNode uivnode = OracleUIVChildNode.TreeNodeToUIVChildNode(tn);
				OracleUILGlobal.VSGPkg.ShowContextMenu(uivnode.UILNode.CtxMenuGuid, uivnode.UILNode.CtxMenuId,
					m_treeView.PointToScreen(ptMouse), uivnode.UILNode.CmdTarget);
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		/// <summary>
		/// Refreshes dummy nodes only for rows on screen. VisibleCount counts fully shown rows, so
		/// one more covers a partly shown last row.
		/// </summary>
		public void UpdateVisibleDummyNodes()
		{
			m_treeView.BeginUpdate();
			try
			{
				TreeNode tn = m_treeView.TopNode;
				int cVisible = m_treeView.VisibleCount + 1;
				for (int n = 0; n < cVisible; n ++)
				{
					if (tn == null)
					{
						break;
					}

					OracleUIVChildNode uivNode = OracleUIVChildNode.TreeNodeToUIVChildNode(tn);
					if (uivNode != null)
					{
						uivNode.UpdateDummyNode();
					}

					tn = tn.NextVisibleNode;
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
			finally
			{
				m_treeView.EndUpdate();
			}
		}

		
		// Reset the right mouse button flag when the mouse leaves the tree view.
		private void OnTreeViewMouseLeave(object sender, EventArgs e)
		{
			m_rightButtonPressed = false;
		}


	    // Custom OracleTreeView
		private class OracleUIVOETreeView : TreeView
		{
			private OracleUIVRootNode m_uivRootNode;
			public OracleUIVOETreeView(OracleUIVRootNode uivRootNode)
			{				
				m_uivRootNode = uivRootNode;
				this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			}

			protected override void WndProc(ref Message m)
			{
				try
				{
					// The base handler runs first so the tree's top node is already updated when
					// dummy nodes are refreshed after message 277.
					base.WndProc(ref m);
					if (m.Msg == 277)
					{
						m_uivRootNode.UpdateVisibleDummyNodes();
					}
				}
				catch (Exception ex)
				{
					OracleSVCDbg.WriteLine(ex);
				}
			}

			protected override void OnSizeChanged(System.EventArgs e)
			{
				base.OnSizeChanged(e);
				// A new size changes how many rows are visible.
				m_uivRootNode.UpdateVisibleDummyNodes();
			}
	    }

		public readonly Control Control;  // root control for the OE treeview - exposed to the Framework.
		private OracleUIVOETreeView m_treeView;
		private ImageList m_nodeIconImageList;
		private Rectangle m_dragBox;
		private OracleUILNodeBase m_dragNode;
		
		// Track single and double clicks
		private int m_clickState;  // The state of the last click
		private int m_clickTime;   // Time of the last click 
		private bool m_rightButtonPressed;
		private int m_mouseXPosition;
		private int m_mouseYPosition;

		// To enable getting all context menu popup notifications
		// in the RootNode, preset dummy context menu is assigned to the
		// treeview. On popup events, context menu for the child node
		// is built and the dummy context menu is ignored.
		private ContextMenu m_dummyContextMenu;
		private OracleUILDragDropContainer m_dragDropContainer;
	}
}
