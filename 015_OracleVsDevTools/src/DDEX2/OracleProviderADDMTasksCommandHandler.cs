/*
 * Creates a new ADDM task from a view-menu command and opens it. Initialize registers one builder
 * for command 114, whose commands call OnCreateADDMTask. The handler requires an admin connection
 * and refuses schemas other than the connection's default. It then runs the task dialog and finds
 * or inserts the task's explorer node. Finally it opens the ADDM document and attaches save and
 * refresh handlers that are given the node names, so the tree can follow later edits. The whole
 * handler body runs inside one try, so errors are reported in one place and the exit entry is
 * always logged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Text;

using EnvDTE;
using VSLangProj;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
	class OracleProviderADDMTasksCommandHandler : OracleProviderBaseCommandHandler
	{

        /// <summary>
        /// Shared instance, created once when the type is initialized; Instance returns it.
        /// </summary>
        static OracleProviderADDMTasksCommandHandler m_vInstance = new OracleProviderADDMTasksCommandHandler();

        public static OracleProviderADDMTasksCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

		public OracleProviderADDMTasksCommandHandler()
            : base ()
            {
            }

		public override void Initialize()
		    {
            m_vCommandBuilderDictionary = new Dictionary<CommandID,OracleProviderViewMenuCommandBuilderDelegate>();

            // Command 114 of the command set maps to the version builder's CreateViewMenuCommand,
            // which wraps a lambda binding each built command to OnCreateADDMTask. The builder is
            // given "10.1.0.0.0" and null.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 114),
                new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                    new OracleProviderViewMenuCommandBuilderDelegate(
                        (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
                            new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                                new OracleProviderCommandHandler(OnCreateADDMTask))),
                    "10.1.0.0.0", null).CreateViewMenuCommand));
		    }

        #region command handlers

        private void OnCreateADDMTask(OracleProviderViewMenuCommand command)
        {
            string sLogHeader = "OracleProviderADDMTasksCommandHandler.OnCreateADDMTask";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sLogHeader,
                    "Begin launching ADDM Task dialog to create a new ADDM Task object");

                IVsDataExplorerConnection dec = command.ViewHierarchy.ExplorerConnection;

                OracleProviderConnectionSupport conSupport = ((IServiceProvider)dec.Connection).GetService(
                    typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(conSupport.UILConnection.Name);

                // The owner schema comes from the clicked item's position in the explorer tree,
                // not from the task, because no task exists yet.
                string sOwner = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(dec, command.ItemId);

                OracleUILConnCtx ctx = conSupport.GetOracleUILConnectionCtx(sOwner); 

                // Creating requires an admin connection; otherwise a message is shown and the
                // method returns.
                if (!ctx.UILConn.IsAdminConn)
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle, 
                        OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection), 
                        0, OracleVSGMsgBoxBtns.Ok, 
                        OracleVSGMsgBoxBtn.Ok, 
                        OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }

                //Creating ADDM Task on different schema is dissabled
                if (sOwner != null && sOwner.Length > 0 && !conSupport.UILConnection.DefaultSchemaName.Equals(sOwner))
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateADDMTaskSchema), 
                        0, OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok, 
                        OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }

                OracleUILADDMTaskDialog dlg = new OracleUILADDMTaskDialog(ctx);

                dlg.Run();

                // If the dialog leaves ADDMTask null, nothing else happens apart from the exit
                // log.
                ADDMTask task = dlg.ADDMTask;

                if (task != null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, sLogHeader,
                        string.Format("Adding the ADDM node {0}.{1} to Server Explorer",
                            task.OwnerSchemaName, task.Name));

                    // Owner and name identify the task node, both for finding an existing child
                    // and for inserting a new one.
                    object[] restrictions = new object[]
                    {
                        task.OwnerSchemaName,
                        task.Name
                    };

                    // -1 means no child of the clicked node matches these restrictions, so a new
                    // "ADDMTask" item is created and inserted under it. A matching child is
                    // refreshed and selected instead.
                    int iItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(dec, command.ItemId, restrictions);

                    OracleUILADDMDocData oDocData;

                    IVsDataExplorerNode oExplorerNode;

                    if (iItemId == -1)
                    {
                        iItemId = command.ViewHierarchy.CreateNewItem();

                        try
                        {
                            // If insertion returns false or throws, oExplorerNode is left null;
                            // the editor still opens, only without a node of its own.
                            if (!command.ViewHierarchy.InsertItem(command.ItemId, "ADDMTask", iItemId, restrictions ))
                            {
                                oExplorerNode = null;
                            }
                            else
                            {
                                oExplorerNode = dec.FindNode(iItemId);

                                oExplorerNode.Select();
                            }
                        }

                        catch (Exception ex)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(
                                OracleVSTraceMsgType.EXCEPTION, sLogHeader, 
                                string.Format(
                                    "Exception occurred while inserting item in view hierarchy for task : {0}.{1}",
                                    task.OwnerSchemaName, task.Name),
                                0, ex
                                );
                            oExplorerNode = null;
                        }
                    }
                    else
                    {
                        oExplorerNode = dec.FindNode(iItemId);

                        oExplorerNode.Refresh();

                        oExplorerNode.Select();

                    }

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, sLogHeader,
                        string.Format(
                            "Launching the editor with the ADDM Task for task : {0}.{1}",
                            task.OwnerSchemaName, task.Name));

                    string sParentFullName;

                    string sFullName;

                    // The save and refresh handlers need parent and node names. Without a task
                    // node, the clicked node acts as the parent and the task's full name stays
                    // null.
                    if (oExplorerNode != null)
                    {
                        sParentFullName = oExplorerNode.Parent.FullName;

                        sFullName = oExplorerNode.FullName;
                    }

                    else
                    {
                        oExplorerNode = dec.FindNode(command.ItemId);

                        sParentFullName = oExplorerNode.FullName; 

                        sFullName = null;
                    }

                    // ctx is passed as both contexts here, and true marks the task as newly
                    // created, unlike the view handler, which passes adminCtx and false.
                    oDocData = OracleUILADDMDocData.Launch(ctx, ctx, task.Name, task.OwnerSchemaName, true);

                    // Handlers are attached only when a document was actually opened; both receive
                    // the same value 70.
                    if (oDocData != null)
                    {
                        OracleProviderRefreshObjectEventCommandHandler oRefreshEventHandler =
                            new OracleProviderRefreshObjectEventCommandHandler(
                                dec,
                                sParentFullName,
                                sFullName);

                        OracleProviderSaveObjectEventCommandHandler oSaveEventHandler =
                            new OracleProviderSaveObjectEventCommandHandler(
                                dec,
                                sParentFullName,
                                sFullName);

                        oSaveEventHandler.AttachEventHandler(oDocData, 70);
                        oRefreshEventHandler.AttachEventHandler(oDocData, 70);
                    }
                }
            }
            catch (Exception ex)
            {
                OracleIntEx oEx = ex as OracleIntEx;

                // A user-cancel OracleIntEx ends the command silently. Any other exception,
                // including one that is not an OracleIntEx, is logged and its message shown.
                if (oEx == null || oEx.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(ex);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sLogHeader,
                    "Exception when launching ADDM Task dialog to create a new ADDM Task object", 0, ex);

                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                // Because the whole body is inside the try, this exit entry is logged on every
                // path, including both early returns.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sLogHeader,
                            "End launching ADDM Task dialog to create a new ADDM Task object");
            }
        }

        #endregion

    }

}
