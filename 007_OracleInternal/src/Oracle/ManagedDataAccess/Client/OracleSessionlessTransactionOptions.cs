namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>The options a sessionless transaction starts with: its timeout in seconds.</summary>
  public sealed class OracleSessionlessTransactionOptions
  {
    internal int m_timeout = 60;
  }
}
