/*
 * Refreshes the explorer after an import-table wizard finishes. AttachEventHandler records the
 * object type and its name. Unless an equal handler is already listed, it then adds this handler
 * to a static per-wizard list and subscribes RefreshTableNode to the wizard's RefreshTableNode
 * event. When the event fires and no table was created, the handler re-selects the item it was
 * built for. Otherwise it locates the new table's node under the parent path, refreshes it and
 * expands it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop ;
using Microsoft.Win32;

using Oracle.Management.Omo;
using OracleEXTVs = Oracle.VsDevTools.DDEX_Interface.OracleExplorerTreeViewStatics;
using OracleICS = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConsts;
using OracleSVSI = Microsoft.VisualStudio.Shell.Interop;


namespace Oracle.VsDevTools.DDEX
{
    internal class OracleImpTblRefreshEventCommandHandler : OracleEventCommandHandler 
    {
        #region Static Member Variables

        /// <summary>
        /// Keyed by wizard and shared by all instances of this class.
        /// </summary>
        private static Dictionary<object, List< OracleImpTblRefreshEventCommandHandler >> s_vEventHandlerList = new Dictionary<object,List< OracleImpTblRefreshEventCommandHandler >>();

        #endregion

        #region Member Variables

        /// <summary>
        /// Hierarchy item id passed at construction; selected again when the wizard reports that no
        /// table was created.
        /// </summary>
        private int m_itemId = 0;
        private OracleProviderTypes m_vOracleObjectType = OracleProviderTypes.UnknownType;
        private string m_vOracleObjectTypeName = String.Empty;

        #endregion

        #region Constructor

        public OracleImpTblRefreshEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath, int itemId)
            : base(ha, parentNodePath, nodePath)
        {
            m_itemId = itemId;
        }

        #endregion

        #region == Operator

        /// <summary>
        /// Only the hierarchy is compared, so every handler on the same hierarchy counts as equal
        /// whatever its node path or item id. The duplicate check therefore lets one handler per
        /// hierarchy attach to a given wizard.
        /// </summary>
        public static bool operator == (OracleImpTblRefreshEventCommandHandler o1, OracleImpTblRefreshEventCommandHandler o2)
        {
            if (o1.m_vHA.Hierarchy != o2.m_vHA.Hierarchy)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region != Operator

        public static bool operator !=(OracleImpTblRefreshEventCommandHandler o1, OracleImpTblRefreshEventCommandHandler o2)
        {
            return !(o1 == o2);
        }

        #endregion

        #region Overriden Equals

        public override bool Equals(object obj)
        {
            // The is test keeps null and other types away from the overloaded ==, which reads
            // fields of both operands.
            return (obj is OracleImpTblRefreshEventCommandHandler && this == (OracleImpTblRefreshEventCommandHandler)obj);
        }

        #endregion

        #region Overriden GetHashCode

        public override int GetHashCode()
        {
            // XOR of the node path and accessor hashes; a null part contributes nothing, so a
            // handler with neither hashes to 0.
            int nHashCode = 0;
            
            if (m_vNodePath != null)
            {
                nHashCode ^= m_vNodePath.GetHashCode();
            }
            if (m_vHA != null)
            {
                nHashCode ^= m_vHA.GetHashCode();
            }

            return nHashCode;
        }

        #endregion

        #region Overrides
        
        public bool AttachEventHandler(OracleUILImpTblWizard dd, OracleProviderTypes objectType, string objectTypeName)
        {
            // Stored before the duplicate check, so a call that returns false still replaces the
            // type and name this handler uses.
            m_vOracleObjectType = objectType;
            m_vOracleObjectTypeName = objectTypeName;

            List<OracleImpTblRefreshEventCommandHandler> ehList = null;
            try
            {
                // The Dictionary indexer throws on a missing key; the empty catch turns that into
                // a null list, so a new one is created below.
                ehList = s_vEventHandlerList[dd];
            }
            catch
            {
            }

            if (ehList == null)
            {
                ehList = new List<OracleImpTblRefreshEventCommandHandler>();
                s_vEventHandlerList[dd] = ehList;
            }
            else
            {
                foreach (OracleImpTblRefreshEventCommandHandler oecmh in ehList)
                {
                    if (this == oecmh)
                    {
                        return false;
                    }
                }
            }

            // Only a handler not already listed subscribes, so one wizard event reaches each
            // listed handler once.
            dd.RefreshTableNode += this.RefreshTableNode;
            ehList.Add(this);

            return true;
        }

        #endregion

        #region Main Method

        internal void RefreshTableNode(object sender, EventArgs e)
        {
            // A direct cast, so the event must carry OracleUILImpTblEventArgs.
            OracleUILImpTblEventArgs impTblEventArgs = (OracleUILImpTblEventArgs)e;
            EXPANDFLAGS flags = EXPANDFLAGS.EXPF_SelectItem;

            if (!impTblEventArgs.HasCreatedTable)
            {
                try
                {
                    // Re-selects the original item; failures are logged and not rethrown.
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)m_itemId, flags);
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }
            }
            else
            {
                object[] nodeNames = { impTblEventArgs.OwnerSchemaName, impTblEventArgs.TableName };
                // The child path is the parent path plus a slash and the id built from the new
                // table's owner and name, using the type name recorded at attach time.
                string childNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(this.m_vOracleObjectTypeName, nodeNames);
                // This lookup runs outside the try, so an exception here reaches the caller
                // instead of being logged.
                int childItemId = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, childNodePath, false);

                try
                {
                    // A table whose node is not in the tree (id -1) is left alone rather than
                    // added.
                    if (childItemId != -1)
                    {
                        OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA, childItemId, false, true);
                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)childItemId, EXPANDFLAGS.EXPF_ExpandFolder);
                    }
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }      
            }
        }
        
        #endregion
    }
}
