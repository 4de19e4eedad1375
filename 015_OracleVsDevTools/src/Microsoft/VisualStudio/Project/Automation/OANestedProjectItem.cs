using System;
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project.Automation 
{
	/// <summary>
	/// Autiomation object for a nested project item
	/// </summary>
	[ComVisible(true)]
	public class OANestedProjectItem : OAProjectItem<NestedProjectNode>
	{
		/// <summary>
		/// nested project
		/// </summary>
        private EnvDTE.Project nestedProject;

		/// <summary>
		/// Constructor
		/// </summary>
        public OANestedProjectItem(OAProject project, NestedProjectNode node) : base(project, node)
		{
			// The null check runs after the base constructor has already received node.
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			object unknown;
			// The nested hierarchy's root extensibility object is taken as the nested Project; if
			// the call fails or the object is not a Project, nestedProject stays null.
			if (ErrorHandler.Succeeded(node.NestedHierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ExtObject, out unknown)))
			{
				nestedProject = unknown as EnvDTE.Project;
			}
		}

		/// <summary>
		/// Gets collection containing all project items
		/// </summary>
		public override ProjectItems ProjectItems
		{
			get
			{
                // Without a nested Project there are no items to expose, so null is returned.
                if (this.nestedProject != null)
                {
                    return this.nestedProject.ProjectItems;
                }
                return null;
			}
		}

		/// <summary>
		/// Return inner project
		/// </summary>
        public override EnvDTE.Project SubProject
		{
			get
			{
                return this.nestedProject;
			}
		}
	}
}
