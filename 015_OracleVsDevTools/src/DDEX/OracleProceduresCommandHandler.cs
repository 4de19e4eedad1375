/*
 * Context-menu handler for the Procedures category node. InitializeCommands registers five
 * commands in m_vCommands under the shared command-set guid: 23 creates a PL/SQL procedure, 24
 * starts the .NET deployment wizard, 76 and 54 use the inherited privileges and query handlers,
 * and 101 opens filters. GetCommandStatus lets the base class decide and then disables 24 unless
 * the connection role is SYSDBA. The PL/SQL path runs a method dialog and, when the procedure now
 * exists in the database, adds or refreshes its node and opens an editor with save and compile
 * handlers attached. In both create paths a user cancel only sets args.Cancel, while other errors
 * are logged and shown.
 */
using System;

using Microsoft.VisualStudio;

using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// the command handler for the Procedures node
    /// </summary>
    internal class OracleProceduresCommandHandler : OracleCategoryNodeCommandHandler 
    {
        #region Constructors and finializer
        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProceduresCommandHandler()
        {
        }
        #endregion Constructors and finalizer

        #region OracleBaseCommandHandler Members
        /// <summary>
        /// Initializes all context menu commands for the Procedures node
        /// </summary>
        protected override void InitializeCommands()
        {
            // Every command below is built the same way: an OracleVSGCmd with the shared guid and
            // an id, switched on, visible and enabled, with its Execed event bound to a handler,
            // then stored in m_vCommands under an OleCommand with the same guid and id. The id
            // appears twice, as uint for the command and as int for the key, so both must change
            // together. Id 23 opens the PL/SQL procedure dialog.
            OracleVSGCmd vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 23u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCreatePlSqlProcedure);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 23), vCmd);

            // Id 24 starts the .NET deployment wizard; GetCommandStatus below may still disable
            // it.
            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 24u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCreateDotNetProcedure);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 24), vCmd);

            // Ids 76 and 54 use OnPrivileges and OnLaunchQueryCommand, which come from the base
            // classes and are shared with the other category handlers.
            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), vCmd);

            // Add Filters command
            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 101u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            // Id 101 uses OnFilters from OracleCategoryNodeCommandHandler.
            vCmd.Execed += new OracleVSGCmdExecHandler(OnFilters);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 101), vCmd);
        }

        /// <summary>
        /// Set the status of the context menu commands of the Procedures node
        /// </summary>
        /// <param name="itemIds"></param>
        /// <param name="command"></param>
        /// <param name="textType"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public override OleCommandStatus GetCommandStatus(int[] itemIds, 
                OleCommand command, OleCommandTextType textType, 
                OleCommandStatus status)
        {
            // The base class decides first; commands it marks unsupported are returned untouched.
            status = base.GetCommandStatus(itemIds, command, textType, status);

            if (status.Supported)
            {
                if (command.CommandId == 24L)
                {
                    // The role is read through the hierarchy accessor with item id -2. Example:
                    // "sysdba" matches SYSDBA ignoring case, so the base status is kept; "SYSOPER"
                    // or a null role compares unequal, so the command is disabled.
                    string rol = (string)DataViewHierarchyAccessor.GetObjectProperty(-2, "Role");
                    if (!((String.Compare("SYSDBA", rol, StringComparison.InvariantCultureIgnoreCase)) == 0))
                    {
                        // Enabled is only ever cleared here and never set, so a SYSDBA connection
                        // keeps whatever the base class chose.
                        status.Enabled = false;
                    }
                }
            }
            return status;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Handler function for Create New PL/SQL Procedure context menu
        /// </summary>
        private void OnCreatePlSqlProcedure(object sender, OracleVSGCmdExecArgs args)
        {
            // The setup steps up to the try run outside it, so a failure there skips the message
            // box and the exit log.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                             "OracleProceduresCommandHandler.OnCreatePlSqlProcedure",
                             "Begin launching procedure designer to create a new PL/SQL procedure");

            OracleCommandArguments cmdArg = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hier = DataViewHierarchyAccessor;

            OracleConnectionSupport consup = 
                    hier.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = cmdArg.m_vItemID;
            string ownSchema = OracleEventCommandHandler.GetOwnerSchemaName(hier, itemId); 
            // The owner schema of the clicked node selects the connection context that the dialog
            // receives.
            OracleUILConnCtx connCtx = consup.GetOracleUILConnectionCtx(ownSchema);

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(
                                        consup.UILConnection.Name);

                OracleUILMethodDialog methodDialog =  new OracleUILMethodDialog(
                                                                     connCtx, false);
                // What the dialog produced is read back through its StoredProcedure property.
                methodDialog.Run();

                StoredProcedure plsqlProc = methodDialog.StoredProcedure;

                // Nothing further happens unless the dialog returned a procedure whose state is
                // InDatabase; a null result or any other state ends the handler quietly.
                if (plsqlProc != null && plsqlProc.State == ObjectState.InDatabase)
                {   // object is created successfully
                    string objName = plsqlProc.Name;
                    string schName = plsqlProc.OwnerSchemaName;

                    string newNodeabsPath = null;
                    string newNodeRelPath = null;


                    // Adds the new procedure under the Procedures folder of the hierarchy, or
                    // refreshes it if it is present, and returns its absolute and relative node
                    // paths; when this returns false no editor is opened.
                    if (OracleBaseCommandHandler.HierarchyAddOrRefreshNode(
                                    hier, itemId, "Procedures",
                                    "Procedure", objName, schName, false,
                                    out newNodeabsPath, out newNodeRelPath))
                    {
                        // The context is fetched again for the procedure's own owner schema, which
                        // may differ from the schema of the clicked node.
                        connCtx = consup.GetOracleUILConnectionCtx(schName);

                        // This refresh handler is tied to the new node's paths and handed to the
                        // editor window.
                        OracleRefreshObjectEventCommandHandler oridNodeRefreshHandler =
                            new OracleRefreshObjectEventCommandHandler(hier, newNodeabsPath, newNodeRelPath);

                        OracleUILMethodDoc methodDoc =
                                  OracleUILMethodDoc.LaunchDocWindow(plsqlProc, connCtx, null, false, false, oridNodeRefreshHandler);
                    
                        // LaunchDocWindow can return null, and in that case no save or compile
                        // handlers are attached.
                        if (methodDoc != null)
                        {
                            // attach event published by doc window to handle database change delegate
                            OracleSaveObjectEventCommandHandler vMethodCreate =
                                            new OracleSaveObjectEventCommandHandler(hier,
                                                newNodeabsPath, newNodeRelPath);
                            // The save and compile handlers are both bound to the new node's paths
                            // and attached with the same code 39, so saves and compiles from the
                            // editor reach this node.
                            vMethodCreate.AttachEventHandler(methodDoc, 39);

                            OracleCompileObjectEventCommandHandler compileMethod =
                                        new OracleCompileObjectEventCommandHandler(hier, newNodeabsPath, newNodeRelPath);
                            compileMethod.AttachEventHandler(methodDoc, 39);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A user cancellation arrives as an OracleIntEx whose ExType is UserCancel; it
                // only sets args.Cancel, and no log entry or message box follows.
                OracleIntEx oex = ex as OracleIntEx;
                if (oex != null && oex.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                {
                    // Every other exception is written to the debug output and the activity log,
                    // and its message is shown in an OK-only box.
                    OracleSVCDbg.WriteLine(ex);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                             "OracleProceduresCommandHandler.OnCreatePlSqlProcedure",
                             "Exception when launching procedure designer to create a new PL/SQL procedure", ex);

                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                             ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                             OracleVSGMsgBoxIcon.NoIcon);

                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                         "OracleProceduresCommandHandler.OnCreatePlSqlProcedure",
                         "End launching procedure designer to create a new PL/SQL procedure");

            }
        }

        /// <summary>
        /// Handler function for Create .NET Stored Procedure function 
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private void OnCreateDotNetProcedure(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleProceduresCommandHandler.OnCreateDotNetProcedure",
                "Begin launching .NET Deployment Wizard to create a new .NET procedure");

            // As in the PL/SQL path, the accessor and the connection support are read before the
            // try.
            DataViewHierarchyAccessor hier = DataViewHierarchyAccessor;

            OracleConnectionSupport consup = 
                     hier.Connection.ConnectionSupport as OracleConnectionSupport;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(
                                        consup.UILConnection.Name);

                OracleUILCLRWizard clrwiz = new OracleUILCLRWizard();

                // The wizard reuses this node's connection and is told to skip its connection
                // page; unlike the PL/SQL path, no schema or item id is passed.
                clrwiz.Conn = consup.UILConnection;
                ((OracleUIVCLRWizard)(clrwiz.UIVDialog)).SkipConnectionPage = true;

                // This handler adds and refreshes no hierarchy node after the wizard runs.
                clrwiz.Run();

            }
            catch (Exception ex)
            {
                // Cancellation and error handling match OnCreatePlSqlProcedure: UserCancel only
                // sets args.Cancel, and anything else is logged and shown.
                OracleIntEx oex = ex as OracleIntEx;
                if (oex != null && oex.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                {
                    OracleSVCDbg.WriteLine(ex);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleProceduresCommandHandler.OnCreateDotNetProcedure",
                        "Exception when launching .NET Deployment Wizard to create a new .NET procedure", ex);

                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                         "OracleProceduresCommandHandler.OnCreateDotNetProcedure",
                         "End launching .NET Deployment Wizard to create a new .NET procedure");
            }
        }
        #endregion Helper Methods
    }
}
