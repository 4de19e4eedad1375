/*
 * Runs the database explorer commands for queue table nodes: opening the designer, generating a
 * create script, purging messages and dropping the object. InitializeCommands wires each command
 * to its handler in m_vCommands. The handlers read the node's Name and Owner through
 * DataViewHierarchyAccessor, get a connection context for that owner and load the queue table from
 * it. A missing object, or an OmoException carrying a deleted or does-not-exist code, is routed to
 * HandleObjectNotFound. The drop overrides load and prompt, run a normal or forced drop, then
 * collapse and refresh a node found two levels above the dropped item.
 */
using System;
using System.ComponentModel.Design;

using EnvDTE;
using EnvDTE80;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TemplateWizard;
using Microsoft.VisualStudio.VSHelp;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;
using VSLangProj;
using Microsoft.VisualStudio.Data;
using System.Data;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Holds no fields of its own; each handler takes its node id from the command arguments and
    /// its tree access from the inherited DataViewHierarchyAccessor.
    /// </summary>
    internal class OracleQueueTableCommandHandler : OracleBaseCommandHandler
    {

        public OracleQueueTableCommandHandler()
        {
        }

        /// <summary>
        /// Registers eight commands, each switched on, visible and enabled from the start, with one
        /// handler on Execed, and stored in m_vCommands under an OleCommand key built from the same
        /// guid and id as the command. OnDrop, OnPrivileges, OnLaunchQueryCommand and
        /// OnGenerateCreateScriptToProject are not declared in this class, so they come from the
        /// base class.
        /// </summary>
        protected override void InitializeCommands()
        {
            OracleVSGCmd designQueueTableCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 102u);
            designQueueTableCommand.On = true;
            designQueueTableCommand.Hidden = false;
            designQueueTableCommand.Enabled = true;
            designQueueTableCommand.Execed += new OracleVSGCmdExecHandler(OnDesignQueueTable);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 102), designQueueTableCommand);

            OracleVSGCmd generateCreateScriptCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
            generateCreateScriptCommand.On = true;
            generateCreateScriptCommand.Hidden = false;
            generateCreateScriptCommand.Enabled = true;
            generateCreateScriptCommand.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62), generateCreateScriptCommand);

            OracleVSGCmd generateCreateScriptToProjectCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
            generateCreateScriptToProjectCommand.On = true;
            generateCreateScriptToProjectCommand.Hidden = false;
            generateCreateScriptToProjectCommand.Enabled = true;
            generateCreateScriptToProjectCommand.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 87), generateCreateScriptToProjectCommand);

            // Delete is keyed on the standard VSStd97 command set rather than guidCmdSet, so the
            // shell's own Delete command is the one bound to OnDrop.
            OracleVSGCmd dropCommand = new OracleVSGCmd(OracleEXTVs.guidVSStd97, (uint)VSConstants.VSStd97CmdID.Delete);
            dropCommand.On = true;
            dropCommand.Hidden = false;
            dropCommand.Enabled = true;
            dropCommand.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, (int)VSConstants.VSStd97CmdID.Delete), dropCommand);

            OracleVSGCmd privilegesCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
            privilegesCommand.On = true;
            privilegesCommand.Hidden = false;
            privilegesCommand.Enabled = true;
            privilegesCommand.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), privilegesCommand);

            OracleVSGCmd launchQueryCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
            launchQueryCommand.On = true;
            launchQueryCommand.Hidden = false;
            launchQueryCommand.Enabled = true;
            launchQueryCommand.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), launchQueryCommand);

            OracleVSGCmd purgeMessagesCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 103u);
            purgeMessagesCommand.On = true;
            purgeMessagesCommand.Hidden = false;
            purgeMessagesCommand.Enabled = true;
            purgeMessagesCommand.Execed += new OracleVSGCmdExecHandler(OnPurgeMessages);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 103), purgeMessagesCommand);

            OracleVSGCmd showMessagesCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 104u);
            showMessagesCommand.On = true;
            showMessagesCommand.Hidden = false;
            showMessagesCommand.Enabled = true;
            showMessagesCommand.Execed += new OracleVSGCmdExecHandler(OnShowMessages);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 104), showMessagesCommand);
        }

        /// <summary>
        /// Opens the queue table designer for the selected node after confirming that the object
        /// still exists in the database.
        /// </summary>
        void OnDesignQueueTable(object sender, OracleVSGCmdExecArgs args)
        {
            string methodName = "OracleQueueTableCommandHandler.OnDesignQueueTable";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, 
                "Begin processing Design Queue Table command");
            // The first element of args.Args carries the command arguments; m_vItemID is the
            // hierarchy id of the clicked node and is used for every property lookup below.
            OracleCommandArguments commandArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor dvha = DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = dvha.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = commandArgs.m_vItemID;
            
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                string objectName = dvha.GetObjectProperty(itemId, "Name") as string;
                string schemaName = dvha.GetObjectProperty(itemId, "Owner") as string;
                // The connection context is requested for the owner schema read from the node, not
                // for the connection's default schema.
                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Oracle.Management.Omo.QueueTable queueTable = connCtx.GetQueueTable(objectName, schemaName);
                // A null result and a State of NotInDatabase are handled alike: the node goes to
                // HandleObjectNotFound and the method returns, while the finally block still logs
                // the exit.
                if(queueTable == null || queueTable.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }
                // Initialize runs only when IsInitialized is false, so an object the context has
                // already initialized is used as it is.
                if(!queueTable.IsInitialized)
                {
                    queueTable.Initialize();
                }
                // The refresh handler gets two node paths, the parent's (found through
                // VSHPROPID_Parent) and the item's own, and is handed to the designer along with
                // the context and schema.
                OracleRefreshObjectEventCommandHandler cmdHandler = new OracleRefreshObjectEventCommandHandler(
                    dvha, OracleEventCommandHandler.GetNodePath(dvha, (int)dvha.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent)), OracleEventCommandHandler.GetNodePath(dvha, itemId));
                OracleUILQueueTableDesigner.Launch(connCtx, false, queueTable, schemaName, cmdHandler);
            }
            catch(OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Queue no longer exists in the database", ex);
                // Only the object-deleted code and database does-not-exist codes send the node to
                // HandleObjectNotFound; any other OmoException is only logged, as is every other
                // exception in the next catch.
                if(OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
                   OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(itemId);
                }
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Exception while processing Design Queue Table command", ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                    "End processing Design Queue Table command");
            }
        }

        /// <summary>
        /// Shows the create script for one queue table in the generate-SQL dialog, after re-reading
        /// the object and refreshing its explorer node.
        /// </summary>
        internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
        {
            string methodName = "OracleQueueTableCommandHandler.OnGenerateCreateScript";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName,
                "Begin processing Generate Create Script for queue table object");

            OracleCommandArguments commandArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor dvha = DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = dvha.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = commandArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                string objectName = dvha.GetObjectProperty(itemId, "Name") as string;
                string schemaName = dvha.GetObjectProperty(itemId, "Owner") as string;
                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);

                Oracle.Management.Omo.QueueTable queueTable = connCtx.GetQueueTable(objectName, schemaName);
                if(queueTable == null || queueTable.State == ObjectState.NotInDatabase)
                {
                    // The log entry names the object as schema and name joined by a dot, for
                    // example S.Q for schema S and queue table Q.
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName,
                        string.Format("Error - Cannot generate Create Script for queue table object: {0}.{1}. Queue table object does not exist in database",
                                      schemaName, objectName));
                    HandleObjectNotFound(itemId);
                    return;
                }
                if(!queueTable.IsInitialized)
                {
                    queueTable.Initialize();
                }
                // Refresh runs even when the object was already initialized, so the script is
                // built after a fresh read; the node is then refreshed with false as its last
                // argument before the dialog opens.
                queueTable.Refresh();
                // RE-Generating script, refresh node.
                HierarchyRefreshNode(dvha, itemId, false);

                // The dialog takes an array of objects; here it always holds exactly one, the
                // queue table.
                OracleUILGenerateSqlDialog sqlDlg = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] {queueTable});
                sqlDlg.Run();
            }
            catch(OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Queue table no longer exists in the database", ex);
                if(OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
                   OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(itemId);
                }
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Exception while processing Generate Create Script for Queue Table object", ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                    "End processing Generate Create Script for Queue Table object");
            }
        }

        /// <summary>
        /// Empties a queue table after a Yes/No confirmation and writes the SQL and the outcome to
        /// the output pane.
        /// </summary>
        void OnPurgeMessages(object sender, OracleVSGCmdExecArgs args)
        {
            string methodName = "OracleQueueTableCommandHandler.OnPurgeMessages";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName,
                "Begin processing Purge command");

            // The names start empty so the purge log messages in the catch blocks can still be
            // built when a failure happens before they are read from the node.
            string objectName = string.Empty;
            string schemaName = string.Empty;
            string typeName = string.Empty;
            OracleCommandArguments commandArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor dvha = DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = dvha.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = commandArgs.m_vItemID;
            OracleUILConnCtx connCtx = null;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                objectName = dvha.GetObjectProperty(itemId, "Name") as string;
                schemaName = dvha.GetObjectProperty(itemId, "Owner") as string;
                typeName = dvha.GetObjectType(itemId);
                connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Oracle.Management.Omo.QueueTable queueTable = connCtx.GetQueueTable(objectName, schemaName);
                if(queueTable == null || queueTable.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }
                if(!queueTable.IsInitialized)
                {
                    queueTable.Initialize();
                }

                // The prompt defaults to No and shows schema.name in a formatted resource string,
                // so only an explicit Yes goes on to purge.
                OracleVSGMsgBoxBtn retVal = OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle, 
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPurgeMessageConfirmation), schemaName + "." + objectName),
                    0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Warning);
                // This inner catch takes every exception from the purge steps, showing it in a
                // message box and the output pane; so the outer handlers only see failures from
                // the lookup, Initialize or the prompt itself.
                try
                {
                    if(OracleVSGMsgBoxBtn.Yes != retVal)
                    {
                        // Any answer but Yes marks the command cancelled and returns; the outer
                        // finally still logs the exit.
                        args.Cancel = true;
                        return;
                    }
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPurgingMessages), typeName + " " + schemaName + "." + objectName));
                    // The purge SQL is echoed first, built with the same three arguments that
                    // Purge receives on the next line.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(queueTable.GetPurgeSQL(OracleUILConn.AppendSchemaName, string.Empty, false));
                    queueTable.Purge(OracleUILConn.AppendSchemaName, string.Empty, false);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                }
                catch(Exception ex)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, 
                                    string.Format("Exception when processing purge command for {0}", typeName + " " + schemaName + "." + objectName),
                                    ex);
                    // The raw exception text goes through PrepareAQErrorMessages, and that single
                    // result feeds both the message box and the output pane.
                    string errorMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(ex.Message, ex);

                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, errorMsg, 0,
                        OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorMsg);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

                }
            }
            catch(OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Queue no longer exists in the database", ex);
                if(OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
                   OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(itemId);
                }
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    string.Format("Exception when processing purge command for {0}", typeName + " " + schemaName + "." + objectName), ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                    "End processing Purge command");
            }
        }

        void OnShowMessages(object sender, OracleVSGCmdExecArgs args)
        {
        }

        /// <summary>
        /// Loads the queue table for a drop and returns whatever OnObjectDeletedPromptUser answers
        /// for it. bCanForceDrop is always true, so every queue table is reported as
        /// force-droppable; both out parameters are set first because C# requires them on every
        /// normal return.
        /// </summary>
        protected override bool OnPreDropData(
            string objectName, string schemaName, string nodeName, int itemId, string objTypename, OracleUILConnCtx connCtx, out Oracle.Management.Omo.OmoObject omoObject, out bool bCanForceDrop)
        {
            omoObject = null;
            bCanForceDrop = true;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            omoObject = connCtx.GetQueueTable(objectName, schemaName);
            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, TypeOfDatabaseObject.QueueTable, false);
        }

        /// <summary>
        /// Drops the queue table unless justDoTheCleanUp is set, then runs the base cleanup and
        /// refreshes the tree around the node; a null omoObject returns at once, before the base
        /// call too.
        /// </summary>
        protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            if(omoObject == null)
            {
                return;
            }

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            QueueTable queueTable = omoObject as QueueTable;

            // With justDoTheCleanUp true the database drop is skipped and only the tree work below
            // runs; otherwise Initialize is called without checking IsInitialized.
            if(!justDoTheCleanUp)
            {
                queueTable.Initialize();
                // The drop SQL is echoed to the output pane before Drop runs with the same
                // AppendSchemaName argument.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(queueTable.GetDropSQL(OracleUILConn.AppendSchemaName));
                queueTable.Drop(OracleUILConn.AppendSchemaName);
            }
            queueTable = null;
            // The node two levels up and its first child are found before base.OnDropData runs, so
            // the walk reads the tree as it was before that call. Trace: item 40 has parent 30, 30
            // has parent 20, 20's first child is 21, so parentItemId is 21. A -1 at any step stops
            // the walk and leaves parentItemId at -1, which skips the refresh.
            int parentItemId = -1;
            int parentServiceId = -1;

            int serviceId = (int)DataViewHierarchyAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent);
            if(serviceId != -1)
            {
                parentServiceId = (int)DataViewHierarchyAccessor.GetProperty(serviceId, (int)__VSHPROPID.VSHPROPID_Parent);
                if(parentServiceId != -1)
                {
                    parentItemId = (int)DataViewHierarchyAccessor.GetProperty(parentServiceId, (int)__VSHPROPID.VSHPROPID_FirstChild);
                }
            }

            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);

            // The found node is collapsed with EXPF_CollapseFolder and then refreshed with true as
            // the last argument.
            if(parentItemId != -1)
            {
                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(DataViewHierarchyAccessor.Hierarchy, (uint)parentItemId,
                                                                              EXPANDFLAGS.EXPF_CollapseFolder);
                HierarchyRefreshNode(DataViewHierarchyAccessor, parentItemId, true);
            }
        }

        /// <summary>
        /// Follows the same steps as OnDropData but runs DropForce and echoes its SQL, with no
        /// cleanup-only mode.
        /// </summary>
        protected override void OnForceDropData(Oracle.Management.Omo.OmoObject omoObject, OracleUILConnCtx connCtx, int itemId)
        {

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            QueueTable queueTable = omoObject as QueueTable;
            queueTable.Initialize();
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(queueTable.GetDropForceSQL(OracleUILConn.AppendSchemaName));
            queueTable.DropForce(OracleUILConn.AppendSchemaName);

            queueTable = null;
            int parentItemId = -1;
            int parentServiceId = -1;

            int serviceId = (int)DataViewHierarchyAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent);
            if(serviceId != -1)
            {
                parentServiceId = (int)DataViewHierarchyAccessor.GetProperty(serviceId, (int)__VSHPROPID.VSHPROPID_Parent);
                if(parentServiceId != -1)
                {
                    parentItemId = (int)DataViewHierarchyAccessor.GetProperty(parentServiceId, (int)__VSHPROPID.VSHPROPID_FirstChild);
                }
            }

            // The base implementation is called directly with false, so the OnDropData override
            // above, and its Drop, does not run a second time.
            base.OnDropData(omoObject, connCtx, itemId, false);

            if(parentItemId != -1)
            {
                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(DataViewHierarchyAccessor.Hierarchy, (uint)parentItemId,
                                                                              EXPANDFLAGS.EXPF_CollapseFolder);
                HierarchyRefreshNode(DataViewHierarchyAccessor, parentItemId, true);
            }
        }
	}
}
