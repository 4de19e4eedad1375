/*
 * Represents the CLR assemblies category under a schema in the Server Explorer tree and builds one
 * child node for each assembly the connection context returns. GetPath builds this node's path by
 * appending its fixed id to the schema node's path. For a Sysdba connection a deploy command is
 * attached that runs the CLR wizard against this node's connection. A refresh reloads only the
 * assembly collection and replaces this node with a new instance instead of refreshing each child.
 */
using System;
using System.Collections;
using Oracle.Management.Omo;
using DBAPrivilegeType = Oracle.Management.Omo.DBAPrivilegeType;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// UIL node for the category CLR Assemblies
    /// </summary>
    public class OracleUILCLRAssemblyCatNode : OracleUILConnChildNodeBase
    {
        /// <summary>
        /// The type of the node.
        /// </summary>
        public const string TypeId = "CLRAsmCat@";

        /// <summary>
        /// 获取CLRAsmCat@节点的相对路径
        /// </summary>
        /// <param name="connCtx">当前连接</param>
        /// <param name="ownerSchemaName">当前选中的模式名称</param>
        /// <returns>当前node的相对路径</returns>
        public static ArrayList GetPath(OracleUILConnCtx connCtx
                            , string ownerSchemaName)
        {
            // The schema node's path list is extended in place: a list of n entries gains TypeId
            // as entry n + 1.
            ArrayList vAL = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);
            vAL.Add(GetId());
            return vAL;
        }

        public static string GetId()
        {
            return TypeId;
        }

        /// <summary>
        /// A UIL object just for categorizing connection's CLR assemblies
        /// </summary>
        /// <param name="connCtx">Information of UI connection</param>
        public OracleUILCLRAssemblyCatNode(OracleUILConnCtx connCtx)
            : base(connCtx)
        {
            // The id is the same TypeId string that GetId returns and GetPath appends, so the tree
            // path and the node agree.
            m_id = TypeId;
            m_caption = g_strNodeCaption;
            m_icon = OracleRESOENodeIcon.CLRAsmCat;
            m_rank = 1100;

            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4163;

			// These privileges-dialog values mark the node as a category node for assemblies.
			m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Assembly;
        }

        protected override void OnInitCmdTarget()
        {
            // The base commands are set up first, and the role-specific command is then added to
            // the same command target.
            base.OnInitCmdTarget();

            // The deploy command exists only for Sysdba connections; other roles get just the base
            // class's commands.
            if (ConnCtx.UILConn.Role == DBAPrivilegeType.Sysdba)
            {
                OracleVSGCmd vCmd = null;

                vCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 53u);
                vCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDeployCLRAssembly);
            }
        }

        protected override void OnRefreshData(ref bool recurse)
        {
            // Only the CLR assembly collection is reloaded; clearing recurse stops a
            // child-by-child refresh, and OnRefreshNode supplies a new instance of this node
            // instead.
            ConnCtx.RefreshCollection(OracleUILConnCollectionType.CLRAssembly);
            recurse = false;
        }

        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            node = new OracleUILCLRAssemblyCatNode(ConnCtx);
        }

        /// <summary>
        /// 构建CLR Assembly节点，添加到CLR Assemblies下
        /// </summary>
        protected override void OnPopChildren()
        {

            AssemblyCollection assemblies = ConnCtx.GetAssemblies();

            // The list is sized to the assembly count, because at most one child is created for
            // each assembly.
            ArrayList vChildren = new ArrayList(assemblies.Count);

            foreach (Assembly assembly in assemblies)
            {
                // A failure on one assembly is written to the debug log and that assembly is left
                // out, so the others still appear.
                try
                {
                    vChildren.Add(new OracleUILCLRAssemblyNode(this.ConnCtx, assembly, false));
                }

                catch (Exception Ex)
                {
                    OracleSVCDbg.WriteLine(Ex);
                }
            }

            // Children are added in a single call after the loop, in the collection's order.
            AddChildren(vChildren);
        }

        private void OnCmdDeployCLRAssembly(object source, OracleVSGCmdExecArgs args)
        {
            OracleUILCLRWizard vWizard = new OracleUILCLRWizard();

             try
             {
                 // The connection is preset and the wizard's connection page is skipped, so the
                 // deployment always targets this node's connection.
                 vWizard.Conn = this.ConnCtx.UILConn;
                 ((OracleUIVCLRWizard)vWizard.UIVDialog).SkipConnectionPage = true;




                 vWizard.Run();
             }
             catch (OracleIntEx vEx)
             {
                 // A user cancel marks the command as cancelled instead of propagating; any other
                 // internal exception is rethrown to the caller.
                 if (vEx.ExType == OracleIntExType.UserCancel)
                 {
                     args.Cancel = true;
                 }
                 else
                 {
                     throw vEx;
                 }
             }

            
        }


        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);

            // This keyword is added after the base keywords, so it is last in the list.
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.NET_Assemblies_Node");
        }

        /// <summary>
        /// 这个节点的标题内容
        /// </summary>
        private static string g_strNodeCaption = OracleSVCRes.GetString(
            OracleRESStr.NodeCaptionCLRAsmCat); 
    }
}
