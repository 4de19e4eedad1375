/*
 * Keeps Server Explorer in step with Oracle designer documents: when a document raises
 * RefreshedDBObject, the matching explorer node is refreshed, or recreated if it can no longer be
 * found. RegisterToEvent attaches ObjectRefreshed to a document. ObjectRefreshed reads the
 * object's schema and name from the sender, choosing how by m_vOracleObjectType, and builds a
 * restrictions array from them. It then looks for that child under the parent node. If found, the
 * node is refreshed; if not, a new node is inserted and any stale node at m_vNodePath is
 * discarded. The new node's FullName is saved in m_vNodePath for the next event, and the finally
 * block selects the node and restores the cursor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Design;
using System.Windows.Forms;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Handler for save or refresh events from Oracle designer documents; each instance is bound to
  /// one explorer connection and to parent and node paths.
  /// </summary>
  internal class OracleProviderRefreshObjectEventCommandHandler : OracleProviderActionEventCommandHandler
  {
    /// <summary>
    /// Hands the connection and both paths to the base class; ObjectRefreshed later resolves nodes
    /// through m_vDataExplorerConnection, m_vParentNodePath and m_vNodePath.
    /// </summary>
    public OracleProviderRefreshObjectEventCommandHandler(IVsDataExplorerConnection dec, string parentNodePath, string nodePath)
      : base(dec, parentNodePath, nodePath)
    {
    }

    //The list with key being a specific Designer Document Data and Value being a list of command handlers
    //associated to specific document types that the document data should instantiate to refresh the related
    //server explorer node
    private static Dictionary<Object, List<OracleProviderActionEventCommandHandler>> s_vEventHandlerList = new Dictionary<object, List<OracleProviderActionEventCommandHandler>>();   

    /// <summary>
    /// Returns the static table, so every instance of this handler class reads and writes one
    /// shared map.
    /// </summary>
    protected override Dictionary<Object, List<OracleProviderActionEventCommandHandler>> ActionEventCommandHandlerList
    {
      get
      {
        return s_vEventHandlerList;
      }
    }

    /// <summary>
    /// Each call adds another subscription, so registering the same document twice makes
    /// ObjectRefreshed run twice per event.
    /// </summary>
    protected override void RegisterToEvent(OracleUILDocDataBase docBase)
    {
      docBase.RefreshedDBObject += new EventHandler(ObjectRefreshed);
    }

    /// <summary>
    /// Refresh entry point. Flow: derive restrictions from the sender, find the node or insert a
    /// new one, remember its path, then select it. Errors are logged and swallowed.
    /// </summary>
    private void ObjectRefreshed(object sender, EventArgs e)
    {
      // The previous cursor is put back in the finally block once the explorer work is done.
      Cursor oldCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      OracleUILDocDataRefreshEventArgs ue = e as OracleUILDocDataRefreshEventArgs;
      // Only a refresh whose LastError reports it cannot continue is abandoned. Plain EventArgs,
      // or refresh args with no error, go on.
      if(ue != null && ue.LastError != null && !ue.LastError.CanContinue)
      {
        return;
      }

      string objectName = null;
      string schemaName = null;
      object[] restrictions = null;

      IVsDataExplorerNode originalNode = null;
      IVsDataExplorerNode parentNode = null;
      IVsDataExplorerNode tempNode = null;
      IVsDataViewHierarchy hierarchy = null;
      OracleUILDocDataBase docData = null;

      try
      {
        // The connection support must be the Oracle-specific type, because its UILConnection,
        // DataViewHierarchy and persisted schema list are all used below.
        OracleProviderConnectionSupport connectionSupport = m_vDataExplorerConnection.Connection.GetService(
          typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        if (connectionSupport == null)
        {
          throw new ApplicationException("Failed to retrieve the OracleProviderConnectionSupport for SE connection");
        }

        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        // Without the parent node there is nowhere to look for or insert the child, so the handler
        // stops here.
        parentNode = m_vDataExplorerConnection.FindNode(m_vParentNodePath);

        if (parentNode == null)
        {          
          return;
        }     

        hierarchy = connectionSupport.DataViewHierarchy;
       
        //retrieve an IVsDataViewHierarchy based on the connectionSupport
        if (hierarchy == null)
        {
          new ApplicationException("Failed to retrieve the IVsDataViewHierarchy for SE connection");
        }  

        // Each branch sets objectName, usually schemaName, and restrictions in the order schema
        // then name. Roles and users are matched by name alone. FindChildNode and InsertItem
        // receive this array unchanged.
        switch (m_vOracleObjectType)
        {
          case OracleProviderObjectTypes.TableType:
            {
              // A table can be refreshed either from its designer, where name and schema come from
              // the General row, or from a data window document.
              OracleUILTabDesDocData tableData = sender as OracleUILTabDesDocData;
              //in ser, we need to get the name of the table from the XXData
              if (tableData != null)
              {
                DataRow generalRow = tableData.GetGeneralRow();

                objectName = generalRow["Name"] as string;
                schemaName = generalRow["Schema"] as string;
              }
              else
              {
                OracleUILTableViewDataDocData table =  sender as OracleUILTableViewDataDocData;
                objectName = table.m_objectName;
                schemaName = table.ObjectOwnerSchemaName;
              }
              restrictions = new object[2] { schemaName, objectName };
            }
            break;
          case OracleProviderObjectTypes.ViewType:
            {
              OracleUILViewDesDocData viewData = sender as OracleUILViewDesDocData;
              if (viewData != null)
              {
                DataRow generalRow = viewData.GetGeneralRow();

                objectName = generalRow["Name"] as string;
                schemaName = generalRow["Schema"] as string;
              }
              else
              {
                OracleUILTableViewDataDocData view = sender as OracleUILTableViewDataDocData;
                objectName = view.m_objectName;
                schemaName = view.ObjectOwnerSchemaName;
              }
              restrictions = new object[] { schemaName, objectName };
            }
            break;
          // A data window can show either a table or a view, so the explorer type name is switched
          // to match before the node is looked up or inserted.
          case OracleProviderObjectTypes.TableViewDataWindowType :
            {
              OracleUILTableViewDataDocData data = sender as OracleUILTableViewDataDocData;

              objectName = data.m_objectName;
              schemaName = data.ObjectOwnerSchemaName;
              restrictions = new object[] { schemaName, objectName };
              if (data.ObjectIsTable)
              {
                m_vOracleObjectTypeName = "Table";
              }
              else
              {
                m_vOracleObjectTypeName = "View";
              }
            }
            break;
          // All code-style objects come from a method document and share one way of reading name
          // and schema.
          case OracleProviderObjectTypes.TableTriggerType:
          case OracleProviderObjectTypes.ViewTriggerType:
          case OracleProviderObjectTypes.ProcedureType:
          case OracleProviderObjectTypes.FunctionType:
          case OracleProviderObjectTypes.PackageType:
          case OracleProviderObjectTypes.PackageBodyType:
          case OracleProviderObjectTypes.PackageMethodType:
          case OracleProviderObjectTypes.UserDefinedTypeType:
          case OracleProviderObjectTypes.UserDefinedTypeBodyType:
            {
              OracleUILMethodDoc method = sender as OracleUILMethodDoc;
              objectName = method.ObjectName;
              schemaName = method.ObjectSchemaName;
              restrictions = new object[] { schemaName, objectName };
            }
            break;
          case OracleProviderObjectTypes.SequenceType:
            {
              OracleUILSequenceDesignerDocData seqData = sender as OracleUILSequenceDesignerDocData;

              objectName = seqData.SequenceName;
              schemaName = seqData.SequenceSchema;            
              restrictions = new object[] { schemaName, objectName };
            }
            break;
          case OracleProviderObjectTypes.SynonymType:
            {
              OracleUILSynonymDesignerDocData synData = sender as OracleUILSynonymDesignerDocData;

              objectName = synData.SynonymName;
              schemaName = synData.SynonymSchema;
              restrictions = new object[] { schemaName, objectName };
            }
            break;   
          case OracleProviderObjectTypes.RoleType:
            {
              OracleUILRoleDesDocData roleDataDoc = sender as OracleUILRoleDesDocData;
              objectName = roleDataDoc.RoleName;
              restrictions = new object[] { objectName };
            }
            break;
          case OracleProviderObjectTypes.UserType:
            {
              // The same user object appears as "Schema" or "User" depending on which Server
              // Explorer view is active, and InsertItem needs the right one.
              if(hierarchy.CurrentView.Name == OracleServerExplorerDataViews.Schemas.ToString())
              {
                m_vOracleObjectTypeName = "Schema";
              }
              else
              {
                m_vOracleObjectTypeName = "User";
              }

              OracleUILUserDesDocData userDataDoc = sender as OracleUILUserDesDocData;
              objectName = userDataDoc.UserName;
              restrictions = new object[] { objectName };
              
              //if a new schema/user is created:
              //first, add the name of the newly created schema/user to the ConnectionProperty
              //then, convert ConnectionProperty.Schemas to UIL.Connection.IncludeSchemaNames
              string[] connectionPropertySchemaNames = connectionSupport.ConnectionPersistentData.ConnectionDataProperties.Schemas;
              // Linear search for the user name in the persisted schema list, using a
              // case-sensitive invariant-culture comparison. If nothing matches, index ends equal
              // to nLen.
              int nLen = connectionPropertySchemaNames.Length;
              int index = 0;
              for(index = 0; index < nLen; index++)
              {
                if(String.Compare(objectName, connectionPropertySchemaNames[index], StringComparison.InvariantCulture) == 0)
                {
                  break;
                }
             }
              //if it is a new user/schema
              if(index == nLen)
              {
                //first, add the name of the newly created schema/user to the ConnectionProperty
                string[] newSchemas = new string[connectionPropertySchemaNames.Length + 1];
                // The existing names are copied into an array one slot larger, and the new name
                // fills the last slot.
                System.Array.Copy((Array)connectionPropertySchemaNames, newSchemas, connectionPropertySchemaNames.Length);
                newSchemas[connectionPropertySchemaNames.Length] = objectName;
                connectionSupport.ConnectionPersistentData.ConnectionDataProperties.Schemas = newSchemas;
                string[] includeSchemas;
                // The extended list is converted and pushed to the UIL connection's
                // IncludeSchemaNames, so the new schema becomes visible to the explorer queries.
                OracleUILHelper.ConvertSchemaNames(newSchemas, out includeSchemas, true);
                //then, convert ConnectionProperty.Schemas to UIL.Connection.IncludeSchemaNames
                connectionSupport.UILConnection.IncludeSchemaNames = includeSchemas;
              }
            }
            break;
          case OracleProviderObjectTypes.QueueTableType:
            {
              //retrieve the relevant data to refresh the node in SE
              OracleUILQueueTableDesigner queueTbl = sender as OracleUILQueueTableDesigner;

              // Name and schema come from the first row of the designer's General table, so that
              // row must exist.
              DataRow queueTableGeneralRow = queueTbl.DataSet.Tables["General"].Rows[0];
              objectName = queueTableGeneralRow["Name"] as string;
              schemaName = queueTableGeneralRow["Schema"] as string;

              restrictions = new object[] { schemaName, objectName };

              //retrieve the data from the first row of the QTable DataTable
              DataRow queueTableRow = queueTbl.DataSet.Tables["QTable"].Rows[0];
              //retrieve the value of the IsNewQTable column to determine if there is a newly created
              //Queue Table
              bool isNewTable = Convert.ToBoolean(queueTableRow["IsNewQTable"]);
              //if this is a newly created Queue Table
              if (isNewTable)
              {
                //rollback the changes made in the function: AddNewQueueTableNodeToServerExplorer
                //in OracleUILQueueTableDesigner class
                queueTbl.ResetIsNewQTableInfoInDataSet(false);                

                //refresh the parent node named Queue Tables
                tempNode = parentNode.Parent.Children[0];
                // Refreshing with false and then selecting makes the newly created queue table
                // show up in that list.
                if (tempNode != null)
                {
                  tempNode.Refresh(false);                  
                  tempNode.Select();
                }
              }
            }
            break;
          case OracleProviderObjectTypes.QueueType:
            {
              //retrieve the relevant data to refresh the node in SE
              OracleUILQueueDesigner queue = sender as OracleUILQueueDesigner;

              DataRow queueGeneralRow = queue.DataSet.Tables["General"].Rows[0];
              objectName = queueGeneralRow["Name"] as string;
              schemaName = queueGeneralRow["Schema"] as string;

              restrictions = new object[] { schemaName, objectName };

              //retrieve the data from the first row of the QTable DataTable
              DataRow queueRow = queue.DataSet.Tables["QTable"].Rows[0];
              //retrieve the value of the AddQTableNode column to determine if the Queue Table
              //node has to be brought up to date
              bool addQTableNode = Convert.ToBoolean(queueRow["AddQTableNode"]);
              //if the Queue Table node has to be brought up to date
              if(addQTableNode)
              {
                //reset the info placed in the dataset for creating a new QTable node
                queue.ResetAddQTableNodeInfoInDataSet(false);
                
                //expand the next sibling node, or refresh it if it has already been expanded
                tempNode = parentNode.NextSibling;
                // When the sibling node has never been expanded, expanding it loads fresh
                // children. Otherwise it is refreshed in place.
                if (tempNode != null)
                {   
                  if (!tempNode.HasBeenExpanded)
                  {
                    tempNode.Expand();
                  }
                  else
                  {
                    tempNode.Refresh(false);
                  }
                }
                
                //refresh the parent node named Queues
                parentNode.Select();                           
                // The parent is selected before its refresh so focus stays on the Queues node
                // while it reloads.
                parentNode.Refresh(false);
              }
            }
            break;
          // A tuning task also creates AWR snapshots. The begin and end snapshot nodes are
          // refreshed or inserted first, then the task itself goes through the common path below.
          case OracleProviderObjectTypes.ADDMTaskType:
            {
              //task from the Diag/Tuning Guidance Wizard           
              OracleUILADDMDocData data = sender as OracleUILADDMDocData;

              //get the AWRSnapshots node
              IVsDataExplorerNode awssNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(m_vDataExplorerConnection,
                m_vDataExplorerConnection.ConnectionNode.ItemId, "AWRSnapshots");

              // If no AWRSnapshots node exists, the snapshot step is skipped and only the task
              // node is handled.
              if (awssNode != null)
              {
                restrictions = new object [] {data.BeginAWRSnapshot.Name};

                //refresh the begin snapshot node if it exists
                originalNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(m_vDataExplorerConnection, awssNode.ItemId, restrictions);             
                if(originalNode != null)
                {
                  originalNode.Refresh(false);
                }
                //otherwise add a new node for the begin snapshot
                else
                {                 
                  // A failed insert throws. The catch block only logs it, so the task node is not
                  // processed and nothing is added for it.
                  int newItem = hierarchy.CreateNewItem();
                  if (!hierarchy.InsertItem(awssNode.ItemId, "AWRSnapshot", newItem, restrictions))
                  {
                    throw new ApplicationException(string.Format("Failed to add the {0} node of {1} type to Server Explorer.", restrictions[0], "AWRSnapshot"));
                  }
                }
                
                restrictions = new object [] {data.EndAWRSnapshot.Name};
               
                //refresh the end snapshot node if it exists
                originalNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(m_vDataExplorerConnection, awssNode.ItemId, restrictions);             
                if(originalNode != null)
                {
                  originalNode.Refresh(false);
                }
                //otherwise add a new node for the end snapshot
                else
                {
                  int newItem = hierarchy.CreateNewItem();
                  if (!hierarchy.InsertItem(awssNode.ItemId, "AWRSnapshot", newItem, restrictions))
                  {
                    throw new ApplicationException(string.Format("Failed to add the {0} node of {1} type to Server Explorer.", restrictions[0], "AWRSnapshot"));
                  }
                }
              }
                          
              //then the task node
              objectName = data.Task.Name;
              schemaName = data.Task.OwnerSchemaName;
              restrictions = new object[] { schemaName, objectName };
            }
            break;
          // Object types without a branch leave the explorer untouched.
          default:
            return;
        }

        Boolean objectTypeChanged = false;

        docData = sender as OracleUILDocDataBase;
        // The child is matched under the parent by the restrictions just built. After a rename or
        // a create, no existing node has the new key.
        originalNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(m_vDataExplorerConnection, parentNode.ItemId, restrictions);

        // m_vNodePath holds the node path saved at the end of the previous event; it is used to
        // find a stale node to remove.
        if (m_vNodePath != null)
        {
          tempNode = m_vDataExplorerConnection.FindNode(m_vNodePath);
        }
        // A missing node means the object is new or its key changed. The stale node is discarded
        // unless the change was a rename started from Server Explorer.
        if (originalNode == null)
        {
          objectTypeChanged = true;
          if (tempNode != null)
          {
            if (!docData.IsSERename)
            {
              hierarchy.DiscardItem(tempNode.ItemId);
            }
          }
        }
        else
        {
          // An existing node is refreshed in place, and no node is inserted.
          originalNode.Refresh(false);
        }
        
        if (objectTypeChanged)
        {
          // The parent node is fetched again by item id, and its store is asked whether the object
          // already exists. The new node is refreshed only in that case.
          int newItem = hierarchy.CreateNewItem();
          originalNode = m_vDataExplorerConnection.FindNode(parentNode.ItemId);
          Boolean supportsExplicitRefreshNodeOfItem =  originalNode.Object.Store.GetObject(m_vOracleObjectTypeName, restrictions) != null;

          if (hierarchy.InsertItem(parentNode.ItemId, m_vOracleObjectTypeName, newItem, restrictions))
          {
            originalNode = m_vDataExplorerConnection.FindNode(newItem);
            if (supportsExplicitRefreshNodeOfItem)
            {
              originalNode.Refresh(false);
            }
          }
          else
          {
            // Builds a dotted key for the message by appending each value plus '.', then trimming
            // the last dot. Example: {"HR","EMP"} gives "HR.EMP".
            StringBuilder sb = new StringBuilder(64);
            if (restrictions != null)
            {
              foreach (object item in restrictions)
              {
                sb.Append(item.ToString());
                sb.Append('.');
              }
              sb.Length -= 1;
            }
            throw new ApplicationException(string.Format("Failed to add the {0} node of {1} type to Server Explorer.", sb.ToString(), m_vOracleObjectTypeName));
          }
        }

        // The node's full name is remembered, so the next event can locate and discard it if the
        // key has changed by then.
        m_vNodePath = originalNode.FullName;
      }
      catch (Exception exception)
      {
        // Exceptions are written to the debug log and not rethrown, so the document that raised
        // the event is never told the refresh failed.
        OracleSVCDbg.WriteLine(exception);
      }
      finally
      {
        // Whatever node was last resolved is brought into view and selected, even after an
        // exception.
        if (originalNode != null)
        {
          originalNode.ExpandToShow();
          originalNode.Select();
        }
        if (docData != null)
        {
          // The rename flag is cleared after every handled event, so one rename affects only one
          // refresh.
          docData.IsSERename = false;
        }
        Cursor.Current = oldCursor;
      }
    }
      
    
  }
}
