using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Command handler for handling solution explorer commands on Oracle objects.
  /// 
  /// Commands handled:
  ///  Drop
  /// 
  /// The Handler object:  OnDrop
  /// </summary> 
  class OracleAWRSnapshotCommandHandler : OracleBaseCommandHandler
  {
    #region Fields (none)

    #endregion Fields (none)

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public OracleAWRSnapshotCommandHandler()
    {
    }

    #endregion Constructors

    #region Methods and Handlers

    /// <summary>
    /// Overridden JIT initialization of the handled commands.
    /// </summary>
    protected override void InitializeCommands()
    {
      // Each command is registered under the same group GUID and ID that it was created with, so
      // the dictionary key and the command always agree.
      OracleVSGCmd vOracleCommand;

      // Standard command 17 in the VS97 set is bound to OnDrop, which is the base class's entry
      // point for the drop flow.
      vOracleCommand = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
      vOracleCommand.On = true;
      vOracleCommand.Hidden = false;
      vOracleCommand.Enabled = true;
      // Each handler is attached before its command is added to m_vCommands, so no registered
      // command exists without one.
      vOracleCommand.Execed += new OracleVSGCmdExecHandler(OnDrop);
      m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), vOracleCommand);

      vOracleCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 114u);
      vOracleCommand.On = true;
      vOracleCommand.Hidden = false;
      vOracleCommand.Enabled = true;
      vOracleCommand.Execed += new OracleVSGCmdExecHandler(OnCreateADDMTask);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 114), vOracleCommand);

      vOracleCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
      vOracleCommand.On = true;
      vOracleCommand.Hidden = false;
      vOracleCommand.Enabled = true;
      vOracleCommand.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), vOracleCommand);
    }

    /// <summary>
    /// a Pre-Handler for handling drop commands.  This is uesd to perform drop
    /// various checking before actually kick into the drop command.
    /// </summary>
    /// <param name="objectName">the object name.</param>
    /// <param name="schemaName">the schema name.</param>
    /// <param name="nodeName">the node name in the solution explorer.</param>
    /// <param name="itemId">the dataViewHierarchy itemId.</param>
    /// <param name="objTypename">object type name.</param>
    /// <param name="connCtx">OracleUILConnCtx context.</param>
    /// <param name="omoObject">the ref of the Omo corresponding to this item</param>
    /// <param name="bCanForceDrop">if this is true, then associated object shoul
    /// be forced dropped.</param>
    /// <returns>true if it's okay to proceed the drop command or vice versa</returns>
    protected override bool OnPreDropData(string objectName, string schemaName,
                string nodeName, int itemId, string objTypename,
                OracleUILConnCtx connCtx, out OmoObject omoObject, out bool bCanForceDrop)
    {
      // Both out parameters are set to their defaults before any call that could throw, as C#
      // requires them to be assigned on every path.
      omoObject = null;
      bCanForceDrop = false;

      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
      // The snapshot is looked up by object name alone; the schema name passed in is not used
      // here.
      omoObject = connCtx.GetAWRSnapshot(objectName);
      //Show Prompt
      return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId,
                objTypename, TypeOfDatabaseObject.AWRSnapshot, false);
    }

    /// <summary>
    /// a Handler for handling drop commands.
    /// </summary>
    /// <param name="omoObject">the Omo AWRSnapshot object</param>
    /// <param name="connCtx">the UIL connection context</param>
    /// <param name="itemId">the DVH item Id</param>
    /// <param name="justDoTheCleanUp">if true, do only the cleanup.</param>
    protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
    {
      //Skip out if the user said no.
      if (omoObject == null)
      {
        // A null object means the user declined the prompt in OnPreDropData, so nothing is dropped
        // and the base cleanup is skipped as well.
        return;
      }

      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
      // The object returned by OnPreDropData is expected to be an AWRSnapshot; any other type
      // gives null here and fails at the Initialize call.
      AWRSnapshot omo = omoObject as AWRSnapshot;

      // When only cleanup is requested, the server-side drop has already happened and only the
      // base bookkeeping below runs.
      if (!justDoTheCleanUp)
      {
        omo.Initialize();

        // The drop SQL is echoed to the output window before it runs, so the statement stays
        // visible even if the drop fails.
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omo
                            .GetDropSQL(OracleUILConn.AppendSchemaName));
        omo.Drop(OracleUILConn.AppendSchemaName);
      }

      omo = null;

      // The base call always receives the original omoObject, even though the local cast reference
      // has been cleared.
      base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
    }

    /// <summary>
    /// a Handler for handling create ADDM Task dialog launch commands.
    /// </summary>
    /// <param name="sender">origin of sender.</param>
    /// <param name="args">the OracleVSGCmdExecArgs</param>
    private void OnCreateADDMTask(object sender, OracleVSGCmdExecArgs args)
    {
      // A user cancel sets args.Cancel; every other exception is logged and shown, and the exit
      // log entry is written on every path.
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
            "OracleAWRSnapshotCommandHandler.OnCreateADDMTask",
            "Begin launching ADDM Task dialog to create a new ADDM Task object");

        // The first argument is expected to carry the explorer item ID of the selected snapshot
        // node.
        OracleCommandArguments vCmdArgs = args.Args[0] as OracleCommandArguments;
        DataViewHierarchyAccessor vHierAcc = DataViewHierarchyAccessor;

        /// 
        /// get OracleUILConnCtx from context or get the exisiting one.
        /// 
        OracleConnectionSupport cs = vHierAcc.Connection.ConnectionSupport as
                  OracleConnectionSupport;
        int itemId = vCmdArgs.m_vItemID;

        // Passing null asks for a context without a schema override, since snapshots are not tied
        // to a schema node.
        OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx(null);
        string awrSnapshotName = vHierAcc.GetObjectProperty(itemId, "Name") as string;
        OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);

        // --- this feature is available only in OracleDB version 10gR1
        if (connCtx.UILConn.OmoConn.DBVersion < DatabaseVersion.Ora10g)
        {
          OracleProviderUtilities.VSGPkg.ShowMessageBox
            (OracleUILGlobal.UILContext.MessageBoxTitle,
            OracleSVCRes.GetString(OracleRESStr.MsgFeatureRequires10gR1),
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.NoIcon);
          return;
        }

        // Creating a task from a snapshot needs an administrative connection; other accounts get a
        // message and the dialog never opens.
        if (!connCtx.UILConn.IsAdminConn)
        {
          OracleProviderUtilities.VSGPkg.ShowMessageBox
            (OracleUILGlobal.UILContext.MessageBoxTitle,
            OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection),
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.NoIcon);
          return;
        }

        OracleUILADDMTaskDialog adlg = new OracleUILADDMTaskDialog(connCtx, awrSnapshotName);
        adlg.Run();

        ADDMTask addmTask = adlg.ADDMTask;
        // The tree is updated only when the dialog actually created the task; closing or failing
        // the dialog leaves it unchanged.
        if (addmTask != null && addmTask.State == ObjectState.InDatabase)
        {
          string addmTaskName = addmTask.Name;
          string omoSchemaName = addmTask.OwnerSchemaName;
          string fullNodeName, foundNodeName;
          // -1 as the parent means the ADDMTasks folder is located from the root of the tree
          // rather than from the snapshot node.
          bool bFoundADDMTask = HierarchyAddOrRefreshNode(vHierAcc, -1,
            "ADDMTasks", "ADDMTask",
            addmTaskName, omoSchemaName, false, out fullNodeName, out foundNodeName);

          // The task document opens only if its node was found or added, so the editor and the
          // tree stay in step.
          if (bFoundADDMTask)
            OracleUILADDMDocData.Launch(connCtx, connCtx, addmTaskName, omoSchemaName, true);
        }
      }
      catch (System.Exception e)
      {
        OracleIntEx ex = e as OracleIntEx;
        if (ex != null && ex.ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
        }
        else
        {
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
              "OracleAWRSnapshotCommandHandler.OnCreateADDMTask",
              "Exception when launching ADDM Task dialog to create a new ADDM Task object", e);
          OracleProviderUtilities.VSGPkg.ShowMessageBox
          (OracleUILGlobal.UILContext.MessageBoxTitle,
              e.Message,
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
            "OracleAWRSnapshotCommandHandler.OnCreateADDMTask",
            "End launching ADDM Task dialog to create a new ADDM Task object");
      }
    }

    #endregion Methods and Hanlders
  }
}
