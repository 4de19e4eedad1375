using EnvDTE;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Command handler for commands on a table trigger
  /// </summary>
  internal class OracleProviderTableTriggerCommandHandler : OracleProviderBaseCommandHandler
  {
    /// <summary>
    /// Singleton instance accessor
    /// </summary>        
    public static OracleProviderTableTriggerCommandHandler Instance
    {
      get
      {
        // The instance is created by a static field initializer, so every caller shares one
        // handler and its command dictionary.
        return m_vInstance;
      }
    }

    /// <summary>
    /// Protected default Ctor.
    /// </summary>
    protected OracleProviderTableTriggerCommandHandler()
    {
    }

    /// <summary>
     /// Initializes the contextual menu tables and the CommandBuilderDelegate.
     /// </summary>
    public override void Initialize()
    {
      // Initialize replaces the dictionary rather than adding to it, so calling it twice leaves
      // one entry per command instead of throwing on duplicate keys.
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

      // Add the builder entry for the Edit command
      m_vCommandBuilderDictionary.Add(
        new CommandID(
          OracleRESSat.guidCmdSet,
          (int)OracleRESSat.cmdidEdit),
        (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnEditTrigger);
        }
      );

      // Add the builder entry for the Compile command
      m_vCommandBuilderDictionary.Add(
        new CommandID(
          OracleRESSat.guidCmdSet,
          (int)OracleRESSat.cmdidCompile),
        (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCompile);
        }
      );

      // Add the builder entry for the CompileDebug command
      m_vCommandBuilderDictionary.Add(
        new CommandID(
          OracleRESSat.guidCmdSet,
          (int)OracleRESSat.cmdidCompileDebug),
        new OracleProviderViewCommandVersionBuilder(
          (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
          {
            // This builder is wrapped in a version builder given "9.2.0.0.0", so the debug-compile
            // command is built through that gate while Edit and Compile are built directly.
            return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCompileDebug);
          }, "9.2.0.0.0", null).CreateViewMenuCommand
      );
    }

    private void OnEditTrigger(OracleProviderViewMenuCommand command)
    {
      string strMethodName = "OracleProviderTableTriggerCommandHandler.OnEditTrigger";

      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching PL/SQL editor for Trigger object", 0, null);

        // Retrieve the Data Explorer connection object
        IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;

        // Retrieve the data connection support
        OracleProviderConnectionSupport dataConnectionSupport;
        dataConnectionSupport = ((System.IServiceProvider)dataExplorerConn.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        // Display SQL and DML statements in Event Log window
        OracleProviderUtilities.DisplayStatementTracing(dataConnectionSupport.UILConnection.Name);

        // Retrieve the data explorer selected node
        IVsDataExplorerNode selectedNode = dataExplorerConn.FindNode(command.ItemId);

        // Retrieve the data explorer connection identifier object
        IVsDataObjectIdentifier selectedNodeIdentifier = selectedNode.Object.Identifier;

        // Retrieve identifier variables to take advantage of strongly typed DataObjectionIdentifier
        string strSchemaName = selectedNodeIdentifier[1] as string;
        // Identifier slot 0 is passed as the connection-context key and slot 1 as the schema, and
        // the same two values are passed to GetTable below, so the order of the slots matters.
        string userSID = selectedNodeIdentifier[0] as string;
        // Slot 2 holds the trigger name without quotes; it is wrapped in double quotes before the
        // lookup in the Triggers collection.
        string strTriggerName = selectedNodeIdentifier[2] as string;

        // Retrieve the identifier object for the parent Table node
        IVsDataObjectIdentifier selectedNodeParentIdentifier = selectedNode.Parent.Parent.Object.Identifier;

        // Retrieve the identifier object for the seleced node
        IVsDataObjectIdentifier selectedNodeObjectIdentifier = selectedNode.Object.Identifier;

        // Retrieve the type name of the parent Table node
        string strParentTableNodeTypeName = selectedNode.Parent.Parent.Object.Type.Name;

        // Retrieve the type name of the selected node
        string strTypeName = selectedNode.Object.Type.Name;

        // Refresh the parent node first in case someone else deletes the parent node before we refresh
        selectedNode.Parent.Parent.Refresh(true);

        // Retrieve the OracleUIL Connection ctx from name
        OracleUILConnCtx connCtx = dataConnectionSupport.GetOracleUILConnectionCtx(userSID);

        // Retrieve the table using the <owner, tablename>
        TableViewBase table = connCtx.GetTable(strSchemaName, userSID);

        // A missing or unavailable table is reported against the table node two levels up, not
        // against the trigger node, so the stale part of the tree is what gets handled.
        if (table == null || table.State == ObjectState.NotInDatabase)
        {
          HandleObjectNotFound(command.ViewHierarchy, selectedNodeParentIdentifier, strParentTableNodeTypeName);
          return;
        }

        // Initialize
        if (!table.IsInitialized)
          table.Initialize();

        // Retrieve the trigger object
        TriggerBase trigger = table.Triggers[@"""" + strTriggerName + @""""];

        // Past this check the trigger exists, so a failure from here on is treated as an editor or
        // database error rather than a missing object.
        if (trigger == null || trigger.State == ObjectState.NotInDatabase)
        {
          HandleObjectNotFound(command.ViewHierarchy, selectedNodeObjectIdentifier, strTypeName);
          return;
        }

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName, string.Format("Launching Table designer for existing trigger object: {0}.{1}", userSID, strTriggerName), 0, null);

        // Cache the parentNodeFullName and selectedNodeFullName before launching PL/SQL Editor in case Data Explorer node removed
        string parentNodeFullName = selectedNode.Parent.FullName;             
        // Both full names are read before the editor opens, because the explorer node may be
        // removed while the document is open and could not be read later.
        string selectedNodeFullName = selectedNode.FullName;

        // The refresh handler holds node names rather than the node, so it can find the node again
        // after the tree has been rebuilt.
        OracleProviderRefreshObjectEventCommandHandler refreshEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(
        dataExplorerConn, parentNodeFullName, selectedNodeFullName);

        // Launch the doc window
        OracleUILMethodDoc omoMethodDoc = OracleUILMethodDoc.LaunchDocWindow(
            trigger, connCtx, null, false, false, refreshEventCommandHandler);

        // A null document means no window was opened, so no save or compile handlers are attached.
        if (omoMethodDoc != null)
        {
          // Attach to onSaveObject
          OracleProviderSaveObjectEventCommandHandler saveEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(
            dataExplorerConn, parentNodeFullName, selectedNodeFullName);
          // The save handler is attached under the CompileCommand id, the same id the compile
          // handler uses below.
          saveEventCommandHandler.AttachEventHandler(omoMethodDoc, (int)OracleRESSat.cmdidCompile);

          // Attach to onCompileObject
          OracleProviderCompileObjectEventCommandHandler compileEventCommandHandler = new OracleProviderCompileObjectEventCommandHandler(
            dataExplorerConn, parentNodeFullName, selectedNodeFullName);
          compileEventCommandHandler.AttachEventHandler(omoMethodDoc, (int)OracleRESSat.cmdidCompile);
        }
      }
      catch (OmoException omoex)
      {
        OracleSVCDbg.WriteLine(omoex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "OMO Exception when launching PL/SQL editor for trigger object", 0, omoex);
        // Only deleted or nonexistent object errors update the tree; other OMO errors are logged
        // and then dropped.
        if (OracleOmoErrors.OBJECT_DELETED == omoex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoex.ErrorCode))
        {
          // This overload is given the item id, because the failure may come before the
          // identifiers and type names used above have been read.
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching PL/SQL editor for trigger object", 0, ex);
      }
      finally
      {
        // The exit entry is written on every path, including the early returns for a missing table
        // or trigger.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching PL/SQL editor for trigger object", 0, null);
      }
    }

    private void OnCompile(OracleProviderViewMenuCommand command)
    {
      string strMethodName = "OracleProviderTableTriggerCommandHandler.OnCompile";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile Trigger object", 0, null);
      // Compile and debug compile share CompileNode and differ only in the compile type passed.
      CompileNode(command, OracleVSPLSCompileType.Compile);
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile Trigger object", 0, null);
    }

    private void OnCompileDebug(OracleProviderViewMenuCommand command)
    {
      string strMethodName = "OracleProviderTableTriggerCommandHandler.OnCompileDebug";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile debug Trigger object", 0, null);
      CompileNode(command, OracleVSPLSCompileType.CompileDebug);
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile debug Trigger object", 0, null);
    }

    /// <summary>
    /// Looks up the table and trigger in the same way as OnEditTrigger, compiles the trigger, and
    /// refreshes the node only when the compile succeeds. A failed compile leaves the tree as it
    /// is.
    /// </summary>
    private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
    {
      string strMethodName = "OracleProviderTableTriggerCommandHandler.CompileNode";

      try
      {
        // Retrieve the Data Explorer connection object
        IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;

        // Retrieve the data connection support
        OracleProviderConnectionSupport dataConnectionSupport;
        // The cast result is not checked, so a connection whose support object is not
        // OracleProviderConnectionSupport fails at the next line and ends in the general catch.
        dataConnectionSupport = ((System.IServiceProvider)dataExplorerConn.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        // Display SQL and DML statements in Event Log window
        OracleProviderUtilities.DisplayStatementTracing(dataConnectionSupport.UILConnection.Name);

        // Retrieve the data explorer selected node
        IVsDataExplorerNode selectedNode = dataExplorerConn.FindNode(command.ItemId);

        // Retrieve the data explorer connection identifier object
        IVsDataObjectIdentifier selectedNodeIdentifier = selectedNode.Object.Identifier;

        // Retrieve identifier variables to take advantage of strongly typed DataObjectionIdentifier
        string strSchemaName = selectedNodeIdentifier[1] as string;
        string userSID = selectedNodeIdentifier[0] as string;
        string strTriggerName = selectedNodeIdentifier[2] as string;

        // Retrieve the identifier object for the parent Table node
        IVsDataObjectIdentifier selectedNodeParentIdentifier = selectedNode.Parent.Parent.Object.Identifier;

        // Retrieve the identifier object for the seleced node
        IVsDataObjectIdentifier selectedNodeObjectIdentifier = selectedNode.Object.Identifier;

        // Retrieve the type name of the parent Table node
        string strParentTableNodeTypeName = selectedNode.Parent.Parent.Object.Type.Name;

        // Retrieve the type name of the selected node
        string strTypeName = selectedNode.Object.Type.Name;

        // Refresh the parent node first in case someone else deletes the parent node before we refresh
        selectedNode.Parent.Parent.Refresh(true);

        // Retrieve the OracleUIL Connection ctx from name
        OracleUILConnCtx connCtx = dataConnectionSupport.GetOracleUILConnectionCtx(userSID);

        // Retrieve the table using the <owner, tablename>
        TableViewBase table = connCtx.GetTable(strSchemaName, userSID);

        // When the table is gone, the parent table node is handled and nothing is compiled.
        if (table == null || table.State == ObjectState.NotInDatabase)
        {
          HandleObjectNotFound(command.ViewHierarchy, selectedNodeParentIdentifier, strParentTableNodeTypeName);
          return;
        }

        // Initialize
        if (!table.IsInitialized)
          table.Initialize();

        // Retrieve the trigger object
        TriggerBase trigger = table.Triggers[@"""" + strTriggerName + @""""];
        if (trigger == null || trigger.State == ObjectState.NotInDatabase)
        {
          HandleObjectNotFound(command.ViewHierarchy, selectedNodeObjectIdentifier, strTypeName);
          return;
        }

        // Ensure the trigger is initialized
        if (!trigger.IsInitialized)
          trigger.Initialize();

        // The trigger is initialized first so that it has been loaded before CompileNode receives
        // it.
        if (OracleUILMethodDoc.CompileNode(connCtx, trigger, compileType, null))
        {
          // Refresh the node since it has been succesfully compiled
          selectedNode.Refresh();
        }
      }
      catch (OmoException omoex)
      {
        OracleSVCDbg.WriteLine(omoex);
        // The log text assumes a missing trigger, but this catch gets every OmoException; the
        // ErrorCode check below decides whether the tree is updated.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Trigger object no longer exists in the database", 0, omoex);
        if (OracleOmoErrors.OBJECT_DELETED == omoex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoex.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when compiling trigger object", 0, ex);
      }
    }


    /// <summary>
    /// Private member for singelton support.
    /// Stores the singleton instance
    /// </summary>
    private static OracleProviderTableTriggerCommandHandler m_vInstance = new OracleProviderTableTriggerCommandHandler();
  }
}
