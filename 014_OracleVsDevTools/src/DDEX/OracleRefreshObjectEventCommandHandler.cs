/*
 * Rebuilds the data view tree node for a database object after one of its designer documents
 * raises a refresh event. The constructor hands the hierarchy accessor and node paths to the base
 * class, and RegisterToEvent hooks ObjectRefreshed to a document's RefreshedDBObject event. When
 * the event fires, ObjectRefreshed picks a branch by the object type held in the base class. It
 * reads the object's name and owner schema from the sender, builds the new node path under the
 * parent path, and does extra tree or connection work for some types. It then drops the old node
 * if the path changed, adds or refreshes the node under the parent, and keeps the resulting path
 * in m_vNodePath for the next event.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Microsoft;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface;


namespace Oracle.VsDevTools.DDEX {
    /// <summary>
    /// Ties a tree node to the refresh event of the document that edits it, so saving in a designer
    /// updates the matching node.
    /// </summary>
    internal class OracleRefreshObjectEventCommandHandler : OracleActionEventCommandHandler {
    
        /// <summary>
        /// Store the list of EventHandlers associated with a node
        /// </summary>
        static private Dictionary<object, System.Collections.Generic.List<OracleActionEventCommandHandler>> s_vEventHandlerList =
            new Dictionary<object, System.Collections.Generic.List<OracleActionEventCommandHandler>>();

        /// <summary>
        /// Returns the static dictionary, so every instance of this class reads and writes one
        /// shared handler list keyed by object.
        /// </summary>
        protected override Dictionary<object, List<OracleActionEventCommandHandler>> ActionEventCommandHandlerList {
            get {
                return s_vEventHandlerList;
            }
        }

        /// <summary>
        /// Node paths are stored by the base class; nodePath may be null, which the refresh logic
        /// treats as an object with no node yet.
        /// </summary>
        public OracleRefreshObjectEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath) 
            : base(ha, parentNodePath, nodePath) {
        }

        /// <summary>
        /// Adds a subscription on each call; nothing here removes it.
        /// </summary>
        protected override void RegisterToEvent(OracleUILDocDataBase docBase) {
            docBase.RefreshedDBObject += new EventHandler(this.ObjectRefreshed);
        }

        private void ObjectRefreshed(object sender, EventArgs e) {
            // Only the Queue branch overwrites this from the tree, so the other branches leave it
            // at -2.
            int vParentItemId = -2; //-2 may happen in case native tabdesigner is getting closed
            // Stays -1 unless an old node is found and dropped; the finally block uses it to
            // decide whether to expand that item.
            int vExistingNodeIndex = -1;
            string vOldNodePath = null;

            //Change the cursor to an hourglass
            Cursor vOldCursor = Cursor.Current;
            // The wait cursor shows while the tree is rebuilt; the saved cursor is put back in the
            // finally block.
            Cursor.Current = Cursors.WaitCursor;

            //If we are about to abort under the assumption our user no longer wants the modifications we did, don't
            //  do a refresh
            OracleUILDocDataRefreshEventArgs oracleUILDocDataRefreshEventArgs = e as OracleUILDocDataRefreshEventArgs;
            // Only refresh-specific arguments carry an error; plain EventArgs go straight on to
            // the refresh.
            if (oracleUILDocDataRefreshEventArgs != null) {
                // A recorded error that cannot be continued from means the changes are being
                // abandoned, so the tree is left as it is.
                if (oracleUILDocDataRefreshEventArgs.LastError != null && oracleUILDocDataRefreshEventArgs.LastError.CanContinue == false) {
                    return;
                }
            }

            //Place to store the doc object the change event is coming from
            string vNewNodePath = null;
            // vStrPropert1 holds the object name and vStrPropert2 the owner schema; both are
            // passed to HierarchyAddOrRefreshNode after the switch.
            string vStrPropert1 = null;
            string vStrPropert2 = null;
            // Names the folder node type under which the object node is added or refreshed, such
            // as "Tables" or "Sequences".
            string vObjNodeType = null;
            // Set to true only for the code-object and package-method branches and passed to every
            // add-or-refresh call that follows.
            bool bIsPackage = false;
            try {
                // The connection support supplies the UIL connection, the synonym add-node item
                // and the persisted schema list used in later branches.
                OracleConnectionSupport vOracleConnSup = m_vHA.Connection.ConnectionSupport as OracleConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(vOracleConnSup.UILConnection.Name);
                // Each case casts the sender to the designer type for that object kind, so a
                // sender of another type leaves a null reference that fails and is logged by the
                // catch block.
                switch (m_vOracleObjectType) {
                    case OracleProviderTypes.TableType: {
                        OracleUILTabDesDocData TabDesDocData = sender as OracleUILTabDesDocData;
                        DataRow tableRow = TabDesDocData.GetGeneralRow();
                        // The id is built in schema, name order, so a table EMP in schema HR gives
                        // the path parent path + '/' + the id built from {HR, EMP}.
                        object[] id = new object[] { tableRow["Schema"], tableRow["Name"] };
                        vNewNodePath = m_vParentNodePath +
                                       '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(m_vOracleObjectTypeName, id);
                        vStrPropert1 = tableRow["Name"] as string;
                        vStrPropert2 = tableRow["Schema"] as string;
                        vObjNodeType = "Tables";
                        break;
                    }
                    case OracleProviderTypes.ViewType: {
                        OracleUILViewDesDocData ViewDesDocData = sender as OracleUILViewDesDocData;
                        DataRow viewRow = ViewDesDocData.GetGeneralRow();

                        vStrPropert1 = viewRow["Name"] as string;
                        vStrPropert2 = viewRow["Schema"] as string;
                        object[] id = new object[] { vStrPropert2, vStrPropert1 };
                        vNewNodePath = m_vParentNodePath +
                                       '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(m_vOracleObjectTypeName, id);
                        vObjNodeType = "Views";
                        break;
                    }
                    // The data window serves both tables and views, so this branch overwrites the
                    // m_vOracleObjectTypeName field; the new value stays for later events on this
                    // instance and is used in the final add-or-refresh call.
                    case OracleProviderTypes.TableViewDataWindowType: {
                        OracleUILTableViewDataDocData TableViewDDocData = sender as OracleUILTableViewDataDocData;                
                        object[] id = new object[] { TableViewDDocData.ObjectOwnerSchemaName, TableViewDDocData.m_objectName };

                        if (TableViewDDocData.ObjectIsTable) {
                            vObjNodeType = "Tables";
                            m_vOracleObjectTypeName = "Table";
                        }
                        else {
                            vObjNodeType = "Views";
                            m_vOracleObjectTypeName = "View";
                        }
                        vNewNodePath = m_vParentNodePath + '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(m_vOracleObjectTypeName, id);
                        vStrPropert1 = TableViewDDocData.m_objectName;
                        vStrPropert2 = TableViewDDocData.ObjectOwnerSchemaName;
                        break;
                    }
                    case OracleProviderTypes.TableTriggerType:
                    case OracleProviderTypes.ViewTriggerType:
                    case OracleProviderTypes.ProcedureType:
                    case OracleProviderTypes.FunctionType:
                    case OracleProviderTypes.PackageType:
                    case OracleProviderTypes.PackageBodyType:
                    case OracleProviderTypes.UserDataTypeType:
                    // All stored code objects share the same name, schema and path logic; only the
                    // folder node type differs, chosen by the inner switch.
                    case OracleProviderTypes.UDTTypeBodyType: {
                        OracleUILMethodDoc methodDoc = sender as OracleUILMethodDoc;
                        vStrPropert1 = methodDoc.OmoObject.Name;
                        vStrPropert2 = methodDoc.OmoObject.OwnerSchemaName;
                        object[] id = new object[] { vStrPropert2, vStrPropert1 };
                        vNewNodePath = m_vParentNodePath +
                                       '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(m_vOracleObjectTypeName, id);
                        bIsPackage = true;

                        // A package and its body both map to "Packages", and a user data type and
                        // its body both map to "UserDataTypes", so each pair refreshes under one
                        // folder.
                        switch (m_vOracleObjectType) {
                            case OracleProviderTypes.TableTriggerType:
                                vObjNodeType = "TableTriggers";
                                break;
                            case OracleProviderTypes.ViewTriggerType:
                                vObjNodeType = "ViewTriggers";
                                break;
                            case OracleProviderTypes.FunctionType:
                                vObjNodeType = "Functions";
                                break;
                            case OracleProviderTypes.ProcedureType:
                                vObjNodeType = "Procedures";
                                break;
                            case OracleProviderTypes.PackageType:
                            case OracleProviderTypes.PackageBodyType:
                                vObjNodeType = "Packages";
                                break;
                            case OracleProviderTypes.UserDataTypeType:
                            case OracleProviderTypes.UDTTypeBodyType:
                                vObjNodeType = "UserDataTypes";
                                break;
                        }
                        break;
                    }
                    // A package method refreshes its parent package node, so the new path is the
                    // parent path and no name or schema is read; both stay null.
                    case OracleProviderTypes.PackageMethodType: {
                        vNewNodePath = m_vParentNodePath;
                        vObjNodeType = "Packages";
                        bIsPackage = true;
                        break;
                    }
                    case OracleProviderTypes.SequenceType: {
                        OracleUILSequenceDesignerDocData seqDesignerDocData = sender as OracleUILSequenceDesignerDocData;
                        vStrPropert1 = seqDesignerDocData.OmoSeqObj.Name;
                        vStrPropert2 = seqDesignerDocData.OmoSeqObj.OwnerSchemaName;
                        object[] id = new object[] { vStrPropert2, vStrPropert1 };

                        vNewNodePath = m_vParentNodePath +
                                       '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(m_vOracleObjectTypeName, id);
                        vObjNodeType = "Sequences";
                        break;
                    }
                    case OracleProviderTypes.SynonymType: {
                        OracleUILSynonymDesignerDocData synDesignerDocData = sender as OracleUILSynonymDesignerDocData;
                        vStrPropert1 = synDesignerDocData.OmoSynObj.Name;
                        vStrPropert2 = synDesignerDocData.OmoSynObj.OwnerSchemaName;
                        object[] id = new object[] { vStrPropert2, vStrPropert1 };

                        vNewNodePath = m_vParentNodePath +
                                       '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(m_vOracleObjectTypeName, id);
                        vObjNodeType = "Synonyms";

                        // Fills the connection's shared add-node item with the synonym's type,
                        // name, schema, parent node id and accessor before the tree is expanded or
                        // refreshed.
                        OracleAddNodeItem addNodeItem = vOracleConnSup.AddNodeItem;
                        addNodeItem.ObjectType = m_vOracleObjectType;
                        addNodeItem.ObjectName = vStrPropert1;
                        addNodeItem.ObjectSchema = vStrPropert2;
                        addNodeItem.m_vNodeId = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);
                        addNodeItem.m_vViewHierarchyAccessor = m_vHA;

                        vOracleConnSup.SynonymsNavigationStatus.
                            NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.AddNode;

                        // Under Visual Studio 8 the parent's children are removed one by one and
                        // the parent is then selected; other versions expand the parent and run a
                        // refresh command on it.
                        if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8) {
                            //delete existing old child node in 8.0. Though a refresh for a structure in 8.0 
                            //doesn't break the hierarchy, it's better to call m_vHA.DropObjectNode() to entirely drop the treenode
                            if (m_vNodePath != null) {
                                // -1 marks the end of the sibling chain, both for the first-child
                                // and the next-sibling lookups.
                                int vChildItemId = -1;
                                int vNextItemId = -1;
                                vChildItemId = (int)m_vHA.GetProperty(addNodeItem.m_vNodeId, (int)__VSHPROPID.VSHPROPID_FirstChild);
                                if (vChildItemId != -1) {
                                    do {
                                        // The next sibling is read before the drop because the
                                        // current item id can no longer be used to walk the chain
                                        // afterwards.
                                        vNextItemId = (int)m_vHA.GetProperty(vChildItemId, (int)__VSHPROPID.VSHPROPID_NextSibling);
                                        m_vHA.DropObjectNode(vChildItemId);
                                        vChildItemId = vNextItemId;
                                    } while (vChildItemId != -1);
                                }
                            }
                            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                                                  m_vHA.Hierarchy, (uint)addNodeItem.m_vNodeId,
                                                                  EXPANDFLAGS.EXPF_SelectItem);
                            // Set to AddNode again after the expand, so the navigation status
                            // still asks for an added node.
                            vOracleConnSup.SynonymsNavigationStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.AddNode;
                        }
                        else {
                            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                                                  m_vHA.Hierarchy, (uint)addNodeItem.m_vNodeId,
                                                                  EXPANDFLAGS.EXPF_ExpandFolder);
                            //Refreshes the whole structure
                            m_vHA.ExecuteCommand(addNodeItem.m_vNodeId, new OleCommand(OracleEXTVs.guidDataCmdId, 12309));
                            // Set to AddNode again after the refresh command, before the new node
                            // is looked up.
                            vOracleConnSup.SynonymsNavigationStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.AddNode;
                            // Looks up the synonym's own node by its new path so that it can be
                            // expanded after the parent is selected.
                            int vParentNodeId = m_vHA.GetItemIdFromNodePath(vNewNodePath);
                            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                                                  m_vHA.Hierarchy, (uint)addNodeItem.m_vNodeId,
                                                                  EXPANDFLAGS.EXPF_SelectItem);
                            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                                                  m_vHA.Hierarchy, (uint)vParentNodeId,
                                                                  EXPANDFLAGS.EXPF_ExpandFolder);
                        }
                        break;
                    }
                    case OracleProviderTypes.RoleType: {
                        OracleUILRoleDesDocData roleDesDocData = sender as OracleUILRoleDesDocData;
                        vStrPropert1 = roleDesDocData.OmoRoleObj.Name;
                        vStrPropert2 = roleDesDocData.OmoRoleObj.OwnerSchemaName;
                        // A role has no owner in its node id, so the path uses the name alone even
                        // though the schema is still read.
                        object[] id = new object[] { vStrPropert1 };

                        vNewNodePath = m_vParentNodePath +
                                       '/' + OracleEventCommandHandler.NameBuildObjectId(m_vOracleObjectTypeName, id);
                        vObjNodeType = "Roles";
                        break;
                    }
                    case OracleProviderTypes.UserType: {
                        // The schemas view shows users as schemas, so the type name and folder
                        // switch between "Schema"/"Schemas" and "User"/"Users".
                        bool isSchemaMode = m_vHA.SelectedDataView.Equals("SchemasView");
                        m_vOracleObjectTypeName = isSchemaMode ?
                            "Schema" : "User";
                        OracleUILUserDesDocData userDesDocData = sender as OracleUILUserDesDocData;
                        OracleUser user = userDesDocData.OmoUserObj;
                        vStrPropert1 = user.Name;
                        vStrPropert2 = user.OwnerSchemaName;
                        object[] id = new object[] { vStrPropert1 };

                        vNewNodePath = m_vParentNodePath + '/' + OracleEventCommandHandler.NameBuildObjectId(m_vOracleObjectTypeName, id);
                        vObjNodeType = isSchemaMode ? "Schemas" : "Users";

                        //Update the property holding a list of schemas
                        string[] schemas = vOracleConnSup.ConnectionPersistentData.ConnectionDataProperties.Schemas;
                        // Linear search with an ordinal invariant-culture compare, so names that
                        // differ only in case count as different.
                        int iSchemasLen = schemas.Length;
                        int i = 0;
                        for (i = 0; i < iSchemasLen; ++i) {
                            // When no entry matches, i ends equal to the array length, which the
                            // check below treats as a missing schema.
                            if (String.Compare(vStrPropert1, schemas[i], StringComparison.InvariantCulture) == 0)
                                break;
                        }
                        //Add the new sheme if missing
                        if (i == iSchemasLen) {
                            // For example, schemas {"HR","SCOTT"} and user APP give a
                            // three-element array ending in APP.
                            string[] newSchemas = new string[schemas.Length + 1];
                            Array.Copy(schemas, newSchemas, schemas.Length);
                            newSchemas[schemas.Length] = vStrPropert1;
                            // Both the persisted property and the UIL connection's include list
                            // are updated, so the new user shows up in both.
                            vOracleConnSup.ConnectionPersistentData.ConnectionDataProperties.Schemas = newSchemas;
                            string[] vSchemasWithQuotes;
                            //Update schemas of uilconnection.
                            OracleUILHelper.ConvertSchemaNames(newSchemas, out vSchemasWithQuotes, true);
                            vOracleConnSup.UILConnection.IncludeSchemaNames = vSchemasWithQuotes;
                        }
                        break;
                    }
                    case OracleProviderTypes.QueueTableType: {
                        OracleUILQueueTableDesigner QueueTabDesDocData = sender as OracleUILQueueTableDesigner;
                        DataSet queueTableDataSet = QueueTabDesDocData.DataSet;
                        // Rows[0] needs the General table to hold at least one row, and the QTable
                        // table read below has the same need.
                        DataRow tableRow = queueTableDataSet.Tables["General"].Rows[0];
                        vStrPropert1 = tableRow["Name"] as string;
                        vStrPropert2 = tableRow["Schema"] as string;

                        object[] id = new object[] { vStrPropert2, vStrPropert1 };

                        vNewNodePath = m_vParentNodePath +
                                       '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(m_vOracleObjectTypeName, id);
                        vObjNodeType = "QueueTables";

                        DataRow queueTableQTableRow = queueTableDataSet.Tables["QTable"].Rows[0];
                        // A DBNull in this column fails the cast and lands in the catch block.
                        Boolean isNewQTable = (Boolean)queueTableQTableRow["IsNewQTable"];

                        //In NewQTable case, the QType nodes need to be added to the treeview.
                        if (isNewQTable) {
                            //After above preprocess, reset arg values to default
                            QueueTabDesDocData.ResetIsNewQTableInfoInDataSet(false);

                            //Set locating node
                            int vVarCnNodeId = -1;
                            // The target is the first child of the parent node's own parent; it is
                            // expanded and refreshed only when every lookup gives an id other than
                            // -1.
                            int vVarQueueTablesNodeId = -1;
                            int parentNodeId = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);

                            if (parentNodeId != -1) {
                                vVarCnNodeId = (int)m_vHA.GetProperty(parentNodeId, (int)__VSHPROPID.VSHPROPID_Parent);

                                if (vVarCnNodeId != -1) {
                                    vVarQueueTablesNodeId = (int)m_vHA.GetProperty(vVarCnNodeId, (int)__VSHPROPID.VSHPROPID_FirstChild);
                                }
                            }
                            if (vVarQueueTablesNodeId != -1) {
                                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy,
                                                              (uint)vVarQueueTablesNodeId,
                                                              EXPANDFLAGS.EXPF_ExpandFolder);
                                // The true argument is passed to the shared refresh helper for the
                                // located node.
                                OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA,vVarQueueTablesNodeId, true);
                            }
                        }

                        break;
                    }
                    case OracleProviderTypes.QueueType: {
                        OracleUILQueueDesigner QueueDesigner = sender as OracleUILQueueDesigner;
                        DataSet queueDataSet = QueueDesigner.DataSet;
                        DataRow queueRow = queueDataSet.Tables["General"].Rows[0];

                        vStrPropert1 = queueRow["Name"] as string;
                        vStrPropert2 = queueRow["Schema"] as string;

                        object[] id = new object[] { vStrPropert2, vStrPropert1 };

                        vNewNodePath = m_vParentNodePath + '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(m_vOracleObjectTypeName, id);
                        vObjNodeType = "Queues";

                        // Unlike other branches, the queue branch looks up the parent folder's id
                        // because it needs the sibling after it.
                        vParentItemId = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);
                        DataRow queueQTableRow = queueDataSet.Tables["QTable"].Rows[0];
                        // The designer sets this flag when a new queue table was created together
                        // with the queue.
                        bool isNewQTable = (bool)queueQTableRow["AddQTableNode"];

                        //In NewQTable case, an Queue node need to be added.
                        if (isNewQTable) {
                            // The flag is cleared before the nodes are added, so a later refresh
                            // event does not add the queue table node again.
                            QueueDesigner.ResetAddQTableNodeInfoInDataSet(false);
                            string newQTableName = queueQTableRow["NewQTableName"] as string;

                            int parentNodeId = -1;
                            if (vParentItemId != -1) {
                                // The queue table folder is found as the next sibling of the
                                // queues parent; -1 means there is none and no node is added.
                                parentNodeId = (int)m_vHA.GetProperty(vParentItemId, (int)__VSHPROPID.VSHPROPID_NextSibling);
                            }
                            string vQTableNodeType = String.Empty;
                            string vQTableNodePath = String.Empty;
                            if (parentNodeId != -1) {
                                OracleBaseCommandHandler.HierarchyAddOrRefreshNode(m_vHA, parentNodeId, 
                                    "QueueTables", "QueueTable",
                                    newQTableName, vStrPropert2, bIsPackage, out vQTableNodeType, out vQTableNodePath);
                            }

                            if (vParentItemId != -1) {
                                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy,
                                                              (uint)vParentItemId,
                                                              EXPANDFLAGS.EXPF_ExpandFolder);
                                // The queues parent is expanded and refreshed so the saved queue
                                // appears beside the new queue table.
                                OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA, vParentItemId, true);
                            }
                        }

                        break;
                    }
                    case OracleProviderTypes.ADDMTaskType: {
                        OracleUILADDMDocData addmDocData = sender as OracleUILADDMDocData;
                        // Returns -1 when no "AWRSnapshots" child is found, and then the snapshot
                        // nodes are skipped.
                        int parentItemId = FindChildType(m_vHA, vParentItemId, "AWRSnapshots");
                        if (parentItemId != -1) {
                            string newNodePath;
                            string nodeType;
                            // Begin and end snapshots are each added or refreshed with an empty
                            // schema, since snapshots are listed by name only.
                            HierarchyAddOrRefreshNode(m_vHA, parentItemId, "AWRSnapshots", "AWRSnapshot",
                                                      addmDocData.BeginAWRSnapshot.Name, String.Empty, false,
                                                      out newNodePath, out nodeType);
                            HierarchyAddOrRefreshNode(m_vHA, parentItemId, "AWRSnapshots", "AWRSnapshot",
                                                      addmDocData.EndAWRSnapshot.Name, String.Empty, false,
                                                      out newNodePath, out nodeType);
                        }
                        vStrPropert1 = addmDocData.Task.Name;
                        vStrPropert2 = addmDocData.Task.OwnerSchemaName;
                        // An ADDM task keeps its existing node path, so the drop step below never
                        // runs for it.
                        vNewNodePath = m_vNodePath;
                        vObjNodeType = "ADDMTasks";
                        break;
                    }
                    // Types with no branch leave the tree unchanged.
                    default: {
                        return;
                    }
                }

                //If we created or renamed a new object in a different data view (which under the current interfaces is all
                //  data views that aren't the owner data view), drop the old treenode.
                if ((m_vNodePath != null) && (m_vNodePath != vNewNodePath)) {
                    // A null m_vNodePath means the object had no node yet, so nothing is dropped;
                    // a changed path, as after a rename, drops the old node.
                    vOldNodePath = m_vNodePath;
                    vExistingNodeIndex = HierarchyGetItemIdFromNodePath(m_vHA, vOldNodePath, false);
                    if (vExistingNodeIndex != -1) {
                        m_vHA.DropObjectNode(vExistingNodeIndex);
                    }
                }

                //Create or update the old node
                int vObjectNodeId = HierarchyGetItemIdFromNodePath(m_vHA, m_vParentNodePath, false);
                // The out arguments overwrite vObjNodeType and vNewNodePath; when the helper
                // returns true, the stored path is updated so the next event compares against the
                // current node.
                if (HierarchyAddOrRefreshNode(m_vHA, vObjectNodeId, vObjNodeType, m_vOracleObjectTypeName,
                                              vStrPropert1, vStrPropert2, bIsPackage, out vObjNodeType, out vNewNodePath)) {
                    //If the node was added due to a rename, remember the new node path
                    m_vNodePath = vNewNodePath;
                }
            } catch (Exception ex) {
                // Any failure in the branches or tree calls is only written to debug output and
                // the handler returns normally.
                OracleSVCDbg.WriteLine(ex);
            } finally {
                // Runs whenever an old node was found and dropped, including when a later step
                // threw.
                if (vExistingNodeIndex != -1) {
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy,
                                                                  (uint)vExistingNodeIndex,
                                                  EXPANDFLAGS.EXPF_ExpandFolder);
                }
                //Put the cursor back
                Cursor.Current = vOldCursor;
            }
        }
    }
}
