// The group of update script work items of one type, which the work item store and the
// dependency resolvers use. Work items are keyed "OWNER.NAME", as the dependency resolver looks
// them up.
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScUpdateScriptWorkItemGroup
    {
        private Dictionary<string, OracleScUpdateScriptWorkItem> m_workItems = new Dictionary<string, OracleScUpdateScriptWorkItem>();

        internal OracleScUpdateScriptWorkItemGroup(OracleScUpdateScriptWorkItemType wiType, OracleScUpdateScriptWorkItemStore store)
        {
            WorkItemType = wiType;
            Store = store;
        }

        internal OracleScUpdateScriptWorkItemType WorkItemType { get; private set; }

        internal OracleScUpdateScriptWorkItemStore Store { get; private set; }

        internal Dictionary<string, OracleScUpdateScriptWorkItem> WorkItems
        {
            get { return m_workItems; }
        }

        internal void AddWorkItem(string wiOwner, string wiName, OracleScUpdateScriptWorkItem wi)
        {
            wi.Parent = this;
            m_workItems[string.IsNullOrEmpty(wiOwner) ? wiName : wiOwner + "." + wiName] = wi;
        }

        /// <summary>
        /// The work items in creation order: an item comes after every item of the group it
        /// depends on (its parents, as the resolver linked them); the rest keep insertion order.
        /// </summary>
        internal List<OracleScUpdateScriptWorkItem> GetOrderedWorkItems()
        {
            List<OracleScUpdateScriptWorkItem> ordered = new List<OracleScUpdateScriptWorkItem>();
            Dictionary<OracleScUpdateScriptWorkItem, int> pending = new Dictionary<OracleScUpdateScriptWorkItem, int>();
            Queue<OracleScUpdateScriptWorkItem> ready = new Queue<OracleScUpdateScriptWorkItem>();
            foreach (OracleScUpdateScriptWorkItem wi in m_workItems.Values)
            {
                pending[wi] = wi.ParentCount;
                if (wi.ParentCount == 0)
                    ready.Enqueue(wi);
            }
            while (ready.Count > 0)
            {
                OracleScUpdateScriptWorkItem wi = ready.Dequeue();
                ordered.Add(wi);
                if (!wi.hasChildren())
                    continue;
                foreach (OracleScUpdateScriptWorkItem child in wi.Children)
                {
                    if (pending.ContainsKey(child) && --pending[child] == 0)
                        ready.Enqueue(child);
                }
            }
            // Items in a dependency cycle are appended as they are.
            foreach (OracleScUpdateScriptWorkItem wi in m_workItems.Values)
            {
                if (!ordered.Contains(wi))
                    ordered.Add(wi);
            }
            return ordered;
        }
    }
}
