using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// A class containing the components of services supported by the Oracle Visual Studio Provider.
    /// </summary>
    internal class OracleProviderObjectSupport : DataObjectSupport
    {
        /// <summary>
        /// The string names the embedded resource holding the object support definitions, which is
        /// looked up in this class's assembly. The name must stay in step with the resource's path
        /// in the project.
        /// </summary>
        public OracleProviderObjectSupport() : base("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider_2_0.OracleProviderObjectSupport", typeof(OracleProviderObjectSupport).Assembly) { }
    }
}
