namespace OracleInternal.Common
{
  /// <summary>
  /// A secret given inline in the configuration as base64 text.
  /// </summary>
  internal class Base64SecretInfo : ConfigSecretInfo
  {
    internal string m_base64Secret;

    internal Base64SecretInfo(string base64Secret)
      : base(SecretProviderType.Base64)
    {
      m_base64Secret = base64Secret;
    }
  }
}
