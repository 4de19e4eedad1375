// Stand-in for the Oracle Database server of the managed driver (007): the describe of a cursor's
// columns with what the catalog tells of them (whether a column may be null, its declared size), as
// the server describes a query's select list. PostgreSQL gives these only through a catalog query on
// a second connection (Npgsql's column schema), so the stand-in runs it when the client asks for it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Npgsql;
using Npgsql.Schema;

namespace OracleServer.Managed
{
  public sealed partial class ServerSession
  {
    // The describe of the statement cmd holds now (its text and bind values), to run when asked for.
    Func<ReadOnlyCollection<NpgsqlDbColumn>> CatalogDescribe(NpgsqlCommand cmd)
    {
      string text = cmd.CommandText;
      var values = new List<object>();
      foreach (NpgsqlParameter p in cmd.Parameters)
        values.Add(p.Value);
      return () =>
      {
        using (var describe = m_conn.CreateCommand())
        {
          describe.Transaction = m_txn;
          describe.CommandText = text;
          foreach (object v in values)
            describe.Parameters.Add(new NpgsqlParameter { Value = v });
          using (var d = describe.ExecuteReader(System.Data.CommandBehavior.SchemaOnly | System.Data.CommandBehavior.KeyInfo))
            return d.GetColumnSchema();
        }
      };
    }

    /// <summary>
    /// Whether each column of an open cursor's query may be null, and its declared size (0 where it
    /// has none); a column that is no table's column may be null.
    /// </summary>
    public void DescribeColumns(int cursorId, out bool[] nullable, out int[] sizes)
    {
      ServerCursor cursor;
      if (!m_cursors.TryGetValue(cursorId, out cursor) || cursor.Result == null || cursor.Result.m_catalogDescribe == null)
        throw new ServerException(1001, null, "ORA-01001: invalid cursor", null);
      ReadOnlyCollection<NpgsqlDbColumn> columns;
      try
      {
        columns = cursor.Result.m_catalogDescribe();
      }
      catch (Exception e)
      {
        throw Translate(e);
      }
      nullable = new bool[columns.Count];
      sizes = new int[columns.Count];
      for (int i = 0; i < columns.Count; i++)
      {
        nullable[i] = columns[i].AllowDBNull != false;
        sizes[i] = Math.Max(0, columns[i].ColumnSize ?? 0);
      }
    }
  }
}
