using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// The key of a pool: the pool manager id of the connection string together with the user of the
  /// credential or the token, so connections of other users never share a pool.
  /// </summary>
  internal class ConnectionPoolId
  {
    readonly string m_key;

    internal ConnectionPoolId(string pmId, OracleCredential credential, OracleAccessToken token, AbstractTokenAuthentication tokenConfiguration)
    {
      m_key = pmId
        + "|" + (credential == null ? string.Empty : credential.m_userId + "/" + credential.m_proxyUserId)
        + "|" + (token == null ? string.Empty : token.GetHashCode().ToString())
        + "|" + (tokenConfiguration == null ? string.Empty : tokenConfiguration.GetHashCode().ToString());
    }

    public override string ToString() { return m_key; }
    public override int GetHashCode() { return m_key.GetHashCode(); }
    public override bool Equals(object obj)
    {
      ConnectionPoolId other = obj as ConnectionPoolId;
      return other != null && other.m_key == m_key;
    }
  }
}
