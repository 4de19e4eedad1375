/*
 * Handles explorer commands on Oracle sequence nodes: it registers command ids and routes them to
 * edit, script generation, drop and rename handlers. Each handler reads the node's Name and Owner
 * from the hierarchy accessor and gets a connection context for that owner. It then fetches the
 * sequence and treats a null result or a NotInDatabase state as a deleted object, passing it to
 * HandleObjectNotFound. OmoException codes for a deleted or missing object go the same way, and
 * other failures are written to the activity log. Dropping is split in two: OnPreDropData fetches
 * the object and prompts the user, and OnDropData runs the drop SQL and then the base cleanup.
 */
using System;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
  internal class OracleSequenceCommandHandler : OracleBaseCommandHandler
  {
    #region Constructors

    public OracleSequenceCommandHandler() : base()
    {
    }

    #endregion

    #region Command initialization

    /// <summary>
    /// Registers each command this node type handles as on, visible and enabled, and stores it in
    /// m_vCommands under an OleCommand key that repeats the command's guid and id. Edit, both
    /// script commands, grant permissions and the double-click/Enter launch use the provider's
    /// command set.
    /// </summary>
    protected override void InitializeCommands()
    {
      // Edit
      OracleVSGCmd vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 3u);
      vsgCmd.On = true;
      vsgCmd.Hidden = false;
      vsgCmd.Enabled = true;
      vsgCmd.Execed += OnEdit;
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 3),
                      vsgCmd);

      // Generate create script
      vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
      vsgCmd.On = true;
      vsgCmd.Hidden = false;
      vsgCmd.Enabled = true;
      vsgCmd.Execed += OnGenerateCreateScript;
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62),
                      vsgCmd);

      // Generate create script - to file
      vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
      vsgCmd.On = true;
      vsgCmd.Hidden = false;
      vsgCmd.Enabled = true;
      vsgCmd.Execed += OnGenerateCreateScriptToProject;
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 87),
                      vsgCmd);

      // Drop
      vsgCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
      vsgCmd.On = true;
      vsgCmd.Hidden = false;
      vsgCmd.Enabled = true;
      vsgCmd.Execed += OnDrop;
      m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17),
                      vsgCmd);
         
      // Grant permissions
      vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
      vsgCmd.On = true;
      vsgCmd.Hidden = false;
      vsgCmd.Enabled = true;
      vsgCmd.Execed += OnPrivileges;
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76),
                      vsgCmd);

      // Occurs when the user double-clicks on a node or presses Enter.
      vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
      vsgCmd.On = true;
      vsgCmd.Hidden = false;
      vsgCmd.Enabled = true;
      vsgCmd.Execed += OnLaunchQueryCommand;
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54),
                      vsgCmd);

      //Rename
      vsgCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 150u);
      vsgCmd.On = true;
      vsgCmd.Hidden = false;
      vsgCmd.Enabled = true;
      vsgCmd.Execed += OnRename;
      m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 150),
                      vsgCmd);
    }

    #endregion

    #region Command handlers

    /// <summary>
    /// Opens the sequence designer for the selected node once it has confirmed the sequence still
    /// exists in the database. The refresh handler given to the designer is built from the
    /// hierarchy paths of the node and its parent.
    /// </summary>
    private void OnEdit(object sender, 
                        OracleVSGCmdExecArgs args)
    {
      const string METHODNAME = "OracleSequenceCommandHandler.OnEdit";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                                           METHODNAME,
                                           "Begin Launching Sequence Designer for sequence object",
                                           0,
                                           null);
      // Args[0] has to be OracleCommandArguments, because the item id is read before the try
      // block; a failure at this point is not caught or logged by this method.
      OracleCommandArguments ocArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor dataViewHierarchyAccessor = DataViewHierarchyAccessor;
      OracleConnectionSupport connectionSupport =
        dataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = ocArgs.m_vItemID;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        string objName =
          dataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
        string objOwner =
          dataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                             METHODNAME,
                                             string.Format("Launching Sequence Designer for sequence object: {0}.{1}",
                                                           objOwner, objName),
                                             0,
                                             null);

        // The context is requested for the owner schema read from the node, and every lookup that
        // follows goes through it.
        OracleUILConnCtx connCtx = connectionSupport.GetOracleUILConnectionCtx(objOwner);

        // Check if object still exists
        Sequence sequence = connCtx.GetSequence(objName, objOwner);
        // A null lookup and a NotInDatabase state both count as a deleted object:
        // HandleObjectNotFound deals with the stale node and the method returns without opening a
        // designer.
        if (sequence == null ||
            sequence.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                               METHODNAME,
                                               string.Format("Cannot Launch Sequence Designer for sequence object: {0}.{1}. Sequence object does not exist in the database",
                                                             objOwner, objName),
                                               0,
                                               null);
          HandleObjectNotFound(itemId);
          return;
        }

        // window message handler
        OracleRefreshObjectEventCommandHandler refreshDesigner =
          new OracleRefreshObjectEventCommandHandler(dataViewHierarchyAccessor,
                                                     OracleEventCommandHandler.GetNodePath(dataViewHierarchyAccessor,
                                                       (int)dataViewHierarchyAccessor.GetProperty(itemId,
                                                         (int)__VSHPROPID.VSHPROPID_Parent)),
                                                     OracleEventCommandHandler.GetNodePath(dataViewHierarchyAccessor,
                                                       itemId));
        // launch sequence designer
        OracleUILSequenceDesignerDocData.LaunchDocWindow(sequence.Name,
                                                         sequence.OwnerSchemaName,
                                                         connCtx,
                                                         refreshDesigner);
      }
      catch (OmoException exc)
      {
        OracleSVCDbg.WriteLine(exc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             METHODNAME,
                                             "Sequence no longer exists in the database",
                                             0,
                                             exc);
        // Only the object-deleted code or a does-not-exist database error leads to node cleanup;
        // any other Omo error is only logged, like the generic exceptions caught below.
        if (OracleOmoErrors.OBJECT_DELETED == exc.ErrorCode ||
            OracleDatabaseErrors.IsObjectNotExistsError(exc.ErrorCode))
        {
          HandleObjectNotFound(itemId);
        }
      }
      catch (Exception exc)
      {
        OracleSVCDbg.WriteLine(exc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             METHODNAME,
                                             "Exception when launching Sequence Designer for sequence object",
                                             0,
                                             exc);
      }
      finally
      {
        // The exit is logged in finally, so it pairs with the entry record even after the early
        // return or an exception.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                                             METHODNAME,
                                             "End Launching Sequence Designer for sequence object",
                                             0,
                                             null);
      }
    }

    /// <summary>
    /// Shows the generate-SQL dialog for this one sequence after checking that it still exists and
    /// reloading its properties and its explorer node.
    /// </summary>
    internal override void OnGenerateCreateScript(object sender,
                                                  OracleVSGCmdExecArgs args)
    {
      const string METHODNAME = "OracleSequenceCommandHandler.OnGenerateCreateScript";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                                           METHODNAME,
                                           "Begin Generating Create Script for sequence object",
                                           0,
                                           null);
      OracleCommandArguments ocArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor dataViewHierarchyAccessor = DataViewHierarchyAccessor;
      OracleConnectionSupport connectionSupport =
        dataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemId = ocArgs.m_vItemID;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        string objName =
          dataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
        string objOwner =
          dataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;

        OracleUILConnCtx connCtx = connectionSupport.GetOracleUILConnectionCtx(objOwner);

        // Check if object still exists
        Sequence sequence = connCtx.GetSequence(objName, objOwner);
        // A missing sequence follows the same path as in OnEdit: it is logged as an error, the
        // node is handed to HandleObjectNotFound, and no dialog opens.
        if (sequence == null ||
            sequence.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                               METHODNAME,
                                               string.Format("Error - Cannot generate Create Script for sequence object: {0}.{1}. Sequence object does not exist in database",
                                                             objOwner, objName),
                                               0,
                                               null);
          HandleObjectNotFound(itemId);
          return;
        }
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                             METHODNAME,
                                             string.Format("Generating Create Script for sequence object: {0}.{1}",
                                                           objOwner, objName),
                                             0,
                                             null);
        // Initialize runs only if it has not run yet; Refresh then reloads the properties, so the
        // script is built from the database's current state rather than from earlier cached
        // values.
        if (!sequence.IsInitialized)
        {
          sequence.Initialize();
        }
        // Refresh object properties
        sequence.Refresh();

        // Refresh node
        HierarchyRefreshNode(dataViewHierarchyAccessor,
                             itemId,
                             false);

        // The dialog takes an array of objects; here it holds just this sequence, together with
        // the connection of the owner's context.
        OracleUILGenerateSqlDialog generateSqldlg = new OracleUILGenerateSqlDialog(connCtx.UILConn,
                                                                                   new OmoObject[] { sequence });

        generateSqldlg.Run();
      }
      catch (OmoException exc)
      {
        OracleSVCDbg.WriteLine(exc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             METHODNAME,
                                             "Sequence no longer exists in the database",
                                             0,
                                             exc);
        // As in OnEdit, only deleted or missing objects are cleaned up from the tree; other Omo
        // errors are logged and the dialog is not shown.
        if (OracleOmoErrors.OBJECT_DELETED == exc.ErrorCode ||
            OracleDatabaseErrors.IsObjectNotExistsError(exc.ErrorCode))
        {
          HandleObjectNotFound(itemId);
        }
      }
      catch (Exception exc)
      {
        OracleSVCDbg.WriteLine(exc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             METHODNAME,
                                             "Exception when Generating Create Script for sequence object",
                                             0,
                                             exc);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                                             METHODNAME,
                                             "End Generating Create Script for sequence object",
                                             0,
                                             null);
      }
    }

    /// <summary>
    /// First drop stage. It fetches the sequence and returns whatever OnObjectDeletedPromptUser
    /// decides, passing the fetched object even when it is null. bCanForceDrop is left false, so a
    /// forced drop is never offered for sequences.
    /// </summary>
    protected override bool OnPreDropData(string objectName,
                                          string schemaName,
                                          string nodeName,
                                          int itemId,
                                          string objTypename,
                                          OracleUILConnCtx connCtx,
                                          out OmoObject omoObject,
                                          out bool bCanForceDrop)
    {
      // Both out parameters get values first, so they are set even if the lookup below throws.
      omoObject = null;
      bCanForceDrop = false;

      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

      // The result goes into the out parameter, which hands it to OnDropData as omoObject.
      omoObject = connCtx.GetSequence(objectName, schemaName);

      return OnObjectDeletedPromptUser(omoObject,
                                       connCtx,
                                       nodeName,
                                       itemId,
                                       objTypename,
                                       TypeOfDatabaseObject.Sequence,
                                       false);
    }

    /// <summary>
    /// Second drop stage. With justDoTheCleanUp false it prints the DROP statement to the output
    /// pane and drops the object; with true it skips the database work. Either way the base cleanup
    /// runs afterwards, except for a null object, which returns at once without it.
    /// </summary>
    protected override void OnDropData(OmoObject omoObject,
                                       OracleUILConnCtx connCtx,
                                       int itemId,
                                       bool justDoTheCleanUp)
    {
      if (omoObject == null)
      {
        return;
      }

      OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

      // The object here is the one OnPreDropData fetched with GetSequence.
      Sequence sequence = omoObject as Sequence;

      if (!justDoTheCleanUp)
      {
        // Initialize
        sequence.Initialize();
        // The statement is shown before Drop runs, so it appears in the output pane even when the
        // drop itself fails.
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(sequence.
                                            GetDropSQL(OracleUILConn.AppendSchemaName));
        // Drop
        sequence.Drop(OracleUILConn.AppendSchemaName);
      }
      sequence = null;

      // Base cleanup receives the original omoObject argument, not the local cast, which was
      // cleared above.
      base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
    }

    /// <summary>
    /// Serves two kinds of call, told apart by the argument array. If the arguments carry no array,
    /// only the caption is read into connectionName and nothing else happens. If the array's last
    /// element is non-null, that element is the new name, and the sequence is renamed in the
    /// database; the explorer node and any open designer are then updated. Any other array sends
    /// the current Name back through m_vResult.
    /// </summary>
    private void OnRename(object sender,
                          OracleVSGCmdExecArgs args)
    {
      OracleConnectionSupport connectionSupport =
        DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      OracleCommandArguments ocArgs = args.Args[0] as OracleCommandArguments;
      int itemId = ocArgs.m_vItemID;
      DataViewHierarchyAccessor dataViewHierarchyAccessor = DataViewHierarchyAccessor;

      string connectionName = null;
      // m_vArguments cast with as: null when it is absent or is not an object array.
      object[] arrArgs = ((OracleCommandArguments)args.Args[0]).m_vArguments as object[];
      if (null == arrArgs)
      {
        connectionName = (string)dataViewHierarchyAccessor.GetProperty(itemId,
                                                            (int)__VSHPROPID.VSHPROPID_Caption);
      }

      OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

      // connectionName is still null whenever an argument array was supplied, so this branch
      // handles the array cases.
      if (connectionName == null)
      {
        // otherwise rename the DataViewHierarchy Node
        int length = arrArgs.Length;
        // The new name comes from the last array element. An empty array or a null last element
        // goes to the else branch, which returns the current Name instead of renaming.
        if (length > 0 &&
            arrArgs[length - 1] != null)
        {
          try
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                                                 "OracleSequenceCommandHandler.OnRename",
                                                 "Begin renaming sequence object",
                                                 0,
                                                 null);

            connectionName = arrArgs[length - 1] as string;

            string objName =
              dataViewHierarchyAccessor.GetObjectProperty(itemId,
                                                          "Name") as string;
            string objOwner =
              dataViewHierarchyAccessor.GetObjectProperty(itemId,
                                                          "Owner") as string;
            // Only objects owned by the connected user can be renamed. String.Compare here is
            // case-sensitive, so an owner that differs only in case is refused as well. The thrown
            // exception reaches the outer catch and is shown in a message box.
            if (String.Compare(objOwner,
                               connectionSupport.UILConnection.UserId) != 0)
            {
              throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingSEObject));
            }

            // The new name is unquoted before it is compared with Name and used for the designer
            // doc id.
            connectionName = OracleProviderInterfaceObjectIdentifierUtilities.
                                UnquoteIdentifierPart(connectionName);
            // An unchanged name is only logged; the early return still passes through the finally
            // that logs the method exit.
            if (String.Compare(objName, connectionName) == 0)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                                   "OracleSequenceCommandHandler.OnRename",
                                                   string.Format("Nothing to rename. New name for sequence object is same as existing name: {0}",
                                                                 objName),
                                                   0,
                                                   null);
              return;
            }
            OracleUILConnCtx connCtx = connectionSupport.GetOracleUILConnectionCtx(objOwner);
            // If a designer is already open under the new name's doc id, the rename is refused,
            // and the description returned by IsDesignerOpen is shown as the message.
            string docId = OracleUILDocDataBase.GetDocId(connectionName,
                                                         objOwner,
                                                         "Sequence",
                                                         connCtx.UILConn.Id);
            string containerDescription = string.Empty;
            if (OracleUILHelper.IsDesignerOpen(docId,
                                               out containerDescription,
                                               null))
            {
              OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                            containerDescription,
                                                            0,
                                                            OracleVSGMsgBoxBtns.Ok,
                                                            OracleVSGMsgBoxBtn.Ok,
                                                            OracleVSGMsgBoxIcon.NoIcon);
              return;
            }

            // Check if object still exists
            Sequence sequence = connCtx.GetSequence(objName, objOwner);
            // The sequence is fetched only after the owner, same-name and open-designer checks
            // have passed, and a missing one leads to node cleanup with no rename.
            if (sequence == null ||
                sequence.State == ObjectState.NotInDatabase)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                                   "OracleSequenceCommandHandler.OnRename",
                                                   string.Format("Error - Cannot rename sequence object: {0}.{1}. Sequence object does not exist in the database",
                                                                 objOwner, objName),
                                                   0,
                                                   null);
              HandleObjectNotFound(itemId);
              return;
            }
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                                 "OracleSequenceCommandHandler.OnRename",
                                                 string.Format("Renaming sequence object: {0}.{1} to {2}.{3}",
                                                               objOwner, objName, objOwner, connectionName),
                                                 0,
                                                 null);
            if (!sequence.IsInitialized)
            {
              sequence.Initialize();
            }

            // From here on objOwner and objName hold the database form produced by
            // IdentifierPartSEToDbRepresentation, which the output header and the failure log both
            // use.
            objOwner = OracleProviderInterfaceObjectIdentifierUtilities.
                          IdentifierPartSEToDbRepresentation(objOwner);
            objName = OracleProviderInterfaceObjectIdentifierUtilities.
                          IdentifierPartSEToDbRepresentation(objName);
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgRenaming),
                                               OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq),
                                               objOwner + '.' + objName,
                                               objOwner + '.' + connectionName));

            // The rename statement is printed before it runs, so it appears in the output even if
            // the rename fails.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(sequence.GetRenameSQL(connectionName,
                                                               OracleUILConn.AppendSchemaName));
            connCtx.GetSequences();
            // The open designer, if any, is found under the old name, using a doc id built before
            // Rename runs.
            string docIdOpened = OracleUILDocDataBase.GetDocId(sequence.Name,
                                                               sequence.OwnerSchemaName,
                                                               "Sequence",
                                                               connCtx.UILConn.Id);
            OracleUILSequenceDesignerDocData omoDoc =
              (OracleUILSequenceDesignerDocData)OracleUILGlobal.GetDoc(docIdOpened);

            // The new name is converted to database form for Rename, and omoDoc.SequenceName later
            // receives this converted value.
            connectionName = OracleProviderInterfaceObjectIdentifierUtilities.
                                IdentifierPartSEToDbRepresentation(connectionName);
            // This inner try prints success or failure to the output pane. Every failure returns
            // early, so the tree node and the designer are left as they were. The finally closes
            // the output block either way, and the Omo path returns here instead of rethrowing, so
            // no message box appears.
            try
            {
              sequence.Rename(connectionName, OracleUILConn.AppendSchemaName);
              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(
                                                  OracleSVCRes.GetString(OracleRESStr.MsgSuccess),
                                                  0, 0));
            }
            catch (OmoException exc)
            {
              OracleSVCDbg.WriteLine(exc);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                   "OracleSequenceCommandHandler.OnRename",
                                                   "Sequence no longer exists in the database",
                                                   0,
                                                   exc);
              // A deleted or missing object sends the node to cleanup; any other Omo error prints
              // the failure line and the error text to the output pane instead.
              if (OracleOmoErrors.OBJECT_DELETED == exc.ErrorCode ||
                  OracleDatabaseErrors.IsObjectNotExistsError(exc.ErrorCode))
              {
                HandleObjectNotFound(itemId);
              }
              else
              {
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(
                                                    OracleSVCRes.GetString(OracleRESStr.MsgFailed),
                                                    1, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exc.Message);
              }
              return; // No message box
            }
            catch (Exception exc)
            {
              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(
                                                  OracleSVCRes.GetString(OracleRESStr.MsgFailed),
                                                  1, 0));
              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exc.Message);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                   "OracleSequenceCommandHandler.OnRename",
                                                   string.Format("Exception when renaming sequence object in database from {0}.{1} to {2}.{3}",
                                                                 objOwner, objName, objOwner, connectionName),
                                                   0,
                                                   exc);
              return;
            }
            finally
            {
              // Runs on success and on both early returns, so every output block opened by the
              // header gets its footer.
              OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            }
            // Replace the node path
            string nodePath =
              OracleEventCommandHandler.GetNodePath(dataViewHierarchyAccessor,
                                                    (int)dataViewHierarchyAccessor.GetProperty(itemId,
                                                      (int)__VSHPROPID.VSHPROPID_Parent)) + '/' +
              OracleEventCommandHandler.OwnerNameBuildObjectId("Sequence",
                                                               new object[] { sequence.OwnerSchemaName,
                                                                              sequence.Name });
            // The new path is the parent's path plus an id built from the sequence's owner and
            // name after Rename. itemId is passed by ref, so a changed item id comes back to the
            // code below.
            HierarchyUpdateNodePath(dataViewHierarchyAccessor,
                                    ref itemId,
                                    nodePath,
                                    false);

            // An open designer for the old name is pointed at the new name and refreshed. Its Id
            // is rebuilt from the sequence, so later doc id lookups find it under the new name,
            // and its caption is then updated.
            if (omoDoc != null)
            {
              // open document refresh
              omoDoc.SequenceName = connectionName;
              omoDoc.Refresh(true);
              omoDoc.Id = OracleUILDocDataBase.GetDocId(sequence.Name,
                                                        sequence.OwnerSchemaName,
                                                        "Sequence",
                                                        connCtx.UILConn.Id);
              omoDoc.UpdateCaption();
            }
          }
          catch (OmoException exc)
          {
            OracleSVCDbg.WriteLine(exc);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                 "OracleSequenceCommandHandler.OnRename",
                                                 "Sequence no longer exists in the database",
                                                 0,
                                                 exc);
            // These outer handlers catch failures outside the inner try, such as the owner check
            // or lookup errors. A deleted or missing object goes to node cleanup; any other
            // exception is logged and shown in a message box below.
            if (OracleOmoErrors.OBJECT_DELETED == exc.ErrorCode ||
                OracleDatabaseErrors.IsObjectNotExistsError(exc.ErrorCode))
            {
              HandleObjectNotFound(itemId);
            }
          }
          catch (Exception exc)
          {
            OracleSVCDbg.WriteLine(exc);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                 "OracleSequenceCommandHandler.OnRename",
                                                 "Exception when renaming sequence object",
                                                 0,
                                                 exc);
            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                          exc.Message,
                                                          0,
                                                          OracleVSGMsgBoxBtns.Ok,
                                                          OracleVSGMsgBoxBtn.Ok,
                                                          OracleVSGMsgBoxIcon.NoIcon);
          }
          finally
          {
            // Exit is logged in finally, so it pairs with the entry record even after the early
            // returns above.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                                                 "OracleSequenceCommandHandler.OnRename",
                                                 "End renaming sequence object",
                                                 0,
                                                 null);
          }
        }
        else
          ocArgs.m_vResult = dataViewHierarchyAccessor.
                             GetObjectProperty(itemId, "Name");
      }
    }

    #endregion
  }
}
