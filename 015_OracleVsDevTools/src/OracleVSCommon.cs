/*
 * Holds package-wide constants: native library file names, moniker prefix strings, product version
 * and name strings, trace-level values and COM class GUIDs. ORAVS_DLL is the library named by the
 * native entry points in OracleSVCSqlplus.
 */
using System;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Common constants shared across the package.
  /// </summary>
  public class OracleVSCommon
  {
    public const string ORAVS_DLL = "oravs12w.dll";
    public const string ORAVSPROJECT_DLL = "oravsproject12w.dll";
    public const string ORAVSDBPROJECT_DLL = "oravsdbproject12w.dll";
    public const string ORA_DEBUGGABLE_PROTOCOL = "oracle:";
    public const string ORA_MONIKER_PATH = "oracle:";
    public const string ORA_MONIKER_UNKNOWN = "oracle://unknown";
    public const string PRODUCT_VERSION = "12.1.0.2.0";
    public const string DBPROJ_PRODUCT_VERSION = "12.1.0.2";

    /// <summary>
    /// Entry and exit levels share the value 1, so no check on these levels can tell entry tracing
    /// from exit tracing.
    /// </summary>
    internal const uint ORAVS_TRACE_LEVEL_ENTRY = 1u;
    internal const uint ORAVS_TRACE_LEVEL_EXIT = 1u;
    internal const uint ORAVS_TRACE_LEVEL_ERROR = 256u;
    internal const uint ORAVS_TRACE_LEVEL_ALL = 4096u;
    internal const string PRODUCT_NAME = "Oracle Developer Tools for Visual Studio";

    public static readonly Guid CLSID_COracleVSGDebugEngine = new Guid("{0E0ADA73-9ECF-4133-8DC0-155E0051F2F6}");
    public static readonly Guid CLSID_COracleVSGDataObjectWrapper = new Guid("{22C53636-E0AE-4586-B3BA-15DB23CE3458}");
    public static readonly Guid CLSID_COracleVSGOEWrapper = new Guid("{EC01D548-AB6D-4cb8-B5E8-9322C59889EC}");
  }
}
