/*
 * Turns one secret entry of a configuration into a provider-specific secret descriptor.
 * CreateSecretInfo reads TYPE and VALUE. It refuses cloud secret types whose provider is not in
 * OracleConfiguration.m_enabledConfigProviders, then hands the trimmed VALUE to a per-provider
 * factory. The Azure, OCI and AWS factories collect the AUTHENTICATION subsection through
 * GetAuthenticationOptions. If that subsection yields nothing, they reuse the calling URL
 * provider's UrlAuthentication, but only when that provider belongs to the same cloud. Failures
 * inside the Azure, OCI, AWS and GCP factories surface as OracleException CONFIG_INVALID_SECRET,
 * carrying the secret reference in the message.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace OracleInternal.UrlCommon
{
  /// <summary>
  /// Has no instance members of its own here; every factory below is static and takes the calling
  /// URL provider and the secret's configuration section as parameters.
  /// </summary>
  internal abstract class CommonConfigSecret : AbstractSecret
  {

    protected CommonConfigSecret()
    {
    }

    /// <summary>
    /// Splits the secret URI into vault, object and version, then chooses the credentials that go
    /// into the AzureSecretInfo.
    /// </summary>
    internal static ConfigSecretInfo CreateAzureSecretInfo(AbstractUrlProvider urlProvider, string secretUriString, IConfiguration secretConfig)
    {
      try
      {
        string vaultName = null, objectName = null, objectVersion = null;
        AzureSecretInfo.ExtractAzureSecretInfo(secretUriString, out vaultName, out objectName, out objectVersion);
        Dictionary<string, object> authOptions = GetAuthenticationOptions(secretConfig, AzureConfigUrl.SecretAuthParamList, AzureConfigUrl.UrlSecureAuthParamList);
        UrlProviderType providerType = urlProvider.ProviderType;
        // Credentials are chosen in this order: options from the secret's own AUTHENTICATION
        // section, then the Azure URL provider's authentication, otherwise the empty options
        // dictionary. For example, an Azure-vault secret read through an OCI provider with no
        // AUTHENTICATION section gets no credentials at all.
        if (authOptions != null && authOptions.Count > 0)
          return new AzureSecretInfo(authOptions, vaultName, objectName, objectVersion);
        else if ((providerType == UrlProviderType.Azure) || (providerType == UrlProviderType.AzureVault))
          return new AzureSecretInfo(urlProvider.UrlAuthentication, vaultName, objectName, objectVersion);
        else
          return new AzureSecretInfo(authOptions, vaultName, objectName, objectVersion);
      }
      catch (Exception exception)
      {
        // The catch covers URI parsing, unknown authentication keys and constructor failures
        // alike, so callers see one error code with the original exception as inner.
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.AzureSecretInfo.ToString(), OracleTraceFuncName.CreateAzureSecretInfo.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Azure.ToString(), secretUriString), exception);
      }
    }

    /// <summary>
    /// The OCID is passed through unparsed, and the version number and stage strings supplied by
    /// the caller may be null. The credential choice follows the same three-way order as the Azure
    /// factory.
    /// </summary>
    internal static ConfigSecretInfo CreateOciSecretInfo(AbstractUrlProvider urlProvider, string secretOcid, IConfiguration secretConfig, string versionNumberStr, string stageStr)
    {
      try
      {
        Dictionary<string, object> authOptions = GetAuthenticationOptions(secretConfig, OciConfigUrl.SecretAuthParamList, OciConfigUrl.UrlSecureAuthParamList);
        UrlProviderType providerType = urlProvider.ProviderType;
        if (authOptions != null && authOptions.Count > 0)
          return new OciSecretInfo(authOptions, secretOcid, versionNumberStr, stageStr);
        else if ((providerType == UrlProviderType.Oci) || (providerType == UrlProviderType.OciVault))
          return new OciSecretInfo(urlProvider.UrlAuthentication, secretOcid, versionNumberStr, stageStr);
        else
          return new OciSecretInfo(authOptions, secretOcid, versionNumberStr, stageStr);
      }
      catch (Exception exception)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.OciSecretInfo.ToString(), OracleTraceFuncName.ctor.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Oci.ToString(), secretOcid), exception);
      }
    }

    /// <summary>
    /// The secret URI yields a region and a secret id. Version id and stage are read straight from
    /// the section and may be null.
    /// </summary>
    internal static ConfigSecretInfo CreateAwsSecretInfo(AbstractUrlProvider urlProvider, string secretUriString, IConfiguration secretConfig)
    {
      try
      {
        string region, secretId;
        AwsSecretInfo.ExtractAwsSecretInfo(secretUriString, out region, out secretId);
        // An explicit AWS_REGION key overrides the region parsed from the URI, and the empty
        // string is the last fallback. For example, a URI region of us-east-1 with AWS_REGION set
        // to eu-west-1 ends up as eu-west-1.
        region = secretConfig["AWS_REGION"] ?? region ?? String.Empty;
        Dictionary<string, object> authOptions = GetAuthenticationOptions(secretConfig, AwsConfigUrl.SecretAuthParamList, AwsConfigUrl.UrlSecureAuthParamList);
        UrlProviderType providerType = urlProvider.ProviderType;
        if (authOptions != null && authOptions.Count > 0)
          return new AwsSecretInfo(authOptions, secretId, secretConfig["VERSIONID"], secretConfig["STAGE"], region);
        else if (providerType == UrlProviderType.Aws || providerType == UrlProviderType.AwsSecretsManager)
          return new AwsSecretInfo(urlProvider.UrlAuthentication, secretId, secretConfig["VERSIONID"], secretConfig["STAGE"], region);
        else
          return new AwsSecretInfo(authOptions, secretId, secretConfig["VERSIONID"], secretConfig["STAGE"], region);
      }
      catch (Exception exception)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.AwsSecretInfo.ToString(), OracleTraceFuncName.ctor.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Aws.ToString(), secretUriString), exception);
      }
    }

    /// <summary>
    /// GCP takes only the secret name, with no authentication options read from the section.
    /// </summary>
    internal static ConfigSecretInfo CreateGcpSecretInfo(AbstractUrlProvider urlProvider, string secretName)
    {
      try
      {
        return new GcpSecretInfo(secretName);
      }
      catch (Exception exception)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.GcpSecretInfo.ToString(), OracleTraceFuncName.ctor.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, SecretProviderType.Gcp.ToString(), secretName), exception);
      }
    }

    /// <summary>
    /// Not wrapped in a try block, so constructor errors propagate unchanged.
    /// </summary>
    internal static Base64SecretInfo CreateBase64SecretInfo(string base64Secret)
    {
      return new Base64SecretInfo(base64Secret);
    }

    internal static ConfigSecretInfo CreateSecretInfo(AbstractUrlProvider configProvider, IConfiguration secretConfig)
    {
      SecretProviderType providerType = GetProviderType(secretConfig["TYPE"]);
      // Base64, and any type the mapping leaves at Unknown, skips the enabled-provider check
      // entirely.
      if (SecretToUrlProviderType(providerType) != UrlProviderType.Unknown && !OracleConfiguration.m_enabledConfigProviders.Contains(SecretToUrlProviderType(providerType)))
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PROVIDER_NOT_ENABLED, OracleConfigurationProvider.GetProviderName(SecretToUrlProviderType(providerType))));
      string secretKeyValue = secretConfig["VALUE"];      
      // A missing, empty or whitespace-only VALUE is rejected before any factory runs.
      if (string.IsNullOrWhiteSpace(secretKeyValue))
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.CommonConfigSecret.ToString(), OracleTraceFuncName.CreateSecretInfo.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, providerType.ToString(), secretConfig.ToString()), -1);
      switch (providerType)
      {
        case SecretProviderType.Azure:
          // Cloud secret references are trimmed before use, but the Base64 case below receives
          // VALUE exactly as written.
          return CreateAzureSecretInfo(configProvider, secretKeyValue.Trim(), secretConfig);
        case SecretProviderType.Oci:
          return CreateOciSecretInfo(configProvider, secretKeyValue.Trim(), secretConfig, secretConfig["VERSIONNUMBER"], secretConfig["STAGE"]);
        case SecretProviderType.Aws:
          return CreateAwsSecretInfo(configProvider, secretKeyValue.Trim(), secretConfig);
        case SecretProviderType.Gcp:
          return CreateGcpSecretInfo(configProvider, secretKeyValue.Trim());
        case SecretProviderType.Base64:
          return CreateBase64SecretInfo(secretKeyValue);
        default:
          // Reached for any type that has no factory in this switch.
          throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.CommonConfigSecret.ToString(), OracleTraceFuncName.CreateSecretInfo.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, providerType.ToString(), secretConfig.ToString()), -1);
      }
    }

    /// <summary>
    /// Maps a secret type to the URL provider that must be enabled to fetch it; types without a
    /// vault provider map to Unknown.
    /// </summary>
    internal static UrlProviderType SecretToUrlProviderType(SecretProviderType providerType)
    {
      return providerType switch
      {
        SecretProviderType.Azure => UrlProviderType.AzureVault,
        SecretProviderType.Oci => UrlProviderType.OciVault,
        SecretProviderType.Aws => UrlProviderType.AwsSecretsManager,
        SecretProviderType.Gcp => UrlProviderType.GcpSecretManager,
        _ => UrlProviderType.Unknown,
      };
    }

    /// <summary>
    /// Returns an empty dictionary, never null, when the AUTHENTICATION section is missing.
    /// Otherwise it returns the recognised keys, upper-cased and trimmed, with METHOD stored under
    /// the key AUTHENTICATION and keys in the secure list wrapped as OracleOpaqueString.
    /// </summary>
    internal static Dictionary<string, object> GetAuthenticationOptions(IConfiguration config, string[] authParameterList, string[] secureAuthParameterList)
    {
      Dictionary<string, object> Authentication = new Dictionary<string, object>();
      IConfigurationSection authSection;

      try
      {
        // GetRequiredSection throws when the section does not exist; the catch turns that into the
        // empty result.
        authSection = config.GetRequiredSection("AUTHENTICATION");
      }
      catch
      {
        authSection = null;
      }

      if (authSection == null)
        return Authentication;

      var authChildren = authSection.GetChildren();
      if(authChildren == null)
        return Authentication;

      foreach (IConfigurationSection authChild in authChildren)
      {
        // Children whose value is null or whitespace, including pure subsections, are skipped
        // without validation.
        if (!string.IsNullOrWhiteSpace(authChild.Value))
        {
          // The key is trimmed and upper-cased before the lookup, so an entry such as " method "
          // matches METHOD.
          string key = authChild.Key.Trim().ToUpperInvariant();
          if (Array.IndexOf(authParameterList, key) >= 0)
          {
            if (String.Compare(key, "METHOD") == 0)
            {
              // When two children normalise to the same key, the first one kept wins and later
              // ones are silently ignored.
              if (!Authentication.ContainsKey("AUTHENTICATION"))
              {
                string value = authChild.Value.Trim();
                Authentication.Add("AUTHENTICATION", value);
              }
            }
            else
            {
              if (!Authentication.ContainsKey(key))
              {
                string value = authChild.Value.Trim();
                if (Array.IndexOf(secureAuthParameterList, key) >= 0)
                {
                  // Secure values are kept as opaque strings rather than plain text in the
                  // dictionary.
                  Authentication.Add(key, OracleOpaqueString.NewOracleOpaqueString(value));
                }
                else
                {
                  Authentication.Add(key, value);
                }
              }
            }

          }
          else
          {
            // Any non-empty key outside the allowed list aborts the whole read. The caller's catch
            // then rewraps the error as CONFIG_INVALID_SECRET.
            throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET_URL, OracleTraceClassName.CommonConfigSecret.ToString(), OracleTraceFuncName.GetAuthenticationOptions.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET_URL, authChild.Key), -1);
          }
        }
      }

      return Authentication;
    }

  }
}
