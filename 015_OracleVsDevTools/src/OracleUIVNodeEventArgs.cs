using System;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Summary description for OracleUIVNodeEventArgs.
	/// </summary>
	public class OracleUIVNodeEventArgs : System.EventArgs
	{
		//*************** properties **************
		public readonly OracleUIVNodeBase	UIVNode;
			
		public OracleUIVNodeEventArgs(OracleUIVNodeBase uivNode)
		{
			// May be null; nothing here checks it.
			this.UIVNode = uivNode;
		}
	}


	/// <summary>
	/// Summary description for OracleUIVNodeRenamedEventArgs.
	/// </summary>
	public class OracleUIVNodeRenamedEventArgs : OracleUIVNodeEventArgs
	{
		//****************** properties *****************
		public readonly string	NewName;

		public OracleUIVNodeRenamedEventArgs(OracleUIVNodeBase uivNode, string newName)
			:base(uivNode)
		{
			this.NewName = newName;
		}
	}

        /// <summary>
	/// A designer class for the OracleUIVDynamicPanel class.  
	/// This designer is required solely to hide its moving ability 
	/// in the designer time
	/// </summary>
	public class OracleUIVDynamicPanelDesigner : 
		System.Windows.Forms.Design.ParentControlDesigner
	{
		private OracleUIVDynamicPanel		m_control;


		public OracleUIVDynamicPanelDesigner()
		{
			
		}
		
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			// The cast throws if this designer is attached to any other control type.
			m_control = (OracleUIVDynamicPanel)Component;
		}

		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get
			{
				//prevent moving
				return System.Windows.Forms.Design.SelectionRules.Locked;
			}
		}

		public override System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			get
			{
				System.ComponentModel.Design.IDesignerHost host = 
					(System.ComponentModel.Design.IDesignerHost)this.Component.Site.Container;

				// Verbs are taken from the parent's designer, so the panel shows the parent's
				// commands; this needs a site and a parent that has a designer.
				return host.GetDesigner( m_control.Parent ).Verbs;
			}
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties (properties);

			// With these properties removed, the panel cannot be hidden, moved or re-docked from
			// the property grid, to match the Locked rule.
			properties.Remove("Visible");
			properties.Remove("Location");
			properties.Remove("Dock");
		}
	}
}
