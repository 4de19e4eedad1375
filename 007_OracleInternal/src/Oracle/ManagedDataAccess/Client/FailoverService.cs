namespace Oracle.ManagedDataAccess.Client
{
	// ---------------------------------------------------------------
  // FailoverRestore
  // ---------------------------------------------------------------

  internal enum FailoverRestore
	{
		NONE = 0,        // Connection must be destroyed
		LEVEL1 = 1,      // Level1 session info is restored
		/// <summary>
		/// AUTO is 2 but LEVEL2 is 3, so numeric order does not follow restoration depth.
		/// </summary>
		AUTO = 2,        // Behavior determined by the type of failover.
		LEVEL2 = 3,      // Level2 session info is restored
  }

  // ---------------------------------------------------------------
  // FailoverMethod
  // ---------------------------------------------------------------
  internal enum FailoverMethod : int
  {
	  Basic = 0,
	  PreConnect = 1
  }

  // ---------------------------------------------------------------
  // FailoverReturnCode
  // ---------------------------------------------------------------
  public enum FailoverReturnCode
	{
	  /// <summary>
	  /// Retry is nonzero and Success is zero, so a handler result can be told apart by comparing
	  /// against zero.
	  /// </summary>
	  Retry = 25410,
	  Success = 0
  }

  // ---------------------------------------------------------------
  // FailoverType
  // ---------------------------------------------------------------

  public enum FailoverType
	{
	  None = 0,
	  /// <summary>
	  /// The values are distinct powers of two; 1 and 16 are not used.
	  /// </summary>
	  Session = 2,                            // Session Failover
	  Select = 4,                             // Retry current SELECT statement
	  Transactional = 8,                      // Retry current Transaction
	  Auto = 32                               // Auto detect FailoverType
	}

  // ---------------------------------------------------------------
  // FailoverEvent
  // ---------------------------------------------------------------
  public enum FailoverEvent
	{
		/// <summary>
		/// Each event is a separate bit, so the values do not overlap.
		/// </summary>
		End = 0x01,
		Abort = 0x02,
		Reauth = 0x04,
		Begin = 0x08,
		Error = 0x10
	}
}
