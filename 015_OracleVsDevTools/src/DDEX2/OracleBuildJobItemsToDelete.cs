using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Trims a delete batch so that no node is deleted both on its own and through a parent that is
    /// also selected.
    /// </summary>
    class OracleBuildJobItemsToDelete : OracleBuildJobItemsJobItem
    {
        public OracleBuildJobItemsToDelete(OracleSEMultipleSelectionBatchJob batchJob)
            : base(batchJob)
        {
        }

        /// <summary>
        /// Drops selected items whose parent (grandparent for triggers) is also selected. Example:
        /// ids {5, 9, 12}, where 9 is a child of 5, becomes {5, 12}. Items whose node can no longer
        /// be found are dropped as well, since nothing is added for them.
        /// </summary>
        protected override void RemoveNodeDuplicates()
        {
            // Remove any duplicate entries from the array:

            // Wrap the array as a list

            int[] vOriginalArray = this.m_vParentBatchJob.m_vItemIds;
            int nOriginalArrayLength = vOriginalArray.Length;
            // With zero or one item there is no parent/child pair to remove.
            if (nOriginalArrayLength <= 1)
            {
                return;
            }

            // The sorted copy exists only for BinarySearch. The loop walks the unsorted original,
            // so survivors keep their original order.
            int[] vOriginalArraySorted = vOriginalArray.Clone() as int[];

            Array.Sort(vOriginalArraySorted);

            List<int> vNewList = new List<int>(nOriginalArrayLength);

            int i, nParentItemId, nCurrentItemId;

            Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode vChildNode;

            int[] vNewArray;

            for (i = 0; i < nOriginalArrayLength; i++)
            {
                // Get the current item id...
                nCurrentItemId = vOriginalArray[i];

                // Get the node corresponding to the item id...
                vChildNode = null;

                // A null node is never added to the new list.
                vChildNode = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(nCurrentItemId);

                if (vChildNode != null)
                {
                    // Get the parent item id of the current item id...
                    switch(vChildNode.Object.Type.Name) 
                    {
                        // Triggers sit two levels below their table or view, so the grandparent is
                        // the node whose deletion covers them.
                        case "TableTrigger":
                        case "ViewTrigger":
                            // Trigger on table/view - grandparent is the unsubscribing node
                            if ( vChildNode.Parent != null && vChildNode.Parent.Parent != null ) 
                            {
                                nParentItemId = vChildNode.Parent.Parent.ItemId;
                            }
                            else
                            {
                                // -1 means no parent to check, and the item is kept.
                                nParentItemId = -1;
                            }
                            break;
                        default:
                            // Parent is the unsubscribing node
                            if ( vChildNode.Parent != null ) 
                            {
                                nParentItemId = vChildNode.Parent.ItemId;
                            }
                            else
                            {
                                nParentItemId = -1;
                            }
                            break;
                    }
                    // Only the immediate parent (or trigger grandparent) is checked, not higher
                    // ancestors.
                    if (nParentItemId == -1)
                    {
                        // No parent, so keep the current item id
                        vNewList.Add(nCurrentItemId);
                    }
                    else
                    {
                        // Check if that parent item id is currently being acted upon...
                        // That is, if it exists in the original array...
                        // If so, do not add the current item id, as it will be recursively
                        // added anyways due to processing of its parent...
                        if (Array.BinarySearch(vOriginalArraySorted, nParentItemId) >= 0)
                        {
                            // Exists in the current array
                            // Do not add to the current item id to the new list...
                        }
                        else
                        {
                            // Add it to the new list
                            vNewList.Add(nCurrentItemId);
                        }
                    }
                }
            }

            // Copy the contents of the new list back into the actual array...

            vNewArray = new int[vNewList.Count];

            vNewList.CopyTo(vNewArray);

            // Replaces the batch job's id array, so the job acts only on the filtered ids.
            this.m_vParentBatchJob.m_vItemIds = vNewArray;
        }
    }
}
