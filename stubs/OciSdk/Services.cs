// Stand-in for the OCI SDK's service clients the OCI plug-in (025) calls: Object Storage and Vault
// secrets are read from the local folder named by OCI_LOCAL_DIR (objectstorage/<namespace>/<bucket>/
// <object>; secrets/<secret ocid>, or <ocid>@<version number or stage>); the identity data plane
// (a sign-in service) issues an unsigned token for the requested scope and public key; the
// tenancy name comes from identity/tenancies/<tenancy ocid>.
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Oci.Common;
using Oci.Common.Auth;

namespace Oci.ObjectstorageService.Requests
{
  public class GetObjectRequest
  {
    public string NamespaceName { get; set; }
    public string BucketName { get; set; }
    public string ObjectName { get; set; }
  }
}

namespace Oci.ObjectstorageService.Responses
{
  public class GetObjectResponse
  {
    public Stream InputStream { get; set; }
  }
}

namespace Oci.ObjectstorageService
{
  using Oci.ObjectstorageService.Requests;
  using Oci.ObjectstorageService.Responses;

  public class ObjectStorageClient : ClientBase
  {
    public ObjectStorageClient(IBasicAuthenticationDetailsProvider authenticationDetailsProvider, ClientConfiguration clientConfiguration = null)
      : base(authenticationDetailsProvider, clientConfiguration)
    {
    }

    public Task<GetObjectResponse> GetObject(GetObjectRequest getObjectRequest)
    {
      string path = LocalPath("objectstorage", getObjectRequest.NamespaceName, getObjectRequest.BucketName, getObjectRequest.ObjectName);
      if (!File.Exists(path))
        throw new OciException(404, "ObjectNotFound", "The object '" + getObjectRequest.ObjectName + "' was not found in the bucket '" + getObjectRequest.BucketName + "'");
      // The whole object is read into memory, and the response carries none of the headers the
      // service returns, such as the ETag or content length.
      return Task.FromResult(new GetObjectResponse { InputStream = new MemoryStream(File.ReadAllBytes(path)) });
    }
  }
}

namespace Oci.SecretsService.Models
{
  public abstract class SecretBundleContentDetails
  {
  }

  public class Base64SecretBundleContentDetails : SecretBundleContentDetails
  {
    public string Content { get; set; }
  }

  public class SecretBundle
  {
    public string SecretId { get; set; }
    public long? VersionNumber { get; set; }
    public SecretBundleContentDetails SecretBundleContent { get; set; }
  }
}

namespace Oci.SecretsService.Requests
{
  public class GetSecretBundleRequest
  {
    public enum StageEnum
    {
      Current,
      Pending,
      Latest,
      Previous,
      Deprecated
    }

    public string SecretId { get; set; }
    public long? VersionNumber { get; set; }
    public StageEnum? Stage { get; set; }
  }
}

namespace Oci.SecretsService.Responses
{
  public class GetSecretBundleResponse
  {
    public Oci.SecretsService.Models.SecretBundle SecretBundle { get; set; }
  }
}

namespace Oci.SecretsService
{
  using Oci.SecretsService.Models;
  using Oci.SecretsService.Requests;
  using Oci.SecretsService.Responses;

  public class SecretsClient : ClientBase
  {
    public SecretsClient(IBasicAuthenticationDetailsProvider authenticationDetailsProvider, ClientConfiguration clientConfiguration = null)
      : base(authenticationDetailsProvider, clientConfiguration)
    {
    }

    /// <summary>The service returns the secret content base64-encoded.</summary>
    public Task<GetSecretBundleResponse> GetSecretBundle(GetSecretBundleRequest getSecretBundleRequest)
    {
      string name = getSecretBundleRequest.SecretId;
      if (getSecretBundleRequest.VersionNumber != null)
        name += "@" + getSecretBundleRequest.VersionNumber;
      else if (getSecretBundleRequest.Stage != null && getSecretBundleRequest.Stage != GetSecretBundleRequest.StageEnum.Current)
        name += "@" + getSecretBundleRequest.Stage.ToString().ToUpperInvariant();
      string path = LocalPath("secrets", name);
      if (!File.Exists(path))
        throw new OciException(404, "NotAuthorizedOrNotFound", "Secret " + name + " not found");
      // The bundle echoes the request's VersionNumber, so it is null when the secret is asked for
      // by stage or as current, whereas the service reports the number of the version it returned.
      return Task.FromResult(new GetSecretBundleResponse
      {
        SecretBundle = new SecretBundle
        {
          SecretId = getSecretBundleRequest.SecretId,
          VersionNumber = getSecretBundleRequest.VersionNumber,
          SecretBundleContent = new Base64SecretBundleContentDetails { Content = Convert.ToBase64String(File.ReadAllBytes(path)) }
        }
      });
    }
  }
}

