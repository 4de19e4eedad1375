/*
 * Refreshes, moves or creates a node in the data view hierarchy when an OracleUILMethodDoc raises
 * Compiled. RegisterToEvent subscribes ObjectCompiled. The static handler dictionary is shared by
 * every instance of this class and is exposed to the base class through
 * ActionEventCommandHandlerList. ObjectCompiled works out, from the object type, which node path
 * the compiled object should now occupy. It then either refreshes that node in place or drops the
 * old node and refreshes or creates one at the new path, keeping that path in m_vNodePath so the
 * next compile compares against it.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections.Generic;


namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Object Compile command handler
    /// </summary>
    internal class OracleCompileObjectEventCommandHandler : OracleActionEventCommandHandler
    {
        #region Private Fields
        //
        //OwnerDocLockedMethodDoc->ListOfCommandHandlers
        // Stores a Dictionary of command handlers
        //
        private static Dictionary<object, List<OracleActionEventCommandHandler>> s_vEventHandlerList = new Dictionary<object, List<OracleActionEventCommandHandler>>();
        #endregion

        #region Overroad Members
        /// <summary>
        /// Store all the Event Handler list
        /// 
        /// Note: Overroad the abstract method in the base class 
        /// </summary>
        // OwnerDocLockedMethodDoc->ListOfCommandHandlers
        //
        protected override Dictionary<object, List<OracleActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            // Static, so all compile handlers of this class share one map from key object to
            // handler list.
            get { return s_vEventHandlerList; }
        }
        #endregion

        #region Event Handlers

        #region Constructor
        /// <summary>
        /// Constructor, passing in the H.A.
        /// </summary>
        /// <param name="ha">DataViewHierarchyAccessor instance</param>
        /// <param name="parentNodePath">The parent tree node path</param>
        /// <param name="nodePath">The node tree path</param>
        public OracleCompileObjectEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath)
            : base(ha, parentNodePath, nodePath)
        {
        }
        #endregion

        #region Abstract members
        /// <summary>
        /// Register the control event for the docbase
        /// 
        /// Note: Overroad the abstract method in the base class 
        /// </summary>
        /// <param name="OracleUILDocDataBase">The document base</param>
        protected override void RegisterToEvent(OracleUILDocDataBase docBase)
        {
            // Only method documents raise Compiled; any other document type is ignored without
            // subscribing.
            OracleUILMethodDoc objMethodBase = docBase as OracleUILMethodDoc;
            if (objMethodBase != null)
            {
                objMethodBase.Compiled += new EventHandler(ObjectCompiled);
            }
        }

        /// <summary>
        /// When the object is being compiled, <see cref="OracleUILMethodDoc.Compiled"/>
        /// </summary>
        /// <param name="sender">Object that calls the method</param>
        /// <param name="e">Additional event information</param>
        private void ObjectCompiled(object sender, EventArgs e)
        {
            // iItemId starts at c_iInitialValue, the value every check below treats as no node, so
            // finally expands nothing unless a node was found or created.
            string strNewItemPath = null;
            int iItemId = c_iInitialValue;
            try
            {
                switch (m_vOracleObjectType)
                {
                    case OracleProviderTypes.TableTriggerType:
                    case OracleProviderTypes.ViewTriggerType:
                        // Trigger nodes keep their path on compile, so the equality branch below
                        // only refreshes them in place.
                        strNewItemPath = m_vNodePath;
                        break;
                    case OracleProviderTypes.ProcedureType:
                    case OracleProviderTypes.FunctionType:
                    case OracleProviderTypes.PackageType:
                    case OracleProviderTypes.UserDataTypeType:
                    case OracleProviderTypes.UDTTypeBodyType:
                        {
                            OracleUILMethodDoc objDoc = sender as OracleUILMethodDoc;

                            object[] parms = new object[] { objDoc.ObjectSchemaName, objDoc.ObjectName };
                            // The id is rebuilt from the document's current schema and name, so a
                            // changed name gives a path that differs from m_vNodePath and takes
                            // the else branch.
                            strNewItemPath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, parms);
                        }
                        break;
                    case OracleProviderTypes.PackageBodyType:
                    case OracleProviderTypes.PackageMethodType:
                        // Package bodies and package methods map to the parent node, so when a
                        // stored path exists the old node is dropped and the parent is refreshed
                        // or created instead.
                        strNewItemPath = m_vParentNodePath;
                        break;
                    default:
                        // Other object types leave the tree untouched; finally still runs but
                        // iItemId is unset.
                        return;
                }

                if (strNewItemPath == m_vNodePath)
                {
                    iItemId = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, strNewItemPath, false);
                    if (iItemId != c_iInitialValue)
                    {
						// Passed by ref, so the refresh may hand back a different item id, and
						// that id is the one finally expands.
						OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vHA, ref iItemId, false);
                    }
                }
                else
                {
                    // A null m_vNodePath skips the drop and goes straight to locating or creating
                    // the node at the new path.
                    if (m_vNodePath != null)
                    {
                        iItemId = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, m_vNodePath, false);
                        if (iItemId != c_iInitialValue)
                        {
                            m_vHA.DropObjectNode(iItemId);

                        }
                    }
                    iItemId = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, strNewItemPath, false);
                    if (iItemId != c_iInitialValue)
                    {
						OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vHA, ref iItemId, false);
                    }
                    else
                    {
                        // No node exists at the new path yet, so a fresh one is created and given
                        // that path.
                        iItemId = m_vHA.CreateObjectNode();
                        OracleBaseCommandHandler.HierarchySetNodePath(m_vHA, iItemId, strNewItemPath, false);

                    }

                    m_vNodePath = strNewItemPath;

                }
            }
            catch (Exception ex)
            {
                // Exceptions are written to the debug log and not rethrown to the document raising
                // Compiled.
                OracleSVCDbg.WriteLine(ex);
            }
            finally
            {
                if (iItemId != c_iInitialValue)
                {
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)iItemId,
                        EXPANDFLAGS.EXPF_ExpandFolder);
                }
            }
        }
 
        #endregion

        #endregion
    }
}
