using System;

using Microsoft.Win32;

using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;
using System.Data;
using Microsoft.VisualStudio.Shell.Interop;
using System.Data.Common;
using SysDb = System.Data;


namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Implements the command handler for the Schema(User) node.
    /// For commands handled by the base class usually this will simplify handling the
    /// commands at the derived level
    /// </summary>
    internal class OracleSchemaCommandHandler : OracleBaseCommandHandler
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OracleSchemaCommandHandler()
        {
        }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // Each block below builds one command with the same On/Hidden/Enabled defaults and
            // registers it under the same GUID and ID it was created with; a mismatch there means
            // the handler is never reached.
            OracleVSGCmd vsgCmd;

            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidEdit);           
            vsgCmd.On = true; vsgCmd.Hidden = false; vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnEdit);            
            m_vCommands.Add(new Microsoft.VisualStudio.Data.OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidEdit), vsgCmd);

            // Delete is the shared Visual Studio standard command, not a provider command, so it
            // takes the standard command-set GUID while the others use the provider's own set.
            vsgCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, (int)OracleEXTVs.cmdidDelete);
            vsgCmd.On = true; vsgCmd.Hidden = false; vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidVSStd97, (int)OracleEXTVs.cmdidDelete), vsgCmd);

            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidPrivileges);
            vsgCmd.On = true; vsgCmd.Hidden = false; vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
            m_vCommands.Add(new Microsoft.VisualStudio.Data.OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidPrivileges), vsgCmd);
            
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery);
            vsgCmd.On = true; vsgCmd.Hidden = false; vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new Microsoft.VisualStudio.Data.OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), vsgCmd);

            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript);
            vsgCmd.On = true; vsgCmd.Hidden = false; vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
            m_vCommands.Add(new Microsoft.VisualStudio.Data.OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript), vsgCmd);

            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript2Project);
            vsgCmd.On = true; vsgCmd.Hidden = false; vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
            m_vCommands.Add(new Microsoft.VisualStudio.Data.OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript2Project), vsgCmd);

        }

        ///<summary>
        ///Called by Server Explorer or Data Explorer when the state of a command has just been requested, and allows implementations of this method to override the default state for the command.
        ///</summary>
        ///<returns>
        ///An updated <see cref="T:Microsoft.VisualStudio.Data.OleCommandStatus"></see> containing one or more of the following flags: <see cref="F:Microsoft.VisualStudio.Data.OleCommandStatusValue.Enabled"></see>, <see cref="F:Microsoft.VisualStudio.Data.OleCommandStatusValue.Latched"></see>, or <see cref="F:Microsoft.VisualStudio.Data.OleCommandStatusValue.Ninched"></see>.
        ///</returns>
        ///
        ///<param name="textType">The type of text requested for the command.</param>
        ///<param name="itemIds">An array of unsigned integers, each of which identifies a node for which to obtain the command state.</param>
        ///<param name="command">The command for which the state is being requested.</param>
        ///<param name="status">An <see cref="T:Microsoft.VisualStudio.Data.OleCommandStatus"></see> representing the default state value for the command, based on the provider’s implementation of the <see cref="M:Microsoft.VisualStudio.Data.HierarchyNodeCommandHandler.InitializeCommands"></see> method.</param>
        public override Microsoft.VisualStudio.Data.OleCommandStatus GetCommandStatus(int[] itemIds, Microsoft.VisualStudio.Data.OleCommand command, Microsoft.VisualStudio.Data.OleCommandTextType textType, Microsoft.VisualStudio.Data.OleCommandStatus status)
        {
            // The base status is taken first and only narrowed here, so a command the base reports
            // as unsupported keeps its status untouched.
            status = base.GetCommandStatus(itemIds, command, textType, status);
            if (status.Supported)
            {
                Microsoft.VisualStudio.Data.DataViewHierarchyAccessor viewHierarchyAccessor = DataViewHierarchyAccessor;
                OracleConnectionSupport cs = viewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);

                
                // The owner schema of the open connection is compared with the selected node's
                // name; only the first selected item is looked at, so a multi-selection is judged
                // by itemIds[0] alone.
                string schemaName = cs.UILConnection.OmoConn.OwnerSchemaName;
                string userName = viewHierarchyAccessor.GetObjectProperty(itemIds[0], "Name") as string;
                // The comparison is case-sensitive Equals, so the node name and the owner schema
                // name must share the same case for the Drop command to be disabled.
                if (command.CommandId == (int)OracleRESSat.cmdidDrop && schemaName.Equals(userName))
                {
                    // The connected user cannot be dropped.
                    status.Enabled = false;
                }
            }
            return status;
        }

        /// <summary>
        /// Handles the Edit command for the node.
        /// </summary>
        /// <param name="sender">The sender of the event (the OracleCmd object).</param>
        /// <param name="args">The event arguments.</param>
        private void OnEdit(Object sender, OracleVSGCmdExecArgs args)
        {
            // Every exit path, including the early return for a missing user, passes through the
            // finally block, so the entry and exit log lines always come in pairs.
            const string cszMethodName = "OracleSchemaCommandHandler.OnEdit"; 
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, cszMethodName, "Begin launching User designer for user(schema) object", 0, null);
            OracleCommandArguments commandArgs = args.Args[0] as OracleCommandArguments;

            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor viewHierarchyAccessor = DataViewHierarchyAccessor;
            OracleConnectionSupport cs = viewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = commandArgs.m_vItemID;

            try
            {                
                String userName;

                OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);

                // Get the name of the selected user node.
                userName = viewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
                OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx(cs.UILConnection.DefaultSchemaName);
                // The node shows the display form of the name, while the user collection is keyed
                // by the stored form, so the name is converted before the lookup.
                Oracle.Management.Omo.User user = connCtx.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(userName)];
                // A user absent from the collection, or one whose state is NotLoaded, is treated
                // as gone from the database and the node is handled as not found instead of
                // opening a designer.
                if (user == null || user.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }
                // The designer needs a fully loaded user, so a lazily created entry is initialized
                // before the document window is launched.
                if (user.IsInitialized == false)
                {
                    user.Initialize();
                }

                OracleUILUserDesDocData docData = OracleUILUserDesDocData.LaunchDocWindow(user, cs.UILConnection, connCtx);
                // LaunchDocWindow can return null, and then no save handler is attached.
                if (docData != null)
                {
                    // We need to set-up an event handler that handles any save operation performed through the docData
                    OracleSaveObjectEventCommandHandler saveDataEventCmdHandler = new OracleSaveObjectEventCommandHandler(viewHierarchyAccessor,
                                                                                        OracleEventCommandHandler.GetNodePath(viewHierarchyAccessor,
                                                                                               (int)viewHierarchyAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent)),
                                                                                        OracleEventCommandHandler.GetNodePath(viewHierarchyAccessor, itemId));
                    // The save handler gets both the parent path and the node path, so after a
                    // save it can find and refresh the node even if the node's item ID has
                    // changed.
                    saveDataEventCmdHandler.AttachEventHandler(docData, (int)OracleUILObjectType.User);
                }
            }
            catch (Oracle.Management.Omo.OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION , cszMethodName, "Schema(user) Object no longer exists in the database", 0, e);
                // Only errors meaning the object was deleted or does not exist remove the node;
                // any other Omo error is logged and the node stays.
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(itemId);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, cszMethodName, "Exception when launching User designer for user(schema) object", 0, e);
            }
            finally 
            { 
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, cszMethodName, "End launching User designer for user(schema) object", 0, null);
            }
        }

        /// <summary>
        /// Called when we need to prepare for dropping an Object Oriented Model object from the database.
        /// This method can get the OmoObject and also return a flag indicating
        /// that if there are errors which only prevents the object from being 
        /// dropped from the database then shuold we still remove it from the
        /// Server Explorer/Data Explorer hierarchy
        /// </summary>
        /// <param name="objectName">Name of the object being dropped.</param>
        /// <param name="schemaName">The schema of the object being dropped.</param>
        /// <param name="nodeName">The hierarchy node name for the object.</param>
        /// <param name="itemId">The hierarchy item identifier.</param>
        /// <param name="objTypename">The Server Explorer / Data Explorer type name for the object being dropped.</param>
        /// <param name="connCtx">The Connection context for the object being dropped.</param>
        /// <param name="omoObject">Receives the OmoObject</param>
        /// <param name="bCanForceDrop">Not used currently.</param>
        ///<returns>
        ///True if the OmoObject can be dropped.
        ///False if the OmoObject cannot be dropped, e.g. it doesnt exist.
        ///</returns>
        protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename, OracleUILConnCtx connCtx, out Oracle.Management.Omo.OmoObject omoObject, out bool bCanForceDrop)
        {
            // Both out parameters are set before anything that may throw, as C# requires them to
            // be assigned on every return path.
            omoObject = null;
            bCanForceDrop = false;
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            omoObject = connCtx.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objectName)];
            // The returned flag comes from the shared prompt helper, which decides whether the
            // drop goes ahead when the user object is missing.
            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, Oracle.Management.Omo.TypeOfDatabaseObject.User, false);
            
        }

        /// <summary>
        /// Called when the Drop operation needs to be performed.
        /// Typically this drops the object. This method also removes the user
        /// from the connection's schema names list.
        /// </summary>
        /// <param name="omoObject">The Omo user object to drop.</param>
        /// <param name="connCtx">The Connection Context.</param>
        /// <param name="itemId">The hierarchy item identifier.</param>
        /// <param name="justDoTheCleanUp">If true then don't actually drop the object from the database but just
        /// remove it from the lists.</param>
        protected override void OnDropData(Oracle.Management.Omo.OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            string[] newArray;

            // A null object means an earlier step found the user already gone, so neither the drop
            // nor the cleanup below runs.
            if (omoObject == null)
            {
                // already dropped nothing more to do 
                return;
            }
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            Oracle.Management.Omo.User user = omoObject as Oracle.Management.Omo.User;
            if (justDoTheCleanUp == false)
            {
                // The user is initialized before GetDropSQL so that the statement echoed to the
                // output window is built from loaded data, and it is shown before Drop runs so the
                // text is visible even if the drop fails.
                user.Initialize();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(user.GetDropSQL(OracleUILConn.AppendSchemaName));
                 user.Drop(OracleUILConn.AppendSchemaName);
            }
            // Need to remove the user from the Schema names list as well.
            OracleConnectionSupport cs = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            // The dropped user's name is removed from the saved list of schemas for the
            // connection; if the name is absent, IndexOf gives -1 and the list stays as it is.
            int index = System.Array.IndexOf(cs.ConnectionPersistentData.ConnectionDataProperties.Schemas, user.Name);
            if (index >= 0)
            {
                string[] copyArray = cs.ConnectionPersistentData.ConnectionDataProperties.Schemas;
                // This removes one element by copying around it. For example, with 4 names and
                // index 1, the new array has 3 slots: element 0 is copied first, then elements 2
                // and 3 go into slots 1 and 2.
                newArray = new string[copyArray.Length - 1];
                System.Array.Copy(copyArray, newArray, index);
                System.Array.Copy(copyArray, index + 1, newArray, index, newArray.Length - index);
                cs.ConnectionPersistentData.ConnectionDataProperties.Schemas = newArray;

                // The connection's include list is rebuilt from the updated saved list, so the two
                // lists stay in step after the removal.
                OracleUILHelper.ConvertSchemaNames(cs.ConnectionPersistentData.ConnectionDataProperties.Schemas, out newArray, true);
                cs.UILConnection.IncludeSchemaNames = newArray;
            }
            user = null; // not used further down the chain

            // The parent ID is read before the base drop, since the base drop may remove the node,
            // and after that its properties can no longer be read.
            int nParentId = (int)DataViewHierarchyAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent);
            // The base class is given the original omoObject; clearing the local user variable has
            // no effect on it.
            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
            // Refresh the 'Schemas' node, default no updates flag is false implies UpdateFlag = AllSiblings
            HierarchyRefreshNode(DataViewHierarchyAccessor, nParentId, false);
            // So post drop we can see the other schema user in the Server Explorer
            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(DataViewHierarchyAccessor.Hierarchy, (uint)nParentId, EXPANDFLAGS.EXPF_ExpandFolder);
        }

        /// <summary>
        /// Handles the Create Script command for the node.
        /// </summary>
        /// <param name="sender">The sender of the event (the OracleCmd object).</param>
        /// <param name="args">The event arguments.</param>
        internal override void OnGenerateCreateScript(Object sender, OracleVSGCmdExecArgs args)
        {

            // This follows the same pattern as OnEdit: look up the user by its stored name, treat
            // a missing or NotLoaded user as not found, and always log the method exit in the
            // finally block.
            const string cszMethodName = "OracleSchemaCommandHandler.OnGenerateCreateScript";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, cszMethodName, "Begin Generating Create Script for user(schema) object", 0, null);
            OracleCommandArguments commandArgs = args.Args[0] as OracleCommandArguments;

            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor viewHierarchyAccessor = DataViewHierarchyAccessor;
            OracleConnectionSupport cs = viewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = commandArgs.m_vItemID;
            try
            {                
                String schemaName;

                OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);

                schemaName = viewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
                OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx(cs.UILConnection.DefaultSchemaName);
                Oracle.Management.Omo.User user = connCtx.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(schemaName)];
                if (user == null || user.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, cszMethodName, String.Format("Error - Cannot generate Create Script for schema object: {0}. Schema object does not exist in database", schemaName), 0, null);
                    HandleObjectNotFound(itemId);
                    return;
                }
                if (user.IsInitialized == false)
                {
                    user.Initialize();
                }
                // The user is refreshed and its node redrawn before the script is generated, so
                // the script and the tree both reflect the current database state and not cached
                // data.
                user.Refresh();
                OracleBaseCommandHandler.HierarchyRefreshNode(viewHierarchyAccessor, itemId, false);

                OracleUILGenerateSqlDialog generateSqlDialog = new OracleUILGenerateSqlDialog(cs.UILConnection, new OmoObject[] {user});
                generateSqlDialog.Run();

                // Must display a warning that if the user chooses to execute the script
                // with the User Identifier's password then it will not work.
                if (!generateSqlDialog.Cancelled && user.AuthenticationType == AuthenticationType.Password)
                {
                    
                    OracleUILGlobal.VSGPkg.ShowMessageBox (OracleUILGlobal.UILContext.MessageBoxTitle,
                            OracleSVCRes.GetString(OracleRESStr.MsgWarningReplacePasswordInScript), 0, 
                            OracleVSGMsgBoxBtns.Ok,  OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                }
            }
            catch (Oracle.Management.Omo.OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, cszMethodName, "User(schema) Object no longer exists in the database", 0, e);
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(itemId);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, cszMethodName, "Exception when generating create script for user(schema) object", 0, e);
            }
            finally
            { 
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, cszMethodName, "End Generating Create Script for user(schema) object", 0, null);
            }

        }
    }
}
