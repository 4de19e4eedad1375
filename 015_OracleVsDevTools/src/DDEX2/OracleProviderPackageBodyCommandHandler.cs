/*
 * Runs the data-explorer menu commands for an Oracle package body node: editing it in a PL/SQL
 * document window, and compiling it normally or for debugging. Initialize fills the inherited
 * m_vCommandBuilderDictionary with builders keyed by CommandID. Each builder wraps one private
 * handler in an OracleProviderViewMenuCommand for the clicked item and hierarchy.
 * OnEditPackageBody and CompileNode follow the same lookup sequence: find the node, read the owner
 * and package name from its identifier, do a blocking refresh of the parent node, load the Package
 * through the owner's connection context, then initialize the package and its Body before acting.
 * Objects missing from the database go to the inherited HandleObjectNotFound, and exceptions are
 * logged rather than rethrown.
 */
using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data;



namespace Oracle.VsDevTools.DDEX2
{
    /*****************************************
     * OracleProviderPackageBodyCommandHandler
     *****************************************/
    internal class OracleProviderPackageBodyCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Public

        /// <summary>
        /// Get instance of the singleton object
        /// </summary>
        public static OracleProviderPackageBodyCommandHandler Instance
        {
            // Returns the single instance created by the static field initializer. The constructor
            // is protected, so only this class and its subclasses can create further instances.
            get { return m_vInstance; }
        }

        protected OracleProviderPackageBodyCommandHandler()
        {
        }

