namespace Oracle.VsDevTools
{
  /// <summary>
  /// Error codes reported by the object management layer.
  /// </summary>
  internal struct OracleOmoErrors
  {
    /// <summary>
    /// These are static fields, not constants, so any code can reassign them at run time.
    /// </summary>
    public static int OBJECT_DELETED = -1451;
    public static int SOURCE_WRAPPED = -1176;
    public static int DUPLICATE_OBJECT = -1458;
    public static int INVALID_FILE = -1460;
  }
}
