using System.Collections.Generic;

namespace OracleInternal.Common
{
  /// <summary>
  /// A secret of an OCI vault by OCID, with an optional version number or stage, and the
  /// authentication options given with it or the authentication of the configuration it was
  /// found in. The region is the one the OCID names.
  /// </summary>
  internal class OciSecretInfo : ConfigSecretInfo
  {
    internal Dictionary<string, object> m_authOptions;
    internal UrlAuth m_ociAuth;
    internal string m_secretOcid;
    internal string m_versionNumberStr;
    internal string m_stageStr;
    internal string m_regionName;

    /// <summary>
    /// The region part of an OCID (ocid1.&lt;type&gt;.&lt;realm&gt;.&lt;region&gt;.&lt;id&gt;), or null.
    /// </summary>
    internal static string GetRegionFromOcid(string ocid)
    {
      string[] parts = (ocid ?? string.Empty).Split('.');
      return parts.Length >= 5 && parts[3].Length > 0 ? parts[3] : null;
    }

    internal OciSecretInfo(string secretOcid, string versionNumber, string stage)
      : base(SecretProviderType.OCI)
    {
      m_secretOcid = secretOcid;
      m_versionNumberStr = versionNumber;
      m_stageStr = stage;
      m_regionName = GetRegionFromOcid(secretOcid);
    }

    internal OciSecretInfo(Dictionary<string, object> authOptions, string secretOcid, string versionNumber, string stage)
      : this(secretOcid, versionNumber, stage)
    {
      m_authOptions = authOptions;
    }

    internal OciSecretInfo(UrlAuth urlAuth, string secretOcid, string versionNumber, string stage)
      : this(secretOcid, versionNumber, stage)
    {
      m_ociAuth = urlAuth;
    }

    internal UrlAuth CloudAuthentication => m_ociAuth;
  }
}
