namespace OracleInternal.Common
{
  /// <summary>
  /// Connection-string attributes a remote configuration may set (white list), and those among
  /// them that are refused when remote configuration filtering is on because they point the
  /// driver at local files or raise privileges (black list). Names are upper-case.
  /// </summary>
  internal static class ConAttrib
  {
    internal static readonly string[] ConAttribWhiteList =
    {
      "USER ID", "PASSWORD", "PROXY USER ID", "PROXY PASSWORD", "DATA SOURCE", "DBA PRIVILEGE",
      "POOLING", "MIN POOL SIZE", "MAX POOL SIZE", "INCR POOL SIZE", "DECR POOL SIZE",
      "CONNECTION TIMEOUT", "CONNECTION LIFETIME", "VALIDATE CONNECTION", "STATEMENT CACHE SIZE",
      "STATEMENT CACHE PURGE", "SELF TUNING", "HA EVENTS", "LOAD BALANCING", "ENLIST",
      "PERSIST SECURITY INFO", "METADATA POOLING", "PROMOTABLE TRANSACTION", "CONTEXT CONNECTION",
      "APPLICATION CONTINUITY", "TNS_ADMIN", "WALLET_LOCATION", "TOKEN_LOCATION"
    };

    internal static readonly string[] ConAttribBlackList =
    {
      "DBA PRIVILEGE", "TNS_ADMIN", "WALLET_LOCATION", "TOKEN_LOCATION"
    };
  }
}
