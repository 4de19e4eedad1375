/*
 * Shows one database object type as an explorer tree node backed by a cached Omo ObjectType. The
 * constructor sets the node id, caption, icon and context menu from that object. OnInitCmdTarget
 * and UpdateContextMenu attach the command handlers and hide most of them for inline types.
 * Refresh runs OnPreRefresh, then OnRefreshData, which reloads from ConnCtx and clears the cache
 * when the type was deleted, then OnRefreshNode, which builds a replacement node or null.
 * OnPopChildren adds the body node, the non-inherited methods and the attributes. m_omoObjType is
 * shared by every handler and becomes null after a drop or a detected deletion.
 */
using System;
using System.Collections;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.VSHelp;
using Microsoft.Win32;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    internal sealed class OracleUILObjectTypeNode : OracleUILConnChildNodeBase
    {
        internal const string TypeId = "ObjType@";
        /// <summary>
        /// Cached Omo object for this type. OnRefreshData and OnPopChildren replace it, and a drop
        /// or a deletion found during refresh sets it to null.
        /// </summary>
        private ObjectType m_omoObjType;
        /// <summary>
        /// The compile commands are kept in fields so the debugger-state handler can enable or
        /// disable them later; the compile-debug one stays null when the database version is below
        /// Ora9iR2.
        /// </summary>
        private OracleVSGCmd m_vsgCompileCmd = null;
        private OracleVSGCmd m_vsgCompileDebugCmd = null;

        /// <summary>
        /// Returns the OracleUILUDTCatNode path for the owner schema with this type's qualified id
        /// appended; the list returned by that call is extended in place.
        /// </summary>
        internal static ArrayList GetPath(string name, string ownerSchema, OracleUILConnCtx connCtx)
        {
            ArrayList path = OracleUILUDTCatNode.GetPath(connCtx, ownerSchema);
            path.Add(GetId(name, ownerSchema));

            return path;
        }

        internal static string GetId(string name, string ownerSchema)
        {
            return TypeId + ownerSchema + "." + name;
        }

        /// <summary>
        /// Overload without a type name: it appends the bare prefix id instead of a qualified one.
        /// </summary>
        internal static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchema)
        {
            ArrayList path = OracleUILUDTCatNode.GetPath(connCtx, ownerSchema);
            path.Add(GetId());
            return path;
        }

        internal static string GetId()
        {
            return TypeId;
        }

        /// <summary>
        /// Inline flag, passed on to every child node and to replacement nodes. It hides the
        /// compile and body commands, selects the default context menu and picks the inline help
        /// keyword.
        /// </summary>
        private bool m_isInlineUDT = false;

        internal OracleUILObjectTypeNode(
            OracleUILConnCtx connCtx,
            ObjectType objType,
            bool isSynonymChildNode,
            bool isInlineUDT)
            : base(connCtx, isSynonymChildNode)
        {
            m_canForceDrop = false;

            m_isInlineUDT = isInlineUDT;
            m_omoObjType = objType;
            m_dbObjectOwnerSchema = m_omoObjType.OwnerSchemaName;
            m_dbObjectName = m_omoObjType.Name;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.ObjectType;

            // Owner-qualified name, used as the caption only when the type belongs to a schema
            // other than the connection's.
            string qualifiedObjName = this.m_dbObjectOwnerSchema + "." + this.m_dbObjectName;

            m_id = GetId(m_dbObjectName, m_dbObjectOwnerSchema);

            // Example: with connection schema HR, type HR.ADDR_T gets caption ADDR_T and rank 0,
            // and type SCOTT.ADDR_T gets caption SCOTT.ADDR_T and rank 1. The test is an exact,
            // case-sensitive string comparison.
            if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
            {
                m_caption = m_dbObjectName;
                m_rank = 0;
            }
            else
            {
                m_caption = qualifiedObjName;
                m_rank = 1;
            }

            // Only the base icon is stored here; the Icon getter may still swap it for a debug
            // variant when the type was compiled with debug info.
            if (objType.Status == Status.Invalid)
            {
                m_icon = OracleRESOENodeIcon.ObjectTypeError;
            }
            else
            {
                m_icon = OracleRESOENodeIcon.ObjectType;
            }

            m_canForceDrop = false;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_typeName = g_strTypeName;

            // Synonym children and inline types get the default explorer menu; other types get the
            // object type spec menu.
            if (IsSynonymChildNode || m_isInlineUDT)
            {
                m_ctxMenuId = OracleRESSat.IDM_OEDefCtx;
            }
            else //UDT on the PB
            {
                m_ctxMenuId = OracleRESSat.IDM_ObjTypeSpecCtx;
            }
        }

        public override bool DoActionOnDoubleClick { get { return true; } }

        /// <summary>
        /// Attaches the command handlers for this node. The debugger state is read once up front to
        /// set the starting enabled state of the compile commands, and later changes arrive through
        /// the subscription at the end. For inline types, commands collected in
        /// hiddenAndDisabledCommands are only hidden; only the compile commands are also disabled.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            // Determine the state of the debugger.
            OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;
            bool bDebuggerRunning = vsgPkg.IsDebuggerRunning;

            // Add support for all the commands unique to user-defined types first.
            base.OnInitCmdTarget();

            // Setup handlers for commands that are not inherited.
            ArrayList hiddenAndDisabledCommands = new ArrayList();

            OracleVSGCmd cmd = null;

            // add drop/alter
            if (!IsSynonymChildNode)
            {
                // Delete is registered only when the node is not a synonym child, so the drop
                // handler is never attached under a synonym.
                cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (uint)VSConstants.VSStd97CmdID.Delete);
                cmd.Execed += OnCmdDrop;
                hiddenAndDisabledCommands.Add(cmd);
            }

            // CreateCmd will return a cmd that already exist instead of create a new one
            // Compile
            m_vsgCompileCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCompile);
            m_vsgCompileCmd.Execed += OnCmdCompile;
            m_vsgCompileCmd.Enabled = !bDebuggerRunning; // No compile menu while debugger is running.

            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateScript);
            cmd.Enabled = true;
            cmd.Execed += OnCmdCreateScript;
            hiddenAndDisabledCommands.Add(cmd);

            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidEditObjSpec);
            cmd.Enabled = true;
            cmd.Execed += OnCmdEditType;
            hiddenAndDisabledCommands.Add(cmd);

            // Runs before the remaining commands are created, so the edit-body and add-body
            // commands already exist and match whether a body is present. It also refreshes the
            // menu of every current child.
            UpdateContextMenu();

            // Generate Script Project
            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateScript2Project);
            cmd.Enabled = true;
            cmd.Execed += OnGenerateScriptProject;
            hiddenAndDisabledCommands.Add(cmd);

            // generate custom classes
            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidGenCustomClass);
            cmd.Enabled = true;
            cmd.Execed += OnGenerateCustomClass;
            hiddenAndDisabledCommands.Add(cmd);

            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidPrivileges);
            cmd.Enabled = true;
            cmd.Execed += OnCmdPrivileges;
            hiddenAndDisabledCommands.Add(cmd);

            // CompileDebug
            if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR2)
            {
                // Compile-debug exists only for databases at Ora9iR2 or later. Elsewhere
                // m_vsgCompileDebugCmd stays null, which the inline branch and the debugger
                // handler both check.
                m_vsgCompileDebugCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCompileDebug);
                m_vsgCompileDebugCmd.Execed += OnCmdCompileDebug;
                m_vsgCompileDebugCmd.Enabled = !bDebuggerRunning; // No compile menu while debugger is running.
            }

            // Inline types lose both compile commands (hidden and disabled), and every collected
            // command is hidden; UpdateContextMenu has already hidden the body commands for them.
            if (m_isInlineUDT)
            {
                m_vsgCompileCmd.Hidden = true;
                m_vsgCompileCmd.Enabled = false;
                if (m_vsgCompileDebugCmd != null)
                {
                    m_vsgCompileDebugCmd.Hidden = true;
                    m_vsgCompileDebugCmd.Enabled = false;
                }

                foreach (OracleVSGCmd hiddendCmd in hiddenAndDisabledCommands)
                {
                    hiddendCmd.Hidden = true;
                }
            }

            // Monitor the debugger state while this node remains in memory.
            vsgPkg.IsDebuggerRunningChanged += new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
        }

        /// <summary>
        /// Reloads the type from ConnCtx by its stored owner and name, then initializes and
        /// refreshes it and, when one exists, its body. recurse is set to false after a successful
        /// reload, so children are not refreshed recursively from here.
        /// </summary>
        protected override void OnRefreshData(ref bool recurse)
        {
            try
            {
                // Refresh on the objecttype
                m_omoObjType = ConnCtx.GetObjectType(m_dbObjectName, m_dbObjectOwnerSchema);
                m_omoObjType.Initialize();
                m_omoObjType.Refresh();

                // Refresh on the objecttype's body
                try
                {
                    // Errors from the body lookup or its refresh are swallowed, so a missing or
                    // deleted body does not stop the refresh of the type itself.
                    ObjectTypeBody body = GetBody(m_omoObjType, ConnCtx);

                    if (body != null)
                    {
                        DateTime tsCreated;
                        DateTime tsEdited;
                        Status status;
                        body.Initialize();
                        body.GetBasicProperties(out tsCreated, out tsEdited, out status);
                        body.Refresh();
                    }
                }
                catch (OmoException)
                {
                    // case: omo object was deleted from database, but are still in memory on vsdt
                    // the treenode would still display information about the deleted object
                }

                recurse = false;
            }
            catch (OmoException dbException)
            {
                // case: omo object was deleted from database, but are still in memory on vsdt
                if (dbException.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
                {
                    // Clearing the cache makes OnRefreshNode return null. Any other OmoException
                    // is swallowed and leaves recurse as it was passed in.
                    m_omoObjType = null;
                    recurse = false;
                }
            }
        }

        /// <summary>
        /// Looks the type up again by the cached object's name and owner, so it needs m_omoObjType
        /// to be non-null. OnPreRefresh uses the stored name strings instead and passes true as the
        /// last argument.
        /// </summary>
        protected override bool OnPreDropData()
        {
            return OnObjectDeletedPromptUser(ConnCtx.GetObjectType(m_omoObjType.Name, m_omoObjType.OwnerSchemaName), SchemaObjectType.ObjectType, false);
        }

        protected override bool OnPreRefresh()
        {
            return OnObjectDeletedPromptUser(ConnCtx.GetObjectType(m_dbObjectName, m_dbObjectOwnerSchema), SchemaObjectType.ObjectType, true);
        }

        /// <summary>
        /// Builds a fresh node with the same synonym and inline flags from the object OnRefreshData
        /// just loaded. It returns null when that refresh found the type deleted.
        /// </summary>
        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            if (m_omoObjType == null)
            {
                node = null;
                return;
            }

            node = new OracleUILObjectTypeNode(ConnCtx, m_omoObjType, IsSynonymChildNode, m_isInlineUDT);
        }

        /// <summary>
        /// Fills the children from a freshly fetched type: first the body node if one exists, then
        /// the non-inherited methods, then all attributes, with the last two added in one
        /// AddChildren call. A missing or deleted type shows a not-exists message and adds no
        /// children.
        /// </summary>
        protected override void OnPopChildren()
        {
            ObjectType omoObjType = ConnCtx.GetObjectType(m_dbObjectName, m_dbObjectOwnerSchema);

            if (omoObjType != null)
                omoObjType.Initialize();

            if (omoObjType == null)
            {
                DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypePkg)
                        + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
                return;
            }

            // Adopts the fetched instance when it differs from the cached one, so later handlers
            // work on the same object the children are built from.
            if (omoObjType != m_omoObjType)
            {
                // if we reload metadata
                m_omoObjType = omoObjType;
            }

            if (OracleUILHelper.IsObjectDeleted(omoObjType))
            {
                // A deleted type also gets the error icon through the Icon setter, which raises
                // the icon-changed event.
                DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypePkg)
                        + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
                // icon

                Icon = OracleRESOENodeIcon.ObjectTypeError;
                return;
            }

            // add objtype body node to treenode
            omoObjType.Initialize();
            ObjectTypeBody bodyName = GetBody(m_omoObjType, ConnCtx);
            if (bodyName != null)
                AddChild(new OracleUILObjectTypeBodyNode(ConnCtx, bodyName, IsSynonymChildNode, m_isInlineUDT));

            // add objtype methods and attribute to treenode
            ArrayList items = new ArrayList();
            // Method nodes are numbered from 1 in collection order, and inherited methods are
            // skipped without using a number: for methods [inherited A, B, C], B gets 1 and C gets
            // 2. Attribute nodes use each attribute's own Ordinal instead.
            int iMethodCnt = 0;
            foreach (ObjectMethod omoObjMethod in m_omoObjType.Methods)
            {
                // if method is inherited, treenode will not display
                if (!omoObjMethod.IsInherited)
                {
                    omoObjMethod.Initialize();
                    items.Add(new OracleUILObjectTypeMethodNode(ConnCtx, omoObjMethod,
                            ++iMethodCnt, IsSynonymChildNode, m_isInlineUDT));
                }
            }
            foreach (ObjectAttribute omoObjAttr in m_omoObjType.Attributes)
            {
                omoObjAttr.Initialize();
                items.Add(new OracleUILObjectTypeAttributeNode(ConnCtx, omoObjAttr,
                            omoObjAttr.Ordinal, IsSynonymChildNode, m_isInlineUDT));
            }
            AddChildren(items);
        }

        /// <summary>
        /// false switches to the error icon and true back to the normal one, both through the
        /// setter so the change is announced; the getter may still show a debug variant.
        /// </summary>
        internal override void UpdateNodeInfo(bool bResult)
        {
            if (!bResult)
            {
                Icon = OracleRESOENodeIcon.ObjectTypeError;
                return;
            }

            Icon = OracleRESOENodeIcon.ObjectType;
            return;
        }

        /// <summary>
        /// Drops the type unless justDoTheCleanUp is set. The drop SQL is written to the output
        /// pane before Drop runs, so it is shown even if Drop fails. When Drop succeeds or only
        /// cleanup is requested, the type is removed from the connection's cached collection, the
        /// cache is cleared and the node is detached from its parent.
        /// </summary>
        protected override void OnDropData(bool justDoTheCleanUp)
        {
            if (!justDoTheCleanUp)
            {
                m_omoObjType.Initialize();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoObjType.GetDropSQL(OracleUILConn.AppendSchemaName));
                m_omoObjType.Drop(OracleUILConn.AppendSchemaName);
            }

            // Runs on both paths; a null collection is skipped.
            ObjectTypeCollection collection = ConnCtx.GetObjectTypes();
            if (collection != null)
                collection.Remove(m_omoObjType);

            // when doing ForceDrop case, the node might no longer
            // be in the tree, if so, no need to attempt to refresh it
            if (justDoTheCleanUp)
            {
                try
                {
                    m_omoObjType.Refresh();
                }
                catch
                {
                }
            }
            m_omoObjType = null;
            m_parent.RemChild(this);
        }

        /// <summary>
        /// Shared by Compile and CompileDebug. If the body has an open document with unsaved edits,
        /// that document is saved first; an InvalidOperationException from the save is swallowed
        /// and compilation still goes ahead. The compile is then requested on the type, with
        /// compileDebug choosing the debug variant.
        /// </summary>
        private void OnCmdCompileAndCompileDebug(object source, OracleVSGCmdExecArgs args, bool compileDebug)
        {
            if (!m_omoObjType.IsInitialized)
                m_omoObjType.Initialize();

            ObjectTypeBody body = GetBody(m_omoObjType, ConnCtx);
            if (body != null)
            {
                string id = OracleUILMethodDoc.GetDocId(ConnCtx.UILConn, body);
                OracleUILMethodDoc doc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(id);
                if (doc != null)
                {
                    try
                    {
                        if (doc.IsDirty)
                        {
                            doc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
                        }
                    }
                    catch (System.InvalidOperationException)
                    {
                    }
                }
            }
            OracleUILMethodDoc.OnCompileDebug(ConnCtx, m_omoObjType, compileDebug, null);
        }

        private void OnCmdCompile(object source, OracleVSGCmdExecArgs args)
        {
            OnCmdCompileAndCompileDebug(source, args, false);
        }

        private void OnCmdCompileDebug(object source, OracleVSGCmdExecArgs args)
        {
            OnCmdCompileAndCompileDebug(source, args, true);
        }

        /// <summary>
        /// The base properties come first. The type is then initialized before its counts and flags
        /// are read, and each value becomes a property in the Misc category.
        /// </summary>
        protected override void OnPopProperties()
        {
            base.OnPopProperties(m_omoObjType);

            m_omoObjType.Initialize();

            // be careful - objects in recyclebin will often throw ORA-1455
            // we leave the properties empty instead
            string createTs = String.Empty;
            string modifyTs = String.Empty;
            if (m_omoObjType.State == ObjectState.InDatabase)
            {
                createTs = m_omoObjType.OracleCreateDateTime;
                modifyTs = m_omoObjType.OracleModifyDateTime;
            }

            OracleUILProperty prop = null;
            prop = new OracleUILProperty(
                    OracleRESStr.PropNameTimeCreated,
                    createTs,
                    OracleRESStr.PropDescTimeCreated,
                    OracleRESStr.PropCatMisc);

            Properties.AddProperty(prop);

            prop = new OracleUILProperty(
                    OracleRESStr.PropNameTimeEdited,
                    modifyTs,
                    OracleRESStr.PropDescTimeEdited,
                    OracleRESStr.PropCatMisc);

            Properties.AddProperty(prop);

            prop = new OracleUILProperty(OracleRESStr.PropNameAttributesNum,
                                         m_omoObjType.NumberOfAttributes,
                                         OracleRESStr.PropDescAttributesNum,
                                         OracleRESStr.PropCatMisc);

            Properties.AddProperty(prop);

            prop = new OracleUILProperty(OracleRESStr.PropNameMethodsNum,
                                         m_omoObjType.NumberOfMethods,
                                         OracleRESStr.PropDescMethodsNum,
                                         OracleRESStr.PropCatMisc);
            Properties.AddProperty(prop);

            prop = new OracleUILProperty(OracleRESStr.PropNameInstantiable,
                                         m_omoObjType.IsInstantiable,
                                         OracleRESStr.PropDescInstantiable,
                                         OracleRESStr.PropCatMisc);
            Properties.AddProperty(prop);

            prop = new OracleUILProperty(OracleRESStr.PropNameFinal,
                                         m_omoObjType.IsFinal,
                                         OracleRESStr.PropDescFinal,
                                         OracleRESStr.PropCatMisc);
            Properties.AddProperty(prop);

            prop = new OracleUILProperty(OracleRESStr.PropNameSuperType,
                                         m_omoObjType.SuperTypeName,
                                         OracleRESStr.PropDescSuperType,
                                         OracleRESStr.PropCatMisc);
            Properties.AddProperty(prop);

            prop = new OracleUILProperty(OracleRESStr.PropNamePredefined,
                                         m_omoObjType.IsPreDefined,
                                         OracleRESStr.PropDescPredefined,
                                         OracleRESStr.PropCatMisc);
            Properties.AddProperty(prop);

            prop = new OracleUILProperty(OracleRESStr.PropNameInComplete,
                                         m_omoObjType.IsInComplete,
                                         OracleRESStr.PropDescInComplete,
                                         OracleRESStr.PropCatMisc);
            Properties.AddProperty(prop);

            prop = new OracleUILProperty(OracleRESStr.PropNameLocalAttributesNum,
                                         m_omoObjType.NumberOfLocalAttributes,
                                         OracleRESStr.PropDescLocalAttributesNum,
                                         OracleRESStr.PropCatMisc);
            Properties.AddProperty(prop);

            prop = new OracleUILProperty(OracleRESStr.PropNameLocalMethodsNum,
                                         m_omoObjType.NumberOfLocalMethods,
                                         OracleRESStr.PropDescLocalMethodsNum,
                                         OracleRESStr.PropCatMisc);
            Properties.AddProperty(prop);
        }

        /// <summary>
        /// PopChildren runs first so the body node can exist in the tree before its path is
        /// resolved. If the body node is found, the body opens in a document window tied to it;
        /// otherwise the type spec opens tied to this node.
        /// </summary>
        protected override void OnUIVNodeDoubleClicked(Object source, OracleUIVNodeEventArgs args)
        {
            PopChildren();

            string[] path = (string[])OracleUILObjectTypeBodyNode.GetPath(
                m_omoObjType.Name,
                m_omoObjType.OwnerSchemaName,
                ConnCtx).ToArray(typeof(string));

            OracleUILObjectTypeBodyNode bodyNode = (OracleUILObjectTypeBodyNode)OracleUILNodeBase.PathToNode(
                OracleUILGlobal.UILOE.RootNode, path);

            if (bodyNode != null)
            {
                OracleUILMethodDoc.LaunchDocWindow(GetBody(m_omoObjType, ConnCtx), ConnCtx, bodyNode, false, false);
            }
            else
            {
                OracleUILMethodDoc.LaunchDocWindow(m_omoObjType, ConnCtx, this, false, false);
            }
        }

        /// <summary>
        /// Opens the connection, then checks the cached type. A null or deleted type shows a
        /// not-exists message, collapses the node, removes its children and sets the error icon;
        /// otherwise the generate-SQL dialog runs for this single object. Any exception, including
        /// one from Open, is only written to the debug trace.
        /// </summary>
        private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                ConnCtx.UILConn.Open();
                OmoObject omoObject = m_omoObjType;

                if (omoObject == null || OracleUILHelper.IsObjectDeleted(omoObject))
                {
                    string name = m_dbObjectOwnerSchema + "." + m_dbObjectName;
                    string typeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectType) + "@" + ConnCtx.UILConn.Name;

                    DisplayObjecNotExistsMsg(typeName, name);
                    UIVNode.IsExpanded = false;
                    DepopChildren();

                    Icon = OracleRESOENodeIcon.ObjectTypeError;
                    return;
                }

                new OracleUILGenerateSqlDialog(ConnCtx.UILConn, (new OmoObject[] { omoObject })).Run();
            }
            catch (System.Exception eRestError)
            {
                OracleSVCDbg.WriteLine(eRestError);
            }
        }

        /// <summary>
        /// Debug variants apply only on Ora9iR1 or later when the type was compiled with debug.
        /// ObjectType maps to ObjectTypeDebug and ObjectTypeError to ObjectTypeDebugError, and any
        /// other stored icon passes through. Example: an invalid type compiled with debug shows
        /// ObjectTypeDebugError.
        /// </summary>
        public override OracleRESOENodeIcon Icon
        {
            get
            {
                if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1 &&
                    m_omoObjType.IsCompiledWithDebug)
                {
                    switch (m_icon)
                    {
                        case OracleRESOENodeIcon.ObjectType:
                            return OracleRESOENodeIcon.ObjectTypeDebug;
                        case OracleRESOENodeIcon.ObjectTypeError:
                            return OracleRESOENodeIcon.ObjectTypeDebugError;
                        default:
                            return m_icon;
                    }
                }
                else
                {
                    return m_icon;
                }
            }
            // The setter stores the base icon and raises the change event; the debug mapping is
            // applied again on the next read.
            set
            {
                m_icon = value;
                FireIconChangedEvent();
            }
        }

        /// <summary>
        /// Keeps the compile commands disabled while the debugger runs and enables them again when
        /// it stops. The null checks cover compile-debug, which is never created below Ora9iR2.
        /// </summary>
        private void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e)
        {
            OracleVSGPkg vsgPkg = (OracleVSGPkg)sender;
            bool bDebuggerRunning = vsgPkg.IsDebuggerRunning;

            // Disable compile menus while debugger is running.
            if (m_vsgCompileCmd != null)
            {
                m_vsgCompileCmd.Enabled = !bDebuggerRunning;
            }

            if (m_vsgCompileDebugCmd != null)
            {
                m_vsgCompileDebugCmd.Enabled = !bDebuggerRunning;
            }
        }

        private void OnCmdEditType(object sender, OracleVSGCmdExecArgs args)
        {
            LaunchDocWindow(m_omoObjType, ConnCtx, this);
            args.Cancel = true;
        }

        /// <summary>
        /// Opens the type spec in a document window and returns that document, passing false for
        /// both trailing flags.
        /// </summary>
        internal static OracleUILMethodDoc LaunchDocWindow(ObjectType omoObjType, OracleUILConnCtx connCtx, OracleUILObjectTypeNode node)
        {
            return (OracleUILMethodDoc.LaunchDocWindow(omoObjType, connCtx, node, false, false));
        }

        /// <summary>
        /// Non-instantiable types are rejected with a warning before the class wizard is created.
        /// </summary>
        private void OnGenerateCustomClass(Object sender, OracleVSGCmdExecArgs args)
        {
            if (!m_omoObjType.IsInstantiable)
            {
                // need to display a message if a class is not instantiable, cannot generate an object based class from such UDT
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                    OracleSVCRes.GetString(OracleRESStr.MsgNotInstantiable),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);
                return;
            }
            OracleUILClassGenWizard classWiz = new OracleUILClassGenWizard(m_omoObjType, ConnCtx);
            classWiz.Run();
        }

        /// <summary>
        /// Needs an open database project; without one, a critical message is shown. An empty
        /// project name does nothing. Otherwise a create script for just this type in its owner
        /// schema is generated and added to that project under the connection's TNS alias.
        /// Exceptions are only traced.
        /// </summary>
        private void OnGenerateScriptProject(Object sender, OracleVSGCmdExecArgs args)
        {
            OracleVSGPkg oleVSGPkg = OracleUILGlobal.VSGPkg;
            OracleUILDBProjectServices dbProjectServices = oleVSGPkg.DBProjectServices;
            if (!dbProjectServices.IsDBProjectOpen())
            {
                oleVSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                    OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Critical);
            }
            else
            {
                try
                {
                    // check if the dbproject can be accepted
                    string id = dbProjectServices.GetDBProjectName();
                    if (id != string.Empty)
                    {
                        // add script to the project
                        string[] omoObjectList = new string[] { this.m_dbObjectName };
                        ICollection reversedCode = dbProjectServices.GenerateCreateScriptAsync(
                            this.ConnCtx, omoObjectList, m_dbObjectOwnerSchema, OracleUILObjectType.OBJECT);
                        dbProjectServices.AddScriptToProject(id, reversedCode, this.m_dbObjectName,
                            m_dbObjectOwnerSchema, ConnCtx.UILConn.TnsAlias, OracleUILObjectType.OBJECT);
                    }
                }
                catch (System.Exception eRestError)
                {
                    OracleSVCDbg.WriteLine(eRestError);
                }
            }
        }

        /// <summary>
        /// Looks up the body by the type's name and owner through the connection context; callers
        /// here treat null as the type having no body.
        /// </summary>
        internal static ObjectTypeBody GetBody(ObjectType omoObjType, OracleUILConnCtx connCtx)
        {
            return connCtx.GetObjectTypeBody(omoObjType.Name, omoObjType.OwnerSchemaName);
        }

        private void OnCmdEditObjTypeBody(object sender, OracleVSGCmdExecArgs args)
        {
            LaunchObjectBodyDocWindow(m_omoObjType, ConnCtx, false);
        }

        /// <summary>
        /// Opens an editor for a new body built from the type rather than an existing one.
        /// </summary>
        private void OnCmdAddObjectTypeBody(object sender, OracleVSGCmdExecArgs args)
        {
            LaunchObjectBodyDocWindow(m_omoObjType, ConnCtx, true);
            args.Cancel = true;
        }

        /// <summary>
        /// Returns the text from the first "TYPE BODY" on, dropping whatever precedes it: "CREATE
        /// OR REPLACE TYPE BODY X AS ..." becomes "TYPE BODY X AS ...". If the phrase is absent,
        /// IndexOf gives -1 and Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private static string RemoveCreateFromObjectBodyText(string bodyText)
        {
            int pos = bodyText.IndexOf("TYPE BODY", 0);
            return bodyText.Substring(pos);
        }

        /// <summary>
        /// Opens a body document. With bCreateBody false, the existing body is used, and null is
        /// returned when there is none. With it true, a type with no methods is refused with a
        /// message; otherwise a new body is built in the type's parent schema with quoted owner and
        /// name, and its source is seeded from the create SQL with the leading clause stripped. Any
        /// exception is traced and null is returned.
        /// </summary>
        internal static OracleUILMethodDoc LaunchObjectBodyDocWindow(
            ObjectType omoObjType,
            OracleUILConnCtx connCtx,
            bool bCreateBody)
        {
            try
            {
                if (!omoObjType.IsInitialized)
                {
                    omoObjType.Initialize();
                }
                ObjectTypeBody omoBody = GetBody(omoObjType, connCtx);

                if (bCreateBody == true)
                {
                    if (omoObjType.Methods.Count <= 0)
                    {
                        // Display a message if there is no method that could be implemented.
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                            OracleSVCRes.GetString(OracleRESStr.MsgTypeBodyCannotGenerate),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Critical);
                        return null;
                    }

                    omoBody = new ObjectTypeBody(omoObjType.Parent as Schema);
                    // Owner and name are wrapped in double quotes: owner HR and name ADDR_T become
                    // "HR" and "ADDR_T", quotes included.
                    omoBody.OwnerSchemaName = "\"" + omoObjType.OwnerSchemaName + "\"";
                    omoBody.Name = "\"" + omoObjType.Name + "\"";
                    omoBody.SourceText = RemoveCreateFromObjectBodyText(
                                          omoBody.GetCreateSQL(omoObjType, OracleUILConn.AppendSchemaName));
                }

                if (omoBody == null)
                    return null;

                return OracleUILMethodDoc.LaunchDocWindow(omoBody, connCtx, null, false, bCreateBody);
            }
            catch (System.Exception eRestError)
            {
                OracleSVCDbg.WriteLine(eRestError);
            }
            return null;
        }

        /// <summary>
        /// Same trimming as the body variant but from the first "TYPE": "CREATE OR REPLACE TYPE X"
        /// becomes "TYPE X", and text without that word makes Substring throw.
        /// </summary>
        public static string RemoveCreateFromObjectText(string bodyText)
        {
            int pos = bodyText.IndexOf("TYPE", 0);
            return bodyText.Substring(pos);
        }

        /// <summary>
        /// Gets or creates the two body commands, so each handler is attached only once however
        /// often this runs. Inline types hide and disable both. Otherwise exactly one is visible
        /// and enabled: edit body when a body exists, add body when it does not. Every child then
        /// updates its own menu.
        /// </summary>
        public override void UpdateContextMenu()
        {
            base.UpdateContextMenu();

            // get the CmdTarget for the node
            OracleVSGCmd cmdBody = CmdTarget.GetCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidEditObjBody);
            if (cmdBody == null)
            {
                // create one if it doesn't exist
                cmdBody = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidEditObjBody);
                cmdBody.Execed += OnCmdEditObjTypeBody;
            }

            // get the OracleVSCmd for the node
            OracleVSGCmd cmdCreateBody = m_cmdTarget.GetCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidAddObjBody);
            if (cmdCreateBody == null)
            {
                // create one if it doesn't exist
                cmdCreateBody = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidAddObjBody);
                cmdCreateBody.Execed += OnCmdAddObjectTypeBody;
            }

            if (m_isInlineUDT == true)
            {
                cmdBody.Enabled = false;
                cmdBody.Hidden = true;
                cmdCreateBody.Enabled = false;
                cmdCreateBody.Hidden = true;
            }
            else
            {
                // hide if the object body does not exist
                if (GetBody(m_omoObjType, ConnCtx) != null)
                {
                    cmdBody.Enabled = true;
                    cmdBody.Hidden = false;
                    cmdCreateBody.Enabled = false;
                    cmdCreateBody.Hidden = true;
                }
                else
                {
                    cmdBody.Enabled = false;
                    cmdBody.Hidden = true;
                    cmdCreateBody.Enabled = true;
                    cmdCreateBody.Hidden = false;
                }
            }

            // Call update on each of the child nodes
            foreach (OracleUILNodeBase child in Children)
            {
                child.UpdateContextMenu();
            }
        }

        /// <summary>
        /// Resolved once when the class is first used, then shared by all instances as m_typeName.
        /// </summary>
        private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectType);

        /// <summary>
        /// Exposes the cached object; setting it replaces the object every handler in this node
        /// works on.
        /// </summary>
        internal ObjectType OmoObject
        {
            get { return m_omoObjType; }
            set { m_omoObjType = value; }
        }

        /// <summary>
        /// Adds the base keywords, then one keyword chosen by the inline flag.
        /// </summary>
        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            if (m_isInlineUDT)
            {
                helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Inline_UDT_Nodes");
            }
            else
            {
                helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Object_Type_Node");
            }
        }
    }
}
