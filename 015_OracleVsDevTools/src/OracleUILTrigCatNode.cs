/*
 * Represents the Triggers category node under a table or view in the explorer tree. It stores the
 * parent's owner, name and kind instead of the object, and fetches the current table or view
 * through the connection context each time it is needed. The node lists the parent's DML triggers
 * as children and handles the add-trigger command. After a trigger is created, it finds the
 * category node by its path from the root, refreshes or locates the child node, selects it and
 * opens its document window.
 */
namespace Oracle.VsDevTools
{
  using System;
  using System.Data;
  using Oracle.Management.Omo;

  public sealed class OracleUILTrigCatNode : OracleUILConnChildNodeBase
  {
    public const string                  TypeId                    = "TrigCat@";

    private static string                g_strNodeCaption          = OracleSVCRes.GetString(OracleRESStr.NodeCaptionTrigCat);
    private readonly string              ParOwnSchName             = null;
    private readonly string              ParName                   = null;
    private readonly bool                ParIsTab                  = false;

    /// <summary>
    /// Builds the parent table's or view's path, then appends this node's id; it returns null when
    /// the object is neither a table nor a view.
    /// </summary>
    public static System.Collections.ArrayList GetPath(TableViewBase tabViewObj,
      OracleUILConnCtx connCtx)
    {
      System.Collections.ArrayList path = null;
      if (tabViewObj is TableBase)
      {
        path = OracleUILTabNode.GetPath(tabViewObj.Name, tabViewObj.OwnerSchemaName, connCtx);
      }
      else if (tabViewObj is ViewBase)
      {
        path = OracleUILViewNode.GetPath(tabViewObj.Name, tabViewObj.OwnerSchemaName, connCtx);
      }
      if (path != null)
      {
        path.Add(GetId(tabViewObj.Name, tabViewObj.OwnerSchemaName));
      }
      return path;
    }

    public static string GetId(string tabViewName, string tabViewOwnSchName)
    {
      return TypeId + tabViewOwnSchName + "." + tabViewName;
    }

    public OracleUILTrigCatNode(OracleUILConnCtx connCtx, OmoObject parent, bool isSynonymChildNode) : base(connCtx, isSynonymChildNode)
    {
      ParOwnSchName = parent.OwnerSchemaName;
      ParName = parent.Name;
      ParIsTab = parent is TableBase;
      m_id = GetId(ParName, ParOwnSchName);
      m_caption = g_strNodeCaption;
      m_icon = OracleRESOENodeIcon.TrigCat;
      m_rank = 10020;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.DMLTrigger;
      // Synonym child nodes use a different context menu from nodes reached directly.
      if (IsSynonymChildNode)
      {
        m_ctxMenuId = 4098;
      }
      else
      {
        m_ctxMenuId = 4114;
      }
      RefreshParent = true;
    }

    protected override void OnInitCmdTarget()
    {
      base.OnInitCmdTarget();
      GetParent();
      OracleVSGCmd cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 16u);
      cmd.Execed += new OracleVSGCmdExecHandler(OnCmdAddTrig);
    }

    /// <summary>
    /// Runs the trigger dialog; a null Trigger afterwards means nothing was created and the tree is
    /// left as it was.
    /// </summary>
    private void OnCmdAddTrig(object source, OracleVSGCmdExecArgs args)
    {
      TableViewBase tabView = GetParent();
      OracleUILTriggerDialog dlg = new OracleUILTriggerDialog(ConnCtx, tabView, ParIsTab);
      try
      {
        dlg.Run();
        if (dlg.Trigger != null)
        {
          // Expands this node when its children have not been populated yet.
          if (!ChildPopped)
          {
            UIVNode.IsExpanded = true;
          }
          string [] path = (string[])GetPath(tabView, ConnCtx).ToArray(typeof(string));
          OracleUILNodeBase node = PathToNode(OracleUILGlobal.UILOE.RootNode, path);
          OracleUILTrigNode trigNode = null;
          if (node != null)
          {
            // With children already loaded, any existing node for the trigger is removed and a new
            // one added, so the tree shows the trigger as just saved.
            if (node.ChildPopped)
            {
              string [] childPath = (string[])OracleUILTrigNode.GetPath(tabView,
                dlg.Trigger.Name, dlg.Trigger.OwnerSchemaName, ConnCtx).ToArray(typeof(string));
              OracleUILNodeBase childNode = PathToNode(OracleUILGlobal.UILOE.RootNode, childPath);
              if (childNode != null)
              {
                node.RemChild(childNode);
              }
              trigNode = new OracleUILTrigNode(ConnCtx, dlg.Trigger, IsSynonymChildNode);
              if (trigNode != null)
              {
                node.AddChild(trigNode);
              }
            }
            else
            {
              // With children not yet loaded, the node is expanded instead, and the trigger node
              // is then looked up by its path.
              node.UIVNode.IsExpanded = true;
              string [] childPath = (string[])OracleUILTrigNode.GetPath(tabView,
                dlg.Trigger.Name, dlg.Trigger.OwnerSchemaName, ConnCtx).ToArray(typeof(string));
              OracleUILNodeBase childNode = PathToNode(OracleUILGlobal.UILOE.RootNode, childPath);
              if (childNode != null)
              {
                trigNode = (OracleUILTrigNode)childNode;
              }
            }
            if (trigNode != null)
            {
              OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = trigNode;
              OracleUILTrigNode.LaunchDocWindow(dlg.Trigger, ConnCtx, trigNode);
            }
          }
        }
      }
      catch (OracleIntEx ex)
      {
        // A user cancel only cancels the command; any other OracleIntEx is rethrown.
        if (ex.ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
        }
        else
        {
          throw ex;
        }
      }
    }

    /// <summary>
    /// Initializes the parent first so its Triggers collection is loaded. A trigger whose node
    /// can't be built is logged and skipped, so the rest still appear.
    /// </summary>
    protected override void OnPopChildren()
    {
      TableViewBase tabViewObj = GetParent();
      tabViewObj.Initialize();
      DMLTriggerCollection coll = tabViewObj.Triggers;
      foreach (TriggerBase t in coll)
      {
        try
        {
          this.AddChild(new OracleUILTrigNode(ConnCtx, t, IsSynonymChildNode));
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
        }
      }
    }

    /// <summary>
    /// Looks the object up again by name and owner on each call instead of keeping a reference.
    /// </summary>
    private TableViewBase GetParent()
    {
      if (ParIsTab)
      {
        TableBase tabObj = (TableBase)ConnCtx.GetTable(ParName, ParOwnSchName);
        return tabObj;
      }
      else
      {
        ViewBase viewObj = (ViewBase)ConnCtx.GetView(ParName, ParOwnSchName);
        return viewObj;
      }
    }

    protected internal override void GetHelpKeywords(System.Collections.ArrayList helpKeywords)
    {
      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Triggers_Node");
    }
  }
}
