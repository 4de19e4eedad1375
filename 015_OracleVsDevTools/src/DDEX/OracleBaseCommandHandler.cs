/*
 * Gives the Oracle Server Explorer node command handlers a shared base that decides which commands
 * show and run for each node. Derived handlers fill m_vCommands in InitializeCommands. The
 * overridden GetCommandStatus and ExecuteCommand methods look a command up there, apply
 * item-specific rules, and hand anything unregistered to the data view base class. A static table
 * maps node type names to factories, so GetTypeSpecificCommandHandler can build a fresh handler
 * for a given type. Static hierarchy helpers re-create, refresh, re-path or locate explorer nodes,
 * and they set ServerDataRefresh on the connection support before each hierarchy call. The drop,
 * script, privileges, query and refresh handlers read Name, Owner and type from the node and
 * resolve an OracleUILConnCtx for the owner. They report through the output pane, activity log and
 * message boxes, and they signal cancellation with one shared DB_E_CANCELED exception.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Oracle.VsDevTools.DDEX_Interface;
using EnvDTE;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.Data.ConnectionUI;

namespace Oracle.VsDevTools.DDEX
{
  ///////////////////////////////////////////////////////////////////////////////
  // OracleBaseCommandHandler implementation

  /// <summary>
  /// OracleBaseCommandHandler class.
  /// </summary>
  internal abstract class OracleBaseCommandHandler : Microsoft.VisualStudio.Data.DataViewCommandHandler
  {
    ///////////////////////////////////////////////////////////////////////////
    // OracleBaseCommandHandler static fields

    /// <summary>
    /// HRESULT used to report a cancelled operation.
    /// </summary>
    private const int DB_E_CANCELED = unchecked((int)0x80040E4E);

    /// <summary>
    /// Debugger command disabling hierarchy commands list.
    /// </summary>
    protected static int[] s_vDebuggerDisablingCommands =
          new int[] { 33, 67, 60, 35, 61 };

    /// <summary>
    /// Oracle command handlers dictionary.
    /// </summary>
    private static Dictionary<string, OracleBaseCommandHandlerBuilderDelegate> s_vCommandHandlerDictionary =
          new Dictionary<string, OracleBaseCommandHandlerBuilderDelegate>();

    ///////////////////////////////////////////////////////////////////////////
    // OracleBaseCommandHandler static ctor

    /// <summary>
    /// static OracleBaseCommandHandler constructor.
    /// </summary>
    static OracleBaseCommandHandler()
    {
      // Sort the commands Ids
      Array.Sort<int>(s_vDebuggerDisablingCommands);

      // Register the command objects
      s_vCommandHandlerDictionary.Add("Assembly", () => { return new OracleAssemblyCommandHandler(); });
      // Each entry maps a node type name to a lambda that builds a new handler on every call, so
      // lookups never share handler instances. Dictionary.Add throws on a repeated key. An
      // exception here escapes the static constructor, which makes the type fail to initialize, so
      // each name may be registered only once.
      s_vCommandHandlerDictionary.Add("Connection", () => { return new OracleConnectionCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Function", () => { return new OracleFunctionCommandHandler(); });
      s_vCommandHandlerDictionary.Add("PackageBody", () => { return new OraclePackageBodyCommandHandler(); });
      s_vCommandHandlerDictionary.Add("PackageMethod", () => { return new OraclePackageMethodCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Package", () => { return new OraclePackageCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Procedure", () => { return new OracleProcedureCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Schema", () => { return new OracleSchemaCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Sequence", () => { return new OracleSequenceCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Synonym", () => { return new OracleSynonymCommandHandler(); });
      // Column, constraint and index nodes all use OracleTableDesignCommandHandler, so they expose
      // the same command set; the TableConstraints and TableIndexes collection keys below reuse it
      // too.
      s_vCommandHandlerDictionary.Add("TableColumn", () => { return new OracleTableDesignCommandHandler(); });
      s_vCommandHandlerDictionary.Add("TableConstraint", () => { return new OracleTableDesignCommandHandler(); });
      s_vCommandHandlerDictionary.Add("TableIndex", () => { return new OracleTableDesignCommandHandler(); });
      s_vCommandHandlerDictionary.Add("TableTrigger", () => { return new OracleTableTriggerCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Table", () => { return new OracleTableCommandHandler(); });
      s_vCommandHandlerDictionary.Add("UDTAttribute", () => { return new OracleUDTAttributeCommandHandler(); });
      s_vCommandHandlerDictionary.Add("UDTMethod", () => { return new OracleUDTMethodCommandHandler(); });
      s_vCommandHandlerDictionary.Add("UDTTypeBody", () => { return new OracleUDTTypeBodyCommandHandler(); });
      s_vCommandHandlerDictionary.Add("UserDataType", () => { return new OracleUDTCommandHandler(); });
      s_vCommandHandlerDictionary.Add("ViewColumn", () => { return new OracleViewDesignCommandHandler(); });
      s_vCommandHandlerDictionary.Add("ViewTrigger", () => { return new OracleViewTriggerCommandHandler(); });
      s_vCommandHandlerDictionary.Add("View", () => { return new OracleViewCommandHandler(); });
      s_vCommandHandlerDictionary.Add("XMLSchema", () => { return new OracleXMLSchemaCommandHandler(); });
      s_vCommandHandlerDictionary.Add("User", () => { return new OracleSchemaCommandHandler(); }); // Same as Schema command handler
      s_vCommandHandlerDictionary.Add("Role", () => { return new OracleRoleCommandHandler(); }); 
      s_vCommandHandlerDictionary.Add("Queue", () => { return new OracleQueueCommandHandler(); });
      s_vCommandHandlerDictionary.Add("QueueTable", () => { return new OracleQueueTableCommandHandler(); });
      s_vCommandHandlerDictionary.Add("QueueSubscriber", () => { return new OracleQueueSubscriberCommandHandler(); });
      s_vCommandHandlerDictionary.Add("QueuePropagation", () => { return new OracleQueuePropagationCommandHandler(); });
      s_vCommandHandlerDictionary.Add("ADDMTask", () => { return new OracleADDMTaskCommandHandler(); });
      s_vCommandHandlerDictionary.Add("AWRSnapshot", () => { return new OracleAWRSnapshotCommandHandler(); });
      
      // The keys from here on name collection nodes, mostly the plural of a single-object key
      // above, and their factories build the matching collection handlers.
      s_vCommandHandlerDictionary.Add("Assemblies", () => { return new OracleAssembliesCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Functions", () => { return new OracleFunctionsCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Java_Classes", () => { return new OracleJavaClassesCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Packages", () => { return new OraclePackagesCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Procedures", () => { return new OracleProceduresCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Schemas", () => { return new OracleSchemasCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Sequences", () => { return new OracleSequencesCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Synonyms", () => { return new OracleSynonymsCommandHandler(); });

      // Unlike the other collection keys, these two map to the table design handler used for the
      // individual constraint and index nodes rather than to a dedicated collection handler.
      s_vCommandHandlerDictionary.Add("TableConstraints", () => { return new OracleTableDesignCommandHandler(); });
      s_vCommandHandlerDictionary.Add("TableIndexes", () => { return new OracleTableDesignCommandHandler(); });

      s_vCommandHandlerDictionary.Add("Tables", () => { return new OracleTablesCommandHandler(); });
      s_vCommandHandlerDictionary.Add("TableTriggers", () => { return new OracleTableTriggersCommandHandler(); });
      s_vCommandHandlerDictionary.Add("UserDataTypes", () => { return new OracleUDTsCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Views", () => { return new OracleViewsCommandHandler(); });
      s_vCommandHandlerDictionary.Add("ViewTriggers", () => { return new OracleViewTriggersCommandHandler(); });
      s_vCommandHandlerDictionary.Add("XML_Schemas", () => { return new OracleXMLSchemasCommandHandler(); });
      s_vCommandHandlerDictionary.Add("Users", () => { return new OracleSchemasCommandHandler(); });  // Same as Schema command handler
      s_vCommandHandlerDictionary.Add("Roles", () => { return new OracleRolesCommandHandler(); }); 
      // AQ has no single-object counterpart in this table; it maps to the advanced queues handler.
      s_vCommandHandlerDictionary.Add("AQ", () => { return new OracleAdvancedQueuesCommandHandler(); });      
      s_vCommandHandlerDictionary.Add("Queues", () => { return new OracleQueuesCommandHandler(); });
      s_vCommandHandlerDictionary.Add("QueueTables", () => { return new OracleQueueTablesCommandHandler(); });
      s_vCommandHandlerDictionary.Add("QueueSubscribers", () => { return new OracleQueueSubscribersCommandHandler(); });
      s_vCommandHandlerDictionary.Add("QueuePropagations", () => { return new OracleQueuePropagationsCommandHandler(); });
      s_vCommandHandlerDictionary.Add("ADDMTasks", () => { return new OracleADDMTasksCommandHandler(); });
      s_vCommandHandlerDictionary.Add("AWRSnapshots", () => { return new OracleAWRSnapshotsCommandHandler(); });
    }

    ///////////////////////////////////////////////////////////////////////////
    // OracleBaseCommandHandler fields

    /// <summary>
    /// Object command handler commands collection.
    /// </summary>
    protected SortedList<OleCommand, OracleVSGCmd> m_vCommands =
          new SortedList<OleCommand, OracleVSGCmd>(new OracleOleCommandComparer());

    ///////////////////////////////////////////////////////////////////////////
    // OracleBaseCommandHandler ctor

    /// <summary>
    /// OracleBaseCommandHandler constructor.
    /// </summary>
    public OracleBaseCommandHandler()
    {
      // InitializeCommands runs from the base constructor, before the derived constructor body
      // executes. An override can use m_vCommands, whose initializer has already run, but must not
      // depend on state the derived constructor body sets.
      this.InitializeCommands();
    }

    ///////////////////////////////////////////////////////////////////////////
    // OracleBaseCommandHandler abstract members

    /// <summary>
    /// Registers the commands handled by the derived command handler.
    /// </summary>
    protected abstract void InitializeCommands();

    ///////////////////////////////////////////////////////////////////////////
    // OracleBaseCommandHandler overridden members

    /// <summary>
    /// Gets the status of commands given a set of items.
    /// </summary>
    /// <param name="itemIds"></param>
    /// <param name="command"></param>
    /// <param name="textType"></param>
    /// <param name="status"></param>
    /// <returns></returns>
    public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status)
    {
      // m_vCommands is ordered by OracleOleCommandComparer. Its indexer throws
      // KeyNotFoundException for an unregistered command; the catch logs it and leaves oCmd null,
      // so the request falls through to the base class at the end.
      OracleVSGCmd oCmd = null;
      try
      {
        oCmd = this.m_vCommands[command];
      }
      catch (KeyNotFoundException e)
      {
        // Ignore the exception, since it is expected in some case.
        OracleSVCDbg.WriteLine(e);
      }
      if (oCmd != null)
      {
        // Supported mirrors the command's On flag and Visible is the inverse of Hidden. The
        // branches below may still override Enabled and Visible for particular command ids and
        // item types, or return early.
        status.Supported = oCmd.On;
        status.Enabled = oCmd.Enabled;
        status.Visible = !oCmd.Hidden;

        // Command id 61 is refused for any selected UserDataType node whose TypeCode property is
        // not OBJECT. One such item in a multi-selection disables and hides the command for the
        // whole selection and returns at once.
        if (oCmd.CmdId == 61)
        {
          foreach (int i in itemIds)
          {
            if (string.Compare("UserDataType", DataViewHierarchyAccessor.GetObjectType(i), StringComparison.InvariantCulture) == 0 &&
                  string.Compare((string)DataViewHierarchyAccessor.GetObjectProperty(i, "TypeCode"), "OBJECT", StringComparison.InvariantCulture) != 0)
            {
              status.Enabled = false;
              status.Visible = false;

              return status;
            }
          }
        }
        else if (oCmd.CmdId == 17)
        {
          // For command id 17 with exactly one selected User or Schema node, the command stays
          // visible but disabled when that node's Name equals the connection's owner schema name.
          // Multi-selections skip this check and go straight to the synonym test.
          if (itemIds.Length == 1)
          {
            if (string.Compare("User", DataViewHierarchyAccessor.GetObjectType(itemIds[0]), StringComparison.InvariantCulture) == 0 || 
                string.Compare("Schema", DataViewHierarchyAccessor.GetObjectType(itemIds[0]), StringComparison.InvariantCulture) == 0)
            {
              // Requires the connection support to be an OracleConnectionSupport; the direct cast
              // throws otherwise.
              string connOwner = ((OracleConnectionSupport)(DataViewHierarchyAccessor.Connection.ConnectionSupport)).UILConnection.OmoConn.OwnerSchemaName;
              string schemaName = DataViewHierarchyAccessor.GetObjectProperty(itemIds[0], "Name") as string;
              // The comparison is case-sensitive under the invariant culture, so only an exact
              // match with the owner schema name blocks the command.
              if (string.Compare(connOwner, schemaName, StringComparison.InvariantCulture) == 0)
              {
                // We can't delete this schema
                status.Visible = true;
                status.Enabled = false;
                return status;
              }
            }
          }

          bool bDisable = false;

          // Each selected item is checked for a Synonym ancestor through FindParentType. Any
          // result other than -1 disables the command for the whole selection, even when the other
          // items sit outside a synonym.
          foreach (int i in itemIds)
          {
            int nSynonymNodeId = OracleEventCommandHandler.FindParentType(this.DataViewHierarchyAccessor, i, "Synonym");
            if (nSynonymNodeId != -1)
            {
              bDisable = true;
              break;
            }
          }

          if (bDisable)
          {
            // We can't delete objects shown under a synonym
            status.Visible = true;
            status.Enabled = false;

            return status;
          }
        }

        // Array.BinarySearch only works on an ascending array, which is why the static constructor
        // sorts s_vDebuggerDisablingCommands. A non-negative result means the command id is in the
        // list, and its Enabled state then depends on the debugger and on object validity rather
        // than on the command's own flag.
        if (Array.BinarySearch<int>(OracleBaseCommandHandler.s_vDebuggerDisablingCommands, command.CommandId) >= 0)
        {
          status.Visible = !oCmd.Hidden;

          // While the debugger runs, every listed command is disabled regardless of its own
          // Enabled flag, but it keeps its visibility.
          if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
          {
            status.Enabled = false;
          }
          else
          {
            // When not debugging, ids 35 and 61 are enabled outright. The other listed ids are
            // enabled only when the object of the first selected item is valid; only itemIds[0] is
            // examined, even for a multi-selection.
            if (oCmd.CmdId == 35 || oCmd.CmdId == 61)
            {
              status.Enabled = true;
            }
            else // is the code object status valid?
            {
              // For a PackageMethod node, validity is taken from the containing package, found
              // through the node's Package and Owner properties, instead of from the node's own
              // Status property.
              if (string.Compare("PackageMethod", this.DataViewHierarchyAccessor.GetObjectType(itemIds[0]), StringComparison.InvariantCulture) == 0)
              {
                String packageName = this.DataViewHierarchyAccessor.GetObjectProperty(itemIds[0], "Package") as String;
                String owner = this.DataViewHierarchyAccessor.GetObjectProperty(itemIds[0], "Owner") as String;

                OracleUILConnCtx oracleUILConn = (DataViewHierarchyAccessor.Connection.ConnectionSupport as
                            OracleConnectionSupport).GetOracleUILConnectionCtx(owner);

                // The connection name is passed to DisplayStatementTracing before the package is
                // fetched from the database, as the other handlers in this class do before their
                // lookups.
                OracleProviderUtilities.DisplayStatementTracing(oracleUILConn.UILConn.Name);
                // GetPackage can return null; the null checks that follow then leave the command
                // disabled.
                Oracle.Management.Omo.Package package = oracleUILConn.GetPackage(packageName, owner);

                // Package needs to be initialized first to retrieve its method properly. 
                if (package != null && !package.IsInitialized)
                {
                    package.Initialize();
                }

                // Only enabled when both the package and its body are valid
                status.Enabled = package != null && package.Body != null &&
                                 package.Status == Oracle.Management.Omo.Status.Valid &&
                                 package.Body.Status == Oracle.Management.Omo.Status.Valid;
              }
              else
              {
                // Any other item is enabled when its Status property equals Valid, ignoring case.
                // A missing Status yields null, which does not match, so the command is disabled.
                status.Enabled = string.Compare("Valid", (string)DataViewHierarchyAccessor.GetObjectProperty(itemIds[0], "Status"), StringComparison.InvariantCultureIgnoreCase) == 0;
              }
            }
          }
        }
        else
        {
          // Commands outside the debugger list take Visible and Enabled straight from their
          // OracleVSGCmd.
          status.Visible = !oCmd.Hidden;
          status.Enabled = oCmd.Enabled;
        }

        return status;
      }
      // Commands this handler did not register get DataViewCommandHandler's default status.
      return base.GetCommandStatus(itemIds, command, textType, status);
    }

    /// <summary>
    /// Executes Oracle Data View command.
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="command"></param>
    /// <param name="executionOption"></param>
    /// <param name="arguments"></param>
    /// <returns></returns>
    public override object ExecuteCommand(int itemId, OleCommand command, OleCommandExecutionOption executionOption, object arguments)
    {
      OracleVSGCmd oCmd = null;
      try
      {
        // This is the same lookup as in GetCommandStatus, except that a missing command is ignored
        // without tracing and the call falls to the base class.
        oCmd = this.m_vCommands[command];
      }
      catch (KeyNotFoundException)
      {
      }

      if (oCmd != null)
      {
        OracleVSGCmdExecBehavior execBehavior = OracleVSGCmdExecBehavior.Default;

        // Translates the data view execution option into the OracleVSGCmd behaviour. An unexpected
        // value triggers OracleSVCDbg.Assert(false) and then falls back to Default.
        switch (executionOption)
        {
          case OleCommandExecutionOption.DoDefault:
            execBehavior = OracleVSGCmdExecBehavior.Default;
            break;
          case OleCommandExecutionOption.DontPromptUser:
            execBehavior = OracleVSGCmdExecBehavior.DontPrompt;
            break;
          case OleCommandExecutionOption.PromptUser:
            execBehavior = OracleVSGCmdExecBehavior.Prompt;
            break;
          default:
            OracleSVCDbg.Assert(false);
            execBehavior = OracleVSGCmdExecBehavior.Default;
            break;
        }

        // One OracleCommandArguments object carries the item id and the caller's arguments into
        // the command handler; the handlers in this class read it back as args.Args[0]. After Exec
        // returns, the method's result is whatever the handler left in that object's m_vResult
        // field.
        OracleVSGCmdExecArgs execArgs = oCmd.Exec(execBehavior, new object[] { 
                    new OracleCommandArguments(itemId, arguments) });

        return (execArgs.Args[0] as OracleCommandArguments).m_vResult;
      }

      return base.ExecuteCommand(itemId, command, executionOption, arguments);
    }

    /// <summary>
    /// Executes a command in the data view on a set of items.
    /// </summary>
    /// <param name="itemIds"></param>
    /// <param name="command"></param>
    /// <param name="executionOption"></param>
    /// <param name="arguments"></param>
    /// <returns></returns>
    public override object[] ExecuteCommand(int[] itemIds, OleCommand command, OleCommandExecutionOption executionOption, object arguments)
    {
      OracleVSGCmd oCmd = null;
      try
      {
        oCmd = this.m_vCommands[command];
      }
      catch (KeyNotFoundException)
      {
      }
      if (oCmd != null)
      {
        OracleVSGCmdExecBehavior execBehavior = OracleVSGCmdExecBehavior.Default;
        switch (executionOption)
        {
          case OleCommandExecutionOption.DoDefault:
            execBehavior = OracleVSGCmdExecBehavior.Default;
            break;
          case OleCommandExecutionOption.DontPromptUser:
            execBehavior = OracleVSGCmdExecBehavior.DontPrompt;
            break;
          case OleCommandExecutionOption.PromptUser:
            execBehavior = OracleVSGCmdExecBehavior.Prompt;
            break;
          default:
            OracleSVCDbg.Assert(false);
            execBehavior = OracleVSGCmdExecBehavior.Default;
            break;
        }

        // One result slot is made per selected item, but the command runs once, for the first
        // item, and only slot 0 is filled; the other slots stay null. An empty selection returns
        // an empty array without running the command.
        int nObjectCount = itemIds.Length;
        object[] vResults = new object[nObjectCount];

        if (nObjectCount > 0)
        {
          switch (command.CommandId)
          {
            // Command id 54 receives only the first item id. Every other command also gets the
            // full itemIds array, so its handler can act on the whole selection.
            case 54:
              // Here the stored result is the OracleVSGCmdExecArgs returned by Exec, not the
              // m_vResult value that the single-item overload extracts.
              vResults[0] = oCmd.Exec(execBehavior, new object[] { new OracleCommandArguments(itemIds[0], arguments) });
              break;
            default:
              vResults[0] = oCmd.Exec(execBehavior, new object[] { new OracleCommandArguments(itemIds[0], itemIds, arguments) });
              break;
          }
        }
        return vResults;
      }

      // Unregistered commands go to DataViewCommandHandler's multi-item ExecuteCommand.
      return base.ExecuteCommand(itemIds, command, executionOption, arguments);
    }

    ///////////////////////////////////////////////////////////////////////////
    // OracleBaseCommandHandler utility static members

    /// <summary>
    /// Refreshes Server explorer when a new object is created
    /// </summary>
    /// <param name="ha"></param>
    /// <param name="nodeId"></param>
    /// <param name="serverRefresh"></param>
    public static void HierarchyRefreshNode(
      DataViewHierarchyAccessor ha,
      int nodeId,
      bool serverRefresh)
    {
      (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;
      // Set when the first expand-and-refresh attempt throws. It triggers exactly one retry, after
      // the catch has set ServerDataRefresh again, because a failed attempt may already have
      // consumed the flag.
      bool initialRefreshFailed = false;

      try
      {
        // The node is expanded as a folder before the refresh command is sent, so the refresh acts
        // on an opened node.
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)nodeId, EXPANDFLAGS.EXPF_ExpandFolder);
        // The refresh is sent as the guidDataCmdId/cmdidRefresh OLE command through the accessor's
        // ExecuteCommand, not as a direct call on the node.
        ha.ExecuteCommand(nodeId, new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidDataCmdId, (int)OracleEXTVs.cmdidRefresh));
      }
      catch
      {
        // This could be because tables are collapsed and VS doesn't support
        // refreshing high level nodes if the lower level nodes are collapsed. 
        // Expanding them and doing refresh the node only refreshes the child nodes
        // we need to do a refresh again.
        (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;
        initialRefreshFailed = true; // do the second refresh below
      }
      if (initialRefreshFailed)
      {
        // The retry repeats the same two calls, and a second failure is swallowed. Exceptions from
        // either attempt therefore never reach the caller, which cannot tell whether the refresh
        // happened.
        try
        {
          OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)nodeId, EXPANDFLAGS.EXPF_ExpandFolder);
          ha.ExecuteCommand(nodeId, new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidDataCmdId, (int)OracleEXTVs.cmdidRefresh));
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Removes then adds the server explorer node and refreshes it.
    /// </summary>
    /// <param name="ha">Data view hierarchy accessor</param>
    /// <param name="nodeId">Node id</param>
    /// <param name="serverRefresh">Server refresh flag</param>
    public static void HierarchyRemoveAddRefreshNode(
      DataViewHierarchyAccessor ha, ref int nodeId, bool serverRefresh)
    {
      // Replaces the node with a new one. It records the old node's expanded state and path,
      // creates a new object node and hands its id back through nodeId, then puts the old path on
      // it and expands it. Any failure is swallowed, so nodeId can already hold the new id even if
      // setting the path failed.
      try
      {
        // Remember the state of the node
        uint nNodeState;
        // A non-zero nNodeState means the HIS_Expanded state was set. It is read before the node
        // is replaced, so the later selection depends on the old node's state.
        OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(ha.Hierarchy,
              (uint)nodeId, (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded, out nNodeState);

        // remember node path
        string nodePath = OracleEventCommandHandler.GetNodePath(ha, nodeId);

        // re-create the node
        nodeId = ha.CreateObjectNode();
        (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;
        // ServerDataRefresh is set right before SetNodePath, following the pattern in this class
        // of setting the flag before each accessor call that resolves a node.
        ha.SetNodePath(nodeId, nodePath);

        // Refresh
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)nodeId, EXPANDFLAGS.EXPF_ExpandFolder);

        // If node was expanded, select it
        if (nNodeState != 0)
        {
          // EXPF_SelectItem selects the new node, but only when the old node had been expanded.
          OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)nodeId, EXPANDFLAGS.EXPF_SelectItem);
        }


      }
      catch
      {
      }
    }

    /// <summary>
    /// HierarchyCompileNodeRefresh
    /// </summary>
    /// <param name="ha"></param>
    /// <param name="nodeId"></param>
    /// <param name="serverRefresh"></param>
    public static void HierarchyCompileNodeRefresh(
      DataViewHierarchyAccessor ha,
      ref int nodeId,
      bool serverRefresh)
    {
      // Picks a strategy by the running Visual Studio version. VSVersion8 re-creates the node
      // through HierarchyRemoveAddRefreshNode, so nodeId may change. VSVersion9 and VSVersion10
      // refresh the existing node and leave nodeId unchanged. Any other version matches no case,
      // and the call does nothing.
      switch (OracleProviderUtilities.VisualStudioVersion)
      {
        case RunningVSVersion.VSVersion8:
          {
            OracleBaseCommandHandler.HierarchyRemoveAddRefreshNode(ha, ref nodeId, serverRefresh);
            break;
          }

        case RunningVSVersion.VSVersion9:
        case RunningVSVersion.VSVersion10:
            {
            OracleBaseCommandHandler.HierarchyRefreshNode(ha, nodeId, serverRefresh);
            break;
          }
      }
    }

    /// <summary>
    /// HierarchySetNodePath
    /// </summary>
    /// <param name="ha"></param>
    /// <param name="nodeId"></param>
    /// <param name="nodePath"></param>
    /// <param name="serverRefresh"></param>
    public static void HierarchySetNodePath(
      DataViewHierarchyAccessor ha,
      int nodeId,
      string nodePath,
      bool serverRefresh)
    {
      // Records whether the first SetNodePath threw. One retry follows with ServerDataRefresh set
      // again, and a second failure is ignored, so the caller gets no signal that the path was not
      // applied.
      bool setNodePathFailed = false;
      (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;

      // SetNodePath assigns a Oracle provider node property that could
      // go away. When that happens SetNodePath throws an exception. Take it
      // to mean that the node was reused. Delete the tree and 
      // try agian with a new one from the beginning.
      try
      {
        ha.SetNodePath(nodeId, nodePath);
      }
      catch
      {
        setNodePathFailed = true;
      }
      if (setNodePathFailed == true)
      {
        try
        {
          (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;
          ha.SetNodePath(nodeId, nodePath);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// HierarchyUpdateNodePath
    /// </summary>
    /// <param name="ha"></param>
    /// <param name="nodeId"></param>
    /// <param name="nodePath"></param>
    /// <param name="serverRefresh"></param>
    public static void HierarchyUpdateNodePath(
      DataViewHierarchyAccessor ha,
      ref int nodeId,
      string nodePath,
      bool serverRefresh)
    {
      // Remember the state of the node
      uint nNodeState;
      // The expanded state is read before any change. Unlike the other hierarchy helpers, this
      // method does not catch failures from GetItemState, CreateObjectNode, the retried
      // SetNodePath or the refresh command; they reach the caller.
      OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(ha.Hierarchy,
            (uint)nodeId, (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded, out nNodeState);

      // For a version other than the three listed, neither branch runs, but the node is still
      // expanded and selected below.
      switch (OracleProviderUtilities.VisualStudioVersion)
      {
        case RunningVSVersion.VSVersion8:
          {
            // On VSVersion8 the path moves to a brand new node, and its id replaces nodeId for the
            // caller. The old node is not touched here.
            nodeId = ha.CreateObjectNode();
            (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;
            try
            {
              ha.SetNodePath(nodeId, nodePath);
            }
            catch
            {
              // SetNodePath assigns a Oracle provider node property that could
              // go away. When that happens SetNodePath throws an exception. Take it
              // to mean that the node was reused. Delete the tree and 
              // try agian with a new one from the beginning.
              (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;
              ha.SetNodePath(nodeId, nodePath);
            }
            break;
          }

        case RunningVSVersion.VSVersion9:
        case RunningVSVersion.VSVersion10:
            {
            (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;
            // On VSVersion9 and VSVersion10 the node keeps its id. The path is set on it and the
            // Refresh command is sent, with ServerDataRefresh set again before each call.
            ha.SetNodePath(nodeId, nodePath);
            (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;
            ha.ExecuteCommand(nodeId, new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidDataCmdId, (int)OracleEXTVs.cmdidRefresh));
            break;
          }
      }

      // The updated node is expanded as a folder whichever branch ran.
      OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)nodeId,
          EXPANDFLAGS.EXPF_ExpandFolder);

      // Select the node, depending on whether it was expanded
      if (nNodeState != 0)
      {
        // A node that was expanded before becomes the selection through EXPF_SelectItem.
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)nodeId,
              EXPANDFLAGS.EXPF_SelectItem);
      }
      else
      {
        // A node that was collapsed is added to the current selection with EXPF_AddSelectItem
        // instead.
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)nodeId,
              EXPANDFLAGS.EXPF_AddSelectItem);
      }
    }

    /// <summary>
    /// Gets the node id from a node path but returns an invalid node id on error.
    /// </summary>
    /// <param name="ha"></param>
    /// <param name="nodePath"></param>
    /// <param name="serverRefresh"></param>
    /// <returns></returns>
    public static int HierarchyGetItemIdFromNodePath(DataViewHierarchyAccessor ha,
              string nodePath, bool serverRefresh)
    {
      (ha.Connection.ConnectionSupport as OracleConnectionSupport).ServerDataRefresh = serverRefresh;
      // Any exception from GetItemIdFromNodePath becomes -1, which is the value
      // HierarchyAddOrRefreshNode tests to decide whether a node must be created.
      try
      {
        return ha.GetItemIdFromNodePath(nodePath);
      }
      catch
      {
        return -1;
      }
    }

    ///////////////////////////////////////////////////////////////////////////
    // OracleBaseCommandHandler protected methods

    /// <summary>
    /// OnDrop
    /// </summary>
    /// <param name="source"></param>
    /// <param name="args"></param>
    internal void OnDrop(object source, OracleVSGCmdExecArgs args)
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
            "OracleBaseCommandHandler.OnDrop", "Begin processing Delete command", 0, null);

      // ePostMessage holds the one DB_E_CANCELED exception, created the first time it is needed.
      // Every later throw reuses it, so the catch blocks can recognise it by reference and rethrow
      // it instead of reporting it as a new error.
      Exception ePostMessage = null;
      bool bIsAQObject = false;
      // bReportFailure marks a failed first drop that may lead to a force-drop offer. An
      // object-not-found error or code 1031 clears it again.
      bool bReportFailure = false;
      // eOmoFinallyCatch keeps an OmoException from the first drop. Its message is shown after the
      // force-drop stage unless a force drop succeeds and clears it.
      Exception eOmoFinallyCatch = null;
      string errorMsg = String.Empty;

      String objectName = null;
      String schemaName = null;
      String drop_conf_string = null;
      string location = null;
      String objTypename = null;
      Oracle.Management.Omo.OmoObject omoObject = null;
      bool bCanForceDrop = false;
      // bJustDoTheCleanUp is true for User, Schema, Role and AWRSnapshot nodes. In the
      // confirmation string and the messages it removes the schema prefix, so these objects are
      // named on their own.
      bool bJustDoTheCleanUp = false;
      bool bAWRsnapshot = false;

      try
      {
        // Dropping is refused while the debugger runs. A warning is logged and shown, and the
        // method returns without setting args.Cancel or throwing.
        if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                "OracleBaseCommandHandler.OnDrop", "This operation is not supported while debugging.", 0, null);
          OracleProviderUtilities.VSGPkg.ShowMessageBox(
                OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging),
                0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          return;
        }

        // Extract arguments 
        OracleCommandArguments argsArgs = args.Args[0] as OracleCommandArguments;
        // args.Args[0] is the OracleCommandArguments built by ExecuteCommand; m_vItemID is the
        // node being dropped.
        int itemId = argsArgs.m_vItemID;

        // Bring up a drop dialog
        OracleConnectionSupport oCS = (DataViewHierarchyAccessor.Connection.ConnectionSupport as
                OracleConnectionSupport);

        OracleProviderUtilities.DisplayStatementTracing(oCS.UILConnection.Name);

        Microsoft.VisualStudio.Data.DataViewHierarchyAccessor ha = DataViewHierarchyAccessor;

        // Name, Owner, type and node name are read before any dialog into variables declared
        // outside the try, so the outer catch can still build its error text from them.
        objectName = ha.GetObjectProperty(itemId, "Name") as string;
        schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
        objTypename = ha.GetObjectType(itemId);
        location = ha.GetNodeName(itemId);

        // get the connection context
        OracleUILConnCtx connCtx = oCS.GetOracleUILConnectionCtx(schemaName);
        // PushUILContext is balanced by one of two pops: the early-return branch pops before
        // returning, and the normal path pops right after OnPreDropData. If OnPreDropData throws,
        // neither pop runs.
        OracleUILGlobal.PushUILContext();
        // Prompting is enabled on the newly pushed context only while OnPreDropData runs. After
        // the pop, the CanPrompt checks further down read whichever context is current then.
        OracleUILGlobal.UILContext.CanPrompt = true;

        bool bSchemaDrop = false;
        bool bRoleDrop = false;

        if (objTypename.Equals("User") || objTypename.Equals("Schema"))
        {
          bSchemaDrop = true;
        }
        else if (objTypename.Equals("Role"))
        {
          bRoleDrop = true;
        } 
        else if (objTypename.Equals("AWRSnapshot"))
        {
          bAWRsnapshot = true;
        }

        // A schema, role or AWR snapshot drop switches the messages to the name-only form.
        bJustDoTheCleanUp = bSchemaDrop || bRoleDrop || bAWRsnapshot;

        bIsAQObject = false;
        // Failure messages for Queue and QueueTable nodes are passed through
        // PrepareAQErrorMessages before display.
        if (objTypename.Equals("Queue") || objTypename.Equals("QueueTable"))
        {
          bIsAQObject = true;
        }

        // perform the pre-drop operation
        if (!OnPreDropData(objectName, schemaName, location, itemId, objTypename, connCtx, out omoObject, out bCanForceDrop))
        {
          // A false return from OnPreDropData ends the drop without confirmation. OnDropData runs
          // in cleanup mode, which in the base implementation only removes the node, and the
          // method returns normally. The base OnPreDropData returns true, so this path depends on
          // an override.
          OnDropData(omoObject, connCtx, itemId, true);
          OracleUILGlobal.PopUILContext();
          return;
        }

        OracleUILGlobal.PopUILContext();

        if (bJustDoTheCleanUp)
        {
          // Confirmation string examples: a schema node HR on connection Dev gives HR:Schema@Dev,
          // and a table EMP owned by HR gives HR.EMP:Table@Dev.
          drop_conf_string = objectName + ":" + objTypename + "@" + connCtx.UILConn.Name;
        }
        else
        {
          drop_conf_string = schemaName + "." + objectName + ":" + objTypename + "@" + connCtx.UILConn.Name;
        }

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleBaseCommandHandler.OnDrop",
              string.Format("Displaying user confirmation for deleting {0} from the database", drop_conf_string), 0, null);

        string promptTemplate = null;

        if (bSchemaDrop)
        {
          // For a schema drop every open document is checked. A document of type User matches on
          // its ObjectName and any other document on its ObjectSchemaName. One match switches the
          // prompt to the open-documents wording.
          foreach (OracleUILDocDataBase doc in OracleUILGlobal.GetAllDocs())
          {
            if (doc.ObjectType == OracleUILObjectType.User ? doc.ObjectName.Equals(objectName) : doc.ObjectSchemaName.Equals(objectName))
            {
              promptTemplate = OracleSVCRes.GetString(OracleRESStr.MsgSchemaDeleteWithDocsOpen);
              break;
            }
          }
        }

        if (promptTemplate == null)
        {
          promptTemplate = OracleSVCRes.GetString(OracleRESStr.MsgDropSchemaObject);
        }

        // The confirmation defaults to No. Any answer other than Yes sets args.Cancel and throws
        // the shared cancellation exception, which the outer catch rethrows to the caller without
        // showing an error box.
        OracleVSGMsgBoxBtn eUserChoice = OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
              string.Format(promptTemplate, drop_conf_string), 0, OracleVSGMsgBoxBtns.YesNo,
              OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Warning);

        if (eUserChoice != OracleVSGMsgBoxBtn.Yes)
        {
          args.Cancel = true;
          if (ePostMessage == null)
          {
            ePostMessage = Marshal.GetExceptionForHR(DB_E_CANCELED);
          }
          throw ePostMessage;
        }

        try
        {
          OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDeleting), bJustDoTheCleanUp ? objTypename + " " + objectName : objTypename + " " + schemaName + "." + objectName));

          // OnDropData with justDoTheCleanUp false performs the actual drop in overriding
          // handlers. The base version only removes the tree node.
          OnDropData(omoObject, connCtx, itemId, false);

          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
        }
        catch (Exception ex)
        {
          // A failed drop first sets bReportFailure, so a force drop can be offered. It then
          // prints the failure and the message to the output pane and writes the exception to the
          // trace and activity log.
          bReportFailure = true;
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));

          errorMsg = string.Empty;
          errorMsg = ex.Message;

          if (bIsAQObject)
          {
            errorMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(errorMsg, ex);
          }


          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorMsg);
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleBaseCommandHandler.OnDrop",
                string.Format("Exception when deleting {0} from database.", drop_conf_string), 0, ex);

          Oracle.Management.Omo.OmoException oe = ex as Oracle.Management.Omo.OmoException;
          if (oe != null)
          {
            // An OmoException meaning the object is already gone is not treated as a failure. The
            // node is removed through OnDropData in cleanup mode, without any database drop, and
            // no force drop is offered. Code 1031 likewise suppresses the offer. For any
            // OmoException, eOmoFinallyCatch keeps the exception, so its message is still shown
            // and the method ends with the cancellation exception.
            if (OracleOmoErrors.OBJECT_DELETED == oe.ErrorCode ||
                  OracleDatabaseErrors.IsObjectNotExistsError(oe.ErrorCode))
            {
              bReportFailure = false;
              OnDropData(omoObject, connCtx, itemId, true); // get rid of the object from the tree without dropping it in the database
            }
            switch (oe.ErrorCode)
            {
              // ORA-01031: insufficient privileges
              case 1031:
                {
                  bReportFailure = false;
                  break;
                }
            }

            eOmoFinallyCatch = ex;
          }

        }

        if (bReportFailure)
        {
          // A force drop is offered only when OnPreDropData reported bCanForceDrop. A declined
          // prompt sets args.Cancel and throws the cancellation exception, which the inner catch
          // recognises by reference and rethrows unchanged.
          if (bCanForceDrop)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleBaseCommandHandler.OnDrop",
                  string.Format("Displaying user confirmation to force deleting {0} from database.", (drop_conf_string)), 0, null);

            OracleVSGMsgBoxBtn eUserChoice2 = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgForceDropSchemaObject), drop_conf_string),
                  0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Warning);
            try
            {
              if (eUserChoice2 != OracleVSGMsgBoxBtn.Yes)
              {
                args.Cancel = true;
                if (ePostMessage == null)
                {
                  ePostMessage = Marshal.GetExceptionForHR(DB_E_CANCELED);
                }
                throw ePostMessage;
              }

              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgForceDeleting), bJustDoTheCleanUp ? objTypename + " " + objectName : objTypename + " " + schemaName + "." + objectName));
              // A successful OnForceDropData clears eOmoFinallyCatch. The first failure is then
              // not reported, and the method reaches the done footer.
              OnForceDropData(omoObject, connCtx, itemId);
              eOmoFinallyCatch = null;
            }
            catch (Exception ex)
            {
              // The cancellation exception passes straight through. Any other force-drop failure
              // is printed, logged, shown in a box when prompting is allowed, and then replaced by
              // the cancellation exception.
              if (ex == ePostMessage)
              {
                throw;
              }

              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));

              errorMsg = string.Empty;
              errorMsg = ex.Message;

              if (bIsAQObject)
              {
                errorMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(errorMsg, ex);
              }


              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorMsg);
              OracleSVCDbg.WriteLine(ex);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleBaseCommandHandler.OnDrop",
                    string.Format("Exception when force deleting {0} from database.", drop_conf_string), 0, ex);

              if (OracleUILGlobal.UILContext.CanPrompt)
              {
                errorMsg = string.Empty;
                // The StringBuilder capacities 3 and 5 are only initial sizes. The text is the
                // type and the name, for example Schema HR in name-only mode or Table HR.EMP
                // otherwise.
                errorMsg = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping),
                    bJustDoTheCleanUp ? new StringBuilder(3).Append(objTypename).Append(" ").Append(objectName).ToString() : new StringBuilder(5).Append(objTypename).Append(" ").Append(schemaName).Append(".").Append(objectName).ToString(), ex.Message);

                if (bIsAQObject)
                {
                  errorMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(errorMsg, ex);
                }

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                      errorMsg,
                      0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon
                      );
              }

              if (ePostMessage == null)
              {
                ePostMessage = Marshal.GetExceptionForHR(DB_E_CANCELED);
              }
              throw ePostMessage;

            }
          }
        }

        // This block runs when the first drop raised an OmoException and no force drop succeeded
        // afterwards. The stored message is shown if prompting is allowed, and the method ends
        // with the cancellation exception.
        if (eOmoFinallyCatch != null)
        {
          if (OracleUILGlobal.UILContext.CanPrompt)
          {
            errorMsg = string.Empty;
            errorMsg = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping),
                  bJustDoTheCleanUp ? new StringBuilder(3).Append(objTypename).Append(" ").Append(objectName).ToString() : new StringBuilder(5).Append(objTypename).Append(" ").Append(schemaName).Append(".").Append(objectName).ToString(),
                  eOmoFinallyCatch.Message);

            if (bIsAQObject)
            {
              errorMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(errorMsg, eOmoFinallyCatch);
            }

            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                  errorMsg,
                  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          }
          if (ePostMessage == null)
          {
            ePostMessage = Marshal.GetExceptionForHR(DB_E_CANCELED);
          }
          throw ePostMessage;
        }

        // The footer is printed after success. It is also printed after a first-drop failure that
        // was not an OmoException and had no force-drop offer, because that path neither sets
        // eOmoFinallyCatch nor throws.
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
      }
      catch (Exception ex)
      {
        // Every exception leaving the main body is logged here first. The shared cancellation
        // exception is rethrown as is; anything else is shown when prompting is allowed and then
        // converted into the cancellation exception.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleBaseCommandHandler.OnDrop",
              string.Format("Exception when processing delete command for {0}", bJustDoTheCleanUp ? objTypename + " " + objectName : objTypename + " " + schemaName + "." + objectName), 0, ex);

        if (ex == ePostMessage)
        {
          throw;
        }
        if (ex != null)
        {
          if (OracleUILGlobal.UILContext.CanPrompt)
          {
            errorMsg = string.Empty;
            errorMsg = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping),
                  bJustDoTheCleanUp ? new StringBuilder(3).Append(objTypename).Append(" ").Append(objectName).ToString() : new StringBuilder(5).Append(objTypename).Append(" ").Append(schemaName).Append(".").Append(objectName).ToString(), ex.Message);

            if (bIsAQObject)
            {
              errorMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(errorMsg, ex);
            }

            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                  errorMsg,
                  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          }
          if (ePostMessage == null)
          {
            ePostMessage = Marshal.GetExceptionForHR(DB_E_CANCELED);
          }
          throw ePostMessage;
        }
      }
      finally
      {
        // Logged on every exit, including the early debugger return and any rethrown cancellation.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
              "OracleBaseCommandHandler.OnDrop", "End processing delete command", 0, null);
      }
    }

    /// <summary>
    /// OnPreDropData
    /// </summary>
    /// <param name="connCtx"></param>
    /// <param name="itemId"></param>
    /// <param name="omoObject"></param>
    /// <param name="bCanForceDrop"></param>
    protected virtual bool OnPreDropData(string objectName,
      string schemaName, string nodeName,
      int itemId, string objTypename,
      OracleUILConnCtx connCtx,
      out Oracle.Management.Omo.OmoObject omoObject, out bool bCanForceDrop)
    {
      // The base behaviour returns no Omo object, no force drop, and true, so the drop goes on to
      // the confirmation prompt. Overrides return false to stop before the prompt, and OnDrop then
      // removes the node in cleanup mode.
      omoObject = null;
      bCanForceDrop = false;
      return true;
    }

    /// <summary>
    /// OnForceDropData
    /// </summary>
    /// <param name="omoObject"></param>
    /// <param name="connCtx"></param>
    /// <param name="itemId"></param>
    protected virtual void OnForceDropData(Oracle.Management.Omo.OmoObject omoObject, OracleUILConnCtx connCtx, int itemId)
    {
    }

    /// <summary>
    /// OnDropData
    /// </summary>
    /// <param name="omoObject"></param>
    /// <param name="connCtx"></param>
    /// <param name="itemId"></param>
    protected virtual void OnDropData(Oracle.Management.Omo.OmoObject omoObject, OracleUILConnCtx connCtx,
          int itemId, bool justDoTheCleanUp)
    {
      // The base drop only removes the node from the Server Explorer tree and ignores omoObject,
      // connCtx and justDoTheCleanUp. OnDrop and OnObjectDeletedPromptUser call it for both real
      // drops and cleanup.
      DataViewHierarchyAccessor.DropObjectNode(itemId);
    }

    /// <summary>
    /// DisplayObjecNotExistsMsg
    /// </summary>
    /// <param name="objectName"></param>
    /// <param name="connectionAndObjType"></param>
    protected virtual void DisplayObjecNotExistsMsg(String connectionAndObjType, String objectName)
    {
      // The message format receives objectName as its first argument and connectionAndObjType as
      // its second. Callers here pass the type@connection display name first and the location
      // second.
      OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists), objectName, connectionAndObjType),
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
    }

    /// <summary>
    /// Checks whether the object is deleted and prompts the user appropriately
    /// </summary>
    /// <param name="omoObject"></param>
    /// <param name="connCtx"></param>
    /// <param name="nodeName"></param>
    /// <param name="itemId"></param>
    /// <param name="objTypenameFromSE"></param>
    protected bool OnObjectDeletedPromptUser(Oracle.Management.Omo.OmoObject omoObject, OracleUILConnCtx connCtx,
          string nodeName, int itemId, string objTypenameFromSE,
          Oracle.Management.Omo.TypeOfDatabaseObject objType,
          bool bCallFromRefresh)
    {
      // Return if UI context doesn't allow user prompts
      if (!OracleUILGlobal.UILContext.CanPrompt)
      {
        // When prompting is not allowed, the method returns true without any existence check, so
        // callers carry on as though the object exists.
        return true;
      }

      // strLocation is what the user sees. It is the full URL for an XML schema, the bare name for
      // users, schemas and roles, and owner.name otherwise. Without an Omo object the node name is
      // used, prefixed by the context's schema name for owned types; for example, node EMP on a
      // context whose OmoSchema is HR becomes HR.EMP.
      string strLocation = string.Empty;
      OracleVSGMsgBoxBtn eUserChoice = OracleVSGMsgBoxBtn.Cancel;
      if (Oracle.Management.Omo.TypeOfDatabaseObject.XmlSchema == objType && omoObject != null)
      {
        strLocation = (omoObject as Oracle.Management.Omo.XMLSchema).FullQualifiedURL;
      }
      else if (omoObject != null)
      {
        if (Oracle.Management.Omo.TypeOfDatabaseObject.User == objType ||
            Oracle.Management.Omo.TypeOfDatabaseObject.Schema == objType ||
            Oracle.Management.Omo.TypeOfDatabaseObject.Role == objType)
        {
          strLocation = omoObject.Name;
        }
        else
        {
          strLocation = omoObject.OwnerSchemaName + "." + omoObject.Name;
        }
      }
      else
      {
        if (Oracle.Management.Omo.TypeOfDatabaseObject.User == objType ||
            Oracle.Management.Omo.TypeOfDatabaseObject.Schema == objType ||
            Oracle.Management.Omo.TypeOfDatabaseObject.Role == objType)
        {
          strLocation = nodeName;
        }
        else
        {
          strLocation = connCtx.OmoSchema.Name + "." + nodeName;
        }
      }

      // Append object type name
      string strDisplayName = objTypenameFromSE + "@" + connCtx.UILConn.Name;

      // Now that we know object is deleted, prompt user
      try
      {
        // Check if object deleted outside of VS
        if (omoObject == null || omoObject.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
        {
          // A null object or one in the NotInDatabase state leads to a false return. From a
          // refresh, the user gets a Yes/No/Cancel query defaulting to Cancel, and Yes removes the
          // node through OnDropData in cleanup mode. From any other caller, only the not-exists
          // message is shown.
          if (bCallFromRefresh)
          {
            eUserChoice = OracleProviderUtilities.VSGPkg.ShowMessageBox(
                OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDisplayObjectDeleted),
                                strLocation,
                                strDisplayName), 0, OracleVSGMsgBoxBtns.YesNoCancel,
                                OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.Query);
          }
          else
          {
            DisplayObjecNotExistsMsg(strDisplayName, strLocation);
            return false;
          }

          if (eUserChoice.DialogResult == System.Windows.Forms.DialogResult.Yes)
          {
            OnDropData(omoObject, connCtx, itemId, true);
          }
          return false;
        }
      }
      catch (Oracle.Management.Omo.OmoException oracleEx)
      {

        // An OmoException with OBJECT_DELETED raised inside the try gets the same
        // prompt-and-return-false handling. Any other OmoException is rethrown to the caller.
        if (oracleEx.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
        {
          eUserChoice = OracleVSGMsgBoxBtn.Cancel;
          if (bCallFromRefresh)
          {

            eUserChoice = OracleProviderUtilities.VSGPkg.ShowMessageBox(
              OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
              String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDisplayObjectDeleted),
                              strLocation,
                              strDisplayName), 0, OracleVSGMsgBoxBtns.YesNoCancel,
                              OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.Query);
          }
          else
          {
            DisplayObjecNotExistsMsg(strDisplayName, strLocation);
            return false;
          }

          if (eUserChoice.DialogResult == System.Windows.Forms.DialogResult.Yes)
          {
            OnDropData(omoObject, connCtx, itemId, true);
          }
          return false;
        }

        throw;
      }


      // True means the object is still present and the caller may continue.
      return true;
    }


    /// <summary>
    /// OnGenerateCreateScriptToProject
    /// </summary>
    /// <param name="args"></param>
    internal virtual void OnGenerateCreateScriptToProject(object sender, OracleVSGCmdExecArgs args)
    {
      const string functionName = "OracleBaseCommandHandler.OnGenerateCreateScriptToProject";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, functionName, "Begin generating create script to oracle database project", 0, null);

      OracleVSGPkg vsgPkg = OracleProviderUtilities.VSGPkg;

      int itemId = -1;
      try
      {
        // An open Oracle database project is required. Without one, an error is logged and shown,
        // and the method returns.
        OracleUILDBProjectServices projServices = vsgPkg.DBProjectServices;

        if (!projServices.IsDBProjectOpen())
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName,
                "Error when generating create script to oracle database project. No Oracle Database Project is open",
                0, null);
          vsgPkg.ShowMessageBox(
              OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
              OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
          return;
        }

        string dbProject = projServices.GetDBProjectName();
        // An empty project name ends the method silently. A null name passes this check and is
        // handed on to AddScriptToProject.
        if (dbProject != null && dbProject.Length == 0)
        {
          return;
        }

        DataViewHierarchyAccessor ha = DataViewHierarchyAccessor;
        OracleConnectionSupport oracleServices = (ha.Connection.ConnectionSupport as OracleConnectionSupport);
        OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
        // itemId is set before any database work. The OmoException handler uses the value -1 to
        // tell that the failure came before a node was known.
        itemId = cmdArgs.m_vItemID;

        // determine the type of the code object we want to generate create script
        // for and connid and use that to add it to the scripts project
        string sourceName = ha.GetObjectProperty(itemId, "Name") as string;
        string schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
        string objTypename = ha.GetObjectType(itemId);

        OracleProviderUtilities.DisplayStatementTracing(oracleServices.UILConnection.Name);

        OracleUILConnCtx uilConn = oracleServices.GetOracleUILConnectionCtx(schemaName);

        // The node is refreshed against the database first. A false result means the object could
        // not be found, and script generation stops. Exceptions from the refresh land in the catch
        // blocks below.
        if (!OnRefreshNode(sender, args))
        {
          return;
        }

        // Users, schemas and roles are scripted as type User or Role. After the script is added,
        // the object's AuthenticationType is looked up, and a Password type triggers a warning to
        // replace the password in the script.
        bool bObjTypeSecure = (objTypename.Equals("User") || objTypename.Equals("Schema"));
        if (bObjTypeSecure || objTypename.Equals("Role"))
        {
          string[] objectId = { sourceName };
          string strType = bObjTypeSecure ? "User" : "Role";
          ICollection lines = projServices.GenerateCreateScriptAsync(uilConn, objectId, schemaName, strType);
          if (projServices.AddScriptToProject(dbProject, lines, sourceName, schemaName, uilConn.UILConn.TnsAlias, strType))
          {
            bool bHasPWD = false;
            if (bObjTypeSecure)
            {
              // The Server Explorer identifier part is converted to its database representation
              // before it is used as the key into the users collection; roles are handled the same
              // way.
              Oracle.Management.Omo.User omoSchema = uilConn.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objectId[0])];
              bHasPWD = omoSchema.AuthenticationType == Oracle.Management.Omo.AuthenticationType.Password;
            }
            else
            {
              Oracle.Management.Omo.Role omoRole = uilConn.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objectId[0])];
              bHasPWD = omoRole.AuthenticationType == Oracle.Management.Omo.AuthenticationType.Password;
            }

            if (bHasPWD)
            {
              OracleUILGlobal.VSGPkg.ShowMessageBox(
                  OracleUILGlobal.UILContext.MessageBoxTitle,
                  OracleSVCRes.GetString(OracleRESStr.MsgWarningReplacePasswordInScript),
                  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
            }
          }

        }
        else
        {
          // For user data types the node's TypeCode replaces the type name. An OBJECT type takes
          // the OBJECT branch below, and any other type code goes to the generic branch under that
          // code.
          if (objTypename == "UserDataType")
          {
            objTypename = ha.GetObjectProperty(itemId, "TypeCode") as string;
          }

          // Triggers are identified by their parent and their name. The id array is {table,
          // trigger}, and the script is added under table.trigger, for example EMP.EMP_TRG; view
          // triggers follow the same scheme.
          if (objTypename == "TableTrigger")
          {
            String tableName = ha.GetObjectProperty(itemId, "Table") as string;
            string[] objectId = { tableName, sourceName };
            ICollection lines = projServices.GenerateCreateScriptAsync(uilConn, objectId, schemaName, OracleUILObjectType.TableTrigger);
            projServices.AddScriptToProject(dbProject, lines, tableName + "." + sourceName, schemaName, uilConn.UILConn.TnsAlias, objTypename);
          }
          else if (objTypename == "ViewTrigger")
          {
            String viewName = ha.GetObjectProperty(itemId, "View") as string;
            string[] objectId = { viewName, sourceName };
            ICollection lines = projServices.GenerateCreateScriptAsync(uilConn, objectId, schemaName, OracleUILObjectType.ViewTrigger);
            projServices.AddScriptToProject(dbProject, lines, viewName + "." + sourceName, schemaName, uilConn.UILConn.TnsAlias, objTypename);
          }
          else if (objTypename == "Package")
          {
            // A package yields two scripts, the specification and then the body. The body is
            // requested with an extra true argument and is added only when lines is non-null.
            string[] objectId = { sourceName };
            ICollection lines = projServices.GenerateCreateScriptAsync(uilConn, objectId, schemaName, OracleUILObjectType.Package);
            projServices.AddScriptToProject(dbProject, lines, sourceName, schemaName, uilConn.UILConn.TnsAlias, OracleUILObjectType.Package);

            lines = projServices.GenerateCreateScriptAsync(uilConn, objectId, schemaName, OracleUILObjectType.PackageBody, true);
            if (lines != null)
            {
              projServices.AddScriptToProject(dbProject, lines, sourceName, schemaName, uilConn.UILConn.TnsAlias, OracleUILObjectType.PackageBody);
            }

          }
          else if (objTypename == "OBJECT")
          {
            // An OBJECT type is scripted like a package: first the type, then its type body, which
            // is added only when one is returned.
            string[] objectId = { sourceName };
            ICollection lines = projServices.GenerateCreateScriptAsync(uilConn, objectId, schemaName, OracleUILObjectType.OBJECT);
            projServices.AddScriptToProject(dbProject, lines, sourceName, schemaName, uilConn.UILConn.TnsAlias, OracleUILObjectType.OBJECT);

            lines = projServices.GenerateCreateScriptAsync(uilConn, objectId, schemaName, OracleUILObjectType.UDTTypeBody, true);
            if (lines != null)
            {
              projServices.AddScriptToProject(dbProject, lines, sourceName, schemaName, uilConn.UILConn.TnsAlias, OracleUILObjectType.UDTTypeBody);
            }
          }
          else
          {
            // Every other node type passes its type name straight through as the script type.
            string[] objectId = { sourceName };
            ICollection lines = projServices.GenerateCreateScriptAsync(uilConn, objectId, schemaName, objTypename);
            projServices.AddScriptToProject(dbProject, lines, sourceName, schemaName, uilConn.UILConn.TnsAlias, objTypename);
          }
        }
      }
      catch (Oracle.Management.Omo.OmoException oracleEx)
      {
        // An "object not found" error (e.g. ORA-31603) can be raised for default
        // xml schema objects. Report the object as not found to the user
        // instead of letting the error propagate.

        OracleSVCDbg.WriteLine(oracleEx);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName, "Object no longer exists in the database",
          0, oracleEx);
        // Only object-not-found codes reach HandleObjectNotFound, and only when the node id was
        // read. Other OmoExceptions are traced and logged but not shown.
        if (OracleOmoErrors.OBJECT_DELETED == oracleEx.ErrorCode ||
            OracleDatabaseErrors.IsObjectNotExistsError(oracleEx.ErrorCode))
        {
          if (itemId != -1)
          {
            HandleObjectNotFound(itemId);
          }
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionName,
            "Exception when generating create script to oracle database project", 0, ex);
        // Any other failure is shown in a critical box that includes the exception message.
        vsgPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), ex.Message),
              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, functionName,
          "End generating create script to oracle database project", 0, null);
      }
    }

    /// <summary>
    /// OnGenerateCreateScript
    /// </summary>
    /// <param name="args"></param>
    internal virtual void OnGenerateCreateScript(object source, OracleVSGCmdExecArgs args)
    {
    }

    /// <summary>
    /// OnCompile
    /// </summary>
    /// <param name="args"></param>
    internal virtual void OnCompile(object source, OracleVSGCmdExecArgs args)
    {
    }

    /// <summary>
    /// OnCompileDebug
    /// </summary>
    /// <param name="args"></param>
    internal virtual void OnCompileDebug(object source, OracleVSGCmdExecArgs args)
    {
    }

    /// <summary>
    /// OnCompileCustom
    /// </summary>
    /// <param name="args"></param>
    internal virtual void OnCompileCustom(object source, OracleVSGCmdExecArgs args)
    {
    }

    /// <summary>
    /// OnPrivileges
    /// </summary>
    /// <param name="args"></param>
    internal virtual void OnPrivileges(object sender, OracleVSGCmdExecArgs args)
    {
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
              "OracleBaseCommandHandler.OnPrivileges", "Begin launching Grant/Revoke Privileges dialog", 0, null);
        DataViewHierarchyAccessor ha = DataViewHierarchyAccessor;
        OracleConnectionSupport oracleServices = (ha.Connection.ConnectionSupport as OracleConnectionSupport);

        OracleProviderUtilities.DisplayStatementTracing(oracleServices.UILConnection.Name);

        // determine the node type and the object it represents
        OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
        // The switch maps the node type to the dialog's object type and node category. The
        // connection node and collection nodes leave objectName and schemaName null; single-object
        // nodes read Name and Owner.
        int itemId = cmdArgs.m_vItemID;
        string objectName = null;
        string schemaName = null;
        string objTypename = ha.GetObjectType(itemId);
        OracleUILPrivilegesDialog.ObjectTypeOfNode eObjType;
        // Defaults to ObjectNode; only the Connection case and the collection cases change it.
        OracleUILPrivilegesDialog.NodeType eCategory = OracleUILPrivilegesDialog.NodeType.ObjectNode;
        switch (objTypename)
        {
          case "Connection":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Connection;
              eCategory = OracleUILPrivilegesDialog.NodeType.ConnectionNode;
              break;
            }
          case "Tables":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Table;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "Views":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.View;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "Procedures":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Procedure;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "Functions":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Function;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "Synonyms":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Synonym;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "Sequences":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Sequence;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "Packages":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Package;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "UserDataTypes":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.UserDefinedType;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          // The Users and Schemas collections both map to the User object type, as the single User
          // and Schema nodes do below.
          case "Users":
          case "Schemas":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.User;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "Roles":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Role;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "Queues":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Queue;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "QueueTables":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.QueueTable;
              eCategory = OracleUILPrivilegesDialog.NodeType.CategoryNode;
              break;
            }
          case "Table":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Table;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "View":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.View;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "Procedure":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Procedure;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "Function":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Function;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "Synonym":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Synonym;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "Sequence":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Sequence;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "Package":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Package;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "UserDataType":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.UserDefinedType;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "User":
          case "Schema":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.User;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "Role":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Role;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "Queue":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.Queue;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          case "QueueTable":
            {
              eObjType = OracleUILPrivilegesDialog.ObjectTypeOfNode.QueueTable;
              objectName = ha.GetObjectProperty(itemId, "Name") as string;
              schemaName = ha.GetObjectProperty(itemId, "Owner") as string;
              break;
            }
          // Unlisted node types return without opening the dialog, and the finally block still
          // writes the exit log entry.
          default:
            {
              // We shoudln't get here but we could so just return from here
              return;
            }
        }

        // Null schema or object names are logged as empty strings, so a Tables collection node
        // logs as "Tables node .".
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleBaseCommandHandler.OnPrivileges",
              string.Format("Launching Grant/Revoke Privileges dialog from {0} node {1}.{2}",
              objTypename, schemaName != null ? schemaName : string.Empty, objectName != null ? objectName : string.Empty), 0, null);

        // The connection context is resolved for schemaName, which is null for the connection node
        // and for collection nodes.
        OracleUILPrivilegesDialog.LaunchPrivilegesDialog(
    oracleServices.GetOracleUILConnectionCtx(schemaName), objectName, schemaName, eObjType, eCategory, null);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
              "OracleBaseCommandHandler.OnPrivileges", "Exception when Launching Grant/Revoke Privileges dialog", 0, ex);
        // Errors encounterted here need to be caught and displayed to the user
        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
             ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
              "OracleBaseCommandHandler.OnPrivileges", "End Launching Grant/Revoke Privileges dialog", 0, null);
      }
    }

    /// <summary>
    /// OnLaunchQueryCommand
    /// </summary>
    /// <param name="args"></param>
    internal virtual void OnLaunchQueryCommand(object sender, OracleVSGCmdExecArgs args)
    {
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
              "OracleBaseCommandHandler.OnLaunchQueryCommand", "Begin Launching Oracle Query Window", 0, null);
        OracleUIVQueryDoc queryView = null;

        OracleConnectionSupport oracleServices = (DataViewHierarchyAccessor.Connection.ConnectionSupport
                as OracleConnectionSupport);

        OracleProviderUtilities.DisplayStatementTracing(oracleServices.UILConnection.Name);

        // The query document is found by an id derived from the connection. When none exists, a
        // new one is created on a new OracleUILConn built from the connection and refreshed with
        // true.
        string docId = OracleUILQueryDoc.GetId(oracleServices.UILConnection);
        OracleUILQueryDoc queryDoc = (OracleUILQueryDoc)OracleUILGlobal.GetDoc(docId);
        if (queryDoc == null)
        {
          OracleUILConn uilConn = new OracleUILConn(oracleServices.UILConnection);
          queryDoc = new OracleUILQueryDoc(uilConn);
          queryDoc.Refresh(true /* update UIL and UIviews */);

        }
        IList queryViews = queryDoc.GetDocViews(typeof(OracleUIVQueryDoc));

        // The first existing OracleUIVQueryDoc view is reused, otherwise a new view is created;
        // either way it is made visible.
        if (queryViews.Count > 0)
        {
          queryView = (OracleUIVQueryDoc)queryViews[0];
        }
        else
        {
          queryView = new OracleUIVQueryDoc(queryDoc);
        }

        queryView.VSGDocView.SetVisible(true, true);
      }
      catch (Exception ex)
      {
        // Failures are only traced and logged here; no message box is shown.
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
              "OracleBaseCommandHandler.OnLaunchQueryCommand", "Exception when Launching Oracle Query Window", 0, ex);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
              "OracleBaseCommandHandler.OnLaunchQueryCommand", "End Launching Oracle Query Window", 0, null);

      }
    }

    /// <summary>
    /// Tells the user that the object of the given node no longer exists and marks the stale node.
    /// We call this method if we encounter an ObjectNotFound exception while refreshing the node
    /// or retrieving the code object
    /// </summary>
    /// <param name="itemId"></param>
    protected void HandleObjectNotFound(int itemId, params object[] parameters)
    {
      Microsoft.VisualStudio.Data.DataViewHierarchyAccessor ha = DataViewHierarchyAccessor;
      string typeName = ha.GetObjectType(itemId);
      object[] objIds = ha.GetObjectIdentifier(itemId);
      string location;
      int objIdsLen = objIds.Length;
      // The location is built from the node's identifier parts. With no parts it is the type name,
      // with one part it is that part, and with more it is the last two parts joined by a dot; for
      // example {Dev, HR, EMP} gives HR.EMP.
      switch (objIdsLen)
      {
        case 0: location = typeName; break;
        case 1: location = objIds[0].ToString(); break;
        default:
          location = string.Format("{0}.{1}", objIds[objIdsLen - 2], objIds[objIdsLen - 1]);
          break;
      }

      // The display name is type@connection, for example Table@Dev, using the connection name from
      // the persisted connection data.
      string strDisplayName = typeName + '@' + (ha.Connection.ConnectionSupport as OracleConnectionSupport).ConnectionPersistentData.ConnectionDataProperties.ConnectionName;

      // Display connections information in message box.
      DisplayObjecNotExistsMsg(strDisplayName, location);

      // Since it is a stale node, mark it in the explorer
      OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)itemId, EXPANDFLAGS.EXPF_ExpandFolder);
      // After the expand, the node gets the cut highlight and is added to the selection, which
      // marks it as stale in the tree.
      OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)itemId, EXPANDFLAGS.EXPF_AddCutHighlightItem);
      OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(ha.Hierarchy, (uint)itemId, EXPANDFLAGS.EXPF_AddSelectItem);
    }

    ///////////////////////////////////////////////////////////////////////////
    // OracleBaseCommandHandler protected static methods

    /// <summary>
    /// HierarchyAddOrRefreshNode
    /// </summary>
    /// <param name="dva"></param>
    /// <param name="itemId"></param>
    /// <param name="OracleProviderTypeCategoryName"></param>
    /// <param name="OracleProviderTypeName"></param>
    /// <param name="objName"></param>
    /// <param name="objOwnerSchemaName"></param>
    /// <param name="bIsExistingCodeObject">
    /// true   = an existing node is recreated (recompiled object)
    /// false  = an existing node is just refreshed
    /// </param>
    /// <returns></returns>
    public static bool HierarchyAddOrRefreshNode(
      Microsoft.VisualStudio.Data.DataViewHierarchyAccessor dva,
      int itemId,
      string OracleProviderTypeCategoryName,
      string OracleProviderTypeName,
      string objName,
      string objOwnerSchemaName,
      bool bIsExistingCodeObject,
      // next params are filled in here, so they can be used by
      // SetItemConfigurationOrigin(..) call by outside code.
      out string parentCollNodePath,
      out string nodePath)
    {

      parentCollNodePath = String.Empty;
      nodePath = String.Empty;
      string sView = dva.SelectedDataView;
      // conn_id is used as the connection node id. It serves both for selecting the connection and
      // as the root for the child searches below.
      int conn_id = -2;
      int schema_id = -1;
      int parent_id = -1;
      // An empty SelectedDataView is retried once after the connection node is selected. A view
      // that is still unset makes the method return false.
      if (sView == null || sView.Length == 0)
      {
        // Selected dataview can be null, void or unknown
        // Select the connection node and retrieve it again
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(dva.Hierarchy, (uint)conn_id, EXPANDFLAGS.EXPF_SelectItem);
      }

      sView = dva.SelectedDataView;
      if (sView == null || sView.Length == 0)
      {
        // the view is not initialized for some reason
        return false;
      }
      int nSchemasCollId;
      // In SchemasView, itemId becomes the parent when the object is a Schema, Role or
      // AWRSnapshot, or when its owner matches the node's owner schema. Otherwise the owner's node
      // is searched for under the Schemas collection, and a missing collection or owner returns
      // false.
      if (sView.CompareTo("SchemasView") == 0)
      {
        // By Schema view
        if (itemId != -1)
        {
          if (OracleProviderTypeName.Equals("Schema") ||
              OracleProviderTypeName.Equals("Role") ||
              OracleProviderTypeName.Equals("AWRSnapshot") ||
              objOwnerSchemaName.CompareTo(OracleEventCommandHandler.GetOwnerSchemaName(dva, itemId)) == 0)
          {
            // Node itemId is in same schema as created or last version of object
            parent_id = itemId;
          }
        }
        if (parent_id == -1)
        {
          // node not found, so search hierarchy
          nSchemasCollId = OracleEventCommandHandler.FindChildType(dva, conn_id, "Schemas");
          if (nSchemasCollId == -1)
          {
            return false;
          }

          schema_id = OracleEventCommandHandler.FindChild(dva, nSchemasCollId, new object[] { objOwnerSchemaName });
          if (schema_id == -1)
          {
            return false;
          }
        }
      }
      else if (sView.CompareTo("ObjectsView") == 0)
      {
        // By Type view
        schema_id = conn_id;
        // In ObjectsView the connection node takes the schema role, and itemId becomes the parent
        // without checks. An itemId of -1 leads to the category search below.
        parent_id = itemId;
      }
      else
      {
        // Neither By Type nor by Schema => We don't process it
        return false;
      }

      // From here on, an early false return leaves both out values null rather than the empty
      // strings set at the start.
      parentCollNodePath = null;
      int childID = -1;
      nodePath = null;

      // When no parent was fixed, the category node named OracleProviderTypeCategoryName is looked
      // up under schema_id. That is the connection in ObjectsView and the owner's schema node in
      // SchemasView.
      if (parent_id == -1)
      {
        // Already found above?
        parent_id = OracleEventCommandHandler.FindChildType(dva, schema_id, OracleProviderTypeCategoryName);
      }


      if (parent_id == -1)
      {
        return false;
      }

      // Build Node Path for Code Object
      parentCollNodePath = OracleEventCommandHandler.GetNodePath(dva, parent_id);


      // The node path is the parent path, a slash, and an object id. For Schema, User, Role and
      // AWRSnapshot the id is built from the name alone; for other types it comes from
      // OwnerNameBuildObjectId with the owner and the name.
      StringBuilder strNewNodePath = new StringBuilder(256);
      strNewNodePath.Append(parentCollNodePath);
      strNewNodePath.Append('/');
      if (OracleProviderTypeName.Equals("Schema") ||
          OracleProviderTypeName.Equals("User") ||
          OracleProviderTypeName.Equals("Role") ||
          OracleProviderTypeName.Equals("AWRSnapshot"))
      {
        strNewNodePath.Append(OracleEventCommandHandler.NameBuildObjectId(
                              OracleProviderTypeName, new object[] { objName }));
      }
      else
      {
        strNewNodePath.Append(OracleEventCommandHandler.OwnerNameBuildObjectId(
                              OracleProviderTypeName, objOwnerSchemaName, objName));
      }
      nodePath = strNewNodePath.ToString();

      // Add the object to the object collection. Handles new object and refresh.
      if (nodePath == null || nodePath.Length == 0)
      {
        return false;
      }

      // The path is resolved with the server refresh flag off, and -1 means no node has it yet. An
      // existing node is re-created for a recompiled code object or simply refreshed otherwise; a
      // missing node is created and given the path.
      childID = HierarchyGetItemIdFromNodePath(dva, nodePath, false);
      if (childID != -1)
      {
        // object exists in the explorer
        if (bIsExistingCodeObject)
        {
          // node path already exists, so we need to create new node
          // with same name (recompiled object)
          HierarchyCompileNodeRefresh(dva, ref childID, false);
        }
        else
        {
          // node path already exists, just refresh node
          HierarchyRefreshNode(dva, childID, false);
        }
      }
      else
      {
        // object doesn't exist in the explorer, create new node
        childID = dva.CreateObjectNode();
        // Set node path
        HierarchySetNodePath(dva, childID, nodePath, false);
      }

      // Select collection node holding new changed object
      OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(dva.Hierarchy, (uint)parent_id,
          EXPANDFLAGS.EXPF_SelectItem);

      // Expand new object encase the object browser is not listening to the events
      OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(dva.Hierarchy, (uint)childID,
          EXPANDFLAGS.EXPF_ExpandFolder);

      // The parent collection node has been selected and the child expanded. Both out values are
      // set for the caller.
      return true;
    }

    /// <summary>
    /// Gets the command handler based on type name passed.
    /// </summary>
    /// <param name="typeName">Type name of the node</param>
    /// <returns>Oracle command handler</returns>
    protected static OracleBaseCommandHandler GetTypeSpecificCommandHandler(string typeName)
    {
      OracleBaseCommandHandler cmdHandler = null;
      try
      {
        // An unknown type name makes the indexer throw KeyNotFoundException. That exception, and
        // any exception from a handler constructor, is swallowed, so the caller receives null.
        cmdHandler = s_vCommandHandlerDictionary[typeName]();
      }
      catch
      {
      }

      return cmdHandler;
    }

    /// <summary>
    /// Refreshes a particular node in the server explorer by calling the Omo 
    /// object refresh method.
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="args">Event arguments</param>
    protected virtual bool OnRefreshNode(object sender, OracleVSGCmdExecArgs args)
    {
      const string functionName = "OracleBaseCommandHandler.OnRefreshNode";
      bool bStatus = true;

      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, functionName, "Begin refreshing node in Server Explorer", 0, null);
      OracleConnectionSupport oracleServices = (DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport);
      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      int itemId = cmdArgs.m_vItemID;
      Microsoft.VisualStudio.Data.DataViewHierarchyAccessor ha = DataViewHierarchyAccessor;
      try
      {
        OracleProviderUtilities.DisplayStatementTracing(oracleServices.UILConnection.Name);

        string objectName = ha.GetObjectProperty(itemId, "Name") as string;
        string schemaName = ha.GetObjectProperty(itemId, "Owner") as string;

        string objTypename = ha.GetObjectType(itemId);

        // The node type name is mapped to an OracleProviderTypes value, which chooses the Omo
        // lookup. Types with no lookup case (columns, indexes, constraints, parameters, package
        // methods, XML schemas, Java classes, assemblies and the default) leave omoObj null and
        // are then reported as not found.
        OracleProviderTypes oracleType = OracleProviderTypeNames.GetProviderObjectType(objTypename);

        OracleUILConnCtx uilConn = oracleServices.GetOracleUILConnectionCtx(schemaName);
        Oracle.Management.Omo.OmoObject omoObj = null;
        switch (oracleType)
        {
          case OracleProviderTypes.TableType:
            omoObj = uilConn.GetTable(objectName, schemaName);
            break;
          case OracleProviderTypes.TableTriggerType:
            {
              // Do a forced refresh of the table so that the trigger can be found
              string tableName = ha.GetObjectProperty(itemId, "Table") as string;
              Oracle.Management.Omo.TableBase table = uilConn.GetTable(tableName, schemaName);
              // Make sure the table still exists
              if (table == null || table.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
              {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, string.Format("Error - Cannot refresh table object: {0}.{1}. Table object does not exist in database", schemaName, tableName), 0, null);
                // Walks upward from the trigger by reading property -1000 as the next node id,
                // until it reaches a Table node or -1. The stale mark then lands on the table node
                // instead of the trigger; view triggers are handled the same way.
                int nTableNodeId = (int)ha.GetProperty(itemId, -1000);
                while (nTableNodeId != -1 && ha.GetObjectType(nTableNodeId) != "Table")
                {
                  nTableNodeId = (int)ha.GetProperty(nTableNodeId, -1000);
                }
                if (nTableNodeId != -1)
                {
                  HandleObjectNotFound(nTableNodeId);
                }
                return false;
              }
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, string.Format("Refreshing table object: {0}.{1}", schemaName, tableName), 0, null);

              if (!table.IsInitialized)
              {
                table.Initialize();
              }

              // The table is initialized first if needed. Its triggers are then indexed by the
              // trigger name wrapped in double quotes.
              omoObj = table.Triggers[string.Format("\"{0}\"", objectName)];
            }
            break;
          case OracleProviderTypes.ViewType:
            omoObj = uilConn.GetView(objectName, schemaName);
            break;
          case OracleProviderTypes.ViewTriggerType:
            {
              // Do a forced refresh of the view so that the trigger can be found
              string viewName = ha.GetObjectProperty(itemId, "View") as string;
              Oracle.Management.Omo.ViewBase view = uilConn.GetView(viewName, schemaName);
              // Make sure the view still exists
              if (view == null || view.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
              {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, string.Format("Error - Cannot refresh table object: {0}.{1}. Table object does not exist in database", schemaName, viewName), 0, null);
                int nViewNodeId = (int)ha.GetProperty(itemId, -1000);
                while (nViewNodeId != -1 && ha.GetObjectType(nViewNodeId) != "View")
                {
                  nViewNodeId = (int)ha.GetProperty(nViewNodeId, -1000);
                }
                if (nViewNodeId != -1)
                {
                  HandleObjectNotFound(nViewNodeId);
                }
                return false;
              }

              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, functionName, string.Format("Refreshing view object: {0}.{1}", schemaName, viewName), 0, null);

              if (!view.IsInitialized)
              {
                view.Initialize();
              }

              omoObj = view.Triggers[string.Format("\"{0}\"", objectName)];
            }
            break;
          case OracleProviderTypes.ProcedureType:
            omoObj = uilConn.GetStoredProcedure(objectName, schemaName);
            break;
          case OracleProviderTypes.FunctionType:
            omoObj = uilConn.GetFunction(objectName, schemaName);
            break;
          case OracleProviderTypes.PackageType:
            omoObj = uilConn.GetPackage(objectName, schemaName);
            break;
          case OracleProviderTypes.PackageBodyType:
            omoObj = uilConn.GetPackageBody(objectName, schemaName);
            break;
          case OracleProviderTypes.SequenceType:
            omoObj = uilConn.GetSequence(objectName, schemaName);
            break;
          case OracleProviderTypes.SynonymType:
            omoObj = uilConn.GetSynonym(objectName, schemaName);
            break;
          case OracleProviderTypes.QueueTableType:
            omoObj = uilConn.GetQueueTable(objectName, schemaName);
            break;
          case OracleProviderTypes.QueueType:
            omoObj = uilConn.GetQueue(objectName, schemaName);
            break;
          case OracleProviderTypes.SchemaType:
          case OracleProviderTypes.UserType:
            // The object name is converted to its database representation before it is used as the
            // key into the users collection; roles are handled the same way.
            omoObj = uilConn.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objectName)];
            break;
          case OracleProviderTypes.RoleType:
            omoObj = uilConn.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objectName)];
            break;
          case OracleProviderTypes.UserDataTypeType:
            // A user data type is looked up as an object type first, and as a collection type if
            // that returns null.
            omoObj = uilConn.GetObjectType(objectName, schemaName);
            if (omoObj == null)
            {
              omoObj = uilConn.GetCollectionType(objectName, schemaName);
            }
            break;
          case OracleProviderTypes.UDTTypeBodyType:
            omoObj = uilConn.GetObjectTypeBody(objectName, schemaName);
            break;
          case OracleProviderTypes.TableColumnType:
          case OracleProviderTypes.ViewColumnType:
          case OracleProviderTypes.TableIndexType:
          case OracleProviderTypes.TableConstraintType:
          case OracleProviderTypes.TableIndexColumnType:
          case OracleProviderTypes.TableConstraintColumnType:
          case OracleProviderTypes.ProgramParameterType:
          case OracleProviderTypes.PackageMethodType:
          case OracleProviderTypes.PackageProgramParameterType:
          case OracleProviderTypes.XMLSchemaType:
          case OracleProviderTypes.JavaClassType:
          case OracleProviderTypes.AssemblyType:
          default:
            break;
        }

        // A missing object, or one in the NotInDatabase state, marks the node stale through
        // HandleObjectNotFound and makes the method return false.
        if (omoObj == null || omoObj.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, functionName, string.Format("Error - Cannot refresh {0} omo object: {1}.{2}. Object does not exist in database", objTypename, schemaName, objectName), 0, null);
          HandleObjectNotFound(itemId);
          return false;
        }

        // The Omo object is initialized if needed and refreshed from the database. Only then is
        // the explorer node refreshed, with the server refresh flag off.
        if (!omoObj.IsInitialized)
        {
          omoObj.Initialize();
        }
        omoObj.Refresh();

        // Update the server explorer by refreshing the node
        OracleBaseCommandHandler.HierarchyRefreshNode(ha, itemId, false);
      }
      catch
      {
        bStatus = false; 
        throw;
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, functionName, "End refreshing node in Server Explorer", 0, null);

      }
      // True is returned only after the Omo object and the explorer node were both refreshed;
      // failures either return false earlier or propagate as exceptions.
      return bStatus;
    }

    /// <summary>
    /// Creates a type specific command handler.
    /// </summary>
    private delegate OracleBaseCommandHandler OracleBaseCommandHandlerBuilderDelegate();
  }
}
