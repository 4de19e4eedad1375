/*
 * Implements the public ADO.NET connection surface by handing every call to the
 * OracleConnectionInternal delegate, which the parameterless constructor builds and links back to
 * this object. After each call that can change the parsed settings (setting ConnectionString,
 * setting Credential, Open), the delegate's m_cs is copied into this class's m_cs so the two stay
 * in step. Transaction calls also go to the delegate, and Close and TxnEnd clear the local
 * transaction reference.
 */
using System;
using System.Data;
using System.Data.Common;
using OracleInternal.Common;
using OracleInternal.Network;
using OracleInternal.ServiceObjects;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// The connection's work is its delegate's (OracleConnectionInternal): Open takes a session from
  /// the pool (OracleConnectionImpl), Close gives it back, transactions run on the session.
  /// </summary>
  public sealed partial class OracleConnection
  {
    public OracleConnection()
    {
      m_delegate = new OracleConnectionInternal();
      // Links the delegate back to this wrapper before any setting is assigned, so the link
      // already exists when the other constructors set the string and credential.
      m_delegate.m_proxy = this;
    }

    public OracleConnection(string connectionString)
      : this()
    {
      ConnectionString = connectionString;
    }

    public OracleConnection(string connectionString, OracleCredential credential)
      : this(connectionString)
    {
      // The credential is set after the connection string, so the m_cs copied last reflects both.
      Credential = credential;
    }

    public override string ConnectionString
    {
      get { return m_delegate.ConnectionString; }
      set
      {
        m_delegate.ConnectionString = value;
        // Copied again after the delegate has parsed the new string; without this, m_cs would
        // still describe the previous string.
        m_cs = m_delegate.m_cs;
        m_connStrProviderType = m_delegate.m_connStrProviderType;
      }
    }

    public OracleCredential Credential
    {
      get { return m_delegate.Credential; }
      set
      {
        m_delegate.Credential = value;
        m_cs = m_delegate.m_cs;
      }
    }

    public override int ConnectionTimeout { get { return m_delegate.ConnectionTimeout; } }

    public override string Database { get { return m_delegate.Database; } }

    public override string DataSource { get { return m_delegate.DataSource; } }

    public override string ServerVersion { get { return m_delegate.ServerVersion; } }

    public override ConnectionState State { get { return m_delegate.State; } }

    public override event StateChangeEventHandler StateChange
    {
      add { m_stateChangeEventHandler += value; }
      remove { m_stateChangeEventHandler -= value; }
    }

    public event OracleConnectionOpenEventHandler ConnectionOpen
    {
      add { m_conOpenEventHandler += value; }
      remove { m_conOpenEventHandler -= value; }
    }

    public override void Open()
    {
      m_delegate.Open();
      // Open may change the delegate's m_cs, so it is copied again once Open returns; if Open
      // throws, the old copy stays.
      m_cs = m_delegate.m_cs;
    }

    public override void Close()
    {
      m_delegate.Close();
      // Cleared only after the delegate's Close returns, so if Close throws, the transaction
      // reference is kept.
      m_oraTransaction = null;
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
      return m_delegate.BeginDbTransaction(isolationLevel);
    }

    public object Clone()
    {
      // Builds a new connection from the same string and credential; it starts closed and shares
      // neither the delegate nor the event subscriptions.
      return new OracleConnection(ConnectionString, Credential);
    }

    internal void CheckOpen()
    {
      // Any state other than Open counts as closed here.
      if (State != ConnectionState.Open)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_CLOSED));
    }

    /// <summary>The network session of the open connection's session.</summary>
    internal OracleCommunication SessionCommunication
    {
      get
      {
        CheckOpen();
        // Reached only after CheckOpen passes; the impl's communication object is returned as is.
        return m_delegate.m_oracleConnectionImpl.m_oracleCommunication;
      }
    }

    // The local transaction's calls (OracleTransaction).
    internal void TxnCommit() { m_delegate.Commit(null); }
    internal void TxnRollback() { m_delegate.Rollback(null); }
    internal void TxnRollback(string savepointName) { m_delegate.Rollback(null, savepointName); }
    internal void TxnSave(string savepointName) { m_delegate.Save(null, savepointName); }

    /// <summary>
    /// Clears the transaction reference on both this wrapper and the delegate, so the two cannot
    /// disagree about whether a transaction is active.
    /// </summary>
    internal void TxnEnd()
    {
      m_oraTransaction = null;
      m_delegate.m_oraTransaction = null;
    }
  }
}
