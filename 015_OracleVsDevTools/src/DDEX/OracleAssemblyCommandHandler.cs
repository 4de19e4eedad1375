/*
 * Handles Server Explorer commands on assembly nodes. InitializeCommands registers two commands
 * that start on, visible and enabled: one runs OnDrop and the other runs OnLaunchQueryCommand.
 * GetCommandStatus hides and disables command 17 unless the connection's DBA privilege is SYSDBA.
 * Dropping takes two steps: OnPreDropData looks up the assembly and asks the user through the base
 * prompt, then OnDropData prints the drop SQL, drops the object and lets the base class clean up.
 */
using System;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop; // because of WinHelp3
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX
{
    internal class OracleAssemblyCommandHandler : OracleBaseCommandHandler
    {
        public OracleAssemblyCommandHandler() : base()
        {
        }

        /// <summary>
        /// Each command is stored under an OleCommand key built from the same guid and id passed to
        /// its OracleVSGCmd, so changing one without the other puts the key and the command out of
        /// step.
        /// </summary>
        protected override void InitializeCommands()
        {
            OracleVSGCmd oVSGrpCmd = null;

            // Add ...
            oVSGrpCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97,
                17u);
            oVSGrpCmd.On = true;
            oVSGrpCmd.Hidden = false;
            oVSGrpCmd.Enabled = true;
            oVSGrpCmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), oVSGrpCmd);

            oVSGrpCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,
                54u);
            oVSGrpCmd.On = true;
            oVSGrpCmd.Hidden = false;
            oVSGrpCmd.Enabled = true;
            oVSGrpCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), oVSGrpCmd);
        }

        public override OleCommandStatus GetCommandStatus(int[] itemIds,
        OleCommand command, OleCommandTextType textType, OleCommandStatus status)
        {
            // The SYSDBA check runs only after the base has marked the command as supported;
            // unsupported commands come back as the base left them.
            status = base.GetCommandStatus(itemIds, command, textType, status);

            if (status.Supported)
            {
                if (command.CommandId == 17) // "Add ..."
                {
                    // The privilege is parsed from the display connection string and matched
                    // without regard to case; a missing privilege compares unequal, so the command
                    // is hidden.
                    OracleConnectionProperties cbParser =
                        new OracleConnectionProperties(this.DataViewHierarchyAccessor.Connection.DisplayConnectionString);

                    // Not shown unless connected as SYSDBA
                    if (String.Compare(cbParser.DBAPrivilege, "SYSDBA",
                       StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        status.Visible = false;
                        status.Enabled = false;
                    }
                }
            }

            return status;
        }

        protected override bool OnPreDropData(string objectName, string schemaName, string nodeName,
            int itemId, string objTypename, OracleUILConnCtx connCtx, out Oracle.Management.Omo.OmoObject omoObject, out bool bCanForceDrop)
        {
            omoObject = null;

            // Forced drop is never offered for assemblies, and the return value is whatever the
            // base prompt reports.
            bCanForceDrop = false;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            omoObject = connCtx.GetAssembly(objectName, schemaName);

            return base.OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, Oracle.Management.Omo.TypeOfDatabaseObject.Assembly, false);
        }

        protected override void OnDropData(Oracle.Management.Omo.OmoObject omoObject,
            OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            if (omoObject == null) return;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            Oracle.Management.Omo.Assembly omoItem = omoObject as Oracle.Management.Omo.Assembly;

            // With justDoTheCleanUp set, nothing is sent to the server and only the base cleanup
            // runs.
            if (!justDoTheCleanUp)
            {
                omoItem.Initialize();

                // The SQL goes to the output pane before Drop executes, so it is shown even when
                // the drop then fails.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoItem.GetDropSQL(OracleUILConn.AppendSchemaName));
                omoItem.Drop(OracleUILConn.AppendSchemaName);
            }

            omoItem = null;

            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }
    }

}
