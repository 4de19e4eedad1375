using System;
using System.Data;
using System.Text;
using System.ComponentModel;
using System.Data.Common;
using System.Security.Principal;
using OracleInternal.Network;
using OracleInternal.Common;
using OracleInternal.ServiceObjects;
using OracleInternal.ConnectionPool;
using Oracle.ManagedDataAccess.Client;
using System.Linq;

namespace OracleInternal.ServiceObjects
{
  internal partial class OracleConnectionInternal
  {
    #region Internal Methods

    // SetP12 sets the certsAndCredsP12 of this OracleConnection object,
    // and combined certsAndCreds with the new certsAndCredsP12. 
    internal void SetP12(OracleP12 oracleP12)
    {
      // Wallet sources may change only while the connection is not open. A non-null source that is
      // not read-only is rejected before any entry is touched.
      if ( m_connectionState == ConnectionState.Open )
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SetP12"));

      //  If null, reset this connection object's wallet information from P12 source
      if ( oracleP12 == null )
      {
        // remove all certs and creds from this connection object with P12 origin
        RemoveCertsAndCreds(OracleCertsAndCredsFormatInternal.P12);
        // Only entries of P12 origin are dropped. SSO and PEM entries in the merged set stay.
        m_certsAndCredsP12 = null;
      }
      else  // P12 is specified
      {
        // If the P12 object was not readonly, this is an error
        if ( !oracleP12.m_certsAndCreds.m_bIsReadOnly )
          throw new ArgumentException(
                                      OracleStringResourceManager.GetErrorMesg(
                                                                               ResourceStringConstants.PASSW_READONLY,
                                                                               "OracleP12"));

        // lazy instantiation of m_certsAndCreds in OracleConnection object
        if ( m_certsAndCreds == null )
          m_certsAndCreds = new CertsAndCreds();

        // Check for collisions with certs and creds from another format
        CheckCertsAndCredsCollisions(oracleP12.m_certsAndCreds);

        // This is assigned only after the collision check, so a conflict leaves this field and the
        // merged entries as they were.
        m_certsAndCredsP12 = oracleP12.m_certsAndCreds;

        // Replace the certs and creds with those of the P12 source
        ReplaceCertsAndCreds(oracleP12.m_certsAndCreds);
      }

      // The conn str has been previously set.  The new certs and/or creds may
      // affect the connection.properties associated with the new conn str.
      // We will recompute the conn str if this is the case.
      if ( m_cs != null )
      {
        // The old object is kept so its password state can be copied onto the object that GetCS
        // builds. After validation, the rebuild starts from the compatibility string instead of
        // ConnectionString.
        ConnectionString savedCs = m_cs;
        
        // If we have validated the conn str, use the compatibility conn str.
        // Otherwise, just use the orig.
        string connectionString = m_passwValidated 
          ? savedCs.m_compString 
          : this.ConnectionString;

        m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(
                                       m_proxy,
                                       connectionString,
                                       m_orclCredential,
                                       m_accessToken,
                                       true,
                                       false);

        // Retain password info from old conn str obj
        m_cs.m_opaquePassw      = savedCs.m_opaquePassw;
        m_cs.m_opaqueProxyPassw = savedCs.m_opaqueProxyPassw;
        m_cs.m_bPasswSet        = savedCs.m_bPasswSet;
        m_cs.m_bProxyPasswSet   = savedCs.m_bProxyPasswSet;       

        // This marks that m_cs was replaced after a connection string had been set.
        m_csModified = true;
      }
    }

