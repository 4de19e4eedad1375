using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data.Common;
using System.Security;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Threading.Tasks.Sources;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using Azure.Core;
using Azure.Identity;

#if NET8_0_OR_GREATER

#nullable disable

#pragma warning disable CA1054 // Uri parameters should not be strings
#pragma warning disable CA1056 // Uri properties should not be strings
#pragma warning disable CA1716 // Rename parameter name resource passed into AcquireAccessTokenAsync(...) which impacts public API surface
#pragma warning disable CA1307 // StringComparison.OrdinalIgnoreCase should be used instead of string.Equals
#pragma warning disable CA1307 // indexOf(string) should be used instead of string.Equals
#pragma warning disable IDE0059 // Simplify this
#pragma warning disable CA1867 //optionName.Equals" to "=="

#region begin_class AzureTokenAuthentication ...

namespace Oracle.ManagedDataAccess.Azure
{
  /// <summary>
  /// Azure token authentication settings
  /// </summary>
  public class AzureTokenAuthentication : AbstractTokenAuthentication
  {
    internal string                                      m_databaseApplicationIdUri;
    internal string                                      m_clientId;
    internal string                                      m_tenantId;
    internal string                                      m_redirectUri;
    internal OracleOpaqueString                          m_opaqueClientSecret;
    internal string                                      m_clientCertificate;
    internal OracleOpaqueString                          m_opaqueClientCertificatePassw;
    internal Func<DeviceCodeInfo, Task>                  m_customDeviceCodeCallback;
    internal bool                                        m_bDatabaseApplicationIdUri_Set;
    internal bool                                        m_bClientId_Set;
    internal bool                                        m_bTenantId_Set;
    internal bool                                        m_bRedirectUri_Set;
    internal bool                                        m_bClientSecret_Set;
    internal bool                                        m_bClientCertificate_Set;
    internal bool                                        m_bClientCertificatePassw_Set;
    internal bool                                        m_bCustomDeviceCodeCallback_Set;

    /// <summary>
    /// Constructor
    /// </summary>
    public AzureTokenAuthentication() 
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="databaseApplicationIdUri"></param>
    public AzureTokenAuthentication(string databaseApplicationIdUri):this()
    {
      if (String.IsNullOrWhiteSpace(databaseApplicationIdUri))
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "DatabaseApplicationIdUri"));

      m_databaseApplicationIdUri = databaseApplicationIdUri;
      m_bDatabaseApplicationIdUri_Set = true;
    }

    /// <summary>
    /// Sets the database application Id Uri
    /// </summary>
    [DefaultValue(null)]
    public string DatabaseApplicationIdUri
    {
      set
      {
        if (IsReadOnly)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));

        if (!String.IsNullOrWhiteSpace(value))
        {
          m_databaseApplicationIdUri = value;
          m_bDatabaseApplicationIdUri_Set = true;
        }
      }
    }

    /// <summary>
    /// Sets the Azure client Id
    /// </summary>
    [DefaultValue(null)]
    public string ClientId
    {
      set
      {
        if (IsReadOnly)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));

        if (!String.IsNullOrWhiteSpace(value))
        {
          m_clientId = value;
          m_bClientId_Set = true;
        }
      }
    }

    /// <summary>
    /// Sets the Azure Tenant Id
    /// </summary>
    [DefaultValue(null)]
    public string TenantId
    {
      set
      {
        if (IsReadOnly)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));

        if (!String.IsNullOrWhiteSpace(value))
        {
          m_tenantId = value;
          m_bTenantId_Set = true;
        }
      }
    }

    /// <summary>
    /// Sets the redirect Uri
    /// </summary>
    [DefaultValue(null)]
    public string RedirectUri
    {
      set
      {
        if (IsReadOnly)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));

        if (!String.IsNullOrWhiteSpace(value))
        {
          m_redirectUri = value;
          m_bRedirectUri_Set = true;
        }
      }
    }

    /// <summary>
    /// Sets the custom device code callback function
    /// </summary>
    [DefaultValue(null)]
    public Func<DeviceCodeInfo, Task> CustomDeviceCodeCallback
    {
      set
      {
        if (IsReadOnly)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));

        if (value != null)
        {
          m_customDeviceCodeCallback = value;
          m_bCustomDeviceCodeCallback_Set = true;
        }
      }
    }

    /// <summary>
    /// Sets the Azure client secret
    /// </summary>
    [DefaultValue(null)]
    public SecureString ClientSecret
    {
      set
      {
        if (IsReadOnly)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));

        if (value != null && !value.IsReadOnly())
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PASSW_READONLY, "ClientSecret"));

        if (value != null && value.Length > 0)
        {
          m_opaqueClientSecret = OracleOpaqueString.NewOracleOpaqueString(value, false);
          m_bClientSecret_Set = true;
        }
      }
    }

    /// <summary>
    /// Sets the Azure client certificate
    /// </summary>
    [DefaultValue(null)]
    public string ClientCertificate
    {
      set
      {
        if (IsReadOnly)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));

        if (!String.IsNullOrWhiteSpace(value))
        {
          m_clientCertificate = value;
          m_bClientCertificate_Set = true;
        }
      }
    }

    /// <summary>
    /// Sets the Azure client certificate password
    /// </summary>
    [DefaultValue(null)]
    public SecureString ClientCertificatePassword
    {
      set
      {
        if (IsReadOnly)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));

        if (value != null && !value.IsReadOnly())
          throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PASSW_READONLY, "ClientCertificatePassword"));

        if (value != null && value.Length > 0)
        {
          m_opaqueClientCertificatePassw = OracleOpaqueString.NewOracleOpaqueString(value, false);
          m_bClientCertificatePassw_Set = true;
        }
      }
    }
  } //End of class AzureTokenAuthentication
}

#endregion class AzureTokenAuthentication ...

#endif
