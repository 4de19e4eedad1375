/*
 * Builds the piggyback messages that go out with the next server call on a connection and carries
 * the arguments for shrinking a connection pool. AddAllPiggyBackRequestsAsync runs through pending
 * per-connection work in a fixed order and writes each item through the TTC object writers. It
 * handles end-user security context, sharding and transaction-priority info, LOB and cursor
 * cleanup, session flags, end-to-end metrics, HA advisories, request boundaries and Application
 * Continuity replay state. Most items are guarded by a pending flag or a non-empty list that is
 * cleared once written, so each is sent only once. The pipelining end block, when sent, is written
 * last.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.TTC;

namespace OracleInternal.ServiceObjects
{
    using OraPool = OraclePool;
    using OraPoolManager = OraclePoolManager;
    internal partial class OracleConnectionImpl : PoolResource<OraPoolManager,OraPool,OracleConnectionImpl>
    {

        #region Replay Mode Enum
        /// <summary>
        /// The set of these values held in m_replayModes decides whether the Application Continuity
        /// context and the session template are sent; while it contains NONREQUEST, both are held
        /// back.
        /// </summary>
        internal enum ReplayMode
        {
            RUNTIME_REPLAY_ENABLED,
            RUNTIME_OR_REPLAYING_STATIC,
            NONREQUEST,
            REPLAYING
        };
        #endregion Replay Mode Enum

        #region Delegates
        internal delegate void OracleConnectionCloseEventHandler();
        #endregion

        /// <summary>
        /// Any exception is traced through OracleException.HandleError and then rethrown unchanged,
        /// so callers see the original error.
        /// </summary>
        private async ValueTask AddAllPiggyBackRequestsAsync(bool ensureCleanChannel,
            bool bSendPipeliningPiggyback)
        {
            if (ProviderConfig.m_bTraceLevelPrivate)
                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry | OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl,
                     OracleTraceFuncName.AddAllPiggyBackRequestsAsync, TraceObj);

            try
            {
                if (ensureCleanChannel)
                {
                    // A pending break/reset is processed synchronously before any piggyback is
                    // written, so the new messages do not follow an unfinished reset.
                    if (m_oracleCommunication.InBreakResetMode())
                    {
                        ValueTask vt = m_marshallingEngine.ProcessResetAsync(false);
                        vt.AsTask().Wait();
                    }
                }

                // Runs only while the failover manager is replaying the last call and has a
                // non-empty control context to restore. No local context array may be set yet, and
                // end-replay must be neither running nor finished. m_bEndReplayCompleted is set
                // only on success, so a failed attempt lets a later call try again.
                if (m_failoverMgrImpl != null && m_failoverMgrImpl.m_lifecycle == OracleFailoverMgrImpl.ReplayLifecycle.REPLAYING_LASTCALL &&
                    m_failoverMgrImpl.m_currentlyReplayingCHR != null &&
                    m_failoverMgrImpl.m_currentlyReplayingCHR.m_appContCtlCtx != null &&
                    m_failoverMgrImpl.m_currentlyReplayingCHR.m_appContCtlCtx.Length > 0 &&
                    this.m_appContCtlCtxArr == null &&
                    !m_failoverMgrImpl.m_bExecutingEndReplayBeforeReplayingFailedCall &&
                    !m_failoverMgrImpl.m_bEndReplayCompleted)
                {
                    Exception Excep = null;
                    try
                    {
                        // The connection locks are released around EndReplay. The executing flag
                        // marks that end-replay is in progress before the failed call is replayed.
                        ReleaseConnectionLocks(false, false);
                        m_failoverMgrImpl.m_bExecutingEndReplayBeforeReplayingFailedCall = true;
                        m_failoverMgrImpl.EndReplay(m_failoverMgrImpl.m_originalConn, null);
                        m_failoverMgrImpl.m_bEndReplayCompleted = true;
                    }
                    catch (Exception ex)
                    {
                        Excep = ex;
                    }

                    // The flag is cleared and the locks are reacquired whether EndReplay succeeded
                    // or threw. Any captured exception is rethrown only afterwards, keeping its
                    // original stack trace.
                    m_failoverMgrImpl.m_bExecutingEndReplayBeforeReplayingFailedCall = false;
                    await AcquireConnectionLocksAsync(false).ConfigureAwait(Oracle.ManagedDataAccess.Client.OracleConfiguration.bConfigureAwait);
                    if (Excep != null)
                    {
                        ExceptionDispatchInfo.Capture(Excep).Throw();
                    }
                }

                // The security-context piggyback is skipped for RPC codes 115 and 118 and for
                // connections with no weak reference.
                if (m_executingRPCCode != 115 &&
                m_executingRPCCode != 118 &&
                m_connWeakReference != null) // If this is a pooled logical connection
                {
                    await PiggybackEndUserSecurityContextAsync().ConfigureAwait(Oracle.ManagedDataAccess.Client.OracleConfiguration.bConfigureAwait);
                }

                if (m_sendShardingInfoPiggyback)
                {
                    // Sharding keys and chunk name are sent once; the flag is cleared so later
                    // calls do not repeat them.
                    TTCChunkInfoObject.AddAsPiggyback(m_shardingKey, m_superShardingKey, m_chunkName);
                    m_sendShardingInfoPiggyback = false;
                }

                if (m_bResetTxnPriority)
                {
                    // The transaction priority is reset only when a commit or rollback has just
                    // been done.
                    if (DoneCommitOrRollback) // if you are doing commit then reset required
                    {
                        ReSetTransactionPriorityOnCommitOrRollback();
                    }
                }

                if (m_sendTxnPriorityInfoPiggyback)
                {
                    // If the session already reports a priority equal to the one pending, nothing
                    // is written. Otherwise the priority is sent. For example, a reported High
                    // with a pending High sends nothing, while a reported High with a pending Low
                    // sends Low. The pending flag is cleared in every case.
                    if ((m_sessionProperties != null) && (m_sessionProperties.ContainsKey("AL8KW_TXNPRI")))
                    {
                        // Do set if the current priority is different from the one that we have already sent for previous call
                        // IF NOT do not add this piggyback.
                        if ((OracleTransactionPriority)m_sessionProperties["AL8KW_TXNPRI"] != m_txnPriorityPiggyback)
                        {
                            TTCTransactionPriorityObject.AddAsPiggyback(m_txnPriorityPiggyback);
                        }
                    }
                    else
                    {
                        TTCTransactionPriorityObject.AddAsPiggyback(m_txnPriorityPiggyback);
                    }

                    m_sendTxnPriorityInfoPiggyback = false;
                }

                // The LOB and cursor lists, session flags, tracing sync and metrics are all
                // handled under m_lockForLists. Each list is cleared right after it is written, so
                // the same entries are not sent twice.
                lock (m_lockForLists) // cursor lists are a shared resource.
                {
                    if (m_tempLOBsToBeFreed.Count > 0)
                    {
                        TTCLob.FreeTempLobsPiggyBack(m_marshallingEngine,
                            m_tempLOBsToBeFreed);
                        m_tempLOBsToBeFreed.Clear();
                    }

                    if (m_cursorsToBeClosed.Count > 0)
                    {
                        if (ProviderConfig.m_bTraceLevelPrivate)
                            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl,
                                 OracleTraceFuncName.AddAllPiggyBackRequestsAsync, TraceCursorIDForClosing);

                        TTCCloseObject.Write(m_cursorsToBeClosed);
                        m_cursorsToBeClosed.Clear();
                    }

                    if (m_cursorsToBeCancelled.Count > 0)
                    {
                        if (ProviderConfig.m_bTraceLevelPrivate)
                            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl,
                                 OracleTraceFuncName.AddAllPiggyBackRequestsAsync, TraceCursorIDForCancelling);

                        TTCCancelObject.Write(m_cursorsToBeCancelled);
                        m_cursorsToBeCancelled.Clear();
                    }

                    if ((m_bResetLoginStateEnabled) && (m_failoverMgrImpl != null) && (m_osessstateFlags >= 0) && 
                        (((m_osessstateFlags & 0x08) != 0))) // do if not executing within another TT call
                    {
                        SendSessionStateFlags();
                    }

                    SyncDbOtelTracingFromConfig(this);

                    // Only these six modified flags are tested and cleared here; other entries of
                    // the array are left as they are.
                    if (m_endToEndMetricsModified[2] ||
                        m_endToEndMetricsModified[0] ||
                        m_endToEndMetricsModified[1] ||
                        m_endToEndMetricsModified[3] ||
                        m_endToEndMetricsModified[4] ||
                        m_endToEndMetricsModified[7])
                    {
                        TTCEndToEndMetricsObject.Write(m_endToEndMetrics, m_endToEndMetricsModified);
                        m_endToEndMetricsModified[2] = false;
                        m_endToEndMetricsModified[0] = false;
                        m_endToEndMetricsModified[1] = false;
                        m_endToEndMetricsModified[3] = false;
                        m_endToEndMetricsModified[4] = false;
                        m_endToEndMetricsModified[7] = false;
                    }
                }

                // An HA readiness advisory is sent when the server supports both HA readiness and
                // request boundaries, and the call is not RPC 115 or 118. It goes out if no
                // initial advisory has been sent, or if the pool's known ONS state differs from
                // the one last sent on this connection.
                if (m_pm.m_bHAReadinessSupported && m_pm.m_bSvrSupportRequestBoundary)
                {
                    if (118 != m_executingRPCCode && 115 != m_executingRPCCode)
                    {
                        if (!m_bInitialHAAdvisorySent || (m_pm.m_onsState != OnsState.Unknown && m_onsState != m_pm.m_onsState))
                        {
                            PrepareHAReadinessAdvisoryPiggyback(m_bInitialHAAdvisorySent == false);
                            foreach (KeyValuePair<string, NameSpace> kvp in m_namespaces)
                            {
                                // The advisory is written from the ORA$HA namespace. The sent flag
                                // and the remembered ONS state are updated only if that entry
                                // exists.
                                if (kvp.Key.Equals("ORA$HA"))
                                {
                                    TTCOkeyValObject.WriteMessage(kvp.Value);
                                    m_bInitialHAAdvisorySent = true;
                                    m_onsState = m_pm.m_onsState;
                                    break;
                                }
                            }

                            // The ORA$HA entry is removed after each attempt, found or not, so it
                            // is rebuilt for the next advisory.
                            m_namespaces.Remove("ORA$HA");
                        }
                    }
                }

                // With a failover manager, session state flags carry the request state. Without
                // one, a request-boundary piggyback is added only if a set or reset is pending and
                // one has not already been sent.
                if (m_failoverMgrImpl != null)
                {
                    SendSessionStateFlags();
                }
                else
                {
                    if (m_pm.m_bSvrSupportRequestBoundary)
                    {
                        if (m_bRequestBoundaryToBeSet == true ||
                        m_bRequestBoundaryToBeReset == true)
                        {
                            if (!m_bSetRequestBoundaryPiggybackSent)
                                AddRequestBoundaryPiggyback();
                        }
                    }
                }

                if (!m_replayModes.Contains(ReplayMode.NONREQUEST))
                {
                    if (m_appContCtlCtxArr != null)
                    {
                        // The offset skips null entries but stops at the last index. For example,
                        // with [null, X, null] and offset 0, it moves to 1, X is written and the
                        // offset becomes 2. On the next call, entry 2 is null, nothing is written
                        // and the array is dropped.
                        while (m_appContCtlCtxOffset < (m_appContCtlCtxArr.Length - 1) &&
                            m_appContCtlCtxArr[m_appContCtlCtxOffset] == null)
                        {
                            m_appContCtlCtxOffset++;
                        }

                        if ((m_appContCtlCtxArr[m_appContCtlCtxOffset] != null) &&
                            (m_appContCtlCtxArr[m_appContCtlCtxOffset].m_replayctx_kpdxcAppContCtl != null))
                        {
                            // Send Application Continuity piggyback
                            if (ProviderConfig.m_bTraceLevelPrivate)
                                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.SvcObj,
                                     OracleTraceClassName.OracleConnectionImpl,
                                     OracleTraceFuncName.AddAllPiggyBackRequests,
                                     TraceObj, "(AC) Sending OAPPCONTREPLAY object HashCode: " + m_appContCtlCtxArr[m_appContCtlCtxOffset].GetHashCode().ToString());

                            AppContinuityReplayObject.Write(m_appContCtlCtxArr[m_appContCtlCtxOffset]);
                        }

                        if (m_appContCtlCtxOffset == (m_appContCtlCtxArr.Length - 1))
                        {
                            m_appContCtlCtxArr = null;
                        }
                        else
                        {
                            m_appContCtlCtxOffset++;
                        }
                    }

                    // The outgoing session template is written once, then dropped.
                    if (m_sessionStateOut != null)
                    {
                        SessionTemplateObject.Write(m_sessionStateOut);
                        m_sessionStateOut = null;
                    }
                }

                // The pipelining end block needs negotiated TTC version 18 or later and is written
                // after all other piggybacks.
                if (m_marshallingEngine.NegotiatedTTCVersion >= 18 &&
                    bSendPipeliningPiggyback)
                {
                    // Send the pipelining end-block piggyback as the last
                    // piggyback on the request.
                    TTCPipelineObject.AddAsPiggybackBlock(0, 0, 0);
                }
            }
            catch (Exception ex)
            {
                OracleException.HandleError(
                    OracleTraceLevel.Private, OracleTraceTag.Error | OracleTraceTag.SvcObj,
                    OracleTraceClassName.OracleConnectionImpl,
                    OracleTraceFuncName.AddAllPiggyBackRequestsAsync,
                    TraceObj, ex, null);

                throw;
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPrivate)
                    Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit | OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl,
                          OracleTraceFuncName.AddAllPiggyBackRequestsAsync, TraceObj);
            }
        }
    }
}

namespace OracleInternal.ConnectionPool
{
    /// <summary>
    /// Holds the service name, instance name and count that describe how many pooled connections to
    /// remove. m_ignoreMinPoolSize defaults to false; the constructor stores all values as given,
    /// without checks.
    /// </summary>
    internal class UnPopulatePoolArgs
    {
        internal string m_instanceName;
        internal int m_decrementCount;
        internal string m_serviceName;

        internal bool m_ignoreMinPoolSize;

        public UnPopulatePoolArgs(string serviceName, string instanceName, int decrementCount, bool ignoreMinPoolSize = false)
        {
            m_serviceName = serviceName;
            m_instanceName = instanceName;
            m_decrementCount = decrementCount;
            m_ignoreMinPoolSize = ignoreMinPoolSize;

        }
    }
}
