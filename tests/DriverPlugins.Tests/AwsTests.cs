/*
 * Runs the AWS configuration provider and watcher against local HTTP servers. The S3 server
 * answers from m_objects by request path. Secrets are files under their ids in a temporary
 * directory named by AWS_SECRETSMANAGER_DIR. EnvScope points the clients at both for the life of
 * one test. ReadConfig loads the provider class by name from the AWS plugin assembly and returns
 * the connection info it builds. The SQS tests add a second server that answers receive and delete
 * calls, put the provider info in a UrlProviderCache, and wait for an AwsWatcher to drop the
 * cached entry once a change event arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using Xunit;

namespace DriverPlugins.Tests
{
  /// <summary>
  /// 021: configuration from an S3 object (the S3 client pointed at a local endpoint by
  /// AWS_ENDPOINT_URL_S3), passwords from Secrets Manager (stand-in reading AWS_SECRETSMANAGER_DIR).
  /// </summary>
  [Collection("env")]
  public class AwsTests : IDisposable
  {
    /// <summary>
    /// Appended to the query of every URL. The first test checks that the signature header names
    /// the access key given here.
    /// </summary>
    const string Auth = "AWS_REGION=us-east-1&AWS_ACCESS_KEY_ID=AKIDLOCAL&AWS_SECRET_ACCESS_KEY=secretlocal";

    /// <summary>
    /// Object bodies keyed by request path, bucket first. A path with no entry gets a NoSuchKey 404
    /// from the server.
    /// </summary>
    readonly Dictionary<string, string> m_objects = new Dictionary<string, string>();
    readonly LocalHttpServer m_s3;
    readonly string m_secrets = Directory.CreateTempSubdirectory("awssm").FullName;
    readonly EnvScope m_env;

    public AwsTests()
    {
      m_s3 = new LocalHttpServer(r => m_objects.TryGetValue(r.Path, out string body)
        ? (200, "application/json", Encoding.UTF8.GetBytes(body))
        : (404, "application/xml", Encoding.UTF8.GetBytes("<Error><Code>NoSuchKey</Code><Message>The specified key does not exist.</Message></Error>")));
      // Set before any provider runs. Dispose restores the environment first, then stops the
      // server and deletes the secrets directory.
      m_env = new EnvScope().Set("AWS_ENDPOINT_URL_S3", m_s3.Url).Set("AWS_SECRETSMANAGER_DIR", m_secrets);
    }

    public void Dispose()
    {
      m_env.Dispose();
      m_s3.Dispose();
      Directory.Delete(m_secrets, true);
    }

    static UrlConnInfo ReadConfig(string url)
    {
      ConfigUrl configUrl = AwsConfigUrl.Parse(url, UrlProviderRequestType.ConnectInfo, true);
      // The provider is reached through ConfigProviderDependenciesFactory and a Lazy assembly load
      // rather than a direct type reference, so the plugin assembly has to load by name.
      ConstructorInfo ctor = ConfigProviderDependenciesFactory.GetConfigProvider(
        new Lazy<Assembly>(() => Assembly.Load("Oracle.ManagedDataAccess.Aws")), "Oracle.ManagedDataAccess.Aws.AwsConfigProvider");
      var provider = (AbstractConfigProvider)ctor.Invoke(new object[] { configUrl });
      return (UrlConnInfo)provider.GetConnectionInfo();
    }

    void PutSecret(string id, string value)
    {
      // An id containing a slash becomes nested directories: an id "a/b" is stored as file b under
      // directory a.
      string path = Path.Combine(m_secrets, id);
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      File.WriteAllText(path, value);
    }

    [Fact]
    public void S3ConfigWithSecretsManagerPasswordGivesConnectionAttributes()
    {
      m_objects["/mybucket/cfg/db.json"] = @"{ ""connect_descriptor"": ""dbhost:1521/orclpdb"", ""user"": ""scott"",
        ""password"": { ""type"": ""awssecretsmanager"", ""value"": ""prod/scott"" } }";
      PutSecret("prod/scott", "tiger");

      UrlConnInfo info = ReadConfig("config-awss3://s3://mybucket/cfg/db.json?" + Auth);

      Assert.Equal("dbhost:1521/orclpdb", info.m_connStrBuilder["DATA SOURCE"]);
      Assert.Equal("scott", info.m_connStrBuilder["USER ID"]);
      Assert.Equal("tiger", info.m_userOpaquePassw.GetString());
      // Single proves the configuration took exactly one request. The Authorization prefix shows
      // the request was signed with AWS Signature Version 4 for the access key from Auth.
      LocalHttpServer.Request get = m_s3.Requests.Single();
      Assert.Equal("GET", get.Method);
      Assert.StartsWith("AWS4-HMAC-SHA256 Credential=AKIDLOCAL/", get.Headers["Authorization"]);
    }

    [Fact]
    public void SecretUrlHoldingConnectionStringGivesConnectionAttributes()
    {
      PutSecret("prod/connstr", "User Id=hr;Password=hrpw;Data Source=dbhost/hrpdb");

      // No S3 object is involved here. The whole secret value is read as a connection string and
      // split into its attributes.
      SecretUrl url = AbstractUrlProvider.ParseSecretUrl("config-awssecretsmanager://prod/connstr?" + Auth, UrlProviderRequestType.ConnectInfo, true);
      UrlConnInfo info = (UrlConnInfo)AbstractUrlProvider.CreateVaultProvider(url).GetConnectionInfo();

      Assert.Equal("dbhost/hrpdb", info.m_connStrBuilder["DATA SOURCE"]);
      Assert.Equal("hr", info.m_connStrBuilder["USER ID"]);
      Assert.Equal("hrpw", info.m_userOpaquePassw.GetString());
    }

    [Fact]
    public void MissingS3ObjectIsReportedAsInvalidConfiguration()
    {
      // No object is stored, so the server's 404 must come back as an ArgumentException that names
      // the key, with the service error kept as the inner exception.
      ArgumentException e = Assert.Throws<ArgumentException>(() => ReadConfig("config-awss3://s3://mybucket/none.json?" + Auth));
      Assert.Contains("none.json", e.Message);
      Assert.NotNull(e.InnerException);
    }

    [Fact]
    public void MissingSecretIsReportedAsInvalidSecret()
    {
      m_objects["/mybucket/cfg/db.json"] = @"{ ""connect_descriptor"": ""h/s"", ""user"": ""scott"",
        ""password"": { ""type"": ""awssecretsmanager"", ""value"": ""prod/none"" } }";

      // The configuration exists but its password secret does not. This failure surfaces as an
      // OracleException, unlike the missing-object case.
      Assert.Throws<OracleException>(() => ReadConfig("config-awss3://s3://mybucket/cfg/db.json?" + Auth));
    }
  
    // The answer of an SQS receive that holds one S3 "object created" event for the key.
    static (int, string, byte[]) SqsEvent(string key)
    {
      // The S3 event JSON becomes the message body. The receive answer carries it as a JSON string
      // next to the lowercase hex MD5 of its UTF-8 bytes.
      string evt = @"{""Records"":[{""eventVersion"":""2.1"",""eventSource"":""aws:s3"",""awsRegion"":""us-east-1"",""eventName"":""ObjectCreated:Put"",""s3"":{""bucket"":{""name"":""mybucket""},""object"":{""key"":""" + key + @"""}}}]}";
      return (200, "application/x-amz-json-1.0", Encoding.UTF8.GetBytes(
        "{\"Messages\":[{\"MessageId\":\"m1\",\"ReceiptHandle\":\"r1\",\"MD5OfBody\":\"" +
        Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(evt))) +
        "\",\"Body\":" + System.Text.Json.JsonSerializer.Serialize(evt) + "}]}"));
    }

    [Fact]
    public void SqsChangeNotificationDropsCachedConfiguration()
    {
      m_objects["/mybucket/cfg/db.json"] = @"{ ""connect_descriptor"": ""h/s"", ""user"": ""scott"" }";
      int received = 0;
      using var sqs = new LocalHttpServer(r =>
      {
        if (r.Headers["X-Amz-Target"] == "AmazonSQS.DeleteMessageBatch")
          return (200, "application/x-amz-json-1.0", Encoding.UTF8.GetBytes(@"{""Successful"":[{""Id"":""m1""}],""Failed"":[]}"));
        // The first receive returns the event. Every later receive waits 200 ms and returns no
        // messages, so polling does not spin. Delete batches are always answered as successful.
        if (Interlocked.Increment(ref received) > 1)
        {
          Thread.Sleep(200);
          return (200, "application/x-amz-json-1.0", Encoding.UTF8.GetBytes(@"{""Messages"":[]}"));
        }
        return SqsEvent("cfg/db.json");
      });
      using var env = new EnvScope().Set("AWS_ENDPOINT_URL_SQS", sqs.Url);
      // QUEUEURL names a queue on the local SQS server. The path after the host holds an account
      // number and the queue name.
      UrlConnInfo info = ReadConfig("config-awss3://s3://mybucket/cfg/db.json?QUEUEURL=" + sqs.Url + "/000000000000/cfg-changes&" + Auth);
      var cache = new UrlProviderCache();
      // The watcher gets only the cache, so the entry disappearing is the only sign that it acted
      // on the event.
      cache.Put(info.ProviderUrl, info);
      var watcher = (AbstractURLWatcher)Activator.CreateInstance(
        Assembly.Load("Oracle.ManagedDataAccess.Aws").GetType("Oracle.ManagedDataAccess.Aws.AwsWatcher"), cache);

      watcher.AddProviderUrl(info.ProviderUrl);
      // Polls up to 100 times with 100 ms waits, about ten seconds. If the entry never goes, the
      // assert below fails instead of the test hanging.
      for (int i = 0; i < 100 && cache.Get(info.ProviderUrl) != null; i++)
        Thread.Sleep(100);
      watcher.RemoveProviderUrl(info.ProviderUrl);

      Assert.Null(cache.Get(info.ProviderUrl));
      // The receipt handle r1 from the event must appear in a delete batch, so the message is
      // acknowledged once handled.
      Assert.Contains(sqs.Requests, r => r.Headers["X-Amz-Target"] == "AmazonSQS.DeleteMessageBatch" && r.Body.Contains("r1"));
    }

    [Fact]
    public void SqsChangeNotificationStillReachesTheOtherConfigurationAfterOneOfTwoOnTheQueueIsRemoved()
    {
      m_objects["/mybucket/cfg/a.json"] = @"{ ""connect_descriptor"": ""h/a"", ""user"": ""scott"" }";
      m_objects["/mybucket/cfg/b.json"] = @"{ ""connect_descriptor"": ""h/b"", ""user"": ""scott"" }";
      // send is a one-shot switch raised by the test. A receive that takes the switch gets the
      // event for b. Every other receive counts a poll, sleeps and returns nothing.
      int send = 0, polls = 0;
      using var sqs = new LocalHttpServer(r =>
      {
        if (r.Headers["X-Amz-Target"] == "AmazonSQS.DeleteMessageBatch")
          return (200, "application/x-amz-json-1.0", Encoding.UTF8.GetBytes(@"{""Successful"":[{""Id"":""m1""}],""Failed"":[]}"));
        if (Interlocked.Exchange(ref send, 0) == 0)
        {
          Interlocked.Increment(ref polls);
          Thread.Sleep(200);
          return (200, "application/x-amz-json-1.0", Encoding.UTF8.GetBytes(@"{""Messages"":[]}"));
        }
        return SqsEvent("cfg/b.json");
      });
      using var env = new EnvScope().Set("AWS_ENDPOINT_URL_SQS", sqs.Url);
      string queue = "?QUEUEURL=" + sqs.Url + "/000000000000/cfg-changes&" + Auth;
      UrlConnInfo a = ReadConfig("config-awss3://s3://mybucket/cfg/a.json" + queue);
      UrlConnInfo b = ReadConfig("config-awss3://s3://mybucket/cfg/b.json" + queue);
      var cache = new UrlProviderCache();
      // Only b is cached, because only the removal of b's entry is checked.
      cache.Put(b.ProviderUrl, b);
      var watcher = (AbstractURLWatcher)Activator.CreateInstance(
        Assembly.Load("Oracle.ManagedDataAccess.Aws").GetType("Oracle.ManagedDataAccess.Aws.AwsWatcher"), cache);
      watcher.AddProviderUrl(a.ProviderUrl);
      watcher.AddProviderUrl(b.ProviderUrl);
      // Waits for at least one empty poll, so the shared queue is being watched for both URLs
      // before a is removed.
      for (int i = 0; i < 100 && Volatile.Read(ref polls) == 0; i++)
        Thread.Sleep(100);

      // Removing a while b still uses the same queue must leave polling running for b. Only after
      // that is the event released, and b's entry must still be dropped.
      watcher.RemoveProviderUrl(a.ProviderUrl);
      Interlocked.Exchange(ref send, 1);
      for (int i = 0; i < 100 && cache.Get(b.ProviderUrl) != null; i++)
        Thread.Sleep(100);
      watcher.RemoveProviderUrl(b.ProviderUrl);

      Assert.Null(cache.Get(b.ProviderUrl));
    }
  }
}
