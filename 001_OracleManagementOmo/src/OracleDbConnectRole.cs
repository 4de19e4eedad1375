namespace Oracle.Management.Omo
{
    /// <summary>
    /// The role a session connects with (the DBA privilege of its connection).
    /// </summary>
    public enum OracleDbConnectRole
    {
        DEFAULT_ROLE = 0,
        SYSDBA_ROLE = 1,
        SYSOPER_ROLE = 2,
    }
}
