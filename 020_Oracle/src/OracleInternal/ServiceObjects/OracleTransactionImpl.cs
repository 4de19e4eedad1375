using System;
using Oracle.DataAccess.Client;
using OracleInternal.ConnectionPool;
using OracleInternal.Common;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// Runs a local transaction on the native context of one pooled connection. Every native call
  /// happens under the context's sync object, so the context cannot be disposed mid-call.
  /// </summary>
  internal class OracleTransactionImpl
  {
    private OracleConnectionImpl m_connectionImpl;

    /*
     * Constructor
     */
    internal OracleTransactionImpl(
      OracleConnectionImpl connectionImpl
    )
    {
      // Stored before any check. Commit and Rollback read pooledConCtx through this field on every
      // call rather than keeping the context seen here.
      m_connectionImpl = connectionImpl;

      int retVal = 0;
      IntPtr errorHandle = IntPtr.Zero;

      // A plain cast, so a context of any other type throws InvalidCastException here instead of
      // reaching the null check.
      PooledConCtx pObj = (PooledConCtx)connectionImpl.pooledConCtx;

      // This unlocked test only avoids taking the lock for a context already known to be gone. The
      // test repeated under the lock is the one that decides.
      if (pObj != null && pObj.m_bOpsConCtxDisposed != true)
      {
        // __________ Hold the lock so that object is not destroyed before we finish using it _________ //
        lock (pObj.m_syncObject)
        {

          // __________ We need to check again since the condition could have changed ___________ //
          // _________ when we were waiting to acquire the lock _________ //
          if (pObj.m_bOpsConCtxDisposed != true)
          {
            try
            {
              retVal = OpsDTCTxn.LocalTxnStart(pObj.opsConCtx,
                out errorHandle);
              // The finally block still runs after this return. A nonzero native result is
              // therefore passed to HandleError before control leaves the constructor.
              return;
            }

            catch (Exception e)
            {
              if (ConfigBaseClass.m_TraceLevel != 0)
                OraTrace.TraceExceptionInfo(e);
              // A bare throw keeps the original stack trace. Tracing above is optional, and the
              // rethrow happens at every trace level.
              throw;
            }

            finally
            {
              // retVal starts at 0 and is set only when the native call returns. If that call
              // throws, this check is skipped and only the managed exception propagates.
              if (retVal != 0)
                OracleException.HandleError(retVal, null, errorHandle, null, null);
            }


          }          // End of if (m_bOpsConCtxDisposed != true)


          // ____ Time to throw an exception, since user tried to use a destroyed connection ___ //
          else
          {

            if (MELTALINConfig.m_bTraceLevelPrivate)
            {
              MELTALINTrace.Write(OracleTraceLevel.Private,
                             OracleTraceTag.MELTALIN_LIFECYCLE,
                             OracleTraceClassName.OracleTransactionImpl,
                             OracleTraceFuncName.ctor,
                             "Connection is destroyed");
            }

            // A null context and a disposed one raise the same error, so callers cannot tell the
            // two apart.
            throw new OracleException(3113,
                                       string.Empty, string.Empty,
                                       OpoErrResManager.GetErrorMesg(3113),
                                       0);
          }

        }        // End of lock(...)

      }

      else
      {
        // ____ Time to throw an exception, since user tried to use a destroyed connection ___ //

        if (MELTALINConfig.m_bTraceLevelPrivate)
        {
          MELTALINTrace.Write(OracleTraceLevel.Private,
                         OracleTraceTag.MELTALIN_LIFECYCLE,
                         OracleTraceClassName.OracleTransactionImpl,
                         OracleTraceFuncName.ctor,
                         "Connection is destroyed");
        }

        throw new OracleException(3113,
                                   string.Empty, string.Empty,
                                   OpoErrResManager.GetErrorMesg(3113),
                                   0);
      }
    }
    // End of constructor


    internal void Commit()
    {
      int retVal = 0;
      IntPtr errorHandle = IntPtr.Zero;

      // Fetched again on each call, so a context replaced or disposed since the transaction
      // started is checked now, not at construction.
      PooledConCtx pObj = (PooledConCtx)m_connectionImpl.pooledConCtx;

      if (pObj != null && pObj.m_bOpsConCtxDisposed != true)
      {
        // __________ Hold the lock so that object is not destroyed before we finish using it _________ //
        lock (pObj.m_syncObject)
        {

          // __________ We need to check again since the condition could have changed ___________ //
          // _________ when we were waiting to acquire the lock _________ //
          if (pObj.m_bOpsConCtxDisposed != true)
          {
            try
            {
              // Same pattern as the constructor: return inside try, with the finally turning a
              // nonzero result into HandleError.
              retVal = OpsDTCTxn.LocalTxnCommit(pObj.opsConCtx, out errorHandle);
              return;
            }

            catch (Exception e)
            {
              if (ConfigBaseClass.m_TraceLevel != 0)
                OraTrace.TraceExceptionInfo(e);
              throw;
            }

            finally
            {
              // Reached only when LocalTxnCommit has returned a nonzero result.
              if (retVal != 0)
                OracleException.HandleError(retVal, null, errorHandle, null, null);
            }
          }          // End of if (m_bOpsConCtxDisposed != true)


          // ____ Time to throw an exception, since user tried to use a destroyed connection ___ //
          else
          {

            if (MELTALINConfig.m_bTraceLevelPrivate)
            {
              MELTALINTrace.Write(OracleTraceLevel.Private,
                             OracleTraceTag.MELTALIN_LIFECYCLE,
                             OracleTraceClassName.OracleTransactionImpl,
                             OracleTraceFuncName.Commit,
                             "Connection is destroyed");
            }
            throw new OracleException(3113,
                                       string.Empty, string.Empty,
                                       OpoErrResManager.GetErrorMesg(3113),
                                       0);
          }

        }        // End of lock(...)
      }


      else
      {
        // ____ Time to throw an exception, since user tried to use a destroyed connection ___ //

        if (MELTALINConfig.m_bTraceLevelPrivate)
        {
          MELTALINTrace.Write(OracleTraceLevel.Private,
                         OracleTraceTag.MELTALIN_LIFECYCLE,
                         OracleTraceClassName.OracleTransactionImpl,
                         OracleTraceFuncName.Commit,
                         "Connection is destroyed");
        }
        throw new OracleException(3113,
                                   string.Empty, string.Empty,
                                   OpoErrResManager.GetErrorMesg(3113),
                                   0);
      }
    }
    // End of Commit


    internal void Rollback()
    {
      int retVal = 0;
      IntPtr errorHandle = IntPtr.Zero;

      PooledConCtx pObj = (PooledConCtx)m_connectionImpl.pooledConCtx;

      if (pObj != null && pObj.m_bOpsConCtxDisposed != true)
      {
        // __________ Hold the lock so that object is not destroyed before we finish using it _________ //
        lock (pObj.m_syncObject)
        {

          // __________ We need to check again since the condition could have changed ___________ //
          // _________ when we were waiting to acquire the lock _________ //
          if (pObj.m_bOpsConCtxDisposed != true)
          {
            try
            {
              // Abort is the native rollback. Its result is handled exactly as for commit.
              retVal = OpsDTCTxn.LocalTxnAbort(pObj.opsConCtx, out errorHandle);
              return;
            }

            catch (Exception e)
            {
              if (ConfigBaseClass.m_TraceLevel != 0)
                OraTrace.TraceExceptionInfo(e);
              throw;
            }

            finally
            {
              // Reached only when LocalTxnAbort has returned a nonzero result.
              if (retVal != 0)
                OracleException.HandleError(retVal, null, errorHandle, null, null);
            }

          }          // End of if (m_bOpsConCtxDisposed != true)


          // ____ Time to throw an exception, since user tried to use a destroyed connection ___ //
          else
          {
            if (MELTALINConfig.m_bTraceLevelPrivate)
            {
              MELTALINTrace.Write(OracleTraceLevel.Private,
                             OracleTraceTag.MELTALIN_LIFECYCLE,
                             OracleTraceClassName.OracleTransactionImpl,
                             OracleTraceFuncName.Rollback,
                             "Connection is destroyed");
            }
            throw new OracleException(3113,
                                       string.Empty, string.Empty,
                                       OpoErrResManager.GetErrorMesg(3113),
                                       0);
          }

        }        // End of lock(...)
      }


      else
      {
        // ____ Time to throw an exception, since user tried to use a destroyed connection ___ //

        if (MELTALINConfig.m_bTraceLevelPrivate)
        {
          MELTALINTrace.Write(OracleTraceLevel.Private,
                         OracleTraceTag.MELTALIN_LIFECYCLE,
                         OracleTraceClassName.OracleTransactionImpl,
                         OracleTraceFuncName.Rollback,
                         "Connection is destroyed");
        }
        throw new OracleException(3113,
                                   string.Empty, string.Empty,
                                   OpoErrResManager.GetErrorMesg(3113),
                                   0);
      }
    }
    // End of Rollback


  }
  // End of class OracleTransactionImpl

}
