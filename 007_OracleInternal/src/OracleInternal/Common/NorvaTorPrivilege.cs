namespace OracleInternal.Common
{
  /// <summary>The administrative privilege a session logs on with (DBA Privilege).</summary>
  internal enum NorvaTorPrivilege
  {
    None = 0,
    SYSDBA,
    SYSOPER,
    SYSASM,
    SYSBACKUP,
    SYSDG,
    SYSKM,
    SYSRAC
  }
}
