// Stand-in for the AWS Secrets Manager request/response model (AWSSDK.SecretsManager is not
// served): the members the AWS plug-in (021) uses.
using System.IO;
using Amazon.Runtime;

namespace Amazon.SecretsManager.Model
{
  public class GetSecretValueRequest
  {
    public string SecretId { get; set; }
    public string VersionId { get; set; }
    public string VersionStage { get; set; }
  }

  public class GetSecretValueResponse
  {
    public string Name { get; set; }
    public string VersionId { get; set; }
    public string SecretString { get; set; }
    public MemoryStream SecretBinary { get; set; }
  }

  public class ResourceNotFoundException : AmazonServiceException
  {
    public ResourceNotFoundException(string message) : base(message)
    {
    }
  }
}
