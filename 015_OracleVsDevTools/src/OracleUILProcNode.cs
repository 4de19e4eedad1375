/*
 * Represents one stored procedure or one package method as a node in the Visual Studio Server
 * Explorer tree, deriving its id, caption, rank, icon and context menu from the wrapped OmoObject.
 * OnInitCmdTarget creates the node's commands and wires them to handlers that open editor windows,
 * run, compile, debug, drop, or script the object. The run and debug handlers call Initialize on
 * the wrapped object and then check whether it was deleted before acting. The enabled state of the
 * compile, run and debug commands follows the package's IsDebuggerRunning flag through an event
 * subscription. That subscription is renewed on each command-target initialisation and removed on
 * drop and on refresh. The shared field m_omoProcObj decides almost every branch; it is replaced
 * by OnPopChildren and cleared on drop or on a deleted-object error during refresh.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    //--------------------------------------------------------------------------------
    /// <summary>
	/// This class represents a stored procedure node under 'Procedures' folder node
	/// in the 'Server Explorer' window of Visual Studio. 
	/// </summary>
	//--------------------------------------------------------------------------------
    internal sealed class OracleUILProcNode : OracleUILConnChildNodeBase
    {
        /// <summary>
        /// Localised type names are read once, when the class loads. The constructor assigns one of
        /// them to m_typeName, depending on whether the node wraps a standalone procedure or a
        /// package method.
        /// </summary>
        static private String g_strTypeNameProc = OracleSVCRes.GetString(OracleRESStr.NodeTypeProc);
        static private String g_strTypeNamePkgMeth = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgMeth);

        //------------------------------------------------------------------------
        // There are two forms of Ids. Ids for procedure nodes that appear directly
        // under the database schema, and others.
        //
        internal const string TypeId = "Proc@";
        /// <summary>
        /// The wrapped database object, which is either a StoredProcedure or a PackageMethod.
        /// OnPopChildren may swap it for a fresh lookup, and OnDropData or a deleted-object error
        /// in OnRefreshData sets it to null. The debug checks test for that null.
        /// </summary>
        internal OmoObject m_omoProcObj;
        /// <summary>
        /// Built on the first run request and reused afterwards, so the dialog's state carries over
        /// between runs of this node.
        /// </summary>
        private OracleUILRunDialog m_uilRunDialog;
        // Standard commands.
        private OracleVSGCmd m_vsgRunCmd;
        /// <summary>
        /// The compile, compile-debug, run, run-debug and step-into commands are kept in fields so
        /// their Enabled state can be changed later. This happens when the debugger starts or
        /// stops, or when UpdateNodeInfo reports the object's validity. Any command that
        /// OnInitCmdTarget does not create stays null.
        /// </summary>
        private OracleVSGCmd m_vsgCompileCmd;
        private OracleVSGCmd m_vsgCompileDebugCmd;
        private OracleVSGCmd m_vsgRunDebugCmd;
        private OracleVSGCmd m_cmdOracleStepInto;
        /// <summary>
        /// Kept only so the script-to-project command is not lost after creation; no handler reads
        /// it back.
        /// </summary>
        private OracleVSGCmd m_vsgCreateScript2ProjCmd;
        /// <summary>
        /// Prefix for ids of package-method nodes; see the three-argument GetId.
        /// </summary>
        internal const string PkgProcTypeId = "PkgProc@";

        //------------------------------------------------------------------------
        //
        internal static ArrayList GetPath(string sprocName, string sprocOwnSchName, OracleUILConnCtx connCtx)
        {
            // Takes the path of the procedures category node for the owning schema and appends
            // this node's id. This uses only the standalone form of the id, so it locates
            // procedures directly under a schema, not package methods.
            ArrayList outList = OracleUILProcCatNode.GetPath(connCtx, sprocOwnSchName);
            outList.Add(OracleUILProcNode.GetId(sprocName, sprocOwnSchName));
            return outList;
        }

        //------------------------------------------------------------------------
        internal static string GetId(string sprocName, string sprocOwnSchName)
        {
            return TypeId + sprocOwnSchName + "." + sprocName;
        }

        internal static string GetId(string sprocName, string sprocOwnSchName, string pkgName)
        {
            return PkgProcTypeId + pkgName + "." + sprocOwnSchName + "." + sprocName;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// The sproc instance is assumed to be compatible with the active connection
        /// settings in the connection context.
        /// </summary>
        /// <param name="connCtx"></param>
        /// <param name="sproc"></param>
        internal OracleUILProcNode(OracleUILConnCtx connCtx, OmoObject sproc, int methodOrdinal, bool isSynonymChildNode) : base(connCtx, isSynonymChildNode)
        {
            // The caller must pass a StoredProcedure or a PackageMethod. For any other OmoObject,
            // the type-specific fields below (caption, rank, icon, menu) are not set.
            m_omoProcObj = sproc;
            m_dbObjectName = m_omoProcObj.Name;
            m_dbObjectOwnerSchema = m_omoProcObj.OwnerSchemaName;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            // The schema-qualified name is used as the caption only for procedures owned by a
            // schema other than the connection's.
            String sprocFullName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
            // Package methods get the package-qualified id, standalone procedures the plain one.
            if (sproc is PackageMethod)
                m_id = GetId(m_dbObjectName, m_dbObjectOwnerSchema, sproc.Parent.Name);
            else
                m_id = GetId(m_dbObjectName, m_dbObjectOwnerSchema);
            // Every variant of this node uses the same command-set guid for its context menu. Only
            // the menu id changes, based on whether the node sits under a synonym.
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            if (sproc is StoredProcedure)
            {
                m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Procedure;
                if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
                {
                    m_caption = m_dbObjectName;
                    // Procedures owned by the connection's schema show the bare name with rank 0.
                    // Those owned by other schemas show "schema.name" with rank 1, so the two
                    // groups never share a rank value.
                    m_rank = 0;
                }
                else
                {
                    m_caption = sprocFullName;
                    m_rank = 1;
                }
                m_canForceDrop = false;
                // Under a synonym node, the same context menu id is used for both procedures and
                // package methods. Otherwise each kind has its own menu.
                if (IsSynonymChildNode)
                {
                    //This is under a synonym node.
                    m_ctxMenuId = 4098;
                }
                else
                {
                    m_ctxMenuId = 4134;
                }
                m_typeName = g_strTypeNameProc;
                // Stays null either when the procedure has no dependency on the public DBMS_CLR
                // package body or when the lookup below throws. Both cases get the ordinary
                // procedure icons.
                Dependency omoClrDependency = null;

                // Reading Dependencies can fail for users without enough permissions. The empty
                // catch lets node creation go ahead with omoClrDependency left null.
                try
                {
                    DependencyCollection omoDependencies = ((StoredProcedure)sproc).Dependencies;
                    //
                    // If this stored procedure is a .NET stored procedure we 
                    // will have a dependency with DBMS_CLR OMO object.
                    //
                    omoClrDependency = omoDependencies.SearchDependency( null, //Owner
                                                                         "PUBLIC", //SchemaName
                                                                         "DBMS_CLR", //Name
                                                                         SchemaObjectType.PackageBody,
                                                                         false);
                }
                catch
                {
                    //
                    // Users without sufficient permissions cannot
                    // run this function.
                    //
                }

                // The icon is chosen from a two-by-two table: invalid or valid status, crossed
                // with plain or CLR-dependent procedure. The Icon getter may later swap the plain
                // icons for debug variants.
                if (((StoredProcedure)sproc).Status == Status.Invalid)
                {
                    if (omoClrDependency == null)
                    {
                        m_icon = OracleRESOENodeIcon.ProcError;
                    }
                    else
                    {
                        m_icon = OracleRESOENodeIcon.CLRProcedureError;
                    }
                }
                else
                {
                    if (omoClrDependency == null)
                    {
                        m_icon = OracleRESOENodeIcon.Proc;
                    }
                    else
                    {
                        m_icon = OracleRESOENodeIcon.CLRProcedure;
                    }
                }
            }
            else if (sproc is PackageMethod)
            {
                m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.PackageMethod;
                m_caption = m_dbObjectName;
                // Overloads are spread out by hundreds. For example, ordinal 3 with overload
                // number 2 gives rank 203, and ordinal 3 with overload 0 gives 3.
                m_rank = methodOrdinal + ((PackageMethod)m_omoProcObj).OverLoadNumber * 100;
                if (IsSynonymChildNode)
                {
                    //This is under a synonym node.
                    m_ctxMenuId = 4098;
                }
                else
                {
                    m_ctxMenuId = 4148;
                }
                m_typeName = g_strTypeNamePkgMeth;
                // A package method has no status of its own here. Its error icon reflects the
                // status of the parent package.
                if ((((PackageMethod)m_omoProcObj).Parent as Package).Status == Status.Invalid)
                {
                    m_icon = OracleRESOENodeIcon.PkgProcedureError;
                }
                else
                {
                    m_icon = OracleRESOENodeIcon.PkgProcedure;
                }
            }
        }

        /// <summary>
        /// Returning true lets a double click reach OnUIVNodeDoubleClicked, which opens the source
        /// window.
        /// </summary>
        public override bool DoActionOnDoubleClick
        {
            get
            {
                return true;
            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Creates the commands of the node.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            // Base commands are created first. The commands below are then added to the same
            // command target.
            base.OnInitCmdTarget();

            OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;
            // Read once to set the initial Enabled values. Later debugger state changes arrive
            // through OnVSGPkgIsDebuggerRunningChanged.
            bool fIsDebuggerRunning = vsgPkg.IsDebuggerRunning;

            OracleVSGCmd vsgCmd = null;

            StoredProcedure omoSproc = m_omoProcObj as StoredProcedure;
            if (omoSproc != null)
            {
                // Standalone procedures get the edit command, wired to OnCmdEdit. Package methods
                // get a separate spec-edit command instead.
                vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 3u);
                vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdEdit);
                // The drop command is only offered when the node is not under a synonym.
                if (!IsSynonymChildNode)
                {
                    vsgCmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97,
                                                   17u);
                    vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdDrop);
                }
                // Compiling is disabled while the debugger runs. The same rule is reapplied by the
                // debugger-state handler.
                m_vsgCompileCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 35u);
                m_vsgCompileCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCompile);
                m_vsgCompileCmd.Enabled = !fIsDebuggerRunning;
                // Compile-for-debug exists only when the server version is 9iR2 or later. On older
                // servers the field stays null, which the debugger-state handler checks for.
                if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR2)
                {
                    m_vsgCompileDebugCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 61u);
                    m_vsgCompileDebugCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCompileDebug);
                    m_vsgCompileDebugCmd.Enabled = !fIsDebuggerRunning;
                }
                m_vsgRunCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 33u);
                m_vsgRunCmd.Execed += new OracleVSGCmdExecHandler(OnCmdRun);
                //
                //Create Script For VisualDB
                m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u, new OracleVSGCmdExecHandler(OnCmdCreateScript)));
                // The create-script and privileges commands are added without keeping a reference,
                // because their enabled state is never changed later.
                m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u, new OracleVSGCmdExecHandler(OnCmdPrivileges)));

                // Run is disabled for an invalid procedure or while the debugger is running. For
                // example, a valid procedure with no debugger running starts with Run enabled.
                if (omoSproc.Status == Status.Invalid
                    || fIsDebuggerRunning)
                { 
                    m_vsgRunCmd.Enabled = false;
                }
                else
                {
                    m_vsgRunCmd.Enabled = true;
                }
            }
            else if (m_omoProcObj is PackageMethod)
            {
                // Package methods get only spec-edit and run here. Their run state comes from the
                // parent package's status, not from the method.
                Package omoPkg = ((PackageMethod)m_omoProcObj).Parent as Package;
                vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 38u);
                vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdEditPkgMethodSpec);
                m_vsgRunCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 33u);
                m_vsgRunCmd.Execed += new OracleVSGCmdExecHandler(OnCmdRun);

                if (omoPkg.Status == Status.Invalid
                    || fIsDebuggerRunning)
                {
                    m_vsgRunCmd.Enabled = false;
                }
                else
                {
                    m_vsgRunCmd.Enabled = true;
                }
            }
            //
            //Only for database version>=9.2.0
            //
            if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR2)
            {
                // Both kinds of node get the run-debug and step-into commands on 9iR2 or later
                // servers. Their Enabled state comes from GetCanDebugProgram, which also checks
                // object validity.
                m_vsgRunDebugCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 67u);
                m_vsgRunDebugCmd.Execed += new OracleVSGCmdExecHandler(OnCmdRunDebug);
                m_vsgRunDebugCmd.Enabled = GetCanDebugProgram();

                // Step-into is built directly and added with AddCmd, but it is still kept in a
                // field so that ProgramDebug and the debugger-state handler can disable it.
                m_cmdOracleStepInto = new OracleVSGCmd(OracleRESSat.guidCmdSet, 60u, new OracleVSGCmdExecHandler(OnCmdOracleStepInto));
                m_cmdTarget.AddCmd(m_cmdOracleStepInto);
                m_cmdOracleStepInto.Enabled = GetCanDebugProgram();

            }
            // The script-to-project command is created for both node kinds, whatever the server
            // version.
            m_vsgCreateScript2ProjCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 87u);
            m_vsgCreateScript2ProjCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript2Project);

            // This handler is added each time the command target is initialised, after any earlier
            // registration is removed. It is also removed when the node is dropped or refreshed.
            vsgPkg.IsDebuggerRunningChanged -= new EventHandler(this.OnVSGPkgIsDebuggerRunningChanged);
            // Removing a delegate that is not subscribed has no effect, so the first
            // initialisation is harmless. The pair leaves exactly one subscription from this node.
            vsgPkg.IsDebuggerRunningChanged += new EventHandler(this.OnVSGPkgIsDebuggerRunningChanged);
        }

        private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                // The connection is opened before the lookup, because the object is fetched again
                // by name rather than taken from m_omoProcObj.
                ConnCtx.UILConn.Open();
                OmoObject omoSproc = ConnCtx.GetStoredProcedure(m_dbObjectName, m_dbObjectOwnerSchema);

                // If the procedure is gone, the user is told. The node is then collapsed, its
                // children are removed and it shows the error icon, so no script is generated.
                if (omoSproc == null || OracleUILHelper.IsObjectDeleted(omoSproc))
                {
                    String fullName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
                    String strMsg = OracleSVCRes.GetString(OracleRESStr.NodeTypeProc) + "@" + ConnCtx.UILConn.Name;

                    DisplayObjecNotExistsMsg(strMsg, fullName);

                    UIVNode.IsExpanded = false;
                    DepopChildren();
                    Icon = OracleRESOENodeIcon.ProcError;

                    return;
                }

                //
                //Generate Create / Alter script and launch generate sql dialog.
                OmoObject[] omosprocs =
                {
                    omoSproc
                };

                // The generate-SQL dialog takes an array of objects, so the single procedure is
                // wrapped in a one-element array.
                OracleUILGenerateSqlDialog dlg = new OracleUILGenerateSqlDialog(ConnCtx.UILConn, omosprocs);

                dlg.Run();
            }
            catch (Exception e)
            {
                // Any failure while opening the connection or running the dialog is only written
                // to the debug log. No message box is shown.
                OracleSVCDbg.WriteLine(e);
            }
        }

        private void OnCmdCreateScript2Project(object source, OracleVSGCmdExecArgs args)
        {
            OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;
            OracleUILDBProjectServices projectServices = vsgPkg.DBProjectServices;
            // Without an open database project there is nowhere to add the script, so the user is
            // told and nothing is generated.
            if (!projectServices.IsDBProjectOpen())
            {
                vsgPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                    OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Critical
                    );
                return;
            }

            try
            {
                string strProjName = projectServices.GetDBProjectName();
                // An empty project name leaves the command with nothing to do and no message.
                if (strProjName != string.Empty)
                {
                    string[] objectNames = { m_dbObjectName };
                    // The script is generated first for this one procedure. The returned
                    // collection is then handed to AddScriptToProject, along with the names and
                    // the connection's TNS alias.
                    ICollection reportGenerated = projectServices.GenerateCreateScriptAsync(ConnCtx, 
                                                                                             objectNames, 
                                                                                             m_dbObjectOwnerSchema,
                                                                                             OracleUILObjectType.StoredProcedure);
                    projectServices.AddScriptToProject(strProjName, 
                                                       reportGenerated, 
                                                       m_dbObjectName, 
                                                       m_dbObjectOwnerSchema, 
                                                       ConnCtx.UILConn.TnsAlias,
                                                       OracleUILObjectType.StoredProcedure);
                }
            }
            catch (Exception e)
            {
                // Any failure during generation or adding is shown to the user with the exception
                // message, and also logged.
                vsgPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), e.Message),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Critical
                );
                OracleSVCDbg.WriteLine(e);
            }
        }

        private void ProgramDebug(OracleVSGDirectDebugMode directDebugMode)
        {
            //
            //The user is prompted to save the currently opened document
            //if it's dirty, before the debugging of the item continues.
            //
            try
            {
                // Only one debug session is started at a time. A running debugger, or a node whose
                // object was cleared, returns quietly.
                if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
                {
                    return;
                }
                if (m_omoProcObj == null)
                {
                    return;
                }
                // A false result stops debugging. Validity is checked again only after the prompt,
                // because saving the open document may have changed the object's status.
                if (OracleUILMethodDoc.PromptForSaveDuringDebug(m_omoProcObj, ConnCtx))
                {
                    //
                    //revalidate before debugging
                    if (!GetCanDebugProgram())
                    {
                        // When the object can no longer be debugged, both debug commands are
                        // disabled so the menu matches the object's state. Each command may be
                        // null on older servers.
                        if (m_cmdOracleStepInto != null)
                        {
                            m_cmdOracleStepInto.Enabled = false;
                        }
                        if (m_vsgRunDebugCmd != null)
                        {
                            m_vsgRunDebugCmd.Enabled = false;
                        }
                        return;
                    }
                    String connectionId = ConnCtx.UILConn.Id;
                    if (m_omoProcObj is StoredProcedure)
                    {
                        // A standalone procedure is debugged as a procedure, using its own schema
                        // and name.
                        OracleUILGlobal.VSGPkg.VSGDebugHost.StartDebuggerForDirDbg(connectionId,
                                                                                    OracleVSGDebugType.ProcedureType,
                                                                                    directDebugMode,
                                                                                    m_omoProcObj.OwnerSchemaName,
                                                                                    m_omoProcObj.Name);
                    }
                    if (m_omoProcObj is PackageMethod)
                    {
                        // A package method is debugged through the package body. Its own schema
                        // and name are passed along with the parent package's schema and name.
                        OracleUILGlobal.VSGPkg.VSGDebugHost.StartDebuggerForDirDbg(connectionId,
                                                                                    OracleVSGDebugType.PackageBodyType,
                                                                                    directDebugMode,
                                                                                    m_omoProcObj.OwnerSchemaName,
                                                                                    m_omoProcObj.Name,
                                                                                    m_omoProcObj.Parent.OwnerSchemaName,
                                                                                    m_omoProcObj.Parent.Name);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from the save prompt or from starting the debugger are only logged.
                OracleSVCDbg.WriteLine(e);
            }

        }

        private void OnCmdOracleStepInto(Object source, OracleVSGCmdExecArgs args)
        {
            // Initialize reloads the object so the deletion check sees current data. When
            // UpdateNodeIfObjectDeleted returns true, the node has already been updated for the
            // missing object and nothing is run.
            m_omoProcObj.Initialize();
            if (OracleUILHelper.UpdateNodeIfObjectDeleted(ConnCtx, m_omoProcObj, this))
            {
                return;
            }
            ProgramDebug(OracleVSGDirectDebugMode.StepInto);
            return;
        }

        /// <summary>
        /// OnCmdRunDebug()
        /// 
        /// Run the procedure under the VS debugger environ with no breakpoints. In
        /// this respect, it is a bit like the 'Run' command.
        /// </summary>
        private void OnCmdRunDebug(Object source, OracleVSGCmdExecArgs args)
        {
            // Same reload-and-check sequence as step-into; only the debug mode passed on differs.
            m_omoProcObj.Initialize();
            if (OracleUILHelper.UpdateNodeIfObjectDeleted(ConnCtx, m_omoProcObj, this))
            {
                return;
            }
            ProgramDebug(OracleVSGDirectDebugMode.RunDebug);

        }

        /// <summary>
        /// Procedure arguments are popped each time the user query for them. 
        /// This is to avoid doing unnecesary work if the user doesn't query for 
        /// nor is interested in procedure arguments. 
        /// </summary>
        protected override void OnPopChildren()
        {
            // Only nodes outside a package node fetch the procedure again by name. Children of a
            // package node use the method object they were built with.
            if (Parent as OracleUILPkgNode == null) 
            {
                //not under a package node

                StoredProcedure omoSproc = ConnCtx.GetStoredProcedure(m_dbObjectName, m_dbObjectOwnerSchema);
                if (omoSproc == null)
                {
                    DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeProc) + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
                    return;
                }
                // Later commands then work on the fresh instance from the connection context
                // rather than the one captured at construction.
                if (omoSproc != m_omoProcObj)
                {
                    m_omoProcObj = omoSproc;
                }

                // A deleted object is reported and marked with the error icon, and it gets no
                // parameter children.
                if (OracleUILHelper.IsObjectDeleted(omoSproc))
                {
                    DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeProc) + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
                    Icon = OracleRESOENodeIcon.ProcError;
                    return;
                }
            }
            
            ArrayList component = new ArrayList();

            if (m_omoProcObj is StoredProcedure)
            {
                // Standalone procedures are initialised before their parameters are read. Package
                // methods use their parameter collection as it stands.
                m_omoProcObj.Initialize();
                //
                //make parameter ordinal
                foreach (Parameter omoParam in ((StoredProcedure)m_omoProcObj).Parameters)
                {
                    // Each parameter node is placed by the parameter's ordinal, converted to int.
                    component.Add(new OracleUILParameterNode(ConnCtx, omoParam, Convert.ToInt32(omoParam.Ordinal), IsSynonymChildNode, false));
                }
            }
            else //it is package method
            {
                foreach (Parameter omoParam in ((PackageMethod)m_omoProcObj).Parameters)
                {
                    component.Add(new OracleUILParameterNode(ConnCtx, omoParam, Convert.ToInt32(omoParam.Ordinal), IsSynonymChildNode, false)); //no whole parent info for packages
                }
            }

            // The whole list is added in one call after it is built.
            AddChildren(component);
        }

        protected override void OnRefreshData(ref bool recurse)
        {
            try
            {
                // Only standalone procedures are reloaded from the database. For package methods
                // this just turns off recursion.
                if (m_omoProcObj is StoredProcedure)
                {
                    //
                    // omoProcObj should be non-null. Initialize it to allow 
                    // refresh idempotence.
                    m_omoProcObj.Initialize();
                    m_omoProcObj.Refresh();
                }
                // Recursion is turned off, so parameter children are not refreshed one by one.
                // They are rebuilt when the node is repopulated.
                recurse = false;
            }
            catch (OmoException e)
            {
                // A deleted object clears the field. This makes OnRefreshNode hand back no node
                // and makes GetCanDebugProgram return false. Other OmoException codes leave the
                // field as it was and are not rethrown.
                if (e.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
                {
                    m_omoProcObj = null;
                    recurse = false;
                }
            }
        }

        protected override bool OnPreDropData()
        {
            // Looks the procedure up again by name, so the prompt sees whether it still exists in
            // the database.
            StoredProcedure omoProc = ConnCtx.GetStoredProcedure(m_dbObjectName, m_dbObjectOwnerSchema);
            return OnObjectDeletedPromptUser(omoProc, SchemaObjectType.ObjectType, false);
        }

        protected override bool OnPreRefresh()
        {
            // Only standalone procedures are checked for deletion before a refresh. Package
            // methods always allow the refresh.
            if (!(m_omoProcObj is PackageMethod))
            {
                StoredProcedure omoProc = ConnCtx.GetStoredProcedure(m_dbObjectName, m_dbObjectOwnerSchema);
                return OnObjectDeletedPromptUser(omoProc, SchemaObjectType.ObjectType, true);
            }
            return true; //nothing to do with package methods!
        }

        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            // The old node stops listening to debugger state before it is replaced. The new node
            // subscribes again when its own command target is initialised.
            OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged -= new EventHandler(this.OnVSGPkgIsDebuggerRunningChanged);
            if (m_omoProcObj == null)
            {
                node = null;
                return;
            }
            // The ordinal passed is 0, so a rebuilt package-method node gets rank OverLoadNumber ×
            // 100. For example, overload 2 gives rank 200.
            node = new OracleUILProcNode(ConnCtx, m_omoProcObj, 0,IsSynonymChildNode); 
        }
        
        /// <summary>
        /// The documentation window for stored procedures and functions is launched and 
        /// kept in relation with the connection instance it is launched with. The 
        /// Plumbing mechanism of the ODT connection tree sets up a way for refreshing
        /// active documentation windows associated with a connection instance that is
        /// refreshed in the tree. 
        /// </summary>
        internal static OracleUILMethodDoc LaunchDocWindow(OmoObject omoProcObj, OracleUILConnCtx connCtx, OracleUILProcNode node, bool bTryUsingPkgBody)
        {
            // The parameter node is passed as null and the window is not opened as immediate. The
            // caller chooses whether to try the package body.
            return OracleUILMethodDoc.LaunchDocWindow(omoProcObj, 
                                                      connCtx,
                                                      null, //parameter node
                                                      bTryUsingPkgBody, //bTriying using PackageBody
                                                      false //as immediate
                                                      );
        }

        private void LaunchRunDialog(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                // The dialog is built on first use from a freshly initialised object and reused on
                // later runs.
                if (m_uilRunDialog == null)
                {
                    m_omoProcObj.Initialize();
                    m_uilRunDialog = new OracleUILRunDialog(m_omoProcObj, ConnCtx.UILConn);
                }
                m_uilRunDialog.Run();
            }
            catch (OracleIntEx e)
            {
                // A user cancel marks the command args as cancelled and is logged. Any other
                // internal exception is thrown on to the caller before the log line is reached.
                if (e.ExType == OracleIntExType.UserCancel)
                    args.Cancel = true;
                else
                    throw e;
                OracleSVCDbg.WriteLine(e);
            }
            catch (Exception e)
            {
                // Any other error is shown in a message box titled with the node's caption.
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    Caption,
                    e.Message,
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.NoIcon);
            }
        }

        //------------------------------------------------------------------------
        private void OnCmdEdit(Object source, OracleVSGCmdExecArgs args)
        {
            // The object is reloaded before the window opens, so the editor shows the current
            // source. Package body lookup is not tried here.
            m_omoProcObj.Initialize();
            LaunchDocWindow(m_omoProcObj,ConnCtx,this,false);
            args.Cancel = true;
        }

        protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args)
        {
            m_omoProcObj.Initialize();
            // A double click passes true, so it tries the package body, unlike the edit command,
            // which passes false.
            OracleUILProcNode.LaunchDocWindow(m_omoProcObj, ConnCtx, this, true);
        }

        protected override void OnDropData(bool justDoTheCleanUp)
        {
            // Only standalone procedures are dropped through this node. For a package method
            // nothing is done.
            if (m_omoProcObj is StoredProcedure)
            {
                // With justDoTheCleanUp set, the object was already dropped elsewhere. Only the
                // cached collection and this node are cleaned up, and no SQL is run.
                if (!justDoTheCleanUp)
                {
                    m_omoProcObj.Initialize();
                    // The drop SQL is written to the output window before the drop runs. If Drop
                    // throws, the cache and tree cleanup below does not happen.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(((StoredProcedure)m_omoProcObj).GetDropSQL(OracleUILConn.AppendSchemaName));
                    ((FunctionProcedureBase)((StoredProcedure)m_omoProcObj)).Drop(OracleUILConn.AppendSchemaName);
                }
                StoredProcedureCollection omoProcs = ConnCtx.GetStoredProcedures();
                if (omoProcs != null)
                {
                    // The object is removed from the connection's cached procedure list, so later
                    // name lookups do not find it.
                    omoProcs.Remove(m_omoProcObj);
                }
                if (justDoTheCleanUp)
                {
                    try
                    {
                        // Refreshing an object that is already dropped may fail. The failure is
                        // ignored because the node is being removed anyway.
                        m_omoProcObj.Refresh();
                    }
                    catch
                    {
                        //ignore
                    }
                }
                // The field is cleared and the debugger subscription is removed before the node
                // leaves its parent. This stops a later debugger-state event from touching a
                // dropped node.
                m_omoProcObj = null;
                OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged -= new EventHandler(this.OnVSGPkgIsDebuggerRunningChanged);
                m_parent.RemChild(this);
            }
        }

        /// <summary>
        /// Update the icon node and its cmds status.
        /// </summary>
        internal override void UpdateNodeInfo(bool bResult)
        {
            // False means the object failed validation: it gets the error icon and Run is
            // disabled. True restores the normal icon and enables Run. The Icon getter may still
            // show a debug variant.
            if (bResult == false)
            {
                if (m_omoProcObj is StoredProcedure)
                {
                    Icon = OracleRESOENodeIcon.ProcError;
                }
                else
                {
                    Icon = OracleRESOENodeIcon.PkgProcedureError;
                }
                
                // CmdTarget is null until the commands exist. BeginUpdate and EndUpdate bracket
                // the change so the command state is updated as one batch.
                if (CmdTarget != null)
                {
                    CmdTarget.BeginUpdate();
                    m_vsgRunCmd.Enabled = false;
                    CmdTarget.EndUpdate();
                }
            }
            else
            {
                if (m_omoProcObj is StoredProcedure)
                {
                    Icon = OracleRESOENodeIcon.Proc;
                }
                else
                {
                    Icon = OracleRESOENodeIcon.PkgProcedure;
                }
                if (CmdTarget != null)
                {
                    CmdTarget.BeginUpdate();
                    m_vsgRunCmd.Enabled = true;
                    CmdTarget.EndUpdate();
                }
            }
        }

        //------------------------------------------------------------------------
        private void OnCmdCompileAndCompileDebug(Object source, OracleVSGCmdExecArgs args, bool compileDebug)
        {
            // Compile and compile-for-debug share one path. Only the flag differs, and no document
            // is passed.
            OracleUILMethodDoc.OnCompileDebug(ConnCtx, m_omoProcObj, compileDebug, null);
        }

        private void OnCmdRun(Object source, OracleVSGCmdExecArgs args)
        {
            // The object is reloaded and checked for deletion before the run dialog opens.
            m_omoProcObj.Initialize();
            if (OracleUILHelper.UpdateNodeIfObjectDeleted(ConnCtx, m_omoProcObj, this))
            {
                return;
            }
            LaunchRunDialog(source, args);
        }

        private void OnCmdEditPkgMethodSpec(object source, OracleVSGCmdExecArgs args)
        {
            // Opens the package method's source without trying the package body.
            LaunchDocWindow(m_omoProcObj, ConnCtx, this, false);
            args.Cancel = true;
        }

        private void OnCmdEditPkgMethodBody(object source, OracleVSGCmdExecArgs args)
        {
            // Same as the spec edit, but it tries the package body first.
            LaunchDocWindow(m_omoProcObj, ConnCtx, this, true);
            args.Cancel = true;
        }

        //------------------------------------------------------------------------
        protected override void OnPopProperties()
        {
            // Base properties come from the wrapped object. The rest depend on whether it is a
            // procedure or a package method.
            base.OnPopProperties(m_omoProcObj);
            if (m_omoProcObj is StoredProcedure)
            {
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameNumberOfArgs, ((FunctionProcedureBase)((StoredProcedure)m_omoProcObj)).ParameterCount, 
                                                             OracleRESStr.PropDescNumberOfArgs, OracleRESStr.PropCatMisc));
                String sCreateDateTm = String.Empty;
                String sModifyDateTm = String.Empty;
                // Dates are filled only for objects in the database. Otherwise both properties
                // show an empty string.
                if (m_omoProcObj.State == ObjectState.InDatabase) //only provide valid info
                {
                    sCreateDateTm = ((m_omoProcObj as StoredProcedure)).OracleCreateDateTime;
                    sModifyDateTm = ((m_omoProcObj as StoredProcedure)).OracleModifyDateTime;
                }
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeCreated, sCreateDateTm, 
                                                             OracleRESStr.PropDescTimeCreated, OracleRESStr.PropCatMisc));
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeEdited, sModifyDateTm, 
                                                             OracleRESStr.PropDescTimeEdited, OracleRESStr.PropCatMisc));

                // The debug-compiled flag is shown only on 9iR1 or later servers, matching the
                // version check in the Icon getter.
                if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1)
                {
                    Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameDebug, ((m_omoProcObj as StoredProcedure)).IsCompiledWithDebug,
                                                                 OracleRESStr.PropDescDebug, OracleRESStr.PropCatMisc));
                }
            }
            else if (m_omoProcObj is PackageMethod)
            {
                // For package methods, only the argument count is shown, taken from the parameter
                // collection.
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameNumberOfArgs, ((PackageMethod)m_omoProcObj).Parameters.Count, 
                                                             OracleRESStr.PropDescNumberOfArgs, OracleRESStr.PropCatMisc));
            }
        }

        internal static void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer, OracleUILConnCtx connCtx, OmoObject omoProcObj)
        {
            string procName = omoProcObj.Name;
            string pName, pSchema;
            // For a package method, the schema comes from the parent package and the package name
            // is passed on. A standalone procedure passes a null package name and its own schema.
            if (omoProcObj is PackageMethod)
            {
                pName = omoProcObj.Parent.Name;
                pSchema = omoProcObj.Parent.OwnerSchemaName;
            }
            else
            {
                pName = null;
                pSchema = omoProcObj.OwnerSchemaName;
            }

            // No synonym names are passed, so the overload below falls back to the real names.
            PopDragAndDrop(dragDropContainer, connCtx, procName, pSchema, pName, null, null, null);
        }
        internal static void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer, OracleUILConnCtx connCtx,
            string procName, string procSchema, string pkgName,
            string synProcName, string synProcSchema, string synPkgName)
        {
            // The real names are used only when all three synonym names are null. If any one is
            // given, all three are taken as passed.
            if (synProcName == null && synProcSchema == null && synPkgName == null)
            {
                synProcName = procName;
                synProcSchema = procSchema;
                synPkgName = pkgName;
            }
            string fullNameused, fullName;
            // Without a package, the identifier is schema plus procedure. With one, it is schema,
            // package and procedure. Both are formatted against the connection's default schema.
            if (synPkgName == null)
            {
                fullNameused = OracleUIVHelper.FormatIdentifier(synProcSchema, synProcName, null, null, connCtx.UILConn.DefaultSchemaName);
                fullName = OracleUIVHelper.FormatIdentifier(synProcSchema, synProcName);
            }
            else
            {
                fullNameused = OracleUIVHelper.FormatIdentifier(synProcSchema, synPkgName, synProcName, null, connCtx.UILConn.DefaultSchemaName);
                fullName = OracleUIVHelper.FormatIdentifier(synProcSchema, synPkgName, synProcName, null, null);
            }

            // The drag-and-drop component carries the connection id, the stored-procedure object
            // type, the formatted name and the procedure name. Package methods use the same object
            // type.
            OracleUILDragDropDataWizComp d2 = new OracleUILDragDropDataWizComp(connCtx.UILConn.Id, (int)OracleUILObjectType.StoredProcedure, fullNameused, synProcName);
            dragDropContainer.AddObject(d2);
        }

        internal override void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer)
        {
            PopDragAndDrop(dragDropContainer, this.ConnCtx, m_omoProcObj);
        }

        private void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e)
        {
            // The sender is expected to be the package that raised the event. Its current flag
            // drives every update below.
            OracleVSGPkg pkg = sender as OracleVSGPkg;

            bool isDebuggerRunning = pkg.IsDebuggerRunning;
            if (m_vsgCompileCmd != null)
            {
                // Compile, compile-debug and run simply follow the debugger flag. Each field may
                // be null if that command was never created.
                m_vsgCompileCmd.Enabled = !isDebuggerRunning;
            }
            if (m_vsgCompileDebugCmd != null)
            {
                m_vsgCompileDebugCmd.Enabled = !isDebuggerRunning;
            }
            if (m_vsgRunCmd != null)
            {
                m_vsgRunCmd.Enabled = !isDebuggerRunning;
            }
            if (m_vsgRunDebugCmd != null)
            {
                // The debug commands use the full debuggability check, so an invalid object stays
                // disabled even after the debugger stops.
                m_vsgRunDebugCmd.Enabled =  GetCanDebugProgram();
            }
            if (m_cmdOracleStepInto != null)
            {
                m_cmdOracleStepInto.Enabled = GetCanDebugProgram();
            }
        }
        private bool GetCanDebugProgram()
        {
            // The checks run in order: a running debugger, a cleared object, then the object's
            // validity.
            if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
            {
                return false;
            }
            if (m_omoProcObj == null)
            {
                return false;

            }
            // A standalone procedure can be debugged unless its status is Invalid.
            if ((m_omoProcObj is StoredProcedure)
                && (((StoredProcedure)m_omoProcObj).Status == Status.Invalid))
            {
                return false;
            }
            else if (m_omoProcObj is PackageMethod)
            {
                //
                //package methods will be debuggable if they belong to a valid package with a valid body
                //
                Package omoPkg = (Package)m_omoProcObj.Parent;
                // A package method needs its package to have a body, with both the body and the
                // specification valid. For example, a package with a valid spec but no body
                // returns false.
                if (omoPkg.Body == null || omoPkg.Body.Status==Status.Invalid ||omoPkg.Status == Status.Invalid )
                {
                    return false;
                }

            }
            return true;
        }
        private void OnCmdCompile(object source, OracleVSGCmdExecArgs args)
        {
            OnCmdCompileAndCompileDebug(source, args, false);
        }

        private void OnCmdCompileDebug(object source, OracleVSGCmdExecArgs args)
        {
            OnCmdCompileAndCompileDebug(source, args, true);
        }
        public override OracleUILRunDialog RunDialog
        {
            get
            {
                return m_uilRunDialog;
            }
            set
            {
                // A null assignment is ignored, so the cached dialog is never cleared through this
                // setter.
                if (value != null)
                {
                    m_uilRunDialog = value;
                }
            }
        }

        public override OracleRESOENodeIcon Icon
        {
            get
            {
                if (m_omoProcObj is StoredProcedure)
                {
                    // The debug variants apply only on 9iR1 or later servers, and only to
                    // procedures compiled with debug. Other stored icons, such as the CLR ones,
                    // are returned unchanged.
                    if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1)
                    {
                        if (((StoredProcedure)m_omoProcObj).IsCompiledWithDebug)
                        {
                            switch (m_icon)
                            {
                                case OracleRESOENodeIcon.Proc:
                                    return OracleRESOENodeIcon.ProcDebug;
                                case OracleRESOENodeIcon.ProcError:
                                    return OracleRESOENodeIcon.ProcDebugError;
                                default:
                                    return m_icon;
                            }
                        }
                    }
                }
                else if (m_omoProcObj is PackageMethod)
                {
                    Package omoParentPackageObj = ((PackageMethod)m_omoProcObj).Parent as Package;
                    bool bIsPackageBodyCompiledWithDebug = false;
                    
                    if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1)
                    {
                        // For a package method, the parent package's body decides the debug
                        // variant. A package without a body counts as not compiled with debug.
                        bIsPackageBodyCompiledWithDebug = omoParentPackageObj.Body!=null?omoParentPackageObj.Body.IsCompiledWithDebug:false;
                    }
                    if (bIsPackageBodyCompiledWithDebug)
                    {
                        switch (m_icon)
                        {
                            case OracleRESOENodeIcon.PkgProcedure:
                                return OracleRESOENodeIcon.PkgProcedureDebug;
                            case OracleRESOENodeIcon.PkgProcedureError:
                                return OracleRESOENodeIcon.PkgProcedureDebugError;
                            default:
                                return m_icon;
                        }
                    }
                }
                return m_icon;
            }
            set
            {
                // The base icon is stored and listeners are notified. The getter then maps it to a
                // debug variant where one applies.
                m_icon = value;
                FireIconChangedEvent();
            }
        }

        /// <summary>
        /// Override to add keyword for F1 help link.
        /// </summary>
        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            // Anything that is not a StoredProcedure gets the package-procedures help keyword.
            helpKeywords.Add(m_omoProcObj is StoredProcedure ?
                             "Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure_Node" :
                             "Oracle.ODT.VSDevTools.ServerExplorer.Package_Specification_Procedures_Node");
        }
    }
}
