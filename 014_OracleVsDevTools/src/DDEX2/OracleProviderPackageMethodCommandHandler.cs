/*
 * Maps data explorer menu commands on a package method node to actions: it opens the PL/SQL editor
 * on the package specification or body, runs the method through a run dialog, or starts the direct
 * debugger in run or step-into mode. Initialize fills the inherited command builder dictionary
 * with one delegate per command ID. Each delegate builds an OracleProviderViewMenuCommand bound to
 * the item, the hierarchy and a handler, and two of those delegates are wrapped in a version
 * builder. The run, debug and edit paths split the node's identifier into package, overload,
 * method and schema, fetch the package through a schema connection context and then locate the
 * method before acting. If the package or method is missing, or an OmoException reports a deleted
 * object, they call HandleObjectNotFound for the command's item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Resources;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools.DDEX2.Resources;
using Oracle.VsDevTools.DDEX2;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// A handler object holds nothing beyond the inherited dictionary, so the static instance
    /// serves every package method node.
    /// </summary>
    internal class OracleProviderPackageMethodCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Instance

        /// <summary>
        /// Returns the object created by the static initializer of m_vInstance. The public
        /// constructor can still create others, each with its own dictionary.
        /// </summary>
        public static OracleProviderPackageMethodCommandHandler Instance
        {
            get { return m_vInstance; }
        }

        #endregion

        //---------------------------------------------------------------------
        // CTOR
        //---------------------------------------------------------------------

        #region Ctor

        public OracleProviderPackageMethodCommandHandler()
        {
        }

        #endregion

        #region Private members

        // used to construct an instance of the command handler
        static private OracleProviderPackageMethodCommandHandler m_vInstance = new OracleProviderPackageMethodCommandHandler();

        #endregion

        #region Public methods

        /// <summary>
        /// Must run before the dictionary is consulted, because this method creates it. Each Add
        /// uses a distinct command ID, and Dictionary.Add would throw ArgumentException if an ID
        /// were repeated.
        /// </summary>
        public override void Initialize()
        {
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            // Command 3 is the only one built with two callbacks, OnUpdateCommandStatus and then
            // OnEdit. That status callback's only effect is to hide the command 3 item.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 3),
                        new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                                                                     {
                                                                         // Each delegate captures nothing but this handler's
                                                                         // methods, so every call builds a fresh command
                                                                         // object for whichever item and hierarchy it is
                                                                         // given.
                                                                         return new OracleProviderViewMenuCommand(itemId,
                                                                                                                  viewHierarchy,
                                                                                                                  command,
                                                                                                                  OnUpdateCommandStatus,
                                                                                                                  OnEdit);
                                                                     }));
            // Commands 38 and 39 lead to OnEditSpecification and OnEditBody, which differ only in
            // the flags they pass to OnEditMethod.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 38),
                       new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                       {
                           return new OracleProviderViewMenuCommand(itemId,
                                                                    viewHierarchy,
                                                                    command,
                                                                    OnEditSpecification);
                       }));
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 39),
                        new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                        {
                            return new OracleProviderViewMenuCommand(itemId,
                                                                     viewHierarchy,
                                                                     command,
                                                                     OnEditBody);
                        }));
            // Command 33 runs the method through OracleUILRunDialog without the debugger.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 33),
                        new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                        {
                            return new OracleProviderViewMenuCommand(itemId,
                                                                     viewHierarchy,
                                                                     command,
                                                                     OnRun);
                        }));
            // Unlike the others, the delegate for command 60 is wrapped. An
            // OracleProviderViewCommandVersionBuilder is constructed around the inner delegate
            // with the string "9.2.0.0.0" and null, and its CreateViewMenuCommand method is the
            // delegate stored in the dictionary. Command creation therefore goes through that
            // builder rather than straight to the inner delegate.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 60),
                        new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                                                        new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                                                        {
                                                            return new OracleProviderViewMenuCommand(itemId,
                                                                                                     viewHierarchy,
                                                                                                     command,
                                                                                                     OnStepInto);
                                                        }), "9.2.0.0.0", null).CreateViewMenuCommand));

            // Command 67 uses the same wrapping and version string as command 60, but its inner
            // delegate binds OnRunDebug instead of OnStepInto.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 67),
                        new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                                                        new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                                                        {
                                                            return new OracleProviderViewMenuCommand(itemId,
                                                                                                     viewHierarchy,
                                                                                                     command,
                                                                                                     OnRunDebug);
                                                        }), "9.2.0.0.0", null).CreateViewMenuCommand));
        }
        #endregion

        #region Private methods

        // This method will execute the 'package method run' command. 
        private void OnRun(OracleProviderViewMenuCommand command)
        {
            // THIS_METHOD_NAME tags every activity log entry this method writes. That includes the
            // exit entry in the finally block, which is written on every path, including the early
            // returns.
            const string THIS_METHOD_NAME = "OracleProviderPackageMethodCommandHandler.OnRun";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, THIS_METHOD_NAME,
                "Begin executing package method", 0, null);

            try
            {
                // The explorer connection supplies both the connection support service and the
                // node lookup by the command's item ID.
                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport support =
                    connection.Connection.GetService(typeof (IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(support.UILConnection.Name);

                // The node found here supplies the identifier below and, on the not-found path,
                // its parent's item ID.
                IVsDataExplorerNode node = connection.FindNode(command.ItemId);

                // The identifier parts are read by position. The overload is unboxed straight to
                // uint, so a value boxed as any other type throws InvalidCastException, which the
                // general catch logs and reports.
                IVsDataObjectIdentifier id = node.Object.Identifier;
                // method name
                string strMethodName = id[2] as string;
                // schema name
                string strSchemaName = id[3] as string;
                // package name
                string strPackageName = id[0] as string;
                // overload number
                uint overload = (uint)id[1];

                // The context is opened for the method's own schema, and the package is then
                // fetched by package name and schema name through that context.
                OracleUILConnCtx ctx = support.GetOracleUILConnectionCtx(strSchemaName);

                Oracle.Management.Omo.Package package = ctx.GetPackage(strPackageName, strSchemaName);
                // A package that is missing and one whose State is Deleted take the same path.
                if ((package == null) ||
                    (package.State == ObjectState.Deleted))
                {
                    int parentItemId = node.Parent.ItemId;
                    // When the parent's item ID is -1, the method returns without logging or
                    // calling HandleObjectNotFound. Otherwise it does both and then returns.
                    if (parentItemId != -1)
                    {
                        // We don't know which object got renamed or deleted, so just refresh the appropriate ones that have children
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, THIS_METHOD_NAME,
                            string.Format("Error - Cannot run package method: {0} for package: {1}.{2}. Package object does not exist in the database",
                                            strMethodName, strSchemaName, strPackageName));
                        HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    }
                    return;
                }

                // The package is initialized, if it is not already, before its Methods collection
                // is read below.
                if (!package.IsInitialized)
                    package.Initialize();

                Oracle.Management.Omo.PackageMethod method = null;
                // Overload 0 means a keyed lookup with the name wrapped in double quotes, so
                // method FOO is looked up under "FOO" including the quote characters. Any other
                // overload is matched by a scan: for overload 2, the first member whose Name is
                // FOO and whose OverLoadNumber is 2 is taken.
                if (overload == 0)
                {
                    // Without an overload number, look for the double quoted method name
                    method = package.Methods[string.Format("\"{0}\"", strMethodName)];
                }
                else
                {
                    // look for the method with the matching name and overload number
                    foreach (Oracle.Management.Omo.PackageMethod com in package.Methods)
                    {
                        // The uint overload is cast to int for the comparison. String == compares
                        // ordinally and case-sensitively, so the name must match exactly.
                        if (com.Name == strMethodName &&
                            com.OverLoadNumber == (int)overload)
                        {
                            // The break keeps the first match if more than one member qualified.
                            method = com;
                            break;
                        }
                    }
                }

                // Reached when no method was found. Unlike the package case, HandleObjectNotFound
                // is called here without checking the parent's item ID.
                if (method == null)
                {
                    // We don't which object got renamed or deleted, so just refresh the appropriate one that has children
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, THIS_METHOD_NAME,
                        string.Format("Error - Cannot run package method: {0} for package: {1}.{2}. Package method does not exist in package object in the database",
                                        strMethodName, strSchemaName, strPackageName));
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }

                // The method is initialized before it is given to the run dialog, which is the
                // last step of the try block.
                if (!method.IsInitialized)
                    method.Initialize();

                // The dialog gets the resolved method and the UILConn of the same context that
                // fetched the package.
                OracleUILRunDialog runDlg = new OracleUILRunDialog(method, ctx.UILConn);
                runDlg.Run();
            }
            catch (OmoException eOmo)
            {
                // Every OmoException is traced and logged under a not-exists message, whatever its
                // code. No message box is shown on this path.
                OracleSVCDbg.WriteLine(eOmo);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, THIS_METHOD_NAME,
                    "Package method no longer exists in the database", 0, eOmo);

                // HandleObjectNotFound runs only for the OBJECT_DELETED code or a code that
                // IsObjectNotExistsError accepts. Any other Omo error is only logged.
                if ((OracleOmoErrors.OBJECT_DELETED == eOmo.ErrorCode) ||
                    OracleDatabaseErrors.IsObjectNotExistsError(eOmo.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                // An OracleIntEx of type UserCancel is dropped without any trace, log entry or
                // message. Any other exception, whether an OracleIntEx or not, is traced, logged
                // and shown with its own message text.
                OracleIntEx exInt = ex as OracleIntEx;
                if ((exInt == null) || (exInt.ExType != OracleIntExType.UserCancel))
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, THIS_METHOD_NAME,
                        "Exception when executing package method", 0, ex);

                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0,
                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, THIS_METHOD_NAME,
                        "End executing package method", 0, null);
            }
        }

        // This method will execute the 'package method run debug' command.  
        private void OnRunDebug(OracleProviderViewMenuCommand command)
        {
            // Uses the same lookup and not-found handling as OnRun, then hands off to the direct
            // debugger instead of the run dialog.
            const string THIS_METHOD_NAME = "OracleProviderPackageMethodCommandHandler.OnRunDebug";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, THIS_METHOD_NAME,
                "Begin executing package method in debugging mode", 0, null);

            try
            {
                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport support =
                    connection.Connection.GetService(typeof (IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(support.UILConnection.Name);

                IVsDataExplorerNode node = connection.FindNode(command.ItemId);

                IVsDataObjectIdentifier id = node.Object.Identifier;
                // method name
                string strMethodName = id[2] as string;
                // schema name
                string strSchemaName = id[3] as string;
                // package name
                string strPackageName = id[0] as string;
                // overload number
                uint overload = (uint)id[1];

                // The context opened here is passed to both the save prompt and the debugger start
                // below.
                OracleUILConnCtx ctx = support.GetOracleUILConnectionCtx(strSchemaName);

                Oracle.Management.Omo.Package package = ctx.GetPackage(strPackageName, strSchemaName);
                if ((package == null) ||
                    (package.State == ObjectState.Deleted))
                {
                    int parentItemId = node.Parent.ItemId;
                    if (parentItemId != -1)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, THIS_METHOD_NAME,
                            string.Format("Error - Cannot run package method: {0} in debugging mode for package: {1}.{2}. Package object does not exist in the database",
                                            strMethodName, strSchemaName, strPackageName));

                        // We don't which object got renamed or deleted, so just refresh the appropriate one that has children
                        HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    }
                    return;
                }

                // The package must be initialized before its Methods collection and its Body are
                // read.
                if (!package.IsInitialized)
                    package.Initialize();

                Oracle.Management.Omo.PackageMethod method = null;
                // The same two lookups as in OnRun: a key with the name in double quotes when the
                // overload is 0, otherwise a scan for a matching name and overload number.
                if (overload == 0)
                {
                    // Without an overload number, look for the double quoted method name
                    method = package.Methods[string.Format("\"{0}\"", strMethodName)];
                }
                else
                {
                    // look for the method with the matching name and overload number
                    foreach (Oracle.Management.Omo.PackageMethod com in package.Methods)
                    {
                        if (com.Name == strMethodName &&
                            com.OverLoadNumber == (int)overload)
                        {
                            method = com;
                            break;
                        }
                    }
                }

                // A method that is still null leads to logging and HandleObjectNotFound, with no
                // check on the parent's item ID.
                if (method == null)
                {
                    // We don't which object got renamed or deleted, so just refresh the appropriate one that has children
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, THIS_METHOD_NAME,
                        string.Format("Error - Cannot run package method: {0} in debugging mode for package: {1}.{2}. Package method does not exist in package object in the database",
                                        strMethodName, strSchemaName, strPackageName));

                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }

                // If a debugging session is already running, the command ends silently here. This
                // comes after the lookup but before the method is initialized or any prompt
                // appears.
                if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
                    return;

                if (!method.IsInitialized)
                    method.Initialize();
                // bNeedsRecompile records the body's debug-compile state before the save prompt,
                // so a change made during the prompt can be detected afterwards. A null Body
                // leaves it false, and that also keeps the later check from reading Body.
                bool bNeedsRecompile = false;
                if ((package.Body != null) && (!package.Body.IsCompiledWithDebug))
                    bNeedsRecompile = true;

                // Debugging starts only when PromptForSaveDuringDebug returns true. A false result
                // ends the command with nothing more done.
                if(OracleUILMethodDoc.PromptForSaveDuringDebug(method, ctx))
                {
                    // refresh the parent node if the body has now been compiled with debug information
                    if (bNeedsRecompile && package.Body.IsCompiledWithDebug &&
                        !(bool)node.Object.Properties["IsCompiledWithDebug"])
                    {
                        // Example: the body lacked debug information before the prompt, has it
                        // afterwards, and the node's IsCompiledWithDebug property is still false.
                        // All three conditions hold, so the parent is refreshed. If the property
                        // already reads true, no refresh happens.
                        node.Parent.Refresh();
                    }
                    // Along with the schema and method names from the identifier, the call passes
                    // the owner schema and name of the method's parent package and the RunDebug
                    // mode.
                    OracleProviderUtilities.StartDebuggerForDirDbg(support,
                                                                    ctx,
                                                                    OracleVSGDebugType.PackageBodyType,
                                                                    OracleVSGDirectDebugMode.RunDebug,
                                                                    strSchemaName,
                                                                    strMethodName,
                                                                    method.Parent.OwnerSchemaName,
                                                                    method.Parent.Name);
                }
            }
            catch (OmoException eOmo)
            {
                // The filtering is the same as in OnRun: every OmoException is traced and logged,
                // but the refresh happens only for deleted or not-exists codes.
                OracleSVCDbg.WriteLine(eOmo);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, THIS_METHOD_NAME,
                    "Package method no longer exists in the database", 0, eOmo);

                // We don't know which object got renamed or deleted, so just refresh the appropriate ones that have children
                if ((OracleOmoErrors.OBJECT_DELETED == eOmo.ErrorCode) ||
                    OracleDatabaseErrors.IsObjectNotExistsError(eOmo.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                // A user cancellation is silent here as well. Any other exception is traced,
                // logged and reported in a message box.
                OracleIntEx exInt = ex as OracleIntEx;
                if ((exInt == null) || (exInt.ExType != OracleIntExType.UserCancel))
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, THIS_METHOD_NAME,
                        "Exception when executing package method in debugging mode", 0, null);

                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0,
                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                // Written from finally, so the exit entry follows the early returns for an active
                // debugger or a declined prompt too.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, THIS_METHOD_NAME,
                        "End executing package method in debugging mode", 0, null);
            }
        }

        // This method will execute the 'package method step into' command.  
        private void OnStepInto(OracleProviderViewMenuCommand command)
        {
            // Follows the same steps as OnRunDebug and differs only in its log text and the debug
            // mode it passes.
            const string THIS_METHOD_NAME = "OracleProviderPackageMethodCommandHandler.OnStepInto";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, THIS_METHOD_NAME,
                "Begin step into package method in debugging mode", 0, null);

            try
            {
                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport support =
                    connection.Connection.GetService(typeof (IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                // Statement tracing is started for the connection's name before any database
                // lookup.
                OracleProviderUtilities.DisplayStatementTracing(support.UILConnection.Name);


                IVsDataExplorerNode node = connection.FindNode(command.ItemId);

                IVsDataObjectIdentifier id = node.Object.Identifier;
                // method name
                string strMethodName = id[2] as string;
                // schema name
                string strSchemaName = id[3] as string;
                // package name
                string strPackageName = id[0] as string;
                // overload number
                uint overload = (uint)id[1];

                // Everything from here to the debugger start repeats the OnRunDebug sequence:
                // fetch the package, initialize it, find the method, then check the debugger.
                OracleUILConnCtx ctx = support.GetOracleUILConnectionCtx(strSchemaName);

                Oracle.Management.Omo.Package package = ctx.GetPackage(strPackageName, strSchemaName);
                if ((package == null) ||
                    (package.State == ObjectState.Deleted))
                {
                    int parentItemId = node.Parent.ItemId;
                    if (parentItemId != -1)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, THIS_METHOD_NAME,
                            string.Format("Error - Cannot step into package method: {0} for package: {1}.{2}. Package object does not exist in the database",
                                strMethodName, strSchemaName, strPackageName));

                        // We don't know which object got renamed or deleted, so just refresh the appropriate ones that have children
                        HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    }
                    return;
                }

                if (!package.IsInitialized)
                    package.Initialize();

                Oracle.Management.Omo.PackageMethod method = null;
                if (overload == 0)
                {
                    // Without an overload number, look for the double quoted method name
                    method = package.Methods[string.Format("\"{0}\"", strMethodName)];
                }
                else
                {
                    // look for the method with the matching name and overload number
                    foreach (Oracle.Management.Omo.PackageMethod com in package.Methods)
                    {
                        if (com.Name == strMethodName &&
                            com.OverLoadNumber == (int)overload)
                        {
                            method = com;
                            break;
                        }
                    }
                }

                // A method that is still null after the lookup is logged and handed to
                // HandleObjectNotFound without a parent check.
                if (method == null)
                {
                    // We don't which object got renamed or deleted, so just refresh the appropriate one that has children
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, THIS_METHOD_NAME,
                        string.Format("Error - Cannot step into package method: {0} for package: {1}.{2}. Package method does not exist in package object in the database",
                            strMethodName, strSchemaName, strPackageName));

                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }

                // As in OnRunDebug, an active debugger ends the command silently.
                if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
                    return;

                if (!method.IsInitialized)
                    method.Initialize();

                // The body's debug-compile state is recorded before the prompt so a recompile
                // during the prompt can trigger the parent refresh below.
                bool bNeedsRecompile = false;
                if ((package.Body != null) && (!package.Body.IsCompiledWithDebug))
                    bNeedsRecompile = true;

                if (OracleUILMethodDoc.PromptForSaveDuringDebug(method, ctx))
                {
                    // refresh the parent node if the body has now been compiled with debug information
                    if (bNeedsRecompile && package.Body.IsCompiledWithDebug &&
                        !(bool)node.Object.Properties["IsCompiledWithDebug"])
                    {
                        node.Parent.Refresh();
                    }
                    // StepInto is the only argument that differs from the call in OnRunDebug.
                    OracleProviderUtilities.StartDebuggerForDirDbg(support,
                                                                    ctx,
                                                                    OracleVSGDebugType.PackageBodyType,
                                                                    OracleVSGDirectDebugMode.StepInto,
                                                                    strSchemaName,
                                                                    strMethodName,
                                                                    method.Parent.OwnerSchemaName,
                                                                    method.Parent.Name);
                }
            }
            catch (OmoException eOmo)
            {
                OracleSVCDbg.WriteLine(eOmo);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, THIS_METHOD_NAME,
                    "Package method no longer exists in the database", 0, eOmo);

                // We don't know which object got renamed or deleted, so just refresh the appropriate ones that have children
                if ((OracleOmoErrors.OBJECT_DELETED == eOmo.ErrorCode) ||
                    OracleDatabaseErrors.IsObjectNotExistsError(eOmo.ErrorCode))
                {
                    // Reached only for deleted or not-exists codes. Other Omo errors are logged
                    // above and nothing more is done.
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleIntEx exInt = ex as OracleIntEx;
                // User cancellations are swallowed, and every other exception is traced, logged
                // and shown.
                if ((exInt == null) || (exInt.ExType != OracleIntExType.UserCancel))
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, THIS_METHOD_NAME,
                        "Exception when step into package method in debugging mode", 0, ex);

                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0,
                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, THIS_METHOD_NAME,
                    "End step into package method in debugging mode", 0, null);
            }
        }

        // This method will execute the 'package method edit specification' command.  
        // It launches a PL/SQL editor showing the package specification edit window
        private void OnEditSpecification(OracleProviderViewMenuCommand command)
        {
            // Calls OnEditMethod with editBody false, so the specification is opened and
            // useBodyOnly is never read.
            const string THIS_METHOD_NAME = "OracleProviderPackageMethodCommandHandler.OnEditSpecification";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, THIS_METHOD_NAME,
                "Begin launching PL/SQL editor with package specification for package method", 0, null);

            OnEditMethod(command, false, false);

            // Reached after failures too, because OnEditMethod catches exceptions itself rather
            // than letting them propagate.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, THIS_METHOD_NAME,
                "End launching PL/SQL editor with package specification for package method", 0, null);
        }

        // This method will execute the 'package method edit body' command.  
        // It launches a PL/SQL editor showing the package body edit window
        private void OnEditBody(OracleProviderViewMenuCommand command)
        {
            // Passes editBody and useBodyOnly as true. The body opens if a body node exists;
            // otherwise the command ends with no editor and no message.
            const string THIS_METHOD_NAME = "OracleProviderPackageMethodCommandHandler.OnEditBody";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, THIS_METHOD_NAME,
                "Begin launching PL/SQL editor with package body for package method", 0, null);

            // The entry and exit log lines around this call are the only ones the edit path
            // writes, apart from OnEditMethod's error and exception entries.
            OnEditMethod(command, true, true);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, THIS_METHOD_NAME,
                "End launching PL/SQL editor with package body for package method", 0, null);
        }

        // This method will execute the 'package method edit' command.  It launches a PL/SQL editor.
        private void OnEdit(OracleProviderViewMenuCommand command)
        {
            // Passes editBody true and useBodyOnly false, so the body opens when a body node
            // exists and the specification opens otherwise.
            const string THIS_METHOD_NAME = "OracleProviderPackageMethodCommandHandler.OnEdit";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, THIS_METHOD_NAME,
                "Begin launching PL/SQL editor with package code for package method", 0, null);

            OnEditMethod(command, true, false);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, THIS_METHOD_NAME,
                "End launching PL/SQL editor with package code for package method", 0, null);
        }

        /// <summary>
        /// Shared by the three edit commands. editBody chooses the body over the specification.
        /// useBodyOnly matters only when editBody is true and no body node is found, and then
        /// decides between falling back to the specification and doing nothing. It shows no message
        /// box on any path.
        /// </summary>
        private void OnEditMethod(OracleProviderViewMenuCommand command, bool editBody, bool useBodyOnly)
        {
            const string THIS_METHOD_NAME = "OracleProviderPackageMethodCommandHandler.OnEditMethod";
            try
            {
                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport support =
                    connection.Connection.GetService(typeof (IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(support.UILConnection.Name);

                // The method node found here is the anchor for the parent and grandparent paths
                // chosen below.
                IVsDataExplorerNode node = connection.FindNode(command.ItemId);

                IVsDataObjectIdentifier id = node.Object.Identifier;
                // package method name
                string strMethodName = id[2] as string;
                // schema name
                string strSchemaName = id[3] as string;
                // package name
                string strPackageName = id[0] as string;
                // overload number
                uint overload = (uint)id[1];

                // The context for the method's schema is used both to fetch the package and to
                // open the editor window.
                OracleUILConnCtx ctx = support.GetOracleUILConnectionCtx(strSchemaName);

                Oracle.Management.Omo.Package package = ctx.GetPackage(strPackageName, strSchemaName);
                if ((package == null) ||
                    (package.State == ObjectState.Deleted))
                {
                    int parentItemId = node.Parent.ItemId;
                    // As in the run handlers, a parent item ID of -1 means a silent return with no
                    // log entry or refresh.
                    if (parentItemId != -1)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, THIS_METHOD_NAME,
                            string.Format("Error - Cannot edit package method: {0} for package: {1}.{2}. Package object does not exist in the database",
                                strMethodName, strSchemaName, strPackageName));

                        // We don't which object got renamed or deleted, so just refresh the appropriate one that has children
                        HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    }
                    return;
                }

                if (!package.IsInitialized)
                    package.Initialize();

                Oracle.Management.Omo.PackageMethod method = null;
                // The method is located the same way as in the run and debug handlers. The editor
                // receives the method object rather than the package.
                if (overload == 0)
                {
                    // Without an overload number, look for the double quoted method name
                    method = package.Methods[string.Format("\"{0}\"", strMethodName)];
                }
                else
                {
                    // look for the method with the matching name and overload number
                    foreach (Oracle.Management.Omo.PackageMethod com in package.Methods)
                    {
                        if (com.Name == strMethodName &&
                            com.OverLoadNumber == (int)overload)
                        {
                            method = com;
                            break;
                        }
                    }
                }

                // Unlike the run handlers, the method is not initialized before the editor is
                // launched.
                if (method == null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, THIS_METHOD_NAME,
                        string.Format("Error - Cannot edit package method: {0} for package: {1}.{2}. Package method does not exist in package object in the database",
                            strMethodName, strSchemaName, strPackageName));

                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }

                // parentPath and parentParentPath are the explorer node names given to the
                // refresh, save and compile handlers. Every branch that continues past this if
                // sets both.
                string parentPath;
                string parentParentPath;
                // For the specification, the method node's parent and grandparent are used.
                if (!editBody)
                {
                    // Display Package method code
                    parentPath = node.Parent.FullName;
                    parentParentPath = node.Parent.Parent.FullName;
                }
                else
                {
                    // Display Package body code
                    int bodyItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(
                        connection, node.Parent.ItemId, new object[] { strSchemaName, strPackageName });
                    // FindChild searches under the method's parent item for a child keyed by
                    // schema and package name, and -1 means none was found. When one is found, the
                    // body node becomes parentPath and the method's parent becomes
                    // parentParentPath.
                    if (bodyItemId != -1)
                    {
                        parentPath = connection.FindNode(bodyItemId).FullName;
                        parentParentPath = node.Parent.FullName;
                    }
                    else if (!useBodyOnly)
                    {
                        // view package method specification instead if package body does not exist
                        parentPath = node.Parent.FullName;
                        parentParentPath = node.Parent.Parent.FullName;
                        // Clearing editBody makes the editor open the specification and makes the
                        // handlers below attach with 41 rather than 42.
                        editBody = false;
                    }
                    else
                    {
                        // Body-only editing with no body node returns before any handler or editor
                        // is created, and nothing is logged.
                        return;
                    }
                }
                // The refresh handler is created first because it is passed into the window
                // launch. The save and compile handlers are created only once a document exists.
                OracleProviderRefreshObjectEventCommandHandler oProviderRefreshObjectEventCommandHandler =
                        new OracleProviderRefreshObjectEventCommandHandler(connection, parentParentPath,
                                                                           parentPath);
                // editBody is passed as it stands after any fallback, with null and false for the
                // other two options.
                OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(method, ctx, null,
                                                                                editBody, false, oProviderRefreshObjectEventCommandHandler);
                // A null document means no save or compile handler is attached.
                if (doc != null)
                {
                    OracleProviderSaveObjectEventCommandHandler oProviderSaveObjectEventCommandHandler =
                        new OracleProviderSaveObjectEventCommandHandler(connection, parentParentPath, parentPath);
                    OracleProviderCompileObjectEventCommandHandler oProviderCompileObjectEventCommandHandler =
                        new OracleProviderCompileObjectEventCommandHandler(connection, parentParentPath, parentPath);
                    // Both handlers get the same number, chosen from the final editBody: 42 when
                    // the body is shown and 41 otherwise.
                    if (editBody)
                    {
                        oProviderSaveObjectEventCommandHandler.AttachEventHandler(doc, 42);
                        oProviderCompileObjectEventCommandHandler.AttachEventHandler(doc, 42);
                    }
                    else
                    {
                        oProviderSaveObjectEventCommandHandler.AttachEventHandler(doc, 41);
                        oProviderCompileObjectEventCommandHandler.AttachEventHandler(doc, 41);
                    }
                }
            }
            catch (OmoException eOmo)
            {
                // Only the OBJECT_DELETED code leads to HandleObjectNotFound here. The
                // IsObjectNotExistsError check used in the run and debug handlers is not applied.
                OracleSVCDbg.WriteLine(eOmo);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, THIS_METHOD_NAME,
                                                        "Package object no longer exists in the database", 0, eOmo);

                // We don't know which object got renamed or deleted, so just refresh the appropriate one that has children
                if (OracleOmoErrors.OBJECT_DELETED == eOmo.ErrorCode)
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                // Any other exception is traced and logged only. OracleIntEx cancellations get no
                // separate case, and the user sees no message.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, THIS_METHOD_NAME,
                    "Exception when launching PL/SQL editor for package method", 0, ex);
            }
        }

        // This method will execute the 'update command status' command.  
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            // The command's numeric ID is cast to uint for the comparison. Only ID 3 is hidden,
            // and no other ID is changed or made visible.
            uint nCmdId = (uint)command.CommandID.ID;
            if (3u == nCmdId)
            {
                command.Visible = false;
            }
        }

        #endregion
    }
}
