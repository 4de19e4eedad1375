using System;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.ConnectionPool;
using OracleInternal.Common;
using OracleInternal.Network;
using OracleInternal.NotificationServices;
using OracleInternal.TTC;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using OracleTrace = OracleInternal.Common.Trace;
using System.Threading.Tasks;

namespace OracleInternal.ServiceObjects
{
  // this class represents a service object for a particular connection
  internal partial class OracleConnectionImpl: PoolResource<OraclePoolManager,OraclePool,OracleConnectionImpl>
  {
    internal delegate void OracleConnectionCloseEventHandler();

    // Replay modes
    internal enum ReplayMode
    {
      RUNTIME_REPLAY_ENABLED = 0,
      RUNTIME_OR_REPLAYING_STATIC = 1,
      NONREQUEST = 2,
      REPLAYING = 3
    };

    // The request piggyback creator.
    internal async Task AddAllPiggyBackRequestsAsync(bool ensureCleanChannel, bool bSendPipeliningPiggyback)
    {
      if(ProviderConfig.m_bTraceLevelPrivate)
        OracleTrace.Write(OracleTraceLevel.Private,  OracleTraceTag.Entry | OracleTraceTag.SvcObj,  OracleTraceClassName.OracleConnectionImpl,
                          OracleTraceFuncName.AddAllPiggyBackRequestsAsync,  TraceObj,  new string[] {});

      try
      {
        // A request is only added once a pending break/reset has been processed; this path waits
        // on the reset synchronously.
        if(ensureCleanChannel && m_oracleCommunication.InBreakResetMode())
        {
          // Even if we get here on Managed security context, we are good, since 
          // ProcessResetAsync won't do negotiated resend is 
          // SecurityContext = OracleSecurityContext.Managed.
          m_marshallingEngine.ProcessResetAsync(false).AsTask().Wait();
        }

        // If the ClientContext is set by the app before commit/rollback, we need to do an 
        // endReplay before anything else
        if(m_failoverMgrImpl != null && m_failoverMgrImpl.m_lifecycle == OracleFailoverMgrImpl.ReplayLifecycle.REPLAYING_LASTCALL
           && m_failoverMgrImpl.m_currentlyReplayingCHR != null && m_failoverMgrImpl.m_currentlyReplayingCHR.m_appContCtlCtx != null
           && m_failoverMgrImpl.m_currentlyReplayingCHR.m_appContCtlCtx.Length != 0 && m_appContCtlCtxArr == null && !m_failoverMgrImpl.m_bExecutingEndReplayBeforeReplayingFailedCall
           && !m_failoverMgrImpl.m_bEndReplayCompleted)
        {
          // The connection locks are released around EndReplay, and the finally block always
          // reacquires them, even when EndReplay throws.
          try
          {
            ReleaseConnectionLocks(false, false);
            // Set before EndReplay and cleared in finally; while it is true, a nested call into
            // this method skips this block.
            m_failoverMgrImpl.m_bExecutingEndReplayBeforeReplayingFailedCall = true;
            m_failoverMgrImpl.EndReplay(m_failoverMgrImpl.m_originalConn, null);
            // Set only after a successful EndReplay, so the end replay is not repeated on later
            // requests; a failure leaves it false.
            m_failoverMgrImpl.m_bEndReplayCompleted = true;
          }
          finally
          {
            m_failoverMgrImpl.m_bExecutingEndReplayBeforeReplayingFailedCall = false;
            await AcquireConnectionLocksAsync(false).ConfigureAwait(OracleConfiguration.bConfigureAwait);
          }
        }

        // The end-user security context is not attached to requests with RPC code 115 or 118, and
        // is only attached while a connection weak reference exists.
        if (115 != m_executingRPCCode && 118 != m_executingRPCCode && m_connWeakReference != null)
        {
          await PiggybackEndUserSecurityContextAsync().ConfigureAwait(OracleConfiguration.bConfigureAwait);
        }

        if (m_sendShardingInfoPiggyback)
        {
          TTCChunkInfoObject.AddAsPiggyback(m_shardingKey, m_superShardingKey, m_chunkName);
          // Each flag is cleared right after its piggyback is queued, so one change goes out with
          // exactly one request.
          m_sendShardingInfoPiggyback = false;
        }

        // transaction priority - both set by user and set via EndUserSecurityContext
        if (m_bResetTxnPriority && DoneCommitOrRollback)
          ReSetTransactionPriorityOnCommitOrRollback();

        if (m_sendTxnPriorityInfoPiggyback)
        {
          // only send the transaction priority to to the server when it does
          // not equal the previous setting. 
          if (m_sessionProperties != null && m_sessionProperties.ContainsKey("AL8KW_TXNPRI"))
          {
            // Assumes the stored session property is an OracleTransactionPriority; another type
            // would throw an InvalidCastException here.
            OracleTransactionPriority previousPriority = (OracleTransactionPriority)m_sessionProperties["AL8KW_TXNPRI"];
            if (previousPriority != m_txnPriorityPiggyback)
            {
              TTCTransactionPriorityObject.AddAsPiggyback(m_txnPriorityPiggyback);
            }
          }
          else
            TTCTransactionPriorityObject.AddAsPiggyback(m_txnPriorityPiggyback);

          // The flag is cleared even when the priority matched and nothing was sent.
          m_sendTxnPriorityInfoPiggyback = false;
        }

        // take out 'lock' here to prevent a cursor
        // from adding itself to the list while we 1) read the list
        // 2) clear the list
        // this would result in the cursor being removed from the list without actually having close/cancel sent to RDBMS
        lock (m_lockForLists)
        {
          // check if there are lobs that need to be freed
          if (m_tempLOBsToBeFreed.Count > 0)
          {
            // Each list is written and then cleared under m_lockForLists, so an entry added in
            // between is not dropped without having been sent.
            TTCLob.FreeTempLobsPiggyBack(m_marshallingEngine, m_tempLOBsToBeFreed);
            m_tempLOBsToBeFreed.Clear();
          }

          if (m_cursorsToBeClosed.Count > 0)
          {
            if (ProviderConfig.m_bTraceLevelPrivate)
              OracleTrace.Write(OracleTraceLevel.Private, OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl, OracleTraceFuncName.AddAllPiggyBackRequestsAsync, TraceCursorIDForClosing);
            TTCCloseObject.Write(m_cursorsToBeClosed);
            m_cursorsToBeClosed.Clear();
          }
          // set cancel piggy back to server
          if (m_cursorsToBeCancelled.Count > 0)
          {
            if (ProviderConfig.m_bTraceLevelPrivate)
              OracleTrace.Write(OracleTraceLevel.Private, OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl, OracleTraceFuncName.AddAllPiggyBackRequestsAsync, TraceCursorIDForCancelling);
            TTCCancelObject.Write(m_cursorsToBeCancelled);
            m_cursorsToBeCancelled.Clear();
          }

          // Only sends session state flags if ResetLoginStateEnabled is enabled
          if (m_bResetLoginStateEnabled == true && m_failoverMgrImpl != null && m_osessstateFlags >= 0 && (m_osessstateFlags & 0x0008) != 0)
            SendSessionStateFlags();

          // call this before SendTraceInfo to correctly restore Db Op attribut if it is affected
          // due to the new TRACE namespace present in handshake message 
          SyncDbOtelTracingFromConfig(this);

          // The metrics are written once if any tracked one changed, and only these six modified
          // flags are then reset.
          if (m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.ACTION] ||
              m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.CLIENT_INFO] ||
              m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.CLIENT_IDENTIFIER] ||
              m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.DB_OP] ||
              m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.MODULE] ||
              m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.CONNECTION_ID])
          {
            TTCEndToEndMetricsObject.Write(m_endToEndMetrics, m_endToEndMetricsModified);
            m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.ACTION] = false;
            m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.CLIENT_INFO] = false;
            m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.CLIENT_IDENTIFIER] = false;
            m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.DB_OP] = false;
            m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.MODULE] = false;
            m_endToEndMetricsModified[(int)OracleMetrics.OracleNetEndToEndMetrics.CONNECTION_ID] = false;
          }
        }

        // The same RPC codes 115 and 118 are excluded here, and the advisory needs both HA
        // readiness and request boundary support from the pool manager.
        if (m_pm.m_bHAReadinessSupported && m_pm.m_bSvrSupportRequestBoundary && 
            118 != m_executingRPCCode && 115 != m_executingRPCCode)
        {
          // Send HA advisory
          if (!m_bInitialHAAdvisorySent || (m_pm.m_onsState != NsEvents.ONS && !m_onsState.Equals(m_pm.m_onsState)))
          {
            // The advisory is sent once at first, then again whenever the pool's ONS state differs
            // from the last one sent, unless it is ONS.
            PrepareHAReadinessAdvisoryPiggyback((!m_bInitialHAAdvisorySent));

            // send the NS APU
            foreach (KeyValuePair<string, NameSpace> p in m_namespaces)
            {
              // m_bInitialHAAdvisorySent and m_onsState only change if the ORA$HA namespace is
              // present; otherwise the advisory is prepared again on the next request.
              if (p.Key == "ORA$HA")
              {
                // write namespace properties
                TTCOkeyValObject.WriteMessage(p.Value);
                // Since push is initiated by server, we want to send the HA Advisory msg only once by the client
                m_bInitialHAAdvisorySent = true;
                m_onsState = m_pm.m_onsState;
                break;
              }
            }

            // The HA namespace should be removed, since it has been included with the minimal negotiation
            m_namespaces.Remove("ORA$HA");
          }
        }

        // With a failover manager, session state flags are sent instead, and no separate request
        // boundary piggyback is added.
        if (m_failoverMgrImpl != null)
        {
          SendSessionStateFlags();
        }
        else if(m_pm.m_bSvrSupportRequestBoundary)
        { 
          // A boundary is added at most once until m_bSetRequestBoundaryPiggybackSent is cleared
          // elsewhere.
          if (!m_bSetRequestBoundaryPiggybackSent) // Request Boundary piggyback is not already added
          { 
            if (m_bRequestBoundaryToBeSet || m_bRequestBoundaryToBeReset)
              AddRequestBoundaryPiggyback();
          }
        }

        // Skip processing for Continuity Token if we are in Non-Request mode
        if(!m_replayModes.Contains(ReplayMode.NONREQUEST))
        {
          // Send only 1 piggyback. This works assuming that an array of ACRs come only from the
          // end of a retransmit. 
          if(m_appContCtlCtxArr != null)
          {
            // Find first non-null slot in array to replay
            while (m_appContCtlCtxOffset < m_appContCtlCtxArr.Length - 1 && m_appContCtlCtxArr[m_appContCtlCtxOffset] == null)
              m_appContCtlCtxOffset++;

            // Send it only if it is non-null (should not be sent if end of structure)
            if (m_appContCtlCtxArr[m_appContCtlCtxOffset] != null && m_appContCtlCtxArr[m_appContCtlCtxOffset].m_replayctx_kpdxcAppContCtl != null)
            {
              // One replay context goes out per request. For example, with an array of length 3
              // holding [null, A, B], the first call sends A and moves the offset to 2, and the
              // second sends B and then drops the array.
              if(ProviderConfig.m_bTraceLevelPrivate)
                OracleTrace.Write(OracleTraceLevel.Private, OracleTraceTag.SvcObj,  OracleTraceClassName.OracleConnectionImpl,
                                                            OracleTraceFuncName.AddAllPiggyBackRequests,  TraceObj, "(AC) Sending OAPPCONTREPLAY object HashCode: " + m_appContCtlCtxArr[m_appContCtlCtxOffset].GetHashCode());
              AppContinuityReplayObject.Write(m_appContCtlCtxArr[m_appContCtlCtxOffset]);
            }

            // Deal with array being all nulls or from the end of structure: offset should go end and then clear array
            if (m_appContCtlCtxOffset == (m_appContCtlCtxArr.Length - 1)) // Last element was processed
              m_appContCtlCtxArr = null;
            else
              m_appContCtlCtxOffset++;

          }

          // The session state template is sent once and then released.
          if (m_sessionStateOut != null)
          {
            SessionTemplateObject.Write(m_sessionStateOut);
            m_sessionStateOut = null;
          }
        }
        
        // The pipelining block is only added when the negotiated TTC version is at least 18 and
        // the caller asks for it.
        if(m_marshallingEngine.NegotiatedTTCVersion >= 18 && bSendPipeliningPiggyback)
        { 
          TTCPipelineObject.AddAsPiggybackBlock(0, 0, 0);
        }
      }
      catch(Exception e)
      {
        // The error is logged and then rethrown unchanged; flags cleared before the failure stay
        // cleared.
        OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error | OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl, OracleTraceFuncName.AddAllPiggyBackRequestsAsync, TraceObj, e, (OracleLogicalTransaction)null);
        throw;
      }
      finally
      {
        if(ProviderConfig.m_bTraceLevelPrivate)
          OracleTrace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit | OracleTraceTag.SvcObj, OracleTraceClassName.OracleConnectionImpl,
                            OracleTraceFuncName.AddAllPiggyBackRequestsAsync,                                               TraceObj, new string[] {});
      }
    }


  }
}
