// Stand-in for the Oracle Database server of the managed driver (007): how the server runs a PL/SQL
// block that is exactly one procedure call, "begin name(args); end;" (the form the driver sends a
// stored procedure command in). It runs as "CALL name(args)" on PostgreSQL, whose procedures give
// their INOUT parameters back as one row: those values go back as the values of the output binds,
// in the order of the binds. A REF CURSOR output (a refcursor) is fetched within the same
// transaction and goes back as its rows. Any other PL/SQL is handed to PostgreSQL as it is.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Npgsql;

namespace OracleServer.Managed
{
  public sealed partial class ServerSession
  {
    static readonly Regex s_callBlock = new Regex(
      @"^\s*begin\s+(?<name>[A-Za-z_][\w$#]*(\s*\.\s*[A-Za-z_][\w$#]*)*)\s*(?<args>\(.*\))?\s*;\s*end\s*;?\s*$",
      RegexOptions.IgnoreCase | RegexOptions.Singleline);

    // "CALL name(args)" for a block that is one procedure call (its binds already mapped), else null.
    static string ProcedureCall(string block)
    {
      Match m = s_callBlock.Match(block);
      if (!m.Success)
        return null;
      string args = m.Groups["args"].Success ? m.Groups["args"].Value : "()";
      // the argument list is one parenthesis closed at its end, with no statement end in it
      int depth = 0;
      for (int i = 0; i < args.Length; i++)
      {
        char c = args[i];
        if (c == '\'' || c == '"')
        {
          int j = args.IndexOf(c, i + 1);
          if (j < 0) return null;
          i = j;
        }
        else if (c == '(') depth++;
        else if (c == ')' && --depth == 0 && i != args.Length - 1) return null;
        else if (c == ';') return null;
      }
      return "CALL " + m.Groups["name"].Value + args;
    }

    // Runs the call and hands back the output values; outside a transaction it runs in one of its
    // own, so that the cursors it opens can still be fetched.
    ServerResult ExecuteCall(NpgsqlCommand cmd, IList<ServerBind> binds, List<ServerBind> order, int timeoutSeconds)
    {
      var result = new ServerResult();
      bool local = m_txn == null;
      if (local)
      {
        m_txn = m_conn.BeginTransaction();
        cmd.Transaction = m_txn;
      }
      try
      {
        object[] row = null;
        string[] typeNames = null;
        using (var rdr = cmd.ExecuteReader())
        {
          if (rdr.FieldCount > 0 && rdr.Read())
          {
            row = new object[rdr.FieldCount];
            typeNames = new string[rdr.FieldCount];
            rdr.GetValues(row);
            for (int i = 0; i < row.Length; i++)
              typeNames[i] = rdr.GetDataTypeName(i);
          }
        }
        result.OutValues = new object[binds == null ? 0 : binds.Count];
        int column = 0;
        foreach (ServerBind bind in order)
        {
          if (!bind.IsOutput || row == null || column >= row.Length)
            continue;
          object value = row[column] is DBNull ? null : row[column];
          if (value != null && typeNames[column] == "refcursor")
            value = Execute("FETCH ALL FROM \"" + ((string)value).Replace("\"", "\"\"") + "\"", null, timeoutSeconds);
          result.OutValues[binds.IndexOf(bind)] = value;
          column++;
        }
        if (local)
          Commit();
      }
      catch (Exception)
      {
        if (local && m_txn != null)
        {
          try { m_txn.Rollback(); } catch (Exception) { }
          m_txn = null;
        }
        throw;
      }
      return result;
    }
  }
}
