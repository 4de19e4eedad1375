/*
 * Property accessors for the internal connection object. Most setters validate a value, store it
 * in a backing field and set a matching _setByApp flag to record that the application supplied it.
 * Network and security settings can only change while the connection is not open, and once a
 * parsed connection string (m_cs) exists they call HandlePreviouslySetConnectStr. The
 * ConnectionString setter is the central path: it resolves URL-style strings, builds m_cs,
 * restores the prior state if that fails, then checks credential and token settings against the
 * result. Session values such as module, action and client info go straight into the live
 * connection implementation, and read-only properties report from it when it is present.
 */
using System;
using System.ComponentModel;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using ORCA_CMN=OracleInternal.Common;
using OC=Oracle.ManagedDataAccess.Client;
using System.Data.Common;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using System.Security;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;

#pragma warning disable 0198
namespace OracleInternal.ServiceObjects 
{
  partial class OracleConnectionInternal
  {
    /// <summary>
    /// Sets the same pattern followed by most security and network setters below. It fails with
    /// error 50090 (naming the property) while the connection is open, validates and stores the
    /// value, sets the _setByApp flag, and calls HandlePreviouslySetConnectStr only when a
    /// connection string has already been parsed into m_cs.
    /// </summary>
    internal Int32 HttpsProxyPort
    {
      set
      {
        if(m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[] 
                                                       {"HttpsProxyPort"}));

        // Accepted ports are 1 through 65534; zero, negatives and 65535 or more are rejected
        // before any field changes.
        if (value <= 0 || value >= 65535)
          throw new ArgumentOutOfRangeException();

        m_HttpsProxyPort = value;
        // The flag is set only after validation passes, so a rejected value leaves both the port
        // and its flag as they were.
        m_HttpsProxyPort_setByApp = true;

        // Setting the property before any connection string has been assigned skips this call. The
        // stored value and flag are still kept.
        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }

      get
      {
        return m_HttpsProxyPort;
      }

    }


    /// <summary>
    /// Nullable, so null can be stored. It is recorded as set by the application just like true or
    /// false.
    /// </summary>
    internal Boolean? SSLServerDNMatch
    {
      set
      {

        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[] 
                                                       { "SSLServeDNMatch"}));

