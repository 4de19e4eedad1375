/*
 * Resolves a secret URL through AWS Secrets Manager. GetAuthentication builds AWS authentication
 * from the URL's auth parameters and region. Both lookups cast SecretUrl to AwsSecretUrl and
 * UrlAuthentication to AwsUrlAuth, so they need those types. GetConnectionInfo passes the secret
 * text, with its id and filtering setting, to the GetConnectionInfo overload; GetSecretInfo keeps
 * the secret opaque inside a VaultPasswInfo.
 */
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.UrlCommon;

namespace Oracle.ManagedDataAccess.Aws
{
  internal class AwsVaultProvider : CommonVaultProvider
  {
    internal AwsVaultProvider (SecretUrl secretUrl) : base (secretUrl)
    {
    }

    protected override UrlAuth GetAuthentication()
    {
      return AwsUrlAuth.GetAuthentication(
        SecretUrl.AuthParameters, 
        ((AwsSecretUrl) SecretUrl).RegionName);
    }

    internal override UrlProviderInfo GetConnectionInfo ()
    {
      AwsSecretUrl secretUrl = (AwsSecretUrl) SecretUrl;
      string strSecret = AwsSecret.GetSecretString((AwsUrlAuth) UrlAuthentication,
        secretUrl.SecretId, secretUrl.VersionId, secretUrl.VersionStage);

      return GetConnectionInfo (this, strSecret, secretUrl.SecretId, 
        SecretUrl.RemoteConfigurationFiltering);
    }

    internal override UrlProviderInfo GetSecretInfo ()
    {
      AwsSecretUrl secretUrl = (AwsSecretUrl) SecretUrl;
      OracleOpaqueString oracleString = AwsSecret.GetSecretOpaqueString(
        (AwsUrlAuth) UrlAuthentication,
        secretUrl.SecretId, secretUrl.VersionId, secretUrl.VersionStage);

      return new VaultPasswInfo (this, oracleString);
    }
  }
}
