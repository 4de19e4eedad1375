/*
 * Handles the data explorer menu commands for an Oracle package body node: open in the PL/SQL
 * editor, compile, and compile debug. Initialize fills the inherited m_vCommandBuilderDictionary,
 * mapping each CommandID to a delegate that wraps one of the private handlers in an
 * OracleProviderViewMenuCommand. Every handler follows the same path. It resolves the explorer
 * connection and its OracleProviderConnectionSupport, finds the node by item id, and splits its
 * identifier into schema and name. It then loads the package body through a per-schema
 * OracleUILConnCtx before acting. A body that is missing or deleted is passed to
 * HandleObjectNotFound, and all other failures are logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;
using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;
using VSConstants = Microsoft.VisualStudio.VSConstants;
using VsMenus = Microsoft.VisualStudio.Shell.VsMenus;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Core;
using Oracle.Management.Omo;
using OracleOmoObject = Oracle.Management.Omo.OmoObject;
using OracleOmoPackageBody = Oracle.Management.Omo.PackageBody;
using OracleOMOException = Oracle.Management.Omo.OmoException;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Holds no per-command state, so one shared instance serves every package body node; each
  /// invocation receives its node through the command argument.
  /// </summary>
  internal class OracleProviderPackageBodyCommandHandler : OracleProviderBaseCommandHandler
  {
    #region Singleton instance

    /// <summary>
    /// Always returns the same instance, built when the type is first initialized.
    /// </summary>
    public static OracleProviderPackageBodyCommandHandler Instance
    {
      get { return m_vInstance; }
    }

    /// <summary>
    /// Created eagerly in the static initializer, so Instance is never null.
    /// </summary>
    private static OracleProviderPackageBodyCommandHandler m_vInstance = new OracleProviderPackageBodyCommandHandler();

    /// <summary>
    /// Protected so that outside code goes through Instance; only derived classes can create
    /// further instances.
    /// </summary>
    protected OracleProviderPackageBodyCommandHandler()
    {
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Initializes command handler for package body
    /// </summary>
    public override void Initialize()
    {
      // Build a set of commands that this command handler will handle together
      // with a delegate to build dynamic menu command for each command
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

      // construct delegate to create command for command: edit package body
      OracleProviderViewMenuCommandBuilderDelegate executeCmdBuilderDelegate =
        new OracleProviderViewMenuCommandBuilderDelegate((int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnEditPackageBody);
        });
      // Each key is a CommandID in the OracleRESSat.guidCmdSet group; the numeric part chooses
      // which handler the builder delegate attaches to the menu command for a node.
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 40),
        executeCmdBuilderDelegate);

      OracleProviderViewMenuCommandBuilderDelegate compileCmdBuilderDelegate =
      new OracleProviderViewMenuCommandBuilderDelegate((int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
      {
        return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCompile);
      });
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35),
        compileCmdBuilderDelegate);

      // construct delegate to create command for command: compile debug (database version dependent)
      OracleProviderViewMenuCommandBuilderDelegate compileDebugCmdBuilderDelegate =
      new OracleProviderViewMenuCommandBuilderDelegate((int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
      {
        return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCompileDebug);
      });
      // The compile-debug delegate is not registered directly. It is wrapped in a version builder
      // given "9.2.0.0.0" and null, and the builder's CreateViewMenuCommand is what gets
      // registered, so that builder decides how the command is produced.
      OracleProviderViewCommandVersionBuilder compileDebugVersionBuilder =
        new OracleProviderViewCommandVersionBuilder(compileDebugCmdBuilderDelegate, "9.2.0.0.0", null);
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61),
        new OracleProviderViewMenuCommandBuilderDelegate(compileDebugVersionBuilder.CreateViewMenuCommand));
    }

    /// <summary>
    /// Event handler for Edit Package Body
    /// </summary>
    private void OnEditPackageBody(OracleProviderViewMenuCommand command)
    {
      const string strMethodName = "OraclePackageBodyCommandHandler.OnEditPackageBody";

      try
      {
        // Log the function entry to VS Log file
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName,
          "Begin launching PL/SQL editor with package body", 0,
          null);

        // The connection support is obtained through the connection's IServiceProvider and cast
        // with as; its UILConnection and per-schema contexts drive every later step.
        IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport connectionSupport
        = ((IServiceProvider)explorerConnection.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        // Refresh Statement Tracing Window
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        IVsDataExplorerNode node = explorerConnection.FindNode(command.ItemId);

        // The identifier is read by position: part 0 is used as the schema and part 1 as the
        // object name in every lookup below.
        IVsDataObjectIdentifier objectIdentifier = node.Object.Identifier;

        String objectName = objectIdentifier[1] as string;
        String schemaName = objectIdentifier[0] as string;
        // The context is fetched for the node's own schema, so the body is loaded through that
        // schema's context rather than a single shared one.
        OracleUILConnCtx uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(schemaName);
        OracleOmoPackageBody pkgBody = uilConnCtx.GetPackageBody(objectName, schemaName);

        // A null result and State None are both treated as absent. The error is logged,
        // HandleObjectNotFound receives the command's item id, and the method returns early; the
        // finally block still writes the exit log entry.
        if ((pkgBody == null) || pkgBody.State == ObjectState.None)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName,
          String.Format("Error - Cannot edit package body for package: {0}.{1}. Package body object does not exist in the database", schemaName, objectName),
          0, null);
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
          return;
        }

        // The object is initialized only on first use, so it is fully loaded before the editor
        // receives it; an object that is already initialized is not reloaded.
        if (!pkgBody.IsInitialized)
        {
          pkgBody.Initialize();
        }

        // The full names of the parent and the node are captured before launching, so the refresh,
        // save and compile callbacks can locate these explorer nodes again later.
        String bodyObjectParentFullName = node.Parent.FullName;
        String bodyObjectFullName = node.FullName;
        // Callback event handler to refresh node
        OracleProviderRefreshObjectEventCommandHandler refreshHandler = new OracleProviderRefreshObjectEventCommandHandler(explorerConnection,
          bodyObjectParentFullName, bodyObjectFullName);
        // The refresh handler is passed into the launch call itself. Save and compile handlers are
        // attached only when a document window comes back, so a null result leaves the editor
        // without them.
        OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(
          (OracleOmoObject)pkgBody, uilConnCtx, null, false, false, refreshHandler);
        if (doc != null)
        {
          // Callback event handler to refresh node
          OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(explorerConnection,
               bodyObjectParentFullName, bodyObjectFullName);
          // The save and compile handlers receive the same document and the same constant, and
          // both are keyed to the same parent and node names.
          saveHandler.AttachEventHandler(doc, 42);

          OracleProviderCompileObjectEventCommandHandler compileHandler = new OracleProviderCompileObjectEventCommandHandler(explorerConnection,
               bodyObjectParentFullName, bodyObjectFullName);
          compileHandler.AttachEventHandler(doc, 42);
        }
      }
      catch (OracleOMOException omoException)
      {
        OracleSVCDbg.WriteLine(omoException);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
        String.Format("Package body object no longer exists in the database"),
        0, omoException);

        // Only OBJECT_DELETED removes the node here. Any other OMO error code is logged and the
        // node is left as it is.
        if (OracleOmoErrors.OBJECT_DELETED == omoException.ErrorCode)
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
        catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
        "Exception when launching PL/SQL editor with package body",
        0, e);
      }
      finally
      {
        // Log the function exit to VS Log file
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName,
          "End launching PL/SQL editor with package body", 0,
          null);
      }
    }

    /// <summary>
    /// Writes entry and exit log entries around the shared CompileNode routine with the normal
    /// compile type. CompileNode catches its own exceptions, so the exit entry is still written
    /// after a failure.
    /// </summary>
    private void OnCompile(OracleProviderViewMenuCommand command)
    {
      const string strMethodName = "OracleProviderPackageBodyCommandHandler.OnCompile";

      // Log the function entry to VS Log file
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile package Body object",
        0, null);

      // Compile node with given compileType
      CompileNode(command, OracleVSPLSCompileType.Compile);

      // Log the function exit to VS Log file
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile package body object",
        0, null);
    }

    /// <summary>
    /// Same as OnCompile except that it passes CompileDebug. It is reached only through the version
    /// builder registered in Initialize.
    /// </summary>
    private void OnCompileDebug(OracleProviderViewMenuCommand command)
    {
      const string strMethodName = "OracleProviderPackageBodyCommandHandler.OnCompileDebug";

      // Log the function entry to VS Log file
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile debug package body object",
        0, null);

      // Compile node with given compileType
      CompileNode(command, OracleVSPLSCompileType.CompileDebug);

      // Log the function exit to VS Log file
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile debug package Body object",
        0, null);
    }

    /// <summary>
    /// Shared by both compile commands. It repeats the lookup and existence check of
    /// OnEditPackageBody, then hands the loaded body to OracleUILMethodDoc.CompileNode with the
    /// requested compile type.
    /// </summary>
    private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
    {
      const string strMethodName = "OraclePackageBodyCommandHandler.CompileNode";
      try
      {
        IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport connectionSupport
          = ((IServiceProvider)explorerConnection.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        // Refresh Statement Tracing Window
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
        IVsDataExplorerNode node = explorerConnection.FindNode(command.ItemId);

        IVsDataObjectIdentifier objectIdentifier = node.Object.Identifier;

        String objectName = objectIdentifier[1] as string;
        String schemaName = objectIdentifier[0] as string;
        OracleUILConnCtx uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(schemaName);
        OracleOmoPackageBody pkgBody = uilConnCtx.GetPackageBody(objectName, schemaName);

        // A missing body is reported through HandleObjectNotFound and the compile is skipped.
        if ((pkgBody == null) || pkgBody.State == ObjectState.None)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName,
            String.Format("Error - Cannot compile package body: {0}.{1}. Package body object does not exist in the database", schemaName, objectName),
            0, null);
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
          return;
        }

        if (!pkgBody.IsInitialized)
        {
          pkgBody.Initialize();
        }

        // The explorer is updated only when CompileNode returns true. The parent is refreshed so
        // its child list is reloaded, and the node is then selected again.
        if (OracleUILMethodDoc.CompileNode(uilConnCtx, pkgBody, compileType, null))
        {
          node.Parent.Refresh();
          node.Select();
        }
      }
      catch (OracleOMOException omoException)
      {
        OracleSVCDbg.WriteLine(omoException);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
        String.Format("Package body object no longer exists in the database"),
        0, omoException);

        // Unlike the edit path, a database error that IsObjectNotExistsError recognizes also
        // removes the node, in addition to OBJECT_DELETED.
        if (OracleOmoErrors.OBJECT_DELETED == omoException.ErrorCode ||
            OracleDatabaseErrors.IsObjectNotExistsError(omoException.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
        "Exception when Compiling package body object", 0, ex);
      }
    }

    #endregion
  }
}
