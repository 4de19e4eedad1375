/*
 * Hosts a Windows Forms tree view inside a control and keeps its top-level tree nodes in the same
 * order as the root's physical children. Expand, collapse, select, rename and double-click events
 * are forwarded to the matching child view nodes. The mouse handlers share a click-state machine,
 * which lets the expand and collapse handlers tell a double click apart, and a drag box that
 * starts drag-and-drop once the pointer leaves it. Right clicks and the menu key raise an empty
 * placeholder context menu, whose Popup handler shows the node's own menu instead. After any
 * change that can alter which rows are on screen, the visible rows are walked so each child node
 * can refresh its dummy node.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections;

    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;

    public sealed class OracleUIVRootNode : OracleUIVNodeBase
    {
        /// <summary>
        /// OnSelectedUILNodeChanged event.
        /// </summary>
        public event System.EventHandler SelectedUILNodeChanged;

        /// <summary>
        /// Outer container for the tree view, which fills it through DockStyle.Fill.
        /// </summary>
        public readonly System.Windows.Forms.Control Control;

        private OracleUIVOETreeView m_treeView;
        private ImageList m_nodeIconImageList;
        /// <summary>
        /// A square of SystemInformation.DragSize centred on the last press over a node, or Empty
        /// when no drag can start.
        /// </summary>
        private Rectangle m_dragBox;
        private OracleUILNodeBase m_dragNode;
        /// <summary>
        /// Click-state machine: 0 is idle, 1 means the left button was pressed once, 2 means it was
        /// released after that press, and 3 means it was pressed again within the system
        /// double-click time. Only state 3 makes the expand, collapse and double-click handlers
        /// treat the gesture as a double click.
        /// </summary>
        private int m_clickState;
        /// <summary>
        /// Tick count of the last left-button release, compared on the next press against
        /// SystemInformation.DoubleClickTime.
        /// </summary>
        private int m_clickTime;
        /// <summary>
        /// Set on a right press and cleared on release, mouse leave or popup, so the popup handler
        /// can tell a mouse-invoked menu from a keyboard one. The two position fields hold where
        /// that press happened.
        /// </summary>
        private bool m_rightButtonPressed;
        private int m_mouseXPosition;
        private int m_mouseYPosition;
        private ContextMenu m_dummyContextMenu;
        private OracleUILDragDropContainer m_dragDropContainer;

        public OracleUIVRootNode(OracleUILNodeBase node) : 
                base(node)
        {
            // The outer control must exist before the tree view is added to its Controls
            // collection below.
            Control = new OracleUIVControlBase();
            
            m_treeView = new OracleUIVOETreeView(this);
            m_treeView.Dock = DockStyle.Fill;
            m_treeView.Size = new Size(150, 150);
            m_treeView.TabIndex = 0;
            m_treeView.Sorted = false;
            m_treeView.AllowDrop = true;
            m_treeView.HideSelection = false;
            
            m_treeView.BeforeExpand += 
                new TreeViewCancelEventHandler(OnTreeViewBeforeExpand);
            m_treeView.AfterExpand += 
                new TreeViewEventHandler(OnTreeViewAfterExpand);
            m_treeView.BeforeCollapse += 
                new TreeViewCancelEventHandler(OnTreeViewBeforeCollapse);
            m_treeView.AfterCollapse += 
                new TreeViewEventHandler(OnTreeViewAfterCollapse);
            m_treeView.MouseUp +=
                new MouseEventHandler(OnTreeViewMouseUp);
            m_treeView.MouseDown +=
                new MouseEventHandler(OnTreeViewMouseDown);
            m_treeView.BeforeSelect += 
                new TreeViewCancelEventHandler(OnTreeViewBeforeSelect);
            m_treeView.AfterSelect +=
                new TreeViewEventHandler(OnTreeViewAfterSelect);
            m_treeView.AfterLabelEdit += 
                new NodeLabelEditEventHandler(OnTreeViewAfterLabelEdit);
            m_treeView.MouseMove +=
                new MouseEventHandler(OnTreeViewMouseMove);
            m_treeView.DoubleClick +=
                new System.EventHandler(OnTreeViewDoubleClick);
            m_treeView.MouseLeave +=
                new System.EventHandler(OnTreeViewMouseLeave);
            
            // Attaching an item-less ContextMenu makes the tree view raise Popup on a right click
            // or the menu key, and OnContextMenuPopUp then shows the real menu.
            m_dummyContextMenu = new ContextMenu();
            m_dummyContextMenu.Popup +=
                new EventHandler(OnContextMenuPopUp);
            m_treeView.ContextMenu = m_dummyContextMenu;

            Control.Controls.Add(m_treeView);
            
            m_nodeIconImageList = OracleSVCRes.GetImageList(OracleRESBmp.OENodes);
            OracleSVCDbg.ThrowIf(m_nodeIconImageList == null);
            m_treeView.ImageList = m_nodeIconImageList;
            
            m_dragDropContainer = new OracleUILDragDropContainer();

            // The machine starts idle. m_clickTime is only read in state 2, and it has been
            // overwritten by a release before that state is reached.
            m_clickState = 0;
            m_clickTime = Environment.TickCount;
            
            Initialize();
        }
        
        protected override void Initialize()
        {
            base.Initialize();
        }
        
        /// <summary>
        /// Maps the selected TreeNode back to its child view node and then to its logical node. It
        /// returns null when nothing is selected or the tree node has no child view node.
        /// </summary>
        public OracleUILNodeBase SelectedUILNode
        {
            get
            {
                OracleUIVNodeBase uivNode = 
                    OracleUIVChildNode.TreeNodeToUIVChildNode(m_treeView.SelectedNode);
                if (uivNode == null) {
                    return null;
                }
                return uivNode.UILNode;
            }
            set
            {
                // Only nodes shown by a child view node own a TreeNode. Any other node, such as
                // this root, trips the debug assert and leaves the selection unchanged. value must
                // not be null, since its UIVNode is read first.
                if (!(value.UIVNode is OracleUIVChildNode)) {
                    OracleSVCDbg.Assert(false);
                    return;
                }
                m_treeView.SelectedNode = 
                    ((OracleUIVChildNode) value.UIVNode).TreeNode;
            }
        }
        
        /// <summary>
        /// The root has no tree node of its own, so there is nothing to rename.
        /// </summary>
        public override void BeginRename()
        {
        }
        
        /// <summary>
        /// The root is the tree view itself, so it reports being expanded and ignores any attempt
        /// to change that.
        /// </summary>
        public override bool IsExpanded
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Inserts the tree nodes of cNew new physical children starting at iNew, keeping the tree
        /// order equal to the m_physChildren order. For iNew = 2 and cNew = 3, children 2, 3 and 4
        /// go to tree positions 2, 3 and 4. Each child's view must be an OracleUIVChildNode, or the
        /// cast throws.
        /// </summary>
        protected override void OnInsertPhysChildren(
            int iNew,
            int cNew,
            bool append)
        {            
            for (int i = 0; i < cNew; i++) {
                OracleUILNodeBase childNode = 
                    (OracleUILNodeBase) m_physChildren[iNew];
                TreeNode childTreeNode =
                    ((OracleUIVChildNode) childNode.UIVNode).TreeNode;
                m_treeView.Nodes.Insert(iNew, childTreeNode);
                iNew++;
            }
            // New rows may now fall in the visible area, so their dummy nodes are refreshed.
            UpdateVisibleDummyNodes();
        }

        protected override void OnRemPhysChild(int iRem)
        {
            // Relies on the same index alignment as insertion: physical child iRem is tree node
            // iRem.
            m_treeView.Nodes.RemoveAt(iRem);
            UpdateVisibleDummyNodes();
        }

        /// <summary>
        /// True for user-initiated actions by mouse or keyboard; otherwise true only when the
        /// global UI context allows prompting.
        /// </summary>
        private bool GetCanPrompt(TreeViewAction action)
        {
            return ((action == TreeViewAction.ByMouse) || 
                    (action == TreeViewAction.ByKeyboard) || 
                    (OracleUILGlobal.UILContext.CanPrompt));
        }

        /// <summary>
        /// Lets the child view populate the node under a wait cursor, with painting and layout
        /// suspended. Any failure cancels the expansion.
        /// </summary>
        private void OnTreeViewBeforeExpand(
            object sender, 
            TreeViewCancelEventArgs e)
        {
            try {                
                OracleUIVChildNode uivNode = 
                    OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
                if (uivNode == null) {
                    OracleSVCDbg.Assert(false);
                    return;
                }
                // State 3 lasts from the second press of a double click until its release, which
                // is the window in which this check sees it.
                if ((m_clickState == 3) && 
                    (uivNode.UILNode.DoActionOnDoubleClick == true)) 
                {
                    ///
                    /// cancel expansion for doubleclicked nodes, to prevent
                    /// an expand/collapse toggle
                    ///
                    e.Cancel = true;
                    return;
                }
                
                // Any other expansion ends the click sequence, so the next press starts over.
                m_clickState = 0;

                Control.Cursor = Cursors.WaitCursor;
                m_treeView.BeginUpdate();
                m_treeView.SuspendLayout();
                // The finally block restores the cursor, layout and painting and refreshes dummy
                // nodes even when OnExpanding throws, before the outer catch handles the error.
                try {
                    uivNode.OnExpanding();
                }
                finally {
                    UpdateVisibleDummyNodes();
                    m_treeView.ResumeLayout();
                    m_treeView.EndUpdate();
                    Control.Cursor = Cursors.Default;
                }
            }
            catch (Exception e2) {
                // A user cancel stays silent. Any other failure shows a message box when prompting
                // is allowed. Every failure is logged and cancels the expansion.
                if ((!(e2 is OracleIntEx)) || 
                    (((OracleIntEx)e2).ExType != OracleIntExType.UserCancel)) 
                {  
                    if (OracleUILGlobal.UILContext.CanPrompt) {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleUILGlobal.UILContext.MessageBoxTitle,
                            string.Format(
                                OracleSVCRes.GetString(OracleRESStr.MsgErrorExpandingNode),
                                e2.Message),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.NoIcon);
                    }
                }
                OracleSVCDbg.WriteLine(e2);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Errors are only logged. The finally block refreshes dummy nodes even after the early
        /// return for an unmapped node.
        /// </summary>
        private void OnTreeViewAfterExpand(
            object sender, 
            TreeViewEventArgs e)
        {
            try {
                try {
                    OracleUIVChildNode uivNode =
                        OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
                    if (uivNode == null) {
                        OracleSVCDbg.Assert(false);
                        return;
                    }
                    uivNode.OnExpanded();
                }
                catch (Exception e2) {
                    OracleSVCDbg.WriteLine(e2);
                }
            }
            finally {
                UpdateVisibleDummyNodes();
            }
        }
        
        /// <summary>
        /// Only a user cancel from OnCollapsing stops the collapse. Other OracleIntEx failures are
        /// wrapped and rethrown, and they and any other exception reach the outer catch, where they
        /// are logged while the collapse goes ahead.
        /// </summary>
        private void OnTreeViewBeforeCollapse(
            object sender, 
            TreeViewCancelEventArgs e)
        {
            try {
                OracleUIVChildNode uivNode =
                    OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
                if (uivNode == null) {
                    OracleSVCDbg.Assert(false);
                    return;
                }
                if ((m_clickState == 3) &&
                    (uivNode.UILNode.DoActionOnDoubleClick == true))
                {
                    ///
                    /// cancel collapse for doubleclicked nodes, to prevent
                    /// an expand/collapse toggle
                    ///
                    e.Cancel = true;
                    return;
                }
                m_clickState = 0;
                try {
                    uivNode.OnCollapsing();
                }
                catch (OracleIntEx e2) {
                    if (e2.ExType == OracleIntExType.UserCancel) {
                        e.Cancel = true;
                    }
                    else {
                        throw new OracleIntEx(e2);
                    }
                }
            }
            catch (Exception e3) {
                OracleSVCDbg.WriteLine(e3);
            }
        }
            
        /// <summary>
        /// Follows the same pattern as after expansion: forward, log any error, then refresh dummy
        /// nodes for rows that came into view.
        /// </summary>
        private void OnTreeViewAfterCollapse(
            object sender, 
            TreeViewEventArgs e)
        {
            try {
                try {
                    OracleUIVChildNode uivNode =
                        OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
                    if (uivNode == null) {
                        OracleSVCDbg.Assert(false);
                        return;
                    }
                    uivNode.OnCollapsed();
                }
                catch (Exception e2) {
                    OracleSVCDbg.WriteLine(e2);
                }
            }
            finally {
                UpdateVisibleDummyNodes();
            }
        }

        /// <summary>
        /// A left release right after a first press moves to state 2 and records the time. Any
        /// other release, including the one ending a double click in state 3, returns to idle.
        /// </summary>
        private void OnTreeViewMouseUp(object sender, MouseEventArgs e)
        {
            try {
                m_rightButtonPressed = false;
                if (e.Button == MouseButtons.Left) {
                    if (m_clickState == 1) {
                        m_clickState = 2;
                    }
                    else {
                        m_clickState = 0;
                    }
                    m_clickTime = Environment.TickCount;
                }
                else {
                    m_clickState = 0;
                }
                ///
                /// reset drag state
                ///
                m_dragBox = Rectangle.Empty;
                m_dragNode = null;
            }
            catch (Exception e2) {
                OracleSVCDbg.WriteLine(e2);
            }
        }
        
        /// <summary>
        /// Returns the first window of the active document whose Object is a designer host. It
        /// returns null when there is no active document or none of its windows hosts one.
        /// </summary>
        private System.ComponentModel.Design.IDesignerHost GetActiveDesigner()
        {
            EnvDTE.DTE   dteService = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();

            if (dteService.ActiveDocument != null)
            {
                System.Collections.IEnumerator enumerator = dteService.ActiveDocument.Windows.GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        EnvDTE.Window  dteWindow = (EnvDTE.Window)enumerator.Current;
                        System.ComponentModel.Design.IDesignerHost designerHost = dteWindow.Object as System.ComponentModel.Design.IDesignerHost;

                        if (designerHost != null)
                        {
                            return designerHost;
                        }
                    }
                }
                finally
                {
                    // Mirrors foreach: the enumerator is disposed if it supports IDisposable, even
                    // after the early return.
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Right presses remember their position for the popup handler. Left presses advance the
        /// click machine: 0 goes to 1, 2 goes to 3 or back to 1 depending on timing, and 1 or 3
        /// goes to 0. Any other button resets to idle.
        /// </summary>
        private void OnTreeViewMouseDown(object sender, MouseEventArgs e)
        {
            try {
                if (e.Button == MouseButtons.Right) {
                    m_rightButtonPressed = true;
                    m_mouseXPosition = e.X;
                    m_mouseYPosition = e.Y;
                }
                else {
                    m_rightButtonPressed = false;
                }
                if (e.Button == MouseButtons.Left) {
                    if (m_clickState == 0) {
                        m_clickState = 1;
                    }
                    else if (m_clickState == 2) {
                        // A second press counts as a double click only if it comes within the
                        // system double-click time after the first release; a later press starts
                        // over at state 1.
                        if (Environment.TickCount - m_clickTime <= SystemInformation.DoubleClickTime) {
                            // For a double-click time of 500 ms and a release at tick 1000, a
                            // press at tick 1400 gives 400 ≤ 500 and state 3, while a press at
                            // tick 1600 gives 600 and state 1.
                            m_clickState = 3;
                        }
                        else {
                            m_clickState = 1;
                        }
                    }
                    else {
                        m_clickState = 0;
                    }
                }
                else {
                    m_clickState = 0;
                }
                ///
                /// check for drag event
                ///
                if ((e.Button == MouseButtons.Right) || 
                    (e.Button == MouseButtons.Left))
                {
                    // Either button selects the node under the pointer, so the context menu and a
                    // drag both act on it. A press on empty space clears the drag box and leaves
                    // the selection alone.
                    TreeNode treeNode = m_treeView.GetNodeAt(e.X, e.Y);
                    if (treeNode == null) {
                        m_dragBox = Rectangle.Empty;
                        return;
                    }
                    m_treeView.SelectedNode = treeNode;
                    m_dragNode = SelectedUILNode;
                    Size dragSize = SystemInformation.DragSize;
                    // Centres the box on the press. With a 4×4 drag size and a press at (100, 50),
                    // the box covers x 98–101 and y 48–51.
                    m_dragBox = new Rectangle(
                        new Point(
                            e.X - (dragSize.Width / 2), 
                            e.Y - (dragSize.Height / 2)), 
                        dragSize);
                }
            }
            catch (Exception e2) {
                OracleSVCDbg.WriteLine(e2);
            }
        }

        /// <summary>
        /// Dummy nodes are refreshed first, since the selection may have brought new rows into
        /// view, and then listeners are told.
        /// </summary>
        private void OnTreeViewAfterSelect(
            object sender, 
            TreeViewEventArgs e)
        {
            try {
                UpdateVisibleDummyNodes();
                if (this.SelectedUILNodeChanged != null) {
                   this.SelectedUILNodeChanged(this, new System.EventArgs());
                }
            }
            catch (Exception e2) {
                OracleSVCDbg.WriteLine(e2);
            }
        }

        /// <summary>
        /// Lets the child view react before the selection changes. Errors are logged and never
        /// cancel the selection.
        /// </summary>
        private void OnTreeViewBeforeSelect(
            object sender, 
            TreeViewCancelEventArgs e)
        {
            try {
                OracleUIVChildNode uivNode = 
                    OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
                if (uivNode == null) {
                    OracleSVCDbg.Assert(false);
                    return;
                }
                uivNode.OnSelecting();
            }
            catch (Exception e2) {
                OracleSVCDbg.WriteLine(e2);
            }
        }

        /// <summary>
        /// Label editing is switched off as soon as an edit ends. e.Label is null when the text is
        /// left unchanged or the edit is cancelled, and it is passed on as is. If OnRenamed throws,
        /// the edit is cancelled and the old text stays.
        /// </summary>
        private void OnTreeViewAfterLabelEdit(
            object sender,
            NodeLabelEditEventArgs e)
        {
            try {
                m_treeView.LabelEdit = false;
                OracleUIVChildNode uivNode =
                    OracleUIVChildNode.TreeNodeToUIVChildNode(e.Node);
                if (uivNode == null) {
                    OracleSVCDbg.Assert(false);
                    return;
                }
                uivNode.OnRenamed(e.Label);
            }
            catch (Exception e2) {
                e.CancelEdit = true;
                OracleSVCDbg.WriteLine(e2);
            }
        }
        
        /// <summary>
        /// Acts only on a real double click (state 3) over a node that asks for it. The selected
        /// node is the one chosen by the presses in MouseDown.
        /// </summary>
        private void OnTreeViewDoubleClick(
            object sender,
            EventArgs e)
        {
            try {
                TreeNode treeNode = m_treeView.SelectedNode;
                if (treeNode == null) {
                    return;
                }
                OracleUIVChildNode uivNode =
                    OracleUIVChildNode.TreeNodeToUIVChildNode(treeNode);
                if (uivNode == null) {
                    OracleSVCDbg.Assert(false);
                    return;
                }
                if ((m_clickState == 3) && 
                    (uivNode.UILNode.DoActionOnDoubleClick == true)) 
                {
                    uivNode.OnDoubleClicked();
                }
            }
            catch (Exception e2) {
                OracleSVCDbg.WriteLine(e2);
            }
        }
        
        /// <summary>
        /// While the left button is held, a drag starts once the pointer leaves the box around the
        /// press that chose m_dragNode. An empty box or no node means no drag.
        /// </summary>
        private void OnTreeViewMouseMove(object sender, MouseEventArgs e)
        {
            try {
                ///
                /// check for drag event
                ///
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                    if ((m_dragBox == Rectangle.Empty) || 
                        m_dragBox.Contains(e.X, e.Y) ||
                        (m_dragNode == null)) 
                    {
                        return;
                    }
                    // The shared container is cleared and refilled by the node for every drag, so
                    // nothing carries over from a previous drag.
                    m_dragDropContainer.ClearObjects();
                    m_dragNode.PopDragAndDrop(m_dragDropContainer);
                    m_dragDropContainer.VSGDragDropContainer.DoDragDrop(
                        m_treeView);
                }
            }
            catch (Exception e2) {
                OracleSVCDbg.WriteLine(e2);
            }
        }

        /// <summary>
        /// A right click opens the menu at the press point, for the node under it. Otherwise, as
        /// with the menu key, it opens for the selected node at the left edge just below its row.
        /// The point is converted from tree-view to screen coordinates.
        /// </summary>
        private void OnContextMenuPopUp(object sender, EventArgs args)
        {
            try {
                TreeNode treeNode = null;
                if (m_rightButtonPressed) {
                    treeNode = 
                        m_treeView.GetNodeAt(m_mouseXPosition, m_mouseYPosition);
                }
                else {
                    treeNode = m_treeView.SelectedNode;
                }
                if (treeNode == null) {
                    // Clearing the flag here and below keeps a stale right press from steering a
                    // later keyboard-invoked menu.
                    m_rightButtonPressed = false;
                    return;
                }

                Point contextMenuPosition;
                if (m_rightButtonPressed) {
                    contextMenuPosition = 
                        new Point(m_mouseXPosition, m_mouseYPosition);
                    m_rightButtonPressed = false;
                }
                else {
                    contextMenuPosition = 
                        new Point(0, treeNode.Bounds.Bottom);
                }
                OracleUIVChildNode uivNode =
                    OracleUIVChildNode.TreeNodeToUIVChildNode(treeNode);
                // The node supplies the menu's GUID and ID and the command target that receives
                // its commands.
                OracleUILGlobal.VSGPkg.ShowContextMenu(
                    uivNode.UILNode.CtxMenuGuid,
                    uivNode.UILNode.CtxMenuId,
                    m_treeView.PointToScreen(contextMenuPosition),
                    uivNode.UILNode.CmdTarget);
            }
            catch (Exception e2) {
                OracleSVCDbg.WriteLine(e2);
            }
        }
        
        /// <summary>
        /// Walks VisibleCount + 1 rows from the top row, the extra one covering a partly visible
        /// last row, and asks each mapped child node to update its dummy node. Running out of tree
        /// nodes ends the walk early, and errors are logged while painting resumes.
        /// </summary>
        public void UpdateVisibleDummyNodes()
        {
            m_treeView.BeginUpdate();
            try {
                TreeNode curTreeNode = m_treeView.TopNode;
                for (int i = 0, n = m_treeView.VisibleCount + 1; i < n; i++) {
                    if (curTreeNode == null) {
                        break;
                    }
                    OracleUIVChildNode uivNode = 
                        OracleUIVChildNode.TreeNodeToUIVChildNode(curTreeNode);
                    if (uivNode != null) {
                        uivNode.UpdateDummyNode();
                    }
                    curTreeNode = curTreeNode.NextVisibleNode;
                }
            }
            catch (Exception e) {
                OracleSVCDbg.WriteLine(e);
            }
            finally {
                m_treeView.EndUpdate();
            }
        }
        
        private void OnTreeViewMouseLeave(object sender, EventArgs e)
        {
            m_rightButtonPressed = false;
        }

        /// <summary>
        /// A tree view that refreshes dummy nodes whenever vertical scrolling or resizing changes
        /// which rows are on screen.
        /// </summary>
        private class OracleUIVOETreeView : System.Windows.Forms.TreeView 
        {
            private OracleUIVRootNode m_uivRootNode;
            
            public OracleUIVOETreeView(OracleUIVRootNode uivRootNode)
            {
                m_uivRootNode = uivRootNode;
                
                //
                // render this tree view with double buffering to prevent
                // flashes when scrolling
                //
                SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            }
            
            protected override void WndProc(ref Message m)
            {
                try {
                    // Base handling runs first, so TopNode already reflects the scroll when dummy
                    // nodes are refreshed.
                    base.WndProc(ref m);
                    ///
                    /// get all the dummy nodes updated after ensurevisible()
                    /// or scrolling
                    ///
                    if (m.Msg == 277 /* WM_VSCROLL */) {
                        m_uivRootNode.UpdateVisibleDummyNodes();
                    }
                }
                catch (Exception e) {
                    OracleSVCDbg.WriteLine(e);
                }
            }
            
            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged (e);
                // A new size changes VisibleCount, so rows that have just become visible are
                // refreshed.
                m_uivRootNode.UpdateVisibleDummyNodes();
            }
        }
    }
}
