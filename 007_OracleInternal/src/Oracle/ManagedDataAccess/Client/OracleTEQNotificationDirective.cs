namespace Oracle.ManagedDataAccess.Client;


    /// <summary>
    /// Specifies directives for TEQ (Transactional Event Queues) notification operations.
    /// </summary>
    public enum OracleTEQNotificationDirective
    {
        /// <summary>
        /// Commits the transaction.
        /// </summary>
        Commit = 1,
        
        /// <summary>
        /// Rolls back the transaction.
        /// </summary>
        Rollback = 2
    }
