using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// The delegate of OracleConnection: its open (a session from the pool), its close (the session
  /// goes back to the pool), its local transactions and what its trace lines carry.
  /// </summary>
  internal partial class OracleConnectionInternal
  {
    // The configuration files are read once, before the first open.
    internal static bool m_bAtLeastOneConOpen;

    // The name of the driver the session reports to the server (built once).
    internal static string m_sProviderName;

    // The lowest database version with client-initiated continuous query notification.
    internal const int MIN_DBVER_FOR_CIC_BASED_CQN = 23;

    internal const string s_Open = "Open";

    // The network encryption and checksum algorithms a connection may ask for.
    internal static readonly string[] m_SupportedEncryptionTypes = { "AES256", "AES192", "AES128" };
    internal static readonly string[] m_DeprecatedEncryptionTypes = { "3DES168", "3DES112", "DES", "DES40", "RC4_256", "RC4_128", "RC4_56", "RC4_40" };
    internal static readonly string[] m_SupportedChecksumTypes = { "SHA512", "SHA384", "SHA256" };
    internal static readonly string[] m_DeprecatedChecksumTypes = { "SHA1", "MD5" };

    // The driver's name and version as the server sees them.
    internal static class ClientVersion
    {
      internal const string Name = "Oracle.ManagedDataAccess";
    }

    internal const string NuGetVersionNumber = "23";

    /// <summary>Written in the trace lines of this connection.</summary>
    internal string TraceObj
    {
      get { return "(conid=" + m_id + ")"; }
    }

    /// <summary>The credential the connection opens with; a change parses the connection string again.</summary>
    internal OracleCredential Credential
    {
      get { return m_orclCredential; }
      set
      {
        if (m_connectionState == ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(50090, "Credential"));
        m_orclCredential = value;
        HandlePreviouslySetConnectStr();
      }
    }

    /// <summary>OpenTelemetry spans are written for the connection (its own setting, else the global one).</summary>
    internal bool IsMeltalinOpenTelemetryEnabled()
    {
      return m_bOpenTelemetryTracing_setByApp ? m_bOpenTelemetryTracing : OracleConfiguration.OpenTelemetryTracing;
    }

    internal void OpenInternal(bool bAsync)
    {
      OpenInternalAsync(bAsync).AsTask().GetAwaiter().GetResult();
    }

    /// <summary>
    /// Closes the connection: an open local transaction is rolled back, and the session goes back
    /// to its pool (or logs off when the connection string does not pool).
    /// </summary>
    internal void Close()
    {
      if (ProviderConfig.m_bTraceLevelPublic)
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleConnection,
          OracleTraceFuncName.Close, TraceObj);
      if (m_connectionState == ConnectionState.Closed || m_oracleConnectionImpl == null)
        return;
      OracleConnectionImpl impl = m_oracleConnectionImpl;
      try
      {
        if (m_oraTransaction != null)
        {
          OracleLogicalTransaction lt;
          try { impl.m_oracleTransactionImpl.Rollback(m_proxy, out lt); }
          catch (OracleException) { }
          m_oraTransaction.m_connection = null;
          m_oraTransaction = null;
        }
        if (impl.m_pm != null && impl.m_pm.m_bSvrSupportRequestBoundary)
          impl.EndRequest(true, false);
        impl.m_connWeakReference = null;
        OracleConnectionDispenser<OraclePoolManager, OraclePool, OracleConnectionImpl>.Put(impl, m_proxy);
      }
      finally
      {
        m_oracleConnectionImpl = null;
        ConnectionState before = m_connectionState;
        m_connectionState = ConnectionState.Closed;
        if (m_proxy.m_stateChangeEventHandler != null)
          RaiseStateChange(before, m_connectionState);
      }
    }

    /// <summary>Begins a local transaction of the session: autocommit is off until it ends.</summary>
    internal OracleTransaction BeginTransaction(IsolationLevel isolationLevel)
    {
      if (m_connectionState != ConnectionState.Open)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
      if (m_oraTransaction != null)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_ALREADY_TXNED));
      if (isolationLevel != IsolationLevel.ReadCommitted && isolationLevel != IsolationLevel.Serializable)
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_INVALID_ISO_LEVEL), "isolationLevel");
      m_oracleConnectionImpl.m_oracleTransactionImpl.Begin(isolationLevel);
      m_oraTransaction = new OracleTransaction(m_proxy, isolationLevel);
      m_proxy.m_oraTransaction = m_oraTransaction;
      return m_oraTransaction;
    }
  }
}
