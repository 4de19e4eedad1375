/*
 * A Server Explorer category node under a schema that lists the connection's CLR assemblies as
 * child nodes. Its path is the schema node's path plus its own fixed id. Refreshing it reloads the
 * connection's assembly collection and rebuilds the node. For SysDBA connections its command
 * target also gets a deploy command that runs the CLR wizard on this connection.
 */
using System;
using System.Collections;
using VSLangProj80;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

using Microsoft.VisualStudio.Shell.Interop;
using VSLangProj;

namespace Oracle.VsDevTools
{
    //The OracleUILCLRAssemblyCatNode represents the new Assembly(s) category node in server explorer.
    //Under it are the user-defined CLR file nodes.
    public class OracleUILCLRAssemblyCatNode : OracleUILConnChildNodeBase
    {
        #region ID

        /// <summary>
        /// Takes the owner schema node's path and appends this node's id, so the returned list ends
        /// with TypeId.
        /// </summary>
        public static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchemaName)
        {
            ArrayList al = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);
            
            al.Add(GetId());

            return al;
        }

        public static string GetId()
        {
            return TypeId;
        }

        /// <summary>
        /// Used as the node id, so every instance of this category carries the same id.
        /// </summary>
        public const string TypeId = "CLRAsmCat@";

        #endregion

        #region Constructor

        public OracleUILCLRAssemblyCatNode(OracleUILConnCtx connCtx)
            : base(connCtx)
        {
            // Every instance gets the same fixed settings; only the connection context differs.
            m_id            = OracleUILCLRAssemblyCatNode.TypeId;
            m_caption       = g_strNodeCaption;
            m_icon          = OracleRESOENodeIcon.CLRAsmCat;
            m_rank          = 1100;
            m_ctxMenuGuid   = OracleRESSat.guidCmdSet;
            m_ctxMenuId     = 4163;
            m_nodeType      = OracleUILPrivilegesDialog.NodeType.CategoryNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Assembly;
        }

        #endregion

        #region Funtion

        protected override void OnInitCmdTarget()
        {
            // Base commands are set up first, and the deploy command is added only for SysDBA
            // connections; other roles get no handler for it.
            base.OnInitCmdTarget();

            //Only DBAs can deploy CLR assembly.
            if (ConnCtx.UILConn.Role == DBAPrivilegeType.SysDBA)
            {
                OracleVSGCmd cmd = null;

                // Command 53 of the command set is created on this node's command target and
                // routed to the wizard handler below.
                cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 53u);
                cmd.Execed += new OracleVSGCmdExecHandler(OnCmdDeployCLRAssembly);
            }
        }

        protected override void OnRefreshData(ref bool recurse)
        {
            // Reloads only the CLR assembly collection on the connection and sets recurse to
            // false.
            ConnCtx.RefreshCollection(OracleUILConnCollectionType.CLRAssembly);

            recurse = false;
        }

        protected override void OnRefreshNode( out OracleUILNodeBase node )
        {
            // Refreshing replaces this node with a new instance on the same connection.
            node = new OracleUILCLRAssemblyCatNode( ConnCtx );
        }

        protected override void OnPopChildren()
        {
            AssemblyCollection assemblies = ConnCtx.GetAssemblies();

            // The capacity equals the assembly count, which is the most children that can be
            // added.
            ArrayList children = new ArrayList( assemblies.Count );

            foreach( Assembly curAssembly in assemblies )
            {
                // If building one assembly node fails, the error goes to the debug log and that
                // node is left out, so the other assemblies still get their nodes.
                try
                {
                    children.Add( new OracleUILCLRAssemblyNode( ConnCtx, curAssembly, false ) );
                }
                catch( Exception ex )
                {
                    OracleSVCDbg.WriteLine( ex );
                }
            }

            AddChildren( children );
        }

        #endregion

        #region Event Handler

        //Launch CLR Wizard to deploy CLR assembly into oracle server.
        private void OnCmdDeployCLRAssembly(object source, OracleVSGCmdExecArgs args)
        {
            OracleUILCLRWizard clrWiz = new OracleUILCLRWizard();

            try
            {
                // The wizard is bound to this node's connection and skips its connection page,
                // since the connection is already known.
                clrWiz.Conn = ConnCtx.UILConn;
                ((OracleUIVCLRWizard)clrWiz.UIVDialog).SkipConnectionPage = true;
                
                clrWiz.Run();

            }
            catch(OracleIntEx e)
            {
                // A user cancel in the wizard becomes a cancelled command; any other internal
                // exception is thrown again.
                if(e.ExType == OracleIntExType.UserCancel)
                    args.Cancel = true;
                else
                    throw e;
            }

        }
        #endregion

        #region Overridden OracleUILConnChildNodeBase methods

        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);

            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.NET_Assemblies_Node");
        }
        #endregion

        /// <summary>
        /// The caption resource is read once, when the type is first used, and shared by all
        /// instances.
        /// </summary>
        static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionCLRAsmCat);
    }
}
