namespace Oracle.VsDevTools {
  #region Using Directives

  using System;
  using System.Collections;

  using Oracle.Management.Omo;

  #endregion

  /// <summary>
  /// Leaf node for one DML trigger on a table or view.
  /// </summary>
  internal sealed class OracleUILTrigNode : OracleUILConnChildNodeBase {
    #region Public Static Methods & Fields

    internal const string TypeId = "Trig@";

    internal static ArrayList GetPath(TableViewBase tabViewObj, string trigName, string trigOwnSchName, OracleUILConnCtx connCtx) {
      ArrayList retValue = OracleUILTrigCatNode.GetPath(tabViewObj, connCtx);

      retValue.Add(GetId(tabViewObj.Name, tabViewObj.OwnerSchemaName, trigName, trigOwnSchName));

      return retValue;
    }

    internal static string GetId(string tabViewName, string tabViewOwnSchName, string trigName, string trigOwnSchName) {
      // The id holds both the parent and the trigger owner, so triggers with the same name on
      // different parents or in different schemas get distinct ids; for example SCOTT.EMP.HR.T1.
      return TypeId + tabViewOwnSchName + "." + tabViewName + "." + trigOwnSchName + "." + trigName;
    }
    #endregion

    #region Constructors

    internal OracleUILTrigNode(OracleUILConnCtx connCtx, TriggerBase trigger, bool isSynonymChildNode)
      : base(connCtx, isSynonymChildNode) {
      OmoObject parent = trigger.Parent;
      ParOwnSchName = parent.OwnerSchemaName;
      ParName = parent.Name;
      // Anything other than a table is treated as a view when the parent is looked up again in
      // GetTriggers.
      ParIsTab = (parent is TableBase);

      m_dbObjectOwnerSchema = trigger.OwnerSchemaName;
      m_dbObjectName = trigger.Name;

      m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.DMLTrigger;

      string withSchemaName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
      m_id = GetId(ParName, ParOwnSchName, m_dbObjectName, m_dbObjectOwnerSchema);
      // Triggers in the connection's own schema show a bare name and rank 0; others show
      // owner.name and sort after them.
      if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName) {
        m_caption = m_dbObjectName;
        m_rank = 0;
      } else {
        m_caption = withSchemaName;
        m_rank = 1;
      }

      if (trigger.Status == Status.Valid) {
        m_icon = OracleRESOENodeIcon.ValidTrigger;
      } else {
        m_icon = OracleRESOENodeIcon.InvalidTrigger;
      }

      m_ctxMenuGuid = OracleRESSat.guidCmdSet;

      if (IsSynonymChildNode) {
        m_ctxMenuId = 4098;
      } else {
        m_ctxMenuId = 4115;
      }

      m_leaf = true;
      m_typeName = g_strTypeName;
      // The parent is refreshed too, since a trigger's status and collection belong to its table
      // or view.
      RefreshParent = true;

      m_omoTriggerObj = trigger;
    }
    #endregion

    #region Internal Methods

    /// <summary>
    /// A false result marks the icon invalid even when the trigger object still reports Valid.
    /// </summary>
    internal override void UpdateNodeInfo(bool bResult) {
      //This node update does not need a lock since it updates node display,
      //which is intended to be accessed only by main thread anyway.
      if (bResult && m_omoTriggerObj.Status == Status.Valid) {
        this.Icon = OracleRESOENodeIcon.ValidTrigger;
      } else {
        this.Icon = OracleRESOENodeIcon.InvalidTrigger;
      }
    }
    #endregion

    #region Protected Methods

