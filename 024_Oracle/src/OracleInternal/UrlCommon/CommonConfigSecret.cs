/*
 * Turns a secret reference found in configuration into provider-specific secret information for
 * Azure, OCI, AWS, Google Cloud or Base64. CreateSecretInfo reads TYPE and VALUE, checks that the
 * matching vault provider is enabled, and dispatches to one Create method per type. The Azure, OCI
 * and AWS methods also collect authentication options with GetAuthenticationOptions. When none are
 * given and the calling provider belongs to the same cloud, they fall back to that provider's own
 * authentication. Failures inside those methods are rethrown as OracleException naming the secret.
 */
using OracleInternal.Common;
using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Extensions.Configuration;
using System.Text.Json;
using OracleInternal.UrlCommon;
using System.Diagnostics.Tracing;

namespace OracleInternal.UrlCommon
{
  internal abstract class CommonConfigSecret : AbstractSecret
  {
    #region Internal Static Methods

    /// <summary>
    /// Parses the Azure secret URI into name, version and stage, then picks authentication in this
    /// order: the secret's own AUTHENTICATION options, else the provider's authentication when it
    /// is an Azure or Azure vault provider, else the empty options.
    /// </summary>
    internal static ConfigSecretInfo? CreateAzureSecretInfo(AbstractUrlProvider urlProvider, string secretUriString, Microsoft.Extensions.Configuration.IConfiguration secretConfig)
    {
      try
      {

        string? secretName;
        string? secretVersion;
        string? stage;

        AzureSecretInfo.ExtractAzureSecretInfo(secretUriString, out secretName, out secretVersion, out stage);

        // get any authentication parameters
        Dictionary<string, object>? authParameters = GetAuthenticationOptions(secretConfig, AzureConfigUrl.SecretAuthParamList, AzureConfigUrl.UrlSecureAuthParamList);

        // when authentication parameters are not present in `secretUri`, 
        // fill it with values from provider url. 
        UrlProviderType providerType = urlProvider.ProviderType;
        // A non-empty options dictionary wins. For example, an Azure secret referenced from an AWS
        // provider with no options falls through to the last return with empty options.
        if (authParameters != null && ((Dictionary<string, object>)authParameters).Count > 0)
        {
          return new AzureSecretInfo(authParameters, secretName, secretVersion, stage);
        }
        else if (providerType == UrlProviderType.Azure || providerType == UrlProviderType.AzureVault)
        {
          return new AzureSecretInfo(urlProvider.UrlAuthentication, secretName, secretVersion, stage);
        }

        return new AzureSecretInfo(authParameters, secretName, secretVersion, stage);
      }
      catch (Exception ex)
      {
        // Any failure, including a URI that ExtractAzureSecretInfo cannot parse, is rethrown as
        // OracleException naming the Azure provider and the URI, with the cause kept as inner
        // exception.
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.AzureConfigSecret.ToString(), OracleTraceFuncName.GetSecret.ToString(), 
          OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Azure.ToString(), secretUriString), ex);
      }
    }

    /// <summary>
    /// Uses the same authentication selection as for Azure, but the secret is identified by an
    /// OCID. CreateSecretInfo passes in the version number and stage from VERSIONNUMBER and STAGE.
    /// </summary>
    internal static ConfigSecretInfo? CreateOciSecretInfo(AbstractUrlProvider urlProvider, string secretOcid, Microsoft.Extensions.Configuration.IConfiguration secretConfig, string? versionNumberStr, string? stageStr)
    {
      try
      {
        // get any authentication parameters
        Dictionary<string, object>? authParameters = GetAuthenticationOptions(secretConfig, OciConfigUrl.SecretAuthParamList, OciConfigUrl.UrlSecureAuthParamList);

        // when authentication parameters are not present in `secretUri`, 
        // fill it with values from provider url. 
        UrlProviderType providerType = urlProvider.ProviderType;
        if (authParameters != null && ((Dictionary<string, object>)authParameters).Count > 0)
        {
          return new OciSecretInfo(authParameters, secretOcid, versionNumberStr, stageStr);
        }
        else if (providerType == UrlProviderType.Oci || providerType == UrlProviderType.OciVault)
        {
          return new OciSecretInfo(urlProvider.UrlAuthentication, secretOcid, versionNumberStr, stageStr);
        }

        return new OciSecretInfo(authParameters, secretOcid, versionNumberStr, stageStr);
      }
      catch (Exception ex)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.OciConfigSecret.ToString(), OracleTraceFuncName.CreateOciSecretInfo.ToString(),
          OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Oci.ToString(), secretOcid), ex);
      }
    }

    /// <summary>
    /// AWS secrets also carry a region. The name and region are parsed from the URI, while
    /// VERSIONID and STAGE come straight from the secret's configuration.
    /// </summary>
    internal static ConfigSecretInfo? CreateAwsSecretInfo(AbstractUrlProvider urlProvider, string secretUriString, Microsoft.Extensions.Configuration.IConfiguration secretConfig)
    {
      try
      {
        string? secretName;
        string? awsRegion;

        AwsSecretInfo.ExtractAwsSecretInfo(secretUriString, out awsRegion, out secretName);

        // if AWS_REGION exist in secret information use it and it supersed `secretUri` AWS_REGION
        awsRegion = secretConfig["AWS_REGION"] ?? awsRegion ?? string.Empty;

        // get any authentication parameters
        Dictionary<string, object>? authParameters = GetAuthenticationOptions(secretConfig, AwsConfigUrl.SecretAuthParamList, AwsConfigUrl.UrlSecureAuthParamList);

        // when authentication parameters are not present in `secretUri`, 
        // fill it with values from provider url. 
        UrlProviderType providerType = urlProvider.ProviderType;
        if (authParameters != null && ((Dictionary<string, object>)authParameters).Count > 0)
        {
          return new AwsSecretInfo(authParameters, secretName, secretConfig["VERSIONID"], secretConfig["STAGE"], awsRegion);
        }
        else if (providerType == UrlProviderType.Aws || providerType == UrlProviderType.AwsVault)
        {
          return new AwsSecretInfo(urlProvider.UrlAuthentication, secretName, secretConfig["VERSIONID"], secretConfig["STAGE"], awsRegion);
        }

        return new AwsSecretInfo(authParameters, secretName, secretConfig["VERSIONID"], secretConfig["STAGE"], awsRegion);
      }
      catch (Exception ex)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.AwsConfigSecret.ToString(), OracleTraceFuncName.CreateOciSecretInfo.ToString(),
          OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Aws.ToString(), secretUriString), ex);
      }
    }

    /// <summary>
    /// Google Cloud secrets carry only the resource name; no authentication options are collected.
    /// </summary>
    internal static ConfigSecretInfo? CreateGcpSecretInfo(AbstractUrlProvider urlProvider, string secretName)
    {
      try
      {
        return new GcpSecretInfo(secretName);
      }
      catch (Exception ex)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.GcpConfigSecret.ToString(), OracleTraceFuncName.CreateOciSecretInfo.ToString(),
          OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Gcp.ToString(), secretName), ex);
      }
    }

    /// <summary>
    /// The Base64 value is kept as stored, without trimming, and no exception wrapping is applied
    /// here.
    /// </summary>
    internal static Base64SecretInfo? CreateBase64SecretInfo(string base64Secret)
    {
      return new Base64SecretInfo(base64Secret);
    }

    /// <summary>
    /// Builds secret information from a section holding TYPE, VALUE and type-specific keys. The
    /// enablement check applies only to cloud types. Base64 and other types map to Default and skip
    /// it; any type outside the switch then fails in its default case.
    /// </summary>
    internal static ConfigSecretInfo? CreateSecretInfo(AbstractUrlProvider configProvider, Microsoft.Extensions.Configuration.IConfiguration secretConfig)
    {
      SecretProviderType secretProviderType = GetProviderType(secretConfig["TYPE"]);

      // make sure the provider is enabled
      if (SecretToUrlProviderType(secretProviderType) != UrlProviderType.Default && !OracleConfiguration.m_enabledConfigProviders.Contains(SecretToUrlProviderType(secretProviderType)))
      {
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PROVIDER_NOT_ENABLED,
              OracleConfigurationProvider.GetProviderName(SecretToUrlProviderType(secretProviderType))));
      }

      // secret maybe empty when processing direct config
      // and in parameterised config when "VALUE" attribute is stored
      // in KeyVault
      string? secretUriString = secretConfig["VALUE"];
      // A missing, empty or whitespace-only VALUE is rejected before any type-specific parsing.
      if (string.IsNullOrWhiteSpace(secretUriString))
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.OracleConfigSecret.ToString(), OracleTraceFuncName.SecretInfo.ToString(),
          OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, secretProviderType.ToString(), secretConfig.ToString()));
      }

      switch (secretProviderType)
      {
        case SecretProviderType.Azure:
          // Cloud references are trimmed before parsing, while the Base64 case below passes VALUE
          // exactly as stored.
          return CreateAzureSecretInfo(configProvider, secretUriString.Trim(), secretConfig);
        case SecretProviderType.Oci:
          return CreateOciSecretInfo(configProvider, secretUriString.Trim(), secretConfig, secretConfig["VERSIONNUMBER"], secretConfig["STAGE"]);
        case SecretProviderType.Aws:
          return CreateAwsSecretInfo(configProvider, secretUriString.Trim(), secretConfig);
        case SecretProviderType.Gcp:
          return CreateGcpSecretInfo(configProvider, secretUriString.Trim());
        case SecretProviderType.Base64:
          return CreateBase64SecretInfo(secretUriString);
        default:
          throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.OracleConfigSecret.ToString(), OracleTraceFuncName.SecretInfo.ToString(),
          OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, secretProviderType.ToString(), secretConfig.ToString()));
      }
    }

    /// <summary>
    /// Maps a secret type to the vault provider type whose enablement governs it. Base64 and any
    /// other type map to Default, which CreateSecretInfo exempts from the enablement check.
    /// </summary>
    internal static UrlProviderType SecretToUrlProviderType(SecretProviderType providerType)
    {
      switch (providerType)
      {
        case SecretProviderType.Azure:
          return UrlProviderType.AzureVault;
        case SecretProviderType.Oci:
          return UrlProviderType.OciVault;
        case SecretProviderType.Aws:
          return UrlProviderType.AwsVault;
        case SecretProviderType.Gcp:
          return UrlProviderType.GcpVault;
      }
      return UrlProviderType.Default;
    }

    /// <summary>
    /// Collects the AUTHENTICATION subsection of a secret's configuration into a dictionary keyed
    /// by upper-cased names. It always returns a dictionary: a missing section, or one without
    /// children, yields an empty one.
    /// </summary>
    internal static Dictionary<string, object> GetAuthenticationOptions(IConfiguration config, string[] authParameterList, string[] secureAuthParameterList)
    {
      Dictionary<string, object> authParameters = new Dictionary<string, object>();

      IConfigurationSection? authSection;
      try
      {
        // GetRequiredSection throws when the section does not exist, so the catch turns absence
        // into null and then into the empty result.
        authSection = config.GetRequiredSection("AUTHENTICATION");
      }
      catch
      {
        authSection = null;
      }

      if (authSection == null)
        return authParameters;

      IEnumerable<IConfigurationSection> children = authSection.GetChildren();

      // if Json `Authentication` string does not contain authentication details
      // return empty dictionary.
      if (children == null)
        return authParameters;

      string key;
      string value;

      foreach (var child in children)
      {
        // Entries with blank values are ignored, including nested objects, whose Value is null.
        if (string.IsNullOrWhiteSpace(child.Value))
          continue;

        // Keys are trimmed and upper-cased, so a key " client_id " would be looked up as
        // "CLIENT_ID" in the allowed list.
        key = child.Key.Trim().ToUpperInvariant(); // normalise key

        // A name outside authParameterList makes the whole call fail with
        // CONFIG_INVALID_SECRET_URL naming the original key, so unknown options are never silently
        // ignored.
        if (Array.IndexOf(authParameterList, key) >= 0)
        {
          // METHOD is stored under the key AUTHENTICATION, and only the first non-blank METHOD
          // entry is kept.
          if (String.Compare(key, "METHOD") == 0)
          {
            if (!authParameters.ContainsKey("AUTHENTICATION"))
            {
              value = child.Value.Trim();
              authParameters.Add("AUTHENTICATION", value);
            }
            continue;
          }

          // For other names the first occurrence also wins, and later duplicates are skipped.
          if (authParameters.ContainsKey(key))
            continue;

          value = child.Value.Trim();

          // Names in the secure list are stored as OracleOpaqueString objects rather than as plain
          // strings.
          if (Array.IndexOf(secureAuthParameterList, key) >= 0)
          {
            authParameters.Add(key, OracleOpaqueString.NewOracleOpaqueString(value));
          }
          else
          {
            authParameters.Add(key, value);
          }
        }
        else
          throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET_URL, OracleTraceClassName.OracleConfigSecret.ToString(), OracleTraceFuncName.GetAuthenticationOptions.ToString(),
              OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET_URL, child.Key));
      }

      return authParameters;
    }

    #endregion
  }
}
