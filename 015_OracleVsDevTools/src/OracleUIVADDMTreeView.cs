/*
 * Shows the ADDM result tree and puts the panel of the selected node into the container it was
 * given. Populate must run after the document view's UILDocData holds an OracleUILADDMDocData; it
 * adds the execution root, fills it, then fills and expands the findings node so the findings are
 * visible at once. Deeper levels are filled only as the user expands them, through OnBeforeExpand.
 * OnAfterSelect swaps the container's content for the selected node's cached panel.
 */
using System.Windows.Forms;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	internal class OracleUIVADDMTreeView : System.Windows.Forms.TreeView
	{
		private Panel		m_nodePanelContainer;
		private OracleUIVADDMDocView m_uivADDMDocView;
		private ADDMTaskExecution m_addmTaskExecution;

		internal OracleUIVADDMTreeView(Panel container, OracleUIVADDMDocView addmDocView):
			base()
		{
			m_nodePanelContainer = container;
			m_uivADDMDocView = addmDocView;
		}

		internal void Populate()
		{
			// The cast yields null if the document data is another type, and the next line then
			// throws.
			OracleUILADDMDocData docData  = m_uivADDMDocView.UILDocData as OracleUILADDMDocData;
			m_addmTaskExecution = docData.TaskExecution;
			OracleUIVADDMExecutionNode node = new OracleUIVADDMExecutionNode(m_addmTaskExecution);
			this.Nodes.Add(node);
			node.Populate();

			// Also populate the first child of the root and expand it
			(node.Nodes[0] as OracleUIVADDMTreeNode).Populate();
			node.Nodes[0].Expand();
		}

		protected override void OnBeforeExpand(System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			base.OnBeforeExpand (e);
			OracleUIVADDMTreeNode node = e.Node as OracleUIVADDMTreeNode;
			// Runs before every expand; Populate returns at once for nodes already filled.
			node.Populate();
		}

		protected override void OnAfterSelect(System.Windows.Forms.TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			OracleUIVADDMTreeNode node = e.Node as OracleUIVADDMTreeNode;
			OracleUIVADDMPanelBase newPanel = node.GetNodePanel();
			// Clear detaches the previous panel without disposing it; the node keeps it cached, so
			// the same panel is shown again on a later selection.
			m_nodePanelContainer.Controls.Clear();
			m_nodePanelContainer.Controls.Add(newPanel);
		}

		internal OracleUIVADDMDocView UIVDocView
		{
			get
			{
				return m_uivADDMDocView;
			}
		}
	}
}
