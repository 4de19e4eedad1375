/*
 * Closes the objects that depend on a pooled connection when it closes, and pings the server to
 * check that it is alive. FireConnectionCloseEventAsync copies the live weak references under
 * lockOnWeakReferenceObjList, then closes each target by its type outside that lock and drops
 * entries of any other type. PingServerAsync takes the connection locks, sends a ping along with
 * any pending piggyback requests, and reads the reply. Its nested finally blocks restore the
 * timeout and release the locks. Both methods trace entry and exit when private tracing is on, and
 * log exceptions through OracleException.HandleError before rethrowing them.
 */
using System;
using System.Collections.Generic;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.Network;
using OracleInternal.TTC;
using Oracle.ManagedDataAccess.Client;
using System.Threading.Tasks;

namespace OracleInternal.ServiceObjects
{
  internal partial class OracleConnectionImpl : PoolResource<OraclePoolManager, OraclePool, OracleConnectionImpl>
  {
    #region Internal Functions

    /// <summary>
    /// Fire connection Closed event for dependent objects.
    /// This is for internal use only.
    /// </summary>
    internal async Task FireConnectionCloseEventAsync()
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OracleConnectionImpl,
          OracleTraceFuncName.FireConnectionCloseEventAsync, TraceObj);
      try
      {
        List<WeakReference> copyListOfWeakReferenceObj = new List<WeakReference>();
        int numItems;
        WeakReference wr;
        Object targetObj;

        // An await cannot run inside a lock statement, so the async CloseAsync calls below work on
        // the snapshot after the lock is released.
        lock (lockOnWeakReferenceObjList)
        {
          //Take a copy of all the alive objects(including logically closed dependent objects)
          //This is because during Close on dependent objects, objects would be removed from the connection's listofWeakRefernceObj object
          numItems = listofWeakReferenceObj.Count;
          for (int i = 0; i < numItems; i++)
          {
            wr = listofWeakReferenceObj[i];
            // Dead references are left out of the copy, but this loop does not remove them from
            // listofWeakReferenceObj.
            if (wr.IsAlive)
            {
              copyListOfWeakReferenceObj.Add(wr);
            }
          }
        }

        numItems = copyListOfWeakReferenceObj.Count;
        for (int i = 0; i < numItems; i++)
        {
          // The target can be collected after IsAlive was checked. A null target matches none of
          // the type tests, so it reaches the else branch and its entry is removed.
          targetObj = copyListOfWeakReferenceObj[i].Target;

          // Each target is closed by at most one branch. BLOB, CLOB and BFile targets are awaited
          // through CloseAsync, while the other types close synchronously.
          if (targetObj is OracleDataReaderImpl)
          {
            OracleDataReaderImpl dataReaderImpl = (OracleDataReaderImpl)targetObj;
            if (dataReaderImpl != null)
            {
              dataReaderImpl.Close();
            }
          }
          else if (targetObj is Oracle.ManagedDataAccess.Types.OracleBlob)
          {
            Oracle.ManagedDataAccess.Types.OracleBlob oraBlob = (Oracle.ManagedDataAccess.Types.OracleBlob)targetObj;
            if (oraBlob != null)
            {
              await oraBlob.CloseAsync().ConfigureAwait(OracleConfiguration.bConfigureAwait);
            }
          }
          else if (targetObj is Oracle.ManagedDataAccess.Types.OracleClob)
          {
            Oracle.ManagedDataAccess.Types.OracleClob oraClob = (Oracle.ManagedDataAccess.Types.OracleClob)targetObj;
            if (oraClob != null)
            {
              await oraClob.CloseAsync().ConfigureAwait(OracleConfiguration.bConfigureAwait);
            }
          }
          else if (targetObj is Oracle.ManagedDataAccess.Types.OracleRefCursor)
          {
            Oracle.ManagedDataAccess.Types.OracleRefCursor oraRefCursor = (Oracle.ManagedDataAccess.Types.OracleRefCursor)targetObj;
            if (oraRefCursor != null)
            {
              oraRefCursor.Close();
            }
          }
          else if (targetObj is Oracle.ManagedDataAccess.Types.OracleBFile)
          {
            Oracle.ManagedDataAccess.Types.OracleBFile oraBFile = (Oracle.ManagedDataAccess.Types.OracleBFile)targetObj;
            if (oraBFile != null)
            {
              await oraBFile.CloseAsync().ConfigureAwait(OracleConfiguration.bConfigureAwait);
            }
          }
          else if (targetObj is Oracle.ManagedDataAccess.Types.OracleXmlStream)
          {
            Oracle.ManagedDataAccess.Types.OracleXmlStream oraXmlStream = (Oracle.ManagedDataAccess.Types.OracleXmlStream)targetObj;
            if (oraXmlStream != null)
            {
              oraXmlStream.Close();
            }
          }
          else if (targetObj is Oracle.ManagedDataAccess.Types.OracleXmlType)
          {
            Oracle.ManagedDataAccess.Types.OracleXmlType oraXmlType = (Oracle.ManagedDataAccess.Types.OracleXmlType)targetObj;
            if (oraXmlType != null)
            {
              oraXmlType.Close();
            }
          }
          else if (targetObj is Oracle.ManagedDataAccess.Types.OracleRef)
          {
            Oracle.ManagedDataAccess.Types.OracleRef oraRef = (Oracle.ManagedDataAccess.Types.OracleRef)targetObj;
            if (oraRef != null)
            {
              oraRef.Close();
            }
          }
          else
          {
            // Targets of any unlisted type are not closed, only dropped from the tracking list.
            // The lock is taken again for each removal because the outer lock has already been
            // released.
            lock (lockOnWeakReferenceObjList)
            {
              listofWeakReferenceObj.Remove(copyListOfWeakReferenceObj[i]);
            }
          }
        }
      }
      catch (Exception e)
      {
        // If any Close call throws, the loop stops, and the objects after it in the snapshot stay
        // open.
        OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnectionImpl,
          OracleTraceFuncName.FireConnectionCloseEventAsync, TraceObj, e);
        throw;
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OracleConnectionImpl,
            OracleTraceFuncName.FireConnectionCloseEventAsync, TraceObj);
      }
    }

    /// <summary>
    /// Ping server to check if it alive
    /// This is for internal use only.
    /// </summary>
    internal override async Task<bool> PingServerAsync(int socketTimeoutInMilliSeconds = 0x0)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OracleConnectionImpl,
          OracleTraceFuncName.PingServerAsync, TraceObj);
      try
      {
        bool bPingSuccessful = true;
        // The same TTCOPingObject is reused for every ping on this connection, which is why the
        // connection locks must be held while it is written and read.
        TTCOPing oping = TTCOPingObject;

        // The finally below runs even if AcquireConnectionLocksAsync itself throws, so lock
        // release is attempted in every case.
        try
        {
          // Lock down the connection so no other thread can use it
          await AcquireConnectionLocksAsync(false).ConfigureAwait(OracleConfiguration.bConfigureAwait);

          // Paired with EndNonRequestCalls in the finally. A timeout of zero or less keeps the
          // current socket timeout. For example, 5000 gives the ping a 5 s limit, and afterwards
          // the timeout is set to -1 rather than to the earlier value.
          BeginNonRequestCalls();

          // Set new socket timeout
          if (socketTimeoutInMilliSeconds > 0)
            m_oracleCommunication.SetTimeout = socketTimeoutInMilliSeconds;

          // Add piggy backs
          await AddAllPiggyBackRequestsAsync(true, false).ConfigureAwait(OracleConfiguration.bConfigureAwait);

          // Write Data
          oping.Write();

          // Flush the buffer
          oping.m_marshallingEngine.m_oraBufWriter.FlushData();

          // Ping Server Async
          await oping.ReadResponseAsync().ConfigureAwait(OracleConfiguration.bConfigureAwait);

          // A server-side error reported in the reply makes the ping return false instead of
          // throwing. Transport failures while reading still throw and reach the outer catch.
          if (m_marshallingEngine.TTCErrorObject.ErrorCode != 0)
            bPingSuccessful = false;
        }
        finally
        {
          // The nested try keeps ReleaseConnectionLocks running even when the timeout reset,
          // EndNonRequestCalls or ClearAllReplayContext throws.
          try
          {
            // Restore old socket timeout value
            if (socketTimeoutInMilliSeconds > 0)
              m_oracleCommunication.SetTimeout = -1;

            EndNonRequestCalls();
            // This runs while the connection locks are still held.
            ClearAllReplayContext(false);
          }
          finally
          {
            ReleaseConnectionLocks(false);
          }
        }
        // True unless the reply carried a nonzero error code.
        return bPingSuccessful;
      }
      catch (Exception e)
      {
        OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OracleConnectionImpl,
          OracleTraceFuncName.PingServerAsync, TraceObj, e);
        // The exception is rethrown unchanged after it is logged, so callers see the original
        // failure.
        throw;
      }
      finally
      {
        // Runs on both the normal return and the thrown path, so each entry trace gets a matching
        // exit trace.
        if (ProviderConfig.m_bTraceLevelPrivate)
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OracleConnectionImpl,
            OracleTraceFuncName.PingServerAsync, TraceObj);
      }
    }

    #endregion
  }
}
