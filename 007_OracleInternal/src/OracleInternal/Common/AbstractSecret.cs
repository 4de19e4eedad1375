using System;

namespace OracleInternal.Common
{
  /// <summary>
  /// Base of the classes that read a secret a configuration refers to with a JSON password object
  /// { "type": ..., "value": ... }. The type names the store.
  /// </summary>
  internal abstract class AbstractSecret
  {
    /// <summary>
    /// The store a password object's "type" names; unknown or missing types give Null.
    /// </summary>
    internal static SecretProviderType GetProviderType(string type)
    {
      switch ((type ?? string.Empty).Trim().ToUpperInvariant())
      {
        case "AZURE":
        case "AZUREVAULT":
        case "AZUREKEYVAULT":
          return SecretProviderType.Azure;
        case "OCI":
        case "OCIVAULT":
          return SecretProviderType.OCI;
        case "AWS":
        case "AWSSECRETSMANAGER":
          return SecretProviderType.AWS;
        case "GCP":
        case "GCPSECRETMANAGER":
          return SecretProviderType.GCP;
        case "BASE64":
          return SecretProviderType.Base64;
        default:
          return SecretProviderType.Null;
      }
    }
  }
}