    // SetPEM sets the certsAndCredsPEM of this OracleConnection object,
    // and combined certsAndCreds with the new certsAndCredsPEM. 
    internal void SetPEM(OraclePEM oraclePEM)
    {
      // Same rules as SetP12, for PEM sources. A conflict with an SSO or P12 entry in the same
      // slot throws before anything changes.
      if ( m_connectionState == ConnectionState.Open )
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SetPEM"));

      //  If null, reset this connection object's wallet information from PEM source
      if ( oraclePEM == null )
      {
        // remove all certs from this connection object with PEM origin
        RemoveCertsAndCreds(OracleCertsAndCredsFormatInternal.PEM);
        // Only entries of PEM origin are dropped. SSO and P12 entries stay.
        m_certsAndCredsPEM = null;
      }
      else  // PEM is specified
      {
        // If the PEM object was not readonly, this is an error
        if ( !oraclePEM.m_certsAndCreds.m_bIsReadOnly )
          throw new ArgumentException(
                                      OracleStringResourceManager.GetErrorMesg(
                                                                               ResourceStringConstants.PASSW_READONLY,
                                                                               "OraclePEM"));

        // lazy instantiation of m_certsAndCreds in OracleConnection object
        if ( m_certsAndCreds == null )
          m_certsAndCreds = new CertsAndCreds();

        // Check for collisions with certs and creds from another format
        CheckCertsAndCredsCollisions(oraclePEM.m_certsAndCreds);

        // This is assigned only after the collision check succeeds.
        m_certsAndCredsPEM = oraclePEM.m_certsAndCreds;

        // Replace the certs and creds with those of the PEM source
        ReplaceCertsAndCreds(oraclePEM.m_certsAndCreds);
      }

      // The conn str has been previously set.  The new certs and/or creds may
      // affect the connection.properties associated with the new conn str.
      // We will recompute the conn str if this is the case.
      if ( m_cs != null )
      {
        ConnectionString savedCs = m_cs;

        // If we have validated the conn str, use the compatibility conn str.
        // Otherwise, just use the orig.
        string connectionString = m_passwValidated 
          ? savedCs.m_compString 
          : this.ConnectionString;

        m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(
                                       m_proxy,
                                       connectionString,
                                       m_orclCredential,
                                       m_accessToken,
                                       true,
                                       false);

        // Retain password info from old conn str obj
        m_cs.m_opaquePassw      = savedCs.m_opaquePassw;
        m_cs.m_opaqueProxyPassw = savedCs.m_opaqueProxyPassw;
        m_cs.m_bPasswSet        = savedCs.m_bPasswSet;
        m_cs.m_bProxyPasswSet   = savedCs.m_bProxyPasswSet;
        
        m_csModified = true;
      }
    }

    /// <summary>
    /// Precondition: m_certsAndCreds is not null, and its cert and cred arrays are no longer than
    /// those of the new source, because both are read with the same index. A slot conflicts only
    /// when both sides hold an entry and the existing entry has a different format. An entry of the
    /// same format is replaced later, not rejected. The first conflict throws before any entry has
    /// been changed.
    /// </summary>
    internal void CheckCertsAndCredsCollisions(CertsAndCreds newCertsAndCreds)
    {
      for ( int i = 0; i < m_certsAndCreds.m_certs.Length; i++ )
      {
        // A certificate already set from a different format
        // conflicts with the new one
        if ( newCertsAndCreds.m_certs[i] != null              &&
             m_certsAndCreds.m_certs[i]  != null              &&
             m_certsAndCreds.m_certs[i].Format != newCertsAndCreds.m_format )
        {
          throw new InvalidOperationException(
                                   OracleStringResourceManager.GetErrorMesg(
                                                        ResourceStringConstants.CON_IAM_PROP_CONFLICT, 
                                                        "Oracle" + newCertsAndCreds.m_certs[i].Format.ToString() + ": " + CertsAndCreds.IndexToCertFunc(i).ToString(),
                                                        "Oracle" + m_certsAndCreds.m_certs[i].Format.ToString() + ": " + CertsAndCreds.IndexToCertFunc(i).ToString(),
                                                        "OracleConnection object"));
        }
      }

      for ( int i = 0; i < m_certsAndCreds.m_creds.Length; i++ )
      {
        // A credential already set from a different format
        // conflicts with the new one
        if ( newCertsAndCreds.m_creds[i] != null &&
             m_certsAndCreds.m_creds[i] != null &&
             m_certsAndCreds.m_creds[i].Format != newCertsAndCreds.m_format )
        {
          throw new InvalidOperationException(
                                   OracleStringResourceManager.GetErrorMesg(
                                                        ResourceStringConstants.CON_IAM_PROP_CONFLICT,
                                                        "Oracle" + newCertsAndCreds.m_creds[i].Format.ToString() + ": " + CertsAndCreds.IndexToCredFunc(i).ToString(),
                                                        "Oracle" + m_certsAndCreds.m_creds[i].Format.ToString() + ": " + CertsAndCreds.IndexToCredFunc(i).ToString(),
                                                        "OracleConnection object"));
        }
      }
    }

