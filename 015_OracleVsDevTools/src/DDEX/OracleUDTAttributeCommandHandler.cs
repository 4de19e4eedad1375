/*
 * Handles a single edit command on a Data Explorer node. InitializeCommands registers the command
 * and binds it to OnEditObject. GetCommandStatus hides and disables it when the node's grandparent
 * reports a user-defined-type kind. OnEditObject reads the node's Owner and TypeName properties
 * and loads the matching object type through the connection context for that schema. It then opens
 * the type in the PL/SQL document window, with refresh and save handlers tied to the node's tree
 * paths. A missing type goes to HandleObjectNotFound, whether the lookup finds it gone or an
 * object-not-found error reports it; other failures are only logged.
 */
using System;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    internal class OracleUDTAttributeCommandHandler : OracleBaseCommandHandler
    {
        #region Constructor
        public OracleUDTAttributeCommandHandler()
        {
        }
        #endregion Constructor

        #region Override Functions

        /// <summary>
        /// Registers one command that is on, enabled and not hidden, and whose execution runs
        /// OnEditObject; the same set guid and id form both the command object and its m_vCommands
        /// key.
        /// </summary>
        protected override void InitializeCommands()
        {
            OracleVSGCmd gmdObj;

            gmdObj = new OracleVSGCmd(OracleRESSat.guidCmdSet, 81u);
            gmdObj.On = true;
            gmdObj.Hidden = false;
            gmdObj.Enabled = true;
            gmdObj.Execed += new OracleVSGCmdExecHandler(OnEditObject);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 81), gmdObj);
        }

        #endregion Override Functions

        #region Command Execution Methods

        /// <summary>
        /// Opens the object type named by the node's TypeName property, not its Name, in the PL/SQL
        /// editor; Owner selects the connection context, so the type is looked up in that schema.
        /// Every exit, including the early return, passes through the finally block that logs
        /// method exit.
        /// </summary>
        private void OnEditObject(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUDTAttributeCommandHandler.OnEditObject", "Begin launching PL/SQL editor for object type", 0, null);
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor viewHier = base.DataViewHierarchyAccessor;
            OracleConnectionSupport oraConnSupport = viewHier.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(oraConnSupport.UILConnection.Name);
                string schemaName = viewHier.GetObjectProperty(itemID, "Owner") as String;
                string typeName = viewHier.GetObjectProperty(itemID, "TypeName") as String;
                OracleUILConnCtx nextUILConnCtx = oraConnSupport.GetOracleUILConnectionCtx(schemaName);
                ObjectType udt = nextUILConnCtx.GetObjectType(typeName, schemaName);

                // A null result or a NotInDatabase state means the type is gone, so the node goes
                // to HandleObjectNotFound and no window opens.
                if ((udt == null) || (udt.State == Oracle.Management.Omo.ObjectState.NotInDatabase))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUDTAttributeCommandHandler.OnEditObject", String.Format("Error - Cannot launch PL/SQL editor for object type: {0}.{1}. Object type does not exist in the database", schemaName, typeName), 0, null);
                    HandleObjectNotFound(itemID);
                    return;
                }

                //initialize the user defined type, this is done to allow exception to be thrown when the user created type does not exist in the database.
                if (!udt.IsInitialized)
                    udt.Initialize();

                // The parent's path and the node's own path are computed once and handed to both
                // the refresh and the save handler.
                string hierNodePath = OracleEventCommandHandler.GetNodePath(viewHier, (int)viewHier.GetProperty(itemID, (int)Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent));
                string nodePath = OracleEventCommandHandler.GetNodePath(viewHier, itemID);
                OracleRefreshObjectEventCommandHandler refreshObjEventCmdHandler = new OracleRefreshObjectEventCommandHandler(viewHier, hierNodePath, nodePath);

                // The save handler is attached only when LaunchDocWindow returns a window; on null
                // there is nothing to hook.
                OracleUILMethodDoc methodDoc = OracleUILMethodDoc.LaunchDocWindow(udt, nextUILConnCtx, null, false, false, refreshObjEventCmdHandler);
                if (methodDoc != null)
                {
                    OracleSaveObjectEventCommandHandler savEvntHndler = new OracleSaveObjectEventCommandHandler(viewHier, hierNodePath, nodePath);
                    savEvntHndler.AttachEventHandler(methodDoc, 56);
                }
            }
            catch (OmoException omoe)
            {
                OracleSVCDbg.WriteLine(omoe);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTAttributeCommandHandler.OnEditObject", "Object type no longer exists in the database", 0, omoe);
                // Only a deleted-object or object-not-exists code marks the node as gone; any
                // other Omo error is logged and swallowed.
                if ((OracleOmoErrors.OBJECT_DELETED == omoe.ErrorCode) || OracleDatabaseErrors.IsObjectNotExistsError(omoe.ErrorCode))
                    HandleObjectNotFound(itemID);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTAttributeCommandHandler.OnEditObject", "Exception when launching PL/SQL editor for object type", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUDTAttributeCommandHandler.OnEditObject", "End launching PL/SQL editor for object type", 0, null);
            }
        }

        #endregion Command Execution Methods

        #region Overriden Command Setup Methods

        /// <summary>
        /// Starts from the base status and, for a supported command, hides and disables it when the
        /// selected node's grandparent reports USERDEFINEDTYPE. Only itemIds[0] is examined, so the
        /// array must hold at least one id.
        /// </summary>
        public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status)
        {
            status = base.GetCommandStatus(itemIds, command, textType, status);

            if (status.Supported)
            {
                bool isUserDefinedType = false;
                string typeKind = string.Empty;
                int itemID = 0;
                int parentItemID = 0;
                int grandParentItemID = 0;

                itemID = itemIds[0];
                parentItemID = (int)base.DataViewHierarchyAccessor.GetProperty(itemID, (int)Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent);
                grandParentItemID = (int)base.DataViewHierarchyAccessor.GetProperty(parentItemID, (int)Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent);
                // A grandparent id of zero or less skips every lookup and leaves the base status
                // unchanged.
                if (grandParentItemID > 0)
                {
                    // The kind comes from the first of TypeKind, SuperTypeKind, DataTypeKind,
                    // TableTypeKind and ViewTypeKind that yields a string. Example: TypeKind null
                    // and SuperTypeKind "USERDEFINEDTYPE" hides the command. An empty string stops
                    // the chain and does not match.
                    typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "TypeKind") as string;
                    if (typeKind == null)
                        typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "SuperTypeKind") as string;
                    if (typeKind == null)
                        typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "DataTypeKind") as string;
                    if (typeKind == null)
                        typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "TableTypeKind") as string;
                    if (typeKind == null)
                        typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "ViewTypeKind") as string;
                    if (typeKind != null)
                    {
                        // InvariantCulture comparison is case-sensitive, so "UserDefinedType"
                        // would leave the command visible.
                        if (String.Compare(typeKind, "USERDEFINEDTYPE", StringComparison.InvariantCulture) == 0)
                            isUserDefinedType = true;
                    }
                }
                
                if (isUserDefinedType)
                {
                    status.Visible = false;
                    status.Enabled = false;
                }
            }
            return status;
        }

        #endregion Overriden Command Setup Methods
    }
}
