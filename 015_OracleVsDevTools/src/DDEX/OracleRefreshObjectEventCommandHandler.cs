/*
 * Rebuilds the data-view hierarchy node for a database object when the document editing it reports
 * that the object was refreshed. RegisterToEvent subscribes ObjectRefreshed to the document's
 * RefreshedDBObject event. ObjectRefreshed reads the schema and name from the sending document
 * according to the stored object type and builds the new node path under the stored parent path.
 * It then drops the old node if the path changed and adds or refreshes the node under its parent.
 * Synonyms, users, queue tables, queues and ADDM tasks also update related nodes or connection
 * settings, and a wait cursor stays up until the handler returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Refreshes the hierarchy node of an object when its document
    /// reports that the database object has been refreshed
    /// </summary>
    internal class OracleRefreshObjectEventCommandHandler : OracleActionEventCommandHandler
    {
        /// <summary>
        /// Static, so every instance of this handler class shares one dictionary; the base class
        /// reaches it only through ActionEventCommandHandlerList.
        /// </summary>
        private static Dictionary<object, List<OracleActionEventCommandHandler>> s_vEventHandlerList =
            new Dictionary<object, List<OracleActionEventCommandHandler>>();

        /// <summary>
        /// Specify the event handler list
        /// </summary>
        protected override Dictionary<object, List<OracleActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            // Returns the same static instance on every call, never a copy.
            get { return s_vEventHandlerList; }
        }

        /// <summary>
        /// Initializes a new instance of the OracleRefreshObjectEventCommandHandler class
        /// </summary>
        /// <param name="ha">
        /// The <see cref="Microsoft.VisualStudio.Data.DataViewHierarchyAccessor"/> currently being used.
        /// </param>
        /// <param name="parentNodePath">The current node path of the object node's parent node</param>
        /// <param name="nodePath">The current node path of the object node</param>
        public OracleRefreshObjectEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath)
            : base(ha, parentNodePath, nodePath)
        {
        }

        /// <summary>
        /// Provides for the registration of any events pertaining to the doc data
        /// </summary>
        /// <param name="docBase">Then doc data</param>
        protected override void RegisterToEvent(OracleUILDocDataBase docBase)
        {
            // Each call adds one more subscription, so registering the same document twice makes
            // ObjectRefreshed run twice per refresh.
            docBase.RefreshedDBObject += new EventHandler(ObjectRefreshed);
        }

        /// <summary>
        /// Occurs when the doc has been saved and updated
        /// </summary>
        /// <param name="sender">The sender Object</param>
        /// <param name="e">EventArgs</param>
        /// <remarks>This event gets registered in <see cref="RegisterToEvent"/></remarks>
        private void ObjectRefreshed(object sender, EventArgs e)
        {
            // VSITEMID_ROOT is an unsigned constant; the unchecked cast lets it be passed where an
            // int item id is expected. Only the ADDM case uses it, as the node from which
            // FindChildType searches.
            int itemId = unchecked((int)VSConstants.VSITEMID_ROOT);
            // The original cursor is saved so that both the early return below and the finally
            // block can put it back.
            Cursor originalCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            //Can't refresh any data if the save file was cancelled
            OracleUILDocDataRefreshEventArgs eventArgs = e as OracleUILDocDataRefreshEventArgs;
            // Refreshing is abandoned only when the arguments are refresh arguments carrying an
            // error that cannot continue. Other argument types, or a null LastError, fall through
            // to the normal refresh.
            if ((eventArgs != null) && (eventArgs.LastError != null) && (!eventArgs.LastError.CanContinue))
            {
                // This return sits outside the try/finally, so the cursor has to be restored by
                // hand here.
                Cursor.Current = originalCursor;
                return;
            }

            // vNodePath receives the object's new path; it is computed per type below and then
            // overwritten by the path that HierarchyAddOrRefreshNode reports.
            string vNodePath = null;
            // Stays -1 unless an old node is found and dropped; the finally block uses it to
            // decide whether to expand that item.
            int vItemIdForServerTracing = -1;
            // Set to true only for the code-object and package-method cases, and passed as the
            // refresh flag to HierarchyAddOrRefreshNode.
            bool bRefreshObjectType = false;
            // The three object fields stay null for types that do not set them: package methods
            // leave name and schema null, and roles and users leave the schema null.
            string strObjectType = null;
            string strObjectName = null;
            string strObjectSchemaName = null;
            try
            {
                // The connection support is expected to be an OracleConnectionSupport; it supplies
                // the UIL connection, the shared AddNodeItem, the synonym navigation state and the
                // persisted schema list used below.
                OracleConnectionSupport connSupp = m_vHA.Connection.ConnectionSupport as OracleConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupp.UILConnection.Name);
                // m_vOracleObjectType and m_vOracleObjectTypeName come from the base class; each
                // case derives the folder type name, object name and schema from the sender's
                // concrete document type.
                switch (m_vOracleObjectType)
                {
                    case OracleProviderTypes.TableType:
                        {
                            OracleUILTabDesDocData tabDesDoc = sender as OracleUILTabDesDocData;
                            System.Data.DataRow row0 = tabDesDoc.GetGeneralRow();
                            // The row values are passed as objects, uncast, to build the id, while
                            // the string copies below feed HierarchyAddOrRefreshNode.
                            object[] paramOwnerName = new object[] { row0["Schema"], row0["Name"] };
                            // The path is the parent path plus '/' plus an id built from the type
                            // name and the pair (schema, name). If the parent path is P, the
                            // result is "P/" followed by that id.
                            vNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, paramOwnerName);
                            strObjectName = row0["Name"] as string;
                            strObjectSchemaName = row0["Schema"] as string;
                            strObjectType = "Tables";
                        }
                        break;
                    case OracleProviderTypes.ViewType:
                        {
                            OracleUILViewDesDocData viewDesDoc = sender as OracleUILViewDesDocData;
                            System.Data.DataRow row1 = viewDesDoc.GetGeneralRow();
                            strObjectName = row1["Name"] as string;
                            strObjectSchemaName = row1["Schema"] as string;
                            object[] paramOwnerName = new object[] { strObjectSchemaName, strObjectName };
                            vNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, paramOwnerName);
                            strObjectType = "Views";
                        }
                        break;
                    case OracleProviderTypes.TableViewDataWindowType:
                        {
                            OracleUILTableViewDataDocData tableViewDataDoc = sender as OracleUILTableViewDataDocData;
                            // The data window document decides whether the object is a table or a
                            // view, so the type name is chosen below.
                            object[] paramOwnerName = new object[] { tableViewDataDoc.ObjectOwnerSchemaName, tableViewDataDoc.m_objectName };
                            if (tableViewDataDoc.ObjectIsTable)
                            {
                                strObjectType = "Tables";
                                // This overwrites the handler's stored type name, so later events
                                // on this handler use "Table" or "View" rather than the original
                                // value.
                                m_vOracleObjectTypeName = "Table" /*NOXLATE*/;
                            }
                            else
                            {
                                strObjectType = "Views";
                                m_vOracleObjectTypeName = "View" /*NOXLATE*/;
                            }
                            vNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, paramOwnerName);
                            strObjectName = tableViewDataDoc.m_objectName;
                            strObjectSchemaName = tableViewDataDoc.ObjectOwnerSchemaName;
                        }
                        break;
                    case OracleProviderTypes.TableTriggerType:
                    case OracleProviderTypes.ViewTriggerType:
                    case OracleProviderTypes.ProcedureType:
                    case OracleProviderTypes.FunctionType:
                    case OracleProviderTypes.PackageType:
                    case OracleProviderTypes.PackageBodyType:
                    case OracleProviderTypes.UserDataTypeType:
                    case OracleProviderTypes.UDTTypeBodyType:
                        {
                            OracleUILMethodDoc t = sender as OracleUILMethodDoc;
                            
                            strObjectName = t.ObjectName;
                            strObjectSchemaName = t.ObjectSchemaName;
                            object[] paramOwnerName = new object[] { strObjectSchemaName, strObjectName };
                            vNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, paramOwnerName);
                            // Code objects ask HierarchyAddOrRefreshNode to refresh the object
                            // type as well as the node.
                            bRefreshObjectType = true;

                            // The inner switch only picks the folder name. Package and package
                            // body share "Packages", and type and type body share "UserDataTypes".
                            switch (m_vOracleObjectType)
                            {
                                case OracleProviderTypes.TableTriggerType:
                                    strObjectType = "TableTriggers";
                                    break;
                                case OracleProviderTypes.ViewTriggerType:
                                    strObjectType = "ViewTriggers";
                                    break;
                                case OracleProviderTypes.FunctionType:
                                    strObjectType = "Functions";
                                    break;
                                case OracleProviderTypes.ProcedureType:
                                    strObjectType = "Procedures";
                                    break;
                                case OracleProviderTypes.PackageType:
                                case OracleProviderTypes.PackageBodyType:
                                    strObjectType = "Packages";
                                    break;
                                case OracleProviderTypes.UserDataTypeType:
                                case OracleProviderTypes.UDTTypeBodyType:
                                    strObjectType = "UserDataTypes";
                                    break;

                            }
                        }
                        break;
                    case OracleProviderTypes.PackageMethodType:
                        {
                            // A package method has no node of its own here: the parent path is
                            // used as the target, and the name and schema stay null.
                            vNodePath = m_vParentNodePath;
                            //A method has been updated.  Refresh all methods.
                            strObjectType = "Packages";
                            bRefreshObjectType = true;
                        }
                        break;
                    case OracleProviderTypes.SequenceType:
                        {
                            OracleUILSequenceDesignerDocData sequenceDesignerDoc = sender as OracleUILSequenceDesignerDocData;
                            strObjectName = sequenceDesignerDoc.SequenceName;
                            strObjectSchemaName = sequenceDesignerDoc.SequenceSchema;
                            object[] paramOwnerName = new object[] { strObjectSchemaName, strObjectName };
                            vNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, paramOwnerName);
                            strObjectType = "Sequences";
                        }
                        break;
                    case OracleProviderTypes.SynonymType:
                        {
                            OracleUILSynonymDesignerDocData synonymDesignerDoc = sender as OracleUILSynonymDesignerDocData;
                            strObjectName = synonymDesignerDoc.SynonymName;
                            strObjectSchemaName = synonymDesignerDoc.SynonymSchema;
                            object[] paramOwnerName = new object[] { strObjectSchemaName, strObjectName };
                            vNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, paramOwnerName);
                            strObjectType = "Synonyms";

                            // The connection's shared AddNodeItem is filled with this synonym and
                            // its parent folder's item id, and the synonym navigation is switched
                            // to AddNode, before the tree is expanded below.
                            OracleAddNodeItem addNodeItem = connSupp.AddNodeItem;
                            addNodeItem.ObjectType = m_vOracleObjectType;
                            addNodeItem.ObjectName = strObjectName;
                            addNodeItem.ObjectSchema = strObjectSchemaName;
                            addNodeItem.m_vNodeId = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);
                            addNodeItem.m_vViewHierarchyAccessor = m_vHA;
                            connSupp.SynonymsNavigationStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.AddNode;

                            // Under Visual Studio version 8 the existing children of the synonym
                            // folder are removed first, but only when this handler already had a
                            // node path. The folder is then selected.
                            if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
                            {
                                if (m_vNodePath != null)
                                {
                                    int itemIdSynonymChild = -1;
                                    int itemIdSynonymNext = -1;

                                    //Destroy the existing child nodes
                                    itemIdSynonymChild = (int)m_vHA.GetProperty(addNodeItem.m_vNodeId, (int)__VSHPROPID.VSHPROPID_FirstChild);
                                    // -1 is VSITEMID_NIL seen as an int, meaning the folder has no
                                    // first child.
                                    if (itemIdSynonymChild != -1)
                                    {
                                        do
                                        {
                                            // The next sibling is read before the current node is
                                            // dropped, so the walk never has to query a removed
                                            // node.
                                            itemIdSynonymNext = (int)m_vHA.GetProperty(itemIdSynonymChild, (int)__VSHPROPID.VSHPROPID_NextSibling);
                                            m_vHA.DropObjectNode(itemIdSynonymChild);
                                            itemIdSynonymChild = itemIdSynonymNext;
                                        } while (itemIdSynonymChild != -1);
                                    }
                                }

                                // now force a refresh of the tree so that this action shows up right away.
                                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                    m_vHA.Hierarchy, (uint)addNodeItem.m_vNodeId, EXPANDFLAGS.EXPF_SelectItem);

                                // The navigation refresh type is set back to AddNode after
                                // ExpandItem.
                                connSupp.SynonymsNavigationStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.AddNode;
                            }
                            else
                            {
                                // now force a refresh of the tree so that this action shows up right away.
                                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                    m_vHA.Hierarchy, (uint)addNodeItem.m_vNodeId, EXPANDFLAGS.EXPF_ExpandFolder);

                                // Command id 12309 of the data command group is executed on the
                                // synonym folder between the two ExpandItem calls.
                                m_vHA.ExecuteCommand(addNodeItem.m_vNodeId, new OleCommand(OracleEXTVs.guidDataCmdId, 12309));

                                connSupp.SynonymsNavigationStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.AddNode;

                                // The new synonym's item id is looked up by its computed path so
                                // that its own node can be expanded after the folder is selected.
                                int itemIdCompSciSynonym = m_vHA.GetItemIdFromNodePath(vNodePath);

                                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                    m_vHA.Hierarchy, (uint)addNodeItem.m_vNodeId, EXPANDFLAGS.EXPF_SelectItem);

                                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                    m_vHA.Hierarchy, (uint)itemIdCompSciSynonym, EXPANDFLAGS.EXPF_ExpandFolder);
                            }
                        }
                        break;
                    case OracleProviderTypes.RoleType:
                        {
                            OracleUILRoleDesDocData roleDesDoc = sender as OracleUILRoleDesDocData;
                            strObjectName = roleDesDoc.RoleName;
                            object[] paramRoleName = new object[] { strObjectName };
                            // Roles are identified by name alone, so NameBuildObjectId gets a
                            // one-element array and no schema is passed on.
                            vNodePath = m_vParentNodePath + '/' + NameBuildObjectId(m_vOracleObjectTypeName, paramRoleName);
                            strObjectType = "Roles";
                        }
                        break;
                    case OracleProviderTypes.UserType:
                        {
                            // The same user object is shown as a "Schema" in the SchemasView data
                            // view and as a "User" elsewhere. The stored type name and the folder
                            // name are switched to match.
                            bool schemasView = m_vHA.SelectedDataView.Equals("SchemasView" /*NOXLATE*/);
                            m_vOracleObjectTypeName = schemasView ? "Schema" : "User" /*NOXLATE*/;
                            OracleUILUserDesDocData userDesDoc = sender as OracleUILUserDesDocData;
                            strObjectName = userDesDoc.UserName;
                            object[] paramUserName = new object[] { strObjectName };
                            vNodePath = m_vParentNodePath + '/' + NameBuildObjectId(m_vOracleObjectTypeName, paramUserName);
                            strObjectType = schemasView ? "Schemas" : "Users";

                            // Add the user (or schema) to the list of included schemas for this connection                            
                            String[] schemas = connSupp.ConnectionPersistentData.ConnectionDataProperties.Schemas;
                            // The loop below is a linear, case-sensitive search. i equals
                            // schemaCount afterwards only if no entry matched, which includes an
                            // empty list.
                            int schemaCount = schemas.Length;
                            int i = 0; // schemaCount may be zero so define i outside of the for loop.
                            for (i = 0; i < schemaCount; ++i)
                            {
                                if (String.Compare(strObjectName, schemas[i], StringComparison.InvariantCulture) == 0)
                                    break;
                            }
                            // Example: with schemas {"HR","SCOTT"} and user "OE", the loop ends
                            // with i = 2. A three-element array {"HR","SCOTT","OE"} is then stored
                            // both in the persisted properties and, after ConvertSchemaNames, in
                            // the connection's IncludeSchemaNames. A user "hr" would also be
                            // appended, because the compare is case-sensitive.
                            if (i == schemaCount)
                            {
                                String[] newSchemaList = new String[schemas.Length + 1];
                                Array.Copy(schemas, newSchemaList, schemas.Length);
                                newSchemaList[schemas.Length] = strObjectName;
                                connSupp.ConnectionPersistentData.ConnectionDataProperties.Schemas = newSchemaList;
                                string[] includeSchemaNames;
                                OracleUILHelper.ConvertSchemaNames(newSchemaList, out includeSchemaNames, true);
                                connSupp.UILConnection.IncludeSchemaNames = includeSchemaNames;
                            }
                        }
                        break;
                    case OracleProviderTypes.QueueTableType:
                        {
                            OracleUILQueueTableDesigner queueTableDesignerDoc = sender as OracleUILQueueTableDesigner;
                            // The queue table designer keeps its name and schema in the first row
                            // of its General table.
                            System.Data.DataRow row1 = queueTableDesignerDoc.DataSet.Tables["General"].Rows[0];
                            strObjectName = row1["Name"] as string;
                            strObjectSchemaName = row1["Schema"] as string;
                            object[] paramOwnerName = new object[] { strObjectSchemaName, strObjectName };
                            vNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, paramOwnerName);
                            strObjectType = "QueueTables";

                            System.Data.DataRow qTableRow = queueTableDesignerDoc.DataSet.Tables["QTable"].Rows[0];
                            // IsNewQTable marks a queue table created by this save. It is reset to
                            // false before the tree is touched, so a later refresh of the same
                            // document does not repeat the work.
                            bool bIsNewQTable = (bool)qTableRow["IsNewQTable"];
                            if (bIsNewQTable)
                            {
                                queueTableDesignerDoc.ResetIsNewQTableInfoInDataSet(false);

                                // Add a node for the queue table under the parent node.
                                int itemIdFromParentPath = -1;
                                // The walk goes from the parent folder to its own parent and then
                                // to that node's first child. Each step is skipped once an id
                                // comes back as -1.
                                int itemIdParentParentNode = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);
                                if (itemIdParentParentNode != -1)
                                {
                                    itemIdParentParentNode = (int)m_vHA.GetProperty(itemIdParentParentNode, (int)__VSHPROPID.VSHPROPID_Parent);
                                    if (itemIdParentParentNode != -1)
                                    {
                                        itemIdFromParentPath = (int)m_vHA.GetProperty(itemIdParentParentNode, (int)__VSHPROPID.VSHPROPID_FirstChild);
                                    }
                                }

                                if (itemIdFromParentPath != -1)
                                {
                                    // now force a refresh of the tree so that this action shows up right away.
                                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                        m_vHA.Hierarchy, (uint)itemIdFromParentPath, EXPANDFLAGS.EXPF_ExpandFolder);
                                    // The first child is refreshed with forced expansion so the
                                    // new queue table appears without the user having to expand
                                    // it.
                                    OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA, itemIdFromParentPath, true/* bForceExpand */);
                                }
                            }
                        }
                        break;
                    case OracleProviderTypes.QueueType:
                        {
                            OracleUILQueueDesigner queueDoc = sender as OracleUILQueueDesigner;
                            System.Data.DataRow row1 = queueDoc.DataSet.Tables["General"].Rows[0];
                            strObjectName = row1["Name"] as string;
                            strObjectSchemaName = row1["Schema"] as string;
                            object[] paramOwnerName = new object[] { strObjectSchemaName, strObjectName };
                            vNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, paramOwnerName);
                            strObjectType = "Queues";

                            // The queue folder's item id is read once here and reused both to find
                            // its next sibling and to refresh the folder itself.
                            int itemIdParent = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);

                            System.Data.DataRow qTableRow = queueDoc.DataSet.Tables["QTable"].Rows[0];
                            // AddQTableNode means the queue save also created a queue table, whose
                            // name is in NewQTableName. The flag is cleared first so that node is
                            // added only once.
                            bool bAddQTableNode = (bool)qTableRow["AddQTableNode"];
                            if (bAddQTableNode)
                            {
                                queueDoc.ResetAddQTableNodeInfoInDataSet(false);

                                string strQTableName = qTableRow["NewQTableName"] as string;

                                // Add a node for the queue table under the sibling node.
                                int itemIdFromNodePath = -1;
                                // The node after the queues folder is treated as the folder where
                                // the new queue table is added under the "QueueTables" folder
                                // type.
                                if (itemIdParent != -1)
                                {
                                    itemIdFromNodePath = (int)m_vHA.GetProperty(itemIdParent, (int)__VSHPROPID.VSHPROPID_NextSibling);
                                }

                                // type and path only receive HierarchyAddOrRefreshNode's outputs
                                // and are not read afterwards.
                                string type, path;
                                path = string.Empty;
                                type = string.Empty;
                                if (itemIdFromNodePath != -1)
                                {
                                    OracleBaseCommandHandler.HierarchyAddOrRefreshNode(
                                        m_vHA, itemIdFromNodePath, "QueueTables", "QueueTable", strQTableName, strObjectSchemaName, bRefreshObjectType, out type, out path);
                                }

                                if (itemIdParent != -1)
                                {
                                    // now force a refresh of the tree so that this action shows up right away.
                                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                                        m_vHA.Hierarchy, (uint)itemIdParent, EXPANDFLAGS.EXPF_ExpandFolder);
                                    OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA, itemIdParent, true/* bForceExpand */);
                                }
                            }
                        }
                        break;
                    case OracleProviderTypes.ADDMTaskType:
                        {
                            OracleUILADDMDocData addmTaskDoc = sender as OracleUILADDMDocData;

                            // refresh AWR Snapshots node
                            int itemIdAWRSnapshotsNode = OracleEventCommandHandler.FindChildType(m_vHA, itemId, "AWRSnapshots");
                            if (itemIdAWRSnapshotsNode != -1)
                            {
                                string paramString = null, path = null; // dummy output parameters.
                                OracleBaseCommandHandler.HierarchyAddOrRefreshNode(
                                    m_vHA, itemIdAWRSnapshotsNode, "AWRSnapshots", "AWRSnapshot", addmTaskDoc.BeginAWRSnapshot.Name, string.Empty, false, out paramString, out path);
                                OracleBaseCommandHandler.HierarchyAddOrRefreshNode(
                                    m_vHA, itemIdAWRSnapshotsNode, "AWRSnapshots", "AWRSnapshot", addmTaskDoc.EndAWRSnapshot.Name, string.Empty, false, out paramString, out path);
                            }

                            strObjectName = addmTaskDoc.Task.Name;
                            strObjectSchemaName = addmTaskDoc.Task.OwnerSchemaName;
                            // The node path is reused unchanged, so the drop step below is skipped
                            // for ADDM tasks.
                            vNodePath = m_vNodePath;
                            strObjectType = "ADDMTasks";
                        }
                        break;
                    default:
                        // Unhandled types leave the tree untouched; the finally block still
                        // restores the cursor because this return is inside the try.
                        return;
                }

                // The old node is dropped only when the handler knows a previous path that differs
                // from the new one. For example, stored "P/A" against new "P/B" drops A before B
                // is added. A null stored path, as for a new object, drops nothing.
                if (m_vNodePath != null && m_vNodePath != vNodePath)
                {
                    // The dropped node's item id is kept, and the finally block later passes that
                    // same id to ExpandItem.
                    vItemIdForServerTracing = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, m_vNodePath, false);
                    if (vItemIdForServerTracing != -1)
                        m_vHA.DropObjectNode(vItemIdForServerTracing);
                }

                // The parent is located by path again, after any drop, so the add below targets
                // the parent's current item id.
                int parentItemId = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, m_vParentNodePath, false);

                // Add this node
                string objectType;
                // On success the path reported back is stored as m_vNodePath. The next refresh
                // then compares against the node actually in the tree, and the objectType output
                // is not used.
                if (OracleBaseCommandHandler.HierarchyAddOrRefreshNode(
                    m_vHA, parentItemId, strObjectType, m_vOracleObjectTypeName, strObjectName, strObjectSchemaName, bRefreshObjectType, out objectType, out vNodePath))
                {
                    m_vNodePath = vNodePath;
                }
            }
            catch (Exception ex)
            {
                // Every exception from the refresh is written to the debug log and swallowed, so
                // the event source never sees a failure.
                OracleSVCDbg.WriteLine(ex);
            }
            finally
            {
                // Runs on every path through the try, including the default return and caught
                // exceptions, but only acts when an old node was dropped.
                if (vItemIdForServerTracing != -1)
                {
                    // now force a refresh of the tree so that this action shows up right away.
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                        m_vHA.Hierarchy, (uint)vItemIdForServerTracing, EXPANDFLAGS.EXPF_ExpandFolder);
                }
                // The cursor saved at the start is restored last, after any tree expansion has
                // finished.
                Cursor.Current = originalCursor;
            }
        }
    }
}
