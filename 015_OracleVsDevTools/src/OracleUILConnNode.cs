/*
 * Keeps a connection's tree node in step with the connection. It opens the connection on expand or
 * refresh, builds the category child nodes from a new context, and collapses and clears them when
 * the connection closes. Connection events (state, properties, removal) and tree rename events
 * update the icon, caption, command enablement and presence under the parent. Most command
 * handlers turn an OracleIntEx of type UserCancel into args.Cancel and rethrow every other
 * OracleIntEx. Schema contexts live in a sorted list keyed by schema name, and each OnPopChildren
 * run resets it to a single entry.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using EnvDTE;
using System.Collections.Generic;
using Microsoft.Data.ConnectionUI;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Explorer node for one saved connection. It owns per-schema connection contexts and toggles
    /// open/close commands by connection state. It subscribes to connection and tree-view events in
    /// its constructor and unsubscribes when a refresh replaces it.
    /// </summary>
    [CLSCompliantAttribute(false)]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal sealed class OracleUILConnNode : OracleUILNodeBase
    {
        #region Members
        /// <summary>
        /// These five command fields are assigned in OnInitCmdTarget, and UpdateCmdState sets their
        /// Enabled flags from the Opened state bit.
        /// </summary>
        private OracleVSGCmd m_openCmd;
        private OracleVSGCmd m_closeCmd;
        private OracleVSGCmd m_filterCmd;
        private OracleVSGCmd m_launchQueryCmd;
        /// <summary>
        /// Context from the latest OnPopChildren run, or created on demand by OnCmdPrivileges. It
        /// is null before either runs, which is why the edit and filter handlers check it.
        /// </summary>
        private OracleUILConnCtx m_connCtx;
        private OracleVSGCmd m_launchPrivilegeCmd;

        /// <summary>
        /// Maps a schema name to its context. Only a SysDBA connection uses keys other than the
        /// default schema name; see GetOracleUILConnectionCtx.
        /// </summary>
        private SortedList m_vUILConnCtxList;

        private static string g_strTypeName =
            OracleSVCRes.GetString(OracleRESStr.NodeTypeConn);
        internal const string TypeId = "Conn@";
        /// <summary>
        /// Set once in the constructor; event handlers compare incoming connections against it.
        /// </summary>
        internal readonly OracleUILConn Conn;
        #endregion

        #region internal static methods

        internal static ArrayList GetPath(OracleUILConn conn)
        {
            // The category node's path list is extended with this node's id, so a connection's
            // path is the category path plus one element.
            ArrayList path = OracleUILConnCatNode.GetPath();
            path.Add(GetId(conn));
            return path;
        }

        internal static string GetId(OracleUILConn conn)
        {
            // For a connection whose Id is 7, the node id is Conn@7.
            return TypeId + conn.Id;
        }

        #endregion

        #region Constructor and init methods

        internal OracleUILConnNode(OracleUILConn conn)
        {
            // No context exists until OnPopChildren or OnCmdPrivileges creates one.
            m_connCtx = null;
            Conn = conn;
            m_id = GetId(conn);
            m_caption = conn.Name;
            m_icon = GetIcon();
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4100;
            m_typeName = g_strTypeName;

            OracleUILGlobal.UILOE.ConnRemoved +=
                new OracleUILConnEventHandler(OnConnRemoved);
            Conn.StateChanged +=
                new OracleUILConnStateChangedEventHandler(OnConnStateChanged);
            Conn.PropsChanged +=
                new OracleUILConnPropsChangedEventHandler(OnConnPropsChanged);
            UIVNode.Renamed +=
                new OracleUIVNodeRenamedEventHandler(OnUIVNodeRenamed);
            UIVNode.Renaming +=
                new OracleUIVNodeEventHandler(OnUIVNodeRenaming);

            m_vUILConnCtxList = new SortedList();
        }

        /// <summary>
        /// Creates the node's commands and wires their handlers. UpdateCmdState is called only
        /// after all five tracked commands exist, because it dereferences each of them.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            OracleVSGCmd edit = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
                3u);
            edit.Execed +=
                new OracleVSGCmdExecHandler(OnCmdEditConn);

            m_openCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
                59u);
            m_openCmd.Execed +=
                new OracleVSGCmdExecHandler(OnCmdOpenConn);

            m_closeCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
                4u);
            m_closeCmd.Execed +=
                new OracleVSGCmdExecHandler(OnCmdCloseConn);

            // Delete and rename come from the standard shell command set rather than the package's
            // own set.
            OracleVSGCmd del = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97,
                OracleEXTVs.cmdidDelete);
            del.Execed +=
                new OracleVSGCmdExecHandler(OnCmdDelete);

            OracleVSGCmd rename = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97,
                OracleEXTVs.cmdidRename);
            rename.Execed +=
                new OracleVSGCmdExecHandler(OnCmdRename);

            m_filterCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
                50u);
            m_filterCmd.Execed +=
                new OracleVSGCmdExecHandler(OnCmdApplyFilters);

            m_launchQueryCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
                54u);
            m_launchQueryCmd.Execed +=
                new OracleVSGCmdExecHandler(OnCmdLaunchQuery);

            // A second command id bound to OnCmdRename, so both ids start the same in-place
            // rename.
            OracleVSGCmd sqlRename = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97,
                338u);
            sqlRename.Execed +=
                new OracleVSGCmdExecHandler(OnCmdRename);

            m_launchPrivilegeCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
                 76u);
            m_launchPrivilegeCmd.Execed +=
                 new OracleVSGCmdExecHandler(OnCmdPrivileges);
            UpdateCmdState();
            base.OnInitCmdTarget();
        }

        #endregion

        #region Override methods

        protected override void OnUIVNodeExpanding(
            object source, OracleUIVNodeEventArgs args)
        {
            // Opening happens before the base expand handling, so expanding a closed node connects
            // first. An exception from Open leaves this handler before the base runs.
            Conn.Open();
            base.OnUIVNodeExpanding(source, args);
        }

        protected override bool OnPreRefresh()
        {
            // Reopens only when the node is expanded or the Opened bit is set, so refreshing a
            // collapsed, closed connection does not connect. The method always returns true.
            if (UIVNode.IsExpanded ||
                (Conn.State & OracleUILConnState.Opened) != 0)
            {
                Conn.Open();
            }
            return true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void OnRefreshData(
            ref bool recurse)
        {
            try
            {
                // Uses the same condition as OnPreRefresh; after opening, the underlying
                // connection object is refreshed as well.
                if (UIVNode.IsExpanded ||
                   (Conn.State & OracleUILConnState.Opened) != 0)
                {
                    Conn.Open();
                    Conn.OmoConn.Refresh();
                }
                // Reached only when no exception occurred; on failure recurse keeps its incoming
                // value and the exception propagates.
                recurse = false;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            // Detaches this instance's handlers before the replacement's constructor subscribes
            // its own. Otherwise this node would keep reacting to Conn and ConnRemoved events
            // after it is replaced.
            UnsubscribeEvents();
            node = new OracleUILConnNode(Conn);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void OnPopChildren()
        {
            // Any role other than Default counts as admin and adds the schema category node at the
            // end.
            bool isAdmin = (Conn.Role != Oracle.Management.Omo.DBAPrivilegeType.Default);
            // The XML DB node needs XMLTYPE among the database's native types and a DBVersion
            // other than Ora9iR1.
            bool supportXMLDB = (Conn.OmoConn.GetDbNativeTypes().IndexOf("XMLTYPE") >= 0
                && (Conn.OmoConn.DBVersion != Oracle.Management.Omo.DatabaseVersion.Ora9iR1));
            // Compares the integer value of DBVersion with 102; at or above it, the CLR assembly
            // category is added.
            bool CLRAssemblySupported = ((int)Conn.DBVersion >= 102) ? true : false;
            OracleUILConnCtx uilConnCtx = new OracleUILConnCtx(Conn);
            bool isJavaSupported = Conn.OmoConn.IsJavaSupported;
            m_connCtx = uilConnCtx;
            // Old contexts are dropped, so after this call the list holds only the new context,
            // stored under the default schema name.
            m_vUILConnCtxList.Clear();

            AddOracleUILConnectionCtx(uilConnCtx, null);

            // When the connection has its own exclude list, the context's extra exclude list is
            // cleared; otherwise it keeps the value the new context was created with.
            if (Conn.ExcludeSchemaNames != null && Conn.ExcludeSchemaNames.Length > 0)
            {
                uilConnCtx.MoreExcludeSchemaNames = null;
            }

            // An explicit include list clears the extra include list. Without one, the schemas
            // from GetSchemas are converted, with the connection's PreserveCase flag passed in,
            // and become the extra include list.
            if (Conn.IncludeSchemaNames != null && Conn.IncludeSchemaNames.Length > 0)
            {
                uilConnCtx.MoreIncludeSchemaNames = null;
            }
            else
            {
                string[] moreIncludeSchemaNames = null;
                OracleUILHelper.ConvertSchemaNames(uilConnCtx.GetSchemas(), out moreIncludeSchemaNames, Conn.OmoConn.PreserveCase);
                uilConnCtx.MoreIncludeSchemaNames = moreIncludeSchemaNames;
            }
            // Children are added in this order: tables, views, sequences, synonyms, optional XML
            // DB, procedures, functions, packages, user-defined types, optional Java classes,
            // optional CLR assemblies and optional schemas.
            ArrayList children = new ArrayList();
            children.Add(new OracleUILTabCatNode(uilConnCtx));
            children.Add(new OracleUILViewCatNode(uilConnCtx));
            children.Add(new OracleUILSeqCatNode(uilConnCtx));
            children.Add(new OracleUILSynCatNode(uilConnCtx));
            if (supportXMLDB)
            {
                children.Add(new OracleUILXMLDBNode(uilConnCtx));
            }
            children.Add(new OracleUILProcCatNode(uilConnCtx));
            children.Add(new OracleUILFuncCatNode(uilConnCtx));
            children.Add(new OracleUILPkgCatNode(uilConnCtx));
            children.Add(new OracleUILUDTCatNode(uilConnCtx));
            if (isJavaSupported)
            {
                children.Add(new OracleUILJavaClassCatNode(uilConnCtx));
            }
            if (CLRAssemblySupported)
            {
                children.Add(new OracleUILCLRAssemblyCatNode(uilConnCtx));
            }
            if (isAdmin)
            {
                // The schema category is built from Conn, not from the context the other
                // categories share.
                children.Add(new OracleUILSchCatNode(Conn));
            }
            AddChildren(children);
        }
        #endregion

        #region Private methods
        private void ShowConnDlg()
        {
            OracleUILConnectionDialog dlg =
                new OracleUILConnectionDialog(Conn);
            dlg.Run();
        }

        /// <summary>
        /// Removes the same five handlers the constructor added. C# delegate removal matches on
        /// target and method, so freshly created delegate instances remove the originals.
        /// </summary>
        private void UnsubscribeEvents()
        {
            OracleUILGlobal.UILOE.ConnRemoved -=
                new OracleUILConnEventHandler(OnConnRemoved);
            Conn.StateChanged -=
                new OracleUILConnStateChangedEventHandler(OnConnStateChanged);
            Conn.PropsChanged -=
                new OracleUILConnPropsChangedEventHandler(OnConnPropsChanged);
            UIVNode.Renamed -=
                new OracleUIVNodeRenamedEventHandler(OnUIVNodeRenamed);
            UIVNode.Renaming -=
                new OracleUIVNodeEventHandler(OnUIVNodeRenaming);
        }
        #endregion

        #region Public methods
        public override void ExecDefaultAction()
        {
            // Runs the same dialog as the edit command, but without the schema-list resync and the
            // child rebuild that OnCmdEditConn does afterwards.
            ShowConnDlg();
        }
        #endregion

        #region Event handlers

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnCmdEditConn(
            object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                // After the dialog returns, the current context's extra schema lists are
                // recomputed with the same rules as OnPopChildren. A missing context is skipped,
                // because it will be built on the next population.
                ShowConnDlg();

                    if (Conn.ExcludeSchemaNames != null && Conn.ExcludeSchemaNames.Length > 0
                        && m_connCtx != null)
                    {
                        m_connCtx.MoreExcludeSchemaNames = null;
                    }
                    if (Conn.IncludeSchemaNames != null && Conn.IncludeSchemaNames.Length > 0)
                    {
                        if (m_connCtx != null)
                        {
                            m_connCtx.MoreIncludeSchemaNames = null;
                        }
                    }
                    else
                    {
                        if (m_connCtx != null)
                        {
                            string[] moreIncludedSchemas = null;
                            OracleUILHelper.ConvertSchemaNames(m_connCtx.GetSchemas(), out moreIncludedSchemas,
                                Conn.OmoConn.PreserveCase);
                            m_connCtx.MoreIncludeSchemaNames = moreIncludedSchemas;
                        }
                    }
            }
            catch (OracleIntEx e)
            {
                // A UserCancel from the dialog or the resync sets args.Cancel, which skips the
                // collapse-and-rebuild below; any other OracleIntEx is rethrown.
                if (e.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                {
                    throw e;
                }
            }
            if (!args.Cancel)
            {
                // Collapses and clears children so they are rebuilt from the new settings. State
                // is compared with ==, so the node re-expands only when the state is exactly
                // Opened with no other bits set.
                UIVNode.IsExpanded = false;
                DepopChildren();
                if (Conn.State == OracleUILConnState.Opened)
                {
                    UIVNode.IsExpanded = true;
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnCmdCloseConn(
            object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                // A UserCancel while closing sets args.Cancel and returns; any other OracleIntEx
                // is rethrown.
                CloseConnection();
            }
            catch (OracleIntEx e)
            {
                if (e.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                    return;
                }
                throw e;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnCmdDelete(
            object source, OracleVSGCmdExecArgs args)
        {
            // Deletion is refused while the debugger is running: a warning is shown and no
            // confirmation is asked.
            if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                    OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);
                return;
            }

            // The confirmation defaults to No, and any answer other than Yes returns without
            // removing anything.
            OracleVSGMsgBoxBtn result =
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                OracleUILGlobal.UILContext.MessageBoxTitle,
                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDeleteConnNode),
                Conn.Name),
                0,
                OracleVSGMsgBoxBtns.YesNo,
                OracleVSGMsgBoxBtn.No,
                OracleVSGMsgBoxIcon.Warning);
            if (result != OracleVSGMsgBoxBtn.Yes)
            {
                return;
            }

            try
            {
                // This handler does not touch the tree; OnConnRemoved detaches the node when the
                // ConnRemoved event for this connection arrives.
                OracleUILGlobal.UILOE.RemoveConn(Conn);
            }
            catch (OracleIntEx e)
            {
                if (e.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                    return;
                }
                throw e;
            }
        }

        private void OnCmdRename(
            object source, OracleVSGCmdExecArgs args)
        {
            UIVNode.BeginRename();
        }



        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnCmdApplyFilters(
            object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                // Opens the connection dialog with a second argument of 1, then resyncs the extra
                // schema lists exactly as OnCmdEditConn does.
                OracleUILConnectionDialog dlg =
                    new OracleUILConnectionDialog(Conn,
                    1);
                dlg.Run();

                if (Conn.ExcludeSchemaNames != null && Conn.ExcludeSchemaNames.Length > 0
                    && m_connCtx != null)
                {
                    m_connCtx.MoreExcludeSchemaNames = null;
                }
                if (Conn.IncludeSchemaNames != null && Conn.IncludeSchemaNames.Length > 0)
                {
                    if (m_connCtx != null)
                    {
                        m_connCtx.MoreIncludeSchemaNames = null;
                    }
                }
                else
                {
                    if (m_connCtx != null)
                    {
                        string[] moreIncludedSchemas = null;
                        OracleUILHelper.ConvertSchemaNames(m_connCtx.GetSchemas(), out moreIncludedSchemas,
                            Conn.OmoConn.PreserveCase);
                        m_connCtx.MoreIncludeSchemaNames = moreIncludedSchemas;
                    }
                }
                // Unlike the edit command, the node is set expanded again after clearing, whatever
                // the connection state. A UserCancel thrown earlier in the block skips this step
                // and sets args.Cancel.
                UIVNode.IsExpanded = false;
                DepopChildren();
                UIVNode.IsExpanded = true;
            }
            catch (OracleIntEx e)
            {
                if (e.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                {
                    throw e;
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnCmdPrivileges(object source, OracleVSGCmdExecArgs args)
        {

            // Creates a context on demand if children were never populated. It is kept in
            // m_connCtx but is not added to the context list.
            if (m_connCtx == null)
                m_connCtx = new OracleUILConnCtx(Conn);
            OracleUILPrivilegesDialog.LaunchPrivilegesDialog(m_connCtx, null, null,
                OracleUILPrivilegesDialog.ObjectTypeOfNode.Connection, 
                OracleUILPrivilegesDialog.NodeType.ConnectionNode, this);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnCmdOpenConn(
            object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                // The node is expanded only after Open returns; a UserCancel from Open sets
                // args.Cancel and leaves the node as it was.
                Conn.Open();
                UIVNode.IsExpanded = true;
            }
            catch (OracleIntEx e)
            {
                if (e.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                    return;
                }
                throw e;
            }
        }

        private void OnCmdLaunchQuery(
            object source, OracleVSGCmdExecArgs args)
        {
            LaunchQueryWindow(Conn);
        }

        private void OnConnStateChanged(
            object source,
            OracleUILConnStateChangedEventArgs args)
        {
            OracleUILConn conn = args.Conn;
            // Acts only when the Opened bit is among the changed bits. The icon and command
            // enablement are updated first. A newly opened connection expands the node only when
            // Reopening is also set. A closed one collapses and drops its children, and any
            // exception there is logged rather than propagated.
            if ((args.ChangedState & OracleUILConnState.Opened) != 0)
            {
                Icon = GetIcon();
                UpdateCmdState();
                if ((conn.State & OracleUILConnState.Opened) != 0)
                {
                    if ((conn.State & OracleUILConnState.Reopening) != 0)
                    {
                        UIVNode.IsExpanded = true;
                    }
                }
                else
                {
                    try
                    {
                        UIVNode.IsExpanded = false;
                        DepopChildren();
                    }
                    catch (System.Exception e)
                    {
                        OracleSVCDbg.WriteLine(e);
                    }
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnConnRemoved(
            object source, OracleUILConnEventArgs args)
        {
            // Removals of other connections are ignored, and a node without a parent is left in
            // place.
            if (args.Conn == Conn)
            {
                if (Parent != null)
                {
                    Parent.RemChild(this);
                }
            }
        }

        private OracleRESOENodeIcon GetIcon()
        {
            // SysDBA and SysOPER use the admin icons, and every other role uses the plain ones.
            // Within each group, the Opened bit chooses the open or closed variant.
            switch (Conn.Role)
            {
                case Oracle.Management.Omo.DBAPrivilegeType.SysDBA:
                case Oracle.Management.Omo.DBAPrivilegeType.SysOPER:
                    return ((Conn.State & OracleUILConnState.Opened) == 0) ?
                        OracleRESOENodeIcon.AdminConnClosed :
                        OracleRESOENodeIcon.AdminConn;
                default:
                    return ((Conn.State & OracleUILConnState.Opened) == 0) ?
                        OracleRESOENodeIcon.ConnClosed : OracleRESOENodeIcon.Conn;
            }
        }

        private void UpdateCmdState()
        {
            // Does nothing while m_cmdTarget is null. Otherwise Open is enabled exactly when the
            // Opened bit is clear, and the other four commands exactly when it is set.
            if (m_cmdTarget == null)
            {
                return;
            }
            m_openCmd.Enabled =
                ((Conn.State & OracleUILConnState.Opened) == 0);
            m_closeCmd.Enabled =
                ((Conn.State & OracleUILConnState.Opened) != 0);
            m_filterCmd.Enabled =
                ((Conn.State & OracleUILConnState.Opened) != 0);
            m_launchQueryCmd.Enabled =
                ((Conn.State & OracleUILConnState.Opened) != 0);
            m_launchPrivilegeCmd.Enabled =
                ((Conn.State & OracleUILConnState.Opened) != 0);
        }

        protected override void OnPopProperties()
        {
            // Adds user id, role and service name after the base properties. An unrecognized role
            // asserts in debug builds and shows the Empty resource string.
            base.OnPopProperties();
            Properties.AddProperty(
                new OracleUILProperty(
                OracleRESStr.PropNameUsername,
                Conn.UserId,
                OracleRESStr.PropDescUsername,
                OracleRESStr.PropCatMisc));
            OracleRESStr role;
            switch (Conn.Role)
            {
                case Oracle.Management.Omo.DBAPrivilegeType.Default:
                    role = OracleRESStr.EnumDBAPriviledgeTypeDefault;
                    break;
                case Oracle.Management.Omo.DBAPrivilegeType.SysDBA:
                    role = OracleRESStr.EnumDBAPriviledgeTypeSysDBA;
                    break;
                case Oracle.Management.Omo.DBAPrivilegeType.SysOPER:
                    role = OracleRESStr.EnumDBAPriviledgeTypeSysOPER;
                    break;
                default:
                    OracleSVCDbg.Assert(false);
                    role = OracleRESStr.Empty;
                    break;
            }
            Properties.AddProperty(
                new OracleUILProperty(
                OracleRESStr.PropNameRole,
                role,
                OracleRESStr.PropDescRole,
                OracleRESStr.PropCatMisc));
            Properties.AddProperty(
                new OracleUILProperty(
                OracleRESStr.PropNameServiceName,
                Conn.TnsAlias,
                OracleRESStr.PropDescServiceName,
                OracleRESStr.PropCatMisc));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnConnPropsChanged(
            object source, OracleUILConnPropsChangedEventArgs args)
        {
            // The caption comes from the event's connection, while the icon is recomputed from
            // Conn's role and state.
            Caption = args.Conn.Name;
            Icon = GetIcon();
            RepopProperties();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnUIVNodeRenamed(
            object source, OracleUIVNodeRenamedEventArgs args)
        {
            // Re-enables Delete, which OnUIVNodeRenaming disabled when the edit began.
            OracleVSGCmd del = m_cmdTarget.GetCmd(OracleEXTVs.guidVSStd97,
                OracleEXTVs.cmdidDelete);
            if (del != null)
                del.Enabled = true;

            // A null new name leaves Conn.Name unchanged. The name is accepted when no connection
            // has it or when this connection already does. Otherwise the user may be offered
            // Retry, which restarts the rename, and UserCancel is thrown whether or not a prompt
            // could be shown.
            if (args.NewName != null)
            {
                OracleUILConn retConn = OracleUILGlobal.UILOE.GetConn(args.NewName);
                if (retConn == null || retConn == Conn)
                {
                    Conn.Name = args.NewName;
                }
                else
                {
                    if (OracleUILGlobal.UILContext.CanPrompt)
                    {
                        OracleVSGMsgBoxBtn result =
                            OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleUILGlobal.UILContext.MessageBoxTitle,
                                    String.Format(OracleSVCRes.GetString(
                                    OracleRESStr.MsgConnectionAlreadyExists),
                                    args.NewName),
                                    0,
                                    OracleVSGMsgBoxBtns.RetryCancel,
                                    OracleVSGMsgBoxBtn.Retry,
                                    OracleVSGMsgBoxIcon.NoIcon);
                        if (result == OracleVSGMsgBoxBtn.Retry)
                        {
                            UIVNode.BeginRename();
                        }
                    }

                    throw new OracleIntEx(OracleIntExType.UserCancel);
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnUIVNodeRenaming(
            object source, OracleUIVNodeEventArgs args)
        {
            OracleVSGCmd del = m_cmdTarget.GetCmd(OracleEXTVs.guidVSStd97,
                OracleEXTVs.cmdidDelete);
            // Delete stays disabled while an in-place rename is in progress, until
            // OnUIVNodeRenamed re-enables it.
            if (del != null)
                del.Enabled = false;
        }
        #endregion

        #region Helper methods

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CloseConnection()
        {
            Conn.Close(true, false);
            // After closing, the query document registered under this connection's id is looked
            // up; if it has query views, the first one's connection is reset.
            string id = OracleUILQueryDoc.GetId(Conn);
            OracleUILQueryDoc doc =
                (OracleUILQueryDoc)OracleUILGlobal.GetDoc(id);
            if (doc != null)
            {
                IList views = doc.GetDocViews(typeof(OracleUIVQueryDoc));
                if (views.Count > 0)
                {
                    // Prompting is switched off around ResetConnection and then restored to its
                    // previous value.
                    bool vOldCanPrompt = OracleUILGlobal.UILContext.CanPrompt;
                    OracleUILGlobal.UILContext.CanPrompt = false;
                    ((OracleUIVQueryDoc)views[0]).ResetConnection();
                    OracleUILGlobal.UILContext.CanPrompt = vOldCanPrompt;
                }
            }
        }

        #endregion

        #region Public properties

        internal override void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer)
        {
            // The drag carries wizard data only: the connection id, -1, no query text and the
            // connection name.
            dragDropContainer.AddObject(new OracleUILDragDropDataWizComp(Conn.Id, -1, null, Conn.Name));
        }

        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Data_Connection_Node");
        }
        #endregion

        #region internal methods
        internal OracleUILConnCtx GetOracleUILConnectionCtx(string schemaName)
        {
            OracleUILConnCtx uilConnCtx = null;
            // A null or empty schema name means the default schema. Only a SysDBA connection is
            // looked up under the requested schema; every other role gets the default schema's
            // entry. A missing key returns null from the non-generic SortedList indexer, so the
            // result can be null.
            if (schemaName == null || schemaName.Equals(string.Empty))
                schemaName = Conn.DefaultSchemaName;
            if (Conn.Role == Oracle.Management.Omo.DBAPrivilegeType.SysDBA)
                uilConnCtx = m_vUILConnCtxList[schemaName] as OracleUILConnCtx;
            else
                uilConnCtx = m_vUILConnCtxList[Conn.DefaultSchemaName] as OracleUILConnCtx;
            return uilConnCtx;
        }

        internal void AddOracleUILConnectionCtx(OracleUILConnCtx uilConnCtx, string schemaName)
        {
            // Uses the same key rule as GetOracleUILConnectionCtx. Assigning through the indexer
            // replaces any existing entry under that key instead of adding a duplicate.
            if (schemaName == null || schemaName.Equals(string.Empty))
                schemaName = Conn.DefaultSchemaName;
            if (Conn.Role == Oracle.Management.Omo.DBAPrivilegeType.SysDBA)
                m_vUILConnCtxList[schemaName] = uilConnCtx;
            else
                m_vUILConnCtxList[Conn.DefaultSchemaName] = uilConnCtx;
        }

        #endregion
    }
}
