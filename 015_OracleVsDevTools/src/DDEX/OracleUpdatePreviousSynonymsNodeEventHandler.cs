namespace Oracle.VsDevTools.DDEX
{
    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Shell.Interop;

    /// <summary>
    /// One-shot fix run on the next idle tick: it removes a stale "go previous" node after the
    /// Synonyms node.
    /// </summary>
    internal class OracleUpdatePreviousSynonymsNodeEventHandler
    {
        /* DVA for DDEX UI */
        protected DataViewHierarchyAccessor m_vDVA;

        public OracleUpdatePreviousSynonymsNodeEventHandler(DataViewHierarchyAccessor dva)
        {
            m_vDVA = dva;
            // The handler is hooked to Idle so the removal runs after the current explorer update
            // is done.
            OracleProviderUtilities.VSGPkg.Idle += new System.EventHandler(UpdatePreviousSynonymsNodeEventHandler);
        }

        private void UpdatePreviousSynonymsNodeEventHandler(object sender, System.EventArgs e)
        {
            // The handler unhooks first, so it runs once even if the work below throws.
            OracleProviderUtilities.VSGPkg.Idle -= new System.EventHandler(UpdatePreviousSynonymsNodeEventHandler);
            try
            {
                // -2 is passed as the root item to search for the Synonyms child; -1 means not
                // found.
                int vSynonymsItemID = OracleEventCommandHandler.FindChildType(m_vDVA, -2, "Synonyms");
                if (vSynonymsItemID != -1)
                {
                    // The target is the node right after Synonyms, and it is dropped only if it is
                    // of type NavigationPrevious.
                    vSynonymsItemID = (int)m_vDVA.GetProperty(vSynonymsItemID, (int)__VSHPROPID.VSHPROPID_NextSibling);
                    if ((vSynonymsItemID != -1) && ("NavigationPrevious" == m_vDVA.GetObjectType(vSynonymsItemID)))
                    {
                        //For unknown reason VSG will throw a exception if it can't find my "go previous" item. I will do it myself.
                        //Tell VSG to recoganizing this change, VSG will throw away the old "Go Previous" item.
                        m_vDVA.DropObjectNode(vSynonymsItemID);
                    }
                }
            }
            catch
            {
            }
            // The accessor reference is cleared so this one-shot object no longer holds the
            // explorer.
            m_vDVA = null;
        }

    }
}
