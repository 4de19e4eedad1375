/*
 * Adds view behavior to a UILOE: the constructor takes the root node's view node, re-raises its
 * selection change as this object's event, and waits for Initialized. After initialization the
 * root control fills the window pane, and window activation or pane focus moves focus there and
 * sets prompt state on the global UI context.
 */
using System;
using System.Text;

namespace Oracle.VsDevTools
{
    public sealed class OracleUIVOE
    {
        // VOE-specific members go in this file
        public readonly OracleUILOE UILOE;

        private OracleUIVRootNode m_uivRootNode;

        public event EventHandler SelectedUILNodeChanged;

        public OracleUIVOE(OracleUILOE uilOE)
        {
            UILOE = uilOE;
            
            // The cast throws InvalidCastException if the root's view node is not an
            // OracleUIVRootNode.
            m_uivRootNode = (OracleUIVRootNode)UILOE.RootNode.UIVNode;
            m_uivRootNode.SelectedUILNodeChanged += OnRootSelectedUILNodeChanged;
            UILOE.Initialized += OnUILOEInitialized;
        }

        public OracleUILNodeBase SelectedUILNode
        {
            // Selection state lives only in the root view node; this object stores none.
            get { return m_uivRootNode.SelectedUILNode; }
            set { m_uivRootNode.SelectedUILNode = value; }
        }

        private void OnRootSelectedUILNodeChanged(object sender, EventArgs args)
        {
           if (SelectedUILNodeChanged != null)
           {
              // Sender becomes this object, not the root node.
              SelectedUILNodeChanged(this, new EventArgs());
           }
        }

        private void OnUILOEInitialized(object sender, EventArgs e)
        {
            // Set up UI items that require the OE to be initialized 
            m_uivRootNode.Control.Dock = System.Windows.Forms.DockStyle.Fill;
            UILOE.VSGOE.VSGWindowPane.Controls.Add(m_uivRootNode.Control);

            // When the window is activated or gets focus, focus the tree view
            UILOE.VSGOE.Activated += OnVSGOEActivated;
            UILOE.VSGOE.VSGWindowPane.GotFocus += OnVSGOEContentPaneGotFocus;
        }

    #region Custom event handlers go in this region of the file

        private void OnVSGOEContentPaneGotFocus(object sender, EventArgs e)
        {
           m_uivRootNode.Control.Focus();
           // Both focus handlers do identical work, so either path enables prompting with the
           // explorer window title.
           OracleUILGlobal.UILContext.CanPrompt = true;
           OracleUILGlobal.UILContext.MessageBoxTitle = OracleSVCRes.GetString(OracleRESStr.ExplorerWindow);
        }
        private void OnVSGOEActivated(object sender, EventArgs e)
        {
           m_uivRootNode.Control.Focus();
           OracleUILGlobal.UILContext.CanPrompt = true;
           OracleUILGlobal.UILContext.MessageBoxTitle = OracleSVCRes.GetString(OracleRESStr.ExplorerWindow);
        }
    #endregion
    } // end class OracleUIVOE
} // end namespace Oracle.VsDevTools
