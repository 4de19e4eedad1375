// Stand-in of the native client layer: statement execution (OpsSql) and fetch (OpsDac). The SQL
// text goes to the database stand-in as given; only Oracle's bind placeholders (:name, :1) are
// tied to Npgsql parameters here, by name or by position as the driver asks. A PL/SQL block that
// is exactly one procedure call ("Begin [:ret :=] name(args); End;", what a StoredProcedure command
// sends) runs as "CALL name([:ret, ]args)": the procedure's INOUT values come back as one row and
// go to the output binds in the order of the call's placeholders.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    /// <summary>One bind value handed to the native layer, and the out value handed back.</summary>
    internal class OpsBind
    {
        internal string Name;
        internal ParameterDirection Direction = ParameterDirection.Input;
        internal object Value;
        internal DbType? DbType;
        internal int Size;
    }

    /// <summary>One column of a result set as described by the native layer.</summary>
    internal class OpsColumn
    {
        internal string Name;
        internal string TypeName;
        internal Type FieldType;
        internal int Size;
        internal int Precision;
        internal int Scale;
        internal bool AllowDBNull = true;
        internal bool IsKey;
        internal bool IsUnique;
        internal string BaseSchemaName;
        internal string BaseTableName;
        internal string BaseColumnName;
    }

    /// <summary>One result set of a statement, read in full.</summary>
    internal class OpsResultSet
    {
        internal OpsColumn[] Columns;
        internal List<object[]> Rows = new List<object[]>();
    }

    /// <summary>
    /// The open statement behind an opsSqlCtx. Its result sets are read in full when it runs, so
    /// the session is free for other statements while the driver fetches (an Oracle session
    /// serves several open cursors; a PostgreSQL connection one at a time).
    /// </summary>
    internal class OpsStatement
    {
        internal List<OpsResultSet> ResultSets = new List<OpsResultSet>();
        internal int Current;
        internal int Position;
        internal int RecordsAffected;
    }

    internal static class OpsSql
    {
        /// <summary>
        /// Runs sql on the session. With query true the result set stays open in opsSqlCtx for
        /// fetching (behavior: KeyInfo and SchemaOnly are passed on); otherwise rowsAffected is set and out binds get their values. Returns 0 or
        /// the error number; the error is in opsErrCtx.
        /// </summary>
        internal static int Execute(IntPtr opsConCtx, IntPtr opsErrCtx, string sql, OpsBind[] binds,
            bool bindByName, int timeout, bool query, CommandBehavior behavior, out IntPtr opsSqlCtx, out int rowsAffected)
        {
            opsSqlCtx = IntPtr.Zero;
            rowsAffected = -1;
            OpsSession s = OpsHandles.Get<OpsSession>(opsConCtx);
            NpgsqlCommand cmd = null;
            try
            {
                cmd = new NpgsqlCommand(sql, s.Connection, s.Transaction);
                if (timeout > 0)
                    cmd.CommandTimeout = timeout;
                List<string> names = Placeholders(sql);
                List<NpgsqlParameter> prms = new List<NpgsqlParameter>();
                for (int i = 0; binds != null && i < binds.Length; i++)
                {
                    OpsBind b = binds[i];
                    string name;
                    if (bindByName)
                        name = (b.Name ?? String.Empty).TrimStart(':');
                    else if (i < names.Count)
                        name = names[i];
                    else
                        continue;   // more values than placeholders: nothing binds them
                    NpgsqlParameter p = new NpgsqlParameter(name, b.Value ?? DBNull.Value);
                    if (b.DbType.HasValue)
                        p.DbType = b.DbType.Value;
                    p.Direction = b.Direction;
                    cmd.Parameters.Add(p);
                    prms.Add(p);
                }

                string call = query ? null : ProcedureCall(sql);
                if (call != null)
                {
                    cmd.CommandText = call;
                    ExecuteCall(cmd, binds, prms);
                }
                else if (query)
                {
                    OpsStatement st = new OpsStatement();
                    using (NpgsqlDataReader rdr = cmd.ExecuteReader(behavior & (CommandBehavior.KeyInfo | CommandBehavior.SchemaOnly)))
                    {
                        do
                        {
                            OpsResultSet rs = new OpsResultSet { Columns = Describe(rdr) };
                            while (rdr.Read())
                            {
                                object[] row = new object[rdr.FieldCount];
                                rdr.GetValues(row);
                                rs.Rows.Add(row);
                            }
                            st.ResultSets.Add(rs);
                        } while (rdr.NextResult());
                        st.RecordsAffected = rdr.RecordsAffected;
                    }
                    opsSqlCtx = OpsHandles.Alloc(st);
                }
                else
                {
                    rowsAffected = cmd.ExecuteNonQuery();
                    for (int i = 0, j = 0; binds != null && i < binds.Length && j < prms.Count; i++, j++)
                        if (binds[i].Direction != ParameterDirection.Input)
                            binds[i].Value = prms[j].Value;
                }
                return 0;
            }
            catch (Exception e)
            {
                return OpsErr.SetError(opsErrCtx, e);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        static readonly Regex s_callBlock = new Regex(
            @"^\s*begin\s+(?:(?<ret>:[A-Za-z_]\w*)\s*:=\s*)?(?<name>[A-Za-z_][\w$#]*(\s*\.\s*[A-Za-z_][\w$#]*)*)\s*(?<args>\((?<list>.*)\))?\s*;\s*end\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>"CALL name(args)" for a block that is one procedure call, else null; a return value is the first argument.</summary>
        static string ProcedureCall(string block)
        {
            Match m = s_callBlock.Match(block);
            if (!m.Success)
                return null;
            string list = m.Groups["list"].Value;
            // the argument list is one parenthesis closed at its end, with no statement end in it
            int depth = 1;
            for (int i = 0; i < list.Length; i++)
            {
                char c = list[i];
                if (c == '\'' || c == '"')
                {
                    int j = list.IndexOf(c, i + 1);
                    if (j < 0) return null;
                    i = j;
                }
                else if (c == '(') depth++;
                else if ((c == ')' && --depth == 0) || c == ';') return null;
            }
            if (m.Groups["ret"].Success)
                list = list.Trim().Length == 0 ? m.Groups["ret"].Value : m.Groups["ret"].Value + ", " + list;
            return "CALL " + m.Groups["name"].Value + "(" + list + ")";
        }

        /// <summary>Runs a procedure call: every bind goes in (an out-only one as null); the INOUT row comes back into the output binds.</summary>
        static void ExecuteCall(NpgsqlCommand cmd, OpsBind[] binds, List<NpgsqlParameter> prms)
        {
            foreach (NpgsqlParameter p in prms)
            {
                if (p.Direction == ParameterDirection.Output || p.Direction == ParameterDirection.ReturnValue)
                    p.Value = DBNull.Value;
                p.Direction = ParameterDirection.Input;
            }
            object[] row = null;
            using (NpgsqlDataReader rdr = cmd.ExecuteReader())
            {
                if (rdr.FieldCount > 0 && rdr.Read())
                {
                    row = new object[rdr.FieldCount];
                    rdr.GetValues(row);
                }
            }
            int column = 0;
            foreach (string name in Placeholders(cmd.CommandText))
            {
                int j = prms.FindIndex(p => String.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase));
                if (j >= 0 && binds[j].Direction != ParameterDirection.Input && row != null && column < row.Length)
                    binds[j].Value = row[column++];
            }
        }

        /// <summary>The warnings the server sent on the session since the last call.</summary>
        internal static OpsError[] TakeNotices(IntPtr opsConCtx)
        {
            OpsSession s = OpsHandles.Get<OpsSession>(opsConCtx);
            lock (s.Notices)
            {
                OpsError[] n = s.Notices.ToArray();
                s.Notices.Clear();
                return n;
            }
        }

        /// <summary>Distinct bind placeholders in order of appearance, outside quotes and comments.</summary>
        internal static List<string> Placeholders(string sql)
        {
            List<string> names = new List<string>();
            int n = sql.Length;
            for (int i = 0; i < n; i++)
            {
                char c = sql[i];
                if (c == '\'' || c == '"')
                {
                    int end = sql.IndexOf(c, i + 1);
                    i = end < 0 ? n : end;
                }
                else if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    int end = sql.IndexOf('\n', i);
                    i = end < 0 ? n : end;
                }
                else if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? n : end + 1;
                }
                else if (c == ':' && i + 1 < n && sql[i + 1] == ':')
                {
                    i++;   // a PostgreSQL cast, not a bind
                }
                else if (c == ':' && i + 1 < n && (Char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_') && (i == 0 || sql[i - 1] != ':'))
                {
                    int j = i + 1;
                    while (j < n && (Char.IsLetterOrDigit(sql[j]) || sql[j] == '_' || sql[j] == '$' || sql[j] == '#'))
                        j++;
                    string name = sql.Substring(i + 1, j - i - 1);
                    if (!names.Contains(name))
                        names.Add(name);
                    i = j - 1;
                }
            }
            return names;
        }

        static OpsColumn[] Describe(NpgsqlDataReader r)
        {
            OpsColumn[] cols = new OpsColumn[r.FieldCount];
            var schema = r.GetColumnSchema();
            for (int i = 0; i < cols.Length; i++)
            {
                var cs = schema[i];
                cols[i] = new OpsColumn
                {
                    Name = r.GetName(i),
                    TypeName = r.GetDataTypeName(i),
                    FieldType = r.GetFieldType(i),
                    Size = cs.ColumnSize ?? 0,
                    Precision = cs.NumericPrecision ?? 0,
                    Scale = cs.NumericScale ?? 0,
                    AllowDBNull = cs.AllowDBNull ?? true,
                    IsKey = cs.IsKey ?? false,
                    IsUnique = cs.IsUnique ?? false,
                    BaseSchemaName = cs.BaseSchemaName,
                    BaseTableName = cs.BaseTableName,
                    BaseColumnName = cs.BaseColumnName
                };
            }
            return cols;
        }

        /// <summary>The columns of the current result set.</summary>
        internal static OpsColumn[] Describe(IntPtr opsSqlCtx)
        {
            OpsStatement st = OpsHandles.Get<OpsStatement>(opsSqlCtx);
            return st.ResultSets[st.Current].Columns;
        }

        /// <summary>Next row of the current result set: 0 with the row, 100 at the end.</summary>
        internal static int Fetch(IntPtr opsSqlCtx, IntPtr opsErrCtx, out object[] row)
        {
            row = null;
            OpsStatement st = OpsHandles.Get<OpsStatement>(opsSqlCtx);
            List<object[]> rows = st.ResultSets[st.Current].Rows;
            if (st.Position >= rows.Count)
                return 100;
            row = rows[st.Position];
            rows[st.Position++] = null;
            return 0;
        }

        /// <summary>Moves to the next result set: 0 when there is one, 100 when not.</summary>
        internal static int NextResult(IntPtr opsSqlCtx, IntPtr opsErrCtx)
        {
            OpsStatement st = OpsHandles.Get<OpsStatement>(opsSqlCtx);
            if (st.Current + 1 >= st.ResultSets.Count)
                return 100;
            st.Current++;
            st.Position = 0;
            return 0;
        }

        internal static int RecordsAffected(IntPtr opsSqlCtx)
        {
            OpsStatement st = OpsHandles.Get<OpsStatement>(opsSqlCtx);
            return st == null ? -1 : st.RecordsAffected;
        }

        internal static void Close(ref IntPtr opsSqlCtx)
        {
            OpsHandles.Free(ref opsSqlCtx);
        }
    }
}
