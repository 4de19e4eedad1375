/*
 * Checks how configuration-provider addresses are parsed for object storage and secret stores on
 * AWS and Google Cloud and for local files, and how a configuration tree becomes connection
 * information. Parsing must lower-case region names, match parameter names without regard to case,
 * trim values, and keep secrets out of the printable address. The last test feeds in-memory JSON
 * to CommonConfigProvider.GetConnectionInfo and checks which values reach the connection string
 * builder, which reach the extra attributes, and how the password is held apart.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Extensions.Configuration;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.UrlCommon;
using Xunit;

namespace ManagedDataAccess.Tests
{
  public class ConfigUrlTests
  {
    [Fact]
    public void AwsConfigUrlParsesBucketKeyAndParameters()
    {
      // The path after the bucket is the object name, and the lowercase key is read as KEY. The
      // region value is lower-cased (US-EAST-1 becomes us-east-1). A QUEUEURL parameter turns on
      // change notification, with its value trimmed of spaces.
      AwsConfigUrl url = AwsConfigUrl.Parse("config-awss3://mybucket/app/config.json?key=sales&AWS_REGION=US-EAST-1&AWS_SECRET_ACCESS_KEY=topsecret&QUEUEURL= http://q ",
        UrlProviderRequestType.ConnectInfo, true);
      Assert.Equal("mybucket", url.BucketName);
      Assert.Equal("app/config.json", url.ConfigName);
      Assert.Equal("us-east-1", url.RegionName);
      Assert.Equal("sales", url.ConnectionKey);
      Assert.True(url.EnlistForChangeNotification);
      Assert.Equal("http://q", url.ChangeNotificationMeta[AwsConfigUrl.AWS_SQS_QUEUE_URL]);
      // The secret key is kept opaque and left out of the printable address.
      Assert.IsType<OracleOpaqueString>(url.AuthParameters["AWS_SECRET_ACCESS_KEY"]);
      Assert.DoesNotContain("topsecret", url.SecureUrlConnStr);
      // The printable address upper-cases the parameter name KEY, keeps AWS_REGION as written,
      // drops the secret key and trims the queue address.
      Assert.Equal("config-awss3://mybucket/app/config.json?KEY=sales&AWS_REGION=US-EAST-1&QUEUEURL=http://q", url.SecureUrlConnStr);

      // The host form gives bucket and region from the host name.
      AwsConfigUrl hostUrl = AwsConfigUrl.Parse("config-awss3://https://mybucket.s3.eu-west-2.amazonaws.com/cfg.json", UrlProviderRequestType.ConnectInfo, false);
      Assert.Equal("eu-west-2", hostUrl.RegionName);
      Assert.Equal("cfg.json", hostUrl.ConfigName);

      // Equality ignores the case of the scheme and parameter names and the spaces around values.
      // Two addresses naming different buckets or objects still differ.
      Assert.False(url.Equals(hostUrl));
      Assert.True(url.Equals(AwsConfigUrl.Parse("CONFIG-AWSS3://mybucket/app/config.json?KEY=sales&aws_region=US-EAST-1&AWS_SECRET_ACCESS_KEY=topsecret&QUEUEURL=http://q",
        UrlProviderRequestType.ConnectInfo, true)));

      // A bucket with no object name after it and a parameter name that isn't recognized are both
      // rejected with ArgumentException.
      Assert.Throws<ArgumentException>(() => AwsConfigUrl.Parse("config-awss3://mybucket", UrlProviderRequestType.ConnectInfo, false));
      Assert.Throws<ArgumentException>(() => AwsConfigUrl.Parse("config-awss3://b/k?NOTAPARAM=1", UrlProviderRequestType.ConnectInfo, false));
    }

    [Fact]
    public void AwsSecretUrlTakesRegionAndNameFromArn()
    {
      // The fourth field of the ARN gives the region, lower-cased. The part after secret: gives
      // the name, with its trailing hyphenated suffix removed, and VERSIONID sets the version.
      AwsSecretUrl url = AwsSecretUrl.Parse("config-awssecretsmanager://arn:aws:secretsmanager:EU-CENTRAL-1:123456789012:secret:dbpass-AbCdEf?VERSIONID=v1",
        UrlProviderRequestType.PasswInfo, false);
      Assert.Equal("eu-central-1", url.RegionName);
      Assert.Equal("dbpass", url.SecretId);
      Assert.Equal("v1", url.VersionId);

      AwsSecretUrl plain = AwsSecretUrl.Parse("config-awssecretsmanager://dbpass?AWS_REGION=us-west-1", UrlProviderRequestType.PasswInfo, false);
      Assert.Equal("dbpass", plain.SecretId);
      Assert.Equal("us-west-1", plain.RegionName);
      // An ARN with too few fields is refused.
      Assert.Throws<ArgumentException>(() => AwsSecretUrl.Parse("config-awssecretsmanager://arn:aws:secretsmanager:x:y", UrlProviderRequestType.PasswInfo, false));
    }

    [Fact]
    public void GcpUrlsParsePropertiesAndDefaultVersion()
    {
      // Properties follow the third slash and are separated by semicolons. Their names match
      // without regard to case, their values are trimmed, and SUBSCRIPTIONNAME enables change
      // notification.
      GcpConfigUrl url = GcpConfigUrl.Parse("config-gcpstorage:///project=proj1; BUCKET=bkt ;OBJECT=cfg.json?SUBSCRIPTIONNAME=sub", UrlProviderRequestType.ConnectInfo, false);
      Assert.Equal("proj1", url.m_projectId);
      Assert.Equal("bkt", url.m_bucketName);
      Assert.Equal("cfg.json", url.ConfigName);
      Assert.True(url.EnlistForChangeNotification);
      // A property set naming REGION, with no BUCKET or OBJECT, is refused.
      Assert.Throws<ArgumentException>(() => GcpConfigUrl.Parse("config-gcpstorage:///PROJECT=p;REGION=r", UrlProviderRequestType.ConnectInfo, false));

      GcpSecretUrl secret = GcpSecretUrl.Parse("config-gcpsecretmanager://projects/p/secrets/s", UrlProviderRequestType.PasswInfo, false);
      // A secret path without a version is completed with /versions/latest. An explicit version is
      // kept, and the printable form upper-cases the key parameter.
      Assert.Equal("projects/p/secrets/s/versions/latest", secret.SecretId);
      GcpSecretUrl pinned = GcpSecretUrl.Parse("config-gcpsecretmanager://projects/p/secrets/s/versions/3?key=k", UrlProviderRequestType.PasswInfo, false);
      Assert.Equal("projects/p/secrets/s/versions/3", pinned.SecretId);
      Assert.Equal("config-gcpsecretmanager://projects/p/secrets/s/versions/3?KEY=k", pinned.SecureUrlConnStr);
    }

    /// <summary>
    /// A configuration-file provider as the MELTALINConfigFile plug-in derives it, without reading a file.
    /// </summary>
    class TestConfigProvider : CommonConfigProvider
    {
      internal TestConfigProvider(ConfigUrl url) : base(url) { }
      /// <summary>
      /// Both overrides return null; the test passes the provider only as an argument to the static
      /// GetConnectionInfo.
      /// </summary>
      protected override UrlAuth GetAuthentication() { return null; }
      internal override UrlProviderInfo GetConnectionInfo() { return null; }
    }

    static IConfiguration Json(string json)
    {
      // Nested JSON objects become colon-separated keys, so prefixes such as sales:MELTALIN:
      // select sections of this tree.
      return new ConfigurationBuilder().AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(json))).Build();
    }

    [Fact]
    public void CommonConfigProviderBuildsConnectionInfoFromConfiguration()
    {
      FileConfigUrl url = FileConfigUrl.Parse("config-file:///etc/app/db.json?key=sales", UrlProviderRequestType.ConnectInfo, true);
      Assert.Equal("/etc/app/db.json", url.ConfigName);
      TestConfigProvider provider = new TestConfigProvider(url);

      // The password is stored base64-encoded with type base64, and the provider must decode it
      // back to the original text.
      string password = Convert.ToBase64String(Encoding.UTF8.GetBytes("tiger"));
      IConfiguration config = Json("{ \"sales\": { \"user\": \"scott\", \"connect_descriptor\": \"dbhost:1521/orcl\"," +
        " \"password\": { \"type\": \"base64\", \"value\": \"" + password + "\" }," +
        " \"config_time_to_live\": \"600\", \"MELTALIN\": { \"Max Pool Size\": \"5\", \"FetchSize\": \"20\" } } }");

      // The first prefix names the section of connection-string settings. The second names the
      // section holding user, connect_descriptor, password and config_time_to_live.
      UrlConnInfo info = CommonConfigProvider.GetConnectionInfo(provider, config, "sales:MELTALIN:", "sales:", true);
      Assert.Equal("scott", info.m_connStrBuilder["USER ID"]);
      Assert.Equal("dbhost:1521/orcl", info.m_connStrBuilder["DATA SOURCE"]);
      // Recognized connection-string keys go to the builder under upper-case names. FetchSize is
      // not one of them, so it goes to the extra attributes.
      Assert.Equal("5", info.m_connStrBuilder["MAX POOL SIZE"]);
      Assert.Equal("20", info.m_attributes["FETCHSIZE"]);
      Assert.Equal("tiger", info.m_userOpaquePassw.GetString());
      Assert.Equal(ConfigPasswKey.CommonPassw, info.m_userPasswKey);
      // config_time_to_live arrives as the string 600 and is read as the number 600. The password
      // is kept only in opaque form and left out of the connection string.
      Assert.Equal(600, info.TimeToLive);
      Assert.DoesNotContain("PASSWORD", info.ConnectionString, StringComparison.OrdinalIgnoreCase);

      // A connection string in the configuration gives up its password; with filtering a
      // descriptor that names a local wallet is refused.
      info = CommonConfigProvider.GetConnectionInfo(provider, Json("{ \"MELTALIN\": { \"ConnectionString\": \"User Id=hr;Password=pw;Data Source=db1\" } }"),
        "MELTALIN:", string.Empty, true);
      Assert.Equal("pw", info.m_userOpaquePassw.GetString());
      Assert.Equal(ConfigPasswKey.MELTALINConnStr, info.m_userPasswKey);
      Assert.Equal("db1", info.m_connStrBuilder["DATA SOURCE"]);
      Assert.Throws<OracleException>(() => CommonConfigProvider.GetConnectionInfo(provider,
        Json("{ \"connect_descriptor\": \"(DESCRIPTION=(SECURITY=(WALLET_LOCATION=/tmp/w)))\" }"), "MELTALIN:", string.Empty, true));
    }
  }
}
