using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// This class allows us to control the view document.
    /// The View Document is the Window that contains all the sibling windows.
    /// </summary>

    class OracleProviderViewDocumentProvider : DataViewDocumentProvider
    {
        /// <summary>
        /// Set by the most recent constructor call, so it refers to the last instance created.
        /// </summary>
        internal static OracleProviderViewDocumentProvider s_vViewDocumentProvider;

        /// <summary>
        /// Save our instance pointer
        /// </summary>

        public OracleProviderViewDocumentProvider():
            base ()
        {
            s_vViewDocumentProvider = this;
        }
    }
}
