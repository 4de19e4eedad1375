/*
 * Shared constants for native library file names, class ids, moniker and protocol prefixes,
 * version strings, trace levels and the product name. The class ids are static readonly because a
 * Guid cannot be a C# constant. ORAVS_DLL names the same library that OracleSVCSqlplus imports
 * from as a literal, so both must change together.
 */
using System	  ;

namespace Oracle.VsDevTools
{
    public class OracleVSCommon
    {
        /// DLL Names
        public const string ORAVS_DLL			= "oravs11w.dll";
        public const string ORAVSLANGSVC_DLL	= "oravslangsvc11w.dll";
        public const string ORAVSPROJECT_DLL	= "oravsproject11w.dll";
        public const string ORAVSDBPROJECT_DLL	= "oravsdbproject11w.dll";
        public const string ORAVSSQL_DLL = "oravssql11w.dll";

        // Class ID for VSG DebuggeEngine
        public static readonly System.Guid CLSID_COracleVSGDebugEngine = new System.Guid(0x0e0ada73 , 0x9ecf , 0x4133 , 0x8d , 0xc0 , 0x15 , 0x5e , 0x00 , 0x51 , 0xf2 , 0xf6);
        // Class ID for VSG DataObjectWrapper
        public static readonly System.Guid CLSID_COracleVSGDataObjectWrapper = new System.Guid("{22C53636-E0AE-4586-B3BA-15DB23CE3458}");
        // Class ID for VSG OEWrapper        
        public static readonly System.Guid CLSID_COracleVSGOEWrapper = new System.Guid("{EC01D548-AB6D-4cb8-B5E8-9322C59889EC}");

        /// <summary>
        /// Both prefixes hold the same text, and ORA_MONIKER_UNKNOWN extends it with a fixed path.
        /// </summary>
        public const string ORA_DEBUGGABLE_PROTOCOL = "oracle:";
        public const string ORA_MONIKER_PATH = "oracle:";
        public const string ORA_MONIKER_UNKNOWN = "oracle://unknown";


        // Product version
        public const string PRODUCT_VERSION = "11.2.0.3.0";
        public const string DBPROJ_PRODUCT_VERSION = "4.112.3.0";

        // Tracing Utility Configs
        internal const uint ORAVS_TRACE_LEVEL_ENTRY = 1;
        /// <summary>
        /// ENTRY and EXIT share the value 1, so a numeric level cannot tell them apart.
        /// </summary>
        internal const uint ORAVS_TRACE_LEVEL_EXIT = 1;
        internal const uint ORAVS_TRACE_LEVEL_ERROR = 0x0100;
        internal const uint ORAVS_TRACE_LEVEL_ALL = 0x1000;

        // project product name
        internal const string PRODUCT_NAME = "Oracle Developer Tools for Visual Studio";
    }
    
}
