using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// Object containing unparsed user certificates and credentials data and functionalities.
  /// </summary>
  internal class CertsAndCreds
  {
    /// <summary>
    /// Number of different certs in enum.
    /// </summary>
    internal static readonly int m_numCerts = Enum.GetNames(typeof(OracleCertificateFunctionality)).Length - 2;
  
    /// <summary>
    /// Number of different creds in enum.
    /// </summary>
    internal static readonly int m_numCreds = Enum.GetNames(typeof(OracleCredentialFunctionality)).Length - 2;

    /// <summary>
    /// One slot per credential functionality, indexed by FunctionalityToIndex. An empty slot is
    /// null.
    /// </summary>
    internal CertsAndCredsMetadata[] m_creds = new CertsAndCredsMetadata[m_numCreds];

    /// <summary>
    /// One slot per certificate functionality, indexed by FunctionalityToIndex. An empty slot is
    /// null.
    /// </summary>
    internal CertsAndCredsMetadata[] m_certs = new CertsAndCredsMetadata[m_numCerts];

    /// <summary>
    /// Parallel to m_creds. It is set on every change made by SetCredential and cleared only by
    /// ResetModified.
    /// </summary>
    internal bool[] m_credsModified = new bool[m_numCreds];

    internal bool[] m_certsModified = new bool[m_numCerts];

    internal bool m_bCertificateModified;

    internal bool m_bCredentialModified;

    internal CertsAndCredsMetadata m_lastCertAndCred;

    internal Dictionary<string, CertsAndCredsMetadata> m_fileMetadata = new Dictionary<string, CertsAndCredsMetadata>();

    internal string m_fileType;

    internal OracleCertsAndCredsFormatInternal m_format;

    /// <summary>
    /// Once set by MakeReadOnly, nothing in this class sets it back to false.
    /// </summary>
    internal bool m_bIsReadOnly = false;

    public CertsAndCreds()
    {
    }

    /// <summary>
    /// Constructor that specifies the internal format of the certs and creds.
    /// </summary>    
    public CertsAndCreds(OracleCertsAndCredsFormatInternal format)
    {
      // m_fileType is the format's enum name as a string.
      m_fileType = format.ToString();
      m_format = format;
    }

    /// <summary>
    /// Makes the CertsAndCreds object readonly and no longer modifiable.
    /// </summary>
    internal void MakeReadOnly()
    {
      m_bIsReadOnly = true;
    }

    /// <summary>
    /// Gets the credentials for the functionality specified.
    /// </summary>
    /// <param name="func">Credential functionality.</param>
    /// <returns>The metadata with all the necessary information to retrieve the credential.</returns>
    internal CertsAndCredsMetadata GetCredential(OracleCredentialFunctionality func)
    {
      return m_creds[FunctionalityToIndex(func)];
    }

    /// <summary>
    /// Gets the certificate for the functionality specified.
    /// </summary>
    /// <param name="func">Certificate functionality.</param>
    /// <returns>The metadata with all the necessary information to retrieve the certificate.</returns>
    internal CertsAndCredsMetadata GetCertificate(OracleCertificateFunctionality func)
    {
      return m_certs[FunctionalityToIndex(func)];
    }

    /// <summary>
    /// Sets the credentials with the specified CertsAndCredsMetaData.
    /// </summary>
    /// <param name="func">Credential functionality.</param>
    /// <param name="meta">Metadata with all the necessary information to retrieve the credential.</param>
    internal void SetCredential(OracleCredentialFunctionality func, CertsAndCredsMetadata meta)
    {
      // None sets nothing and returns quietly, even on a read-only collection.
      if (func == OracleCredentialFunctionality.None)
        return;

      int intVal = (int)func;
      // (v & (v - 1)) == 0 is true only for a single-bit value. Zero never reaches this point
      // because None returns earlier, so this branch handles exactly one functionality.
      if ((intVal & (intVal - 1)) == 0)
      {
        int index = FunctionalityToIndex(intVal);
        // When read-only, filling an empty slot throws. A slot that is already filled goes on to
        // the equality check below.
        if (m_bIsReadOnly && (m_creds[index] == null))
        {
          throw new OracleException(
            ResourceStringConstants.OBJECT_READ_ONLY,
            String.Empty,
            String.Empty,
            OracleStringResourceManager.GetErrorMesgWithErrCode(
              ResourceStringConstants.OBJECT_READ_ONLY, "Oracle" + meta.Format.ToString()), -1);
        }
        else if (!CertsAndCredsMetadata.Equals(meta, m_creds[index]))
        {
          m_creds[index] = meta;
          meta.m_bContaisnCred = true;
          meta.m_CertCredCollection = this;
          // Sets both the per-slot flag and the collection-wide flag. Only ResetModified clears
          // them.
          m_credsModified[index] = m_bCredentialModified = true;
        }
      }
      else
      {
        // For a combined value, each single flag is tested with (func | X) == func, which holds
        // exactly when X's bit is set in func. For example, SEPS | WSPA stores the same metadata
        // object in both the SEPS and WSPA slots.
        int index = FunctionalityToIndex(OracleCredentialFunctionality.SEPS);
        // When read-only, the whole call throws if any flag named in func points at an empty slot.
        // The check runs before any write, so no slot changes on failure.
        if (m_bIsReadOnly && ((func | OracleCredentialFunctionality.SEPS) == func && m_creds[FunctionalityToIndex(OracleCredentialFunctionality.SEPS)] == null ||
          (func | OracleCredentialFunctionality.LDAPSA) == func && m_creds[FunctionalityToIndex(OracleCredentialFunctionality.LDAPSA)] == null ||
          (func | OracleCredentialFunctionality.WSPA) == func && m_creds[FunctionalityToIndex(OracleCredentialFunctionality.WSPA)] == null ||
          (func | OracleCredentialFunctionality.WSSPA) == func && m_creds[FunctionalityToIndex(OracleCredentialFunctionality.WSSPA)] == null
          ))
          {
          throw new OracleException(
            ResourceStringConstants.OBJECT_READ_ONLY,
            String.Empty,
            String.Empty,
            OracleStringResourceManager.GetErrorMesgWithErrCode(
              ResourceStringConstants.OBJECT_READ_ONLY, "Oracle" + meta.Format.ToString()), -1);
        }
        else
        {
          if ((func | OracleCredentialFunctionality.SEPS) == func && !CertsAndCredsMetadata.Equals(meta, m_creds[index]))
          {
            m_creds[index] = meta;
            meta.m_bContaisnCred = true;
            meta.m_CertCredCollection = this;
            m_credsModified[index] = m_bCredentialModified = true;
          }

          index = FunctionalityToIndex(OracleCredentialFunctionality.LDAPSA);
          if ((func | OracleCredentialFunctionality.LDAPSA) == func && !CertsAndCredsMetadata.Equals(meta, m_creds[index]))
          {
            m_creds[index] = meta;
            meta.m_bContaisnCred = true;
            meta.m_CertCredCollection = this;
            m_credsModified[index] = m_bCredentialModified = true;
          }

          index = FunctionalityToIndex(OracleCredentialFunctionality.WSPA);
          if ((func | OracleCredentialFunctionality.WSPA) == func && !CertsAndCredsMetadata.Equals(meta, m_creds[index]))
          {
            m_creds[index] = meta;
            meta.m_bContaisnCred = true;
            meta.m_CertCredCollection = this;
            m_credsModified[index] = m_bCredentialModified = true;
          }

          index = FunctionalityToIndex(OracleCredentialFunctionality.WSSPA);
          if ((func | OracleCredentialFunctionality.WSSPA) == func && !CertsAndCredsMetadata.Equals(meta, m_creds[index]))
          {
            m_creds[index] = meta;
            meta.m_bContaisnCred = true;
            meta.m_CertCredCollection = this;
            m_credsModified[index] = m_bCredentialModified = true;
          }
        }
      }
    }

    /// <summary>
    /// Sets the certificate with the specified CertsAndCredsMetaData.
    /// </summary>
    /// <param name="func">Certificate functionality.</param>
    /// <param name="meta">Metadata with all the necessary information to retrieve the certificate.</param>
    internal void SetCertificate(OracleCertificateFunctionality func, CertsAndCredsMetadata meta)
    {
      // None sets nothing and returns quietly, even on a read-only collection.
      if (func == OracleCertificateFunctionality.None)
        return;

      int intVal = (int)func;
      // Same single-bit test as in SetCredential. None was already returned on, so zero cannot
      // reach here.
      if ((intVal & (intVal - 1)) == 0)
      {
        int index = FunctionalityToIndex(intVal);
        if (m_bIsReadOnly && (m_certs[index] == null))
        {
          throw new OracleException(
            ResourceStringConstants.OBJECT_READ_ONLY,
            String.Empty,
            String.Empty,
            OracleStringResourceManager.GetErrorMesgWithErrCode(
              ResourceStringConstants.OBJECT_READ_ONLY, "Oracle" + meta.Format.ToString()), -1);
        }
        else if (!CertsAndCredsMetadata.Equals(meta, m_certs[index]))
        {
          m_certs[FunctionalityToIndex(intVal)] = meta;
          meta.m_bContainsCert = true;
          meta.m_CertCredCollection = this;
          m_certsModified[index] = m_bCertificateModified = true;
        }
      }
      else
      {
        int index = FunctionalityToIndex(OracleCertificateFunctionality.LDAPS);
        // Checks every flag named in func before any slot is written, so a throw leaves all
        // certificate slots unchanged.
        if (m_bIsReadOnly && ((func | OracleCertificateFunctionality.LDAPS) == func && m_certs[FunctionalityToIndex(OracleCertificateFunctionality.LDAPS)] == null ||
          (func | OracleCertificateFunctionality.TCPS) == func && m_certs[FunctionalityToIndex(OracleCertificateFunctionality.TCPS)] == null ||
          (func | OracleCertificateFunctionality.WSS) == func && m_certs[FunctionalityToIndex(OracleCertificateFunctionality.WSS)] == null
          ))
        {
          throw new OracleException(
            ResourceStringConstants.OBJECT_READ_ONLY,
            String.Empty,
            String.Empty,
            OracleStringResourceManager.GetErrorMesgWithErrCode(
              ResourceStringConstants.OBJECT_READ_ONLY, "Oracle" + meta.Format.ToString()), -1);
        }
        else
        {
          // index still holds the LDAPS slot from above. It is reassigned before each of the later
          // checks.
          if ((func | OracleCertificateFunctionality.LDAPS) == func && !CertsAndCredsMetadata.Equals(meta, m_certs[index]))
          {
            m_certs[index] = meta;
            meta.m_bContainsCert = true;
            meta.m_CertCredCollection = this;
            m_certsModified[index] = m_bCertificateModified = true;
          }

          index = FunctionalityToIndex(OracleCertificateFunctionality.TCPS);
          if ((func | OracleCertificateFunctionality.TCPS) == func && !CertsAndCredsMetadata.Equals(meta, m_certs[index]))
          {
            m_certs[index] = meta;
            meta.m_bContainsCert = true;
            meta.m_CertCredCollection = this;
            m_certsModified[index] = m_bCertificateModified = true;
          }

          index = FunctionalityToIndex(OracleCertificateFunctionality.WSS);
          if ((func | OracleCertificateFunctionality.WSS) == func && !CertsAndCredsMetadata.Equals(meta, m_certs[index]))
          {
            m_certs[index] = meta;
            meta.m_bContainsCert = true;
            meta.m_CertCredCollection = this;
            m_certsModified[index] = m_bCertificateModified = true;
          }
        }
      }
    }

    /// <summary>
    /// Resets the Modified status of all certificates, credentials, and the entire collection.
    /// </summary>
    internal void ResetModified()
    {
      // Only the modified flags are cleared. Slot contents and the read-only state are kept.
      for (int i = 0; i < m_certsModified.Length; i++)
        m_certsModified[i] = false;
      for (int i = 0; i < m_credsModified.Length; i++)
        m_credsModified[i] = false;

      m_bCertificateModified = false;
      m_bCredentialModified = false;
    }

    /// <summary>
    /// Deletes the credential for the specified functionality.
    /// </summary>
    /// <param name="func">Credential functionality.</param>
    /// <param name="className">The name of the calling object so it can be mentioned in an exception.</param>
    internal void RemoveCredential(OracleCredentialFunctionality func, string className = "object")
    {
      // Removal is refused in any read-only state, even for None or for slots that are already
      // empty.
      if (m_bIsReadOnly)
      {
        throw new OracleException(
          ResourceStringConstants.OBJECT_READ_ONLY, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(
            ResourceStringConstants.OBJECT_READ_ONLY, className), -1);
      }
      else if (func == OracleCredentialFunctionality.None)
        return;
      else if(((int)func & ((int)func - 1)) == 0)
      {
        // Removing clears only the slot. The modified flags and the metadata's back-reference are
        // left as they were.
        m_creds[FunctionalityToIndex(func)] = null;
      }
      else
      {
        // Each flag set in a combined func clears its own slot, and flags that are not set are
        // ignored.
        if ((func | OracleCredentialFunctionality.SEPS) == func)
        {
          m_creds[FunctionalityToIndex(OracleCredentialFunctionality.SEPS)] = null;
        }
        if ((func | OracleCredentialFunctionality.LDAPSA) == func)
        {
          m_creds[FunctionalityToIndex(OracleCredentialFunctionality.LDAPSA)] = null;
        }
        if ((func | OracleCredentialFunctionality.WSPA) == func)
        {
          m_creds[FunctionalityToIndex(OracleCredentialFunctionality.WSPA)] = null;
        }
        if ((func | OracleCredentialFunctionality.WSSPA) == func)
        {
          m_creds[FunctionalityToIndex(OracleCredentialFunctionality.WSSPA)] = null;
        }
      }
    }

    /// <summary>
    /// Deletes the certificate for the specified functionality.
    /// </summary>
    /// <param name="func">Certificate functionality.</param>
    /// <param name="className">The name of the calling object so it can be mentioned in an exception.</param>
    internal void RemoveCertificate(OracleCertificateFunctionality func, string className = "object")
    {
      if (m_bIsReadOnly)
      {
        throw new OracleException(
          ResourceStringConstants.OBJECT_READ_ONLY, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(
            ResourceStringConstants.OBJECT_READ_ONLY, className), -1);
      }
      else if (func == OracleCertificateFunctionality.None)
        return;
      else if (((int)func & ((int)func - 1)) == 0)
      {
        m_certs[FunctionalityToIndex(func)] = null;
      }
      else
      {
        // Each flag set in a combined func clears its own certificate slot.
        if ((func | OracleCertificateFunctionality.LDAPS) == func)
        {
          m_certs[FunctionalityToIndex(OracleCertificateFunctionality.LDAPS)] = null;
        }
        if ((func | OracleCertificateFunctionality.TCPS) == func)
        {
          m_certs[FunctionalityToIndex(OracleCertificateFunctionality.TCPS)] = null;
        }
        if ((func | OracleCertificateFunctionality.WSS) == func)
        {
          m_certs[FunctionalityToIndex(OracleCertificateFunctionality.WSS)] = null;
        }
      }
    }

    /// <summary>
    /// Returns true if the object contains a credential for the passed functionality.
    /// </summary>
    /// <param name="func">Credential functionality.</param>
    /// <returns>True or false depending on whether or not the function being looked for exists.</returns>
    internal bool ContainsCredential(OracleCredentialFunctionality func)
    {
      // A null slot means no credential is stored for this functionality.
      return m_creds[FunctionalityToIndex(func)] != null;
    }

    /// <summary>
    /// Returns true if the object contains a certificate for the passed functionality.
    /// </summary>
    /// <param name="func">Certificate functionality.</param>
    /// <returns>True or false depending on whether or not the function being looked for exists.</returns>
    internal bool ContainsCertificate(OracleCertificateFunctionality func)
    {
      return m_certs[FunctionalityToIndex(func)] != null;
    }

    /// <summary>
    /// Returns a shallow clone of the CertsAndCreds collection.
    /// </summary>
    /// <returns>A clone of the CertsAndCreds collection.</returns>
    internal CertsAndCreds Clone()
    {
      // The parameterless constructor is used, so the clone has no format or file type. It is not
      // read-only, and its modified flags all start false.
      CertsAndCreds cloned = new CertsAndCreds();
      for (int i = 0; i < m_certs.Length; i++)
        cloned.m_certs[i] = this.m_certs[i];
      for (int i = 0; i < m_creds.Length; i++)
        cloned.m_creds[i] = this.m_creds[i];
      return cloned;
    }

    /// <summary>
    /// Maps the functionality value to an index.
    /// </summary>
    /// <param name="functionality">Credential or certificate functionality.</param>
    /// <returns>The index that corresponds to the functionality integer that was passed.</returns>
    internal static int FunctionalityToIndex(int functionality)
    {
      switch (functionality)
      {
        case 0:
          return 0;
        case 2:
          return 1;
        case 4:
          return 2;
        case 8:
          return 3;
        case 16:
          return 4;
        default:
          // For a single-bit value 2^k this returns k. For example, 32 gives 5 and 64 gives 6. The
          // explicit cases return the same k for 2 through 16, and 0 maps to 0.
          return (int)Math.Log(functionality, 2);
      }
    }

    /// <summary>
    /// Maps the functionality enum to an index.
    /// </summary>
    /// <param name="functionality">Certficate functionality.</param>
    /// <returns>The index that corresponds to the functionality integer that was passed.</returns>
    internal static int FunctionalityToIndex(OracleCertificateFunctionality functionality)
    {
      switch(functionality)
      {
        case OracleCertificateFunctionality.None:
          // None maps to -1. Indexing an array with it, as GetCertificate and ContainsCertificate
          // do, throws IndexOutOfRangeException.
          return -1;
        case OracleCertificateFunctionality.TCPS:
          return 0;
        case OracleCertificateFunctionality.LDAPS:
          return 1;
        case OracleCertificateFunctionality.WSS:
          return 2;
        default:
          // Unlike the int overload, the default case here subtracts 1. For example, 64 gives 6 -
          // 1 = 5, whereas FunctionalityToIndex(64) on an int gives 6.
          return (int)Math.Log((int)functionality, 2) - 1;
      }
    }

    /// <summary>
    /// Maps the functionality enum to an index.
    /// </summary>
    /// <param name="functionality">Credential functionality.</param>
    /// <returns>The index that corresponds to the functionality of that is passed.</returns>
    internal static int FunctionalityToIndex(OracleCredentialFunctionality functionality)
    {
      switch(functionality)
      {
        case OracleCredentialFunctionality.None:
          // None maps to -1. Indexing an array with it, as GetCredential and ContainsCredential
          // do, throws IndexOutOfRangeException.
          return -1;
        case OracleCredentialFunctionality.SEPS:
          return 0;
        case OracleCredentialFunctionality.LDAPSA:
          return 1;
        case OracleCredentialFunctionality.WSPA:
          return 2;
        case OracleCredentialFunctionality.WSSPA:
          return 3;
        default:
          return (int)Math.Log((int)functionality, 2) - 1;
      }
    }

    /// <summary>
    /// Converts the index of the array into a certificate functionality.
    /// </summary>
    /// <param name="i">Index of the certificate we are converting.</param>
    /// <returns>The functionality that corresponds to the passed in index.</returns>
    internal static OracleCertificateFunctionality IndexToCertFunc(int i)
    {
      // Returns 2^i. For example, i = 3 gives 8.
      return (OracleCertificateFunctionality)(int)Math.Pow(2, i);
    }

    /// <summary>
    /// Converts the index of the array into a credential functionality.
    /// </summary>
    /// <param name="i">Index of the credential we are converting.</param>
    /// <returns>The functionality that corresponds to the passed in index.</returns>
    internal static OracleCredentialFunctionality IndexToCredFunc(int i)
    {
      // Returns 2^i. For example, i = 0 gives 1 and i = 2 gives 4.
      return (OracleCredentialFunctionality)(int)Math.Pow(2, i);
    }

    /// <summary>
    /// Returns if the CertsAndCreds objects are equal.
    /// </summary>
    /// <param name="c1">First CertsAndCreds object.</param>
    /// <param name="c2">Second CertsAndCreds object.</param>
    /// <returns>True if the objects are equal and false otherwise.</returns>
    internal static bool Equals(CertsAndCreds c1, CertsAndCreds c2)
    {
      // Two null collections are equal, while a null and a non-null collection are not.
      if (c1 == null && c2 == null) 
        return true;
      if (c1 == null || c2 == null)
        return false;

      // Slot arrays always have the static sizes m_numCerts and m_numCreds, so c2 has at least as
      // many slots as c1.
      for(int i = 0; i < c1.m_certs.Length; i++)
      {
        CertsAndCredsMetadata m1 = c1.m_certs[i];
        CertsAndCredsMetadata m2 = c2.m_certs[i];
        if (!CertsAndCredsMetadata.Equals(m1, m2))
          return false;
      }
      for (int i = 0; i < c1.m_creds.Length; i++)
      {
        CertsAndCredsMetadata m1 = c1.m_creds[i];
        CertsAndCredsMetadata m2 = c2.m_creds[i];
        if (!CertsAndCredsMetadata.Equals(m1, m2))
          return false;
      }
      return true;
    }
  }

  /// <summary>
  /// Holds one certificate or credential, either as raw bytes or as a value in m_data, along with
  /// its format, source and an optional wallet password. Equality is based on a content hash that
  /// is computed once and cached.
  /// </summary>
  internal class CertsAndCredsMetadata
  {
    /// <summary>
    /// The format of this certificate or credential metadata (DER, PEM, etc.).
    /// </summary>
    private OracleCertsAndCredsFormatInternal m_format;

    /// <summary>
    /// The source of the certificate or credential.
    /// </summary>
    private OracleCertsAndCredsSource m_source;

    /// <summary>
    /// Object containing unparsed user certificates and credentials data and functionalities.
    /// </summary>
    internal CertsAndCreds m_CertCredCollection;

    internal bool m_bContaisnCred;

    /// <summary>
    /// True if this metadata object contains a cert.
    /// </summary>
    internal bool m_bContainsCert;

    /// <summary>
    /// Contains the credential or certificate in a form the can be parsed.
    /// </summary>
    private object m_data;

    /// <summary>
    /// Holds the additional wallet password.
    /// </summary>
    internal OracleOpaqueString m_passw = null;

    private byte[] m_bytes = null;

    private System.IO.FileSystemWatcher m_watcher = null;

    private bool m_bFileModified;

    private DateTime m_lastWriteTime;

    internal int m_hashCode;

    internal bool m_bHashCodeGenerated;

    internal X509Certificate2Collection x509Collection;

    public CertsAndCredsMetadata(OracleCertsAndCredsFormatInternal format, OracleCertsAndCredsSource source, object data, OracleOpaqueString passw = null)
    {
      m_format = format;
      m_source = source;
      m_data = data;

      // Holds the additional wallet password so that it can be retireved later.
      m_passw = passw;

      // Only store when the source is a byte array. Don't store when it's a file path.
      if (source == OracleCertsAndCredsSource.Byte)
      {
        // For byte sources the array is kept as given, not copied. Other sources leave m_bytes
        // null.
        m_bytes = GetBytes();
      }
    }

    internal byte[] Bytes
    {
      get
      {
        return m_bytes;
      }
    }

    internal string StringContent
    {
      get
      {
        // The cast throws InvalidCastException when m_data is not a string, for example when the
        // source is a byte array.
        return (string)m_data;
      }
    }

    internal byte[] GetBytes()
    {
      // A cached array is returned before m_source is checked.
      if (m_bytes != null)
        return m_bytes;

      // For sources other than Byte nothing is loaded here, so the result stays null.
      if (m_source == OracleCertsAndCredsSource.Byte)
        m_bytes = (byte[])m_data;

      return m_bytes;
    }

    /// <summary>
    /// Returns the password for the cert/cred.
    /// </summary>
    internal OracleOpaqueString Passw
    {
      get
      {
        return m_passw;
      }
    }

    /// <summary>
    /// Returns the format of this certificate or credential metadata (DER, PEM, etc.).
    /// </summary>
    internal OracleCertsAndCredsFormatInternal Format
    {
      get
      {
        return m_format;
      }
    }

    /// <summary>
    /// Returns the source of the cert or credential.
    /// </summary>
    internal OracleCertsAndCredsSource Source
    {
      get
      {
        return m_source;
      }
    }

    /// <summary>
    /// Returns the hash code of the contents of cert/cred.
    /// For PEM, it's just the StringContent. For DER, it's
    /// the SHA of the byte array contents.
    /// WALLET_PASSWORD does not affect the hash since only the files match/dont match to build a unique CertsAndCreds object.
    /// </summary>
    /// <returns>The hash code of the cert/cred's contents.</returns>
    public override int GetHashCode()
    {
      // The hash is computed once and then cached. The content is read only on the first call, so
      // the cached value assumes m_data and m_bytes do not change afterwards.
      if (m_bHashCodeGenerated)
        return m_hashCode;

      m_hashCode = 0;
      if (m_format == OracleCertsAndCredsFormatInternal.PEM)
      {
        // PEM content is hashed as the string held in m_data.
        m_hashCode = StringContent.GetHashCode();
      }
      else
      {
        using (SHA256 shaM = SHA256.Create())
        {
          // Every non-PEM format hashes the bytes held for the entry.
          byte[] shaHash = shaM.ComputeHash(Bytes);
          // Takes the first four bytes of the SHA-256 digest as the int hash. BitConverter uses
          // the machine's byte order.
          m_hashCode = BitConverter.ToInt32(shaHash, 0);
        }
      }
      m_bHashCodeGenerated = true;
      return m_hashCode;
    }

    /// <summary>
    /// Retruns if two cert/cred metadata objects are equal.
    /// </summary>
    internal static bool Equals(CertsAndCredsMetadata meta1, CertsAndCredsMetadata meta2)
    {
      // Two nulls are equal, which lets empty slots compare equal in the collection's Equals.
      if (meta1 == null && meta2 == null)
        return true;
      if ((meta1 == null && meta2 != null) || (meta1 != null && meta2 == null))
        return false;
      // Two entries count as equal when their hash codes match. The password never takes part,
      // because GetHashCode ignores it. A hash collision between different contents would also
      // count as equal.
      return meta1.GetHashCode() == meta2.GetHashCode();
    }
  }
}
