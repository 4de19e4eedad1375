  namespace Oracle.VsDevTools
  {
    using Microsoft.VisualStudio.Shell.Interop;

    using System;
    using System.Collections;
    using System.Windows.Forms;

  using Omo = Oracle.Management.Omo;

  /// <summary>
  /// <para>
  /// <c>OracleUILSchCatNode</c> class encapsulates a scemacategory node. It 
  /// represents a node in the Visual Studio Server Explorer. It contains the
  /// methods that handle scemacategory level commands.
  /// </para>
  /// </summary>
  /// <remarks>
  /// This class supports the launch query command.
  /// </remarks>
  internal sealed class OracleUILSchCatNode : OracleUILNodeBase
  {
    /// <summary>
    /// This is the node id used in tree paths and compared by PathToNode.
    /// </summary>
    public const string TypeId = "SchCat@";

    public readonly OracleUILConn Conn;

    /// <summary>
    /// Static method is used to get the path
    /// </summary>
    /// <param name="conn">Stores the Data Source information</param>
    /// <returns>Strings which represent node object ids never includes Id of 
    /// Recent Root suffix as needed for showing it</returns>
    public static ArrayList GetPath(OracleUILConn conn)
    {
      ArrayList ret = OracleUILConnNode.GetPath(conn);
      
      // The schema category node only appears in the path for non-default roles. For the default
      // role, the path equals the connection node's path.
      if (conn.Role != Role.Default)
      {
        ret.Add(GetId());
      }

      return ret;
    }

    /// <summary>
    /// Get the id of the current node
    /// </summary>
    /// <returns>Id of the current node</returns>
    public static string GetId()
    {
      return TypeId;
    }

    static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionSchCat);

    /// <summary>
    /// Constructor for OracleUILSchCatNode.
    /// Initialize SchCat node's data source and member variables.
    /// </summary>
    /// <param name="conn">Data source information to SchCatNode</param>
    public OracleUILSchCatNode(OracleUILConn conn)
    {
      Conn          = conn;

      m_id          = GetId();
      m_caption     = g_strNodeCaption;
      m_icon        = OracleRESOENodeIcon.SchCat;
      // The rank orders this node among its siblings. The guid and id pair selects the context
      // menu shown for it.
      m_rank        = 1000;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_ctxMenuId   = 4192;
    }

    /// <summary>
    /// Overriden method inherited from Node class
    /// User must override this method to define what data should be returned 
    /// after refreshing this node
    /// </summary>
    /// <param name="recurse">Data should be returned after Refreshing node</param>
    protected override void OnRefreshData(ref bool recurse)
    {         
      // The connection is opened before the metadata refresh so that the next population of
      // children sees the current user list.
      Conn.Open();
      Conn.OmoConn.Refresh();
      recurse = false;
    }

    /// <summary>
    /// User must override this method to refresh the node
    /// </summary>
    /// <param name="node">Node to be refreshed</param>
    protected override void OnRefreshNode(out OracleUILNodeBase node)
    {
      // A fresh node is created over the same connection, so refreshing never replaces Conn.
      node = new OracleUILSchCatNode(Conn);
    }

    /// <summary>
    /// Pop up children of the schema category root node
    /// This shows all available database users in the data source
    /// </summary>
    protected override void OnPopChildren()
    {
      Omo.UserCollection users = Conn.OmoConn.GetUsers(false);
      ArrayList omoSchNodes    = new ArrayList();

      // The connection node is located by its path from the root. If it is not found, schema nodes
      // are still added but their contexts are not registered with it.
      string[] nodePath = (string[])OracleUILConnNode.GetPath(Conn).ToArray(typeof(string));
      OracleUILConnNode connNode = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, nodePath) as OracleUILConnNode;

      bool bOmoObject, usernameIsum;
      string username;

      foreach (Omo.User user in users)
      {
        // Flags are reset for each user so that a match on an earlier user cannot carry over.
        usernameIsum    = false;
        bOmoObject      = false;
        username        = String.Empty;

        if (Conn.ExcludeSchemaNames != null)
        {
          // First, see if it is one of the schemas to be excluded
          // Exclude schemas take priority over include schemas

          for (int i = 0; i < Conn.ExcludeSchemaNames.Length; i++)
          {
            username = Conn.ExcludeSchemaNames[i];

            // Quoted names keep their case with the quotes removed, and unquoted names are
            // uppercased. For example, "Scott" in quotes becomes Scott and scott becomes SCOTT.
            // Exclude names are not trimmed, so a leading space skips the quote handling. The
            // length check stops a lone quote from being reduced to an empty string and then
            // failing on Remove(-1).
            if (username.StartsWith("\"") && username.EndsWith("\"") && username.Length > 1)
            {
              username = username.Remove(0, 1);
              username = username.Remove(username.Length - 1, 1);
            }
            else
            {
              username = username.ToUpper();
            }
            // The match is ordinal and case-sensitive, which is why unquoted names are uppercased
            // first.
            if (user.Name.Equals(username))
            {
              bOmoObject = true;
              break;       
            }
          }
        }

        // A null include list shows every schema. A non-null empty list shows none.
        if (Conn.IncludeSchemaNames != null)
        {
          // Secondly, check if it is one of the schemas to be included
          for (int i = 0; i < Conn.IncludeSchemaNames.Length; i++)
          {
            username = Conn.IncludeSchemaNames[i].Trim();
            if (username.StartsWith("\"") && username.EndsWith("\""))
            {
              // Whitespace inside the quotes is also removed, so a quoted name with padding still
              // matches.
              username = username.Substring(1, username.Length -2).Trim(); //remove the quotes
            }
            else
            {
              username = username.ToUpper();
            }
            if (user.Name.Equals(username))
            {
              usernameIsum = true;
              break;
            }
          }
        }
        else
        {
          usernameIsum = true;
        }

        // See if we should show this schema
        if (!bOmoObject)
        {
          if (usernameIsum)
          {

            // connected as an admin user, the owner schema itself is not shown
            if (!(Conn.IsAdminConn && Conn.OmoConn.OwnerSchemaName.Equals(user.Name)))
            {
              // Each schema node gets its own connection context bound to that user name.
              OracleUILConnCtx ctxCopy = new OracleUILConnCtx(Conn, user.Name);

              if (connNode != null)
              {
                connNode.AddOracleUILConnectionCtx(ctxCopy, user.Name);
              }

              omoSchNodes.Add(new OracleUILSchNode(ctxCopy));
            }
          }
        }
      }
      // Children are added once, after filtering, in the order the users were returned.
      AddChildren(omoSchNodes);
    }

    /// <summary>
    /// Gives a help topic for the schemas node.
    /// Method yields a set of help keyword for help topic retrieving.
    /// </summary>
    /// <param name="helpKeywords">List of help keywords</param>
    protected internal override void GetHelpKeywords(ArrayList helpKeywords)
    {
      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Schemas_Node");
    }

    /// <summary>
    /// Initialize command target
    /// </summary>
    protected override void OnInitCmdTarget()
    {
      base.OnInitCmdTarget();

      // Command 54 in this command set runs the query window for this connection.
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u,
          new OracleVSGCmdExecHandler(OnCmdLaunchQuery)));
    }

    /// <summary>
    /// Launch QueryBuilder
    /// </summary>
    /// <param name="source">Command source</param>
    /// <param name="args">Command arguments</param>
    private void OnCmdLaunchQuery(object source, OracleVSGCmdExecArgs args)
    {
      LaunchQueryWindow(Conn);
    }
  }
}
