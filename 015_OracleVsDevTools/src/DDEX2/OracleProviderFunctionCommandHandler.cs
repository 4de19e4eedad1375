/*
 * Handles the Server Explorer menu commands for a database function: edit, run, run under the
 * debugger, step into, compile and compile for debug. Initialize maps each command ID to a builder
 * delegate that wraps one of the private handlers in an OracleProviderViewMenuCommand, and three
 * of these builders are passed through an OracleProviderViewCommandVersionBuilder. Every handler
 * follows the same path: get the connection support from the explorer connection, find the node by
 * item ID, read owner and name from its identifier, refresh it, fetch the Function through the
 * owner's connection context and initialize it before acting. Missing objects go to
 * HandleObjectNotFound, and exceptions inside the handlers are caught and logged rather than
 * rethrown.
 */
namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.Data.Services.SupportEntities;
    using Oracle.Management.Omo;

    /// <summary>
    /// OracleProviderFunctionCommandHandler class
    /// </summary>
    internal class OracleProviderFunctionCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static OracleProviderFunctionCommandHandler m_vInstance =
                                               new OracleProviderFunctionCommandHandler();

        /// <summary>
        /// Get the static instance of OracleProviderFunctionCommandHandler
        /// </summary>
        public static OracleProviderFunctionCommandHandler Instance
        {
            get
            {
                // The instance comes from the static field initializer, so every caller shares one
                // handler. Reading it does not call Initialize, and nothing here fills the command
                // dictionary until Initialize runs.
                return m_vInstance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderFunctionCommandHandler()
        {
        }

        /// <summary>
        /// Initialize the command builder dictionary with the function menu commands
        /// </summary>
        public override void Initialize()
        {
            // A new dictionary replaces any earlier one, so calling Initialize again drops
            // previous registrations. Add throws on a repeated CommandID, and the six IDs
            // registered here are distinct.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Each entry maps an ID in the guidCmdSet group to a delegate that, given the item ID,
            // view hierarchy and command, builds a view menu command bound to one handler; ID 3
            // binds OnEdit.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 3),
                                            new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) =>
                                                { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnEdit); })
            );

            // ID 33 binds OnRun through the same plain builder shape.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 33),
                                            new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) =>
                                                { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnRun); })
            );

            // The debugger-related entries do not register the lambda directly. They register
            // CreateViewMenuCommand of an OracleProviderViewCommandVersionBuilder, which receives
            // the plain builder together with the string "9.2.0.0.0" and null; ID 60 binds
            // OnStepInto this way.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 60),
                                            new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                                                    new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) =>
                                                    { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnStepInto); }),
                                                    "9.2.0.0.0", null).CreateViewMenuCommand)
            );

            // Same wrapping as the step-into entry, binding OnRunDebug to ID 67.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 67),
                                            new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                                                    new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) =>
                                                    { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnRunDebug); }),
                                                    "9.2.0.0.0", null).CreateViewMenuCommand)
            );

            // ID 35 binds OnCompile with a plain builder, while the debug compile below goes
            // through the version builder.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35),
                                            new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) =>
                                                { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCompile); })
            );

            // Same wrapping as the other debug entries, binding OnCompileDebug to ID 61.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61),
                                            new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                                                    new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) =>
                                                    { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCompileDebug); }),
                                                    "9.2.0.0.0", null).CreateViewMenuCommand)
            );

        }

        /// <summary>
        /// Run a function
        /// </summary>
        private void OnRun(OracleProviderViewMenuCommand command)
        {
            // This method name is the source tag for every activity-log entry this handler writes.
            string methodName = "OracleProviderFunctionCommandHandler.OnRun";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    methodName, "Begin executing function", 0, null);

                IVsDataExplorerConnection vsConnection = command.ViewHierarchy.ExplorerConnection;
                // The as cast yields the Oracle-specific connection support, and the name of its
                // UILConnection is passed to DisplayStatementTracing before any database work.
                OracleProviderConnectionSupport connSupport =
                    vsConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                    OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // FindNode locates the explorer node for the menu's item ID; the identifier and
                // type name used below both come from that node's object.
                IVsDataExplorerNode node = vsConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objId = node.Object.Identifier;
                // The identifier holds the owner at index 0 and the function name at index 1. Both
                // are read with as string, so a part that is not a string becomes null.
                string funcName = objId[1] as string;
                string ownerName = objId[0] as string;
                // The type name is kept only for the HandleObjectNotFound call in the
                // missing-function branch.
                string objType = node.Object.Type.Name;

                // refresh the node to make sure the object exists in the database
                node.Refresh(true);

                // A connection context is requested for the owning schema, and GetFunction looks
                // the function up by name and owner within it.
                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                Function function = uilConnCtx.GetFunction(funcName, ownerName);
                // A null result and a State of NotInDatabase are handled alike: an error is
                // logged, the identifier and type go to HandleObjectNotFound, and the method
                // returns without opening anything.
                if (function == null || function.State == ObjectState.NotInDatabase)
                {
                    string errorMsg =
                        String.Format("Error - Cannot run function: {0}.{1}. Function object does not exist in the database",
                            ownerName, funcName);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName,
                        errorMsg, 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, objId, objType);
                    return;
                }

                // Initialize runs only when IsInitialized is false, so the steps below always work
                // with an initialized Function.
                if (!function.IsInitialized)
                {
                    function.Initialize();
                }
                // The run dialog opens only when SynchronizeDocumentWindowForObject returns true.
                // On false, the handler ends with just the exit log entry.
                if (OracleUILMethodDoc.SynchronizeDocumentWindowForObject(uilConnCtx, function, null))
                {
                    OracleUILRunDialog oracleUILRunDialog = new OracleUILRunDialog(function, uilConnCtx.UILConn);
                    oracleUILRunDialog.Run();
                }
            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Function object no longer exists in the database", 0, omoEx);
                // The OmoException catch must stay ahead of the general catch.
                // HandleObjectNotFound gets the item ID only for OBJECT_DELETED or a database
                // not-exists code; any other OMO error is logged without a message box.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleIntEx intEx = ex as OracleIntEx;
                // A user cancel, raised as OracleIntEx with ExType UserCancel, is swallowed
                // silently. Every other exception is traced, logged, and its Message is shown in
                // an OK-only message box.
                if ((intEx == null) || (intEx.ExType != OracleIntExType.UserCancel))
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                        "Exception when executing function", 0, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                // Because this runs in finally, the exit entry pairs with the entry log on every
                // path, including the early returns.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    methodName, "End executing function", 0, null);
            }
        }

        /// <summary>
        /// Runs the function under the debugger. Lookup and error handling mirror OnRun, and this
        /// method adds a running-debugger check and the debug-compile bookkeeping below.
        /// </summary>
        private void OnRunDebug(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleProviderFunctionCommandHandler.OnRunDebug";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    methodName, "Begin executing function in debugging mode", 0, null);

                IVsDataExplorerConnection vsConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport =
                    vsConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                    OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode node = vsConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objId = node.Object.Identifier;
                string funcName = objId[1] as string;
                string ownerName = objId[0] as string;
                string objType = node.Object.Type.Name;

                // refresh the node to make sure the object exists in the database
                node.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                Function function = uilConnCtx.GetFunction(funcName, ownerName);
                if (function == null || function.State == ObjectState.NotInDatabase)
                {
                    string errorMsg =
                        String.Format("Error - Cannot run function: {0}.{1} in debugging mode. Function object does not exist in the database"
                            , ownerName, funcName);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName,
                        errorMsg, 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, objId, objType);
                    return;
                }

                // Check whether a debugging session is already active
                if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
                {
                    // Returning here gives the user no message. The check comes after the
                    // existence check, so a missing function is still reported while a debug
                    // session is active.
                    return;
                }

                if (!function.IsInitialized)
                {
                    function.Initialize();
                }
                if (OracleUILMethodDoc.SynchronizeDocumentWindowForObject(uilConnCtx, function, null))
                {
                    // This is captured before the save prompt: true means the function was not
                    // compiled with debug information when the command started.
                    bool recompiledWithDebugInfo = !function.IsCompiledWithDebug;

                    // The debugger is started only when PromptForSaveDuringDebug returns true.
                    if (OracleUILMethodDoc.PromptForSaveDuringDebug(function, uilConnCtx))
                    {
                        // The node is refreshed only when the debug-compile state went from false
                        // to true during the prompt and the node's cached IsCompiledWithDebug
                        // property still reads false. For example, before=false, after=true and
                        // node=false refreshes, while before=true never does.
                        if (recompiledWithDebugInfo && function.IsCompiledWithDebug && !((bool)node.Object.Properties["IsCompiledWithDebug"]))
                        {
                            node.Refresh();
                        }
                        // The function debug type and RunDebug mode are passed with the owner and
                        // function name to StartDebuggerForDirDbg, together with the connection
                        // support and context.
                        OracleProviderUtilities.StartDebuggerForDirDbg(connSupport, uilConnCtx,
                            OracleVSGDebugType.FunctionType,
                            OracleVSGDirectDebugMode.RunDebug,
                            ownerName, funcName);
                    }
                }
            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Function object no longer exists in the database", 0, omoEx);
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                // User cancels are dropped here in the same way as in OnRun; other exceptions are
                // traced, logged and shown.
                OracleIntEx intEx = ex as OracleIntEx;
                if ((intEx == null) || (intEx.ExType != OracleIntExType.UserCancel))
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                        "Exception when executing function in debugging mode", 0, null);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    methodName, "End executing function in debugging mode", 0, null);
            }
        }

        /// <summary>
        /// Step into a function
        /// </summary>
        private void OnStepInto(OracleProviderViewMenuCommand command)
        {
            string methodName = "OraclProvidereFunctionCommandHandler.OnStepInto";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    methodName, "Begin step into function in debugging mode", 0, null);

                // Step into follows the same lookup, running-debugger check and save prompt as
                // OnRunDebug.
                IVsDataExplorerConnection vsConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport =
                    vsConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode node = vsConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objId = node.Object.Identifier;
                string funcName = objId[1] as string;
                string ownerName = objId[0] as string;
                string objType = node.Object.Type.Name;

                // refresh the node to make sure the object exists in the database
                node.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                Function function = uilConnCtx.GetFunction(funcName, ownerName);
                if (function == null || function.State == ObjectState.NotInDatabase)
                {
                    string errorMsg =
                        String.Format("Error - Cannot step into function: {0}.{1}. Function object does not exist in the database",
                            ownerName, funcName);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName,
                        errorMsg, 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, objId, objType);
                    return;
                }

                // Check whether a debugging session is already active
                if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
                {
                    return;
                }

                if (!function.IsInitialized)
                {
                    function.Initialize();
                }

                if (OracleUILMethodDoc.SynchronizeDocumentWindowForObject(uilConnCtx, function, null))
                {
                    // This is the same before-prompt snapshot as in OnRunDebug, feeding the
                    // refresh condition below.
                    bool recompiledWithDebugInfo = !function.IsCompiledWithDebug;

                    if (OracleUILMethodDoc.PromptForSaveDuringDebug(function, uilConnCtx))
                    {
                        if (recompiledWithDebugInfo && function.IsCompiledWithDebug && !((bool)node.Object.Properties["IsCompiledWithDebug"]))
                        {
                            node.Refresh();
                        }
                        // This differs from the run-debug path only in passing StepInto mode to
                        // the debugger launch.
                        OracleProviderUtilities.StartDebuggerForDirDbg(connSupport, uilConnCtx,
                            OracleVSGDebugType.FunctionType,
                            OracleVSGDirectDebugMode.StepInto,
                            ownerName, funcName);
                    }
                }
            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Function object no longer exists in the database", 0, omoEx);
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleIntEx intEx = ex as OracleIntEx;
                if ((intEx == null) || (intEx.ExType != OracleIntExType.UserCancel))
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                        "Exception when step into function in debugging mode", 0, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
            }

            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    methodName, "End step into function in debugging mode", 0, null);
            }
        }

        /// <summary>
        /// Edit function source in PL/SQL editor
        /// </summary>
        private void OnEdit(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleFunctionCommandHandler.OnEdit";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    methodName, "Begin launching PL/SQL editor for function object", 0, null);

                IVsDataExplorerConnection vsConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport =
                    vsConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode node = vsConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objId = node.Object.Identifier;
                string funcName = objId[1] as string;
                string ownerName = objId[0] as string;
                string objType = node.Object.Type.Name;

                // refresh the node to make sure the object exists in the database
                node.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                Function function = uilConnCtx.GetFunction(funcName, ownerName);
                if (function == null || function.State == ObjectState.NotInDatabase)
                {
                    // Unlike the run and debug handlers, a missing function is sent to
                    // HandleObjectNotFound here without writing an error log entry.
                    HandleObjectNotFound(command.ViewHierarchy, objId, objType);
                    return;
                }

                if (!function.IsInitialized)
                {
                    function.Initialize();
                }


                // The refresh handler is bound to the explorer connection and to the full names of
                // the node and its parent, and it is handed to LaunchDocWindow along with the
                // function and context.
                OracleProviderRefreshObjectEventCommandHandler refreshObjectEventCommand =
                    new OracleProviderRefreshObjectEventCommandHandler(vsConnection, node.Parent.FullName, node.FullName);
                OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(function, uilConnCtx, null,
                    false, false, refreshObjectEventCommand);

                // Save and compile handlers are attached only when a document window was returned.
                // Each is built from the same connection and node names as the refresh handler.
                if (doc != null)
                {
                    OracleProviderSaveObjectEventCommandHandler saveObjectEventCommand =
                        new OracleProviderSaveObjectEventCommandHandler(vsConnection, node.Parent.FullName, node.FullName);
                    saveObjectEventCommand.AttachEventHandler(doc, 40);

                    OracleProviderCompileObjectEventCommandHandler compileObjectEventCommand =
                        new OracleProviderCompileObjectEventCommandHandler(vsConnection, node.Parent.FullName, node.FullName);
                    compileObjectEventCommand.AttachEventHandler(doc, 40);
                }
            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Function object no longer exists in the database", 0, omoEx);
                // In this handler, only OBJECT_DELETED leads to HandleObjectNotFound.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                // Here every non-OMO exception, user cancels included, is traced and logged, and
                // no message box is shown.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Exception when launching PL/SQL editor for function object", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    methodName, "End launching PL/SQL editor for function object", 0, null);
            }
        }

        /// <summary>
        /// Compile a function
        /// </summary>
        private void OnCompile(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleProviderFunctionCommandHandler.OnCompile";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                methodName, "Begin compile function object", 0, null);

            // CompileNode catches its own exceptions, so the exit entry below is still written
            // when compilation throws.
            CompileNode(command, OracleVSPLSCompileType.Compile);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                methodName, "End compile function object", 0, null);
        }

        private void OnCompileDebug(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleProviderFunctionCommandHandler.OnCompileDebug";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                methodName, "Begin compile function object", 0, null);


            // This is the same as OnCompile, except that it requests CompileDebug.
            CompileNode(command, OracleVSPLSCompileType.CompileDebug);


            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                methodName, "End compile function object", 0, null);
        }

        /// <summary>
        /// This is the shared body of both compile commands; compileType is the only input that
        /// differs between them.
        /// </summary>
        private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
        {
            string methodName = "OracleProviderFunctionCommandHandler.CompileNode";
            try
            {
                IVsDataExplorerConnection vsConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport =
                    vsConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode node = vsConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objId = node.Object.Identifier;
                string funcName = objId[1] as string;
                string ownerName = objId[0] as string;
                string objType = node.Object.Type.Name;

                // refresh the node to make sure the object exists in the database
                node.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                Function function = uilConnCtx.GetFunction(funcName, ownerName);
                if (function == null || function.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, objId, objType);
                    return;
                }

                if (!function.IsInitialized)
                {
                    function.Initialize();
                }


                // The node is refreshed again only when OracleUILMethodDoc.CompileNode returns
                // true. On false, it keeps the state loaded by the refresh before the compile.
                if (OracleUILMethodDoc.CompileNode(uilConnCtx, function, compileType, null))
                {
                    node.Refresh();
                }
            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Function object no longer exists in the database", 0, omoEx);
                // As in the run handlers, both OBJECT_DELETED and database not-exists codes route
                // the item ID to HandleObjectNotFound.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                // Other exceptions are traced and logged only: no message box is shown, and user
                // cancels get no special case.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Exception when compiling function object", 0, ex);
            }
        }
    }
}
