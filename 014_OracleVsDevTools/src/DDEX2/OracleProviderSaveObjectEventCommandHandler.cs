/*
 * Keeps Server Explorer in step with an object editor after a save. The base class's
 * AttachEventHandler stores each handler in the static per-document dictionary returned by
 * ActionEventCommandHandlerList, then calls RegisterToEvent, which hooks the document's Saved
 * event to ObjectSaved. ObjectSaved first decides whether a cancelled save still changed the
 * server, then builds a key array from the sender according to the remembered object type. It
 * looks for the matching child under the parent node, deletes a stale node at the stored path,
 * refreshes or inserts the matching node, and saves that node's full path back into m_vNodePath
 * for the next save.
 */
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
    /// A handler class which is instantiated to notify the server explorer after the object is insert/created using the contextual window, or modified/altered/dropped using the Object Editor.
    /// This is being done to get the best performance when hadling the scenario where we have to open multiple object editors each of a different object.
    /// </summary>
    internal class OracleProviderSaveObjectEventCommandHandler : OracleProviderActionEventCommandHandler
    {
        // Methods

        #region Private Constants / Variables
        /// <summary>
        /// The hash table which is used to maintain the OracleProviderSaveObjectEventCommandHandler object, which will be used to notify the server explorer after the
        /// Object is inserted/ cretaed or modified/altered/dropped/
        /// As per the design, each object editor may contain different instances of OracleProviderSaveObjectEventCommandHandler class, so all such instance should be handled.
        /// hence using this globally accessible container.
        /// </summary>
        static Dictionary<object, List<OracleProviderActionEventCommandHandler>> s_vEventHandlerList = new Dictionary<object, List<OracleProviderActionEventCommandHandler>>();

        #endregion

        #region Protected Properties

        /// <summary>
        /// Returns a dictionary shared by every save handler but separate from the compile
        /// handlers' one, so the duplicate check in AttachEventHandler compares a new save handler
        /// only with save handlers already attached to the same document.
        /// </summary>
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
        /// Overloaded constructor for "OracleProviderSaveObjectEventCommandHandler". 
        /// To initalize and create the object of the class "OracleProviderSaveObjectEventCommandHandler" with the parameters Server Explorer connection, parent node path and the path of node. 
        /// Line all other Handlers it intializes the server explorer connection by invoking the base class constructor. 
        /// </summary>
        /// <param name="dec"> IVsDataExplorerConnection for the connection used to view the node data in server explorer</param>
        /// <param name="parentNodePath">Parent's node path as the required methods(delete, refresh, etc) are only available for the parent node</param> 
        /// <param name="nodePath">Node path of the node which will have to updated in server explorer</param>
        public OracleProviderSaveObjectEventCommandHandler(IVsDataExplorerConnection dec, string parentNodePath, string nodePath)
            : base(dec, parentNodePath, nodePath)
        { }

        #endregion

        /// <summary>
        /// The supported type of objects in the server explorer doesnt support any event triggered to router for saving of the objects,
        /// So to get this support, an event named "Saved" which will be triggered after an object is saved will be associated to the editor and this class will try to handle it.
        /// </summary>
        /// <param name="docBase"></param>
        protected override void RegisterToEvent(OracleUILDocDataBase docBase)
        {
            // Subscribes for every document data type, unlike the compile handler, which
            // subscribes only for OracleUILMethodDoc; ObjectSaved then casts the sender according
            // to m_vOracleObjectType.
            docBase.Saved += new EventHandler(ObjectSaved);
        }

        #region Private Methods

        /// <summary>
        /// The method will will be fired after an object in oracle server is inserted/ cretaed or modified/altered/dropped, so that the server explorer will 
        /// be notified about the respective actions and can update the server explorer node.
        /// </summary>
        /// <param name="sender">Editor object</param>
        /// <param name="e">Event parameters</param>
        private void ObjectSaved(object sender, EventArgs e)
        {
            // The current cursor is kept so the finally block can put it back after the wait
            // cursor is shown.
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            OracleUILDocDataSaveEventArgs et = e as OracleUILDocDataSaveEventArgs;
            // A cancelled save normally means nothing reached the server. It still goes on when
            // the error says CanContinue, or when it is a table designer error with
            // TableGotCreated set. Example: Cancel true with LastError null returns, while Cancel
            // true with a CanContinue error goes on. When the event args are not
            // OracleUILDocDataSaveEventArgs (et null) or Cancel is false, it always goes on.
            if (et != null && et.Cancel == true)
            {
                if (et.LastError == null || et.LastError.CanContinue == false)
                {
                    OracleUILTabDesDocDataError ooude = et.LastError as OracleUILTabDesDocDataError;
                    if (ooude == null || ooude.TableGotCreated == false)
                    {
                        return;
                    }                
                }
            }
            // nodevalue and ownerschema name the saved object. values is the key array given to
            // both FindChildNode and InsertItem, so its length and order must match what the
            // hierarchy expects for that node type.
            string ownerschema = null;
            string nodevalue = null;
            object[] values = null;

            IVsDataExplorerNode nnode = null;
            IVsDataExplorerNode parentNode = null;
            IVsDataExplorerNode datanode = null;
            IVsDataViewHierarchy matchedHierarchyObject = null;
            try
            {
                // The connection support object is used twice: for statement tracing on its UIL
                // connection, and in the User case to read and update the connection's schema
                // list.
                OracleProviderConnectionSupport ocs = m_vDataExplorerConnection.Connection.GetService (typeof (IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                if (ocs == null)
                    new ApplicationException ("Failed to retrieve the OracleProviderConnectionSupport for SE connection");
                OracleProviderUtilities.DisplayStatementTracing (ocs.UILConnection.Name);
                // The parent is looked up by its stored path on every save rather than held as a
                // node object. If the parent is no longer in the tree, there is nothing to update.
                parentNode = m_vDataExplorerConnection.FindNode (m_vParentNodePath);
                if (parentNode == null)
                {
                    return;
                }

                // This hierarchy creates and inserts new items, and its CurrentView name decides
                // the node type name in the User case.
                matchedHierarchyObject = OracleProviderViewSupport.GlobalViewHierarchy.GetOtherViewHierarchy(m_vDataExplorerConnection);
                if(matchedHierarchyObject == null)
                    new ApplicationException ("Failed to retrieve the IVsDataViewHierarchy for SE connection");

                // Each case reads the name and schema from its own designer type. Most keys are
                // {schema, name}. Triggers add a middle element and become {schema, owner caption,
                // name}. Role and user keys are just {name}. Any type not listed returns without
                // touching the tree.
                switch (m_vOracleObjectType)
                {
                    
                    case OracleProviderObjectTypes.TableType:
                        OracleUILTabDesDocData tabDesDocData = sender as OracleUILTabDesDocData;
                        DataRow tabGeneral = tabDesDocData.GetGeneralRow ();
                        nodevalue = tabGeneral["Name"] as string;
                        ownerschema = tabGeneral["Schema"] as string;
                        values = new object[] { ownerschema, nodevalue };
                        break;

                    case OracleProviderObjectTypes.ViewType:
                        OracleUILViewDesDocData viewDesDocData = sender as OracleUILViewDesDocData;
                        DataRow viewGeneral = viewDesDocData.GetGeneralRow();
                        nodevalue = viewGeneral["Name"] as string;
                        ownerschema = viewGeneral["Schema"] as string;
                        values = new object[] { ownerschema, nodevalue };

                        break;

                    case OracleProviderObjectTypes.TableTriggerType:
                    case OracleProviderObjectTypes.ViewTriggerType:
                        OracleUILMethodDoc omd = sender as OracleUILMethodDoc;
                        nodevalue = omd.OmoObject.Name;
                        ownerschema = omd.OmoObject.OwnerSchemaName;
                        // The middle key comes from the caption of the parent node's own parent,
                        // which is the node the trigger folder hangs under. The compile handler
                        // instead takes it from the Omo object's Parent.Name.
                        values = new object[] { ownerschema, parentNode.Parent.Caption, nodevalue };
                        break;

                    case OracleProviderObjectTypes.ProcedureType:
                    case OracleProviderObjectTypes.FunctionType:
                    case OracleProviderObjectTypes.PackageType:
                    case OracleProviderObjectTypes.PackageBodyType:
                    case OracleProviderObjectTypes.PackageMethodType:
                    case OracleProviderObjectTypes.UserDefinedTypeType:
                    case OracleProviderObjectTypes.UserDefinedTypeBodyType:
                        OracleUILMethodDoc omd1 = sender as OracleUILMethodDoc;
                        nodevalue = omd1.OmoObject.Name;
                        ownerschema = omd1.OmoObject.OwnerSchemaName;
                        values = new object[] { ownerschema, nodevalue };
                        break;

                    case OracleProviderObjectTypes.SequenceType:
                        OracleUILSequenceDesignerDocData sdDocData = sender as OracleUILSequenceDesignerDocData;
                        nodevalue = sdDocData.OmoSeqObj.Name;
                        ownerschema = sdDocData.OmoSeqObj.OwnerSchemaName;
                        values = new object[] { ownerschema, nodevalue };
                        break;
                        
                    case OracleProviderObjectTypes.SynonymType:
                        OracleUILSynonymDesignerDocData syDocData = sender as OracleUILSynonymDesignerDocData;
                        nodevalue = syDocData.OmoSynObj.Name;
                        ownerschema = syDocData.OmoSynObj.OwnerSchemaName;
                        values = new object[] { ownerschema, nodevalue };
                        break;

                    case OracleProviderObjectTypes.RoleType:
                        OracleUILRoleDesDocData roldocdata = sender as OracleUILRoleDesDocData;
                        nodevalue = roldocdata.OmoRoleObj.Name;
                        ownerschema = roldocdata.OmoRoleObj.OwnerSchemaName;
                        values = new object[] { nodevalue };
                        break;

                    case OracleProviderObjectTypes.UserType:
                        // The node type name depends on the active view: "Schema" in the Schemas
                        // view and "User" otherwise. The field is overwritten, so later saves by
                        // this handler also use the value chosen here.
                        bool adjustedView = matchedHierarchyObject.CurrentView.Name == OracleServerExplorerDataViews.Schemas.ToString();                 
                        m_vOracleObjectTypeName = adjustedView ? "Schema" : "User";
                        OracleUILUserDesDocData useDesDocData = sender as OracleUILUserDesDocData;
                        nodevalue = useDesDocData.OmoUserObj.Name;
                        ownerschema = useDesDocData.OmoUserObj.OwnerSchemaName;
                        values = new object[] { nodevalue };
                        // If the user name is not yet in the connection's schema list, it is
                        // appended to the persisted list and, converted to internal names, to the
                        // UIL connection's IncludeSchemaNames. Example: schemas {"A","B"} and name
                        // "C" ends the loop at i == 2 == scnt, giving {"A","B","C"}. A match
                        // breaks with i < scnt and changes nothing. An empty list gives scnt 0 and
                        // always appends.
                        string[] schemas = ocs.ConnectionPersistentData.ConnectionDataProperties.Schemas;
                        int scnt = schemas.Length;
                        int i = 0;
                        for (i = 0; i < scnt; i++)
                        {
                            if (String.Compare(nodevalue, schemas[i], StringComparison.InvariantCulture) == 0)
                            {
                                break;
                            }
                        }

                        if (i == scnt)
                        {
                            string[] newList = new string[scnt + 1];
                            Array.Copy(schemas, newList, scnt);
                            newList[scnt] = nodevalue;
                            ocs.ConnectionPersistentData.ConnectionDataProperties.Schemas = newList;
                            string[] internalSchema;
                            OracleUILHelper.ConvertSchemaNames(newList, out internalSchema, true);
                            ocs.UILConnection.IncludeSchemaNames = internalSchema;
                        }
                        break;

                    case OracleProviderObjectTypes.QueueTableType:
                        OracleUILQueueTableDesigner oqtd = sender as OracleUILQueueTableDesigner;
                        // Only the first row of the General and QTable tables is read. When
                        // IsNewQTable is set, the flag is cleared first so a later save does not
                        // repeat the refresh, then the first child of the parent's parent node is
                        // refreshed and selected.
                        DataRow qtabGeneral = oqtd.DataSet.Tables["General"].Rows[0];
                        nodevalue = qtabGeneral["Name"] as string;
                        ownerschema = qtabGeneral["Schema"] as string;
                        values = new object[] { ownerschema, nodevalue };
                        DataRow qtabQTable = oqtd.DataSet.Tables["QTable"].Rows[0];
                        bool isNewQTab = ((bool)qtabQTable["IsNewQTable"]);
                        if (isNewQTab)
                        {
                            oqtd.ResetIsNewQTableInfoInDataSet(false);
                            IVsDataExplorerNode iq_node = parentNode.Parent.Children[0];
                            if (iq_node != null)
                            {
                                iq_node.Refresh(false);
                                iq_node.Select();
                            }
                        }
                        break;

                    case OracleProviderObjectTypes.QueueType:
                        OracleUILQueueDesigner oqd = sender as OracleUILQueueDesigner;
                        DataRow qtabGeneral1 = oqd.DataSet.Tables["General"].Rows[0];
                        nodevalue = qtabGeneral1["Name"] as string;
                        ownerschema = qtabGeneral1["Schema"] as string;
                        values = new object[] { ownerschema, nodevalue };
                        DataRow qtabQTable1 = oqd.DataSet.Tables["QTable"].Rows[0];
                        // The AddQTableNode flag works like IsNewQTable in the queue table case:
                        // it is cleared, the parent node's next sibling is refreshed, and then the
                        // parent itself is selected and refreshed.
                        bool isNewQTab1 = ((bool)qtabQTable1["AddQTableNode"]);
                        if (isNewQTab1)
                        {
                            oqd.ResetAddQTableNodeInfoInDataSet(false);
                            object qtn = qtabQTable1["NewQTableName"];
                            IVsDataExplorerNode nnode1 = parentNode.NextSibling;
                            if (nnode1 != null)
                             {
                                nnode1.Refresh(false);
                            }
                            parentNode.Select();
                            parentNode.Refresh(false);
                        }
                        break;

                    case OracleProviderObjectTypes.ADDMTaskType:
                        OracleUILADDMDocData oaddmDocData = sender as OracleUILADDMDocData;
                        // An ADDM task refers to two AWR snapshots. Each one is looked up under
                        // the connection root's AWRSnapshots type node by its name, refreshed if
                        // found and inserted as an "AWRSnapshot" item if not. values is reassigned
                        // for each snapshot, so the error text always shows the key that failed.
                        nnode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode (m_vDataExplorerConnection, m_vDataExplorerConnection.ConnectionNode.ItemId, "AWRSnapshots");
                        if (nnode != null)
                        {
                            // First process the begin AWR
                            values = new object[] {oaddmDocData.BeginAWRSnapshot.Name};
                            IVsDataExplorerNode dnode = OracleProviderDataExplorerConnectionUtilities.FindChildNode (m_vDataExplorerConnection, nnode.ItemId, values);
                            if (dnode != null)
                            {
                                dnode.Refresh (false);
                            }
                            else
                            {
                                int itemId = matchedHierarchyObject.CreateNewItem();
                                if (!matchedHierarchyObject.InsertItem(nnode.ItemId, "AWRSnapshot", itemId, values))
                                {
                                    throw new ApplicationException(String.Format("Failed to add the {0} node of {1} type to Server Explorer.", values[0], "AWRSnapshot"));
                                }
                            }
                            //Then process the end AWR
                            values = new object[] {oaddmDocData.EndAWRSnapshot.Name};
                            dnode = OracleProviderDataExplorerConnectionUtilities.FindChildNode (m_vDataExplorerConnection, nnode.ItemId, values);
                            if (dnode != null)
                            {
                                dnode.Refresh (false);
                            }
                            else
                            {
                                int itemId = matchedHierarchyObject.CreateNewItem();
                                if (!matchedHierarchyObject.InsertItem(nnode.ItemId, "AWRSnapshot", itemId, values))
                                {
                                    throw new ApplicationException(String.Format("Failed to add the {0} node of {1} type to Server Explorer.", values[0], "AWRSnapshot"));
                                }
                            }
                            
                        }

                        // After the snapshot work, values is reset to the task's own {schema,
                        // name} key, which the shared code below looks up under parentNode.
                        nodevalue = oaddmDocData.Task.Name;
                        ownerschema = oaddmDocData.Task.OwnerSchemaName;
                        values = new object[] { ownerschema, nodevalue };
                        break;

                    default:
                        return;
                }
                // Compares nnode, the node that now matches the keys, with datanode, the node at
                // the stored path. With no match, the old node is deleted and a new one inserted.
                // With a match that is a different node, the old one is deleted and the match
                // refreshed. When both are the same node, it is only refreshed.
                bool needInsert = false;
                nnode = OracleProviderDataExplorerConnectionUtilities.FindChildNode (m_vDataExplorerConnection, parentNode.ItemId, values);
                // A null stored path skips the lookup, so datanode stays null and nothing is
                // deleted.
                if (m_vNodePath != null)
                {
                    datanode = m_vDataExplorerConnection.FindNode (m_vNodePath);
                }
                if (nnode == null)
                {
                    needInsert = true;
                    if (datanode != null)
                    {
                        datanode.Delete ();
                    }
                }
                else
                {
                    if (nnode != datanode)
                    {
                        if (datanode != null)
                        {
                            datanode.Delete ();
                        }
                    }
                    nnode.Refresh (false);
                }
                if (needInsert)
                {
                    int itemId = matchedHierarchyObject.CreateNewItem();
                    if (matchedHierarchyObject.InsertItem(parentNode.ItemId, m_vOracleObjectTypeName, itemId, values))
                    {
                        nnode = m_vDataExplorerConnection.FindNode(itemId);
                    }
                    else
                    {
                        // Builds a dotted key for the error text, e.g. {"HR","EMP"} becomes
                        // "HR.EMP."; cutting one character off the length removes the trailing
                        // dot.
                        System.Text.StringBuilder keys = new System.Text.StringBuilder (64);
                        if (values != null)
                        {
                            foreach (object vv in values)
                            {
                                keys.Append (vv.ToString ());
                                keys.Append ('.');
                            }
                            keys.Length -= 1;
                        }
                        throw new ApplicationException(String.Format("Failed to add the {0} node of {1} type to Server Explorer.", keys.ToString(), m_vOracleObjectTypeName));
                    }
                }
                // The node's full name is stored so the next Saved event checks the current node
                // rather than an old path.
                m_vNodePath = nnode.FullName;
            }
            catch (Exception ee)
            {
                // Exceptions, including the insert failures thrown above, are only written to the
                // debug log and are not shown to the user.
                OracleSVCDbg.WriteLine(ee);
            }
            finally
            {
                // nnode is the reconciled node in the normal path. If an ADDM snapshot insert
                // threw first, it still holds the AWRSnapshots node, and that node is the one
                // shown and selected.
                if (nnode != null)
                {
                    nnode.ExpandToShow ();
                    nnode.Select();
                }
                // Put back the cursor saved on entry, after any node selection so the wait cursor
                // stays up while the tree changes.
                Cursor.Current = currentCursor;
            }
        }


        #endregion
    }
}
