namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The outcome of the transaction a failed call ran in: whether the call completed and whether
  /// the transaction committed (null while unknown).
  /// </summary>
  public sealed class OracleLogicalTransaction
  {
    internal bool? m_userCallCompleted;
    internal bool? m_committed;

    internal OracleLogicalTransaction(bool? userCallCompleted, bool? committed)
    {
      m_userCallCompleted = userCallCompleted;
      m_committed = committed;
    }

    public bool? UserCallCompleted { get { return m_userCallCompleted; } }
    public bool? Committed { get { return m_committed; } }
  }
}
