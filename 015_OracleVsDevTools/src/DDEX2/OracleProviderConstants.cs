using System;
using System.Linq;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Oracle Provider constants.
    /// </summary>
    static class OracleProviderConstants
    {
        /// <summary>
        /// The Oracle Provider invariant name.
        /// </summary>
        public const string s_vProviderInvariantName = "Oracle.DataAccess.Client";

        /// <summary>
        /// The Oracle Provider GUID string.
        /// </summary>
        public const string s_vProviderGuidString = "068377A0-9A77-45eb-9C83-D6DE15067E0E";

        /// <summary>
        /// The associated data source GUID string.
        /// </summary>
        public const string s_vAssociatedSourceGuidString = "E5E86CD6-6454-4fdd-910F-DC5DFC73EB45";

        /// <summary>
        /// The Oracle provider object factory service GUID string.
        /// </summary>
        public const string s_vFactoryServiceGuidString = "18147FF9-1F37-4425-865B-5066A33701DE";

        /// <summary>
        /// The thin Oracle Provider GUID string.
        /// </summary>
        public const string s_vProviderThinGuidString = "9D8FDBB9-EE60-4787-B7AE-49831D34AD4B";

        /// <summary>
        /// The thin Oracle provider object factory service GUID string.
        /// </summary>
        public const string s_vFactoryServiceThinGuidString = "6A61AE9B-CBFF-48D1-A377-51ED463B37BC";

        /// <summary>
        /// The Oracle Provider GUID.
        /// </summary>
        public static readonly Guid s_vProviderGuid;

        /// <summary>
        /// The Oracle Associated Source GUID.
        /// </summary>
        public static readonly Guid s_vAssociatedSourceGuid;

        /// <summary>
        /// The Oracle Provider Object Factory Service GUID.
        /// </summary>
        public static readonly Guid s_vFactoryServiceGuid;

        /// <summary>
        /// The thin Oracle Provider GUID.
        /// </summary>
        public static readonly Guid s_vProviderThinGuid;

        /// <summary>
        /// The thin Oracle Provider Object Factory Service.
        /// </summary>
        public static readonly Guid s_vFactoryServiceThinGuid;

        /// <summary>
        /// The connection parameter for the client EXTPROC.
        /// </summary>
        public const string s_vExtProcConnectionData = "EXTPROC_CONNECTION_DATA";

        /// <summary>
        /// The connection parameter for the server ORACLR.
        /// </summary>
        public const string s_vOraClrConnectionData = "ORACLR_CONNECTION_DATA";

        /// <summary>
        /// Static constructor.
        /// </summary>
        static OracleProviderConstants()
        {
            // Pull Guids from the source of record.
            s_vProviderGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid;
            // These fields are filled from the interface constants rather than parsed from the
            // strings above, so the two sets must be kept in step by hand if either changes.
            s_vAssociatedSourceGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2Provider_DataSourceGuid;
            s_vFactoryServiceGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2Provider_FactoryServiceGuid;
            // The thin provider has its own provider and factory service identifiers, separate
            // from the main provider's pair.
            s_vProviderThinGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid;
            s_vFactoryServiceThinGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProvider_FactoryServiceGuid;
        }
    }
}
