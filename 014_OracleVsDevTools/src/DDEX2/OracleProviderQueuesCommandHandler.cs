/*
 * Adds one view menu command, ID 100, whose handler opens the queue designer to create a queue
 * from the selected explorer node. Initialize fills the inherited command builder dictionary with
 * one delegate that binds OnCreateQueue to the clicked item. Instance exposes the object made by
 * the static field initializer. OnCreateQueue finds the node's owner schema, opens a connection
 * context for it, and passes the designer a refresh handler built from the node's full name. Any
 * exception is traced, logged and shown in a message box, and the exit entry is logged from
 * finally on every path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Resources;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools.DDEX2.Resources;
using Oracle.VsDevTools.DDEX2;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderQueuesCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Instance

        public static OracleProviderQueuesCommandHandler Instance
        {
            get { return m_vInstance; }
        }

        #endregion

        //---------------------------------------------------------------------
        // CTOR
        //---------------------------------------------------------------------

        #region Ctor

        public OracleProviderQueuesCommandHandler()
        {
        }

        #endregion

        #region Private members

        // used to construct an instance of the command handler
        static private OracleProviderQueuesCommandHandler m_vInstance = new OracleProviderQueuesCommandHandler();

        #endregion

        #region Public methods

        public override void Initialize()
        {
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            // Command 100 is the only entry, so the dictionary holds one builder after Initialize.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 100),
                        new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                        {
                            return new OracleProviderViewMenuCommand(itemId,
                                                                     viewHierarchy,
                                                                     command,
                                                                     OnCreateQueue);
                        }));
        }
        #endregion

        #region Private methods

        // This method will execute the 'queue create' command. It launches the Queue designer.
        private void OnCreateQueue(OracleProviderViewMenuCommand command)
        {
            const string THIS_METHOD_NAME = "OracleProviderQueuesCommandHandler.OnCreateQueue";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, THIS_METHOD_NAME,
                "Begin launching queue designer to create a new queue object", 0, null);

            try
            {
                IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport support =
                    connection.Connection.GetService(typeof (IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(support.UILConnection.Name);

                // The node is used only for its FullName, which the refresh handler receives.
                IVsDataExplorerNode node = connection.FindNode(command.ItemId);
                // Unlike the package method handlers, the schema comes from GetOwnerSchemaName for
                // the item rather than from a position in an object identifier.
                string strSchemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(connection, command.ItemId);

                OracleUILConnCtx ctx = support.GetOracleUILConnectionCtx(strSchemaName);
                // Null is passed as the second path, where the package method handlers pass a
                // child node's path.
                OracleProviderRefreshObjectEventCommandHandler oProviderRefreshObjectEventCommandHandler =
                        new OracleProviderRefreshObjectEventCommandHandler(connection, node.FullName, null);
                // The owner schema is read back from the context rather than reusing
                // strSchemaName. The designer opens on QueueOptionTabPage, with true, null and an
                // empty string for its remaining options.
                OracleUILQueueDesigner.Launch(ctx, true, null, ctx.OwnerSchemaName, QueueDesignerTabPage.QueueOptionTabPage, string.Empty, oProviderRefreshObjectEventCommandHandler);
            }
            catch (Exception ex)
            {
                // Every exception, a user cancellation included, is traced, logged and shown to
                // the user; nothing is filtered by exception type here.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, THIS_METHOD_NAME,
                    "Exception when launching queue designer to create a new queue object", 0, ex);

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0,
                        OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, THIS_METHOD_NAME,
                        "End launching queue designer to create a new queue object", 0, null);
            }
        }

        #endregion
    }
}
