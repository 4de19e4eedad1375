/*
 * Handles the data explorer menu commands for an Oracle package node: edit specification, edit
 * body, compile, and compile debug. Initialize maps four CommandIDs to delegates that build
 * OracleProviderViewMenuCommand objects around the private handlers. Each handler finds the node
 * by item id, reads schema and name from its identifier, and loads the package through the
 * schema's OracleUILConnCtx. Editing the body works through the package object. It locates the
 * body's child node in the explorer, and when the database has no body and no child node exists,
 * it generates a fresh body from the specification. Compiling first saves an open, modified body
 * document and then compiles the package, refreshing the package node on success.
 */
using System;
using System.Collections.Generic;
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
using OracleOmoPackage = Oracle.Management.Omo.Package;
using OracleOmoPackageBody = Oracle.Management.Omo.PackageBody;
using OracleOmoSchema = Oracle.Management.Omo.Schema;
using OracleOMOException = Oracle.Management.Omo.OmoException;
using OracleOmoTypeOfDatabaseObject = Oracle.Management.Omo.TypeOfDatabaseObject;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// A stateless singleton like the package body handler; the target node always comes from the
  /// command passed to each handler.
  /// </summary>
  internal class OracleProviderPackageCommandHandler : OracleProviderBaseCommandHandler
  {
    #region Singleton instance

    /// <summary>
    /// Returns the single shared instance created by the static initializer.
    /// </summary>
    public static OracleProviderPackageCommandHandler Instance
    {
      get { return m_vInstance; }
    }

    /// <summary>
    /// Initialized eagerly, so Instance never returns null.
    /// </summary>
    private static OracleProviderPackageCommandHandler m_vInstance = new OracleProviderPackageCommandHandler();

    /// <summary>
    /// Protected, so outside code uses Instance; only subclasses can construct more instances.
    /// </summary>
    protected OracleProviderPackageCommandHandler()
    {
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Initializes command handler for package
    /// </summary>
    public override void Initialize()
    {
      // Build a set of commands that this command handler will handle together
      // with a delegate to build dynamic menu command for each command
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

      // construct delegate to create command for command: edit package specification
      OracleProviderViewMenuCommandBuilderDelegate openDropDownBuilderDelegate =
        new OracleProviderViewMenuCommandBuilderDelegate((int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnEditPackageSpecification);
        });
      // Four entries are registered, each under OracleRESSat.guidCmdSet: 52 opens the
      // specification and 40 opens the body, while 35 and 61 compile. Each builder delegate only
      // binds a handler; nothing runs until the command fires.
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 52), 
        openDropDownBuilderDelegate);
        
      // construct delegate to create command for command: edit package body
      OracleProviderViewMenuCommandBuilderDelegate executeCmdBuilderDelegate =
        new OracleProviderViewMenuCommandBuilderDelegate((int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnEditPackageBody);
        });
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
      // Compile debug goes through a version builder built with "9.2.0.0.0" and null. The
      // dictionary stores that builder's CreateViewMenuCommand, not the plain delegate.
      OracleProviderViewCommandVersionBuilder compileDebugVersionBuilder =
        new OracleProviderViewCommandVersionBuilder(compileDebugCmdBuilderDelegate, "9.2.0.0.0", null);
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61),
        new OracleProviderViewMenuCommandBuilderDelegate(compileDebugVersionBuilder.CreateViewMenuCommand));
    }

    /// <summary>
    /// Event handler for Edit Package Specification
    /// </summary>
    private void OnEditPackageSpecification(OracleProviderViewMenuCommand command)
    {
      const string strMethodName = "OraclePackageCommandHandler.OnEditPackageSpecification";

      try
      {
        // Log the function entry to VS Log file
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName,
          "Begin launching PL/SQL editor with package specification for package", 0,
          null);

        // The connection support is taken from the connection's service provider; it supplies the
        // trace window name and the per-schema connection contexts.
        IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport connectionSupport
        = ((IServiceProvider)explorerConnection.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        
        // Refresh Statement Tracing Window
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        IVsDataExplorerNode node = explorerConnection.FindNode(command.ItemId);

        // Part 0 of the identifier is used as the schema and part 1 as the package name.
        IVsDataObjectIdentifier objectIdentifier = node.Object.Identifier;

        String objectName = objectIdentifier[1] as string;
        String schemaName = objectIdentifier[0] as string;
        OracleUILConnCtx uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(schemaName);
        OracleOmoPackage pkg = uilConnCtx.GetPackage(objectName, schemaName);

        // A null package or State None means the package is absent. The error is logged,
        // HandleObjectNotFound receives the command's item id, and the method returns; the finally
        // block still logs the exit.
        if ((pkg == null) || pkg.State == ObjectState.None)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName,
          String.Format("Error - Cannot edit package specification for package: {0}.{1}. Package object does not exist in the database", schemaName, objectName),
          0, null);
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
          return;
        }

        // The package is loaded on demand only when it is not already initialized, before it is
        // opened in the editor.
        if (!pkg.IsInitialized)
        {
          pkg.Initialize();
        }

        // The parent and node full names are kept so that the refresh, save and compile callbacks
        // can find this node again later.
        String objectParentFullName = node.Parent.FullName;
        String objectFullName = node.FullName;
        // Callback event handler to refresh node
        OracleProviderRefreshObjectEventCommandHandler refreshHandler = new OracleProviderRefreshObjectEventCommandHandler(explorerConnection,
          objectParentFullName, objectFullName);
        // The specification editor is opened on the package object itself. The refresh handler is
        // passed into the launch call, while save and compile handlers are attached only when a
        // document is returned.
        OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(
          (OracleOmoObject)pkg, uilConnCtx, null, false, false, refreshHandler);

        if (doc != null)
        {
          // Callback event handler to refresh node
          OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(explorerConnection,
               objectParentFullName, objectFullName);
          // The save and compile handlers both receive the document and the same constant, which
          // differs from the constant used by the body editors below.
          saveHandler.AttachEventHandler(doc, 41);

          OracleProviderCompileObjectEventCommandHandler compileHandler = new OracleProviderCompileObjectEventCommandHandler(explorerConnection,
               objectParentFullName, objectFullName);
          compileHandler.AttachEventHandler(doc, 41);
        }
      }
      catch (OracleOMOException omoException)
      {
        OracleSVCDbg.WriteLine(omoException);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
        String.Format("Package object no longer exists in the database"),
        0, omoException);

        // Only OBJECT_DELETED removes the node; other OMO errors are only logged.
        if (OracleOmoErrors.OBJECT_DELETED == omoException.ErrorCode)
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
        catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
        "Exception when launching PL/SQL editor with package specification for package",
        0, e);
      }
      finally
      {
        // Log the function exit to VS Log file
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName,
          "End launching PL/SQL editor with package specification for package", 0,
          null);
      }
    }

    /// <summary>
    /// Event handler for Edit Package Body
    /// </summary>
    private void OnEditPackageBody(OracleProviderViewMenuCommand command)
    {
      // Opens the body of the package behind the selected node. The body object comes from the
      // package, while the body's explorer node is found separately as a child of the package
      // node, so four combinations of body and child node are handled.
      const string strMethodName = "OraclePackageCommandHandler.OnEditPackageBody";

      try
      {
        // Log the function entry to VS Log file
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName,
          "Begin launching PL/SQL editor with package body for package", 0,
          null);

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
        OracleOmoPackage pkg = uilConnCtx.GetPackage(objectName, schemaName);

        // This check covers the package only; a missing body is dealt with further below.
        if ((pkg == null) || pkg.State == ObjectState.None)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName,
          String.Format("Error - Cannot edit package body for package: {0}.{1}. Package object does not exist in the database", schemaName, objectName),
          0, null);
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
          return;
        }

        // The package must be initialized before its Body property and owner and name values are
        // read below.
        if (!pkg.IsInitialized)
        {
          pkg.Initialize();
        }

        // Body can be null when the database holds only the specification. FindChild searches the
        // package node's children for one matching owner and name, and returns -1 when none
        // matches.
        OracleOmoPackageBody pkgBody = pkg.Body;
        object[] filter = new object[] { pkg.OwnerSchemaName, pkg.Name };
        int bodyNodeItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(explorerConnection, command.ItemId, filter);

        // On - Demand. Generate body object:
        if (pkgBody == null)
        {
          // No body object exists, but the explorer still shows a body node, so the body was
          // deleted. HandleObjectNotFound receives the child's item id, so the body node is
          // handled rather than the package node.
          if (bodyNodeItemId != -1)
          {
            // If the UI already shows the Package Body node but no object found (deleted)
            // display an error message to user
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName,
              String.Format("Error - Cannot edit package body for package: {0}.{1}. Package body object does not exist in the database", schemaName, objectName),
              0, null);
            HandleObjectNotFound(command.ViewHierarchy, bodyNodeItemId);
          }
          else
          {
            // No body object and no body node exist, so a new, unsaved body is built in memory
            // under the package's parent schema. Nothing is written to the database here.
            pkgBody = new OracleOmoPackageBody(pkg.Parent as OracleOmoSchema);
            // Owner and name are wrapped in double quotes. For example, owner HR and package PKG
            // become "HR" and "PKG", so the names keep their exact case in the generated SQL.
            pkgBody.OwnerSchemaName = String.Format("\"{0}\"", pkg.OwnerSchemaName);
            pkgBody.Name = String.Format("\"{0}\"", pkg.Name);

            // The starting source is generated from the package specification as CREATE SQL, with
            // the schema name appended. RemoveCreateFromText then strips the CREATE part for a
            // package body, leaving the text the editor shows.
            pkgBody.SourceText = OracleUILHelper.RemoveCreateFromText(
              pkgBody.GetCreateSQL(pkg, OracleUILConn.AppendSchemaName), OracleOmoTypeOfDatabaseObject.PackageBody);

            // No body node exists yet, so the package node's full name is passed as the parent and
            // null as the object name. The callbacks can only refer to the package node until a
            // save adds the body.
            String objectFullName = node.FullName;
            // Callback event handler to refresh node
            OracleProviderRefreshObjectEventCommandHandler refreshHandler
              = new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, objectFullName, null);
            // The fifth argument is true here, while every other launch in these handlers passes
            // false; this is the only launch of an object that does not yet exist in the database.
            OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(
              (OracleOmoObject)pkgBody, uilConnCtx, null, false, true, refreshHandler);

            if (doc != null)
            {
              // Callback event handler to refresh node
              OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(explorerConnection,
                   objectFullName, null);
              // The handlers are attached with the same constant as in the package body handler,
              // so the new document gets the same save and compile callbacks as an existing body.
              saveHandler.AttachEventHandler(doc, 42);

              OracleProviderCompileObjectEventCommandHandler compileHandler = new OracleProviderCompileObjectEventCommandHandler(explorerConnection,
                   objectFullName, null);
              compileHandler.AttachEventHandler(doc, 42);
            }
          }
        }
        else
        {
          IVsDataExplorerNode childNode = null;
          // An existing body is loaded lazily before it is opened.
          if (!pkgBody.IsInitialized)
          {
            pkgBody.Initialize();
          }

          // The body node is fetched only when FindChild found one; otherwise childNode stays
          // null.
          if (bodyNodeItemId != -1)
          {
            childNode = explorerConnection.FindNode(bodyNodeItemId);
          }

          String objectParentFullName;
          String objectFullName;
          // When the body node is present, its parent and its own full name are used. When it is
          // not yet listed, the package node acts as the parent and the object name is null, as in
          // the generated-body case.
          if (null != childNode)
          {
            objectParentFullName = childNode.Parent.FullName;
            objectFullName = childNode.FullName;
          }
          else
          {
            objectParentFullName = node.FullName;
            objectFullName = null;
          }
          
          // Callback event handler to refresh node
          OracleProviderRefreshObjectEventCommandHandler refreshHandler = new OracleProviderRefreshObjectEventCommandHandler(explorerConnection,
            objectParentFullName, objectFullName);
          // The existing body opens with false as the fifth argument. A null document means no
          // save or compile callbacks are attached.
          OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(
            (OracleOmoObject)pkgBody, uilConnCtx, null, false, false, refreshHandler);
          if (doc != null)
          {
            // Callback event handler to refresh node
            OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(explorerConnection,
                 objectParentFullName, objectFullName);
            saveHandler.AttachEventHandler(doc, 42);

            OracleProviderCompileObjectEventCommandHandler compileHandler = new OracleProviderCompileObjectEventCommandHandler(explorerConnection,
                 objectParentFullName, objectFullName);
            compileHandler.AttachEventHandler(doc, 42);
          }
        }
      }
      catch (OracleOMOException omoException)
      {
        OracleSVCDbg.WriteLine(omoException);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
        String.Format("Package object no longer exists in the database"),
        0, omoException);

        // OBJECT_DELETED removes the package node that the command came from, even when the error
        // arose while handling the body.
        if (OracleOmoErrors.OBJECT_DELETED == omoException.ErrorCode)
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
        catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
        "Exception when launching PL/SQL editor with package body for package",
        0, e);
      }
      finally
      {
        // Log the function exit to VS Log file
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName,
          "End launching PL/SQL editor with package body for package", 0,
          null);
      }
    }

    /// <summary>
    /// Writes log entries around CompileNode with the normal compile type. CompileNode traps its
    /// own errors, so both entries are always written.
    /// </summary>
    private void OnCompile(OracleProviderViewMenuCommand command)
    {
      const string strMethodName = "OracleProviderPackageCommandHandler.OnCompile";

      // Log the function entry to VS Log file
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile package object",
        0, null);

      // Compile node with given compileType
      CompileNode(command, OracleVSPLSCompileType.Compile);

      // Log the function exit to VS Log file
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile package object",
        0, null);
    }

    /// <summary>
    /// Same as OnCompile but with CompileDebug. It is registered through the version builder in
    /// Initialize.
    /// </summary>
    private void OnCompileDebug(OracleProviderViewMenuCommand command)
    {
      const string strMethodName = "OracleProviderPackageCommandHandler.OnCompileDebug";

      // Log the function entry to VS Log file
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile debug package object",
        0, null);

      // Compile node with given compileType
      CompileNode(command, OracleVSPLSCompileType.CompileDebug);

      // Log the function exit to VS Log file
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile debug package object",
        0, null);
    }

    /// <summary>
    /// Compiles the package, not the body on its own. The package is loaded and checked as in the
    /// edit handlers. If the package has a body whose editor document is open with unsaved changes,
    /// that document is saved first, and the package is then compiled.
    /// </summary>
    private void  CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
    {
      const string strMethodName = "OraclePackageCommandHandler.CompileNode";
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
        OracleOmoPackage pkg = uilConnCtx.GetPackage(objectName, schemaName);

        // A missing package is handed to HandleObjectNotFound and compilation is skipped.
        if ((pkg == null) || pkg.State == ObjectState.None)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, 
            String.Format("Error - Cannot compile package: {0}.{1}. Package object does not exist in the database", schemaName, objectName),
            0, null);
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
          return;
        }

        // The package is initialized before Body is read, because the body lookup depends on the
        // loaded package.
        if (!pkg.IsInitialized)
        {
          pkg.Initialize();
        }

        OracleOmoPackageBody pkgBody = pkg.Body;
        if (pkgBody != null)
        {
          // The open document is looked up by an id built from the connection and the body. A null
          // result means the body is not open in an editor, and the save step is skipped.
          string docId = OracleUILMethodDoc.GetDocId(uilConnCtx.UILConn, pkgBody);
          OracleUILMethodDoc doc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(docId);
        
          if (doc != null)
          {
            try
            {
              // Only a modified document is saved, and it is saved before compiling so the compile
              // sees the editor's current body text.
              if (doc.IsDirty)
              {
                doc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
              }
            }
            catch (InvalidOperationException ex)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, 
                String.Format("Exception when Compiling package object: {0}.{1}. Invalid operation exception.", schemaName, objectName),
                0, ex);
            }
          }
        }        

        // Only on a successful compile is the package node refreshed, and the node itself is
        // refreshed; the package body handler instead refreshes the parent and reselects the node.
        if (OracleUILMethodDoc.CompileNode(uilConnCtx, pkg, compileType, null))
        {
          node.Refresh();
        }
      }
      catch (OracleOMOException omoException)
      {
        OracleSVCDbg.WriteLine(omoException);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
        String.Format("Package object no longer exists in the database"),
        0, omoException);

        // OBJECT_DELETED and any error that IsObjectNotExistsError recognizes both remove the
        // package node.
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
        "Exception when Compiling package object", 0, ex);
      }
    }

    #endregion
  }
}
