using System;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Class that implements OracleBaseCommandHandler for Oracle View
    /// </summary>
    /// <remarks>
    /// The only command that is supported on this node is Design View,
    /// which launches a view design editor.
    /// </remarks>
    internal class OracleViewDesignCommandHandler : OracleBaseCommandHandler
    {
        /// <summary>
        /// Constructor for OracleViewDesignCommandHandler
        /// </summary>
        public OracleViewDesignCommandHandler()
        {
        }

        /// <summary>
        /// Function used to initialize all commands. Any platform specific commands
        /// must override this method and implemented it initialized the m_vCommands
        /// collection with their commands
        /// </summary>
        protected override void InitializeCommands()
        {
            OracleVSGCmd vCmd = null;

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 6u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnDesignView);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                6), vCmd);
        }

        /// <summary>
        /// The clicked node may be the view itself or something under it; the loop climbs to the
        /// nearest "View" node.
        /// </summary>
        private void OnDesignView(object sender, OracleVSGCmdExecArgs args)
        {
            OracleCommandArguments Args = args.Args[0] as OracleCommandArguments;
            OracleConnectionSupport vConnSupport = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int iItemID = Args.m_vItemID;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor vDataViewHierAccessor = DataViewHierarchyAccessor;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(vConnSupport.UILConnection.Name);
                while (iItemID != unchecked((int)Microsoft.VisualStudio.VSConstants.VSITEMID_NIL) &&
                    vDataViewHierAccessor.GetObjectType(iItemID) != "View")
                {
                    iItemID = (int)vDataViewHierAccessor.GetProperty(iItemID, (int)__VSHPROPID.VSHPROPID_Parent);
                }
                // Test ItemID because it may not be found if there's a delete pending
                if (iItemID != unchecked((int)Microsoft.VisualStudio.VSConstants.VSITEMID_NIL))
                {
                    string sObjName = vDataViewHierAccessor.GetObjectProperty(iItemID, "Name") as string;
                    string sOwnerName = vDataViewHierAccessor.GetObjectProperty(iItemID, "Owner") as string;
                    // The refresh callback is keyed by the paths of the view node and its parent,
                    // so saving the designer refreshes the view in the tree.
                    OracleRefreshObjectEventCommandHandler RefreshObjectEventHandler =
                        new OracleRefreshObjectEventCommandHandler(vDataViewHierAccessor,
                        OracleEventCommandHandler.GetNodePath(vDataViewHierAccessor, (int)vDataViewHierAccessor.GetProperty(iItemID, (int)__VSHPROPID.VSHPROPID_Parent)),
                        OracleEventCommandHandler.GetNodePath(vDataViewHierAccessor, iItemID));
                    OracleUILViewDesDocData.Launch(sObjName, sOwnerName,
                        vConnSupport.GetOracleUILConnectionCtx(sOwnerName), RefreshObjectEventHandler);
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the debug output; the user sees no message.
                OracleSVCDbg.WriteLine(ex);
            }
        }
    }
}
