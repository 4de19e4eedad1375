/*
 * Holds per-connection security and network settings that are meant to be fixed before the
 * connection opens, plus read-only views of the transport state once it is open. P12 and PEM
 * certificate and credential bundles are merged slot by slot into one shared container,
 * m_certsAndCreds: incoming bundles are first checked for collisions across formats, then swapped
 * in per format, and per-format removal clears their slots again. Modification flags from the SSO,
 * P12 and PEM bundles are folded into that container, and a key string records which bundles are
 * attached. Most setters throw while the connection is Open, and many rebuild the parsed m_cs
 * object through ConnectionString.GetCS, carrying the opaque password fields and flags over from
 * the previous instance.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Security.Cryptography;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.Core;
using OracleInternal.Core.Tracing;
using OracleInternal.Network;
using OracleInternal.Security;
using OracleInternal.SqlAndPlsqlParser;

namespace OracleInternal.ServiceObjects;

internal partial class OracleConnectionInternal
{
    /// <summary>
    /// Attaches or detaches a P12 bundle, and only while the connection is not Open. Passing null
    /// strips every P12-format entry from the merged container. A non-null bundle must be marked
    /// read-only, is checked for slot conflicts with other formats, and then replaces any earlier
    /// P12 entries. In both cases a cached m_cs is rebuilt so that it reflects the change.
    /// </summary>
    internal void SetP12(OracleP12 oracleP12)
    {
        if (m_connectionState == ConnectionState.Open)
        {
            throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SetP12"));
        }
        // Detaching removes only entries whose Format is P12, so PEM or SSO entries already in the
        // merged container stay. If nothing was ever merged, RemoveCertsAndCreds returns at once.
        if (oracleP12 == null)
        {
            RemoveCertsAndCreds(OracleCertsAndCredsFormatInternal.P12);
            m_certsAndCredsP12 = null;
        }
        else
        {
            // Only a bundle whose m_bIsReadOnly flag is set is accepted; any other bundle gets an
            // ArgumentException before connection state is touched.
            if (!oracleP12.m_certsAndCreds.m_bIsReadOnly)
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PASSW_READONLY, "OracleP12"));
            }
            // The merged container is created on first use, so both the collision check and the
            // replace step below can index its arrays.
            if (m_certsAndCreds == null)
            {
                m_certsAndCreds = new CertsAndCreds();
            }
            // The collision check runs before any field is assigned, so a conflict throws and
            // leaves m_certsAndCredsP12 and the merged slots as they were.
            CheckCertsAndCredsCollisions(oracleP12.m_certsAndCreds);
            m_certsAndCredsP12 = oracleP12.m_certsAndCreds;
            ReplaceCertsAndCreds(oracleP12.m_certsAndCreds);
        }
        // GetCS returns a new ConnectionString object, so the old one is held in cS to copy the
        // password state that the rebuilt object would otherwise lose.
        if (m_cs != null)
        {
            ConnectionString cS = m_cs;
            // After the password has been validated, the rebuild starts from the old object's
            // m_compString; before that, it starts from the ConnectionString property.
            string connectionStr = (m_passwValidated ? cS.m_compString : ConnectionString);
            m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, connectionStr, m_orclCredential, m_accessToken, bCheckGridTNSAdmin: true, m_bLogDecrypted: false);
            // The opaque password and proxy password, with their "set" flags, are copied from the
            // old object onto the rebuilt one.
            m_cs.m_opaquePassw = cS.m_opaquePassw;
            m_cs.m_opaqueProxyPassw = cS.m_opaqueProxyPassw;
            m_cs.m_bPasswSet = cS.m_bPasswSet;
            m_cs.m_bProxyPasswSet = cS.m_bProxyPasswSet;
            // Marks m_cs as replaced since the last time it was used.
            m_csModified = true;
        }
    }

    /// <summary>
    /// Does the same as SetP12 for a PEM bundle: it rejects changes while Open, requires a
    /// read-only bundle, checks collisions, replaces only PEM-format entries, strips only PEM
    /// entries on null, and rebuilds m_cs.
    /// </summary>
    internal void SetPEM(OraclePEM oraclePEM)
    {
        if (m_connectionState == ConnectionState.Open)
        {
            throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SetPEM"));
        }
        if (oraclePEM == null)
        {
            RemoveCertsAndCreds(OracleCertsAndCredsFormatInternal.PEM);
            m_certsAndCredsPEM = null;
        }
        else
        {
            if (!oraclePEM.m_certsAndCreds.m_bIsReadOnly)
            {
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PASSW_READONLY, "OraclePEM"));
            }
            if (m_certsAndCreds == null)
            {
                m_certsAndCreds = new CertsAndCreds();
            }
            CheckCertsAndCredsCollisions(oraclePEM.m_certsAndCreds);
            m_certsAndCredsPEM = oraclePEM.m_certsAndCreds;
            ReplaceCertsAndCreds(oraclePEM.m_certsAndCreds);
        }
        if (m_cs != null)
        {
            ConnectionString cS = m_cs;
            string connectionStr = (m_passwValidated ? cS.m_compString : ConnectionString);
            m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, connectionStr, m_orclCredential, m_accessToken, bCheckGridTNSAdmin: true, m_bLogDecrypted: false);
            m_cs.m_opaquePassw = cS.m_opaquePassw;
            m_cs.m_opaqueProxyPassw = cS.m_opaqueProxyPassw;
            m_cs.m_bPasswSet = cS.m_bPasswSet;
            m_cs.m_bProxyPasswSet = cS.m_bProxyPasswSet;
            m_csModified = true;
        }
    }

    /// <summary>
    /// Walks each cert and credential slot of the merged container and throws if the incoming
    /// bundle fills a slot that is already held by an entry of a different format. The incoming
    /// arrays are indexed with the merged array lengths, so both must have at least that many
    /// slots. A slot held by the same format is not a conflict, because ReplaceCertsAndCreds
    /// overwrites it.
    /// </summary>
    internal void CheckCertsAndCredsCollisions(CertsAndCreds newCertsAndCreds)
    {
        for (int i = 0; i < m_certsAndCreds.m_certs.Length; i++)
        {
            // Example: slot 0 holds a PEM cert and the incoming P12 bundle also has a slot 0 cert,
            // so this throws and names both formats and the slot's function. If slot 0 held a P12
            // cert instead, no exception is raised.
            if (newCertsAndCreds.m_certs[i] != null && m_certsAndCreds.m_certs[i] != null && m_certsAndCreds.m_certs[i].Format != newCertsAndCreds.m_format)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_IAM_PROP_CONFLICT, "Oracle" + newCertsAndCreds.m_certs[i].Format.ToString() + ": " + CertsAndCreds.IndexToCertFunc(i), "Oracle" + m_certsAndCreds.m_certs[i].Format.ToString() + ": " + CertsAndCreds.IndexToCertFunc(i), "OracleConnection object"));
            }
        }
        for (int j = 0; j < m_certsAndCreds.m_creds.Length; j++)
        {
            if (newCertsAndCreds.m_creds[j] != null && m_certsAndCreds.m_creds[j] != null && m_certsAndCreds.m_creds[j].Format != newCertsAndCreds.m_format)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_IAM_PROP_CONFLICT, "Oracle" + newCertsAndCreds.m_creds[j].Format.ToString() + ": " + CertsAndCreds.IndexToCredFunc(j), "Oracle" + m_certsAndCreds.m_creds[j].Format.ToString() + ": " + CertsAndCreds.IndexToCredFunc(j), "OracleConnection object"));
            }
        }
    }

    /// <summary>
    /// Merges a bundle slot by slot, and assumes CheckCertsAndCredsCollisions has already passed.
    /// Each slot is first cleared if it holds an entry of the incoming format, then filled if the
    /// incoming bundle has an entry there.
    /// </summary>
    internal void ReplaceCertsAndCreds(CertsAndCreds newCertsAndCreds)
    {
        for (int i = 0; i < m_certsAndCreds.m_certs.Length; i++)
        {
            // Clearing first means a same-format entry from an earlier bundle does not survive in
            // a slot that the new bundle leaves empty.
            if (m_certsAndCreds.m_certs[i] != null && m_certsAndCreds.m_certs[i].Format == newCertsAndCreds.m_format)
            {
                m_certsAndCreds.m_certs[i] = null;
            }
            // Example: slots 0 and 1 hold old P12 certs and the new P12 bundle has only slot 1.
            // Slot 0 ends up null and slot 1 takes the new cert. A PEM entry in slot 2 is left
            // alone.
            if (newCertsAndCreds.m_certs[i] != null)
            {
                m_certsAndCreds.m_certs[i] = newCertsAndCreds.m_certs[i];
            }
        }
        for (int j = 0; j < m_certsAndCreds.m_creds.Length; j++)
        {
            if (m_certsAndCreds.m_creds[j] != null && m_certsAndCreds.m_creds[j].Format == newCertsAndCreds.m_format)
            {
                m_certsAndCreds.m_creds[j] = null;
            }
            if (newCertsAndCreds.m_creds[j] != null)
            {
                m_certsAndCreds.m_creds[j] = newCertsAndCreds.m_creds[j];
            }
        }
    }

    /// <summary>
    /// Nulls every cert and credential slot whose entry has the given format, leaves entries of
    /// other formats, and does nothing when no merged container exists yet.
    /// </summary>
    internal void RemoveCertsAndCreds(OracleCertsAndCredsFormatInternal format)
    {
        if (m_certsAndCreds == null)
        {
            return;
        }
        for (int i = 0; i < m_certsAndCreds.m_certs.Length; i++)
        {
            if (m_certsAndCreds.m_certs[i] != null && m_certsAndCreds.m_certs[i].Format == format)
            {
                m_certsAndCreds.m_certs[i] = null;
            }
        }
        for (int j = 0; j < m_certsAndCreds.m_creds.Length; j++)
        {
            if (m_certsAndCreds.m_creds[j] != null && m_certsAndCreds.m_creds[j].Format == format)
            {
                m_certsAndCreds.m_creds[j] = null;
            }
        }
    }

    /// <summary>
    /// Folds the modification flags of each attached source bundle into the merged container with
    /// OR semantics. A flag is only ever set to true here and never cleared, so earlier marks stay.
    /// Source arrays are indexed using the merged array lengths. With no merged container the
    /// method returns at once.
    /// </summary>
    internal void CheckForModifiedCredsAndCerts()
    {
        if (m_certsAndCreds == null)
        {
            return;
        }
        if (m_certsAndCredsSSO != null)
        {
            if (m_certsAndCredsSSO.m_bCertificateModified)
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
            if (m_certsAndCredsSSO.m_bCredentialModified)
            {
                m_certsAndCreds.m_bCredentialModified = true;
                for (int j = 0; j < m_certsAndCreds.m_credsModified.Length; j++)
                {
                    if (m_certsAndCredsSSO.m_credsModified[j])
                    {
                        m_certsAndCreds.m_credsModified[j] = true;
                    }
                }
            }
        }
        if (m_certsAndCredsP12 != null)
        {
            if (m_certsAndCredsP12.m_bCertificateModified)
            {
                m_certsAndCreds.m_bCertificateModified = true;
                for (int k = 0; k < m_certsAndCreds.m_certsModified.Length; k++)
                {
                    if (m_certsAndCredsP12.m_certsModified[k])
                    {
                        m_certsAndCreds.m_certsModified[k] = true;
                    }
                }
            }
            if (m_certsAndCredsP12.m_bCredentialModified)
            {
                m_certsAndCreds.m_bCredentialModified = true;
                for (int l = 0; l < m_certsAndCreds.m_credsModified.Length; l++)
                {
                    if (m_certsAndCredsP12.m_credsModified[l])
                    {
                        m_certsAndCreds.m_credsModified[l] = true;
                    }
                }
            }
        }
        // For the PEM bundle only the certificate flags are folded in; its credential flags are
        // not read here.
        if (m_certsAndCredsPEM != null && m_certsAndCredsPEM.m_bCertificateModified)
        {
            m_certsAndCreds.m_bCertificateModified = true;
            for (int m = 0; m < m_certsAndCreds.m_certsModified.Length; m++)
            {
                if (m_certsAndCredsPEM.m_certsModified[m])
                {
                    m_certsAndCreds.m_certsModified[m] = true;
                }
            }
        }
    }

    /// <summary>
    /// Builds a string naming which bundles are attached, in the fixed order SSO, P12, PEM, each
    /// tag followed by that object's GetHashCode value, for example "P12:123PEM:456". With no
    /// bundle attached the result is an empty string.
    /// </summary>
    internal string GetCertsAndCredsKey()
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (m_certsAndCredsSSO != null)
        {
            stringBuilder.Append("SSO:").Append(m_certsAndCredsSSO.GetHashCode());
        }
        if (m_certsAndCredsP12 != null)
        {
            stringBuilder.Append("P12:").Append(m_certsAndCredsP12.GetHashCode());
        }
        if (m_certsAndCredsPEM != null)
        {
            stringBuilder.Append("PEM:").Append(m_certsAndCredsPEM.GetHashCode());
        }
        return stringBuilder.ToString();
    }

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
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SSLCertificateThumbprint"));
            }
            string text = value;
            if (!string.IsNullOrEmpty(value))
            {
                // Splitting with a null separator splits on whitespace, and Concat joins the
                // pieces, so all whitespace is removed before upper-casing; " ab cd\tef " becomes
                // "ABCDEF". A null or empty value is stored unchanged.
                text = string.Concat(value.Split((char[])null)).ToUpper();
            }
            m_SSLCertificateThumbprint = text;
            if (ProviderConfig.m_bTraceLevelPublic)
            {
                Trace.Write(OracleTraceLevel.Public, OracleTraceTag.None, OracleTraceClassName.OracleConnection, OracleTraceFuncName.SSLCertificateThumbprint, "Set Thumbprint: " + ((text == null) ? "null" : text));
            }
            if (m_cs != null)
            {
                ConnectionString cS = m_cs;
                // This rebuild always starts from the ConnectionString property, whatever
                // m_passwValidated is, and it leaves m_csModified as it was.
                m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, ConnectionString, m_orclCredential, m_accessToken, bCheckGridTNSAdmin: true, m_bLogDecrypted: false);
                m_cs.m_opaquePassw = cS.m_opaquePassw;
                m_cs.m_opaqueProxyPassw = cS.m_opaqueProxyPassw;
                m_cs.m_bPasswSet = cS.m_bPasswSet;
                m_cs.m_bProxyPasswSet = cS.m_bProxyPasswSet;
            }
        }
    }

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
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SqlNetAuthenticationServices"));
            }
            string text = value;
            if (!string.IsNullOrEmpty(value))
            {
                // Uses the same normalization as the thumbprint: all whitespace is removed and the
                // text is upper-cased, so "tcps, kerberos5" becomes "TCPS,KERBEROS5".
                text = string.Concat(value.Split((char[])null)).ToUpper();
            }
            m_SqlNetAuthenticationServices = text;
            if (m_cs != null)
            {
                ConnectionString cS = m_cs;
                m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, ConnectionString, m_orclCredential, m_accessToken, bCheckGridTNSAdmin: true, m_bLogDecrypted: false);
                m_cs.m_opaquePassw = cS.m_opaquePassw;
                m_cs.m_opaqueProxyPassw = cS.m_opaqueProxyPassw;
                m_cs.m_bPasswSet = cS.m_bPasswSet;
                m_cs.m_bProxyPasswSet = cS.m_bProxyPasswSet;
            }
        }
    }

    [Description("Set the connection specific Names.directory_path")]
    [Category("Data")]
    public string NamesDirectoryPath
    {
        get
        {
            return m_NamesDirectoryPath;
        }
        set
        {
            if (m_connectionState == ConnectionState.Open)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "NamesDirectoryPath"));
            }
            // The path is stored exactly as given, with no trimming or case change, before m_cs is
            // rebuilt.
            m_NamesDirectoryPath = value;
            if (m_cs != null)
            {
                ConnectionString cS = m_cs;
                string connectionStr = (m_passwValidated ? cS.m_compString : ConnectionString);
                m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, connectionStr, m_orclCredential, m_accessToken, bCheckGridTNSAdmin: true, m_bLogDecrypted: false);
                m_cs.m_opaquePassw = cS.m_opaquePassw;
                m_cs.m_opaqueProxyPassw = cS.m_opaqueProxyPassw;
                m_cs.m_bPasswSet = cS.m_bPasswSet;
                m_cs.m_bProxyPasswSet = cS.m_bProxyPasswSet;
                m_csModified = true;
            }
        }
    }

    [Category("Data")]
    [Description("Set the connection specific sqlnet.allowed_logon_version_client")]
    internal OracleAllowedLogonVersionClient SqlNetAllowedLogonVersionClient
    {
        set
        {
            if (m_connectionState == ConnectionState.Open)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SqlnetAllowedLogonVersionClient"));
            }
            // The value is validated before it is stored, so a rejected value leaves the previous
            // setting in place.
            OracleConfiguration.ValidateALVEnum(value, "SqlNetAllowedLogonVersionClient");
            m_SqlnetAllowedLogonVersionClient = value;
            // Both "set by app" flags are raised on every successful set. Unlike the neighbouring
            // setters, this one does not rebuild m_cs.
            m_bALVCSetByApp = true;
            m_SqlnetAllowedLogonVersionClient_setByApp = true;
        }
    }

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
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "SqlnetWalletOverride"));
            }
            m_SqlnetWalletOverride = value;
            if (m_cs != null)
            {
                ConnectionString cS = m_cs;
                string connectionStr = (m_passwValidated ? cS.m_compString : ConnectionString);
                m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, connectionStr, m_orclCredential, m_accessToken, bCheckGridTNSAdmin: true, m_bLogDecrypted: false);
                m_cs.m_opaquePassw = cS.m_opaquePassw;
                m_cs.m_opaqueProxyPassw = cS.m_opaqueProxyPassw;
                m_cs.m_bPasswSet = cS.m_bPasswSet;
                m_cs.m_bProxyPasswSet = cS.m_bProxyPasswSet;
                m_csModified = true;
            }
        }
    }

    [Description("Get negotiated SDU. Only valid after connection is opened, and before closing.")]
    [Category("Data")]
    public int NegotiatedSDU
    {
        get
        {
            // Returns 0, not an exception, whenever the connection is not Open or any link from
            // the implementation object to the session context is missing.
            if (m_connectionState == ConnectionState.Open && m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_oracleCommunication != null && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx != null)
            {
                return m_oracleConnectionImpl.m_oracleCommunication.SDU;
            }
            return 0;
        }
    }

    [Category("Data")]
    [Description("Determine whether TLS transport is being utilized.")]
    public bool IsTLSEncrypted
    {
        get
        {
            if (m_connectionState == ConnectionState.Open && m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_oracleCommunication != null && m_oracleConnectionImpl.m_oracleCommunication.ConnectionOption != null)
            {
                // TLS is reported only when the connection's protocol is "TCPS", compared without
                // regard to case.
                return m_oracleConnectionImpl.m_oracleCommunication.ConnectionOption.Protocol.Equals("TCPS", StringComparison.InvariantCultureIgnoreCase);
            }
            // Unlike NegotiatedSDU, this getter throws when the connection is not Open or the
            // connection option is missing.
            throw new InvalidOperationException();
        }
    }

    [Category("Data")]
    [Description("Determine whether NNE (ANO) encryption is in use.")]
    public bool IsNNEEncrypted
    {
        get
        {
            if (m_connectionState == ConnectionState.Open && m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_oracleCommunication != null && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx != null)
            {
                // Encryption counts as active only when there is an ANO object, crypto is flagged
                // as needed, and an encryption algorithm was chosen.
                return m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.m_ano != null && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.cryptoNeeded && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.encryptionAlg != null;
            }
            throw new InvalidOperationException();
        }
    }

    [Description("Determine whether NNE (ANO) checksumming is in use.")]
    [Category("Data")]
    public bool IsNNEChecksummed
    {
        get
        {
            if (m_connectionState == ConnectionState.Open && m_oracleConnectionImpl != null && m_oracleConnectionImpl.m_oracleCommunication != null && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx != null)
            {
                // Uses the same test as IsNNEEncrypted, except that it looks for a data-integrity
                // algorithm on the ANO object.
                return m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.m_ano != null && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.cryptoNeeded && m_oracleConnectionImpl.m_oracleCommunication.m_sessionCtx.m_ano.dataIntegrityAlg != null;
            }
            throw new InvalidOperationException();
        }
    }

    [Description("Set the SDU for the connection. Only settable one time for Connection Pool.")]
    [Category("Data")]
    public int SDU
    {
        set
        {
            if (m_connectionState == ConnectionState.Open)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "set SDU"));
            }
            // The value is only stored here and there is no getter; the negotiated value is read
            // through NegotiatedSDU once the connection is open.
            m_SDU = value;
        }
    }

    [Description("Set database charset for the connection. Only settable one time for Connection Pool.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    [Category("Data")]
    internal OracleDatabaseCharset DatabaseCharset
    {
        get
        {
            // The getter throws only in the Closed state, while the setter throws only in the Open
            // state; other states pass both checks.
            if (m_connectionState == ConnectionState.Closed)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
            }
            return m_dbCharset;
        }
        set
        {
            if (m_connectionState == ConnectionState.Open)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "set DatabaseCharset"));
            }
            m_dbCharset = value;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Description("Set database ncharset for the connection. Only settable one time for Connection Pool.")]
    [Category("Data")]
    [Browsable(false)]
    internal OracleDatabaseNCharset DatabaseNCharset
    {
        get
        {
            if (m_connectionState == ConnectionState.Closed)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
            }
            return m_dbNCharset;
        }
        set
        {
            if (m_connectionState == ConnectionState.Open)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "set DatabaseNCharset"));
            }
            m_dbNCharset = value;
        }
    }

    internal int DatabaseMaxIdentifierLength
    {
        get
        {
            if (m_connectionState == ConnectionState.Closed)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
            }
            // Read from the implementation object, which is expected to exist whenever the state
            // is not Closed.
            return m_oracleConnectionImpl.m_maxIdentifierLength;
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
            // Only disposal is checked, so this flag can be changed while the connection is Open.
            if (m_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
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
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The bool is compared in its ToString form ("True" or "False") with metrics slot 7,
            // so setting the current value again changes nothing on the implementation.
            if (m_oracleConnectionImpl != null && value.ToString() != m_oracleConnectionImpl.m_endToEndMetrics[7])
            {
                m_bE2EMetricsChangedByClient = true;
                m_oracleConnectionImpl.m_endToEndMetrics[7] = value.ToString();
                m_oracleConnectionImpl.m_endToEndMetricsModified[4] = true;
                // Example: going from false to true stores "True" in slot 7 and marks slot 7
                // modified. Going back to false stores "False" and leaves that flag false, while
                // flag 4 is set in both cases.
                m_oracleConnectionImpl.m_endToEndMetricsModified[7] = m_oracleConnectionImpl.m_endToEndMetrics[7].Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
            // The local field and its "set by app" flag are updated even when no implementation
            // exists yet or the value did not change.
            m_bDbOpenTelemetryTracing = value;
            m_bDbOpenTelemetryTracing_setByApp = true;
        }
    }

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
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "AllowCertificateSelectionUI"));
            }
            m_AllowCertSelectionUI = value;
        }
    }

    [Category("Data")]
    [Description("")]
    public bool KeepAlive
    {
        get
        {
            return m_bKeepAlive;
        }
        set
        {
            if (m_connectionState == ConnectionState.Open)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "KeepAlive"));
            }
            m_bKeepAlive = value;
        }
    }

    /// <summary>
    /// DefaultValue is only metadata for designers and serializers; it does not assign
    /// m_keepAliveTime.
    /// </summary>
    [DefaultValue(60)]
    [Category("Data")]
    [Description("")]
    public int KeepAliveTime
    {
        get
        {
            return m_keepAliveTime;
        }
        set
        {
            if (m_connectionState == ConnectionState.Open)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "KeepAliveTime"));
            }
            m_keepAliveTime = value;
        }
    }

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
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "KeepAliveInterval"));
            }
            m_keepAliveInterval = value;
        }
    }

    public OracleTransactionPriority TransactionPriority
    {
        get
        {
            // While Open, the getter asks the implementation for the live session priority and
            // throws if the server lacks support. Otherwise it returns the cached value.
            if (m_connectionState == ConnectionState.Open && m_oracleConnectionImpl != null)
            {
                if (!m_oracleConnectionImpl.SupportTransactionPriority)
                {
                    if (ProviderConfig.m_bTraceLevelPrivate)
                    {
                        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.TransactionPriority, TraceObj, "Server does not support changing the transaction priority");
                    }
                    throw new OracleException(24562, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(24562), -1);
                }
                return m_oracleConnectionImpl.GetSessionTransactionPriority();
            }
            return m_sessionTxnPriority;
        }
        set
        {
            // Only Low, Medium and High are accepted; any other enum value throws before anything
            // is stored.
            if (value != OracleTransactionPriority.Medium && value != OracleTransactionPriority.High && value != OracleTransactionPriority.Low)
            {
                throw new ArgumentOutOfRangeException();
            }
            // The cached value is updated before the Open-state checks, so it already holds the
            // new priority if one of the later checks throws.
            m_sessionTxnPriority = value;
            if (m_connectionState == ConnectionState.Open)
            {
                // A set made inside a transaction throws before the server-side change is sent.
                if (IsInTransaction)
                {
                    throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CURRENTLY_IN_TRANSACTION));
                }
                if (m_oracleConnectionImpl != null)
                {
                    if (!m_oracleConnectionImpl.SupportTransactionPriority)
                    {
                        if (ProviderConfig.m_bTraceLevelPrivate)
                        {
                            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnection, OracleTraceFuncName.TransactionPriority, TraceObj, "Server does not support changing the transaction priority");
                        }
                        throw new OracleException(24562, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(24562), -1);
                    }
                    // When application continuity is enabled for this proxy, replay is disabled
                    // before the priority change is sent.
                    if (OracleConnection.ACEnabled(m_proxy))
                    {
                        OracleFailoverMgrImpl.DisableReplayByApplicationCall(m_proxy, "set_TransactionPriority");
                    }
                    m_oracleConnectionImpl.SetTransactionPriority(m_sessionTxnPriority);
                }
            }
            // This flag is raised only when no exception was thrown, whether the connection was
            // Open or closed.
            m_bSessionTxnPrioritySet = true;
        }
    }

    /// <summary>
    /// Rebuilds m_cs the same way SetP12 does, copying the password state from the old object and
    /// marking m_csModified. It is shared by the SNI, proxy and HTTPS proxy setters.
    /// </summary>
    private void HandlePreviouslySetConnectStr()
    {
        if (m_cs != null)
        {
            ConnectionString cS = m_cs;
            string connectionStr = (m_passwValidated ? cS.m_compString : ConnectionString);
            m_cs = OracleInternal.ConnectionPool.ConnectionString.GetCS(m_proxy, connectionStr, m_orclCredential, m_accessToken, bCheckGridTNSAdmin: true, m_bLogDecrypted: false);
            m_cs.m_opaquePassw = cS.m_opaquePassw;
            m_cs.m_opaqueProxyPassw = cS.m_opaqueProxyPassw;
            m_cs.m_bPasswSet = cS.m_bPasswSet;
            m_cs.m_bProxyPasswSet = cS.m_bProxyPasswSet;
            m_csModified = true;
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
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "UseSNI"));
            }
            m_UseSNI = value;
            // The "set by app" flag is raised even when the value is null.
            m_UseSni_setByApp = true;
            if (m_cs != null)
            {
                HandlePreviouslySetConnectStr();
            }
        }
    }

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

    internal bool? AutoProxy
    {
        get
        {
            return m_AutoProxy;
        }
        set
        {
            if (m_connectionState == ConnectionState.Open)
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "AutoProxy"));
            }
            m_AutoProxy = value;
            m_AutoProxy_setByApp = true;
            if (m_cs != null)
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
            {
                throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "HttpsProxy"));
            }
            if (!string.IsNullOrEmpty(value))
            {
                // The resolved addresses are discarded; a host that cannot be resolved makes the
                // lookup throw, so the value is never stored.
                System.Net.Dns.GetHostAddresses(value);
            }
            m_HttpsProxy = value;
            m_HttpsProxy_setByApp = true;
            if (m_cs != null)
            {
                HandlePreviouslySetConnectStr();
            }
        }
    }
}
