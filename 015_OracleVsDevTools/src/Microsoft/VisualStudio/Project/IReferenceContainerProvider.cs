/*
 * COM-visible interface whose one method returns an IReferenceContainer.
 */
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Project {
    [ComVisible(true)]
    public interface IReferenceContainerProvider {
        IReferenceContainer GetReferenceContainer();
    }
}
