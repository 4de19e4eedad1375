/*
 * Runs the context-menu commands for a single database function node in a data view hierarchy:
 * edit, run, run or step into under the debugger, compile normally or for debug, generate a create
 * script, and drop. Each handler follows the same path: it reads the node's Name and Owner from
 * the hierarchy, gets a connection context for that schema, and looks up the function object. If
 * the lookup fails, the handler calls HandleObjectNotFound; otherwise it initializes the object
 * before using it. All handlers share the base class's DataViewHierarchyAccessor and its command
 * table. An OmoException that reports a deleted or missing object is also routed to
 * HandleObjectNotFound.
 */
using System;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.Win32;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;
using OLEDBkind = System.Data.OleDb.OleDbSchemaGuid;
using System.Data;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

using SchemaNP = System.Data.DataTableReader;
using Globalization = System.Globalization;
using Microsoft.VisualStudio.Data;


namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Command handler for function nodes; the shared helpers it calls (HandleObjectNotFound,
  /// HierarchyCompileNodeRefresh, HierarchyRefreshNode, OnObjectDeletedPromptUser) and the
  /// m_vCommands table come from OracleBaseCommandHandler.
  /// </summary>
  internal class OracleFunctionCommandHandler : OracleBaseCommandHandler
  {
    public OracleFunctionCommandHandler()
    {
    }

    /// <summary>
    /// Registers every command this node answers to, keyed in m_vCommands by its command-set guid
    /// and id pair, so a later exec for that pair fires the attached handler.
    /// </summary>
    protected override void InitializeCommands()
    {
      // One variable is reused for each registration; each command object is new, so reassigning
      // it does not affect commands already stored in the table.
      OracleVSGCmd cmd;

      // Every command here is marked on, visible and enabled, so none of them depends on a
      // query-status check to appear in the menu.
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidEdit);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnEdit);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidEdit), cmd);

      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidRun);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnRun);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidRun), cmd);

      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidRunDebug);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnRunDebug);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidRunDebug), cmd);

      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidOracleStepInto);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnStepInto);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidOracleStepInto), cmd);

      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCompile);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnCompile);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCompile), cmd);

      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCompileDebug);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnCompileDebug);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCompileDebug), cmd);

      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCreateScript);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript), cmd);

      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCreateScript2Project);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(this.OnGenerateCreateScriptToProject);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript2Project), cmd);

      // Delete is keyed under the standard VS97 command set rather than the package's own set, so
      // the shell's built-in Delete command on this node is routed to OnDrop.
      cmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, (uint)OracleEXTVs.cmdidDelete);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
      this.m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, (int)OracleEXTVs.cmdidDelete), cmd);

      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidPrivileges);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidPrivileges), cmd);

      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidLaunchQuery);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
      this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), cmd);
    }

    /// <summary>
    /// Opens the function in a PL/SQL document window and hooks save and compile events back to the
    /// hierarchy node, so the node can be updated after the editor saves or compiles.
    /// </summary>
    private void OnEdit(object sender, OracleVSGCmdExecArgs args)
    {
      string strFctName = "OracleFunctionCommandHandler.OnEdit";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strFctName, "Begin launching PL/SQL editor for function object");

      // The first argument must be an OracleCommandArguments; these reads sit outside the try, so
      // a wrong argument type surfaces as an exception from the handler itself rather than being
      // logged.
      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor DataViewHierarchyAccessor = this.DataViewHierarchyAccessor;
      OracleConnectionSupport omoConnectionSupport = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = cmdArgs.m_vItemID;

      try
      {
        string objectName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
        string schemaName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
        // The connection context is chosen per schema, so a function owned by another user is read
        // through that owner's context.
        OracleUILConnCtx connCtx = omoConnectionSupport.GetOracleUILConnectionCtx(schemaName);
        OracleProviderUtilities.DisplayStatementTracing(omoConnectionSupport.UILConnection.Name);
        Oracle.Management.Omo.Function omoFunction = connCtx.GetFunction(objectName, schemaName);
        // A null result and a NotInDatabase state are treated alike: the object is gone, so the
        // stale node is handled instead of opening an editor.
        if (omoFunction == null || omoFunction.State == ObjectState.NotInDatabase)
        {
          this.HandleObjectNotFound(itemId);
        }
        else
        {
          // Initialize loads the object's details on first use; an already initialized object is
          // not reloaded here.
          if (!omoFunction.IsInitialized)
            omoFunction.Initialize();
          // Stores the paths of the parent node and of the node itself as strings, so the event
          // handlers can find the node again even if its item id changes later.
          string projectItemName = OracleEventCommandHandler.GetNodePath(DataViewHierarchyAccessor, (int)DataViewHierarchyAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent));
          string nodeName = OracleEventCommandHandler.GetNodePath(DataViewHierarchyAccessor, itemId);

          OracleRefreshObjectEventCommandHandler refreshHandler = new OracleRefreshObjectEventCommandHandler(DataViewHierarchyAccessor, projectItemName, nodeName);
          // A null window means nothing was opened, so no save or compile handlers are attached in
          // that case.
          OracleUILMethodDoc cw = OracleUILMethodDoc.LaunchDocWindow(omoFunction, connCtx, null, false, false, refreshHandler);
          if (cw != null)
          {
            OracleSaveObjectEventCommandHandler saveHandler = new OracleSaveObjectEventCommandHandler(DataViewHierarchyAccessor, projectItemName, nodeName);
            // The save and compile handlers get the same window and the same argument, so both
            // watch the document that was just launched.
            saveHandler.AttachEventHandler(cw, 40);

            OracleCompileObjectEventCommandHandler compileHandler = new OracleCompileObjectEventCommandHandler(DataViewHierarchyAccessor, projectItemName, nodeName);
            compileHandler.AttachEventHandler(cw, 40);
          }
        }
      }
      catch (OmoException ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Function object no longer exists in the database", 0, ex);
        if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode)
          this.HandleObjectNotFound(itemId);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Exception when launching PL/SQL editor for function object", 0, ex);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strFctName, "End launching PL/SQL editor for function object");
      }
    }

    /// <summary>
    /// Entry and exit are logged here, around the shared CompileNode, which logs only on
    /// exceptions.
    /// </summary>
    internal override void OnCompile(object sender, OracleVSGCmdExecArgs args)
    {
      string strFctName = "OracleFunctionCommandHandler.OnCompile";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strFctName, "Begin compile function object");

      this.CompileNode(sender, args, OracleVSPLSCompileType.Compile);

      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strFctName, "End compile function object");
    }

    /// <summary>
    /// Same as OnCompile but passes CompileDebug, so the function is recompiled with debug
    /// information.
    /// </summary>
    internal override void OnCompileDebug(object sender, OracleVSGCmdExecArgs args)
    {
      string strFctName = "OracleFunctionCommandHandler.OnCompileDebug";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strFctName, "Begin compile debug function object");

      this.CompileNode(sender, args, OracleVSPLSCompileType.CompileDebug);

      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strFctName, "End compile debug function object");
    }

    /// <summary>
    /// Shared by both compile commands. It looks the function up, compiles it with the given type,
    /// and refreshes the hierarchy node only when the compile reports success.
    /// </summary>
    private void CompileNode(object sender, OracleVSGCmdExecArgs args, OracleVSPLSCompileType compileType)
    {
      string strFctName = "OracleFunctionCommandHandler.CompileNode";

      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor DataViewHierarchyAccessor = this.DataViewHierarchyAccessor;
      // Reads through base.DataViewHierarchyAccessor, which is the same property copied into the
      // local on the previous line.
      OracleConnectionSupport omoConnectionSupport = base.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = cmdArgs.m_vItemID;

      try
      {
        string objectName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
        string schemaName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
        OracleUILConnCtx connCtx = omoConnectionSupport.GetOracleUILConnectionCtx(schemaName);
        OracleProviderUtilities.DisplayStatementTracing(omoConnectionSupport.UILConnection.Name);
        Oracle.Management.Omo.Function omoFunction = connCtx.GetFunction(objectName, schemaName);
        if (omoFunction == null || omoFunction.State == ObjectState.NotInDatabase)
        {
          this.HandleObjectNotFound(itemId);
        }
        else
        {
          if (!omoFunction.IsInitialized)
            omoFunction.Initialize();

          // itemId is passed by ref because refreshing the node can give it a new id. A false
          // return, meaning the compile did not succeed, leaves the hierarchy as it is.
          if (OracleUILMethodDoc.CompileNode(connCtx, omoFunction, compileType, null))
            HierarchyCompileNodeRefresh(DataViewHierarchyAccessor, ref itemId, false);
        }
      }
      catch (OmoException ex)
      {
        // Either a deleted-object code or a database "object does not exist" code prunes the node;
        // any other code is only logged.
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Function object no longer exists in the database", 0, ex);
        if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
          this.HandleObjectNotFound(itemId);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Exception when compiling function object", 0, ex);
      }
    }

    /// <summary>
    /// Opens the run dialog for the function so the user can supply arguments and execute it on the
    /// owner's connection.
    /// </summary>
    private void OnRun(object sender, OracleVSGCmdExecArgs args)
    {
      string strFctName = "OracleFunctionCommandHandler.OnRun";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strFctName, "Begin executing function");

      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor DataViewHierarchyAccessor = this.DataViewHierarchyAccessor;
      OracleConnectionSupport omoConnectionSupport = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = cmdArgs.m_vItemID;

      try
      {
        // Statement tracing is turned on before the property reads here, unlike in OnEdit, but the
        // lookups that follow are the same.
        OracleProviderUtilities.DisplayStatementTracing(omoConnectionSupport.UILConnection.Name);
        string objectName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
        string schemaName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
        OracleUILConnCtx connCtx = omoConnectionSupport.GetOracleUILConnectionCtx(schemaName);
        Oracle.Management.Omo.Function omoFunction = connCtx.GetFunction(objectName, schemaName);
        // Besides pruning the node, writes an error line naming schema.function so the failed run
        // can be traced in the activity log.
        if (omoFunction == null || omoFunction.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strFctName,
            String.Format("Error - Cannot run function: {0}.{1}. Function object does not exist in the database", schemaName, objectName));
          this.HandleObjectNotFound(itemId);
        }
        else
        {
          if (!omoFunction.IsInitialized)
            omoFunction.Initialize();

          // The dialog gets the function object and the connection from the schema-specific
          // context, so the run uses the same session that looked up the object.
          OracleUILRunDialog odlg = new OracleUILRunDialog(omoFunction, connCtx.UILConn);
          odlg.Run();
        }
      }
      catch (OmoException ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Function object no longer exists in the database", 0, ex);
        if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||  OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
          this.HandleObjectNotFound(itemId);
      }
      catch (Exception ex)
      {
        // A user cancel is not an error: the command is marked cancelled and the method returns
        // without a message box, while the finally block still logs the exit.
        if ((ex is OracleIntEx) && ((OracleIntEx)ex).ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
          return;
        }

        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Exception when executing function", 0, ex);

        // Any other failure is shown to the user with the exception's message, as well as logged.
        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
              0u, OracleVSGMsgBoxBtns.Ok,  OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strFctName, "End executing function");
      }
    }

    /// <summary>
    /// Starts the debugger on the function in run mode. If the function is not compiled for debug,
    /// it gives the save/recompile prompt a chance to do that first and keeps the hierarchy node in
    /// step.
    /// </summary>
    private void OnRunDebug(object sender, OracleVSGCmdExecArgs args)
    {
      string strFctName = "OracleFunctionCommandHandler.OnRunDebug";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strFctName, "Begin executing function in debugging mode");

      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor DataViewHierarchyAccessor = this.DataViewHierarchyAccessor;
      OracleConnectionSupport omoConnectionSupport = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = cmdArgs.m_vItemID;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(omoConnectionSupport.UILConnection.Name);
        string objectName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
        string schemaName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
        OracleUILConnCtx connCtx = omoConnectionSupport.GetOracleUILConnectionCtx(schemaName);
        Oracle.Management.Omo.Function omoFunction = connCtx.GetFunction(objectName, schemaName);
        if (omoFunction == null || omoFunction.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strFctName,
            String.Format("Error - Cannot run function: {0}.{1} in debugging mode. Function object does not exist in the database", schemaName, objectName));
          this.HandleObjectNotFound(itemId);
        }
        else
        {
          // A debug session already in progress makes this a silent no-op; the finally block still
          // writes the exit log entry.
          if(OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
            return;

          if (!omoFunction.IsInitialized)
            omoFunction.Initialize();

        // Debug-compile state is captured before the prompt, because the prompt may recompile the
        // function and change IsCompiledWithDebug.
        bool bIsNotCompiledWithDebug = !omoFunction.IsCompiledWithDebug;
        string projectItemName = null;

        // The node path is saved only when the running Visual Studio version is VSVersion8;
        // otherwise projectItemName stays null and the original itemId is kept.
        if (bIsNotCompiledWithDebug)
        {
          //When we recompile debug, the ItemId for this objecct node changes!
          //we will save the item name strings to locate later.
          if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
            projectItemName = OracleEventCommandHandler.GetNodePath(DataViewHierarchyAccessor, itemId);
        }

        // The debugger is started only when this prompt returns true; a false return ends the
        // command without debugging.
        if (OracleUILMethodDoc.PromptForSaveDuringDebug(omoFunction, connCtx))
        {
          // run required recompilation while we're inside the doc proccessing
          if (bIsNotCompiledWithDebug)
          {
            // Re-reading the flag after the prompt tells whether a debug recompile actually
            // happened. For example, false before and true now means the node must be relocated
            // and refreshed.
            if (omoFunction.IsCompiledWithDebug)
            {
              // With a saved path, the possibly changed item id is looked up again by path before
              // any node property is read.
              if (projectItemName != null)
              {
                //Locate the line node for this item. It will be selected later by
                //the run dialog code.
                itemId = DataViewHierarchyAccessor.GetItemIdFromNodePath(projectItemName);
              }

              //Not yet...
              if (!(bool)DataViewHierarchyAccessor.GetObjectProperty(itemId, "IsCompiledWithDebug"))
              {
                //call the hierarchy saver, which will update the line node and re-select. 
                //We will locate the lines by item id navigation path, which must be unique.
                HierarchyCompileNodeRefresh(DataViewHierarchyAccessor, ref itemId, false);
              }
            }
          }
          // Debugging starts in RunDebug mode for a function type, naming the object by schema and
          // name rather than by hierarchy node.
          OracleProviderUtilities.StartDebuggerForDirDbg(omoConnectionSupport, connCtx, OracleVSGDebugType.FunctionType, OracleVSGDirectDebugMode.RunDebug, schemaName, objectName);
        }
        }
      }
      catch (OmoException ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Function object no longer exists in the database", 0, ex);
        if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
          this.HandleObjectNotFound(itemId);
      }
      catch (Exception ex)
      {
        // As in OnRun, a user cancel only marks the command cancelled and returns.
        if ((ex is OracleIntEx) && ((OracleIntEx)ex).ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
          return;
        }

        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Exception when executing function in debugging mode");

        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
              0u, OracleVSGMsgBoxBtns.Ok,  OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strFctName, "End executing function in debugging mode");
      }
    }

    /// <summary>
    /// Mirrors OnRunDebug step for step, differing only in the log text and in starting the
    /// debugger in StepInto mode, which stops at the function's first line.
    /// </summary>
    private void OnStepInto(object sender, OracleVSGCmdExecArgs args)
    {
      string strFctName = "OracleFunctionCommandHandler.OnStepInto";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strFctName, "Begin step into function in debugging mode");

      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor DataViewHierarchyAccessor = this.DataViewHierarchyAccessor;
      OracleConnectionSupport omoConnectionSupport = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = cmdArgs.m_vItemID;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(omoConnectionSupport.UILConnection.Name);
        string objectName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
        string schemaName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
        OracleUILConnCtx connCtx = omoConnectionSupport.GetOracleUILConnectionCtx(schemaName);
        Oracle.Management.Omo.Function omoFunction = connCtx.GetFunction(objectName, schemaName);
        if (omoFunction == null || omoFunction.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strFctName,
            String.Format("Error - Cannot step into function: {0}.{1}. Function object does not exist in the database", schemaName, objectName));
          this.HandleObjectNotFound(itemId);
        }
        else
        {
          // Returns without action while a debug session is already running.
          if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
            return;

          if (!omoFunction.IsInitialized)
            omoFunction.Initialize();

          // Captured before the prompt so a recompile performed inside it can be detected
          // afterwards.
          bool bIsNotCompiledWithDebug = !omoFunction.IsCompiledWithDebug;
          string projectItemName = null;

          if (bIsNotCompiledWithDebug)
          {
            //When we recompile debug, the ItemId for this objecct node changes!
            //we will save the item name strings to locate later.
            if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
              projectItemName = OracleEventCommandHandler.GetNodePath(DataViewHierarchyAccessor, itemId);
          }

          // Only a true result from the save prompt lets the step-into debug session start.
          if (OracleUILMethodDoc.PromptForSaveDuringDebug(omoFunction, connCtx))
          {
            // run required recompilation while we're inside the doc proccessing
            if (bIsNotCompiledWithDebug)
            {
              // A changed flag means the prompt recompiled with debug, so the node's item id may
              // be new and its displayed state stale.
              if (omoFunction.IsCompiledWithDebug)
              {
                if (projectItemName != null)
                {
                  //Locate the line node for this item. It will be selected later by
                  //the run dialog code or the step into sequence.
                  itemId = DataViewHierarchyAccessor.GetItemIdFromNodePath(projectItemName);
                }

                //Not yet...
                if (!(bool)DataViewHierarchyAccessor.GetObjectProperty(itemId, "IsCompiledWithDebug"))
                {
                  //call the hierarchy saver, which will update the line node and re-select. 
                  //We will locate the lines by item id navigation path, which must be unique.
                  HierarchyCompileNodeRefresh(DataViewHierarchyAccessor, ref itemId, false);
                }
              }
            }
            // Same call as in OnRunDebug except for the StepInto mode.
            OracleProviderUtilities.StartDebuggerForDirDbg(omoConnectionSupport, connCtx, OracleVSGDebugType.FunctionType, OracleVSGDirectDebugMode.StepInto, schemaName, objectName);
          }
        }
      }
      catch (OmoException ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Function object no longer exists in the database", 0, ex);
        if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
          this.HandleObjectNotFound(itemId);
      }
      catch (Exception ex)
      {
        if ((ex is OracleIntEx) && ((OracleIntEx)ex).ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
          return;
        }

        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Exception when step into function in debugging mode", 0, ex);

        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
              0u, OracleVSGMsgBoxBtns.Ok,  OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strFctName, "End step into function in debugging mode");
      }
    }

    /// <summary>
    /// Reloads the function from the database, refreshes its hierarchy node, then opens the
    /// generate-SQL dialog for that single object.
    /// </summary>
    internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
    {
      string strFctName = "OracleFunctionCommandHandler.OnGenerateCreateScript";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strFctName, "Begin Generating Create Script for function object");

      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor DataViewHierarchyAccessor = this.DataViewHierarchyAccessor;
      OracleConnectionSupport omoConnectionSupport = base.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = cmdArgs.m_vItemID;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(omoConnectionSupport.UILConnection.Name);
        string objectName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
        string schemaName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
        OracleUILConnCtx connCtx = omoConnectionSupport.GetOracleUILConnectionCtx(schemaName);
        Oracle.Management.Omo.Function omoFunction = connCtx.GetFunction(objectName, schemaName);
        if (omoFunction == null || omoFunction.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strFctName,
            String.Format("Error - Cannot generate create script for function object: {0}.{1}. Function object does not exist in the database", schemaName, objectName));
          this.HandleObjectNotFound(itemId);
        }
        else
        {
          if (!omoFunction.IsInitialized)
            omoFunction.Initialize();

          // Refresh runs even on a freshly initialized object, so the script is built from the
          // database's current definition rather than from any cached state.
          omoFunction.Refresh();
          // The node is refreshed by its current itemId, passed by value here, so the hierarchy
          // shows the reloaded state before the dialog opens.
          HierarchyRefreshNode(DataViewHierarchyAccessor, itemId, false);

          //Bring up the generate dialog.
          OracleUILGenerateSqlDialog gdg = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { omoFunction });
          // The dialog receives a one-element array, so the script covers only this function.
          gdg.Run();
        }
      }
      catch (OmoException ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Function object no longer exists in the database", 0, ex);
        if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
          this.HandleObjectNotFound(itemId);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strFctName, "Exception when Generating Create Script for function object", 0, ex);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strFctName, "EndGenerating Create Script for function object");
      }
    }

    /// <summary>
    /// Prepares a drop: looks up the function and lets the shared prompt confirm the drop or handle
    /// a missing object, returning that prompt's answer.
    /// </summary>
    protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename,
      OracleUILConnCtx connCtx, out Oracle.Management.Omo.OmoObject omoObject, out bool bCanForceDrop)
    {
      // Out parameters are set first so they have defined values whatever happens later;
      // force-drop is never offered for functions.
      omoObject = null;
      bCanForceDrop = false;

      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
      omoObject = connCtx.GetFunction(objectName, schemaName);

      // Passes TypeOfDatabaseObject.Function and false, so the shared prompt treats this as a
      // function drop; omoObject may still be null if the lookup found nothing.
      return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, TypeOfDatabaseObject.Function, false);
    }

    /// <summary>
    /// Drop the object, given the object, the user ctx and VSNode item id.
    /// </summary>
    protected override void OnDropData(Oracle.Management.Omo.OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
    {
      // Without an object there is nothing to drop, and the base cleanup is skipped as well.
      if (omoObject == null)
        return;

      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
      // The object is expected to be a Function, as looked up in OnPreDropData.
      Oracle.Management.Omo.Function omoFunction = omoObject as Oracle.Management.Omo.Function;

      // When only cleanup is requested, the database drop is skipped and just the base cleanup
      // runs.
      if (!justDoTheCleanUp)
      {
        // Unlike the other handlers, this one calls Initialize unconditionally, so the drop SQL is
        // built from loaded details.
        omoFunction.Initialize();
        // The drop statement is echoed to the output pane before it executes, so it appears there
        // even if the drop then fails.
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoFunction.GetDropSQL(OracleUILConn.AppendSchemaName));
        omoFunction.Drop(OracleUILConn.AppendSchemaName);
      }

      omoFunction = null;
      // The base class receives the original omoObject reference; clearing the local variable on
      // the line above does not affect it.
      base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
    }
  }
}
