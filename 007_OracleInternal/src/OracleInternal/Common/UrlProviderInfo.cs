namespace OracleInternal.Common
{
  /// <summary>
  /// Base of what a provider returns for an address: connection information or a secret.
  /// </summary>
  internal abstract class UrlProviderInfo
  {
    protected AbstractUrlProvider m_urlProvider;

    protected UrlProviderInfo(AbstractUrlProvider urlProvider)
    {
      m_urlProvider = urlProvider;
    }

    internal AbstractUrlProvider UrlProvider => m_urlProvider;

    internal ProviderUrl ProviderUrl => m_urlProvider.ProviderUrl;

    internal string SecureUrlConnStr => m_urlProvider.ProviderUrl.SecureUrlConnStr;
  }
}
