namespace OracleInternal.Common
{
  /// <summary>
  /// Base of the descriptions of a secret a configuration refers to; the provider type says which
  /// vault plug-in reads it.
  /// </summary>
  internal abstract class ConfigSecretInfo
  {
    internal SecretProviderType m_providerType;

    protected ConfigSecretInfo(SecretProviderType providerType)
    {
      m_providerType = providerType;
    }

    internal SecretProviderType ProviderType => m_providerType;
  }
}
