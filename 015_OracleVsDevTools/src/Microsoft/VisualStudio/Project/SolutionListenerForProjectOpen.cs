using System;
using System.Diagnostics;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

namespace Microsoft.VisualStudio.Project
{
  /// <summary>
  /// Provides listener for the opening of a project.		
  /// </summary>
  public class SolutionListenerForProjectOpen : SolutionListener
  {
    /// <summary>
    /// Creates an instance for the ProjectNode for the corresponding project.
    /// </summary>
    /// <param name="serviceProvider">Service provider</param>
    public SolutionListenerForProjectOpen(IServiceProvider serviceProvider) : base(serviceProvider)
	  {
	  }

    /// <summary>
    /// Provides feedback about the project opening completion.
    /// </summary>
    /// <param name="hierarchy">The project that is being opened.</param>
    /// <param name="added">If nonzero, the project is added to the solution.
    /// If 0, the project is opened as a result of a solution being opened.</param>
    public override int OnAfterOpenProject(IVsHierarchy hierarchy, int added)
    {
      // Only projects added to an already open solution are expanded. Projects opened along with a
      // solution keep their state.
      if (added != 0)
      {
        // Only hierarchies implementing IBuildDependencyUpdate are handled. Others return S_OK
        // untouched.
        if (hierarchy is IBuildDependencyUpdate)
        {
          IVsUIHierarchy uiHierarchy = hierarchy as IVsUIHierarchy;
          IVsUIHierarchyWindow uiWindow = UIHierarchyUtilities.GetUIHierarchyWindow(this.ServiceProvider, HierarchyNode.SolutionExplorer);
          __VSHIERARCHYITEMSTATE itemState;
          uint itemStateAsUint;
          // Only the expanded bit is queried. If the window is missing or the query fails, nothing
          // happens and S_OK is returned.
          if (uiWindow != null && uiWindow.GetItemState(
              uiHierarchy,
              (uint)VSConstants.VSITEMID.Root,
              (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded,
              out itemStateAsUint) == Microsoft.VisualStudio.VSConstants.S_OK)
          {
            itemState = (__VSHIERARCHYITEMSTATE)itemStateAsUint;
            if (itemState != __VSHIERARCHYITEMSTATE.HIS_Expanded)
            {
              // Expanding and selecting are two separate calls. A failed expand is only traced and
              // the select is still tried; the select's result is what gets returned.
              int hr = uiWindow.ExpandItem(
                uiHierarchy,
                (uint)VSConstants.VSITEMID.Root,
                EXPANDFLAGS.EXPF_ExpandFolder
                );
              if (ErrorHandler.Failed(hr))
              {
                Trace.WriteLine("Failed to expand project node");
              }                
              hr = uiWindow.ExpandItem(
                uiHierarchy,
                (uint)VSConstants.VSITEMID.Root,
                EXPANDFLAGS.EXPF_SelectItem
                );
              if (ErrorHandler.Failed(hr))
              {
                Trace.WriteLine("Failed to select project node");
              }

              return hr;
            }
          }
        }
      }
      return Microsoft.VisualStudio.VSConstants.S_OK;
    }
  }
}
