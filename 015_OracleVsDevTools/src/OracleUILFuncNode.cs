/*
 * Represents one database function in the explorer tree, either a standalone Function or a
 * PackageMethod inside a package, by wrapping the OmoObject for it. The constructor derives the
 * id, caption, rank, context menu and base icon from that object. OnInitCmdTarget then registers
 * the commands, whose enabled states depend on object status, database version and whether the
 * debugger is running. The command handlers re-initialize the object and check whether it was
 * deleted before they open editors, run dialogs or debug sessions. Each node subscribes to
 * IsDebuggerRunningChanged when its commands are set up and unsubscribes on refresh or drop, so
 * command states follow the debugger.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using VSDevEnv = EnvDTE.DTE;

namespace Oracle.VsDevTools
{
    // Standalone function and package method nodes are practically identitical, put them into one class.
    // <summary>
    // Node class that represents Function in the database
    // </summary>
    internal sealed class OracleUILFuncNode : OracleUILConnChildNodeBase
    {
        #region Constructor and initializer

        internal const string TypeId = "Func@";
        internal const string PkgFuncTypeId = "PkgFunc@";
        /// <summary>
        /// Holds either a Function or a PackageMethod, since every branch that is not a Function
        /// casts it to PackageMethod. It is set to null once the object is found deleted or is
        /// dropped, and several members check for that null.
        /// </summary>
        internal OmoObject m_omoFuncObj;
        /// <summary>
        /// Created on the first run and then reused, so later runs open the same dialog instance.
        /// </summary>
        OracleUILRunDialog m_uilRunDialog = null;
        /// <summary>
        /// The commands are kept in fields so that OnVSGPkgIsDebuggerRunningChanged, UpdateNodeInfo
        /// and ProgramDebug can change their enabled state later. The compile commands exist only
        /// for standalone functions and the debug commands only at Ora9iR2 or later, so any of them
        /// may stay null.
        /// </summary>
        private OracleVSGCmd m_vsgCreateScript2ProjCmd;
        private OracleVSGCmd m_vsgRunCmd;
        private OracleVSGCmd m_vsgCompileCmd;
        private OracleVSGCmd m_vsgCompileDebugCmd;
        private OracleVSGCmd m_vsgRunDebugCmd;
        private OracleVSGCmd m_cmdOracleStepInto;
        // helper functions.
        internal static ArrayList GetPath(string funcName, string funcOwnSchName, OracleUILConnCtx connCtx)
        {
            // Appends this node's id to the path of the function category node for the schema, so
            // the last element matches the id that a standalone function node receives.
            ArrayList path = OracleUILFuncCatNode.GetPath(connCtx, funcOwnSchName);
            path.Add(GetId(funcName, funcOwnSchName));
            return path;
        }
        internal static string GetId(string funcName, string funcOwnSchName)
        {
            return TypeId + funcOwnSchName + "." + funcName;
        }
        internal static string GetId(string funcName, string funcOwnSchName, string pkgName)
        {
            return PkgFuncTypeId + pkgName + "." + funcOwnSchName + "." + funcName;
        }

        /// <summary>
        /// Resolved once from resources when the type is first used, and shared by every node.
        /// </summary>
        static string g_strTypeNameFunc = OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc);
        static string g_strTypeNamePkgMeth = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgMeth);


        /// <summary>
        ///  Constructor for a function
        /// </summary>
        internal OracleUILFuncNode(OracleUILConnCtx connCtx, OmoObject sFunc, int methodOrdinal, bool isSynonymChildNode)
            : base(connCtx, isSynonymChildNode)
        {
            m_omoFuncObj = sFunc;

            // The owner and name are copied into base fields, because later lookups such as
            // GetFunction in OnPopChildren, OnPreRefresh and OnCmdCreateScript search by these
            // values rather than by the wrapped object.
            m_dbObjectOwnerSchema = m_omoFuncObj.OwnerSchemaName;
            m_dbObjectName = m_omoFuncObj.Name;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            string qname = m_dbObjectOwnerSchema + "." + m_dbObjectName;
            // Package methods get the package-qualified id, standalone functions the plain one.
            if (sFunc is PackageMethod)
                m_id = OracleUILFuncNode.GetId(sFunc.Name, sFunc.OwnerSchemaName, sFunc.Parent.Name);
            else
                m_id = OracleUILFuncNode.GetId(sFunc.Name, sFunc.OwnerSchemaName);
            // Every node uses the same command set for its context menu; only the menu id differs
            // between the branches below.
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;

            if (sFunc is Function)
            {
                m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Function;
                // A function in the connection's own schema shows its bare name with rank 0. A
                // function in another schema shows "SCHEMA.NAME" with rank 1; for example, HR.F1
                // seen from the SCOTT schema.
                if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
                {
                    m_caption = m_dbObjectName;
                    m_rank = 0;
                }
                else
                {
                    m_caption = qname;
                    m_rank = 1;
                }
                m_canForceDrop = false;
                m_typeName = g_strTypeNameFunc;
                // A node reached through a synonym uses menu 4098, the same menu a package method
                // under a synonym uses.
                if (IsSynonymChildNode)
                    m_ctxMenuId = 4098;
                else
                    m_ctxMenuId = 4136;

                // The function counts as CLR-backed when its dependencies contain the PUBLIC
                // DBMS_CLR entry. Any exception while reading the dependencies is swallowed and
                // leaves dependency null, so the node then gets the plain function icon.
                Dependency dependency = null;
                try
                {
                    DependencyCollection dependencies = ((Function)sFunc).Dependencies;
                    dependency = dependencies.SearchDependency(null, "PUBLIC", "DBMS_CLR", false);
                    dependencies = null;
                }
                catch { }

                // Status and CLR dependency together select one of four base icons: an invalid
                // function gets an error icon and a valid one the normal icon, each in a plain or
                // CLR variant.
                if (((Function)sFunc).Status == Status.Invalid)
                {
                    if (dependency == null)
                        m_icon = OracleRESOENodeIcon.FuncError;
                    else
                        m_icon = OracleRESOENodeIcon.CLRFunctionError;
                }
                else
                {
                    if (dependency == null)
                        m_icon = OracleRESOENodeIcon.Func;
                    else
                        m_icon = OracleRESOENodeIcon.CLRFunction;
                }
            }
            else
            {
                m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.PackageMethod;
                m_caption = m_dbObjectName;
                // The rank mixes the method's position with its overload number. For example,
                // ordinal 3 with overload 2 gives 3 + 2 * 100 = 203, so while ordinals stay below
                // 100 the overload number outweighs the ordinal.
                m_rank = methodOrdinal + ((PackageMethod)m_omoFuncObj).OverLoadNumber * 100;
                m_typeName = g_strTypeNamePkgMeth;
                if (IsSynonymChildNode)
                    m_ctxMenuId = 4098;
                else
                    m_ctxMenuId = 4148;
                // Only package method nodes set RefreshParent; standalone function nodes leave it
                // at its default.
                this.RefreshParent = true;

                // A package method's icon reflects the status of its parent package, not of the
                // method itself; the cast assumes the parent is a Package.
                if (((Package)((PackageMethod)sFunc).Parent).Status == Status.Invalid)
                {
                    m_icon = OracleRESOENodeIcon.PkgFunctionError;
                }
                else
                {
                    m_icon = OracleRESOENodeIcon.PkgFunction;
                }
            }
        }

        /// <summary>
        /// Action when double clicked
        /// </summary>
        public override bool DoActionOnDoubleClick
        {
            // Returning true lets double-click reach OnUIVNodeDoubleClicked, which opens the
            // source document.
            get { return true; }
        }

        protected override void OnInitCmdTarget()
        {
            // The base setup runs first, because the commands below are created on m_cmdTarget.
            base.OnInitCmdTarget();
            // The debugger state is read only once here; later changes arrive through the
            // IsDebuggerRunningChanged subscription added at the end of this method.
            bool isDebuggerRunning = OracleUILGlobal.VSGPkg.IsDebuggerRunning;
            OracleVSGCmd cmd = null;

            if (m_omoFuncObj is Function)
            {
                cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 0x3);
                cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdEdit);

                if (!this.IsSynonymChildNode)
                {
                    // The Delete command is added only for nodes that are not synonym children, so
                    // a function cannot be dropped through a synonym node.
                    cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (uint)VSConstants.VSStd97CmdID.Delete);
                    cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDrop);
                }

                m_vsgCompileCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 0x23);
                m_vsgCompileCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCompile);
                // The compile commands are disabled while the debugger runs, and
                // OnVSGPkgIsDebuggerRunningChanged switches them back.
                m_vsgCompileCmd.Enabled = !isDebuggerRunning;

                //Compile Debug is enabled only if DB Version is >= 9.2
                if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR2)
                {
                    m_vsgCompileDebugCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 0x3D);
                    m_vsgCompileDebugCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCompileDebug);
                    m_vsgCompileDebugCmd.Enabled = !isDebuggerRunning;
                }

                m_vsgRunCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 0x21 );
                m_vsgRunCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdRun);
                // Run is disabled for an invalid function or while the debugger runs.
                // UpdateNodeInfo later turns it on or off according to the result it is given.
                if (((Function)m_omoFuncObj).Status == Status.Invalid || isDebuggerRunning)
                    m_vsgRunCmd.Enabled = false;
                else
                    m_vsgRunCmd.Enabled = true;

                // These two commands are built directly and added to the target, and no reference
                // is kept, so nothing in this class changes their state afterwards.
                cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 0x3E);
                cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCreateScript);
                m_cmdTarget.AddCmd(cmd);

                cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 0x4C);
                cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdPrivileges);
                m_cmdTarget.AddCmd(cmd);
            }
            else
            {
                // A package method gets only the spec edit command and Run, and Run is enabled
                // from the parent package's status rather than the method's.
                Package parentPackage = ((PackageMethod)m_omoFuncObj).Parent as Package;

                cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 0x26);
                cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdEditPkgMethodSpec);

                m_vsgRunCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 0x21);
                m_vsgRunCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdRun);
                if (parentPackage.Status == Status.Invalid || isDebuggerRunning)
                    m_vsgRunCmd.Enabled = false;
                else
                    m_vsgRunCmd.Enabled = true;
            }
            //CLR debug is enabled only if DB Version is >= 9.2
            if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR2)
            {
                // Both debug commands take their state from GetCanDebugProgram, which for package
                // methods also checks the package body.
                m_vsgRunDebugCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 0x43);
                m_vsgRunDebugCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdRunDebug);
                m_vsgRunDebugCmd.Enabled = GetCanDebugProgram();

                m_cmdOracleStepInto = new OracleVSGCmd(OracleRESSat.guidCmdSet, 0x3C);
                m_cmdOracleStepInto.Execed += new OracleVSGCmdExecHandler(this.OnCmdOracleStepInto);
                m_cmdTarget.AddCmd(m_cmdOracleStepInto);
                m_cmdOracleStepInto.Enabled = GetCanDebugProgram();
            }

            // This command is registered for both kinds of node; its handler always asks for
            // OracleUILObjectType.Function.
            m_vsgCreateScript2ProjCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 0x57);
            m_vsgCreateScript2ProjCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCreateScript2Project);

            //Update states when Debugger is run
            OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged += new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
        }

        /// <summary>
        /// Fetches the function again by name and schema. If it is missing or deleted, the method
        /// shows a message, collapses the node, removes its children and sets the error icon
        /// instead of opening the generator. Any exception is only written to debug output.
        /// </summary>
        private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                // The connection is opened first because GetFunction reads through it.
                ConnCtx.UILConn.Open();
                OmoObject sFunc = ConnCtx.GetFunction(m_dbObjectName, m_dbObjectOwnerSchema);
                if (sFunc == null || OracleUILHelper.IsObjectDeleted(sFunc))
                {
                    string qFuncName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
                    string type = OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc) + "@" + this.ConnCtx.UILConn.Name;
                    this.DisplayObjecNotExistsMsg(type, qFuncName);
                    this.UIVNode.IsExpanded = false;
                    this.DepopChildren();
                    this.Icon = OracleRESOENodeIcon.FuncError;
                    return;
                }
                // The dialog gets a one-element array holding the freshly fetched object, not
                // m_omoFuncObj.
                OracleUILGenerateSqlDialog dialog = new OracleUILGenerateSqlDialog(this.ConnCtx.UILConn, new OmoObject[] { sFunc });
                dialog.Run();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        private void OnCmdCreateScript2Project(object source, OracleVSGCmdExecArgs args)
        {
            OracleVSGPkg vsgpkg = OracleUILGlobal.VSGPkg;
            OracleUILDBProjectServices dbProj = vsgpkg.DBProjectServices;

            // Without an open database project, the method shows a critical message and stops
            // before generating anything.
            if (!dbProj.IsDBProjectOpen())
            {
                vsgpkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                    OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Critical);
                return;
            }

            try
            {
                string projectName = dbProj.GetDBProjectName();
                // An empty project name ends the command silently.
                if (projectName != String.Empty)
                {
                    string[] funcNames = new string[1];
                    funcNames[0] = this.m_dbObjectName;
                    // The script is generated for a single name in this node's schema, and then
                    // added to the project together with the name, schema and TNS alias of the
                    // connection.
                    System.Collections.ICollection SQLString = dbProj.GenerateCreateScriptAsync(
                        this.ConnCtx,
                        funcNames,
                        this.m_dbObjectOwnerSchema,
                        OracleUILObjectType.Function);

                    dbProj.AddScriptToProject(
                        projectName,
                        SQLString,
                        this.m_dbObjectName,
                        this.m_dbObjectOwnerSchema,
                        this.ConnCtx.UILConn.TnsAlias,
                        OracleUILObjectType.Function);
                }
            }
            catch (Exception e)
            {
                // A failure in either generating or adding the script is shown with the exception
                // text, and is also logged.
                vsgpkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), e.Message),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Critical);
                OracleSVCDbg.WriteLine(e);
            }
        }

        #endregion

        #region Overridden functions

        /// <summary>
        ///  Populate the function argument and return value under funciton node
        /// </summary>
        protected override void OnPopChildren()
        {
            // Also update the Object data used.
            if (!(Parent is OracleUILPkgNode))
            {
                // Nodes outside a package node re-fetch the function, so the children reflect
                // current data; a missing function shows a message and leaves the node without
                // children.
                Function sFunc = this.ConnCtx.GetFunction(m_dbObjectName, m_dbObjectOwnerSchema);
                if (sFunc == null)
                {
                    DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc) + "@" + this.ConnCtx.UILConn.Name,
                                   m_dbObjectOwnerSchema + "." + m_dbObjectName);
                    return;
                }
                // When the lookup returns a different instance, it replaces the wrapped object, so
                // the rest of this method and later commands use the fresh one.
                if (sFunc != m_omoFuncObj)
                    this.m_omoFuncObj = sFunc;
                if (OracleUILHelper.IsObjectDeleted(sFunc))
                {
                    DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc) + "@" + this.ConnCtx.UILConn.Name,
                                   m_dbObjectOwnerSchema + "." + m_dbObjectName);

                    // A deleted function also switches to the error icon, and this method returns
                    // before adding any children.
                    this.Icon = OracleRESOENodeIcon.FuncError;
                    return;
                }
            }

            // The children are a return-value node at ordinal 1, when the function returns a
            // value, followed by one node per parameter at that parameter's own ordinal; all of
            // them are added in one call at the end.
            ArrayList a = new ArrayList();
            if (m_omoFuncObj is Function)
            {
                Function function = m_omoFuncObj as Function;
                // To get all the parameters populated we have to refresh this object.
                m_omoFuncObj.Initialize();
                if (function.ReturnValue != null)
                {
                    //Return Node
                    a.Add(new OracleUILParameterNode(this.ConnCtx, function.ReturnValue, 1, this.IsSynonymChildNode, false));
                }
                foreach (Parameter p in function.Parameters)
                {
                    // arg nodes.
                    a.Add(new OracleUILParameterNode(this.ConnCtx, p, Convert.ToInt32(p.Ordinal), this.IsSynonymChildNode, false));
                }
            }
            else
            {
                // A package method is not initialized here, so its parameters are read as they are
                // currently loaded.
                PackageMethod method = (PackageMethod)m_omoFuncObj;
                if (method.ReturnValue != null)
                {
                    //Return Node
                    a.Add(new OracleUILParameterNode(this.ConnCtx, method.ReturnValue, 1, this.IsSynonymChildNode, false));
                }
                foreach (Parameter p in method.Parameters)
                {
                    // arg nodes.

                    a.Add(new OracleUILParameterNode(this.ConnCtx, p, Convert.ToInt32(p.Ordinal), this.IsSynonymChildNode, false));
                }
            }
            AddChildren(a);

        }

        /// <summary>
        /// Only standalone functions are reloaded; a package method's data is left as it is.
        /// Setting recurse to false stops the tree from refreshing the children recursively after
        /// this node.
        /// </summary>
        protected override void OnRefreshData(ref bool recurse)
        {
            try
            {
                if (m_omoFuncObj is Function)
                {
                    m_omoFuncObj.Initialize();
                    m_omoFuncObj.Refresh();
                }
                recurse = false;
            }
            catch (OmoException omoEx)
            {
                // OBJECT_DELETED clears the object, so OnRefreshNode returns a null node and the
                // node goes away. Other OmoException codes are swallowed and leave recurse as it
                // was passed in.
                if (omoEx.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
                {
                    //Get the exception, let the UI Tree just delete this node.
                    m_omoFuncObj = null; // Just delete, not recurse.
                    recurse = false;
                }
            }
        }

        protected override bool OnPreDropData()
        {
            // The lookup uses the wrapped object's name and schema, so this method needs
            // m_omoFuncObj to be non-null.
            Function openFunction = ConnCtx.GetFunction(m_omoFuncObj.Name, m_omoFuncObj.OwnerSchemaName);
            return this.OnObjectDeletedPromptUser(openFunction, SchemaObjectType.Function, false);
        }
        protected override bool OnPreRefresh()
        {
            // A package method always allows the refresh; a standalone function is looked up again
            // and passed to the deleted-object prompt.
            if (!(m_omoFuncObj is PackageMethod))
            {
                Function openFunction = ConnCtx.GetFunction(m_dbObjectName, m_dbObjectOwnerSchema);
                return this.OnObjectDeletedPromptUser(openFunction, SchemaObjectType.Function, true);
            }
            else return true;
        }

        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            int methodOrdinal = 0;
            // The handler is removed because this node is about to be replaced. Removing it with a
            // new delegate works because delegates compare equal when they have the same target
            // and method.
            OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged -= new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
            if (m_omoFuncObj == null)
            {
                node = null;
                return;
            }
            // The replacement node is built with methodOrdinal 0, so a package method's rank
            // becomes its overload number times 100.
            node = new OracleUILFuncNode(ConnCtx, m_omoFuncObj, methodOrdinal, IsSynonymChildNode);
        }
        /// <summary>
        /// A false result sets the error icon and disables Run; a true result sets the normal icon
        /// and enables Run. Setting the icon goes through the Icon setter, so the icon-changed
        /// event fires and the getter may still show a debug variant.
        /// </summary>
        internal override void UpdateNodeInfo(bool bResult)
        {
            if (!bResult)
            {
                if (m_omoFuncObj is Function)
                {
                    this.Icon = OracleRESOENodeIcon.FuncError;
                }
                else
                {
                    this.Icon = OracleRESOENodeIcon.PkgFunctionError;
                }
                // CmdTarget is null until the commands have been initialized; the BeginUpdate and
                // EndUpdate calls enclose the change to the Run command.
                if (this.CmdTarget != null)
                {
                    this.CmdTarget.BeginUpdate();
                    m_vsgRunCmd.Enabled = false;
                    this.CmdTarget.EndUpdate();
                }
            }
            else
            {
                if (m_omoFuncObj is Function)
                {
                    this.Icon = OracleRESOENodeIcon.Func;
                }
                else
                {
                    this.Icon = OracleRESOENodeIcon.PkgFunction;
                }
                if (this.CmdTarget != null)
                {
                    this.CmdTarget.BeginUpdate();
                    m_vsgRunCmd.Enabled = true;
                    this.CmdTarget.EndUpdate();
                }
            }
        }

        internal static OracleUILMethodDoc LaunchDocWindow(OmoObject omoFuncObj, OracleUILConnCtx connCtx, OracleUILFuncNode node, bool bTryUsingPkgBody)
        {
            // This is a thin static wrapper that passes false for the final argument of
            // OracleUILMethodDoc.LaunchDocWindow.
            return OracleUILMethodDoc.LaunchDocWindow(omoFuncObj, connCtx, (OracleUILConnChildNodeBase)node, bTryUsingPkgBody, false);
        }

        private void LaunchRunDialog(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                // The dialog is built from the object current at first use, and later runs reuse
                // it even if m_omoFuncObj has since been replaced.
                if (m_uilRunDialog == null)
                {
                    m_uilRunDialog = new OracleUILRunDialog(m_omoFuncObj, ConnCtx.UILConn);
                }
                m_uilRunDialog.Run();
            }
            catch (OracleIntEx ex)
            {
                // A user cancel marks the command as cancelled, and other OracleIntEx types are
                // rethrown to the caller.
                if (ex.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                    throw ex;
                OracleSVCDbg.WriteLine(ex);
            }
            catch (Exception e)
            {
                // Any other exception is shown to the user in a message box titled with the node
                // caption.
                OracleUILGlobal.VSGPkg.ShowMessageBox(this.Caption, e.Message, 0,
                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
        }

        private void OnCmdEdit(object source, OracleVSGCmdExecArgs args)
        {
            // The object is initialized so the document window opens with current data; the edit
            // command asks for the document without trying the package body.
            m_omoFuncObj.Initialize();
            LaunchDocWindow(m_omoFuncObj, ConnCtx, this, false);
            args.Cancel = true;
        }

        /// <summary>
        ///  process function node double clicked event.
        /// </summary>
        protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args)
        {
            m_omoFuncObj.Initialize();
            // Double-click passes true, so for a package method it tries the package body, unlike
            // the edit command.
            LaunchDocWindow(m_omoFuncObj, ConnCtx, this, true);
        }

        protected override void OnDropData(bool justDoTheCleanUp)
        {
            // Only standalone functions are handled here; for a package method the call does
            // nothing.
            if (m_omoFuncObj is Function)
            {
                if (!justDoTheCleanUp)
                {
                    m_omoFuncObj.Initialize();
                    // The DROP statement is written to the output window before it runs, so it is
                    // shown even when Drop throws.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(((Function)m_omoFuncObj).GetDropSQL(OracleUILConn.AppendSchemaName));
                    ((Function)m_omoFuncObj).Drop(OracleUILConn.AppendSchemaName);
                }
                // The object is removed from the connection's cached function collection in both
                // modes, before the reference is cleared.
                FunctionCollection functionCollection = ConnCtx.GetFunctions();
                if (functionCollection != null)
                    functionCollection.Remove(m_omoFuncObj);
                if (justDoTheCleanUp)
                {
                    // This is useful in cases where we need to update the nodes to what they were
                    // before the dropping. Example: OmoException, Exception thrown by DBMS_SESSION
                    // package when dropping objects.
                    try
                    {
                        // In cleanup mode, a refresh brings the object back in line with the
                        // database after a failed drop; any error from it is ignored.
                        m_omoFuncObj.Refresh();
                    }
                    catch
                    {
                        // Ignore it.
                    }
                }
                // Clearing the object, unsubscribing and then detaching from the parent leave no
                // live handler on a node that is no longer in the tree.
                m_omoFuncObj = null;
                OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged -= new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
                m_parent.RemChild(this);
            }
        }

        #endregion

        #region DataTarget handlers

        private void OnCmdCompileAndCompileDebug(object source, OracleVSGCmdExecArgs args, bool compileDebug)
        {
            // Compile and compile-with-debug share this path and differ only in the flag passed to
            // OracleUILMethodDoc.OnCompileDebug.
            OracleUILMethodDoc.OnCompileDebug(ConnCtx, m_omoFuncObj, compileDebug, null);
        }

        private void OnCmdRun(object source, OracleVSGCmdExecArgs args)
        {
            m_omoFuncObj.Initialize();
            // The run dialog opens only when UpdateNodeIfObjectDeleted returns false; otherwise
            // that helper has already dealt with the node for the deleted object.
            if (!(OracleUILHelper.UpdateNodeIfObjectDeleted(ConnCtx, m_omoFuncObj, this)))
                LaunchRunDialog(source, args);
        }
        private void OnCmdEditPkgMethodSpec(object source, OracleVSGCmdExecArgs args)
        {
            LaunchDocWindow(m_omoFuncObj, ConnCtx, this, false);
            args.Cancel = true;
        }

        private void OnCmdEditPkgMethodBody(object source, OracleVSGCmdExecArgs args)
        {
            LaunchDocWindow(m_omoFuncObj, ConnCtx, this, true);
            args.Cancel = true;
        }

        /// <summary>
        /// The method returns without action while the debugger is running or after the object has
        /// been cleared. It continues only if PromptForSaveDuringDebug returns true.
        /// </summary>
        private void ProgramDebug(OracleVSGDirectDebugMode directDebugMode)
        {
            try
            {
                if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
                    return;
                if (m_omoFuncObj == null)
                    return;

                if (OracleUILMethodDoc.PromptForSaveDuringDebug(m_omoFuncObj, ConnCtx))
                {
                    // The check is repeated here because the state may have changed since the
                    // commands were set up; on failure both debug commands are disabled.
                    if (!GetCanDebugProgram())
                    {
                        if (m_cmdOracleStepInto != null)
                            m_cmdOracleStepInto.Enabled = false;
                        if (m_vsgRunDebugCmd != null)
                            m_vsgRunDebugCmd.Enabled = false;
                        return;
                    }

                    string connId = ConnCtx.UILConn.Id;

                    // A function is debugged as FunctionType by its own schema and name. A package
                    // method is debugged as PackageBodyType, which also passes the parent
                    // package's schema and name.
                    if (m_omoFuncObj is Function)
                        OracleUILGlobal.VSGPkg.VSGDebugHost.StartDebuggerForDirDbg(connId, OracleVSGDebugType.FunctionType,
                            directDebugMode,
                            m_omoFuncObj.OwnerSchemaName, m_omoFuncObj.Name);

                    if (m_omoFuncObj is PackageMethod)
                        OracleUILGlobal.VSGPkg.VSGDebugHost.StartDebuggerForDirDbg(connId, OracleVSGDebugType.PackageBodyType,
                            directDebugMode,
                            m_omoFuncObj.OwnerSchemaName, m_omoFuncObj.Name,
                            m_omoFuncObj.Parent.OwnerSchemaName, m_omoFuncObj.Parent.Name);
                }
            }
            catch (Exception ex)
            {
                // Exceptions while starting the debugger are only written to debug output.
                OracleSVCDbg.WriteLine(ex);
            }
        }

        private void OnCmdOracleStepInto(object source, OracleVSGCmdExecArgs args)
        {
            m_omoFuncObj.Initialize();

            // Step-into and run-debug differ only in the mode they pass to ProgramDebug, after the
            // same deleted-object check.
            if (!(OracleUILHelper.UpdateNodeIfObjectDeleted(ConnCtx, m_omoFuncObj, this)))
                this.ProgramDebug(OracleVSGDirectDebugMode.StepInto);
        }

        private void OnCmdRunDebug(object source, OracleVSGCmdExecArgs args)
        {
            m_omoFuncObj.Initialize();

            if (!(OracleUILHelper.UpdateNodeIfObjectDeleted(ConnCtx, m_omoFuncObj, this)))
                this.ProgramDebug(OracleVSGDirectDebugMode.RunDebug);
        }
        #endregion

        /// <summary>
        ///  pop up properties for function
        /// </summary>
        protected override void OnPopProperties()
        {
            // The base class adds the common properties first; the properties added below depend
            // on the kind of object.
            base.OnPopProperties(m_omoFuncObj);
            if (m_omoFuncObj is Function)
            {
                // Function specific properties
                //. Return As
                object returnAs;
                Function func = m_omoFuncObj as Function;
                if (func.ReturnValue != null)
                {
                    PLSQLDataType dataType = ((Function)m_omoFuncObj).ReturnValue.DataType;
                    // A user-defined return type shows the type's name; any other type shows the
                    // name of the PLSQLType value, and a function with no return value shows an
                    // empty string.
                    if (dataType.PLSQLType == PLSQLType.USERDEFINEDTYPE)
                        returnAs = dataType.UserDefinedType;
                    else
                        returnAs = dataType.PLSQLType.ToString();
                }
                else
                {
                    returnAs = string.Empty;
                }
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameReturnAs, returnAs, OracleRESStr.PropDescReturnAs, OracleRESStr.PropCatMisc));
                //. Number of Args.
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameNumberOfArgs, ((Function)m_omoFuncObj).ParameterCount, OracleRESStr.PropDescNumberOfArgs, OracleRESStr.PropCatMisc));
                string sCreateTime = string.Empty;
                string sEditTime = string.Empty;
                // The create and edit times are read only for an object whose State is InDatabase;
                // otherwise both properties are shown empty.
                if (m_omoFuncObj.State == ObjectState.InDatabase)
                {
                    //. Time created
                    sCreateTime = (m_omoFuncObj as Function).OracleCreateDateTime;
                    //. Time edited
                    sEditTime = (m_omoFuncObj as Function).OracleModifyDateTime;
                }

                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeCreated, sCreateTime, OracleRESStr.PropDescTimeCreated, OracleRESStr.PropCatMisc));
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeEdited, sEditTime, OracleRESStr.PropDescTimeEdited, OracleRESStr.PropCatMisc));

                // The debug-compiled flag is shown only at Ora9iR1 or later.
                if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1)
                    Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameDebug, (m_omoFuncObj as Function).IsCompiledWithDebug, OracleRESStr.PropDescDebug, OracleRESStr.PropCatMisc));
            }
            else if (m_omoFuncObj is PackageMethod)
            {
                PackageMethod method = m_omoFuncObj as PackageMethod;

                //. Return As
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameReturnAs, (method.ReturnValue != null ?
                    method.ReturnValue.DataType.PLSQLType.ToString() : string.Empty), OracleRESStr.PropDescReturnAs, OracleRESStr.PropCatMisc));
                //. Number of Args.
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameNumberOfArgs, (m_omoFuncObj as PackageMethod).Parameters.Count, OracleRESStr.PropDescNumberOfArgs, OracleRESStr.PropCatMisc));
            }
        }

        /// <summary>
        /// Pop down drag and drop data.
        /// </summary>
        internal static void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer, OracleUILConnCtx connCtx, OmoObject omoFuncObj)
        {
            string funcName = omoFuncObj.Name;
            string pkgName;
            string ownerSchema;

            // For a package method, both the schema and the package name are taken from the parent
            // package; a standalone function passes null for the package.
            if (omoFuncObj is PackageMethod)
            {
                pkgName = omoFuncObj.Parent.Name;
                ownerSchema = omoFuncObj.Parent.OwnerSchemaName;
            }
            else
            {
                pkgName = null;
                ownerSchema = omoFuncObj.OwnerSchemaName;
            }

            // The three synonym arguments are null here, so the overload falls back to the real
            // names.
            PopDragAndDrop(dragDropContainer, connCtx,
                funcName, ownerSchema, pkgName,
                null, null, null);
        }

        /// <param name="funcSchema">Package schema</param>
        /// <param name="pkgName">Package name</param>
        /// <param name="synFuncName">Name of the standalone function or the method (the method alone, not qualified)</param>
        /// <param name="synFuncSchema">Function schema</param>
        /// <param name="synPkgName">Package name if any</param>
        internal static void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer, OracleUILConnCtx connCtx, string funcName, string funcSchema, string pkgName, string synFuncName, string synFuncSchema, string synPkgName)
        {
            // The real names are copied in only when all three synonym values are null; if any one
            // of them is given, the synonym set is used as is.
            if (synFuncName == null && synFuncSchema == null && synPkgName == null)
            {
                synFuncName = funcName;
                synFuncSchema = funcSchema;
                synPkgName = pkgName;
            }

            string sqlString;

            // A standalone function is formatted as schema plus name. A package method passes the
            // package name in the second slot and the method name in the third, and the default
            // schema goes to FormatIdentifier in both cases.
            if (null == synPkgName)
            {
                sqlString = OracleUIVHelper.FormatIdentifier(
                    synFuncSchema, synFuncName, null /*synPkgBodyName*/, null /*synMeth*/, connCtx.UILConn.DefaultSchemaName);
            }
            else
            {
                sqlString = OracleUIVHelper.FormatIdentifier(
                    synFuncSchema, synPkgName, synFuncName, null, connCtx.UILConn.DefaultSchemaName);
            }

            // The drag data carries the connection id, the constant 2, the formatted identifier
            // and the bare function or method name.
            dragDropContainer.AddObject(
                new OracleUILDragDropDataWizComp(connCtx.UILConn.Id, 2,
                sqlString,
                synFuncName));
        }

        internal override void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer)
        {
            PopDragAndDrop(dragDropContainer, this.ConnCtx, this.m_omoFuncObj);
        }

        void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e)
        {
            // The compile and Run commands are simply the inverse of the debugger state, whereas
            // the debug commands are recomputed through GetCanDebugProgram. The null checks cover
            // commands that were never created for this node.
            bool isDebugging = (sender as OracleVSGPkg).IsDebuggerRunning;
            if (m_vsgCompileCmd != null)
                m_vsgCompileCmd.Enabled = !isDebugging;
            if (m_vsgCompileDebugCmd != null)
                m_vsgCompileDebugCmd.Enabled = !isDebugging;
            if (m_vsgRunCmd != null)
                m_vsgRunCmd.Enabled = !isDebugging;
            if (m_vsgRunDebugCmd != null)
                m_vsgRunDebugCmd.Enabled = GetCanDebugProgram();
            if (m_cmdOracleStepInto != null)
                m_cmdOracleStepInto.Enabled = GetCanDebugProgram();
        }

        /// <summary>
        /// The result is false while the debugger runs, once the object has been cleared, or for an
        /// invalid function. For a package method it is also false when the package body is
        /// missing, the body is invalid or the package itself is invalid.
        /// </summary>
        private bool GetCanDebugProgram()
        {
            if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
                return false;
            if (m_omoFuncObj == null)
                return false;
            if (m_omoFuncObj is Function && ((Function)m_omoFuncObj).Status == Status.Invalid)
                return false;
            if (m_omoFuncObj is PackageMethod)
            {
                Package pkg = (Package)m_omoFuncObj.Parent;
                if (pkg.Body == null
                    || pkg.Body.Status == Status.Invalid
                    || pkg.Status == Status.Invalid)
                    return false;
            }

            return true;
        }
        private void OnCmdCompile(object source, OracleVSGCmdExecArgs args)
        {
            this.OnCmdCompileAndCompileDebug(source, args, false);
        }
        private void OnCmdCompileDebug(object source, OracleVSGCmdExecArgs args)
        {
            this.OnCmdCompileAndCompileDebug(source, args, true);
        }

        #region Member variables

        public override OracleUILRunDialog RunDialog
        {
            get { return m_uilRunDialog; }
            // Null is ignored, so the cached dialog cannot be cleared through this setter.
            set { if (value != null) m_uilRunDialog = value; }
        }

        public override OracleRESOENodeIcon Icon
        {
            get
            {
                // The stored icon is the base icon; at Ora9iR1 or later the getter swaps in a
                // debug variant when the code was compiled with debug. For example, a stored
                // FuncError becomes FuncDebugError. Other icons, such as the CLR ones, are
                // returned unchanged.
                bool dbgComp = false;
                if (m_omoFuncObj is Function)
                {
                    Function function = m_omoFuncObj as Function;
                    if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1 && function.IsCompiledWithDebug)
                    {
                        switch (m_icon)
                        {
                            case OracleRESOENodeIcon.Func: return OracleRESOENodeIcon.FuncDebug;
                            case OracleRESOENodeIcon.FuncError: return OracleRESOENodeIcon.FuncDebugError;
                        }
                    }
                }
                else if (m_omoFuncObj is PackageMethod)
                {
                    PackageMethod method = m_omoFuncObj as PackageMethod;
                    Package package = method.Parent as Package;
                    // A package method takes its debug flag from the package body, and a missing
                    // body means no debug variant.
                    if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1)
                        dbgComp = (package.Body != null && package.Body.IsCompiledWithDebug);

                    if (dbgComp)
                    {
                        switch (m_icon)
                        {
                            case OracleRESOENodeIcon.PkgFunction: return OracleRESOENodeIcon.PkgFunctionDebug;
                            case OracleRESOENodeIcon.PkgFunctionError: return OracleRESOENodeIcon.PkgFunctionDebugError;
                        }
                    }
                }
                return m_icon;
            }
            set
            {
                // The setter stores the base icon and raises the change event, and the getter then
                // derives the icon that is shown.
                m_icon = value;
                FireIconChangedEvent();
            }
        }

        /// <summary>
        /// Help keywords populated.
        /// </summary>
        /// <param name="helpKeywords"></param>
        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            // The help keyword depends only on the kind of object: standalone function or package
            // method.
            helpKeywords.Add(m_omoFuncObj is Function ?
                "Oracle.ODT.VSDevTools.ServerExplorer.Function_Node" :
                "Oracle.ODT.VSDevTools.ServerExplorer.Package_Specification_Functions_Node");
        }

        #endregion Member variables
    }
}
