using System;
using System.Data;
using System.Data.Common;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.Network;
using Oracle.ManagedDataAccess.OpenTelemetry;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The present path of the connection (without the driver internals): Open logs on through
  /// OracleCommunication straight to the server stand-in, Close logs off.
  /// </summary>
  public sealed partial class OracleConnection
  {
    internal string m_connectionString = string.Empty;
    internal OracleCredential m_credential;
    internal ConnectionState m_connectionState = ConnectionState.Closed;
    internal OracleCommunication m_oracleCommunication;

    /// <summary>The network session of the open connection.</summary>
    internal OracleCommunication SessionCommunication { get { return m_oracleCommunication; } }

    // The local transaction's calls (OracleTransaction).
    internal void TxnCommit() { m_oracleCommunication.Commit(); }
    internal void TxnRollback() { m_oracleCommunication.Rollback(); }
    internal void TxnRollback(string savepointName) { m_oracleCommunication.Rollback(savepointName); }
    internal void TxnSave(string savepointName) { m_oracleCommunication.Save(savepointName); }
    internal void TxnEnd() { m_oraTransaction = null; }

    public OracleConnection() { }

    public OracleConnection(string connectionString)
    {
      ConnectionString = connectionString;
    }

    public OracleConnection(string connectionString, OracleCredential credential)
    {
      ConnectionString = connectionString;
      m_credential = credential;
    }

    public override string ConnectionString
    {
      get { return m_connectionString; }
      set
      {
        if (m_connectionState != ConnectionState.Closed)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_ALREADY_OPEN));
        // A configuration URL is resolved by its provider into the connection attributes and passwords.
        UrlProviderType providerType = OracleInternal.ConnectionPool.ConnectionString.GetUrlProviderType(value);
        ConnectionString cs;
        if (OracleInternal.ConnectionPool.ConnectionString.IsUrlConnStrType(providerType))
        {
          UrlConnInfo connInfo;
          try
          {
            connInfo = OracleInternal.ConnectionPool.ConnectionString.GetConnInfoFromMELTALINUrlProvider(providerType, value, false);
          }
          catch (Exception ex)
          {
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_NOT_WELL_FORMED),
              "ConnectionString", ex);
          }
          cs = new ConnectionString(connInfo.ConnectionString);
          if (connInfo.m_userOpaquePassw != null)
          {
            cs.m_opaquePassw = connInfo.m_userOpaquePassw;
            cs.m_bPasswSet = true;
          }
          if (connInfo.m_proxyOpaquePassw != null)
          {
            cs.m_opaqueProxyPassw = connInfo.m_proxyOpaquePassw;
            cs.m_bProxyPasswSet = true;
          }
        }
        else
          cs = new ConnectionString(value);
        m_connStrProviderType = providerType;
        m_cs = cs;
        m_connectionString = value ?? string.Empty;
      }
    }

    public OracleCredential Credential
    {
      get { return m_credential; }
      set { m_credential = value; }
    }

    public override int ConnectionTimeout { get { return m_cs == null ? 15 : m_cs.m_connectionTimeout; } }

    public override string Database { get { return m_cs == null ? string.Empty : m_cs.m_serviceName ?? string.Empty; } }

    public override string DataSource { get { return m_cs == null ? string.Empty : m_cs.m_dataSource ?? string.Empty; } }

    public override string ServerVersion
    {
      get
      {
        if (m_connectionState != ConnectionState.Open)
          throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
        return m_oracleCommunication.ServerVersion;
      }
    }

    public override ConnectionState State { get { return m_connectionState; } }

    public event OracleConnectionOpenEventHandler ConnectionOpen;

    public override void Open()
    {
      if (m_connectionState == ConnectionState.Open)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_ALREADY_OPEN));
      if (m_cs == null || !m_cs.m_bInitilialized)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE,
          "OracleConnection.ConnectionString"));
      if (m_connStrProviderType != UrlProviderType.Standard && !OracleConfiguration.IsConfigProviderEnabled(m_connStrProviderType))
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.PROVIDER_NOT_ENABLED,
          OracleConfigurationProvider.GetProviderName(m_connStrProviderType)));
      if (ProviderConfig.m_bTraceLevelPublic)
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleConnection,
          OracleTraceFuncName.Open, "(datasrc=" + m_cs.m_dataSource + ")");

      string userId = m_credential != null ? m_credential.m_userId : m_cs.m_userId;
      OracleOpaqueString passw = m_credential != null ? m_credential.m_opaquePassw : m_cs.m_opaquePassw;
      if (m_tokenProvider != null)
      {
        // token authentication: the token the provider gets is the logon credential
        OracleAccessToken token = m_tokenProvider.GetAccessToken(m_tokenConfiguration);
        passw = token == null ? null : token.m_opaqueDBToken;
      }
      // every open here logs on (no pool), so both open-tracing levels trace it
      OracleActivitySource tracing = OracleCommand.OracleActivitySource;
      System.Diagnostics.Activity span = tracing == null || tracing.EnableOpenCloseTracing == EnableOpenCloseTracing.None ? null :
        tracing.SpanStart("Open", this, null, CommandType.Text);
      OracleCommunication oc = new OracleCommunication();
      try
      {
        oc.Connect(new ConnectionOption(m_cs.m_host, m_cs.m_port, m_cs.m_serviceName), userId, passw, m_cs.m_connectionTimeout);
      }
      catch (Exception e)
      {
        if (span != null)
          tracing.SpanStop(span, -1, e);
        throw;
      }
      if (span != null)
        tracing.SpanStop(span, -1, null);
      m_oracleCommunication = oc;
      m_connectionState = ConnectionState.Open;
      OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
      if (ConnectionOpen != null)
        ConnectionOpen(new OracleConnectionOpenEventArgs(this));
    }

    public override void Close()
    {
      if (m_connectionState == ConnectionState.Closed)
        return;
      if (m_oraTransaction != null)
      {
        // an open local transaction ends with the connection: its work is rolled back
        try { m_oracleCommunication.Rollback(); } catch (OracleException) { }
        m_oraTransaction.m_connection = null;
        m_oraTransaction = null;
      }
      m_oracleCommunication.Disconnect();
      m_oracleCommunication = null;
      m_connectionState = ConnectionState.Closed;
      OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
      CheckOpen();
      if (m_oraTransaction != null)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_ALREADY_TXNED));
      if (isolationLevel == IsolationLevel.Unspecified)
        isolationLevel = IsolationLevel.ReadCommitted;
      if (isolationLevel != IsolationLevel.ReadCommitted && isolationLevel != IsolationLevel.Serializable)
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_INVALID_ISO_LEVEL), "isolationLevel");
      m_oracleCommunication.BeginTransaction();
      if (isolationLevel == IsolationLevel.Serializable)
        m_oracleCommunication.Execute("SET TRANSACTION ISOLATION LEVEL SERIALIZABLE", null, 0);
      m_oraTransaction = new OracleTransaction(this, isolationLevel);
      return m_oraTransaction;
    }

    public object Clone()
    {
      return new OracleConnection(m_connectionString, m_credential);
    }

    internal void CheckOpen()
    {
      if (m_connectionState != ConnectionState.Open)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
    }
  }
}
