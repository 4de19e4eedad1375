/*
 * Handles the data-explorer menu commands for a queue propagation node: opening the queue designer
 * on its propagation tab, enabling, disabling and dropping the propagation. InitializeCommands
 * registers four commands in m_vCommands, each wired to one private handler. GetCommandStatus
 * reads that same table to show only the enable or disable entry, depending on the node's
 * PropagationEnabled property. Each handler reads the name, queue name and owner from the selected
 * node and fetches the queue through a connection context for that owner. It then initializes the
 * queue and runs the action, reporting to the output pane, the activity log and message boxes.
 * After enable or disable, the propagation node is expanded and refreshed; after a drop, the queue
 * node two levels up is.
 */
using System;

using M = Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

using EventCmdHandler = Oracle.VsDevTools.DDEX.OracleEventCommandHandler;

using RESStr = Oracle.VsDevTools.OracleRESStr;

namespace Oracle.VsDevTools.DDEX {

  // Summary:
  //   Provide queue propagation menu commands support.
  internal class OracleQueuePropagationCommandHandler : OracleBaseCommandHandler {

    // Summary:
    //   Initialization.
    public OracleQueuePropagationCommandHandler () :
      base () {
    }

    // Summary:
    //  Initialize the commands that could be proccessed using QueuePropagation CommandHandler
    protected override void InitializeCommands () {
      //Add command to OracleBaseCommandHandler.m_vCommands here
      OracleVSGCmd command;

      //Design Queue button
      command = new OracleVSGCmd ( OracleRESSat.guidCmdSet,
                                   111u );
      // Every command here is switched on, visible and enabled when it is created, so any
      // narrowing of its state has to happen later in GetCommandStatus.
      command.On = true;
      command.Hidden = false;
      command.Enabled = true;
      command.Execed += OnDesignQueue;
      // The dictionary key must use the same guid and id as the OracleVSGCmd itself, because
      // GetCommandStatus finds a command by this key and then branches on its CmdId.
      m_vCommands.Add ( new Microsoft.VisualStudio.Data.OleCommand ( OracleRESSat.guidCmdSet,
                                                                     111 ),
                        command );

      //Drop propagation command
      command = new OracleVSGCmd ( OracleEXTVs.guidVSStd97,
                                   17u );
      // Unlike the other three, this command is registered under the standard VS97 command group
      // rather than the package's own command set, so its key has to use that group's guid.
      command.On = true;
      command.Hidden = false;
      command.Enabled = true;
      command.Execed += OnDropPropagation;
      m_vCommands.Add ( new Microsoft.VisualStudio.Data.OleCommand ( OracleEXTVs.guidVSStd97,
                                                                     17 ),
                        command );

      //Enable queue propagation command
      command = new OracleVSGCmd ( OracleRESSat.guidCmdSet,
                                   105u );
      // Commands 105 and 106 are registered as enabled, but GetCommandStatus recomputes their
      // visibility and enabled state on every query from the node's PropagationEnabled property.
      command.On = true;
      command.Hidden = false;
      command.Enabled = true;
      command.Execed += OnEnableQueuePropagation;
      m_vCommands.Add ( new Microsoft.VisualStudio.Data.OleCommand ( OracleRESSat.guidCmdSet,
                                                                     105 ),
                        command );

      //Disable queue propagation command
      command = new OracleVSGCmd ( OracleRESSat.guidCmdSet,
                                   106u );
      command.On = true;
      command.Hidden = false;
      command.Enabled = true;
      command.Execed += OnDisableQueuePropagation;
      m_vCommands.Add ( new Microsoft.VisualStudio.Data.OleCommand ( OracleRESSat.guidCmdSet,
                                                                     106 ),
                        command );
    }

