/*
 * Wires six commands from the OracleRESSat.guidCmdSet group to handlers that act on the connection
 * selected in the data explorer. InitializeCommands builds each OracleVSGCmd as on, visible and
 * enabled, hooks its Execed event, and stores it in m_vCommands keyed by an OleCommand with the
 * same set and ID. GetCommandStatus starts from the base status and then only turns off command 59
 * while the connection is open. Each handler defined here writes entry and exit records to the
 * activity log and catches every exception to log it; the import and ADDM handlers also show the
 * message in a message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
    //==================================================================
    //Class OracleConnectionCommandHandler
    //==================================================================
    internal class OracleConnectionCommandHandler : OracleBaseCommandHandler
    {
        #region Constructors
        //-------------------------------------------------------------
        //OracleConnectionCommandHandler Constructor
        //-------------------------------------------------------------
        public OracleConnectionCommandHandler()
        {
        }
        #endregion

        #region Methods connecting commands implemented in this handler
        //-------------------------------------------------------------
        //InitializeCommands
        //-------------------------------------------------------------
        protected override void InitializeCommands()
        {
            // One local is reused for all six registrations; each block assigns a fresh
            // OracleVSGCmd before hooking Execed, so every command keeps its own handler.
            OracleVSGCmd vCommand;
            vCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 59);
            vCommand.On = true;
            vCommand.Hidden = false;
            vCommand.Enabled = true;
            // Executing command 59 raises Execed, which runs OnOpenConnection; GetCommandStatus
            // below can still report this command disabled.
            vCommand.Execed += new OracleVSGCmdExecHandler(OnOpenConnection);
            // The key uses the same set and ID as the constructor above, so the key and the
            // command it maps to describe one command.
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 59), vCommand);

            vCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54);
            vCommand.On = true;
            vCommand.Hidden = false;
            vCommand.Enabled = true;
            vCommand.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), vCommand);

            vCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 50);
            vCommand.On = true;
            vCommand.Hidden = false;
            vCommand.Enabled = true;
            vCommand.Execed += new OracleVSGCmdExecHandler(OnApplyFiltersCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 50), vCommand);

            //------------------------------------------------------
            //PRIVILEGES command
            //------------------------------------------------------
            vCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76);
            vCommand.On = true;
            vCommand.Hidden = false;
            vCommand.Enabled = true;
            vCommand.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), vCommand);

            vCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 89);
            vCommand.On = true;
            vCommand.Hidden = false;
            vCommand.Enabled = true;
            // Commands 89 and 98 run the import-tables and ADDM handlers defined below; unlike the
            // open and filter handlers, those read args.Args[0] as OracleCommandArguments.
            vCommand.Execed += new OracleVSGCmdExecHandler(OnImportTables);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 89), vCommand);

            vCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 98);
            vCommand.On = true;
            vCommand.Hidden = false;
            vCommand.Enabled = true;
            vCommand.Execed += new OracleVSGCmdExecHandler(OnLaunchADDMDesigner);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 98), vCommand);
        }
        #endregion

        #region Functions adding commands to the command overload
        //-------------------------------------------------------------
        //GetCommandStatus
        //-------------------------------------------------------------
        public override OleCommandStatus GetCommandStatus(int[] itemIds,
                                                          OleCommand command,
                                                          OleCommandTextType textType,
                                                          OleCommandStatus status)
        {
            // The base result is assigned back to the status parameter inside the condition, so
            // unsupported commands return the base status unchanged and supported ones are
            // adjusted from it.
            if ((status = base.GetCommandStatus(itemIds, command, textType, status)).Supported)
            {
                if (command.CommandId == 59)
                {
                    // Command 59 is greyed out only while the connection state is Open; in any
                    // other state it keeps whatever Enabled value the base reported.
                    if (base.DataViewHierarchyAccessor.Connection.State == Microsoft.VisualStudio.Data.Services.DataConnectionState.Open)
                        status.Enabled = false;
                }
            }
            return status;
        }
        #endregion

        #region Command handlers
        //-------------------------------------------------------------
        //OnOpenConnection
        //-------------------------------------------------------------
        private void OnOpenConnection(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleConnectionCommandHandler.OnOpenConnection", "Begin processing OpenConnection command");
            try
            {
                // The refresh targets item -2 with true as its last argument; OnLaunchADDMDesigner
                // uses the same -2 as the item it expands and, in ObjectsView, as the top-level
                // node.
                HierarchyRefreshNode(DataViewHierarchyAccessor, -2, true);
            }
            catch (Exception exc)
            {
                // Exceptions stop here after logging, so the command never passes a failure on and
                // no message box appears.
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionCommandHandler.OnOpenConnection", "Exception when processing OpenConnection command", 0, exc);
            }
            finally
            {
                // The exit record is written on success and failure alike.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleConnectionCommandHandler.OnOpenConnection", "End processing OpenConnection command");
            }
        }

        //-------------------------------------------------------------
        //OnApplyFiltersCommand
        //-------------------------------------------------------------
        private void OnApplyFiltersCommand(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleConnectionCommandHandler.OnApplyFiltersCommand", "Begin processing Apply Filters command");
            try
            {
                DataConnection vConnection = DataViewHierarchyAccessor.Connection;
                OracleConnectionSupport vConSupport;
                // Statement tracing is shown only when the connection's support object is an
                // OracleConnectionSupport; the filter dialog on the next step is launched in
                // either case.
                if ((vConSupport = vConnection.ConnectionSupport as OracleConnectionSupport) != null)
                {
                    OracleProviderUtilities.DisplayStatementTracing(vConSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName);
                }
                OracleProviderUtilities.LaunchApplyFiltersDialog(vConnection);
            }
            catch (Exception exc)
            {
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionCommandHandler.OnApplyFiltersCommand", "Exception when processing Apply Filters command", 0, exc);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleConnectionCommandHandler.OnApplyFiltersCommand", "End processing Apply Filters command");
            }
        }

        //-------------------------------------------------------------
        //OnImportTables
        //-------------------------------------------------------------
        protected void OnImportTables(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleConnectionCommandHandler.OnImportTables", "Begin Launching Import Tables Wizard");
            // These lookups run before the try block, so an exception from them is not logged or
            // shown by the catch below.
            DataViewHierarchyAccessor accessor = base.DataViewHierarchyAccessor;
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            // The schema offered to the wizard comes from the clicked item's ID in the command
            // arguments, resolved by GetOwnerSchemaName.
            String schemaName = OracleEventCommandHandler.GetOwnerSchemaName(accessor, cmdArgs.m_vItemID);
            OracleConnectionSupport vConnSupport = accessor.Connection.ConnectionSupport as OracleConnectionSupport;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(vConnSupport.UILConnection.Name);
                // The wizard receives the explorer connection's display name, while the tracing
                // call above uses the UIL connection's name.
                OracleUILImpTblWizard wizard = new OracleUILImpTblWizard(vConnSupport.ExplorerConnection.DisplayName, schemaName);
                if (wizard != null)
                {
                    wizard.Run();
                }
            }
            catch (Exception exc)
            {
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionCommandHandler.OnImportTables", "Exception when Launching Import Tables Wizard", 0, exc);
                // Unlike OnOpenConnection and OnApplyFiltersCommand, a failure here is also shown
                // to the user with the exception text.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, exc.Message, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleConnectionCommandHandler.OnImportTables", "End Launching Import Tables Wizard");
            }
        }

        //-------------------------------------------------------------
        //OnLaunchADDMDesigner
        //-------------------------------------------------------------
        protected void OnLaunchADDMDesigner(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleCategoriesCommandHandler.OnLaunchADDMDesigner", "Begin Launching ADDM Designer");
                OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
                DataViewHierarchyAccessor accessor = base.DataViewHierarchyAccessor;
                OracleConnectionSupport vConnSupport = accessor.Connection.ConnectionSupport as OracleConnectionSupport;
                // The context is fetched for the connection's default schema; its DBVersion and
                // IsAdminConn decide whether the designer may open.
                OracleUILConnCtx connCtx = vConnSupport.GetOracleUILConnectionCtx(vConnSupport.UILConnection.DefaultSchemaName);
                OracleProviderUtilities.DisplayStatementTracing(vConnSupport.UILConnection.Name);
                // A version below 100, or a connection that is not an admin connection, each gets
                // an information box and returns; the finally block still writes the exit record.
                if ((int)connCtx.UILConn.OmoConn.DBVersion < 100)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                          OracleSVCRes.GetString(OracleRESStr.MsgFeatureRequires10gR1), MessageBoxIcon.Information,
                                                          MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                    return;
                }
                if (!connCtx.UILConn.IsAdminConn)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                          OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection), MessageBoxIcon.Information,
                                                          MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                    return;
                }

                // A null result from Launch ends the handler without linking any tree node.
                OracleUILADDMDocData docData = OracleUILADDMDocData.Launch(connCtx);
                if (docData == null)
                    return;
                // -1 is the not-found value that FindChildType and FindChild return, as the checks
                // below rely on; iNodeId stays -1 unless an ADDMTasks node is found.
                int iNodeId = -1, iIdentifier = -2;
                int iTopLevelNodeId = -1;
                String sView = accessor.SelectedDataView;
                // With no data view selected yet, item -2 is expanded with the select flag and the
                // view is read again; it can still be empty, and then no node is searched.
                if ((sView == null) || (sView.Length == 0))
                {
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(accessor.Hierarchy, (uint)iIdentifier, EXPANDFLAGS.EXPF_SelectItem);
                    sView = accessor.SelectedDataView;
                }
                if ((sView != null) && (sView.Length > 0))
                {
                    // Trace: in SchemasView the Schemas folder under -2 is found, then the child
                    // named by the default schema, then its ADDMTasks child; in ObjectsView the
                    // ADDMTasks child is looked up directly under -2. Any other view name leaves
                    // iTopLevelNodeId at -1.
                    if (sView.CompareTo("SchemasView") == 0)
                    {
                        int iTopLevelSchemas;
                        if ((iTopLevelSchemas = OracleEventCommandHandler.FindChildType(accessor, iIdentifier, "Schemas")) != -1)
                        {
                            iTopLevelNodeId = OracleEventCommandHandler.FindChild(accessor, iTopLevelSchemas, new Object[] { connCtx.UILConn.DefaultSchemaName });
                        }
                    }
                    else if (sView.CompareTo("ObjectsView") == 0)
                    {
                        iTopLevelNodeId = iIdentifier;
                    }

                    if (iTopLevelNodeId != -1)
                        iNodeId = OracleEventCommandHandler.FindChildType(accessor, iTopLevelNodeId, "ADDMTasks");
                }
                if (iNodeId != -1)
                {
                    // With the ADDMTasks node found, a save-object event handler for that node's
                    // path and ADDMTaskTypeID is attached to the document with argument 70; when
                    // no node was found, no handler is attached but the launched document is kept.
                    OracleSaveObjectEventCommandHandler updateHandler = new OracleSaveObjectEventCommandHandler(base.DataViewHierarchyAccessor, OracleEventCommandHandler.GetNodePath(accessor, iNodeId), OracleUILADDMDocData.ADDMTaskTypeID);
                    updateHandler.AttachEventHandler(docData, 70);
                }
            }
            catch (Exception exc)
            {
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleTablesCommandHandler.OnLaunchADDMDesigner", "Exception when Launching ADDM Designer", 0, exc);
                // Failures here are shown to the user with the exception text, besides being
                // logged.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, exc.Message, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleTablesCommandHandler.OnLaunchADDMDesigner", "End Launching ADDM Designer");
            }
        }
        #endregion

    }
}