    /// <summary>
    /// Every slot held by the incoming format is cleared, then each non-null slot of the new source
    /// is copied in. Entries of other formats are overwritten here without any check, so
    /// CheckCertsAndCredsCollisions must run first. For example, a slot that holds a PEM cert gets
    /// null when the new PEM source has null there, and a slot that holds a P12 cert keeps it when
    /// the new PEM source has null there.
    /// </summary>
    internal void ReplaceCertsAndCreds(CertsAndCreds newCertsAndCreds)
    {
      for ( int i = 0; i < m_certsAndCreds.m_certs.Length; i++ )
      {
        // Clear certs that came from the same format,
        // then take the ones from the new source.
        if ( m_certsAndCreds.m_certs[i] != null             &&
             m_certsAndCreds.m_certs[i].Format == newCertsAndCreds.m_format )
        {
          m_certsAndCreds.m_certs[i] = null;
        }
        if ( newCertsAndCreds.m_certs[i] != null )
        {
          m_certsAndCreds.m_certs[i] = newCertsAndCreds.m_certs[i];
        }
      }

      for ( int i = 0; i < m_certsAndCreds.m_creds.Length; i++ )
      {
        // Clear creds that came from the same format,
        // then take the ones from the new source.
        if ( m_certsAndCreds.m_creds[i] != null
             && m_certsAndCreds.m_creds[i].Format == newCertsAndCreds.m_format )
        {
          m_certsAndCreds.m_creds[i] = null;
        }
        if ( newCertsAndCreds.m_creds[i] != null )
        {
          m_certsAndCreds.m_creds[i] = newCertsAndCreds.m_creds[i];
        }
      }
    }

    // Given the source of the certificates, remove certificates from this
    // OracleConnection object and reset them.
    // e.g. call RemoveCertsAndCreds(OraclecertsAndCredsFormatInternal.PEM) will only
    // remove PEM certificates (PKCS12 and SSO remain), and set them to NULL.
    internal void RemoveCertsAndCreds(OracleCertsAndCredsFormatInternal format)
    {
      // No certs to remove
      if ( m_certsAndCreds == null ) return;

      // Clear out the certificates
      for ( int i = 0; i < m_certsAndCreds.m_certs.Length; i++ )
      {
        // Entries of other formats and empty slots are left alone, so a repeated call changes
        // nothing.
        if ( m_certsAndCreds.m_certs[i] != null &&
             m_certsAndCreds.m_certs[i].Format == format )
        {
          m_certsAndCreds.m_certs[i] = null;
        }
      }
      // Clear out the fixed creds
      for ( int i = 0; i < m_certsAndCreds.m_creds.Length; i++ )
      {
        if ( m_certsAndCreds.m_creds[i] != null &&
             m_certsAndCreds.m_creds[i].Format == format )
        {
          m_certsAndCreds.m_creds[i] = null;
        }
      }
    }

    // check if the cert and cred have been modified
    // Note:  certificate modified does not imply all certificates have been modified
    //        or vice verse, each certificate has been tracked.
    internal void CheckForModifiedCredsAndCerts()
    {
      // Flags are only ever set here, never cleared, so each merged flag is the OR of the matching
      // SSO, P12 and PEM source flags. Each per-slot loop reads the source array using the merged
      // array's length, so the lengths are expected to match. With no merged set there is nothing
      // to flag.
      if ( m_certsAndCreds == null ) return;

      // If the cert and cred were modified in some format, set the IAM modified 
      // flag in the OracleConnection object.
      if ( m_certsAndCredsSSO != null )
      {
        if ( m_certsAndCredsSSO.m_bCertificateModified )
        {
          m_certsAndCreds.m_bCertificateModified = true;

          for (int i = 0; i < m_certsAndCreds.m_certsModified.Length; i++)
          {
            if (m_certsAndCredsSSO.m_certsModified[i])
            {
              m_certsAndCreds.m_certsModified[i] = true;
            }
          }
        }

        if ( m_certsAndCredsSSO.m_bCredentialModified )
        {
          m_certsAndCreds.m_bCredentialModified = true;

          for (int i = 0; i < m_certsAndCreds.m_credsModified.Length; i++)
          {
            if (m_certsAndCredsSSO.m_credsModified[i])
            {
              m_certsAndCreds.m_credsModified[i] = true;
            }
          }
        }
      }

      if ( m_certsAndCredsP12 != null )
      {
        if ( m_certsAndCredsP12.m_bCertificateModified )
        {
          m_certsAndCreds.m_bCertificateModified = true;

          for (int i = 0; i < m_certsAndCreds.m_certsModified.Length; i++)
          {
            if (m_certsAndCredsP12.m_certsModified[i])
            {
              m_certsAndCreds.m_certsModified[i] = true;
            }
          }
        }

        if ( m_certsAndCredsP12.m_bCredentialModified )
        {
          m_certsAndCreds.m_bCredentialModified = true;

          for (int i = 0; i < m_certsAndCreds.m_credsModified.Length; i++)
          {
            if (m_certsAndCredsP12.m_credsModified[i])
            {
              m_certsAndCreds.m_credsModified[i] = true;
            }
          }
        }
      }
      
      if ( m_certsAndCredsPEM != null && m_certsAndCredsPEM.m_bCertificateModified )
      {
        m_certsAndCreds.m_bCertificateModified = true;

        for (int i = 0; i < m_certsAndCreds.m_certsModified.Length; i++)
        {
          if (m_certsAndCredsPEM.m_certsModified[i])
          {
            m_certsAndCreds.m_certsModified[i] = true;
          }
        }
      }
    }

