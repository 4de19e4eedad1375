/*
 * Keeps the engine's list of pending breakpoints. Creating, removing and clearing bound
 * breakpoints all take the same lock object, so those operations never interleave. The
 * PendingBreakpoints property returns the list itself without taking that lock.
 */
namespace Oracle.VsDevTools
{
    #region Imports

    using System.Collections.Generic;
    using Microsoft.VisualStudio.Debugger.Interop;

    #endregion Imports

    internal class OracleDebugBreakpointManager
    {
        #region Member Variables

        private OracleDebugEngine m_engine;
        private List<OracleDebugPendingBreakpoint> m_pendingBreakpoints;
        /// <summary>
        /// Guards m_pendingBreakpoints in the create, clear and remove methods.
        /// </summary>
        private object m_bpListLLock;

        #endregion Member Variables

        #region Properties

        internal List<OracleDebugPendingBreakpoint> PendingBreakpoints
        {
            get { return m_pendingBreakpoints; }
        }

        #endregion Properties

        #region Constructors

        public OracleDebugBreakpointManager(OracleDebugEngine engine)
        {
            m_engine = engine;
            m_pendingBreakpoints = new List<OracleDebugPendingBreakpoint>();
            m_bpListLLock = new object();
        }

        #endregion Constructors

        #region Member Functions

        /// <summary> Callback method. </summary>
        public void CreatePendingBreakpoint(IDebugBreakpointRequest2 pBPRequest, BP_REQUEST_INFO requestInfo, string monikerName, string signature, out IDebugPendingBreakpoint2 ppPendingBP)
        {
            // Creating and adding happen under the lock, so a concurrent clear never enumerates
            // the list while it grows.
            lock (m_bpListLLock)
            {
                OracleDebugPendingBreakpoint bp;
                bp = new OracleDebugPendingBreakpoint(pBPRequest, requestInfo, m_engine, monikerName, signature);
                ppPendingBP = bp;
                m_pendingBreakpoints.Add(bp);
            }
        }

        // This method is used to clear object of DebugOracleBoundBreakpoint in DebugOraclePendingBreakpoint.
        public void ClearBoundBreakpoints()
        {
            // Holding the lock keeps the list from changing during enumeration, which would
            // otherwise make the foreach throw.
            lock (m_bpListLLock)
            {
                foreach (OracleDebugPendingBreakpoint pendingBP in m_pendingBreakpoints)
                {
                    pendingBP.ClearBoundBreakpoints();
                }
            }
        }

        public void RemovePendingBreakpoint(OracleDebugPendingBreakpoint pendingBP)
        {
            lock (m_bpListLLock)
            {
                // A breakpoint not in the list is ignored, and List.Remove takes out only the
                // first matching entry.
                if (m_pendingBreakpoints.Contains(pendingBP))
                {
                    m_pendingBreakpoints.Remove(pendingBP);
                }
            }
        }

        #endregion Member Functions
    }
}
