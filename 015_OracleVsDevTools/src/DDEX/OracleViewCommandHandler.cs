/*
 * Handles the Server Explorer commands for Oracle view nodes: design, data retrieval, adding a
 * trigger, create scripts, drop, privileges, the query tool and rename. InitializeCommands pairs
 * each command id with an OracleVSGCmd whose Execed event invokes a handler, and stores the pair
 * in m_vCommands. Each handler takes the tree item id from the first command argument, reads the
 * node's Name and Owner properties, and gets a connection context for that schema. It then
 * launches a designer, dialog or database call, logging entry, errors and exit to the activity
 * log. Drop work goes through three overrides of base-class drop hooks.
 */
using System;
using Microsoft.VisualStudio.Data;
using System.Data;
using System.Text;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Command handler for view object type command for VS graphical shell.
  /// </summary>
  class OracleViewCommandHandler : OracleBaseCommandHandler
  {
    #region ctor

    /// <summary>
    /// Constructor that calls the base class constructor to setup the command table and to set the OnCommand
    /// method as the heart of this OleCommand class.
    /// </summary>
    public OracleViewCommandHandler()
      : base()
    {
    }

    #endregion

    #region Initializing commands

    /// <summary>
    /// Method that is called from the base class constructor to initialize OleCommandword,
    /// OleCommand table, and then attach event handlers for the commands in VS command table.
    /// </summary>
    protected override void InitializeCommands()
    {
      // Initialize OraleVSGCmd objects with appropriate IDs and add them to commands
      // Design view for table or view            
      OracleVSGCmd cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 6u);
      // Every command is created switched on, visible and enabled. The OleCommand key added below
      // must carry the same guid and id as the OracleVSGCmd (6 here, as uint and as int) so that
      // the entry pairs correctly.
      cmd.On = true; cmd.Hidden = false; cmd.Enabled = true;
      // Without this subscription the entry would be registered but executing it would run
      // nothing.
      cmd.Execed += new OracleVSGCmdExecHandler(OnDesignView);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 6), cmd);

      // Retrieve view data
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 5u);
      // Same pattern as above, with id 5 bound to OnRetrieveViewData.
      cmd.On = true; cmd.Hidden = false; cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnRetrieveViewData);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 5), cmd);

      // Add view trigger
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 16u);
      // Id 16 is bound to OnAddTrigger, which creates a trigger on the selected view.
      cmd.On = true; cmd.Hidden = false; cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnAddTrigger);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 16), cmd);

      // Generate create script
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
      // Id 62 is bound to the OnGenerateCreateScript override in this class.
      cmd.On = true; cmd.Hidden = false; cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62), cmd);
      
      // Generate Create Script to Project
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
      // Id 87 is bound to OnGenerateCreateScriptToProject, which this class does not define.
      cmd.On = true; cmd.Hidden = false; cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 87), cmd);

      // Drop table or view
      cmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
      // Unlike the entries above, this one uses the standard shell command set guidVSStd97 instead
      // of the provider's own set, both for the command and for its key.
      cmd.On = true; cmd.Hidden = false; cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
      m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), cmd);

      // Object privileges
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
      // Id 76 is bound to OnPrivileges, which this class does not define.
      cmd.On = true; cmd.Hidden = false; cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), cmd);
      
      // Launch query tool.
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
      // Id 54 is bound to OnLaunchQueryCommand, which this class does not define.
      cmd.On = true; cmd.Hidden = false; cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), cmd);
      
      //Rename object
      cmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 150u);
      // Also from the standard guidVSStd97 set. OnRename handles the two-pass rename flow
      // described at that method.
      cmd.On = true; cmd.Hidden = false; cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnRename);
      m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 150), cmd);
    }

    #endregion

    #region Command event handlers

    /// <summary>
    /// Opens the view designer for the selected view node. Every exception inside the try is
    /// written to the debug trace and the activity log and then swallowed, so the command never
    /// fails back to the shell.
    /// </summary>
    void OnDesignView(object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleViewCommandHandler.OnDesignView",
        "Begin launching View designer for view object");
      // m_vItemID is the hierarchy item id of the clicked node. It is used both to read the node's
      // properties and to compute its tree paths.
      OracleCommandArguments oArg = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor oDataViewHierarchyAccess = this.DataViewHierarchyAccessor;
      OracleConnectionSupport oConnSupport = oDataViewHierarchyAccess.Connection.ConnectionSupport as OracleConnectionSupport;
      int iPosition = oArg.m_vItemID;

      try
      {
        // Statement tracing is turned on for this connection before any database work starts.
        OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);
        // Name and Owner are the view's name and schema as stored on the tree node. The schema
        // also decides which connection context is used.
        string vName = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Name") as string;
        string vSchema = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Owner") as string;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleViewCommandHandler.OnDesignView",
          string.Format("Launching View designer for existing view object: {0}.{1}", vSchema, vName));                      
        // The refresh handler receives the path of the parent node, found through
        // VSHPROPID_Parent, and the path of the view node itself. This lets it find those tree
        // locations again after the designer acts.
        OracleRefreshObjectEventCommandHandler vEventHandler = new OracleRefreshObjectEventCommandHandler(oDataViewHierarchyAccess,
          OracleEventCommandHandler.GetNodePath(oDataViewHierarchyAccess, (int)oDataViewHierarchyAccess.GetProperty(iPosition, (int)__VSHPROPID.VSHPROPID_Parent)),
          OracleEventCommandHandler.GetNodePath(oDataViewHierarchyAccess, iPosition));
        // The connection context comes from GetOracleUILConnectionCtx for the view's schema, not
        // from the connection's default.
        OracleUILViewDesDocData.Launch(vName, vSchema, oConnSupport.GetOracleUILConnectionCtx(vSchema), vEventHandler);       
      }
      catch (Exception e1)
      {
        OracleSVCDbg.WriteLine(e1);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleViewCommandHandler.OnDesignView",
          "Exception when launching View designer for view object", e1);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleViewCommandHandler.OnDesignView",
          "End launching View designer for view object");
      }
    }

    /// <summary>
    /// Opens a data window for the selected view. It follows the same steps as OnDesignView:
    /// tracing, reading Name and Owner, the refresh handler, then launch. It also logs and swallows
    /// every exception.
    /// </summary>
    void OnRetrieveViewData(object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleViewCommandHandler.OnRetrieveViewData",
        "Begin launching data window for view object");
      DataViewHierarchyAccessor oDataViewHierarchyAccess = this.DataViewHierarchyAccessor;
      OracleConnectionSupport oConnSupport = oDataViewHierarchyAccess.Connection.ConnectionSupport as OracleConnectionSupport;
      OracleCommandArguments oArg = args.Args[0] as OracleCommandArguments;
      int iPosition;

      iPosition = oArg.m_vItemID;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);
        string vName = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Name") as string;
        string vSchema = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Owner") as string;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleViewCommandHandler.OnRetrieveViewData", 
          string.Format("Launching data window for view object: {0}.{1}", vSchema, vName));                     
        OracleRefreshObjectEventCommandHandler vEventHandler = new OracleRefreshObjectEventCommandHandler(oDataViewHierarchyAccess,
          OracleEventCommandHandler.GetNodePath(oDataViewHierarchyAccess, (int)oDataViewHierarchyAccess.GetProperty(iPosition, (int)__VSHPROPID.VSHPROPID_Parent)),
          OracleEventCommandHandler.GetNodePath(oDataViewHierarchyAccess, iPosition));
        // The launch receives the same schema-specific connection context and refresh handler as
        // the designer launch.
        OracleUILTableViewDataDocData.Launch(vName, vSchema, false, oConnSupport.GetOracleUILConnectionCtx(vSchema), vEventHandler);
      }
      catch (Exception e1)
      {
        OracleSVCDbg.WriteLine(e1);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleViewCommandHandler.OnRetrieveViewData", 
          "Exception when launching data window for view object", e1);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleViewCommandHandler.OnRetrieveViewData", 
          "End launching data window for view object");
      }
    }

    /// <summary>
    /// Runs the trigger dialog for the selected view. If the dialog returns a trigger, the method
    /// places that trigger's node in the tree and opens it in the PL/SQL editor.
    /// </summary>
    void OnAddTrigger(object sender, OracleVSGCmdExecArgs args)
    {
      // The method name is kept in one string so all log entries in this handler share the same
      // source label.
      string vFunctionName = "OracleViewCommandHandler.OnAddTrigger";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, vFunctionName,
        "Begin launching trigger designer to create a new trigger for view object");
      DataViewHierarchyAccessor oDataViewHierarchyAccess = this.DataViewHierarchyAccessor;
      OracleConnectionSupport oConnSupport = oDataViewHierarchyAccess.Connection.ConnectionSupport as OracleConnectionSupport;
      OracleCommandArguments oArg = args.Args[0] as OracleCommandArguments;
      int iPosition;
      OracleUILConnCtx vConnCtx;
      
      iPosition = oArg.m_vItemID;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);
        string vViewName = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Name") as string;
        string vViewSchema = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Owner") as string;
        // The view node's path is captured before the dialog runs. It is the base for building the
        // trigger category path and the trigger node path below.
        string vViewNodePath = OracleEventCommandHandler.GetNodePath(oDataViewHierarchyAccess, iPosition);
        
        vConnCtx = oConnSupport.GetOracleUILConnectionCtx(vViewSchema);
        // GetView may return null, or a view whose state is NotInDatabase. Both cases are treated
        // as the view having been removed.
        ViewBase oView = vConnCtx.GetView(vViewName, vViewSchema);
        if (oView == null || oView.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, vFunctionName,
            string.Format("Cannot launch trigger designer to create a new trigger for view object: {0}.{1}", vViewSchema, vViewName));
          // HandleObjectNotFound is given the view's item id so the stale node can be dealt with.
          // The return still runs the finally block, so the exit entry is logged.
          this.HandleObjectNotFound(iPosition);          
          return;
        }        
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, vFunctionName,
          string.Format("Launching trigger designer to create a new trigger for view object: {0}.{1}", vViewSchema, vViewName));

        // Invoke Trigger Creation dialog
        bool vIsObjectSynonym = OracleEventCommandHandler.FindParentType(oDataViewHierarchyAccess, iPosition, "Synonym") >= 0;
        // The synonym flag is true when FindParentType finds a Synonym ancestor above this node,
        // that is, when the result is 0 or more.
        OracleUILTriggerDialog oTrigDlg = new OracleUILTriggerDialog(vConnCtx, oView, vIsObjectSynonym);
        // A null Trigger after Run means no trigger was produced. In that case the tree and editor
        // steps below are skipped entirely.
        oTrigDlg.Run();

        // Trigger count may have changed, refresh category and show newly created trigger object       
        if (oTrigDlg.Trigger != null)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, vFunctionName,
            string.Format("Adding the trigger node {0}.{1} to Server Explorer for view object: {2}.{3}",
            oTrigDlg.Trigger.OwnerSchemaName, oTrigDlg.Trigger.Name, vViewSchema, vViewName));
          // Format node paths
          StringBuilder oSb = new StringBuilder(256);
          // The paths are built by joining parts with '/'. For a view path P, category id C and
          // trigger id T, the category path becomes "P/C" and the trigger path "P/C/T". The
          // trigger path is stored back into vViewNodePath.
          oSb.Append(vViewNodePath); oSb.Append('/');
          // The category id comes from the object identifier of the view's ViewTriggers child
          // node, located with FindChildType.
          oSb.Append(OracleEventCommandHandler.CategoriesBuildObjectId("ViewTriggers",
            (object[])oDataViewHierarchyAccess.GetObjectIdentifier(OracleEventCommandHandler.FindChildType(oDataViewHierarchyAccess, iPosition, "ViewTriggers")))); 
          string vTriggerCatNodePath = oSb.ToString();                    
          oSb.Append('/');
          // The trigger id is built from the trigger's name alone, with the two other identifier
          // parts passed as null.
          oSb.Append(OracleEventCommandHandler.ViewObjectBuildObjectId("ViewTrigger", null, null, oTrigDlg.Trigger.Name));
          vViewNodePath = oSb.ToString();
          
          // A result of -1 means no node exists at the trigger path yet. A fresh object node is
          // then created and given that path.
          int iTriggerPosition = oDataViewHierarchyAccess.GetItemIdFromNodePath(vViewNodePath);
          if (iTriggerPosition == -1)
          {
            // New object created                         
            iTriggerPosition = oDataViewHierarchyAccess.CreateObjectNode();
            oDataViewHierarchyAccess.SetNodePath(iTriggerPosition, vViewNodePath);
          }
          else
          {
            // Changed object, does not change the view node path since the view for the trigger remains the same.
            iTriggerPosition = iPosition;
            // For a trigger that already has a node, the refresh runs from the view's item id,
            // because iTriggerPosition was just reset to iPosition.
            OracleBaseCommandHandler.HierarchyCompileNodeRefresh(oDataViewHierarchyAccess, ref iTriggerPosition, false);
          }

          // Make sure the node is expanded so that the new trigger is visible
          OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(oDataViewHierarchyAccess.Hierarchy, (uint)iTriggerPosition, EXPANDFLAGS.EXPF_ExpandFolder);

          // From here on, the editor is opened on the new trigger, using the category and trigger
          // paths built above.
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, vFunctionName,
            string.Format("Launching the PL/SQL editor with the trigger body for trigger: {0}.{1}",
            oTrigDlg.Trigger.OwnerSchemaName, oTrigDlg.Trigger.Name));
          // This refresh handler gets the category path and the trigger path, not the view's
          // parent and view paths.
          OracleRefreshObjectEventCommandHandler vEventHandler = new OracleRefreshObjectEventCommandHandler(oDataViewHierarchyAccess, vTriggerCatNodePath, vViewNodePath);
          // When LaunchDocWindow returns null, no save or compile handlers are attached.
          OracleUILMethodDoc oDoc = OracleUILMethodDoc.LaunchDocWindow(oTrigDlg.Trigger, vConnCtx,
            (OracleUILConnChildNodeBase)null, false, false, vEventHandler);
          if (oDoc != null)
          {
            // Add save command and compile command event to the editor so that the tree is refreshed accordingly
            OracleSaveObjectEventCommandHandler vSaveEventHandler = new OracleSaveObjectEventCommandHandler(oDataViewHierarchyAccess, vTriggerCatNodePath, vViewNodePath);
            // The save and compile handlers receive the same two paths, and both attach to the
            // document with the same value 38.
            vSaveEventHandler.AttachEventHandler(oDoc, 38);
            OracleCompileObjectEventCommandHandler vCompileEventHandler = new OracleCompileObjectEventCommandHandler(oDataViewHierarchyAccess, vTriggerCatNodePath, vViewNodePath);
            vCompileEventHandler.AttachEventHandler(oDoc, 38);               
          }          
        }

      }
      catch (OmoException excObject)
      {
        // Every OmoException is logged with the "no longer exists" text. Only OBJECT_DELETED or a
        // database "object does not exist" code leads to HandleObjectNotFound.
        OracleSVCDbg.WriteLine(excObject);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, vFunctionName,
          "View no longer exists in the database", excObject);
        if (OracleOmoErrors.OBJECT_DELETED == excObject.ErrorCode ||
          OracleDatabaseErrors.IsObjectNotExistsError(excObject.ErrorCode))
        {
          this.HandleObjectNotFound(iPosition);
        }
      }
      catch (OracleIntEx excOvcm)
      {
        // A user cancel in the dialog only sets args.Cancel. It is not logged as an error.
        if (excOvcm.ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
        }
        else
        {
          OracleSVCDbg.WriteLine(excOvcm);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, vFunctionName,
            "Error when launching trigger designer to create a new trigger for view object", excOvcm);          
        }
      }
      catch (Exception e1)
      {
        // Any other exception is logged and swallowed. The catch clauses are ordered from specific
        // to general, so OmoException and OracleIntEx never reach this one.
        OracleSVCDbg.WriteLine(e1);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, vFunctionName,
          "Exception when launching trigger designer to create a new trigger for view object", e1);        
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, vFunctionName,
          "End launching trigger designer to create a new trigger for view object");
      }
    }

    /// <summary>
    /// Builds the create script for the selected view. The view must still exist, and its
    /// properties are refreshed first so the generated SQL reflects the database.
    /// </summary>
    internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
    {
      string vFunctionName = "OracleViewCommandHandler.OnGenerateCreateScript";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, vFunctionName, "Begin Generating Create Script for view object");
      DataViewHierarchyAccessor oDataViewHierarchyAccess = this.DataViewHierarchyAccessor;
      OracleConnectionSupport oConnSupport = oDataViewHierarchyAccess.Connection.ConnectionSupport as OracleConnectionSupport;
      OracleCommandArguments oArg = args.Args[0] as OracleCommandArguments;
      int iPosition;
      
      iPosition = oArg.m_vItemID;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);
        string vName = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Name") as string;
        string vSchema = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Owner") as string;               
        OracleUILConnCtx vConnCtx = oConnSupport.GetOracleUILConnectionCtx(vSchema);
        ViewBase oView = vConnCtx.GetView(vName, vSchema);
        // A view that is missing or in the NotInDatabase state stops the command here. The tree is
        // updated through HandleObjectNotFound.
        if (oView == null ||  oView.State == ObjectState.NotInDatabase)
        {
          // Object no longer exists in the database, inform the user and refresh the tree.
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, vFunctionName,
            string.Format("Error - Cannot generate Create Script for view object: {0}.{1}. View object does not exist in database", vSchema, vName));
          this.HandleObjectNotFound(iPosition);
          return;
        }
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, vFunctionName,
          string.Format("Generating Create Script for view object: {0}.{1}", vSchema, vName));
        
        // Ensure all properties are up to date
        if (!oView.IsInitialized)
        {
          // Initialize runs only once per object. RefreshAllProperties below runs on every call,
          // so even an already-initialized view is reloaded.
          oView.Initialize();
        }
        // The properties are refreshed before the dialog is built, so the dialog sees current
        // values.
        oView.RefreshAllProperties();
        // Sync up the state to keep everyone happy
        OracleBaseCommandHandler.HierarchyRefreshNode(oDataViewHierarchyAccess, iPosition, false);
        // Have it generate, if there is only one object selected, otherwise will prompt
        OracleUILGenerateSqlDialog vGenSql = new OracleUILGenerateSqlDialog(vConnCtx.UILConn, new OmoObject[] { oView });
        // The dialog receives a one-element array that holds only this view.
        vGenSql.Run();

      }
      catch (OmoException excObject)
      {
        // Deleted-object error codes lead to HandleObjectNotFound. Other OmoExceptions are only
        // logged.
        OracleSVCDbg.WriteLine(excObject);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, vFunctionName,
          "View no longer exists in the database", excObject);
        if (OracleOmoErrors.OBJECT_DELETED == excObject.ErrorCode ||
          OracleDatabaseErrors.IsObjectNotExistsError(excObject.ErrorCode))
        {
          this.HandleObjectNotFound(iPosition);
        }
      }
      catch (Exception e1)
      {
        OracleSVCDbg.WriteLine(e1);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, vFunctionName,
          "Exception when Generating Create Script for view object", e1);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, vFunctionName, "End Generating Create Script for view object");
      }
    }

    /// <summary>
    /// A pre-drop hook: it looks up the view and lets OnObjectDeletedPromptUser decide whether the
    /// drop goes on. Both out values are assigned before anything can throw.
    /// </summary>
    protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename,
      OracleUILConnCtx connCtx, out OmoObject omoObject, out bool bCanForceDrop)
    {
      omoObject = null;
      // Views always report that a force drop is allowed.
      bCanForceDrop = true;

      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
      // The view fetched here is passed back through omoObject. It may be null if GetView finds
      // nothing.
      omoObject = connCtx.GetView(objectName, schemaName);
      
      // The result of this prompt call is the method's result. The view object type is passed
      // along with false as the final flag.
      return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, TypeOfDatabaseObject.View, false);
    }

    /// <summary>
    /// Drops the view in the database unless justDoTheCleanUp is set, then hands over to the base
    /// drop cleanup. With a null omoObject it returns at once, so the base cleanup is skipped as
    /// well.
    /// </summary>
    protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
    {
      if (omoObject == null)
      {
        return;
      }

      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
      ViewBase vView = omoObject as ViewBase;
      
      // When justDoTheCleanUp is true the database is not touched. Only the base cleanup runs.
      if (!justDoTheCleanUp)
      {
        vView.Initialize();
        // The DROP statement is written to the output pane before Drop runs, so it is visible even
        // if the drop throws.
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(vView.GetDropSQL(OracleUILConn.AppendSchemaName));
        vView.Drop(OracleUILConn.AppendSchemaName);                           
      }
      
      vView = null;
      // The base call receives the original omoObject and the same cleanup flag.
      base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
    }

    /// <summary>
    /// Force variant of the drop: it uses GetDropForceSQL and DropForce in place of the plain
    /// statements.
    /// </summary>
    protected override void OnForceDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId)
    {
      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
      ViewBase vView = omoObject as ViewBase;
      vView.Initialize();
      OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(vView.GetDropForceSQL(OracleUILConn.AppendSchemaName));
      vView.DropForce(OracleUILConn.AppendSchemaName);
      vView = null;
      // The base OnDropData is called directly with false, so this class's OnDropData override
      // does not run and the view is not dropped a second time.
      base.OnDropData(omoObject, connCtx, itemId, false);
    }

    /// <summary>
    /// Rename oracle objects.
    /// </summary>
    /// <param name="sender">OleCommand sender object.</param>
    /// <param name="args">change Name OleCommand arguments.</param>
    private void OnRename(object sender, OracleVSGCmdExecArgs args)
    {
      // Rename runs in two passes because Server Explorer supplies the new name only after this
      // call returns. On the first pass the argument array has no final value, and the current
      // Name is returned through m_vResult. On the next pass the array's last element holds the
      // new name, and the rename is carried out.
      OracleCommandArguments oArgs = args.Args[0] as OracleCommandArguments;      
      DataViewHierarchyAccessor oDataViewHierarchyAccess = this.DataViewHierarchyAccessor;
      int iPosition;
      OracleConnectionSupport oConnSupport = oDataViewHierarchyAccess.Connection.ConnectionSupport as OracleConnectionSupport;

      iPosition = oArgs.m_vItemID;

      // Check to see if the rename operation was initiated from 
      // server explorer.  If the argument is null, it was.
      string vOldObjectName = null;
      // m_vArguments is read as an object array. A null array means the caption is read instead of
      // taking the pending-name path.
      object[] args1 = ((OracleCommandArguments)args.Args[0]).m_vArguments as object[];
      if (args1 == null)
      {
        vOldObjectName = (string)oDataViewHierarchyAccess.GetProperty(iPosition, (int)__VSHPROPID.VSHPROPID_Caption);
      }

      OracleProviderUtilities.DisplayStatementTracing(oConnSupport.UILConnection.Name);

      // The rename path runs only when vOldObjectName is still null, that is, when an argument
      // array was supplied.
      if (vOldObjectName == null)
      {
        // Server explorer is using the commandhandler to set its parameters, so it will
        // not be ready with the new name information until we return from this call,
        // which it will do with error checking in parameters. So we need to do the rename
        // after return from this call.
        if(args1.Length > 0 && args1[args1.Length -1] != null)
        {
          // The next commands cannot be executed until server explorer returns from this
          // command. So add them to a queue in the properties. (use pendingcommand.Result)
          // This code will call itself after the return with the pendingcommand information
          // therefore repeating this function. The next time through the vOldObjectName 
          // argument will be filled out.
          try
          {
            // This logging only happens on the pass that carries a new name, so entry and exit are
            // logged once per actual rename.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleViewCommandHandler.OnRename",
              "Begin renaming view object");
            
            // The schema comes from the node's Owner property and is compared as is with the
            // connection's UserId.
            string vObjectSchma = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Owner") as string;
            // Make sure that the current schema node . If not, raise an exception.
            if (string.Compare(vObjectSchma, oConnSupport.UILConnection.UserId) != 0)
            {
              // A schema that differs from the connected user's id throws here. The general catch
              // below then shows the message in a message box.
              throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingSEObject));
            }        
            
            // The last argument is the name the view is renamed to. It is kept in vOldObjectName,
            // while vObjectName holds the view's current name.
            vOldObjectName = args1[args1.Length - 1] as string;
            string vObjectName = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Name") as string;              
            
            // The target name is unquoted before the comparison, so a target that differs from the
            // current name only by quoting counts as unchanged and ends the command.
            vOldObjectName = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(vOldObjectName);
            if (string.Compare(vObjectName, vOldObjectName) == 0)
            {
              // Nothing changed, ignore the operation
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleViewCommandHandler.OnRename",
                string.Format("Nothing to rename. New name for view object is same as existing name: {0}", vObjectName));
              return;              
            }
            
            OracleUILConnCtx vConnCtx = oConnSupport.GetOracleUILConnectionCtx(vObjectSchma);
                                    
		        // The document id is built from the target name. If IsDesignerOpen reports a
		        // designer, the text returned in vDocName is shown and no rename happens.
		        string vDocId = OracleUILDocDataBase.GetDocId(vOldObjectName, vObjectSchma, "View", vConnCtx.UILConn.Id);						
	  			string vDocName = string.Empty;
	  			if (OracleUILHelper.IsDesignerOpen(vDocId, out vDocName, null))
	  			{
            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
              vDocName, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
	  			  return;
		  		}	
                                  
            ViewBase vView = vConnCtx.GetView(vObjectName, vObjectSchma);
            // A view that is missing or NotInDatabase is handled like the other commands: it is
            // logged, HandleObjectNotFound is called, and the method returns.
            if (vView == null || vView.State == ObjectState.NotInDatabase)
            {
              // Object no longer exists in the database, inform the user and refresh the tree.
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleViewCommandHandler.OnRename",
                string.Format("Error - Cannot rename view object: {0}.{1}. View object does not exist in the database", vObjectSchma, vObjectName));
              this.HandleObjectNotFound(iPosition);              
              return;
            }          
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleViewCommandHandler.OnRename",
              string.Format("Renaming view object: {0}.{1} to {2}.{3}", vObjectSchma, vObjectName, vObjectSchma, vOldObjectName));
             
            if (!vView.IsInitialized)
            {
              vView.Initialize();
            }
            
            // All three identifiers are converted to their database form before they are used in
            // the header and the SQL. This keeps the displayed names and the statement consistent.
            vObjectSchma = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(vObjectSchma);
            vObjectName = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(vObjectName);             
            vOldObjectName = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(vOldObjectName);                                                      
            // The header shows the rename as schema.current name to schema.target name.
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgRenaming),
              OracleSVCRes.GetString(OracleRESStr.NodeTypeView), vObjectSchma+"."+vObjectName, vObjectSchma+"."+vOldObjectName));                           
            // The rename SQL is shown in the output pane before Rename is attempted.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(vView.GetRenameSQL(vOldObjectName, true));
            // Invalidate Cache so that the new name can be check for uniqueness without being effected by the cache
            vConnCtx.GetViews();           
            
            // Check to see if the object is in the open document list.  If it
            // is, the doc object must be notified of the rename.  The Object is
            // a subobject of, and can be obtained from, the Doc.
            string vViewDocId = OracleUILDocDataBase.GetDocId(vView.Name, vView.OwnerSchemaName, "View", vConnCtx.UILConn.Id);
            // The open document is looked up before Rename, using an id built from vView.Name and
            // the owner at that moment. The lines after the rename read vView.Name again to build
            // the new id and node path.
            OracleUILViewDesDocData oViewDocumentDescriptor =
              (OracleUILViewDesDocData)OracleUILGlobal.GetDoc(vViewDocId);          
            try
            {
              // A failed rename writes a failure message and the error text, logs it, and returns
              // before any tree or document update. The inner finally still writes the done
              // footer.
              vView.Rename(vOldObjectName, true);
              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess),0,0));
            }
            catch (Exception e1)
            {
              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed),1,0));
              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e1.Message);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleViewCommandHandler.OnRename",
                string.Format("Exception when renaming view object in database from {0}.{1} to {2}.{3}", vObjectSchma, vObjectName, vObjectSchma, vOldObjectName), e1);
              return;
            }
            finally
            {
              OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            }
            // The new node path is the parent's path joined with '/' to an id built from the
            // view's owner and name.
            string vNodePath = OracleEventCommandHandler.GetNodePath(oDataViewHierarchyAccess, (int)oDataViewHierarchyAccess.GetProperty(iPosition, (int)__VSHPROPID.VSHPROPID_Parent))
              + '/' + OracleEventCommandHandler.OwnerNameBuildObjectId("View", vView.OwnerSchemaName, vView.Name);
            // iPosition is passed by ref, so it may point to a different item after the node path
            // is updated.
            HierarchyUpdateNodePath(oDataViewHierarchyAccess, ref iPosition, vNodePath, false);       
                      
            if (oViewDocumentDescriptor != null)
            { 
              // When a designer for the view is open, its general row gets the new Name and is
              // refreshed. The document then gets a new id and caption.
              DataRow selectedRow = oViewDocumentDescriptor.GetGeneralRow(); 
              selectedRow["Name"] = vView.Name;
              oViewDocumentDescriptor.Refresh(true);
              // Rebuild Doc name with new name if the name is different then the document caption
              oViewDocumentDescriptor.Id = OracleUILDocDataBase.GetDocId(vView.Name, vView.OwnerSchemaName, "View", vConnCtx.UILConn.Id);
              oViewDocumentDescriptor.UpdateCaption();
            }
          }
          catch (OmoException excObject)
          {
            OracleSVCDbg.WriteLine(excObject);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleViewCommandHandler.OnRename",
              "View no longer exists in the database", excObject);
            // Only deleted-object or not-exists codes call HandleObjectNotFound. Other
            // OmoExceptions are only logged.
            if (OracleOmoErrors.OBJECT_DELETED == excObject.ErrorCode ||
              OracleDatabaseErrors.IsObjectNotExistsError(excObject.ErrorCode))
            {
              this.HandleObjectNotFound(iPosition);
            }      
          }
          catch (Exception excOvcm)
          {
            OracleSVCDbg.WriteLine(excOvcm);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleViewCommandHandler.OnRename",
              "Exception when renaming view object", excOvcm);
            // Any other exception, including the schema mismatch thrown above, is logged and shown
            // to the user in a message box.
            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), excOvcm.Message,
              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);            
          }
          finally
          {
            // The exit entry is logged even on the early returns above, because those returns run
            // inside this try.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleViewCommandHandler.OnRename",
              "End renaming view object");
          }
        }
        else
        {
          // There is still no argument, because the call is still 
          // from server explorer. It doesn't want to display as yet,
          // ergo the SERVERNAME argument isn't there yet. Display, then
          // when we return, it will call back with the argument.          
          oArgs.m_vResult = oDataViewHierarchyAccess.GetObjectProperty(iPosition, "Name");
        }
      }
    }

    #endregion   
  }
}
