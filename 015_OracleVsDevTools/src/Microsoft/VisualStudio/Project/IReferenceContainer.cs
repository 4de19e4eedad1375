/*
 * COM-visible reference container that lists its ReferenceNode items, adds one from component
 * selector data, or loads them from an MSBuild evaluation project.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Project {
    [ComVisible(true)]
    public interface IReferenceContainer {
        IList<ReferenceNode> EnumReferences();
        /// <summary>
        /// wrapperTool defaults to null, so callers may pass only the selector data.
        /// </summary>
        ReferenceNode AddReferenceFromSelectorData(Microsoft.VisualStudio.Shell.Interop.VSCOMPONENTSELECTORDATA selectorData, string wrapperTool = null);
        void LoadReferencesFromBuildProject(Microsoft.Build.Evaluation.Project buildProject);
    }
}
