using System;

namespace Microsoft.VisualStudio.Project {
    [Flags]
    public enum QueryStatusResult {
        /// <summary>
        /// Bits combine. For example, SUPPORTED | ENABLED is 3, and 0 means nothing is supported.
        /// </summary>
        NOTSUPPORTED = 0,
        // QueryStatus supported
        SUPPORTED = 1,
        // Command is enabled
        ENABLED = 2,
        // Command is latched
        LATCHED = 4,
        // Command is ninched
        NINCHED = 8,
        // Command is invisible
        INVISIBLE = 16
    }
}
