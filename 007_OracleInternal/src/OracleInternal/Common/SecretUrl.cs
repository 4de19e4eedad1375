/*
 * Abstract base for secret-store URLs: it adds the SecretId that subclasses such as GcpSecretUrl
 * supply, and forwards all construction arguments unchanged to ProviderUrl without a config name.
 */
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;

namespace OracleInternal.Common
{
  internal abstract class SecretUrl : ProviderUrl
  {
    /// <summary>
    /// GcpSecretUrl returns its full version path here.
    /// </summary>
    internal abstract string SecretId { get; }

    internal SecretUrl(string userProvidedConnStr,
                      string userProvidedUrlSource,
                      OracleOpaqueString opaqueUrlOptions,
                      string connKey,
                      Dictionary<string, object> authParameters,
                      UrlProviderRequestType requestType,
                      bool bFiltering,
                      bool bEnlistForChangeNotifications,
                      Dictionary<string, string> changeNotificationMeta
                      )
      : base(userProvidedConnStr, userProvidedUrlSource, opaqueUrlOptions, connKey, authParameters, requestType, bFiltering, bEnlistForChangeNotifications,
      changeNotificationMeta)
    {

    }
  }
}
