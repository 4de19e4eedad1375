/*
 * Four window frame actions; DoNotShow is 0, so it is the default.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project {
    public enum WindowFrameShowAction {
        DoNotShow,
        Show,
        ShowNoActivate,
        Hide
    }
}
