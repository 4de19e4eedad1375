using System;
using System.Collections.Generic;
using Xunit;

namespace DriverPlugins.Tests
{
  /// <summary>Tests that set process environment settings (SDK endpoints, local folders) run one at a time.</summary>
  [CollectionDefinition("env", DisableParallelization = true)]
  public class EnvCollection
  {
  }

  /// <summary>Sets environment variables and restores them on dispose.</summary>
  sealed class EnvScope : IDisposable
  {
    readonly Dictionary<string, string> m_saved = new Dictionary<string, string>();

    public EnvScope Set(string name, string value)
    {
      if (!m_saved.ContainsKey(name))
        m_saved[name] = Environment.GetEnvironmentVariable(name);
      Environment.SetEnvironmentVariable(name, value);
      return this;
    }

    public void Dispose()
    {
      foreach (var kv in m_saved)
        Environment.SetEnvironmentVariable(kv.Key, kv.Value);
    }
  }
}
