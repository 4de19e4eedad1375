/*
 * Models the synonym category node that sits under a schema in a connection's tree. Its path is
 * the owner schema's path with the fixed category id added. Its children are built from the
 * connection context's synonym collection, one node per synonym. Command 21 opens a designer for a
 * new synonym, and command 76 goes to OnCmdPrivileges. Refreshing reloads the synonym collection
 * and then rebuilds the node as a fresh instance.
 */
using System;
using System.Collections;
using Microsoft.VisualStudio.OLE.Interop;
 using Microsoft.VisualStudio.VSHelp;

namespace Oracle.VsDevTools
{
  public class OracleUILSynCatNode : OracleUILConnChildNodeBase
  {
    public const string TypeId = "SynCat@";
    private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionSynCat);

    /// <summary>
    /// The category id holds no schema name, so it is told apart from other schemas' synonym
    /// categories only by the schema path in front of it.
    /// </summary>
    public static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchemaName)
    {
      ArrayList path = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);

      path.Add(GetId());

      return path;
    }

    public static string GetId()
    {
      return TypeId;
    }

    public OracleUILSynCatNode(OracleUILConnCtx connCtx)
      : base(connCtx)
    {
      // This matches GetId(), so a path built by GetPath ends in this node's id.
      m_id = TypeId;
      m_caption = g_strNodeCaption;
      m_icon = OracleRESOENodeIcon.SynCat;
      m_rank = 0x2bc;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_ctxMenuId   = 4130;
      m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Synonym;
    }

    protected override void OnInitCmdTarget()
    {
      base.OnInitCmdTarget();

      OracleVSGCmd cmd;
      // Command 21 is fetched through CreateCmd and gets a handler attached, while command 76 is
      // built here and then registered with AddCmd.
      cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 21u);
      cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCreateSynonym);
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u, new OracleVSGCmdExecHandler(this.OnCmdPrivileges)));
    }

    protected override void OnRefreshData(ref bool recurse)
    {
      // Reloading the one synonym collection is the only data refresh done for this category.
      ConnCtx.RefreshCollection(OracleUILConnCollectionType.Synonym);
      // Clearing recurse tells the caller not to descend into the children.
      recurse = false;
    }

    protected override void OnRefreshNode(out OracleUILNodeBase node)
    {
      node = new OracleUILSynCatNode(ConnCtx);
    }

    protected override void OnPopChildren()
    {
      int i = Environment.TickCount;

      Oracle.Management.Omo.SynonymCollection synonyms = ConnCtx.GetSynonyms();
      ArrayList children = new ArrayList(synonyms.Count);
      foreach (Oracle.Management.Omo.Synonym synonym in synonyms)
      {
        // A synonym whose node throws while being built is logged and skipped, so one bad entry
        // does not stop the others from being added.
        try
        {
          children.Add(new OracleUILSynNode(ConnCtx, synonym, false));
        }
        catch (Exception e)
        {
          OracleSVCDbg.WriteLine(e);
        }
      }

      AddChildren(children);
      // Logs the milliseconds spent populating, taken as the difference of two
      // Environment.TickCount readings.
      OracleSVCDbg.WriteLine("{0}",Environment.TickCount - i);
    }

    private void OnCmdCreateSynonym(object source, OracleVSGCmdExecArgs args)
    {
      // A failure while creating the synonym data or opening its view is logged, and its message
      // is shown in a message box with an OK button.
      try
      {
        OracleUILSynonymDesignerDocData ddd = OracleUILSynonymDesignerDocData.CreateNewSynonym(ConnCtx);
        OracleUIVSynonymDesignerDocView view = new OracleUIVSynonymDesignerDocView(ddd);
        view.VSGDocView.SetVisible(true, true);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
    }

    protected internal override void GetHelpKeywords(ArrayList helpKeywords)
    {
      base.GetHelpKeywords( helpKeywords );
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Synonyms_Node" );
    }
  }
}
