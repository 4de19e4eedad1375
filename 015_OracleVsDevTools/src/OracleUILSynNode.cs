/*
 * Represents one synonym as a node in a connection's explorer tree. It routes the node's menu
 * commands and its refresh, drop, property and drag-and-drop requests to the Synonym object
 * fetched from the connection context by name and owner schema. Most handlers look the synonym up
 * again through ConnCtx.GetSynonym rather than holding it in a field. Expanding the node resolves
 * the synonym's target and adds one child node of the matching kind, marked as a synonym child.
 * Such child nodes get a different context menu and no drop command. Edit and double-click both
 * open or reuse a synonym designer document through LaunchDocWindow.
 */
using System;
using System.Collections;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public class OracleUILSynNode : OracleUILConnChildNodeBase
    {
        // Class Constants
        public const string TypeId = "Syn@";

        /// <summary>
        /// Resolved once when the class is first used, then shared by all nodes as their type name.
        /// </summary>
        private static string g_strTypeName =OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn);

        // Instance members
        private OracleVSGCmd m_cmdEdit;
        /// <summary>
        /// Stays null on synonym child nodes, because OnInitCmdTarget creates it only for normal
        /// nodes.
        /// </summary>
        private OracleVSGCmd m_cmdDrop;
        private OracleVSGCmd m_vsgCreateScript2ProjCmd;

        /// <summary>
        /// Builds the tree path by taking the path of the owner's synonym category node and
        /// appending this node's id. The list returned by OracleUILSynCatNode.GetPath is extended
        /// in place.
        /// </summary>
        public static ArrayList GetPath(string synName, string synOwnSchName, OracleUILConnCtx connCtx)
        {
            ArrayList path = OracleUILSynCatNode.GetPath(connCtx, synOwnSchName);
            path.Add(GetId(synName, synOwnSchName));
            return path;
        }

        public static string GetId(string synName, string synOwnSchName)
        {
            return TypeId + synOwnSchName + "." + synName;
        }
        /// <summary>
        /// isSynonymChildNode is true when this node is the resolved target of another synonym. It
        /// selects the context menu here and, in OnInitCmdTarget, decides whether a drop command is
        /// wired.
        /// </summary>
        public OracleUILSynNode(OracleUILConnCtx connCtx, Synonym synonym, bool isSynonymChildNode)
            : base(connCtx, isSynonymChildNode)
        {
            m_dbObjectName = synonym.Name;
            m_dbObjectOwnerSchema = synonym.OwnerSchemaName;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Synonym;
            string fullObjectName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
            m_id = TypeId + fullObjectName;
            // Force drop starts off. OnDropData sets it only after a drop fails with OMO error
            // code 22933.
            m_canForceDrop = false;

            // Init the caption, rank and icon based on the object full name
            if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
            {
                m_caption = m_dbObjectName;
                m_rank = 0;
                m_icon = OracleRESOENodeIcon.Syn;
            }
            else if (m_dbObjectOwnerSchema == "PUBLIC")
            {
                m_caption = m_dbObjectName;
                m_rank = 1;
                m_icon = OracleRESOENodeIcon.PublicSyn;
            }
            else
            {
                m_caption = fullObjectName;
                m_rank = 2;
                m_icon = OracleRESOENodeIcon.Syn;
            }
            
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            // Synonym child nodes and normal nodes use different menu ids from the same command
            // set.
            if (IsSynonymChildNode)
            {
                m_ctxMenuId = 4098;
            }
            else
            {
                m_ctxMenuId = 4153;
            }
            m_typeName = g_strTypeName;
        }

        protected override void  OnInitCmdTarget()
        {
            base.OnInitCmdTarget();
            // Edit is created for every synonym node, child or not.
            m_cmdEdit = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 3u);
            m_cmdEdit.Execed += new OracleVSGCmdExecHandler(OnCmdEdit) ;
            // Only normal nodes get the standard Delete command, wired to OnCmdDrop.
            if (!IsSynonymChildNode)
            {
                m_cmdDrop = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (uint)VSConstants.VSStd97CmdID.Delete);
                m_cmdDrop.Execed += new OracleVSGCmdExecHandler(OnCmdDrop);
            }
            // The create-script and privileges commands are added directly with their handlers, so
            // no field keeps them.
            m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u, new  OracleVSGCmdExecHandler(OnCmdCreateScript) ));
            m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u,new OracleVSGCmdExecHandler(OnCmdPrivileges)));
            m_vsgCreateScript2ProjCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 87u);
            m_vsgCreateScript2ProjCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript2Project);
        }
        
        public string SynName
        {
            get
            {
                return m_dbObjectName;
            }
        }

        /// <summary>
        /// Initializes and then refreshes the Synonym object held by the connection context;
        /// recurse is left unchanged.
        /// </summary>
        protected override void OnRefreshData(ref bool recurse)
        {
            Synonym syn = ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema);
            syn.Initialize();
            syn.Refresh();
        }

        /// this part is only executed during the drop of a "normal" node and not a "synoynm child node"
        protected override bool OnPreDropData()
        {
            Synonym syn = ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema);
            return OnObjectDeletedPromptUser(syn, SchemaObjectType.Synonym, false);
        }

        /// <summary>
        /// Performs the same deleted-object check as OnPreDropData but passes true as the last
        /// argument. Its result is returned to the caller.
        /// </summary>
        protected override bool OnPreRefresh()
        {
            Synonym syn = ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema);
            return OnObjectDeletedPromptUser(syn, SchemaObjectType.Synonym, true);
        }

        /// <summary>
        /// Builds a fresh node from the current synonym and keeps this node's child-node flag.
        /// </summary>
        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            node = new OracleUILSynNode(ConnCtx, ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema), IsSynonymChildNode);
        }

        /// <summary>
        /// Expands the node into at most one child, for the synonym's target. A missing synonym, or
        /// a deleted one when this is a synonym child node, only shows a not-exists message and
        /// adds nothing.
        /// </summary>
        protected override void OnPopChildren()
        {
            Synonym syn = ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema);
            if (null == syn || (IsSynonymChildNode && OracleUILHelper.IsObjectDeleted(syn)))
            {
                string synFullName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
                string msgBoxTitle = OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn) + "@" + ConnCtx.UILConn.Name;
                DisplayObjecNotExistsMsg(msgBoxTitle, synFullName);
                return;
            }
            string syntype = syn.ObjectType;
            string synobjownsch = syn.ObjectOwner;
            string synobjname = syn.ObjectName;
            string synObjFullName = null;
            // The target name is qualified only when an owner is given. Owner HR and name EMP give
            // "HR.EMP"; an empty owner gives "EMP".
            if ((synobjownsch != null) && (synobjownsch.Length > 0))
            {
                synObjFullName = synobjownsch + "." + synobjname;
            }
            else
            {
                synObjFullName = synobjname;
            }
            string synDbLink = syn.DBLink;
            bool isSynLinkedObjNotFound = false;
            try
            {
                // A db link takes precedence over the type. A synonym for HR.EMP over link REMOTE
                // becomes a single DB link node named "HR.EMP@REMOTE", unless its object type is
                // empty, which is treated as not found.
                if ((synDbLink != null) && (synDbLink.Length > 0))
                {
                    if (syntype.Length == 0)
                    {
                        isSynLinkedObjNotFound = true;
                    }
                    else
                    {
                        string dblinkName = synObjFullName + "@" + synDbLink;
                        AddChild(new OracleUILDBLinkNode(ConnCtx, dblinkName));
                    }
                }
                else if (syntype.ToUpper().Equals("TABLE"))
                {
                    TableBase tab = ConnCtx.GetTable(synobjname, synobjownsch);
                    if (null != tab)
                    {
                        AddChild(new OracleUILTabNode(ConnCtx, tab, true));
                    }
                    else
                    {
                        isSynLinkedObjNotFound = true;
                    }
                }
                else if (syntype.ToUpper().Equals("VIEW"))
                {
                    ViewBase v = ConnCtx.GetView(synobjname, synobjownsch);
                    if (null != v)
                    {
                        AddChild(new OracleUILViewNode(ConnCtx, v, true));
                    }
                    else
                    {
                        isSynLinkedObjNotFound = true;
                    }
                }
                else if (syntype.ToUpper().Equals("PROCEDURE"))
                {
                    StoredProcedure proc = ConnCtx.GetStoredProcedure(synobjname, synobjownsch);
                    if (null != proc)
                    {
                        AddChild(new OracleUILProcNode(ConnCtx, proc, 0, true));
                    }
                    else
                    {
                        isSynLinkedObjNotFound = true;
                    }
                }
                else if (syntype.ToUpper().Equals("FUNCTION"))
                {
                    Function func = ConnCtx.GetFunction(synobjname, synobjownsch);
                    if (null != func)
                    {
                        AddChild(new OracleUILFuncNode(ConnCtx, func, 0, true));
                    }
                    else
                    {
                        isSynLinkedObjNotFound = true;
                    }
                }
                else if (syntype.ToUpper().Equals("PACKAGE"))
                {
                    Oracle.Management.Omo.Package pkg = ConnCtx.GetPackage(synobjname, synobjownsch);
                    if (null != pkg)
                    {
                        AddChild(new OracleUILPkgNode(ConnCtx, pkg, true));
                    }
                    else
                    {
                        isSynLinkedObjNotFound = true;
                    }
                }
                else if (syntype.ToUpper().Equals("SYNONYM"))
                {
                    Oracle.Management.Omo.Synonym ss = ConnCtx.GetSynonym(synobjname, synobjownsch);
                    if (null != ss)
                    {
                        AddChild(new OracleUILSynNode(ConnCtx, ss, true));
                    }
                    else
                    {
                        isSynLinkedObjNotFound = true;
                    }
                }
                else if (syntype.ToUpper().Equals("SEQUENCE"))
                {
                    Sequence seq = ConnCtx.GetSequence(synobjname, synobjownsch);
                    if (null != seq)
                    {
                        AddChild(new OracleUILSeqNode(ConnCtx, seq, true));
                    }
                    else
                    {
                        isSynLinkedObjNotFound = true;
                    }
                }
                else if (syntype.ToUpper().Equals("JAVA CLASS"))
                {
                    JavaClass javaClass = ConnCtx.GetJavaClass(synobjname, synobjownsch);
                    if (null != javaClass)
                    {
                        AddChild(new OracleUILJavaClassNode(ConnCtx, javaClass, true));
                    }
                    else
                    {
                        isSynLinkedObjNotFound = true;
                    }
                }
                else if ((syntype.Trim().ToUpper()).Equals("TYPE"))
                {
                    ObjectType objType = ConnCtx.GetObjectType(synobjname, synobjownsch);
                    if (null != objType)
                    {
                        // since we're in a synonym child node we'll need some of the child's children
                        AddChild(new OracleUILObjectTypeNode(ConnCtx, objType, true, true));
                    }
                    else
                    {
                        // It may be a collection type
                        CollectionType collType = ConnCtx.GetCollectionType(synobjname, synobjownsch);
                        if (null != collType)
                        {
                            // We'll be at least in a synonym child node
                            // we'll need some of the child's children
                            AddChild(new OracleUILCollectionTypeNode(ConnCtx, collType, true, true));
                        }
                        else
                        {
                            // Can't figure what that type is?
                            isSynLinkedObjNotFound = true;
                        }
                    }
                }

                // Warns when the type is empty or the target lookup returned null. The message
                // names both the target and the synonym. It is skipped when the UI context cannot
                // prompt.
                if ((syntype.Length == 0) || isSynLinkedObjNotFound)
                {
                    if(OracleUILGlobal.UILContext.CanPrompt)
                    {
                        string msg = null;
                        msg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSynChildDoNotExists),syn.ObjectOwner+ "."+syn.ObjectName,syn.OwnerSchemaName+ "."+syn.Name);
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        msg, 0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning);
                    }
                }
            }
            catch (OracleIntEx oie)
            {
                // Only ObjNoLongerExists is turned into the same warning; every other internal
                // error propagates to the caller.
                if (oie.ExType != OracleIntExType.ObjNoLongerExists)
                    throw oie;
                if (OracleUILGlobal.UILContext.CanPrompt)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                     string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSynChildDoNotExists),syn.ObjectOwner+ "."+syn.ObjectName, syn.OwnerSchemaName+ "."+syn.Name),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Opens the connection before the lookup. If the synonym is gone, the node is collapsed,
        /// its children are removed and its icon is set to Unknown. Otherwise the SQL generation
        /// dialog runs for this one synonym. Exceptions are only written to debug output.
        /// </summary>
        private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                ConnCtx.UILConn.Open();
                Synonym syn = ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema);
                if (null == syn || OracleUILHelper.IsObjectDeleted(syn))
                {
                    string synFullName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
                    string msgBoxTitle = OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn) + "@" + ConnCtx.UILConn.Name;
                    DisplayObjecNotExistsMsg(msgBoxTitle, synFullName);
                    UIVNode.IsExpanded = false;
                    DepopChildren();
                    Icon = OracleRESOENodeIcon.Unknown;
                    return;
                }
                OracleUILGenerateSqlDialog uilGenSql = new OracleUILGenerateSqlDialog(ConnCtx.UILConn, new OmoObject[] { syn });
                uilGenSql.Run();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Requires an open database project; without one it shows a critical message and returns.
        /// Nothing is generated when the project name is empty.
        /// </summary>
        private void OnCmdCreateScript2Project(object source, OracleVSGCmdExecArgs args)
        {
            OracleVSGPkg root = OracleUILGlobal.VSGPkg;
            OracleUILDBProjectServices prjServices = root.DBProjectServices;
            if (!prjServices.IsDBProjectOpen())
            {
                root.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                    OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen), 0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                return;
            }
            try
            {
                string projectName = prjServices.GetDBProjectName();
                string[] dbObjectNames = new string[] { m_dbObjectName };
                if (projectName != string.Empty)
                {
                    //return scripts contains generated scripts
                    ICollection generatedScript = prjServices.GenerateCreateScriptAsync(ConnCtx, dbObjectNames, m_dbObjectOwnerSchema, OracleUILObjectType.Synonym);
                    // Scripts are generated for this single synonym and added to the project
                    // together with the connection's TNS alias.
                    prjServices.AddScriptToProject(projectName, generatedScript, m_dbObjectName,
                        m_dbObjectOwnerSchema, ConnCtx.UILConn.TnsAlias, OracleUILObjectType.Synonym);
                }
            }
            catch (Exception dte)
            {
                // Failures in generating or adding the script are shown with the exception message
                // and also written to debug output.
                root.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), dte.Message),
                   0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                OracleSVCDbg.WriteLine(dte);
            }
        }

        private void OnCmdEdit(object source, OracleVSGCmdExecArgs args)
        {
            LaunchDocWindow(m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx);
        }

        /// <summary>
        /// Reports that double-click has an action; OnUIVNodeDoubleClicked then opens the same
        /// designer as Edit.
        /// </summary>
        public override bool DoActionOnDoubleClick
        {
            get
            {
                return true;
            }
        }

        protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args)
        {
            LaunchDocWindow(m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx);
        }

        /// <summary>
        /// With justDoTheCleanUp false, the drop SQL is shown in the output pane before it is
        /// executed, so the statement appears even if the drop fails. In both modes the synonym is
        /// removed from the connection's cached collection and this node is removed from its
        /// parent.
        /// </summary>
        protected override void OnDropData(bool justDoTheCleanUp)
        {
            try
            {
                Synonym syn = ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema);
                if (!justDoTheCleanUp)
                {
                    syn.Initialize();
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(syn.GetDropSQL(OracleUILConn.AppendSchemaName));
                    syn.Drop(OracleUILConn.AppendSchemaName);
                }
                SynonymCollection syns = ConnCtx.GetSynonyms();
                if (null != syns)
                    syns.Remove(syn);
                // In cleanup mode the object is refreshed, and any exception from that refresh is
                // ignored.
                if (justDoTheCleanUp)
                {
                    try
                    {
                        syn.Refresh();
                    }
                    catch
                    {
                    }
                }
                syn = null;
                m_parent.RemChild(this);
            }
            catch (Exception dbException)
            {
                // Error code 22933 sets m_canForceDrop before the exception is rethrown; every
                // exception still reaches the caller.
                if (dbException is OmoException)
                {
                    if (((OmoException)dbException).ErrorCode == 22933)
                    {
                        m_canForceDrop = true;
                    }
                }
                throw dbException;
            }
        }

        /// <summary>
        /// Works like the normal drop but uses the force variants of the SQL and the drop call.
        /// Afterwards it refreshes this node instead of removing it from the parent.
        /// </summary>
        protected override void OnForceDropData()
        {
            Synonym syn = ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema);
            syn.Initialize();
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(syn.GetDropForceSQL(OracleUILConn.AppendSchemaName));
            syn.DropForce(OracleUILConn.AppendSchemaName);
            SynonymCollection syns = ConnCtx.GetSynonyms();
            if (null != syns)
                syns.Remove(syn);
            syn = null;
            Refresh();
        }

        /// <summary>
        /// After the base properties, adds the object type, the target written as owner.name@link,
        /// and the public flag.
        /// </summary>
        protected override void OnPopProperties()
        {
            Synonym syn = ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema);
            base.OnPopProperties(syn);

            Properties.AddProperty(
                new OracleUILProperty(OracleRESStr.PropNameObjectType, syn.ObjectType,
                                      OracleRESStr.PropDescObjectType, OracleRESStr.PropCatMisc));

            string propObject = syn.ObjectName;
            // Owner HR, name EMP and link REMOTE give "HR.EMP@REMOTE". An empty owner gives
            // "EMP@REMOTE", and an empty link leaves out the "@" part.
            if ((syn.ObjectOwner != null) && (syn.ObjectOwner.Length > 0))
            {
                propObject = syn.ObjectOwner + "." + propObject;
            }
            if ((syn.DBLink != null) && (syn.DBLink.Length > 0))
            {
                propObject = propObject + "@" + syn.DBLink;
            }
            Properties.AddProperty(
                new OracleUILProperty(OracleRESStr.PropNameObject, propObject,
                                      OracleRESStr.PropDescObject, OracleRESStr.PropCatMisc));

            Properties.AddProperty(
                new OracleUILProperty(OracleRESStr.PropNamePublic, syn.IsPublic,
                                      OracleRESStr.PropDescPublic, OracleRESStr.PropCatMisc));
        }

        /// <summary>
        /// Opens the synonym designer for one synonym and returns its document, or null if anything
        /// inside the try fails. The synonym is fetched and initialized outside the try, so errors
        /// there reach the caller. An open document with the same id (built from name, owner,
        /// "Synonym" and connection id) is reused; only a newly created one is refreshed. The
        /// document's first existing designer view is shown, or a new view is created when it has
        /// none.
        /// </summary>
        internal static OracleUILSynonymDesignerDocData LaunchDocWindow(string dbObjectName, string dbObjectOwnerSchema,
            OracleUILConnCtx connCtx)
        {
            Synonym syn = connCtx.GetSynonym(dbObjectName, dbObjectOwnerSchema);
            syn.Initialize();
            try
            {
                string docId = OracleUILDocDataBase.GetDocId(dbObjectName, dbObjectOwnerSchema, "Synonym",
                    connCtx.UILConn.Id);
                OracleUILSynonymDesignerDocData doc = (OracleUILSynonymDesignerDocData)OracleUILGlobal.GetDoc(docId);
                if (doc == null)
                {
                    doc = new OracleUILSynonymDesignerDocData(connCtx, dbObjectName, dbObjectOwnerSchema);
                    doc.Refresh(true);
                }
                OracleUIVSynonymDesignerDocView uiv;
                IList docViews = doc.GetDocViews(typeof(OracleUIVSynonymDesignerDocView));
                if (docViews.Count > 0)
                    uiv = (OracleUIVSynonymDesignerDocView)(docViews[0]);
                else
                {
                    uiv = new OracleUIVSynonymDesignerDocView(doc);
                }
                uiv.VSGDocView.SetVisible(true, true);
                return doc;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                 "OracleUILSynNode.LaunchDocWindow", string.Format(
                     "Synonym designer cannot be launched. " + "Exception when Launching Synonym Designer for synonym: {0}.{1}",
                     dbObjectOwnerSchema, dbObjectName), 0, e);
            }
            return null;
        }

        // if a node wants to do pop any kind of drag and drop data, we just delegate the
        // job to PopDragAndDrop, which pops a child node's dradDropContainer
        internal override void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer)
        {
            // Follows the chain of synonyms to the first non-synonym target and lets that type's
            // node fill the container. It passes this node's synonym name and owner, with a null
            // owner when the synonym is public. Only table, view, procedure and function targets
            // add anything.
            Synonym syn = ConnCtx.GetSynonym(m_dbObjectName, m_dbObjectOwnerSchema);
            Synonym linkedSyn = syn;
            ArrayList visitedIds = new ArrayList();
            visitedIds.Add(GetId(m_dbObjectName, m_dbObjectOwnerSchema));
            while (true)
            {
                // A db link on this node's synonym ends the walk with nothing added.
                string dbLink = syn.DBLink;
                if ((dbLink != null) && (dbLink.Length > 0))
                {
                    // don't put any synonym linked to a db link in the drag and drop contaner
                    return;
                }
                string linkedObjectType = linkedSyn.ObjectType.ToUpper();
                string linkedObjectName = linkedSyn.ObjectName;
                string linkedObjectOwnerSchema = linkedSyn.ObjectOwner;
                if (!linkedObjectType.Equals("SYNONYM"))
                {
                    // we found our base object name
                    string synName = syn.Name;
                    string synOwnerSchema = syn.IsPublic ? null : syn.OwnerSchemaName;
                    switch (linkedObjectType)
                    {
                        case "TABLE":
                            OracleUILTabNode.PopDragAndDrop(dragDropContainer, ConnCtx, linkedObjectName, linkedObjectOwnerSchema, synName, synOwnerSchema);
                            break;
                        case "VIEW":
                            OracleUILViewNode.PopDragAndDrop(dragDropContainer, ConnCtx, linkedObjectName, linkedObjectOwnerSchema, synName, synOwnerSchema);
                            break;
                        case "PROCEDURE":
                            OracleUILProcNode.PopDragAndDrop(dragDropContainer, ConnCtx, linkedObjectName,
                                linkedObjectOwnerSchema, null, synName, synOwnerSchema, null);
                            break;
                        case "FUNCTION":
                            OracleUILFuncNode.PopDragAndDrop(dragDropContainer, ConnCtx, linkedObjectName,
                                linkedObjectOwnerSchema, null, synName, synOwnerSchema, null);
                            break;
                    }
                    return;
                }
                // The loop has no depth limit; it ends when a non-synonym target is found, a link
                // is seen, or the chain is broken or repeats itself.
                string linkedId = GetId(linkedObjectName, linkedObjectOwnerSchema);
                if (visitedIds.Contains(linkedId))
                {
                    return;
                }
                visitedIds.Add(linkedId);
                linkedSyn = ConnCtx.GetSynonym(linkedObjectName, linkedObjectOwnerSchema);
                // A missing synonym in the chain ends the walk with nothing added.
                if (null == linkedSyn)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Adds the synonym node keyword after the base keywords.
        /// </summary>
        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Synonym_Node");
        }
    }
}
