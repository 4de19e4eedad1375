/*
 * Holds the schema compare command-set GUID and the numeric ids of its menus, toolbar and
 * commands. All values are fixed at compile time except the Guid object, which is parsed once from
 * the string constant.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Command set and command identifiers of the schema compare tool.
    /// </summary>
    public static class OracleScConstants
    {
        /// <summary>
        /// Kept as a string const because a Guid can't be const; guidOracleDbSchemaCompare below is
        /// parsed from this same text, so changing it changes both.
        /// </summary>
        public const string guidOracleDbSchemaCompareString = "C638065C-3741-4627-AE46-998F8B6CF62A";

        /// <summary>
        /// Menu, toolbar and menu-controller ids, in the range 0x7065 to 0x70A1.
        /// </summary>
        public const uint IDM_SchemasCompareMenu = 0x7065;
        public const uint IDM_SchemasCompareToolbar = 0x7066;
        public const uint IDM_SC_GenerateSQLScript = 0x7070;
        public const uint IDM_SC_SchemasCompare = 0x7077;
        public const uint IDM_SC_FilterDisplayedObjects = 0x7078;
        public const uint IDM_SC_MNUCTRL_GenerateSQLScript = 0x70A0;
        public const uint IDM_SC_MNUCTRL_FilterDisplayedObjects = 0x70A1;

        /// <summary>
        /// Command ids, in the range 0x7280 to 0x7295. The six filter entries run in order from
        /// 0x7290 to 0x7295.
        /// </summary>
        public const uint cmdidSCSchemasCompare = 0x7280;
        public const uint cmdidSCGenerateSQL_SourceToTarget = 0x7281;
        public const uint cmdidSCGenerateSQL_TargetToSource = 0x7282;
        public const uint cmdidSCSetComparePreferences = 0x7283;
        public const uint cmdidSCFilterDisplayedObjects = 0x728A;
        public const uint cmdidSCGenerateSQLScript = 0x728B;
        public const uint cmdidSCFilterDisplayedObjectsAll = 0x7290;
        public const uint cmdidSCFilterDisplayedObjectsEqual = 0x7291;
        public const uint cmdidSCFilterDisplayedObjectsDifferent = 0x7292;
        public const uint cmdidSCFilterDisplayedObjectsSource = 0x7293;
        public const uint cmdidSCFilterDisplayedObjectsTarget = 0x7294;
        public const uint cmdidSCFilterDisplayedObjectsNotCompared = 0x7295;

        public static readonly Guid guidOracleDbSchemaCompare = new Guid(guidOracleDbSchemaCompareString);
    }
}
