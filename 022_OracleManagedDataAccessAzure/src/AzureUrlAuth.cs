/*
 * Turns a dictionary of authentication parameters into an Azure Identity TokenCredential wrapped
 * in an AzureUrlAuth. GetAuthentication reads AUTHENTICATION, picks one of four credential kinds,
 * and fills that credential's options through a chain of helpers: GetClientOptions sets retry
 * limits, GetTokenCredOptions adds the authority host, and the per-kind helpers add their own
 * fields. Most values are looked up in the parameters and in the environment under the same name,
 * and every lookup is checked against the shared SecureAuthParameterList. The config, vault and
 * secret code then read the built credential through CredentialProvider.
 */
using System;
using System.Security;
using System.Collections.Generic;
using Azure.Core;
using Azure.Identity;
using System.Security.Cryptography.X509Certificates;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Azure
{
  internal class AzureUrlAuth : UrlAuth
  {
    /// <summary>
    /// The credential handed out by CredentialProvider, set by the constructor from the branch
    /// GetAuthentication chose.
    /// </summary>
    TokenCredential m_credentialProvider;

    /// <summary>
    /// Accepted AUTHENTICATION values, matched after upper-casing; AZURE_DEFAULT is also taken when
    /// the parameter is absent.
    /// </summary>
    const string AZURE_AUTHTYPE_DEFAULT = "AZURE_DEFAULT";
    const string AZURE_AUTHTYPE_SERVICEPRINCIPAL = "AZURE_SERVICE_PRINCIPAL";
    const string AZURE_AUTHTYPE_MANAGEDIDENTITY = "AZURE_MANAGED_IDENTITY";
    const string AZURE_AUTHTYPE_INTERACTIVE = "AZURE_INTERACTIVE";
    /// <summary>
    /// Key names used both as parameter names and as environment variable names in the lookups
    /// below.
    /// </summary>
    const string AZURE_CLIENT_ID_ENVVAR = "AZURE_CLIENT_ID";
    const string AZURE_CLIENT_SECRET_ENVVAR = "AZURE_CLIENT_SECRET";
    const string AZURE_TENANT_ID_ENVVAR = "AZURE_TENANT_ID";
    const string AZURE_CLIENT_CERT_ENVVAR = "AZURE_CLIENT_CERTIFICATE_PATH";
    const string AZURE_CLIENT_CERT_PASSW_ENVVAR = "AZURE_CLIENT_CERTIFICATE_PASSWORD";
    const string AZURE_REDIRECTURL_ENVVAR = "AZURE_REDIRECT_URL";
    const string AZURE_MAXRETRIES_ENVVAR = "AZURE_MAX_RETRIES";
    const string AZURE_RETRYTIMEOUT_ENVVAR = "AZURE_RETRY_TIMEOUT";
    const string AZURE_AUTHORITYHOST_ENVVAR = "AZURE_AUTHORITY_HOST";
    const string AZURE_MANAGEDIDENTITYCLIENTID_ENVVAR = "AZURE_MANAGED_IDENTITY_CLIENT_ID";


    /// <summary>
    /// Fills retry settings on any Azure client options, and is also called from
    /// ConfigureClientOptions for App Configuration. Surrounding spaces are trimmed first, so " 3 "
    /// gives MaxRetries 3; a value that does not parse as an int is ignored and the option keeps
    /// its prior value.
    /// </summary>
    internal static void GetClientOptions(ClientOptions clientOptions, Dictionary<string, Object> authParameters)
    {
      String maxRetries = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_MAXRETRIES_ENVVAR, AZURE_MAXRETRIES_ENVVAR);
      if (!String.IsNullOrWhiteSpace(maxRetries))
      {
        try 
        {
          clientOptions.Retry.MaxRetries = Convert.ToInt32(maxRetries.Trim());
        }
        catch 
        { 
        }
      }

      String maxRetryTimeout = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_RETRYTIMEOUT_ENVVAR, AZURE_RETRYTIMEOUT_ENVVAR);
      if (!String.IsNullOrWhiteSpace(maxRetryTimeout))
      {
        try 
        {
          // The value is taken as milliseconds: "5000" becomes a TimeSpan of 5 seconds for the
          // retry policy's MaxDelay.
          clientOptions.Retry.MaxDelay = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(maxRetryTimeout.Trim()));
        }
        catch 
        { 
        }        
      }        
    }

    /// <summary>
    /// Base step of every credential options helper: applies the retry settings, then the authority
    /// host. An authority host that is not a valid absolute URI is skipped, leaving that option as
    /// it was.
    /// </summary>
    static void GetTokenCredOptions(TokenCredentialOptions tokenOptions, Dictionary<string, Object> authParameters)
    {
      GetClientOptions(tokenOptions, authParameters);

      String authorityHost = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_AUTHORITYHOST_ENVVAR, AZURE_AUTHORITYHOST_ENVVAR);
      if (!String.IsNullOrWhiteSpace(authorityHost))
      {
        try 
        {
          tokenOptions.AuthorityHost = new Uri(authorityHost.Trim());
        }
        catch 
        {
        }
      }        
    }

    /// <summary>
    /// For the default credential chain, a non-blank value sets the user-assigned managed identity
    /// client id the chain uses.
    /// </summary>
    static void GetDefaultAzureCredOptions(DefaultAzureCredentialOptions defAzureCredOptions, Dictionary<string, Object> authParameters)
    {
      GetTokenCredOptions(defAzureCredOptions, authParameters);

      String msiClientId = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_MANAGEDIDENTITYCLIENTID_ENVVAR, AZURE_MANAGEDIDENTITYCLIENTID_ENVVAR);
      if (!String.IsNullOrWhiteSpace(msiClientId))
      {
        defAzureCredOptions.ManagedIdentityClientId = msiClientId.Trim();
      }
    }

    /// <summary>
    /// Adds nothing beyond the shared token options; the certificate helper below does the same.
    /// </summary>
    static void GetClientSecretCredOptions(ClientSecretCredentialOptions clientSecretCredOptions, Dictionary<string, Object> authParameters)
    {
      GetTokenCredOptions(clientSecretCredOptions, authParameters);
    }

    static void GetClientCertCredOptions(ClientCertificateCredentialOptions clientCertCredOptions, Dictionary<string, Object> authParameters)
    {
      GetTokenCredOptions(clientCertCredOptions, authParameters);
    }

    /// <summary>
    /// Interactive sign-in can also take a client id, redirect URI and tenant; each is applied only
    /// when non-blank, and a redirect that does not parse as a URI is dropped.
    /// </summary>
    static void GetInteractiveBrowserCredOptions(InteractiveBrowserCredentialOptions browserOptions, Dictionary<string, Object> authParameters)
    {
      GetTokenCredOptions(browserOptions, authParameters);

      String clientId = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_CLIENT_ID_ENVVAR, AZURE_CLIENT_ID_ENVVAR);
      if (!String.IsNullOrWhiteSpace(clientId))
      {
        browserOptions.ClientId = clientId.Trim();
      }

      String redirectUrl = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_REDIRECTURL_ENVVAR, AZURE_REDIRECTURL_ENVVAR);
      if (!String.IsNullOrWhiteSpace(redirectUrl))
      {
        try
        {
          browserOptions.RedirectUri = new Uri(redirectUrl.Trim());
        }
        catch
        {
        }
      }

      String tenantId = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_TENANT_ID_ENVVAR, AZURE_TENANT_ID_ENVVAR);
      if (!String.IsNullOrWhiteSpace(tenantId))
      {
        browserOptions.TenantId = tenantId.Trim();
      }
    }

    /// <summary>
    /// Chooses and builds the credential. A missing AUTHENTICATION means AZURE_DEFAULT; any other
    /// value is upper-cased first, so "azure_interactive" selects the interactive branch. A value
    /// matching none of the four names, including an empty one, throws ArgumentException.
    /// </summary>
    internal static UrlAuth GetAuthentication(Dictionary<string, Object> authParameters)
    {
      string authType = GetAuthValueFromAuthParam(SecureAuthParameterList, authParameters, "AUTHENTICATION");
      if (authType != null)
      {
        authType = authType.ToUpperInvariant();
      }
      else
      {
        authType = AZURE_AUTHTYPE_DEFAULT;
      }

      switch(authType)
      {
      case AZURE_AUTHTYPE_DEFAULT:
        DefaultAzureCredentialOptions defAzureOptions = new DefaultAzureCredentialOptions();
        GetDefaultAzureCredOptions(defAzureOptions, authParameters);

        return new AzureUrlAuth(new DefaultAzureCredential(defAzureOptions));

      case AZURE_AUTHTYPE_SERVICEPRINCIPAL: {
          // A service principal needs both a tenant id and a client id, from parameters or
          // environment; either one blank throws before any secret is looked at.
          string tenantId = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_TENANT_ID_ENVVAR, AZURE_TENANT_ID_ENVVAR);
          if (String.IsNullOrWhiteSpace(tenantId))
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, AZURE_TENANT_ID_ENVVAR));
          tenantId = tenantId.Trim();

          string clientId = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_CLIENT_ID_ENVVAR, AZURE_CLIENT_ID_ENVVAR);
          if (String.IsNullOrWhiteSpace(clientId))
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, AZURE_CLIENT_ID_ENVVAR));
          clientId = clientId.Trim();

          // This first certificate path comes from the parameters only; the environment is
          // consulted for a path later, after the environment secret.
          string clientCert = GetAuthValueFromAuthParam(SecureAuthParameterList, authParameters, AZURE_CLIENT_CERT_ENVVAR);

          // Precedence: secret in parameters, then certificate path in parameters, then
          // AZURE_CLIENT_SECRET from the environment, then certificate path from the environment.
          // A secret key that is present wins here even over a certificate path given alongside
          // it.
          if(IsAuthValueFromAuthParamExist(SecureAuthParameterList, authParameters, AZURE_CLIENT_SECRET_ENVVAR))
          {
            ClientSecretCredentialOptions clientSecretCredOptions = new ClientSecretCredentialOptions();
            GetClientSecretCredOptions(clientSecretCredOptions, authParameters);

            return new AzureUrlAuth(new ClientSecretCredential(tenantId, clientId, GetAuthValueFromAuthParam(SecureAuthParameterList, authParameters, AZURE_CLIENT_SECRET_ENVVAR), clientSecretCredOptions));
          }
          else if(clientCert != null && !String.IsNullOrWhiteSpace(clientCert))
          {
            X509Certificate2 secretCert;

            // The certificate file must pass HelperClass.CheckForFileSecurity before it is opened;
            // failing that throws.
            if(!HelperClass.CheckForFileSecurity(clientCert, AZURE_CLIENT_CERT_ENVVAR))
              throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, AZURE_CLIENT_CERT_ENVVAR));

            try
            {
              // The password may come from the parameters or the environment; with none, the file
              // is loaded without a password. Any load error, such as a wrong password, becomes
              // one ArgumentException.
              SecureString passw = GetSecuredAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_CLIENT_CERT_PASSW_ENVVAR, AZURE_CLIENT_CERT_PASSW_ENVVAR);
              if(passw != null)
              {
                secretCert = new X509Certificate2(clientCert, passw);
              }
              else
              {
                secretCert = new X509Certificate2(clientCert);
              }
            }
            catch
            {
              throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Azure Client certificate credential"));
            }

            ClientCertificateCredentialOptions clientCertCredOptions = new ClientCertificateCredentialOptions();
            GetClientCertCredOptions(clientCertCredOptions, authParameters);

            return new AzureUrlAuth(new ClientCertificateCredential(tenantId, clientId, secretCert, clientCertCredOptions));
          }
          else if(!String.IsNullOrEmpty(System.Environment.GetEnvironmentVariable(AZURE_CLIENT_SECRET_ENVVAR)))
          {
            // Reached only when the parameters give neither a secret nor a certificate path; the
            // secret is read from the environment here.
            ClientSecretCredentialOptions clientSecretCredOptions = new ClientSecretCredentialOptions();
            GetClientSecretCredOptions(clientSecretCredOptions, authParameters);

            return new AzureUrlAuth(new ClientSecretCredential(tenantId, clientId, System.Environment.GetEnvironmentVariable(AZURE_CLIENT_SECRET_ENVVAR), clientSecretCredOptions));
          }
          else if((clientCert =   System.Environment.GetEnvironmentVariable(AZURE_CLIENT_CERT_ENVVAR)) != null && !String.IsNullOrWhiteSpace(clientCert))
          {
            // Same loading steps as the parameter certificate above, but the path comes from
            // AZURE_CLIENT_CERTIFICATE_PATH in the environment.
            X509Certificate2 secretCert;
            if(!HelperClass.CheckForFileSecurity(clientCert, AZURE_CLIENT_CERT_ENVVAR))
              throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, AZURE_CLIENT_CERT_ENVVAR));

            try
            {
              SecureString passw = GetSecuredAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_CLIENT_CERT_PASSW_ENVVAR, AZURE_CLIENT_CERT_PASSW_ENVVAR);
              if(passw != null)
              {
                secretCert = new X509Certificate2(clientCert, passw);
              }
              else
              {
                secretCert = new X509Certificate2(clientCert);
              }
            }
            catch
            {
              throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Azure client certificate credential"));
            }

            ClientCertificateCredentialOptions clientCertCredOptions = new ClientCertificateCredentialOptions();
            GetClientCertCredOptions(clientCertCredOptions, authParameters);

            return new AzureUrlAuth(new ClientCertificateCredential(tenantId, clientId, secretCert, clientCertCredOptions));
          }
          else
          {
            // None of the four sources gave a secret or a certificate path.
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "Azure client secret or certificate credential"));
          }
        }
      case AZURE_AUTHTYPE_MANAGEDIDENTITY: {
          // Managed identity here requires a client id from parameters or environment; without one
          // it throws.
          string clientId = GetAuthValueFromAuthParamAndEnv(SecureAuthParameterList, authParameters, AZURE_CLIENT_ID_ENVVAR, AZURE_CLIENT_ID_ENVVAR);
          if (clientId == null || String.IsNullOrWhiteSpace(clientId))
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, AZURE_CLIENT_ID_ENVVAR));
          clientId = clientId.Trim();

          TokenCredentialOptions tokenOptions = new TokenCredentialOptions();
          GetTokenCredOptions(tokenOptions, authParameters);
          return new AzureUrlAuth(new ManagedIdentityCredential(clientId, tokenOptions));
        }
      case AZURE_AUTHTYPE_INTERACTIVE:
        // Interactive sign-in has no required values; all its settings are optional.
        InteractiveBrowserCredentialOptions browserOptions = new InteractiveBrowserCredentialOptions();
        GetInteractiveBrowserCredOptions(browserOptions, authParameters);

        return new AzureUrlAuth(new InteractiveBrowserCredential(browserOptions));

      default:
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "AUTHENTICATION"));
      }
    }

    /// <summary>
    /// Read by callers to connect Azure clients; the setter lets the credential be replaced after
    /// construction.
    /// </summary>
    internal TokenCredential CredentialProvider
    {
      get { return m_credentialProvider; }
      set { m_credentialProvider = value; }
    }

    internal AzureUrlAuth(TokenCredential credential)
    {
      m_credentialProvider = credential;
    }

    /// <summary>
    /// Parameter names treated as secure, passed to every lookup in this class.
    /// </summary>
    static string[] SecureAuthParameterList = AzureConfigUrl.UrlSecureAuthParamList;
  }
}
