/*
 * Adds a trigger to a table from the data-view tree. InitializeCommands registers a single command
 * (id 16 in OracleRESSat.guidCmdSet) and routes its execution to OnAddTrigger. That handler reads
 * the parent table of the clicked node and opens the trigger dialog for it. When the dialog
 * returns a trigger, it creates or refreshes the matching child node, expands and selects that
 * node, and opens a document window for the trigger whose refresh, save and compile handlers all
 * receive the old and new node paths. Method entry and exit are written to the activity log.
 */
using System;
using System.Text;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX {
  #region Command handler for adding a new trigger to a table node
  internal class OracleTableTriggersCommandHandler : OracleBaseCommandHandler {
    #region Constructors
    public OracleTableTriggersCommandHandler() : base () {
    }
    #endregion

    #region Overriden methods
    // Set up the list of supported commands
    protected override void InitializeCommands() {
      // The id 16 here must match the one in the OleCommand key below, or the lookup will not
      // reach this handler.
      OracleVSGCmd objCmd = new OracleVSGCmd( OracleRESSat.guidCmdSet, 16u );
      objCmd.On = true;
      objCmd.Hidden = false;
      objCmd.Enabled = true;
      objCmd.Execed += new OracleVSGCmdExecHandler( OnAddTrigger );
      // m_vCommands maps the shell command key to its handler object, so adding more commands
      // means adding more entries here.
      m_vCommands.Add( new Microsoft.VisualStudio.Data.OleCommand( OracleRESSat.guidCmdSet, 16 ), objCmd );
    }

    // Handler for adding new trigger
    private void OnAddTrigger( object sender, OracleVSGCmdExecArgs args ) {
      string strMethodName = "OracleTableTriggersCommandHandler.OnAddTrigger";

      OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.METHOD_ENTRY, strMethodName,
                                      "Begin adding a new trigger to a table", 0, null );

      // These lookups run before the try blocks, so an exception thrown here is neither caught nor
      // followed by the exit log in finally.
      OracleConnectionSupport objCS = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      OracleCommandArguments objCommandArgs = args.Args[0] as OracleCommandArguments;
      int iNodeItemID = objCommandArgs.m_vItemID;
      DataViewHierarchyAccessor objHierAccessor = this.DataViewHierarchyAccessor;

      try {
        try {
          OracleProviderUtilities.DisplayStatementTracing( objCS.UILConnection.Name );

          // Get the table name and owner of the current node
          int iParentNodeItemID = ( int ) objHierAccessor.GetProperty( iNodeItemID, ( int ) __VSHPROPID.VSHPROPID_Parent );
          // The clicked node is the triggers folder, so the table's name and owner come from its
          // parent node.
          string strTableName = objHierAccessor.GetObjectProperty( iParentNodeItemID, "Name" ) as string;
          string strOwner = objHierAccessor.GetObjectProperty( iParentNodeItemID, "Owner" ) as string;
          string strFullNodePath = OracleEventCommandHandler.GetNodePath( objHierAccessor, iNodeItemID );
        
          // The connection context is chosen by owner, so the table lookup and the dialog work in
          // that schema.
          OracleUILConnCtx objConnCtx = objCS.GetOracleUILConnectionCtx( strOwner );

          // Get the table object
          Management.Omo.TableViewBase objTable = objConnCtx.GetTable( strTableName, strOwner );
          // if the table can't be found bail
          if ( objTable == null ||
               objTable.State == Management.Omo.ObjectState.NotInDatabase ) {
            // A missing table, or one whose state is NotInDatabase, is handled as not found and
            // the command stops without opening the dialog.
            HandleObjectNotFound( iNodeItemID );
            return;
          }
                       
          OracleUILTriggerDialog objDialog = new OracleUILTriggerDialog( objConnCtx, objTable, true );
          // Run returns after the dialog closes, and Trigger stays null unless a trigger was
          // created.
          objDialog.Run();
          // if a new trigger has been created
          if ( objDialog.Trigger != null ) {
            // The pre-extension path is kept because the refresh, save and compile handlers all
            // need both the folder path and the new trigger path.
            string strOldFullNodePath = strFullNodePath;
            // Construct the nodePath for the new trigger
            StringBuilder strBldr = new StringBuilder( 256 );
            strBldr.Append( strFullNodePath );
            strBldr.Append( '/' );
            // For example, the folder path P with a trigger named T becomes P, then '/', then the
            // object id built from "TableTrigger" and T.
            strBldr.Append( OracleEventCommandHandler.TableObjectBuildObjectId( 
                                  "TableTrigger",
                                  null,
                                  null,
                                  objDialog.Trigger.Name ) );
            strFullNodePath = strBldr.ToString();
          
            // see if the node exists
            int iTriggerNodeItemID = objHierAccessor.GetItemIdFromNodePath( strFullNodePath );
            // if the node doesn't exist 
            if ( iTriggerNodeItemID == -1 ) {
              // A lookup result of -1 means the path has no node, so a new object node is created
              // and given the trigger's path.
              iTriggerNodeItemID = objHierAccessor.CreateObjectNode();
              objHierAccessor.SetNodePath( iTriggerNodeItemID, strFullNodePath );
            }
            else {
              // Refresh the compile status
              iTriggerNodeItemID = iNodeItemID;
              // The ID is passed by ref, so the item expanded below is whichever ID this refresh
              // leaves in it.
              OracleBaseCommandHandler.HierarchyCompileNodeRefresh( objHierAccessor, ref iTriggerNodeItemID, false );
            }

            // Expand the node
            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                objHierAccessor.Hierarchy,
                ( uint ) iTriggerNodeItemID,
                EXPANDFLAGS.EXPF_SelectItem );
            // Launch the trigger web browser
            OracleRefreshObjectEventCommandHandler objRefreshHandler =
                  new OracleRefreshObjectEventCommandHandler( objHierAccessor, strOldFullNodePath, strFullNodePath );
            OracleUILMethodDoc objDoc =
                OracleUILMethodDoc.LaunchDocWindow( objDialog.Trigger,
                                                    objConnCtx,
                                                    null,
                                                    false,
                                                    false,
                                                    objRefreshHandler );
            // If doc window successfully created
            if ( objDoc != null ) {
              // Attach an event handler to the save event on the doc window
              OracleSaveObjectEventCommandHandler objSaveHandler =
                  new OracleSaveObjectEventCommandHandler( objHierAccessor, strOldFullNodePath, strFullNodePath );
              // Save and compile get separate handler objects, each bound to the same document
              // window and both paths.
              objSaveHandler.AttachEventHandler( objDoc, 35 );
              // Attach event handler to the compile event on the doc window
              OracleCompileObjectEventCommandHandler objCompileHandler =
                  new OracleCompileObjectEventCommandHandler( objHierAccessor, strOldFullNodePath, strFullNodePath );
              objCompileHandler.AttachEventHandler( objDoc, 35 );
            }
          }
        }
        catch ( Management.Omo.OmoException omoEx ) {
          OracleSVCDbg.WriteLine( omoEx );
          OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, strMethodName,
              "Table no longer exists in the database", 0, omoEx );

          // Only the deleted or does-not-exist error codes mark the node as not found, while any
          // other OmoException is just logged.
          if ( ( OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ) ||
               ( OracleDatabaseErrors.IsObjectNotExistsError( omoEx.ErrorCode ) ) ) {
            HandleObjectNotFound( iNodeItemID );
          }
        }
        catch ( OracleIntEx ex ) {
          if ( OracleIntExType.UserCancel == ex.ExType ) {
            // A user cancel is not logged and only flags the command arguments as cancelled.
            args.Cancel = true;
          }
          else {
            OracleSVCDbg.WriteLine(ex);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
                        "Exception when adding a new trigger to a table", 0, ex);
          }
        }
      }
      finally {
        // This runs after every return and every handled exception inside the try, so each entry
        // log line has a matching exit line.
        OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.METHOD_EXIT, strMethodName,
                                        "End adding a new trigger to a table", 0, null );
      }
    }
    #endregion
  }
  #endregion
}
