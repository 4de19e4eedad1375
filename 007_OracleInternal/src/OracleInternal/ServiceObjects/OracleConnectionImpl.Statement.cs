using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.TTC;
using OracleInternal.TTC.Accessors;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// The statement side of a connection: its execute message, the rows a query prefetches, the
  /// cursors to close with the next call, and the readers it hands out.
  /// </summary>
  internal partial class OracleConnectionImpl
  {
    TTCExecuteSql m_executeSqlObject;

    /// <summary>Rows a query fetches with its execution at least (the connection's prefetch setting).</summary>
    internal long m_clientPrefetchRows;

    /// <summary>The text of the call being executed (for replay).</summary>
    internal string m_executingRPCSQL;

    /// <summary>The ORA number of the last error of a statement.</summary>
    internal int m_lastErrorNum;

    // The trace parent of the current activity, sent as application context with the next call
    internal string m_traceParent;

    // Cursors to close with the next call to the server
    internal List<int> m_cursorsToBeClosed = new List<int>();

    TTCCloseCursors m_closeCursorsObject;

    internal TTCExecuteSql ExecuteSqlObject
    {
      get
      {
        if (m_executeSqlObject == null)
          m_executeSqlObject = new TTCExecuteSql(this);
        return m_executeSqlObject;
      }
    }

    internal TTCCloseCursors TTCCloseObject
    {
      get
      {
        if (m_closeCursorsObject == null)
          m_closeCursorsObject = new TTCCloseCursors(this);
        return m_closeCursorsObject;
      }
    }

    /// <summary>Takes the connection for an execution; a positive result means the locks were taken.</summary>
    internal async Task<int> WaitForConnectionForExecutionAsync(bool isDefaultStreaming, OracleCommandImpl thisOCmd,
      bool doPipeline, bool bAsync)
    {
      await AcquireConnectionLocksAsync(bAsync).ConfigureAwait(OracleConfiguration.bConfigureAwait);
      return 1;
    }

    /// <summary>Under pipelining the execute lock goes and the receive lock comes: one connection lock here.</summary>
    internal Task<bool> ReleaseExecuteAndAcquireReceiveLock()
    {
      return Task.FromResult(true);
    }

    internal async Task AcquirePipeliningLocks(bool bAsync)
    {
      await AcquireConnectionLocksAsync(bAsync).ConfigureAwait(OracleConfiguration.bConfigureAwait);
    }

    internal void ReleasePipeliningLocks(bool more, bool bAsync)
    {
      ReleaseConnectionLocks(more, bAsync);
    }

    /// <summary>The requests that travel with the next call (cursors to close, ...).</summary>
    internal void AddAllPiggyBackRequests(bool bMustBeTransportCall)
    {
      AddAllPiggyBackRequestsAsync(bMustBeTransportCall, false).GetAwaiter().GetResult();
    }

    /// <summary>The application context (trace context) travels with the next call; the stand-in has no use for it.</summary>
    internal void AddAppCtxPiggyBackRequest()
    {
    }

    /// <summary>The end-user security context travels with the next call; none is set on the stand-in.</summary>
    internal void PiggybackEndUserSecurityContext()
    {
    }

    /// <summary>A cursor the client is done with: closed with the next call to the server.</summary>
    internal void AddCursorIdToBeClosed(int cursorId)
    {
      if (cursorId <= 0)
        return;
      lock (m_lockForLists)
      {
        if (!m_cursorsToBeClosed.Contains(cursorId))
          m_cursorsToBeClosed.Add(cursorId);
      }
    }

    /// <summary>The reader of a query that was executed on this connection.</summary>
    internal OracleDataReaderImpl GetInitializedDataReaderImpl(Accessor[] defineAccessors, SQLMetaData sqlMetaData,
      int cursorId, int noOfRowsFetched, CachedStatement cachedStmt, OracleIntervalDS sessionTimeZone,
      long longFetchSize, long clientInitialLOBFS, long internalInitialLOBFS, long internalInitialJSONFS,
      long[] scnFromExecution, bool addRowidDoneImplicitly, bool lazyInitializeLOB)
    {
      OracleDataReaderImpl rdrImpl = new OracleDataReaderImpl(this, defineAccessors, sqlMetaData, cursorId,
        noOfRowsFetched, cachedStmt);
      rdrImpl.m_sessionTimeZone = sessionTimeZone;
      rdrImpl.m_longFetchSize = longFetchSize;
      rdrImpl.m_clientInitialLOBFS = clientInitialLOBFS;
      rdrImpl.m_internalInitialLOBFS = internalInitialLOBFS;
      rdrImpl.m_internalInitialJSONFS = internalInitialJSONFS;
      rdrImpl.m_scnFromExecution = scnFromExecution;
      rdrImpl.m_bAddRowidDoneImplicitly = addRowidDoneImplicitly;
      rdrImpl.m_bLazyInitializeLOB = lazyInitializeLOB;
      lock (listofWeakReferenceObj)
        listofWeakReferenceObj.Add(new WeakReference(rdrImpl));
      return rdrImpl;
    }
  }
}
