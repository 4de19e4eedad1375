using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using OracleServer.Managed;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>A REF CURSOR a call returned: its rows are read through GetDataReader.</summary>
  public sealed class OracleRefCursor : IDisposable, INullable
  {
    OracleConnection m_connection;
    ServerResult m_result;

    public static readonly OracleRefCursor Null = new OracleRefCursor(null, null);

    internal OracleRefCursor(OracleConnection connection, ServerResult result)
    {
      m_connection = connection;
      m_result = result;
    }

    public bool IsNull { get { return m_result == null; } }

    public OracleConnection Connection { get { return m_connection; } }

    public OracleDataReader GetDataReader()
    {
      if (m_result == null)
        throw new OracleNullValueException();
      return new OracleDataReader(null, m_connection, m_result, CommandBehavior.Default);
    }

    public void Dispose()
    {
      m_result = null;
      m_connection = null;
    }

    /// <summary>A reader was handed out for the cursor (the reader closes it then).</summary>
    internal bool m_bReaderGivenToRefCursor;

    internal void Close() { Dispose(); }
  }
}
