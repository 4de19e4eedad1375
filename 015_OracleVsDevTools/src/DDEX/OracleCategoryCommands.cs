/*
 * Defines three command handlers for category nodes in the Visual Studio data view hierarchy:
 * functions, packages and synonyms. Each handler builds its menu commands in InitializeCommands,
 * wires each one to an Execed handler, and stores it in m_vCommands under an OleCommand key. The
 * GetCommandStatus overrides first let the base decide the status, then narrow it for particular
 * commands. The create handlers follow the same path. They resolve the owner schema from the
 * clicked node and run a dialog, wizard or designer. When the new object exists in the database,
 * they add or refresh its hierarchy node and open an editor whose save, compile and refresh
 * handlers share that node's paths. The synonyms handler also pages through its collection: it
 * stores a navigation request on the connection's shared SynonymsNavigationStatus, then runs a
 * hierarchy command on the owner node.
 */
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System;
using System.Text;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Handles the commands on the Functions category node: creating PL/SQL and .NET functions, plus
  /// privileges, SQL and filter. Creating a .NET function is gated on the connection role.
  /// </summary>
  internal class OracleFunctionsCommandHandler : OracleCategoryNodeCommandHandler
  {
    /// <summary>
    /// Adds nothing beyond the base construction; command setup lives in the InitializeCommands
    /// override.
    /// </summary>
    public OracleFunctionsCommandHandler()
      : base()
    {
    }

    /// <summary>
    /// Registers five commands. Each is created switched on, visible and enabled, gets its Execed
    /// handler, and is added to m_vCommands keyed by an OleCommand with the same GUID and id. When
    /// changing an id, change both the uint and the int occurrence together.
    /// </summary>
    protected override void InitializeCommands()
    {
      // One local is reused for every command; each assignment creates a new object, so commands
      // already added to m_vCommands are not affected.
      OracleVSGCmd funcCmd;

      // PL/SQL function
      funcCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 25u);
      funcCmd.On = true;
      funcCmd.Hidden = false;
      funcCmd.Enabled = true;
      funcCmd.Execed += new OracleVSGCmdExecHandler(OnCreatePlSqlFunction);
      // The key uses the same id, 25, as the command object, here as an int instead of a uint.
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 25), funcCmd);

      // .NET function
      funcCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 32u);
      funcCmd.On = true;
      funcCmd.Hidden = false;
      funcCmd.Enabled = true;
      funcCmd.Execed += new OracleVSGCmdExecHandler(OnCreateDotNetFunction);
      // Command 32 is the one GetCommandStatus may disable when the connection is not SYSDBA.
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 32), funcCmd);

      // Privileges
      funcCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
      funcCmd.On = true;
      funcCmd.Hidden = false;
      funcCmd.Enabled = true;
      funcCmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
      // The privileges, SQL and filter entries repeat across all three handlers in this namespace
      // with the same ids (76, 54 and 101).
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), funcCmd);

      // SQL 
      funcCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
      funcCmd.On = true;
      funcCmd.Hidden = false;
      funcCmd.Enabled = true;
      funcCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), funcCmd);

      // Filter
      funcCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 101u);
      funcCmd.On = true;
      funcCmd.Hidden = false;
      funcCmd.Enabled = true;
      funcCmd.Execed += new OracleVSGCmdExecHandler(OnFilters);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 101), funcCmd);
    }

    /// <summary>
    /// Called to validate this command handler's commands
    /// </summary>
    /// <param name="itemIds">Items on which to evaluate this handler's commands</param>
    /// <param name="command">Command to evaluate</param>
    /// <param name="textType">Command status information</param>
    /// <param name="status">Command status to update</param>
    /// <returns>Updated command status</returns>
    public override OleCommandStatus GetCommandStatus(int[] itemIds,
                                                      OleCommand command,
                                                      OleCommandTextType textType,
                                                      OleCommandStatus status)
    {
      // Call the base to evaluate all common commands and obtain an updated status
      status = base.GetCommandStatus(itemIds, command, textType, status);

      // Validate category node specific command
      if (status.Supported &&
          (command.CommandId == 32))
      {
        // Creating a .NET function is only enabled for SYSDBA connections
        string role = (string) DataViewHierarchyAccessor.GetObjectProperty(-2, "Role");
        // The comparison ignores case, so a role of "sysdba" or "SysDba" counts as SYSDBA. Any
        // other string gives a nonzero result. So does a null role, because String.Compare orders
        // null before any non-null string.
        if (0 != String.Compare(
          "SYSDBA",
          role,
          StringComparison.InvariantCultureIgnoreCase))
        {
          // Only Enabled is cleared, and only when the base reported the command as supported.
          // Visible keeps the value the base set, so the item can stay shown but unavailable.
          status.Enabled = false;
        }
      }

      // Every other command id passes through with exactly the status the base computed.
      return status;
    }

    /// <summary>
    /// Invoked when the "create new pl/sql function" menu item is selected
    /// </summary>
    /// <param name="sender">Command object sending event</param>
    /// <param name="args">Event arguments</param>
    private void OnCreatePlSqlFunction(object sender, OracleVSGCmdExecArgs args)
    {
      // The entry log is paired with the exit log in the finally block. That exit entry is also
      // written on the early return taken for a user cancel.
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       "OracleFunctionsCommandHandler.OnCreatePlSqlFunction",
       "Begin launching function designer to create a new PL/SQL function", 0, null);

      // The first argument carries the item id of the clicked node. The as-cast yields null if a
      // different type is passed.
      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor dvhAccessor = DataViewHierarchyAccessor;
      OracleConnectionSupport connectionSupport = dvhAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemID = cmdArgs.m_vItemID;
      // The owner schema is read from the clicked node, so the dialog starts in the schema the
      // user right-clicked under.
      string ownerSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(dvhAccessor, itemID);
      // A connection context is fetched per schema name; the dialog works against this
      // schema-specific context.
      OracleUILConnCtx oracleUilConnCtx = connectionSupport.GetOracleUILConnectionCtx(ownerSchemaName);

      // The lookups above run before this try block, so their exceptions are not turned into the
      // message box below.
      try
      {
        // Turns on statement tracing display for the connection, identified by its UI connection
        // name.
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        OracleUILMethodDialog uilMethodDlg = new OracleUILMethodDialog(
          oracleUilConnCtx, true);
        // Run returns once the dialog is finished; the created object, if any, is then read from
        // the Function property.
        uilMethodDlg.Run();
        Function function = uilMethodDlg.Function;
        // Nothing further happens unless a function came back and its state is InDatabase. A null
        // result or any other state leaves the hierarchy and the editors untouched.
        if (null != function && function.State == ObjectState.InDatabase)
        {
          string methodName = function.Name;
          string ownerName = function.OwnerSchemaName;
          string cachedClassIdPath = null;
          string nodePath = null;
          // Adds the new "Function" node under the "Functions" category, or refreshes it if
          // present. Its node path and cached class-id path are returned for the event handlers.
          // If this returns false, no editor is opened.
          if (HierarchyAddOrRefreshNode(dvhAccessor, itemID, "Functions",
                                        "Function", methodName, ownerName,
                                        false, out nodePath, out cachedClassIdPath))
          {
            // The context is fetched again using the function's own owner, which can differ from
            // the schema of the clicked node.
            oracleUilConnCtx = connectionSupport.GetOracleUILConnectionCtx(ownerName);
            // The refresh handler is bound to the node paths just returned, so the editor can
            // update that exact hierarchy node.
            OracleRefreshObjectEventCommandHandler refreshHandler =
              new OracleRefreshObjectEventCommandHandler(dvhAccessor, nodePath, cachedClassIdPath);
            // Opens the function editor window. A null result means no window is available, and
            // then no save or compile handlers are attached.
            OracleUILMethodDoc method = OracleUILMethodDoc.LaunchDocWindow(function,
              oracleUilConnCtx, null, false, false, refreshHandler);

            // Handle save and compile operations
            if (null != method)
            {
              // The save and compile handlers get the same two paths as the refresh handler, so
              // all three act on the same node.
              OracleSaveObjectEventCommandHandler saveCommandHandler =
                new OracleSaveObjectEventCommandHandler(dvhAccessor, nodePath,
                                                        cachedClassIdPath);
              // The object type is passed as an int taken from OracleUILObjectType.Function; the
              // compile handler below uses the same value.
              saveCommandHandler.AttachEventHandler(method, (int)OracleUILObjectType.Function);

              OracleCompileObjectEventCommandHandler compileCommandHandler =
                new OracleCompileObjectEventCommandHandler(dvhAccessor, nodePath,
                                                           cachedClassIdPath);
              compileCommandHandler.AttachEventHandler(method, (int)OracleUILObjectType.Function);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // A user cancel arrives as an OracleIntEx whose ExType is UserCancel, and it is separated
        // from real failures.
        OracleIntEx oex = ex as OracleIntEx;
        if (null != oex && oex.ExType == OracleIntExType.UserCancel)
        {
          // On cancel, the command is flagged as cancelled and no message is shown.
          args.Cancel = true;
          return;
        }

        // Every other failure goes to the debug output and the activity log, then its message is
        // shown in an OK-only box.
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                   "OracleFunctionsCommandHandler.OnCreatePlSqlFunction",
                   "Exception when launching function designer to create a new PL/SQL function",
                   0, ex);
        OracleProviderUtilities.VSGPkg.ShowMessageBox(
          OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        // This exit entry is written on every path out of the try, including the cancel return.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
         "OracleFunctionsCommandHandler.OnCreatePlSqlFunction",
         "End launching function designer to create a new PL/SQL function", 0, null);
      }
    }

    /// <summary>
    /// Invoked when the "create new .NET function" menu item is selected
    /// </summary>
    /// <param name="sender">Command object sending event</param>
    /// <param name="args">Event arguments</param>
    private void OnCreateDotNetFunction(object sender, OracleVSGCmdExecArgs args)
    {
      // Unlike the PL/SQL path, this one reads no owner schema or node path. The wizard works on
      // the connection directly, and the hierarchy is not updated here.
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       "OracleFunctionsCommandHandler.OnCreateDotNetFunction",
       "Begin launching .NET Deployment wizard to create a new .NET function", 0, null);

      DataViewHierarchyAccessor dvhAccessor = DataViewHierarchyAccessor;
      OracleConnectionSupport connectionSupport = dvhAccessor.Connection.ConnectionSupport as OracleConnectionSupport;

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        // The wizard receives the connection before it runs, which is why its connection page can
        // be skipped.
        OracleUILCLRWizard wizard = new OracleUILCLRWizard();
        wizard.Conn = connectionSupport.UILConnection;
        ((OracleUIVCLRWizard)wizard.UIVDialog).SkipConnectionPage = true;
        wizard.Run();
      }
      catch (Exception ex)
      {
        // The cancel handling matches OnCreatePlSqlFunction: a UserCancel flags args.Cancel and
        // returns without a message.
        OracleIntEx oex = ex as OracleIntEx;
        if (null != oex && oex.ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
          return;
        }

        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                   "OracleFunctionsCommandHandler.OnCreateDotNetFunction",
                   "Exception when launching .NET Deployment wizard to create a new .NET function",
                   0, ex);
        OracleProviderUtilities.VSGPkg.ShowMessageBox(
          OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        // Exit log, written on success, failure and cancel alike.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
         "OracleFunctionsCommandHandler.OnCreateDotNetFunction",
         "End launching .NET Deployment wizard to create a new .NET function", 0, null);
      }
    }
  }

  /// <summary>
  /// Handles the commands on the Packages category node. It has no GetCommandStatus override, so
  /// every command keeps the status the base computes.
  /// </summary>
  internal class OraclePackagesCommandHandler : OracleCategoryNodeCommandHandler
  {
    public OraclePackagesCommandHandler()
      : base()
    {
    }

    /// <summary>
    /// Registers four commands the same way as the functions handler: a create-package command plus
    /// the shared privileges, SQL and filter ids.
    /// </summary>
    protected override void InitializeCommands()
    {
      OracleVSGCmd pkgCmd;

      // PL/SQL package
      pkgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 34u);
      pkgCmd.On = true;
      pkgCmd.Hidden = false;
      pkgCmd.Enabled = true;
      pkgCmd.Execed += new OracleVSGCmdExecHandler(OnCreatePackage);
      // The key id 34 matches the command's own id.
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 34), pkgCmd);


      // Privileges
      pkgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
      pkgCmd.On = true;
      pkgCmd.Hidden = false;
      pkgCmd.Enabled = true;
      pkgCmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), pkgCmd);

      // SQL 
      pkgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
      pkgCmd.On = true;
      pkgCmd.Hidden = false;
      pkgCmd.Enabled = true;
      pkgCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), pkgCmd);

      // Filter
      pkgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 101u);
      pkgCmd.On = true;
      pkgCmd.Hidden = false;
      pkgCmd.Enabled = true;
      pkgCmd.Execed += new OracleVSGCmdExecHandler(OnFilters);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 101), pkgCmd);
    }

    /// <summary>
    /// Invoked when the "create new package" menu item is selected
    /// </summary>
    /// <param name="sender">Command object sending event</param>
    /// <param name="args">Event arguments</param>
    private void OnCreatePackage(object sender, OracleVSGCmdExecArgs args)
    {
      // Entry log, paired with the exit log in the finally block.
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       "OraclePackagesCommandHandler.OnCreatePackage",
       "Begin launching package designer to create a new PL/SQL package", 0, null);

      // The clicked node's id and owner schema are resolved the same way as for functions, before
      // the try block.
      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor dvhAccessor = DataViewHierarchyAccessor;
      OracleConnectionSupport connectionSupport = dvhAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemID = cmdArgs.m_vItemID;
      string ownerSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(dvhAccessor, itemID);
      OracleUILConnCtx oracleUilConnCtx = connectionSupport.GetOracleUILConnectionCtx(ownerSchemaName);

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        // The package dialog is built on the context of the clicked node's schema.
        OracleUILPackageDialog uilPackageDlg = new OracleUILPackageDialog(oracleUilConnCtx);
        uilPackageDlg.Run();
        // The dialog exposes the specification and the body as separate objects; either can be
        // null.
        Package package = uilPackageDlg.OmoPackage;
        PackageBody packageBody = uilPackageDlg.OmoPackageBody;
        // Only the specification is required to be in the database; the body is optional.
        if (null != package && package.State == ObjectState.InDatabase)
        {
          string packageName = uilPackageDlg.PackageName;
          // The owner schema reported by the dialog replaces the one taken from the node, and the
          // context is re-fetched for it.
          ownerSchemaName = uilPackageDlg.OwnerSchemaName;
          oracleUilConnCtx = connectionSupport.GetOracleUILConnectionCtx(ownerSchemaName);

          int itemIDCatNode = -1;
          int itemIDPkgChild = -1;
          // Set only when the body also exists in the database; it decides whether a body node is
          // created and which editor opens.
          bool addPkgBodyNode = false;
          string cachedPkgBodyClassIdPath = null;
          string cachedPkgClassIdPath = null;
          // Initial capacity only; the builder grows if the path is longer.
          StringBuilder sb = new StringBuilder(256);
          string pkgNodePath = null;

          if (null != packageBody && packageBody.State == ObjectState.InDatabase)
          {
            addPkgBodyNode = true;
          }

          // Adds or refreshes the "Package" node under "Packages". This step uses the name and
          // owner from the package object, while the body path below uses the dialog's values.
          if (HierarchyAddOrRefreshNode(dvhAccessor, itemID, "Packages",
                                        "Package", package.Name, package.OwnerSchemaName,
                                        false, out pkgNodePath, out cachedPkgClassIdPath))
          {
            if (addPkgBodyNode)
            {
              // The body path is the package's class-id path, a slash, then the id built for
              // "PackageBody". For example, a package path "A" and a built id "B" give "A/B".
              sb.Remove(0, sb.Length);
              sb.Append(cachedPkgClassIdPath);
              sb.Append('/');
              sb.Append(OracleEventCommandHandler.OwnerNameBuildObjectId("PackageBody", ownerSchemaName, packageName));
              cachedPkgBodyClassIdPath = sb.ToString();
              // Looks up an existing node at that path; -1 means none exists yet.
              itemIDPkgChild = dvhAccessor.GetItemIdFromNodePath(cachedPkgBodyClassIdPath);
              if (-1 == itemIDPkgChild)
              {
                // Creates a new object node and assigns it the body path, so the body appears
                // beneath the package node.
                itemIDPkgChild = dvhAccessor.CreateObjectNode();
                OracleBaseCommandHandler.HierarchySetNodePath(dvhAccessor, itemIDPkgChild, cachedPkgBodyClassIdPath, false);
              }
            }

            // Expands with the select flag after the nodes are in place.
            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(dvhAccessor.Hierarchy, (uint)itemIDCatNode,
              EXPANDFLAGS.EXPF_SelectItem);

            // When a body exists, its editor opens in place of the specification's.
            if (addPkgBodyNode)
            {
              // For the body, the package's class-id path serves as the node path and the body
              // path as the class-id path, one level deeper than in the specification case.
              OracleRefreshObjectEventCommandHandler refreshHandlerPkgbody =
                new OracleRefreshObjectEventCommandHandler(dvhAccessor, cachedPkgClassIdPath, cachedPkgBodyClassIdPath);
              // The body is fetched fresh from the context by package name and owner, not taken
              // from the dialog's object.
              OracleUILMethodDoc method = OracleUILMethodDoc.LaunchDocWindow(
                oracleUilConnCtx.GetPackageBody(packageName, ownerSchemaName),
                oracleUilConnCtx, null, false, false, refreshHandlerPkgbody);
              // Handle save and compile operations
              if (null != method)
              {
                OracleSaveObjectEventCommandHandler saveCommandHandler =
                  new OracleSaveObjectEventCommandHandler(dvhAccessor, cachedPkgClassIdPath,
                                                          cachedPkgBodyClassIdPath);
                // The body editor registers its handlers with the PackageBody object type.
                saveCommandHandler.AttachEventHandler(method, (int)OracleUILObjectType.PackageBody);

                OracleCompileObjectEventCommandHandler compileCommandHandler =
                  new OracleCompileObjectEventCommandHandler(dvhAccessor, cachedPkgClassIdPath,
                                                             cachedPkgBodyClassIdPath);
                compileCommandHandler.AttachEventHandler(method, (int)OracleUILObjectType.PackageBody);
              }
            }
            else
            {
              // Without a body, the specification editor opens on the package node's own paths.
              OracleRefreshObjectEventCommandHandler refreshHandlerPkg =
                new OracleRefreshObjectEventCommandHandler(dvhAccessor, pkgNodePath, cachedPkgClassIdPath);
              OracleUILMethodDoc method = OracleUILMethodDoc.LaunchDocWindow(
                oracleUilConnCtx.GetPackage(packageName, ownerSchemaName),
                oracleUilConnCtx, null, false, false, refreshHandlerPkg);
              // Handle save and compile operations
              if (null != method)
              {
                OracleSaveObjectEventCommandHandler saveCommandHandler =
                  new OracleSaveObjectEventCommandHandler(dvhAccessor, pkgNodePath,
                                                          cachedPkgClassIdPath);
                // The specification editor registers its handlers with the Package object type.
                saveCommandHandler.AttachEventHandler(method, (int)OracleUILObjectType.Package);

                OracleCompileObjectEventCommandHandler compileCommandHandler =
                  new OracleCompileObjectEventCommandHandler(dvhAccessor, pkgNodePath,
                                                             cachedPkgClassIdPath);
                compileCommandHandler.AttachEventHandler(method, (int)OracleUILObjectType.Package);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Same cancel handling as the other create handlers.
        OracleIntEx oex = ex as OracleIntEx;
        if (null != oex && oex.ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
          return;
        }

        // Other failures are logged twice and then shown to the user.
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                   "OraclePackagesCommandHandler.OnCreatePackage",
                   "Exception when launching package designer to create a new PL/SQL package",
                   0, ex);
        OracleProviderUtilities.VSGPkg.ShowMessageBox(
          OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
         "OraclePackagesCommandHandler.OnCreatePackage",
         "End launching package designer to create a new PL/SQL package", 0, null);
      }
    }
  } // class OraclePackagesCommandHandler

  /// <summary>
  /// Handles the commands on the Synonyms category node: create synonym, privileges, SQL, filter,
  /// and four paging commands. Paging walks the synonym collection one page at a time.
  /// </summary>
  internal class OracleSynonymsCommandHandler : OracleCategoryNodeCommandHandler
  {
    public OracleSynonymsCommandHandler()
      : base()
    {
    }

    /// <summary>
    /// Registers eight commands. Ids 93, 92, 94 and 95 are the Next, Previous, First and Last
    /// paging commands that GetCommandStatus filters.
    /// </summary>
    protected override void InitializeCommands()
    {
      OracleVSGCmd synonymCmd;

      // Synonym
      synonymCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,
                                    21u);
      synonymCmd.On = true;
      synonymCmd.Hidden = false;
      synonymCmd.Enabled = true;
      synonymCmd.Execed += new OracleVSGCmdExecHandler(OnCreateSynonym);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                                    21), synonymCmd);

      // Privileges
      synonymCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
      synonymCmd.On = true;
      synonymCmd.Hidden = false;
      synonymCmd.Enabled = true;
      synonymCmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), synonymCmd);

      // SQL 
      synonymCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
      synonymCmd.On = true;
      synonymCmd.Hidden = false;
      synonymCmd.Enabled = true;
      synonymCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), synonymCmd);

      // Next
      synonymCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 93u);
      synonymCmd.On = true;
      synonymCmd.Hidden = false;
      synonymCmd.Enabled = true;
      synonymCmd.Execed += new OracleVSGCmdExecHandler(OnNavigationNext);
      // Next and Last share HasNext in GetCommandStatus; Previous and First share HasPrevious.
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 93), synonymCmd);

      // Previous
      synonymCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 92u);
      synonymCmd.On = true;
      synonymCmd.Hidden = false;
      synonymCmd.Enabled = true;
      synonymCmd.Execed += new OracleVSGCmdExecHandler(OnNavigationPrevious);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 92), synonymCmd);

      // First
      synonymCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 94u);
      synonymCmd.On = true;
      synonymCmd.Hidden = false;
      synonymCmd.Enabled = true;
      synonymCmd.Execed += new OracleVSGCmdExecHandler(OnNavigationFirst);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 94), synonymCmd);

      // Last
      synonymCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 95u);
      synonymCmd.On = true;
      synonymCmd.Hidden = false;
      synonymCmd.Enabled = true;
      synonymCmd.Execed += new OracleVSGCmdExecHandler(OnNavigationLast);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 95), synonymCmd);

      // Filter
      synonymCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 101u);
      synonymCmd.On = true;
      synonymCmd.Hidden = false;
      synonymCmd.Enabled = true;
      synonymCmd.Execed += new OracleVSGCmdExecHandler(OnFilters);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 101), synonymCmd);
    }

    /// <summary>
    /// Called to validate this command handler's commands
    /// </summary>
    /// <param name="itemIds">Items on which to evaluate this handler's commands</param>
    /// <param name="command">Command to evaluate</param>
    /// <param name="textType">Command status information</param>
    /// <param name="status">Command status to update</param>
    /// <returns>Updated command status</returns>
    public override OleCommandStatus GetCommandStatus(int[] itemIds,
                                                      OleCommand command,
                                                      OleCommandTextType textType,
                                                      OleCommandStatus status)
    {
      // Call the base to evaluate all common commands and obtain an updated status
      status = base.GetCommandStatus(itemIds, command, textType, status);

      // Validate navigation commands
      if (status.Supported)
      {
        // Paging ids are detected first; any other command keeps the base status.
        bool isNavCommand = false;
        switch (command.CommandId)
        {
          case 92:
          case 93:
          case 94:
          case 95:
            isNavCommand = true;
            break;
        }
        if (isNavCommand)
        {
          // Paging applies only when exactly one item is selected and the selected data view is
          // "ObjectsView". Any other selection hides and disables all four commands.
          if (1 == itemIds.Length &&
              "ObjectsView" == DataViewHierarchyAccessor.SelectedDataView)
          {
            // GetItemState is asked only for the HIS_Expanded bit, so itemState is zero exactly
            // when the node is collapsed.
            uint itemState;
            OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(
              DataViewHierarchyAccessor.Hierarchy, (uint)itemIds[0], (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded, out itemState);
            if (0 == itemState)
            {
              // A collapsed node shows no page of synonyms, so the paging commands are hidden.
              status.Enabled = status.Visible = false;
            }
            else
            {
              OracleConnectionSupport connectionSupport =
                DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
              // The navigation status is shared at connection level; OnNavigateCollection also
              // writes to it.
              OracleObjectsNavigationStatus navStatus = connectionSupport.SynonymsNavigationStatus;
              switch (command.CommandId)
              {
                case 93:
                case 95:
                  // For example, on the first page with more to follow, HasNext is true and
                  // HasPrevious false. Next and Last are then shown, and Previous and First are
                  // hidden.
                  status.Enabled = status.Visible = navStatus.HasNext;
                  break;
                case 92:
                case 94:
                  status.Enabled = status.Visible = navStatus.HasPrevious;
                  break;
              }
            }
          }
          else
          {
            status.Enabled = status.Visible = false;
          }
        }
      }

      // Non-paging commands, and all commands the base marks unsupported, return unchanged.
      return status;
    }

    /// <summary>
    /// Invoked when the "create new synonym" menu item is selected
    /// </summary>
    /// <param name="sender">Command object sending event</param>
    /// <param name="args">Event arguments</param>
    private void OnCreateSynonym(object sender, OracleVSGCmdExecArgs args)
    {
      // Entry log, paired with the exit log in the finally block.
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       "OracleSynonymsCommandHandler.OnCreateSynonym",
       "Begin launching synonym designer to create a new synonym object", 0, null);

      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor dvhAccessor = DataViewHierarchyAccessor;
      OracleConnectionSupport connectionSupport = dvhAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      int itemID = cmdArgs.m_vItemID;
      // The owner schema of the clicked node selects the context the new synonym is created in.
      string ownerSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(dvhAccessor, itemID);
      OracleUILConnCtx oracleUilConnCtx = connectionSupport.GetOracleUILConnectionCtx(ownerSchemaName);

      try
      {
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        OracleUILSynonymDesignerDocData docData =
          OracleUILSynonymDesignerDocData.CreateNewSynonym(oracleUilConnCtx);
        if (null != docData)
        {
          // The refresh handler gets the clicked category node's path and no class-id path. It is
          // attached to the document data, not to a window.
          OracleRefreshObjectEventCommandHandler refreshHandler =
            new OracleRefreshObjectEventCommandHandler(dvhAccessor,
                                                       OracleEventCommandHandler.GetNodePath(dvhAccessor, itemID), null);
          refreshHandler.AttachEventHandler(
            docData, (int)OracleUILObjectType.Synonym);

          // Show the window
          OracleUIVSynonymDesignerDocView uiv =
            new OracleUIVSynonymDesignerDocView(docData);
          // Shows the designer. The user completes the synonym there, after this method has
          // returned.
          uiv.VSGDocView.SetVisible(true, true);
        }
      }
      catch (Exception ex)
      {
        // There is no UserCancel check here, so any exception, including a cancel, reaches the
        // message box.
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                   "OracleSynonymsCommandHandler.OnCreateSynonym",
                   "Exception when launching synonym designer to create a new synonym object", 0, ex);
        OracleProviderUtilities.VSGPkg.ShowMessageBox(
          OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
         "OracleSynonymsCommandHandler.OnCreateSynonym",
         "End launching synonym designer to create a new synonym object", 0, null);
      }
    }

    /// <summary>
    /// Invoked when to navigate to the next synonym in collection
    /// </summary>
    /// <param name="sender">Command object sending event</param>
    /// <param name="args">Event arguments</param>
    private void OnNavigationNext(object sender, OracleVSGCmdExecArgs args)
    {
      // Each of the four paging handlers only logs and delegates to OnNavigateCollection, passing
      // a different request type.
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       "OracleSynonymsCommandHandler.OnNavigateNext",
       "Begin processing navigation to the next synonym in synonyms collection", 0, null);

      try
      {
        // Requests the next page.
        OnNavigateCollection(sender, args, OracleObjectsNavigationRequestRefreshType.Next);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
         "OracleSynonymsCommandHandler.OnNavigateNext",
         "End processing navigation to the next synonym in synonyms collection", 0, null);
      }
    }

    /// <summary>
    /// Invoked when to navigate to the previous synonym in collection
    /// </summary>
    /// <param name="sender">Command object sending event</param>
    /// <param name="args">Event arguments</param>
    private void OnNavigationPrevious(object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       "OracleSynonymsCommandHandler.OnNavigatePrevious",
       "Begin processing navigation to the previous synonym in synonyms collection", 0, null);

      try
      {
        // Requests the previous page.
        OnNavigateCollection(sender, args, OracleObjectsNavigationRequestRefreshType.Previous);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
         "OracleSynonymsCommandHandler.OnNavigatePrevious",
         "End processing navigation to the previous synonym in synonyms collection", 0, null);
      }
    }

    /// <summary>
    /// Invoked when to navigate to the first synonym in collection
    /// </summary>
    /// <param name="sender">Command object sending event</param>
    /// <param name="args">Event arguments</param>
    private void OnNavigationFirst(object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       "OracleSynonymsCommandHandler.OnNavigateFirst",
       "Begin processing navigation to the first synonym in synonyms collection", 0, null);

      try
      {
        // Requests the first page.
        OnNavigateCollection(sender, args, OracleObjectsNavigationRequestRefreshType.First);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
         "OracleSynonymsCommandHandler.OnNavigateFirst",
         "End processing navigation to the first synonym in synonyms collection", 0, null);
      }
    }

    /// <summary>
    /// Invoked when to navigate to the last synonym in collection
    /// </summary>
    /// <param name="sender">Command object sending event</param>
    /// <param name="args">Event arguments</param>
    private void OnNavigationLast(object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       "OracleSynonymsCommandHandler.OnNavigateLast",
       "Begin processing navigation to the last synonym in synonyms collection", 0, null);

      try
      {
        // Requests the last page.
        OnNavigateCollection(sender, args, OracleObjectsNavigationRequestRefreshType.Last);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
         "OracleSynonymsCommandHandler.OnNavigateLast",
         "End processing navigation to the last synonym in synonyms collection", 0, null);
      }
    }

    /// <summary>
    /// Invoked when to navigate through the synonyms collection
    /// </summary>
    /// <param name="sender">Command object sending event</param>
    /// <param name="args">Event arguments</param>
    /// <param name="navReq">Requested navigation</param>
    private void OnNavigateCollection(object sender, OracleVSGCmdExecArgs args,
      OracleObjectsNavigationRequestRefreshType navReq)
    {
      // Entry log for the shared paging routine.
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       "OracleSynonymsCommandHandler.OnNavigateCollection",
       "Begin navigating synonyms collection", 0, null);

      OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
      DataViewHierarchyAccessor dvhAccessor = DataViewHierarchyAccessor;
      OracleConnectionSupport connectionSupport = dvhAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
      // The command's target item id is treated as the owner node whose children are re-read.
      int itemIdOwnerNode = cmdArgs.m_vItemID;
      
      try
      {
        // Statement tracing is enabled before any work that may query the database.
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
        // The request type is stored on the shared status before the node is expanded or the
        // command runs, so it is in place during both.
        connectionSupport.SynonymsNavigationStatus.NavigationRequestRefreshType = navReq;
        // The folder is expanded before the command executes against it.
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(dvhAccessor.Hierarchy, (uint)itemIdOwnerNode,
          EXPANDFLAGS.EXPF_ExpandFolder);
        try
        {
          // Executes command 12309 of the data command set on the owner node.
          dvhAccessor.ExecuteCommand(itemIdOwnerNode, new OleCommand(
            OracleEXTVs.guidDataCmdId, 12309));
        }
        catch
        {
          // If that command throws, the request becomes Update and the command is retried once. A
          // second failure falls through to the outer catch.
          connectionSupport.SynonymsNavigationStatus.NavigationRequestRefreshType =
            OracleObjectsNavigationRequestRefreshType.Update;
          dvhAccessor.ExecuteCommand(itemIdOwnerNode, new OleCommand(
            OracleEXTVs.guidDataCmdId, 12309));
        }
        // After the refresh, parents are expanded so the owner node is visible, and the node is
        // then selected.
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(dvhAccessor.Hierarchy, (uint)itemIdOwnerNode,
          EXPANDFLAGS.EXPF_ExpandParentsToShowItem);
        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(dvhAccessor.Hierarchy, (uint)itemIdOwnerNode,
          EXPANDFLAGS.EXPF_SelectItem);
      }
      catch (Exception ex)
      {
        // Failures here are only logged. No message box is shown and args.Cancel is not set.
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
         "OracleSynonymsCommandHandler.OnNavigateCollection",
         "Exception when navigating synonyms collection", 0, ex);
      }
      finally
      {
        // Exit log, written whether paging succeeded or failed.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
         "OracleSynonymsCommandHandler.OnNavigateCollection",
         "End navigating synonyms collection", 0, null);
      }
    }
  } // class OracleSynonymsCommandHandler
} // namespace
