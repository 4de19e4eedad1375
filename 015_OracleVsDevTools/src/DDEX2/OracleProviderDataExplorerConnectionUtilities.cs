/*
 * Looks up nodes in the Server Explorer tree of one data explorer connection, starting from the
 * node found by an item id. The child searches scan only the direct children of that node and
 * return the first one whose object identifier or type name matches. The parent search walks
 * upward through the node's ancestors. Each lookup has two forms: one returns the node, or null
 * when nothing matches, and the other returns its ItemId, or -1; the type-based int forms delegate
 * to the node forms. GetOwnerSchemaName uses the ancestor search to read a schema's name.
 */
using System;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using System.Data.SqlTypes;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Utilities to perform node look up operations on server explorer
    /// </summary>
    static class OracleProviderDataExplorerConnectionUtilities
    {
        static OracleProviderDataExplorerConnectionUtilities()
        {         
        }


        /// <summary>
        /// FindChild
        /// Given a connection and the itemId of the node under which the object should reside, check if the object exists.
        /// </summary>
        /// <param name="dec"></param>
        /// <param name="itemId"></param>
        /// <param name="objectIdentifier"></param>
        /// <returns></returns>
        public static int FindChild(IVsDataExplorerConnection dec, int itemId, object[] objectIdentifier)
        {
            // If the connection does not know the item id, the node is null and the method returns
            // -1 without scanning.
            IVsDataExplorerNode pdn = dec.FindNode(itemId);
            if (pdn != null)
            {
                IVsDataExplorerChildNodeCollection iCollection = pdn.GetChildren(false);
                foreach (IVsDataExplorerNode iDataExplorerNode in iCollection)
                {
                    // CompareTo returns 0 when the node's identifier matches the given identifier
                    // array. The first matching child in collection order wins, so later
                    // duplicates are never reached.
                    if (iDataExplorerNode.Object.Identifier.CompareTo(objectIdentifier) == 0)
                    {
                        return iDataExplorerNode.ItemId;
                    }
                }
            }
            return -1;
        }

        public static IVsDataExplorerNode FindChildNode(IVsDataExplorerConnection dec, int itemId, object[] objectIdentifier)
        {
            IVsDataExplorerNode pdn = dec.FindNode(itemId);
            if (pdn != null)
            {
                // This is the same scan as FindChild. Only one level below the node is examined,
                // so a grandchild with a matching identifier is not found.
                IVsDataExplorerChildNodeCollection iCollection = pdn.GetChildren(false);
                foreach (IVsDataExplorerNode iDataExplorerNode in iCollection)
                {
                    if (iDataExplorerNode.Object.Identifier.CompareTo(objectIdentifier) == 0)
                    {
                        return iDataExplorerNode;
                    }
                }
            }
            return null;
        }

        public static int FindChildType(IVsDataExplorerConnection dec, int itemId, String objectType)
        {
            IVsDataExplorerNode pdn = FindChildTypeNode(dec, itemId, objectType);
            if (pdn == null)
            {
                return -1;
            }
            return pdn.ItemId;
        }

        public static IVsDataExplorerNode FindChildTypeNode(IVsDataExplorerConnection dec, int itemId, String objectType)
        {
            IVsDataExplorerNode pdn = dec.FindNode(itemId);
            if (pdn != null)
            {
                IVsDataExplorerChildNodeCollection iCollection = pdn.GetChildren(false);
                foreach (IVsDataExplorerNode iDataExplorerNode in iCollection)
                {
                    // Type names are compared with case-sensitive string equality, so "schema"
                    // does not match a "Schema" node.
                    if (iDataExplorerNode.Object.Type.Name == objectType)
                    {
                        return iDataExplorerNode;
                    }
                }
            }
            return null;
        }

        public static int FindParentType(IVsDataExplorerConnection dec, int itemId, String objectType)
        {
            IVsDataExplorerNode pdn = FindParentTypeNode(dec, itemId, objectType);
            if (pdn == null)
            {
                return -1;
            }
            return pdn.ItemId;
        }

        public static IVsDataExplorerNode FindParentTypeNode(IVsDataExplorerConnection dec, int itemId, String objectType)
        {
            IVsDataExplorerNode pdn = dec.FindNode(itemId);
            // The starting node itself is never tested, because each pass first moves to the
            // parent and then checks it. The loop ends once the root, whose Parent is null, has
            // been tested. Example: starting at a column under a table under a Schema node, the
            // table is checked first and then the Schema node is returned.
            while (pdn != null && pdn.Parent != null)
            {      
                pdn = pdn.Parent;
                if (pdn.Object.Type.Name == objectType)
                {                        
                    return pdn;
                }
            }
            return null;
        }

        /// <summary>
        /// Return the owner schema name of a node from the Data Explorer
        /// </summary>
        /// <param name="dec"></param>
        /// <param name="itemId"></param>
        /// <returns>SchemaName - null if not found</returns>
        internal static String GetOwnerSchemaName(IVsDataExplorerConnection dec, int itemId)
        {
            string strSchemaName = null;
            // The literal type name "Schema" means the nearest Schema ancestor of the node
            // supplies the owner.
            IVsDataExplorerNode parentNode = OracleProviderDataExplorerConnectionUtilities.FindParentTypeNode(dec, itemId, "Schema");
            if (parentNode != null)
            {
                // The "as" cast yields null when the Name property is not a string, and callers
                // see that the same as having no schema ancestor.
                strSchemaName = parentNode.Object.Properties["Name"] as String;
            }
            return strSchemaName;
        }

    }
}
