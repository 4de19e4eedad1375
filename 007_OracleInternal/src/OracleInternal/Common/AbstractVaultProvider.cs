namespace OracleInternal.Common
{
  /// <summary>
  /// Base of the plug-ins that read one secret from a vault.
  /// </summary>
  internal abstract class AbstractVaultProvider : AbstractUrlProvider
  {
    protected AbstractVaultProvider(SecretUrl secretUrl)
      : base(secretUrl)
    {
    }

    internal SecretUrl SecretUrl => (SecretUrl)m_providerUrl;
  }
}
