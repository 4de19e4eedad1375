using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>
  /// Base of the addresses of remote configuration documents; ConfigName names the document
  /// (object, file or key) inside the provider's store.
  /// </summary>
  internal abstract class ConfigUrl : ProviderUrl
  {
    protected string m_configName;

    internal ConfigUrl(string userProvidedConnStr,
                       string userProvidedUrlSource,
                       OracleOpaqueString opaqueUrlOptions,
                       string configName,
                       string connKey,
                       Dictionary<string, object> authParameters,
                       UrlProviderRequestType requestType,
                       bool bFiltering,
                       bool bEnlistForChangeNotification,
                       Dictionary<string, string> changeNotificationMeta)
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, connKey, authParameters, requestType, bFiltering,
        bEnlistForChangeNotification, changeNotificationMeta)
    {
      m_configName = configName;
    }

    internal string ConfigName => m_configName;
  }
}
