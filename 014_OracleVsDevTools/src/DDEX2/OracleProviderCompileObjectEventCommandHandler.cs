using System;
using Microsoft.VisualStudio.Data.Services;
using System.ComponentModel.Design;
using System.Data;
using EnvDTE;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using Microsoft.VisualStudio.Package.LanguageService;
using Microsoft.VisualStudio.Shell.Interop;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Updates the explorer node after a stored program unit, trigger or type is compiled from its
    /// editor.
    /// </summary>
    internal class OracleProviderCompileObjectEventCommandHandler : OracleProviderActionEventCommandHandler
    {
        /// <summary>
        /// This separate static dictionary keeps compile registrations apart from save
        /// registrations for the same document.
        /// </summary>
        static Dictionary<object, List<OracleProviderActionEventCommandHandler>> s_vEventHandlerList = new Dictionary<object, List<OracleProviderActionEventCommandHandler>>();

        #region Protected Properties

        protected override Dictionary<object, List<OracleProviderActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            get
            {
                return s_vEventHandlerList;
            }
        }

        #endregion
        #region Construction / Destruction

        /// <summary>
        /// Overloaded constructor for "OracleProviderCompileObjectEventCommandHandler". 
        /// To initalize and create the object of the class "OracleProviderCompileObjectEventCommandHandler" with the parameters Server Explorer connection, parent node path and the path of node. 
        /// Line all other Handlers it intializes the server explorer connection by invoking the base class constructor. 
        /// </summary>
        /// <param name="dec"> IVsDataExplorerConnection for the connection used to view the node data in server explorer</param>
        /// <param name="parentNodePath">Parent's node path as the required methods(delete, refresh, etc) are only available for the parent node</param> 
        /// <param name="nodePath">Node path of the node which will have to updated in server explorer</param>
        public OracleProviderCompileObjectEventCommandHandler(IVsDataExplorerConnection dec, string parentNodePath, string nodePath)
            : base(dec, parentNodePath, nodePath)
        { }

        #endregion

        /// <summary>
        /// The supported type of objects in the server explorer doesn't support any event triggered to router for compilation of the objects,
        /// So to get this support, an event named "Compiled" which will be triggered after an object is compiled will be associated to the editor and this class will try to handle it.
        /// </summary>
        /// <param name="docBase"></param>
        protected override void RegisterToEvent(OracleUILDocDataBase docBase)
        {
            // Only method documents raise Compiled. For other documents nothing is hooked, but the
            // handler is still listed and subscribed to DocRemoved.
            OracleUILMethodDoc omd = docBase as OracleUILMethodDoc;
            if (omd != null)
            {
                omd.Compiled += new EventHandler(ObjectCompiled);
            }
        }

        #region Private Methods

        /// <summary>
        /// The method will will be fired after an object in oracle server is compiled, so that the server explorer will 
        /// be notified about the respective actions and can update the server explorer node.
        /// </summary>
        /// <param name="sender">Editor object</param>
        /// <param name="e">Event parameters</param>
        private void ObjectCompiled(object sender, EventArgs e)
        {
            IVsDataExplorerNode parentNode;
            IVsDataExplorerNode nnode = null;
            IVsDataExplorerNode datanode = null;
            try
            {
                parentNode = m_vDataExplorerConnection.FindNode(m_vParentNodePath);
                if (parentNode == null)
                {
                    return;
                }

                // The node at the stored path is compared below with the node found by its keys.
                datanode = m_vDataExplorerConnection.FindNode(m_vNodePath);

                switch (m_vOracleObjectType)
                {
                    case OracleProviderObjectTypes.TableTriggerType:
                    case OracleProviderObjectTypes.ViewTriggerType:
                    case OracleProviderObjectTypes.ProcedureType:
                    case OracleProviderObjectTypes.FunctionType:
                    case OracleProviderObjectTypes.PackageType:
                    case OracleProviderObjectTypes.PackageBodyType:
                    case OracleProviderObjectTypes.PackageMethodType:
                    case OracleProviderObjectTypes.UserDefinedTypeType:
                    case OracleProviderObjectTypes.UserDefinedTypeBodyType:
                        object[] omdKeys;
                        bool needInsert = false;
                        OracleUILMethodDoc omd = sender as OracleUILMethodDoc;
                        // Triggers are keyed by schema, owning object name and trigger name; all
                        // other types by schema and name.
                        if (m_vOracleObjectType == OracleProviderObjectTypes.TableTriggerType || m_vOracleObjectType == OracleProviderObjectTypes.ViewTriggerType)
                        {
                            omdKeys = new object[] { omd.OmoObject.OwnerSchemaName, omd.OmoObject.Parent.Name, omd.OmoObject.Name };
                        }
                        else
                        {
                            omdKeys = new object[] { omd.OmoObject.OwnerSchemaName, omd.OmoObject.Name };
                        }

                        nnode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(m_vDataExplorerConnection, parentNode.ItemId, omdKeys);
                        if (nnode != null)
                        {
                            // When the keys find a node other than the stored one, a new node is
                            // inserted. The stored node is not deleted on this path.
                            if (nnode == datanode)
                            {
                                datanode.Refresh(false);
                            }
                            else
                            {
                                needInsert = true;
                            }
                        }
                        else
                        {
                            // When no node matches the keys, the stale node at the stored path is
                            // removed and a new node is inserted.
                            if (datanode != null)
                            {
                                datanode.Delete();
                            }
                            needInsert = true;
                        }
                        if (needInsert)
                        {
                            IVsDataViewHierarchy matchedHierarchyObject = OracleProviderViewSupport.GlobalViewHierarchy.GetOtherViewHierarchy(m_vDataExplorerConnection);
                            int itemId = matchedHierarchyObject.CreateNewItem();
                            if (matchedHierarchyObject.InsertItem(parentNode.ItemId, m_vOracleObjectTypeName, itemId, omdKeys))
                            {
                                nnode = m_vDataExplorerConnection.FindNode(itemId);
                                // The stored path now follows the inserted node, so later compiles
                                // compare against it.
                                m_vNodePath = nnode.FullName;
                            }
                            else
                            {
                                throw new ApplicationException(String.Format("Failed to add the {0}.{1} node to Server Explorer.", omdKeys[0], omdKeys[1]));
                            }
                        }
                        break;

                    default:
                        return;
                }
            }
            catch (Exception ee)
            {
                OracleSVCDbg.WriteLine(ee);
            }
            finally
            {
                if (nnode != null)
                {
                    // The node is selected even when an error was traced above.
                    nnode.Select();
                }
            }
        }


        #endregion
    }
}
