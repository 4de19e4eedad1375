/*
 * Represents the sequence category under a schema in a connection's tree. Its path is the schema
 * node's path plus a constant id, and the constructor fixes its caption, icon, rank, context menu
 * and privilege type. Refreshing reloads the connection context's sequence collection, and
 * populating builds one child per sequence, logging and skipping any that fail. One command opens
 * a designer for a new sequence and reports failures in a message box; the other goes to
 * OnCmdPrivileges.
 */
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public class OracleUILSeqCatNode : OracleUILConnChildNodeBase
    {
        public const string TypeId = "SeqCat@";
        /// <summary>
        /// The caption is read from resources once, when the type initializes, and is shared by
        /// every instance.
        /// </summary>
        private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionSeqCat);

        /// <summary>
        /// Takes the owner schema's path from OracleUILSchNode.GetPath and appends this node's id
        /// as the last element.
        /// </summary>
        public static System.Collections.ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchemaName)
        {
            System.Collections.ArrayList path = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);
            path.Add(GetId());
            return path;
        }

        /// <summary>
        /// The id is the constant TypeId, the same for every instance; GetPath puts the schema's
        /// path in front of it.
        /// </summary>
        public static string GetId()
        {
            return OracleUILSeqCatNode.TypeId;
        }

        public OracleUILSeqCatNode(OracleUILConnCtx connCtx) : base(connCtx)
        {
            m_id = TypeId;
            m_caption = g_strNodeCaption;
            m_icon = OracleRESOENodeIcon.SeqCat;
            m_rank = 800;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4129;
            m_nodeType = global::Oracle.VsDevTools.OracleUILPrivilegesDialog.NodeType.CategoryNode;
            m_objectTypeOfNode = global::Oracle.VsDevTools.OracleUILPrivilegesDialog.ObjectTypeOfNode.Sequence;
        }

        /// <summary>
        /// Base commands are set up first. Command 20 is created and then given the create-sequence
        /// handler, while command 76 is added already bound to OnCmdPrivileges.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            base.OnInitCmdTarget();

            OracleVSGCmd cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 20u);
            cmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateSequence);
            m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u, OnCmdPrivileges));
        }

        /// <summary>
        /// Reloads only the sequence collection and hands recurse back to the caller as false.
        /// </summary>
        protected override void OnRefreshData(ref bool recurse)
        {
            ConnCtx.RefreshCollection(global::Oracle.VsDevTools.OracleUILConnCollectionType.Sequence);
            recurse = false;
        }

        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            node = new OracleUILSeqCatNode(ConnCtx);
        }

        /// <summary>
        /// Each sequence node is built in its own try, so a failure is logged and skipped while the
        /// rest are still added; an empty collection adds an empty list.
        /// </summary>
        protected override void OnPopChildren()
        {
            SequenceCollection seqs = ConnCtx.GetSequences();
            System.Collections.ArrayList al = new System.Collections.ArrayList();

            foreach (Sequence s in seqs)
            {
                try
                {
                    al.Add(new OracleUILSeqNode(ConnCtx, s, false));
                }
                catch (System.Exception x)
                {
                    OracleSVCDbg.WriteLine(x);
                }
            }

            AddChildren(al);
        }

        /// <summary>
        /// Creates doc data for a new sequence, wraps it in a designer view and shows it; any
        /// exception along the way is logged and its message shown in an OK message box.
        /// </summary>
        private void OnCmdCreateSequence(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                OracleUILSequenceDesignerDocData uildocData =
                    OracleUILSequenceDesignerDocData.CreateNewSequence(ConnCtx);

                OracleUIVSequenceDesignerDocView uivdocView =
                    new OracleUIVSequenceDesignerDocView(uildocData);

                uivdocView.VSGDocView.SetVisible(true, true);
            }
            catch (System.Exception x)
            {
                OracleSVCDbg.WriteLine(x);

                OracleUILGlobal.VSGPkg.ShowMessageBox
                    (OracleUILGlobal.UILContext.MessageBoxTitle, x.Message,
                    0u, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
        }

        protected internal override void GetHelpKeywords(System.Collections.ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Sequences_Node");
        }
    }
}
