using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>
  /// A password read from a vault secret.
  /// </summary>
  internal class VaultPasswInfo : UrlProviderInfo
  {
    internal OracleOpaqueString m_opaquePassw;

    internal VaultPasswInfo(AbstractUrlProvider urlProvider, OracleOpaqueString opaquePassw)
      : base(urlProvider)
    {
      m_opaquePassw = opaquePassw;
    }

    internal OracleOpaqueString Passw => m_opaquePassw;
  }
}
