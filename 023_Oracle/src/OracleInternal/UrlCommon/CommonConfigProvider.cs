/*
 * Turns configuration keys into a UrlConnInfo that carries a connection-string builder, extra
 * attributes and opaque passwords. GetSecretFromConfig resolves one key into either an opaque
 * secret, taken from a secret URL, or a plain string. The key can be a flat Azure value, a JSON
 * password object with a TYPE child, or a plain value. GetConnectionInfo scans every key once and
 * sorts them into the connection-string key, the prefixed settings and the common-section keys. It
 * then fills the builder and applies the time-to-live values. A ConfigPasswKey of Null marks a
 * password that no source has supplied yet, so the first source to set one keeps it.
 */
using Microsoft.Extensions.Configuration;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.UrlCommon
{
  /// <summary>
  /// Holds only static helpers plus a GetSecretInfo override that always throws.
  /// </summary>
  internal abstract class CommonConfigProvider : AbstractConfigProvider
  {
    protected CommonConfigProvider(ConfigUrl configUrl) : base(configUrl) { }

    /// <summary>
    /// Returns true only when the value resolved to an opaque secret. A plain secret comes back in
    /// secret with a false return, so callers must test both outputs. bAllowNonJsonPasswObject lets
    /// a non-Azure plain value that is not a secret URL be returned as secret. bConvertBase64JPO is
    /// passed on to ConfigSecret.GetSecretContent. secretProviderType is set only on the JSON
    /// password object path and stays Null on the others.
    /// </summary>
    static internal bool GetSecretFromConfig(AbstractUrlProvider urlProvider, IConfiguration config, 
      string key, bool bAllowNonJsonPasswObject, bool bConvertBase64JPO, out OracleOpaqueString opaqueSecret,
      out string secret, out SecretProviderType secretProviderType)
    {
      // The outputs are cleared first, so every early return, including the missing-key one, hands
      // back nulls and a Null provider type.
      opaqueSecret = null;
      secret = null;
      secretProviderType = SecretProviderType.Null;

      // Azure values are flat strings. A value that is not a secret URL is returned as a plain
      // secret whatever bAllowNonJsonPasswObject says, and a missing or empty key returns false
      // with every output null.
      if (urlProvider.ProviderType == UrlProviderType.Azure)
      {
        if (!string.IsNullOrEmpty(config[key]))
        {
          try
          {
            if (!AbstractUrlProvider.GetSecretFromSecretUrl(config[key], ref opaqueSecret, false))
              secret = config[key];
          }
          catch (Exception ex)
          {
            // Any failure while resolving the URL is rethrown with the key name, so the caller
            // sees which setting was bad.
            throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, key), ex);
          }
        }
        return (opaqueSecret != null);
      }

      IConfigurationSection configSecret;

      try
      {
        // GetRequiredSection throws when the key does not exist. That is caught and reported as
        // false with null outputs, the same result as an absent secret.
        configSecret = config.GetRequiredSection(key);
      }
      catch
      {
        return false;
      }

      // An empty Value means the key has child entries, which is a JSON password object. Its TYPE
      // child picks the provider type. opaqueSecret stays null on this path, so the method returns
      // false and the content travels in secret.
      if (string.IsNullOrEmpty(configSecret.Value))
      {
        // JSON Password Object
        secretProviderType = AbstractSecret.GetProviderType(configSecret["TYPE"]);

        ConfigSecretInfo configSecretInfo = CommonConfigSecret.CreateSecretInfo(urlProvider, configSecret);
        secret = ConfigSecret.GetSecretContent(configSecretInfo, bConvertBase64JPO);
        // Only a base64-typed object read through the file provider, with public tracing on,
        // produces this warning.
        if (secretProviderType == SecretProviderType.Base64 &&
            urlProvider.ProviderType == UrlProviderType.File &&
            ProviderConfig.m_bTraceLevelPublic)
          Trace.Write(OracleTraceLevel.Public, OracleTraceTag.None, OracleTraceClassName.CommonConfigProvider, OracleTraceFuncName.GetConnectionInfo, $"{key}: Read JSON Password Object with \"base64\" type. This should only be used in development environment.");
      }
      else if (!AbstractUrlProvider.GetSecretFromSecretUrl(configSecret.Value, ref opaqueSecret, false) && bAllowNonJsonPasswObject)
      {
        // A plain value is first tried as a secret URL. Only when it is not one, and plain values
        // are allowed, is it returned as is; otherwise both outputs stay null.
        secret = configSecret.Value;
      }
      return opaqueSecret != null;
    }

    /// <summary>
    /// Builds the connection details from keys under meltalinKeyPrefix, the MELTALIN section, and
    /// meltalinCommonKeyPrefix, the common section. Precedence is: the MELTALIN CONNECTIONSTRING first, then
    /// the individual MELTALIN settings, then the common USER, PASSWORD and CONNECT_DESCRIPTOR. An
    /// attribute that an earlier source has set is not overwritten. When
    /// bRemoteConfigurationFiltering is true, settings that would point the client at local files,
    /// or at a blacklisted attribute, are rejected with an exception.
    /// </summary>
    static internal UrlConnInfo GetConnectionInfo(AbstractUrlProvider urlProvider, IConfiguration config,
      string meltalinKeyPrefix, string meltalinCommonKeyPrefix, bool bRemoteConfigurationFiltering)
    {
      OracleConnectionStringBuilder connStrBuilder;
      // Each ConfigPasswKey records where its password came from. ProcessConnectionString may set
      // these, and each later source fills one only while it is still Null.
      ConfigPasswKey configPasswordImpl = ConfigPasswKey.Null;
      ConfigPasswKey proxyPasswordImpl = ConfigPasswKey.Null;
      ConfigPasswKey walletPasswordloc = ConfigPasswKey.Null;
      OracleOpaqueString password = null;
      OracleOpaqueString proxyPasswordOpaque = null;
      OracleOpaqueString walletPasswordOpaque = null;
      // Holds attributes kept outside the builder: SSLWALLET, ACCESSTOKEN, a WALLET_PASSWORD
      // placeholder and the client-side list in the switch below.
      Dictionary<string, string> connStrAttributes = new Dictionary<string, string>();

      // The prefix lengths serve both to require a key strictly longer than its prefix, which
      // skips the section node itself, and to strip the prefix.
      int meltalinKeyPrefixLength = meltalinKeyPrefix.Length;
      int meltalinCommonKeyPrefixLength = meltalinCommonKeyPrefix.Length;

      UrlProviderType urlProviderType = urlProvider.ProviderType;

      // The sz variables keep the full original configuration key rather than its value; values
      // are read later through config[...]. The matching bSearch flags record that the key was
      // present.
      string szConnStrKey = string.Empty;
      bool bSearchEZConn = false;
      string szUser = string.Empty;
      bool bSearchUser = false;
      string szPassw = string.Empty;
      bool bSearchPassword = false;
      string szConnDesc = string.Empty;
      bool bSearchConnDesc = false;
      string szConfiTimeToLive = string.Empty;
      bool bSearchConfigTimeToLive = false;
      string szTimeToLiveGP = string.Empty;
      // Label used in error messages. For Azure it joins the config name, a space, the prefix and
      // "MELTALIN". Otherwise it drops the prefix's last character; for example a prefix
      // "MELTALIN:" gives "MELTALIN".
      string szMELTALIN = urlProviderType == UrlProviderType.Azure ?
        ((AzureConfigUrl)urlProvider.ProviderUrl).ConfigName + " " + ((AzureConfigUrl)urlProvider.ProviderUrl).Prefix + "MELTALIN" :
        meltalinKeyPrefix.Remove(meltalinKeyPrefixLength - 1);
      // These two flags and bPasswordKV are combined by SetPasswSource at the end.
      bool bConnStrWithPassw = false;
      bool bEZConnWithPassw = false;
      // Passed as bAllowNonJsonPasswObject. For other provider types, a plain PASSWORD value that
      // is not a secret URL resolves to nothing and is rejected below, so such passwords must be
      // JSON objects or secret URLs.
      bool bSecPassAllowed = (urlProviderType == UrlProviderType.Azure || ProviderUrl.IsSecretType(urlProviderType));
      // True only for the file provider with a non-blank TNS_ADMIN in its URL.
      bool bTnsAdminOverride = (urlProviderType == UrlProviderType.File) && !string.IsNullOrWhiteSpace(((FileConfigUrl)urlProvider.ProviderUrl).UrlTnsAdmin);
      bool bPasswordKV = false; // Set to true if PASSWORD key is a KeyVault URL

      // AsEnumerable flattens nested sections into keys joined by ':', so each key, leaf or not,
      // is visited once.
      var keyValues = config.AsEnumerable();
      var meltalinSettings = new Dictionary<string, KeyValuePair<string, string>>();  // key is KEY entered without a ':'
      foreach (var keyValue in keyValues)
      {
        var strKey = keyValue.Key.Trim();
        // Keys under the prefixed section are tested first. A key matching that prefix is never
        // checked against the common prefix.
        if (strKey.Length > meltalinKeyPrefixLength && !String.IsNullOrEmpty(strKey) && strKey.StartsWith(meltalinKeyPrefix))
        {
          // Parse out the EasyConnect(s) within the same level. If there is a post KEY level ':' these are related 
          // to other settings such as MELTALIN.NET_xxx or MELTALIN.NET_CommonSection:HA:ONSConfiguration:CustomSettings.
          strKey = strKey.Remove(0, meltalinKeyPrefixLength).Trim().ToUpperInvariant();
          if (String.Compare("CONNECTIONSTRING", strKey) == 0)   // SINGLE_TABLE and MULTI_TABLE
          {
            bSearchEZConn = true;
            szConnStrKey = keyValue.Key;
            // This is a plain substring test on the uppercased value. For example "user id=a;proxy
            // password=b" also sets the flag because it contains "PASSWORD".
            bConnStrWithPassw = keyValue.Value.ToUpperInvariant().Contains("PASSWORD");
          }
          else if (!strKey.Contains(":"))
          {
            // Names with ':' belong to deeper sections and are skipped. Dictionary.Add throws if
            // two keys normalize to the same name after trimming and uppercasing.
            meltalinSettings.Add(strKey, keyValue);
          }
        }
        else if (!String.IsNullOrEmpty(strKey) && strKey.Length > meltalinCommonKeyPrefixLength && strKey.StartsWith(meltalinCommonKeyPrefix))
        {
          // Only USER, CONNECT_DESCRIPTOR, PASSWORD, CONFIG_TIME_TO_LIVE and its grace period are
          // recognized here; other common keys are ignored.
          strKey = strKey.Remove(0, meltalinCommonKeyPrefixLength).Trim().ToUpperInvariant();
          if (String.Compare(strKey, "USER", true) == 0)
          {
            bSearchUser = true;
            szUser = keyValue.Key;
          }
          else if (String.Compare(strKey, "CONNECT_DESCRIPTOR", true) == 0)
          {
            bSearchConnDesc = true;
            szConnDesc = keyValue.Key;
          }
          else if (String.Compare(strKey, "PASSWORD", true) == 0)
          {
            bSearchPassword = true;
            szPassw = keyValue.Key;
            bPasswordKV = true;
          }
          else if (String.Compare(strKey, "CONFIG_TIME_TO_LIVE", true) == 0)
          {
            bSearchConfigTimeToLive = true;
            szConfiTimeToLive = keyValue.Key;
          }
          else if (String.Compare(strKey, "CONFIG_TIME_TO_LIVE_GRACE_PERIOD", true) == 0)
          {
            szTimeToLiveGP = keyValue.Key;
          }
        }
      }

      // Do EasyConnect(s) (Single/Multi-Table CONNECTION_STRING) parsing
      if (bSearchEZConn)
      {
        // Parses the connection string and may set the builder, the extra attributes and any of
        // the three passwords by ref. Everything processed afterwards checks these, so values from
        // the connection string win.
        connStrBuilder = AbstractUrlProvider.ProcessConnectionString(config[szConnStrKey], szMELTALIN,
          bRemoteConfigurationFiltering, bTnsAdminOverride, urlProviderType,
          ref connStrAttributes,
          ref configPasswordImpl,
          ref password,
          ref proxyPasswordImpl,
          ref proxyPasswordOpaque,
          ref walletPasswordloc,
          ref walletPasswordOpaque);
      }
      else
      {
        // With no connection string, the builder starts empty and only the settings below fill it.
        connStrBuilder = new OracleConnectionStringBuilder();
      }
      // A TNS_ADMIN from the file-based configuration URL is added before the loop, so an MELTALIN
      // TNS_ADMIN setting that is not remotely filtered is skipped.
      if (bTnsAdminOverride)
        connStrBuilder.Add("TNS_ADMIN", ((FileConfigUrl)urlProvider.ProviderUrl).UrlTnsAdmin);

      // Now process the rest of the name/value pairs
      foreach (var setting in meltalinSettings)
      {
        var strMatched = setting.Key;
        bool bUseSecretFound = false;
        // These locals are reset for every setting, so a value resolved for one key never leaks
        // into the next.
        OracleOpaqueString opaqueSecretPassw = null;
        OracleOpaqueString opaqueSecretProxyPassw = null;
        string secretPassw = null;
        string secretProxyPassw = null;
        switch (strMatched)
        {
          case "PASSWORD":
            // Runs only when the connection string supplied no password.
            if (configPasswordImpl == ConfigPasswKey.Null)
            {
              try
              {
                bUseSecretFound = GetSecretFromConfig(urlProvider, config, setting.Value.Key,
                  bSecPassAllowed, true, out opaqueSecretPassw, out secretPassw, out var secretProviderType);
                // Marks that the password came from the prefixed PASSWORD setting. It is set
                // before validation, but a failed validation throws anyway.
                bEZConnWithPassw = true;
              }
              catch (Exception ex)

              {
                throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), ex);
              }
              // Reached when the key yields neither an opaque nor a plain secret, for example a
              // plain file-provider value that is not a secret URL.
              if (!bUseSecretFound && string.IsNullOrEmpty(secretPassw))
              {
                throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), -1);
              }

              // An opaque secret is used directly; a plain string is wrapped by GetOpaquePassw so
              // the password is held as an OracleOpaqueString.
              password = bUseSecretFound ? opaqueSecretPassw : AbstractUrlProvider.GetOpaquePassw(secretPassw);
              configPasswordImpl = ConfigPasswKey.MELTALINPassw;
            }
            break;
          // The normalized key must contain the space for this case to match.
          case "PROXY PASSWORD":
            if (proxyPasswordImpl == ConfigPasswKey.Null)
            {
              try
              {
                bUseSecretFound = GetSecretFromConfig(urlProvider, config, setting.Value.Key, 
                  bSecPassAllowed, true, out opaqueSecretProxyPassw, out secretProxyPassw, out var secretProviderType);
              }
              catch (Exception ex)
              {
                throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), ex);
              }
              if (!bUseSecretFound && string.IsNullOrEmpty(secretProxyPassw))
              {
                throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, szMELTALIN + " " + strMatched), -1);
              }

              proxyPasswordOpaque = bUseSecretFound ? opaqueSecretProxyPassw : AbstractUrlProvider.GetOpaquePassw(secretProxyPassw);
              proxyPasswordImpl = ConfigPasswKey.MELTALINPassw;
            }
            break;
          case "TNS_ADMIN":
            // Server must not allow since this would give the ability for anyone that has access to the config file to execute arbitrary code on the server
            if (bRemoteConfigurationFiltering || !connStrBuilder.IsConnectionStringAttributeSet(strMatched))
            {
              // Under remote filtering, any TNS_ADMIN setting reaches the throw below. Otherwise a
              // non-empty value that passes CheckForFileSecurity is stored and the case ends. An
              // empty or failing value also throws.
              if (!bRemoteConfigurationFiltering)
              {
                if (!string.IsNullOrEmpty(setting.Value.Value))
                {
                  // Do some light security checking to prevent traversal to other directories                      
                  if (HelperClass.CheckForFileSecurity(setting.Value.Value, "TNS_ADMIN"))
                  {
                    connStrBuilder["TNS_ADMIN"] = setting.Value.Value; // This is to verify the setting. This cannot originate form the server side.
                    break;
                  }
                }
              }
              throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), -1);
            }
            // Without filtering, a TNS_ADMIN already in the builder, from the URL or the
            // connection string, makes this setting be ignored.
            break;
          case "WALLET_LOCATION":
            // Skipped entirely once inline wallet content has been collected from an earlier
            // source.
            if (!connStrAttributes.ContainsKey("SSLWALLET"))
            {
              if (bRemoteConfigurationFiltering || !connStrBuilder.IsConnectionStringAttributeSet(strMatched))
              {
                string secretverContent;
                SecretProviderType walletSecretType;
                try
                {
                  // Plain values are not accepted and base64 objects are not converted here. A
                  // non-Azure plain path therefore yields no content and goes to the path handling
                  // below, while a secret URL's opaque value is turned into trimmed text.
                  if (GetSecretFromConfig(urlProvider, config, setting.Value.Key, 
                    false, false, out var opaqueSecretverContent, out secretverContent, out walletSecretType))
                    secretverContent = opaqueSecretverContent.GetString().Trim();
                }
                catch (Exception ex)
                {
                  throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                    OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), ex);
                }
                if (!string.IsNullOrEmpty(secretverContent))
                {
                  try
                  {
                    // Content counts as inline when it is PEM text starting with "-----BEGIN " or
                    // decodes as base64. The decoded bytes are discarded; FromBase64String is only
                    // a validity test, and base64-typed objects skip it.
                    if (walletSecretType != SecretProviderType.Base64 && !secretverContent.StartsWith("-----BEGIN "))
                      Convert.FromBase64String(secretverContent);

                    // Add cannot collide because the key's absence was checked at the start of
                    // this case.
                    connStrAttributes.Add("SSLWALLET", secretverContent);
                    break;
                  }
                  catch
                  {
                    // Not a valid base64 string
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.None, OracleTraceClassName.CommonConfigProvider, OracleTraceFuncName.GetConnectionInfo, "MELTALIN/Wallet_Location is not a base64 formatted string");
                  }
                }

                // The fallback uses the raw configured value as a file path, and only without
                // remote filtering, so a remote source can only supply inline wallet content.
                if (!bRemoteConfigurationFiltering)
                {
                  if (!string.IsNullOrEmpty(setting.Value.Value))
                  {
                    if (HelperClass.CheckForFileSecurity(setting.Value.Value, "WALLET_LOCATION"))
                    {
                      connStrBuilder["WALLET_LOCATION"] = setting.Value.Value;
                      break;
                    }
                  }
                }

                // Reached when neither inline content nor an acceptable path was found.
                throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.CheckForFileSecurity.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), -1);
              }
            }
            break;
          case "WALLET_PASSWORD":
            if (walletPasswordloc == ConfigPasswKey.Null)
            {
              try
              {
                // Same resolution rules as PASSWORD, reusing the password locals.
                bUseSecretFound = GetSecretFromConfig(urlProvider, config, setting.Value.Key,
                  bSecPassAllowed, true, out opaqueSecretPassw, out secretPassw, out var _);
              }
              catch (Exception ex)
              {
                throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), ex);
              }
              if (!bUseSecretFound && string.IsNullOrEmpty(secretPassw))
              {
                throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, szMELTALIN + " " + strMatched), -1);
              }

              walletPasswordOpaque = bUseSecretFound ? opaqueSecretPassw : AbstractUrlProvider.GetOpaquePassw(secretPassw);
              // Only an empty placeholder goes into connStrAttributes; the password itself travels
              // in walletPasswordOpaque.
              connStrAttributes["WALLET_PASSWORD"] = "";
              walletPasswordloc = ConfigPasswKey.MELTALINPassw;
            }
            break;
          case "TOKEN_LOCATION":
            // Mirrors WALLET_LOCATION, except that an opaque token is not trimmed and PEM text
            // gets no exemption from the base64 test.
            if (!connStrAttributes.ContainsKey("ACCESSTOKEN"))
            {
              if (bRemoteConfigurationFiltering || !connStrBuilder.IsConnectionStringAttributeSet(strMatched))
              {
                string accessToken;
                SecretProviderType tokenSecretType;
                try
                {
                  // A non-Azure plain path yields no token here, so it falls through to the
                  // TOKEN_LOCATION path handling below.
                  if (GetSecretFromConfig(urlProvider, config, setting.Value.Key,
                    false, false, out var opaqueAccessToken, out accessToken, out tokenSecretType))
                    accessToken = opaqueAccessToken.GetString();
                }
                catch (Exception ex)
                {
                  throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                    OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), ex);
                }
                if (!string.IsNullOrEmpty(accessToken))
                {
                  try
                  {
                    if (tokenSecretType != SecretProviderType.Base64)
                      Convert.FromBase64String(accessToken);

                    connStrAttributes.Add("ACCESSTOKEN", accessToken);
                    break;
                  }
                  catch
                  {
                    // Not a valid base64 string
                    Trace.Write(OracleTraceLevel.Public, OracleTraceTag.None, OracleTraceClassName.CommonConfigProvider, OracleTraceFuncName.GetConnectionInfo, "MELTALIN/Token_Location is not a base64 formatted string");
                  }
                }

                if (!bRemoteConfigurationFiltering)
                {
                  if (!String.IsNullOrEmpty(setting.Value.Value))
                  {
                    if (HelperClass.CheckForFileSecurity(setting.Value.Value, "TOKEN_LOCATION"))
                    {
                      // As with TNS_ADMIN, a local path is only accepted without remote filtering
                      // and after CheckForFileSecurity.
                      connStrBuilder["TOKEN_LOCATION"] = setting.Value.Value;
                      break;
                    }
                  }
                }

                throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.CheckForFileSecurity.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), -1);
              }
            }
            break;
          // Attributes that are secured on the client side
          case "SSLSERVERDNMATCH":
          case "ISNNECHECKSUMMED":
          case "POOLNAME":
          case "OCICOMPARTMENT":
          case "COMMANDTIMEOUT":
          case "HTTPSPROXYPORT":
          case "ISTLSENCRYPTED":
          case "ISNNEENCRYPTED":
          case "USETCPFASTOPEN":
          case "OCIIAMURL":
          case "FETCHSIZE":
          case "AUTOPROXY":
          case "SSLSERVERCERTDN":
          case "CHUNKMIGRATIONCONNECTIONTIMEOUT":
          case "SQLNETALLOWEDLOGONVERSIONCLIENT":
          case "SQLNETCRYPTOCHECKSUMTYPESCLIENT":
          case "DRCPCONNECTIONCLASS":
          case "DATABASEEDITIONNAME":
          case "TOKENAUTHENTICATION":
          case "OCIDATABASE":
          case "OCITENANCY":
          case "BINDBYNAME":
          case "PIPELINING":
          case "HTTPSPROXY":
          case "SSLVERSION":
          case "PASSWORDAUTHENTICATION":
          case "SQLNETENCRYPTIONCLIENT":
          case "CONNECTIONIDPREFIX":
          case "MAXSTATEMENTCACHESIZE":
          case "USECLIENTINITIATEDCQN":
          case "SERVICERELOCATIONCONNECTIONTIMEOUT":
          case "SQLNETENCRYPTIONTYPESCLIENT":
          case "SQLNETCRYPTOCHECKSUMCLIENT":
          case "SUPPRESSGETDECIMALINVALIDCASTEXCEPTION":
          case "USESNI":
            var kvPair = setting.Value;
            if (!string.IsNullOrWhiteSpace(kvPair.Value) && !connStrAttributes.ContainsKey(strMatched))
              connStrAttributes.Add(strMatched, kvPair.Value.Trim());
            break;
          // Never reached from the first loop, which diverts this key; kept so the name does not
          // fall into the default whitelist check.
          case "CONNECTIONSTRING":   // Already processed the connection string
            break;
          default:
            var kvDefault = setting.Value;
            // Check for known EZConnect attributes and also the attribute does not exist within the given connection string
            if (Array.IndexOf(ConAttrib.ConAttribWhiteList, strMatched) >= 0)
            {
              if (!String.IsNullOrWhiteSpace(kvDefault.Value))
              {
                if (Array.IndexOf(ConAttrib.ConAttribBlackList, strMatched) >= 0 & bRemoteConfigurationFiltering) 
                {
                  throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                      OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), -1);

                }
                // Do not overwrite the value if it already exists in the above case
                if (!connStrBuilder.IsConnectionStringAttributeSet(strMatched))
                  connStrBuilder.Add(strMatched, kvDefault.Value.Trim());
              }
            }
            else
            {
              // Any name outside the whitelist fails fast, such as a misspelled setting. The inner
              // exception names the invalid attribute and the outer one the setting.
              OracleException attrException = new(ResourceStringConstants.CON_STR_INVALID_ATTRIB, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, $"'{szMELTALIN} {strMatched}'"), -1);
              throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
                  OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"'{szMELTALIN} {strMatched}'"), attrException);
            }

            break;
        }
      }

      // Fill up the rest of the values
      if (bSearchUser && !connStrBuilder.IsConnectionStringAttributeSet("USER ID") && !String.IsNullOrWhiteSpace(config[szUser]))
        connStrBuilder.Add("USER ID", config[szUser].Trim());

      // The common PASSWORD is a last resort, used only when neither the connection string nor the
      // MELTALIN PASSWORD supplied one. ConfigProvider records that source.
      if (bSearchPassword && configPasswordImpl == ConfigPasswKey.Null)
      {
        bool bUseSecretFound = false;
        OracleOpaqueString opaqueSecret = null;
        string secret = null;
        try
        {
          // Same resolution as the prefixed PASSWORD, but errors name the full common key.
          bUseSecretFound = GetSecretFromConfig(urlProvider, config, szPassw, bSecPassAllowed, 
            true, out opaqueSecret, out secret, out var _);
        }
        catch (Exception ex)
        {
          throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "'" + szPassw + "'"), ex);
        }
        if (!bUseSecretFound && string.IsNullOrEmpty(secret))
        {
          throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "'" + szPassw + "'"), -1);
        }
        password = bUseSecretFound ? opaqueSecret : AbstractUrlProvider.GetOpaquePassw(secret);
        configPasswordImpl = ConfigPasswKey.CommonPassw;
      }

      // The common descriptor is used only when no DATA SOURCE exists yet.
      if (bSearchConnDesc && !connStrBuilder.IsConnectionStringAttributeSet("DATA SOURCE") && !String.IsNullOrWhiteSpace(config[szConnDesc]))
      {
        config[szConnDesc].Trim();
        connStrBuilder.Add("DATA SOURCE", config[szConnDesc].Trim());
      }

      // Do not allow remote streaming 
      if (bRemoteConfigurationFiltering && connStrBuilder.IsConnectionStringAttributeSet("DATA SOURCE"))
        if (AbstractUrlProvider.CONNDESC_FILTERING.Any(s => ((string)connStrBuilder["DATA SOURCE"]).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0))
          throw new OracleException(ResourceStringConstants.MELTALIN_INVALID_VALUE, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetConnectionInfo.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "'DATA SOURCE'"), -1);
      // Tracing receives SecureUrlConnStr and the password source keys, not the password values.
      AbstractUrlProvider.TraceResultingConnStr(connStrBuilder, urlProvider.ProviderUrl.SecureUrlConnStr,
        configPasswordImpl, proxyPasswordImpl, walletPasswordloc);

      // The result is built before the time-to-live values so they can be set on it.
      UrlConnInfo retValue = new(urlProvider, connStrBuilder, connStrAttributes,
        configPasswordImpl, password, proxyPasswordImpl, proxyPasswordOpaque, walletPasswordloc, walletPasswordOpaque);

      // If Config Provider settings for TimeToLive and TimeToLiveGracePeriod are set, cache them to allow preservation.
      if (bSearchConfigTimeToLive)
      {
        if (!string.IsNullOrWhiteSpace(config[szConfiTimeToLive]))
        {
          long value;
          // The trimmed value must parse as Int64; for example " 600 " gives 600, while "10m"
          // throws CON_STR_INVALID_ATTRIB. A blank value leaves the default.
          if (Int64.TryParse((config[szConfiTimeToLive] as string).Trim(), out value))
          {
            try
            {
              // A failure raised by the setter is rethrown with the configured text.
              retValue.TimeToLive = value;
            }
            catch (Exception ex)
            {
              throw new OracleException(ResourceStringConstants.CON_STR_INVALID_ATTRIB, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetSecretInfo.ToString(),
                OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, config[szConfiTimeToLive]), ex);
            }
          }
          else
            throw new OracleException(ResourceStringConstants.CON_STR_INVALID_ATTRIB, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetSecretInfo.ToString(),
              OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, config[szConfiTimeToLive]), -1);
        }

        if (!string.IsNullOrWhiteSpace(config[szTimeToLiveGP]))
        {
          long value;
          if (Int64.TryParse((config[szTimeToLiveGP] as string).Trim(), out value))
          {
            try
            {
              // Parsed and validated the same way as TimeToLive.
              retValue.TimeToLiveGracePeriod = value;
            }
            catch (Exception ex)
            {
              throw new OracleException(ResourceStringConstants.CON_STR_INVALID_ATTRIB, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetSecretInfo.ToString(),
                OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, config[szTimeToLiveGP]), ex);
            }
          }
          else
            throw new OracleException(ResourceStringConstants.CON_STR_INVALID_ATTRIB, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetSecretInfo.ToString(),
              OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB, config[szTimeToLiveGP]), -1);
        }
      }

      // Determine the connection info source for password
      retValue.SetPasswSource(bConnStrWithPassw, bEZConnWithPassw, bPasswordKV);
      return retValue;
    }

    /// <summary>
    /// Always throws, naming the URL through SecureUrlConnStr in the message.
    /// </summary>
    internal override UrlProviderInfo GetSecretInfo()
    {
      throw new OracleException(ResourceStringConstants.CON_STR_INVALID_ATTRIB, OracleTraceClassName.CommonConfigProvider.ToString(), OracleTraceFuncName.GetSecretInfo.ToString(),
              OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_ATTRIB,
              ConfigUrl.SecureUrlConnStr), -1);
    }
  }
}
