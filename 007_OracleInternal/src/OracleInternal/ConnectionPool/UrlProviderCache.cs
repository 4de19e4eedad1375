using System.Collections.Generic;
using OracleInternal.Common;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// The results of the configuration and vault providers by address, so connections opened
  /// with the same address do not read the remote store again until a watcher reports a change.
  /// </summary>
  internal class UrlProviderCache
  {
    private readonly Dictionary<ProviderUrl, UrlProviderInfo> m_entries = new Dictionary<ProviderUrl, UrlProviderInfo>();

    internal UrlProviderInfo Get(ProviderUrl providerUrl)
    {
      lock (m_entries)
      {
        UrlProviderInfo info;
        return m_entries.TryGetValue(providerUrl, out info) ? info : null;
      }
    }

    internal void Put(ProviderUrl providerUrl, UrlProviderInfo info)
    {
      lock (m_entries)
        m_entries[providerUrl] = info;
    }

    internal bool Remove(ProviderUrl providerUrl)
    {
      bool removed;
      lock (m_entries)
        removed = m_entries.Remove(providerUrl);
      if (removed && ProviderConfig.m_bTraceLevelPrivate)
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.ConfigProviderCache, OracleTraceClassName.UrlProviderCache,
          OracleTraceFuncName.RemoveUrlProvider, "Remove " + providerUrl.SecureUrlConnStr + " from cache");
      return removed;
    }

    /// <summary>
    /// Traces an error the Azure change listener reported.
    /// </summary>
    internal void TraceAzureMessageError(string errorSource, string fullyQualifiedNamespace, string entityPath, string exception)
    {
      if (ProviderConfig.m_bTraceLevelPublic)
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.AzureWatcher, OracleTraceFuncName.RemoveUrlProvider,
          string.Format("source={0}; namespace={1}; entity={2}; error={3}", errorSource, fullyQualifiedNamespace, entityPath, exception));
    }
  }
}