        m_SslServerDNMatch = value;
        m_SslServerDNMatch_setByApp = true;

        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }

      get
      {
        return m_SslServerDNMatch;
      }

    }


    internal String TLSExcludeVersion
    {
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[] 
                                                       {"TLSExcludeVersion"}));

        // Null or empty skips validation and leaves m_TLSExcludeVersion_setByApp untouched, so
        // clearing the value does not reset an earlier true flag.
        if (!string.IsNullOrEmpty(value)) 
        {

          // The value is upper-cased, then bracket, comma, space, the words TLSV, TLS and OR are
          // all treated as separators. For example, "(TLSv1.2 or TLSv1.3)" becomes "(TLSV1.2 OR
          // TLSV1.3)" and splits to "1.2" and "1.3". Split picks the first separator in array
          // order that matches at a position, so TLSV must precede TLS or "TLSV1.2" would leave
          // "V1.2".
          string[] versions = value.ToUpper().
                             Split(new string[] {"(", ")", ",","TLSV", "TLS", "OR", " "},
                             StringSplitOptions.RemoveEmptyEntries);

          if (versions.Length > 0) 
          {
            foreach (string version in versions) 
            {
              // Only the exact tokens 1.2 and 1.3 may be excluded. Anything else, such as "1.1" or
              // "1.2+", throws before the field is written.
              if (!version.Equals("1.2") &&
                  !version.Equals("1.3"))
                throw new ArgumentOutOfRangeException();
            }
          }

          m_TLSExcludeVersion_setByApp = true;
        }

        // The raw string is stored as given, not the split tokens. Null and empty are stored too.
        m_TLSExcludeVersion = value;


        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }

      get
      {
        return m_TLSExcludeVersion;
      }
    }


    internal String TLSVersion
    {
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[]
                                                       {"TLSVersion"}));

        if (!string.IsNullOrEmpty(value))
        {

          // Uses the same tokenizing as TLSExcludeVersion, so "TLSv1.2 or TLSv1.3" yields "1.2"
          // and "1.3".
          string[] versions = value.ToUpper().
                             Split(new string[] { "(", ")", ",", "TLSV", "TLS", "OR", " "},
                             StringSplitOptions.RemoveEmptyEntries);

          if (versions.Length > 0) 
          {
            foreach (string version in versions) 
            {
              // A token passes if it ends with "+" (e.g. "1.2+" from "TLSv1.2+"), equals 1.2 or
              // 1.3, or is UNDETERMINED. Only the trailing "+" is checked, so the text before it
              // is not validated here.
              if (!version.EndsWith("+") && 
                  !version.Equals("1.2") &&
                  !version.Equals("1.3") && 
                  !version.Equals("UNDETERMINED"))
                throw new ArgumentOutOfRangeException();
            }
          }  

          m_TLSVersion_setByApp = true;
        }

        m_TLSVersion = value;

        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }
      
      get
      {
        return m_TLSVersion;
      }      
    }

    internal String SSLVersion
    {
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[]
                                                       {"SSLVersion"}));

        if (!string.IsNullOrEmpty(value))
        {

          // Applies the same parsing and acceptance rules as TLSVersion, but stores into its own
          // field and flag.
          string[] versions = value.ToUpper().
                             Split(new string[] { "(", ")", ",", "TLSV", "TLS", "OR", " "},
                             StringSplitOptions.RemoveEmptyEntries);

          if (versions.Length > 0) 
          {
            foreach (string version in versions) 
            {
              if (!version.EndsWith("+") && 
                  !version.Equals("1.2") &&
                  !version.Equals("1.3") && 
                  !version.Equals("UNDETERMINED"))
                throw new ArgumentOutOfRangeException();
            }
          }  

          m_SSLVersion_setByApp = true;
        }

        m_SSLVersion = value;

        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }
      
      get
      {
        return m_SSLVersion;
      }      
    }

    internal String SSLServerCertDN
    {
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[]
                                                       { "SslServerCertDN"}));

        // Stored without any format check of the distinguished name.
        m_SslServerCertDN = value;
        m_SslServerCertDN_setByApp = true;

        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }

      get
      {
        return m_SslServerCertDN;
      }
     }

    /// <summary>
    /// Unlike the security setters, this is allowed while open and only refuses a disposed object.
    /// </summary>
    public String PoolName
    {
      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        m_poolName = value;
        m_PoolName_setByApp = true;

        // Writes directly into the parsed connection string's pool name instead of calling
        // HandlePreviouslySetConnectStr, so m_cs and this property stay equal.
        if (m_cs != null)
          m_cs.m_poolName = value;
      }
      get
      {
        return m_poolName;
      }
    }

    internal String SqlNetEncryptionClient
    {
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[]
                                                       { "SqlNetEncryptionClient"}));

        m_SqlNetEncryptionClient = value;
        m_SqlnetEncryptionClient_setByApp = true;

        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }
      get
      {
        return m_SqlNetEncryptionClient;
      }
    }

    internal String SqlNetEncryptionTypesClient
    {
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[]
                                                       { "SqlNetEncryptionTypesClient"}));

        // Null or empty skips validation, but the flag below is still set, so an empty value still
        // counts as set by the application.
        if (!string.IsNullOrEmpty(value)) 
        {

          // Splits on brackets, commas and spaces only. For example, "(AES256, AES192)" yields
          // "AES256" and "AES192", and each must appear in the supported or the deprecated
          // encryption list, compared ignoring case.
          string[] EncrTypes = value.ToUpper().
                               Split(new string[] {"(", ")", ",", " "},
                               StringSplitOptions.RemoveEmptyEntries);

          if (EncrTypes.Length > 0) 
          {
            foreach (string EncrType in EncrTypes) 
            {
              if (!m_SupportedEncryptionTypes.Contains(EncrType, StringComparer.OrdinalIgnoreCase) 
                  && !m_DeprecatedEncryptionTypes.Contains(EncrType, StringComparer.OrdinalIgnoreCase))
                throw new ArgumentOutOfRangeException();
            }
          }
        }

        m_SqlNetEncryptionTypesClient = value;
        m_SqlnetEncryptionTypesClient_setByApp = true;

        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }
      get
      {
        return m_SqlNetEncryptionTypesClient;
      }
    }

    internal String SqlNetCryptoChecksumClient
    {
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[]
                                                       { "SqlNetCryptoChecksumClient"}));
        m_SqlNetCryptoChecksumClient = value;
        m_SqlnetCryptoChecksumClient_setByApp = true;

        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }
      get
      {
        return m_SqlNetCryptoChecksumClient;
      }
    }

    internal String SqlNetCryptoChecksumTypesClient
    {
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[]
                                                       { "SqlNetCryptoChecksumTypesClient"}));
        if (!string.IsNullOrEmpty(value)) 
        {

          // Uses the same tokenizing as the encryption types. Each checksum name must be found,
          // ignoring case, in the supported or deprecated checksum lists, or the whole value is
          // rejected before any field changes.
          string[] Checksums = value.ToUpper().
                               Split(new string[] {"(", ")", ",", " "},
                               StringSplitOptions.RemoveEmptyEntries);

          if (Checksums.Length > 0) 
          {
            foreach (string Checksum in Checksums) 
            {
              if (!m_SupportedChecksumTypes.Contains(Checksum, StringComparer.OrdinalIgnoreCase) 
                  && !m_DeprecatedChecksumTypes.Contains(Checksum, StringComparer.OrdinalIgnoreCase))
                throw new ArgumentOutOfRangeException();
            }
          }
        }

        m_SqlnetCryptoChecksumTypesCLient = value;
        m_SqlnetCryptoChecksumTypesClient_setByApp = true;

        if (m_cs != null)
          HandlePreviouslySetConnectStr();
      }
      get
      {
        return m_SqlnetCryptoChecksumTypesCLient;
      }
    }

    /// <summary>
    /// No validation, open-state check or _setByApp flag; the nullable value is stored as given,
    /// with null meaning no value.
    /// </summary>
    internal int? RetryCount 
    {
      set
      {
        m_RetryCount = value;
      }
      get
      {
        return m_RetryCount;
      }
    }

    internal int? RetryDelay 
    {
      set 
      {
        m_RetryDelay = value;
      }
      get
      {
        return m_RetryDelay;
      }
    }

    public string ChunkMigrationConnectionTimeout
    {
      set
      {
        // ProcessCMCT runs before the field is assigned, so if it throws, the previous timeout and
        // flag are kept.
        OC.OracleConfiguration.ProcessCMCT(value, this);
        m_chunkMigrationConTimeout = value;
        // A null value clears the _setByApp flag, so assigning null returns the property to the
        // not-set state.
        if (m_chunkMigrationConTimeout != null)
        {
          m_bChunkMigrationConnectionTimeout_setByApp = true;
        }
        else
        {
          m_bChunkMigrationConnectionTimeout_setByApp = false;
        }
      }
      get
      {
        return m_chunkMigrationConTimeout;
      }
    }

    /// <summary>
    /// Affects only this object's fields. It is allowed while open and does not touch m_cs.
    /// </summary>
    public Boolean BindByName
    {
      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        m_bBindByName = value;
        m_bBindByName_setByApp = true;
      }

      get
      {
        return m_bBindByName;
      }
    }

    public int CommandTimeout
    {
      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        // Negative timeouts are rejected, and zero is accepted.
        if (value < 0 || value > Int32.MaxValue)
          throw new ArgumentException();

        m_commandTimeout = value;
        m_bCommandTimeout_setByApp = true;

      }
      get
      {
        return m_commandTimeout;
      }
    }

    public Int64 FetchSize
    {
      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        // The value must be at least 1. Zero and negatives throw ArgumentException.
        if (value <= 0 || value > Int64.MaxValue)
          throw new ArgumentException();

        m_fetchSize = value;
        m_bFetchSize_setByApp = true;
      }
      get
      {
        return m_fetchSize;
      }
    }

    public Int64 RowsToFetchPerRoundTrip
    {

      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        // Although typed Int64, the value is limited to the range 1 through Int32.MaxValue. For
        // example, 3000000000 throws.
        if (value <= 0 || value > Int32.MaxValue)
          throw new ArgumentException();

        m_rowsToFetchPerRoundTrip = value;
        m_bRowsToFetchPerRoundTrip_setByApp = true;
      }
      get
      {
        return m_rowsToFetchPerRoundTrip;
      }
    }

    public int MaxStatementCacheSize
    {

      set 
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        if (value < 0 || value > Int32.MaxValue)
          throw new ArgumentException();

        // Besides the usual _setByApp flag, it also marks the size as user defined. Both flags are
        // set together on every accepted assignment, including zero.
        m_maxStatementCacheSize = value;
        m_bMaxStatementCacheSize_IsUserDefined = true;
        m_bMaxStatementCacheSize_setByApp = true;
      }
      get
      {
        return m_maxStatementCacheSize;
      }
    }

    public Boolean Pipelining
    {
      // Once an implementation object is attached, its own pipelining flag is reported instead of
      // this object's field. A value set here is therefore not what the getter returns while
      // m_oracleConnectionImpl is present.
      get
      {
        if (m_oracleConnectionImpl != null)
          return m_oracleConnectionImpl.m_bPipelining;

        return m_bPipelining;
      }

      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        m_bPipelining = value;
        m_bPipelining_setByApp = true;

      }
    }

    public string ServiceRelocationConnectionTimeout
    {
      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        // Like ChunkMigrationConnectionTimeout, ProcessSRCT runs before the assignment, and a null
        // value clears the _setByApp flag.
        OC.OracleConfiguration.ProcessSRCT(value, this);
        m_serviceRelocationTimeout = value;
        if (m_serviceRelocationTimeout != null)
        {
          m_bServiceRelocationConnectionTimeout_setByApp = true;
        }
        else
        {
          m_bServiceRelocationConnectionTimeout_setByApp = false;
        }

      }
      get
      {
        return m_serviceRelocationTimeout;
      }
    }

    public Boolean UseClientInitiatedCQN
    {

      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        m_bUseClientInitiatedCQN = value;
        m_bUseClientInitiatedCQN_setByApp = true;

      }
      get
      {
        return m_bUseClientInitiatedCQN;
      }
    }

    /// <summary>
    /// Refuses a disposed object and an open connection. The open check matters because a change
    /// may re-run the ConnectionString setter, which also refuses to run while open.
    /// </summary>
    public Boolean RemoteConfigurationFiltering
    {
      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        if (ConnectionState.Open == m_connectionState)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(50090,
                                                       new string[]
                                                       {"RemoteConfigurationFiltering"}));

        // If value is different than the current filtering, re-parse
        // the connection string.
        m_bRemoteConfigurationFiltering = value;
        m_bRemoteConfigurationFiltering_setByApp = true;
        // The URL string is re-parsed only if URL connection info exists and its filtering setting
        // differs from the new value. Otherwise the flag is just recorded and takes effect on the
        // next connection string assignment.
        if (m_urlConnInfo != null && m_bRemoteConfigurationFiltering != m_urlConnInfo.ProviderUrl.RemoteConfigurationFiltering)
        {
          // Feeds the URL exactly as the user supplied it back through the setter, so the provider
          // lookup runs again with the new filtering choice.
          ConnectionString = m_urlConnInfo.ProviderUrl.UserProvidedUrlStr;
        }
      }

      get
      {
        return m_bRemoteConfigurationFiltering;
      }

    }

    public String ConnectionString
    {
      set
      {
        // Store the original CS before we change it.
        // This CS is used in all cases where we need to return what
        // the user inputted.

        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(ResourceStringConstants
                                                       .CON_STR_NOT_UPDATABLE));

        // These previous values are captured before anything changes so the catch block can
        // restore every field if parsing or validation fails.
        string previousOriginalConnectionString = m_originalConnectionString;


        // Store previously used member variables.
          ConnectionString previousCS = m_cs;
          UrlProviderType previousConnStrProviderType = m_connStrProviderType;
          UrlConnInfo previousUrlConnInfo = m_urlConnInfo;

        // Null is stored as an empty string, so the rest of the setter and the getter never see a
        // null original string.
        if (value != null)
          m_originalConnectionString = value;
        else
          m_originalConnectionString = string.Empty;


        try
        {
          // The provider type decides the path. URL-style strings are resolved through the
          // provider before m_cs is built, while other strings go straight to GetCS.
          m_connStrProviderType = OracleInternal.ConnectionPool.ConnectionString.GetUrlProviderType(m_originalConnectionString);
          if (OracleInternal.ConnectionPool.ConnectionString.IsUrlConnStrType(m_connStrProviderType))
          {
            // Do the filtering for config of this connection string
            // before we process it, so that the config values show up
            // in the resulting connection string.
            Boolean doFiltering = m_bRemoteConfigurationFiltering;
            try
            {
              // Any failure from the provider lookup is wrapped as an ArgumentException reporting
              // a badly formed connection string, with the original exception kept as the inner
              // one.
              m_urlConnInfo = OracleInternal.ConnectionPool.ConnectionString.GetConnInfoFromMELTALINUrlProvider(
                                                   m_connStrProviderType,
                                                   m_originalConnectionString,
                                                   doFiltering);
            }
            catch (Exception ex)
            {
              throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(
                                                        ResourceStringConstants.CON_STR_NOT_WELL_FORMED),
                                                        nameof(ConnectionString),
                                                        ex);
            }

            // Fills connection properties from the configuration just fetched, without refreshing
            // the cache, so those values are in place before m_cs is built.
            PopulateConnPropertiesFromConfig(false /*refreshCache*/);
          }

          // Existing connection properties set by the user take priority, but the connection string is also set.
          if (!IsUrlConnStrType && !string.IsNullOrWhiteSpace(m_originalConnectionString) ||
              IsUrlConnStrType && !UrlConnInfo.IsEmpty)
          {
            // A parsed string is built only for non-blank standard strings or URL strings whose
            // connection info is not empty. Any other input leaves m_cs null, which the security
            // setters treat as nothing to revisit.
            m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, m_originalConnectionString, m_orclCredential, m_accessToken, true, false);
            // Records whether the wallet password differs from the one in the previous parsed
            // string. With no previous string, the comparison is against null.
            m_bWallet_PasswModified = !OracleOpaqueString.Equals(previousCS?.m_opaqueWalletPassw, m_cs.m_opaqueWalletPassw);
          }
          else
          {
            m_cs = null;
          }

          // This call is inside the try, so a failure here also rolls back the fields set above.
          InitializeJallaraPermission(m_originalConnectionString);
        }
        catch
        {
          // Restore the previously set values before allowing 
          // the exception to be processed.
          m_originalConnectionString = previousOriginalConnectionString;
          // Restores every captured field before rethrowing, so a failed assignment leaves the
          // object as it was.
          m_cs = previousCS;
          m_connStrProviderType = previousConnStrProviderType;
          if (m_urlConnInfo != null)
          {
            // The URL provider entry just added to the cache is removed only when it differs from
            // the previous one. Otherwise the still-needed earlier entry would be dropped from the
            // cache.
            if (previousUrlConnInfo == null ||
                !m_urlConnInfo.ProviderUrl.Equals(previousUrlConnInfo.ProviderUrl))
            {
              OracleInternal.ConnectionPool.ConnectionString.RemoveMELTALINUrlProviderFromCache(m_urlConnInfo);
            }
          }
          m_urlConnInfo = previousUrlConnInfo;
          // Rethrows the original exception unchanged. Checks after this block run on the
          // committed new state, and their exceptions do not roll it back.
          throw;
        }

        // When a credential object is used for credentials, the connection string may not also
        // carry user id, proxy user, passwords or DBA privilege.
        if (m_orclCredential != null && m_orclCredential.UseForCredentials && m_cs != null)
        {
          if (m_cs.m_bUserIdSet || m_cs.m_bProxyUserIdSet || m_cs.m_bPasswSet ||
              m_cs.m_bProxyPasswSet || m_cs.m_bDBAPrivilegeSet)
            throw new InvalidOperationException(
                        OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_ATTRIBS_NOT_ALLOWED));

          // On either path where a new parsed string exists, the separately held password and
          // proxy password are cleared.
          m_opaquePassw = null;
          m_opaqueProxyPassw = null;
         }

         else if (m_cs != null)
         {
           m_opaquePassw = null;
           m_opaqueProxyPassw = null;
         }

         // Collects the names of token-related settings on this object. For example, an access
         // token plus a token location gives "AccessToken/TokenLocation".
         string tokenPropertiesConflict = string.Empty;
         if (m_accessToken != null)
           tokenPropertiesConflict = "AccessToken";
         if (!string.IsNullOrEmpty(m_tokenLocation))
         {
           if (!string.IsNullOrEmpty(tokenPropertiesConflict))
             tokenPropertiesConflict += "/";
           tokenPropertiesConflict += "TokenLocation";
         }
         // token_auth=disable, but with access_token or token_location properties.
         if (!m_bTokenAuth_setByApp && m_cs != null && m_cs.m_bTokenAuthSet &&
             OracleTokenAuth.Disabled == m_cs.m_tokenAuthCS &&
             !string.IsNullOrEmpty(tokenPropertiesConflict))
         {
           throw new InvalidOperationException(
               OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_IAM_PROP_CONFLICT,
                                               "token_auth=disabled",
                                               tokenPropertiesConflict,
                                               "OracleConnection object"));
         }
         //token_auth=OCI_TOKEN, but with access_token
         if (!m_bTokenAuth_setByApp && m_cs != null && m_cs.m_bTokenAuthSet && m_accessToken != null)
         {
           
           // An access token's kind must agree with token_auth in the string: OCI_TOKEN rejects an
           // OAuth token, and OAUTH rejects an OciToken token.
           if (OracleTokenAuth.OciToken == m_cs.m_tokenAuthCS &&
               OracleTokenAuth.OAuth == m_accessToken.m_tokenAuth)
           {
             throw new InvalidOperationException(
                 OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_IAM_PROP_CONFLICT,
                                                 "token_auth=oci_token", "OAuth token", "OracleConnection object"));
           }

           if (OracleTokenAuth.OAuth == m_cs.m_tokenAuthCS &&
               OracleTokenAuth.OciToken == m_accessToken.m_tokenAuth)
           {
             throw new InvalidOperationException(
                 OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_IAM_PROP_CONFLICT,
                                                 "token_auth=oauth", "OciToken token", "OracleConnection object")); 
           }

         }

         // An application-set token mode other than None is added to the conflict text, e.g.
         // "AccessToken/TokenAuthentication=OracleTokenAuth.OAuth", so it also takes part in the
         // check below.
         if (m_bTokenAuth_setByApp && OracleTokenAuth.None != m_tokenAuth)
         {
           if (!string.IsNullOrEmpty(tokenPropertiesConflict))
             tokenPropertiesConflict += "/";
           tokenPropertiesConflict = tokenPropertiesConflict + "TokenAuthentication=OracleTokenAuth." + System.Enum.GetName(typeof(OracleTokenAuth), m_tokenAuth);
         }

         /*--------------------------------------------------------------------------
         *                           IAM connection check
         * ------------------------------------------------------------------------*/
         if (m_cs != null && !string.IsNullOrEmpty(tokenPropertiesConflict) && 
                (
                    //1.1 IAM AuthN or OAuth or OCI token
                    !m_cs.m_bUserIdSet || (("/" == m_cs.m_userId) && (m_cs.m_bPasswSet || m_cs.m_bProxyUserIdSet || m_cs.m_bProxyPasswSet)) ||
                    //1.2 connection string proxy in proxy user
                    (("/" != m_cs.m_userId) && (!m_cs.m_bProxyUserIdSet || "/" != m_cs.m_proxyUserId) && (m_tokenAuth != OracleTokenAuth.OciInteractive && m_tokenAuth != OracleTokenAuth.AzureInteractive && m_tokenAuth != OracleTokenAuth.AzureDeviceCode)) ||
                    //1.3 set proxy=/ programmatically for DER-based
                    (m_cs.m_bProxyUserIdSet && ("/" != m_cs.m_proxyUserId || "/" == m_cs.m_userId))
                 )
            )
         {
           // With token settings present, this throws when there is no user id; when the user id
           // is "/" together with a password or proxy setting; when the user id is not "/", there
           // is no proxy user "/" and the mode is not one of the interactive or device-code modes;
           // or when a proxy user is set to something other than "/", or set while the user id is
           // "/". For example, "User Id=scott;Proxy User Id=/" passes all three clauses.
           throw new InvalidOperationException(
               OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_IAM_INVALID_CONSTRING,tokenPropertiesConflict));
         }

         //Exclusive usage of OracleTokenProvider or token_auth other than OCI_TOKEN
         if (m_cs != null && m_cs.m_bTokenAuthSet && m_tokenConfiguration != null && ( 
             OracleTokenAuth.OciToken == m_cs.m_tokenAuthCS || OracleTokenAuth.OAuth == m_cs.m_tokenAuthCS || OracleTokenAuth.Disabled == m_cs.m_tokenAuthCS))
         {
           // A token configuration object cannot be combined with token_auth set in the string to
           // OCI_TOKEN, OAUTH or disabled.
           throw new InvalidOperationException(
               OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_IAM_PROP_CONFLICT,
                                               "token_auth=" + HelperClass.GetTokenAuthInString(m_cs.m_tokenAuthCS),
                                               m_tokenConfiguration.GetType().Name, "OracleConnection object"));
         }

         if (m_cs != null)
         {
           // Puts the parsed string into the shared pool, then copies its timeout, data source and
           // statement cache size into this object's fields.
           OracleInternal.ConnectionPool.ConnectionString.m_conStringPool.Put(m_cs);

           m_connectionTimeout = m_cs.m_connectionTimeout;
           m_dataSource = m_cs.m_dataSource;
           m_statementCacheSizeSnapshot = m_cs.m_stmtCacheSize;
         }

         // Resets password validation so the getter returns the string as entered until validation
         // happens again.
         m_passwValidated = false;

         pmCS = null;
       }
       get
       {
         // Before validation, or when persist security info is on, the getter returns what the
         // user entered. For URL strings with persist security info off, the secure form is
         // returned instead of the raw URL.
         if (!m_passwValidated || (m_cs != null && m_cs.m_persistSecurityInfo))
         {
           if (IsStandardConnStrType)
           {
             if (m_originalConnectionString == null)
               return string.Empty;
             else
               return m_originalConnectionString;
           }
           // By Uri
           else
           {
             if (m_cs != null && m_cs.m_persistSecurityInfo)
             {
               return m_urlConnInfo.ProviderUrl.UserProvidedUrlStr; 
             }
             else
             {
               return m_urlConnInfo.SecureUrlConnStr;
             }
           }
         }
         else
         {
           // After validation with persist security info off, standard strings are returned
           // without the password, or as empty if no such form exists, and URL strings in their
           // secure form.
           if (IsStandardConnStrType)
           {
             if (m_cs != null && m_cs.m_passwlessConString != null)
               return m_cs.m_passwlessConString;

             return string.Empty;
          }
          else
          {
            return m_urlConnInfo.SecureUrlConnStr;
          }
        }
      }
    }

    public ConnectionState State
    {
      get
      {
        // Only an open connection with an implementation is probed. Reading State can therefore
        // close the connection as a side effect.
        if(m_oracleConnectionImpl != null && m_connectionState == ConnectionState.Open)
        {
          // Check connection alive which give us a real state,
          // instead of waiting for handle HA event or other exception happen
          if (!m_oracleConnectionImpl.IsConnectionAlive() ||
               m_oracleConnectionImpl.m_deletionRequestor == OracleInternal.ConnectionPool.DeletionRequestor.HA ||
               !m_oracleConnectionImpl.m_oracleCommunication.TransportAliveNoIO)
          {
            // If the connection is found not alive, marked for deletion by an HA event, or its
            // transport is not alive, it is closed unless ACEnabled reports true. The field is
            // read after Close, so the result reflects whatever state Close leaves.
            if (!OracleConnection.ACEnabled(m_proxy))
            {
              Close();
            }
          }
        }

        return m_connectionState;
      }
    }
    [Category("Data")]
    [Description("")]
    public string ModuleName
    {
      set
      {
        // These session-value setters only refuse the Closed state and then use
        // m_oracleConnectionImpl directly, so any other state is assumed to have an implementation
        // attached.
        if (ConnectionState.Closed == m_connectionState)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(
                                              ResourceStringConstants.CON_CLOSED));

        // The string comparison is by value, so assigning the current module again changes no
        // flags.
        if (value != m_oracleConnectionImpl.m_endToEndMetrics[(int)E2EMetrics.Module]) 
        {
          m_bE2EMetricsChangedByClient = true;
          m_oracleConnectionImpl.m_endToEndMetrics[(int) E2EMetrics.Module] = value;
          m_oracleConnectionImpl.m_endToEndMetricsModified[(int) E2EMetrics.Module] = true;
          // A module change also marks the Action slot as modified, even though its stored value
          // is not changed here.
          m_oracleConnectionImpl.m_endToEndMetricsModified[(int) E2EMetrics.Action] = true;

        }
      }
    }

    [Category("Data")]
    [Description("")]
    public string ActionName
    {
      set
      {
        if (ConnectionState.Closed == m_connectionState)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(
                                              ResourceStringConstants.CON_CLOSED));

        // Only the Action slot is flagged. Unlike ModuleName, this does not touch the module
        // entry.
        if (value != m_oracleConnectionImpl.m_endToEndMetrics[(int)E2EMetrics.Action])
        {
          m_bE2EMetricsChangedByClient = true;
          m_oracleConnectionImpl.m_endToEndMetrics[(int) E2EMetrics.Action] = value;
          m_oracleConnectionImpl.m_endToEndMetricsModified[(int) E2EMetrics.Action] = true;
        }
      }
    }

    [Category("Data")]
    [Description("")]
    public string ClientId
    {
      set
      {
        if (ConnectionState.Closed == m_connectionState)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(
                                              ResourceStringConstants.CON_CLOSED));

        if (value != m_oracleConnectionImpl.m_endToEndMetrics[(int)E2EMetrics.ClientIdentifier]) 
        {
          m_bE2EMetricsChangedByClient = true;
          m_oracleConnectionImpl.m_endToEndMetrics[(int) E2EMetrics.ClientIdentifier] = value;
          m_oracleConnectionImpl.m_endToEndMetricsModified[(int) E2EMetrics.ClientIdentifier] = true;
        }
      }
    }

    [Category("Data")]
    [Description("")]
    public string ClientInfo
    {
      set
      {
        if (ConnectionState.Closed == m_connectionState)
          throw new InvalidOperationException(
                       OracleStringResourceManager.GetErrorMesg(
                                              ResourceStringConstants.CON_CLOSED));

        if (value != m_oracleConnectionImpl.m_endToEndMetrics[(int)E2EMetrics.ClientInfo]) 
        {
          m_bE2EMetricsChangedByClient = true;
          m_oracleConnectionImpl.m_endToEndMetrics[(int) E2EMetrics.ClientInfo] = value;
          m_oracleConnectionImpl.m_endToEndMetricsModified[(int) E2EMetrics.ClientInfo] = true;
        }
      }
    }

    public int ConnectionTimeout
    {
      get
      {
        return m_connectionTimeout;
      }
    }

    public string Database
    {
      get
      {
        // Always returns an empty string, whatever the connection state.
        return string.Empty;
      }
    }

    [Category("Data")]
    [Description("")]
    public string DatabaseName
    {
      get
      {
        // Returns an empty string unless the connection is open with an implementation attached.
        if ((null != m_oracleConnectionImpl) && (ConnectionState.Open == m_connectionState))
        {
          return m_oracleConnectionImpl.m_databaseName;
        }

        return string.Empty;
      }
    }

    [Category("Data")]
    [Description("")]
    public string DatabaseDomainName
    {
      get
      {
        string dbDomainName = string.Empty;
        if ((null != m_oracleConnectionImpl) && (ConnectionState.Open == m_connectionState))
        {
          dbDomainName = m_oracleConnectionImpl.m_databaseDomainName;
        }
        // Unlike DatabaseName, this returns null rather than an empty string when there is no
        // domain name or the connection is not open.
        if (!string.IsNullOrEmpty(dbDomainName))
        {
          return dbDomainName;
        }
        else
        {
          return null;
        }
      }
    }

    [Category("Data")]
    [Description("")]
    public string HostName
    {
      get
      {
        // Reports the implementation's value whenever one is attached, without checking whether
        // the connection is open.
        if (m_oracleConnectionImpl != null)
        {
          return m_oracleConnectionImpl.m_hostName;
        }

        return string.Empty;
      }
    }

    [Category("Data")]
    [Description("")]
    public string InstanceName
    {
      get
      {
        if (m_oracleConnectionImpl != null)
        {
          return m_oracleConnectionImpl.m_instanceName;
        }

        return string.Empty;
      }
    }

    internal OracleRoleCollection Roles
    {
      get
      {

        // Created lazily on first read and then reused, so every caller gets the same collection.
        if (m_rolesToBeSet == null)
          m_rolesToBeSet = new OracleRoleCollection(m_proxy);

        return m_rolesToBeSet;
      }
    }

    [Category("Data")]
    [Description("")]
    public string ServiceName
    {
      get
      {
        // An attached implementation takes precedence over the value stored by the setter.
        if (m_oracleConnectionImpl != null)
          return m_oracleConnectionImpl.ServiceName;

        return m_serviceName;
      }

      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(
                                              50090,
                                              new string[] { "ServiceName" }));

        // Null or empty is ignored, leaving both the stored name and its flag unchanged.
        if (!String.IsNullOrEmpty(value))
        {
          // if the service has quotes, remove them and take it as is 
          // else the value is converted to lower case
          m_serviceName = HelperClass.RemoveSingleAndDoubleQuotes(
                            value.ToLowerInvariant()).Trim();
          m_bServiceNameSetByApp = true;
        }
      }
    }

    [Category("Data")]
    [Description("")]
    public string DatabaseEditionName
    {
      get
      {
        if (m_oracleConnectionImpl != null)
        {
          string editionName = m_oracleConnectionImpl.EditionName;
          // An empty edition name on an open connection falls back to asking the implementation
          // for its default edition.
          if (String.IsNullOrEmpty(editionName) && (ConnectionState.Open == State))
            editionName = m_oracleConnectionImpl.GetDefaultEditionName();

          return editionName;
        }

        // Computing edition name from user provided name if connection is not open
        string conEditionName = null;
        if (!String.IsNullOrEmpty(m_userProvidedConEditionName))
        {
          // Without an implementation, the name is derived from the user's value. A quoted value
          // keeps the text between the first two quotes as written, e.g. "\"MyEd\"" gives MyEd,
          // while an unquoted one is upper-cased, e.g. ora$base gives ORA$BASE.
          if (m_userProvidedConEditionName[0] == '"')
          {
            int endQuoteIndex = m_userProvidedConEditionName.IndexOf('\"', 1);
            conEditionName = m_userProvidedConEditionName.Substring(1, endQuoteIndex - 1);
          }
          else
          {
            conEditionName = m_userProvidedConEditionName.ToUpper();
          }
        }

        return conEditionName;
      }

      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(
                                              50090,
                                              new string[] { "DatabaseEditionName" }));

        m_userProvidedConEditionName = value;
        // A non-empty value marks the edition as set by the application. Null or empty clears the
        // flag, though the field still stores the value.
        if (!string.IsNullOrEmpty(value))
        {
          m_bUserProvidedConEditionName_setByApp = true;
          return;
        }
        else
        {
          m_bUserProvidedConEditionName_setByApp = false;
        }
      }
    }

    public String DataSource
    {
      get
      {
        // Returns an empty string once the object is disposed, otherwise the data source copied
        // from the last parsed connection string.
        if (!m_disposed)
          return m_dataSource;
        else
          return string.Empty;
      }
    }

    public static bool IsAvailable
    {
      get
      {
        // Always false for this static property.
        return false;
      }
    }

    public String ServerVersion
    {
      get
      {
        // Reading the version of a connection that is not open throws InvalidOperationException
        // with no message.
        if (m_connectionState == ConnectionState.Open)
          return m_serverVersion;
        else
          throw new InvalidOperationException();
      }
    }

    internal Byte[] SessionlessTransactionId
    {
      get
      {
        // Returns null unless the connection is associated with a sessionless transaction.
        // Otherwise it returns the branch's transaction id bytes.
        if (IsAssociatedWithSessionlessTransaction)
          return SessionlessTxnImpl.m_txnBranch.TransactionIdBytes;
        else
          return null;
      }
    }
  }
} // namespace OracleInternal.ServiceObjects
#pragma warning restore 0198
