using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.Network;
using OracleInternal.NotificationServices;
using OracleInternal.ServiceObjects;
using OracleInternal.UDT.Common;
using OracleInternal.UDT.Types;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// One pool manager per pool key (connection string and credentials): the settings every
  /// connection of the pool is opened with, what the first connection learnt about the server,
  /// the pool itself and the UDT type cache the pool's connections share.
  /// </summary>
  internal class OraclePoolManager
  {
    internal ConnectionString m_cs;
    internal OraclePool m_pool;

    // Network and security settings handed to each new connection.
    internal string m_fullDescriptor;
    internal ConnectionOption m_connOpt;
    internal string m_tnsAdmin;
    internal bool m_bResolveTnsAlias = true;
    internal string m_walletLocation;
    internal OracleOpaqueString m_walletPassword;
    internal bool m_SqlnetWalletOverride;
    internal bool m_bSEPSCredentialsFetched;
    internal bool m_bUsingSEPSCredentials;
    internal byte[] m_cloudSSLWalletBytes;
    internal string m_cloudPEMWallet;
    internal OracleAccessToken m_accessToken;
    internal string m_connectionIdPrefix;
    internal bool? m_AutoProxy;
    internal string m_HttpsProxy;
    internal int m_HttpsProxyPort = 80;
    internal string m_SSLVersion;
    internal string m_TLSVersion;
    internal string m_TLSExcludeVersion;
    internal string m_SSLServerCertDN;
    internal bool? m_SSLServerDNMatch;
    internal bool? m_UseSNI;
    internal string m_SqlNetEncryptionClient;
    internal string m_SqlNetEncryptionTypesClient;
    internal string m_SqlNetCryptoChecksumClient;
    internal string m_SqlNetCryptoChecksumTypesClient;
    internal int? m_RetryCount;
    internal int? m_RetryDelay;
    internal int m_SDU;
    internal bool m_bKeepAlive;
    internal int m_keepAliveTime = 60;
    internal int m_keepAliveInterval = 6;
    internal string m_NamesDirectoryPath;
    internal bool m_AllowCertSelectionUI;
    internal string m_SSLCertificateThumbprint;
    internal string m_SqlNetAuthenticationServices;
    internal bool? m_bDoNAHandShake;
    internal bool? m_bNAEInUse;
    internal bool m_bDoExternalAuth;
    internal long m_logonMode;
    internal int m_appThreadLCID = System.Globalization.CultureInfo.CurrentCulture.LCID;
    internal bool b_setUseHourOffset;
    internal OraBufPool m_oraBufPool = new OraBufPool();
    internal object m_syncObjForWhitelisting = new object();
    internal bool m_allowedPropertiesValidationDone;
    internal ConnectionCookie m_connCookieObject;

    // What the server told the first connection.
    internal string m_serverVersion;
    internal string m_conStrServiceName;
    internal string m_databaseDomainName;
    internal bool m_bSvrSupportRequestBoundary;
    internal bool m_bHAReadinessSupported;
    internal bool? m_bReadOnlyChunkOK;
    internal bool m_bSelfTuning;
    internal int m_recommendedSCS;
    internal bool m_maxOpenCursorsFetched;
    internal NsEvents m_onsState = NsEvents.NONE;
    internal object m_onsServingThisPM;
    internal CriteriaMapper m_criteriaMapper = new CriteriaMapper();

    readonly Dictionary<string, UDTNamedType> m_udtTypes = new Dictionary<string, UDTNamedType>(StringComparer.Ordinal);
    readonly Dictionary<string, UDTSQLName> m_udtNames = new Dictionary<string, UDTSQLName>(StringComparer.Ordinal);

    // The data source's service and domain names, learnt from the server.
    static readonly Dictionary<string, string> s_serviceForDS = new Dictionary<string, string>();
    static readonly Dictionary<string, string> s_domainForDS = new Dictionary<string, string>();

    internal OraclePoolManager(ConnectionString cs)
    {
      m_cs = cs;
      m_pool = new OraclePool(this);
      m_fullDescriptor = cs.m_dataSource;
    }

    /// <summary>Resolves the data source (an alias, EZConnect or descriptor) to the address the connection uses.</summary>
    internal void ResolveTnsAlias(ConnectionString cs, OracleCommunication oc)
    {
      m_connOpt = oc.Resolve(cs.m_dataSource);
      m_fullDescriptor = cs.m_dataSource;
    }

    internal void SetServiceForDS(string serverId, string serviceName)
    {
      lock (s_serviceForDS) s_serviceForDS[serverId ?? string.Empty] = serviceName;
    }

    internal void SetDomainForDS(string serverId, string domainName)
    {
      lock (s_domainForDS) s_domainForDS[serverId ?? string.Empty] = domainName;
    }

    /// <summary>
    /// Decides, once per pool manager, how its connections log on: the logon mode of the DBA
    /// privilege, external (operating system) authentication for a "/" user, and whether the
    /// wallet's secure external password store supplies the user and password.
    /// </summary>
    internal void InitializeSEPSCredentials(SqlNetOraConfig ocfg, string walletLocation, OracleOpaqueString walletPassw,
      CertsAndCreds certsAndCreds, bool bUseSEPS, OracleConnection conn, ref OracleOpaqueString passw,
      ref OracleOpaqueString proxyPassw, out bool isWalletFromConString)
    {
      isWalletFromConString = m_cs.m_walletLocation != null && m_cs.m_walletLocation == walletLocation;
      m_logonMode = 0;
      if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSDBA)
        m_logonMode |= OracleConnectionImpl.TTIEOCFPR;
      else if (m_cs.m_dbaPrivilege == NorvaTorPrivilege.SYSOPER)
        m_logonMode |= OracleConnectionImpl.TTIEOCFSW;
      if (m_cs.m_bPrelimAuthSession)
        m_logonMode |= OracleConnectionImpl.TTIEOCFMF;
      string sepsCred;
      OracleOpaqueString sepsPassw;
      string sepsWalletLoc, sepsWalletPw;
      FetchSEPSCredentails(ocfg, m_cs.m_dataSource, out sepsCred, out sepsPassw, out sepsWalletLoc, out sepsWalletPw,
        walletLocation, walletPassw, certsAndCreds);
      m_bUsingSEPSCredentials = bUseSEPS && sepsCred != null;
      if (m_bUsingSEPSCredentials)
      {
        m_cs.m_sepsUserId = sepsCred;
        m_cs.m_sepsPassw = sepsPassw;
      }
      m_bDoExternalAuth = !m_bUsingSEPSCredentials && (m_cs.m_userId == "/" || m_cs.m_proxyUserId == "/");
      m_bDoNAHandShake = m_logonMode != 0 || m_bDoExternalAuth || (m_bNAEInUse ?? true);
      m_bSEPSCredentialsFetched = true;
    }

    /// <summary>
    /// The secure external password store credential of a data source: a user and password the
    /// wallet keeps for its connect string. Wallets here hold certificates only, so none is found.
    /// </summary>
    internal static void FetchSEPSCredentails(SqlNetOraConfig ocfg, string dataSource, out string sepsCred,
      out OracleOpaqueString sepsOpaqueCred, out string sepsWalletLoc, out string sepsWalletPw, string walletLocation,
      OracleOpaqueString walletPassw, CertsAndCreds certsAndCreds)
    {
      sepsCred = null;
      sepsOpaqueCred = null;
      sepsWalletLoc = walletLocation;
      sepsWalletPw = null;
    }

    internal UDTNamedType GetUDTType(OracleConnection conn, string schemaName, string typeName)
    {
      UDTNamedType t;
      lock (m_udtTypes) return m_udtTypes.TryGetValue(new UDTSQLName(schemaName, typeName).FullName, out t) ? t : null;
    }

    internal UDTNamedType GetUDTType(OracleConnection conn, UDTSQLName sqlName)
    {
      return GetUDTType(conn, sqlName.m_schema, sqlName.m_typeName);
    }

    internal UDTSQLName GetUDTSQLName(OracleConnection conn, byte[] toid)
    {
      UDTSQLName n;
      lock (m_udtNames) return m_udtNames.TryGetValue(Convert.ToBase64String(toid), out n) ? n : null;
    }

    internal UDTNamedType AddUDTType(OracleConnection conn, UDTNamedType udtType)
    {
      lock (m_udtTypes)
      {
        UDTNamedType existing;
        string key = udtType.FullTypeName;
        if (m_udtTypes.TryGetValue(key, out existing))
          return existing;
        m_udtTypes[key] = udtType;
      }
      if (udtType.SQLName.m_toid != null)
        lock (m_udtNames) m_udtNames[Convert.ToBase64String(udtType.SQLName.m_toid)] = udtType.SQLName;
      return udtType;
    }

    /// <summary>Puts a type whose description was read from the server into the cache.</summary>
    internal void GetUDTMetaData(OracleConnection conn, UDTNamedType udtType)
    {
      AddUDTType(conn, udtType);
    }
  }
}
