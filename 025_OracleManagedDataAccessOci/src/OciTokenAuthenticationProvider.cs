/*
 * Obtains a database access token from the OCI identity data plane for Oracle token
 * authentication. GetAccessToken builds a scope string from compartment and database settings and
 * creates a fresh RSA key pair. It then dispatches on the configured OracleTokenAuth method to a
 * flow that authenticates to OCI and requests a scoped token carrying the public key. The token
 * and the PEM private key are returned together as an OracleAccessToken, and the local private key
 * array is wiped afterwards. The interactive flow caches session token providers per user name and
 * tenancy name, under a lock, and empties that cache when the shared clear-cache event fires.
 */
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using OracleInternal.Common;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;
using Oci.Common;
using Oci.Common.Auth;
using Oci.IdentitydataplaneService;
using Oci.IdentitydataplaneService.Models;
using Oci.IdentitydataplaneService.Requests;
using Oci.Common.Utils;
using Oci.IdentityService;
using Oci.IdentityService.Requests;
using System.Runtime.CompilerServices;

namespace Oracle.ManagedDataAccess.Oci
{
  /// <summary>
  /// GetInstanceSingleton hands out a single shared instance, and the constructor is private, so
  /// every caller shares the same interactive cache.
  /// </summary>
  class OciTokenAuthenticationProvider : ITokenAuthenticationProvider
  {
    /// <summary>
    /// Profile name used when no profile is configured, and always used by the delegation token
    /// flow.
    /// </summary>
    private const string DEFAULT_PROFILE  = "DEFAULT";
    /// <summary>
    /// Created when the type is initialized; its constructor hooks the cache-clear event, so the
    /// subscription lasts as long as the type does.
    /// </summary>
    private static readonly OciTokenAuthenticationProvider s_Instance = new OciTokenAuthenticationProvider();
    /// <summary>
    /// Interactive session providers keyed by (user name, tenancy name); Tuple compares by value,
    /// so equal strings hit the same entry, and a null tenancy name is a valid key part.
    /// </summary>
    private ConcurrentDictionary<Tuple<string, string>, SessionTokenAuthenticationDetailsProvider> m_interactiveDict = new ConcurrentDictionary<Tuple<string, string>, SessionTokenAuthenticationDetailsProvider>();
    /// <summary>
    /// Serializes the check-then-create sequence on the interactive cache, so two threads with the
    /// same key do not both create a provider.
    /// </summary>
    private static readonly object m_getSessionTokenLock = new object();

    /// <summary>
    /// Private so that s_Instance is the only instance; subscribing here ties
    /// ClearInteractiveInstanceCache to the one dictionary that instance owns.
    /// </summary>
    private OciTokenAuthenticationProvider()
    {
      // Registering interactive provider cache clear event handler
      AbstractTokenAuthentication.ClearTokenCacheEvent += ClearInteractiveInstanceCache;
    }

    /// <summary>
    /// Returns the same instance on every call.
    /// </summary>
    public static OciTokenAuthenticationProvider GetInstanceSingleton()
    {
      return s_Instance;
    }

