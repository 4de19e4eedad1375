/*
 * Turns authentication parameters into an OCI authentication provider wrapped in an OciUrlAuth.
 * GetAuthentication first reads AUTHENTICATION, defaulting to OCI_DEFAULT. Instance-principal and
 * resource-principal values return their SDK providers at once, and any value other than those
 * three and OCI_DEFAULT throws. For OCI_DEFAULT a named profile selects an OCI config file
 * profile. Otherwise tenancy, user, fingerprint, key file and a non-blank region together build a
 * provider directly, and if any one is missing it falls back to the DEFAULT profile of the config
 * file.
 */
namespace Oracle.ManagedDataAccess.Oci
{
  using System;
  using global::Oci.Common.Auth;
  using global::Oci.Common;
  using Org.BouncyCastle.Crypto.Parameters;
  using OracleInternal.Common;
  using Oracle.ManagedDataAccess.Client;
  using System.Collections.Generic;
  using System.Security;

  internal class OciUrlAuth : UrlAuth
  {
    private const string OCI_AUTHTYPE_DEFAULT = "OCI_DEFAULT";
    private const string OCI_AUTHTYPE_INSTANCEPRINCIPAL = "OCI_INSTANCE_PRINCIPAL";
    private const string OCI_AUTHTYPE_RESOURCEPRINCIPAL = "OCI_RESOURCE_PRINCIPAL";
    private const string OCI_AUTHTYPE_INTERACTIVE = "OCI_INTERACTIVE";
    private const string OCI_AUTHCONFIG_DEFAULTPROFILE = "DEFAULT";

    private const string OCI_CONFIG_FILE_ENVVAR = "OCI_CONFIG_FILE";
    private const string OCI_PROFILE_ENVVAR = "OCI_PROFILE";
    private const string OCI_TENANT_ENVVAR = "OCI_TENANCY";
    private const string OCI_USERID_ENVVAR = "OCI_USER";
    private const string OCI_FINGERPRINT_ENVVAR = "OCI_FINGERPRINT";
    private const string OCI_PRIVATEKEY_ENVVAR = "OCI_KEY_FILE";
    private const string OCI_PASSPHRASE_ENVVAR = "OCI_PASS_PHRASE";

    /// <summary>
    /// Exposed through AuthenticationProvider, which the configuration and secret code read when
    /// building their OCI clients.
    /// </summary>
    private IBasicAuthenticationDetailsProvider m_authProvider = null;

    /// <summary>
    /// Shared with OciConfigUrl so that parameter lookups here see the same list of secure
    /// parameter names as URL parsing.
    /// </summary>
    private static string[] SecureAuthParameterList = OciConfigUrl.UrlSecureAuthParamList;

