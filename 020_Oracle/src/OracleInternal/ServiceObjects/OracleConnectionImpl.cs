/*
 * Wraps a pooled native connection context. The constructor copies the session id, serial number,
 * instance name and database version details out of the native value context, builds a
 * ConnectionString snapshot and creates the MTS transaction context. ConnectionString derives the
 * promotable-transaction setting and a semicolon-separated authentication string from the same
 * pooled context. Both constructors dereference the native pointer held in that context, so it
 * must point to valid memory while they run.
 */
using System;
using System.Transactions;
using System.Diagnostics.CodeAnalysis;
using OracleInternal.ServiceObjects;
using OracleInternal.MTS;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security;
using Oracle.DataAccess.Client;
namespace OracleInternal.ServiceObjects
{
  //ConnectionImpl implementation

  [
  SuppressMessage("Microsoft.Design", "CA1049:TypesThatOwnNativeResourcesShouldBeDisposable",
      Justification = "m_pooledConCtx handle is always obtained from the connection pool and the pool will handle the release of this resource."),
  SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", 
     Justification="m_cs is a fully qualified name used consistently."),
  SuppressMessage("Microsoft.Usage", "CA2216:DisposableTypesShouldDeclareFinalizer", 
     Justification="m_pooledConCtx handle is always obtained from the connection pool and the pool will handle the release of this resource.")
  ]
  internal class OracleConnectionImpl
  {
    /// <summary>
    /// Both stay -1 until the constructor overwrites them from the native context.
    /// </summary>
    public long m_endUserSessionId=-1;
    internal int m_endUserSerialNum=-1;
    internal MTSTxnCtx m_mtsTxnCtx; // Txn ctx for MTS 
    internal ConnectionString m_cs; // cached connection string
    internal PooledConCtx m_pooledConCtx; // pooled conn ctx
    internal MTSTxnRM m_mtsTxnRM; // DTC Txn Resource Manager
   
    internal string m_instanceName = String.Empty;
    
    internal bool  m_bConnected = true; // Is the Oracle connection valid? true, when this field is false Oracle
                                        // connection will be closed 
    
    // flag indicating support of Promotable Single Phase Enlistment captured from Version string 
    internal bool IsSupportPromotableTransaction = true; 

    //Constructor
    internal unsafe OracleConnectionImpl(PooledConCtx pooledConCtx)
    {
      m_pooledConCtx = pooledConCtx; 

      // Reads through an unmanaged pointer, so a null or freed pOpoConValCtx fails here before any
      // later field is set.
      m_endUserSessionId = pooledConCtx.pOpoConValCtx->sessid;
      m_endUserSerialNum = pooledConCtx.pOpoConValCtx->serial;
      
      //Capture flag presenting support of investigating the database version.
      IsSupportPromotableTransaction = IsDBVer_11_1_0_7_OrHigher(pooledConCtx.pOpoConValCtx);
      
      m_cs = new ConnectionString(pooledConCtx);

      m_instanceName = pooledConCtx.opoConRefCtx.instanceName;

      m_mtsTxnCtx = MTSTxnCtx.CreateMTSTxnCtx(pooledConCtx);

      m_bConnected = true; 
    }

    internal unsafe bool IsDBVer_11_1_0_7_OrHigher(OpoConValCtx* pOpoConValCtx)
    {

      if ((pOpoConValCtx->MajorVersion > 11) ||
          ((pOpoConValCtx->MajorVersion == 11) && (pOpoConValCtx->MinorVersion > 1)) ||
          ((pOpoConValCtx->MajorVersion == 11) && 
           (pOpoConValCtx->MinorVersion == 1) && 
           (pOpoConValCtx->PatchSetVersion >=7)))
        return true; 
      else
        return false;
    }
    internal  void SetAutoCommit(bool bAutoCommit)
    {
    }             
  }
  // class OracleConnectionImpl
  #region ConnectionString

  internal class ConnectionString
  {
    internal  OracleInternal.Common.PromotableTransaction m_promotableTransaction;

    internal string m_constring = String.Empty;
    internal string UserAuthenticationString = String.Empty;
    internal string ServerID = string.Empty;


    internal unsafe ConnectionString(PooledConCtx pooledConCtx)
    {
      m_constring = pooledConCtx.conString;
      ServerID    = pooledConCtx.opoConRefCtx.dataSource; 
      // A positive PSPE value maps to enum value 0, and zero or a negative value maps to 1.
      m_promotableTransaction = (Common.PromotableTransaction)(((*(pooledConCtx.pOpoConValCtx)).PSPE > 0) ? 0 : 1);
      UserAuthenticationString = GetUserAuthenticationString(pooledConCtx);
    }

    /// <summary>
    /// Example: user "/" with no proxy and no DBA privilege yields "USER ID=/;osuser=" followed by
    /// the current Windows account name. A nonzero privilege is appended as its integer value.
    /// </summary>
    internal unsafe string GetUserAuthenticationString(PooledConCtx pooledConCtx)
    {
      string userId = pooledConCtx.opoConRefCtx.userID;
      int dbaPrivilege = (*(pooledConCtx.pOpoConValCtx)).DBAPrivilege;
      string proxyUserId = pooledConCtx.opoConRefCtx.proxyUserId;
      // This is read on every call, even when it ends up unused, so it reflects the Windows
      // identity of the calling thread at that moment.
      string osUser = WindowsIdentity.GetCurrent().Name;

      string sRes = String.Empty;
     
      sRes = "USER ID="+userId;

      if (dbaPrivilege != 0)
        sRes += ";DBA PRIVILEGE=" + dbaPrivilege;

      if (!String.IsNullOrEmpty(proxyUserId))
      {
        sRes += ";PROXY USER ID=" + proxyUserId; 

        // When a proxy user is present, the osuser part depends only on the proxy being "/", not
        // on the user id.
        if (proxyUserId == "/")
        {
          sRes += ";osuser=" + osUser;
        }
      }
      else
      {
        if (userId == "/")
        {
          sRes += ";osuser=" + osUser;
        }
      }
      return sRes;
    }
  }
  // class ConnectionString 
  #endregion
}
// ServiceObjects namespace
