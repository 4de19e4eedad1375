using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>
  /// The connection settings a provider built from a remote configuration: the connection string
  /// (without passwords), the driver attributes that are not connection-string keywords, and the
  /// passwords with where each came from. TimeToLive and its grace period (seconds) say how long
  /// the result may be cached.
  /// </summary>
  internal partial class UrlConnInfo : UrlProviderInfo
  {
    internal OracleConnectionStringBuilder m_connStrBuilder;
    internal Dictionary<string, string> m_attributes;
    internal ConfigPasswKey m_userPasswKey;
    internal OracleOpaqueString m_userOpaquePassw;
    internal ConfigPasswKey m_proxyPasswKey;
    internal OracleOpaqueString m_proxyOpaquePassw;
    internal ConfigPasswKey m_walletPasswKey;
    internal OracleOpaqueString m_walletOpaquePassw;

    long m_timeToLive = -1;
    long m_timeToLiveGracePeriod = -1;

    internal bool m_bConnStrWithPassw;
    internal bool m_bEZConnWithPassw;
    internal bool m_bPasswordKV;

    internal UrlConnInfo(AbstractUrlProvider urlProvider, OracleConnectionStringBuilder connStrBuilder, Dictionary<string, string> attributes,
      ConfigPasswKey userPasswKey, OracleOpaqueString userOpaquePassw, ConfigPasswKey proxyPasswKey, OracleOpaqueString proxyOpaquePassw,
      ConfigPasswKey walletPasswKey, OracleOpaqueString walletOpaquePassw)
      : base(urlProvider)
    {
      m_connStrBuilder = connStrBuilder;
      m_attributes = attributes ?? new Dictionary<string, string>();
      m_userPasswKey = userPasswKey;
      m_userOpaquePassw = userOpaquePassw;
      m_proxyPasswKey = proxyPasswKey;
      m_proxyOpaquePassw = proxyOpaquePassw;
      m_walletPasswKey = walletPasswKey;
      m_walletOpaquePassw = walletOpaquePassw;
    }

    internal string ConnectionString => m_connStrBuilder.ConnectionString;

    /// <summary>
    /// Seconds the configuration may be cached; -1 when the configuration does not say.
    /// </summary>
    internal long TimeToLive
    {
      get { return m_timeToLive; }
      set
      {
        if (value < 0)
          throw new ArgumentOutOfRangeException("TimeToLive");
        m_timeToLive = value;
      }
    }

    internal long TimeToLiveGracePeriod
    {
      get { return m_timeToLiveGracePeriod; }
      set
      {
        if (value < 0)
          throw new ArgumentOutOfRangeException("TimeToLiveGracePeriod");
        m_timeToLiveGracePeriod = value;
      }
    }

    /// <summary>
    /// Records where the user password was written: inside the connection string, next to it
    /// in the configuration, or as a vault reference.
    /// </summary>
    internal void SetPasswSource(bool bConnStrWithPassw, bool bEZConnWithPassw, bool bPasswordKV)
    {
      m_bConnStrWithPassw = bConnStrWithPassw;
      m_bEZConnWithPassw = bEZConnWithPassw;
      m_bPasswordKV = bPasswordKV;
    }

    /// <summary>The provider gave no connection string.</summary>
    internal bool IsEmpty
    {
      get { return m_connStrBuilder == null || string.IsNullOrWhiteSpace(m_connStrBuilder.ConnectionString); }
    }

    internal bool IsSameResultingConnStr(UrlConnInfo other)
    {
      return other != null && string.Equals(ConnectionString, other.ConnectionString, StringComparison.Ordinal);
    }

    internal bool HasSamePassws(UrlConnInfo other)
    {
      return other != null && object.Equals(m_userOpaquePassw, other.m_userOpaquePassw) &&
        object.Equals(m_proxyOpaquePassw, other.m_proxyOpaquePassw) && object.Equals(m_walletOpaquePassw, other.m_walletOpaquePassw);
    }
  }
}
