/*
 * Flags for hierarchy UI parts with distinct bits, e.g. Icon | Caption = 5.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project {
    [Flags]
    public enum UIHierarchyElement {
        None = 0,
        Icon = 1,
        SccState = 2,
        Caption = 4
    }
}
