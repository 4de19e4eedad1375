/*
 * Represents the synonyms category node under a schema in the connection's tree. Its path is the
 * owning schema's path with the fixed "SynCat@" id appended, and the constructor sets that same id
 * with its caption, icon, rank and context menu. Children are built from the connection's synonym
 * collection, one synonym node per synonym. A refresh reloads that collection and rebuilds this
 * node without recursing. The node's commands open a new synonym designer or the privileges
 * dialog.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  public class OracleUILSynCatNode : OracleUILConnChildNodeBase
  {
    // static
    public const string TypeId = "SynCat@";
    /// <summary>
    /// Example: for owner schema HR the result is the path returned by OracleUILSchNode.GetPath for
    /// HR, with "SynCat@" appended as the last element.
    /// </summary>
    public static ArrayList GetPath( OracleUILConnCtx connCtx, string ownerSchemaName )
    {
      ArrayList path = OracleUILSchNode.GetPath( connCtx, ownerSchemaName );
      path.Add( OracleUILSynCatNode.GetId() );
      return path;
    }
    public static string GetId()
    {
      return OracleUILSynCatNode.TypeId;
    }

    // ctors/dtors
    public OracleUILSynCatNode( OracleUILConnCtx connCtx ) : base( connCtx )
    {

      // Same value that GetId returns, so the path built by GetPath ends in this node's id.
      m_id = OracleUILSynCatNode.TypeId;
      m_caption = OracleUILSynCatNode.g_strNodeCaption;
      m_icon = OracleRESOENodeIcon.SynCat;
      m_rank = 700;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_ctxMenuId = 4130;
      m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Synonym;
    }

    // virtuals
    protected override void OnInitCmdTarget()
    {
      base.OnInitCmdTarget();
      // Command 21 runs OnCmdCreateSynonym and command 76 runs OnCmdPrivileges, both in the
      // package command set.
      OracleVSGCmd vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 21u);
      vsgCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCreateSynonym);
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u, new OracleVSGCmdExecHandler(this.OnCmdPrivileges)));
    }
    protected override void OnRefreshData(ref bool recurse)
    {
      this.ConnCtx.RefreshCollection(OracleUILConnCollectionType.Synonym);
      // Only the collection is reloaded here, and the flag tells the caller not to recurse into
      // children.
      recurse = false;
    }
    protected override void OnRefreshNode(out OracleUILNodeBase node)
    {
      node = new OracleUILSynCatNode(this.ConnCtx);
    }

    // protected
    protected override void OnPopChildren()
    {
      int intTickCount = Environment.TickCount;

      SynonymCollection synonyms = this.ConnCtx.GetSynonyms();
      ArrayList synonymNodes = new ArrayList( synonyms.Count );
      foreach( Synonym synonym in synonyms )
      {
        // A synonym whose node fails to build is logged and skipped, so the remaining synonyms
        // still appear.
        try
        {
          synonymNodes.Add( new OracleUILSynNode( this.ConnCtx, synonym, false ) );
        }
        catch( Exception ex )
        {
          OracleSVCDbg.WriteLine( ex );
          continue;
        }
      }
      // All nodes are added in one call after the loop has finished.
      AddChildren( synonymNodes );

      //DEBUG
      {
        int intTickCountB = Environment.TickCount;
        // Writes the elapsed milliseconds of the population to the debug output.
        OracleSVCDbg.WriteLine( "{0}", intTickCountB - intTickCount );
      }
    }

    private void OnCmdCreateSynonym( object source, OracleVSGCmdExecArgs args )
    {
      try
      {

        OracleUILSynonymDesignerDocData synData = OracleUILSynonymDesignerDocData.CreateNewSynonym( this.ConnCtx );

        new OracleUIVSynonymDesignerDocView( synData ).VSGDocView.SetVisible( true, true );
      }
      catch ( Exception ex )
      {
        OracleSVCDbg.WriteLine( ex );
        // Any failure while creating or showing the designer is shown to the user in an OK message
        // box with the exception text.
        OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
      }
    }
    protected internal override void GetHelpKeywords(ArrayList helpKeywords)
    {
      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Synonyms_Node");
    }

    // private/static
    private static string g_strNodeCaption = OracleSVCRes.GetString( OracleRESStr.NodeCaptionSynCat );
  }
}
