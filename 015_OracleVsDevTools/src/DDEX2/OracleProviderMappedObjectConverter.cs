/*
 * Declares an internal class without members in the DDEX2 namespace.
 */
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2 {
    internal class OracleProviderMappedObjectConverter {
    }
}
