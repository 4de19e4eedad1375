using System.Collections.Generic;
using OracleInternal.ConnectionPool;

namespace OracleInternal.Common
{
  /// <summary>
  /// Base of the plug-ins' change watchers: each keeps the watched addresses by the key its
  /// service's change messages name, and a message for a key drops the cached results of those
  /// addresses so the next connection reads the configuration again. Without a service-specific
  /// form, a message is the key itself and addresses are keyed by UrlProviderUniqueID.
  /// </summary>
  internal abstract class AbstractURLWatcher
  {
    protected UrlProviderCache m_cache;

    protected Dictionary<string, HashSet<ProviderUrl>> m_watchedConfigUrls = new Dictionary<string, HashSet<ProviderUrl>>();

    protected AbstractURLWatcher(UrlProviderCache cache)
    {
      m_cache = cache;
    }

    public virtual void AddProviderUrl(ProviderUrl providerUrl)
    {
      lock (m_watchedConfigUrls)
      {
        HashSet<ProviderUrl> urls;
        if (!m_watchedConfigUrls.TryGetValue(providerUrl.UrlProviderUniqueID, out urls))
          m_watchedConfigUrls[providerUrl.UrlProviderUniqueID] = urls = new HashSet<ProviderUrl>();
        urls.Add(providerUrl);
      }
    }

    public virtual bool IsProviderUrlWatched(ProviderUrl providerUrl)
    {
      lock (m_watchedConfigUrls)
      {
        HashSet<ProviderUrl> urls;
        return m_watchedConfigUrls.TryGetValue(providerUrl.UrlProviderUniqueID, out urls) && urls.Contains(providerUrl);
      }
    }

    public virtual void RemoveProviderUrl(ProviderUrl providerUrl)
    {
      lock (m_watchedConfigUrls)
      {
        HashSet<ProviderUrl> urls;
        if (m_watchedConfigUrls.TryGetValue(providerUrl.UrlProviderUniqueID, out urls) && urls.Remove(providerUrl) && urls.Count == 0)
          m_watchedConfigUrls.Remove(providerUrl.UrlProviderUniqueID);
      }
    }

    protected virtual void ProcessMessage(string message)
    {
      if (!string.IsNullOrWhiteSpace(message))
        UpdateCache(message.Trim());
    }

    /// <summary>
    /// Drops the cached results of every address watched under key.
    /// </summary>
    protected void UpdateCache(string key)
    {
      List<ProviderUrl> changed = new List<ProviderUrl>();
      lock (m_watchedConfigUrls)
      {
        HashSet<ProviderUrl> urls;
        if (m_watchedConfigUrls.TryGetValue(key, out urls))
          changed.AddRange(urls);
      }
      foreach (ProviderUrl url in changed)
        m_cache.Remove(url);
    }
  }
}
