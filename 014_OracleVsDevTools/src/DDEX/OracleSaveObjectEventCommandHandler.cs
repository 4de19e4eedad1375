/*
 * Updates the explorer tree after a designer or editor document is saved. RegisterToEvent hooks
 * ObjectSaved to the document's Saved event; the base class records the object type at attach time
 * and keeps a static per-document registry. ObjectSaved returns early on a cancelled save unless
 * the error allows continuing or reports a created table. It then reads the object's name, schema
 * and collection name from the document its type calls for, with extra tree or connection work for
 * some types. Last, it drops the old node if the path changed, adds or refreshes the node under
 * the parent, and adopts the resulting path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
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
    internal class OracleSaveObjectEventCommandHandler : OracleActionEventCommandHandler
    {
        #region Static Member Variables

        /// <summary>
        /// Shared by every save handler and separate from the compile handler's registry, so one
        /// node can have both kinds attached to the same document.
        /// </summary>
        private static Dictionary<object, List<OracleActionEventCommandHandler>> s_vEventHandlerList = new Dictionary<object,List< OracleActionEventCommandHandler >>();

        #endregion

        #region Constructor

        public OracleSaveObjectEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath)
            : base(ha, parentNodePath, nodePath)
        {
        }

        #endregion

        #region Base Class Overrides

        protected override Dictionary<object, List<OracleActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            get
            {
                return s_vEventHandlerList;
            }
        }

        protected override void RegisterToEvent(OracleUILDocDataBase docBase)
        {
            // Subscribes for every document kind, since Saved is declared on the base document
            // type.
            docBase.Saved += ObjectSaved;
        }

        #endregion

        #region Event Handlers

        private void ObjectSaved(object sender, EventArgs e)
        {
            // Used only as the starting item for FindChildType in the ADDM task case.
            int rootItemId = -2 ;

            // The previous cursor is restored in the finally block of the try below.
            Cursor curCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            OracleUILDocDataSaveEventArgs saveArgs = e as OracleUILDocDataSaveEventArgs;
            // A cancelled save stops here unless its error says work can continue, or is a table
            // designer error reporting that the table was created anyway; a cancel with no error
            // at all also stops. A missing or differently typed argument is handled as a normal
            // save.
            if (saveArgs != null && saveArgs.Cancel)
            {
                if (saveArgs.LastError == null || !saveArgs.LastError.CanContinue)
                {
                    OracleUILTabDesDocDataError oTabErr =
                         saveArgs.LastError as OracleUILTabDesDocDataError;
                    if (oTabErr == null || !oTabErr.TableGotCreated)
                    {
                        return;
                    }
                }
            }

            string parentNodePath = null;
            int node = -1;
            // Each case below sets these together with the predicted parentNodePath; all of them
            // feed HierarchyAddOrRefreshNode after the switch.
            bool isMethod = false;
            string objSchema = null;
            string objName = null;
            string objType = null;

            try
            {
                // The connection support is read as the Oracle implementation; its UIL
                // connection's name is passed to DisplayStatementTracing before any tree work.
                OracleConnectionSupport conSup = m_vHA.Connection.ConnectionSupport as OracleConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(conSup.UILConnection.Name);

                // Each case fills the name, schema and collection name, plus the path the object
                // should now have, which is compared with m_vNodePath after the switch. Unlisted
                // types return without changing the tree.
                switch (m_vOracleObjectType)
                {
                    case OracleProviderTypes.TableType:
                        OracleUILTabDesDocData tabDes = sender as OracleUILTabDesDocData;
                        // Schema and name come from the designer's general row, so the path
                        // reflects the values just saved; the path joins the parent path, a slash
                        // and the id built from the type name and that pair.
                        DataRow drGeneral = tabDes.GetGeneralRow();
                        object[] tableInfo = new object[] { drGeneral["Schema"], drGeneral["Name"] };
                        parentNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, tableInfo);
                        objName = drGeneral["Name"] as string ;
                        objSchema = drGeneral["Schema"] as string ;
                        objType = "Tables" ;
                        break;
                    case OracleProviderTypes.ViewType:
                        OracleUILViewDesDocData viewDes = sender as OracleUILViewDesDocData;
                        DataRow drViewGeneral = viewDes.GetGeneralRow();
                        objName = drViewGeneral["Name"] as string ;
                        objSchema = drViewGeneral["Schema"] as string;
                        object[] viewInfo = new object[] { objSchema, objName };
                        parentNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, viewInfo);
                        objType = "Views" ;
                        break;
                    case OracleProviderTypes.TableTriggerType:
                    case OracleProviderTypes.ViewTriggerType:
                    case OracleProviderTypes.ProcedureType:
                    case OracleProviderTypes.FunctionType:
                    case OracleProviderTypes.PackageType:
                    case OracleProviderTypes.PackageBodyType:
                    case OracleProviderTypes.UserDataTypeType:
                    case OracleProviderTypes.UDTTypeBodyType:
                        // All these types come from a method document and are flagged isMethod;
                        // the inner switch only picks the collection name, and bodies share their
                        // spec's collection.
                        OracleUILMethodDoc docMethod = sender as OracleUILMethodDoc;
                        objName = docMethod.OmoObject.Name;
                        objSchema = docMethod.OmoObject.OwnerSchemaName;
                        object[] methodInfo = new object[] { objSchema, objName };
                        parentNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, methodInfo);
                        isMethod = true ;
                        switch (m_vOracleObjectType)
                        {
                            case OracleProviderTypes.TableTriggerType:
                                objType = "TableTriggers" ;
                                break;
                            case OracleProviderTypes.ViewTriggerType:
                                objType = "ViewTriggers" ;
                                break;
                            case OracleProviderTypes.FunctionType:
                                objType = "Functions" ;
                                break;
                            case OracleProviderTypes.ProcedureType:
                                objType = "Procedures" ;
                                break;
                            case OracleProviderTypes.PackageType:
                            case OracleProviderTypes.PackageBodyType:
                                objType = "Packages";
                                break;
                            case OracleProviderTypes.UserDataTypeType:
                            case OracleProviderTypes.UDTTypeBodyType:
                                objType = "UserDataTypes";
                                break;
                        }
                        break;
                    case OracleProviderTypes.PackageMethodType:
                        // Package methods read no name or schema here; the parent node itself is
                        // the target path.
                        parentNodePath = m_vParentNodePath;
                        objType = "Packages";
                        isMethod = true ;
                        break;
                    case OracleProviderTypes.SequenceType:
                        OracleUILSequenceDesignerDocData seqDesDocData = sender as OracleUILSequenceDesignerDocData;
                        objName = seqDesDocData.OmoSeqObj.Name;
                        objSchema = seqDesDocData.OmoSeqObj.OwnerSchemaName;
                        object[] seqInfo = new object[] { objSchema, objName };
                        parentNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, seqInfo);
                        objType = "Sequences" ;
                        break;
                    case OracleProviderTypes.SynonymType:
                        OracleUILSynonymDesignerDocData syDocData = sender as OracleUILSynonymDesignerDocData;
                        objName = syDocData.OmoSynObj.Name;
                        objSchema = syDocData.OmoSynObj.OwnerSchemaName;
                        object[] syns = new object[] { objSchema, objName };
                        parentNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, syns);
                        objType = "Synonyms" ;

                        // The shared AddNodeItem on the connection support is filled with the
                        // parent node's id and this accessor. The synonym navigation status is set
                        // to AddNode before the command below runs on that parent.
                        OracleAddNodeItem addItemInfo = conSup.AddNodeItem;
                        addItemInfo.ObjectType = m_vOracleObjectType;
                        addItemInfo.ObjectName = objName;
                        addItemInfo.ObjectSchema = objSchema;
                        addItemInfo.m_vNodeId = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);
                        addItemInfo.m_vViewHierarchyAccessor = m_vHA;

                        conSup.SynonymsNavigationStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.AddNode;

                        // Only when the running Visual Studio version is VSVersion8 and this
                        // handler already has a node path are all children of the parent node
                        // dropped first.
                        if( OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8 && m_vNodePath != null )
                        {
                            int itemId = -1;
                            int nextItemId = -1;

                            // For vsvs, descendant nodes must be dropped first because the nodes 
                            //  will have the wrong paths.  For old-style ddex....who knows

                            itemId = (int)m_vHA.GetProperty(addItemInfo.m_vNodeId, (int)__VSHPROPID.VSHPROPID_FirstChild);
                            if( itemId != -1 )
                            {
                                do
                                {
                                    // The next sibling is read before the current item is dropped,
                                    // so the walk does not need the dropped item afterwards; it
                                    // ends at id -1.
                                    nextItemId = (int)m_vHA.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_NextSibling);

                                    m_vHA.DropObjectNode(itemId);

                                    itemId = nextItemId ;
                                }while( itemId != -1 );
                            }
                        }

                        // Runs the data command with this group and id on the parent node. The
                        // synonym item is then looked up by its predicted path, and the parent and
                        // synonym are expanded before the common add-or-refresh step.
                        m_vHA.ExecuteCommand(addItemInfo.m_vNodeId, new OleCommand(OracleEXTVs.guidDataCmdId, 12309));

                        int synonymItemId = m_vHA.GetItemIdFromNodePath(parentNodePath);
                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)addItemInfo.m_vNodeId, EXPANDFLAGS.EXPF_SelectItem);
                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)synonymItemId, EXPANDFLAGS.EXPF_ExpandFolder);
                        break;
                    case OracleProviderTypes.RoleType:
                        OracleUILRoleDesDocData roleDes = sender as OracleUILRoleDesDocData;
                        objName = roleDes.OmoRoleObj.Name;
                        objSchema = roleDes.OmoRoleObj.OwnerSchemaName;
                        object[] role = new object[] { objName };
                        // Roles and users build the id from the name alone through
                        // NameBuildObjectId, though a schema is still read for the final
                        // add-or-refresh.
                        parentNodePath = m_vParentNodePath + '/' + NameBuildObjectId(m_vOracleObjectTypeName, role);
                        objType = "Roles" ;
                        break;
                    case OracleProviderTypes.UserType:
                        // In the schemas view the type name becomes Schema and the collection
                        // Schemas, otherwise User and Users. The type name is written to the
                        // field, so later saves by this handler keep it.
                        bool isAlwaysCreateSchema = m_vHA.SelectedDataView.Equals("SchemasView");
                        m_vOracleObjectTypeName = (isAlwaysCreateSchema ? "Schema" : "User");

                        OracleUILUserDesDocData userDes = sender as OracleUILUserDesDocData;
                        objName = userDes.OmoUserObj.Name;
                        objSchema = userDes.OmoUserObj.OwnerSchemaName;
                        object[] user = new object[] { objName };
                        parentNodePath = m_vParentNodePath + '/' + NameBuildObjectId(m_vOracleObjectTypeName, user);
                        objType = (isAlwaysCreateSchema ? "Schemas" : "Users" ) ;

                        // We need to tell the backend that we already have a new connection
                        //  schema if necessary, or later on our refresh of the user will
                        //  not show our newly save schema
                        
                        string[] currentSchemas = conSup.ConnectionPersistentData.ConnectionDataProperties.Schemas;
                        int cnt = currentSchemas.Length;
                        int k = 0;
                        // A culture-aware, case-sensitive search through the connection's schema
                        // list. With HR and SCOTT stored and a user named APP saved, k reaches 2,
                        // equal to cnt, so a three-element array ending in APP replaces the list
                        // and is converted into the connection's included schema names. A name
                        // already present stops the loop early and changes nothing.
                        for (k = 0; k < cnt; k++)
                        {
                            if (string.Compare(objName, currentSchemas[k], StringComparison.InvariantCulture) == 0)
                            {
                                break;
                            }
                        }
                        if (k == cnt)
                        {
                            string[] newSchemas = new string[cnt + 1];
                            Array.Copy(currentSchemas, newSchemas, cnt);
                            newSchemas[cnt] = objName ;
                            conSup.ConnectionPersistentData.ConnectionDataProperties.Schemas = newSchemas ;

                            string[] schemaNames;
                            OracleUILHelper.ConvertSchemaNames(newSchemas, out schemaNames, true);
                            conSup.UILConnection.IncludeSchemaNames = schemaNames;
                        }
                        break;
                    case OracleProviderTypes.QueueTableType:
                        OracleUILQueueTableDesigner qTableDesigner = sender as OracleUILQueueTableDesigner;
                        // Row 0 of the General and QTable tables in the designer's data set
                        // supplies the values; a missing table or row throws and is logged by the
                        // catch below.
                        DataRow drqTableGeneral = qTableDesigner.DataSet.Tables["General"].Rows[0];
                        objName = drqTableGeneral["Name"] as string;
                        objSchema = drqTableGeneral["Schema"] as string;
                        object[] qTableInfo = new object[] { objSchema, objName };
                        parentNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, qTableInfo);
                        objType = "QueueTables";

                        DataRow drqTableInfo = qTableDesigner.DataSet.Tables["QTable"].Rows[0];
                        bool isNewQTable = (bool)(drqTableInfo["IsNewQTable"]);

                        if (isNewQTable)
                        {
                            // Resetting the flag in the data set first means the extra refresh
                            // below runs once per new queue table, not on later saves.
                            qTableDesigner.ResetIsNewQTableInfoInDataSet(false);

                            int addQueueTableNodeId = -1;
                            int queuesNodeId = -1;
                            // Walks from the node at the parent path to its parent, then to that
                            // node's first child, which is expanded and refreshed. If any step
                            // yields -1, nothing extra is done.
                            int queuesNodeParentId = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);
                            if (queuesNodeParentId != -1)
                            {
                                queuesNodeId = (int)m_vHA.GetProperty(queuesNodeParentId, (int)__VSHPROPID.VSHPROPID_Parent);
                                if (queuesNodeId != -1)
                                {
                                    addQueueTableNodeId = (int)m_vHA.GetProperty(queuesNodeId, (int)__VSHPROPID.VSHPROPID_FirstChild);
                                }
                            }

                            if (addQueueTableNodeId != -1)
                            {
                                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)addQueueTableNodeId, EXPANDFLAGS.EXPF_ExpandFolder);
                                OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA, addQueueTableNodeId, true);
                            }
                        }
                        break;
                    case OracleProviderTypes.QueueType:
                        OracleUILQueueDesigner qDesigner = sender as OracleUILQueueDesigner;
                        DataRow drqGeneral = qDesigner.DataSet.Tables["General"].Rows[0];
                        objName = drqGeneral["Name"] as string;
                        objSchema = drqGeneral["Schema"] as string;
                        object[] qInfo = new object[] { objSchema, objName };
                        parentNodePath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, qInfo);
                        objType = "Queues";

                        // Looked up before the flag check because both the sibling lookup and the
                        // final expand below use it.
                        int queuesNodeParentIdQ = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);

                        DataRow drqInfoQ = qDesigner.DataSet.Tables["QTable"].Rows[0];
                        bool addQueueTableNodeQ = (bool)(drqInfoQ["AddQTableNode"]);

                        // When the designer marks that a queue-table node should be added, the
                        // flag is reset and the next sibling of the parent-path node gets a node
                        // for the existing queue table under the queue's schema. The parent-path
                        // node is then expanded and refreshed.
                        if (addQueueTableNodeQ)
                        {
                            qDesigner.ResetAddQTableNodeInfoInDataSet(false);

                            string existingQTableNameQ = drqInfoQ["ExistingQTableName"] as string;

                            int queueTablesNode = -1;
                            if (queuesNodeParentIdQ != -1)
                            {
                                queueTablesNode = (int)m_vHA.GetProperty(queuesNodeParentIdQ, (int)__VSHPROPID.VSHPROPID_NextSibling);
                            }

                            string objId = String.Empty;
                            string path = String.Empty;

                            // We depend on the backend's updating our datasource
                            //   for determining missing nodes to create

                            if (queueTablesNode != -1)
                            {
                                // objId and path are discarded; only the change to the tree
                                // matters here.
                                OracleBaseCommandHandler.HierarchyAddOrRefreshNode(
                                    m_vHA,
                                    queueTablesNode,
                                    "QueueTables",
                                    "QueueTable",
                                    existingQTableNameQ,
                                    objSchema,
                                    isMethod,
                                    out objId,
                                    out path);
                            }

                            if (queuesNodeParentIdQ != -1)
                            {
                                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)queuesNodeParentIdQ, EXPANDFLAGS.EXPF_ExpandFolder);
                                OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA, queuesNodeParentIdQ, true);
                            }
                        }
                        break;
                    case OracleProviderTypes.ADDMTaskType:
                        OracleUILADDMDocData doctADDM = sender as OracleUILADDMDocData;
                        // Searches from rootItemId for the AWRSnapshots collection; when it is
                        // found, nodes for the task's begin and end snapshots are added or
                        // refreshed with an empty schema.
                        int tasksId = FindChildType(m_vHA, rootItemId, "AWRSnapshots");
                        if (tasksId != -1)
                        {
                            string objId;
                            string path;

                            OracleBaseCommandHandler.HierarchyAddOrRefreshNode(m_vHA,
                                tasksId,
                                "AWRSnapshots",
                                "AWRSnapshot",
                                doctADDM.BeginAWRSnapshot.Name,
                                String.Empty,
                                false,
                                out objId,
                                out path);

                            OracleBaseCommandHandler.HierarchyAddOrRefreshNode(m_vHA,
                                tasksId,
                                "AWRSnapshots",
                                "AWRSnapshot",
                                doctADDM.EndAWRSnapshot.Name,
                                String.Empty,
                                false,
                                out objId,
                                out path);
                        }
                        objName = doctADDM.Task.Name ;
                        objSchema = doctADDM.Task.OwnerSchemaName ;
                        // The task keeps its current path, so the drop step after the switch is
                        // skipped for it.
                        parentNodePath = m_vNodePath ;
                        objType = "ADDMTasks";
                        break;

                    default:
                        return;
                }

                // A different path means the object now belongs elsewhere, so the node at the old
                // path is dropped before the new one is added; node keeps that old item's id for
                // the finally block.
                if (m_vNodePath != null && m_vNodePath != parentNodePath)
                {
                    node = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, m_vNodePath, false);
                    if (node != -1)
                    {
                        m_vHA.DropObjectNode(node);
                    }
                }

                // Runs under the parent node for every handled type. The node's path comes back
                // through parentNodePath, overwriting the predicted one, and it is adopted only
                // when the call reports success.
                int parent = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, m_vParentNodePath, false);
                string scptId;
                if (OracleBaseCommandHandler.HierarchyAddOrRefreshNode(m_vHA, parent, objType, m_vOracleObjectTypeName, objName, objSchema, isMethod, out scptId, out parentNodePath))
                {
                    m_vNodePath = parentNodePath;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step are logged, not rethrown, so the remaining steps of
                // that case and the final add-or-refresh are skipped.
                OracleSVCDbg.WriteLine(ex);
            }
            finally
            {
                // Expands the item id held in node, which only the old-path lookup above sets.
                if (node != -1)
                {
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)node, EXPANDFLAGS.EXPF_ExpandFolder);
                }

                // Restores the cursor captured at entry, whether or not an exception occurred.
                Cursor.Current = curCursor;
            }
        }
        #endregion
    }
}
