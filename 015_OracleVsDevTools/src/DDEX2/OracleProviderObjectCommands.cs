/*
 * Registers the stored-procedure commands of the data explorer menu and carries them out, and
 * trims the column browse object's properties by database version. Initialize maps each command ID
 * to a builder delegate; when a command is built, the delegate wraps one of the private handlers.
 * Each handler follows the same path: it resolves the Oracle connection support from the explorer
 * connection, reads owner and name from the node identifier, and refreshes the node. It then
 * fetches the StoredProcedure, bails out through HandleObjectNotFound if it is gone, and
 * initializes it before editing, compiling, running or debugging it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>Procedure commands</summary>
    internal class OracleProviderProcedureCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Shared instance created once when the type is first used; Instance hides the base class
        /// member of the same name, so callers reaching it through this type get this handler.
        /// </summary>
        private static OracleProviderProcedureCommandHandler m_vInstance = new OracleProviderProcedureCommandHandler();
        public static new OracleProviderProcedureCommandHandler Instance { get { return m_vInstance; } }

        public OracleProviderProcedureCommandHandler()
        { }

        /// <summary>
        /// Initialize the commands
        /// </summary>
        public override void Initialize()
        {
            // A fresh dictionary is made on every call, so calling Initialize again rebuilds the
            // map from scratch instead of throwing from Add on keys already present; within this
            // method the six IDs (3, 33, 60, 67, 35, 61) are distinct.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            // Command 3 opens the editor; each builder delegate receives the item ID, hierarchy
            // and command ID and binds them to the handler method in a new
            // OracleProviderViewMenuCommand.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 3), new OracleProviderViewMenuCommandBuilderDelegate(
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnEdit));
                }
            ));

            // Command 33 runs the procedure through OnRun, built directly with no version wrapper.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 33), new OracleProviderViewMenuCommandBuilderDelegate(
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnRun));
                }
            ));

            // Command 60 (step into) is not registered with its own delegate: it is wrapped in
            // OracleProviderViewCommandVersionBuilder with the version string "9.2.0.0.0", and
            // that builder's CreateViewMenuCommand becomes the registered delegate.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 60), new OracleProviderViewMenuCommandBuilderDelegate(
                new OracleProviderViewCommandVersionBuilder(new OracleProviderViewMenuCommandBuilderDelegate(
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnStepInto));
                }), "9.2.0.0.0", null).CreateViewMenuCommand));

            // Command 67 runs under the debugger and goes through the same version builder and
            // version string as command 60.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 67), new OracleProviderViewMenuCommandBuilderDelegate(
                new OracleProviderViewCommandVersionBuilder(new OracleProviderViewMenuCommandBuilderDelegate(
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnRunDebug));
                }), "9.2.0.0.0", null).CreateViewMenuCommand));

            // Command 35 compiles normally and, like commands 3 and 33, has no version wrapper.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35), new OracleProviderViewMenuCommandBuilderDelegate(
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnCompile));
                }
            ));

            // Command 61 compiles for debug and is wrapped with the version builder, as the other
            // debug commands are.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61), new OracleProviderViewMenuCommandBuilderDelegate(
                new OracleProviderViewCommandVersionBuilder(new OracleProviderViewMenuCommandBuilderDelegate(
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                    {
                        return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                            command, new OracleProviderCommandHandler(OnCompileDebug));
                }), "9.2.0.0.0", null).CreateViewMenuCommand));
        }

        /// <summary>
        /// Event handler for launching PL/SQL editor for stored procedure object
        /// </summary>
        /// <param name="command"></param>
        private void OnEdit(OracleProviderViewMenuCommand command)
        {
            // The source tag identifies this method in every activity log entry it writes,
            // including the exit entry in finally.
            String SOURCE = "OracleProcedureCommandHandler.OnEdit";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, SOURCE, "Begin launching PL/SQL editor for Procedure object", 0, null);

                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                // The `as` cast gives null if the service is of another type; the dereference on
                // the next line would then throw into the general catch, which only logs.
                OracleProviderConnectionSupport oConnSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);

                // The node is looked up from the command's item ID; its identifier holds the
                // procedure name at index 0 and the owner at index 1.
                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);
                IVsDataObjectIdentifier id = node.Object.Identifier;
                string owner = id[1] as string;
                string procedureName = id[0] as string;
                // Identifier and type name are read before the refresh so the not-found path
                // receives the values the node had when the command was invoked.
                string originalNodeType = node.Object.Type.Name;

                // REfresh the node object
                node.Refresh(true);

                // The connection context is requested with the procedure name, and that same
                // context is later handed to the editor window and the event handlers.
                OracleUILConnCtx oUILConnCtx = oConnSupport.GetOracleUILConnectionCtx(procedureName);
                StoredProcedure procedure = oUILConnCtx.GetStoredProcedure(owner, procedureName);
                // A null result and a procedure whose state is NotInDatabase are both treated as
                // deleted; the finally block still writes the exit log after this early return.
                if (procedure == null || procedure.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, id, originalNodeType);
                    return;
                }

                // Initialization is done only once per procedure object, so a procedure that
                // another command has already loaded is not loaded again.
                if (!procedure.IsInitialized)
                    procedure.Initialize();

                // Both full names are captured here, before the window opens, and passed to the
                // refresh, save and compile handlers so they can find the explorer node later.
                string parentNodeFullName = node.Parent.FullName;
                string nodeFullName = node.FullName;
                OracleProviderRefreshObjectEventCommandHandler refreshHandler = new OracleProviderRefreshObjectEventCommandHandler(
                    explorerConn, parentNodeFullName, nodeFullName);               

                // The refresh handler goes into the window launch itself, while the save and
                // compile handlers can only be attached once a document object comes back.
                OracleUILMethodDoc oUILDoc = OracleUILMethodDoc.LaunchDocWindow(procedure, oUILConnCtx, null, false, false, refreshHandler);

                // A null document means no window was produced, so the save and compile handlers
                // are skipped.
                if (oUILDoc != null)
                {
                    OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(explorerConn, parentNodeFullName, nodeFullName);
                    saveHandler.AttachEventHandler(oUILDoc, 39);

                    OracleProviderCompileObjectEventCommandHandler compileHandler = new OracleProviderCompileObjectEventCommandHandler(explorerConn, parentNodeFullName, nodeFullName);
                    compileHandler.AttachEventHandler(oUILDoc, 39);
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE, "Procedure object no longer exists in the database", 0, omoEx);
                // In this method only the OBJECT_DELETED code removes the node, using the overload
                // that takes the item ID; any other Omo error is just logged.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception exc)
            {
                // Any other exception is written to the debug output and the activity log only;
                // nothing is shown to the user.
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE, "Exception when launching PL/SQL editor for Procedure object", 0, exc);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, SOURCE, "End launching PL/SQL editor for Procedure object", 0, null);
            }
        }

        /// <summary>
        /// Event handler for compiling stored procedure object
        /// </summary>
        /// <param name="command"></param>
        private void OnCompile(OracleProviderViewMenuCommand command)
        {
            // Log entries bracket the shared CompileNode work; CompileNode catches its own
            // exceptions, so in normal flow the exit entry follows the entry entry.
            String SOURCE = "OracleProviderProcedureCommandHandler.OnCompile";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, SOURCE, "Begin compile Procedure object", 0, null);
            this.CompileNode(command, OracleVSPLSCompileType.Compile);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, SOURCE, "End compile Procedure object", 0, null);
        }

        /// <summary>
        /// Event handler for compiling stored procedure object for debug
        /// </summary>
        /// <param name="command"></param>
        private void OnCompileDebug(OracleProviderViewMenuCommand command)
        {
            // Same as OnCompile, except it passes the CompileDebug compile type to CompileNode.
            String SOURCE = "OracleProviderProcedureCommandHandler.OnCompileDebug";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, SOURCE, "Begin compile debug Procedure object", 0, null);
            this.CompileNode(command, OracleVSPLSCompileType.CompileDebug);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, SOURCE, "End compile debug Procedure object", 0, null);
        }

        /// <summary>
        /// Shared body of both compile commands: it finds and checks the procedure the same way
        /// OnEdit does, then compiles with the given type. The node is refreshed only when
        /// OracleUILMethodDoc.CompileNode returns true, so a failed compile leaves the explorer
        /// display as it was.
        /// </summary>
        private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
        {
            // Unlike the handlers, this method has no entry or exit log; its callers write those
            // entries around it.
            String SOURCE = "OracleProviderProcedureCommandHandler.CompileNode";

            try
            {
                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport oConnSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);

                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);
                IVsDataObjectIdentifier id = node.Object.Identifier;
                string owner = id[1] as string;
                string procedureName = id[0] as string;
                // Captured before the refresh below for the not-found path, as in OnEdit.
                string originalNodeType = node.Object.Type.Name;

                // REfresh the node object
                node.Refresh(true);

                OracleUILConnCtx oUILConnCtx = oConnSupport.GetOracleUILConnectionCtx(procedureName);
                StoredProcedure procedure = oUILConnCtx.GetStoredProcedure(owner, procedureName);
                if (procedure == null || procedure.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, id, originalNodeType);
                    return;
                }

                // Compilation needs an initialized procedure object, so initialization is done
                // here if it has not happened yet.
                if (!procedure.IsInitialized)
                    procedure.Initialize();

                if (OracleUILMethodDoc.CompileNode(oUILConnCtx, procedure, compileType, null))
                    node.Refresh();
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE, "Procedure object no longer exists in the database", 0, omoEx);
                // The node is removed either when Omo reports OBJECT_DELETED or when the database
                // error code is one that OracleDatabaseErrors classifies as object-not-exists.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception exc)
            {
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE, "Exception when compiling Procedure object", 0, exc);
            }
        }

        /// <summary>
        /// Event handler for executing stored procedure
        /// </summary>
        /// <param name="command"></param>
        private void OnRun(OracleProviderViewMenuCommand command)
        {
            // Runs the procedure: after the usual lookup, the run dialog opens only if the
            // document window for the procedure could be synchronized.
            String SOURCE = "OracleProviderProcedureCommandHandler.OnRun";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, SOURCE, "Begin executing Procedure", 0, null);
                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport oConnSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);

                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);
                IVsDataObjectIdentifier id = node.Object.Identifier;
                string owner = id[1] as string;
                string procedureName = id[0] as string;
                string originalNodeType = node.Object.Type.Name;

                // REfresh the node object
                node.Refresh(true);

                OracleUILConnCtx oUILConnCtx = oConnSupport.GetOracleUILConnectionCtx(procedureName);
                StoredProcedure procedure = oUILConnCtx.GetStoredProcedure(owner, procedureName);
                // Before the node is handled as not found, an ERROR entry naming the procedure is
                // written to the activity log.
                if (procedure == null || procedure.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, SOURCE, string.Format("Error - Cannot run Procedure: {0}.{1}. Procedure object does not exist in the database", procedureName, owner), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, id, originalNodeType);
                    return;
                }

                if (!procedure.IsInitialized)
                    procedure.Initialize();

                // When SynchronizeDocumentWindowForObject returns false, the method ends quietly
                // without opening the run dialog.
                if (OracleUILMethodDoc.SynchronizeDocumentWindowForObject(oUILConnCtx, procedure, null))
                {
                    // The dialog receives the procedure together with the UIL connection held by
                    // the context.
                    OracleUILRunDialog dlg = new OracleUILRunDialog(procedure, oUILConnCtx.UILConn);
                    dlg.Run();
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE, "Procedure object no longer exists in the database", 0, omoEx);
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception exc)
            {
                // An OracleIntEx of type UserCancel is swallowed without logging or a message box;
                // every other exception is logged and its message is shown in an OK box.
                OracleIntEx oIntEx = exc as OracleIntEx;
                if (oIntEx == null || oIntEx.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(exc);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE,
                        "Exception when executing Procedure", 0, exc);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, exc.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, SOURCE, "End executing Procedure", 0, null);
            }
        }

        /// <summary>
        /// Event handler for executing stored procedure in debugging mode
        /// </summary>
        /// <param name="command"></param>
        private void OnRunDebug(OracleProviderViewMenuCommand command)
        {
            // Debug run: like OnRun, but it checks whether a debugger is already running and
            // reconciles the compiled-with-debug state before starting the debugger in RunDebug
            // mode.
            String SOURCE = "OracleProviderProcedureCommandHandler.OnRunDebug";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, SOURCE, "Begin executing Procedure in debugging mode", 0, null);
                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport oConnSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);

                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);
                IVsDataObjectIdentifier id = node.Object.Identifier;
                string owner = id[1] as string;
                string procedureName = id[0] as string;
                string originalNodeType = node.Object.Type.Name;

                // REfresh the node object
                node.Refresh(true);

                OracleUILConnCtx oUILConnCtx = oConnSupport.GetOracleUILConnectionCtx(procedureName);
                StoredProcedure procedure = oUILConnCtx.GetStoredProcedure(owner, procedureName);
                // Not-found handling comes before the debugger check, so a deleted procedure is
                // dealt with even while a debugger is running.
                if (procedure == null || procedure.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, SOURCE, string.Format("Error - Cannot run Procedure: {0}.{1} in debugging mode. Procedure object does not exist in the database", procedureName, owner), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, id, originalNodeType);
                    return;
                }

                if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning) return; // menu items should have been disabled. don't do anything

                if (!procedure.IsInitialized)
                    procedure.Initialize();

                if (OracleUILMethodDoc.SynchronizeDocumentWindowForObject(oUILConnCtx, procedure, null))
                {
                    // True when the procedure was not compiled with debug before the save prompt.
                    // Example: IsCompiledWithDebug is false here, so this is true; the prompt
                    // returns true and the procedure now reports true, but the node property still
                    // says false, so the node is refreshed to show the new state.
                    bool origCompileForDebug = !procedure.IsCompiledWithDebug;
                    // When the prompt returns false, the debugger is not started.
                    if (OracleUILMethodDoc.PromptForSaveDuringDebug(procedure, oUILConnCtx))
                    {
                        if (origCompileForDebug && procedure.IsCompiledWithDebug &&
                            !(bool)node.Object.Properties["IsCompiledWithDebug"])
                            node.Refresh();

                        // The debugger is started with the procedure name and owner, in that
                        // argument order.
                        OracleProviderUtilities.StartDebuggerForDirDbg(oConnSupport, oUILConnCtx, OracleVSGDebugType.ProcedureType, OracleVSGDirectDebugMode.RunDebug, procedureName, owner);
                    }
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE, "Procedure object no longer exists in the database", 0, omoEx);
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception exc)
            {
                // User cancellation is ignored here as well; other failures are logged and
                // reported in a message box.
                OracleIntEx oIntEx = exc as OracleIntEx;
                if (oIntEx == null || oIntEx.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(exc);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE,
                        "Exception when executing Procedure in debugging mode", 0, null);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, exc.Message,
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, SOURCE, "End executing Procedure in debugging mode", 0, null);
            }
        }

        /// <summary>
        /// Event handler for executing stored procedure in step-into mode
        /// </summary>
        /// <param name="command"></param>
        private void OnStepInto(OracleProviderViewMenuCommand command)
        {
            // Step-into debugging: the same flow as OnRunDebug, except the debugger starts in
            // StepInto mode.
            String SOURCE = "OracleProviderProcedureCommandHandler.OnStepInto";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, SOURCE, "Begin step into Procedure in debugging mode", 0, null);
                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport oConnSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);

                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);
                IVsDataObjectIdentifier id = node.Object.Identifier;
                string owner = id[1] as string;
                string procedureName = id[0] as string;
                string originalNodeType = node.Object.Type.Name;

                // REfresh the node object
                node.Refresh(true);

                OracleUILConnCtx oUILConnCtx = oConnSupport.GetOracleUILConnectionCtx(procedureName);
                StoredProcedure procedure = oUILConnCtx.GetStoredProcedure(owner, procedureName);
                // Lookup failure is logged as an ERROR and the node is handled as not found before
                // any debugger state is checked.
                if (procedure == null || procedure.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, SOURCE, string.Format("Error - Cannot step into Procedure: {0}.{1}. Procedure object does not exist in the database", procedureName, owner), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, id, originalNodeType);
                    return;
                }

                if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning) return; // menu items should have been disabled. don't do anything

                if (!procedure.IsInitialized)
                    procedure.Initialize();

                if (OracleUILMethodDoc.SynchronizeDocumentWindowForObject(oUILConnCtx, procedure, null))
                {
                    // Same compiled-with-debug reconciliation as OnRunDebug: the node refreshes
                    // only if debug compilation first appeared during the save prompt and the node
                    // property still reads false.
                    bool origCompileForDebug = !procedure.IsCompiledWithDebug;
                    if (OracleUILMethodDoc.PromptForSaveDuringDebug(procedure, oUILConnCtx))
                    {
                        if (origCompileForDebug && procedure.IsCompiledWithDebug &&
                            !(bool)node.Object.Properties["IsCompiledWithDebug"])
                            node.Refresh();

                        // The only difference from OnRunDebug is the StepInto direct-debug mode.
                        OracleProviderUtilities.StartDebuggerForDirDbg(oConnSupport, oUILConnCtx, OracleVSGDebugType.ProcedureType, OracleVSGDirectDebugMode.StepInto, procedureName, owner);
                    }
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE, "Procedure object no longer exists in the database", 0, omoEx);
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception exc)
            {
                // Cancelled operations are silent; anything else reaches the log and a message
                // box.
                OracleIntEx oIntEx = exc as OracleIntEx;
                if (oIntEx == null || oIntEx.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(exc);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, SOURCE,
                        "Exception when step into Procedure in debugging mode", 0, exc);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, exc.Message,
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, SOURCE, "End step into Procedure in debugging mode", 0, null);
            }
        }
    }  

    /// <summary>column view browse object</summary>
    internal class OracleProviderColumnViewBrowseObject : OracleProviderViewBrowseObject
    {
        #region constructor

        /// <summary>column view browse object</summary>
        /// <param name="itemId">item Id</param>
        /// <param name="hierarchy">Data view hierarchy object</param>
        public OracleProviderColumnViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        { }

        /// <summary>column view browse object</summary>
        /// <param name="itemId">item Id</param>
        /// <param name="hierarchy">data view hierarchy object</param>
        /// <param name="baseBrowseObject">default column browser object</param>
        public OracleProviderColumnViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        { }

        #endregion constructor

        /// <summary>
        /// Removes the IdentityCol property when the connection's database version, cast to int, is
        /// below 120. Example: a value of 112 removes it, while 121 keeps it.
        /// </summary>
        protected override void InitializeProperties()
        {
            IVsDataExplorerConnection explorerConn = m_vDataViewHierarchy.ExplorerConnection;
            OracleProviderConnectionSupport oConnSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

            // The context is requested with null, since no object name applies to a column
            // property page.
            OracleUILConnCtx oUILConnCtx = oConnSupport.GetOracleUILConnectionCtx(null);
            if ((int)oUILConnCtx.UILConn.OmoConn.DBVersion < 120)
            {
                // Only this one property name is dropped; the properties the base class built are
                // left untouched.
                string[] propertiesToRemove = new string[] { "IdentityCol" };
                RemoveProperties(propertiesToRemove);
            }
        }
    }
}
