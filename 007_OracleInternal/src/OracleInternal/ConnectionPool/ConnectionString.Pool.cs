using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ServiceObjects;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// What the pool and the session keep with a parsed connection string: the pool it belongs to,
  /// the credential and token it opens with, the user ids split out of an embedded proxy form
  /// ("proxy[user]"), and what the first session found out about the user.
  /// </summary>
  internal partial class ConnectionString
  {
    /// <summary>Parsed connection strings by their text (the same text parses once).</summary>
    internal static ConStringPooler m_conStringPool = new ConStringPooler();

    internal OraclePoolManager m_pm;
    internal ConnectionPoolId m_conPoolKey;
    internal string m_pmId;
    internal bool m_bPooled;
    internal bool m_bDeadObject;
    internal string m_passwlessConString;

    internal OracleCredential m_orclCredential;
    internal OracleAccessToken m_accessToken;
    internal NorvaTorPrivilege m_dbaPrivilege = NorvaTorPrivilege.None;
    internal bool m_bDBAPrivilegeSet;
    internal bool m_bPrelimAuthSession;
    internal bool m_bDBStartup;
    internal bool? m_bIsProxyConnection;
    internal bool m_osUserRequired;
    internal bool m_osUserRequired_set;

    // A user id of the form "proxyuser[user]" is split into the two.
    internal string m_embeddedUserId;
    internal string m_embeddedProxyUserId;
    internal OracleOpaqueString m_embeddedOpaqueProxyPassw;
    internal bool m_bEmbeddedUserIdSet;
    internal bool m_bEmbeddedProxyUserIdSet;
    internal bool m_bEmbeddedOpaqueProxyPasswSet;

    // Secure external password store credentials of the wallet.
    internal string m_sepsUserId;
    internal OracleOpaqueString m_sepsPassw;

    internal string m_walletLocation;
    internal OracleOpaqueString m_opaqueWalletPassw;
    internal CertsAndCreds m_certsAndCreds;
    internal string m_tnsAdmin;
    internal OracleTokenAuth m_tokenAuthCS = OracleTokenAuth.None;
    internal bool m_bTokenAuthSet;
    internal string m_tokenLocationCS;
    internal bool m_bTokenLocationSet;
    internal string m_poolName;
    internal int m_stmtCacheSize;
    internal DrcpType m_drcpEnabled = DrcpType.False;
    internal bool m_applicationContinuity;
    internal bool m_haEvents;
    internal bool m_haEventsPresentInConnString;
    internal bool m_loadBalancing;
    internal bool m_loadBalancingPresentInConnString;

    /// <summary>The server the data source names (host, port and service): the key of what is learnt about it.</summary>
    internal string ServerID
    {
      get { return (m_host ?? string.Empty) + ":" + m_port + "/" + (m_serviceName ?? string.Empty); }
    }

    /// <summary>
    /// The parsed connection string of connString, with the credential and token it opens with.
    /// The same text parses once; the text (with its passwords) is the pool manager id, so only
    /// connections opened with the same user and password share a pool.
    /// </summary>
    internal static ConnectionString GetCS(OracleConnection conn, string connString, OracleCredential credential,
      OracleAccessToken accessToken, bool bCheckPool = true, bool bForceNew = false)
    {
      ConnectionString cs = null;
      string key = connString ?? string.Empty;
      if (bCheckPool && !bForceNew)
        cs = m_conStringPool.Get(key);
      if (cs == null)
      {
        // A configuration URL: the connection attributes and passwords its provider gave the connection.
        UrlConnInfo connInfo = conn != null && conn.m_delegate != null && IsUrlConnStrType(GetUrlProviderType(connString)) ?
          conn.m_delegate.UrlConnInfo : null;
        cs = new ConnectionString(connInfo != null ? connInfo.ConnectionString : connString);
        if (connInfo != null && connInfo.m_userOpaquePassw != null)
        {
          cs.m_opaquePassw = connInfo.m_userOpaquePassw;
          cs.m_bPasswSet = true;
        }
        if (connInfo != null && connInfo.m_proxyOpaquePassw != null)
        {
          cs.m_opaqueProxyPassw = connInfo.m_proxyOpaquePassw;
          cs.m_bProxyPasswSet = true;
        }
        cs.m_pmId = connString ?? string.Empty;
        cs.m_passwlessConString = cs.PasswordlessText();
      }
      cs.m_orclCredential = credential;
      cs.m_accessToken = accessToken;
      if (credential != null)
        cs.m_dbaPrivilege = credential.m_dbaPrivilege;
      SplitEmbeddedProxyUserId(cs);
      return cs;
    }

    static void SplitEmbeddedProxyUserId(ConnectionString cs)
    {
      string proxyUser, user;
      if (cs.m_userId != null && TryGetEmbeddedProxyUserId(cs.m_userId, out proxyUser, out user))
      {
        cs.m_embeddedProxyUserId = proxyUser;
        cs.m_embeddedUserId = user;
        cs.m_bEmbeddedProxyUserIdSet = cs.m_bEmbeddedUserIdSet = true;
        if (cs.m_opaquePassw != null)
        {
          cs.m_embeddedOpaqueProxyPassw = cs.m_opaquePassw;
          cs.m_bEmbeddedOpaqueProxyPasswSet = true;
        }
      }
    }

    /// <summary>Splits "proxyuser[user]" into its proxy user and user.</summary>
    internal static bool TryGetEmbeddedProxyUserId(string input, out string proxyUserId, out string userId)
    {
      proxyUserId = userId = null;
      if (string.IsNullOrEmpty(input))
        return false;
      int open = input.IndexOf('[');
      if (open <= 0 || !input.EndsWith("]"))
        return false;
      proxyUserId = input.Substring(0, open).Trim();
      userId = input.Substring(open + 1, input.Length - open - 2).Trim();
      return proxyUserId.Length > 0 && userId.Length > 0;
    }

    // The connection string without its password values (what a connection shows of it).
    string PasswordlessText()
    {
      List<string> parts = new List<string>();
      if (m_compString == null)
        return string.Empty;
      foreach (KeyValuePair<string, string> kv in Split(m_compString))
      {
        string key;
        if (s_synonyms.TryGetValue(kv.Key, out key) && (key == "PASSWORD" || key == "PROXY PASSWORD"))
          continue;
        parts.Add(kv.Key.ToUpperInvariant() + "=" + kv.Value);
      }
      return string.Join(";", parts);
    }

    /// <summary>The keywords the connection string sets (for the check against the allowed properties).</summary>
    internal IEnumerable<string> GetSetAttributes()
    {
      List<string> keys = new List<string>();
      if (m_compString != null)
        foreach (KeyValuePair<string, string> kv in Split(m_compString))
          keys.Add(kv.Key.ToUpperInvariant());
      return keys;
    }

    internal static bool IsStandardConnStrType(UrlProviderType providerType)
    {
      return providerType == UrlProviderType.Standard;
    }

    /// <summary>
    /// Drops what the provider cache holds for a URL connection string. No cache of provider
    /// results is kept (each open asks the provider), so there is nothing to drop.
    /// </summary>
    internal static void RemoveMELTALINUrlProviderFromCache(object csOrUrlConnInfo)
    {
    }

    /// <summary>Puts the passwords of a provider result into the provider cache; none is kept (see above).</summary>
    internal static void UpdatePasswsInUrlProviderCache(UrlConnInfo urlConnInfo)
    {
    }

    /// <summary>
    /// A wallet location that names a cloud wallet source would be read here; a location is taken as
    /// the wallet directory it names.
    /// </summary>
    internal static void SetCloudWallet(string value, string propertyName, object conn)
    {
    }
  }

  /// <summary>The pool of parsed connection strings, by their text.</summary>
  internal class ConStringPooler : Pooler<string, ConnectionString>
  {
    internal ConStringPooler() : base(1000, 10, PoolerItemOwnership.Shared) { }

    internal void Put(ConnectionString cs)
    {
      cs.m_bPooled = true;
      Put(cs.m_compString ?? string.Empty, cs);
    }
  }
}
