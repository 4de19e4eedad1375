/*
 * Provides the data view document provider and records the most recently constructed instance in
 * an internal static field that other code in the assembly can read.
 */
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderViewDocumentProvider : DataViewDocumentProvider
    {
        // Summary:
        //     Singleton instance of OracleProviderViewDocumentProvider
        internal static OracleProviderViewDocumentProvider s_vViewDocumentProvider;

        public OracleProviderViewDocumentProvider()
        {
            // Each new instance overwrites this field, which stays null until the first
            // construction.
            s_vViewDocumentProvider = this;
        }
    }
}
