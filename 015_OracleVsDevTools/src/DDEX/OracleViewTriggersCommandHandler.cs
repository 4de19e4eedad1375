/*
 * Handles the Add Trigger command on a view's triggers folder node. The folder's parent is the
 * view, and its Name and Owner locate the view through a connection context for that owner. A
 * dialog runs for that view. If it yields a trigger, the node for the new trigger is found or
 * created under the folder, expanded, and given an editor window. That window's refresh, save and
 * compile handlers are keyed to the folder path and the new trigger's path. A user cancel marks
 * the command arguments as cancelled instead of logging an error.
 */
using System;
using System.Text;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Class that implements OracleBaseCommandHandler for Oracle View Triggers
    /// </summary>
    /// <remarks>
    /// The only commands that are supported on this node are:
    /// <ul>
    /// <li>All standard commands from OracleBaseCommandHandler (Refresh, Properties)</li>
    /// <li>Add Trigger, which launches a PL/SQL editor</li>
    /// </ul>
    /// </remarks>
    internal class OracleViewTriggersCommandHandler : OracleBaseCommandHandler
    {
        /// <summary>
        /// Constructor for OracleViewTriggersCommandHandler
        /// </summary>
        public OracleViewTriggersCommandHandler()
        {
        }

        /// <summary>
        /// Function used to initialize all commands. Any platform specific commands
        /// must override this method and implemented it initialized the m_vCommands
        /// collection with their commands
        /// </summary>
        protected override void InitializeCommands()
        {
            // Only one command is registered; its uint ID and the OleCommand's int ID must stay
            // equal.
            OracleVSGCmd vCmd = null;

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 16u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnAddTrigger);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                16), vCmd);
        }

        /// <summary>
        /// Function used to open a trigger editor for adding a trigger to a view.
        /// </summary>
        /// <param name="sender">the command used to pass status info back to the caller</param>
        /// <param name="args">arguments passed to and from this method</param>
        private void OnAddTrigger(object sender, OracleVSGCmdExecArgs args)
        {
            const string sThisMethod = "OracleViewTriggersCommandHandler.OnAddTrigger";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sThisMethod, "Begin adding a new trigger to a view");

            // The selected node is the triggers folder, so names are read from its parent node,
            // not from the node itself.
            OracleConnectionSupport vConnSupport = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            OracleCommandArguments Args = args.Args[0] as OracleCommandArguments;
            int iItemID = Args.m_vItemID;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor vDataViewHierAccessor = DataViewHierarchyAccessor;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(vConnSupport.UILConnection.Name);

                int iParentId = (int)vDataViewHierAccessor.GetProperty(iItemID, (int)__VSHPROPID.VSHPROPID_Parent);
                string sObjName = vDataViewHierAccessor.GetObjectProperty(iParentId, "Name") as string;
                string sOwnerName = vDataViewHierAccessor.GetObjectProperty(iParentId, "Owner") as string;
                // This starts as the folder's own path. After a trigger is created it is reused to
                // hold the new trigger's path.
                string sParentNodePath = OracleEventCommandHandler.GetNodePath(vDataViewHierAccessor, iItemID);

                OracleUILConnCtx vConnCtx = vConnSupport.GetOracleUILConnectionCtx(sOwnerName);
                Oracle.Management.Omo.ViewBase vView = vConnCtx.GetView(sObjName, sOwnerName);
                // A missing view reports the folder node itself (iItemID) to HandleObjectNotFound,
                // not the view node.
                if (vView == null || vView.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(iItemID);
                    return;
                }

                // The third argument is true when FindParentType finds a "Synonym" node above the
                // folder, that is, when it returns zero or more.
                OracleUILTriggerDialog TriggerDlg = new OracleUILTriggerDialog(vConnCtx, vView,
                    OracleEventCommandHandler.FindParentType(vDataViewHierAccessor, iItemID, "Synonym") >= 0);

                TriggerDlg.Run();

                // A null Trigger ends the command with no node or window changes.
                if (TriggerDlg.Trigger != null)
                {
                    // From here on, sGrandparentNodePath holds the folder path and sParentNodePath
                    // the trigger path. For a folder path P and trigger T, the new path is P, a
                    // slash, then the ViewTrigger id built from { null, null, T }.
                    string sGrandparentNodePath = sParentNodePath;
                    StringBuilder vSB = new StringBuilder(0x100);
                    vSB.Append(sParentNodePath);
                    vSB.Append('/');
                    vSB.Append(OracleEventCommandHandler.ViewObjectBuildObjectId("ViewTrigger",
                        new object[] { null, null, TriggerDlg.Trigger.Name }));
                    sParentNodePath = vSB.ToString();
                    // No node at that path means a new object node is created and bound to the
                    // path. Otherwise the folder node is used and passed through the compile
                    // refresh.
                    int iTriggerNodeId = vDataViewHierAccessor.GetItemIdFromNodePath(sParentNodePath);
                    if (iTriggerNodeId == unchecked((int)Microsoft.VisualStudio.VSConstants.VSITEMID_NIL))
                    {
                        // create the new node
                        iTriggerNodeId = vDataViewHierAccessor.CreateObjectNode();
                        vDataViewHierAccessor.SetNodePath(iTriggerNodeId, sParentNodePath);
                    }
                    else
                    {
                        iTriggerNodeId = iItemID;
                        // force our refresh callback to be called to compile the grandparent
                        HierarchyCompileNodeRefresh(vDataViewHierAccessor, ref iTriggerNodeId, false);
                    }

                    // Expands whichever node was chosen above: the new trigger node, or the folder
                    // node when the path already existed.
                    Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(
                        vDataViewHierAccessor.Hierarchy, (uint)iTriggerNodeId,
                        Microsoft.VisualStudio.Shell.Interop.EXPANDFLAGS.EXPF_ExpandFolder);

                    // Create callback for the DocData/VSWindow creation
                    OracleRefreshObjectEventCommandHandler RefreshObjectEventHandler =
                        new OracleRefreshObjectEventCommandHandler(vDataViewHierAccessor,
                        sGrandparentNodePath, sParentNodePath);

                    // The window for the new trigger gets refresh, save and compile handlers keyed
                    // to the folder path and the trigger path. Save and compile are attached only
                    // when a window is returned.
                    OracleUILMethodDoc DocWin = OracleUILMethodDoc.LaunchDocWindow(TriggerDlg.Trigger, vConnCtx, null, false, false,
                        RefreshObjectEventHandler);

                    if (DocWin != null)
                    {
                        OracleSaveObjectEventCommandHandler SaveObjectEventHandler =
                            new OracleSaveObjectEventCommandHandler(vDataViewHierAccessor, sGrandparentNodePath, sParentNodePath);
                        SaveObjectEventHandler.AttachEventHandler(DocWin, 38);

                        OracleCompileObjectEventCommandHandler CompileObjectEventHandler =
                            new OracleCompileObjectEventCommandHandler(vDataViewHierAccessor, sGrandparentNodePath, sParentNodePath);
                        CompileObjectEventHandler.AttachEventHandler(DocWin, 38);
                    }
                }
            }
            catch (Oracle.Management.Omo.OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sThisMethod, "View no longer exists in the database", 0, ex);

                // Only deleted or not-exists codes remove the folder node; other OmoExceptions are
                // only logged.
                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(iItemID);
                }
            }
            catch (OracleIntEx ex)
            {
                // A user cancel sets args.Cancel and is not logged; any other OracleIntEx is
                // logged. Exceptions of other types are not caught here and propagate once finally
                // has run.
                if (ex.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sThisMethod, "Exception when adding a new trigger to a view", 0, ex);
                }
            }
            finally
            {
                // Written in finally, so the exit entry appears on every path, including the early
                // return for a missing view.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sThisMethod, "End adding a new trigger to a view");
            }
        }
    }
}
