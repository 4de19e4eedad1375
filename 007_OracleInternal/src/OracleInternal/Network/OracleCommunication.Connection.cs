using System;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.ServiceObjects;
using OracleServer.Managed;

namespace OracleInternal.Network
{
  /// <summary>
  /// The network session of an OracleConnectionImpl: Connect reaches the address of the data source
  /// (here: resolves it; the server stand-in is reached when the session logs on), the settings the
  /// connection hands down, and the calls the TTC functions make on the server.
  /// </summary>
  internal partial class OracleCommunication
  {
    internal delegate void InbandNotification(int type, string message);

    internal ConOraBufPool OraBufPool;
    internal OracleConnectionImpl OracleConImpl;
    internal string UniqueConnectionId;
    internal object TraceObj;
    internal InbandNotification InbandNotifier;

    // Settings handed down by the connection or its pool manager.
    internal string OraConConIdPrefix;
    internal bool? AutoProxy;
    internal string HTTPSProxy;
    internal int HTTPSProxyPort;
    internal string SSLVersion;
    internal string TLSExcludeVersion;
    internal string SSLServerCertDN;
    internal bool? SSLServerDNMatch;
    internal bool? UseSNI;
    internal string SqlNetEncryptionClient;
    internal string SqlNetEncryptionTypesClient;
    internal string SqlNetCryptoChecksumClient;
    internal string SqlNetCryptoChecksumTypesClient;
    internal int? RetryCount;
    internal int? RetryDelay;
    internal byte[] SSLWallet;
    internal string PEMWallet;
    internal CertsAndCreds m_CertsCreds;
    internal X509Certificate2Collection CachedCollection_TCPS;
    internal X509Certificate2Collection CachedCollection_WSS;
    internal string ServerIs;
    internal Hashtable ObTnsHT;
    internal string ObTnsPt;
    internal Hashtable ObCfgHT;
    internal Hashtable ObLdpHT;
    internal string ObCfgWL;
    internal OracleOpaqueString WalletPassword;
    internal int DynamicSDU;
    internal bool KeepAlive;
    internal int KeepAliveTime;
    internal int KeepAliveInterval;
    internal string NamesDirectoryPath;
    internal bool AllowCertificateSelectionUI;
    internal string SSLCertificateThumbprint;
    internal string SqlNetAuthenticationServices;
    internal string ShardingKeyB64;
    internal string SuperShardingKeyB64;
    internal SessionContext m_sessionCtx;

    /// <summary>The server answers in one process per session ("DEDICATED"); a pooled server (DRCP) says "POOLED".</summary>
    internal string Server = "DEDICATED";
    internal bool FastAuthEnabled;
    internal bool READONLY_CHUNK_OK;
    internal int SDU = 8192;
    /// <summary>Milliseconds a call may wait for the server (-1: the connection's default).</summary>
    internal int SetTimeout = -1;
    bool m_bBreakReset;

    internal OracleCommunication() { }

    internal OracleCommunication(ConOraBufPool oraBufPool)
    {
      OraBufPool = oraBufPool;
    }

    /// <summary>The certificates of TCPS and of websockets from the connection's certificate store.</summary>
    internal CertsAndCredsMetadata TCPSCerts
    {
      get { return m_CertsCreds == null ? null : m_CertsCreds.GetCertificate(OracleCertificateFunctionality.TCPS); }
    }

    internal CertsAndCredsMetadata WSSCerts
    {
      get { return m_CertsCreds == null ? null : m_CertsCreds.GetCertificate(OracleCertificateFunctionality.WSS); }
    }

    internal ConnectionOption ConnectionOption { get { return m_connectionOption; } }

    /// <summary>Resolves a data source (a tnsnames alias, EZConnect or connect descriptor) to its address.</summary>
    internal ConnectionOption Resolve(string dataSource)
    {
      if (dataSource != null && ObTnsHT != null && ObTnsHT[dataSource.Trim()] != null)
        dataSource = ObTnsHT[dataSource.Trim()].ToString();
      else
        dataSource = AddressResolution.Resolve(dataSource);
      ConnectionString tmp = new ConnectionString(null);
      tmp.m_dataSource = dataSource;
      tmp.ResolveDataSource();
      ConnectionOption co = new ConnectionOption(tmp.m_host, tmp.m_port, tmp.m_serviceName);
      if (dataSource != null && System.Text.RegularExpressions.Regex.IsMatch(dataSource, @"\(\s*PROTOCOL\s*=\s*TCPS\s*\)",
          System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        co.Protocol = "tcps";
      co.DNMatchingIsOn = dataSource != null && System.Text.RegularExpressions.Regex.IsMatch(dataSource,
        @"\(\s*SSL_SERVER_DN_MATCH\s*=\s*(ON|TRUE|YES)\s*\)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
      return co;
    }

    /// <summary>Reaches the address of the data source; the session itself begins with Logon.</summary>
    internal void Connect(string dataSource, bool bDoNAHandShake, string instanceName, ConnectionOption connOpt, bool bAsync)
    {
      m_connectionOption = connOpt ?? Resolve(dataSource);
    }

    /// <summary>Authenticates the user on the server: the session begins.</summary>
    internal void Logon(string userId, OracleOpaqueString passw, int timeoutSeconds)
    {
      ConnectionOption co = m_connectionOption;
      m_session = Call(() => ServerSession.Logon(co.Host, co.Port, co.ServiceName, userId,
        passw == null ? null : passw.GetString(), timeoutSeconds));
    }

    /// <summary>Network encryption (native) is in use on this session.</summary>
    internal bool IsNAEInUse()
    {
      return m_sessionCtx != null && m_sessionCtx.cryptoNeeded;
    }

    internal void SetFoldInKey(byte[] key, bool bExternalAuth, bool bKnownPassword, bool bNativeAuthDone, bool bTwoSessionProxy)
    {
      if (m_sessionCtx != null)
        m_sessionCtx.m_foldInKey = key;
    }

    /// <summary>A break was sent (cancel) and its reset is still to be read.</summary>
    internal bool InBreakResetMode() { return m_bBreakReset; }

    internal void Reset()
    {
      m_bBreakReset = false;
    }

    /// <summary>The transport is up, without a round trip.</summary>
    internal bool TransportAliveNoIO { get { return m_session != null && m_session.IsOpen; } }

    /// <summary>A round trip that only tells the server is there.</summary>
    internal void Ping()
    {
      Call(() => { m_session.Ping(); return 0; });
    }

    /// <summary>The version the server reports, e.g. "19.0.0.0.0".</summary>
    internal string GetServerVersion() { return m_session == null ? null : m_session.ServerVersion; }

    /// <summary>The session's user and its session id on the server.</summary>
    internal string SessionUser { get { return m_session == null ? null : m_session.User; } }
    internal int SessionId { get { return m_session == null ? -1 : m_session.SessionId; } }
  }

  /// <summary>The security state of a network session (native encryption and integrity).</summary>
  internal class SessionContext
  {
    internal AnoContext m_ano;
    internal bool cryptoNeeded;
    internal string encryptionAlg;
    internal byte[] m_foldInKey;
  }

  internal class AnoContext
  {
    internal string dataIntegrityAlg;
  }
}
