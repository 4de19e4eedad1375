/*
 * Shows the tables category as a node under a connection's schema in the server explorer tree. The
 * node's path is the schema node's path followed by a fixed id. Its command target offers creating
 * object, relational and XML tables and editing privileges. The XML command is enabled only when
 * the server supports it. Refreshing reloads the connection's table collection, and populating
 * builds one child node per table.
 */
namespace Oracle.VsDevTools {
  #region Using Directives

  using System;
  using System.Collections;
  using Oracle.Management.Omo;
  #endregion

  public sealed class OracleUILTabCatNode : OracleUILConnChildNodeBase {
    #region Public Static Methods & Fields

    public const string TypeId = "TabCat@";

    /// <summary>
    /// Asks the schema node for its path, then appends this category's id as the last element, so
    /// the list ends with "TabCat@" after the schema's entries.
    /// </summary>
    public static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchemaName) {
      ArrayList retValue = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);

      retValue.Add(GetId());

      return retValue;
    }

    /// <summary>
    /// The id is the same constant for every instance, so tables categories under different schemas
    /// are told apart only by the path that precedes it.
    /// </summary>
    public static string GetId() {
      return TypeId;
    }
    #endregion

    #region Constructors

    public OracleUILTabCatNode(OracleUILConnCtx connCtx):base(connCtx){
      m_id = GetId();
      m_caption = g_strNodeCaption;
      m_icon = OracleRESOENodeIcon.TabCat;
      m_rank = 100;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_ctxMenuId = 4101;

      m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Table;
    }
    #endregion

    #region Public & Protected Methods

    /// <summary>
    /// The base commands are registered first, then the four category commands; the XML command is
    /// enabled only if "XMLTYPE" appears among the connection's native types (IndexOf returns -1
    /// when absent) and the server version is not Ora9iR1.
    /// </summary>
    protected override void OnInitCmdTarget(){
      base.OnInitCmdTarget();

      // Adds the create object declaration table command.
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 85u, new OracleVSGCmdExecHandler(OnCmdCreateObjTab)));

      // Adds the create relational declaration table command.
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 7u, new OracleVSGCmdExecHandler(OnCmdCreateRelTab)));

      // Adds the create XML declaration table command.
      OracleVSGCmd cmd;
      // The XML command is kept in a local so its Enabled flag can be set after all commands are
      // added.
      m_cmdTarget.AddCmd(cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 9u, new OracleVSGCmdExecHandler(OnCmdCreateXMLTab)));

      // Adds the privileges command.
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u, new OracleVSGCmdExecHandler(OnCmdPrivileges)));

      // Checks database type mappings and encodes result in an OracleVSGCmd instance.
      cmd.Enabled = (ConnCtx.UILConn.OmoConn.GetDbNativeTypes().IndexOf("XMLTYPE") >= 0) && (ConnCtx.UILConn.OmoConn.DBVersion != DatabaseVersion.Ora9iR1);
    }

    /// <summary>
    /// Reloads the whole table collection of the connection once; setting recurse to false stops
    /// each child table node from being refreshed separately.
    /// </summary>
    protected override void OnRefreshData(ref bool recurse) {
      // Refreshes all the tables.
      ConnCtx.RefreshCollection(OracleUILConnCollectionType.Table);

      // Do not recursively refresh children.
      recurse = false;
    }

    /// <summary>
    /// Supplies a brand new category node built from the same connection context, so caption, icon
    /// and menu come from the constructor again.
    /// </summary>
    protected override void OnRefreshNode(out OracleUILNodeBase node) {
      // Refreshes this node.
      node = new OracleUILTabCatNode(ConnCtx);
    }

    /// <summary>
    /// Each create handler opens the table designer for one table kind with this connection; sender
    /// and args are not used.
    /// </summary>
    private void OnCmdCreateRelTab(object sender, OracleVSGCmdExecArgs args) {
      OracleUILTabDesDocData.Launch(true, OracleUILTabDesDocData.OracleUILTableType.Relational, ConnCtx);
    }

    private void OnCmdCreateObjTab(object sender, OracleVSGCmdExecArgs args) {
      OracleUILTabDesDocData.Launch(true, OracleUILTabDesDocData.OracleUILTableType.Object, ConnCtx);
    }

    private void OnCmdCreateXMLTab(object sender, OracleVSGCmdExecArgs args) {
      OracleUILTabDesDocData.Launch(true, OracleUILTabDesDocData.OracleUILTableType.XML, ConnCtx);
    }

    /// <summary>
    /// Builds all child nodes into a list before adding them in one call; a table whose node
    /// constructor throws is logged and skipped, so the remaining tables are still listed.
    /// </summary>
    protected override void OnPopChildren(){
      TableCollection tabs = ConnCtx.GetTables();
      ArrayList children = new ArrayList();

      foreach (TableBase tab in tabs) {
        try {
          children.Add(new OracleUILTabNode(ConnCtx, tab, false)); //don't bother to check whether it is a synonym child node since it can only be a direct child of connection
        }
        catch (Exception e) {
          OracleSVCDbg.WriteLine(e);
        }
      }

      AddChildren(children);
    }

    /// <summary>
    /// Base keywords are collected first, then this node's help keyword is appended.
    /// </summary>
    internal protected override void GetHelpKeywords(ArrayList helpKeywords) {
      const string strKeywords = "Oracle.ODT.VSDevTools.ServerExplorer.Tables_Node";
      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add(strKeywords);
    }
      #endregion

    #region Private Static Fields

    /// <summary>
    /// Resolved once when the type is initialized and shared by every instance as the caption.
    /// </summary>
    private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionTabCat);

    #endregion
  }
}
