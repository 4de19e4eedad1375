/*
 * Binds a data explorer context command to a handler that opens the queue designer to create a new
 * queue. Initialize fills the inherited builder dictionary with one entry that makes a menu
 * command bound to OnCreateQueue, and Instance returns the single object from the static field.
 * When invoked, the handler finds the clicked node, resolves its owning schema and gets the
 * connection context for that schema. It then launches the designer on the options tab with no
 * existing queue. Exceptions are traced, logged and shown to the user, and the exit trace is
 * always written.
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
    /// Provides command handlers for oracle queue context commands.
    /// </summary>
    internal class OracleProviderQueuesCommandHandler : OracleProviderBaseCommandHandler
    {

        /// <summary>
        /// Neither this getter nor the empty constructor runs Initialize, so no command is
        /// registered until it is called.
        /// </summary>
        public static OracleProviderQueuesCommandHandler Instance { get { return sm_instance; } }

        public OracleProviderQueuesCommandHandler() { }

        /// <summary>
        /// Initialize the handlers list.
        /// </summary>
        public override void Initialize()
        {

            // A new dictionary on each call keeps a repeated Initialize from throwing on a
            // duplicate key in Add.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // add the handler for create queue command 

            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 100),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // The built command holds the item ID and hierarchy that OnCreateQueue reads
                    // back from its argument.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnCreateQueue));
                });
        }

        private void OnCreateQueue(OracleProviderViewMenuCommand command)
        {
            const string METHODNAME = "OracleProviderQueuesCommandHandler.OnCreateQueue";
            try
            {
                // trace
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHODNAME,
                    "Begin launching queue designer to create a new queue object", 0, null);

                IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport oConnSupport = exConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // #policy[user is aware of tracing]
                OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);

                // The clicked node is looked up only so that its full name can go to the refresh
                // handler below.
                IVsDataExplorerNode dbNode = exConn.FindNode(command.ItemId);

                // The owning schema of the clicked item decides which connection context is used.
                string target = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(exConn, command.ItemId);
                // Get the connection ctx object associated with this connection
                OracleUILConnCtx connCtx = oConnSupport.GetOracleUILConnectionCtx(target);

                // The second path is null, since there is no existing queue node to name.
                OracleProviderRefreshObjectEventCommandHandler refreshObjectEventCommandHandler =
                    new OracleProviderRefreshObjectEventCommandHandler(exConn, dbNode.FullName, null);
                // True with a null queue opens the designer for a new object on the options tab,
                // under the context's OwnerSchemaName rather than target itself.
                OracleUILQueueDesigner.Launch(connCtx, true, null, connCtx.OwnerSchemaName,
                    QueueDesignerTabPage.QueueOptionTabPage, String.Empty, refreshObjectEventCommandHandler);
            }
            catch (Exception ex)
            {
                // Failures are sent to debug output, logged and shown by message only, then
                // swallowed so that the command ends normally.
                OracleSVCDbg.WriteLine(ex);
                // trace
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHODNAME,
                    "Exception when launching queue designer to create a new queue object", 0, ex);
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // trace
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHODNAME,
                    "End launching queue designer to create a new queue object", 0, null);
            }
        }
         

        #region Private fields

        /// <summary>
        /// Built once by the static initializer and shared through Instance.
        /// </summary>
        private static OracleProviderQueuesCommandHandler sm_instance = new OracleProviderQueuesCommandHandler();
        #endregion
    }
}
