// Stand-in for the Oracle Database server of the managed driver (007): one server session. The
// driver hands it the SQL text and the bind values the way its network layer would send them; it
// runs them on a local PostgreSQL (orafce) through Npgsql and hands back column descriptions, rows,
// row counts and errors (with an ORA number where the PostgreSQL state has a known counterpart).
using System;
using System.Collections.Generic;
using System.Text;
using Npgsql;

namespace OracleServer.Managed
{
  /// <summary>A bind value as the driver sends it: by position, or by name when Name is set.</summary>
  public sealed class ServerBind
  {
    public string Name;
    public object Value;
    public bool IsOutput;
    public bool IsInput = true;
  }

  /// <summary>Column descriptions, rows and the row count of one execution.</summary>
  public sealed class ServerResult
  {
    public string[] ColumnNames = new string[0];
    public Type[] ColumnTypes = new Type[0];
    public string[] ColumnTypeNames = new string[0];
    public List<object[]> Rows = new List<object[]>();
    public int RowsAffected = -1;
    // Describes the columns again with what the catalog tells of them (see ServerSession.DescribeColumns)
    internal Func<System.Collections.ObjectModel.ReadOnlyCollection<Npgsql.Schema.NpgsqlDbColumn>> m_catalogDescribe;
    // The values of the output binds of a procedure call, by the index of the bind (null for the
    // others); a REF CURSOR output is a ServerResult holding its rows.
    public object[] OutValues;
  }

  /// <summary>An error the server returns: its ORA number and text.</summary>
  public sealed class ServerException : Exception
  {
    public int Number { get; private set; }
    public string SqlState { get; private set; }

    public ServerException(int number, string sqlState, string message, Exception inner)
      : base(message, inner)
    {
      Number = number;
      SqlState = sqlState;
    }
  }

  public sealed partial class ServerSession : IDisposable
  {
    NpgsqlConnection m_conn;
    NpgsqlTransaction m_txn;

    /// <summary>The version the server reports (setting ORACLE_SERVER_VERSION).</summary>
    public string ServerVersion { get; private set; }

    ServerSession() { }

    /// <summary>Logs on: host, port and service (the database) come from the driver's data source.</summary>
    public static ServerSession Logon(string host, int port, string serviceName, string user, string password, int timeoutSeconds)
    {
      var csb = new NpgsqlConnectionStringBuilder();
      csb.Host = string.IsNullOrEmpty(host) ? "localhost" : host;
      csb.Port = port > 0 ? port : 5432;
      if (!string.IsNullOrEmpty(serviceName))
        csb.Database = serviceName;
      csb.Username = user;
      csb.Password = password;
      csb.Pooling = false;
      if (timeoutSeconds > 0)
        csb.Timeout = Math.Min(timeoutSeconds, 1024);
      string searchPath = Environment.GetEnvironmentVariable("ORACLE_SERVER_SEARCH_PATH");
      csb.SearchPath = string.IsNullOrEmpty(searchPath) ? "\"$user\", public, oracle" : searchPath;
      var session = new ServerSession();
      session.m_conn = new NpgsqlConnection(csb.ConnectionString);
      try
      {
        session.m_conn.Open();
      }
      catch (Exception e)
      {
        session.m_conn.Dispose();
        throw Translate(e);
      }
      string version = Environment.GetEnvironmentVariable("ORACLE_SERVER_VERSION");
      session.ServerVersion = string.IsNullOrEmpty(version) ? "19.0.0.0.0" : version;
      return session;
    }

    public bool InTransaction { get { return m_txn != null; } }

    public void Begin()
    {
      if (m_txn == null)
        m_txn = m_conn.BeginTransaction();
    }

    public void Commit()
    {
      if (m_txn != null) { Run(m_txn.Commit); m_txn = null; }
    }

    public void Rollback()
    {
      if (m_txn != null) { Run(m_txn.Rollback); m_txn = null; }
    }

    /// <summary>The session's time zone (a session setting the client reads and sets).</summary>
    public string GetTimeZone()
    {
      return (string)Scalar("select current_setting('TimeZone')", null);
    }

    public void SetTimeZone(string timeZone)
    {
      Scalar("select set_config('TimeZone', $1, false)", timeZone);
    }

    object Scalar(string sql, string arg)
    {
      try
      {
        using (var cmd = m_conn.CreateCommand())
        {
          cmd.Transaction = m_txn;
          cmd.CommandText = sql;
          if (arg != null)
            cmd.Parameters.Add(new NpgsqlParameter { Value = arg });
          return cmd.ExecuteScalar();
        }
      }
      catch (Exception e)
      {
        throw Translate(e);
      }
    }

    public void Savepoint(string name) { Run(() => m_txn.Save(name)); }
    public void RollbackTo(string name) { Run(() => m_txn.Rollback(name)); }

