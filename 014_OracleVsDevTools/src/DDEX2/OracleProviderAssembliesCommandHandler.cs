/*
 * Provides the context-menu command for deploying a .NET assembly from a database node in Server
 * Explorer. Initialize registers one builder under the command set GUID and DeployAssembly ID.
 * Each build yields a menu command that calls OnUpdateCommandStatus for its enabled state and
 * OnDeployAssembly when invoked. The deploy path opens a connection context for the selected item
 * and runs the CLR deployment wizard with its connection page skipped. It logs entry and exit, and
 * shows any failure other than a user cancel in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Microsoft.VisualStudio.VSHelp;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderAssembliesCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// The shared instance is created eagerly when the class is first used.
        /// </summary>
        private static OracleProviderAssembliesCommandHandler m_vInstance = new OracleProviderAssembliesCommandHandler();

        public static OracleProviderAssembliesCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        public OracleProviderAssembliesCommandHandler()
            : base()
        {
        }

        public override void Initialize()
        {
            // Each call replaces the dictionary, so calling Initialize again drops any earlier
            // registrations.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Every lookup through this builder creates a new command bound to the clicked item ID
            // and view hierarchy.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)CommandIDs.DeployAssembly), delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, 
                    new OracleProviderCommandHandler(OnUpdateCommandStatus), new OracleProviderCommandHandler(OnDeployAssembly));
            });
        }

        // Launch the .NET Deployment Wizard
        private void OnDeployAssembly(OracleProviderViewMenuCommand command)
        {
            string fs_traceMethodName = @"OracleProviderAssembliesCommandHandler.OnDeployAssembly";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, fs_traceMethodName,
                                                 @"Begin launching .NET Deployment Wizard to deploy a new .NET assembly", 0, null);

            try
            {
                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;

                OracleProviderConnectionSupport connectionSupport = connection.Connection.GetService
                    (typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // The value returned for the selected item is the key used to fetch the connection
                // context on the next line.
                string connStr = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(connection, command.ItemId);

                OracleUILConnCtx connCtx = connectionSupport.GetOracleUILConnectionCtx(connStr);

                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                try
                {
                    // Launch appropriate VS UI screens to provide the .NET Deployment Wizard
                    OracleUILCLRWizard clrWizardHandle = new OracleUILCLRWizard();

                    // The wizard reuses the existing connection, so the connection page is
                    // skipped.
                    clrWizardHandle.Conn = connCtx.UILConn;
                    ((OracleUIVCLRWizard)(object)clrWizardHandle.UIVDialog).SkipConnectionPage = true;
                    clrWizardHandle.Run();
                }

                catch (OracleIntEx iX)
                {
                    // Cancelling the wizard ends quietly; any other wizard exception is rethrown
                    // to the outer handler.
                    if (OracleIntExType.UserCancel != iX.ExType)
                    {
                        throw;
                    }
                }
            }

            catch (Exception X)
            {
                OracleSVCDbg.WriteLine(X);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, fs_traceMethodName, 
                    @"Exception when launching .NET Deployment Wizard to deploy a new .NET assembly", 0, X);

                // The exception message is shown to the user after being written to the debug
                // output and the activity log.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, X.Message,
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }

            finally
            {
                // The exit entry is logged on success and on failure alike.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, fs_traceMethodName,
                                                     @"End launching .NET Deployment Wizard to deploy a new .NET assembly", 0, null);
            }

        }

        // The deploy command is only enabled for SYSDBA connections
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;

            OracleProviderConnectionSupport connectionSupport = connection.Connection.GetService
                (typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

            // Other command IDs routed here are left unchanged.
            if (command.CommandID.ID == (int)CommandIDs.DeployAssembly)
            {
                // Enabled only when the connection's role is SYSDBA; every other role disables the
                // command.
                if (connectionSupport.UILConnection.OmoConn.Role == Oracle.Management.Omo.DBAPrivilegeType.PRIV_SYSDBA)
                {
                    command.Enabled = true;
                }
                else
                {
                    command.Enabled = false;
                }
            }
        }

        enum CommandIDs
        {
            /// <summary>
            /// Combined with guidCmdSet, this forms the CommandID key registered in Initialize.
            /// </summary>
            DeployAssembly = 53,
        }
    }
}
