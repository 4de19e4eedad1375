using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Activity = System.Diagnostics.Activity;
using OracleInternal.Common;
using OracleServer.Managed;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// A SQL statement or PL/SQL block with its bind variables, run on a connection. Parameters bind
  /// by position unless BindByName is set.
  /// </summary>
  public sealed class OracleCommand : DbCommand, ICloneable
  {
    string m_commandText = string.Empty;
    CommandType m_commandType = CommandType.Text;
    OracleConnection m_connection;
    OracleTransaction m_transaction;
    readonly OracleParameterCollection m_parameters = new OracleParameterCollection();
    int m_commandTimeout;
    bool m_bBindByName;
    int m_arrayBindCount;
    internal OracleDependency m_dependency;

    /// <summary>The driver's tracing, set by the OpenTelemetry plug-in (null: no tracing).</summary>
    internal static OracleActivitySource OracleActivitySource;

    public OracleCommand() { }

    public OracleCommand(string cmdText) { m_commandText = cmdText ?? string.Empty; }

    public OracleCommand(string cmdText, OracleConnection conn)
    {
      m_commandText = cmdText ?? string.Empty;
      m_connection = conn;
    }

    public override string CommandText
    {
      get { return m_commandText; }
      set { m_commandText = value ?? string.Empty; }
    }

    public override int CommandTimeout
    {
      get { return m_commandTimeout; }
      set
      {
        if (value < 0) throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(
          ResourceStringConstants.MELTALIN_INVALID_VALUE, "CommandTimeout"));
        m_commandTimeout = value;
      }
    }

    public override CommandType CommandType
    {
      get { return m_commandType; }
      set { m_commandType = value; }
    }

    public bool BindByName
    {
      get { return m_bBindByName; }
      set { m_bBindByName = value; }
    }

    /// <summary>When set, each parameter value is an array and the statement runs once per element.</summary>
    public int ArrayBindCount
    {
      get { return m_arrayBindCount; }
      set
      {
        if (value < 0) throw new ArgumentOutOfRangeException("ArrayBindCount");
        m_arrayBindCount = value;
      }
    }

    /// <summary>Asks for the ROWID of each row with the query's columns.</summary>
    public bool AddRowid { get; set; }

    public new OracleConnection Connection
    {
      get { return m_connection; }
      set { m_connection = value; }
    }

    protected override DbConnection DbConnection
    {
      get { return m_connection; }
      set { m_connection = (OracleConnection)value; }
    }

    public new OracleParameterCollection Parameters { get { return m_parameters; } }

    protected override DbParameterCollection DbParameterCollection { get { return m_parameters; } }

    public new OracleTransaction Transaction
    {
      get { return m_transaction; }
      set { m_transaction = value; }
    }

    protected override DbTransaction DbTransaction
    {
      get { return m_transaction; }
      set { m_transaction = (OracleTransaction)value; }
    }

    public override bool DesignTimeVisible { get; set; }

    public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.None;

    public new OracleParameter CreateParameter() { return new OracleParameter(); }

    protected override DbParameter CreateDbParameter() { return CreateParameter(); }

    public override void Cancel() { }

    public override void Prepare() { }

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

    public new OracleDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

    public new OracleDataReader ExecuteReader(CommandBehavior behavior)
    {
      return new OracleDataReader(this, m_connection, Execute(), behavior);
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }

    // Sends the statement and its binds over the connection. A StoredProcedure command becomes a
    // PL/SQL block that calls the procedure with one bind per parameter.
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

      string sql = m_commandText;
      bool byName = m_bBindByName;
      if (m_commandType == CommandType.StoredProcedure)
      {
        var names = new List<string>();
        foreach (OracleParameter p in m_parameters)
          names.Add(":" + p.ParameterName.TrimStart(':'));
        sql = "begin " + m_commandText + "(" + string.Join(", ", names.ToArray()) + "); end;";
      }
      else if (m_commandType == CommandType.TableDirect)
        sql = "select * from " + m_commandText;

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

    public object Clone()
    {
      OracleCommand c = new OracleCommand(m_commandText, m_connection);
      c.m_commandType = m_commandType;
      c.m_commandTimeout = m_commandTimeout;
      c.m_bBindByName = m_bBindByName;
      c.m_transaction = m_transaction;
      foreach (OracleParameter p in m_parameters)
        c.m_parameters.Add((OracleParameter)p.Clone());
      return c;
    }
  }
}
