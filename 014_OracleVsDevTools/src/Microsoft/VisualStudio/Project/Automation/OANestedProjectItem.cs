using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project.Automation
{
    /// <summary>
    /// Represent an automation object for a nested project item
    /// </summary>
	[ComVisible(true)]
    [CLSCompliant(false)]
    public class OANestedProjectItem : OAProjectItem<NestedProjectNode>
    {
        #region fields
        private EnvDTE.Project nestedProject;
        #endregion

        #region ctor
        /// <summary>
        /// Constructor for the OANestedProjectItem type.
        /// </summary>
        /// <param name="project">The containing automation project</param>
        /// <param name="node">The project item node being wrapped</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "node is validated before dererencing")]
        public OANestedProjectItem(OAProject project, NestedProjectNode node)
            : base(project, node)
        {
            // The base constructor has already run by this point, so it receives node even when
            // node is null.
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            object result;
            // A failed property lookup or a non-Project result leaves nestedProject null.
            // ProjectItems and SubProject then return null.
            if (ErrorHandler.Succeeded(node.NestedHierarchy.GetProperty(
                    VSConstants.VSITEMID_ROOT,
                    (int)__VSHPROPID.VSHPROPID_ExtObject,
                    out result)))
            {
                nestedProject = result as EnvDTE.Project;
            }
        } 
        #endregion

        #region overridden methods

        /// <summary>
        /// Returns the project items collection.
        /// </summary>
        public override EnvDTE.ProjectItems ProjectItems
        {
            get
            {
                // Null when no nested automation project was found.
                return this.nestedProject != null ? this.nestedProject.ProjectItems : null;
            }
        }

        /// <summary>
        /// Returns the sub project.
        /// </summary>
        public override EnvDTE.Project SubProject
        {
            get
            {
                return this.nestedProject;
            }
        }

        #endregion
    }
}
