using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  ///<summary>
  ///Clinets call the constructor for this class to create
  ///and instance of the class. Eventually, the object
  ///returned by the class constructor must be assigned
  ///to the parent of the TreeNode object that is created
  ///during the constructor call. Assigning it to the proper
  ///parent causes the object to unregister itself when its
  ///parent unregisters all of its deinstanced childred. See
  ///Run(). See containing UI tool mechanism (UIDLM)
  ///specification for more details
  ///</summary>
  public class OracleUILSeqNode : OracleUILConnChildNodeBase
  {
    public const string TypeId = "Seq@";

    private OracleVSGCmd m_vsgCreateScript2ProjCmd;

    // Returns the path to the node from the root of the tree down to the node
    public static ArrayList /*of string*/ 
    GetPath(
      string seqName,
      string seqOwnSchName,
      OracleUILConnCtx connCtx
    )
    {
      // The path is the category node's path plus this node's id. GetId must build the id by the
      // same rule as the constructor does.
      ArrayList path = OracleUILSeqCatNode.GetPath(connCtx, seqOwnSchName);
      path.Add(GetId(seqName, seqOwnSchName));
      return path;
    }

    // Get the node's id
    public static string /*type id@seq name*/ 
    GetId(
      string seqName,
      string seqOwnSchName
    )
    {
      // Must match the m_id built in the constructor, or a path built here will not lead to the
      // node.
      return TypeId + seqOwnSchName + "."  + seqName;
    }

    // Constructor
    public 
    OracleUILSeqNode(
      OracleUILConnCtx connCtx,
      Sequence seq,
      bool isSynonymChildNode
    )
    : base(connCtx, isSynonymChildNode)
    {
      // Record important info about this node
      m_dbObjectName = seq.Name;
      m_dbObjectOwnerSchema = seq.OwnerSchemaName;

      m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Sequence;

      // The owner-qualified name is used for the id and, for sequences of other owners, as the
      // caption.
      string qId = m_dbObjectOwnerSchema + "." + m_dbObjectName;
      m_id = TypeId + qId;
      // Sequences owned by the connection's schema show the bare name with rank 0. Others show
      // OWNER.NAME with rank 1.
      if(m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
      {
        m_caption = m_dbObjectName;
        m_rank = 0;
      }
      else
      {
        m_caption = qId;
        m_rank = 1;
      }
      m_icon = OracleRESOENodeIcon.Seq;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      if(IsSynonymChildNode)
      {
        m_ctxMenuId = 4098; // from Menus.ctmenu SYN code ctx menu
      }
      else
      {
        m_ctxMenuId = 4152; // This is the new menu that includes the props menu item and SYN code ctx menu
      }
      // Sequence nodes are leaves and are never expanded.
      m_leaf = true;
      m_typeName = g_strTypeName;
    }

    // The initialized function
    protected override void
    OnInitCmdTarget()
    {
      // Call the parent's start-up sequence first.
      base.OnInitCmdTarget();

      // Wire up context menu
      OracleVSGCmd cmd;

      // Bug 5018717 - OEM: CONTEXT MENU - NO "EDIT" OPTION FOR SEQUENCES UNDER SYNONYM
      cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 3);
      cmd.Execed += new OracleVSGCmdExecHandler(OnCmdEdit);

      // Bug 4732639 - DEL KEY DOESN'T DROP SELECTED SEQ
      // IDE standard command ID (not description) is DELETE=17
      cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (int)VSConstants.VSStd97CmdID.Delete); 

      // Under a synonym, the Delete command is still created, but no drop handler is attached to
      // it.
      if(!IsSynonymChildNode)
      {
        cmd.Execed += new OracleVSGCmdExecHandler(OnCmdDrop);
      }
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 62, new OracleVSGCmdExecHandler(OnCmdCreateScript)));

      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76, new OracleVSGCmdExecHandler(OnCmdPrivileges)));
      // The only command kept in a field. The others are created and wired without keeping a
      // reference.
      m_vsgCreateScript2ProjCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 87);
      m_vsgCreateScript2ProjCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript2Project);
    }

    public string SeqName { get { return m_dbObjectName; } }

    // To be called in response to some refresh command
    protected override void
    OnRefreshData(
      ref bool recurse
    )
    {
      // GetSequence can return null, for example when the user cannot see the sequence. The node
      // then shows a message and skips Initialize and Refresh.
      Sequence seq = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);

      // Bug 4774773  IDE CRASHES IF USER DOESN'T HAVE ACCESS TO A SEQ. 
      if (null == seq)
      {
        DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq) + "@" + ConnCtx.UILConn.Name, (m_dbObjectOwnerSchema + "." + m_dbObjectName));
        return;
      }
      seq.Initialize();
      seq.Refresh();
    }

    protected override bool OnPreDropData()
    {
      Sequence obj = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);
      // Shares the prompt with OnPreRefresh; only the last argument differs (false here, true
      // there).
      return this.OnObjectDeletedPromptUser(obj, SchemaObjectType.UserDefined, false);
    }

    protected override bool OnPreRefresh()
    {
      Sequence obj = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);
      return this.OnObjectDeletedPromptUser(obj, SchemaObjectType.UserDefined, true);
    }

    protected override void OnRefreshNode(out OracleUILNodeBase node)
    {
      Sequence obj = this.ConnCtx.GetSequence(this.m_dbObjectName, this.m_dbObjectOwnerSchema);
      // The replacement node keeps IsSynonymChildNode, so its menu choice and Delete wiring stay
      // the same.
      node = new OracleUILSeqNode(this.ConnCtx, obj, this.IsSynonymChildNode);
    }

    // To be called when children are supposed to populate this node in the tree
    protected override void
    OnPopChildren()
    {
      PopChildren();
    }

    // Create Script command handler
    private void
    OnCmdCreateScript(
      object source,
      OracleVSGCmdExecArgs args
    )
    {
      try
      {
        // The connection is opened before the lookup, and the whole handler is inside the try.
        ConnCtx.UILConn.Open();

        Sequence seq;

        seq = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);

        // A missing or deleted sequence collapses the node, removes its children and shows the
        // error icon instead of opening the script dialog.
        if (seq == null || OracleUILHelper.IsObjectDeleted(seq))
        {
          string qName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
          string msgDesc = OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq) + "@" + ConnCtx.UILConn.Name;
          this.DisplayObjecNotExistsMsg(msgDesc, qName);
          this.UIVNode.IsExpanded = false;
          DepopChildren();
          this.Icon = OracleRESOENodeIcon.SequenceError;
          return;
        }

        new OracleUILGenerateSqlDialog(ConnCtx.UILConn, new OmoObject[] { seq }).Run();
      }
      catch(Exception ex)
      {
        // Failures go only to the debug trace; the user sees no message.
        OracleSVCDbg.WriteLine(ex);
      }
    }

    private void
    OnCmdCreateScript2Project(
      object source,
      OracleVSGCmdExecArgs args
    )
    {
      OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;
      OracleUILDBProjectServices dbProjServices = vsgPkg.DBProjectServices;
      // Checked outside the try, so a missing project is reported only by this message box.
      if( ! dbProjServices.IsDBProjectOpen())
      {
        vsgPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
          OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Critical
          );
        return;
      }

      try
      {
        string strDBProj = dbProjServices.GetDBProjectName();
        // An empty project name skips generation without any message.
        if (strDBProj != string.Empty)
        {
          // Holds only this sequence's name.
          string[] viewNames = {m_dbObjectName};        
          // The scripts are added to the project under the connection's TNS alias.
          ICollection scripts = dbProjServices.GenerateCreateScriptAsync(ConnCtx, viewNames, m_dbObjectOwnerSchema, OracleUILObjectType.Sequence);
          dbProjServices.AddScriptToProject(strDBProj, scripts, m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx.UILConn.TnsAlias,
            OracleUILObjectType.Sequence);
        }
      }
      catch (Exception ex)
      {
        vsgPkg.ShowMessageBox(
          OracleUILGlobal.UILContext.MessageBoxTitle,
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), ex.Message),
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Critical
          );
        OracleSVCDbg.WriteLine(ex);
      }
    }

    // Edit command handler
    private void
    OnCmdEdit(
      Object source,
      OracleVSGCmdExecArgs args
    )
    {
      LaunchDocWindow(m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx);
    }

    // Overridables from OracleVSGProjTreeNodeBase
    public override bool DoActionOnDoubleClick { get { return true; } }

    protected override void
    OnUIVNodeDoubleClicked(
      object source,
      OracleUIVNodeEventArgs args
    )
    {
      // Double-click opens the same designer as the Edit command.
      LaunchDocWindow(m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx);
    }

    // To be called to remove database object that this uilnode
    // represents
    protected override void
    OnDropData(
      bool justDoTheCleanUp
    )
    {
      // Looked up before the drop so that this same object can be removed from the cached
      // collection afterwards.
      Sequence seq = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);
      // With justDoTheCleanUp set, the server object is left alone and only the cached and tree
      // state is removed. Otherwise the drop SQL is echoed to the output pane before it runs.
      if(!justDoTheCleanUp)
      {
        seq.Initialize();
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(seq.GetDropSQL(OracleUILConn.AppendSchemaName));
        seq.Drop(OracleUILConn.AppendSchemaName);
      }
      SequenceCollection seqCol = ConnCtx.GetSequences();
      if(seqCol != null)
        seqCol.Remove(seq);
      // Refresh runs only in cleanup mode. Its failure is swallowed so that the node is still
      // removed from its parent.
      if(justDoTheCleanUp)
      {
        try 
        {
          seq.Refresh();
        }
        catch { } // ensure the drop doesn't fail due to this!
      }
      seq = null;
      m_parent.RemChild(this);
    }

    // To be called to popup designer/editor window for this node
    internal static OracleUILSequenceDesignerDocData
    LaunchDocWindow
    (
      string dbObjectName,
      string dbObjectOwnerSchema,
      OracleUILConnCtx connCtx
    )
    {
      // Static, so it can be called without a node. Returns null when the sequence is missing, is
      // deleted before a new doc is made, or launching throws.
      Sequence seq = connCtx.GetSequence(dbObjectName, dbObjectOwnerSchema);
      OracleUILSequenceDesignerDocData doc = null;
      if(seq == null)
      {
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.ERROR,
          "OracleSeqNode.LaunchDocWindow",
          String.Format("Cannot launch Sequence Designer for sequence object {0}.{1}. Sequence object does not exist in the database", dbObjectOwnerSchema, dbObjectName),
          0, null);
         return null;
      }
      seq.Initialize();

      try
      {
        // The doc id is built from name, owner, type and connection id. A designer already open
        // under the same id is reused instead of opening a second one.
        string docId = OracleUILDocDataBase.GetDocId(
          dbObjectName, dbObjectOwnerSchema, "Sequence",
          connCtx.UILConn.Id /* cross db not possible because seq is readonly */);

        doc = 
          (OracleUILSequenceDesignerDocData) OracleUILGlobal.GetDoc(docId);
        if(doc == null)
        {         
          // Deletion is checked only when a new doc would be created. An already open doc is shown
          // as it is.
          if (OracleUILHelper.IsObjectDeleted(seq))
          {
            // dont launch the designer if we was unable to refresh this object
            return null;
          }
        
          doc = new OracleUILSequenceDesignerDocData(connCtx, dbObjectName, dbObjectOwnerSchema);
          doc.Refresh(true);
        }

        OracleUIVSequenceDesignerDocView view = null;

        IList views = doc.GetDocViews(typeof(OracleUIVSequenceDesignerDocView));
        // Reuses the first existing view of the doc, or creates one if there is none.
        if(views.Count > 0)
        {
          view = (OracleUIVSequenceDesignerDocView)views[0];
        }
        else
        {
          view = new OracleUIVSequenceDesignerDocView(doc);
        }

        // Show the document and the designer window associated with it
        view.VSGDocView.SetVisible(true /* act active */, true /* show across all */);
        return doc;
      }
      catch(Exception exception)
      {
        OracleSVCDbg.WriteLine(exception);
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION,
          "OracleUILSeqNode.LaunchDocWindow",
          String.Format("Sequence designer cannot be launched. Exception when Launching Sequence Designer for sequence: {0}.{1}", dbObjectOwnerSchema, dbObjectName),
          0, exception);
      }

      return null;
    }

    // To be called to put properties of this db object ui-node in Props collection
    protected override void
    OnPopProperties()
    {
      // When the sequence is not found, the message is shown and no properties are added.
      Sequence seq = ConnCtx.GetSequence(m_dbObjectName, m_dbObjectOwnerSchema);

      // If the object is not found, lets display an error msg and return
      if(seq == null)
      {
        // Build the description and name strings
        string desc = OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq) + "@" + ConnCtx.UILConn.Name;
        string qName = m_dbObjectOwnerSchema + "." + m_dbObjectName;

        // Display the error
        DisplayObjecNotExistsMsg(desc, qName);
        return;
      }
      seq.Initialize();

      // Get base properties first
      base.OnPopProperties(seq);

      // The boolean Ascending flag is shown as the text "Ascending" or "Descending".
      object obj;
      if(seq.Ascending)
        obj = "Ascending";
      else
        obj = "Descending";

      // Add our own
      Properties.AddProperty(
        new OracleUILProperty(
          OracleRESStr.PropNameType, obj, OracleRESStr.PropDescType, OracleRESStr.PropCatMisc
          ));
      Properties.AddProperty(
        new OracleUILProperty(
          OracleRESStr.PropNameMin, seq.MinimumValue, OracleRESStr.PropDescMin, OracleRESStr.PropCatMisc
          ));
      Properties.AddProperty(
        new OracleUILProperty(
          OracleRESStr.PropNameMax, seq.MaximumValue, OracleRESStr.PropDescMax, OracleRESStr.PropCatMisc
          ));
      Properties.AddProperty(
        new OracleUILProperty(
          OracleRESStr.PropNameInterval, seq.Interval, OracleRESStr.PropDescInterval, OracleRESStr.PropCatMisc
          ));
      Properties.AddProperty(
        new OracleUILProperty(
          OracleRESStr.PropNameCache, seq.CacheSize, OracleRESStr.PropDescCache, OracleRESStr.PropCatMisc
          ));
      Properties.AddProperty(
        new OracleUILProperty(
          OracleRESStr.PropNameStartWith, seq.StartWith, OracleRESStr.PropDescStartWith, OracleRESStr.PropCatMisc
          ));
      Properties.AddProperty(
        new OracleUILProperty(
          OracleRESStr.PropNameCycle, seq.Recycle, OracleRESStr.PropDescCycle, OracleRESStr.PropCatMisc
          ));
      Properties.AddProperty(
        new OracleUILProperty(
          OracleRESStr.PropNameOrder, seq.Order, OracleRESStr.PropDescOrder, OracleRESStr.PropCatMisc
          ));
      string dt1 = string.Empty; 
      string dt2 = string.Empty;
      // The dates are filled only when the sequence reached the Initialized state. Otherwise both
      // show as empty strings.
      if(seq.State == Management.Omo.ObjectState.Initialized)
      {
        // Create Date
        dt1 = seq.OracleCreateDateTime;

        // Modify Date
        dt2 = seq.OracleModifyDateTime;
      }
      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeCreated, dt1 , OracleRESStr.PropDescTimeCreated, OracleRESStr.PropCatMisc));
      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeEdited, dt2 , OracleRESStr.PropDescTimeEdited, OracleRESStr.PropCatMisc));
    }

    protected internal override void GetHelpKeywords(ArrayList helpKeywords)
    {
      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Sequence_Node");
    }

    ////data members of class
    private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq);
  }
}
