using System;
using System.Collections;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The Java Classes Category node.
    /// </summary>
    public sealed class OracleUILJavaClassCatNode : OracleUILConnChildNodeBase
    {
        /// <summary>
        /// Defines the type ID.
        /// </summary>
        public const System.String TypeId = "JavaClassCat@";

        /// <summary>
        /// Holds the correct caption for the node.
        /// </summary>
        private static System.String g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionJavaClassCat);

        /// <summary>
        /// Constructs the node.
        /// </summary>
        /// <param name="connCtx">The Connection Context</param>
        public OracleUILJavaClassCatNode(OracleUILConnCtx connCtx)
            : base(connCtx)
        {
            m_id = TypeId;
            m_caption = g_strNodeCaption;
            m_icon = OracleRESOENodeIcon.JavaClassCat;
            // Rank 1000 orders this category relative to sibling categories, such as packages at
            // 500.
            m_rank = 1000;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4149;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.JavaClass;
        }

        /// <summary>
        /// Called when data needs to be refreshed.
        /// </summary>
        /// <param name="recurse">Whether to refresh children.</param>
        protected override void OnRefreshData(ref bool recurse)
        {
            // Only the Java class collection is reloaded; recurse is cleared because the children
            // are rebuilt from it.
            ConnCtx.RefreshCollection(OracleUILConnCollectionType.JavaClass);
            recurse = false;
        }

        /// <summary>
        /// Called to refresh the node.
        /// </summary>
        /// <param name="node">The new node.</param>
        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            node = new OracleUILJavaClassCatNode(ConnCtx);
        }

        /// <summary>
        /// Called to populate the children.
        /// </summary>
        protected override void OnPopChildren()
        {
            // One child node is created per Java class in the connection's cached collection; an
            // empty collection yields no children.
            JavaClassCollection javaClasses = ConnCtx.GetJavaClasses();

            ArrayList children = new ArrayList();
            foreach (JavaClass javaClass in javaClasses)
            {
                children.Add(new OracleUILJavaClassNode(ConnCtx, javaClass, false));
            }
            AddChildren(children);
        }

        /// <summary>
        /// Helps Collect keywords.
        /// </summary>
        /// <param name="helpKeywords">The accumulator for keywords collected.</param>
        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add(@"Oracle.ODT.VSDevTools.ServerExplorer.Java_Classes_Node");
        }
    }
}
