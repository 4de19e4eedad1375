/*
 * Lazily finds an optional end-user security context provider factory through reflection and
 * exposes it through a property that resolves it once, on first access. It loads the provider
 * assembly, looks up a named type in it, and invokes that type's static parameterless factory
 * method. Any missing piece, or any exception along the way, yields null instead of an error, so
 * callers must handle a null factory.
 */
using System;
using System.IO;
using System.Reflection;

namespace OracleInternal.Common
{
  internal static class EndUserSecurityContextProviderDependenciesFactory
  {
    const string ProviderAssemblyName = "Oracle.ManagedDataAccess.DependencyInjection";
    const string ProviderAssemblyFileName = "Oracle.ManagedDataAccess.DependencyInjection.dll";
    const string ProviderFactoryTypeName = "Oracle.ManagedDataAccess.DependencyInjection.EndUserSecurityContext.Common.EndUserSecurityContextProviderFactory";
    const string ProviderFactoryMethodName = "GetInstanceSingleton";
    /// <summary>
    /// The default Lazy mode runs the factory once across threads and caches its result, null
    /// included, so a failed lookup is never retried.
    /// </summary>
    private static readonly Lazy<IEndUserSecurityContextProviderFactory> EndUserSecurityContextProviderFactoryInstance = new(GetEndUserSecurityContextProviderFactoryInstance);

    internal static IEndUserSecurityContextProviderFactory EndUserSecurityContextProviderFactory => EndUserSecurityContextProviderFactoryInstance.Value;

    private static IEndUserSecurityContextProviderFactory GetEndUserSecurityContextProviderFactoryInstance()
    {
      try
      {
        Assembly providerAssembly = LoadProviderAssembly();

        if (providerAssembly is null)
          return null;

        // With throwOnError false, a missing type comes back as null instead of raising an
        // exception.
        Type providerFactoryType = providerAssembly.GetType(ProviderFactoryTypeName, throwOnError: false, ignoreCase: false);

        if (providerFactoryType is null)
          return null;

        // Type.EmptyTypes matches only a parameterless overload, and both public and non-public
        // statics qualify.
        MethodInfo providerFactoryMethod = providerFactoryType.GetMethod(
          ProviderFactoryMethodName,
          BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static,
          binder: null,
          Type.EmptyTypes,
          modifiers: null);

        if (providerFactoryMethod is null)
          return null;

        // The as cast turns a returned object that does not implement the interface into null.
        return providerFactoryMethod.Invoke(obj: null, parameters: null) as IEndUserSecurityContextProviderFactory;
      }
      catch (Exception)
      {
        // Load failures, such as an assembly that cannot be found or loaded, end here as null.
        return null;
      }
    }

    private static Assembly LoadProviderAssembly()
    {
      string providerAssemblyPath = Path.Combine(AppContext.BaseDirectory, ProviderAssemblyFileName);

      // A file in the application base directory takes precedence. Otherwise Assembly.Load
      // resolves by name and throws if nothing is found, which the caller catches.
      if (File.Exists(providerAssemblyPath))
        return Assembly.LoadFrom(providerAssemblyPath);

      return Assembly.Load(new AssemblyName(ProviderAssemblyName));
    }
  }
}