    // Builds a key from the hash codes of the SSO, P12 and PEM
    // certificate and credential sources set on this object.
    internal String GetCertsAndCredsKey()
    {
      // Sources appear in the fixed order SSO, P12, PEM with no separator between entries, e.g.
      // "SSO:17PEM:42" when only SSO and PEM are set. With no source set the key is empty. Setting
      // a source object with a different hash code changes the key.
      StringBuilder key = new StringBuilder();

      if ( m_certsAndCredsSSO != null )
      {
        key.Append("SSO:").Append(m_certsAndCredsSSO.GetHashCode());
      }
      if ( m_certsAndCredsP12 != null )
      {
        key.Append("P12:").Append(m_certsAndCredsP12.GetHashCode());
      }
      if ( m_certsAndCredsPEM != null )
      {
        key.Append("PEM:").Append(m_certsAndCredsPEM.GetHashCode());
      }

      return key.ToString();
    }

    /// <summary>
    /// Rebuild shared by UseSNI, AutoProxy and HttpsProxy. It does nothing until a connection
    /// string has been set. Otherwise it rebuilds m_cs from the compatibility string once the
    /// password has been validated, or from ConnectionString before that. It then copies the
    /// password state of the old object and sets m_csModified.
    /// </summary>
    private void HandlePreviouslySetConnectStr()
    {
      if(this.m_cs != null)
      {
        ConnectionString savedCs = m_cs;
        // If we have validated the conn str, use the compatibility conn str.
        // Otherwise, just use the orig.
        string connectionString = m_passwValidated 
          ? savedCs.m_compString 
          : this.ConnectionString;
        
        this.m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(
                                            m_proxy,
                                            connectionString,
                                            m_orclCredential,
                                            m_accessToken,
                                            true,
                                            false);

        // Retain password info from old conn str obj
        m_cs.m_opaquePassw      = savedCs.m_opaquePassw;
        m_cs.m_opaqueProxyPassw = savedCs.m_opaqueProxyPassw;
        m_cs.m_bPasswSet        = savedCs.m_bPasswSet;
        m_cs.m_bProxyPasswSet   = savedCs.m_bProxyPasswSet;

        m_csModified = true; 
      }
    }

    #endregion Internal Methods
    #region Internal Properties

    /// <summary>
    ///  SSL Certificate Thumbprint, the last 20 bytes of the certificate. 
    ///  This property is for Windows only.
    /// </summary>
    [Category("Data")]
    [Description("Select the SSL Certificate via thumbprint.")]
    public string SSLCertificateThumbprint
    {
      get
      {
        return m_SSLCertificateThumbprint;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SSLCertificateThumbprint"));

        // Split() with no arguments splits on white space, so "ab cd\tef" becomes "ABCDEF". Null
        // and empty values are stored unchanged. ToUpper uses the current culture.
        string v = value;
        
        // Remove all white-sspace characters from the string.
        //The SSLCertificateThumbprint should always be upper case. 
        if (!string.IsNullOrEmpty(value))
          v = String.Concat(value.Split()).ToUpper();

        m_SSLCertificateThumbprint = v;

        if (ProviderConfig.m_bTraceLevelPublic)
        {
          Trace.Write(OracleTraceLevel.Public,
            OracleTraceTag.None,
            OracleTraceClassName.OracleConnection,
            OracleTraceFuncName.SSLCertificateThumbprint,
            "Set Thumbprint: " + (v == null ? "null" : v));
        }

        // m_cs is rebuilt from ConnectionString, and the password state of the old object is
        // carried over.
        if (m_cs != null)
        {
          ConnectionString saveCS = m_cs;
          this.m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(
                                           m_proxy,
                                           this.ConnectionString,
                                           m_orclCredential,
                                           m_accessToken,
                                           true,
                                           false);

          // Retain password info from old conn str obj
          m_cs.m_opaquePassw = saveCS.m_opaquePassw;
          m_cs.m_opaqueProxyPassw = saveCS.m_opaqueProxyPassw;
          m_cs.m_bPasswSet = saveCS.m_bPasswSet;
          m_cs.m_bProxyPasswSet = saveCS.m_bProxyPasswSet;       
        }
      }
    }

