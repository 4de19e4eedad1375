/*
 * Runs the data-explorer menu commands for an Oracle package node: editing its specification,
 * editing its body, and compiling the package normally or for debugging. Initialize registers
 * builders in the inherited m_vCommandBuilderDictionary, and each builder creates an
 * OracleProviderViewMenuCommand bound to one private handler for the clicked item. Every handler
 * finds the package node, reads the owner and name from its identifier, does a blocking refresh of
 * that node, then loads and initializes the Package through the owner's connection context.
 * Missing objects are reported through the inherited HandleObjectNotFound. Editing the body also
 * looks up the body child node; when neither a body object nor such a node exists, it opens a new
 * body generated from the package's create SQL. Exceptions are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data;



namespace Oracle.VsDevTools.DDEX2
{
    /*****************************************
     * OracleProviderPackageCommandHandler
     *****************************************/
    internal class OracleProviderPackageCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Public

        /// <summary>
        /// Accesses the singleton instance of OraclePackageCommandHandler
        /// </summary>
        public static OracleProviderPackageCommandHandler Instance
        {
            // Returns the single instance from the static field. The constructor is protected, so
            // only this class and its subclasses can create others.
            get { return m_vInstance; }
        }

        protected OracleProviderPackageCommandHandler()
        {
        }

        public override void Initialize()
        {
            // The dictionary is created here, so calling Initialize again replaces every builder
            // registered before.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Id 52 opens the specification editor. Ids 40, 35 and 61 below are the same ids the
            // package body handler registers, but here they act on the package node.
            // Dictionary.Add rejects duplicate ids.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 52), new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditPackageSpecification));
            }));
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 40), new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditPackageBody));
            }));
            // Id 35 compiles the package normally. OnCompile and OnCompileDebug share CompileNode
            // and differ only in the compile type passed.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35), new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCompile));
            }));
            // The debug-compile builder for id 61 is wrapped in an
            // OracleProviderViewCommandVersionBuilder constructed with "9.2.0.0.0" and null. That
            // wrapper's CreateViewMenuCommand is what gets registered.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61),
                new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCompileDebug));
                }), "9.2.0.0.0", null).CreateViewMenuCommand));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when user hits on package spec menu item.
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand instance.</param>
        private void OnEditPackageSpecification(OracleProviderViewMenuCommand command)
        {
            // Source name for every activity-log entry in this method.
            const string METHOD_NAME = "OraclePackageCommandHandler.OnEditPackageSpecification";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHOD_NAME, "Begin launching PL/SQL editor with package specification for package", 0, null);

                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                // The as-cast gives null for any other connection-support type. The next line
                // would then throw, and the general catch below logs it.
                OracleProviderConnectionSupport connWrapper = connection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connWrapper.UILConnection.Name);

                // Get the request package node from the tree
                IVsDataExplorerNode packNode = connection.FindNode(command.ItemId) as IVsDataExplorerNode;

                // Find the node identifier
                IVsDataObjectIdentifier nodeId = packNode.Object.Identifier;
                // The identifier is treated as a list with the owner at index 0 and the package
                // name at index 1. For example, [HR, EMP_PKG] gives owner HR and package EMP_PKG.
                string packageName = ((IList<object>)nodeId)[1] as string;
                string ownerName = ((IList<object>)nodeId)[0] as string;
                // Unlike the body handler, missing-object reports here target the clicked package
                // node itself, so its own type is kept.
                string packType = packNode.Object.Type.Name;

                // Refresh the package node performing blockingRefresh
                packNode.Refresh(true);

                // Fetch the package object
                OracleUILConnCtx connCtxt = connWrapper.GetOracleUILConnectionCtx(ownerName);
                // The connection context is chosen by owner name, and the package is looked up by
                // name and owner within it.
                Oracle.Management.Omo.Package package = connCtxt.GetPackage(packageName, ownerName);

                // A null result or state NotInDatabase means the package is gone. The node is
                // reported missing and no editor opens.
                if (package == null || package.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, METHOD_NAME,
                        string.Format("Error - Cannot edit package specification for package: {0}.{1}. Package object does not exist in the database", ownerName, packageName),
                        0, null);
                    HandleObjectNotFound(command.ViewHierarchy, nodeId, packType);
                    return;
                }

                // Initialize requested package object
                if (!package.IsInitialized)
                {
                    package.Initialize();
                }

                // These full names, read after the refresh, tell the refresh, save and compile
                // handlers which tree nodes to update.
                string parentFullName = packNode.Parent.FullName;
                string nodeFullName = packNode.FullName;
                OracleProviderRefreshObjectEventCommandHandler refreshEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(connection, parentFullName, nodeFullName);
                // The Package object itself, which carries the specification, is opened. The
                // direct cast throws InvalidCastException for any other document type, and the
                // general catch logs it.
                OracleUILMethodDoc packSpecDoc = (OracleUILMethodDoc)OracleUILMethodDoc.LaunchDocWindow(package, connCtxt, null, false, false, refreshEventCommandHandler);

                // No handlers are attached when no document is returned.
                if (packSpecDoc != null)
                {
                    OracleProviderSaveObjectEventCommandHandler saveEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(connection, parentFullName, nodeFullName);
                    // Specification documents get the value 44; body documents in both handlers
                    // get 45.
                    saveEventCommandHandler.AttachEventHandler(packSpecDoc, 44);
                    OracleProviderCompileObjectEventCommandHandler compileEventCommandHandler = new OracleProviderCompileObjectEventCommandHandler(connection, parentFullName, nodeFullName);
                    compileEventCommandHandler.AttachEventHandler(packSpecDoc, 44);
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                // Only OBJECT_DELETED leads to HandleObjectNotFound here, using the overload that
                // takes the item id. Other OmoException codes are only logged.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Package object no longer exists in the database", 0, omoEx);

                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Exception when launching PL/SQL editor with package specification for package", 0, ex);
            }
            finally
            {
                // Runs on every path, including the early return, so each entry log is paired with
                // an exit log.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHOD_NAME, "End launching PL/SQL editor with package specification for package", 0, null);
            }
        }

        /// <summary>
        /// Called when user hits on pack body menu item.
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand instance.</param>
        private void OnEditPackageBody(OracleProviderViewMenuCommand command)
        {
            const string METHOD_NAME = "OraclePackageCommandHandler.OnEditPackageBody";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHOD_NAME, "Begin launching PL/SQL editor with package body for package", 0, null);

                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connWrapper = connection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connWrapper.UILConnection.Name);

                // Get the request package node from the tree
                IVsDataExplorerNode packNode = connection.FindNode(command.ItemId) as IVsDataExplorerNode;

                // Fetch the currently selected node information
                IVsDataObjectIdentifier nodeId = packNode.Object.Identifier;
                // Same identifier layout as above: index 0 is the owner and index 1 the package
                // name.
                string packageName = ((IList<object>)nodeId)[1] as string;
                string ownerName = ((IList<object>)nodeId)[0] as string;
                string packType = packNode.Object.Type.Name;

                // When editing we are interested in the body child node
                object[] childNodeArgs = new object[] { ownerName, packageName };
                // Looks up the package's body child node by owner and name. A null result is
                // allowed and leaves childNodeId and childType null, which later selects the
                // branch that creates a new body.
                IVsDataExplorerNode packBodyNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(connection, command.ItemId, childNodeArgs);
                IVsDataObjectIdentifier childNodeId = null;
                string childType = null;
                if (packBodyNode != null)
                {
                    childNodeId = packBodyNode.Object.Identifier;
                    childType = packBodyNode.Object.Type.Name;
                }

                // Refresh the package node performing blockingRefresh
                packNode.Refresh(true);

                // Fetch the package object
                OracleUILConnCtx connCtxt = connWrapper.GetOracleUILConnectionCtx(ownerName);
                Oracle.Management.Omo.Package package = connCtxt.GetPackage(packageName, ownerName);

                // A missing package is reported against the package node, not the body child node.
                if (package == null || package.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, METHOD_NAME,
                        string.Format("Error - Cannot edit package body for package: {0}.{1}. Package object does not exist in the database", ownerName, packageName),
                        0, null);
                    HandleObjectNotFound(command.ViewHierarchy, nodeId, packType);
                    return;
                }

                // Initialize requested package object
                if (!package.IsInitialized)
                {
                    package.Initialize();
                }

                // Three cases follow. If there is no body but a body node exists, that node is
                // reported missing. If there is no body and no body node, a new body is opened. If
                // a body exists, it is opened.
                Oracle.Management.Omo.PackageBody packBody = package.Body;
                if (packBody == null)
                {
                    if (childNodeId != null)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, METHOD_NAME,
                            string.Format("Error - Cannot edit package body for package: {0}.{1}. Package body object does not exist in the database", ownerName, packageName),
                            0, null);
                        // The body child node's own identifier and type are used, so the report
                        // targets the body node rather than the package.
                        HandleObjectNotFound(command.ViewHierarchy, childNodeId, childType);
                    }
                    else // use the create command to get the definition
                    {
                        // The new PackageBody is created in the package's parent cast to Schema.
                        // The owner and name are wrapped in double quotes, so owner HR and name
                        // EMP_PKG become "HR" and "EMP_PKG" with the quote characters included.
                        packBody = new Oracle.Management.Omo.PackageBody((package.Parent as Oracle.Management.Omo.Schema));
                        packBody.OwnerSchemaName = string.Format("\"{0}\"", package.OwnerSchemaName);
                        packBody.Name = string.Format("\"{0}\"", package.Name);
                        // The initial source text comes from the body's create SQL for this
                        // package, using the OracleUILConn.AppendSchemaName setting, passed
                        // through RemoveCreateFromText for the PackageBody type.
                        packBody.SourceText = OracleUILHelper.RemoveCreateFromText(packBody.GetCreateSQL(package, OracleUILConn.AppendSchemaName),
                            Oracle.Management.Omo.TypeOfDatabaseObject.PackageBody);

                        // Launch document window
                        string parentFullName = packNode.FullName;
                        OracleProviderRefreshObjectEventCommandHandler refreshEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(connection, parentFullName, null);
                        // This is the only launch in the file whose fifth argument is true; it is
                        // used for the generated body.
                        OracleUILMethodDoc packBodyDoc = (OracleUILMethodDoc)OracleUILMethodDoc.LaunchDocWindow(packBody, connCtxt, null, false, true, refreshEventCommandHandler);

                        if (packBodyDoc != null)
                        {
                            OracleProviderSaveObjectEventCommandHandler saveEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(connection, parentFullName, null);
                            // Attached with 45, the value used for body documents, even though the
                            // body comes from generated SQL.
                            saveEventCommandHandler.AttachEventHandler(packBodyDoc, 45);
                            OracleProviderCompileObjectEventCommandHandler compileEventCommandHandler = new OracleProviderCompileObjectEventCommandHandler(connection, parentFullName, null);
                            compileEventCommandHandler.AttachEventHandler(packBodyDoc, 45);
                        }
                    }
                }
                else
                {
                    // Initialize requested package body object
                    if (!packBody.IsInitialized)
                    {
                        // An existing body is initialized only if it is not already, before its
                        // window opens.
                        packBody.Initialize();
                    }

                    string parentFullName;
                    string nodeFullName;
                    // When the body child node was found, its parent and its own full names are
                    // used.
                    if (packBodyNode != null)
                    {
                        parentFullName = packBodyNode.Parent.FullName;
                        nodeFullName = packBodyNode.FullName;
                    }
                    else
                    {
                        // The body object exists but no body child node was found, so the package
                        // node stands in as the parent and the node name stays null.
                        parentFullName = packNode.FullName;
                        nodeFullName = null;
                    }

                    // Launch document window
                    OracleProviderRefreshObjectEventCommandHandler refreshEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(connection, parentFullName, nodeFullName);
                    OracleUILMethodDoc packBodyDoc = (OracleUILMethodDoc)OracleUILMethodDoc.LaunchDocWindow(packBody, connCtxt, null, false, false, refreshEventCommandHandler);

                    if (packBodyDoc != null)
                    {
                        OracleProviderSaveObjectEventCommandHandler saveEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(connection, parentFullName, nodeFullName);
                        saveEventCommandHandler.AttachEventHandler(packBodyDoc, 45);
                        OracleProviderCompileObjectEventCommandHandler compileEventCommandHandler = new OracleProviderCompileObjectEventCommandHandler(connection, parentFullName, nodeFullName);
                        compileEventCommandHandler.AttachEventHandler(packBodyDoc, 45);
                    }
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                // Only the OBJECT_DELETED code leads to HandleObjectNotFound by item id; every
                // other OmoException is just logged.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Package object no longer exists in the database", 0, omoEx);

                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Exception when launching PL/SQL editor with package body for package", 0, ex);
            }
            finally
            {
                // Written on every path, including the early return after a missing package.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHOD_NAME, "End launching PL/SQL editor with package body for package", 0, null);
            }
        }

        /// <summary>
        /// Called when user hits on compile menu item of package spec
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand instance.</param>
        private void OnCompile(OracleProviderViewMenuCommand command)
        {
            const string METHOD_NAME = "OracleProviderPackageCommandHandler.OnCompile";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHOD_NAME, "Begin compile package object", 0, null);

            // CompileNode catches its own exceptions, so this exit log is reached even when the
            // compile fails.
            CompileNode(command, OracleVSPLSCompileType.Compile);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHOD_NAME, "End compile package object", 0, null);
        }

        /// <summary>
        /// Called when user hits on debug compile menu item of package spec
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand instance.</param>
        private void OnCompileDebug(OracleProviderViewMenuCommand command)
        {
            const string METHOD_NAME = "OracleProviderPackageCommandHandler.OnCompileDebug";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHOD_NAME, "Begin compile debug package object", 0, null);

            // Same path as OnCompile, with the compile type CompileDebug.
            CompileNode(command, OracleVSPLSCompileType.CompileDebug);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHOD_NAME, "End compile debug package object", 0, null);
        }

        /// <summary>
        /// Compile node
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand instance.</param>
        private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
        {
            const string METHOD_NAME = "OraclePackageCommandHandler.CompileNode";

            try
            {
                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                // The as-cast yields null for other connection-support types; the dereference
                // below then throws into the general catch.
                OracleProviderConnectionSupport connWrapper = connection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connWrapper.UILConnection.Name);

                // Get the request package node from the tree
                IVsDataExplorerNode packNode = connection.FindNode(command.ItemId) as IVsDataExplorerNode;

                // Fetch the currently selected node information
                IVsDataObjectIdentifier nodeId = packNode.Object.Identifier;
                // Owner is read from index 0 and package name from index 1, as in the edit
                // handlers.
                string packageName = ((IList<object>)nodeId)[1] as string;
                string ownerName = ((IList<object>)nodeId)[0] as string;
                string packType = packNode.Object.Type.Name;

                // Refresh the package node performing blockingRefresh
                packNode.Refresh(true);

                // Fetch the package object
                OracleUILConnCtx connCtxt = connWrapper.GetOracleUILConnectionCtx(ownerName);
                Oracle.Management.Omo.Package package = connCtxt.GetPackage(packageName, ownerName);

                // A null package or state NotInDatabase is reported against the package node, and
                // nothing is compiled.
                if (package == null || package.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, METHOD_NAME,
                        string.Format("Error - Cannot compile package: {0}.{1}. Package object does not exist in the database", ownerName, packageName),
                        0, null);
                    HandleObjectNotFound(command.ViewHierarchy, nodeId, packType);
                    return;
                }

                // Initialize requested package object
                if (!package.IsInitialized)
                {
                    package.Initialize();
                }

                // If open then make sure to save first
                Oracle.Management.Omo.PackageBody packBody = package.Body;
                // Before compiling, the handler looks for an open document of the package's body
                // using the id from GetDocId. If one is open with unsaved changes, it is saved
                // first.
                if (packBody != null)
                {
                    string docId = OracleUILMethodDoc.GetDocId(connCtxt.UILConn, packBody);
                    // The direct cast assumes GetDoc returns an OracleUILMethodDoc; a null result
                    // skips the save.
                    OracleUILMethodDoc doc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(docId);
                    if (doc != null)
                    {
                        try
                        {
                            if (doc.IsDirty)
                            {
                                // The save is requested with OracleUILDocDataSaveType.Save.
                                doc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
                            }
                        }
                        catch (InvalidOperationException ex)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME,
                                string.Format("Exception when Compiling package object: {0}.{1}. Invalid operation exception.", ownerName, packageName),
                                0, ex);
                        }
                    }
                }

                // The Package object is compiled, not the body. On success only the package node
                // is refreshed; it is not reselected, unlike in the body handler.
                if (OracleUILMethodDoc.CompileNode(connCtxt, package, compileType, null))
                {
                    packNode.Refresh();
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Package object no longer exists in the database", 0, omoEx);

                // Error codes accepted by OracleDatabaseErrors.IsObjectNotExistsError count as a
                // missing object as well as OBJECT_DELETED, as in the body handler's compile.
                if ((OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
                    || (OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode)))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged and swallowed, so OnCompile and OnCompileDebug
                // still write their exit logs.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Exception when Compiling package object", 0, ex);
            }
        }

        #endregion

        /// <summary>
        /// Created once when the class is initialized, with an empty builder set until Initialize
        /// is called on it.
        /// </summary>
        private static OracleProviderPackageCommandHandler m_vInstance = new OracleProviderPackageCommandHandler();
    }
}
