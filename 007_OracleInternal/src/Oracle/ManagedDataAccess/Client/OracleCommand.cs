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
  public sealed partial class OracleCommand : DbCommand, ICloneable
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

    // The driver's tracing as the OpenTelemetry plug-in sets it; while it is not set (or set to null)
    // a default that makes no spans stands in, so the switches can always be read.
    static OracleActivitySource s_oracleActivitySource;
    static readonly OracleActivitySource s_defaultActivitySource = new OracleActivitySource { EnableDBRoundTripTracing = false };

    /// <summary>The driver's tracing, set by the OpenTelemetry plug-in.</summary>
    internal static OracleActivitySource OracleActivitySource
    {
      get { return s_oracleActivitySource ?? s_defaultActivitySource; }
      set { s_oracleActivitySource = value; }
    }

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

    public new OracleDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }

    // The statement text sent for the command type: a StoredProcedure command becomes a PL/SQL block
    // that calls the procedure with one bind per parameter, a TableDirect command a query of the table.
    string GetStatementText()
    {
      string sql = m_commandText;
      if (m_commandType == CommandType.StoredProcedure)
      {
        var names = new List<string>();
        foreach (OracleParameter p in m_parameters)
          names.Add(":" + p.ParameterName.TrimStart(':'));
        sql = "begin " + m_commandText + "(" + string.Join(", ", names.ToArray()) + "); end;";
      }
      else if (m_commandType == CommandType.TableDirect)
        sql = "select * from " + m_commandText;
      return sql;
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
