/*
 * Finds config provider classes and secret lookups that live in separately loaded Azure, OCI and
 * config-file assemblies, then calls them by reflection. Each Get... method reads the matching
 * Lazy assembly, looks up a type by its full name, and picks either an internal constructor taking
 * a ConfigUrl or a non-public static GetSecret method taking a ConfigSecretInfo. The private
 * static properties rerun those lookups on every read, so this class caches nothing it finds. The
 * Create... methods pass the caller's ConfigUrl to the constructor, and GetAzureSecret and
 * GetOciSecret call GetSecret, turning a failed lookup into an OracleException.
 */
namespace OracleInternal.Common
{
  using System;
  using System.Reflection;
  using Oracle.ManagedDataAccess.Client;

  sealed class ConfigProviderDependenciesFactory : PluginDependencyFactory
  {
    const string AZURE_CONFIG_PROVIDER_FULL_NAME = "Oracle.ManagedDataAccess.Azure.AzureConfigProvider";
    const string AZURE_SECRET_FULL_NAME = "Oracle.ManagedDataAccess.Azure.AzureSecret";
    const string OCI_CONFIG_PROVIDER_FULL_NAME = "Oracle.ManagedDataAccess.Oci.OciConfigProvider";
    const string OCI_SECRET_FULL_NAME = "Oracle.ManagedDataAccess.Oci.OciSecret";
    const string CONFIGFILE_PROVIDER_FULL_NAME = "Oracle.ManagedDataAccess.MELTALINConfigFile.ConfigFileProvider";
    const string SECRET_METHOD_NAME = "GetSecret";
    /// <summary>
    /// Every member is static, so the private constructor keeps the class from being instantiated.
    /// </summary>
    private ConfigProviderDependenciesFactory() { }

    /// <summary>
    /// Because the property is expression-bodied, each read repeats the reflection lookup instead
    /// of storing a result.
    /// </summary>
    static ConstructorInfo OciConfigProviderFactory => GetOciConfigProvider();

    static MethodInfo OciSecretProvider => GetOciSecretProvider();

    static ConstructorInfo AzureConfigProviderFactory => GetAzureConfigProvider();

    static MethodInfo AzureSecretProvider => GetAzureSecretProvider();

    static ConstructorInfo FileConfigProviderFactory => GetFileConfigProvider();

    internal static ConstructorInfo GetConfigProvider(Lazy<Assembly> assembly, string providerFullName)
    {
      // Only a constructor with exactly one ConfigUrl parameter matches; other signatures are not
      // found.
      Type[] argTypes = [typeof(ConfigUrl)];

      // Reading assembly.Value loads the plugin assembly on first use and reuses it after that, as
      // Lazy does. Only non-public instance constructors are searched, so a public constructor
      // would not be found.
      ConstructorInfo factoryCtorInfo =
          assembly.Value
          .GetType(providerFullName)
          .GetConstructor(
            // AzureConfigurationProvider must be internal. 
            // Ensure that one internal constructor is available.
            BindingFlags.NonPublic | BindingFlags.Instance,
            binder: null,
            argTypes,
            modifiers: null);

      return factoryCtorInfo;
    }

    internal static ConstructorInfo GetOciConfigProvider()
    {
      return GetConfigProvider(OciAssembly, OCI_CONFIG_PROVIDER_FULL_NAME);
    }

    internal static ConstructorInfo GetAzureConfigProvider()
    {
      return GetConfigProvider(AzureAssembly, AZURE_CONFIG_PROVIDER_FULL_NAME);
    }

    internal static ConstructorInfo GetFileConfigProvider()
    {
      return GetConfigProvider(ConfigFileAssembly, CONFIGFILE_PROVIDER_FULL_NAME);
    }

    internal static MethodInfo GetSecretProvider(Lazy<Assembly> assembly, string secretFullName)
    {
      // GetSecret must be non-public, static and take a single ConfigSecretInfo. Because it is
      // static, it is later invoked with a null target.
      return
          assembly.Value
          .GetType(secretFullName)
          .GetMethod(
            SECRET_METHOD_NAME,
            BindingFlags.NonPublic | BindingFlags.Static,
            binder: null,
            [typeof(ConfigSecretInfo)],
            modifiers: null);
    }

    internal static MethodInfo GetOciSecretProvider()
    {
      return GetSecretProvider(OciAssembly, OCI_SECRET_FULL_NAME);
    }

    internal static MethodInfo GetAzureSecretProvider()
    {
      return GetSecretProvider(AzureAssembly, AZURE_SECRET_FULL_NAME);
    }
    internal static AbstractConfigProvider CreateAzureConfigProvider(ConfigUrl configUrl)
    {
      // Reflection wraps any exception thrown by the provider's constructor in a
      // TargetInvocationException. The as cast yields null if the created object is not an
      // AbstractConfigProvider.
      return AzureConfigProviderFactory.Invoke(new object[] { configUrl }) as AbstractConfigProvider;
    }

    internal static AbstractConfigProvider CreateOciConfigProvider(ConfigUrl configUrl)
    {
      return OciConfigProviderFactory.Invoke(new object[] { configUrl }) as AbstractConfigProvider;
    }

    internal static AbstractConfigProvider CreateConfigFileProvider(ConfigUrl configUrl)
    {
      return FileConfigProviderFactory.Invoke(new object[] { configUrl }) as AbstractConfigProvider;
    }

    internal static string GetAzureSecret(ConfigSecretInfo secretInfo)
    {
      MethodInfo secretMethodInfo = null;
      // Only the lookup is guarded. A failure loading the assembly or finding the method becomes
      // CONFIG_INVALID_SECRET, with the Azure secret name in the message and the original
      // exception kept as the inner exception.
      try
      {
        secretMethodInfo = AzureSecretProvider;
      }
      catch (Exception exception)
      {
        OracleException invalidOperationFromDependencyException = new(
            ResourceStringConstants.CONFIG_INVALID_SECRET,
            OracleTraceClassName.ConfigSecretProvider.ToString(),
            OracleTraceFuncName.GetSecretContent.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET,
              secretInfo.m_providerType.ToString(),
              ((AzureSecretInfo)secretInfo).m_secretName
          ), exception);
        throw invalidOperationFromDependencyException;
      }
      // Errors raised inside GetSecret itself are not wrapped here and reach the caller as
      // TargetInvocationException. A non-string result comes back as null.
      return secretMethodInfo.Invoke(null, [secretInfo]) as string;
    }

    internal static string GetOciSecret(ConfigSecretInfo secretInfo)
    {
      MethodInfo secretMethodInfo = null;
      try
      {
        secretMethodInfo = OciSecretProvider;
      }
      catch (Exception exception)
      {
        // This wraps the error as in the Azure case, but the message names the secret by its OCI
        // identifier field.
        OracleException invalidOperationFromDependencyException = new(
            ResourceStringConstants.CONFIG_INVALID_SECRET,
            OracleTraceClassName.ConfigSecretProvider.ToString(),
            OracleTraceFuncName.GetSecretContent.ToString(),
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET,
              secretInfo.m_providerType.ToString(),
              ((OciSecretInfo)secretInfo).m_secretOcid
          ), exception);
        throw invalidOperationFromDependencyException;
      }
      return secretMethodInfo.Invoke(null, [secretInfo]) as string;
    }
  }
}
