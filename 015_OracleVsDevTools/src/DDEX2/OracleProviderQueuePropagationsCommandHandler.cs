/*
 * Wires one data explorer context command to a handler that opens the queue designer on the
 * propagation tab for an existing queue. Initialize fills the inherited builder dictionary,
 * mapping the command ID to a delegate that builds a menu command bound to OnDesignQueue. Instance
 * exposes one shared object made by the static initializer. When the command runs, OnDesignQueue
 * reads the schema and queue names from the clicked node's parent and loads the queue through the
 * connection context. It then launches the designer and shows any exception in a message box,
 * tracing entry and exit to the activity log.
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
    internal class OracleProviderQueuePropagationsCommandHandler : OracleProviderBaseCommandHandler
    {

        /// <summary>
        /// Neither this getter nor the empty constructor calls Initialize, so registrations exist
        /// only after Initialize has run on the shared object.
        /// </summary>
        public static OracleProviderQueuePropagationsCommandHandler Instance { get { return sm_instance; } }

        public OracleProviderQueuePropagationsCommandHandler() { }

        /// <summary>
        /// Initialize the handlers list.
        /// </summary>
        public override void Initialize()
        {

            // A new dictionary is built on each call, so calling Initialize again replaces earlier
            // registrations instead of making Add throw on a duplicate key.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // add the handler for design queue command 

            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 111),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // The delegate runs once for each item and hierarchy it is given, so each menu
                    // command carries the item ID and view hierarchy that OnDesignQueue later
                    // reads back from its argument.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnDesignQueue));
                });
        }

        private void OnDesignQueue(OracleProviderViewMenuCommand command)
        {
            const string METHODNAME = "OracleProviderQueuePropagationsCommandHandler.OnDesignQueue";
            try
            {
                // trace
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHODNAME,
                    "Begin launching queue designer to create a new queue object", 0, null);

                IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport oConnSupport = exConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // #policy[user is aware of tracing]
                OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);

                // The clicked item sits under the queue node, so the identifier comes from its
                // parent: part [0] is the schema and part [1] is the queue, e.g. {HR, ORDERS_Q}
                // gives schemaName HR and queueName ORDERS_Q.
                IVsDataExplorerNode nd = exConn.FindNode(command.ItemId);
                IVsDataExplorerNode schemaNode = nd.Parent;
                IVsDataObjectIdentifier objectId = schemaNode.Object.Identifier;
                string schemaName = (string)objectId[0];
                string queueName = (string)objectId[1];
                string objType = schemaNode.Object.Type.Name;
                // The names and type are captured before this refresh, so they describe the node
                // as it was when clicked.
                schemaNode.Refresh(true);

                // Get the connection ctx object associated with this connection
                OracleUILConnCtx connCtx = oConnSupport.GetOracleUILConnectionCtx(schemaName);

                Queue queue = connCtx.GetQueue(queueName, schemaName);

                // handle the condition where the object no longer exists
                if (queue == null || queue.State == ObjectState.NotInDatabase)
                {
                    // The identifier and type name captured earlier go to the base handler;
                    // returning here skips the designer, while the finally block still writes the
                    // exit trace.
                    HandleObjectNotFound(command.ViewHierarchy, objectId, objType);
                    return;
                }

                // Object reinitialization is no longer required; do it again for safety sake
                if (!queue.IsInitialized)
                    queue.Initialize();

                // register cmdhandler to refresh view hierarchy
                OracleProviderRefreshObjectEventCommandHandler refreshObjectEventCommandHandler =
                    new OracleProviderRefreshObjectEventCommandHandler(exConn, schemaNode.Parent.FullName, schemaNode.FullName);
                // Passes false with an existing queue, where the create handlers pass true and
                // null. The refresh handler gets the full names of the queue node's parent and of
                // the queue node itself.
                OracleUILQueueDesigner.Launch(connCtx, false, queue, schemaName,
                    QueueDesignerTabPage.QueuePropagationTabPage, String.Empty, refreshObjectEventCommandHandler);
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is written to debug output, logged and shown
                // by its message only; it is not rethrown, so the command ends normally.
                OracleSVCDbg.WriteLine(ex);
                // trace
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHODNAME,
                    "Exception while processing Design Queue command", 0, ex);
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // trace
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHODNAME,
                    "End processing Design Queue command", 0, null);
            }
        }

        #region Private fields

        /// <summary>
        /// Built once when the class is first used and shared through Instance.
        /// </summary>
        private static OracleProviderQueuePropagationsCommandHandler sm_instance = new OracleProviderQueuePropagationsCommandHandler();
        #endregion
    }
}
