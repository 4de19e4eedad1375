/*
 * Handles the Server Explorer commands for an assembly node. It registers the standard Delete
 * command and a query-launch command. It hides Delete unless the connection has SYSDBA privilege,
 * and it drops the assembly in two steps. OnPreDropData loads the assembly and asks the user to
 * confirm, and OnDropData then runs the drop and the base cleanup.
 */
using System;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
  internal class OracleAssemblyCommandHandler : OracleBaseCommandHandler
  {
    public OracleAssemblyCommandHandler() 
    {
    }

    protected override void InitializeCommands()
    {
      // The same variable is reused for both commands. Each command object is stored in
      // m_vCommands under its own guid and id pair, so each pair reaches its own handler.
      OracleVSGCmd cmdGenerateScript = new OracleVSGCmd(
        OracleEXTVs.guidVSStd97, (uint)VSConstants.VSStd97CmdID.Delete);
      cmdGenerateScript.On = true;
      cmdGenerateScript.Hidden = false;
      cmdGenerateScript.Enabled = true;
      cmdGenerateScript.Execed += new OracleVSGCmdExecHandler(
        OnDrop);
      m_vCommands.Add(new OleCommand(
        OracleEXTVs.guidVSStd97, (int)VSConstants.VSStd97CmdID.Delete), cmdGenerateScript); 

      cmdGenerateScript = new OracleVSGCmd(
        OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdSorLaunchQuery);
      cmdGenerateScript.On = true;
      cmdGenerateScript.Hidden = false;
      cmdGenerateScript.Enabled = true;
      cmdGenerateScript.Execed += new OracleVSGCmdExecHandler(
        OnLaunchQueryCommand);
      m_vCommands.Add(new OleCommand(
        OracleRESSat.guidCmdSet, OracleRESSat.cmdSorLaunchQuery), cmdGenerateScript); 
    }

    public override OleCommandStatus GetCommandStatus(
      int[] itemIds, OleCommand command,
      OleCommandTextType textType, OleCommandStatus status)
    {
      // The base status comes first, and Delete is narrowed only when the base reports it as
      // supported, so this override can only hide a command, never enable one.
      status = base.GetCommandStatus(itemIds, command, textType, status);

      if (status.Supported)
      {
        if (command.CommandId == (int)VSConstants.VSStd97CmdID.Delete)
        {
          OracleConnectionProperties oConnProps = null;
          // The privilege is parsed from the display connection string on each status query. Any
          // value other than SYSDBA, compared case-insensitively, hides and disables Delete, and
          // so does a missing value.
          oConnProps = new OracleConnectionProperties(
            DataViewHierarchyAccessor.Connection.DisplayConnectionString);

          // For Drop we need to have DBA privilege
          if (!String.Equals(oConnProps.DBAPrivilege, "SYSDBA", StringComparison.InvariantCultureIgnoreCase))
          {
            status.Visible = false;
            status.Enabled = false; 
          }
        }
      }

      return status;
    }

    protected override bool OnPreDropData(
      string objectName, string schemaName, string nodeName, int itemId,
      string objTypename, OracleUILConnCtx connCtx, out OmoObject omoObject, out bool bCanForceDrop)
    {
      omoObject = null;
      bCanForceDrop = false;
      
      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
      // The assembly loaded here comes back through omoObject, and the prompt result is returned.
      omoObject = connCtx.GetAssembly(objectName, schemaName);
      return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename,
        TypeOfDatabaseObject.Assembly, false);
    }

    protected override void OnDropData(OmoObject omoObject,          
      OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
    {
      // A null object means nothing was loaded, so the base cleanup is skipped as well.
      if (omoObject == null)
        return;

      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

      Oracle.Management.Omo.Assembly assembly = omoObject as Oracle.Management.Omo.Assembly;
      // When justDoTheCleanUp is true the database drop is skipped and only the base cleanup runs.
      // Otherwise the drop SQL is echoed to the output pane before Drop executes it.
      if (!justDoTheCleanUp)
      {
        assembly.Initialize();
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
            assembly.GetDropSQL(OracleUILConn.AppendSchemaName));

        assembly.Drop(OracleUILConn.AppendSchemaName);
      }

      assembly = null;

      // This is need to be after the remove because it closes the connection
      base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
    }
  }
}
