/*
 * Picks the provider for an address by its UrlProviderType. The address is parsed first, and the
 * parsed result is handed to the matching configuration provider. File, Azure and OCI providers
 * are created directly. The AWS and GCP providers are found in separately loaded assemblies, and
 * secret addresses get a vault provider.
 */
using System;
using System.Reflection;

namespace OracleInternal.Common
{
  /// <summary>
  /// Makes the provider of a URL connection string (config-file://, config-azure://, ...): parses
  /// the URL and creates the plug-in's config provider for it (its vault provider for a secret URL).
  /// </summary>
  internal static class MELTALINUrlProviderFactory
  {
    /// <summary>
    /// Each assembly is loaded only when the first AWS or GCP address is seen, so the other
    /// providers never need it.
    /// </summary>
    static readonly Lazy<Assembly> AwsAssembly = new Lazy<Assembly>(() => Assembly.Load("Oracle.ManagedDataAccess.Aws"));
    static readonly Lazy<Assembly> GcpAssembly = new Lazy<Assembly>(() => Assembly.Load("Oracle.ManagedDataAccess.Gcp"));

    internal static AbstractUrlProvider CreateProvider(UrlProviderType providerType, string connStr,
      UrlProviderRequestType requestType, bool bRemoteConfigurationFiltering)
    {
      switch (providerType)
      {
        case UrlProviderType.File:
          return ConfigProviderDependenciesFactory.CreateConfigFileProvider(
            FileConfigUrl.Parse(connStr, requestType, bRemoteConfigurationFiltering));
        case UrlProviderType.Azure:
          return ConfigProviderDependenciesFactory.CreateAzureConfigProvider(
            AzureConfigUrl.Parse(connStr, requestType, bRemoteConfigurationFiltering));
        case UrlProviderType.OCI:
          return ConfigProviderDependenciesFactory.CreateOciConfigProvider(
            OciConfigUrl.Parse(connStr, requestType, bRemoteConfigurationFiltering));
        case UrlProviderType.AWS:
          // The member returned by GetConfigProvider is invoked with the parsed address as its
          // only argument, and its result is cast to AbstractUrlProvider.
          return (AbstractUrlProvider)ConfigProviderDependenciesFactory.GetConfigProvider(AwsAssembly,
            "Oracle.ManagedDataAccess.Aws.AwsConfigProvider").Invoke(new object[] {
              AwsConfigUrl.Parse(connStr, requestType, bRemoteConfigurationFiltering) });
        case UrlProviderType.GCP:
          return (AbstractUrlProvider)ConfigProviderDependenciesFactory.GetConfigProvider(GcpAssembly,
            "Oracle.ManagedDataAccess.Gcp.GcpConfigProvider").Invoke(new object[] {
              GcpConfigUrl.Parse(connStr, requestType, bRemoteConfigurationFiltering) });
        default:
          // Any other type that is a secret type is parsed as a secret address and given a vault
          // provider. Every remaining type returns null.
          return ProviderUrl.IsSecretType(providerType) ? AbstractUrlProvider.CreateVaultProvider(
            AbstractUrlProvider.ParseSecretUrl(connStr, requestType, bRemoteConfigurationFiltering)) : null;
      }
    }
  }
}
