namespace OracleInternal.MTS
{
  // Contains enumeration for MTS distributed transaction outcome
  internal enum TxnState
  {
    /// <summary>
    /// Values 6 and 9 have no member. Error (10) and the states from NotStarted (11) upward come
    /// after the K2CMD codes.
    /// </summary>
    K2CMDprepare  = 0,
    K2CMDrqcommit = 1,
    K2CMDcommit   = 2,
    K2CMDabort    = 3,
    K2CMDrdonly   = 4,
    K2CMDforget   = 5,
    K2CMDrecovered= 7,
    K2CMDtimeout  = 8,
    Error         = 10,
    NotStarted    = 11,
    Started = 12,
    XStarted = 13,
    Detached = 14,
  };

  internal enum TxnBranchState
  {
    NotStarted = 0,
    InUse      = 1,
    Free       = 2,
    Done       = 3
  };

  /// <summary>
  /// Numbering starts at 1, so 0 is not a named state.
  /// </summary>
  internal enum EnlistedState
  {
    Local = 1,
    Distributed = 2
  };

  internal enum MTSTxnType
  {
    None = 0,
    Local = 1,
    Distributed = 2
  };

  internal delegate void OnAbortEventHandler(object sender, OnAbortEventArgs e);

  internal delegate void OnCommitEventHandler(object sender, OnCommitEventArgs e);

  internal delegate void OnPrepareEventHandler(object sender, OnPrepareEventArgs e);

  internal delegate void OnSinglePhaseEventHandler(object sender, OnSinglePhaseEventArgs e);

  /// <summary>
  /// RollingBack and RolledBack share the value 11. Comparisons cannot tell them apart, a switch
  /// can list only one of them, and ToString may return either name.
  /// </summary>
  internal enum RMTxnState
  {
    Invalid = 0,
    Started = 1,   /* Started but not enlisted */
    Enlisted = 2,   /* Enlisted without rollback call */
    Preparing = 3,   /* PrepareAsync call in progress */
    Prepared_OnePhase = 4,    /* done locally, no need to prepare */
    Prepared_ToCommit = 5,    /* prepared and waiting for commit decision */
    Prepared_ReadOnly = 6,   /* prepared and read-only; no commit needed */
    Prepared_Failed = 7,   /* prepare state failed */
    Committing = 8,   /* commit call in progress (but still in doubt) */
    Committed = 9,   /* all done */
    Commit_Failed = 10,  /* commit phase failed; still in doubt */

    /* RolledBack == RollingBack */
    RollingBack = 11,  /* rollback call in progress; still in doubt */
    RolledBack = 11,  /* rollback completed */
    Rollback_Failed = 12,  /* rollback failed */
  };
} // namespace OracleInternal.MTS