    // Virtual Property to override SqlNet.Authentication_Services
    [Category("Data")]
    [Description("Set the connection specific SqlNet.Authentication_Services")]
    public string SqlNetAuthenticationServices
    {
      get
      {
        return m_SqlNetAuthenticationServices;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SqlNetAuthenticationServices"));
        // Same normalization as the thumbprint: " tcps, kerberos5 " becomes "TCPS,KERBEROS5".
        string v = value;

        // Remove all white-sspace characters from the string.
        // SqlNet.Authentication_Services should always be upper case. 
        if (!string.IsNullOrEmpty(value))
          v = String.Concat(value.Split()).ToUpper();

        m_SqlNetAuthenticationServices = v;

        if (m_cs != null)
        {
          ConnectionString saveCS = m_cs;
          this.m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(
                                           m_proxy,
                                           this.ConnectionString,
                                           m_orclCredential,
                                           m_accessToken,
                                           true,
                                           false);

          // Retain password info from old conn str obj
          m_cs.m_opaquePassw = saveCS.m_opaquePassw;
          m_cs.m_opaqueProxyPassw = saveCS.m_opaqueProxyPassw;
          m_cs.m_bPasswSet = saveCS.m_bPasswSet;
          m_cs.m_bProxyPasswSet = saveCS.m_bProxyPasswSet;
        }
      }
    }

    // Virtual Property to override Names.directory_path
    [Category("Data")]
    [Description("Set the connection specific Names.directory_path")]
    public string NamesDirectoryPath
    {
      get
      {
        return m_NamesDirectoryPath;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "NamesDirectoryPath"));

        m_NamesDirectoryPath = value;

