/*
 * Chooses which config provider to build for a parsed connection-string URL and hands construction
 * to ConfigProviderDependenciesFactory, which loads the matching plugin assembly by reflection.
 * The string overload first parses with ConfigUrl.ParseUrl, then dispatches on the parsed provider
 * type.
 */
namespace OracleInternal.Common
{
  using Oracle.ManagedDataAccess.Client;

  abstract class MELTALINConfigProviderFactory
  {
    protected MELTALINConfigProviderFactory() { }

    internal static AbstractConfigProvider CreateAzureProvider(ConfigUrl configUrl)
    {
      return ConfigProviderDependenciesFactory.CreateAzureConfigProvider(configUrl);
    }

    internal static AbstractConfigProvider CreateOciProvider(ConfigUrl configUrl)
    {
      return ConfigProviderDependenciesFactory.CreateOciConfigProvider(configUrl);
    }

    internal static AbstractConfigProvider CreateFileConfigProvider(ConfigUrl configUrl)
    {
      return ConfigProviderDependenciesFactory.CreateConfigFileProvider(configUrl);
    }

    internal static AbstractConfigProvider CreateProvider(ConfigUrl configUrl)
    {
      // A null URL, the Standard type and any unlisted value all return null rather than throwing,
      // so callers get null to check.
      if (configUrl != null)
      {
        switch (configUrl.ConfigProviderType)
        {
          case ConnStrProviderType.Azure:
            return CreateAzureProvider(configUrl);
          case ConnStrProviderType.OCI:
            return CreateOciProvider(configUrl);
          case ConnStrProviderType.File:
            return CreateFileConfigProvider(configUrl);
          default:
            return null;
        }
      }
      return null;
    }

    internal static AbstractConfigProvider CreateProvider(ConnStrProviderType providerType, string userProviderConnStr)
    {
      ConfigUrl configUrl = ConfigUrl.ParseUrl(providerType, userProviderConnStr);
      return CreateProvider(configUrl);
    }
  }

  /// <summary>
  /// Standard = 0 is the enum's default value, and CreateProvider maps it to no provider.
  /// </summary>
  enum ConnStrProviderType
  {
    Standard = 0,
    Azure = 1,
    OCI = 2,
    File = 3
  }
}
