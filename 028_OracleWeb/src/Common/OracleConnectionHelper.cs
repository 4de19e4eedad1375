// Opens the connection each provider call runs on (OracleConnectionHelper.GetConnection) and hands
// it back when the call is done (OracleConnectionHolder).
using System;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.Web
{
  /// <summary>
  /// Owns one open connection until Close is called. After Close, Connection returns null and
  /// further Close calls do nothing.
  /// </summary>
  internal sealed class OracleConnectionHolder
  {
    OracleConnection m_connection;

    internal OracleConnectionHolder(OracleConnection connection)
    {
      m_connection = connection;
    }

    internal OracleConnection Connection
    {
      get { return m_connection; }
    }

    internal void Close()
    {
      if (m_connection != null)
      {
        m_connection.Close();
        m_connection.Dispose();
        m_connection = null;
      }
    }
  }

  internal static class OracleConnectionHelper
  {
    internal static OracleConnectionHolder GetConnection(string connectionString)
    {
      OracleConnection connection = new OracleConnection(connectionString);
      try
      {
        // If Open fails, the connection is disposed before the exception is rethrown. The caller
        // therefore gets either an open connection inside a holder or an exception, never a
        // half-built object to clean up.
        connection.Open();
      }
      catch
      {
        connection.Dispose();
        throw;
      }
      return new OracleConnectionHolder(connection);
    }
  }
}