        if (m_cs != null)
        {
          ConnectionString saveCS = m_cs;
          
          // If we have validated the conn str, use the compatibility conn str.
          // Otherwise, just use the orig.
          string connectionString = m_passwValidated 
            ? saveCS.m_compString 
            : this.ConnectionString;

          this.m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(
                                           m_proxy,
                                           connectionString,
                                           m_orclCredential,
                                           m_accessToken,
                                           true,
                                           false);

          // Retain password info from old conn str obj
          m_cs.m_opaquePassw = saveCS.m_opaquePassw;
          m_cs.m_opaqueProxyPassw = saveCS.m_opaqueProxyPassw;
          m_cs.m_bPasswSet = saveCS.m_bPasswSet;
          m_cs.m_bProxyPasswSet = saveCS.m_bProxyPasswSet;

          m_csModified = true;
        }
      }
    }

    // Virtual Property to override sqlnet.allowed_logon_version_client
    [Category("Data")]
    [Description("Set the connection specific sqlnet.allowed_logon_version_client")]
    internal OracleAllowedLogonVersionClient SqlNetAllowedLogonVersionClient
    {
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SqlnetAllowedLogonVersionClient"));

        // Validation runs before the store, so an invalid value throws and leaves the previous
        // value and both set-by-app flags untouched.
        OracleConfiguration.ValidateALVEnum(value, "SqlNetAllowedLogonVersionClient");
        m_SqlnetAllowedLogonVersionClient = value;
        m_bALVCSetByApp = true;
        m_SqlnetAllowedLogonVersionClient_setByApp = true;
      }
    }

    // Virtual Property to override Sqlnet.Wallet_Override
    [Category("Data")]
    [Description("Set the connection specific Sqlnet.Wallet_Override")]
    public bool SqlnetWalletOverride
    {
      get
      {
        return m_SqlnetWalletOverride;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SqlnetWalletOverride"));

        m_SqlnetWalletOverride = value;

        if (m_cs != null)
        {
          ConnectionString saveCS = m_cs;

          // If we have validated the conn str, use the compatibility conn str.
          // Otherwise, just use the orig.
          string connectionString = m_passwValidated
            ? saveCS.m_compString
            : this.ConnectionString;

          this.m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(
                                           m_proxy,
                                           connectionString,
                                           m_orclCredential,
                                           m_accessToken,
                                           true,
                                           false);

          // Retain password info from old conn str obj
          m_cs.m_opaquePassw = saveCS.m_opaquePassw;
          m_cs.m_opaqueProxyPassw = saveCS.m_opaqueProxyPassw;
          m_cs.m_bPasswSet = saveCS.m_bPasswSet;
          m_cs.m_bProxyPasswSet = saveCS.m_bProxyPasswSet;

          m_csModified = true;
        }
      }
    }

    /// <summary>
    ///  This property returns the negotiated session data unit while the connection is open.
    ///  Otherwise it returns 0.
    /// </summary>
    [Category("Data")]
    [Description("Get negotiated SDU. Only valid after connection is opened, and before closing.")]
    public int NegotiatedSDU
    {
      get
      {
        // Every link up to the session context is checked, so a connection that is closed or has
        // no session context yields 0 instead of throwing.
        if (m_connectionState == ConnectionState.Open
          && m_oracleConnectionImpl != null
            && m_oracleConnectionImpl.m_oracleCommunication != null
              && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx != null)
        {

          return m_oracleConnectionImpl.m_oracleCommunication.SDU;
        }
        return 0;
      }
    }

    /// <summary>
    ///  This method returns whether the connection will be/is TLS encrypted.  
    /// </summary> 

    [Category("Data")]
    [Description("Determine whether TLS transport is being utilized.")]
    public bool IsTLSEncrypted
    {
      get
      {
        // Unlike NegotiatedSDU, this throws InvalidOperationException when the connection is not
        // open or has no connection option. The protocol is compared to "TCPS" ignoring case, so
        // "tcps" also counts.
        if (m_connectionState == ConnectionState.Open
          && m_oracleConnectionImpl != null
            && m_oracleConnectionImpl.m_oracleCommunication != null
              && m_oracleConnectionImpl.m_oracleCommunication.ConnectionOption != null)
        {

          return m_oracleConnectionImpl.m_oracleCommunication.ConnectionOption.Protocol.Equals("TCPS", StringComparison.InvariantCultureIgnoreCase);
        }
        else
        {
          throw new InvalidOperationException();
        }
      }
    }

    /// <summary>
    ///  This method returns whether the connection is using NNE (ANO) encryption.  
    /// </summary> 

    [Category("Data")]
    [Description("Determine whether NNE (ANO) encryption is in use.")]
    public bool IsNNEEncrypted
    {
      get
      {
        if (m_connectionState == ConnectionState.Open
          && m_oracleConnectionImpl != null
            && m_oracleConnectionImpl.m_oracleCommunication != null
              && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx != null)
        {

          // True only when m_ano exists, cryptoNeeded is set and an encryption algorithm was
          // chosen. If any one is missing the result is false.
          return (m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.m_ano != null &&
                  m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.cryptoNeeded &&
                  m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.encryptionAlg != null);
        }
        else
        {
          throw new InvalidOperationException();
        }
      }
    }

    /// <summary>
    ///  This method returns whether the connection is using NNE (ANO) checksumming.  
    /// </summary> 

    [Category("Data")]
    [Description("Determine whether NNE (ANO) checksumming is in use.")]
    public bool IsNNEChecksummed
    {
      get
      {
        if (m_connectionState == ConnectionState.Open
          && m_oracleConnectionImpl != null
            && m_oracleConnectionImpl.m_oracleCommunication != null
              && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx != null)
        {

          // Same shape as IsNNEEncrypted, but the last test is the data integrity algorithm held
          // on m_ano.
          return (m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.m_ano != null &&
                  m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.cryptoNeeded &&
                  m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.m_ano.dataIntegrityAlg != null);
        }
        else
        {
          throw new InvalidOperationException();
        }
      }
    }

    /// <summary>
    ///  This method sets the SDU for the connection. Only settable before MELTALIN.NET connection is opened.
    /// </summary>
    [Category("Data")]
    [Description("Set the SDU for the connection. Only settable one time for Connection Pool.")]
    public int SDU
    {
      set
      {
        // No range check is made on the value here. It only has to be set before opening.
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "set SDU"));
        m_SDU = value;

      }
    }


    /// <summary>
    ///  This method sets the Database Charset for this connection. 
    /// </summary>
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    [Browsable(false), Category("Data")]
    [Description("Set database charset for the connection. Only settable one time for Connection Pool.")]
    internal OracleDatabaseCharset DatabaseCharset
    {
      get
      {
        // The getter rejects only Closed, so any other state reads the stored value. The setter
        // rejects only Open.
        if (m_connectionState == ConnectionState.Closed)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
        return m_dbCharset;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "set DatabaseCharset"));
        m_dbCharset = value;

      }
    }


    /// <summary>
    ///  This method sets the Database NCharset for this connection. 
    /// </summary>
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    [Browsable(false), Category("Data")]
    [Description("Set database ncharset for the connection. Only settable one time for Connection Pool.")]
    internal OracleDatabaseNCharset DatabaseNCharset
    {
      get
      {
        // Same state rules as DatabaseCharset.
        if (m_connectionState == ConnectionState.Closed)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
        return m_dbNCharset;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "set DatabaseNCharset"));
        m_dbNCharset = value;

      }
    }

    internal int DatabaseMaxIdentifierLength
    {
      get
      {
        if (m_connectionState == ConnectionState.Closed)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
        // No null check is made on the impl, so one must be present whenever the state is not
        // Closed.
        return m_oracleConnectionImpl.m_maxIdentifierLength;
      }
    }

    // Capture TCP Fast Open state.
    // Property is internal
    internal bool? UseTCPFastOpen
    {
      get
      {
        return m_UseTcpFastOpen;
      }
      set
      {
      }
    }

    public bool OpenTelemetryTracing
    {
      get
      {
        return m_bOpenTelemetryTracing;
      }
      set
      {
        // This may be set in any state, even while open. Only a disposed object throws.
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        m_bOpenTelemetryTracing = value;
        m_bOpenTelemetryTracing_setByApp = true;
      }
    }

    public bool DatabaseOpenTelemetryTracing
    {
      get
      {
        return m_bDbOpenTelemetryTracing;
      }
      set
      {
        if (m_disposed)
          throw new ObjectDisposedException(GetType().Name);

        //If connection is open, then we need to update the value in the impl
        if (m_oracleConnectionImpl != null && value.ToString() != m_oracleConnectionImpl.m_endToEndMetrics[7])
        {
          m_bE2EMetricsChangedByClient = true; //Flag to set this value if pooled connection is re-opened by another app
          m_oracleConnectionImpl.m_endToEndMetrics[7] = value.ToString();
          m_oracleConnectionImpl.m_endToEndMetricsModified[4] = true;
          m_oracleConnectionImpl.m_endToEndMetricsModified[7] = string.Equals(m_oracleConnectionImpl.m_endToEndMetrics[7], Boolean.TrueString,
                                             StringComparison.OrdinalIgnoreCase);
        }

        m_bDbOpenTelemetryTracing = value;
        m_bDbOpenTelemetryTracing_setByApp = true;
      }
    }

    #endregion Internal Properties

    #region Properties

    /// <summary>
    ///  This method returns whether or not the SSL Certificate UI should be shown if multiple certificates are available. 
    /// </summary>
    [Description("Whether to allow the SSL Certificate selection UI")]
    [Category("Data")]
    public bool AllowCertificateSelectionUI
    {
      get
      {
        return m_AllowCertSelectionUI;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "AllowCertificateSelectionUI"));
        m_AllowCertSelectionUI = value;
      }
    }

    [Description("")]
    [Category("Data")]
    public bool KeepAlive
    {
      get
      {
        return m_bKeepAlive;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "KeepAlive"));
        m_bKeepAlive = value;
      }
    }

    /// <summary>
    /// DefaultValue only guides designers and serialization. It does not initialize
    /// m_keepAliveTime.
    /// </summary>
    [Description("")]
    [Category("Data")]
    [DefaultValue(60)]
    public int KeepAliveTime
    {
      get
      {
        return m_keepAliveTime;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "KeepAliveTime"));
        m_keepAliveTime = value;
      }
    }

    /// <summary>
    /// As with KeepAliveTime, the attribute does not initialize m_keepAliveInterval.
    /// </summary>
    [Description("")]
    [Category("Data")]
    [DefaultValue(6)]
    public int KeepAliveInterval
    {
      get
      {
        return m_keepAliveInterval;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "KeepAliveInterval"));
        m_keepAliveInterval = value;
      }
    }

    /// <summary>
    /// This method retrieves the transaction priority.
    /// </summary>
    public OracleTransactionPriority TransactionPriority
    {
      // While open with an impl, the value is read from the session, and an impl without priority
      // support raises OracleException 24562. Otherwise the stored local value is returned, even
      // if it was never applied to a session.
      get
      {
        // If connection is open, get from impl.
        // Otherwise, use local value.
        if (m_connectionState == ConnectionState.Open && m_oracleConnectionImpl != null)
        {
          // Check if value can be set based on the impl's txn priority indicator

          if (!m_oracleConnectionImpl.SupportTransactionPriority)
          {
            if (ProviderConfig.m_bTraceLevelPrivate)
              Trace.Write(OracleTraceLevel.Private,
                OracleTraceTag.Error,
                OracleTraceClassName.OracleConnection,
                OracleTraceFuncName.TransactionPriority,
                TraceObj,
                "Server does not support changing the transaction priority");

            throw new OracleException(24562, string.Empty, string.Empty,
              OracleStringResourceManager.GetErrorMesgWithErrCode(24562), -1);
          }

          return m_oracleConnectionImpl.GetSessionTransactionPriority();
        }

        return m_sessionTxnPriority;
      }
      set
      {
        // Within the range of values for txn priority?
        if (value != OracleTransactionPriority.Medium &&
             value != OracleTransactionPriority.High &&
              value != OracleTransactionPriority.Low)
          throw new ArgumentOutOfRangeException();

        // The value is stored before any open-state check, so it changes even when a later check
        // throws. m_bSessionTxnPrioritySet is set only when the whole setter completes.
        m_sessionTxnPriority = value;

        // While the connection is open, a set made inside a transaction throws before the impl
        // is updated, so the session keeps its priority.
        if (m_connectionState == ConnectionState.Open)
        {
          // A current Txn exists?  Exception
          if (IsInTransaction)
            throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_TRANSACTION));

          // Conn is open? Set trxn priority in OCI indirectly
          // by calling the impl
          if (m_oracleConnectionImpl != null)
          {
            // Check if value can be set - based on the impl's txn priority indicator
            // An exception will be thrown by the caller if this operation fails.
            if (!m_oracleConnectionImpl.SupportTransactionPriority)
            {
              if (ProviderConfig.m_bTraceLevelPrivate)
                Trace.Write(OracleTraceLevel.Private,
                  OracleTraceTag.Error,
                  OracleTraceClassName.OracleConnection,
                  OracleTraceFuncName.TransactionPriority,
                  TraceObj,
                  "Server does not support changing the transaction priority");

              throw new OracleException(24562, string.Empty, string.Empty,
                OracleStringResourceManager.GetErrorMesgWithErrCode(24562), -1);
            }

            // When ACEnabled reports true for the proxy, replay is disabled before the session
            // priority changes.
            if (OracleConnection.ACEnabled(m_proxy))
            {
              OracleFailoverMgrImpl.DisableReplayByApplicationCall(m_proxy,
                "set_TransactionPriority");
            }


            // Now set it in the impl
            m_oracleConnectionImpl.SetTransactionPriority(m_sessionTxnPriority);
          }
        }


        // Indicate that user set the property
        m_bSessionTxnPrioritySet = true;
      }
    }

    internal bool? UseSNI
    {
      get
      {
        return m_UseSNI;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "UseSNI"));
        m_UseSNI = value;

        // The value counts as set by the application even when it is null.
        m_UseSni_setByApp = true;
        if (this.m_cs != null)
        {
          HandlePreviouslySetConnectStr();
        }
      }
    }

    
    internal bool? AutoProxy
    {
      get
      {
        return m_AutoProxy;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "AutoProxy"));

        m_AutoProxy = value;

        // The value counts as set by the application even when it is null.
        m_AutoProxy_setByApp = true;
        if (this.m_cs != null)
        {
          HandlePreviouslySetConnectStr();
        }
      }
    }

    internal string HttpsProxy
    {
      get
      {
        return m_HttpsProxy;
      }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "HttpsProxy"));

        if (!string.IsNullOrEmpty(value))
        {
          // The addresses are discarded; the lookup only checks the host. An unresolvable name
          // throws (for example SocketException) before anything is stored. The lookup blocks the
          // calling thread until DNS answers.
          System.Net.Dns.GetHostAddresses(value);
        }

        m_HttpsProxy = value;

        // Null and empty values skip the lookup but still count as set by the application.
        m_HttpsProxy_setByApp = true;
        if (this.m_cs != null)
        {
          HandlePreviouslySetConnectStr();
        }
      }
    }
    #endregion Properties

    }
}
