/*
 * Registers builders for six context-menu commands on package-method nodes in the data explorer,
 * each building an OracleProviderViewMenuCommand bound to a handler here. Each run, debug and edit
 * handler maps the command's item id to an explorer node and reads the package and method names,
 * overload number and owner from the node's identifier. It then refreshes the parent node, gets a
 * connection context for the owner, loads and initializes the package, and finds the method by
 * quoted name or by name plus overload number. A missing package or method leads to
 * HandleObjectNotFound on the matching node. Run opens a run dialog, the two debug handlers start
 * the direct debugger, and the edit handlers open a PL/SQL document with refresh, save and compile
 * handlers tied to an explorer node.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /******************************************************************************
    * OracleProviderPackageMethodCommandHandler
    ******************************************************************************/
    internal class OracleProviderPackageMethodCommandHandler : OracleProviderBaseCommandHandler
    {
        // Single instance of OracleProviderPackageMethodCommandHandler
        private static OracleProviderPackageMethodCommandHandler m_vInstance = 
        new OracleProviderPackageMethodCommandHandler();

        //
        // Returns the single instance of this class
        //
        public static OracleProviderPackageMethodCommandHandler Instance
        {
            get
            {
                // Returns the instance created by the static field initializer. Because the
                // constructor is public, other instances can exist, and each registers its
                // commands only when its own Initialize runs.
                return m_vInstance;
            }
        }

        //
        // Constructor
        //
        public OracleProviderPackageMethodCommandHandler() : base()
        {
        }

        //
        // Initialize required data
        //
        public override void Initialize()
        {
            //
            // Initialize command dictionary
            //
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            
            //
            // Commands specific to packages and package methods
            // 
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet,
                (int)OracleRESSat.cmdidCompile),
                (itemId, viewHierarchy, command) =>
                    new OracleProviderViewMenuCommand(itemId,
                        viewHierarchy,
                        command,
                        OnUpdateCommandStatus,
                        OnEdit));

            // Each entry keys a CommandID from OracleRESSat.guidCmdSet to a builder delegate that
            // takes the explorer item id, view hierarchy and command and creates an
            // OracleProviderViewMenuCommand bound to one handler here. Only the Compile entry
            // above also passes OnUpdateCommandStatus as a status callback. Dictionary.Add throws
            // on a duplicate key, but each Initialize call builds a fresh dictionary, so calling
            // it again does not fail on existing entries.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet,
                (int)OracleRESSat.cmdidEditPkgSpec),
                (itemId, viewHierarchy, command) =>
                    new OracleProviderViewMenuCommand(itemId,
                        viewHierarchy,
                        command,
                        OnEditSpecification));

            // Edit Body calls OnEditMethod with editBody and useBodyOnly both true, so nothing
            // opens when the explorer has no package body node. Edit Specification above passes
            // both as false.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet,
                (int)OracleRESSat.cmdidEditPkgBody),
                (itemId, viewHierarchy, command) =>
                    new OracleProviderViewMenuCommand(itemId,
                        viewHierarchy,
                        command,
                        OnEditBody));

            // Run goes to OnRun, which opens a run dialog for the resolved method rather than
            // starting the debugger.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet,
                (int)OracleRESSat.cmdidRun),
                (itemId, viewHierarchy, command) =>
                    new OracleProviderViewMenuCommand(itemId,
                        viewHierarchy,
                        command,
                        OnRun));

            // The step-into lambda is not registered directly. It is wrapped in an
            // OracleProviderViewCommandVersionBuilder together with a version string and null, and
            // that object's CreateViewMenuCommand method group becomes the dictionary value, so
            // command creation passes through the wrapper.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet,
                (int)OracleRESSat.cmdidOracleStepInto),
                new OracleProviderViewCommandVersionBuilder(
                    (itemId, viewHierarchy, command) =>
                        new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnStepInto),
                    "9.2.0.0.0", null).CreateViewMenuCommand);

            // Run Debug is wrapped the same way as Step Into, with the same version string. Its
            // handler passes the RunDebug mode instead of StepInto to StartDebuggerForDirDbg.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet,
                (int)OracleRESSat.cmdidRunDebug),
                new OracleProviderViewCommandVersionBuilder(
                    (itemId, viewHierarchy, command) =>
                        new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnRunDebug),
                    "9.2.0.0.0", null).CreateViewMenuCommand);
        }

        //
        // Run event handler
        //
        private void OnRun(OracleProviderViewMenuCommand command)
        {
            // This name labels every activity-log entry the handler writes, including the entry
            // and exit entries.
            string funcName = "OracleProviderPackageMethodCommandHandler.OnRun";

            // Everything from the entry log onward runs inside try. A failure in any lookup below
            // ends in one of the two catch blocks, and the finally block still writes the exit
            // entry, also after the early returns.
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
                    funcName, "Begin executing package method", 0, null);

                // The view hierarchy's explorer connection is the source for both the
                // connection-support service and the node lookup below.
                IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
                // If the service is not an OracleProviderConnectionSupport, the as-cast yields
                // null and the next line throws a NullReferenceException, which the general catch
                // turns into a message box.
                OracleProviderConnectionSupport connSupport =
                exConn.Connection.GetService(
                    typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // FindNode maps the command's item id back to the explorer node. That node's
                // parent supplies the identifier and type reported when the whole package is
                // missing.
                IVsDataExplorerNode nodeObj = exConn.FindNode(command.ItemId);

                // Retrieving Package Identifier
                IVsDataObjectIdentifier pkgBdyOrSpecIdentifier = nodeObj.Parent.Object.Identifier;
                IVsDataObjectIdentifier pkgMethodIdentifier = nodeObj.Object.Identifier;

                // The identifier is read by position: 0 is the package name, 1 the overload
                // number, 2 the method name and 3 the owner. The as-casts give null for a part
                // that is not a string.
                string pkgMethodName = pkgMethodIdentifier[2] as string;
                string pkgMethodOwnerStr = pkgMethodIdentifier[3] as string;
                string pkgNameStr = pkgMethodIdentifier[0] as string;
                // Unboxing needs an exact boxed uint; a boxed int or a null part throws here and
                // lands in the general catch. Overload 0 selects the quoted-name lookup below, and
                // any other value selects the name-and-overload loop.
                uint pkgMethodOverload = (uint)pkgMethodIdentifier[1];

                // Retrieving Package and Package Method node types
                string pkgNodeType = nodeObj.Parent.Object.Type.Name;
                string pkgMethodNodeType = nodeObj.Object.Type.Name;

                // Refresh node to ensure
                // the cached version of
                // the node properties
                // is updated
                nodeObj.Parent.Refresh(true);

                // Get OracleUILConnCtx from connection provider
                OracleUILConnCtx oraUILConnCtx = connSupport.GetOracleUILConnectionCtx(pkgMethodOwnerStr);

                // Reconstructing PackageMethod Object from identifier
                Package pkgObj = oraUILConnCtx.GetPackage(pkgNameStr, pkgMethodOwnerStr);

                // Both a null result and a package whose State is NotInDatabase count as missing.
                // In either case the parent node's identifier and type, not the method node's, go
                // to HandleObjectNotFound.
                if (pkgObj == null || pkgObj.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcName,
                        string.Format("Error - Cannot run package method: {0} for package: {1}.{2}. Package object does not exist in the database",
                            pkgMethodName, pkgMethodOwnerStr, pkgNameStr), 0, null);

                    HandleObjectNotFound(command.ViewHierarchy, pkgBdyOrSpecIdentifier, pkgNodeType);
                    return;
                }

                // Initialization is skipped when the package already reports itself initialized,
                // so its Methods collection is only loaded when needed.
                if(!pkgObj.IsInitialized)
                {
                  pkgObj.Initialize();
                }

                PackageMethod pkgMethodObj = null;

                // Example: a method ADD_ITEM with overload 0 is fetched through the Methods
                // indexer with the key ADD_ITEM wrapped in double quotes. With overload 2, the
                // loop below keeps the first method whose Name is ADD_ITEM and whose
                // OverLoadNumber is 2.
                if (pkgMethodOverload == 0)
                    // If its a standalone/no overload number pkg method, handle by identifier since the Item function always adds the overload by default
                    pkgMethodObj = pkgObj.Methods[string.Format("\"{0}\"", pkgMethodName)];
                else
                {
                    // Loop through the methods to find the one with the same overload number in case of overloads
                    foreach (PackageMethod pkgMet in pkgObj.Methods)
                    {
                        // String == is an ordinal, case-sensitive comparison, so the identifier's
                        // method name must match the stored name exactly. If nothing matches,
                        // pkgMethodObj stays null.
                        if (pkgMet.Name == pkgMethodName && pkgMet.OverLoadNumber == pkgMethodOverload)
                        {
                            pkgMethodObj = pkgMet;
                            break;
                        }
                    }
                }

                // A null here means the loop found no match or the indexer returned null. The
                // method node's own identifier and type are then passed to HandleObjectNotFound,
                // unlike the package case above.
                if (pkgMethodObj == null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcName,
                        string.Format("Error - Cannot run package method: {0} for package: {1}.{2}. Package method does not exist in package object in the database",
                            pkgMethodName, pkgMethodOwnerStr, pkgNameStr), 0, null);

                    HandleObjectNotFound(command.ViewHierarchy, pkgMethodIdentifier, pkgMethodNodeType);
                    return;
                }

                // The method is initialized only after it has been found, and before it reaches
                // the document window and the run dialog.
                if(!pkgMethodObj.IsInitialized)
                {
                  pkgMethodObj.Initialize();
                }

                // The run dialog opens only when SynchronizeDocumentWindowForObject returns true
                // for this method and context. A false result ends the handler without any
                // message.
                if (OracleUILMethodDoc.SynchronizeDocumentWindowForObject(oraUILConnCtx, pkgMethodObj, null))
                {
                  var runDialog = new OracleUILRunDialog(pkgMethodObj, oraUILConnCtx.UILConn);
                  runDialog.Run();
                }
            }
            catch (OmoException ex)
            {
                // Every OmoException is logged. Only OBJECT_DELETED, or an error code that
                // IsObjectNotExistsError accepts, makes the handler drop the node, and no Omo
                // error produces a message box.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcName,
                    "Package method no longer exists in the database", 0, ex);

                if (ex.ErrorCode == OracleOmoErrors.OBJECT_DELETED ||
                    OracleDatabaseErrors.IsObjectNotExistsError(
                        ex.ErrorCode))
                {
                    // Here the node is identified only by the command's item id, unlike the
                    // identifier-and-type form used by the checks above.
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception ex)
            {
              // The as-cast gives null for any other exception type, so the condition below shows
              // a message for every exception except an OracleIntEx whose ExType is UserCancel.
              var intEx = ex as OracleIntEx;

              // Suppressing only if "Run" dlg window is cancelled by the user
              if(intEx == null || intEx.ExType != OracleIntExType.UserCancel)
              {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcName,
                    "Exception when executing package method", 0, ex);

                // The box shows only ex.Message, with a single OK button and no icon. The full
                // exception goes to the debug writer and the activity log first.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, // title
                    ex.Message, //text
                    0,
                    OracleVSGMsgBoxBtns.Ok, //msgBoxBtns
                    OracleVSGMsgBoxBtn.Ok, //msgBoxBtn
                    OracleVSGMsgBoxIcon.NoIcon //msgBoxIcon
                    );
              }
            }
            finally
            {
                // This runs on success, after either catch, and after the early returns for a
                // missing package or method, so the exit entry is written on all of these paths.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, funcName, 
                    "End executing package method", 0, null);
            }
        }

        //
        // Run event handler supporting debugging mode
        //
        private void OnRunDebug(OracleProviderViewMenuCommand command)
        {
            // Follows the same resolution steps as OnRun up to finding the method. It then adds a
            // running-debugger check and a debug-compile check, and starts the debugger instead of
            // opening the run dialog.
            string funcName = "OracleProviderPackageMethodCommandHandler.OnRunDebug";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
                    funcName, "Begin executing package method in debugging mode", 0, null);

                IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport =
                exConn.Connection.GetService(
                    typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode nodeObj = exConn.FindNode(command.ItemId);

                // Retrieving Package Identifier
                IVsDataObjectIdentifier pkgBdyOrSpecIdentifier = nodeObj.Parent.Object.Identifier;
                IVsDataObjectIdentifier pkgMethodIdentifier = nodeObj.Object.Identifier;

                string pkgMethodName = pkgMethodIdentifier[2] as string;
                string pkgMethodOwnerStr = pkgMethodIdentifier[3] as string;
                string pkgNameStr = pkgMethodIdentifier[0] as string;
                // The layout is the same as in OnRun; a part that is not a boxed uint throws here
                // and ends in the general catch with a message box.
                uint pkgMethodOverload = (uint)pkgMethodIdentifier[1];

                // Retrieving Package and Package Method node types
                string pkgNodeType = nodeObj.Parent.Object.Type.Name;
                string pkgMethodNodeType = nodeObj.Object.Type.Name;

                // Refresh node to ensure
                // the cached version of
                // the node properties
                // is updated
                nodeObj.Parent.Refresh(true);

                // Get OracleUILConnCtx from connection provider
                OracleUILConnCtx oraUILConnCtx = connSupport.GetOracleUILConnectionCtx(pkgMethodOwnerStr);

                // Reconstructing PackageMethod Object from identifier
                Package pkgObj = oraUILConnCtx.GetPackage(pkgNameStr, pkgMethodOwnerStr);

                if (pkgObj == null || pkgObj.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcName,
                        string.Format("Error - Cannot run package method: {0} in debugging mode for package: {1}.{2}. Package object does not exist in the database",
                            pkgMethodName, pkgMethodOwnerStr, pkgNameStr), 0, null);

                    HandleObjectNotFound(command.ViewHierarchy, pkgBdyOrSpecIdentifier, pkgNodeType);
                    return;
                }

                if(!pkgObj.IsInitialized)
                {
                  pkgObj.Initialize();
                }

                PackageMethod pkgMethodObj = null;

                if (pkgMethodOverload == 0)
                    // If its a standalone/no overload number pkg method, handle by identifier since the Item function always adds the overload by default
                    pkgMethodObj = pkgObj.Methods[string.Format("\"{0}\"", pkgMethodName)];
                else
                {
                    // Loop through the methods to find the one with the same overload number in case of overloads
                    foreach (PackageMethod pkgMet in pkgObj.Methods)
                    {
                        if (pkgMet.Name == pkgMethodName && pkgMet.OverLoadNumber == pkgMethodOverload)
                        {
                            pkgMethodObj = pkgMet;
                            break;
                        }
                    }
                }

                if (pkgMethodObj == null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcName,
                        string.Format("Error - Cannot run package method: {0} in debugging mode for package: {1}.{2}. Package method does not exist in package object in the database",
                            pkgMethodName, pkgMethodOwnerStr, pkgNameStr), 0, null);

                    HandleObjectNotFound(command.ViewHierarchy, pkgMethodIdentifier, pkgMethodNodeType);
                    return;
                }

                // When a debugger is already running, the handler returns silently. This happens
                // after the package and method were found, but before the method is initialized or
                // any document is synchronized.
                if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
                    return;

                if(!pkgMethodObj.IsInitialized)
                {
                  pkgMethodObj.Initialize();
                }

                // A false result from SynchronizeDocumentWindowForObject skips the save prompt and
                // the debugger launch entirely.
                if (OracleUILMethodDoc.SynchronizeDocumentWindowForObject(oraUILConnCtx, pkgMethodObj, null))
                {
                    // Checks to see if schema is compiled for debug
                    // in the database. If not, recompile SYS_PLSQL header
                    // in database and synchronize the body if dirty
                    // Just bail if user clicks 'Cancel'
                    bool forceRecompile =
                        (pkgObj.Body != null && 
                        !pkgObj.Body.IsCompiledWithDebug);

                    // forceRecompile is captured before the prompt, so the test below compares the
                    // body's debug state before and after PromptForSaveDuringDebug. When the
                    // prompt returns false, no debugger is started.
                    if(OracleUILMethodDoc.PromptForSaveDuringDebug(pkgMethodObj, oraUILConnCtx))
                    {
                      // This is true only when the body was not compiled with debug before the
                      // prompt and is now. forceRecompile being true also means Body was non-null
                      // when it was first read.
                      if(forceRecompile &&
                          pkgObj.Body.IsCompiledWithDebug)
                      {
                          // Only the first child of the parent node is examined. The node is
                          // refreshed when that child is a PackageBody whose cached
                          // IsCompiledWithDebug property is still false, so the tree catches up
                          // with the body's new debug state.
                          var specNode = nodeObj.Parent.Children[0];

                        // Refresh if body not compiled with debug
                        if(specNode != null &&
                            specNode.Object != null &&
                            specNode.Object.Type.Name.Equals("PackageBody") &&
                            !(bool)specNode.Object.Properties["IsCompiledWithDebug"])
                        {
                            // This refresh uses the parameterless overload, unlike the
                            // Refresh(true) call made before the package was loaded.
                            nodeObj.Parent.Refresh();
                        }
                      }

                      // The debugger starts in RunDebug mode with the owner and method name from
                      // the explorer identifier, plus the owner schema and name of the method's
                      // parent package object.
                      OracleProviderUtilities.StartDebuggerForDirDbg(
                          connSupport, oraUILConnCtx,
                          OracleVSGDebugType.PackageBodyType,
                          OracleVSGDirectDebugMode.RunDebug, pkgMethodOwnerStr,
                          pkgMethodName, pkgMethodObj.Parent.OwnerSchemaName,
                          pkgMethodObj.Parent.Name);
                    }
                }
            }
            catch (OmoException ex)
            {
                // As in OnRun, the node is removed only for OBJECT_DELETED or a not-exists error
                // code; other Omo errors are only logged.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcName,
                    "Package method no longer exists in the database", 0, ex);

                if (ex.ErrorCode == OracleOmoErrors.OBJECT_DELETED ||
                  OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception ex)
            {
              var intEx = ex as OracleIntEx;

              // Suppressing only if "Run" dlg window is cancelled by the user
              if(intEx == null || intEx.ExType != OracleIntExType.UserCancel)
              {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcName,
                    "Exception when executing package method in debugging mode", 0, null);

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, // title
                    ex.Message, //text
                    0,
                    OracleVSGMsgBoxBtns.Ok, //msgBoxBtns
                    OracleVSGMsgBoxBtn.Ok, //msgBoxBtn
                    OracleVSGMsgBoxIcon.NoIcon //msgBoxIcon
                    );
              }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, funcName, 
                    "End executing package method in debugging mode", 0, null);
            }
        }

        //
        // StepInto event handler
        //
        private void OnStepInto(OracleProviderViewMenuCommand command)
        {
            // Mirrors OnRunDebug step for step, including the silent return when a debugger is
            // running, and passes the StepInto mode to StartDebuggerForDirDbg.
            string funcName = "OraclProviderePackageMethodCommandHandler.OnStepInto";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
                    funcName, "Begin step into package method in debugging mode", 0, null);

                IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport =
                exConn.Connection.GetService(
                    typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode nodeObj = exConn.FindNode(command.ItemId);

                // Retrieving Package Identifier
                IVsDataObjectIdentifier pkgBdyOrSpecIdentifier = nodeObj.Parent.Object.Identifier;
                IVsDataObjectIdentifier pkgMethodIdentifier = nodeObj.Object.Identifier;

                string pkgMethodName = pkgMethodIdentifier[2] as string;
                string pkgMethodOwnerStr = pkgMethodIdentifier[3] as string;
                string pkgNameStr = pkgMethodIdentifier[0] as string;
                // The same positional identifier layout applies here; a part that is not a boxed
                // uint throws and ends in the general catch.
                uint pkgMethodOverload = (uint)pkgMethodIdentifier[1];

                // Retrieving Package and Package Method node types
                string pkgNodeType = nodeObj.Parent.Object.Type.Name;
                string pkgMethodNodeType = nodeObj.Object.Type.Name;

                // Refresh node to ensure
                // the cached version of
                // the node properties
                // is updated
                nodeObj.Parent.Refresh(true);

                // Get OracleUILConnCtx from connection provider
                OracleUILConnCtx oraUILConnCtx = connSupport.GetOracleUILConnectionCtx(pkgMethodOwnerStr);

                // Reconstructing PackageMethod Object from identifier
                Package pkgObj = oraUILConnCtx.GetPackage(pkgNameStr, pkgMethodOwnerStr);

                if (pkgObj == null || pkgObj.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcName,
                        string.Format("Error - Cannot step into package method: {0} for package: {1}.{2}. Package object does not exist in the database",
                            pkgMethodName, pkgMethodOwnerStr, pkgNameStr), 0, null);

                    HandleObjectNotFound(command.ViewHierarchy, pkgBdyOrSpecIdentifier, pkgNodeType);
                    return;
                }

                if(!pkgObj.IsInitialized)
                {
                  pkgObj.Initialize();
                }

                PackageMethod pkgMethodObj = null;

                if (pkgMethodOverload == 0)
                    // If its a standalone/no overload number pkg method, handle by identifier since the Item function always adds the overload by default
                    pkgMethodObj = pkgObj.Methods[string.Format("\"{0}\"", pkgMethodName)];
                else
                {
                    // Loop through the methods to find the one with the same overload number in case of overloads
                    foreach (PackageMethod pkgMet in pkgObj.Methods)
                    {
                        if (pkgMet.Name == pkgMethodName && pkgMet.OverLoadNumber == pkgMethodOverload)
                        {
                            pkgMethodObj = pkgMet;
                            break;
                        }
                    }
                }

                if (pkgMethodObj == null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcName,
                        string.Format("Error - Cannot step into package method: {0} for package: {1}.{2}. Package method does not exist in package object in the database",
                            pkgMethodName, pkgMethodOwnerStr, pkgNameStr), 0, null);

                    HandleObjectNotFound(command.ViewHierarchy, pkgMethodIdentifier, pkgMethodNodeType);
                    return;
                }

                // Returns without a message when a debugger is already running, so no further
                // session is launched from this handler.
                if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
                    return;

                if(!pkgMethodObj.IsInitialized)
                {
                  pkgMethodObj.Initialize();
                }

                if (OracleUILMethodDoc.SynchronizeDocumentWindowForObject(oraUILConnCtx, pkgMethodObj, null))
                {
                    // Checks to see if schema is compiled for debug
                    // in the database. If not, recompile SYS_PLSQL header
                    // in database and synchronize the body if dirty
                    // Just bail if user clicks 'Cancel'
                    bool forceRecompile =
                        (pkgObj.Body != null && 
                        !pkgObj.Body.IsCompiledWithDebug);

                    // forceRecompile was read before this prompt, so the branch below detects a
                    // body that became debug-compiled during it.
                    if(OracleUILMethodDoc.PromptForSaveDuringDebug(pkgMethodObj, oraUILConnCtx))
                    {
                      if(forceRecompile &&
                          pkgObj.Body.IsCompiledWithDebug)
                      {
                          // As in OnRunDebug, only the first child of the package node decides
                          // whether the parent is refreshed.
                          var specNode = nodeObj.Parent.Children[0];

                        // Refresh if body not compiled with debug
                        if(specNode != null &&
                            specNode.Object != null &&
                            specNode.Object.Type.Name.Equals("PackageBody") &&
                            !(bool)specNode.Object.Properties["IsCompiledWithDebug"])
                        {
                            nodeObj.Parent.Refresh();
                        }
                      }

                      // The arguments are the same as in the RunDebug launch; only the mode is
                      // StepInto.
                      OracleProviderUtilities.StartDebuggerForDirDbg(
                          connSupport, oraUILConnCtx,
                          OracleVSGDebugType.PackageBodyType,
                          OracleVSGDirectDebugMode.StepInto, pkgMethodOwnerStr,
                          pkgMethodName, pkgMethodObj.Parent.OwnerSchemaName,
                          pkgMethodObj.Parent.Name);
                    }
                }
            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcName,
                    "Package method no longer exists in the database", 0, ex);

                // The node is removed only for OBJECT_DELETED or a not-exists error code; other
                // Omo errors are logged without any message.
                if (ex.ErrorCode == OracleOmoErrors.OBJECT_DELETED ||
                    OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception ex)
            {
              // Every exception except a UserCancel OracleIntEx is logged and shown in a message
              // box.
              var intEx = ex as OracleIntEx;

              // Suppressing only if "Run" dlg window is cancelled by the user
              if(intEx == null || intEx.ExType != OracleIntExType.UserCancel)
              {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcName,
                    "Exception when step into package method in debugging mode", 0, ex);

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, // title
                    ex.Message, //text
                    0,
                    OracleVSGMsgBoxBtns.Ok, //msgBoxBtns
                    OracleVSGMsgBoxBtn.Ok, //msgBoxBtn
                    OracleVSGMsgBoxIcon.NoIcon //msgBoxIcon
                    );
              }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, funcName, 
                    "End step into package method in debugging mode", 0, null);
            }
        }

        /// <summary>
        /// Edit Specification event handler
        /// </summary>
        /// <param name="command"></param>
        private void OnEditSpecification(OracleProviderViewMenuCommand command)
        {
            string funcName = "OracleProviderPackageMethodCommandHandler.OnEditSpecification";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                funcName, "Begin launching PL/SQL editor with package specification for package method", 0, null);

            // With editBody false, OnEditMethod opens the package node that holds the method and
            // never searches for a body node; useBodyOnly has no effect on that path.
            OnEditMethod(command, false, false);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                funcName, "End launching PL/SQL editor with package specification for package method", 0, null);
        }

        /// <summary>
        /// Edit body event handler
        /// </summary>
        /// <param name="command"></param>
        private void OnEditBody(OracleProviderViewMenuCommand command)
        {
            string funcName = "OracleProviderPackageMethodCommandHandler.OnEditSpecification";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                 funcName, "Begin launching PL/SQL editor with package body for package method", 0, null);

            // With both flags true, OnEditMethod targets the body node and returns without opening
            // anything when the package has no body node in the explorer.
            OnEditMethod(command, true, true);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, 
                funcName, "End launching PL/SQL editor with package body for package method", 0, null);
        }

        /// <summary>
        /// Edit event handler
        /// </summary>
        /// <param name="command"></param>
        private void OnEdit(OracleProviderViewMenuCommand command)
        {
            // Compile is also mapped to this handler in Initialize, so choosing Compile opens the
            // editor in the same way as Edit.
            string funcName = "OracleProviderPackageMethodCommandHandler.OnEdit";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                funcName, "Begin launching PL/SQL editor with package code for package method", 0, null);

            // editBody true with useBodyOnly false prefers the body node. When it is missing,
            // OnEditMethod falls back to the package node and clears editBody, so the package-type
            // handlers are attached.
            OnEditMethod(command, true, false);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                funcName, "End launching PL/SQL editor with package code for package method", 0, null);
        }

        /// <summary>
        /// Edit method body and/or specification
        /// </summary>
        /// <param name="command"></param>
        /// <param name="editBody"></param>
        /// <param name="useBodyOnly"></param>
        private void OnEditMethod(
            OracleProviderViewMenuCommand command, 
            bool editBody, bool useBodyOnly)
        {
            // Shares the node, package and method resolution of the run handlers. It then chooses
            // which explorer node the editor is tied to and wires refresh, save and compile
            // handlers for that node. It writes no entry or exit log of its own; its three callers
            // do.
            string funcName = "OracleProviderPackageMethodCommandHandler.OnEditMethod";

            // Every exception is caught here and none reaches the user as a message box. Omo
            // errors may remove the node; anything else is only logged.
            try
            {
                IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport =
                exConn.Connection.GetService(
                    typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode nodeObj = exConn.FindNode(command.ItemId);

                // Retrieving Package Identifier
                IVsDataObjectIdentifier pkgBdyOrSpecIdentifier = nodeObj.Parent.Object.Identifier;
                IVsDataObjectIdentifier pkgMethodIdentifier = nodeObj.Object.Identifier;

                string pkgMethodName = pkgMethodIdentifier[2] as string;
                string pkgMethodOwnerStr = pkgMethodIdentifier[3] as string;
                string pkgNameStr = pkgMethodIdentifier[0] as string;
                // The positional layout matches the run handlers; a part that is not a boxed uint
                // throws into the general catch, which only logs.
                uint pkgMethodOverload = (uint)pkgMethodIdentifier[1];

                // Retrieving Package node type
                string pkgNodeType = nodeObj.Parent.Object.Type.Name;
                string pkgMethodNodeType = nodeObj.Object.Type.Name;

                // Refresh node to ensure
                // the cached version of
                // the node properties
                // is updated
                nodeObj.Parent.Refresh(true);

                // Get OracleUILConnCtx from connection provider
                OracleUILConnCtx oraUILConnCtx = connSupport.GetOracleUILConnectionCtx(pkgMethodOwnerStr);

                // Reconstructing PackageMethod Object from identifier
                Package pkgObj = oraUILConnCtx.GetPackage(pkgNameStr, pkgMethodOwnerStr);

                if (pkgObj == null || pkgObj.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcName,
                        string.Format("Error - Cannot edit package method: {0} for package: {1}.{2}. Package object does not exist in the database",
                            pkgMethodName, pkgMethodOwnerStr, pkgNameStr), 0, null);

                    HandleObjectNotFound(command.ViewHierarchy, pkgBdyOrSpecIdentifier, pkgNodeType);
                    return;
                }

                if(!pkgObj.IsInitialized)
                {
                  pkgObj.Initialize();
                }

                PackageMethod pkgMethodObj = null;

                if (pkgMethodOverload == 0)
                    // If its a standalone/no overload number pkg method, handle by identifier since the Item function always adds the overload by default
                    pkgMethodObj = pkgObj.Methods[string.Format("\"{0}\"", pkgMethodName)];
                else
                {
                    // Loop through the methods to find the one with the same overload number in case of overloads
                    foreach (PackageMethod pkgMet in pkgObj.Methods)
                    {
                        if (pkgMet.Name == pkgMethodName && pkgMet.OverLoadNumber == pkgMethodOverload)
                        {
                            pkgMethodObj = pkgMet;
                            break;
                        }
                    }
                }

                if (pkgMethodObj == null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcName,
                        string.Format("Error - Cannot edit package method: {0} for package: {1}.{2}. Package method does not exist in package object in the database",
                            pkgMethodName, pkgMethodOwnerStr, pkgNameStr), 0, null);

                    HandleObjectNotFound(command.ViewHierarchy, pkgMethodIdentifier, pkgMethodNodeType);
                    return;
                }

                // Both values are full names of explorer nodes handed to the refresh, save and
                // compile handlers. Each branch below either assigns both or returns.
                string parentUrn;
                string targetUrn;

                // Determine parent and target url
                if(!editBody)
                {
                    // For a spec edit, the target is the package node containing the method, and
                    // the parent URN is that node's own parent.
                    targetUrn = nodeObj.Parent.FullName;

                    parentUrn = nodeObj.Parent.Parent.FullName;
                }
                else
                {
                    // Navigate through the tree to find
                    // the PackageBody folder.
                    int pkgBodyNodeIdx = 
                        OracleProviderDataExplorerConnectionUtilities.FindChild(exConn, 
                            nodeObj.Parent.ItemId, 
                            new object[] { pkgMethodOwnerStr, pkgNameStr });

                    // If PackageBody folder found, 
                    // set targetUrn
                    if(pkgBodyNodeIdx != -1)
                    {
                        // FindChild looks under the package node for a child keyed by owner and
                        // package name and reports -1 when there is none. A found index is mapped
                        // back to its node for the URN, with the body node as target and the
                        // package node as its parent.
                        targetUrn = exConn.FindNode(pkgBodyNodeIdx).FullName;

                        // Set parent URN to its previous parent which
                        // is the package node
                        parentUrn = nodeObj.Parent.FullName;
                    }
                    // If package folder not found
                    // but useBodyOnly is true, we should
                    // return here
                    else if(useBodyOnly)
                    {
                        // Edit Body ends here without opening anything and without logging an
                        // error when the body node is absent.
                        return;
                    }
                    // If package folder not found
                    // and useBodyOnly is false, then
                    // we should just default 
                    // to editing the Package node
                    // and updating the parent
                    // and target URN accordingly
                    else
                    {
                        // Set targetURN
                        targetUrn = nodeObj.Parent.FullName;

                        // Set parent URN to its previous parent's parent,
                        // since PackageBody folder not found
                        parentUrn = nodeObj.Parent.Parent.FullName;

                        // Reset edit body flag
                        editBody = false;
                    }
                }

                // Show PL/SQL Editor
                OracleProviderRefreshObjectEventCommandHandler refreshObjHandler =
                    new OracleProviderRefreshObjectEventCommandHandler(exConn,
                        parentUrn, targetUrn);

                // The refresh handler is created before the window and passed into
                // LaunchDocWindow. The save and compile handlers are attached only once a window
                // comes back. By this point editBody may have been cleared by the fallback branch
                // above.
                OracleUILMethodDoc editMethod =
                    OracleUILMethodDoc.LaunchDocWindow(pkgMethodObj, oraUILConnCtx, (OracleUILConnChildNodeBase)null, editBody, false, refreshObjHandler);

                // A null result from LaunchDocWindow leaves the save and compile handlers
                // unattached.
                if (editMethod != null)
                {
                    OracleProviderSaveObjectEventCommandHandler saveObjHandler =
                        new OracleProviderSaveObjectEventCommandHandler(exConn,
                            parentUrn, targetUrn);

                    OracleProviderCompileObjectEventCommandHandler compileObjHandler =
                        new OracleProviderCompileObjectEventCommandHandler(exConn,
                        parentUrn, targetUrn);

                    // editBody selects the object type code. PackageBodyType applies when the body
                    // node was targeted, and PackageType applies to the spec or fallback case,
                    // matching the target URN chosen above.
                    if (editBody)
                    {
                        saveObjHandler.AttachEventHandler(editMethod, (int)OracleProviderObjectTypes.PackageBodyType);
                        compileObjHandler.AttachEventHandler(editMethod, (int)OracleProviderObjectTypes.PackageBodyType);
                    }
                    else
                    {
                        saveObjHandler.AttachEventHandler(editMethod, (int)OracleProviderObjectTypes.PackageType);
                        compileObjHandler.AttachEventHandler(editMethod, (int)OracleProviderObjectTypes.PackageType);
                    }
                }
            }
            catch (OmoException ex)
            {
                // Unlike the run and debug handlers, only OBJECT_DELETED leads to
                // HandleObjectNotFound here; other not-exists error codes are only logged.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcName,
                    "Package object no longer exists in the database", 0, ex);

                if (ex.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception ex)
            {
                // No message box is shown for general exceptions on the edit path; the error
                // appears only in debug output and the activity log.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcName,
                    "Exception when launching PL/SQL editor for package method", 0, ex);
            }
        }

        //
        // Update command status event handler
        //
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            // The int command ID is cast to uint so it can be compared with the uint-cast
            // OracleRESSat constants in the switch.
            uint cmdId = (uint)(command.CommandID.ID);
            switch (cmdId)
            {
                // Compile
                case (uint)OracleRESSat.cmdidCompile:
                    // Compile, the only command registered with this status callback, is hidden on
                    // every status update. Any other ID leaves the command unchanged.
                    command.Visible = false;
                    break;
            }
        }
    }
}