    protected override void OnPopProperties() {
      // The trigger is looked up again through its parent; if the parent or trigger is gone, no
      // properties are shown.
      DMLTrigger trigger = this.GetDMLTrigger();

      if (trigger == null) {
        return;
      }

      base.OnPopProperties(trigger);

      //add parent name
      if (ParIsTab) {
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTable, ParName,
          OracleRESStr.PropDescTable, OracleRESStr.PropCatMisc));
      } else {
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameView, ParName,
          OracleRESStr.PropDescView, OracleRESStr.PropCatMisc));
      }

      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTriggerType, trigger.Type.ToString(),
        OracleRESStr.PropDescTriggerType, OracleRESStr.PropCatMisc));

      // Only the first of insert, update and delete is shown, checked in that order.
      if (trigger.EventList.Insert) {
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTriggerEventType, "INSERT",
          OracleRESStr.PropDescTriggerEventType, OracleRESStr.PropCatMisc));
      } else if (trigger.EventList.Update) {
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTriggerEventType, "UPDATE",
          OracleRESStr.PropDescTriggerEventType, OracleRESStr.PropCatMisc));
      } else if (trigger.EventList.Delete) {
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTriggerEventType, "DELETE",
          OracleRESStr.PropDescTriggerEventType, OracleRESStr.PropCatMisc));
      }

      // Debug compile state is shown only on 9i Release 1 and later.
      if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1) {
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameDebug, trigger.IsCompiledWithDebug,
          OracleRESStr.PropDescDebug, OracleRESStr.PropCatMisc));
      }
    }

    protected override void OnInitCmdTarget() {
      // Query the state of the debugger at initialization.
      OracleVSGPkg vsgpkg = OracleUILGlobal.VSGPkg;
      // Read before the commands exist so compile and compile debug start in the right enabled
      // state.
      bool isDebuggerRunning = vsgpkg.IsDebuggerRunning;

      base.OnInitCmdTarget();

      // Adds the edit command.
      OracleVSGCmd cmd = null;
      cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 3u);
      cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdEdit);

      // Adds the compile command.
      m_vsgCompileCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 35u);
      m_vsgCompileCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCompile);

      // Disable the command if the debugger is running.
      m_vsgCompileCmd.Enabled = !isDebuggerRunning;

      // Compile debug is offered only from 9i Release 2, so m_vsgCompileDebugCmd may stay null.
      if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR2) {
        // Adds the compile debug command.
        m_vsgCompileDebugCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
          61u);
        m_vsgCompileDebugCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCompileDebug);

        // Disable the command if the debugger is running.
        m_vsgCompileDebugCmd.Enabled = !isDebuggerRunning;
      }

      // Adds the drop command.
      cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, OracleEXTVs.cmdidDelete);
      cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDrop);

      // Listen to the DBG state.
      vsgpkg.IsDebuggerRunningChanged += new EventHandler(this.OnVSGPkgIsDebuggerRunningChanged);

      // Adds the generate new create script (to project) command.
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u, new OracleVSGCmdExecHandler(OnCmdCreateScript2Project)));

      // Adds the create script command.
      m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u, new OracleVSGCmdExecHandler(OnCmdCreateScript)));
    }

    /// <summary>
    /// With justDoTheCleanUp the object is already gone from the database, so only local state is
    /// cleaned up.
    /// </summary>
    protected override void OnDropData(bool justDoTheCleanUp) {
      if (!justDoTheCleanUp) {
        // The drop SQL is written to the output pane before running, so it shows even when the
        // drop fails.
        m_omoTriggerObj.Initialize();
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoTriggerObj.GetDropSQL(OracleUILConn.AppendSchemaName));
        m_omoTriggerObj.Drop(OracleUILConn.AppendSchemaName);
      }

      // m_omoTableViewBaseObj is set only by GetTriggers, so it must have run before this point.
      DMLTriggerCollection parentTriggers = m_omoTableViewBaseObj.Triggers;
      if (parentTriggers != null) {
        parentTriggers.Remove(m_omoTriggerObj);
      }

      if (justDoTheCleanUp) {
        // Refresh the parent.
        try {
          // Refresh errors are ignored because the trigger may no longer exist.
          m_omoTriggerObj.Refresh();
        } catch { }
      }

      // After this line m_omoTriggerObj is null, so the node must not run commands on it until
      // rebuilt.
      m_omoTriggerObj = null;
      this.Refresh();
    }

    public override bool DoActionOnDoubleClick {
      get {
        return true;
      }
    }

    protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args) {
      m_omoTriggerObj.Initialize();
      OracleUILTrigNode.LaunchDocWindow(m_omoTriggerObj, ConnCtx, this);
    }

    private void OnCmdEdit(object source,
      OracleVSGCmdExecArgs args) {
      this.m_omoTriggerObj.Initialize();
      OracleUILTrigNode.LaunchDocWindow(m_omoTriggerObj, ConnCtx, this);
      // Cancel stops the command from being handled again after the editor window opens.
      args.Cancel = true;
    }

    private void OnCmdCompileAndCompileDebug(object source, OracleVSGCmdExecArgs args, bool compileDebug) {
      OracleUILMethodDoc.OnCompileDebug(ConnCtx, m_omoTriggerObj, compileDebug, null);
    }

    private DMLTriggerCollection GetTriggers() {
      // The parent is fetched and initialized once and then reused.
      if (m_omoTableViewBaseObj == null) {
        if (ParIsTab) {
          TableBase par = ConnCtx.GetTable(ParName, ParOwnSchName);

          if (par == null) {
            return null;
          }

          par.Initialize();
          m_omoTableViewBaseObj = par;
        } else {
          ViewBase parView = ConnCtx.GetView(ParName, ParOwnSchName);
          if (parView == null) {
            return null;
          }

          parView.Initialize();
          m_omoTableViewBaseObj = parView;
        }
      }

      if (m_omoTableViewBaseObj != null) {
        return m_omoTableViewBaseObj.Triggers;
      }

      return null;
    }

    private DMLTrigger GetDMLTrigger() {
      DMLTrigger retValue = null;

      DMLTriggerCollection triggers = this.GetTriggers();

      if (triggers != null) {
        // Triggers are keyed by owner.name.
        retValue = triggers[m_dbObjectOwnerSchema + "." + m_dbObjectName];
      }

      return retValue;
    }

    internal static OracleUILMethodDoc LaunchDocWindow(TriggerBase omoTriggerObj, OracleUILConnCtx connCtx, OracleUILTrigNode node) {
      return OracleUILMethodDoc.LaunchDocWindow(omoTriggerObj, connCtx, node, false, false);
    }

    private void OnCmdCompile(object source,
      OracleVSGCmdExecArgs args) {
      this.OnCmdCompileAndCompileDebug(source, args, false);
    }

    private void OnCmdCompileDebug(object source,
      OracleVSGCmdExecArgs args) {
      OnCmdCompileAndCompileDebug(source, args, true);
    }

    public override OracleRESOENodeIcon Icon {
      get {
        // Adjust the icon for debug compile.
        if ((ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1) &&
          m_omoTriggerObj.IsCompiledWithDebug) {
          // Debug icons are used only for the two base trigger icons; any other icon is returned
          // as set.
          switch (m_icon) {
            case OracleRESOENodeIcon.ValidTrigger:
              return OracleRESOENodeIcon.ValidTriggerDebug;
            case OracleRESOENodeIcon.InvalidTrigger:
              return OracleRESOENodeIcon.InvalidTriggerDebug;
          }
        }

        return m_icon;
      }

      set {
        this.m_icon = value;
        // Setting the icon raises a change event so the tree redraws it.
        this.FireIconChangedEvent();
      }
    }

    private void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e) {
      // Expects the package as sender; any other sender throws a null reference here.
      OracleVSGPkg vsgpkg = sender as OracleVSGPkg;
      bool isDebuggerRunning = vsgpkg.IsDebuggerRunning;

      // Disable/enable the compile command.
      if (m_vsgCompileCmd != null) {
        m_vsgCompileCmd.Enabled = !isDebuggerRunning;
      }

      // Disable/enable the compile debug command.
      if (m_vsgCompileDebugCmd != null) {
        m_vsgCompileDebugCmd.Enabled = !isDebuggerRunning;
      }
    }

    internal protected override void GetHelpKeywords(ArrayList helpKeywords) {
      const string strKeywords = "Oracle.ODT.VSDevTools.ServerExplorer.Trigger_Node";

      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add(strKeywords);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// This function generates create script(it will replace any existing scripts of a selected object) and add it along the database connection info to the current DB project.
    /// The connection information includes the: <see cref="System.String"/> value of tns name alias, <see cref="Oracle.VsDevTools.OracleUILObjectType"/> describing the type of the object, 
    /// and <see cref="System.String"/> value of the object owner.
    /// It handles <see cref="System.Exception"/>.
    /// </summary>
    /// <param name="source">The source (<see cref="System.Object"/>) of the command.</param>
    /// <param name="args">The <see cref="OracleVSGCmdExecArgs"/> arguments of the command.</param>
    private void OnCmdCreateScript2Project(object source,
      OracleVSGCmdExecArgs args) {
      // Get OracleVSGPkg instance.
      OracleVSGPkg package = OracleUILGlobal.VSGPkg;

      // Get a DB Project service.
      OracleUILDBProjectServices dbPrj = package.DBProjectServices;

      // Check if DB Project is open.
      if (!dbPrj.IsDBProjectOpen()) {
        package.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
          OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Critical);
        return;
      }

      try {
        // Get the name of current open DB project.
        string dbPrjName = dbPrj.GetDBProjectName();

        // Check if DB Project is not loaded correctly.
        if (dbPrjName != string.Empty) {
          OracleUILObjectType objType;
          // Check if the parent is a Table.
          if (m_omoTriggerObj.Parent is TableBase) {
            objType = OracleUILObjectType.TableTrigger;
          }
          // Check if the parent is a View.
          else if (m_omoTriggerObj.Parent is ViewBase) {
            objType = OracleUILObjectType.ViewTrigger;
          } else {
            // Triggers whose parent is neither a table nor a view are quietly skipped.
            return;
          }

          // Get the [parent,child] identifier names for the current trigger.
          string[] ids = new string[2] { m_omoTriggerObj.Parent.Name, m_omoTriggerObj.Name };

          // Generate create script for the current trigger based on it's parent database type.
          ICollection collection = dbPrj.GenerateCreateScriptAsync(ConnCtx, ids, m_dbObjectOwnerSchema, objType);

          // Write create script and connection information into the current DB project. 
          dbPrj.AddScriptToProject(dbPrjName, collection, m_omoTriggerObj.Parent.Name + "." + m_omoTriggerObj.Name, m_dbObjectOwnerSchema, ConnCtx.UILConn.TnsAlias,
            objType);
        }
      } catch (Exception e) {
        // Show the errro message.
        package.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), e.Message), 0, OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

        // Write the error message to the output window.
        OracleSVCDbg.WriteLine(e);
      }
    }

    /// <summary>
    /// This function generates create script for the current selected trigger object.
    /// </summary>
    /// <param name="source">The source (<see cref="System.Object"/>) of the command.</param>
    /// <param name="args">The <see cref="OracleVSGCmdExecArgs"/> arguments of the command.</param>
    private void OnCmdCreateScript(object source,
      OracleVSGCmdExecArgs args) {
      try {
        // Open the connection.
        ConnCtx.UILConn.Open();

        //Get the actual OmoObject to display the script for.
        OmoObject omoObj = m_omoTriggerObj;

        //Check whether the selected object existing in the database or not.
        if (omoObj == null || OracleUILHelper.IsObjectDeleted(omoObj)) {
          string objName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
          // The not-found message labels the object with the view type name, whatever the parent
          // is.
          string objType = OracleSVCRes.GetString(OracleRESStr.NodeTypeView) + "@" + ConnCtx.UILConn.Name;
          DisplayObjecNotExistsMsg(objType, objName);
          UIVNode.IsExpanded = false;
          DepopChildren();
          Icon = OracleRESOENodeIcon.InvalidTrigger;
          return;
        }

        OracleUILGenerateSqlDialog dlg = new OracleUILGenerateSqlDialog(
          ConnCtx.UILConn, new OmoObject[] { omoObj });
        dlg.Run();
      } catch (Exception e) {
        OracleSVCDbg.WriteLine(e);
      }
    }
    #endregion
    #region Private Static Fields

    private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig);

    #endregion

    #region Public Instance Fields
    internal TriggerBase m_omoTriggerObj;
    internal TableViewBase m_omoTableViewBaseObj;
    #endregion

    #region Private Instance Fields
    private OracleVSGCmd m_vsgCompileCmd;
    private OracleVSGCmd m_vsgCompileDebugCmd;

    internal readonly string ParOwnSchName;
    internal readonly string ParName;
    internal readonly bool ParIsTab;
    #endregion
  }
}
