namespace OracleInternal.Common
{
  /// <summary>
  /// Base of the plug-ins that read a configuration document (connect descriptor, password,
  /// wallet settings) from a remote store.
  /// </summary>
  internal abstract class AbstractConfigProvider : AbstractUrlProvider
  {
    protected AbstractConfigProvider(ConfigUrl configUrl)
      : base(configUrl)
    {
    }

    internal ConfigUrl ConfigUrl => (ConfigUrl)m_providerUrl;
  }
}
