/*
 * Keeps the Server Explorer tree in step after a designer or editor document saves an Oracle
 * object. ObjectSaved reads the saved object's name, and schema where there is one, from the
 * sender, choosing the reader by the object type held in m_vOracleObjectType. From these it builds
 * a path key and looks for a matching child under the folder node found at the stored parent path.
 * It then refreshes that child, or inserts a new one through the data view hierarchy, and deletes
 * the previously edited node when it no longer matches. m_vNodePath is then pointed at the
 * resulting node so the next save of the same document finds it, and that node is expanded into
 * view and selected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Data;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using OracleInternal.Common;

namespace Oracle.VsDevTools.DDEX2
{
	//================================================================================
	//	OracleProviderSaveObjectEventCommandHandler
	//================================================================================
	// This class when instantiates sets up a event hook up with the Save Object event
	// in OracleUILDocDataBase (base class for all OUI objects) and then upon the Save Object event
	// fired, the node in DEC finds its correct parent by using the pre-saved 
	// parent node path, creates the appropriate child node, and set the newly created 
	// node to be the current selection in DEC. This is to ensure that the user will 
	// able to see the newly added node that just gets created right away.
	//
	
	internal class OracleProviderSaveObjectEventCommandHandler : OracleProviderActionEventCommandHandler 
	{
	    /// <summary>
	    /// Static, so one dictionary is shared by every instance of this class. Each handler class
	    /// in this document declares its own, so save handlers and compile handlers are kept in
	    /// separate lists, each holding handlers under an object key.
	    /// </summary>
	    private static Dictionary<object, 
        	List<OracleProviderActionEventCommandHandler>> s_vEventHandlerList 
                        = new Dictionary<object, List<OracleProviderActionEventCommandHandler>>(); 

        /// <summary>
        /// Hands the base class this class's own static list, rather than a list shared with other
        /// handler kinds.
        /// </summary>
        protected override Dictionary<object, 
        	List<OracleProviderActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            get { return s_vEventHandlerList; }
        }
		
		/// <summary>
		/// parentNodePath names the folder node under which the saved object's node is looked up.
		/// nodePath names the node that was being edited.
		/// </summary>
		public OracleProviderSaveObjectEventCommandHandler(
                IVsDataExplorerConnection dec, 
                string parentNodePath, 
                string nodePath) : base(dec, parentNodePath, nodePath)
		{
		}

		/// <summary>
		/// Unlike the compile handler, any document type is accepted here. The cast to the concrete
		/// document type happens later, in ObjectSaved, according to the object type.
		/// </summary>
		protected override void RegisterToEvent(OracleUILDocDataBase docBase)
		{
            docBase.Saved += new System.EventHandler(this.ObjectSaved);	
		}

		//============================================================================
		//	ObjectSaved
		//============================================================================
		private void ObjectSaved(object sender, EventArgs e)
		{
			// change cursor to be hourglass
			System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			// The wait cursor stays on while the tree is updated. The previous cursor saved above
			// is put back in the finally block at the end of the method.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

           // A cancelled save normally ends here. Two cases let it go on: the last error allows
           // continuing, or the error is a table designer error reporting that the table was
           // created anyway. For example, Cancel true with LastError null returns at once. Cancel
           // true with a table designer error whose TableGotCreated is true carries on, even when
           // CanContinue is false.
           OracleUILDocDataSaveEventArgs args = e as OracleUILDocDataSaveEventArgs;
            if (args != null && args.Cancel)
            {
               if (   (args.LastError == null || args.LastError.CanContinue == false)
                   && (args.LastError as OracleUILTabDesDocDataError == null ||   // Allow to continue if table gets created.
                       (args.LastError as OracleUILTabDesDocDataError).TableGotCreated == false))
                return;
            }

            string name = null;
            string schema = null;
            object [] path = null;

			IVsDataExplorerNode parentNode = null;
			IVsDataExplorerNode grandParentNode = null;
			IVsDataExplorerNode theExistingNode = null;
            IVsDataViewHierarchy hierarchy = null;

            try
            {    
                OracleProviderConnectionSupport dcs = m_vDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                if (dcs == null)
                    new ApplicationException("Failed to retrieve the OracleProviderConnectionSupport for SE connection");
              
                // Statement tracing for this connection is shown before any tree work, so it still
                // appears if the folder lookup below fails.
                OracleProviderUtilities.DisplayStatementTracing(dcs.UILConnection.Name);
                
                // Despite its name, this is the folder node at the stored parent path, and every
                // lookup and insert below works under it. If it can no longer be found, nothing is
                // changed.
                grandParentNode = m_vDataExplorerConnection.FindNode(m_vParentNodePath);
                if (grandParentNode == null)
                        return;

                hierarchy = dcs.DataViewHierarchy;
                if (hierarchy == null)
                    new ApplicationException("Failed to retrieve the IVsDataViewHierarchy for SE connection");

                OracleUILMethodDoc methodDoc = null;

                // Each case builds the path key used to match or insert the node. Most types use
                // {schema, name}, triggers use three elements, and roles and users use the name
                // alone. Any type not listed returns without touching the tree.
                switch (m_vOracleObjectType)
                {
                    case OracleProviderObjectTypes.TableType:
                        OracleUILTabDesDocData tabDocData = sender as OracleUILTabDesDocData;
                        DataRow generalRowTableType = tabDocData.GetGeneralRow();
                        name = generalRowTableType["Name"] as string;
                        schema = generalRowTableType["Schema"] as string;
                        path = new object[] { schema, name };
                        break;
                    case OracleProviderObjectTypes.ViewType:
                        OracleUILViewDesDocData viewDocData = sender as OracleUILViewDesDocData;
                        DataRow generalRow = viewDocData.GetGeneralRow();
                        name = generalRow["Name"] as string;
                        schema = generalRow["Schema"] as string;
                        path = new object[] { schema, name };
                        break;
                    case OracleProviderObjectTypes.TableTriggerType:
                        methodDoc = sender as OracleUILMethodDoc;
                        name = methodDoc.ObjectName;
                        schema = methodDoc.ObjectSchemaName;
                        // The middle key element is the caption of the node above the folder at
                        // the stored path. This places the trigger under its owning object.
                        path = new object [] { schema, grandParentNode.Parent.Caption, name };
                        break;
                    case OracleProviderObjectTypes.ViewTriggerType:
                        methodDoc = sender as OracleUILMethodDoc;
                        name = methodDoc.ObjectName;
                        schema = methodDoc.ObjectSchemaName;
                        path = new object [] { schema, grandParentNode.Parent.Caption, name };
                        break;
                    case OracleProviderObjectTypes.ProcedureType:
                    case OracleProviderObjectTypes.FunctionType:
                    case OracleProviderObjectTypes.PackageType:
                    case OracleProviderObjectTypes.PackageBodyType:
                    case OracleProviderObjectTypes.PackageMethodType:
                    case OracleProviderObjectTypes.UserDefinedTypeType:
                    case OracleProviderObjectTypes.UserDefinedTypeBodyType:
                        methodDoc = sender as OracleUILMethodDoc;
                        name = methodDoc.ObjectName;
                        schema = methodDoc.ObjectSchemaName;
                        path = new object [] { schema, name };
                        break;
                    case OracleProviderObjectTypes.SequenceType:
                        OracleUILSequenceDesignerDocData seqDocData = sender as OracleUILSequenceDesignerDocData;
                        name = seqDocData.SequenceName;
                        schema = seqDocData.SequenceSchema;
                        path = new object [] { schema, name };
                        break;
                    case OracleProviderObjectTypes.SynonymType:
                        OracleUILSynonymDesignerDocData synDocData = sender as OracleUILSynonymDesignerDocData;
                        name = synDocData.SynonymName;
                        schema = synDocData.SynonymSchema;
                        path = new object [] { schema, name };
                        break;
                    case OracleProviderObjectTypes.RoleType:
                        OracleUILRoleDesDocData roleDocData = sender as OracleUILRoleDesDocData;
                        name = roleDocData.RoleName;
                        path = new object [] { name };
                        break;
                    case OracleProviderObjectTypes.UserType:

                        // The node type name depends on the hierarchy's current view: "Schema" in
                        // the Schemas view, otherwise "User". The field is overwritten so that the
                        // InsertItem call further down uses the matching type.
                        bool asView = (hierarchy.CurrentView.Name == OracleServerExplorerDataViews.Schemas.ToString());
                        m_vOracleObjectTypeName = asView ? "Schema" : "User";
                        OracleUILUserDesDocData userDocData = sender as OracleUILUserDesDocData;
                        name = userDocData.UserName;
                        path = new object [] { name };

                        // A case-sensitive invariant-culture scan of the connection's schema list.
                        // The loop leaves i equal to count only when the name is absent.
                        string[] allSchemas = dcs.ConnectionPersistentData.ConnectionDataProperties.Schemas;
                        int count = allSchemas.Length;
                        int i = 0;
                        for (i = 0; i < count; i++)
                        {
                            if (String.Compare(name, allSchemas[i], StringComparison.InvariantCulture) == 0)
                                break;
                        }

                        // For example, with schemas {"HR", "SCOTT"} and a new user "APP", i
                        // reaches 2 == count. A three-element array is then built with "APP" at
                        // index 2. It replaces the stored list, and its converted names become the
                        // connection's IncludeSchemaNames.
                        if (i == count)
                        {
                            // a new user name we haven't seen here, add it to the list of schema names.
                            string[] newAllSchemas = new string[count+1];
                            Array.Copy(allSchemas, newAllSchemas, count);
                            newAllSchemas[count] = name;

                            dcs.ConnectionPersistentData.ConnectionDataProperties.Schemas = newAllSchemas;
                            string[] upperCaseSchemaNames;
                            OracleUILHelper.ConvertSchemaNames(newAllSchemas, out upperCaseSchemaNames, true);
                            dcs.UILConnection.IncludeSchemaNames = upperCaseSchemaNames;
                        }
                        break;
                    case OracleProviderObjectTypes.QueueTableType:
                        OracleUILQueueTableDesigner qTableDesigner = sender as OracleUILQueueTableDesigner;
                        // The queue table designer keeps its name and schema in the first row of
                        // its "General" table.
                        DataRow generalRowQueueTableType = qTableDesigner.DataSet.Tables["General"].Rows[0];
                        name = generalRowQueueTableType["Name"] as string;
                        schema = generalRowQueueTableType["Schema"] as string;
                        path = new object[] { schema, name };

                        DataRow newQTableInfo = qTableDesigner.DataSet.Tables["QTable"].Rows[0];
                        // The IsNewQTable flag is cleared before the refresh. A later save of the
                        // same designer then does not refresh the group node again.
                        bool isNewQTable = (bool)newQTableInfo["IsNewQTable"];
                        if (isNewQTable)
                        {
                            qTableDesigner.ResetIsNewQTableInfoInDataSet(false);
                            // The first child of the node above the folder is refreshed and
                            // selected so the new queue table shows up there.
                            IVsDataExplorerNode qGroup = grandParentNode.Parent.Children[0];
                            if (qGroup != null)
                            {
                                qGroup.Refresh(false);
								qGroup.Select();
							}
                        }
                        break;
                    case OracleProviderObjectTypes.QueueType:
                        OracleUILQueueDesigner queueDesigner = sender as OracleUILQueueDesigner;
                        DataRow generalRowQueueType = queueDesigner.DataSet.Tables["General"].Rows[0];
                        name = generalRowQueueType["Name"] as string;
                        schema = generalRowQueueType["Schema"] as string;
                        path = new object[] { schema, name };

                        DataRow qTableInfo = queueDesigner.DataSet.Tables["QTable"].Rows[0];
                        bool addQTableNode = (bool)qTableInfo["AddQTableNode"];
                        if (addQTableNode)
                        {
                            queueDesigner.ResetAddQTableNodeInfoInDataSet(false);
                            // The folder's next sibling is expanded if it was never expanded, and
                            // refreshed otherwise. This makes a newly created queue table node
                            // visible before the queue folder itself is refreshed and selected.
                            IVsDataExplorerNode qTableNode = grandParentNode.NextSibling;
                            if (!qTableNode.HasBeenExpanded)
                            {
                                qTableNode.Expand();
                            }
                            else
                            {
                                qTableNode.Refresh(false);
                            }
                            grandParentNode.Select();
                            grandParentNode.Refresh(false);
                        }
                        break;
                    case OracleProviderObjectTypes.ADDMTaskType:
                        OracleUILADDMDocData taskDocData = sender as OracleUILADDMDocData;
                        // Both the begin and end AWR snapshots of the task must appear under the
                        // AWRSnapshots folder of the connection node. Each is refreshed if found,
                        // or inserted as an "AWRSnapshot" node. If an insert fails, the exception
                        // thrown here is caught by the handler below.
                        IVsDataExplorerNode AWRSGroup = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
                                m_vDataExplorerConnection, m_vDataExplorerConnection.ConnectionNode.ItemId, "AWRSnapshots");
                        // add two elements. 
                        if (AWRSGroup != null)
                        {
                            path = new object[] { taskDocData.BeginAWRSnapshot.Name };
                            // parentNode is borrowed here for the snapshot lookups. It is
                            // overwritten by the main lookup after the switch.
                            parentNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(m_vDataExplorerConnection, AWRSGroup.ItemId, path);
                            if (parentNode != null)
                            {
                                parentNode.Refresh(false);
                            }
                            else
                            {
                                int qItemId = hierarchy.CreateNewItem();
                                if (!hierarchy.InsertItem(AWRSGroup.ItemId, "AWRSnapshot", qItemId, path))
                                    throw new ApplicationException(String.Format("Failed to add the {0} node of {1} type to Server Explorer.", path[0], "AWRSnapshot"));
                            }
                            path = new object[] { taskDocData.EndAWRSnapshot.Name };
                            parentNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(m_vDataExplorerConnection, AWRSGroup.ItemId, path);
                            if (parentNode != null)
                            {
                                parentNode.Refresh(false);
                            }
                            else
                            {
                                int qItemId = hierarchy.CreateNewItem();
                                if (!hierarchy.InsertItem(AWRSGroup.ItemId, "AWRSnapshot", qItemId, path))
                                    throw new ApplicationException(String.Format("Failed to add the {0} node of {1} type to Server Explorer.", path[0], "AWRSnapshot"));
                            }
                        }
                        // The path is rebuilt for the task itself, replacing the snapshot path
                        // used above.
                        name = taskDocData.Task.Name;
                        schema = taskDocData.Task.OwnerSchemaName;
                        path = new object[] { schema, name };
                        break;
                    default:
                        return;
                }
				
				// Add newly created node to the right parent position as well
				// as set the newly created node to be the current selected one
				// in DEC
				bool insert = false;
                // Looks for an existing node with the same key under the folder. A match means the
                // object already has a node, for example when an existing object is re-saved under
                // the same name.
                parentNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(m_vDataExplorerConnection, grandParentNode.ItemId, path);

				// for save object type event, m_vNodePath represents the node that has been edited
				// and to be deleted since a new one has been inserted at the same level
				// if null then it indicates it is a new node created and nothing to be deleted
				if (m_vNodePath != null)
					theExistingNode = m_vDataExplorerConnection.FindNode(m_vNodePath);

				// No match means the object is new or its key changed, for example after a rename.
				// In that case a node is inserted and the old edited node, if any, is deleted.
				if (parentNode == null) 
                {
                    insert = true;
                    if (theExistingNode != null)
                        theExistingNode.Delete();
				} 
                else 
                {
                    // A match means the node is kept and refreshed. The edited node is deleted
                    // only if it is a different node, so saving an object in place never removes
                    // its own node.
                    if (theExistingNode != parentNode && theExistingNode != null)
                        theExistingNode.Delete();
                    parentNode.Refresh(false);
                }

                // Please note that re-creating the node in cases where inserts are 
                // made (for example adding users) is NOT better than inserting the node
                // since re-creating causes entire tree to be collapsed. Sure the parent
                // will be refreshed but it will only show the recently added node, but
                // none of the other children. As such inserting is a better choice.
                // 
				if (insert) 
                {
					// CreateNewItem reserves an item id, and InsertItem places a node of the
					// current type name under the folder, keyed by path. On success, the node is
					// looked up by that id so it can be selected below.
					int nodeItemId = hierarchy.CreateNewItem();
					if (hierarchy.InsertItem(grandParentNode.ItemId, m_vOracleObjectTypeName, nodeItemId, path))
                    {
						parentNode = m_vDataExplorerConnection.FindNode(nodeItemId);
                    }
					else
                    {
						// Joins the path elements with dots for the error message, then trims the
						// trailing dot. For example, {"HR", "EMP"} first becomes "HR.EMP." and
						// then "HR.EMP".
						StringBuilder sb = new StringBuilder(64);
						if (path != null) {
							foreach (object o in path) {
								sb.Append(o.ToString());
								sb.Append('.');
							}
							sb.Length -= 1;
						}
						throw new ApplicationException(String.Format("Failed to add the {0} node of {1} type to Server Explorer.", sb.ToString(), m_vOracleObjectTypeName));
					}
				}

                // Over write modify date
				if (methodDoc != null) {
					// Only PL/SQL-style documents set methodDoc, so only they get the debug flag
					// and the modified date refreshed after a save.
					methodDoc.UpdateCanDebugProgram(true);
					methodDoc.UpdateModifiedDateTime();
				}

                // Update nodepath
				m_vNodePath = parentNode.FullName;
			} 
			catch (Exception exp) 
			{
			// Every failure in the update is logged and swallowed, so a save never fails because
			// of a tree update. The finally block still selects whatever node was reached and
			// restores the cursor.
			OracleSVCDbg.WriteLine(exp);
			}
			finally 
			{
				// Now to expand and select the newly created node so to be able allow
				// the user no have to explore the tree themselves to locate the 
				// node being just created.
				if (parentNode != null) {
					// The node is expanded into view first, then selected, so the user sees the
					// saved object without browsing the tree.
					parentNode.ExpandToShow();
					parentNode.Select();
				}
				// change cursor back to what it was
				System.Windows.Forms.Cursor.Current = oldCursor;
				
			}
		}
	}
}