    // Summary:
    //   Retrieves the status, text, or information about a command.
    //
    // Parameters:
    //   itemIds:
    //     The item identifiers of items to which the command pertains.
    //     Operations can be performed on multiple items at once.
    //
    //   command:
    //     The command to query status for.
    //
    //   textType:
    //     The textType to retrieve. Values may come from
    //     System.Data.Design.OleCommandTextType.
    //
    //   status:
    //     The status to update.
    //
    // Returns:
    //    Microsoft.VisualStudio.Data.OleCommandStatus
    public override Microsoft.VisualStudio.Data.OleCommandStatus GetCommandStatus (
      int[] itemIds,
      Microsoft.VisualStudio.Data.OleCommand command,
      Microsoft.VisualStudio.Data.OleCommandTextType textType,
      Microsoft.VisualStudio.Data.OleCommandStatus status ) {
      // Stays null when the queried command was not registered by InitializeCommands, and in that
      // case the query goes straight to the base handler.
      OracleVSGCmd oldCmd = null;

      try {
        // The dictionary indexer throws KeyNotFoundException for a command that is not in the
        // table; that case is only logged and is not treated as an error.
        oldCmd = m_vCommands[command];
      }
      catch ( System.Collections.Generic.KeyNotFoundException e ) {
        OracleSVCDbg.WriteLine ( e );
      }

      if ( null != oldCmd ) {
        // Supported mirrors the registered On flag, which InitializeCommands sets to true for all
        // four commands.
        status.Supported = oldCmd.On;
        //Enable Queue Propagation
        if ( 105u == oldCmd.CmdId ) {
          // Only the first selected item is read, so with a multi-selection the state of
          // itemIds[0] decides the result. For example, if PropagationEnabled is true, command 105
          // is hidden and disabled while 106 is visible and enabled. This means that for a single
          // node the menu shows exactly one of the pair.
          bool isPropEnabled = (bool) DataViewHierarchyAccessor.GetObjectProperty ( itemIds[0],
                                                                                    "PropagationEnabled" );
          status.Visible = !isPropEnabled;
          status.Enabled = !isPropEnabled;
          return status;
        }
        else if ( 106u == oldCmd.CmdId ) {
          bool isPropEnabled = (bool) DataViewHierarchyAccessor.GetObjectProperty ( itemIds[0],
                                                                                    "PropagationEnabled" );
          status.Visible = isPropEnabled;
          status.Enabled = isPropEnabled;
          return status;
        }
      }

      // Commands 111 and 17, along with unregistered commands, leave their Visible and Enabled
      // flags to the base handler; only 105 and 106 return early with the values set above.
      return base.GetCommandStatus ( itemIds, command, textType, status );
    }

    // Summary:
    //   Open QueueDesigner with Propagation tab selected
    //
    // Parameters:
    //   sender:
    //     The command.
    //
    //   args:
    //     The command arguments.
    private void OnDesignQueue ( object sender, OracleVSGCmdExecArgs args ) {
      // This trace id tags the begin, exception and end entries that this handler writes to the
      // activity log.
      string strUILTraceId = "OracleQueuePropagationCommandHandler.OnDesignQueue";
      OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.METHOD_ENTRY,
                                             strUILTraceId,
                                             "Begin processing Design Queue command" );

      // The first command argument carries the item id of the selected propagation node, and every
      // later property lookup starts from that id.
      OracleCommandArguments ocmargs = args.Args[0] as OracleCommandArguments;
      Microsoft.VisualStudio.Data.DataViewHierarchyAccessor accessor = DataViewHierarchyAccessor;
      OracleConnectionSupport cs = accessor.Connection.ConnectionSupport as OracleConnectionSupport;

      int propagationNodeId = ocmargs.m_vItemID;

