/*
 * Groups update-script work items by OracleScUpdateScriptWorkItemType, creating one
 * OracleScUpdateScriptWorkItemGroup per type on its first add; each group receives a reference to
 * this store.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScUpdateScriptWorkItemStore
    {
        Dictionary<OracleScUpdateScriptWorkItemType, OracleScUpdateScriptWorkItemGroup> m_workItemsGroups = null;

        internal OracleScUpdateScriptWorkItemStore()
        {
            m_workItemsGroups = new Dictionary<OracleScUpdateScriptWorkItemType, OracleScUpdateScriptWorkItemGroup>();
        }

        internal void Clear()
        {
            m_workItemsGroups.Clear();
        }

        /// <summary>
        /// Returns null for a type that has no items yet, so callers must check before use.
        /// </summary>
        internal OracleScUpdateScriptWorkItemGroup GetWorkItemGroup(OracleScUpdateScriptWorkItemType wit)
        {
            OracleScUpdateScriptWorkItemGroup workItemsGr = null;
            if (m_workItemsGroups.ContainsKey(wit))
            {
                workItemsGr = m_workItemsGroups[wit];
            }
            return workItemsGr;
        }

        /// <summary>
        /// Creates the group on first use of a type, then passes owner, name and item to it; what
        /// the group does with duplicate owner/name pairs is up to the group.
        /// </summary>
        internal void AddWorkItem(OracleScUpdateScriptWorkItemType wiType, string wiOwner, string wiName, OracleScUpdateScriptWorkItem wi)
        {
            if(!m_workItemsGroups.ContainsKey(wiType))
            {
                m_workItemsGroups[wiType] = new OracleScUpdateScriptWorkItemGroup(wiType, this);
            }
            m_workItemsGroups[wiType].AddWorkItem(wiOwner, wiName, wi);
        }
    }
}
