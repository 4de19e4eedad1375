/*
 * Fetches secret text from the OCI Secrets service. GetSecret picks the credentials, either built
 * from the secret's own auth options or taken from the already resolved cloud authentication, then
 * blocks on GetSecretContentAsync. That method builds the bundle request by version or by stage,
 * points the client at the region, and turns the returned Base64 content back into a string. Any
 * failure along the way reaches the caller as one OracleException naming the secret OCID.
 */
namespace Oracle.ManagedDataAccess.Oci
{
  using System;
  using System.Text;
  using System.Collections.Generic;
  using global::Oci.Common;
  using global::Oci.SecretsService;
  using global::Oci.SecretsService.Models;
  using global::Oci.SecretsService.Requests;
  using global::Oci.Common.Auth;
  using System.Threading.Tasks;
  using OracleInternal.Common;
  using OracleInternal.UrlCommon;
  using Oracle.ManagedDataAccess.Client;
  using Org.BouncyCastle.Crypto.Parameters;
  using System.Security;

  internal class OciSecret : CommonConfigSecret
  {

    internal const string STAGE_PENDING = "PENDING";
    internal const string STAGE_DEPRECIATED = "DEPRECATED";

    internal const string STAGE_LATEST = "LATEST";
    internal const string STAGE_PREVIOUS = "PREVIOUS";
    internal const string STAGE_CURRENT = "CURRENT";

    /// <summary>
    /// Matching is case-insensitive because the input is upper-cased first: "latest" becomes LATEST
    /// and maps to Latest. A null, blank or unrecognised stage such as "newest" gets Current.
    /// </summary>
    private static GetSecretBundleRequest.StageEnum GetStageEnum(string stage)
    {

      if (String.IsNullOrWhiteSpace(stage))
      {
        return GetSecretBundleRequest.StageEnum.Current;
      }

      stage = stage.ToUpperInvariant();

      switch (stage)
      {
        case (STAGE_PENDING):
          return GetSecretBundleRequest.StageEnum.Pending;
        case (STAGE_DEPRECIATED):
          return GetSecretBundleRequest.StageEnum.Deprecated;
        case (STAGE_LATEST):
          return GetSecretBundleRequest.StageEnum.Latest;
        case (STAGE_PREVIOUS):
          return GetSecretBundleRequest.StageEnum.Previous;
        case (STAGE_CURRENT):
          return GetSecretBundleRequest.StageEnum.Current;
        default:
          return GetSecretBundleRequest.StageEnum.Current;
      }
    }

    /// <summary>
    /// Any input that parses as Base64 is decoded and read as UTF-8, so "YWJj" yields "abc". Input
    /// that fails to parse makes FromBase64String throw, and the text is returned unchanged.
    /// </summary>
    private static Task<String> GetSecretContentFromResponse(String secretStr )
    {
       
      byte[] content = null;
      string oRetVal;
      bool bIsBinary = false;

      try
      {
        content = System.Convert.FromBase64String(secretStr);
        bIsBinary = true;
      }
      catch
      {
        bIsBinary = false;
      }

      if (bIsBinary && content != null)
      {
        oRetVal = Encoding.UTF8.GetString(content);
      }
      else
      {
        oRetVal = secretStr;
      }
      return Task.FromResult(oRetVal);
    }

    internal async static Task<String> GetSecretContentAsync(OciUrlAuth auth, string regionName, string secretOcid, string versionNumberStr, string stageStr)
    {

      new ClientConfiguration();

      // Use the stage option if no version is provided.
      GetSecretBundleRequest.StageEnum stageEnum = GetStageEnum(stageStr);
      GetSecretBundleRequest request = new GetSecretBundleRequest
      {
        SecretId = secretOcid
      };

      // Set only when the version string parses as an Int32, so "3" requests version 3 and no
      // stage. Input like "v3", or a blank string, leaves it false and the stage is sent instead.
      bool bStageInUse = false;

      if (!String.IsNullOrWhiteSpace(versionNumberStr))
      {
        bStageInUse = Int32.TryParse(versionNumberStr, out int iVersionNumber);
        if (bStageInUse)
        {
          request.VersionNumber = iVersionNumber;
        }
      }

      if (!bStageInUse)
      {
        // Version takes precedence over stage.
        request.Stage = stageEnum;
      }

      var secretClient = new SecretsClient(auth.AuthenticationProvider, null);
      if (!String.IsNullOrWhiteSpace(regionName))
      {
        // A region the client rejects is only traced, never rethrown, so the call goes ahead with
        // the region the client already has.
        try
        {
          secretClient.SetRegion(regionName);
        }
        catch (Exception e)
        {
          //Trace exceptions
          if (ProviderConfig.m_bTraceLevelPrivate)
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Config, OracleTraceClassName.OciSecret, OracleTraceFuncName.GetSecretContent, "Not able to set region name in SecretClient.  Use the region specified in the authentication. " + Environment.NewLine + "Exception message = " + e.Message);
        }
      }
      var response = (await secretClient.GetSecretBundle(request)); ;
      // The cast expects Base64 content details; any other content type raises
      // InvalidCastException, which GetSecret wraps like every other failure.
      Base64SecretBundleContentDetails secretDetails = ((Base64SecretBundleContentDetails)response.SecretBundle.SecretBundleContent);
      return GetSecretContentFromResponse(secretDetails.Content).GetAwaiter().GetResult();

    }

    internal static string GetSecret(ConfigSecretInfo secretInfo)
    {
      OciSecretInfo ociSecretInfo = (OciSecretInfo)secretInfo;

      try
      {
        OciUrlAuth auth = null;
        // Per-secret auth options build new credentials using the secret's region; without them
        // the cloud authentication resolved earlier is reused as is.
        if (ociSecretInfo.m_authOptions != null )
        {
          auth = (OciUrlAuth) OciUrlAuth.GetAuthentication((Dictionary<string, object>)ociSecretInfo.m_authOptions, ociSecretInfo.m_regionName);
        }
        else
        {
          auth = ((OciUrlAuth)ociSecretInfo.CloudAuthentication);
        }

        // Blocking with GetAwaiter().GetResult() rethrows the original exception instead of an
        // AggregateException, so the catch below wraps the real cause.
        var awaiter = GetSecretContentAsync(auth, ociSecretInfo.m_regionName, ociSecretInfo.m_secretOcid, ociSecretInfo.m_versionNumberStr, ociSecretInfo.m_stageStr).GetAwaiter();
        return awaiter.GetResult();
      }
      catch (Exception e)
      {
        throw new OracleException(ResourceStringConstants.CONFIG_INVALID_SECRET, OracleTraceClassName.OciSecret.ToString(), OracleTraceFuncName.GetSecret.ToString(), OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_SECRET, ((SecretProviderType.OCI).ToString()), ociSecretInfo.m_secretOcid), e);
      }
    }
  }
}