      try {
        // Statement tracing is shown for the connection before any database work, so SQL echoed
        // later lands under it.
        OracleProviderUtilities.DisplayStatementTracing ( cs.UILConnection.Name );

        //Collect required information to launch a Queue Designer
        string strQueueName = accessor.GetObjectProperty ( propagationNodeId,
                                                           "QueueName" ) as string;
        string strQueueOwner = accessor.GetObjectProperty ( propagationNodeId,
                                                            "Owner" ) as string;
        string strPropName = accessor.GetObjectProperty ( propagationNodeId,
                                                          "Name" ) as string;

        //Find the queue object corresponding queue item id.
        int queueId = (int) accessor.GetProperty ( (int) accessor.GetProperty ( propagationNodeId, (int) Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent ),
                                                   (int) Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent );

        // queueId, computed just above, is the parent of the propagation node's parent. Its own
        // parent and the node itself give the two paths the refresh handler needs. The connection
        // context is chosen by the queue owner, not by the connected user.
        OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx ( strQueueOwner );
        M.Queue queue = connCtx.GetQueue ( strQueueName, strQueueOwner );
        // Either a missing queue object or one whose state says it is not in the database makes
        // the handler report the node as not found and stop. The finally block still writes the
        // end entry.
        if ( null == queue || M.ObjectState.NotInDatabase == queue.State ) {
          HandleObjectNotFound ( propagationNodeId );
          return;
        }

        // initial omo queue object
        if ( !queue.IsInitialized ) {
          // The queue is initialized only once; when it is already initialized, this step is
          // skipped before it is handed to the designer.
          queue.Initialize ();
        }

        // The refresh handler is given the path of the queue node's parent and the path of the
        // queue node itself, which lets the designer refresh those nodes later.
        OracleRefreshObjectEventCommandHandler refreshHandler =
          new OracleRefreshObjectEventCommandHandler ( accessor,
                                                       EventCmdHandler.GetNodePath ( accessor, (int) accessor.GetProperty ( queueId, (int) Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent ) ),
                                                       EventCmdHandler.GetNodePath ( accessor, queueId ) );

        // The designer opens on the propagation tab with strPropName passed along, and it receives
        // the refresh handler built above.
        OracleUILQueueDesigner.Launch ( connCtx,
                                        false,
                                        queue,
                                        strQueueOwner,
                                        QueueDesignerTabPage.QueuePropagationTabPage,
                                        strPropName,
                                        refreshHandler );
      }
      catch ( M.OmoException e ) {
        // Every library exception is logged. Only the deleted-object code and errors that
        // IsObjectNotExistsError recognizes also make the node be reported as not found. Any other
        // library error produces no message to the user.
        OracleSVCDbg.WriteLine ( e );
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                               strUILTraceId,
                                               "Queue no longer exists in the database",
                                               0,
                                               e );

