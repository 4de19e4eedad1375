/*
 * Runs a command's statement on its open connection and turns the outcome into a row count, a
 * single value or a data reader. All three public execute methods go through Execute. Execute
 * checks the connection, copies the command's bind, timeout and fetch settings into a reused
 * OracleCommandImpl and wraps the round trip in an optional tracing span. The methods then differ
 * only in how they treat the returned OracleDataReaderImpl.
 */
using System;
using System.Data;
using Activity = System.Diagnostics.Activity;
using OracleInternal.Common;
using OracleInternal.ServiceObjects;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The execution of a command through its OracleCommandImpl on the connection's
  /// OracleConnectionImpl: statement type, binds, execute and the first fetch.
  /// </summary>
  public sealed partial class OracleCommand
  {
    /// <summary>
    /// Created on the first Execute and reused afterwards; its settings are overwritten before
    /// every run, so none carry over from an earlier execution.
    /// </summary>
    OracleCommandImpl m_commandImpl;

    public override int ExecuteNonQuery()
    {
      int recordsAffected;
      OracleDataReaderImpl rdrImpl = Execute(OracleTraceFuncName.ExecuteNonQuery, out recordsAffected);
      // A statement that returns rows still yields a reader here; it is closed unread so only
      // recordsAffected is returned.
      if (rdrImpl != null)
        rdrImpl.Close();
      return recordsAffected;
    }

    public override object ExecuteScalar()
    {
      int recordsAffected;
      OracleDataReaderImpl rdrImpl = Execute(OracleTraceFuncName.ExecuteScalar, out recordsAffected);
      if (rdrImpl == null)
        return null;
      try
      {
        // Gives the first column of the first row, or null when there are no columns or no rows;
        // the finally closes the reader even if Read or GetValue throws.
        return rdrImpl.FieldCount > 0 && rdrImpl.Read() ? rdrImpl.GetValue(0) : null;
      }
      finally
      {
        rdrImpl.Close();
      }
    }

    public new OracleDataReader ExecuteReader(CommandBehavior behavior)
    {
      int recordsAffected;
      OracleDataReaderImpl rdrImpl = Execute(OracleTraceFuncName.ExecuteReader, out recordsAffected);
      return new OracleDataReader(this, m_connection, rdrImpl, recordsAffected, behavior);
    }

    // Hands the statement (GetStatementText), its parameters and the command's settings to the
    // command's OracleCommandImpl, which runs it on the connection's OracleConnectionImpl.
    OracleDataReaderImpl Execute(OracleTraceFuncName funcName, out int recordsAffected)
    {
      if (m_connection == null)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CMD_NO_CONNECTION));
      m_connection.CheckOpen();
      if (ProviderConfig.m_bTraceLevelPublic)
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.SQL, OracleTraceClassName.OracleCommand, funcName, m_commandText);

      OracleConnectionImpl connectionImpl = m_connection.m_delegate.m_oracleConnectionImpl;
      if (m_commandImpl == null)
        m_commandImpl = new OracleCommandImpl();
      m_commandImpl.m_bBindByName = m_bBindByName;
      m_commandImpl.m_arrayBindCount = m_arrayBindCount;
      m_commandImpl.m_commandTimeout = m_commandTimeout;
      m_commandImpl.m_fetchSize = (int)connectionImpl.m_fetchSize;
      // A connection value of zero or less counts as not set by the application, so the impl's own
      // m_rowsToFetchPerRoundTrip is left untouched.
      m_commandImpl.m_rowsToFetchPerRoundTrip_setByApp = connectionImpl.m_rowsToFetchPerRoundTrip > 0;
      if (m_commandImpl.m_rowsToFetchPerRoundTrip_setByApp)
        m_commandImpl.m_rowsToFetchPerRoundTrip = (int)connectionImpl.m_rowsToFetchPerRoundTrip;

      OracleActivitySource tracing = OracleActivitySource;
      // The span is null when round-trip tracing is off. Stored procedures are named by their
      // command text, all other statements as "Execute".
      Activity span = !tracing.EnableDBRoundTripTracing ? null :
        tracing.SpanStart(m_commandType == CommandType.StoredProcedure ? m_commandText : "Execute", m_connection, m_commandText, m_commandType);
      m_commandImpl.m_parentActivity = span;
      try
      {
        OracleDataReaderImpl rdrImpl = m_commandImpl.ExecuteReader(GetStatementText(), m_parameters,
          m_commandType == CommandType.StoredProcedure ? CommandType.StoredProcedure : CommandType.Text,
          connectionImpl, m_connection, out recordsAffected);
        if (span != null)
          tracing.SpanStop(span, rdrImpl != null ? -1 : recordsAffected, null);
        return rdrImpl;
      }
      catch (Exception e)
      {
        if (span != null)
          tracing.SpanStop(span, -1, e);
        throw;
      }
      finally
      {
        // Cleared on every path so the reused impl never holds this span into a later execution.
        m_commandImpl.m_parentActivity = null;
      }
    }
  }
}
