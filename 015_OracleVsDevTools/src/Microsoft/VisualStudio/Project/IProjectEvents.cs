/*
 * COM-visible interface with two typed events, one raised after a project file opens and one
 * before it closes.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Project {
    [ComVisible(true)]
    public interface IProjectEvents {
        event EventHandler<AfterProjectFileOpenedEventArgs> AfterProjectFileOpened;
        event EventHandler<BeforeProjectFileClosedEventArgs> BeforeProjectFileClosed;
    }
}
