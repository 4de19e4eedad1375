/*
 * Default text for four categories and for a set of property labels, held as compile-time string
 * constants on a static class. Each label from Owner through Compress For has the same text as the
 * like-named constant in OracleScPropertyDescriptorStrings, but the two classes are separate, so
 * editing one leaves the other unchanged.
 */
using Oracle.VsDevTools;

namespace Oracle.VsDevTools.SchemaCompare
{
    public static class OracleScResourceStringDefaults
    {
        /// <summary>
        /// The category values are Basic, Storage, RAC and Status; Status also equals c_sStatus in
        /// OracleScPropertyDescriptorStrings.
        /// </summary>
        public const string c_sCatBasic = "Basic";
        public const string c_sCatStorage = "Storage";
        public const string c_sCatRAC = "RAC";
        public const string c_sCatStatus = "Status";

        public const string c_sOwner = "Owner";
        public const string c_sName = "Name";
        public const string c_sReadOnly = "Read Only";
        public const string c_sColumns = "Columns";
        public const string c_sConstraints = "Constraints";

        public const string c_sTablespaceName = "Tablespace Name";
        public const string c_sClusterName = "Cluster Name";
        public const string c_sPercentageFree = "Percentage Free";
        public const string c_sPercentageUsed = "Percentage Used";
        public const string c_sInitialTransactions = "Initial Transactions";
        public const string c_sMaximumTransactions = "Maximum Transactions";
        public const string c_sInitialExtent = "Initial Extent";
        public const string c_sNextExtent = "Next Extent";
        public const string c_sMinimumExtents = "Minimum Extents";
        public const string c_sMaximumExtents = "Maximum Extents";
        public const string c_sPercentageIncrease = "Percentage Increase";
        public const string c_sFreelists = "Freelists";
        public const string c_sFreelistGroups = "Freelist Groups";
        public const string c_sLogging = "Logging";
        public const string c_sPartitioned = "Partitioned";
        public const string c_sNested = "Nested";
        public const string c_sCompression = "Compression";
        public const string c_sCompressFor = "Compress For";
    }
}
