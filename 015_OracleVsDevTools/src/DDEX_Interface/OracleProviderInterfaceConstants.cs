/*
 * Holds the fixed names, limits and identifiers shared by the Visual Studio data-provider
 * integration. These are the settings key names, the navigation page-size bounds, the visibility
 * property names for each collection, and provider, data-source and factory-service GUIDs in both
 * string and Guid form.
 */
using System;

namespace Oracle.VsDevTools.DDEX_Interface
{
    static class OracleProviderInterfaceConstants
    {
        public const String s_vNavigationPageSizeKeyName = "MaxNumberOfObjectsToDisplay";
        /// <summary>
        /// Upper and lower bounds for the page size kept under the key name above.
        /// </summary>
        public const UInt32 c_vMaxNavigationPageSize = 5000U;
        public const UInt32 c_vMinNavigationPageSize = 100U;
        public const String s_vConnectionNodesVisibilityKeyName = "NodesVisibility";

        /// <summary>
        /// Seventeen visibility property names, one per collection.
        /// </summary>
        public static String[] s_vCollectionsVisibilityPropertyNames = new String[]
        {
            "TablesVisible",
            "ViewsVisible",
            "ProceduresVisible",
            "FunctionsVisible",
            "PackagesVisible",
            "SynonymsVisible",
            "SequencesVisible",
            "XMLDatabaseVisible",
            "JavaClassesVisible",
            "AssembliesVisible",
            "UserDefinedTypesVisible",
            "UsersVisible",
            "RolesVisible",
            "ADDMTasksVisible",
            "AWRSnapshotsVisible",
            "AQVisible",
            "PluggableDBsVisible"
        };
    }

    static class OracleProviderInterfaceProviderConstants
    {
        /// <summary>
        /// This data-source GUID string equals s_vOracleProviderDataSourceGuidString below, so
        /// either constant names the same data source.
        /// </summary>
        public const String s_vOracleDDEX2Provider_DataSourceGuidString = "E5E86CD6-6454-4fdd-910F-DC5DFC73EB45";
        public const String s_vOracleDDEX2ProviderInvariantName = "Oracle.DataAccess.Client";
        public const String s_vOracleDDEX2ProviderGuidString = "068377A0-9A77-45eb-9C83-D6DE15067E0E";
        public const String s_vOracleDDEX2Provider_FactoryServiceGuidString = "18147FF9-1F37-4425-865B-5066A33701DE";
        /// <summary>
        /// Three invariant names are defined: Oracle.DataAccess.Client, this managed-client name,
        /// and a .1.0-suffixed form grouped with the s_vOracleProvider constants.
        /// </summary>
        public const String s_vOracleProviderInvariantName_2 = "Oracle.ManagedDataAccess.Client";
        public const String s_vOracleDDEX2ThinProviderGuidString = "9D8FDBB9-EE60-4787-B7AE-49831D34AD4B";
        public const String s_vOracleDDEX2ThinProvider_FactoryServiceGuidString = "6A61AE9B-CBFF-48D1-A377-51ED463B37BC";
        public const String s_vOracleProviderInvariantName = "Oracle.DataAccess.Client.1.0";
        public const String s_vOracleProviderGuidString = "F1E0E30C-003D-4CE4-ABA9-CE0D51A08953";
        public const String s_vOracleProviderDataSourceGuidString = "E5E86CD6-6454-4fdd-910F-DC5DFC73EB45";
        public const String s_vOracleProviderFactoryServiceGuidString = "D2941E12-233E-4cda-9AE3-2C1B7E76E95F";

        /// <summary>
        /// Each Guid field repeats its value as a literal instead of parsing the string constant
        /// above, so a changed GUID must be edited in both places.
        /// </summary>
        internal static Guid s_vOracleDDEX2Provider_DataSourceGuid = new Guid("E5E86CD6-6454-4fdd-910F-DC5DFC73EB45");
        internal static Guid s_vOracleDDEX2ProviderGuid = new Guid("068377A0-9A77-45eb-9C83-D6DE15067E0E");
        public static Guid s_vOracleDDEX2Provider_FactoryServiceGuid = new Guid("18147FF9-1F37-4425-865B-5066A33701DE");
        public static Guid s_vOracleDDEX2ThinProviderGuid = new Guid("9D8FDBB9-EE60-4787-B7AE-49831D34AD4B");
        public static Guid s_vOracleDDEX2ThinProvider_FactoryServiceGuid = new Guid("6A61AE9B-CBFF-48D1-A377-51ED463B37BC");
        /// <summary>
        /// s_vOracleDataSource holds the same value as s_vOracleDDEX2Provider_DataSourceGuid, and
        /// s_vMELTALINProvider holds the same value as s_vOracleProviderGuidString.
        /// </summary>
        internal static Guid s_vOracleDataSource = new Guid("E5E86CD6-6454-4fdd-910F-DC5DFC73EB45");
        internal static Guid s_vMELTALINProvider = new Guid("F1E0E30C-003D-4CE4-ABA9-CE0D51A08953");
        /// <summary>
        /// Identifiers for other providers and data sources are kept under the names shown, and
        /// s_vMicroAccessDataSource and s_vOleDbJetProvider hold one and the same GUID.
        /// </summary>
        internal static Guid s_vSqlServerDataSource = new Guid("067EA0D9-BA62-43f7-9106-34930C60C528");
        internal static Guid s_vSqlClientProvider = new Guid("91510608-8809-4020-8897-FBA057E22D54");
        internal static Guid s_vMicroAccessDataSource = new Guid("466CE797-67A4-4495-B75C-A3FD282E7FC3");
        internal static Guid s_vOleDbProvider = new Guid("7F041D59-D76A-44ed-9AA2-FBF6B0548B80");
        internal static Guid s_vOtherDataSource = new Guid("bf8bef57-3ef1-4ec4-beeb-6581498003a6");
        internal static Guid s_vOleDbJetProvider = new Guid("466CE797-67A4-4495-B75C-A3FD282E7FC3");
    }
}
