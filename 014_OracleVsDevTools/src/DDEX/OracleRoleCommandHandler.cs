using System;
using System.Text;
using System.Data;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools.UIL;
using Oracle.VsDevTools.DDEX_Interface;
using System.Windows.Forms;


namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Role node commands for the data explorer. Dropping is split into OnPreDropData, which looks up
  /// the role and prompts, and OnDropData, which runs the statement.
  /// </summary>
  class OracleRoleCommandHandler : OracleBaseCommandHandler
  {
    public OracleRoleCommandHandler() : base()
    {
    }

    //Initializes the Role Commands
    protected override void InitializeCommands()
    {
      //OLE Cmd ID for "Edit Role Command"
      OracleVSGCmd oracleCmdEdit = new OracleVSGCmd(OracleRESSat.guidCmdSet, 3);
      oracleCmdEdit.On = true;
      oracleCmdEdit.Hidden = false;
      oracleCmdEdit.Enabled = true;
      oracleCmdEdit.Execed += new OracleVSGCmdExecHandler(OnEdit);
      //The Standard OLE Command taken from the VS Package
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 3), oracleCmdEdit);

      //OLE Cmd ID for "Drop Role Command"
      oracleCmdEdit = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17);
      oracleCmdEdit.On = true;
      oracleCmdEdit.Hidden = false;
      oracleCmdEdit.Enabled = true;
      oracleCmdEdit.Execed += new OracleVSGCmdExecHandler(OnDrop);
      //The Standard OLE Command taken from the VS Package
      m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), oracleCmdEdit);

      //OLE Cmd ID for "View Role Privileges Command"
      oracleCmdEdit = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76);
      oracleCmdEdit.On = true;
      oracleCmdEdit.Hidden = false;
      oracleCmdEdit.Enabled = true;
      oracleCmdEdit.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
      //The Standard OLE Command taken from the VS Package
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), oracleCmdEdit);

      //OLE Cmd ID for "Launch Query Command" for Query SYS.V_$ROLE
      oracleCmdEdit = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54);
      oracleCmdEdit.On = true;
      oracleCmdEdit.Hidden = false;
      oracleCmdEdit.Enabled = true;
      oracleCmdEdit.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
      //The Standard OLE Command taken from the VS Package
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), oracleCmdEdit);

      //OLE Cmd ID for "Generate Create Script" Command
      oracleCmdEdit = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62);
      oracleCmdEdit.On = true;
      oracleCmdEdit.Hidden = false;
      oracleCmdEdit.Enabled = true;
      oracleCmdEdit.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
      //The Standard OLE Command taken from the VS Package
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62), oracleCmdEdit);

      //OLE Cmd ID for "Generate to Project" Command
      oracleCmdEdit = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87);
      oracleCmdEdit.On = true;
      oracleCmdEdit.Hidden = false;
      oracleCmdEdit.Enabled = true;
      oracleCmdEdit.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
      //The Standard OLE Command taken from the VS Package
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 87), oracleCmdEdit);
    }

    //Callback for Edit Role command
    private void OnEdit(object sender, OracleVSGCmdExecArgs args)
    {
      string strMethodName = "OracleRoleCommandHandler.OnEdit";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName,
                             "Begin launching Role designer for role object", 0, null);

      OracleCommandArguments vArgument = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor dvaAccessor = DataViewHierarchyAccessor;
      OracleConnectionSupport ocsConnectionSupport = dvaAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = vArgument.m_vItemID;
      
      try
      {
        OracleProviderUtilities.DisplayStatementTracing(ocsConnectionSupport.UILConnection.Name);

        // The node's display name is converted to its database form before it indexes the role
        // collection.
        string objName = dvaAccessor.GetObjectProperty(itemId, "Name") as string;

        //edit Role
        Role role = ocsConnectionSupport.UILConnection.OmoConn.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objName)];

        // lets check if the object still exist
        if (role == null || role.State == ObjectState.None)
        {
          // A missing role, or one in state None, is treated as gone. The early return still
          // passes through finally, so the exit entry is logged.
          this.HandleObjectNotFound(itemId);
          return;
        }

        // The designer is opened only on an initialized role.
        if (!role.IsInitialized)
          role.Initialize();

        //Now get the UILConnCtx for the schema in context.
        OracleUILConnCtx connCtx = ocsConnectionSupport.GetOracleUILConnectionCtx(ocsConnectionSupport.UILConnection.DefaultSchemaName);
        // The designer gets the connection context of the connection's default schema.
        OracleUILRoleDesDocData uilRoleDesDocData = OracleUILRoleDesDocData.LaunchDocWindow(role, ocsConnectionSupport.UILConnection, connCtx);

        if (uilRoleDesDocData != null)
        {
          // The save handler receives both the parent node's path and the role node's own path.
          OracleSaveObjectEventCommandHandler cmdHandler =
            new OracleSaveObjectEventCommandHandler(dvaAccessor, OracleEventCommandHandler.GetNodePath(dvaAccessor, (int)dvaAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent)),
                                                          OracleEventCommandHandler.GetNodePath(dvaAccessor, itemId));
          cmdHandler.AttachEventHandler(uilRoleDesDocData, (int)DesignerDocEvent.OBJECTSAVE);
        }
      }
      catch (OmoException omoExp)
      {
        OracleSVCDbg.WriteLine(omoExp);

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
                              "Role object no longer exists in the database", 0, omoExp);

        // Only a deleted or non-existent object updates the node. Any other database error, like
        // any other exception, is only logged.
        if (OracleOmoErrors.OBJECT_DELETED == omoExp.ErrorCode ||
            OracleDatabaseErrors.IsObjectNotExistsError(omoExp.ErrorCode))
        {
          this.HandleObjectNotFound(itemId);
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
                      "Exception when launching Role designer for role object", 0, ex);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName,
                       "End launching Role designer for role object", 0, null);
      }
    }

    protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename, OracleUILConnCtx connCtx, out OmoObject omoObject, out bool bCanForceDrop)
    {
      omoObject = null;
      // Forced drop is always allowed for roles.
      bCanForceDrop = true;

      //It is for the statements to be written out as a message in the output window.
      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

      Role role = connCtx.UILConn.OmoConn.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objectName)];
      // Assigned before the prompt, so the caller receives the role whatever
      // OnObjectDeletedPromptUser returns.
      omoObject = role;

      return OnObjectDeletedPromptUser(role, connCtx, nodeName, itemId, objTypename, TypeOfDatabaseObject.Role, false);
    }

    protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
    {
      //Check valid omoObject
      if (omoObject == null)
        return;

      //It is for the statements to be written out as a message in the output window.
      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

      // When justDoTheCleanUp is true, no SQL runs and only the base cleanup happens. Otherwise
      // the drop statement is shown before it runs, so it reaches the output pane even if Drop
      // fails.
      Role role = omoObject as Role;

      //Drop and remove from Org.
      //NOTE: We dont check for "Depends" at this point because, we delegate that work to OMO
      if (!justDoTheCleanUp)
      {
        //Get the fully qualified name
        role.Initialize();

        //Display the message
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(role.GetDropSQL(OracleUILConn.AppendSchemaName));

        //An exception will be thrown if an error occurs. 
        role.Drop(OracleUILConn.AppendSchemaName);
      }

      role = null;

      // Not reached when Drop throws, so base cleanup follows only a successful drop or a
      // cleanup-only request.
      base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
    }
    
    internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
    {
      string strMethodName = "OracleRoleCommandHandler.OnGenerateCreateScript";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName,
                    "Begin generating create script for role object", 0, null);

      OracleCommandArguments vArgument = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor dvaAccessor = DataViewHierarchyAccessor;
      OracleConnectionSupport ocsConnectionSupport = dvaAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = vArgument.m_vItemID;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(ocsConnectionSupport.UILConnection.Name);

        string objName = dvaAccessor.GetObjectProperty(itemId, "Name") as string;

        //Get the Role
        Role role = ocsConnectionSupport.UILConnection.OmoConn.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objName)];

        // lets check if the object still exist
        if (role == null || role.State == ObjectState.None)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName,
                string.Format("Error - Cannot generate Create Script for role object: {0}. Role object does not exist in database", objName), 0, null);
          HandleObjectNotFound(itemId);
          return;
        }

        if (!role.IsInitialized)
          role.Initialize();
        // Refreshed after initialization so the script reflects the role's current database state;
        // the explorer node is refreshed to match.
        role.Refresh();
        OracleBaseCommandHandler.HierarchyRefreshNode(dvaAccessor, itemId, false, true);

        //Collect the necessary objects
        OracleUILGenerateSqlDialog generateUsingSqlDialog = new OracleUILGenerateSqlDialog(
            ocsConnectionSupport.UILConnection, new OmoObject[] { role });
        generateUsingSqlDialog.Run();

        //Display a warning that the user needs to replace the password in the generated script first.
        if (generateUsingSqlDialog.Cancelled == false && role.AuthenticationType == AuthenticationType.Password)
          OracleUILGlobal.VSGPkg.ShowMessageBox(
             OracleUILGlobal.UILContext.MessageBoxTitle,
             OracleSVCRes.GetString(OracleRESStr.MsgWarningReplacePasswordInScript),
             0,
             OracleVSGMsgBoxBtns.Ok,
             OracleVSGMsgBoxBtn.Ok,
             OracleVSGMsgBoxIcon.Warning);
      }
      catch (OmoException omoExp)
      {
        OracleSVCDbg.WriteLine(omoExp);

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
                              "Role object no longer exists in the database", 0, omoExp);

        // As in OnEdit, only a deleted or non-existent object updates the node.
        if (OracleOmoErrors.OBJECT_DELETED == omoExp.ErrorCode ||
            OracleDatabaseErrors.IsObjectNotExistsError(omoExp.ErrorCode))
        {
          HandleObjectNotFound(itemId);
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
                      "Exception when generating create script for role object", 0, ex);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName,
                      "End generating create script for role object", 0, null);
      }
    }
  }
}
