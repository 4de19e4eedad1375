/*
 * Represents one database sequence as a leaf node in an explorer tree, with commands to edit it in
 * a designer, drop it, generate its create script into a dialog or into an open database project,
 * and show privileges. The node id combines a type prefix with the owner and the name, and the
 * same id serves as the designer's document id. Most handlers look the sequence up again through
 * the connection context by owner and name instead of keeping it, so a sequence removed from the
 * database is found as null or deleted and reported. LaunchDocWindow is static so callers without
 * a node can open or reuse the designer.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Oracle.Management.Omo;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio;

namespace Oracle.VsDevTools
{
    public class OracleUILSeqNode : OracleUILConnChildNodeBase
    {
        /// <summary>
        /// Display name for this node type, read from resources once for the class.
        /// </summary>
        private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq);
        public new const string TypeId = "Seq@";
        /// <summary>
        /// Kept in a field so the create-script-to-project command stays referenced after
        /// OnInitCmdTarget.
        /// </summary>
        private OracleVSGCmd m_vsgCreateScript2ProjCmd;
    
        /// <summary>
        /// Returns the sequence category path for the owning schema with this sequence's id
        /// appended as the last element.
        /// </summary>
        public static ArrayList GetPath(string seqName, string seqOwnSchName, OracleUILConnCtx connCtx)
        {            
            ArrayList lst = OracleUILSeqCatNode.GetPath(connCtx, seqOwnSchName);
            lst.Add(GetId(seqName, seqOwnSchName));
            return lst;
        }

        /// <summary>
        /// Builds the same string as m_id in the constructor, so a node can be located by this id.
        /// </summary>
        public static string GetId(string seqName, string seqOwnSchName)
        {        
            return (TypeId + seqOwnSchName + "." + seqName);
        }


        /// <summary>
        /// The sequence argument is dereferenced at once, so it must not be null; only its name and
        /// owner are kept, not the object.
        /// </summary>
        public OracleUILSeqNode(OracleUILConnCtx connCtx, Sequence sequence, bool isSynonymChildNode)
            : base(connCtx, isSynonymChildNode)
        {
            m_dbObjectName = sequence.Name;
            m_dbObjectOwnerSchema = sequence.OwnerSchemaName;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Sequence;

            string tmpStr;

            // m_id is used as the documentId for seq designer. m_id MUST remain equal to documentId
            tmpStr = m_dbObjectOwnerSchema + "." + m_dbObjectName; 
            m_id = TypeId + tmpStr;
            // A sequence in the connection's own schema shows its bare name with rank 0; one in
            // another schema shows owner.name, such as HR.EMP_SEQ, with rank 1.
            if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
            {
                m_caption = m_dbObjectName;
                m_rank = 0;
            }
            else
            {
                m_caption = tmpStr;
                m_rank = 1;
            }
            m_icon = OracleRESOENodeIcon.Seq;

            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            // Synonym children get a different context menu from standalone sequence nodes.
            if (IsSynonymChildNode)
            {
                m_ctxMenuId = 4098;
            }
            else
            {
                m_ctxMenuId = 4152;
            }

            // Sequences have no child nodes in the tree.
            m_leaf = true;
            m_typeName = g_strTypeName;
        }


        protected override void OnInitCmdTarget()
        {
            // Base commands are registered first, then the sequence-specific ones are added.
            base.OnInitCmdTarget();
            OracleVSGCmd vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidEdit);
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdEdit);

            // Delete is created for both kinds of node, but only a standalone node gets the drop
            // handler, so deleting through a synonym child runs no drop from here.
            vsgCmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (uint)VSConstants.VSStd97CmdID.Delete);
            if (!IsSynonymChildNode)
            {
                vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdDrop);
            }
      
            m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateScript, new OracleVSGCmdExecHandler(OnCmdCreateScript)));
            m_cmdTarget.AddCmd( new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidPrivileges, new OracleVSGCmdExecHandler(OnCmdPrivileges)));           
            m_vsgCreateScript2ProjCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateScript2Project);
            m_vsgCreateScript2ProjCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript2Project);
        }

        public string SeqName
        {
            get
            {
                return m_dbObjectName;
            }
        }

        /// <summary>
        /// If the sequence can no longer be found, a not-exists message is shown and nothing is
        /// refreshed; otherwise the fetched object is initialized and then refreshed.
        /// </summary>
        protected override void OnRefreshData(ref bool recurse)
        {
            Sequence seq = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);
            if (seq == null)
            {
                DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq) + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
                return;
            }
            seq.Initialize();
            seq.Refresh();
        }

        /// <summary>
        /// Asks the shared prompt whether dropping may proceed, passing false, where the refresh
        /// check passes true.
        /// </summary>
        protected override bool OnPreDropData()
        {
            Sequence seq = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);
            return OnObjectDeletedPromptUser(seq, SchemaObjectType.Sequence, false);
        }

        protected override bool OnPreRefresh()
        {
            Sequence seq = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);
            return OnObjectDeletedPromptUser(seq, SchemaObjectType.Sequence, true);
        }

        /// <summary>
        /// Replaces this node with a new one built from a freshly fetched sequence, keeping the
        /// synonym-child flag.
        /// </summary>
        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            node = new OracleUILSeqNode(ConnCtx, ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema), IsSynonymChildNode);
        }

        protected override void OnPopChildren()
        {
            PopChildren();
        }

        private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                ConnCtx.UILConn.Open();//Has to open connection to call ConnCtx.GetSequence    

                // A null result or a sequence marked deleted both count as missing.
                Sequence seq = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);
                if (seq == null || OracleUILHelper.IsObjectDeleted(seq))
                {
                    string objName = (m_dbObjectOwnerSchema + "." + m_dbObjectName);
                    string nodeDesc = OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq) + "@" + ConnCtx.UILConn.Name;

                    DisplayObjecNotExistsMsg(nodeDesc, objName);

                    // The node is collapsed, its children removed and its icon switched to the
                    // error icon so the tree shows that the sequence is gone.
                    this.UIVNode.IsExpanded = false;
                    DepopChildren();
                    Icon = OracleRESOENodeIcon.SequenceError;
                    return;
                }

                new OracleUILGenerateSqlDialog(ConnCtx.UILConn, new OmoObject[] { seq }).Run();
            }
            catch (Exception e)
            {
                // Failures, including opening the connection, are only logged; the user sees no
                // message from this handler.
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Requires an open database project and stops with a critical message otherwise. For a
        /// non-empty project name, it generates the create script for this single sequence and adds
        /// it to the project under the sequence's name, owner and the connection's TNS alias. An
        /// empty project name ends the command silently; errors are shown in a message box and
        /// logged.
        /// </summary>
        private void OnCmdCreateScript2Project(object source, OracleVSGCmdExecArgs args)
        {
            OracleVSGPkg vsgPackage = OracleUILGlobal.VSGPkg;
            OracleUILDBProjectServices dbProjServices = vsgPackage.DBProjectServices;

            if (!(dbProjServices.IsDBProjectOpen()))
            {
                vsgPackage.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                    OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen), 0,
                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                return;
            }

            try
            {
                //Open a project and get ICollection
                string dbProjName = dbProjServices.GetDBProjectName();

                if (dbProjName != String.Empty)
                {
                    string[] seqNames = { m_dbObjectName };
                    ICollection seqSqlCollection = dbProjServices.GenerateCreateScriptAsync(ConnCtx, seqNames,
                                                        m_dbObjectOwnerSchema, OracleUILObjectType.Sequence);

                    dbProjServices.AddScriptToProject(dbProjName, seqSqlCollection, this.m_dbObjectName, this.m_dbObjectOwnerSchema,
                                                        ConnCtx.UILConn.TnsAlias, OracleUILObjectType.Sequence);
                }
            }
            catch (Exception e)
            {
                vsgPackage.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen),
                    e.Message), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Critical);

                OracleSVCDbg.WriteLine(e);
            }
        }

        private void OnCmdEdit(object source, OracleVSGCmdExecArgs args)
        {
            LaunchDocWindow(m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx);            
        }

        /// <summary>
        /// True so that a double click opens the designer through OnUIVNodeDoubleClicked.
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
        /// When justDoTheCleanUp is false, the drop SQL is echoed to the output pane and the
        /// sequence is dropped in the database. In both modes it is removed from the cached
        /// sequence collection and this node from its parent. In cleanup-only mode no SQL is sent;
        /// a refresh is attempted and any exception from it is ignored.
        /// </summary>
        protected override void OnDropData(bool justDoTheCleanUp)
        {
            Sequence seq = ConnCtx.GetSequence(this.m_dbObjectName, m_dbObjectOwnerSchema);
            
            if (!justDoTheCleanUp)
            {
                seq.Initialize();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(seq.GetDropSQL(OracleUILConn.AppendSchemaName));
                seq.Drop(OracleUILConn.AppendSchemaName);
            }

            SequenceCollection seqs = ConnCtx.GetSequences();
            if (seqs != null)
            {
                seqs.Remove(seq);
            }

            if (justDoTheCleanUp)
            {
                try
                {
                    seq.Refresh();
                }
                catch
                {
                }
            }

            seq = null;
            // Detaching from the parent comes last, after the database and cache work.
            m_parent.RemChild(this);
        }


        #region Shared helpers

        /// <summary>
        /// Opens the sequence designer for owner.name, reusing an open document with the same
        /// document id and its first existing view, or creating them. Returns the document, or null
        /// when the sequence is not found (logged), when it is deleted and no document is open yet,
        /// or when an exception occurs (logged).
        /// </summary>
        internal static OracleUILSequenceDesignerDocData LaunchDocWindow(string dbObjectName, string dbObjectOwnerSchema, OracleUILConnCtx connCtx)
        {
            Sequence seq = connCtx.GetSequence(dbObjectName, dbObjectOwnerSchema);
            OracleUILSequenceDesignerDocData doc = null;
            if (seq == null)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleSeqNode.LaunchDocWindow", 
                    string.Format("Cannot launch Sequence Designer for sequence object {0}.{1}. Sequence object does not exist in the database",
                    dbObjectOwnerSchema, dbObjectName), 0, null);
                return null;
            }
            seq.Initialize();
            try
            {                
                String docId = OracleUILDocDataBase.GetDocId(dbObjectName, dbObjectOwnerSchema, "Sequence", connCtx.UILConn.Id);
                // An already open document is reused without checking whether the sequence has
                // been deleted.
                doc = (OracleUILSequenceDesignerDocData)OracleUILGlobal.GetDoc(docId);
           
                if (doc == null)
                {
                    if (OracleUILHelper.IsObjectDeleted(seq))
                    {
                        return null;
                    }
                    doc = new OracleUILSequenceDesignerDocData(connCtx, dbObjectName, dbObjectOwnerSchema);
                    // A new document is refreshed before any view is attached to it.
                    doc.Refresh(true);
                }

                OracleUIVSequenceDesignerDocView seqDocView = null;
                IList views = doc.GetDocViews(typeof(OracleUIVSequenceDesignerDocView));
                if (views.Count > 0)
                {
                    seqDocView = (OracleUIVSequenceDesignerDocView)views[0];
                }
                else
                {
                    seqDocView = new OracleUIVSequenceDesignerDocView(doc);
                }
                // Shows and activates the view, whether reused or newly created.
                seqDocView.VSGDocView.SetVisible(true, true);
                return doc;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILSeqNode.LaunchDocWindow",
                  String.Format("Sequence designer cannot be launched. Exception when Launching Sequence Designer for sequence: {0}.{1}", dbObjectOwnerSchema, dbObjectName), 0, e);
            }

            return null;
        }
        #endregion Shared helpers

        /// <summary>
        /// Adds the common properties from the base class, then sequence settings in a fixed order:
        /// direction, minimum, maximum, interval, cache size, start value, cycle and order.
        /// </summary>
        protected override void OnPopProperties()
        {
            Sequence theSeq = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);
            if( theSeq == null ){
                DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq) + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
                return;
            }
            theSeq.Initialize();
            base.OnPopProperties(theSeq);

            Object propVal;

            // Direction is shown as the text "Ascending" or "Descending" rather than as a flag.
            if (theSeq.Ascending)
            {
                propVal = "Ascending";
            }
            else
            {
                propVal = "Descending";
            }
            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameType, propVal, OracleRESStr.PropDescType, OracleRESStr.PropCatMisc));

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameMin, theSeq.MinimumValue, OracleRESStr.PropDescMin, OracleRESStr.PropCatMisc));

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameMax, theSeq.MaximumValue, OracleRESStr.PropDescMax, OracleRESStr.PropCatMisc));

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameInterval, theSeq.Interval, OracleRESStr.PropDescInterval, OracleRESStr.PropCatMisc));

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameCache, theSeq.CacheSize, OracleRESStr.PropDescCache, OracleRESStr.PropCatMisc));

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameStartWith, theSeq.StartWith, OracleRESStr.PropDescStartWith, OracleRESStr.PropCatMisc));

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameCycle, theSeq.Recycle, OracleRESStr.PropDescCycle, OracleRESStr.PropCatMisc));

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameOrder, theSeq.Order, OracleRESStr.PropDescOrder, OracleRESStr.PropCatMisc));

            string timeCreated = String.Empty, timeEdited = String.Empty;
            // Creation and modification times are filled only when State equals 1; in any other
            // state both show as empty strings.
            if (theSeq.State == (ObjectState)1)
            {
                timeCreated = theSeq.OracleCreateDateTime;
                timeEdited = theSeq.OracleModifyDateTime;
            }

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeCreated, timeCreated, OracleRESStr.PropDescTimeCreated, OracleRESStr.PropCatMisc));
            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeEdited, timeEdited, OracleRESStr.PropDescTimeEdited, OracleRESStr.PropCatMisc));

        }

        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            // The sequence keyword is added after the base keywords.
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Sequence_Node");
        }
    }
}
