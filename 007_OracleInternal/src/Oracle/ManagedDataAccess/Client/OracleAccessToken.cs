using System;
using System.Text;
using System.Text.Json;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// An OAuth2 / IAM database access token (a JWT). Its expiry is read from the token's "exp" claim.
  /// </summary>
  public sealed class OracleAccessToken
  {
    internal OracleOpaqueString m_opaqueDBToken;
    internal OracleOpaqueString m_opaquePrivateKey;
    internal DateTime m_dbExpTimeInUTC = DateTime.MaxValue;

    // How the token was obtained, and whether the driver made it for itself (not the application).
    internal OracleTokenAuth m_tokenAuth = OracleTokenAuth.OAuth;
    internal bool m_bCreatedForInternalUse;
    internal bool m_bTimerStarted;

    /// <summary>From now on the token counts toward its refresh: an expired token is fetched again at the next open.</summary>
    internal void StartTokenRefreshTimer()
    {
      m_bTimerStarted = true;
    }

    public OracleAccessToken(char[] token)
      : this(token, null)
    {
    }

    public OracleAccessToken(char[] token, char[] privateKey)
    {
      if (token == null || token.Length == 0)
        throw new ArgumentNullException("token");
      m_opaqueDBToken = OracleOpaqueString.NewOracleOpaqueString(token);
      m_opaqueDBToken.MakeReadOnly();
      if (privateKey != null)
        m_opaquePrivateKey = OracleOpaqueString.NewOracleOpaqueString(privateKey);
      m_dbExpTimeInUTC = ReadExpiry(m_opaqueDBToken.GetString());
    }

    /// <summary>
    /// A token a plug-in got from its identity service, expiring when the service says.
    /// </summary>
    internal OracleAccessToken(string token, DateTimeOffset expiresOn)
      : this(token == null ? null : token.ToCharArray())
    {
      m_dbExpTimeInUTC = expiresOn.UtcDateTime;
    }

    internal bool IsExpired
    {
      get { return DateTime.UtcNow >= m_dbExpTimeInUTC; }
    }

    /// <summary>
    /// Throws when the token has expired: the database token (bDbToken) or the end user's token.
    /// </summary>
    internal void CheckExpiryForDeepSecToken(bool bDbToken)
    {
      if (IsExpired)
        throw new OracleException(bDbToken ? ResourceStringConstants.INVALID_DATABASE_ACCESS_TOKEN
            : ResourceStringConstants.INVALID_END_USER_TOKEN, string.Empty, string.Empty,
          OracleStringResourceManager.GetErrorMesgWithErrCode(bDbToken ? ResourceStringConstants.INVALID_DATABASE_ACCESS_TOKEN
            : ResourceStringConstants.INVALID_END_USER_TOKEN));
    }

    // The payload is the second dot-separated, base64url-encoded part of a JWT.
    static DateTime ReadExpiry(string token)
    {
      string[] parts = token.Split('.');
      if (parts.Length < 2)
        return DateTime.MaxValue;
      try
      {
        string b64 = parts[1].Replace('-', '+').Replace('_', '/');
        b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
        using (JsonDocument doc = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(b64))))
        {
          JsonElement exp;
          if (doc.RootElement.TryGetProperty("exp", out exp) && exp.ValueKind == JsonValueKind.Number)
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(exp.GetInt64());
        }
      }
      catch (FormatException) { }
      catch (JsonException) { }
      return DateTime.MaxValue;
    }
  }
}
