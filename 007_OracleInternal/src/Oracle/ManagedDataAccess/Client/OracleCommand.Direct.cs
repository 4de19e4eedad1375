using System;
using System.Collections.Generic;
using System.Data;
using Activity = System.Diagnostics.Activity;
using OracleInternal.Common;
using OracleServer.Managed;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The execution of a command while the connection/command internals are out of the build: the
  /// statement and its binds go straight to the server link of the connection.
  /// </summary>
  public sealed partial class OracleCommand
  {
    public override int ExecuteNonQuery()
    {
      if (m_arrayBindCount == 0)
        return Execute().RowsAffected;
      int rows = 0;
      for (int i = 0; i < m_arrayBindCount; i++)
        rows += Math.Max(0, Execute(i).RowsAffected);
      return rows;
    }

    public override object ExecuteScalar()
    {
      ServerResult r = Execute();
      if (r.Rows.Count == 0 || r.ColumnNames.Length == 0)
        return null;
      return r.Rows[0][0];
    }

    public new OracleDataReader ExecuteReader(CommandBehavior behavior)
    {
      return new OracleDataReader(this, m_connection, Execute(), behavior);
    }

    // Sends the statement (GetStatementText) and its binds over the connection.
    ServerResult Execute()
    {
      return Execute(-1);
    }

    // arrayIndex >= 0 binds that element of each parameter's array value
    ServerResult Execute(int arrayIndex)
    {
      if (m_connection == null)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CMD_NO_CONNECTION));
      m_connection.CheckOpen();
      if (ProviderConfig.m_bTraceLevelPublic)
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.SQL, OracleTraceClassName.OracleCommand,
          OracleTraceFuncName.ExecuteNonQuery, m_commandText);

      string sql = GetStatementText();
      bool byName = m_bBindByName;

      var binds = new List<ServerBind>();
      foreach (OracleParameter p in m_parameters)
      {
        binds.Add(new ServerBind
        {
          Name = byName ? p.ParameterName : null,
          Value = arrayIndex < 0 ? p.GetBindValue() : p.GetBindValue(((Array)p.Value).GetValue(arrayIndex)),
          IsInput = p.Direction != ParameterDirection.Output && p.Direction != ParameterDirection.ReturnValue,
          IsOutput = p.Direction != ParameterDirection.Input,
        });
      }
      OracleActivitySource tracing = OracleActivitySource;
      Activity span = tracing == null || !tracing.EnableDBRoundTripTracing ? null :
        tracing.SpanStart(m_commandType == CommandType.StoredProcedure ? m_commandText : "Execute", m_connection, m_commandText, m_commandType);
      try
      {
        ServerResult result = m_connection.m_oracleCommunication.Execute(sql, binds, m_commandTimeout);
        if (span != null)
          tracing.SpanStop(span, result.ColumnNames.Length > 0 ? result.Rows.Count : result.RowsAffected, null);
        return result;
      }
      catch (Exception e)
      {
        if (span != null)
          tracing.SpanStop(span, -1, e);
        throw;
      }
    }

  }
}
