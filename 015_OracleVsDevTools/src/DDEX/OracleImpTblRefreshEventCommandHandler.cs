using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Refresh nodes Event Handlers for Import Tables Wizard UI
    /// </summary>
    internal class OracleImpTblRefreshEventCommandHandler : OracleEventCommandHandler
    {
        #region Private Fields

        //OracleImpTableRefreshEventHandler -> OracleUILImportTablesWizard
        // Store imp table refresh event handlers
        //
        private static Dictionary<object, List<OracleImpTblRefreshEventCommandHandler>> s_vEventHandlerList =
            new Dictionary<object, List<OracleImpTblRefreshEventCommandHandler>>();

        /// <summary>
        /// This is the tree item that gets selected when the wizard reports that no table was
        /// created.
        /// </summary>
        private int m_itemId;
        private OracleProviderTypes m_vOracleObjectType = OracleProviderTypes.UnknownType;
        private string m_vOracleObjectTypeName = string.Empty;

        #endregion

        #region Constructor

        public OracleImpTblRefreshEventCommandHandler(
            DataViewHierarchyAccessor ha,
            string parentNodePath, 
            string nodePath,
            int itemId)
            : base(ha, parentNodePath, nodePath)
        {
            m_itemId = itemId;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Returns a value indicating whether two Data View Hierarchy Accessor instance are 
        /// equal. 
        /// </summary>
        /// <param name="o1">Refresh nodes Event Handlers for Import Tables Wizard UI</param>
        /// <param name="o2">Refresh nodes Event Handlers for Import Tables Wizard UI</param>
        /// <returns>True if the two Refresh nodes Event Handlers for Import Tables Wizard UI are 
        /// equal; otherwise false.</returns>
        public static bool operator == (
            OracleImpTblRefreshEventCommandHandler o1,
            OracleImpTblRefreshEventCommandHandler o2)
        {
            // Two handlers count as equal when they target the same hierarchy, whatever their
            // paths or item ids. AttachEventHandler relies on this to allow one handler per
            // hierarchy for each wizard. Comparing against a null handler dereferences it.
            if (o1.m_vHA.Hierarchy != o2.m_vHA.Hierarchy)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a value indicating whether two Refresh nodes Event Handlers for Import Tables Wizard UI
        /// instance are not equal.
        /// </summary>
        /// <param name="o1">Refresh nodes Event Handlers for Import Tables Wizard UI</param>
        /// <param name="o2">Refresh nodes Event Handlers for Import Tables Wizard UI</param>
        /// <returns>True if the two Refresh nodes Event Handlers for Import Tables Wizard UI are
        /// not equal; otherwise false.</returns>
        public static bool operator !=(
            OracleImpTblRefreshEventCommandHandler o1,
            OracleImpTblRefreshEventCommandHandler o2)
        {
            // Defined through == so that the two operators always agree.
            return !(o1 == o2);
        }

        /// <summary>
        /// Return a value indicating whether a Refresh nodes Event Handlers for Import Tables Wizard UI
        /// is equal to the current instance.
        /// </summary>
        /// <param name="obj">Refresh nodes Event Handlers for Import Tables Wizard UI</param>
        /// <returns>True if the given Refresh nodes Event Handlers for Import Tables Wizard UI is
        /// equal to the current instance.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not one of these handlers is unequal. It never reaches the
            // operator.
            return (obj is OracleImpTblRefreshEventCommandHandler)
                   && (this == (OracleImpTblRefreshEventCommandHandler)obj);
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Returns a hash code for the current instance.
        /// </summary>
        /// <returns>A hash code for the current instance.</returns>
        public override int GetHashCode()
        {
            // The hash mixes the node path and the accessor with XOR. A missing member adds
            // nothing, and if both are null the hash is 0.
            int hashCode = 0;

            if (m_vNodePath != null)
            {
                hashCode ^= m_vNodePath.GetHashCode();
            }

            if (m_vHA != null)
            {
                hashCode ^= m_vHA.GetHashCode();
            }

            return hashCode;
        }
        #endregion

        #region Methods

        public bool AttachEventHandler(OracleUILImpTblWizard dd, OracleProviderTypes objectType, string objectTypeName)
        {
            m_vOracleObjectType = objectType;
            m_vOracleObjectTypeName = objectTypeName;
            List<OracleImpTblRefreshEventCommandHandler> list = null;
            try
            {
                // Looking up a wizard that has no entry yet throws, and the catch treats that as
                // an empty list.
                list = s_vEventHandlerList[dd];
            }
            catch
            {
                list = null;
            }
            if (list == null)
            {
                list = new List<OracleImpTblRefreshEventCommandHandler>();
                s_vEventHandlerList[dd] = list;
            }
            else
            {
                // If a handler for the same hierarchy is already registered for this wizard, the
                // method returns false, so the wizard's event is not subscribed twice.
                foreach (OracleImpTblRefreshEventCommandHandler refreshEventCommandHandler in list)
                {
                    if (this == refreshEventCommandHandler)
                    {
                        return false;
                    }
                }
            }
            // The subscription and the list entry are added together, so the list shows which
            // handlers are attached.
            dd.RefreshTableNode += RefreshTableNode;
            list.Add(this);
            return true;
        }

        #endregion

        #region Event handlers

        internal void RefreshTableNode(object sender, EventArgs e)
        {
            EXPANDFLAGS flag = EXPANDFLAGS.EXPF_SelectItem;
            // The event args are cast directly, so args of any other type throw before the try
            // blocks are reached.
            OracleUILImpTblEventArgs uie = (OracleUILImpTblEventArgs)e;
            // When no table was created, the stored item is just selected again.
            if (!uie.HasCreatedTable)
            {
                try
                {
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)m_itemId, flag);
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }
            }
            else
            {
                object[] parms = new object[] { uie.OwnerSchemaName,uie.TableName };
                // The node path is built as parent + '/' + owner/name id, the same way the save
                // handler builds table paths. A missing node is skipped.
                string nodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, parms);
                int iItemId = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, nodePath, false);
                try
                {
                    flag = EXPANDFLAGS.EXPF_SelectItem;
                    if (iItemId != c_iInitialValue)
                    {
                        OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA, iItemId, false);
                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)iItemId, EXPANDFLAGS.EXPF_ExpandFolder);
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
