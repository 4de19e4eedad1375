using System;
using System.Data.Common;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// An error from the database or from the provider: its ORA (or provider) number, text, data
  /// source and procedure; Errors holds every error of the call.
  /// </summary>
  public sealed class OracleException : DbException
  {
    internal OracleErrorCollection m_errors = new OracleErrorCollection();
    internal int m_number;
    internal string m_dataSource;
    internal string m_procedure;

    internal OracleException(int number, string dataSource, string procedure, string message)
      : this(number, dataSource, procedure, message, -1)
    {
    }

    internal OracleException(int number, string dataSource, string procedure, string message, int arrayBindIndex)
      : base(message)
    {
      m_number = number;
      m_dataSource = dataSource;
      m_procedure = procedure;
      OracleError error = new OracleError(number, dataSource, procedure, message);
      error.m_arrayBindIndex = arrayBindIndex;
      m_errors.Add(error);
      HResult = -2146232008;
    }

    internal OracleException(int number, string dataSource, string procedure, string message, Exception inner)
      : base(message, inner)
    {
      m_number = number;
      m_dataSource = dataSource;
      m_procedure = procedure;
      m_errors.Add(new OracleError(number, dataSource, procedure, message));
    }

    public int Number { get { return m_number; } }
    public string DataSource { get { return m_dataSource; } }
    public string Procedure { get { return m_procedure; } }
    public OracleErrorCollection Errors { get { return m_errors; } }
    public override string Source { get { return "Oracle Data Provider for .NET, Managed Driver"; } }
#if NET
    public override bool IsTransient
    {
      // Lost or refused connections, timeouts and deadlocks may pass on retry.
      get { return m_number == 3113 || m_number == 3114 || m_number == 12541 || m_number == 1013 || m_number == 60; }
    }
#endif

    /// <summary>Traces an error at the given level before the caller rethrows it.</summary>
    internal static void HandleError(OracleTraceLevel level, OracleTraceTag tag, OracleTraceClassName className,
      OracleTraceFuncName funcName, Exception ex)
    {
      HandleError(level, tag, className, funcName, null, ex);
    }

    /// <summary>The outcome of the transaction the failed call ran in, when the server reported it.</summary>
    internal OracleLogicalTransaction m_logicalTransaction;
    public OracleLogicalTransaction OracleLogicalTransaction { get { return m_logicalTransaction; } }

    /// <summary>Traces an error; the logical transaction of the call, when there is one, goes with the exception.</summary>
    internal static void HandleError(OracleTraceLevel level, OracleTraceTag tag, OracleTraceClassName className,
      OracleTraceFuncName funcName, object traceObj, Exception ex, OracleLogicalTransaction logicalTransaction)
    {
      OracleException oe = ex as OracleException;
      if (oe != null && logicalTransaction != null && oe.m_logicalTransaction == null)
        oe.m_logicalTransaction = logicalTransaction;
      HandleError(level, tag, className, funcName, traceObj, ex);
    }

    internal static void HandleError(OracleTraceLevel level, OracleTraceTag tag, OracleTraceClassName className,
      OracleTraceFuncName funcName, object traceObj, Exception ex)
    {
      if ((ProviderConfig.m_traceLevel & (int)level) != 0)
        Trace.Write(level, tag | OracleTraceTag.Error, className, funcName, traceObj,
          ex == null ? string.Empty : ex.ToString());
    }
  }
}
