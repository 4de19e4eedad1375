// Stand-in for the AWS Secrets Manager client (AWSSDK.SecretsManager is not served): only the
// members the AWS plug-in (021) calls. Secrets come from the folder named by the setting
// AWS_SECRETSMANAGER_DIR: file <secretId> holds a text secret, <secretId>.bin a binary one;
// a version id or a stage other than AWSCURRENT reads <secretId>@<version or stage>.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.SecretsManager.Model;

namespace Amazon.SecretsManager
{
  public class AmazonSecretsManagerClient : IDisposable
  {
    public const string SecretsDirSetting = "AWS_SECRETSMANAGER_DIR";

    readonly AWSCredentials m_credentials;
    readonly RegionEndpoint m_region;

    public AmazonSecretsManagerClient(AWSCredentials credentials)
      : this(credentials, null)
    {
    }

    public AmazonSecretsManagerClient(AWSCredentials credentials, RegionEndpoint region)
    {
      m_credentials = credentials;
      m_region = region;
    }

    public Task<GetSecretValueResponse> GetSecretValueAsync(GetSecretValueRequest request, CancellationToken cancellationToken = default)
    {
      if (request == null || string.IsNullOrEmpty(request.SecretId))
        throw new ArgumentException("SecretId is required.");
      if (m_credentials == null)
        throw new AmazonServiceException("No AWS credentials.");
      string dir = Environment.GetEnvironmentVariable(SecretsDirSetting);
      if (string.IsNullOrEmpty(dir))
        throw new AmazonServiceException(SecretsDirSetting + " is not set.");

      string name = request.SecretId;
      string version = request.VersionId ??
        (string.IsNullOrEmpty(request.VersionStage) || request.VersionStage == "AWSCURRENT" ? null : request.VersionStage);
      if (version != null)
        name += "@" + version;

      string path = Path.Combine(dir, name);
      var response = new GetSecretValueResponse { Name = request.SecretId, VersionId = request.VersionId };
      if (File.Exists(path))
        response.SecretString = File.ReadAllText(path);
      else if (File.Exists(path + ".bin"))
        response.SecretBinary = new MemoryStream(File.ReadAllBytes(path + ".bin"));
      else
        throw new ResourceNotFoundException("Secrets Manager can't find the specified secret: " + name);
      return Task.FromResult(response);
    }

    public void Dispose()
    {
    }
  }
}
