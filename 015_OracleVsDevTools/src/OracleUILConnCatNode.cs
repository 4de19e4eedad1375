/*
 * Represents the connections category node in the explorer tree, directly under the root node with
 * a fixed id. It creates one child node per connection in the global connection list. New nodes
 * are added both when the tree populates it and when the global ConnAdded event fires, but only
 * while populating or once its children have been populated. Its context menu command opens the
 * connection dialog and treats a user cancel as a cancelled command.
 */
using System.Collections;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
  // ------------------------------------------------------------------------
  // OracleUILConnCatNode 
  // ------------------------------------------------------------------------
  internal sealed class OracleUILConnCatNode : OracleUILNodeBase
  {
    // ----------------------------------------------------------------------
    // TypeId 
    // ----------------------------------------------------------------------
    internal
      new
      const
      string
      TypeId = "ConnCat@";

    // ----------------------------------------------------------------------
    // m_inPopChildren 
    // ----------------------------------------------------------------------
    private bool m_inPopChildren;

    // ----------------------------------------------------------------------
    // GetPath 
    // ----------------------------------------------------------------------
    internal
      static
      ArrayList
      GetPath()
    {
      // Extends the root's path with this node's id, so the result has one more entry than the
      // root's path.
      ArrayList
        path = OracleUILRootNode.GetPath();

      path.Add(GetId());
      return path;
    }

    // ----------------------------------------------------------------------
    // GetId 
    // ----------------------------------------------------------------------
    internal
      new
      static
      string
      GetId()
    {
      return TypeId;
    }

    // ----------------------------------------------------------------------
    // OracleUILConnCatNode Constructor
    // ----------------------------------------------------------------------
    // OracleUILConnCatNode() 
    // ----------------------------------------------------------------------
    internal OracleUILConnCatNode() {
      m_id =  GetId();
      m_caption = g_strNodeCaption;
      m_icon = OracleRESOENodeIcon.ConnCat;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_ctxMenuId = 4099;
      
      this.UIVNode.IsExpanded = true;

      // Subscribing here means every connection added later reaches SyncChildren, which ignores it
      // until the children have been populated.
      OracleUILGlobal.UILOE.ConnAdded += new OracleUILConnEventHandler(this.OnConnAdded);
    }

    // ----------------------------------------------------------------------
    // OnInitCmdTarget 
    // ----------------------------------------------------------------------
    protected override void OnInitCmdTarget()
    {
      base.OnInitCmdTarget();

      OracleVSGCmd vsgCmd;
      vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
        2);
      // The command registered here opens the connection dialog through OnCmdCreateConn.
      vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateConn);
    }

    #region ChildrenPoppers

    protected override void OnPopChildren()
    {
      // The flag lets SyncChildren run during population even if ChildPopped is not yet true; it
      // is cleared afterward, so event-driven calls rely on ChildPopped alone.
      m_inPopChildren = true;
      SyncChildren();
      m_inPopChildren = false;
    }

    #endregion

    // ----------------------------------------------------------------------
    // OnCmdCreateConn 
    // ----------------------------------------------------------------------
    private void OnCmdCreateConn(object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILConnectionDialog connDlg = new OracleUILConnectionDialog();
      try
      {
        connDlg.Run();
      }
      catch (OracleIntEx e)
      {
        // Only a user cancel is absorbed, by marking the command cancelled; any other internal
        // error is rethrown to the caller.
        if (e.ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
	}
        else
        {
          throw e;
	}
      }
    }

    #region SyncChildren
    private void SyncChildren()
    {
      // Sync only if specifically expanded or popped
      if (!m_inPopChildren &&
          !this.ChildPopped)
      {
        return;
      }

      // determine if new children have been added
      ArrayList newChildren = new ArrayList();
      // Each connection gets a node only if no existing child refers to it, so repeated syncs add
      // no duplicates; this method never removes children.
      foreach (OracleUILConn conn in OracleUILGlobal.UILOE.UILConns)
      {
        bool inList = false;
        // The cast in this loop requires every child to be an OracleUILConnNode; any other child
        // type throws InvalidCastException.
        foreach (OracleUILConnNode connNode in this.Children)
        {
          if (connNode.Conn == conn)
          {
            inList = true;
          }
        }
        if (!inList)
        {
          newChildren.Add(new OracleUILConnNode(conn));
        }
      }
      AddChildren(newChildren);
    }
    #endregion

    #region General Connection Support
    // ----------------------------------------------------------------------
    // OnConnAdded 
    // ----------------------------------------------------------------------
    private void OnConnAdded(object source, OracleUILConnEventArgs args)
    {
      SyncChildren();
    }
    #endregion
    #region HelpWithSelection
    #region GetHelpKeywords
    protected internal
    override
    void
    GetHelpKeywords(ArrayList helpKeywords)
    {
      //this keyword is used for F1 help of Data Connections node.
      base.GetHelpKeywords(helpKeywords);
      // Appended after the base class keywords, so this node's keyword comes last in the list.
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Data_Connections_Node");
    }
    #endregion
    #endregion
    /// <summary>
    /// Read from resources once, when the class is first used, and shared by every instance as its
    /// caption.
    /// </summary>
    private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionConnCat);
  }
}
