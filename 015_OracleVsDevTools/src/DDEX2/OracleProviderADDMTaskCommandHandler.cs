/*
 * Opens an existing ADDM task from its explorer node. Initialize registers one builder for command
 * 116, and each command it builds calls OnViewADDMTask. That handler reads the owner and task name
 * from the node and requires an admin connection. It then loads the task and opens the ADDM
 * document only when the task's status is COMPLETED. A missing or deleted task goes to
 * HandleObjectNotFound, and other errors are logged and shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
	class OracleProviderADDMTaskCommandHandler : OracleProviderBaseCommandHandler
	{

        /// <summary>
        /// Shared instance, created once when the type is initialized; Instance returns it.
        /// </summary>
        static OracleProviderADDMTaskCommandHandler m_vInstance = new OracleProviderADDMTaskCommandHandler();

        public static OracleProviderADDMTaskCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

		public OracleProviderADDMTaskCommandHandler()
            : base ()
            {
            }

		public override void Initialize()
		    {
            // Each call replaces the dictionary instead of adding to it, so afterwards it holds
            // only the one entry added below.
            m_vCommandBuilderDictionary = new Dictionary<CommandID,OracleProviderViewMenuCommandBuilderDelegate>();

            // Command 116 of the command set maps to the version builder's CreateViewMenuCommand.
            // The lambda it wraps builds a menu command for the clicked item and binds it to
            // OnViewADDMTask; the builder also receives "10.0.0.0.0" and null.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 116),
                new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                    new OracleProviderViewMenuCommandBuilderDelegate(
                        (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
                            new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                                new OracleProviderCommandHandler(OnViewADDMTask))),
                    "10.0.0.0.0", null).CreateViewMenuCommand));
		    }

        #region command handlers

        void OnViewADDMTask(OracleProviderViewMenuCommand command)
        {
            string sLogHeader = "OracleProviderADDMTaskCommandHandler.OnViewADDMTask";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sLogHeader, "Begin Launching ADDM Designer");

            IVsDataExplorerConnection dec = command.ViewHierarchy.ExplorerConnection;

            OracleProviderConnectionSupport conSupport = ((IServiceProvider)dec.Connection).GetService(
                typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport; 

            OracleProviderUtilities.DisplayStatementTracing(conSupport.UILConnection.Name);

            // The node identifier is read by position: part 0 is the owner and part 1 is the task
            // name. The `as string` casts give null for any part that is not a string.
            IVsDataExplorerNode oNode = dec.FindNode(command.ItemId);

            IVsDataObjectIdentifier currentNodeIdentifier = oNode.Object.Identifier;

            string sOwner = currentNodeIdentifier[0] as string;

            string sTaskName = currentNodeIdentifier[1] as string;

            // ctx works in the owner's schema, while adminCtx is requested with a null schema;
            // both are handed to the document launch below.
            OracleUILConnCtx ctx = conSupport.GetOracleUILConnectionCtx(sOwner);

            OracleUILConnCtx adminCtx = conSupport.GetOracleUILConnectionCtx(null);

            // Viewing requires an admin connection; otherwise an informational box is shown and
            // nothing is loaded. This check sits before the try, so exceptions thrown up to this
            // point are not caught here.
            if (!ctx.UILConn.IsAdminConn)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                    OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection), 
                    MessageBoxIcon.Asterisk, 
                    MessageBoxButtons.OK,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            try
            {
                string strType = oNode.Object.Type.Name;

                //Refresh so last modified date is read from server explorer instead of OMO cache

                oNode.Refresh(true);

                // A null result and a state of NotInDatabase are treated alike: the node is
                // reported through HandleObjectNotFound, using its identifier and type name.
                ADDMTask oADDMTask = ctx.GetADDMTask(sTaskName, sOwner);

                if (oADDMTask == null || oADDMTask.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, currentNodeIdentifier, strType);

                    return;
                }

                // Details are loaded only if not yet initialized, and the Status check below
                // depends on them.
                if (!oADDMTask.IsInitialized)
                {
                    oADDMTask.Initialize();
                }

                // Only an exact, case-sensitive "COMPLETED" passes. For example, a status of
                // "EXECUTING" produces a warning formatted with that status, and the method
                // returns without opening anything.
                if (!oADDMTask.Status.Equals("COMPLETED"))
                {
                    string strMsg = string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgCannotViewADDMTaskStatus), oADDMTask.Status);

                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), strMsg,
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                    return;
                }

                // The last argument is false here, whereas the create handler passes true for a
                // task it has just made.
                OracleUILADDMDocData.Launch(ctx, adminCtx, sTaskName, sOwner, false);

            }

            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sLogHeader,
                    "ADDM Task no longer exists in the database", 0, ex);

                // Only the deleted or not-exists error codes mark the node as gone. Any other
                // OmoException is logged but never shown to the user.
                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode
                    || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }

            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sLogHeader,
                    "Exception when Launching ADDM Designer", 0, ex);

                // Any other exception is logged and its message shown as is.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sLogHeader, "End Launching ADDM Designer");
            }
        }

        #endregion

    }

}
