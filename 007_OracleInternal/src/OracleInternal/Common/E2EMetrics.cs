namespace OracleInternal.Common
{
  /// <summary>The end-to-end metrics of a session, by their slot in the connection's metrics array.</summary>
  internal enum E2EMetrics
  {
    Action = 0,
    ClientIdentifier = 1,
    ClientInfo = 2,
    Module = 3
  }

  /// <summary>The Oracle Net end-to-end metrics (the same slots, and the ones only the driver sets).</summary>
  internal static class OracleMetrics
  {
    internal enum OracleNetEndToEndMetrics
    {
      ACTION = 0,
      CLIENT_IDENTIFIER = 1,
      CLIENT_INFO = 2,
      MODULE = 3,
      DB_OP = 4,
      CONNECTION_ID = 5,
      ECID = 6,
      DB_OTEL_TRACING = 7
    }
  }

  /// <summary>The failover a service is configured for.</summary>
  internal enum OracleFailOverType
  {
    None = 0,
    Session = 1,
    Select = 2,
    Transaction = 3,
    TransactionTAC = 4
  }

  /// <summary>Starts tracing with the configured trace settings (once, at the first open).</summary>
  internal static class Tracing
  {
    internal static void Start()
    {
      if (Trace.s_traceFileLocation == null && !string.IsNullOrEmpty(Oracle.ManagedDataAccess.Client.OracleConfiguration.TraceFileLocation))
        Trace.s_traceFileLocation = Oracle.ManagedDataAccess.Client.OracleConfiguration.TraceFileLocation;
    }
  }
}
