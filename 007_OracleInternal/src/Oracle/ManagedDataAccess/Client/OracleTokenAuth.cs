namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>How a connection gets its database access token, if it uses one.</summary>
  public enum OracleTokenAuth
  {
    None = 0,
    Disabled,
    OAuth,
    OciToken,
    OciApiKey,
    OciInstancePrincipal,
    OciResourcePrincipal,
    OciDelegationToken,
    OciInteractive,
    OciDefault,
    AzureServicePrincipal,
    AzureManagedIdentity,
    AzureInteractive,
    AzureDeviceCode,
    AzureDefault
  }
}
