namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// How the container content was handed over: as bytes, as text or as a file path.
  /// </summary>
  internal enum OracleCertsAndCredsSource
  {
    Byte,
    String,
    File
  }
}
