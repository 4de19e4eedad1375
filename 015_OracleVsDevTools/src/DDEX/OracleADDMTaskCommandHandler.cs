/*
 * Connects the ADDM task node in the server explorer to three commands: viewing the task, deleting
 * it and opening a new query. Each command is an enabled, visible OracleVSGCmd stored in
 * m_vCommands under a matching OleCommand key, with its Execed event wired to a handler. Viewing
 * goes through checks in a fixed order: database version, admin connection, the task still
 * existing, and a COMPLETED status. Only then does it open the ADDM designer. Deleting happens in
 * two steps: OnPreDropData loads the task, refuses tasks outside the logon schema and asks the
 * user to confirm, then OnDropData drops the task and lets the base class remove the tree node.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Reflection.Emit;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
    internal class OracleADDMTaskCommandHandler : OracleBaseCommandHandler
    {
        public OracleADDMTaskCommandHandler()
            : base()
        {

        }

        //Desc:   Register all the commands for this ddex provider
        protected override void InitializeCommands()
        {

            // The guid and id passed here must match the OleCommand key added below, since one is
            // the uint form and the other the int form of the same command.
            OracleVSGCmd oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 116u);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(OnViewADDMTask);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 116), oCmd);


            //
            // OracleVSGCmd
            //
            oCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, (uint)VSConstants.VSStd97CmdID.Delete);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, (int)VSConstants.VSStd97CmdID.Delete), oCmd);

            //
            // OracleVSGCmd. New Query
            //

            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), oCmd);
        }

        private void OnViewADDMTask(object sender, OracleVSGCmdExecArgs args)
        {
            string methodName = "OracleADDMTaskCommandHandler.OnViewADDMTask";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, "Begin Launching ADDM Designer", 0, null);
            // The cast yields null if the connection support is not Oracle's, so the members used
            // later depend on it being an OracleConnectionSupport.
            OracleConnectionSupport connSupport = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            DataViewHierarchyAccessor accessor = DataViewHierarchyAccessor;

            // The first command argument is expected to carry the explorer item id of the selected
            // node.
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            int itemId = cmdArgs.m_vItemID;

            string objectName = accessor.GetObjectProperty(itemId, "Name") as string;
            string objOwner = accessor.GetObjectProperty(itemId, "Owner") as string;

            // Two contexts are kept: one for the task owner's schema, used for checks and lookups,
            // and the logon context obtained by passing null; both are handed to the designer.
            OracleUILConnCtx owner = connSupport.GetOracleUILConnectionCtx(objOwner);
            OracleUILConnCtx logon = connSupport.GetOracleUILConnectionCtx(null);

            OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

            // Versions below 100 are rejected with an informational message. This and the admin
            // check below run before the try block, so these early exits log no METHOD_EXIT entry.
            if ((int)owner.UILConn.OmoConn.DBVersion < 100)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                           OracleSVCRes.GetString(OracleRESStr.MsgFeatureRequires10gR1),
                                                                           MessageBoxIcon.Information,
                                                                               MessageBoxButtons.OK,
                                                                                 MessageBoxDefaultButton.Button1);
                return;
            }

            if (false == owner.UILConn.IsAdminConn)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                          OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection),
                                                                           MessageBoxIcon.Information,
                                                                               MessageBoxButtons.OK,
                                                                                 MessageBoxDefaultButton.Button1);
                return;
            }

            try
            {
                Oracle.Management.Omo.ADDMTask addmTask = owner.GetADDMTask(objectName, objOwner);
                // A missing task or one whose state is the default enum value counts as not
                // defined.
                if ((null == addmTask) || (default(Oracle.Management.Omo.ObjectState) == addmTask.State))
                {
                    // The object was not defined, notify the user and perform clean up.
                    HandleObjectNotFound(itemId);
                    return;
                }

                // The task is initialized only when needed, so that Status holds a value before it
                // is compared.
                if (false == addmTask.IsInitialized)
                {
                    addmTask.Initialize();
                }

                // The comparison is exact and case-sensitive. Any other status, such as a running
                // task, produces a warning that includes the status, and the designer is not
                // opened.
                if (false == addmTask.Status.Equals("COMPLETED"))
                {
                    string msg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCannotViewADDMTaskStatus), addmTask.Status);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                msg, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    return;
                }

                OracleUILADDMDocData.Launch(owner, logon, objectName, objOwner, false);
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, 
                    "ADDM Task no longer exists in the database", 0, omoEx);

                // Only "object deleted" and "does not exist" error codes lead to the node cleanup.
                // Other Omo errors are only traced and logged, with no message box, because the
                // catch below is skipped once this one matches.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(itemId);
                }
            }
            catch (System.Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, 
                    "Exception when Launching ADDM Designer", 0, ex);

                OracleProviderUtilities.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                       "End Launching ADDM Designer", 0, null);
            }
        }

        //Desc:     Prompt the user if the object being deleted is referenced
        //return:    true - dropping continues;
        //           fales - dropping canceled.
        protected override bool OnPreDropData(
            String objectName,
            String schemaName,
            String nodeName,
            int itemId,
            String objTypename,
            OracleUILConnCtx connCtx,
            out Oracle.Management.Omo.OmoObject omoObject,
            out bool bCanForceDrop)
        {
            omoObject = null;
            bCanForceDrop = false;
            
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            // The task is looked up by name and schema through the given connection context and
            // returned through omoObject for OnDropData.
            omoObject = connCtx.GetADDMTask(objectName, schemaName);

            // Throwing here stops the drop before any prompt when the task belongs to a schema
            // other than the logon one.
            if (false == omoObject.IsOwnerSchemaSameAsLogOnSchema)
            {
                // Only tasks owned by the logon schema can be deleted.
                throw new System.Exception(OracleSVCRes.GetString(OracleRESStr.MsgCannotDeleteADDMTaskSchema));
            }

            // The prompt's result decides whether the drop continues; no database object type is
            // passed because an ADDM task is not a schema type.
            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, default(Oracle.Management.Omo.TypeOfDatabaseObject), false);
        }

        //Desc:     Dropping the selected object.
        //          This function is called when OnPreDropData returned false
        //          and the user says Force Drop.
        //Parameters:
        //   justDoTheCleanUp - The object doesn't exist perform the clean up just
        //                            deleting the owner folders, etc... but do not try to drop
        //                           the non existent object.
        protected override void OnDropData(Oracle.Management.Omo.OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            // With no object there is nothing to drop, and the node is not removed either.
            if (null == omoObject)
            {
                return;
            }

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            Oracle.Management.Omo.ADDMTask addmTask = omoObject as Oracle.Management.Omo.ADDMTask;
            // When the cleanup flag is set the task is already gone, so only the tree node is
            // removed.
            if (false == justDoTheCleanUp)
            {
                // Make sure the task has all its values.
                addmTask.Initialize();

                // The drop SQL is echoed to the output pane before Drop runs, so it is shown even
                // if the drop then fails.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(addmTask.GetDropSQL(OracleUILConn.AppendSchemaName));
                addmTask.Drop(OracleUILConn.AppendSchemaName);
            }
            addmTask = null;

            // delete the node from the explorer's tree.
            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }
    }
}