        public override void Initialize()
        {
            // The dictionary is created here, so each call to Initialize discards any builders
            // registered earlier and starts from an empty set.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Each entry maps a command id in the OracleRESSat.guidCmdSet group to a delegate that
            // builds a menu command bound to one handler; id 40 binds the edit handler.
            // Dictionary.Add throws on a duplicate key, so each id may be registered only once.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 40), new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditPackageBody));
            }));
            // Id 35 binds the normal compile handler. OnCompile and OnCompileDebug differ only in
            // the compile type they pass to CompileNode.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35), new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCompile));
            }));
            // The builder for id 61 is not registered directly. It is wrapped in an
            // OracleProviderViewCommandVersionBuilder constructed with the string "9.2.0.0.0" and
            // null, and that object's CreateViewMenuCommand method becomes the registered
            // delegate.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61),
                new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCompileDebug));
                }), "9.2.0.0.0", null).CreateViewMenuCommand));
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Called when user hits on pack body menu item.
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand instance.</param>
        private void OnEditPackageBody(OracleProviderViewMenuCommand command)
        {
            // Used as the source name in every activity-log entry this method writes.
            const string METHOD_NAME = "OraclePackageBodyCommandHandler.OnEditPackageBody";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHOD_NAME, "Begin launching PL/SQL editor with package body", 0, null);

                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                // The as-cast yields null if the service is not an
                // OracleProviderConnectionSupport. The dereference on the next line would then
                // throw, and the general catch below only logs it.
                OracleProviderConnectionSupport connWrapper = connection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connWrapper.UILConnection.Name);

                // Fetch the currently selected node information
                IVsDataExplorerNode packBodyNode = connection.FindNode(command.ItemId) as IVsDataExplorerNode;
                // The identifier is read as a list with the owner schema at index 0 and the
                // package name at index 1. For example, [HR, EMP_PKG] gives ownerName HR and
                // packageName EMP_PKG.
                IVsDataObjectIdentifier nodeId = packBodyNode.Object.Identifier;
                string packageName = ((IList<object>)nodeId)[1] as string;
                string ownerName = ((IList<object>)nodeId)[0] as string;
                // The parent's identifier and type are kept so that, if the whole package is gone,
                // the missing-object report targets the parent package node rather than this body
                // node.
                IVsDataObjectIdentifier packNodeId = packBodyNode.Parent.Object.Identifier;
                string packType = packBodyNode.Parent.Object.Type.Name;
                string packBodyType = packBodyNode.Object.Type.Name;

                // Refresh the node's parent performing blockingRefresh
                packBodyNode.Parent.Refresh(true);

                // Fetch the package object
                OracleUILConnCtx connCtxt = connWrapper.GetOracleUILConnectionCtx(ownerName);
                // The connection context is chosen by owner name, and the package is then looked
                // up by name and owner within it.
                Oracle.Management.Omo.Package package = connCtxt.GetPackage(packageName, ownerName);

                // A null result and a package in state NotInDatabase both count as missing. The
                // error is reported against the parent node, and the method returns without
                // opening an editor.
                if (package == null || package.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, METHOD_NAME,
                        string.Format("Error - Cannot edit package body for package: {0}.{1}. Package body object does not exist in the database", ownerName, packageName),
                        0, null);
                    HandleObjectNotFound(command.ViewHierarchy, packNodeId, packType);
                    return;
                }

                // Initialize requested package object
                if (!package.IsInitialized)
                {
                    package.Initialize();
                }

                // Get the package body
                Oracle.Management.Omo.PackageBody packBody = package.Body;
                // Here the package exists but has no body, so the body node itself is reported
                // missing, using its own identifier and type.
                if (packBody == null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, METHOD_NAME,
                        string.Format("Error - Cannot edit package body for package: {0}.{1}. Package body object does not exist in the database", ownerName, packageName),
                        0, null);
                    HandleObjectNotFound(command.ViewHierarchy, nodeId, packBodyType);
                    return;
                }

                // Initialize requested package body object
                if (!packBody.IsInitialized)
                {
                    packBody.Initialize();
                }

                string parentFullName = packBodyNode.Parent.FullName;
                string nodeFullName = packBodyNode.FullName;
                // The parent and node full names are read after the blocking refresh and passed to
                // the refresh handler, so later document events can locate these nodes in the
                // tree.
                OracleProviderRefreshObjectEventCommandHandler refreshEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(connection, parentFullName, nodeFullName);
                // The direct cast throws InvalidCastException if the returned window is not an
                // OracleUILMethodDoc; the general catch logs that exception.
                OracleUILMethodDoc packBodyDoc = (OracleUILMethodDoc)OracleUILMethodDoc.LaunchDocWindow(packBody, connCtxt, null, false, false, refreshEventCommandHandler);

                // When no document comes back, no save or compile handlers are attached.
                if (packBodyDoc != null)
                {
                    OracleProviderSaveObjectEventCommandHandler saveEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(connection, parentFullName, nodeFullName);
                    // Both handlers are attached with the value 45. The package handler uses the
                    // same value for body documents and 44 for specification documents.
                    saveEventCommandHandler.AttachEventHandler(packBodyDoc, 45);
                    OracleProviderCompileObjectEventCommandHandler compileEventCommandHandler =new OracleProviderCompileObjectEventCommandHandler(connection, parentFullName, nodeFullName);
                    compileEventCommandHandler.AttachEventHandler(packBodyDoc, 45);
                }
           }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                // An OmoException is written to both the debug output and the activity log. Only
                // the OBJECT_DELETED code leads to HandleObjectNotFound, here the overload that
                // takes the item id.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Package body object no longer exists in the database", 0, omoEx);

                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
           catch (Exception ex)
            {
                // Any other exception is logged and swallowed, so the menu command returns
                // normally.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Exception when launching PL/SQL editor with package body", 0, ex);
            }
            finally
            {
                // Runs on every path, including the early returns, so each entry log has a
                // matching exit log.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHOD_NAME, "End launching PL/SQL editor with package body", 0, null);
            }
        }

        /// <summary>
        /// Called when user hits on compile menu item of package body
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand instance.</param>
        private void OnCompile(OracleProviderViewMenuCommand command)
        {
            const string METHOD_NAME = "OracleProviderPackageBodyCommandHandler.OnCompile";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHOD_NAME, "Begin compile package Body object", 0, null);

            // CompileNode catches its own exceptions, so the exit log below is still written when
            // compilation fails.
            CompileNode(command, OracleVSPLSCompileType.Compile);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHOD_NAME, "End compile package body object", 0, null);
        }

        /// <summary>
        /// Called when user hits on debug compile menu item of package body
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand instance.</param>
        private void OnCompileDebug(OracleProviderViewMenuCommand command)
        {
            const string METHOD_NAME = "OracleProviderPackageBodyCommandHandler.OnCompileDebug";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHOD_NAME, "Begin compile debug package body object", 0, null);

            // Same path as OnCompile, with only the compile type changed to CompileDebug.
            CompileNode(command, OracleVSPLSCompileType.CompileDebug);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHOD_NAME, "End compile debug package Body object", 0, null);
        }

        /// <summary>
        /// Compile node
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand instance.</param>
        private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
        {
            const string METHOD_NAME = "OraclePackageBodyCommandHandler.CompileNode";

            try
            {
                // Uses the same node, identifier and package lookup as OnEditPackageBody, with the
                // same handling of a missing package and a missing body.
                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connWrapper = connection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connWrapper.UILConnection.Name);

                // Fetch the currently selected node information
                IVsDataExplorerNode packBodyNode = connection.FindNode(command.ItemId) as IVsDataExplorerNode;
                IVsDataObjectIdentifier nodeId = packBodyNode.Object.Identifier;
                string packageName = ((IList<object>)nodeId)[1] as string;
                string ownerName = ((IList<object>)nodeId)[0] as string;
                IVsDataObjectIdentifier packNodeId = packBodyNode.Parent.Object.Identifier;
                string packType = packBodyNode.Parent.Object.Type.Name;
                string packBodyType = packBodyNode.Object.Type.Name;

                // Refresh the node's parent performing blockingRefresh
                packBodyNode.Parent.Refresh(true);

                // Fetch the package object
                OracleUILConnCtx connCtxt = connWrapper.GetOracleUILConnectionCtx(ownerName);
                Oracle.Management.Omo.Package package = connCtxt.GetPackage(packageName, ownerName);

                if (package == null || package.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, METHOD_NAME,
                        string.Format("Error - Cannot compile package body: {0}.{1}. Package body object does not exist in the database", ownerName, packageName),
                        0, null);
                    HandleObjectNotFound(command.ViewHierarchy, packNodeId, packType);
                    return;
                }

                // Initialize requested package object
                if (!package.IsInitialized)
                {
                    package.Initialize();
                }

                // Get the package body
                Oracle.Management.Omo.PackageBody packBody = package.Body;
                if (packBody == null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, METHOD_NAME,
                        string.Format("Error - Cannot compile package body for package: {0}.{1}. Package body object does not exist in the database", ownerName, packageName),
                        0, null);
                    HandleObjectNotFound(command.ViewHierarchy, nodeId, packBodyType);
                    return;
                }

                // Initialize requested package body object
                if (!packBody.IsInitialized)
                {
                    packBody.Initialize();
                }

                // Compile the package body
                if (OracleUILMethodDoc.CompileNode(connCtxt, packBody, compileType, null))
                {
                    // Refresh is called here without the blocking argument used before the lookup.
                    packBodyNode.Parent.Refresh();
                    packBodyNode.Select();
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                // Unlike the edit handler, error codes accepted by
                // OracleDatabaseErrors.IsObjectNotExistsError also lead to HandleObjectNotFound.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Package body object no longer exists in the database", 0, omoEx);

                if ((OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
                    || (OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode)))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Exception when Compiling package body object", 0, ex);
            }
        }
        #endregion

        /// <summary>
        /// Created when the class is initialized, without builders; they are added only when
        /// Initialize runs on it.
        /// </summary>
        private static OracleProviderPackageBodyCommandHandler m_vInstance = new OracleProviderPackageBodyCommandHandler();
    }
}
