/*
 * Builds the public reader on top of an OracleDataReaderImpl, which fetches the rows and holds the
 * column metadata. Read, GetValue and GetSchemaTable first check the closed flag and treat a
 * missing impl as an empty result. SingleRow behavior is enforced here by refusing further reads
 * once a row has come back. Closing runs OnClose, which closes the impl.
 */
using System;
using System.Data;
using OracleInternal.Common;
using OracleInternal.ServiceObjects;
using OracleServer.Managed;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>The rows of a command as its OracleDataReaderImpl fetches them from the server's cursor.</summary>
  public sealed partial class OracleDataReader
  {
    readonly OracleDataReaderImpl m_readerImpl;
    /// <summary>
    /// Fixed at construction; the server-result constructor always passes -1.
    /// </summary>
    readonly int m_recordsAffected;
    /// <summary>
    /// Holds the result of the last Read; with SingleRow, its being true after the first row stops
    /// all later reads.
    /// </summary>
    bool m_bRowRead;

    internal OracleDataReader(OracleCommand command, OracleConnection connection, OracleDataReaderImpl readerImpl,
      int recordsAffected, CommandBehavior behavior)
    {
      m_command = command;
      m_connection = connection;
      m_readerImpl = readerImpl;
      m_recordsAffected = recordsAffected;
      m_behavior = behavior;
    }

    // the rows of a REF CURSOR the server handed back whole
    internal OracleDataReader(OracleCommand command, OracleConnection connection, ServerResult result, CommandBehavior behavior)
      : this(command, connection, OracleDataReaderImpl.FromServerResult(result), -1, behavior)
    {
    }

    /// <summary>
    /// A null impl gives 0 columns and no rows instead of throwing.
    /// </summary>
    public override int FieldCount { get { return m_readerImpl == null ? 0 : m_readerImpl.FieldCount; } }

    public override bool HasRows { get { return m_readerImpl != null && m_readerImpl.HasRows; } }

    public override int RecordsAffected { get { return m_recordsAffected; } }

    public override bool Read()
    {
      CheckNotClosed();
      // Example: with SingleRow, the first Read returns true and sets m_bRowRead, and the second
      // returns false without asking the impl. Without SingleRow, reads go on until the impl
      // returns false.
      if (m_readerImpl == null || ((m_behavior & CommandBehavior.SingleRow) != 0 && m_bRowRead))
        return false;
      m_bRowRead = m_readerImpl.Read();
      return m_bRowRead;
    }

    public override string GetName(int ordinal) { return m_readerImpl.GetName(ordinal); }

    /// <summary>
    /// Linear search with case-insensitive ordinal comparison: when names repeat, the lowest
    /// ordinal wins, and a name that is not found throws IndexOutOfRangeException carrying the
    /// name.
    /// </summary>
    public override int GetOrdinal(string name)
    {
      for (int i = 0; i < FieldCount; i++)
        if (string.Equals(m_readerImpl.GetName(i), name, StringComparison.OrdinalIgnoreCase))
          return i;
      throw new IndexOutOfRangeException(name);
    }

    public override string GetDataTypeName(int ordinal) { return m_readerImpl.GetDataTypeName(ordinal); }

    public override Type GetFieldType(int ordinal) { return m_readerImpl.GetFieldType(ordinal); }

    public override object GetValue(int ordinal)
    {
      CheckNotClosed();
      if (m_readerImpl == null)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_CLOSED));
      return m_readerImpl.GetValue(ordinal);
    }

    /// <summary>
    /// The columns of the result as the describe information gives them: name, ordinal, size,
    /// .NET and Oracle type, nullability.
    /// </summary>
    public override DataTable GetSchemaTable()
    {
      CheckNotClosed();
      // Returns null, not an empty table, when there is no impl or no metadata.
      if (m_readerImpl == null || m_readerImpl.m_sqlMetaData == null)
        return null;
      DataTable table = new DataTable("SchemaTable");
      // The invariant locale keeps the table's sorting and comparison independent of the current
      // culture.
      table.Locale = System.Globalization.CultureInfo.InvariantCulture;
      table.Columns.Add("ColumnName", typeof(string));
      table.Columns.Add("ColumnOrdinal", typeof(int));
      table.Columns.Add("ColumnSize", typeof(int));
      table.Columns.Add("DataType", typeof(Type));
      table.Columns.Add("ProviderType", typeof(int));
      table.Columns.Add("AllowDBNull", typeof(bool));
      table.Columns.Add("IsLong", typeof(bool));
      table.Columns.Add("IsHidden", typeof(bool));
      table.Columns.Add("IsReadOnly", typeof(bool));
      OracleInternal.TTC.ColumnDescribeInfo[] columns = m_readerImpl.GetColumnDescribeInfo();
      for (int i = 0; i < columns.Length; i++)
      {
        int dataType = columns[i].m_dataType;
        // LOB, LONG and LONG RAW columns are flagged as long.
        bool isLong = SQLMetaData.IsLob(dataType) || dataType == SQLMetaData.SQLT_LNG || dataType == SQLMetaData.SQLT_LBI;
        // A long column reports int.MaxValue as its size instead of the describe length.
        // ColumnOrdinal is simply the position i in the describe array, and IsHidden and
        // IsReadOnly are always false.
        table.Rows.Add(columns[i].m_columnName, i, isLong ? int.MaxValue : columns[i].m_maxLength, GetFieldType(i),
          (int)SQLMetaData.GetOracleDbType(dataType), columns[i].m_bNullable, isLong, false, false);
      }
      return table;
    }

    partial void OnClose()
    {
      // A reader built without an impl has nothing to close.
      if (m_readerImpl != null)
        m_readerImpl.Close();
    }
  }
}
