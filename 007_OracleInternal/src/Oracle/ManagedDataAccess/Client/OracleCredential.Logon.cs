using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>What the logon reads of a credential: which parts it sets and its DBA privilege.</summary>
  public sealed partial class OracleCredential
  {
    internal NorvaTorPrivilege m_dbaPrivilege = NorvaTorPrivilege.None;

    internal bool m_bUserIdSet { get { return m_userId != null; } }
    internal bool m_bProxyUserIdSet { get { return m_proxyUserId != null; } }
    internal bool m_bPasswSet { get { return m_opaquePassw != null; } }
    internal bool m_bProxyPasswSet { get { return m_opaqueProxyPassw != null; } }

    /// <summary>The credential names a user (or a proxy user) to log on as.</summary>
    internal bool UseForCredentials { get { return m_userId != null || m_proxyUserId != null; } }
  }
}
