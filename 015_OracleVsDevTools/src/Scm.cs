/*
 * Two Entity Framework enums, each with None = 0 as the default; EF6 and EF5 carry 6 and 5, so an
 * int cast yields the version number.
 */
using System.Runtime.Versioning;
using IMonitorSelection = Microsoft.VisualStudio.Shell.Interop.IVsMonitorSelection;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools {
    public enum EFDataProvider {
        None,
        ODPU,
        ODPM
    }

    public enum EFVersion {
        None = 00,
        EF6 = 06,
        EF5 = 05
    }
}
