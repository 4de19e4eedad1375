/*
 * Fetches a secret from AWS Secrets Manager and returns it as a plain string or as an
 * OracleOpaqueString. GetSecret chooses the authentication and calls GetSecretString.
 * GetSecretString and GetSecretOpaqueString both block on GetSecretResponseAsync, which sends one
 * GetSecretValue request, and then pass the response to DecodeSecret. That yields either a string
 * or a char array, which the callers zero once the result is built. Request failures and null
 * responses become an OracleException with CONFIG_INVALID_SECRET naming the secret id.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using OracleInternal.Common;
using OracleInternal.UrlCommon;
using Amazon.SecretsManager;
using Amazon.SecretsManager.Model;

using System.Runtime.CompilerServices;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Aws
{
  internal class AwsSecret : CommonConfigSecret
  {
    internal static string GetSecretString (AwsUrlAuth awsUrlAuth,
      string secretId, string versionId, string versionStage)
    {
      // GetAwaiter().GetResult() blocks the caller and rethrows the OracleException from
      // GetSecretResponseAsync directly, rather than inside an AggregateException.
      GetSecretValueResponse response = GetSecretResponseAsync (awsUrlAuth, secretId,
        versionId, versionStage).GetAwaiter ().GetResult ();

      if (response != null)
      {
        char[] chSecret = null;
        try
        {
          DecodeSecret (response, out string strSecret, out chSecret);
          // new string(chSecret) copies the characters, so the returned string survives the array
          // being cleared in finally, which runs on both return and exception.
          return strSecret != null? strSecret : new string (chSecret);
        }
        finally
        {
          if (chSecret != null)
          {
            Array.Clear (chSecret, 0, chSecret.Length);
          }
        }
      }
      else
      {
        throw new OracleException (ResourceStringConstants.CONFIG_INVALID_SECRET,
          nameof(AwsSecret),
          OracleTraceFuncName.GetConnectionInfo.ToString(),
          OracleStringResourceManager.GetErrorMesg (
            ResourceStringConstants.CONFIG_INVALID_SECRET,
            SecretProviderType.AWS.ToString(), secretId),
          -1);
      }
    }

    internal static OracleOpaqueString GetSecretOpaqueString(AwsUrlAuth awsUrlAuth,
      string secretId, string versionId, string versionStage) 
    {
      GetSecretValueResponse response = GetSecretResponseAsync (awsUrlAuth, secretId, 
        versionId, versionStage).GetAwaiter ().GetResult ();

      if (response != null)
      {
        char[] chSecret = null;
        try
        {
          DecodeSecret (response, out string strSecret, out chSecret);
          // Binary secrets are passed as the char array, which finally zeroes after the opaque
          // string has been created.
          return strSecret != null? 
            OracleOpaqueString.NewOracleOpaqueString(strSecret) :
            OracleOpaqueString.NewOracleOpaqueString(chSecret);
        }
        finally
        {
          if (chSecret != null)
          {
            Array.Clear (chSecret, 0, chSecret.Length);
          }
        }
      }
      else
      {
        throw new OracleException (ResourceStringConstants.CONFIG_INVALID_SECRET,
          nameof(AwsSecret),
          OracleTraceFuncName.GetConnectionInfo.ToString(),
          OracleStringResourceManager.GetErrorMesg (
            ResourceStringConstants.CONFIG_INVALID_SECRET,
            SecretProviderType.AWS.ToString(), secretId),
          -1);
      }
    }

    private static async Task<GetSecretValueResponse> GetSecretResponseAsync(
      AwsUrlAuth awsUrlAuth,
      string secretId, 
      string versionId, 
      string versionStage)
    {
      try
      {
        // A null Region leaves region selection to the SDK defaults; a new client is made on each
        // call.
        var client = awsUrlAuth.Region == null
                   ? new AmazonSecretsManagerClient (awsUrlAuth.Credentials)
                   : new AmazonSecretsManagerClient (awsUrlAuth.Credentials,
                                                     awsUrlAuth.Region);

        var request  = new GetSecretValueRequest
        {
          SecretId     = secretId,
          VersionId    = versionId,
          VersionStage = versionStage 
        };

        // ConfigureAwait(false) keeps the continuation off the caller's synchronization context;
        // without it, callers that block on this task could deadlock on a single-threaded context.
        return await client.GetSecretValueAsync (request).ConfigureAwait (false);
      }
      catch (Exception e)
      {
        // Any failure, from client construction or from the request, is rewrapped with the
        // original kept as the inner exception.
        throw new OracleException (ResourceStringConstants.CONFIG_INVALID_SECRET,
          nameof(AwsSecret),
          OracleTraceFuncName.GetConnectionInfo.ToString(),
          OracleStringResourceManager.GetErrorMesg (
            ResourceStringConstants.CONFIG_INVALID_SECRET,
            SecretProviderType.AWS.ToString(), secretId),
          e);
      }
    }

    internal static string GetSecret (ConfigSecretInfo secretInfo)
    {
      // The cast is outside the try, so a non-AWS info object fails with InvalidCastException
      // rather than OracleException.
      AwsSecretInfo info = (AwsSecretInfo) secretInfo;

      try
      {
        AwsUrlAuth awsUrlAuthentication = null;
        // Explicit auth options build fresh authentication for the info's region; otherwise the
        // authentication already held by the info is reused.
        if (info.m_authOptions != null)
        {
          awsUrlAuthentication  = (AwsUrlAuth) 
            AwsUrlAuth.GetAuthentication (info.m_authOptions, info.RegionName);
        }
        else
        {
          awsUrlAuthentication  = (AwsUrlAuth) info.CloudAuthentication;
        }
        return GetSecretString (awsUrlAuthentication, info.m_secretId, 
          info.m_versionId, info.m_versionStage);
      }
      catch (Exception e)
      {
        // OracleExceptions from GetSecretString are wrapped once more and tagged with GetSecret as
        // the trace function.
        throw new OracleException (ResourceStringConstants.CONFIG_INVALID_SECRET,
          OracleTraceClassName.AbstractUrlProvider.ToString(),
          OracleTraceFuncName.GetSecret.ToString(),
          OracleStringResourceManager.GetErrorMesg (
            ResourceStringConstants.CONFIG_INVALID_SECRET,
            SecretProviderType.AWS.ToString(), info.m_secretId),
          e);
      }
    }

    internal static void DecodeSecret (GetSecretValueResponse response,
                                       out string secretString, out char[] secretChars)
    {
    // Decrypted secret using the associated KMS CMK
    // Depending on whether the secret was a string or binary, one of these fields will be populated
      secretString = null;
      secretChars = null;

      // Exactly one output is set: the text secret, the decoded binary secret, or an empty string
      // when the response has neither.
      if (response.SecretString != null)
      {
        secretString = response.SecretString;
      }
      // Result is base64 encoded binary, return it as char array
      else if (response.SecretBinary != null)
      {
        StreamReader reader = new StreamReader (response.SecretBinary);
        // The binary stream is read as text, Base64-decoded, then UTF-8 decoded; for example,
        // stream content YWJj gives bytes 61 62 63 and the chars abc.
        secretChars = Encoding.UTF8.GetChars (Convert.FromBase64String (reader.ReadToEnd ()));
      }
      else
      {
        secretString = string.Empty;
      }
    }
  }
}
