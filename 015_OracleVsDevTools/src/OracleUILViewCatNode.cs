/*
 * Shows the views category as a node under a connection's schema in the server explorer tree. Its
 * path is the schema node's path plus a fixed id. The command target offers creating relational,
 * object and XML views and editing privileges. The XML command is enabled only when the server
 * supports it. Refreshing reloads the connection's view collection, and populating adds one child
 * per view.
 */
namespace Oracle.VsDevTools {
  #region Using Directives

  using System;
  using System.Collections;
  using Oracle.Management.Omo;
  #endregion

  public sealed class OracleUILViewCatNode : OracleUILConnChildNodeBase {
    #region Public Static Methods & Fields

    public const string TypeId = "ViewCat@";

    /// <summary>
    /// Takes the schema node's path list and appends "ViewCat@" as its final element.
    /// </summary>
    public static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchemaName) {
      ArrayList retValue = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);

      retValue.Add(GetId());

      return retValue;
    }

    /// <summary>
    /// Every instance returns the same constant, so the preceding schema path is what separates one
    /// views category from another.
    /// </summary>
    public static string GetId() {
      return TypeId;
    }
    #endregion

    #region Constructors

    public OracleUILViewCatNode(OracleUILConnCtx connCtx):base(connCtx) {
      m_id = GetId();
      m_caption = g_strNodeCaption;
      m_icon = OracleRESOENodeIcon.ViewCat;
      m_rank = 200;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_ctxMenuId = 4117;

      m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.View;
    }
    #endregion

    #region Public & Protected Methods

    /// <summary>
    /// After the base commands, adds the four view commands; the XML view command is enabled only
    /// if "XMLTYPE" is in the native type list and the version is not Ora9iR1.
    /// </summary>
    protected override void OnInitCmdTarget(){
      base.OnInitCmdTarget();

      // Adds the create relational declaration view command.
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 19u, new OracleVSGCmdExecHandler(OnCmdCreateRelView)));

      // Adds the create object declaration view command.
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 86u, new OracleVSGCmdExecHandler(OnCmdCreateObjView)));

      // Adds the create XML declaration view command.
      OracleVSGCmd cmd;
      // The local keeps a handle on the XML command so its Enabled flag can be computed after
      // registration.
      m_cmdTarget.AddCmd(cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 49u, new OracleVSGCmdExecHandler(OnCmdCreateXMLView)));

      // Adds the privileges command.
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u, new OracleVSGCmdExecHandler(OnCmdPrivileges)));

      // Checks database type mappings and encodes result in an OracleVSGCmd instance.
      cmd.Enabled = (ConnCtx.UILConn.OmoConn.GetDbNativeTypes().IndexOf("XMLTYPE") >= 0) && (ConnCtx.UILConn.OmoConn.DBVersion != DatabaseVersion.Ora9iR1);
    }

    /// <summary>
    /// One reload of the connection's view collection; recurse is cleared so child view nodes are
    /// not refreshed individually.
    /// </summary>
    protected override void OnRefreshData(ref bool recurse) {
      // Refreshes all the views.
      ConnCtx.RefreshCollection(OracleUILConnCollectionType.View);

      // Do not recursively refresh children.
      recurse = false;
    }

    /// <summary>
    /// Replaces this node with a freshly constructed one over the same connection context.
    /// </summary>
    protected override void OnRefreshNode(out OracleUILNodeBase node) {
      // Refreshes this node.
      node = new OracleUILViewCatNode(ConnCtx);
    }

    /// <summary>
    /// Each create handler launches the view designer for one view kind; sender and args are
    /// ignored.
    /// </summary>
    private void OnCmdCreateRelView(object sender, OracleVSGCmdExecArgs args) {
      OracleUILViewDesDocData.Launch(true, OracleUILViewDesDocData.ViewType.Relational, ConnCtx);
    }

    private void OnCmdCreateObjView(object sender, OracleVSGCmdExecArgs args) {
      OracleUILViewDesDocData.Launch(true, OracleUILViewDesDocData.ViewType.Object, ConnCtx);
    }

    private void OnCmdCreateXMLView(object sender, OracleVSGCmdExecArgs args) {
      OracleUILViewDesDocData.Launch(true, OracleUILViewDesDocData.ViewType.XML, ConnCtx);
    }

    /// <summary>
    /// Collects one node per view, logging and skipping any view whose node cannot be built, then
    /// adds them all at once.
    /// </summary>
    protected override void OnPopChildren(){
      ViewCollection views = ConnCtx.GetViews();
      ArrayList children = new ArrayList();

      foreach (ViewBase view in views) {
        try {
          children.Add(new OracleUILViewNode(ConnCtx, view, false)); //don't bother to check whether it is a synonym child node since it can only be a direct child of connection
        }
        catch (Exception e) {
          OracleSVCDbg.WriteLine(e);
        }
      }

      AddChildren(children);
    }

    /// <summary>
    /// Appends this node's keyword after the base keywords.
    /// </summary>
    internal protected override void GetHelpKeywords(ArrayList helpKeywords) {
      const string strKeywords = "Oracle.ODT.VSDevTools.ServerExplorer.Views_Node";
      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add(strKeywords);
    }
      #endregion

    #region Private Static Fields

    /// <summary>
    /// Looked up once at type initialization and reused as every instance's caption.
    /// </summary>
    private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionViewCat);

    #endregion
  }
}
