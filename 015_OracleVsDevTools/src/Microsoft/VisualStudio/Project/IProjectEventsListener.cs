/*
 * COM-visible interface with one settable flag marking a listener.
 */
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Project {
    [ComVisible(true)]
    public interface IProjectEventsListener {
        bool IsProjectEventsListener { get; set; }
    }
}
