/*
 * Tree node that groups one connection's schemas and builds its children from the connection's
 * user list after applying the exclude and include name lists. Each admitted user becomes a schema
 * node over a new per-user context, which is also registered on the connection node found by path
 * from the explorer root. A refresh reopens the connection, refreshes its object model and
 * rebuilds this node from the same connection. A context-menu command opens a query window on the
 * connection.
 */
using System;
using System.Collections;
using OM = Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    internal sealed class OracleUILSchCatNode : OracleUILNodeBase
    {
        public const String TypeId = "SchCat@";
        public readonly OracleUILConn Conn;
        private static String g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionSchCat);

        /// <summary>
        /// The result is the connection node's path, with "SchCat@" appended only when the
        /// connection's role is not Default.
        /// </summary>
        public static ArrayList GetPath(
            OracleUILConn conn)
        {
            ArrayList path = OracleUILConnNode.GetPath(conn);
            // Add schema catetory for exploring owner schema only.
            if (conn.Role != Oracle.Management.Omo.DBAPrivilegeType.Default)
                path.Add(GetId());
            return path;
        }

        public static String GetId()
        {
            return TypeId;
        }

        public OracleUILSchCatNode(
            OracleUILConn conn)
        {
            Conn = conn;
            m_id = GetId();
            m_caption = g_strNodeCaption;
            m_icon = OracleRESOENodeIcon.SchCat;
            m_rank = 1000;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4192;
        }

        protected override void OnRefreshData(
            ref bool recurse)
        {
            // The connection is opened before its object model is refreshed, and recurse is then
            // set to false for the caller.
            Conn.Open();
            Conn.OmoConn.Refresh();
            recurse = false;
        }

        protected override void OnRefreshNode(
            out OracleUILNodeBase node)
        {
            node = new OracleUILSchCatNode(Conn);
        }

        protected override void OnPopChildren()
        {
            OM.UserCollection users = Conn.OmoConn.GetUsers(false, null);
            ArrayList children = new ArrayList();
            // The connection node is looked up by walking its path from the explorer root. If it
            // is not found, contexts are still created for the child nodes but are not registered
            // on it.
            String[] path = OracleUILConnNode.GetPath(Conn).ToArray(typeof(String)) as String[];
            OracleUILConnNode connNode = OracleUILNodeBase
                .PathToNode(OracleUILGlobal.UILOE.RootNode, path) as OracleUILConnNode;
            foreach (OM.User user in users)
            {
                // Check for excluded schemas
                bool bExcludeSchema = false;
                bool bIncludeSchema = false;
                String excludedSchemaName = String.Empty;

                // Check if the user schema is on the (case sensitive) list
                if (Conn.ExcludeSchemaNames != null)
                {
                    // Exclude entries wrapped in double quotes are compared exactly once the
                    // quotes are stripped, and other entries are upper-cased. For example, "Hr" in
                    // quotes matches only Hr, while hr matches HR. A lone quote character fails
                    // the length check and is compared as is.
                    foreach (String _excludedSchemaName in Conn.ExcludeSchemaNames)
                    {
                        excludedSchemaName = _excludedSchemaName;

                        if (excludedSchemaName.StartsWith("\"") &&
                            excludedSchemaName.EndsWith("\"") &&
                            (excludedSchemaName.Length > 1)
                            )
                        {
                            // This is a case sensitive name, get rid of the beginning and ending "
                            excludedSchemaName = excludedSchemaName.Remove(0, 1);
                            excludedSchemaName = excludedSchemaName.Remove(excludedSchemaName.Length - 1, 1);
                        }
                        else
                        {
                            excludedSchemaName = excludedSchemaName.ToUpper();
                        }

                        if (user.Name.Equals(excludedSchemaName))
                        {
                            bExcludeSchema = true;
                            break;
                        }
                    }
                }

                // A null include list admits every user, while a non-null list admits only the
                // names it holds, so an empty list admits none.
                if (Conn.IncludeSchemaNames != null)
                {
                    foreach (String _includedSchemaName in Conn.IncludeSchemaNames)
                    {
                        // Include entries are trimmed before the quote check and again after the
                        // quotes are removed, so a quoted entry with padding such as " Hr " still
                        // matches Hr.
                        String includedSchemaName = _includedSchemaName.Trim();

                        if (includedSchemaName.StartsWith("\"") &&
                            includedSchemaName.EndsWith("\""))
                        {
                            // This is a case sensitive name, get rid of the beginning and ending "
                            includedSchemaName = includedSchemaName.Substring(1, includedSchemaName.Length - 2).Trim();
                        }
                        else
                        {
                            includedSchemaName = includedSchemaName.ToUpper();
                        }

                        if (user.Name.Equals(includedSchemaName))
                        {
                            bIncludeSchema = true;
                            break;
                        }
                    }

                }
                else
                {
                    // include all except the one in the exclude list
                    bIncludeSchema = true;
                }

                // Only add if the user is not in the list of schemas not to be filtered
                if (!bExcludeSchema)
                {
                    // Exclusion wins over inclusion, so a name on both lists is left out. On an
                    // admin connection, the user matching the connection's owner schema is skipped
                    // as well.
                    if (bIncludeSchema)
                    {
                        // Make sure this does not add DBA schema for admin connection
                        if (!Conn.IsAdminConn || !Conn.OmoConn.OwnerSchemaName.Equals(user.Name))
                        {
                            // The same per-user context backs both the registration on the
                            // connection node and the new schema node.
                            OracleUILConnCtx connCtx = new OracleUILConnCtx(Conn, user.Name);
                            if (connNode != null)
                                connNode.AddOracleUILConnectionCtx(connCtx, user.Name);
                            children.Add(new OracleUILSchNode(connCtx));
                        }
                    }
                }
            }
            // Children are collected during the loop and added in one call afterwards.
            AddChildren(children);
        }

        protected internal override void GetHelpKeywords(
            ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Schemas_Node");
        }

        protected override void OnInitCmdTarget()
        {
            base.OnInitCmdTarget();
            // Registers command 54 of the OracleRESSat.guidCmdSet command set to open a query
            // window on this node's connection.
            m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet,
                54u,
                new OracleVSGCmdExecHandler(OnCmdLaunchQuery)));
        }

        private void OnCmdLaunchQuery(
            object source,
            OracleVSGCmdExecArgs args)
        {
            LaunchQueryWindow(Conn);
        }
    } // OracleUILSchCatNode
}