namespace Oci.IdentitydataplaneService.Models
{
  public class GenerateScopedAccessTokenDetails
  {
    public string Scope { get; set; }
    public string PublicKey { get; set; }
  }

  public class SecurityToken
  {
    public string Token { get; set; }
  }
}

namespace Oci.IdentitydataplaneService.Requests
{
  public class GenerateScopedAccessTokenRequest
  {
    public Oci.IdentitydataplaneService.Models.GenerateScopedAccessTokenDetails GenerateScopedAccessTokenDetails { get; set; }
  }
}

namespace Oci.IdentitydataplaneService.Responses
{
  public class GenerateScopedAccessTokenResponse
  {
    public Oci.IdentitydataplaneService.Models.SecurityToken SecurityToken { get; set; }
  }
}

namespace Oci.IdentitydataplaneService
{
  using Oci.IdentitydataplaneService.Models;
  using Oci.IdentitydataplaneService.Requests;
  using Oci.IdentitydataplaneService.Responses;

  /// <summary>
  /// The token service is a sign-in service: this stand-in issues an unsigned JWT naming the caller
  /// (its key id), the requested scope and public key, valid for one hour.
  /// </summary>
  public class DataplaneClient : ClientBase
  {
    public DataplaneClient(IBasicAuthenticationDetailsProvider provider, ClientConfiguration clientConfiguration = null)
      : base(provider, clientConfiguration)
    {
    }

    public Task<GenerateScopedAccessTokenResponse> GenerateScopedAccessToken(GenerateScopedAccessTokenRequest request)
    {
      GenerateScopedAccessTokenDetails details = request.GenerateScopedAccessTokenDetails;
      if (details == null || string.IsNullOrEmpty(details.Scope) || string.IsNullOrEmpty(details.PublicKey))
        throw new OciException(400, "InvalidParameter", "scope and publicKey are required");
      if (Provider.GetPrivateKey() == null)
        throw new OciException(401, "NotAuthenticated", "The request is not signed.");
      string header = B64(JsonSerializer.Serialize(new { alg = "none", typ = "JWT" }));
      string payload = B64(JsonSerializer.Serialize(new
      {
        sub = Provider.KeyId,
        scope = details.Scope,
        jwk = details.PublicKey,
        exp = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds()
      }));
      return Task.FromResult(new GenerateScopedAccessTokenResponse { SecurityToken = new SecurityToken { Token = header + "." + payload + "." } });
    }

    static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
  }
}

namespace Oci.IdentityService.Models
{
  public class Tenancy
  {
    public string Id { get; set; }
    public string Name { get; set; }
  }
}

namespace Oci.IdentityService.Requests
{
  public class GetTenancyRequest
  {
    public string TenancyId { get; set; }
  }
}

namespace Oci.IdentityService.Responses
{
  public class GetTenancyResponse
  {
    public Oci.IdentityService.Models.Tenancy Tenancy { get; set; }
  }
}

namespace Oci.IdentityService
{
  using Oci.IdentityService.Models;
  using Oci.IdentityService.Requests;
  using Oci.IdentityService.Responses;

  public class IdentityClient : ClientBase
  {
    public IdentityClient(IBasicAuthenticationDetailsProvider authenticationDetailsProvider, ClientConfiguration clientConfiguration = null)
      : base(authenticationDetailsProvider, clientConfiguration)
    {
    }

    public Task<GetTenancyResponse> GetTenancy(GetTenancyRequest getTenancyRequest)
    {
      string path = LocalPath("identity", "tenancies", getTenancyRequest.TenancyId);
      if (!File.Exists(path))
        throw new OciException(404, "NotAuthorizedOrNotFound", "Tenancy " + getTenancyRequest.TenancyId + " not found");
      // Only Id and Name are filled, Name being the trimmed text of the file; the service's
      // tenancy also carries a description and other fields.
      return Task.FromResult(new GetTenancyResponse { Tenancy = new Tenancy { Id = getTenancyRequest.TenancyId, Name = File.ReadAllText(path).Trim() } });
    }
  }
}
