using System;
using System.Data;
using OracleInternal.Common;
using OracleServer.Managed;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>The rows of a command while the connection/command internals are out of the build: the server's whole result.</summary>
  public sealed partial class OracleDataReader
  {
    readonly ServerResult m_result;
    int m_row = -1;

    internal OracleDataReader(OracleCommand command, OracleConnection connection, ServerResult result, CommandBehavior behavior)
    {
      m_command = command;
      m_connection = connection;
      m_result = result;
      m_behavior = behavior;
    }

    public override int FieldCount { get { return m_result.ColumnNames.Length; } }

    public override bool HasRows { get { return m_result.Rows.Count > 0; } }

    public override int RecordsAffected { get { return m_result.ColumnNames.Length > 0 ? -1 : m_result.RowsAffected; } }

    public override bool Read()
    {
      CheckNotClosed();
      if ((m_behavior & CommandBehavior.SingleRow) != 0 && m_row >= 0)
        return false;
      if (m_row + 1 >= m_result.Rows.Count)
      {
        m_row = m_result.Rows.Count;
        return false;
      }
      m_row++;
      return true;
    }

    public override string GetName(int ordinal) { return m_result.ColumnNames[ordinal]; }

    public override int GetOrdinal(string name)
    {
      for (int i = 0; i < m_result.ColumnNames.Length; i++)
        if (string.Equals(m_result.ColumnNames[i], name, StringComparison.OrdinalIgnoreCase))
          return i;
      throw new IndexOutOfRangeException(name);
    }

    public override string GetDataTypeName(int ordinal) { return m_result.ColumnTypeNames[ordinal]; }

    public override Type GetFieldType(int ordinal) { return m_result.ColumnTypes[ordinal]; }

    public override object GetValue(int ordinal)
    {
      CheckNotClosed();
      if (m_row < 0 || m_row >= m_result.Rows.Count)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_CLOSED));
      return m_result.Rows[m_row][ordinal];
    }
  }
}