        if ( ( OracleOmoErrors.OBJECT_DELETED == e.ErrorCode )
             || OracleDatabaseErrors.IsObjectNotExistsError ( e.ErrorCode ) ) {
          HandleObjectNotFound ( propagationNodeId );
        }
      }
      catch ( Exception e ) {
        // Any non-library exception in the designer launch is logged only, and nothing is shown to
        // the user.
        OracleSVCDbg.WriteLine ( e );
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                               strUILTraceId,
                                               "Exception while processing Design Queue command",
                                               0, e );
      }
      finally {
        // The finally block runs after the early returns too, so each begin entry in the activity
        // log is matched by an end entry.
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.METHOD_ENTRY,
                                               strUILTraceId,
                                               "End processing Design Queue command" );
      }
    }

    // Summary:
    //   Enable Queue propagation command
    //
    // Parameters:
    //   sender:
    //     The command.
    //
    //   args:
    //     The command arguments.
    private void OnEnableQueuePropagation ( object sender, OracleVSGCmdExecArgs args ) {
      // The trace id text differs from the method name; it is the value that appears in the
      // activity log for this command.
      string strUILTraceId = "OracleQueuePropagationCommandHandler.OnEnableQueue";
      OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.METHOD_ENTRY,
                                             strUILTraceId,
                                             "Begin processing enable propagation command" );

      OracleCommandArguments ocmargs = args.Args[0] as OracleCommandArguments;
      Microsoft.VisualStudio.Data.DataViewHierarchyAccessor accessor = DataViewHierarchyAccessor;
      OracleConnectionSupport cs = accessor.Connection.ConnectionSupport as OracleConnectionSupport;

      int propagationNodeId = ocmargs.m_vItemID;

      try {
        // The order of steps is the same as in OnDesignQueue: trace, read the node properties,
        // resolve the queue, then act. Only the failures raised inside the inner try are shown to
        // the user.
        OracleProviderUtilities.DisplayStatementTracing ( cs.UILConnection.Name );

        string strPropName = accessor.GetObjectProperty ( propagationNodeId,
                                                          "Name" ) as string;
        string strQueueName = accessor.GetObjectProperty ( propagationNodeId,
                                                           "QueueName" ) as string;
        string strQueueOwner = accessor.GetObjectProperty ( propagationNodeId,
                                                            "Owner" ) as string;

        // The owner read from the node selects both the connection context and the schema that
        // GetQueue searches.
        OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx ( strQueueOwner );
        M.Queue queue = connCtx.GetQueue ( strQueueName, strQueueOwner );
        // A missing queue returns before the inner try, so the tree is neither expanded nor
        // refreshed in this case.
        if ( null == queue || M.ObjectState.NotInDatabase == queue.State ) {
          HandleObjectNotFound ( propagationNodeId );
          return;
        }

        try {
          // initial omo queue object
          if ( !queue.IsInitialized ) {
            queue.Initialize ();
          }

          // The propagation is looked up by its name after it passes through AddQuotes, so the key
          // has to match the quoted form that the Propagations collection uses.
          M.Propagation prop = queue.Propagations[M.Utils.AddQuotes ( strPropName ) as string];
          // got Propagation instance, execute enable propagation command
          if ( null != prop ) {
            // The header names the propagation and the queue as owner.queue, for example "P1" on
            // "SCOTT.Q1".
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( string.Format ( OracleSVCRes.GetString ( RESStr.MsgEnablingQueuePropagation ),
                                                                                 strPropName,
                                                                                 strQueueOwner + "." + strQueueName ) );

            if ( !prop.IsInitialized ) {
              prop.Initialize ();
            }

            // The generated SQL is written before it runs, so the output pane shows the statement
            // even when EnablePropagation then throws.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( prop.GetEnableSQL ( false,
                                                                                     OracleUILConn.AppendSchemaName ) );

            // The same AppendSchemaName flag is passed to both the SQL preview and the real call,
            // so what is shown matches what runs.
            queue.EnablePropagation ( prop, OracleUILConn.AppendSchemaName );

            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( string.Format ( OracleSVCRes.GetString ( RESStr.MsgSuccess ),
                                                                                 0, 0 ) );
            // The success line and the done footer are written only after EnablePropagation
            // returns without throwing.
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter ();
          }
          else {
            // can't find the propagation, display object not found
            HandleObjectNotFound ( propagationNodeId );
            // This return also skips the expand and refresh below, while the outer finally still
            // logs the end.
            return;
          }
        }
        catch ( M.OmoException e ) {
          // Library errors raised by initialization, the lookup or the enable call land here and
          // are logged before they are sorted by error code.
          OracleSVCDbg.WriteLine ( e );
          OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                                 strUILTraceId,
                                                 "Queue no longer exists in the database",
                                                 0,
                                                 e );

          // In the enable action, errors from the database library are caught by this inner
          // handler, and those other than a missing object are shown in an error box. Other errors are shown to the user and
          // still followed by the tree refresh below.
          if ( ( OracleOmoErrors.OBJECT_DELETED == e.ErrorCode )
               || OracleDatabaseErrors.IsObjectNotExistsError ( e.ErrorCode ) ) {
            HandleObjectNotFound ( propagationNodeId );
          }
          else {
            ShowPropagationError ( e );
          }
        }
        catch ( Exception e ) {
          // Non-library exceptions are logged and shown to the user, but they are not written to
          // the debug output, and the tree refresh still follows.
          OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                                 strUILTraceId,
                                                 "Exception when processing enable command for propagation " + strPropName + " on queue " + strQueueOwner + "." + strQueueName,
                                                 0, e );
          ShowPropagationError ( e );
        }

        // The node is expanded and then refreshed after success and after any error handled in the
        // inner block, but not after the early not-found returns.
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem ( DataViewHierarchyAccessor.Hierarchy,
                                                                        (uint) propagationNodeId,
                                                                        Microsoft.VisualStudio.Shell.Interop.EXPANDFLAGS.EXPF_ExpandFolder );
        HierarchyRefreshNode ( DataViewHierarchyAccessor,
                               propagationNodeId, true );
      }
      catch ( Exception e ) {
        // This catch only sees failures from outside the inner block, such as reading properties,
        // getting the context, or the expand and refresh. They are logged and never shown to the
        // user.
        OracleSVCDbg.WriteLine ( e );
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                               strUILTraceId,
                                               "Exception while processing enable propagation command",
                                               0, e );
      }
      finally {
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.METHOD_ENTRY,
                                               strUILTraceId,
                                               "End processing enable propagation command" );
      }
    }

    // Summary:
    //   Disable Queue propagation command
    //
    // Parameters:
    //   sender:
    //     The command.
    //
    //   args:
    //     The command arguments.
    private void OnDisableQueuePropagation ( object sender, OracleVSGCmdExecArgs args ) {
      // The flow matches OnEnableQueuePropagation, but uses GetDisableSQL and DisablePropagation
      // and different error routing.
      string strUILTraceId = "OracleQueuePropagationCommandHandler.OnDisableQueue";
      OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.METHOD_ENTRY,
                                             strUILTraceId,
                                             "Begin processing disable propagation command" );

      OracleCommandArguments ocmargs = args.Args[0] as OracleCommandArguments;
      Microsoft.VisualStudio.Data.DataViewHierarchyAccessor accessor = DataViewHierarchyAccessor;
      OracleConnectionSupport cs = accessor.Connection.ConnectionSupport as OracleConnectionSupport;

      int propagationNodeId = ocmargs.m_vItemID;

      try {
        OracleProviderUtilities.DisplayStatementTracing ( cs.UILConnection.Name );

        string strPropName = accessor.GetObjectProperty ( propagationNodeId,
                                                          "Name" ) as string;
        string strQueueName = accessor.GetObjectProperty ( propagationNodeId,
                                                           "QueueName" ) as string;
        string strQueueOwner = accessor.GetObjectProperty ( propagationNodeId,
                                                            "Owner" ) as string;

        OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx ( strQueueOwner );
        M.Queue queue = connCtx.GetQueue ( strQueueName, strQueueOwner );
        if ( null == queue || M.ObjectState.NotInDatabase == queue.State ) {
          HandleObjectNotFound ( propagationNodeId );
          return;
        }

        // This inner catch takes every exception, library errors included, so the outer
        // OmoException catch applies only to failures before this block or during the expand and
        // refresh.
        try {
          // initial omo queue object
          if ( !queue.IsInitialized ) {
            queue.Initialize ();
          }
          // The propagation is looked up with the same quoted-name key as in the enable handler.
          M.Propagation prop = queue.Propagations[M.Utils.AddQuotes ( strPropName ) as string];

          // got Propagation instance, execute disable propagation command
          if ( null != prop ) {
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( string.Format ( OracleSVCRes.GetString ( RESStr.MsgDisablingQueuePropagation ),
                                                                                 strPropName,
                                                                                 strQueueOwner + "." + strQueueName ) );
            if ( !prop.IsInitialized ) {
              prop.Initialize ();
            }

            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( prop.GetDisableSQL ( false,
                                                                                      OracleUILConn.AppendSchemaName ) );

            // The SQL preview above uses the same flags, so the output pane shows the statement
            // that this call executes.
            queue.DisablePropagation ( prop, OracleUILConn.AppendSchemaName );

            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( string.Format ( OracleSVCRes.GetString ( RESStr.MsgSuccess ),
                                                                                 0, 0 ) );
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter ();
          }
          else {
            // A queue that lacks the named propagation is reported as not found, and the refresh
            // is skipped.
            HandleObjectNotFound ( propagationNodeId );
            return;
          }
        }
        catch ( Exception e ) {
          // Unlike the enable handler, a missing-object error here is not separated out. It goes
          // to the error box like any other failure, and the refresh still follows.
          OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                                 strUILTraceId,
                                                 "Exception when processing disable command for propagation " + strPropName + " on " + strQueueOwner + "." + strQueueName,
                                                 0, e );
          ShowPropagationError ( e );
        }

        // The propagation node itself is expanded and refreshed, with true as the last argument of
        // the refresh, just as in the enable handler.
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem ( DataViewHierarchyAccessor.Hierarchy,
                                                                        (uint) propagationNodeId,
                                                                        Microsoft.VisualStudio.Shell.Interop.EXPANDFLAGS.EXPF_ExpandFolder );
        HierarchyRefreshNode ( DataViewHierarchyAccessor,
                               propagationNodeId, true );
      }
      catch ( M.OmoException e ) {
        // Only failures before the inner block, or in the expand and refresh, reach this catch.
        // Missing-object codes mark the node as not found.
        OracleSVCDbg.WriteLine ( e );
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                               strUILTraceId,
                                               "Queue no longer exists in the database",
                                               0,
                                               e );

        if ( ( OracleOmoErrors.OBJECT_DELETED == e.ErrorCode )
             || OracleDatabaseErrors.IsObjectNotExistsError ( e.ErrorCode ) ) {
          HandleObjectNotFound ( propagationNodeId );
        }
      }
      catch ( Exception e ) {
        OracleSVCDbg.WriteLine ( e );
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                               strUILTraceId,
                                               "Exception while processing disable propagation command",
                                               0, e );
      }
      finally {
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.METHOD_ENTRY,
                                               strUILTraceId,
                                               "End processing disable propagation command" );
      }
    }

    // Summary:
    //   Drop propagation command.
    //
    // Parameters:
    //   sender:
    //     The command.
    //
    //   args:
    //     The command arguments.
    private void OnDropPropagation ( object sender, OracleVSGCmdExecArgs args ) {
      // The drop handler signals cancellation to its caller by throwing, unlike the other three
      // handlers, which swallow their errors.
      string strUILTraceId = "OracleQueuePropagationCommandHandler.OnDropPropagation";
      OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.METHOD_ENTRY,
                                             strUILTraceId,
                                             "Begin processing drop propagation command" );
      // A single cancel exception is created lazily and reused, so the catch blocks can tell it
      // apart by reference and pass it on unchanged.
      System.Exception sysExcCancel = null;

      OracleCommandArguments ocmargs = args.Args[0] as OracleCommandArguments;
      Microsoft.VisualStudio.Data.DataViewHierarchyAccessor accessor = DataViewHierarchyAccessor;
      OracleConnectionSupport cs = accessor.Connection.ConnectionSupport as OracleConnectionSupport;

      int propagationNodeId = ocmargs.m_vItemID;

      try {
        OracleProviderUtilities.DisplayStatementTracing ( cs.UILConnection.Name );

        string strPropName = accessor.GetObjectProperty ( propagationNodeId,
                                                          "Name" ) as string;
        string strQueueName = accessor.GetObjectProperty ( propagationNodeId,
                                                           "QueueName" ) as string;
        string strQueueOwner = accessor.GetObjectProperty ( propagationNodeId,
                                                            "Owner" ) as string;

        OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx ( strQueueOwner );
        M.Queue queue = connCtx.GetQueue ( strQueueName, strQueueOwner );

        // The queue node id is the parent of the propagation node's parent. It is read before the
        // propagation is dropped, and the drop path uses it for the refresh afterwards.
        int queueNodeId = (int) accessor.GetProperty ( (int) accessor.GetProperty ( propagationNodeId, (int) Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent ),
                                                       (int) Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent );

        // As in the other handlers, a missing queue returns without asking for confirmation and
        // without throwing the cancel exception.
        if ( null == queue || M.ObjectState.NotInDatabase == queue.State ) {
          HandleObjectNotFound ( propagationNodeId );
          return;
        }
        try {
          // initial omo queue object
          if ( !queue.IsInitialized ) {
            queue.Initialize ();
          }
          // The confirmation box defaults to No, and any answer other than Yes counts as a cancel.
          // The queue is already initialized before the box appears.
          bool bCancel = OracleProviderUtilities.
                         VSGPkg.ShowMessageBox ( OracleUILGlobal.UILContext.MessageBoxTitle,
                                                 string.Format ( OracleSVCRes.GetString ( RESStr.MsgDropPropagation ),
                                                                 strPropName,
                                                                 strQueueOwner + "." + strQueueName ),
                                                 0,
                                                 OracleVSGMsgBoxBtns.YesNo,
                                                 OracleVSGMsgBoxBtn.No,
                                                 OracleVSGMsgBoxIcon.Warning ) != OracleVSGMsgBoxBtn.Yes;

          // if don't want to drop queue, return now
          if ( true == bCancel ) {
            // On cancel, the handler sets args.Cancel and throws the shared exception. Both catch
            // blocks below see that it is the same object and rethrow it untouched.
            args.Cancel = true;
            if ( null == sysExcCancel ) {
              // The exception is built from the fixed HRESULT value through Marshal, and the same
              // value is used at every throw site in this method.
              sysExcCancel = System.Runtime.InteropServices.Marshal.GetExceptionForHR ( -2147217842 );
            }
            throw sysExcCancel;
          }

          // The lookup happens only after the user confirms, so a propagation that has gone
          // missing is reported after the prompt, not before it.
          M.Propagation prop = queue.Propagations[M.Utils.AddQuotes ( strPropName ) as string];
          if ( null != prop ) {
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( string.Format ( OracleSVCRes.GetString ( RESStr.MsgDropingQueuePropagation ),
                                                                                 strPropName,
                                                                                 strQueueOwner + "." + strQueueName ) );
            if ( !prop.IsInitialized ) {
              prop.Initialize ();
            }

            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( prop.GetDropSQL ( false,
                                                                                   OracleUILConn.AppendSchemaName ) );

            // The SQL preview is written before this call, so the statement still appears in the
            // output pane if the removal fails.
            queue.RemovePropagation ( prop , OracleUILConn.AppendSchemaName );

            // refersh hierarchy if queue node exist
            if ( -1 != queueNodeId ) {
              // The node of the dropped propagation is not refreshed; the queue node is expanded
              // and refreshed instead, with false as the last argument, and only when its id is
              // not -1.
              OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem ( DataViewHierarchyAccessor.Hierarchy,
                                                                              (uint) queueNodeId,
                                                                              Microsoft.VisualStudio.Shell.Interop.EXPANDFLAGS.EXPF_ExpandFolder );
              HierarchyRefreshNode ( DataViewHierarchyAccessor,
                                      queueNodeId, false );
            }

            // Success is reported only after both the removal and the optional refresh finish
            // without throwing.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( string.Format ( OracleSVCRes.GetString ( RESStr.MsgSuccess ),
                                                                                 0, 0 ) );
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter ();
          }
          else {
            HandleObjectNotFound ( propagationNodeId );
            return;
          }
        }
        catch ( Exception e ) {
          // The cancel exception must leave this block unchanged; otherwise a user's No answer
          // would be shown as a propagation error.
          if ( e == sysExcCancel ) {
            throw e;
          }

          OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                                 strUILTraceId,
                                                 "Exception when processing droping command for propagation " + strPropName + " on " + strQueueOwner + "." + strQueueName,
                                                 0, e );
          // A real failure is shown to the user first and then turned into the cancel exception,
          // but unlike the No answer, args.Cancel is not set here.
          ShowPropagationError ( e );
          if ( null == sysExcCancel ) {
            sysExcCancel = System.Runtime.InteropServices.Marshal.GetExceptionForHR ( -2147217842 );
          }
          throw sysExcCancel;
        }
      }
      catch ( M.OmoException e ) {
        // Library errors from inside the inner block never reach this catch, because that block
        // turns them into the cancel exception. Only earlier failures land here, and they are not
        // rethrown.
        OracleSVCDbg.WriteLine ( e );
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                               strUILTraceId,
                                               "Queue no longer exists in the database",
                                               0,
                                               e );

        if ( ( OracleOmoErrors.OBJECT_DELETED == e.ErrorCode )
             || OracleDatabaseErrors.IsObjectNotExistsError ( e.ErrorCode ) ) {
          HandleObjectNotFound ( propagationNodeId );
        }
      }
      catch ( Exception e ) {
        // The cancel exception does not derive from the library's exception type, so it skips the
        // catch above and is passed on from here.
        if ( e == sysExcCancel ) {
          throw e;
        }

        OracleSVCDbg.WriteLine ( e );
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.EXCEPTION,
                                               strUILTraceId,
                                               "Exception while processing droping propagation command",
                                               0, e );
        // Other failures outside the inner block are logged and then also rethrown as the shared
        // cancel exception.
        if ( null == sysExcCancel ) {
          sysExcCancel = System.Runtime.InteropServices.Marshal.GetExceptionForHR ( -2147217842 );
        }
        throw sysExcCancel;
      }
      finally {
        // The end entry is logged even when a cancel exception is leaving the method.
        OracleUILGlobal.WriteToVsActivityLog ( OracleVSTraceMsgType.METHOD_ENTRY,
                                               strUILTraceId,
                                               "End processing droping propagation command" );
      }
    }

    // Summary:
    //   Shows a failed propagation command's error in a message box and in the output pane.
    //   The error text is prepared once and used in both.
    private static void ShowPropagationError ( Exception e ) {
      // The error text is prepared from both the message and the exception itself, and the same
      // string then goes to the box and the pane.
      string strErrMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages ( e.Message, e );

      OracleProviderUtilities.VSGPkg.ShowMessageBox ( OracleUILGlobal.UILContext.MessageBoxTitle,
                                                      strErrMsg,
                                                      0,
                                                      OracleVSGMsgBoxBtns.Ok,
                                                      OracleVSGMsgBoxBtn.Ok,
                                                      OracleVSGMsgBoxIcon.NoIcon );

      // The failure line is formatted with the arguments 1 and 0, where the success path uses 0
      // and 0. The prepared error text follows it, then the footer closes the output block.
      OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( string.Format ( OracleSVCRes.GetString ( RESStr.MsgFailed ), 1, 0 ) );
      OracleUILGlobal.VSGOutputWindowPane.DisplayMessage ( strErrMsg );
      OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter ();
    }
  }
}
