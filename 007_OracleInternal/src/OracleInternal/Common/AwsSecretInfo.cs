/*
 * Holds the parameters for reading a configuration secret from AWS Secrets Manager. These are the
 * secret id, version id, version stage and region, plus either an authentication option dictionary
 * or a UrlAuth object. The internal constructors chain to the public one and then store one
 * authentication source each, leaving the other null. A static helper splits a secret reference
 * into a region and a secret name. It accepts either a full ARN or a bare name.
 */
#region Using Clauses
using System;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
#endregion Using Clauses

namespace OracleInternal.Common
{
  class AwsSecretInfo : ConfigSecretInfo
  {
    internal const string AWS_SECRET_ARN_PREFIX = "arn:aws:secretsmanager:";
    internal const string AWS_SECRET_ID = ":secret:";

    #region private members

    /// <summary>
    /// authOptions
    /// </summary>
    internal Dictionary<string, object> m_authOptions;

    internal UrlAuth m_awsAuth;

    internal string m_secretId;
    internal string m_versionId;
    internal string m_versionStage;
    internal string m_regionName;
    #endregion

    #region static methods

    /// <summary>
    /// Returns false only for null or empty input, with both outputs null. A bare name is returned
    /// unchanged as secretName, and regionName stays null.
    /// </summary>
    internal static bool ExtractAwsSecretInfo(string secretUriString,
                                              out string regionName,
                                              out string secretName)
    {
      try
      {
        // Initialize outputs
        regionName = null;
        secretName = null;

        // Return if value null or empty
        if (String.IsNullOrEmpty(secretUriString)) return false;

        // Extract region and secret name information if full ARN is used.
        if (secretUriString.StartsWith(AwsSecretInfo.AWS_SECRET_ARN_PREFIX, StringComparison.InvariantCultureIgnoreCase))
        {
          // The prefix was matched case-insensitively, so only its length is cut here. Example:
          // "arn:aws:secretsmanager:us-east-1:123456789012:secret:mydb-AbCdEf" splits into
          // "us-east-1", "123456789012", "secret" and "mydb-AbCdEf". Any other part count, such as
          // a name containing a colon, is rejected.
          string[] splits = secretUriString.Remove(0, AwsSecretInfo.AWS_SECRET_ARN_PREFIX.Length).Split(':');
          // AWS ARN format: <region>:<account-number>:secret:<secret-name>-<random6Chars>
          if (splits.Length != 4)
          {
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, new string[] { secretUriString }));
          }
          regionName = splits[0];

          // Drops the last seven characters, the hyphen and the six-character suffix, so
          // "mydb-AbCdEf" becomes "mydb". A part shorter than seven characters makes Remove throw,
          // and the filter below rewraps that exception.
          secretName = splits[3].Remove(splits[3].Length - 7);

          return true;
        }
        else
        {
          secretName = secretUriString;
          return true;
        }
      }
      catch (Exception ex) when (ex.GetType() != typeof(ArgumentException))
      {
        // The filter compares exact types, so the ArgumentException thrown above passes through
        // unchanged. Every other exception, including derived types such as
        // ArgumentOutOfRangeException, becomes a URL_INVALID ArgumentException with the original
        // as its inner exception.
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.URL_INVALID, new string[] { secretUriString }), ex);
      }
    }

    #endregion

    #region constructors

    /// <summary>
    /// AwsSecretInfo constructor
    /// </summary>
    /// <param name="secretId"></param>
    /// <param name="versionId"></param>
    /// <param name="versionStage"></param>
    /// <param name="regionName"></param>
    public AwsSecretInfo(string secretId,
                         string versionId,
                         string versionStage,
                         string regionName)
    : base(SecretProviderType.AWS)
    {
      m_secretId = secretId;
      m_versionId = versionId;
      m_versionStage = versionStage;
      m_regionName = regionName;
    }

    /// <summary>
    /// AwsSecretInfo constructor
    /// </summary>
    /// <param name="authOptions"></param>
    /// <param name="secretId"></param>
    /// <param name="versionId"></param>
    /// <param name="versionStage"></param>
    /// <param name="regionName"></param>
    internal AwsSecretInfo(Dictionary<string, object> authOptions,
                         string secretId,
                         string versionId,
                         string versionStage,
                         string regionName)
    : this(secretId, versionId, versionStage, regionName)
    {
      m_authOptions = authOptions;
    }

    internal AwsSecretInfo(UrlAuth urlAuth,
                         string secretId,
                         string versionId,
                         string versionStage,
                         string regionName)
    : this(secretId, versionId, versionStage, regionName)
    {
      m_awsAuth = urlAuth;
    }

    #endregion

    #region properties
    /// <summary>
    /// Null unless the object was built with the UrlAuth constructor.
    /// </summary>
    internal UrlAuth CloudAuthentication
    {
      get
      {
        return m_awsAuth;
      }
    }

    internal string RegionName { get => m_regionName; }
    #endregion
  }
}
