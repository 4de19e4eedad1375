/*
 * Builds a lazily filled tree of ADDM analysis results: an execution root holds one findings node,
 * which holds one node per task finding, each holding one node per recommendation, each holding
 * one node per action. A node builds its children only on its first Populate call, guarded by a
 * flag that the base Populate sets. A child that can have children gets an empty placeholder child
 * so that the tree shows an expand box before its real children exist. Each node creates its
 * detail panel on the first GetNodePanel call, runs InitContent on it once, and returns that same
 * panel on every later call.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	internal abstract class OracleUIVADDMTreeNode : TreeNode
	{
		/// <summary>
		/// Identifies the level of this node in the ADDM tree; set once by each subclass
		/// constructor.
		/// </summary>
		protected ADDMTreeNodeType	m_nodeType;
		/// <summary>
		/// Cached detail panel; null until GetNodePanel first runs, after which HasPanel is true.
		/// </summary>
		protected OracleUIVADDMPanelBase m_panel;
		/// <summary>
		/// True once Populate has run; each overriding Populate returns early when it is set, so
		/// children are built only once.
		/// </summary>
		protected bool m_bPopulate;

		/// <summary>
		/// Each subclass creates its own panel type here and caches it in m_panel.
		/// </summary>
		internal abstract OracleUIVADDMPanelBase GetNodePanel();

		internal OracleUIVADDMTreeNode(ADDMTreeNodeType nodeType, string text) : 
			base(text)
		{
			this.m_nodeType = nodeType;
			this.m_panel    = null;
			this.m_bPopulate = false;
		}

		/// <summary>
		/// Overrides must call this at their end; without it the flag stays false, and every expand
		/// would clear and rebuild the children, dropping any expanded subtrees.
		/// </summary>
		internal virtual void Populate()
		{
			this.m_bPopulate = true;
		}

		/// <summary>
		/// Only works once the node sits in an OracleUIVADDMTreeView; in any other tree, or with no
		/// tree, the cast yields null and this getter throws a NullReferenceException.
		/// </summary>
		internal virtual OracleUIVADDMDocView UIVDocView
		{
			get
			{
				return (this.TreeView as OracleUIVADDMTreeView).UIVDocView;
			}
		}

		internal virtual bool HasPanel
		{
			get
			{
				return this.m_panel != null;
			}
		}
	}

	internal class OracleUIVADDMExecutionNode : OracleUIVADDMTreeNode
	{
		ADDMTaskExecution m_addmTaskExecution;
		internal OracleUIVADDMExecutionNode(ADDMTaskExecution addmTaskExecution) :
			base(ADDMTreeNodeType.ExecutionNode, OracleSVCRes.GetString(OracleRESStr.PerformanceAnalysis))
		{
			m_addmTaskExecution = addmTaskExecution;
		}

		internal override OracleUIVADDMPanelBase GetNodePanel()
		{
			if (m_panel == null)
			{
				m_panel = new OracleUIVADDMExecutionPanel( this.UIVDocView);
				m_panel.InitContent();
			}
			return m_panel;
		}

		internal override void Populate()
		{
			if (this.m_bPopulate)
				return;

			// Removes the empty placeholder child that was added when this node was created.
			this.Nodes.Clear();
			// Findings and information findings both go to this single child; the panel receives
			// both collections.
			OracleUIVADDMFindingsNode findingsNode = new OracleUIVADDMFindingsNode(
				this.m_addmTaskExecution.Findings, this.m_addmTaskExecution.InformationFindings);
			
			// Add a dummy node so that it doesn't generate the expand/collapse box
			findingsNode.Nodes.Add(String.Empty);
			this.Nodes.Add(findingsNode);
			base.Populate ();
		}
	}

	internal class OracleUIVADDMFindingsNode : OracleUIVADDMTreeNode
	{
		private ADDMTaskFindingCollection m_addmTaskFindings;
		private ADDMTaskFindingCollection m_addmInfoFindings;
		internal OracleUIVADDMFindingsNode(ADDMTaskFindingCollection taskfindings, ADDMTaskFindingCollection infoFindings) :
			base(ADDMTreeNodeType.FindingsNode, OracleSVCRes.GetString(OracleRESStr.Findings))
		{
			this.m_addmTaskFindings = taskfindings;
			this.m_addmInfoFindings  = infoFindings;
		}

		internal override OracleUIVADDMPanelBase GetNodePanel()
		{
			if (m_panel == null)
			{
				m_panel = new OracleUIVADDMFindingsPanel(this.m_addmTaskFindings, 
                                                         this.m_addmInfoFindings, 
														 this.UIVDocView);
				m_panel.InitContent();
			}
			return m_panel;
		}
		internal override void Populate()
		{
			if (this.m_bPopulate)
				return;

			this.Nodes.Clear();
			// Only task findings become child nodes; information findings are shown only through
			// the findings panel. With no task findings, the node ends up with no children once
			// expanded.
			foreach(ADDMTaskFinding finding in this.m_addmTaskFindings)
			{
				OracleUIVADDMFindingNode node = new OracleUIVADDMFindingNode(finding);

				// Add a dummy node so that it doesn't generate the expand/collapse box
				node.Nodes.Add(String.Empty);
				this.Nodes.Add(node);
			}
			base.Populate ();
		}
	}

	internal class OracleUIVADDMFindingNode : OracleUIVADDMTreeNode
	{
		private ADDMTaskFinding m_taskFinding;
		internal OracleUIVADDMFindingNode(ADDMTaskFinding taskFinding) :
			base(ADDMTreeNodeType.FindingNode, taskFinding.DisplayName)
		{
			this.m_taskFinding = taskFinding;
		}

		internal override OracleUIVADDMPanelBase GetNodePanel()
		{
			if (m_panel == null)
			{
				m_panel = new OracleUIVADDMFindingPanel(this.m_taskFinding, this.UIVDocView);
				m_panel.InitContent();
			}
			return m_panel;
		}

		internal override void Populate()
		{
			if (this.m_bPopulate)
				return;

			// Clearing drops the placeholder, so a finding with no recommendations shows no
			// children after its first expand.
			this.Nodes.Clear();
			foreach(ADDMTaskRec rec in this.m_taskFinding.Recommendations)
			{
				OracleUIVADDMRecommendationNode node = new OracleUIVADDMRecommendationNode(rec);
				// Add a dummy node so that it doesn't generate the expand/collapse box
				node.Nodes.Add(String.Empty);
				this.Nodes.Add(node);
			}
			base.Populate ();
		}
	}

	internal class OracleUIVADDMRecommendationNode : OracleUIVADDMTreeNode
	{
		private ADDMTaskRec m_taskRecommandation;
		internal OracleUIVADDMRecommendationNode(ADDMTaskRec taskRecommandation):
			base(ADDMTreeNodeType.RecommendationNode, taskRecommandation.DisplayName)
		{
			this.m_taskRecommandation = taskRecommandation;
		}
		internal override OracleUIVADDMPanelBase GetNodePanel()
		{
			if (m_panel == null)
			{
				m_panel = new OracleUIVADDMRecommendationPanel(
					this.m_taskRecommandation, this.UIVDocView);
				m_panel.InitContent();
			}
			return m_panel;
		}
		internal override void Populate()
		{
			if (this.m_bPopulate)
				return;

			this.Nodes.Clear();
			// Action nodes get no placeholder because they are leaves: the action node keeps the
			// base Populate and never adds children.
			foreach(ADDMTaskAction action in this.m_taskRecommandation.Actions)
			{
				OracleUIVADDMActionNode node = new OracleUIVADDMActionNode(action);
				this.Nodes.Add(node);
			}
			base.Populate ();
		}
	}

	/// <summary>
	/// Leaf of the tree: it shows a panel for one action and has no children.
	/// </summary>
	internal class OracleUIVADDMActionNode : OracleUIVADDMTreeNode
	{
		private ADDMTaskAction m_taskAction;
		internal OracleUIVADDMActionNode(ADDMTaskAction taskAction):
			base(ADDMTreeNodeType.ActionNode, taskAction.DisplayName)
		{
			this.m_taskAction = taskAction;
		}
		internal override OracleUIVADDMPanelBase GetNodePanel()
		{
			if (m_panel == null)
			{
				m_panel = new OracleUIVADDMActionPanel(
					this.m_taskAction, this.UIVDocView);
				m_panel.InitContent();
			}
			return m_panel;
		}
	}
}
