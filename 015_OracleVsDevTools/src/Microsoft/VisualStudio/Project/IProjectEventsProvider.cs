/*
 * COM-visible interface exposing a settable IProjectEvents source object.
 */
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Project {
    [ComVisible(true)]
    public interface IProjectEventsProvider {
        IProjectEvents ProjectEventsProvider { get; set; }
    }
}
