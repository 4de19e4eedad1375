namespace OracleInternal.ConnectionPool
{
  using System;
  using System.Collections.Generic;
  using OracleInternal.Common;

  class CloudConfigProviderCache : Pooler<int, List<ConfigConnInfo>>
  {
    object m_lock = new object();

    public CloudConfigProviderCache(int maxCacheSize) : base(maxCacheSize, 1, PoolerItemOwnership.Shared)
    {
    }

    internal bool RemoveCloudProvider(ConfigUrl configUrl)
    {
      // Checked first without the lock so a missing key costs no locking, then checked again under
      // m_lock before the bucket is used.
      if (ContainsKey(configUrl.UrlConnStrHashKey))
      {
        lock (m_lock)
        {
          if (ContainsKey(configUrl.UrlConnStrHashKey))
          {
            List<ConfigConnInfo> cachedConnInfo = Get(configUrl.UrlConnStrHashKey);
            lock (cachedConnInfo)
            {
              //There might be multiple different URL map to the same hashed key,
              //We need to find the right match here
              foreach (ConfigConnInfo cachedConfigInfo in cachedConnInfo)
              {
                // Keys can collide, so only the entry whose ConfigUrl matches is removed; the rest
                // of the bucket stays, even when it becomes empty.
                if (cachedConfigInfo.ConfigUrl.Compare(configUrl))
                {
                  if (ProviderConfig.m_bTraceLevelPrivate)
                  {
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.ConfigProviderCache,
                      OracleTraceClassName.ConfigProviderCache, OracleTraceFuncName.RemoveConfigProvider,
                      "Remove " + configUrl.SecureUrlConnStr + " from cache");
                  }

                  // Remove from the list
                  cachedConnInfo.Remove(cachedConfigInfo);
                  // Returning right after Remove matters, since carrying on the foreach over the
                  // changed list would throw.
                  return true;
                }
              }
            }
          }
        }
      }
      return false;
    }

    internal ConfigConnInfo Get(ConnStrProviderType providerType, string userProvidedConnStr)
    {
      if (string.IsNullOrEmpty(userProvidedConnStr)) return null;

      List<ConfigConnInfo> cachedConnInfo = null;
      var hashKey = ConfigUrl.GetCachedHashKey(userProvidedConnStr);
      // The first ContainsKey runs without the lock so warm-cache lookups never contend on m_lock;
      // the second check inside the lock stops two threads from both creating a provider for a new
      // key.
      if (!ContainsKey(hashKey))
      {
        // In most cases "Read-Only First" pattern works best. But if we do have
        // a cold cache, then "Write-First" will save lot of extra writes later
        lock (m_lock)
        {
          if (!ContainsKey(hashKey))
          {
            AbstractConfigProvider configProvider;
            configProvider = MELTALINConfigProviderFactory.CreateProvider(
              providerType, userProvidedConnStr);

            if (configProvider != null)
            {
              var configConnInfo = configProvider.GetConnectionInfo();
              // Only add the connection info to the cache when pooling is on
              if (configConnInfo.Pooling)
              {
                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                  Trace.Write(OracleTraceLevel.Private, OracleTraceTag.ConfigProviderCache,
                    OracleTraceClassName.ConfigProviderCache, OracleTraceFuncName.Get,
                    "Add url=" + configProvider.ConfigUrl.SecureUrlConnStr + " to cache");
                }

                // A new bucket starts with this one entry; later URLs with the same hash key are
                // appended below.
                cachedConnInfo = new List<ConfigConnInfo>(4);
                cachedConnInfo.Add(configConnInfo);
                Put(hashKey, cachedConnInfo);
                return configConnInfo;
              }

              return configConnInfo;
            }
            else
            {
              // A null provider means the URL did not parse or names an unsupported provider type.
              throw new ArgumentException(
                OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_NOT_WELL_FORMED) + " : " +
                userProvidedConnStr);
            }
          }
          else
          {
            cachedConnInfo = Get(hashKey);
          }
        }
      }
      else
      {
        cachedConnInfo = Get(hashKey);
      }

      // We need to find the right match, if there are multiple different URL refer to the same hashed key
      // e.g: "DATA_SOURCE=mydb.example" vs "DATA_SOURCE=TCP://mydb.example"
      // may refer to the same result, but they are different URLs
      ConfigUrl configUrl = ConfigUrl.ParseUrl(providerType, userProvidedConnStr);
      // The bucket list is shared by every URL that hashes to the same key, so each lookup and
      // append happens under the list's own lock rather than m_lock.
      lock (cachedConnInfo)
      {
        foreach (var cachedConfigInfo in cachedConnInfo)
        {
          if (cachedConfigInfo.ConfigUrl.Compare(configUrl))
          {
            return cachedConfigInfo;
          }
        }

        AbstractConfigProvider configProvider;
        // Same hash key but a different URL: a provider is built for this URL and its info joins
        // the existing bucket, whatever its Pooling setting.
        configProvider = MELTALINConfigProviderFactory.CreateProvider(configUrl);
        if (configProvider != null)
        {
          var configConnInfo = configProvider.GetConnectionInfo();
          cachedConnInfo.Add(configConnInfo);
          return configConnInfo;
        }
        else
        {
          throw new ArgumentException(
            OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_NOT_WELL_FORMED) + " : " +
            userProvidedConnStr);
        }
      }
    }
  }
}
