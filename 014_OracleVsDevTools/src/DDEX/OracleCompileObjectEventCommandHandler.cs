/*
 * Refreshes the explorer node of a stored-code object or trigger after its method document reports
 * a compile. RegisterToEvent subscribes ObjectCompiled only when the document is an
 * OracleUILMethodDoc, and the base class keeps one static registry for all instances of this
 * handler. On compile, the object type recorded at attach time decides which node path should now
 * hold the object. When that path is the current one the node is refreshed in place; otherwise the
 * old node is dropped, the target is found or created, and the handler adopts the new path. The
 * resulting item is expanded last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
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
    internal class OracleCompileObjectEventCommandHandler : OracleActionEventCommandHandler 
    {
        #region Static Member Variables

        /// <summary>
        /// Shared by every compile handler, keyed by document, and separate from the save handler's
        /// registry.
        /// </summary>
        private static Dictionary<object, List<OracleActionEventCommandHandler>> s_vEventHandlerList = new Dictionary<object,List< OracleActionEventCommandHandler >>();

        #endregion

        #region Constructor

        public OracleCompileObjectEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath)
            : base(ha, parentNodePath, nodePath)
        {
        }

        #endregion

        #region Base Class Overrides

        protected override Dictionary<object, List<OracleActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            get
            {
                return s_vEventHandlerList ;
            }
        }

        protected override void RegisterToEvent(OracleUILDocDataBase docBase)
        {
            // Other document kinds are still added to the list, but no event is hooked for them.
            if (docBase is OracleUILMethodDoc)
            {
                OracleUILMethodDoc methodDoc = docBase as OracleUILMethodDoc;
                methodDoc.Compiled += this.ObjectCompiled;
            }
        }

        #endregion

        #region Event Handlers

        private void ObjectCompiled(object sender, EventArgs e)
        {
            string parentNodePath = null;
            int node = -1;
            
            try
            {
                // Triggers keep their own node path, so the branch below refreshes them in place.
                // Procedures, functions, packages and types get a path rebuilt under the parent
                // from the compiled object's current owner and name. Package bodies and package
                // methods target the parent node. Any other type returns without touching the
                // tree, and the finally block then sees node as -1.
                switch( m_vOracleObjectType )
                {
                    case OracleProviderTypes.TableTriggerType:
                    case OracleProviderTypes.ViewTriggerType:
                        parentNodePath = m_vNodePath;
                        break ;
                    case OracleProviderTypes.ProcedureType:
                    case OracleProviderTypes.FunctionType:
                    case OracleProviderTypes.PackageType:
                    case OracleProviderTypes.UserDataTypeType:
                    case OracleProviderTypes.UDTTypeBodyType:
                        OracleUILMethodDoc docMethod = sender as OracleUILMethodDoc;
                        object[] methodInfo = new object[]{docMethod.OmoObject.OwnerSchemaName, docMethod.OmoObject.Name};
                        parentNodePath = this.m_vParentNodePath + '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(this.m_vOracleObjectTypeName, methodInfo);
                        break ;
                    case OracleProviderTypes.PackageBodyType:
                    case OracleProviderTypes.PackageMethodType:
                        parentNodePath = m_vParentNodePath ;
                        break ;
                    default:
                        return ;
                }

                // Refresh this node, after removing the original infor node
                //
                if (parentNodePath == m_vNodePath)
                {
                    // Equal paths mean the object still lives at its current node, so only a
                    // refresh is needed.
                    node = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, parentNodePath, false);
                    if (node != -1)
                    {
                        OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vHA, ref node, false, true);
                    }
                }
                else
                {
                    // A null current path means there is no old node to drop.
                    if (m_vNodePath != null)
                    {
                        node = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, m_vNodePath, false);
                        if ( node != -1)
                        {
                            m_vHA.DropObjectNode(node);
                        }
                    }

                    // This lookup passes one more flag than the lookups above; if it still finds
                    // nothing, a new node is created and given the target path.
                    node = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, parentNodePath, false, true);
                    if (node != -1)
                    {
                        OracleBaseCommandHandler.HierarchyCompileNodeRefresh(m_vHA, ref node, false, true);
                    }
                    else
                    {
                        node = m_vHA.CreateObjectNode();
                        OracleBaseCommandHandler.HierarchySetNodePath(m_vHA, node, parentNodePath, false, true);
                    }

                    // Adopting the new path makes the next compile, and the base class equality
                    // checks, work against the node that now exists.
                    m_vNodePath = parentNodePath;
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
            finally
            {
                // Runs even after an exception, so the item id last found or created is expanded;
                // when nothing was found node stays -1 and this is skipped.
                if (node != -1)
                {
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)node, EXPANDFLAGS.EXPF_ExpandFolder);
                }
            }
        }

        #endregion
    }
}
