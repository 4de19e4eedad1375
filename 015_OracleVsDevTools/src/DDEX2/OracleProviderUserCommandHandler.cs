/*
 * Handles context-menu commands on user (schema) nodes in the Visual Studio Data Explorer for an
 * Oracle connection. Initialize fills a dictionary that maps command ids to builder delegates, and
 * each builder wraps one or two handlers of this class into an OracleProviderViewMenuCommand.
 * OnEdit finds the explorer node and the connection support service, looks the user up through the
 * connection context, and opens a user designer with refresh and save event handlers attached.
 * OnGrantDebugPrivileges runs a dialog for the selected user. OnUpdateCommandStatus shows that
 * command only when the connection role is SysDBA.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;




namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Oracle Provider User Command Handler
    /// </summary>
    internal class OracleProviderUserCommandHandler : OracleProviderBaseCommandHandler
    {

        /// <summary>
        /// Shared instance returned by Instance, created once when the type is initialized.
        /// </summary>
        private static OracleProviderUserCommandHandler m_vInstance = new OracleProviderUserCommandHandler();

        /// <summary>
        /// Get singelton's instance
        /// </summary>
        public static OracleProviderUserCommandHandler Instance { get { return m_vInstance; } }


        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderUserCommandHandler()
        {
        }


        /// <summary>
        /// Builds a new dictionary on every call, so calling it again drops any builders added
        /// before; Dictionary.Add throws on a repeated CommandID, and the two ids here differ.
        /// </summary>
        public override void Initialize()
        {
            m_vCommandBuilderDictionary = new Dictionary<CommandID,OracleProviderViewMenuCommandBuilderDelegate>();

            // The edit command is built with OnEdit as its only handler, so no status handler
            // changes its visibility.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)(OracleRESSat.cmdidEdit)), delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEdit)); });
            // OnUpdateCommandStatus is passed before OnGrantDebugPrivileges, so the status handler
            // can hide this item on connections without the SysDBA role.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)(OracleRESSat.cmdidGrantDbgPrivilege)), delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command
                                                       , new OracleProviderCommandHandler(OnUpdateCommandStatus)
                                                       , new OracleProviderCommandHandler(OnGrantDebugPrivileges)); });
        }


        private void OnEdit(OracleProviderViewMenuCommand command)
        {
            string vProcedureName = "OracleProviderUserCommandHandler.OnEdit";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, vProcedureName
                    , "Begin launching User designer for user(schema) object");

                // Get connection object (access connection object through view hierarchy)
                IVsDataExplorerConnection vExpConn = command.ViewHierarchy.ExplorerConnection;


                //get UILConnection
                OracleProviderConnectionSupport vConnSvc =  vExpConn.Connection.GetService(
                                typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // The connection service is cast with 'as', so a service of another type gives
                // null here and the NullReferenceException is caught by the general handler below.
                OracleProviderUtilities.DisplayStatementTracing(vConnSvc.UILConnection.Name);


                // Get user(schema) node object (access data model node object)
                IVsDataExplorerNode vExpUsrNode = vExpConn.FindNode(command.ItemId);

                //the id for a user is the username
                IVsDataObjectIdentifier vUsrIdExp = vExpUsrNode.Object.Identifier;
                // The first identifier part is the user name; if that part is not a string, 'as'
                // yields null.
                string vUsrName = ((IList<object>)vUsrIdExp)[0] as string;

                // Remember the Data Explorer node object identifier
                IVsDataObjectIdentifier vUsrIdDde = vExpUsrNode.Object.Identifier;
                // Identifier and type name are read before the node is refreshed, so
                // HandleObjectNotFound gets the values the explorer was showing.
                string vObjType = vExpUsrNode.Object.Type.Name;


                // Refresh property storage
                vExpUsrNode.Refresh(true);


                //Get the conn context from the UIL context manager
                OracleUILConnCtx vUILConnCtx = vConnSvc.GetOracleUILConnectionCtx(vConnSvc.UILConnection.DefaultSchemaName);

                // Get Omo User/Schema object from the connection context
                User vUsr = vUILConnCtx.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(vUsrName)];

                // Check if user(schema) object still exists in the database
                if ((vUsr == null) || (vUsr.State == ObjectState.NotInDatabase))
                {
                    // A user missing from the collection, or one whose state is NotInDatabase, is
                    // reported to the explorer instead of opening a designer.
                    HandleObjectNotFound(command.ViewHierarchy, vUsrIdDde, vObjType);
                    // Returning here still runs the finally block, so the exit entry is always
                    // logged.
                    return;
                }

                // This is a must step for Omo objects
                if (!vUsr.IsInitialized)
                {
                    // Initialize runs only when IsInitialized is false, so an object that is
                    // already loaded is not loaded again.
                    vUsr.Initialize();
                }


                // Create event handler for listening DocData::OnRefreshObject event (user(schema) object deleted event)
                OracleProviderRefreshObjectEventCommandHandler vObjEvtHandler = new
                    OracleProviderRefreshObjectEventCommandHandler(vExpConn, vExpUsrNode.Parent.FullName, vExpUsrNode.FullName);

                // User(schema) designer launching and Omo user object creation
                OracleUILUserDesDocData vUserDesDocData = OracleUILUserDesDocData.LaunchDocWindow(vUsr, vConnSvc.UILConnection, vUILConnCtx, vObjEvtHandler);

                // Create event handler for listening user(schema) designer saving
                if (vUserDesDocData != null)
                {
                    // The save handler is attached only when LaunchDocWindow returned document
                    // data; when it returns null, no save listener is attached.
                    OracleProviderSaveObjectEventCommandHandler vSaveEvtHandler = new OracleProviderSaveObjectEventCommandHandler(vExpConn
                      , vExpUsrNode.Parent.FullName, vExpUsrNode.FullName);
                    vSaveEvtHandler.AttachEventHandler(vUserDesDocData, 54);
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                // Handle exception if the object doesn't exists or was deleted
                // DO NOT throw an VS message box error
                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, vProcedureName
                    , "Schema(user) Object no longer exists in the database", 0, omoEx);

                // Only the object-deleted code or an object-not-exists database error updates the
                // explorer; any other Omo error is only logged.
                if ((OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode) || OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    // This overload gets the item id, because the identifier and type read in the
                    // try block are out of scope here.
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                // Other failures are only logged, with no message box, unlike the grant dialog
                // handler.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, vProcedureName
                    , "Exception when launching User designer for user(schema) object", 0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, vProcedureName
                    , "End launching User designer for user(schema) object");
            }
        }


        /// <summary>
        /// Opens the grant debug privilege dialog for the selected user node and shows a message
        /// box for any failure other than a user cancel.
        /// </summary>
        private void OnGrantDebugPrivileges(OracleProviderViewMenuCommand command)
        {
            string vProcedureName = "OracleProviderUserCommandHandler.OnGrantDebugPrivileges";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, vProcedureName
                    , "Begin launching Grant Debug Privileges dialog");

                // Get connection object (access connection object through view hierarchy)
                IVsDataExplorerConnection vExpConn = command.ViewHierarchy.ExplorerConnection;

                //get UILConnection
                OracleProviderConnectionSupport vConnSvc = vExpConn.Connection.GetService(
                    typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;


                // Get user(schema) node object (access data model node object)
                IVsDataExplorerNode vExpUsrNode = vExpConn.FindNode(command.ItemId);


                // The dialog gets a context from GetOracleUILConnectionCtx(null) and the node
                // object's Name, not the identifier part read in OnEdit.
                OracleUILGrantDbgPrivilegesDialog vDlg = new OracleUILGrantDbgPrivilegesDialog(vConnSvc.GetOracleUILConnectionCtx(null)
                    , vExpUsrNode.Object.Name);

                vDlg.Run();
            }
            catch (Exception e)
            {
                // A user cancel is an OracleIntEx with ExType UserCancel and is dropped without
                // logging; every other exception is traced, logged and shown in a message box.
                if (!(e is OracleIntEx) || ((OracleIntEx)e).ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, vProcedureName
                        , "Exception when launching Grant Debug Privilege dialog", 0, e);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0,
                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, vProcedureName
                    , "End launching Grant Debug Privilege dialog");
            }
        }

        /// <summary>
        /// Sets the Visible flag of the grant debug privilege command from the role of the current
        /// Omo connection.
        /// </summary>
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            // Get connection object (access connection object through view hierarchy)
             IVsDataExplorerConnection vExpConn = command.ViewHierarchy.ExplorerConnection;

            OracleProviderConnectionSupport vConnSvc =  vExpConn.Connection.GetService(
                            typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

            // Only the grant debug privilege command is checked; for any other command id, Visible
            // is left as it was.
            if (command.CommandID.ID == (int)OracleRESSat.cmdidGrantDbgPrivilege)
            {
                // Every role other than SysDBA hides the item. For example, a connection opened
                // with no DBA privilege hides it, and a SYSDBA connection shows it.
                if (vConnSvc.UILConnection.OmoConn.Role != DBAPrivilegeType.SysDBA)
                {
                    command.Visible = false;
                }
                else
                {
                    command.Visible = true;
                }
            }
        }
    }
}
