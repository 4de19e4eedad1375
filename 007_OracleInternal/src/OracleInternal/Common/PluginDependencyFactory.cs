using System;
using System.Reflection;

namespace OracleInternal.Common
{
  /// <summary>
  /// Loads the provider plug-in assemblies on first use, by the assembly name that matches the
  /// namespace of their classes.
  /// </summary>
  internal abstract class PluginDependencyFactory
  {
    internal static readonly Lazy<Assembly> AzureAssembly = new Lazy<Assembly>(() => Assembly.Load("Oracle.ManagedDataAccess.Azure"));

    internal static readonly Lazy<Assembly> OciAssembly = new Lazy<Assembly>(() => Assembly.Load("Oracle.ManagedDataAccess.Oci"));

    internal static readonly Lazy<Assembly> ConfigFileAssembly = new Lazy<Assembly>(() => Assembly.Load("Oracle.ManagedDataAccess.MELTALINConfigFile"));

    protected PluginDependencyFactory() { }
  }
}
