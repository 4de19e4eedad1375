using System;
using System.Reflection;
using System.Text;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>
  /// Reads the content of a secret a configuration refers to: inline base64 text is decoded here,
  /// the cloud stores are read by their plug-in's GetSecret.
  /// </summary>
  internal static class ConfigSecret
  {
    const string AWS_SECRET_FULL_NAME = "Oracle.ManagedDataAccess.Aws.AwsSecret";
    const string GCP_SECRET_FULL_NAME = "Oracle.ManagedDataAccess.Gcp.GcpSecret";

    static readonly Lazy<Assembly> AwsAssembly = new Lazy<Assembly>(() => Assembly.Load("Oracle.ManagedDataAccess.Aws"));
    static readonly Lazy<Assembly> GcpAssembly = new Lazy<Assembly>(() => Assembly.Load("Oracle.ManagedDataAccess.Gcp"));

    /// <summary>
    /// bConvertBase64 decodes a base64 secret to its UTF-8 text (a password); without it the
    /// base64 text itself is the content (a wallet or token file).
    /// </summary>
    internal static string GetSecretContent(ConfigSecretInfo secretInfo, bool bConvertBase64)
    {
      switch (secretInfo.m_providerType)
      {
        case SecretProviderType.Base64:
          string base64 = ((Base64SecretInfo)secretInfo).m_base64Secret;
          return bConvertBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(base64.Trim())) : base64;
        case SecretProviderType.Azure:
          return ConfigProviderDependenciesFactory.GetAzureSecret(secretInfo);
        case SecretProviderType.OCI:
          return ConfigProviderDependenciesFactory.GetOciSecret(secretInfo);
        case SecretProviderType.AWS:
          return GetPluginSecret(AwsAssembly, AWS_SECRET_FULL_NAME, secretInfo);
        case SecretProviderType.GCP:
          return GetPluginSecret(GcpAssembly, GCP_SECRET_FULL_NAME, secretInfo);
        default:
          throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.ConfigSecretProvider.ToString(),
            OracleTraceFuncName.GetSecretContent.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, secretInfo.m_providerType.ToString(), string.Empty), -1);
      }
    }

    static string GetPluginSecret(Lazy<Assembly> assembly, string secretFullName, ConfigSecretInfo secretInfo)
    {
      MethodInfo secretMethod;
      try
      {
        secretMethod = ConfigProviderDependenciesFactory.GetSecretProvider(assembly, secretFullName);
      }
      catch (Exception exception)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.ConfigSecretProvider.ToString(),
          OracleTraceFuncName.GetSecretContent.ToString(),
          OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, secretInfo.m_providerType.ToString(), string.Empty), exception);
      }
      return secretMethod.Invoke(null, new object[] { secretInfo }) as string;
    }
  }
}
