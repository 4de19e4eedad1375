using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace OracleInternal.ServiceObjects
{
    // This structure is used to persist DataAdapter.Fill callstate
    internal class AdapterFillState
    {
        internal DataSet m_DSToFill;
        internal DataTable[] m_DTArrayToFill;
        internal DataTable m_DTToFill;
        /// <summary>
        /// Counts calls that moved to the next result set during the fill.
        /// </summary>
        internal short m_numNextResultCalls = 0;
        internal DataTableMappingCollection m_dtMappingColl;

        // Mapping of Original Rs# VS List of ps calls list upon which that Rs was opened
        internal Dictionary<int, List<List<OracleInternal.ServiceObjects.GetPSCallsState>>> m_rsVsRead = new Dictionary<int, List<List<GetPSCallsState>>>();

        // This contains list of PS calls upon which a given Rs was opened
        internal List<List<OracleInternal.ServiceObjects.GetPSCallsState>> m_readCalls = new List<List<GetPSCallsState>>();

        /// <summary>
        /// The value -1 means no result set is current yet; the same holds for the two fields that
        /// follow.
        /// </summary>
        internal int m_currentRSIndexInOriginalCall = -1;
        internal int m_currentRSIndexInReplay = -1;
        internal long m_numReadsOnCurrentRS = -1;

        internal bool m_bSkipsDoneInReplay;
    }

    /// <summary>
    /// Records one call: its name, its integer argument and the value it returned.
    /// </summary>
    internal class GetPSCallsState
    {
        internal GetPSCallsState(string fnName, int argValue, object returnValue)
        {
            m_fnName = fnName;
            m_argValue = argValue;
            m_returnedValue = returnValue;
        }

        internal string m_fnName;
        internal int m_argValue;
        internal object m_returnedValue;
    }
}
