/*
 * Holds a user id and password, with an optional proxy user and proxy password, that a connection
 * gets apart from its connection string. The four-argument constructor does all the work: it
 * checks the password, then wraps each SecureString in an opaque string that the logon code reads.
 */
using System;
using System.Security;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// A user id and a read-only SecureString password (and optionally a proxy user) given to a
  /// connection apart from its connection string.
  /// </summary>
  public sealed partial class OracleCredential
  {
    internal string m_userId;
    internal OracleOpaqueString m_opaquePassw;
    internal string m_proxyUserId;
    internal OracleOpaqueString m_opaqueProxyPassw;
    internal bool m_bPasswModified;

    /// <summary>
    /// Passes null for the proxy user id and the proxy password to the four-argument constructor.
    /// </summary>
    public OracleCredential(string userId, SecureString password)
      : this(userId, password, null, null)
    {
    }

    public OracleCredential(string userId, SecureString password, string proxyUserId, SecureString proxyPassword)
    {
      // A null password passes this check; a non-null one must already be made read-only, or an
      // ArgumentException is thrown before any field is set.
      if (password != null && !password.IsReadOnly())
        throw new ArgumentException(OracleInternal.Common.OracleStringResourceManager.GetErrorMesg(
          OracleInternal.Common.ResourceStringConstants.PASSW_READONLY), "password");
      m_userId = userId;
      m_opaquePassw = OracleOpaqueString.NewOracleOpaqueString(password, false);
      m_proxyUserId = proxyUserId;
      m_opaqueProxyPassw = OracleOpaqueString.NewOracleOpaqueString(proxyPassword, false);
    }

    public string UserId { get { return m_userId; } }
    public string ProxyUserId { get { return m_proxyUserId; } }
  }
}
