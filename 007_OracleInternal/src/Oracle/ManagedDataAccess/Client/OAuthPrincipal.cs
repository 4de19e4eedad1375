namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The end user an end-user security context speaks for: a user name (UserName) or the end
  /// user's own access token (UserAccessToken).
  /// </summary>
  internal abstract class OAuthPrincipal
  {
  }
}
