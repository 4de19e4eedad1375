using System.Collections.Generic;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>The roles to set on the connection's session when it opens.</summary>
  public sealed class OracleRoleCollection : List<string>
  {
    internal OracleConnection m_connection;

    internal OracleRoleCollection(OracleConnection connection)
    {
      m_connection = connection;
    }
  }
}
