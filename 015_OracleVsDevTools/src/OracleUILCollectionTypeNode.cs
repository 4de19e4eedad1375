/*
 * Models one varray or nested table type as a node in the database explorer tree, backed by an
 * Oracle.Management.Omo CollectionType object. The constructor derives the caption, sort rank,
 * icon, context menu and leaf state from that object, and OnInitCmdTarget registers the commands
 * whose handlers compile, script, edit, generate classes or project scripts and grant privileges.
 * The field m_omoCollType is the shared state: refresh, populate and drop replace it or set it to
 * null, and OnRefreshNode builds no replacement node once it is null. When the element type is
 * user-defined, OnPopChildren adds a single inline child node for that element type.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /////////////////////////////////////////////////////////////////////////////
    // class CollectionTypeNode

    internal sealed class OracleUILCollectionTypeNode : OracleUILTypedNodeBase
    {
        // methods/properties for supporting unique ids
        internal static ArrayList GetPath(string name, string ownerSchema, OracleUILConnCtx connCtx)
        {
            // The node path is the UDT category path for the owner schema with this object's id
            // appended, so each owner/name pair gets its own path.
            ArrayList path = OracleUILUDTCatNode.GetPath(connCtx, ownerSchema);
            path.Add(GetId(name, ownerSchema));
            return path;
        }
        internal static string GetId(string name, string ownerSchema)
        {
            return TypeId + ownerSchema + "." + name;
        }
        internal const string TypeId = "CollType@";

        // methods/properties for supporting unique UIC path
        internal static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchema)
        {
            // This overload takes no object name and appends only the bare prefix, so the last
            // path element is the same for every collection type under one owner schema.
            ArrayList path = OracleUILUDTCatNode.GetPath(connCtx, ownerSchema);
            path.Add(GetId());
            return path;
        }
        internal static string GetId()
        {
            return TypeId;
        }

        // instance vars
        private Oracle.Management.Omo.CollectionType m_omoCollType;
        /// <summary>
        /// The compile command is kept in a field so the debugger-state handler can enable or
        /// disable it after initialization.
        /// </summary>
        private OracleVSGCmd m_vsgCompileCmd;
        private OracleVSGCmd m_vsgCompileDebugCmd;
        /// <summary>
        /// True when the node was created as the element of another type node, as OnPopChildren
        /// does; it hides the commands and selects the inline help keyword.
        /// </summary>
        private bool m_isInlineUDT;

        // public methods

        internal OracleUILCollectionTypeNode(OracleUILConnCtx connCtx,
            Oracle.Management.Omo.CollectionType collType, bool isSynonymChildNode,
            bool isInlineUDT)
            : base(connCtx, isSynonymChildNode)
        {
            m_isInlineUDT = isInlineUDT;
            m_omoCollType = collType;
            // Owner and name are copied out of the OMO object because later refresh, populate and
            // script steps look the object up again by these two strings.
            m_dbObjectOwnerSchema = m_omoCollType.OwnerSchemaName;
            m_dbObjectName = m_omoCollType.Name;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.CollectionType;
            string caption = m_dbObjectOwnerSchema + "." + m_dbObjectName;
            m_id = GetId(m_dbObjectName, m_dbObjectOwnerSchema);
            // Objects in the connection's own schema show their bare name and rank 0, while others
            // show an owner-qualified caption and rank 1; for example, owner "HR" under connection
            // schema "SCOTT" gives "HR.NUMS".
            if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
            {
                m_caption = m_dbObjectName;
                m_rank = 0;
            }
            else
            {
                m_caption = caption;
                m_rank = 1;
            }
            // An object whose status is Invalid starts with the error icon; UpdateNodeInfo and the
            // populate and script paths can switch it later.
            if (collType.Status == Oracle.Management.Omo.Status.Invalid)
            {
                m_icon = OracleRESOENodeIcon.CollectionTypeError;
            }
            else
            {
                m_icon = OracleRESOENodeIcon.CollectionType;
            }
            m_canForceDrop = false;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_typeName = g_strTypeName;
            // Synonym children and inline nodes use a different context-menu id from ordinary
            // collection nodes.
            if (IsSynonymChildNode || m_isInlineUDT)
            {
                m_ctxMenuId = 0x1002;
            }
            else
            {
                m_ctxMenuId = 0x105D;
            }
            // Only a user-defined element type makes the node expandable, matching OnPopChildren,
            // which adds a child only in that case.
            if (collType.ElementType.OracleType == DataBaseType.USERDEFINEDTYPE) 
            {
                IsLeaf = false;
            }
            else
            {
                IsLeaf = true;
            }
        }

        public override bool DoActionOnDoubleClick
        {
            get { return true; }
        }

        // public property
        internal Oracle.Management.Omo.CollectionType OmoObject
        {
            get { return m_omoCollType; }
            set { m_omoCollType = value; }
        }

        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            // Inline nodes share one help keyword; otherwise the keyword depends on whether the
            // collection is a varray or a nested table.
            helpKeywords.Add(m_isInlineUDT ? "Oracle.ODT.VSDevTools.ServerExplorer.Inline_UDT_Nodes" :
                (m_omoCollType.CollectionsType == CollType.Varray ? "Oracle.ODT.VSDevTools.ServerExplorer.Udt.VARRAY_Node" : "Oracle.ODT.VSDevTools.ServerExplorer.Udt.Nested_Table_Node"));
        }

        // override implementations
        protected override void OnInitCmdTarget()
        {
            OracleVSGPkg pkg = OracleUILGlobal.VSGPkg;
            // The debugger state is read once here to set the initial enabled state of Compile;
            // the handler subscribed at the end keeps it current afterwards.
            bool isDebuggerRunning = pkg.IsDebuggerRunning;

            base.OnInitCmdTarget();
            OracleVSGCmd cmd = null;
            ArrayList cmds = new ArrayList();

            // Drop
            if (!IsSynonymChildNode)
            {
                // Drop is registered only for nodes that are not synonym children.
                cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (uint)VSConstants.VSStd97CmdID.Delete);
                cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDrop);
                cmds.Add(cmd);
            }

            // compile and compile debug
            // for inline udt we need to disable and then hide the following cmds
            m_vsgCompileCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 35u);
            // Compile starts disabled whenever a debug session is already running.
            m_vsgCompileCmd.Enabled = !isDebuggerRunning;
            m_vsgCompileCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCompile);
            cmds.Add(m_vsgCompileCmd);

            //
            // Create script
            //
            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 62u);
            cmd.Enabled = true;
            cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCreateScript);
            cmds.Add(cmd);

            // Edit type
            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 3u);
            cmd.Enabled = true;
            cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdEditType);
            cmds.Add(cmd);

            // generate script project
            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 87u);
            cmd.Enabled = true;
            cmd.Execed += new OracleVSGCmdExecHandler(this.OnGenerateScriptProject);
            cmds.Add(cmd);

            // generate custom class
            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 78u);
            cmd.Enabled = true;
            cmd.Execed += new OracleVSGCmdExecHandler(this.OnGenerateCustomClass);
            cmds.Add(cmd);

            // Add Privileges
            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 76u);
            cmd.Enabled = true;
            cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdPrivileges);
            cmds.Add(cmd);

            // Compile is also in the cmds list, so for inline nodes the loop hides every
            // registered command, and Compile is disabled as well.
            if (m_isInlineUDT)
            {
                m_vsgCompileCmd.Hidden = true;
                m_vsgCompileCmd.Enabled = false;
                foreach (OracleVSGCmd cmd2 in cmds)
                {
                    cmd2.Hidden = true;
                }
            }
            // The subscription lets OnVSGPkgIsDebuggerRunningChanged toggle Compile whenever the
            // debugger starts or stops.
            pkg.IsDebuggerRunningChanged +=
                new EventHandler(this.OnVSGPkgIsDebuggerRunningChanged);
        }

        protected override void OnRefreshData(ref bool recurse)
        {
            try
            {
                // The object is fetched again by its stored name and owner, then reloaded; recurse
                // is cleared on success.
                m_omoCollType = ConnCtx.GetCollectionType(m_dbObjectName, m_dbObjectOwnerSchema);
                m_omoCollType.Initialize();
                m_omoCollType.Refresh();
                recurse = false;
            }
            catch (OmoException exc)
            {
                // A deleted object sets the field to null, so OnRefreshNode then yields no node.
                // Any other OmoException is swallowed and leaves both the field and recurse
                // unchanged.
                if (exc.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
                {
                    m_omoCollType = null;
                    recurse = false;
                }
            }
        }

        protected override bool OnPreDropData()
        {
            // This looks the object up by the OMO object's own name and owner, so it needs
            // m_omoCollType to be non-null; OnPreRefresh uses the stored strings and passes true
            // instead.
            return OnObjectDeletedPromptUser(
                ConnCtx.GetCollectionType(
                m_omoCollType.Name, m_omoCollType.OwnerSchemaName),
                SchemaObjectType.ObjectType, false);
        }

        protected override bool OnPreRefresh()
        {
            return OnObjectDeletedPromptUser(
                ConnCtx.GetCollectionType(m_dbObjectName, m_dbObjectOwnerSchema),
                SchemaObjectType.ObjectType, true);
        }

        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            // A null object means the refresh found it deleted, so the node gets no replacement.
            if (m_omoCollType == null)
            {
                node = null;
                return;
            }
            // The replacement node is built from the freshly loaded object and keeps the same
            // synonym and inline flags.
            node = new OracleUILCollectionTypeNode(ConnCtx, m_omoCollType,
                IsSynonymChildNode, m_isInlineUDT);
        }

        protected override void OnPopChildren()
        {
            Oracle.Management.Omo.CollectionType n =
                ConnCtx.GetCollectionType(m_dbObjectName, m_dbObjectOwnerSchema);
            // The parent label combines a resource string, "@" and the connection name; it is used
            // only in the not-exists message.
            string parentName = OracleSVCRes.GetString(
                OracleRESStr.NodeTypePkg) +
                "@" + ConnCtx.UILConn.Name;
            string objName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
            if (n == null)
            {
                DisplayObjecNotExistsMsg(parentName, objName);
            }
            else
            {
                n.Initialize();
                // The newly fetched instance replaces the cached one so later commands work on
                // current data.
                if (n != m_omoCollType)
                {
                    m_omoCollType = n;
                }
                if (!OracleUILHelper.IsObjectDeleted(n))
                {
                    try
                    {
                        //
                        // Child Node 
                        //
                        if (m_omoCollType.ElementType.OracleType ==
                            DataBaseType.USERDEFINEDTYPE && !(Parent is OracleUILCollectionTypeNode))
                        {
                            // Since this is a table of some udt,
                            // we need to recurse into the udt
                            // It could be an object type or a collection type (which is itself)
                            Oracle.Management.Omo.ObjectType type = ConnCtx.GetObjectType(
                                m_omoCollType.ElementType.UserDefinedType,
                                m_omoCollType.ElementType.TypeSchema);
                            // The element is looked up as an object type first; it is tried as a
                            // collection type only when no object type with that name and schema
                            // is found.
                            if (type != null)
                            {
                                AddChild(new OracleUILObjectTypeNode(
                                    ConnCtx, type, IsSynonymChildNode, true));
                            }
                            else
                            {
                                Oracle.Management.Omo.CollectionType coll =
                                    ConnCtx.GetCollectionType(
                                    m_omoCollType.ElementType.UserDefinedType,
                                    m_omoCollType.ElementType.TypeSchema);
                                if (coll != null)
                                {
                                    AddChild(
                                        new OracleUILCollectionTypeNode(ConnCtx,
                                        coll, IsSynonymChildNode, true));
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures while adding the child are written to debug output only, so the
                        // node simply shows no child.
                        OracleSVCDbg.WriteLine(e);
                    }
                }
                else
                {
                    DisplayObjecNotExistsMsg(parentName, objName);
                    // An object that the lookup found but that has since been deleted gets the
                    // error icon after the message is shown.
                    Icon = OracleRESOENodeIcon.CollectionTypeError;
                }
            }
        }

        internal override void UpdateNodeInfo(bool bResult)
        {
            // A false result switches to the error icon; the Icon setter raises the change event
            // so the view redraws.
            if (!bResult)
            {
                Icon = OracleRESOENodeIcon.CollectionTypeError;
            }
            else
            {
                Icon = OracleRESOENodeIcon.CollectionType;
            }
        }

        protected override void OnDropData(bool justDoTheCleanUp)
        {
            // A real drop first echoes the drop SQL to the output window and then runs it. The
            // cleanup-only path just refreshes the object and ignores any error.
            if (!justDoTheCleanUp)
            {
                m_omoCollType.Initialize();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                    m_omoCollType.GetDropSQL(OracleUILConn.AppendSchemaName));
                m_omoCollType.Drop(OracleUILConn.AppendSchemaName);
            }
            if (justDoTheCleanUp)
            {
                //
                // refresh parent (the udt cat node).
                //
                try
                {
                    m_omoCollType.Refresh();
                }
                catch { }
            }
            // Both paths clear the object and detach the node from its parent, so the node must
            // not be used after this.
            m_omoCollType = null;
            m_parent.RemChild(this);
        }

        private void OnCmdCompileAndCompileDebug(object source, OracleVSGCmdExecArgs args,
            bool compileDebug)
        {
            // OnCmdCompile routes here with compileDebug false, and the same flag goes on to
            // OracleUILMethodDoc.OnCompileDebug.
            OracleUILMethodDoc.OnCompileDebug(ConnCtx, m_omoCollType, compileDebug, null);
        }

        private void OnCmdCompile(object source, OracleVSGCmdExecArgs args)
        {
            OnCmdCompileAndCompileDebug(source, args, false);
        }

        protected override void OnPopProperties()
        {
            // The base class fills the shared properties using the element type as the data type,
            // and the next two lines relabel that property as a column data type.
            base.OnPopProperties(m_omoCollType, m_omoCollType.ElementType);

            PropertyDataType.SetDisplayName(OracleRESStr.PropNameColumnDataType);
            PropertyDataType.SetDescription(OracleRESStr.PropDescColumnDataType);
            string timeCreated = string.Empty;
            string timeModified = string.Empty;
            m_omoCollType.Initialize();
            // Creation and modification times are filled only for objects that exist in the
            // database; otherwise both properties show empty strings.
            if (m_omoCollType.State == ObjectState.InDatabase)
            {
                timeCreated = m_omoCollType.OracleCreateDateTime;
                timeModified = m_omoCollType.OracleModifyDateTime;
            }
            Properties.AddProperty(new OracleUILProperty(
                OracleRESStr.PropNameTimeCreated,
                timeCreated,
                OracleRESStr.PropDescTimeCreated,
                OracleRESStr.PropCatMisc));
            Properties.AddProperty(new OracleUILProperty(
                OracleRESStr.PropNameTimeEdited,
                timeModified,
                OracleRESStr.PropDescTimeEdited,
                OracleRESStr.PropCatMisc));
            Properties.AddProperty(new OracleUILProperty(
                OracleRESStr.PropNameCollectionType,
                m_omoCollType.CollectionsType,
                OracleRESStr.PropDescCollectionType,
                OracleRESStr.PropCatMisc));
            // The varray limit property is added only when the upper-cased enum name is "VARRAY",
            // so nested tables never show a bound.
            if (m_omoCollType.CollectionsType.ToString().ToUpper().Equals("VARRAY"))
            {
                Properties.AddProperty(new OracleUILProperty(
                    OracleRESStr.PropNameVArrayLimit,
                    m_omoCollType.VArrayBound,
                    OracleRESStr.PropDescVArrayLimit,
                    OracleRESStr.PropCatMisc));
            }
        }

        protected override void OnUIVNodeDoubleClicked(
            Object source, OracleUIVNodeEventArgs args)
        {
            LaunchDocWindow(m_omoCollType, ConnCtx, this);
        }

        private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                // The connection is opened and the object fetched again before scripting. If the
                // object is missing or deleted, the node collapses, drops its children and shows
                // the error icon, and no dialog opens.
                ConnCtx.UILConn.Open();
                Oracle.Management.Omo.CollectionType n =
                    ConnCtx.GetCollectionType(m_dbObjectName, m_dbObjectOwnerSchema);
                if (n == null || OracleUILHelper.IsObjectDeleted(n))
                {
                    string objName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
                    string parentName = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg) +
                        "@" + ConnCtx.UILConn.Name;
                    DisplayObjecNotExistsMsg(parentName, objName);
                    UIVNode.IsExpanded = false;
                    DepopChildren();
                    Icon = OracleRESOENodeIcon.CollectionTypeError;
                    return;
                }
                // The script dialog receives a one-element array holding the freshly fetched
                // object, not the cached one.
                new OracleUILGenerateSqlDialog(
                    ConnCtx.UILConn,
                    new Oracle.Management.Omo.OmoObject[] { n }).Run();
            }
            catch (Exception exc)
            {
                OracleSVCDbg.WriteLine(exc);
            }
        }

        public override OracleRESOENodeIcon Icon
        {
            get
            {
                return m_icon;
            }
            set
            {
                m_icon = value;
                // The constructor sets m_icon directly without an event; assigning through this
                // setter also raises the icon-changed notification.
                FireIconChangedEvent();
            }
        }

        private void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e)
        {
            // The sender is cast to the package to read the new state, and each compile command
            // that exists is enabled only while no debugger runs.
            bool isDebuggerRunning = (sender as OracleVSGPkg).IsDebuggerRunning;

            if (m_vsgCompileCmd != null)
            {
                m_vsgCompileCmd.Enabled = !isDebuggerRunning;
            }
            if (m_vsgCompileDebugCmd != null)
            {
                m_vsgCompileDebugCmd.Enabled = !isDebuggerRunning;
            }
        }

        private void OnCmdEditType(object sender, OracleVSGCmdExecArgs args)
        {
            LaunchDocWindow(m_omoCollType, ConnCtx, this);
            // Setting Cancel stops further handlers from acting on the Edit command after the
            // document window opens.
            args.Cancel = true; // nobody else should be handling this event
        }

        internal static OracleUILMethodDoc LaunchDocWindow(Oracle.Management.Omo.CollectionType
            omoCollType, OracleUILConnCtx connCtx,
            OracleUILCollectionTypeNode node)
        {
            // Both the double-click path and the Edit command go through this helper, which passes
            // false for both trailing flags.
            return OracleUILMethodDoc.LaunchDocWindow(omoCollType, connCtx, node, false, false);
        }

        // method to support generate custom class

        private void OnGenerateCustomClass(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILClassGenWizard classGenWizard = new OracleUILClassGenWizard(
                m_omoCollType, ConnCtx);
            classGenWizard.Run();
        }

        /// <summary>
        /// Method to add node to open database project
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="args">Event Args</param>
        private void OnGenerateScriptProject(object sender, OracleVSGCmdExecArgs args)
        {
            OracleVSGPkg dte = OracleUILGlobal.VSGPkg;
            OracleUILDBProjectServices dbProject = dte.DBProjectServices;
            // Without an open database project, a critical message box is shown and nothing is
            // generated.
            if (!dbProject.IsDBProjectOpen())
            {
                dte.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                    OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
                    0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                return;
            }

            try
            {
                string projectName = dbProject.GetDBProjectName();
                // An empty project name skips generation silently.
                if (projectName != string.Empty)
                {
                    string[] name = new string[] 
                        { m_dbObjectName };
                    // Nested tables map to NestedTable, and every other collection kind maps to
                    // Varray.
                    OracleUILObjectType objType =
                        (m_omoCollType.CollectionsType == Oracle.Management.Omo.CollType.NestedTable) ?
                        OracleUILObjectType.NestedTable :OracleUILObjectType.Varray;

                    // The create script is generated for this single object name and then added to
                    // the project, together with the connection's TNS alias.
                    ICollection scriptContent = dbProject.GenerateCreateScriptAsync(
                        ConnCtx, name, m_dbObjectOwnerSchema, objType);
                    dbProject.AddScriptToProject(projectName,
                        scriptContent, m_dbObjectName, m_dbObjectOwnerSchema,
                        ConnCtx.UILConn.TnsAlias,
                        objType);
                }
            }
            catch (Exception exc)
            {
                OracleSVCDbg.WriteLine(exc);
            }
        }

        /// <summary>
        /// The type name is resolved from resources once, when the class is initialized, and every
        /// node copies it into m_typeName in its constructor.
        /// </summary>
        private static string g_strTypeName = OracleSVCRes.GetString(
            OracleRESStr.NodeTypeCollectionType);
    }
}
