using EnvDTE;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Command handler for commands on a table triggers folder
  /// </summary>
  internal class OracleProviderTableTriggersCommandHandler : OracleProviderBaseCommandHandler
  {
    /// <summary>
    /// Singleton instance accessor
    /// </summary>        
    public static OracleProviderTableTriggersCommandHandler Instance
    {
      get
      {
        // The instance is created by a static field initializer, so every caller shares one
        // handler.
        return m_vInstance;
      }
    }

    /// <summary>
    /// Protected default Ctor.
    /// </summary>
    protected OracleProviderTableTriggersCommandHandler()
    {
    }

    /// <summary>
     /// Initializes the contextual menu tables and the CommandBuilderDelegate.
     /// </summary>
    public override void Initialize()
    {
      // The dictionary is created anew here, so repeated initialization does not throw on
      // duplicate keys.
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

      // Add the builder entry for the AddTrigger command
      m_vCommandBuilderDictionary.Add(
        new CommandID(
          OracleRESSat.guidCmdSet,
          (int)OracleRESSat.cmdidAddTrig),
        (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnAddTrigger);
        }
      );
    }

    private void OnAddTrigger(OracleProviderViewMenuCommand command)
    {
      string strMethodName = "OracleProviderTableTriggersCommandHandler.OnAddTrigger";

      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching trigger designer to create a new trigger for table object", 0, null);

        // Retrieve the Data Explorer object
        IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;

        // Retrieve the data connection support
        OracleProviderConnectionSupport dataConnectionSupport;
        // The command is run on the triggers folder, so the table identifier comes from the
        // folder's parent and not from the selected node.
        dataConnectionSupport = ((System.IServiceProvider)dataExplorerConn.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        // Display SQL and DML statements in Event Log window
        OracleProviderUtilities.DisplayStatementTracing(dataConnectionSupport.UILConnection.Name);

        // Retrieve the data explorer selected node
        IVsDataExplorerNode selectedNode = dataExplorerConn.FindNode(command.ItemId);

        // Retrieve the data explorer connection identifier object
        IVsDataObjectIdentifier tableTriggersFolderNodeIdentifier = selectedNode.Parent.Object.Identifier;

        // Retrieve identifier variables to take advantage of strongly typed DataObjectionIdentifier
        string strSchemaName = tableTriggersFolderNodeIdentifier[1] as string;
        // Slot 0 is used as the connection key and slot 1 as the schema, in the same order as in
        // the single-trigger handler.
        string userSID = tableTriggersFolderNodeIdentifier[0] as string;

        // Retrieve the IVsDataExplorerNode type name of the parent folder node
        string strParentFolderTypeName = selectedNode.Parent.Object.Type.Name;

        // Refresh the parent node first in case someone else deletes the parent node before we refresh
        selectedNode.Parent.Refresh(true);

        // Retrieve the OracleUIL Connection ctx from name
        OracleUILConnCtx connCtx = dataConnectionSupport.GetOracleUILConnectionCtx(userSID);

        // Retrieve the table using the <owner, tablename>
        TableViewBase table = connCtx.GetTable(strSchemaName, userSID);

        // When the table is gone, the folder's parent table node is handled and no dialog is
        // shown.
        if (table == null || table.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Cannot launch trigger designer to create a new trigger for table object: {0}.{1}", userSID, strSchemaName), 0, null);
          HandleObjectNotFound(command.ViewHierarchy, tableTriggersFolderNodeIdentifier, strParentFolderTypeName);
          return;
        }

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName, string.Format("Launching trigger designer to create a new trigger for table object: {0}.{1}", userSID, strSchemaName), 0, null);

        // Launch the TriggerDialog to create a new trigger
        OracleUILTriggerDialog triggerDlg = new OracleUILTriggerDialog(connCtx, table, true);
        // Run can throw OracleIntEx with the UserCancel type; that case is caught below and not
        // logged.
        triggerDlg.Run();

        // A null Trigger means no trigger was created, so the tree and the editor are left alone.
        if (triggerDlg.Trigger != null)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName, string.Format("Adding the trigger node {0}.{1} to Server Explorer for table object: {2}.{3}", triggerDlg.Trigger.OwnerSchemaName, triggerDlg.Trigger.Name, userSID, strSchemaName), 0, null);

          // Identifier values of the new trigger node
          object[] identifierValues = { userSID, strSchemaName, triggerDlg.Trigger.Name };

          // Find to see if exists
          int newItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(dataExplorerConn, command.ItemId, identifierValues);

          IVsDataExplorerNode selectedTriggerNode;

          // FindChild returns -1 when no child of the folder has these identifier values;
          // otherwise the node already exists and is refreshed, not inserted again.
          if (newItemId == -1)
          {
            newItemId = command.ViewHierarchy.CreateNewItem();
            // The "TableTrigger" type name and the three identifier values must match how trigger
            // nodes are keyed, or FindChild will not find this node next time.
            if (!command.ViewHierarchy.InsertItem(command.ItemId, "TableTrigger", newItemId, identifierValues))
            {
              // Throwing here sends control to the general catch, so the editor is never opened
              // for a node that could not be inserted.
              throw new Exception(string.Format("Could not insert the {0} trigger into the hierarchy!", triggerDlg.Trigger.Name));
            }
                            
            // Retrieve the IVsDataExplorer node
            selectedTriggerNode = dataExplorerConn.FindNode(newItemId);

            // Force a select so the event handler OnSelectionChange catches the event and refreshes the missing folders
            // under the added node.
            selectedTriggerNode.Select();
          }
          else
          {
            // Retrieve the IVsDataExplorer node
            selectedTriggerNode = dataExplorerConn.FindNode(newItemId);

            // We will refresh node in case it doesn't get refreshed by the inserted notification
            selectedTriggerNode.Refresh();

            // Both branches select the node, so the sub-folder refresh that follows a selection
            // change runs whether the node is new or not.
            selectedTriggerNode.Select();
          }

          // Launch the PL/SQL Editor with the source
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName, string.Format("Launching the PL/SQL editor with the trigger body for trigger: {0}.{1}", triggerDlg.Trigger.OwnerSchemaName, triggerDlg.Trigger.Name), 0, null);

          // Cache the parentNodeFullName and selectedTriggerNodeFullName before launching PL/SQL Editor in case Data Explorer node removed
          string parentNodeFullName = selectedTriggerNode.Parent.FullName;
          // The names are read before the editor opens, because the node may be removed while the
          // document is open.
          string selectedTriggerNodeFullName = selectedTriggerNode.FullName;

          OracleProviderRefreshObjectEventCommandHandler refreshEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(
            dataExplorerConn, parentNodeFullName, selectedTriggerNodeFullName);

          // Launch the doc window
          OracleUILMethodDoc omoMethodDoc = OracleUILMethodDoc.LaunchDocWindow(
              triggerDlg.Trigger, connCtx, null, false, false, refreshEventCommandHandler);

          // Handlers are attached only when a document window actually opened.
          if (omoMethodDoc != null)
          {
            // Attach to OnSaveObject
            OracleProviderSaveObjectEventCommandHandler saveEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(
              dataExplorerConn, parentNodeFullName, selectedTriggerNodeFullName);
            saveEventCommandHandler.AttachEventHandler(omoMethodDoc, (int)OracleRESSat.cmdidCompile);

            // Attach to OnCompileObject
            OracleProviderCompileObjectEventCommandHandler compileEventCommandHandler = new OracleProviderCompileObjectEventCommandHandler(
              dataExplorerConn, parentNodeFullName, selectedTriggerNodeFullName);
            compileEventCommandHandler.AttachEventHandler(omoMethodDoc, (int)OracleRESSat.cmdidCompile);
          }
        }
      }
      catch (OmoException omoex)
      {
        OracleSVCDbg.WriteLine(omoex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Table no longer exists in the database", 0, omoex);
        if (OracleOmoErrors.OBJECT_DELETED == omoex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoex.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (OracleIntEx ooex)
      {
        // A cancelled dialog is an expected outcome, so it is not written to the debug output or
        // the activity log.
        if (ooex.ExType != OracleIntExType.UserCancel)
        {
          OracleSVCDbg.WriteLine(ooex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Error when launching trigger designer to create a new trigger for table object", 0, ooex);
        }
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching trigger designer to create a new trigger for table object", 0, ex);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching trigger designer to create a new trigger for table object", 0, null);
      }

    }

    /// <summary>
    /// Private member for singelton support.
    /// Stores the singleton instance
    /// </summary>
    private static OracleProviderTableTriggersCommandHandler m_vInstance = new OracleProviderTableTriggersCommandHandler();
  }
}
