/*
 * Exposes the settings, event handlers and state that a connection keeps in its
 * OracleConnectionInternal delegate, so session and pool code can read them straight from the
 * OracleConnection. Almost every member forwards to m_delegate, so none of them work until a
 * constructor has created the delegate. m_bNewConCreated is the only member that also writes back
 * to the delegate. The handler fields hold what callers subscribe through the public events, while
 * the static members are shared by every connection in the process.
 */
using System.Data;
using OracleInternal.Common;
using OracleInternal.Network;
using OracleInternal.ServiceObjects;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The connection's internals live in its delegate (OracleConnectionInternal); the session and
  /// the pool read the connection's settings through these members.
  /// </summary>
  public sealed partial class OracleConnection
  {
    /// <summary>
    /// Assigned only in the parameterless constructor, which every other constructor chains to, and
    /// that constructor also sets the delegate's m_proxy back to this object, so connection and
    /// delegate are paired one to one.
    /// </summary>
    internal OracleConnectionInternal m_delegate;

    // The connection's event handlers, raised by the delegate.
    internal StateChangeEventHandler m_stateChangeEventHandler;
    internal OracleConnectionOpenEventHandler m_conOpenEventHandler;
    internal OracleInfoMessageEventHandler m_infoMessageEventHandler;
    /// <summary>
    /// Static, unlike the other handler fields, so a single high-availability handler is shared by
    /// all connections in the process.
    /// </summary>
    internal static OracleHAEventHandler m_haEventHandler;
    /// <summary>
    /// Set through SetEndUserSecurityContext by plain assignment, so passing null clears it.
    /// </summary>
    internal OracleEndUserSecurityContext m_securityCtx;

    /// <summary>Application continuity is on for the connection (its failover manager replays calls).</summary>
    internal static bool ACEnabled(OracleConnection conn)
    {
      // Checks each link from conn to the failover manager for null, so a null conn or any missing
      // link yields false instead of a NullReferenceException.
      return conn != null && conn.m_delegate != null && conn.m_delegate.m_oracleConnectionImpl != null
        && conn.m_delegate.m_oracleConnectionImpl.m_failoverMgrImpl != null;
    }

    internal void SetEndUserSecurityContext(OracleEndUserSecurityContext securityCtx)
    {
      m_securityCtx = securityCtx;
    }

    internal bool IsMeltalinOpenTelemetryEnabled() { return m_delegate.IsMeltalinOpenTelemetryEnabled(); }

    internal OracleTokenAuth GetTokenAuthenticationInternal(ConnectionOption connOption)
    {
      return m_delegate.GetTokenAuthenticationInternal(connOption);
    }

    /// <summary>The token authentication a password-based token setting (PASSWORD_AUTH) stands for.</summary>
    internal OracleTokenAuth GetPasswAuthenticationInternal(ConnectionOption connOption)
    {
      // Maps the delegate's password-auth setting onto the token-auth enum: OciToken stays
      // OciToken, AzureToken becomes AzureDefault, and every other value becomes Disabled, so
      // callers only have to deal with token modes.
      switch (m_delegate.GetPasswordAuthenticationInternal(connOption))
      {
        case OraclePasswordAuth.OciToken: return OracleTokenAuth.OciToken;
        case OraclePasswordAuth.AzureToken: return OracleTokenAuth.AzureDefault;
        default: return OracleTokenAuth.Disabled;
      }
    }

    /// <summary>
    /// Read-only passthroughs: every read goes to the delegate at that moment, so the value is the
    /// delegate's current one, not a copy taken when this object was built.
    /// </summary>
    internal bool AllowCertificateSelectionUI { get { return m_delegate.AllowCertificateSelectionUI; } }
    internal bool? AutoProxy { get { return m_delegate.AutoProxy; } }
    internal string HttpsProxy { get { return m_delegate.HttpsProxy; } }
    internal int HttpsProxyPort { get { return m_delegate.HttpsProxyPort; } }
    internal bool KeepAlive { get { return m_delegate.KeepAlive; } }
    internal int KeepAliveInterval { get { return m_delegate.KeepAliveInterval; } }
    internal int KeepAliveTime { get { return m_delegate.KeepAliveTime; } }
    internal int MaxStatementCacheSize { get { return m_delegate.MaxStatementCacheSize; } }
    internal string NamesDirectoryPath { get { return m_delegate.NamesDirectoryPath; } }
    internal int? RetryCount { get { return m_delegate.RetryCount; } }
    internal int? RetryDelay { get { return m_delegate.RetryDelay; } }
    internal string SSLCertificateThumbprint { get { return m_delegate.SSLCertificateThumbprint; } }
    internal string SSLServerCertDN { get { return m_delegate.SSLServerCertDN; } }
    internal bool? SSLServerDNMatch { get { return m_delegate.SSLServerDNMatch; } }
    internal string SSLVersion { get { return m_delegate.SSLVersion; } }
    internal string TLSVersion { get { return m_delegate.TLSVersion; } }
    internal string TLSExcludeVersion { get { return m_delegate.TLSExcludeVersion; } }
    internal string SqlNetAuthenticationServices { get { return m_delegate.SqlNetAuthenticationServices; } }
    internal string SqlNetCryptoChecksumClient { get { return m_delegate.SqlNetCryptoChecksumClient; } }
    internal string SqlNetCryptoChecksumTypesClient { get { return m_delegate.SqlNetCryptoChecksumTypesClient; } }
    internal string SqlNetEncryptionClient { get { return m_delegate.SqlNetEncryptionClient; } }
    internal string SqlNetEncryptionTypesClient { get { return m_delegate.SqlNetEncryptionTypesClient; } }
    internal bool SqlnetWalletOverride { get { return m_delegate.SqlnetWalletOverride; } }
    internal bool? UseSNI { get { return m_delegate.UseSNI; } }
    /// <summary>
    /// These two read the delegate's fields directly rather than its properties.
    /// </summary>
    internal string ShardingKeyB64 { get { return m_delegate.m_ShardingKeyB64; } }
    internal string SuperShardingKeyB64 { get { return m_delegate.m_SuperShardingKeyB64; } }

    /// <summary>
    /// Field-style names, but these are properties that forward to the delegate's fields, so they
    /// cannot be passed by ref the way real fields can.
    /// </summary>
    internal int m_SDU { get { return m_delegate.m_SDU; } }
    internal bool m_MaxStatementCacheSize_IsUserDefined { get { return m_delegate.m_bMaxStatementCacheSize_IsUserDefined; } }
    internal byte m_bCriteriaDrcpPurityNew { get { return m_delegate.m_bCriteriaDrcpPurityNew; } }
    internal string m_connectionIdPrefix { get { return m_delegate.m_connectionIdPrefix; } }
    internal string m_criteriaConnCls { get { return m_delegate.m_criteriaConnCls; } }
    internal string m_criteriaTag { get { return m_delegate.m_criteriaTag; } }
    internal OracleOpaqueString m_opaqueNewPassw { get { return m_delegate.m_opaqueNewPassw; } }

    /// <summary>
    /// The only read-write passthrough: setting it writes into the delegate, so anything else
    /// holding that delegate sees the change.
    /// </summary>
    internal bool m_bNewConCreated
    {
      get { return m_delegate.m_bNewConCreated; }
      set { m_delegate.m_bNewConCreated = value; }
    }

    /// <summary>
    /// Static, so there is one flag for the whole process, not one per connection; nothing in this
    /// part of the class sets it.
    /// </summary>
    internal static bool m_bAtLeastOneConOpen;
  }
}