    /// <summary>
    /// Each flow helper returns only the token string; this method pairs it with the private key
    /// whose public half went into the request, so both must come from the same GenerateKeyPair
    /// call.
    /// </summary>
    public Client.OracleAccessToken GetAccessToken(TokenConfiguration tokenConfiguration)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetAccessToken);
      }
      char[] privateKey = null;
      // A null AbstractTokenAuthentication casts to null, and the Get helpers then read only token
      // parameters; an object of another type throws InvalidCastException here, before the try
      // block.
      OciTokenAuthentication ociTokenAuthentication = (OciTokenAuthentication)tokenConfiguration.AbstractTokenAuthentication;
      try
      {
        // Construct the scope
        string scope = "urn:oracle:db::id::";
        // Examples: compartment C and database D give urn:oracle:db::id::C::D; only C gives
        // urn:oracle:db::id::C; neither gives urn:oracle:db::id::*; D without C is rejected below.
        string compartment = GetCompartment(tokenConfiguration, ociTokenAuthentication);
        string database = GetDatabase(tokenConfiguration, ociTokenAuthentication);
        if (compartment != null)
        {
          scope+= compartment;
          if (database != null)
          {
            scope += "::" + database;
          }
        }
        else if (database != null)
        {
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetAccessToken, $"CompartmentId must be configured if DatabaseId is set");
          }
          // Thrown inside the try, so the finally still runs; privateKey is still null at this
          // point, so there is nothing to clear.
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Scope"));
        }
        else
        {
          scope += "*";
        }
        // The key pair is made after the scope check, so an invalid scope never costs an RSA
        // generation; privateKey is the outer variable so that finally can wipe it.
        GenerateKeyPair(out string publicKey, out privateKey);

        OracleTokenAuth ociTokenAuth;
        // The method is selected by the OracleTokenAuth parameter; each branch below must assign
        // dbToken or throw.
        tokenConfiguration.TryGetTokenParameterValue(TokenParam.OracleTokenAuth, out ociTokenAuth);
        string dbToken;
        if (ociTokenAuth == OracleTokenAuth.OciApiKey)
        {
          // Explicit values on the authentication object win over token parameters; the profile
          // falls back to DEFAULT.
          string configurationFile = GetConfigurationFile(tokenConfiguration, ociTokenAuthentication);
          string profile = GetProfileValue(tokenConfiguration, ociTokenAuthentication);
          dbToken = GetDBTokenUsingApiKey(publicKey, configurationFile, profile, scope);
        }
        else if (ociTokenAuth == OracleTokenAuth.OciInstancePrincipal)
        {
          dbToken = GetDBTokenUsingInstancePrincipal(publicKey, scope);
        }
        else if (ociTokenAuth == OracleTokenAuth.OciInteractive)
        {
          string configurationFile = GetConfigurationFile(tokenConfiguration, ociTokenAuthentication);
          string profile = GetProfileValue(tokenConfiguration, ociTokenAuthentication);
          // The user name is only used as part of the interactive cache key.
          tokenConfiguration.TryGetTokenParameterValue(TokenParam.IAM_USERNAME, out string username);
          dbToken = GetDBTokenUsingInteractive(publicKey, configurationFile, profile, scope, username);
        }
        else if (ociTokenAuth == OracleTokenAuth.OciDelegationToken)
        {
          // Takes no file or profile from configuration; the config path comes from an environment
          // variable instead.
          dbToken = GetDBTokenUsingDelegationToken(publicKey, scope);
        }
        else if (ociTokenAuth == OracleTokenAuth.OciResourcePrincipal)
        {
          dbToken = GetDBTokenUsingResourcePrincipal(publicKey, scope);
        }
        else if (ociTokenAuth == OracleTokenAuth.OciDefault)
        {
          string configurationFile = GetConfigurationFile(tokenConfiguration, ociTokenAuthentication);
          string profile = GetProfileValue(tokenConfiguration, ociTokenAuthentication);
          // Only this branch, OciApiKey and OciInteractive read a config file and profile; the
          // default flow passes them to its first attempt only.
          dbToken = GetDBTokenUsingDefault(publicKey, configurationFile, profile, scope);
        }
        else
        {
          // Any other OracleTokenAuth value is rejected as invalid.
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, $"Authentication method: {ociTokenAuth}"));
        }
        // The token is handed over as a char array together with the PEM private key characters.
        return new Client.OracleAccessToken(dbToken.ToCharArray(), privateKey);
      }
      finally
      {
        // Clear the private key char array if any.
        if (privateKey != null)
        {
          // Wipes this method's copy of the private key characters, whether the call succeeded or
          // threw.
          Array.Clear(privateKey, 0, privateKey.Length);
        }
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetAccessToken);
        }
      }
    }

    /// <summary>
    /// Compartment for the scope: a value explicitly set on the authentication object wins,
    /// otherwise the COMPARTMENT token parameter is used; there is no default.
    /// </summary>
    private string GetCompartment(TokenConfiguration tokenConfiguration, OciTokenAuthentication ociTokenAuthentication)
    {
      string compartment = null;
      if (ociTokenAuthentication != null && ociTokenAuthentication.m_bCompartment_Set)
      {
        compartment = ociTokenAuthentication.m_compartment;
      }
      else
      {
        tokenConfiguration.TryGetTokenParameterValue(TokenParam.COMPARTMENT, out compartment);
      }
      return compartment;
    }

    /// <summary>
    /// Database for the scope: a value explicitly set on the authentication object wins, otherwise
    /// the DATABASE token parameter is used; there is no default.
    /// </summary>
    private string GetDatabase(TokenConfiguration tokenConfiguration, OciTokenAuthentication ociTokenAuthentication)
    {
      string database = null;
      if (ociTokenAuthentication != null && ociTokenAuthentication.m_bDatabase_Set)
      {
        database = ociTokenAuthentication.m_database;
      }
      else
      {
        tokenConfiguration.TryGetTokenParameterValue(TokenParam.DATABASE, out database);
      }
      return database;
    }

    /// <summary>
    /// Same precedence as the other getters; an empty or missing result makes the API key flow use
    /// the SDK's default file and the interactive flow the default path.
    /// </summary>
    private string GetConfigurationFile(TokenConfiguration tokenConfiguration, OciTokenAuthentication ociTokenAuthentication)
    {
      string configurationFile = null;
      if (ociTokenAuthentication != null && ociTokenAuthentication.m_bConfigurationFile_Set)
      {
        configurationFile = ociTokenAuthentication.m_configurationFile;
      }
      else
      {
        tokenConfiguration.TryGetTokenParameterValue(TokenParam.CONFIGURATION_FILE, out configurationFile);
      }
      return configurationFile;
    }

    /// <summary>
    /// Unlike the other getters, this falls back to DEFAULT when neither source has a value; an
    /// explicitly set profile is returned as is, even if empty.
    /// </summary>
    private string GetProfileValue(TokenConfiguration tokenConfiguration, OciTokenAuthentication ociTokenAuthentication)
    {
      string profile = null;
      if (ociTokenAuthentication != null && ociTokenAuthentication.m_bProfile_Set)
      {
        profile = ociTokenAuthentication.m_profile;
      }
      else if (!tokenConfiguration.TryGetTokenParameterValue(TokenParam.CONFIGURATION_PROFILE, out profile))
      {
        profile = DEFAULT_PROFILE;
      }
      return profile;
    }

    /// <summary>
    /// Creates a 2048-bit RSA pair; the private key leaves as PKCS#8 PEM characters and the public
    /// key as a PEM string for the scoped token request.
    /// </summary>
    private void GenerateKeyPair(out string publicKey, out char[] privateKey)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GenerateKeyPair);
      }
      byte[] privateKeyBytes = null;
      MemoryStream memoryStream = null;
      TextWriter privateTextWriter = null;
      TextWriter publicTextWriter = null;
      RSACryptoServiceProvider rsa = null;
      try
      {
        rsa = new RSACryptoServiceProvider(2048);
        var keyPair = DotNetUtilities.GetRsaKeyPair(rsa);
        // Pkcs8Generator wraps the private key in PKCS#8 form before PemWriter emits it.
        var pemObject = new Pkcs8Generator(keyPair.Private).Generate();

        // The private PEM goes through a byte buffer instead of a string so that the bytes can be
        // zeroed afterwards, which a string does not allow.
        memoryStream = new MemoryStream();
        privateTextWriter = new StreamWriter(memoryStream);
        new PemWriter(privateTextWriter).WriteObject(pemObject);
        // Flush pushes the StreamWriter's buffered text into memoryStream; without it, GetBuffer
        // would not yet hold the PEM.
        privateTextWriter.Flush();

        // GetBuffer returns the stream's underlying array, not a copy, so clearing it in finally
        // wipes the stream's contents as well.
        privateKeyBytes = memoryStream.GetBuffer();
        // PEM text is ASCII, so the ASCII decoder maps each byte to one char.
        privateKey = System.Text.Encoding.ASCII.GetChars(privateKeyBytes);

        // The public key is not secret, so an ordinary string writer is used.
        publicTextWriter = new StringWriter();
        new PemWriter(publicTextWriter).WriteObject(keyPair.Public);
        publicTextWriter.Flush();
        publicKey = publicTextWriter.ToString();
      }
      finally
      {
        if (rsa != null)
        {
          // Releases the RSA provider's key resources.
          rsa.Clear();
        }
        if (privateKeyBytes != null)
        {
          // Zeroes the byte form of the private key; the char form is cleared by GetAccessToken.
          Array.Clear(privateKeyBytes, 0, privateKeyBytes.Length);
        }
        if (privateTextWriter != null)
        {
          privateTextWriter.Dispose();
        }
        if (memoryStream != null)
        {
          memoryStream.Dispose();
        }
        if (publicTextWriter != null)
        {
          publicTextWriter.Dispose();
        }
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GenerateKeyPair);
        }
      }
    }

    /// <summary>
    /// Authenticates with the key and settings of a config file profile; a null or empty configFile
    /// lets the SDK provider pick its default file, otherwise the given path is read.
    /// </summary>
    private string GetDBTokenUsingApiKey(string publicKey, string configFile, string profile, string scope)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingApiKey);
      }
      try
      {
        // Every flow sends this same request body: the scope plus the public key PEM.
        var details = new GenerateScopedAccessTokenDetails() { Scope = scope, PublicKey = publicKey };
        var request = new GenerateScopedAccessTokenRequest() { GenerateScopedAccessTokenDetails = details };

        ConfigFileAuthenticationDetailsProvider provider = null;
        if (!string.IsNullOrEmpty(configFile))
          provider = new ConfigFileAuthenticationDetailsProvider(configFile, profile);
        else
          provider = new ConfigFileAuthenticationDetailsProvider(profile);
        // Result blocks until the call finishes, so a failure surfaces as an AggregateException
        // wrapping the SDK error; the client is disposed after the token string is read.
        using (var client = new DataplaneClient(provider, null))
          return client.GenerateScopedAccessToken(request).Result.SecurityToken.Token;
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingApiKey);
        }
      }
    }

    /// <summary>
    /// Uses OCI instance principal credentials; errors are traced with full detail and rethrown
    /// unchanged.
    /// </summary>
    private string GetDBTokenUsingInstancePrincipal(string publicKey, string scope)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingInstancePrincipal);
      }
      try
      {
        var details = new GenerateScopedAccessTokenDetails() { Scope = scope, PublicKey = publicKey };
        var request = new GenerateScopedAccessTokenRequest() { GenerateScopedAccessTokenDetails = details };
        using (var client = new DataplaneClient(provider: new InstancePrincipalsAuthenticationDetailsProvider(), clientConfiguration: null))
          return client.GenerateScopedAccessToken(request).Result.SecurityToken.Token;
      }
      catch (Exception ex)
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingInstancePrincipal, $"Failed to get dbToken using OCI Instance Principal Authentication flow{Environment.NewLine}{ex.ToString()}");
        }
        // A bare throw keeps the original exception and stack trace, which GetDBTokenUsingDefault
        // then chains.
        throw;
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingInstancePrincipal);
        }
      }
    }

    /// <summary>
    /// Reads the config path from the environment variable named by CONFIG_FILE_PATH_ENV_VAR_NAME,
    /// then reuses the API key flow with the DEFAULT profile.
    /// </summary>
    private string GetDBTokenUsingDelegationToken(string publicKey, string scope)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingDelegationToken);
      }
      try
      {
        string configFile = Environment.GetEnvironmentVariable(ConfigFileReader.CONFIG_FILE_PATH_ENV_VAR_NAME);
        // Only a null value is rejected; an empty value goes on to GetDBTokenUsingApiKey, which
        // treats empty as no path.
        if (configFile == null)
        {
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingDelegationToken, "Current environment is not a Cloud Shell session: The \"" + ConfigFileReader.CONFIG_FILE_PATH_ENV_VAR_NAME + " environment variable is not set.");
          }
          throw new InvalidOperationException("Current environment is not a Cloud Shell session: The \"" + ConfigFileReader.CONFIG_FILE_PATH_ENV_VAR_NAME + " environment variable is not set.");
        }
        // The profile is fixed to DEFAULT; any configured profile is not used here.
        return GetDBTokenUsingApiKey(publicKey, configFile, DEFAULT_PROFILE, scope);
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingDelegationToken);
        }
      }
    }

    /// <summary>
    /// Credentials come from ResourcePrincipalAuthenticationDetailsProvider.GetProvider(); failures
    /// while building the provider or calling the service are traced and rethrown.
    /// </summary>
    private string GetDBTokenUsingResourcePrincipal(string publicKey, string scope)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingResourcePrincipal);
      }
      try
      {
        var details = new GenerateScopedAccessTokenDetails() { Scope = scope, PublicKey = publicKey };
        var request = new GenerateScopedAccessTokenRequest() { GenerateScopedAccessTokenDetails = details };
        using (DataplaneClient client = new DataplaneClient(provider: ResourcePrincipalAuthenticationDetailsProvider.GetProvider(), clientConfiguration: null))
        {
          return client.GenerateScopedAccessToken(request).Result.SecurityToken.Token;
        }
      }
      catch(Exception ex)
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingResourcePrincipal, $"Failed to get dbToken using OCI Resource Principal Authentication flow{Environment.NewLine}{ex.ToString()}");
        }
        throw;
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingResourcePrincipal);
        }
      }
    }

    /// <summary>
    /// Resolves region and tenancy name from the config file when it exists, then gets or reuses a
    /// cached session token provider under the lock, and requests the scoped token with it.
    /// </summary>
    private string GetDBTokenUsingInteractive(string publicKey, string configFileParameter, string profile, string scope, string username)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingInteractive);
      }
      try
      {
        Region region = null;
        string tenancyName = null;
        // A blank or whitespace path means the default OCI config path, with the user home
        // expanded.
        string configFile = string.IsNullOrWhiteSpace(configFileParameter) ? FileUtils.ExpandUserHome(ConfigFileReader.DEFAULT_FILE_PATH) : configFileParameter;
        // When the file is absent, region and tenancyName stay null and are passed that way into
        // the cache key and GetSessionTokenProvider.
        if (File.Exists(configFile))
        {
          ConfigFile configFileObj;
          try
          {
            // A blank profile is treated as DEFAULT here too.
            configFileObj = ConfigFileReader.Parse(configFile, string.IsNullOrWhiteSpace(profile) ? DEFAULT_PROFILE : profile);
          }
          catch (Exception ex)
          {
            if (ProviderConfig.m_bTraceLevelPrivate)
            {
              Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingInteractive, ex.ToString());
            }
            // Parse errors are replaced by a generic invalid config file error; the original
            // detail only reaches the trace.
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Config file"));
          }
          // A missing or blank region leaves region null; a value must match a known RegionId
          // exactly, with case-sensitive Equals, or an ArgumentException is thrown.
          string regionFromConfigStr = configFileObj.GetValue("region");
          if (!string.IsNullOrWhiteSpace(regionFromConfigStr))
          {
            bool isValidRegion = false;
            foreach (var regionFromOciArray in Region.Values())
            {
              if (regionFromOciArray.RegionId.Equals(regionFromConfigStr))
              {
                isValidRegion = true;
                region = regionFromOciArray;
                break;
              }
            }
            if (!isValidRegion)
            {
              throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_VALUE, "Region", regionFromConfigStr));
            }
          }
          // Looks up the tenancy name through the Identity service; a null result is still used as
          // part of the cache key.
          tenancyName = GetTenancyNameUsingOciApi(configFileObj);
        }
        SessionTokenAuthenticationDetailsProvider sessionTokenAuthenticationDetailsProvider = null;
        // Lookup, validity check and replacement happen under one lock, so concurrent callers end
        // up with a single provider per key.
        lock (m_getSessionTokenLock)
        {
          Tuple<string, string> interactiveTuple = new Tuple<string, string>(username, tenancyName);
          if (m_interactiveDict.ContainsKey(interactiveTuple))
          {
            //Fetch the session provider from cache if it exists.
            sessionTokenAuthenticationDetailsProvider = m_interactiveDict[interactiveTuple];
            // A cached provider whose session token is still valid is refreshed and reused;
            // otherwise a new provider replaces the cached entry.
            if (sessionTokenAuthenticationDetailsProvider.IsSessionTokenValid())
            {
              sessionTokenAuthenticationDetailsProvider.Refresh();
            }
            else
            {
              sessionTokenAuthenticationDetailsProvider = OciInteractiveAuthentication.GetSessionTokenProvider(region, tenancyName);
              m_interactiveDict[interactiveTuple] = sessionTokenAuthenticationDetailsProvider;
            }
          }
          else
          {
            //Fetch the session provider from OCI if it doesn't exist in the cache.
            sessionTokenAuthenticationDetailsProvider = OciInteractiveAuthentication.GetSessionTokenProvider(region, tenancyName);
            // TryAdd cannot collide with another add here, because every writer that adds holds
            // m_getSessionTokenLock.
            m_interactiveDict.TryAdd(interactiveTuple, sessionTokenAuthenticationDetailsProvider);
          }
        }
        var details = new GenerateScopedAccessTokenDetails() { Scope = scope, PublicKey = publicKey };
        var request = new GenerateScopedAccessTokenRequest() { GenerateScopedAccessTokenDetails = details };
        // The network call happens outside the lock, so only provider setup is serialized.
        using (var client = new DataplaneClient(provider: sessionTokenAuthenticationDetailsProvider, clientConfiguration: null))
          return client.GenerateScopedAccessToken(request).Result.SecurityToken.Token;
      }
      catch (Exception ex)
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingInteractive, $"Failed to get dbToken using OCI Interactive Authentication flow{Environment.NewLine}{ex.ToString()}");
        }
        throw;
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingInteractive);
        }
      }
    }

    /// <summary>
    /// This method clears the interactive cache
    /// </summary>
    private void ClearInteractiveInstanceCache(object sender, EventArgs e)
    {
      // Runs on AbstractTokenAuthentication.ClearTokenCacheEvent without taking
      // m_getSessionTokenLock; the next interactive call for any key then creates a fresh
      // provider.
      m_interactiveDict.Clear();
    }

    /// <summary>
    /// Returns the tenancy's name, or null when the config has no tenancy entry or any step throws;
    /// the interactive flow accepts null.
    /// </summary>
    private string GetTenancyNameUsingOciApi(ConfigFile configFile)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetTenancyNameUsingOciApi);
      }
      try
      {
        string tenancyId = configFile.GetValue("tenancy");
        if (tenancyId != null)
        {
          IBasicAuthenticationDetailsProvider provider;
          // A security_token_file entry means the profile holds a session token, so a session
          // token provider is used; otherwise API key credentials from the same profile are used.
          if (configFile.GetValue("security_token_file") != null)
          {
            provider = new SessionTokenAuthenticationDetailsProvider(configFile);
          }
          else
          {
            provider = new ConfigFileAuthenticationDetailsProvider(configFile);
          }
          GetTenancyRequest getTenancyRequest = new GetTenancyRequest()
          {
            TenancyId = tenancyId,
          };
          using (var client = new IdentityClient(provider, new global::Oci.Common.ClientConfiguration()))
          {
            // GetAwaiter().GetResult() blocks like Result but rethrows the original exception
            // rather than an AggregateException; the catch below handles either.
            var taskAwaiter = client.GetTenancy(getTenancyRequest).GetAwaiter();
            return taskAwaiter.GetResult().Tenancy.Name;
          }
        }
        else
        {
          if (ProviderConfig.m_bTraceLevelPrivate)
          {
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetTenancyNameUsingOciApi, $"tenancy not specified in config file.");
          }
          return null;
        }
      }
      catch(Exception ex)
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetTenancyNameUsingOciApi, $"Failed to get tenancy name using OCI SDK API.{Environment.NewLine}{ex.ToString()}");
        }
        // Failures are traced and swallowed; the interactive flow continues with a null tenancy
        // name.
        return null;
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetTenancyNameUsingOciApi);
        }
      }
    }

    /// <summary>
    /// Tries API key, delegation token, resource principal and instance principal in that order and
    /// returns the first token obtained; only the first attempt uses configFile and profile.
    /// </summary>
    private string GetDBTokenUsingDefault(string publicKey, string configFile, string profile, string scope)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingDefault);
      }
      try
      {
        try
        {
          return GetDBTokenUsingApiKey(publicKey, configFile, profile, scope);
        }
        catch (Exception apiKeyException)
        {
          // Each failure is wrapped with its full text and becomes the inner exception of the next
          // one, so when all four fail the thrown exception holds instance principal, then
          // resource principal, delegation token and API key failures down the InnerException
          // chain.
          InvalidOperationException apiKeyInvalidOperationException = new InvalidOperationException(apiKeyException.ToString());
          try
          {
            return GetDBTokenUsingDelegationToken(publicKey, scope);
          }
          catch (Exception delegationTokenException)
          {
            InvalidOperationException delegationTokenInvalidOperationException = new InvalidOperationException(delegationTokenException.ToString(), apiKeyInvalidOperationException);
            try
            {
              return GetDBTokenUsingResourcePrincipal(publicKey, scope);
            }
            catch (Exception resourcePrincipalException)
            {
              InvalidOperationException resourcePrincipalInvalidOperationException = new InvalidOperationException(resourcePrincipalException.ToString(), delegationTokenInvalidOperationException);
              try
              {
                return GetDBTokenUsingInstancePrincipal(publicKey, scope);
              }
              catch (Exception instancePrincipalException)
              {
                // Reached only when all four attempts have failed.
                throw new InvalidOperationException(instancePrincipalException.ToString(), resourcePrincipalInvalidOperationException);
              }
            }
          }
        }
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciTokenAuthenticationProvider, OracleTraceFuncName.GetDBTokenUsingDefault);
        }
      }
    }
  }
}
