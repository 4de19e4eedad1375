/*
 * Updates the data view hierarchy after a designer or method document saves an object.
 * RegisterToEvent subscribes ObjectSaved to the document's Saved event, and the static dictionary
 * exposed through ActionEventCommandHandlerList is shared by all instances of this class.
 * ObjectSaved first decides whether a cancelled save should still touch the tree. It then maps the
 * object type to a name, owner, new node path and folder node type, with extra tree or connection
 * updates for synonyms, users, queue tables, queues and ADDM tasks. Finally it drops the old node
 * when the path changed, adds or refreshes the node under the parent, and stores the resulting
 * path in m_vNodePath for the next save.
 */
using Microsoft.VisualStudio;

using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using System.Data;
using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.VsDevTools.DDEX_Interface;
using System;
using System.Windows.Forms;

using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Object Save command handler
    /// </summary>
    internal class OracleSaveObjectEventCommandHandler : OracleActionEventCommandHandler
    {        
        #region Private Fields
        //
        //OwnerDocLockedMethodDoc->ListOfCommandHandlers
        // Stores a Dictionary of command handlers
        private static Dictionary<object, List<OracleActionEventCommandHandler>> s_vEventHandlerList = new Dictionary<object, List<OracleActionEventCommandHandler>>();
        #endregion

        #region Overroad Members

        //OwnerDocLockedMethodDoc->ListOfCommandHandlers
        protected override Dictionary<object, List<OracleActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            // Static, so all save handlers of this class share one map from key object to handler
            // list.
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
        public OracleSaveObjectEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath)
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
            // Saved is reachable on the base document type, so any document is subscribed here,
            // not only method documents.
            docBase.Saved += new EventHandler(ObjectSaved);
        }

        /// <summary>
        /// Once saved, update node with new name and parent navigation nodes
        /// </summary>
        /// <param name="sender">Object that calls this method</param>
        /// <param name="e">Additional event information</param>
        private void ObjectSaved(object sender, EventArgs e)
        {
            // Starting item passed to FindChildType when the ADDM branch looks up the AWRSnapshots
            // folder.
            int iRootItemId = -2;
            // The previous cursor is kept so finally can put it back after the wait cursor.
            Cursor cur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Creation wizard shouldn't close if it failed to drop the dependent object
            OracleUILDocDataSaveEventArgs args = e as OracleUILDocDataSaveEventArgs;
            // Returns early only for a cancelled save that cannot go on: there is no error or a
            // non-continuable one, and it is not a table designer error whose table was created.
            // Example: Cancel true with LastError null returns, while Cancel true with an
            // OracleUILTabDesDocDataError whose TableGotCreated is true falls through, so the
            // created table still gets its node.
            if ((args != null) && args.Cancel &&
                (((args.LastError == null) || (!args.LastError.CanContinue)) &&
                ((!(args.LastError is OracleUILTabDesDocDataError)) ||
                (!((OracleUILTabDesDocDataError)args.LastError).TableGotCreated))))
            {
                return;
            }

            string strObjectName = null;
            string strObjectOwner = null;
            string strObjectNodeType = null;
            string strNewItemPath = null;
            int iItemId = c_iInitialValue;
            // childNode becomes true only for triggers, method-style objects and package methods,
            // and is passed on to HierarchyAddOrRefreshNode.
            bool childNode = false;
            try
            {
                OracleConnectionSupport OraCS = m_vHA.Connection.ConnectionSupport as OracleConnectionSupport;
                // The connection support is cast to OracleConnectionSupport, whose UILConnection,
                // AddNodeItem, navigation status and persisted properties are used by the branches
                // below.
                OracleProviderUtilities.DisplayStatementTracing(OraCS.UILConnection.Name);
                switch (m_vOracleObjectType)
                {
                    case OracleProviderTypes.TableType:
                        {
                            OracleUILTabDesDocData objDoc = sender as OracleUILTabDesDocData;

                            DataRow row = objDoc.GetGeneralRow();

                            object[] parms = new object[] { row["Schema"], row["Name"] };
                            // Table path: the parent path, a slash, then OwnerNameBuildObjectId
                            // over the general row's Schema and Name, e.g. parent P, schema S and
                            // name T give P + '/' + the id built from {S, T}.
                            strNewItemPath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, parms);
                            strObjectName = row["Name"] as string;
                            strObjectOwner = row["Schema"] as string;
                            // Node type string for the parent folder, passed to
                            // HierarchyAddOrRefreshNode together with the object type name.
                            strObjectNodeType = "Tables";
                        }
                        break;
                    case OracleProviderTypes.ViewType:
                        {
                            OracleUILViewDesDocData objDoc = sender as OracleUILViewDesDocData;
                            DataRow row = objDoc.GetGeneralRow();


                            strObjectName = row["Name"] as string;

                            strObjectOwner = row["Schema"] as string;
                            object[] parms = new object[] { strObjectOwner, strObjectName };
                            strNewItemPath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, parms);
                            strObjectNodeType = "Views";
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

                            OracleUILMethodDoc objDoc = sender as OracleUILMethodDoc;
                            strObjectName = objDoc.ObjectName;
                            strObjectOwner = objDoc.ObjectSchemaName;
                            object[] parms = new object[] { strObjectOwner, strObjectName };
                            strNewItemPath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, parms);
                        }
                        // A second switch on the same type picks the folder node type: package
                        // bodies share Packages with packages, and type bodies share UserDataTypes
                        // with types.
                        switch (m_vOracleObjectType)
                        {
                            case OracleProviderTypes.TableTriggerType:
                                strObjectNodeType = "TableTriggers";
                                break;
                            case OracleProviderTypes.ViewTriggerType:
                                strObjectNodeType = "ViewTriggers";
                                break;
                            case OracleProviderTypes.FunctionType:
                                strObjectNodeType = "Functions";
                                break;
                            case OracleProviderTypes.ProcedureType:
                                strObjectNodeType = "Procedures";
                                break;
                            case OracleProviderTypes.PackageType:
                            case OracleProviderTypes.PackageBodyType:
                                strObjectNodeType = "Packages";
                                break;
                            case OracleProviderTypes.UserDataTypeType:
                            case OracleProviderTypes.UDTTypeBodyType:
                                strObjectNodeType = "UserDataTypes";
                                break;
                            default:
                                return;
                        }
                        // Marks the node as a child for HierarchyAddOrRefreshNode; tables, views,
                        // sequences, synonyms, roles, users and queue objects leave it false.
                        childNode = true;
                        break;

                    case OracleProviderTypes.PackageMethodType:
                        // A package method saves into its package, so the new path is the parent
                        // path and the node at m_vNodePath is dropped whenever the two differ.
                        strNewItemPath = m_vParentNodePath;
                        strObjectNodeType = "Packages";
                        childNode = true;
                        break;
                    case OracleProviderTypes.SequenceType:

                        {
                            OracleUILSequenceDesignerDocData objDoc = sender as OracleUILSequenceDesignerDocData;
                            strObjectName = objDoc.SequenceName;
                            strObjectOwner = objDoc.SequenceSchema;
                            object[] parms = new object[] { strObjectOwner, strObjectName };
                            strNewItemPath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, parms);
                        }
                        strObjectNodeType = "Sequences";
                        break;
                    case OracleProviderTypes.SynonymType:

                        {
                            OracleUILSynonymDesignerDocData objDoc = sender as OracleUILSynonymDesignerDocData;
                            strObjectName = objDoc.SynonymName;
                            strObjectOwner = objDoc.SynonymSchema;
                            object[] parms = new object[] { strObjectOwner, strObjectName };
                            strNewItemPath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, parms);
                        }
                        strObjectNodeType = "Synonyms";

                        // Need to insert the node (stored in AddNodeItem)
                        // to the m_vNodePath the PlusSign has been set and expanded
                        // (so the node will appear like a child node)
                        OracleAddNodeItem AddNodeItem = OraCS.AddNodeItem;

                        // Have to create an object type that can be passed
                        AddNodeItem.ObjectType = m_vOracleObjectType;
                        // AddNodeItem lives on the shared connection support, so these fields are
                        // overwritten on every synonym save.
                        AddNodeItem.ObjectName = strObjectName;
                        AddNodeItem.ObjectSchema = strObjectOwner;

                        // Parent folder item id; the child drop, the command and the selection
                        // below all target this node.
                        AddNodeItem.m_vNodeId = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);
                        AddNodeItem.m_vViewHierarchyAccessor = m_vHA;

                        // The synonyms navigation status is set to AddNode before the command runs
                        // on the parent folder.
                        OraCS.SynonymsNavigationStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.AddNode;
                        // In VS2005 the expand command will not work
                        // if refreshing adds a child.
                        if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8 && m_vNodePath != null)
                        {
                            // The loop treats -1 as the end of the child and sibling chain.
                            int iItemId_ = -1;
                            int iNextItemId_ = -1;

                            iItemId_ = (int)m_vHA.GetProperty(AddNodeItem.m_vNodeId, (int)__VSHPROPID.VSHPROPID_FirstChild);

                            if (iItemId_ != -1)
                            {
                                do
                                {
                                    // The next sibling is read before the current child is
                                    // dropped, so the walk never asks a removed node for its
                                    // sibling.
                                    iNextItemId_ = (int)m_vHA.GetProperty(iItemId_, (int)__VSHPROPID.VSHPROPID_NextSibling);
                                    m_vHA.DropObjectNode(iItemId_);
                                    iItemId_ = iNextItemId_;
                                }
                                while (iItemId_ != -1);
                            }
                        }
                        // Executes the data command on the parent folder with the AddNode request
                        // already in place; the new node is looked up by path only afterwards.
                        m_vHA.ExecuteCommand(AddNodeItem.m_vNodeId, new OleCommand(OracleEXTVs.guidDataCmdId,
                            12309));

                        // The synonym's item id comes from its computed path after the command;
                        // the parent is then selected and the new node expanded.
                        int iNewItemId = m_vHA.GetItemIdFromNodePath(strNewItemPath);
                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)AddNodeItem.m_vNodeId, EXPANDFLAGS.EXPF_SelectItem);
                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)iNewItemId, EXPANDFLAGS.EXPF_ExpandFolder);
                        // After these steps the synonym still goes through the shared drop and
                        // add-or-refresh code below.
                        break;
                    case OracleProviderTypes.RoleType:
                        {
                            OracleUILRoleDesDocData objDoc = sender as OracleUILRoleDesDocData;
                            strObjectName = objDoc.RoleName;

                            object[] parms = new object[] { strObjectName };
                            // Roles have no owner, so the id is built from the name alone and
                            // strObjectOwner stays null.
                            strNewItemPath = m_vParentNodePath + '/' + NameBuildObjectId(m_vOracleObjectTypeName, parms);
                        }
                        strObjectNodeType = "Roles";
                        break;
                    case OracleProviderTypes.UserType:
                        {
                            // When the selected data view is SchemasView, the type name, id and
                            // folder type use Schema and Schemas instead of User and Users.
                            bool bIsSchemaNode = m_vHA.SelectedDataView.Equals("SchemasView");
                            // This writes the field, so the chosen name also reaches
                            // HierarchyAddOrRefreshNode and carries over to later saves by this
                            // handler.
                            m_vOracleObjectTypeName = bIsSchemaNode ? "Schema" : "User";
                            OracleUILUserDesDocData objDoc = sender as OracleUILUserDesDocData;
                            strObjectName = objDoc.UserName;

                            object[] parms = new object[] { strObjectName };
                            strNewItemPath = m_vParentNodePath + '/' + NameBuildObjectId(m_vOracleObjectTypeName, parms);
                            strObjectNodeType = bIsSchemaNode ? "Schemas" : "Users";

                            string[] anytable = OraCS.ConnectionPersistentData.ConnectionDataProperties.Schemas;


                            // Linear search with a culture-invariant compare that counts as a
                            // match when it returns c_iSuccessful; the break means i equals nCount
                            // only when the user is not listed.
                            int nCount = anytable.Length;
                            int i;
                            for (i = 0; i < nCount; i++)
                            {
                                if (string.Compare(strObjectName, anytable[i], StringComparison.InvariantCulture) == c_iSuccessful)
                                    break;
                            }
                            if (i == nCount)
                            {
                                // Appends the user to the persisted schema list. With Schemas {A,
                                // B} and user C the new array is {A, B, C}, which is stored back
                                // and converted for IncludeSchemaNames.
                                string[] s = new string[nCount + 1];
                                Array.Copy(anytable, s, nCount);
                                s[nCount] = strObjectName;


                                OraCS.ConnectionPersistentData.ConnectionDataProperties.Schemas = s;
                                string[] schemas;
                                OracleUILHelper.ConvertSchemaNames(s, out schemas, true);
                                OraCS.UILConnection.IncludeSchemaNames = schemas;
                            }
                        }
                        break;
                    case OracleProviderTypes.QueueTableType:
                        {
                            // Name
                            OracleUILQueueTableDesigner objDoc = sender as OracleUILQueueTableDesigner;
                            // Name and schema come from the first row of the General table in the
                            // designer's dataset.
                            DataRow row = objDoc.DataSet.Tables["General"].Rows[0];
                            strObjectName = row["Name"] as string;
                            strObjectOwner = row["Schema"] as string;
                            object[] parms = new object[] { strObjectOwner, strObjectName };
                            strNewItemPath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, parms);
                            strObjectNodeType = "QueueTables";

                            // Refresh QueueTable node with new data from in memory dataset
                            DataRow objRow = objDoc.DataSet.Tables["QTable"].Rows[0];
                            // IsNewQTable is a flag in the QTable row; it is reset to false before
                            // the tree work, so a later save does not repeat this refresh.
                            bool bIsNewQTable = (bool)objRow["IsNewQTable"];
                            if (bIsNewQTable == true)
                            {
                                objDoc.ResetIsNewQTableInfoInDataSet(false);

                                int iQueueTableNodeId = c_iInitialValue;
                                int iQueueNodeId = c_iInitialValue;
                                // Walks from the parent path node to its parent, then to that
                                // node's first child, and refreshes that child; any lookup
                                // yielding c_iInitialValue skips the refresh.
                                int iTempItemId = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);
                                if (iTempItemId != c_iInitialValue)
                                {
                                    iQueueNodeId = (int)m_vHA.GetProperty(iTempItemId, (int)__VSHPROPID.VSHPROPID_Parent);
                                    if (iQueueNodeId != c_iInitialValue)
                                    {
                                        iQueueTableNodeId = (int)m_vHA.GetProperty(iQueueNodeId, (int)__VSHPROPID.VSHPROPID_FirstChild);
                                    }
                                }

                                // Found the first child tree node
                                if (iQueueTableNodeId != c_iInitialValue)
                                {
                                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)iQueueTableNodeId, EXPANDFLAGS.EXPF_ExpandFolder);
                                    OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA, iQueueTableNodeId, true);
                                }
                            }
                        }
                        break;
                    case OracleProviderTypes.QueueType:
                        {
                            // Name
                            OracleUILQueueDesigner objDoc = sender as OracleUILQueueDesigner;
                            DataRow row = objDoc.DataSet.Tables["General"].Rows[0];
                            strObjectName = row["Name"] as string;
                            strObjectOwner = row["Schema"] as string;
                            object[] parms = new object[] { strObjectOwner, strObjectName };
                            strNewItemPath = m_vParentNodePath + '/' + OwnerNameBuildObjectId(m_vOracleObjectTypeName, parms);
                            strObjectNodeType = "Queues";
                            // Item id of the parent folder, used both to reach the queue tables
                            // folder and to refresh the Queues folder.
                            int iQueueNodeId = m_vHA.GetItemIdFromNodePath(m_vParentNodePath);

                            // Add new QueueTable node with new data from in memory dataset
                            DataRow objRow = objDoc.DataSet.Tables["QTable"].Rows[0];
                            // AddQTableNode is cleared before the tree work, so the queue table
                            // node is added once per flagged save.
                            bool bAddQTableNode = (bool)objRow["AddQTableNode"];
                            if (bAddQTableNode == true)
                            {
                                objDoc.ResetAddQTableNodeInfoInDataSet(false);

                                string strExistingQTableName = objRow["ExistingQTableName"] as string;

                                // Get QueueTable tree node
                                int iParentNodeID = c_iInitialValue;                                
                                if (iQueueNodeId != c_iInitialValue)
                                {
                                    // The sibling after the parent folder is passed with the
                                    // QueueTables node type, and the existing queue table named in
                                    // the dataset is added or refreshed under it.
                                    iParentNodeID = (int)m_vHA.GetProperty(iQueueNodeId, (int)__VSHPROPID.VSHPROPID_NextSibling);
                                }

                                // Add QueueTable node to tree
                                string strNewItemIcon = "";
                                string strNewItemText = "";
                                if (iParentNodeID != c_iInitialValue)
                                {
                                    // childNode is still false at this point, since only
                                    // method-style types set it.
                                    OracleBaseCommandHandler.HierarchyAddOrRefreshNode(m_vHA, iParentNodeID, "QueueTables", "QueueTable",
                                                                                       strExistingQTableName, strObjectOwner, childNode,
                                                                                       out strNewItemIcon, out strNewItemText);
                                }

                                // Force a refresh on the "Queues" node
                                if (iQueueNodeId != c_iInitialValue)
                                {
                                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)iQueueNodeId, EXPANDFLAGS.EXPF_ExpandFolder);
                                    OracleBaseCommandHandler.HierarchyRefreshNode(m_vHA, iQueueNodeId, true);
                                }
                            }
                        }
                        break;
                    case OracleProviderTypes.ADDMTaskType:
                        {
                            OracleUILADDMDocData objDoc = sender as OracleUILADDMDocData;
                            // Looks up the AWRSnapshots folder starting from iRootItemId; when it
                            // is found, the task's begin and end snapshots are each added or
                            // refreshed there.
                            int iSnapShotStorageId = OracleEventCommandHandler.FindChildType(m_vHA, iRootItemId,
                                "AWRSnapshots");

                            if (iSnapShotStorageId != c_iInitialValue)
                            {
                                string strNewItemIcon = null;
                                string strNewItemText = null;
                                // Add new AWR Snapshot tree nodes
                                OracleBaseCommandHandler.HierarchyAddOrRefreshNode(m_vHA, iSnapShotStorageId,
                                    "AWRSnapshots", "AWRSnapshot",
                                    objDoc.BeginAWRSnapshot.Name, string.Empty, false,
                                    out strNewItemIcon, out strNewItemText);
                                OracleBaseCommandHandler.HierarchyAddOrRefreshNode(m_vHA, iSnapShotStorageId,
                                    "AWRSnapshots", "AWRSnapshot",
                                    objDoc.EndAWRSnapshot.Name, string.Empty, false,
                                    out strNewItemIcon, out strNewItemText);
                            }

                            strObjectName = objDoc.Task.Name;
                            strObjectOwner = objDoc.Task.OwnerSchemaName;
                            // ADDM tasks keep their current path, so the drop step below is
                            // skipped and the task node is only added or refreshed.
                            strNewItemPath = m_vNodePath;
                            strObjectNodeType = "ADDMTasks";
                        }
                        break;                   
                    default:
                        // Unlisted types return from inside the try, so finally still restores the
                        // cursor.
                        return;
                }

                // A changed path means the object now lives elsewhere, so the node at the old path
                // is dropped before the new one is added.
                if (m_vNodePath != null && m_vNodePath != strNewItemPath)
                {
                    iItemId = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, m_vNodePath, false);
                    if (iItemId != c_iInitialValue)
                    {
                        m_vHA.DropObjectNode(iItemId);

                    }
                }

                // HierarchyAddOrRefreshNode writes the node's path into strNewItemPath through its
                // out parameter, replacing the path computed above.
                int iParentItemId = OracleBaseCommandHandler.HierarchyGetItemIdFromNodePath(m_vHA, m_vParentNodePath, false);
                string strClsName;
                if (OracleBaseCommandHandler.HierarchyAddOrRefreshNode(m_vHA, iParentItemId, strObjectNodeType, m_vOracleObjectTypeName,
                                                                       strObjectName, strObjectOwner, childNode,
                                                              out strClsName, out strNewItemPath))
                {
                    // When the call returns false, m_vNodePath keeps the old path for the next
                    // comparison.
                    m_vNodePath = strNewItemPath;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are written to the debug log and not rethrown to the document raising
                // Saved.
                OracleSVCDbg.WriteLine(ex);
            }
            finally
            {
                if (iItemId != c_iInitialValue)
                {
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(m_vHA.Hierarchy, (uint)iItemId, EXPANDFLAGS.EXPF_ExpandFolder);
                }
                // Restores the cursor saved before the wait cursor on every path that entered the
                // try.
                Cursor.Current = cur;
            }
        }
        #endregion


        #endregion
    }
}
