using System;
using Microsoft.VisualStudio.Data;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// This class extends the abstract base class for Server Explorer batch jobs.
  /// The job items that beed to work after the deletion of database object(s).
  /// </summary>
  internal class OracleDeletionDoneJobItem : OracleSENodeBaseJobItem
  {
    #region Constructor / Destructor
    public override string Operation { get { return s_vDeleteCompletedMessage; } }
    /// <summary>
    /// Shared across all instances; set elsewhere when a queue table is deleted and cleared here
    /// after the refresh.
    /// </summary>
    static internal bool m_qtDeletedFlag = false;
    DataViewHierarchyAccessor m_dVA = null;
    /// <summary>
    /// Finds the first selected queue table and remembers the first child of its grandparent node,
    /// so that folder can be refreshed after deletion.
    /// </summary>
    public OracleDeletionDoneJobItem(OracleSEMultipleSelectionBatchJob batchJob)
      : base(batchJob)
    {
      // Look at the first node to deduce which node Type we are dealing with and act
      // accordingly, we are assuming that it is not "Queue_Tables" with this algorithm
      // if it is then we expand the Queue_Tables node, that is all.
      try
      {
        int i = -1;
        m_dVA = batchJob.m_vHierarchyAccessor;
        OracleProviderTypes opt = OracleProviderTypes.UnknownType;
        for (int ci = 0; ci < batchJob.m_vItemIds.Length; ci++)
        {
          opt = OracleProviderTypeNames.GetProviderObjectType(batchJob.m_vHierarchyAccessor.GetObjectType(batchJob.m_vItemIds[ci]));
          if (opt == OracleProviderTypes.QueueTableType)
          {
            i = batchJob.m_vItemIds[ci];
            if (i == -1)
              break;
            int tId = -1;
            // The walk goes up two levels; any -1 on the way stops the search and leaves no node
            // to refresh.
            int qId = ((Int32)m_dVA.GetProperty(i, (int)__VSHPROPID.VSHPROPID_Parent));
            if (qId == -1)
              break;
            tId = ((Int32)m_dVA.GetProperty(((Int32)qId), (int)__VSHPROPID.VSHPROPID_Parent));
            if (tId == -1)
              break;
            qCatNodeId = ((Int32)m_dVA.GetProperty(((Int32)tId), (int)__VSHPROPID.VSHPROPID_FirstChild));
            break;
          }
        }
      }
      catch
      {
      }
      // The processing step is registered only when a target node was found.
      if (qCatNodeId != -1)
        ProcessJobItem += new BatchJobProcessingDelegate(DoDeletionDone);
    }
     #endregion
    #region Public / Internal
    #endregion

    #region Private / Protected
    private Int32 qCatNodeId = -1;
    protected virtual bool DoDeletionDone(Object actor, Object[] args)
    {
      try
      {
        // Refreshes only when a queue table was actually deleted; the flag is reset so a later
        // batch does not refresh again.
        if (OracleDeletionDoneJobItem.m_qtDeletedFlag && (qCatNodeId != -1) && m_dVA!=null)
        {
          OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_dVA.Hierarchy, (uint)qCatNodeId, EXPANDFLAGS.EXPF_ExpandFolder);
          OracleBaseCommandHandler.HierarchyRefreshNode(m_dVA, qCatNodeId, true);
          OracleDeletionDoneJobItem.m_qtDeletedFlag = false;
        }
      }
      catch
      {
        return false;
      }
      return true;
    }
    #endregion
  }  //OracleDeletionDoneJobItem
}
