/*
 * Handles context-menu commands for queue table nodes, using the same builder-dictionary scheme as
 * the queue handler. The design and purge handlers each resolve the node from the item id, refresh
 * it, and fetch and initialize the QueueTable through the schema's connection context. A missing
 * object goes to HandleObjectNotFound. Design launches OracleUILQueueTableDesigner. Purge asks for
 * confirmation, writes the purge SQL and the outcome to the output pane, and shows any failure in
 * a message box. One shared instance is exposed through Instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Defines a class that handles the execution of menu commands defined in the GUIDCMDSET tab
    /// of the Command.vsct file:
    ///     - OracleProviderQueueTable commands
    /// </summary>
    internal class OracleProviderQueueTableCommandHandler : OracleProviderBaseCommandHandler
    {
        //Instance
        static OracleProviderQueueTableCommandHandler m_vInstance = new OracleProviderQueueTableCommandHandler();


        /// <summary>
        /// Returns the single instance created by the static field initializer.
        /// </summary>
        public static OracleProviderQueueTableCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderQueueTableCommandHandler"/> class.
        /// </summary>
        public OracleProviderQueueTableCommandHandler()
        {
        }

        /// <summary>
        /// Initializes the command handler.
        /// </summary>
        /// <remarks>
        /// Sets up the menu command factory
        /// </remarks>
        public override void Initialize()
        {
            // Assigns a new dictionary on each call, so Initialize can be repeated safely with
            // respect to keys. Each lambda builds a fresh command per item id and view hierarchy.
            this.m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            this.m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidDesignQueueTable), (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnDesignQueueTable)); });
            this.m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidPurgeMessages), (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnPurgeMessages)); });
            this.m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidShowMessages), (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnShowMessages)); });
        }

        /// <summary>
        /// Mirrors OnDesignQueue for a QueueTable, passing a refresh handler built from the node's
        /// and its parent's full names into the designer launch.
        /// </summary>
        private void OnDesignQueueTable(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderQueueTableCommandHandler.OnDesignQueueTable";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching queue table designer to create a new queue table object");

                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                //Display statements tracing if the Oracle Tools Tracing option is turned on.
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);

                IVsDataObjectIdentifier id = node.Object.Identifier;

                string objName = (string)id[(int)OracleProviderObjectIds.Name];
                string schema = (string)id[(int)OracleProviderObjectIds.Schema];
                string objType = node.Object.Type.Name;

                //Refresh the queue table object node to get the latest object status.
                node.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(schema);

                // Retrieve the queue table object.
                QueueTable queueTable = uilConnCtx.GetQueueTable(objName, schema);
                // A missing or NotInDatabase table sends the identifier and type name to
                // HandleObjectNotFound and stops; the finally block still logs the end.
                if (queueTable == null || queueTable.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, id, objType);
                    return;
                }
                if (!queueTable.IsInitialized)
                    queueTable.Initialize();

                OracleProviderRefreshObjectEventCommandHandler parentCommandHandler =
                    new OracleProviderRefreshObjectEventCommandHandler(explorerConn, node.Parent.FullName, node.FullName);

                // Launch the queue table designer
                OracleUILQueueTableDesigner.Launch(uilConnCtx, false, queueTable, schema, parentCommandHandler);

            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Queue no longer exists in the database", 0, ex);

                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception while processing Design Queue Table command", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "End processing Design Queue Table command");
            }
        }

        /// <summary>
        /// Purges the selected queue table only after the user answers Yes. The entry log is
        /// written before the try, so it is recorded even if the lookup fails.
        /// </summary>
        private void OnPurgeMessages(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderQueueTableCommandHandler.OnPurgeMessages";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin processing Purge command");

            // Declared outside the try and initialised to empty so both outer catch blocks can
            // build their log text. If a failure happens before the values are read from the
            // identifier, that text contains empty name parts.
            string tableName = string.Empty;
            string schema = string.Empty;
            string objType = string.Empty;
            try
            {
                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                //Display statements tracing if the Oracle Tools Tracing option is turned on.
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);

                IVsDataObjectIdentifier id = node.Object.Identifier;

                tableName = (string)id[(int)OracleProviderObjectIds.Name];
                schema = (string)id[(int)OracleProviderObjectIds.Schema];
                objType = node.Object.Type.Name;

                string objectType = node.Object.Type.Name;

                //Refresh the queue table object node to get the latest object status.
                node.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(schema);

                // Retrieve the queue table object.
                QueueTable queueTable = uilConnCtx.GetQueueTable(tableName, schema);
                if (queueTable == null || queueTable.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, id, objectType);
                    return;
                }
                if (!queueTable.IsInitialized)
                    queueTable.Initialize();

                //Confirm that user wants to continue to do Purge on a the queue table object
                OracleVSGMsgBoxBtn res = OracleUILGlobal.VSGPkg.ShowMessageBox(
                                            OracleUILGlobal.UILContext.MessageBoxTitle,
                                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPurgeMessageConfirmation), schema + "." + tableName),
                                            0, OracleVSGMsgBoxBtns.YesNo,
                                            OracleVSGMsgBoxBtn.No,
                                            OracleVSGMsgBoxIcon.Warning);
                // The dialog defaults to No, and any answer other than Yes returns without
                // purging; the finally block still logs the end.
                if (res != OracleVSGMsgBoxBtn.Yes)
                    return;

                //Perform the purge
                try
                {
                    // The inner try wraps only the purge and its reporting. Any exception from
                    // there, OmoException included, is handled by the inner catch, so it never
                    // reaches the outer OmoException catch or HandleObjectNotFound.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPurgingMessages), objType + " " + schema + "." + tableName));

                    //Print purge statement
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(queueTable.GetPurgeSQL(
                                OracleUILConn.AppendSchemaName,
                                string.Empty,
                                false));

                    // Called with the same three arguments as GetPurgeSQL above, so the statement
                    // written to the output pane matches the purge that is executed.
                    queueTable.Purge(OracleUILConn.AppendSchemaName, string.Empty, false);

                    // The done footer is written on both the success and the failure path, so
                    // every confirmed purge ends with one in the output pane.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

                }
                catch (Exception e1)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, string.Format("Exception when processing purge command for {0}", objType + " " + schema + "." + tableName), 0, e1);

                    // The exception is turned into display text once, and that same text goes to
                    // the message box and to the output pane.
                    string errMessage = OracleUILQueueDesignerBase.PrepareAQErrorMessages(e1.Message, e1);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                            OracleUILGlobal.UILContext.MessageBoxTitle,
                            errMessage,
                            0, OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.NoIcon);

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errMessage);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                }
            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Queue no longer exists in the database", 0, ex);

                // Reached only by failures outside the inner try, such as the lookup or
                // initialization. Only a deleted-object or not-exists code sends the item id to
                // HandleObjectNotFound.
                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // Logs with whatever name parts had been read before the failure, which are empty
                // if it happened early.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, string.Format("Exception when processing purge command for {0}", objType + " " + schema + "." + tableName), 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End processing Purge command");
            }
        }

        private void OnShowMessages(OracleProviderViewMenuCommand command)
        {
        }
    }
}
