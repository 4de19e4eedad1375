// Stand-in for the solution listeners of Microsoft.VisualStudio.Project (not served): the
// listener base and the project-reference listener that ProjectPackage keeps in SolutionListeners.
// No solution events are raised here (there is no running shell).
using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project
{
    public abstract class SolutionListener : IDisposable
    {
        private readonly IServiceProvider serviceProvider;
        private bool isDisposed;

        protected SolutionListener(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        protected IServiceProvider ServiceProvider
        {
            get { return this.serviceProvider; }
        }

        public bool IsDisposed
        {
            get { return this.isDisposed; }
        }

        public virtual int OnAfterOpenProject(IVsHierarchy hierarchy, int added)
        {
            return VSConstants.S_OK;
        }

        public void Dispose()
        {
            this.isDisposed = true;
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>Keeps the project references of the solution's projects up to date.</summary>
    public class SolutionListenerForProjectReferenceUpdate : SolutionListener
    {
        public SolutionListenerForProjectReferenceUpdate(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
    }
}
