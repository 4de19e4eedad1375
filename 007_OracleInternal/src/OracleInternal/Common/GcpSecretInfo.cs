/*
 * Carries the name of a configuration secret from the GCP provider and tags the base with that
 * provider type.
 */
#region Using Clauses
#endregion Using Clauses

namespace OracleInternal.Common
{
  class GcpSecretInfo : ConfigSecretInfo
  {
    #region private members
    internal string m_secretName;
    #endregion

    internal GcpSecretInfo(string secretName)
    : base(SecretProviderType.GCP)
    {
      m_secretName = secretName;
    }
  }
}