    /// <summary>Runs one statement with its binds; fetches all rows when it returns a result set.</summary>
    public ServerResult Execute(string sql, IList<ServerBind> binds, int timeoutSeconds)
    {
      var result = new ServerResult();
      try
      {
        using (var cmd = m_conn.CreateCommand())
        {
          cmd.Transaction = m_txn;
          if (timeoutSeconds > 0)
            cmd.CommandTimeout = timeoutSeconds;
          var order = new List<ServerBind>();
          cmd.CommandText = MapBinds(sql, binds, cmd, order);
          string call = ProcedureCall(cmd.CommandText);
          if (call != null)
          {
            cmd.CommandText = call;
            return ExecuteCall(cmd, binds, order, timeoutSeconds);
          }
          bool[] asText = DescribeTextColumns(cmd);
          if (asText != null)
            cmd.UnknownResultTypeList = asText;
          using (var rdr = cmd.ExecuteReader())
          {
            int n = rdr.FieldCount;
            if (n > 0)
            {
              result.ColumnNames = new string[n];
              result.ColumnTypes = new Type[n];
              result.ColumnTypeNames = new string[n];
              result.m_catalogDescribe = CatalogDescribe(cmd);
              for (int i = 0; i < n; i++)
              {
                result.ColumnNames[i] = rdr.GetName(i).ToUpperInvariant();
                result.ColumnTypes[i] = asText != null && asText[i] ? typeof(string) : rdr.GetFieldType(i);
                result.ColumnTypeNames[i] = rdr.GetDataTypeName(i);
              }
              while (rdr.Read())
              {
                var row = new object[n];
                rdr.GetValues(row);
                result.Rows.Add(row);
              }
            }
            rdr.Close();
            result.RowsAffected = rdr.RecordsAffected;
          }
        }
      }
      catch (Exception e)
      {
        throw Translate(e);
      }
      return result;
    }

    // Replaces each :name / :1 placeholder (outside quotes and comments) by a positional parameter.
    // Named binds go by their name. Positional binds are taken in the order the placeholders appear:
    // in SQL each occurrence takes the next one, in a PL/SQL block each distinct name does.
    // order receives the binds in the order of their parameters.
    static string MapBinds(string sql, IList<ServerBind> binds, NpgsqlCommand cmd, List<ServerBind> order)
    {
      if (binds == null || binds.Count == 0)
        return sql;
      string head = sql.TrimStart().ToLowerInvariant();
      bool plsql = head.StartsWith("begin") || head.StartsWith("declare");
      bool byName = binds[0].Name != null;
      var sb = new StringBuilder();
      var used = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
      int next = 0;
      for (int i = 0; i < sql.Length; i++)
      {
        char c = sql[i];
        if (c == '\'' || c == '"')
        {
          int j = sql.IndexOf(c, i + 1);
          if (j < 0) j = sql.Length - 1;
          sb.Append(sql, i, j - i + 1); i = j; continue;
        }
        if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
        {
          int j = sql.IndexOf('\n', i);
          if (j < 0) j = sql.Length - 1;
          sb.Append(sql, i, j - i + 1); i = j; continue;
        }
        if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
        {
          int j = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
          j = j < 0 ? sql.Length - 1 : j + 1;
          sb.Append(sql, i, j - i + 1); i = j; continue;
        }
        if (c == ':' && i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_')
            && (i == 0 || sql[i - 1] != ':'))
        {
          int j = i + 1;
          while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_' || sql[j] == '$' || sql[j] == '#'))
            j++;
          string name = sql.Substring(i + 1, j - i - 1);
          int pos;
          if (!(byName || plsql) || !used.TryGetValue(name, out pos))
          {
            ServerBind bind = null;
            if (byName)
            {
              foreach (ServerBind b in binds)
                if (string.Equals(b.Name.TrimStart(':'), name, StringComparison.OrdinalIgnoreCase)) { bind = b; break; }
            }
            else if (next < binds.Count)
              bind = binds[next];
            next++;
            if (bind == null)
              throw new ServerException(1008, null, "ORA-01008: not all variables bound", null);
            var p = new NpgsqlParameter();
            p.Value = bind.Value ?? DBNull.Value;
            cmd.Parameters.Add(p);
            order.Add(bind);
            pos = cmd.Parameters.Count;
            used[name] = pos;
          }
          sb.Append('$').Append(pos);
          i = j - 1;
          continue;
        }
        sb.Append(c);
      }
      return sb.ToString();
    }

    // Columns of extension types Npgsql has no reader for (orafce's varchar2, ...) come back as text.
    // The statement is only described here, not run.
    static bool[] DescribeTextColumns(NpgsqlCommand cmd)
    {
      using (var d = cmd.ExecuteReader(System.Data.CommandBehavior.SchemaOnly))
      {
        bool[] asText = null;
        for (int i = 0; i < d.FieldCount; i++)
        {
          try { d.GetFieldType(i); }
          catch (Exception)
          {
            if (asText == null) asText = new bool[d.FieldCount];
            asText[i] = true;
          }
        }
        return asText;
      }
    }

    static void Run(Action a)
    {
      try { a(); }
      catch (Exception e) { throw Translate(e); }
    }

    // ORA numbers for the PostgreSQL states that have a counterpart; others keep the text only.
    static Exception Translate(Exception e)
    {
      var pe = e as PostgresException;
      if (pe == null)
      {
        if (e is ServerException) return e;
        if (e is NpgsqlException)
          return new ServerException(12541, null, "ORA-12541: " + e.Message, e);
        return e;
      }
      int number;
      switch (pe.SqlState)
      {
        case "28P01": case "28000": number = 1017; break;
        case "3D000": number = 12514; break;
        case "42P01": number = 942; break;
        case "42703": number = 904; break;
        case "42704": number = 902; break;
        case "42601": number = 900; break;
        case "23505": number = 1; break;
        case "23502": number = 1400; break;
        case "22012": number = 1476; break;
        case "40P01": number = 60; break;
        default: number = 20000; break;
      }
      return new ServerException(number, pe.SqlState,
        "ORA-" + number.ToString("D5") + ": " + pe.MessageText, e);
    }

    public void Close()
    {
      if (m_conn != null)
      {
        m_txn = null;
        m_conn.Dispose();
        m_conn = null;
      }
    }

    public void Dispose() { Close(); }
  }
}