    /// <summary>
    /// A null or blank profile falls back to DEFAULT. When OCI_CONFIG_FILE names a file, that file
    /// must pass HelperClass.CheckForFileSecurity and is parsed for the profile. Otherwise the SDK
    /// reads the profile from its default config file location.
    /// </summary>
    private static IBasicAuthenticationDetailsProvider CreateConfigAuthentication(String profile)
    {
      string p = OCI_AUTHCONFIG_DEFAULTPROFILE;
      if (!String.IsNullOrWhiteSpace(profile))
      {
        p = profile;
      }

      string configFile = Environment.GetEnvironmentVariable(OCI_CONFIG_FILE_ENVVAR);
      IBasicAuthenticationDetailsProvider basicProvider = null;
      if ((configFile != null) && !String.IsNullOrWhiteSpace(configFile))
      {
        if (!HelperClass.CheckForFileSecurity(configFile, OCI_CONFIG_FILE_ENVVAR))
        {
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "OCI Config"));
        }
        try
        {
          basicProvider = new ConfigFileAuthenticationDetailsProvider(ConfigFileReader.Parse(configFile, p));
        }
        catch (Exception e)
        {
          //Trace exceptions
          if (ProviderConfig.m_bTraceLevelPrivate)
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error | OracleTraceTag.Config, OracleTraceClassName.OciConfigProvider, OracleTraceFuncName.OciConfigFile, e);
          // Parse failures are traced and then rethrown unchanged so that the caller sees the
          // SDK's own exception.
          throw;
        }
      }
      else
      {
        return new ConfigFileAuthenticationDetailsProvider(p);
      }

      return basicProvider;

    }

    /// <summary>
    /// Handle the OCI authentication
    /// </summary>
    internal static UrlAuth GetAuthentication(Dictionary<string, object> authParameters, string regionName)
    {

      // An empty parameter set skips every lookup and uses the DEFAULT profile.
      if (authParameters.Count == 0)
      {
        return new OciUrlAuth(CreateConfigAuthentication(OCI_AUTHCONFIG_DEFAULTPROFILE));
      }

      // pull authentication first.
      string authentication = GetAuthValueFromAuthParam(SecureAuthParameterList, authParameters, "AUTHENTICATION");
      if (authentication != null)
      {
        authentication = authentication.ToUpperInvariant();
      }
      else
      {
        authentication = OCI_AUTHTYPE_DEFAULT;
      }

      switch (authentication)
      {
        case (OCI_AUTHTYPE_DEFAULT):

          // if the profile is set use this for the parameters
          string profile = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, OCI_PROFILE_ENVVAR, OCI_PROFILE_ENVVAR);

          if (!String.IsNullOrWhiteSpace(profile))
          {
            return new OciUrlAuth(CreateConfigAuthentication(profile.Trim()));
          }
          // Without a profile, OCI_DEFAULT drops through to building credentials from individual
          // values.
          break;
        case (OCI_AUTHTYPE_INSTANCEPRINCIPAL):
          return new OciUrlAuth(new InstancePrincipalsAuthenticationDetailsProvider());
        case (OCI_AUTHTYPE_RESOURCEPRINCIPAL):
          return new OciUrlAuth(ResourcePrincipalAuthenticationDetailsProvider.GetProvider());
        default:
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "AUTHENTICATION"));
      }

      // If the tenant is specifed; it takes precendence over all other parameters
      string tenant = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, OCI_TENANT_ENVVAR, OCI_TENANT_ENVVAR);

      if (!String.IsNullOrWhiteSpace(tenant))
      {
        tenant = tenant.Trim();
      }
      else
      {
        // Each required value that is missing or blank ends the explicit path here and in the
        // checks below, returning the DEFAULT config profile instead.
        return new OciUrlAuth(CreateConfigAuthentication(null));
      }

      // Userid
      string userId = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, OCI_USERID_ENVVAR, OCI_USERID_ENVVAR);
      if (!String.IsNullOrWhiteSpace(userId))
      {
        userId = userId.Trim();
      }
      else
      {
        return new OciUrlAuth(CreateConfigAuthentication(null));
      }

      string sFingerprint = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, OCI_FINGERPRINT_ENVVAR, OCI_FINGERPRINT_ENVVAR);

      if (String.IsNullOrWhiteSpace(sFingerprint))
      {
        return new OciUrlAuth(CreateConfigAuthentication(null));
      }

      string sPrivateKey = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, OCI_PRIVATEKEY_ENVVAR, OCI_PRIVATEKEY_ENVVAR);
      if (String.IsNullOrWhiteSpace(sPrivateKey))
      {
        return new OciUrlAuth(CreateConfigAuthentication(null));
      }

      // Passphrase in for private key file is optional.  Set to null if the string is empty.
      string sPassphrase = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, OCI_PASSPHRASE_ENVVAR, OCI_PASSPHRASE_ENVVAR);
      // An empty passphrase becomes null, so no SecureString is built and the key is read as
      // unencrypted.
      if (String.IsNullOrEmpty(sPassphrase))
      {
        sPassphrase = null;
      }

      SecureString passphrase = null;
      if (sPassphrase != null) {
        if (sPassphrase.Length > 0) {
          passphrase = new SecureString();
          foreach (char ch in sPassphrase.ToCharArray())
          {
            passphrase.AppendChar(ch);
          }
        }
      }

      // The earlier returns already rule out null values, so in practice this tests the region.
      // All four values given with a blank region still end in the config-file fallback.
      if (tenant != null && userId != null && sFingerprint != null && sPrivateKey != null && !String.IsNullOrWhiteSpace(regionName))
      {
        // These parameters are from the connection string and must be reasonably validated before use.
        // Since they will be used in config calls do not allow any files or UNC files to be validated.
        SimpleAuthenticationDetailsProvider authProvider = new SimpleAuthenticationDetailsProvider();
        authProvider.UserId = userId;
        authProvider.Fingerprint = sFingerprint;
        authProvider.TenantId = tenant;
        authProvider.Region = Region.FromRegionCodeOrId(regionName);
        HelperClass.CheckForUncFilePath(sPrivateKey, OCI_PRIVATEKEY_ENVVAR, false, true);
        // A built SecureString selects the passphrase-aware supplier; a null passphrase matches
        // the default branch and reads the key file with no passphrase.
        switch (passphrase)
        {
          case SecureString _:
            authProvider.PrivateKeySupplier = new FileSecurePrivateKeySupplier(sPrivateKey, passphrase);
            break;
          default:
            authProvider.PrivateKeySupplier = new FilePrivateKeySupplier(sPrivateKey, (SecureString)null);
            break;
        }
        return new OciUrlAuth(authProvider);
      }
      else
      {
        return new OciUrlAuth(CreateConfigAuthentication(null));
      }
    }

    internal OciUrlAuth(IBasicAuthenticationDetailsProvider authProvider)
    {
      m_authProvider = authProvider;
    }

    /// <summary>
    /// The setter lets the provider be replaced after construction; every caller reads it at the
    /// time it builds a client.
    /// </summary>
    internal IBasicAuthenticationDetailsProvider AuthenticationProvider
    { get { return m_authProvider; } set { m_authProvider = value; } }

  }
}
