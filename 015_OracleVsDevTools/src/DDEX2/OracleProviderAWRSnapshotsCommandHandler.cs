using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    //Class: OracleProviderAWRSnapshotsCommand
    //Contains the Commands that will appear under the Server Explorer -> Oracle.* -> AWR Snapshots node.
    //It currrently contains the AWR Snapshot -> Create Snapshot Command node.
    //This class hooks the Command to this Handler for the Command.

    internal class OracleProviderAWRSnapshotsCommandHandler : OracleProviderBaseCommandHandler
    {
        // Instance that this Command Handler uses for the handling of the Commands.
        private static OracleProviderAWRSnapshotsCommandHandler m_vInstance = new OracleProviderAWRSnapshotsCommandHandler();

        /// <summary>
        /// Get the OracleProviderAWRSnapshotsCommandHandler instance.
        /// </summary>
        public static OracleProviderAWRSnapshotsCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderAWRSnapshotsCommandHandler() { }

        /// <summary>
        /// Initialize the CommandBuilder dictionary to hook up the Command with a OnCreateAWRSnapshot method.
        /// </summary>
        public override void Initialize()
        {
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // A minimum of "10.0.0.0.0" with no maximum offers the command only on version 10 and
            // above connections.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 115),
                                            new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                                            (itemId, viewHierarchy, command) => new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCreateAWRSnapshot),
                                            "10.0.0.0.0", null).CreateViewMenuCommand));
        }

        //Action OnCreateAWRSnapshot
        //Handler for the Create AWR Snapshot command.
        private void OnCreateAWRSnapshot(OracleProviderViewMenuCommand command)
        {
            const string METHODNAME = "OracleProviderAWRSnapshotsCommandHandler.OnCreateAWRSnapshot";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHODNAME, "Begin launching AWR Snapshot dialog to create a new AWR Snapshot object"
                    , 0, null);

                IVsDataExplorerConnection vsDataExpConn = command.ViewHierarchy.ExplorerConnection;
                // The as cast yields null for any other connection support type, and the next line
                // would then throw into the outer catch.
                OracleProviderConnectionSupport connSupp = vsDataExpConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connSupp.UILConnection.Name);

                OracleUILConnCtx uilConnCtx = connSupp.GetOracleUILConnectionCtx(null);
                // The version is checked again when the command runs, not only when the menu is
                // built; below 10.1 a message is shown and nothing is created.
                if (uilConnCtx.UILConn.OmoConn.DBVersion < DatabaseVersion.Ora10g)
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgFeatureRequires10gR1)
                                                                , 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }

                //For Create AWR Snapshot it needs to be an Admin Connection.
                if (!uilConnCtx.UILConn.IsAdminConn)
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection)
                                                                , 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }

                //Create the dialog object.
                OracleUILAWRSnapshotDialog openAWRSnapshotDialog = new OracleUILAWRSnapshotDialog(uilConnCtx);

                //Display the AWRSnapshot dialog.
                openAWRSnapshotDialog.Run();

                //Get the AWRSnapshot from the dialog.
                AWRSnapshot snapshot = openAWRSnapshotDialog.AWRSnapshot;

                //Check if the snapshot is not null
                if (snapshot != null)
                {                   
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, METHODNAME, string.Format("Adding the AWR Snapshot node {0} to Server Explorer", snapshot.Name), 0, null);
                    //Get the constraint object identifier from which a search of the node object is to be done.
                    object[] identifier = new object[] { snapshot.Name };
                    //Find the node (if not found would return -1)
                    int id = OracleProviderDataExplorerConnectionUtilities.FindChild(vsDataExpConn, command.ItemId, identifier);

                    IVsDataExplorerNode newNode = null;

                    // FindChild returns -1 when no child with this name is under the parent, so a
                    // new node is added; otherwise the existing node is refreshed and selected.
                    if (id == -1) //Node not found in Data Explorer
                    {                
                        //Get the object id for the node
                        id = command.ViewHierarchy.CreateNewItem();

                        // Errors while adding the node are only logged, since the snapshot is
                        // already created at this point and the user gets no message box.
                        try
                        {
                            //This call adds the node to the Server Explorer under the parent node (command.ItemId)
                            if (!command.ViewHierarchy.InsertItem(command.ItemId, "AWRSnapshot", id, identifier))
                            {
                                //if new node insert fails, exit                     
                                return;
                            }
                            //Get the node that is added to the Server Explorer
                            newNode = vsDataExpConn.FindNode(id);

                            //Select this node so that it is highlighted in the Server Explorer.
                            newNode.Select();                      
                        }
                        catch (Exception e)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHODNAME, "Exception occurred while inserting AWR Snapshot object", 0, e);
                        }
                    }
                    else
                    {
                        newNode = vsDataExpConn.FindNode(id);
                        newNode.Refresh();
                        newNode.Select();
                    }
                }
            }
            catch (Exception ex)
            {
                OracleIntEx oraIntEx = ex as OracleIntEx;
                // A user cancel is treated as normal and skipped silently; any other failure is
                // logged and its message shown.
                if (oraIntEx == null || oraIntEx.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleAWRSnapshotsCommandHandler.OnCreateAWRSnapshot", "Exception when launching AWR Snapshot dialog to create a new AWR Snapshot object", 0, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message
                                                                , 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleAWRSnapshotsCommandHandler.OnCreateAWRSnapshot", "End launching AWR Snapshot dialog to create a new AWR Snapshot object", 0, null);
            }
        }
    }
}
