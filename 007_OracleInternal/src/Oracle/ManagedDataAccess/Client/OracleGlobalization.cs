namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// Globalization settings of a session (OracleConnection.GetSessionInfo / SetSessionInfo).
  /// </summary>
  public sealed class OracleGlobalization
  {
    internal string m_timeZone;

    internal OracleGlobalization() { }

    /// <summary>The session time zone: a region name or an offset such as "+02:00".</summary>
    public string TimeZone
    {
      get { return m_timeZone; }
      set { m_timeZone = value; }
    }
  }
}
