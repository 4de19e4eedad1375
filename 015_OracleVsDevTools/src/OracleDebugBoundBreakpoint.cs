/*
 * Tracks a breakpoint bound to a JDWP breakpoint request: its enabled, disabled or deleted state,
 * its hit count and its pass-count rule. Enable and Delete forward to the request's Enable and
 * Disable calls, and a successful Delete also calls OnBoundBreakpointDeleted on the owning pending
 * breakpoint. Once deleted, the resolution and pending-breakpoint getters, Enable and Delete
 * return E_BP_DELETED, while GetHitCount, GetState, SetHitCount and SetPassCount keep working.
 * HitCountReached compares the stored hit count against the pass-count rule.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
    internal class OracleDebugBoundBreakpoint : IDebugBoundBreakpoint2
    {
        /// <summary>
        /// HRESULT returned by calls that need a live breakpoint once Delete has succeeded.
        /// </summary>
        private const int E_BP_DELETED = unchecked((int)0x80040060);

        private OracleDebugEngine m_engine;

        private OracleDebugPendingBreakpoint m_pendingBreakpoint;

        private JDWPBreakpointRequest m_breakpointRequest;

        private enum_BP_STATE m_bpState;

        private OracleDebugBoundBreakpointResolution m_breakpointResolution;

        private uint m_hitCount;

        /// <summary>
        /// Holds the struct's default value until SetPassCount is called.
        /// </summary>
        private BP_PASSCOUNT m_bpPasscount;

        internal JDWPBreakpointRequest JDWPRequest
        {
            get
            {
                return this.m_breakpointRequest;
            }
        }

        /// <summary>
        /// Worked example with a pass count of 3: EQUAL_OR_GREATER accepts hits 3, 4, 5 and so on;
        /// EQUAL accepts only hit 3; MOD accepts hits 3, 6 and 9. NONE and any style not listed
        /// always give true.
        /// </summary>
        internal bool HitCountReached
        {
            get
            {
                bool hitCountReached = true;
                switch (m_bpPasscount.stylePassCount)
                {
                    case enum_BP_PASSCOUNT_STYLE.BP_PASSCOUNT_EQUAL_OR_GREATER:
                        hitCountReached = (this.m_hitCount >= m_bpPasscount.dwPassCount);
                    break;
                    case enum_BP_PASSCOUNT_STYLE.BP_PASSCOUNT_EQUAL:
                        hitCountReached = (this.m_hitCount == m_bpPasscount.dwPassCount);
                    break;
                    case enum_BP_PASSCOUNT_STYLE.BP_PASSCOUNT_MOD:
                        hitCountReached = (this.m_hitCount % m_bpPasscount.dwPassCount == 0);
                    break;
                    case enum_BP_PASSCOUNT_STYLE.BP_PASSCOUNT_NONE:
                    default:
                        hitCountReached = true;
                    break;
                }
                return hitCountReached;
            }
        }

        public OracleDebugBoundBreakpoint(OracleDebugEngine engine, OracleDebugPendingBreakpoint pendingBreakpoint, JDWPBreakpointRequest breakpointRequest, OracleDebugBoundBreakpointResolution breakpointResolution)
        {
            this.m_engine = engine;
            this.m_pendingBreakpoint = pendingBreakpoint;
            this.m_breakpointRequest = breakpointRequest;
            this.m_bpState = enum_BP_STATE.BPS_NONE;
            this.m_breakpointResolution = breakpointResolution;
            this.m_hitCount = 0;
        }

        /// <summary>
        /// Succeeds only if the JDWP request can be disabled; the pending breakpoint is notified
        /// before the state becomes deleted. If Disable fails, the state is unchanged and E_FAIL is
        /// returned, so a later Delete runs the same steps again. A Delete after a successful one
        /// returns E_BP_DELETED.
        /// </summary>
        int IDebugBoundBreakpoint2.Delete()
        {
            int hr = VSConstants.E_FAIL;
            if (this.m_bpState != enum_BP_STATE.BPS_DELETED)
            {
                if (this.m_breakpointRequest.Disable())
                {
                    this.m_pendingBreakpoint.OnBoundBreakpointDeleted(this);
                    this.m_bpState = enum_BP_STATE.BPS_DELETED;
                    hr = VSConstants.S_OK;
                }
            }
            else
            {
                hr = E_BP_DELETED;
            }

            return hr;
        }

        int IDebugBoundBreakpoint2.Enable(int fEnable)
        {
            int hr = VSConstants.S_OK;
            if (this.m_bpState != enum_BP_STATE.BPS_DELETED)
            {
                bool enable = fEnable != 0;
                // The request is called only when the wanted state differs from the current one,
                // so a repeated Enable(1) makes no JDWP call.
                if (enable && this.m_bpState != enum_BP_STATE.BPS_ENABLED)
                {
                    // re-enable a disabled breakpoint
                    if (!m_breakpointRequest.Enable())
                    {
                        hr = VSConstants.E_FAIL;
                    }
                }
                else if (!enable && this.m_bpState != enum_BP_STATE.BPS_DISABLED)
                {
                    // disable an enabled breakpoint
                    if (!m_breakpointRequest.Disable())
                    {
                        hr = VSConstants.E_FAIL;
                    }
                }

                // The state is recorded as requested even when the request call returned false and
                // E_FAIL is reported.
                m_bpState = fEnable != 0 ? enum_BP_STATE.BPS_ENABLED : enum_BP_STATE.BPS_DISABLED;
            }
            else
            {
                hr = E_BP_DELETED;
            }

            return hr;
        }

        int IDebugBoundBreakpoint2.GetBreakpointResolution(out IDebugBreakpointResolution2 ppBPResolution)
        {
            int hr = VSConstants.S_OK;

            ppBPResolution = null;

            if (this.m_bpState != enum_BP_STATE.BPS_DELETED)
            {
                ppBPResolution = this.m_breakpointResolution;
            }
            else
            {
                hr = E_BP_DELETED;
            }

            return hr;
        }

        /// <summary>
        /// Unlike the resolution and pending-breakpoint getters, this does not check for deletion.
        /// </summary>
        int IDebugBoundBreakpoint2.GetHitCount(out uint pdwHitCount)
        {
            int hr = VSConstants.S_OK;
            pdwHitCount = this.m_hitCount;
            return hr;
        }

        int IDebugBoundBreakpoint2.GetPendingBreakpoint(out IDebugPendingBreakpoint2 ppPendingBreakpoint)
        {
            int hr = VSConstants.S_OK;

            ppPendingBreakpoint = null;

            if (this.m_bpState != enum_BP_STATE.BPS_DELETED)
            {
                ppPendingBreakpoint = this.m_pendingBreakpoint;
            }
            else
            {
                hr = E_BP_DELETED;
            }

            return hr;
        }

        int IDebugBoundBreakpoint2.GetState(enum_BP_STATE[] pState)
        {
            int hr = VSConstants.S_OK;
            // The caller must supply an array with at least one element; only index 0 is written.
            pState[0] = this.m_bpState;
            return hr;
        }

        int IDebugBoundBreakpoint2.SetCondition(BP_CONDITION bpCondition)
        {
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Overwrites the count outright; HitCountReached compares against this value.
        /// </summary>
        int IDebugBoundBreakpoint2.SetHitCount(uint dwHitCount)
        {
            int hr = VSConstants.S_OK;
            this.m_hitCount = dwHitCount;
            return hr;
        }

        int IDebugBoundBreakpoint2.SetPassCount(BP_PASSCOUNT bpPassCount)
        {
            int hr = VSConstants.S_OK;
            // Replaces the whole rule that HitCountReached evaluates.
            this.m_bpPasscount = bpPassCount;
            return hr;
        }
    }
}
