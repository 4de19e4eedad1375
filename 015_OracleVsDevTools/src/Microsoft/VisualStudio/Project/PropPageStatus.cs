/*
 * Flags with bits 1, 2 and 4, so statuses combine, e.g. Dirty | Validate = 3.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project {
    [Flags]
    public enum PropPageStatus {
        Dirty = 0x1,
        Validate = 0x2,
        Clean = 0x4
    }
}
