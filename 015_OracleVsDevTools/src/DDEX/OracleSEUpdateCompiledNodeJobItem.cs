/*
 * Refreshes a Server Explorer node after a compile, as one batch job item. The constructor reads
 * the node's type once and registers either the plain refresh or the category refresh on
 * ProcessJobItem. Both refreshes pass the node id by reference, and both return true even when the
 * refresh throws. ItemName builds a display name from the node's type and identifier parts on
 * first use, then caches it.
 */
using System;
using System.Text;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
  internal class OracleSEUpdateCompiledNodeJobItem : OracleSENodeBaseJobItem
  {
    string m_vItemName = null;
    #region Fields
    protected int m_vNodeItemId;
    protected bool m_vIsCategoryNode;

    #endregion
    #region Properties
    public override string ItemName
    {
      get
      {
        if (null == m_vItemName)
        {
          object[] omoObject = m_vParentBatchJob.m_vHierarchyAccessor.GetObjectIdentifier(m_vNodeItemId);
          String objectType = m_vParentBatchJob.m_vHierarchyAccessor.GetObjectType(m_vNodeItemId);
          StringBuilder completeObjectName = new StringBuilder(32);
          completeObjectName.Append(objectType);
          completeObjectName.Append(' ');
          foreach (Object oneIdentifierPart in omoObject)
          {
            completeObjectName.Append(oneIdentifierPart);
            completeObjectName.Append('.');
          }
          // Drops the trailing dot after the last part. For example, type Package with parts HR
          // and EMP_PKG gives "Package HR.EMP_PKG". With no parts, it drops the space after the
          // type instead.
          completeObjectName.Length -= 1;
          m_vItemName = completeObjectName.ToString();
        }
        return m_vItemName;
      }
    }
    #endregion

    #region Constructor / Destructor
    public OracleSEUpdateCompiledNodeJobItem(OracleSEMultipleSelectionBatchJob batchJob, int itemId)
      : base(batchJob)
    {
      m_vNodeItemId = itemId;
      // The handler is chosen here from the node's type at construction, not when the item runs.
      m_vIsCategoryNode = OracleProviderTypeNames.IsCategoryType(m_vParentBatchJob.m_vHierarchyAccessor.GetObjectType(itemId));
      if (m_vIsCategoryNode)
        ProcessJobItem += new BatchJobProcessingDelegate(DoUpdateCategoryNode);
      else
        ProcessJobItem += new BatchJobProcessingDelegate(DoUpdateNode);
    }
    #endregion

    #region Private / Protected
    protected virtual bool DoUpdateNode(Object actor, Object[] args)
    {
      try
      {
        OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vParentBatchJob.m_vHierarchyAccessor, ref m_vNodeItemId, false); 
        return true;
      }
      catch
      {
        return true; // We did not change anything in the database.
      }
    }
    protected virtual bool DoUpdateCategoryNode(Object actor, Object[] args)
    {
      try
      {
        uint nodeState;
        // Only the expanded bit is asked for. A nonzero nodeState means the category is open; for
        // a collapsed node both ExpandItem calls are skipped.
        OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(m_vParentBatchJob.m_vHierarchyAccessor.Hierarchy, (uint)m_vNodeItemId, (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded, out nodeState);
        if (nodeState != 0)
          OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vParentBatchJob.m_vHierarchyAccessor.Hierarchy, (uint)m_vNodeItemId, EXPANDFLAGS.EXPF_SelectItem);
        // The id is passed by ref, so the unselect below acts on whatever id the refresh leaves in
        // m_vNodeItemId.
        OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vParentBatchJob.m_vHierarchyAccessor, ref m_vNodeItemId, false);
        if (nodeState != 0)
          OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vParentBatchJob.m_vHierarchyAccessor.Hierarchy, (uint)m_vNodeItemId, EXPANDFLAGS.EXPF_UnSelectItem);
        return true;
      }
      catch
      {
        return true; // We did not change anything in the database.
      }
    }
    #endregion
  }  //OracleSEUpdateCompiledNodeJobItem
}
