using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Immutable;
using Oracle.ManagedDataAccess.Types;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using OracleInternal.Json.Binary;
using OracleInternal.Json.Sql;
using OracleInternal.Common;
using OracleInternal.Network;
using System.Text.Json;
using System.Globalization;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// Immutable security context for one database session. Every CreateWith method returns a new
  /// instance and leaves this one unchanged. Roles and attributes are kept in immutable
  /// collections, so instances can share them.
  /// </summary>
  public sealed class OracleEndUserSecurityContext
  {
    internal OAuthPrincipal m_userPrincipal;
    internal OracleAccessToken m_dbAccessToken;
    internal ImmutableList<string> m_dataRoles;
    internal ImmutableDictionary<string, string> m_attributes;

    // Application-provided LookUpKey for statement caching
    internal OracleOpaqueString m_lookUpKey = null;

    // Flag to indicate if LookUpKey was application provided
    bool m_bAppProvided = false;

    internal object m_lock = new object();
    internal MemoryStream m_osonOutputStream;
    internal OracleJsonGenerator m_jsonGenerator;

    private OracleEndUserSecurityContext(OracleAccessToken databaseAccessToken, OAuthPrincipal endUserPrincipal = null, ImmutableList<string> dataRoles = null, ImmutableDictionary<string, string> attributes = null, OracleOpaqueString lookUpKey = null)

    {
      m_dbAccessToken = databaseAccessToken;
      m_userPrincipal = endUserPrincipal;
      m_dataRoles = dataRoles;
      m_attributes = attributes;

      // The attributes are encoded to binary JSON once, at construction. An empty or null map
      // creates no stream or generator.
      if ((m_attributes != null) && (m_attributes.Count > 0))
      {
        try
        {
          OracleJsonFactory factory = new OracleJsonFactory();
          m_osonOutputStream = new MemoryStream();
          m_jsonGenerator = factory.createJsonBinaryGenerator(m_osonOutputStream);

          m_jsonGenerator.WriteStartObject();
          m_jsonGenerator.Write("ver", "1.0");
          m_jsonGenerator.WriteStartArray("attributes");

          // Each entry becomes {"name":key,"values":<parsed JSON>} inside the "attributes" array.
          foreach (KeyValuePair<string, string> keyValuePair in attributes)
          {
            if (String.IsNullOrEmpty(keyValuePair.Key))
            {
              throw new ArgumentException("Invalid null/empty ContextName");
            }

            // An empty value is reported with the same error as malformed JSON, naming the context
            // it belongs to.
            if (String.IsNullOrEmpty(keyValuePair.Value))
            {
              throw new OracleException(ResourceStringConstants.INVALID_JSON_FOR_EUSC_ATTRIBUTES, "", "",
              OracleStringResourceManager.GetErrorMesgWithErrCode(
                      ResourceStringConstants.INVALID_JSON_FOR_EUSC_ATTRIBUTES, keyValuePair.Key), -1);
            }

            WriteAttribute(m_jsonGenerator, keyValuePair.Key, keyValuePair.Value);
          }

          m_jsonGenerator.WriteEnd();  //end of attributes array
        }
        catch
        {
          // On any failure the stream is disposed and both fields are cleared, so no half-written
          // document is left on the instance. The original exception is then rethrown.
          try
          {
            m_osonOutputStream.Dispose();
          }
          catch
          {
          }
          m_osonOutputStream = null;
          m_jsonGenerator = null;
          throw;
        }
      }

      // Without an application key, the key is derived from the principal, the database token and
      // the roles. It therefore changes whenever any of them changes.
      if (lookUpKey == null)
      {
        // Let's build LookUpKey based on current Principal
        if (m_userPrincipal != null)
        {
          if (m_userPrincipal is UserName)
          {
            m_lookUpKey = GenerateLookUpKey((m_userPrincipal as UserName).m_userName,
              m_dbAccessToken, m_dataRoles == null ? null : m_dataRoles.ToList());
          }
          else if (m_userPrincipal is UserAccessToken)
          {
            m_lookUpKey = GenerateLookUpKey(m_dbAccessToken, m_dataRoles == null ?
              null : m_dataRoles.ToList(), (m_userPrincipal as UserAccessToken).m_userAccessToken);
          }
        }
        // dbAccessToken is Still Available
        else
        {
          m_lookUpKey = GenerateLookUpKey(m_dbAccessToken, m_dataRoles == null ?
              null : m_dataRoles.ToList(), null);
        }
      }
      else
      {
        // This flag lets the copy methods carry an application key forward. A derived key is
        // instead dropped so the new instance can rederive it from its own parts.
        m_bAppProvided = true;
        // lookUpKey is set by the Application
        m_lookUpKey = lookUpKey;
        // The opaque string is made read-only, so one instance can be shared by contexts copied
        // from this one without being altered.
        m_lookUpKey.MakeReadOnly();
      }

      if (ProviderConfig.m_bTraceLevelPublic)
      {
        String traceMessage = String.Format($"creating new " +
          $"OracleEndUserSecurityContext: <hash_code:{GetHashCode()}>");

        traceMessage += (m_dbAccessToken == null) ? "<DBToken:null>" :
          String.Format($"<DBTokenHashCode:" +
          $"{m_dbAccessToken.GetHashCode()}>");

        if (m_userPrincipal != null)
        {
          if (m_userPrincipal is UserAccessToken)
          {
            traceMessage += ((m_userPrincipal as UserAccessToken) == null) ? "<UserToken:null>" :
              String.Format($"<UserTokenHashCode:" +
              $"{(m_userPrincipal as UserAccessToken).m_userAccessToken.GetHashCode()}>");
          }
          else
          {
            traceMessage += ((m_userPrincipal as UserName) == null) ? "UserName:null" :
              "UserName:" + (m_userPrincipal as UserName).m_userName;
          }
        }

        traceMessage += (m_dataRoles == null) ? "<Roles:null>" :
          String.Format($"<RolesCount:{m_dataRoles.Count}>");

        traceMessage += (m_attributes == null) ? "<Attributes:null>" :
          String.Format($"<AttributesCount:{m_attributes.Count}>");

        // Only an application-supplied key is written here. For derived keys the parameter is
        // null, so "<lookUpKey:null>" is traced even though m_lookUpKey holds a value.
        traceMessage += (lookUpKey == null) ? "<lookUpKey:null>" :
          String.Format("<lookUpKey:{0}>", lookUpKey);

        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit,
          OracleTraceClassName.OracleEndUserSecurityContext,
          OracleTraceFuncName.OracleEndUserSecurityContext, traceMessage);
      }
    }

    /// <summary>
    /// Builds an Oracle EndUserSecurityContext instance using the Database Access Token and end-user token
    /// </summary>
    /// <param name="databaseAccessToken">Database Access Token, obtained from IAM</param>
    /// <param name="endUserToken">End-User Token, obtained from IAM</param>
    /// <returns>
    /// An OracleEndUserSecurityContext using the Database Access Token and the end-user token for authentication.
    /// </returns>
    public static OracleEndUserSecurityContext CreateWithTokens(string databaseAccessToken, string endUserToken)
    {
      if ((databaseAccessToken == null) || (databaseAccessToken.Length <= 0))
        throw new ArgumentException("databaseAccessToken");

      if ((endUserToken == null) || (endUserToken.Length <= 0))
        throw new ArgumentException("endUserToken");

      // Both the database and end-user tokens go through CheckExpiryForDeepSecToken before any
      // context is built. The database token is always passed true and the end-user token false.
      OracleAccessToken dbTokenRef = new OracleAccessToken(databaseAccessToken.ToCharArray());
      dbTokenRef.CheckExpiryForDeepSecToken(true);

      OracleAccessToken usrTokenRef = new OracleAccessToken(endUserToken.ToCharArray());
      usrTokenRef.CheckExpiryForDeepSecToken(false);

      return new OracleEndUserSecurityContext(dbTokenRef, new UserAccessToken(usrTokenRef));
    }

    /// <summary>
    /// Builds an Oracle EndUserSecurityContext instance using only the Database Access Token
    /// </summary>
    /// <param name="databaseAccessToken">Database Access Token, obtained from IAM</param>
    /// <returns>
    /// An OracleEndUserSecurityContext using only the Database Access Token, 
    /// without any end-user Token or end-user Name
    /// </returns>
    public static OracleEndUserSecurityContext CreateWithDatabaseAccessToken(string databaseAccessToken)
    {
      if ((databaseAccessToken == null) || (databaseAccessToken.Length <= 0))
        throw new ArgumentException("databaseAccessToken");

      OracleAccessToken dbTokenRef = new OracleAccessToken(databaseAccessToken.ToCharArray());
      dbTokenRef.CheckExpiryForDeepSecToken(true);

      return new OracleEndUserSecurityContext(dbTokenRef, null);
    }

    /// <summary>
    /// Builds an Oracle EndUserSecurityContext instance using the Database Access Token and end-user Name
    /// </summary>
    /// <param name="databaseAccessToken">Database Access Token, obtained from IAM</param>
    /// <param name="endUserName">End-User Name, end-user whom user wants to authenticate as</param>
    /// <returns>
    /// An OracleEndUserSecurityContext using the Database Access Token and end-user Name for authentication.
    /// </returns>
    public static OracleEndUserSecurityContext CreateWithTokenAndName(string databaseAccessToken, string endUserName)
    {
      if ((databaseAccessToken == null) || (databaseAccessToken.Length <= 0))
        throw new ArgumentException("databaseAccessToken");

      if ((endUserName == null) || (endUserName.Length <= 0))
        throw new ArgumentException("endUserName");

      OracleAccessToken dbTokenRef = new OracleAccessToken(databaseAccessToken.ToCharArray());
      dbTokenRef.CheckExpiryForDeepSecToken(true);

      return new OracleEndUserSecurityContext(dbTokenRef, new UserName(endUserName));
    }

    /// <summary>
    /// Builds an Oracle EndUserSecurityContext instance using the Database Access Token and end-user Name
    /// </summary>
    /// <param name="databaseAccessToken">Database Access Token, obtained from IAM</param>
    /// <param name="endUserName">End-User Name, end-user whom user wants to authenticate as</param>
    /// <param name="lookUpKey">LookUpKey for DRCP and Statement Cache</param>
    /// <returns>
    /// An OracleEndUserSecurityContext using the Database Access Token and end-user Name for authentication.
    /// </returns>
    public static OracleEndUserSecurityContext CreateWithTokenAndName(string databaseAccessToken, string endUserName,
      string lookUpKey)
    {
      if ((databaseAccessToken == null) || (databaseAccessToken.Length <= 0))
        throw new ArgumentException("databaseAccessToken");

      if ((endUserName == null) || (endUserName.Length <= 0))
        throw new ArgumentException("endUserName");

      if ((lookUpKey == null) || (lookUpKey.Length <= 0))
        throw new ArgumentException("lookUpKey");

      OracleAccessToken dbTokenRef = new OracleAccessToken(databaseAccessToken.ToCharArray());
      dbTokenRef.CheckExpiryForDeepSecToken(true);

      return new OracleEndUserSecurityContext(dbTokenRef, new UserName(endUserName),
        lookUpKey: OracleOpaqueString.NewOracleOpaqueString(lookUpKey));
    }

    /// <summary>
    /// Generates a new OracleEndUserSecurityContext object with the same end-user information as that of the 
    /// current OracleEndUserSecurityContext object, by replacing the Database Access Token with the provided token.
    /// </summary>
    /// <param name="databaseAccessToken">Database Access Token, obtained from IAM</param>
    /// <returns>
    /// A new OracleEndUserSecurityContext object updated with new Database Access Token
    /// </returns>
    public OracleEndUserSecurityContext CreateWithNewDatabaseAccessToken(string databaseAccessToken)
    {
      if ((databaseAccessToken == null) || (databaseAccessToken.Length <= 0))
        throw new ArgumentException("databaseAccessToken");

      OracleAccessToken dbTokenRef = new OracleAccessToken(databaseAccessToken.ToCharArray());
      dbTokenRef.CheckExpiryForDeepSecToken(true);

      // Only an application-supplied key is passed on. A derived key embeds the old token, so
      // passing null makes the constructor hash the new one.
      return new OracleEndUserSecurityContext(dbTokenRef, this.m_userPrincipal, this.m_dataRoles, this.m_attributes,
        m_bAppProvided == false ? null : m_lookUpKey);
    }

    /// <summary>
    /// Generates a new OracleEndUserSecurityContext object with same Database Access Token as that of 
    /// the current OracleEndUserSecurityContext object, but without any end-user information.
    /// </summary>
    /// <returns>
    /// A new OracleEndUserSecurityContext object without the end-user Token and end-user Name
    /// </returns>
    public OracleEndUserSecurityContext CreateWithoutEndUser()
    {
      OracleAccessToken dbTokenRef = m_dbAccessToken;
      dbTokenRef.CheckExpiryForDeepSecToken(true);

      // No look-up key is passed, so even an application-supplied key is dropped and a new one is
      // derived from the database token and roles alone. The stored token is reused, but its
      // expiry is checked again.
      return new OracleEndUserSecurityContext(dbTokenRef, null, this.m_dataRoles, this.m_attributes);
    }

    /// <summary>
    /// Generates a new OracleEndUserSecurityContext object using the current Database Access Token, but 
    /// replacing the end-user token with the provided end-user Token
    /// </summary>
    /// <param name="endUserToken">End-User Token, obtained from IAM</param>
    /// <returns>
    /// A new OracleEndUserSecurityContext object updated with new end-user token
    /// </returns>
    public OracleEndUserSecurityContext CreateWithNewEndUserToken(string endUserToken)
    {
      if ((endUserToken == null) || (endUserToken.Length <= 0))
        throw new ArgumentException("endUserToken");

      OracleAccessToken usrTokenRef = new OracleAccessToken(endUserToken.ToCharArray());
      usrTokenRef.CheckExpiryForDeepSecToken(false);

      // No look-up key is passed, so the key is always rederived from the new end-user token, even
      // when the source had an application key.
      return new OracleEndUserSecurityContext(m_dbAccessToken, new UserAccessToken(usrTokenRef), this.m_dataRoles, this.m_attributes);
    }

    /// <summary>
    /// Generates a new OracleEndUserSecurityContext object using the current Database Access Token, but 
    /// replacing the end-user with the provided end-user Name
    /// </summary>
    /// <param name="endUserName">End-User Name, end-user whom user wants to authenticate as</param>
    /// <returns>
    /// A new OracleEndUserSecurityContext object updated with new endUserName
    /// </returns>
    public OracleEndUserSecurityContext CreateWithNewEndUserName(string endUserName)
    {
      if ((endUserName == null) || (endUserName.Length <= 0))
        throw new ArgumentException("endUserName");

      // An application key survives a change of end-user name. A derived key is recomputed from
      // the new name.
      return new OracleEndUserSecurityContext(m_dbAccessToken, new UserName(endUserName), this.m_dataRoles, this.m_attributes,
        m_bAppProvided == false ? null : m_lookUpKey);
    }

    /// <summary>
    /// Generates a new OracleEndUserSecurityContext object using the current Database Access Token, but 
    /// replacing the end-user with the provided end-user Name and LookUpKey
    /// </summary>
    /// <param name="endUserName">End-User Name, end-user whom user wants to authenticate as</param>
    /// <param name="lookUpKey">LookUpKey for DRCP and Statement Caching</param>
    /// <returns>
    /// A new OracleEndUserSecurityContext object updated with new endUserName
    /// </returns>
    public OracleEndUserSecurityContext CreateWithNewEndUserName(string endUserName,
      string lookUpKey)
    {
      if ((endUserName == null) || (endUserName.Length <= 0))
        throw new ArgumentException("endUserName");

      if ((lookUpKey == null) || (lookUpKey.Length <= 0))
        throw new ArgumentException("lookUpKey");

      // The given key replaces any earlier one and marks the new context as application-keyed.
      return new OracleEndUserSecurityContext(m_dbAccessToken,
        new UserName(endUserName), this.m_dataRoles, this.m_attributes, OracleOpaqueString.NewOracleOpaqueString(lookUpKey));
    }

    /// <summary>
    /// EndUserName which is used for authenticating the opaque end-user, as defined by the application
    /// </summary>
    public string EndUserName
    {
      get
      {
        if ((m_userPrincipal != null) && (m_userPrincipal is UserName))
        {
          return (m_userPrincipal as UserName).m_userName;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Unique cache key used for DRCP proxy authentication and optional per-user pooling. 
    /// MELTALIN.Net internally creates a look-up key as a hash of the end-user token or name, the database access token and the data roles.
    /// </summary>
    public string LookUpKey
    {
      get
      {
        // Check if LookUpKey has been generated yet
        // if not, generate it based on the current user information
        if (m_lookUpKey == null)
        {
          // Let's build LookUpKey based on current Principal
          if (m_userPrincipal != null)
          {
            if (m_userPrincipal is UserName)
            {
              m_lookUpKey = GenerateLookUpKey((m_userPrincipal as UserName).m_userName,
                m_dbAccessToken, m_dataRoles == null ? null : m_dataRoles.ToList());
            }
            else if (m_userPrincipal is UserAccessToken)
            {
              m_lookUpKey = GenerateLookUpKey(m_dbAccessToken, m_dataRoles == null ?
                  null : m_dataRoles.ToList(), (m_userPrincipal as UserAccessToken).m_userAccessToken);
            }
          }

          // At this time, dbAccessToken will always be there
          // As we do not support ZeroDb access if DBTokenRef is not set
          // on the EndUserSecurityContext
          else
          {
            m_lookUpKey = GenerateLookUpKey(m_dbAccessToken, m_dataRoles == null ?
                null : m_dataRoles.ToList(), null);
          }
        }

        // This can still be null if hashing failed again.
        if (m_lookUpKey != null)
        {
          // Get the internal string
          return m_lookUpKey.GetString();
        }

        return null;
      }
    }

    /// <summary>
    /// End-User Token, of opaque end-user, obtained from an Identity Provider
    /// </summary>
    public string EndUserToken
    {
      get
      {
        if ((m_userPrincipal != null) && (m_userPrincipal is UserAccessToken))
        {
          return (m_userPrincipal as UserAccessToken).m_userAccessToken.m_opaqueDBToken.GetString();
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Expiration time of the opaque end-user JWT token, as defined by the Identity Provider.
    /// If EndUserToken is null, this value will be DatetimeOffset.MaxValue
    /// </summary>
    public DateTimeOffset EndUserTokenExpiration
    {
      get
      {
        // Contexts built from a name or from the database token alone report MaxValue, meaning no
        // end-user expiry applies.
        if (m_userPrincipal is UserAccessToken)
        {
          return (m_userPrincipal as UserAccessToken).m_userAccessToken.m_dbExpTimeInUTC;
        }
        else
        {
          return DateTimeOffset.MaxValue;
        }
      }
    }

    /// <summary>
    /// Database Access Token, obtained from IAM & DBAAS
    /// </summary>
    public string DatabaseAccessToken
    {
      get
      {
        if (m_dbAccessToken != null)
        {
          return m_dbAccessToken.m_opaqueDBToken.GetString();
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Expiration time of the Database Access Token.
    /// </summary>
    public DateTimeOffset DatabaseAccessTokenExpiration
    {
      get
      {
        return m_dbAccessToken.m_dbExpTimeInUTC;
      }
    }

    /// <summary>
    /// Data-roles, as defined by application for Data-Entitlements
    /// </summary>
    public List<string> DataRoles
    {
      get
      {
        if (m_dataRoles != null)
        {
          // A new list is returned each time, so changes by the caller never reach the stored
          // roles.
          return m_dataRoles.ToList();
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Generates a new OracleEndUserSecurityContext object with the same end-user information as well as
    /// Database Access Token as that of the current OracleEndUserSecurityContext object, 
    /// but with the provided new Data roles.
    /// </summary>
    /// <param name="dataRoles">Data Roles, defined by the Application to denote exposed data-entitlements to the end-user</param>
    /// <returns>
    /// A new OracleEndUserSecurityContext object with the same end-user information and Database Access Token
    /// as that of the current OracleEndUserSecurityContext object,  but with the provided new data-roles.
    /// </returns>
    public OracleEndUserSecurityContext CreateWithNewDataRoles(params string[] dataRoles)
    {
      if (dataRoles == null)
      {
        throw new ArgumentNullException("dataRoles");
      }

      // Roles are sorted and validated before construction, so an invalid role throws before a
      // context exists. An application key is kept, and a derived key is recomputed with the new
      // roles.
      return new OracleEndUserSecurityContext(m_dbAccessToken, m_userPrincipal, SortDataRoles(dataRoles), this.m_attributes,
        m_bAppProvided == false ? null : m_lookUpKey);
    }

    /// <summary>
    /// Generates a new OracleEndUserSecurityContext object with the same end-user information as well as
    /// Database Access Token as that of the current OracleEndUserSecurityContext object, 
    /// but with the provided new Data roles.
    /// </summary>
    /// <param name="dataRoles">Data Roles, defined by the Application to denote exposed data-entitlements to the end-user</param>
    /// <returns>
    /// A new OracleEndUserSecurityContext object with the same end-user information and Database Access Token
    /// as that of the current OracleEndUserSecurityContext object,  but with the provided new data-roles.
    /// </returns>
    public OracleEndUserSecurityContext CreateWithNewDataRoles(List<string> dataRoles)
    {
      if (dataRoles == null)
      {
        throw new ArgumentNullException("dataRoles");
      }

      return new OracleEndUserSecurityContext(m_dbAccessToken, m_userPrincipal, SortDataRoles(dataRoles), this.m_attributes,
        m_bAppProvided == false ? null : m_lookUpKey);
    }

    /// <summary>
    /// As defined by application
    /// </summary>
    public Dictionary<string, string> Attributes
    {
      get
      {
        if (m_attributes != null)
        {
          // A mutable copy is returned, so changes by the caller never reach the stored
          // attributes.
          return new Dictionary<string, string>(m_attributes);
        }
        else
        {
          return null;
        }
      }
    }

    public OracleEndUserSecurityContext CreateWithNewAttributes(string contextName, string attributes)
    {
      if (String.IsNullOrEmpty(contextName))
      {
        throw new ArgumentException("contextName");
      }

      if (String.IsNullOrEmpty(attributes))
      {
        throw new ArgumentException("attributes");
      }

      // The single context name replaces all existing attributes rather than adding to them. The
      // value must be one JSON document, and it is validated in the constructor.
      return new OracleEndUserSecurityContext(m_dbAccessToken, m_userPrincipal, this.m_dataRoles, ImmutableDictionary.Create<string, string>().Add(contextName, attributes),
        m_bAppProvided == false ? null : m_lookUpKey);
    }

    public OracleEndUserSecurityContext CreateWithNewAttributes(Dictionary<string, string> attributes)
    {
      if (attributes == null)
      {
        throw new ArgumentNullException("attributes");
      }

      // The dictionary is snapshotted into an immutable copy, so later changes by the caller have
      // no effect. An empty dictionary is accepted and produces no binary JSON.
      return new OracleEndUserSecurityContext(m_dbAccessToken, m_userPrincipal, this.m_dataRoles, attributes.ToImmutableDictionary(),
        m_bAppProvided == false ? null : m_lookUpKey);
    }

    /// <summary>
    /// Writes one context attribute, whose value must be a single JSON document, to the generator
    /// </summary>
    internal static void WriteAttribute(OracleJsonGenerator jsonGenerator, string contextName, string attrVal)
    {
      jsonGenerator.WriteStartObject();
      jsonGenerator.Write("name", contextName);

      byte[] attrBytes = null;
      bool bInvalidJson = false;

      try
      {
        attrBytes = Encoding.UTF8.GetBytes(attrVal);
        Utf8JsonReader jsonReader = new Utf8JsonReader(attrBytes, default(JsonReaderOptions));

        // WriteParser consumes one complete JSON value from the reader. The reader then sits on
        // its last token.
        jsonGenerator.WriteKey("values");
        jsonGenerator.WriteParser(ref jsonReader);
        jsonGenerator.WriteEnd();

        // Anything left after the JSON value makes the attribute invalid
        if (jsonReader.Read())
        {
          bInvalidJson = true;
        }
      }
      catch (Exception ex)
      {
        // Parse errors of any kind are traced and turned into the same OracleException naming the
        // context, so callers see one error type.
        if (ProviderConfig.m_bTraceLevelPublic)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit,
            OracleTraceClassName.OracleEndUserSecurityContext,
            OracleTraceFuncName.WriteAttribute, ex.ToString());
        }
        bInvalidJson = true;
      }

      if (bInvalidJson)
      {
        throw new OracleException(ResourceStringConstants.INVALID_JSON_FOR_EUSC_ATTRIBUTES, "", "",
          OracleStringResourceManager.GetErrorMesgWithErrCode(
                  ResourceStringConstants.INVALID_JSON_FOR_EUSC_ATTRIBUTES, contextName), -1);
      }
    }

    /// <summary>
    /// Generates the LookUpKey as a SHA-256 hash of the end-user token, the database access token and the data roles
    /// </summary>
    internal static OracleOpaqueString GenerateLookUpKey(OracleAccessToken dbAccessToken, List<string> dataRoles,
      OracleAccessToken endUserAccessToken)
    {
      SHA256 sha256 = null;
      char[] userTokenChars = null;
      char[] dbTokenChars = null;
      byte[] userTokenBytes = null;
      byte[] dbTokenBytes = null;

      if (ProviderConfig.m_bTraceLevelPublic)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit,
          OracleTraceClassName.OracleEndUserSecurityContext,
          OracleTraceFuncName.GenerateLookUpKey, "Generate LookUpKey for EndUserAccessToken+DBAccessToken+Roles");
      }

      try
      {
        try
        {
          sha256 = SHA256.Create();
        }
        catch (Exception ex)
        {
          if (ProviderConfig.m_bTraceLevelPublic)
          {
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit,
              OracleTraceClassName.OracleEndUserSecurityContext,
              OracleTraceFuncName.GenerateLookUpKey, String.Format("Exception creating SHA256 object: {0}", ex));
          }
          // Any failure yields a null key rather than an exception. The LookUpKey getter treats
          // null as "not generated yet" and tries again on the next read.
          return null;
        }

        // The end-user token is hashed before the database token. Changing this order changes
        // every derived key, so sessions and statement caches keyed on the old value would no
        // longer match.
        userTokenChars = (endUserAccessToken != null) ? endUserAccessToken.m_opaqueDBToken.GetChars() : null;
        if ((userTokenChars != null) && (userTokenChars.Length != 0))
        {
          userTokenBytes = Encoding.UTF8.GetBytes(userTokenChars);
          sha256.TransformBlock(userTokenBytes, 0, userTokenBytes.Length, null, 0);
        }

        dbTokenChars = (dbAccessToken != null) ? dbAccessToken.m_opaqueDBToken.GetChars() : null;
        if ((dbTokenChars != null) && (dbTokenChars.Length != 0))
        {
          dbTokenBytes = Encoding.UTF8.GetBytes(dbTokenChars);
          sha256.TransformBlock(dbTokenBytes, 0, dbTokenBytes.Length, null, 0);
        }

        if (dataRoles != null)
        {
          foreach (string role in dataRoles)
          {
            // Each role is hashed as <length>:<role>
            byte[] roleBytes = Encoding.UTF8.GetBytes(role);
            // Each role is prefixed with its UTF-8 byte length and a colon. Without the prefix,
            // roles "ab","c" and "a","bc" would hash the same bytes. With it they hash "2:ab1:c"
            // and "1:a2:bc", which differ.
            byte[] lengthBytes = Encoding.ASCII.GetBytes(roleBytes.Length.ToString(CultureInfo.InvariantCulture));
            sha256.TransformBlock(lengthBytes, 0, lengthBytes.Length, null, 0);
            sha256.TransformBlock(new byte[] { (byte)':' }, 0, 1, null, 0);
            sha256.TransformBlock(roleBytes, 0, roleBytes.Length, null, 0);
          }
        }

        // An empty final block only finishes the hash, which then covers every TransformBlock fed
        // above. Hash is read only after this call.
        sha256.TransformFinalBlock(new byte[0], 0, 0);
        byte[] hash = sha256.Hash;

        if (hash != null)
        {
          return OracleOpaqueString.NewOracleOpaqueString(Convert.ToBase64String(hash));
        }

        return null;
      }
      catch (Exception)
      {
        return null;
      }
      finally
      {
        // The token characters and their UTF-8 bytes are cleared on every path, including early
        // returns and exceptions, so no plain copy of a token stays in these buffers.
        if (userTokenChars != null)
          Array.Clear(userTokenChars, 0, userTokenChars.Length);
        if (dbTokenChars != null)
          Array.Clear(dbTokenChars, 0, dbTokenChars.Length);
        if (userTokenBytes != null)
          Array.Clear(userTokenBytes, 0, userTokenBytes.Length);
        if (dbTokenBytes != null)
          Array.Clear(dbTokenBytes, 0, dbTokenBytes.Length);
        sha256?.Dispose();
      }
    }

    /// <summary>
    /// Generates the LookUpKey as a SHA-256 hash of the end-user name, the database access token and the data roles
    /// </summary>
    internal static OracleOpaqueString GenerateLookUpKey(string endUserName, OracleAccessToken dbAccessToken,
      List<string> dataRoles)
    {
      SHA256 sha256 = null;
      char[] dbTokenChars = null;
      byte[] dbTokenBytes = null;

      if (ProviderConfig.m_bTraceLevelPublic)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit,
          OracleTraceClassName.OracleEndUserSecurityContext,
          OracleTraceFuncName.GenerateLookUpKey, "Generate LookUpKey for EndUserName+DBAccessToken+Roles");
      }

      try
      {
        try
        {
          sha256 = SHA256.Create();
        }
        catch (Exception ex)
        {
          if (ProviderConfig.m_bTraceLevelPublic)
          {
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit,
              OracleTraceClassName.OracleEndUserSecurityContext,
              OracleTraceFuncName.GenerateLookUpKey, String.Format("Exception creating SHA256 object: {0}", ex));
          }
          return null;
        }

        // An empty or null name adds nothing to the hash. The key then depends only on the
        // database token and the roles.
        if (!String.IsNullOrEmpty(endUserName))
        {
          byte[] nameBytes = Encoding.UTF8.GetBytes(endUserName);
          // The name is prefixed with its byte-length digits but no separator. Digits are ASCII,
          // so nameLength.Length equals its byte count. For example, "bob" is hashed as "3bob".
          string nameLength = nameBytes.Length.ToString();
          sha256.TransformBlock(Encoding.UTF8.GetBytes(nameLength), 0, nameLength.Length, null, 0);
          sha256.TransformBlock(nameBytes, 0, nameBytes.Length, null, 0);
        }

        dbTokenChars = (dbAccessToken != null) ? dbAccessToken.m_opaqueDBToken.GetChars() : null;
        if ((dbTokenChars != null) && (dbTokenChars.Length != 0))
        {
          dbTokenBytes = Encoding.UTF8.GetBytes(dbTokenChars);
          // The database token is also prefixed with its byte length. For a 1000-byte token,
          // "1000" is hashed before the token bytes.
          string tokenLength = dbTokenBytes.Length.ToString();
          sha256.TransformBlock(Encoding.UTF8.GetBytes(tokenLength), 0, tokenLength.Length, null, 0);
          sha256.TransformBlock(dbTokenBytes, 0, dbTokenBytes.Length, null, 0);
        }

        if (dataRoles != null)
        {
          foreach (string role in dataRoles)
          {
            byte[] roleBytes = Encoding.UTF8.GetBytes(role);
            byte[] lengthBytes = Encoding.ASCII.GetBytes(roleBytes.Length.ToString(CultureInfo.InvariantCulture));
            sha256.TransformBlock(lengthBytes, 0, lengthBytes.Length, null, 0);
            sha256.TransformBlock(new byte[] { (byte)':' }, 0, 1, null, 0);
            sha256.TransformBlock(roleBytes, 0, roleBytes.Length, null, 0);
          }
        }

        sha256.TransformFinalBlock(new byte[0], 0, 0);
        byte[] hash = sha256.Hash;

        if (hash != null)
        {
          return OracleOpaqueString.NewOracleOpaqueString(Convert.ToBase64String(hash));
        }

        return null;
      }
      catch (Exception)
      {
        return null;
      }
      finally
      {
        if (dbTokenChars != null)
          Array.Clear(dbTokenChars, 0, dbTokenChars.Length);
        if (dbTokenBytes != null)
          Array.Clear(dbTokenBytes, 0, dbTokenBytes.Length);
        sha256?.Dispose();
      }
    }

    /// <summary>
    /// Returns null for null input. Otherwise it returns a sorted immutable copy, and it rejects
    /// any null or empty role.
    /// </summary>
    static ImmutableList<string> SortDataRoles(IEnumerable<string> dataRoles)
    {
      if (dataRoles == null)
      {
        return null;
      }

      // Roles are ordered by their UTF-8 bytes, so the look-up key does not depend on the order
      // the caller passed them in. For example, ["b","a"] and ["a","b"] give the same list and the
      // same hash. OrderBy is deferred, so the null-or-empty check in the key selector only throws
      // once ToImmutableList forces the sort. That check therefore surfaces here, before any
      // context is built.
      return dataRoles.OrderBy((string role) =>
      {
        if (string.IsNullOrEmpty(role))
        {
          throw new ArgumentException("Data roles cannot contain null or empty values.", nameof(dataRoles));
        }

        return Encoding.UTF8.GetBytes(role);

      }, Utf8ByteArrayComparer.Instance).ToImmutableList();
    }
  }

  /// <summary>
  /// UserName based OAuth principal.
  /// </summary>
  internal class UserName : OAuthPrincipal
  {
    internal string m_userName;
    internal UserName(string name)
    {
      m_userName = name;
    }
  }

  /// <summary>
  /// UserToken based OAuth principal.
  /// </summary>
  internal class UserAccessToken : OAuthPrincipal
  {
    internal OracleAccessToken m_userAccessToken;
    internal UserAccessToken(OracleAccessToken accessToken)
    {
      m_userAccessToken = accessToken;
    }
  }
}
