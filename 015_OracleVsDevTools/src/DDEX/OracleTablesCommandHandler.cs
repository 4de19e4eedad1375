/*
 * Context-menu handler for the Tables category node. InitializeCommands registers seven commands:
 * 7, 9 and 85 create relational, XML and object tables through OnCreateTable, 76 and 54 use the
 * inherited privileges and query handlers, 89 opens the Import Tables wizard, and 101 opens
 * filters. GetCommandStatus makes the XML commands follow the connection's XMLSupported property.
 * OnCreateTable resolves the owner schema of the clicked node, builds a refresh handler for that
 * node and launches the table designer. OnImportTables attaches a refresh handler to the import
 * wizard before running it.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Microsoft.VisualStudio;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// the Command handler for the Tables node 
    /// </summary>
    internal class OracleTablesCommandHandler : OracleCategoryNodeCommandHandler
    {
        #region Constructors and finializer
        /// <summary>
        /// Constructor
        /// </summary>
        public OracleTablesCommandHandler() 
        {
        }
        #endregion Constructors and finalizer

        #region OracleBaseCommandHandler Members
        /// <summary>
        /// Initialize all the context menu commands for the Tables node
        /// </summary>
        protected override void InitializeCommands()
        {
            // Same registration pattern as the other category handlers; ids 7, 9 and 85 differ
            // only in the table type their handler passes to OnCreateTable.
            OracleVSGCmd vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 7u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCreateRelationalTable);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 7), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 9u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCreateXMLTable);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 9), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 85u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCreateObjTable);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 85), vCmd);

            // Ids 76 and 54 are the inherited privileges and query handlers.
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

            // Id 89 opens the Import Tables wizard through OnImportTables.
            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 89u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnImportTables);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 89), vCmd);

            // Add Filters command
            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 101u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            // Id 101 is the shared Filters handler from the category base class.
            vCmd.Execed += new OracleVSGCmdExecHandler(OnFilters);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 101), vCmd);
        }

        /// <summary>
        /// Set the status of the commands for the Tables node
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
            // Base status first; only supported commands are adjusted.
            status = base.GetCommandStatus(itemIds, command, textType, status);

            if (status.Supported)
            {
                // Commands 9 and 49 are both tied to XML support here, though this class registers
                // only 9.
                if (((command.CommandId == 9L) ||
                        (command.CommandId == 49L)))
                {
                    // Unlike the Procedures check, this sets Enabled in both directions:
                    // XMLSupported, read with item id -2 and unboxed as bool, overrides whatever
                    // the base chose. Example: a connection reporting false greys out Create XML
                    // Table, and true enables it even if the base had disabled it.
                    status.Enabled = (bool)DataViewHierarchyAccessor.GetObjectProperty(-2, "XMLSupported");
                }
            }
            return status;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Handler function for Create Table (Relational) context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCreateRelationalTable(object sender, OracleVSGCmdExecArgs args)
        {
            // The three create handlers differ only in the table type they pass on.
            OnCreateTable(sender, args, OracleUILTabDesDocData.OracleUILTableType.Relational);
        }

        /// <summary>
        /// Handler function for Create XML Table context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCreateXMLTable(object sender, OracleVSGCmdExecArgs args)
        {
            OnCreateTable(sender, args, OracleUILTabDesDocData.OracleUILTableType.XML);
        }

        /// <summary>
        /// Handler function for Create Object Table context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCreateObjTable(object sender, OracleVSGCmdExecArgs args)
        {
            OnCreateTable(sender, args, OracleUILTabDesDocData.OracleUILTableType.Object);
        }

        /// <summary>
        /// Handler function for Create Table context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCreateTable(object sender, OracleVSGCmdExecArgs args, OracleUILTabDesDocData.OracleUILTableType typeOfTable)
        {
            // The command argument, connection support and owner schema are resolved before the
            // try, so failures there bypass the message box and the exit log.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleTablesCommandHandler.OnCreateTable",
                "Begin launching table designer to create a new table");

            OracleCommandArguments cmdArg = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hier = DataViewHierarchyAccessor;

            OracleConnectionSupport consup =
                        hier.Connection.ConnectionSupport as OracleConnectionSupport;

            // The owner schema of the clicked Tables node chooses the connection context for the
            // designer.
            string ownSchema = OracleEventCommandHandler.GetOwnerSchemaName(hier, cmdArg.m_vItemID);

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(consup.UILConnection.Name);

                // The refresh handler is built from the clicked category node's path with a null
                // relative path, unlike the procedure flow, which targets the newly created child
                // node.
                OracleRefreshObjectEventCommandHandler refreshObjHandler =
                                                          new OracleRefreshObjectEventCommandHandler(hier,
                                                          OracleEventCommandHandler.GetNodePath(hier, cmdArg.m_vItemID), null);
                OracleUILConnCtx connCtx = consup.GetOracleUILConnectionCtx(ownSchema);

                // The designer is launched with the chosen table type and given the refresh
                // handler; this method adds no node itself.
                OracleUILTabDesDocData.Launch(true, typeOfTable, connCtx, refreshObjHandler);

            }
            catch (Exception ex)
            {
                // There is no UserCancel branch here, so every exception that reaches this point
                // is logged and shown in the OK-only box.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleTablesCommandHandler.OnCreateTable",
                        "Exception when launching table designer to create a new table", ex);

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                        "OracleTablesCommandHandler.OnCreateTable",
                        "End launching table designer to create a new table");
            }
        }

        /// <summary>
        /// Handler function for Create New Tables from Database context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void OnImportTables(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                                "OracleTablesCommandHandler.OnImportTables",
                                "Begin Launching Import Tables Wizard");

            DataViewHierarchyAccessor hier = DataViewHierarchyAccessor;
            OracleCommandArguments cmdArg = args.Args[0] as OracleCommandArguments;

            // The wizard receives the connection's display name and the owner schema of the
            // clicked node, not a connection context.
            string ownSchema = OracleEventCommandHandler.GetOwnerSchemaName(hier, cmdArg.m_vItemID);

            OracleConnectionSupport connsupp = hier.Connection.ConnectionSupport as OracleConnectionSupport;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connsupp.UILConnection.Name);

                OracleUILImpTblWizard uilImportWizard = new OracleUILImpTblWizard(
                                            connsupp.ExplorerConnection.DisplayName, ownSchema);

                if (uilImportWizard != null)
                {
                    // This refresh handler gets the clicked node's path, a null relative path and
                    // the item id.
                    OracleImpTblRefreshEventCommandHandler eh = new
                        OracleImpTblRefreshEventCommandHandler(
                        DataViewHierarchyAccessor,
                        OracleEventCommandHandler.GetNodePath(DataViewHierarchyAccessor,
                        cmdArg.m_vItemID), null, cmdArg.m_vItemID);

                    // It is attached for the Table object type before Run, so events the wizard
                    // raises while running reach it.
                    eh.AttachEventHandler(uilImportWizard, OracleProviderTypes.TableType, "Table");

                    uilImportWizard.Run();
                }
            }
            catch (Exception ex)
            {
                // As in OnCreateTable, every exception is logged to the debug output and the
                // activity log and then shown; there is no separate cancel handling.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleTablesCommandHandler.OnImportTables",
                        "Exception when Launching Import Tables Wizard", ex);

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                         "OracleTablesCommandHandler.OnImportTables",
                         "End Launching Import Tables Wizard");
            }
        }
        #endregion Helper Methods
    }
}
