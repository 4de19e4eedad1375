namespace OracleInternal.MTS
{
  /// <summary>The System.Transactions transaction a session is enlisted in: its type, branch and resource manager.</summary>
  internal class MTSTxnCtx
  {
    internal MTSTxnType m_txnType = MTSTxnType.None;
    internal MTSTxnBranch m_mtsTxnBranch;
    internal MTSTxnRM m_mtsTxnRM;
  }

  internal class MTSTxnBranch
  {
    internal int BranchNumber;
    internal TxnBranchState m_state = TxnBranchState.NotStarted;
  }

  internal class MTSTxnRM
  {
    internal RMTxnState m_state = RMTxnState.Invalid;
  }
}
