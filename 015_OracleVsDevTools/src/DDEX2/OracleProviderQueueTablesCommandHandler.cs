/*
 * Binds a data explorer context command to a handler that opens the queue table designer to create
 * a new queue table. Initialize registers the builder delegate for that command in the inherited
 * dictionary, and Instance returns one shared object from the static field. When invoked, the
 * handler resolves the owning schema of the clicked item and gets the connection context for that
 * schema. It builds a refresh handler for the clicked node and then launches the designer with no
 * existing object. Any exception is traced, logged and shown in a message box, and the exit trace
 * is always written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using System.ComponentModel.Design;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{

    /// <summary>
    /// Provides command handlers for oracle queue table context commands.
    /// </summary>
    internal class OracleProviderQueueTablesCommandHandler : OracleProviderBaseCommandHandler
    {

        /// <summary>
        /// This getter does not call Initialize, and neither does the empty constructor.
        /// </summary>
        public static OracleProviderQueueTablesCommandHandler Instance { get { return sm_instance; } }

        public OracleProviderQueueTablesCommandHandler() { }

        /// <summary>
        /// Initialize the handlers list.
        /// </summary>
        public override void Initialize()
        {

            // Building a new dictionary on each call means a repeated Initialize replaces the
            // entry instead of throwing on a duplicate key.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // add the handler for create queue table command 

            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 99),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // The command built here keeps the item ID and hierarchy that
                    // OnCreateQueueTable reads back from its argument.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCreateQueueTable));
                });
        }

        private void OnCreateQueueTable(OracleProviderViewMenuCommand command)
        {
            const string METHODNAME = "OracleProviderQueueTablesCommandHandler.OnCreateQueueTable";
            try
            {
                // These two lookups run before the entry trace, so an exception thrown here is
                // logged as an exception with no matching entry record.
                IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport oConnSupport = exConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // trace
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHODNAME,
                        "Begin launching queue table designer to create a new queue table object", 0, null);

                // #policy[user is aware of tracing]
                OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);

                // The owning schema of the clicked item selects which connection context is used.
                string target = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(exConn, command.ItemId);
                // Get the connection ctx object associated with this connection
                OracleUILConnCtx connCtx = oConnSupport.GetOracleUILConnectionCtx(target);

                IVsDataExplorerNode dbNode = exConn.FindNode(command.ItemId);

                // A null second path is passed here, where the queue handlers pass the queue
                // node's path, so only the clicked node's full name is given.
                OracleProviderRefreshObjectEventCommandHandler refreshObjectEventCommandHandler =
                    new OracleProviderRefreshObjectEventCommandHandler(exConn, dbNode.FullName, null);
                // True with a null object goes with the log text about creating a new queue table.
                // The schema passed is the context's OwnerSchemaName rather than target itself.
                OracleUILQueueTableDesigner.Launch(connCtx, true, null, connCtx.OwnerSchemaName, refreshObjectEventCommandHandler);
            }
            catch (Exception ex)
            {
                // Any exception is written to debug output, logged and shown by message only; it
                // is not rethrown.
                OracleSVCDbg.WriteLine(ex);
                // trace
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHODNAME,
                        "Exception when launching queue table designer to create a new queue table object", 0, ex);
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0,
                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // trace
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHODNAME,
                        "End launching queue table designer to create a new queue table object", 0, null);
            }
        }

          
        #region Private fields

        /// <summary>
        /// Created once by the static initializer and reached through Instance.
        /// </summary>
        private static OracleProviderQueueTablesCommandHandler sm_instance = new OracleProviderQueueTablesCommandHandler();
     
        #endregion
    }
}
