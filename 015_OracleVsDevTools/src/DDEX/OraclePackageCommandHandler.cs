/*
 * Provides the context-menu commands for a package node in the data view hierarchy: edit
 * specification, edit body, compile, compile for debug, generate a create script, generate a
 * create script to a project, drop, privileges and execute. InitializeCommands binds each command
 * ID to an OracleVSGCmd whose Execed event calls a handler, and stores it in the inherited
 * m_vCommands map. The handlers here share one path: read the node's Name and Owner from the
 * hierarchy, get a connection context for that schema, fetch the package object, then open an
 * editor, compile, or show a script dialog. Objects that are gone are passed to
 * HandleObjectNotFound, either after a null or NotInDatabase check or after an OmoException with a
 * deleted or not-exists error code. Drop runs in two stages: OnPreDropData resolves the object and
 * prompts, then OnDropData runs the drop SQL and hands over to the base class.
 */
using System;
using System.Text;

using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell.Interop;

using System.Data.Common;
using Omo = Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Specializes OracleBaseCommandHandler for package nodes by supplying the package command
    /// table and overriding the compile, script and drop hooks.
    /// </summary>
    internal class OraclePackageCommandHandler : OracleBaseCommandHandler
    {
        #region CTor
        public OraclePackageCommandHandler()
        {
        }
        #endregion
        /// <summary>
        /// Every block below repeats one pattern: build the command from a command-set GUID and ID,
        /// mark it on, visible and enabled, subscribe its handler, and add it to m_vCommands under
        /// an OleCommand key built from the same GUID and ID.
        /// </summary>
        protected override void InitializeCommands()
        {
            // Edit Package Specification
            OracleVSGCmd cmdEditPackageSpeci = new OracleVSGCmd(
                            OracleRESSat.guidCmdSet, 52u);
            // These flags are set once, at registration, so each command starts visible and usable
            // on a package node.
            cmdEditPackageSpeci.On = true;
            cmdEditPackageSpeci.Hidden = false;
            cmdEditPackageSpeci.Enabled = true;
            // The compile and generate-create-script handlers are overrides in this class;
            // generate-create-script-to-project, privileges and execute use handlers inherited
            // from the base.
            cmdEditPackageSpeci.Execed += new OracleVSGCmdExecHandler(OnEditPackageSpecification);
            // The key repeats the GUID and ID used to build the command; the uint literal above
            // and the int literal here must stay equal, or the map holds a command under a key
            // that does not describe it.
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                            52), cmdEditPackageSpeci);

            // Edit Package Body
            OracleVSGCmd cmdEditPackageBody = new OracleVSGCmd(OracleRESSat.guidCmdSet,
                                                40u);
            cmdEditPackageBody.On = true;
            cmdEditPackageBody.Hidden = false;
            cmdEditPackageBody.Enabled = true;
            cmdEditPackageBody.Execed += new OracleVSGCmdExecHandler(OnEditPackageBody);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                40), cmdEditPackageBody);

            // Compile
            OracleVSGCmd cmdCompileProcedure = new OracleVSGCmd(OracleRESSat.guidCmdSet,
                                                    35u);
            cmdCompileProcedure.On = true;
            cmdCompileProcedure.Hidden = false;
            cmdCompileProcedure.Enabled = true;
            cmdCompileProcedure.Execed += new OracleVSGCmdExecHandler(OnCompile);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                35), cmdCompileProcedure);

            // Compile Debug
            OracleVSGCmd cmdCompileDebugProcedure = new OracleVSGCmd(OracleRESSat.guidCmdSet,
                                                        61u);
            cmdCompileDebugProcedure.On = true;
            cmdCompileDebugProcedure.Hidden = false;
            cmdCompileDebugProcedure.Enabled = true;
            cmdCompileDebugProcedure.Execed += new OracleVSGCmdExecHandler(OnCompileDebug);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                61), cmdCompileDebugProcedure);

            // Generate Create Script 
            OracleVSGCmd cmdGenerateCreateScript = new OracleVSGCmd(OracleRESSat.guidCmdSet,
                                                            62u);
            cmdGenerateCreateScript.On = true;
            cmdGenerateCreateScript.Hidden = false;
            cmdGenerateCreateScript.Enabled = true;
            cmdGenerateCreateScript.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                62), cmdGenerateCreateScript);

            // Generate Create Script To Project
            OracleVSGCmd cmdGenCreateScrForProc = new OracleVSGCmd(OracleRESSat.guidCmdSet,
                                                    87u);
            cmdGenCreateScrForProc.On = true;
            cmdGenCreateScrForProc.Hidden = false;
            cmdGenCreateScrForProc.Enabled = true;
            cmdGenCreateScrForProc.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                87), cmdGenCreateScrForProc);

            // Drop
            OracleVSGCmd cmdDropDbConn = new OracleVSGCmd((System.Guid)OracleEXTVs.guidVSStd97,
                                            17u);
            cmdDropDbConn.On = true;
            cmdDropDbConn.Hidden = false;
            cmdDropDbConn.Enabled = true;
            cmdDropDbConn.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand((System.Guid)OracleEXTVs.guidVSStd97,
                17), cmdDropDbConn);

            // Privileges
            OracleVSGCmd cmdPrivileges = new OracleVSGCmd(OracleRESSat.guidCmdSet,
                                            76u);
            cmdPrivileges.On = true;
            cmdPrivileges.Hidden = false;
            cmdPrivileges.Enabled = true;
            cmdPrivileges.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                76), cmdPrivileges);

            // Execute
            OracleVSGCmd cmdExecute = new OracleVSGCmd(OracleRESSat.guidCmdSet,
                                            54u);
            cmdExecute.On = true;
            cmdExecute.Hidden = false;
            cmdExecute.Enabled = true;
            // Execute is routed to the inherited OnLaunchQueryCommand rather than to a
            // package-specific handler.
            cmdExecute.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                54), cmdExecute);
        }

        /// <summary>
        /// Opens the package specification in the PL/SQL editor, then attaches refresh, save and
        /// compile event handlers so document actions update the matching hierarchy nodes.
        /// </summary>
        void OnEditPackageSpecification(object sender, OracleVSGCmdExecArgs args)
        {
            // NOTE: catch *all* exceptions w/in parent func - so cmd will always be enabled once its clicked...
            string methodName = "OraclePackageCommandHandler.OnEditPackageSpecification";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                methodName, "Begin launching PL/SQL editor with package specification for package", 0);
            // The command arguments, hierarchy accessor and connection support are read before the
            // try block, so exceptions raised in these lines are not handled by the catches below.
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor dataHierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = dataHierarchy.Connection.ConnectionSupport as
                                                    OracleConnectionSupport;
            int itemId = cmdArgs.m_vItemID;

            try
            {
                // Every handler in this class passes the connection name here before it touches
                // the object model.
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // Name and Owner are node properties; the as-cast yields null when a property is
                // not a string.
                string packageName = dataHierarchy.GetObjectProperty(itemId, "Name") as string;
                string schemaName = dataHierarchy.GetObjectProperty(itemId, "Owner") as string;
                // The connection context is requested per schema, the owner read from the node.
                OracleUILConnCtx objuilConnCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                // Null or NotInDatabase both count as missing: the error is logged, the node is
                // handed to HandleObjectNotFound, and the return still runs the finally block, so
                // the exit message is logged.
                Omo.Package packageOMO = objuilConnCtx.GetPackage(packageName, schemaName);
                // bug 5822153: OMO.Package might not exist
                if (packageOMO == null || packageOMO.State == Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        methodName, String.Format("Error - Cannot edit package specification for package: {0}" +
                        ".{1}. Package object does not exist in the database",
                        schemaName, packageName), 0);
                    HandleObjectNotFound(itemId);
                    return;
                }
                // Initialize is called only when the object is not yet initialized.
                if (!packageOMO.IsInitialized)
                    packageOMO.Initialize();

                // parentKey is the path of the node's parent, found through VSHPROPID_Parent, and
                // docPath is the node's own path; the refresh, save and compile handlers are given
                // both.
                string parentKey = OracleEventCommandHandler.GetNodePath(dataHierarchy,
                    (int)dataHierarchy.GetProperty(itemId,
                    (int)__VSHPROPID.VSHPROPID_Parent));
                string docPath = OracleEventCommandHandler.GetNodePath(dataHierarchy, itemId);
                OracleRefreshObjectEventCommandHandler refreshHandler = new OracleRefreshObjectEventCommandHandler(
                    dataHierarchy, parentKey, docPath);
                // LaunchDocWindow may return null; in that case no save or compile handler is
                // attached.
                OracleUILMethodDoc objuilMethodDoc = OracleUILMethodDoc.LaunchDocWindow(
                    packageOMO, objuilConnCtx, null, false, false, refreshHandler);
                if (objuilMethodDoc != null)
                {
                    // save object event handler
                    OracleSaveObjectEventCommandHandler saveObjHandler =
                        new OracleSaveObjectEventCommandHandler(dataHierarchy, parentKey, docPath);
                    // The spec editor attaches both handlers with the value 44, where the body
                    // editor uses 45.
                    saveObjHandler.AttachEventHandler(objuilMethodDoc,
                        44);
                    // compile event handler
                    OracleCompileObjectEventCommandHandler compileObjHandler =
                        new OracleCompileObjectEventCommandHandler(dataHierarchy, parentKey, docPath);
                    compileObjHandler.AttachEventHandler(objuilMethodDoc,
                        44);
                }
            }
            catch(OmoException ex)
            {
                // bug 5548473
                OracleSVCDbg.WriteLine(ex);
                // Only OBJECT_DELETED marks the node as missing here; any other OmoException is
                // logged and the node is left as is.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Package object no longer exists in the database", 0, ex);
                // verify error - object deleted or not
                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode)
                    HandleObjectNotFound(itemId);
            }
            catch (Exception e)
            {
                // Any other exception is logged, not rethrown.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    methodName, "Exception when launching PL/SQL editor with package specification for package",
                    0, e);
            }
            finally
            {
                // Runs on every path through the try, including the early return and both catches.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    methodName, "End launching PL/SQL editor with package specification for package", 0);
            }
        }
        /// <summary>
        /// Opens the package body. Three outcomes follow: the body exists and is opened; the body
        /// is absent but a body node still sits in the tree, and that node is marked not found; or
        /// neither exists, and a new body built from the specification is opened with a null
        /// document path.
        /// </summary>
        void OnEditPackageBody(object sender, OracleVSGCmdExecArgs args)
        {
            // NOTE: catch *all* exceptions w/in parent func - so cmd will always be enabled once its clicked...
            string methodName = "OraclePackageCommandHandler.OnEditPackageBody";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                methodName, "Begin launching PL/SQL editor with package body for package", 0);
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor dataHierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport =
                dataHierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = cmdArgs.m_vItemID;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                string packageName = dataHierarchy.GetObjectProperty(itemId,
                    "Name") as string;
                string schemaName = dataHierarchy.GetObjectProperty(itemId,
                    "Owner") as string;
                // parentKey here is the package node itself, not its parent as in the
                // specification handler, because the body node sits below the package node.
                string parentKey = OracleEventCommandHandler.GetNodePath(dataHierarchy, itemId);
                OracleUILConnCtx objuilConnCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                // 256 is only the builder's initial capacity; longer paths still fit.
                StringBuilder buf = new StringBuilder(256);
                Omo.Package packageOMO = objuilConnCtx.GetPackage(packageName, schemaName);
                // bug 5822153: OMO.Package might not exist so handle exception
                if (packageOMO == null || packageOMO.State == Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        methodName, String.Format("Error - Cannot edit package body for package: {0}.{1}." +
                        " Package object does not exist in the database", schemaName, packageName), 0);
                    HandleObjectNotFound(itemId);
                    return;
                }
                // docPath is the package node path, a slash, then the body's object ID; for a
                // package node path P it reads P/ followed by the ID that OwnerNameBuildObjectId
                // returns for PackageBody, owner and name.
                buf.Append(parentKey);
                buf.Append('/');
                buf.Append(OracleEventCommandHandler.OwnerNameBuildObjectId(
                    "PackageBody", schemaName, packageName));
                string docPath = buf.ToString();
                // A null result is treated as no body in the database.
                Omo.PackageBody packageBodyOMO = objuilConnCtx.GetPackageBody(packageName, schemaName);
                if (packageBodyOMO == null)
                {
                    // GetItemIdFromNodePath returns -1 when no node has this path; any other value
                    // is a body node still shown in the tree although the database has no body.
                    int bodyId = dataHierarchy.GetItemIdFromNodePath(docPath);
                    if (bodyId != -1)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                            methodName, String.Format("Error - Cannot edit package body for package: {0}.{1}." +
                            " Package body object does not exist in the database", schemaName, packageName), 0);

                        HandleObjectNotFound(bodyId);
                    }
                    else
                    {
                        // The specification must be initialized before its Parent, OwnerSchemaName
                        // and Name are read below.
                        if (!packageOMO.IsInitialized)
                            packageOMO.Initialize();
                        // The new body is created under the specification's parent, cast to
                        // Schema.
                        packageBodyOMO = new Omo.PackageBody(packageOMO.Parent as Omo.Schema);
                        // Owner and name are wrapped in double quotes, so owner HR and name
                        // EMP_PKG become "HR" and "EMP_PKG".
                        packageBodyOMO.OwnerSchemaName = @"""" + packageOMO.OwnerSchemaName + @"""";
                        packageBodyOMO.Name = @"""" + packageOMO.Name + @"""";
                        // The starting source is the create SQL GetCreateSQL builds from the
                        // specification, passed through RemoveCreateFromText for a package body.
                        packageBodyOMO.SourceText = OracleUILHelper.RemoveCreateFromText(
                            packageBodyOMO.GetCreateSQL(packageOMO, OracleUILConn.AppendSchemaName),
                            TypeOfDatabaseObject.PackageBody);
                        // Same path as parentKey; the handlers get a null document path because no
                        // body node exists yet.
                        string docParentKey = OracleEventCommandHandler.GetNodePath(dataHierarchy, itemId);
                        OracleRefreshObjectEventCommandHandler refreshHandler =
                            new OracleRefreshObjectEventCommandHandler(
                            dataHierarchy, docParentKey, null);
                        // The fifth argument is true only for this newly built body; every other
                        // LaunchDocWindow call here passes false.
                        OracleUILMethodDoc objuilMethodDoc = OracleUILMethodDoc.LaunchDocWindow(
                            packageBodyOMO, objuilConnCtx, null, false, true, refreshHandler);
                        if (objuilMethodDoc != null)
                        {
                            // save object event handler
                            OracleSaveObjectEventCommandHandler saveObjHandler =
                                new OracleSaveObjectEventCommandHandler(dataHierarchy,
                                docParentKey, null);
                            // Save and compile handlers for any body document use the value 45.
                            saveObjHandler.AttachEventHandler(objuilMethodDoc,
                                45);
                            // compile event handler
                            OracleCompileObjectEventCommandHandler compileObjHandler =
                                new OracleCompileObjectEventCommandHandler(dataHierarchy,
                                docParentKey, null);
                            compileObjHandler.AttachEventHandler(objuilMethodDoc,
                                45);
                        }
                    }
                }
                else
                {
                    // An existing body is initialized only when needed, then opened with the
                    // package node as parent key and the built body path as document path.
                    if (!packageBodyOMO.IsInitialized)
                        packageBodyOMO.Initialize();
                    OracleRefreshObjectEventCommandHandler refreshHandler =
                        new OracleRefreshObjectEventCommandHandler(dataHierarchy, parentKey, docPath);
                    OracleUILMethodDoc objuilMethodDoc = OracleUILMethodDoc.LaunchDocWindow(
                        packageBodyOMO, objuilConnCtx, null, false, false, refreshHandler);
                    if (objuilMethodDoc != null)
                    {
                        // save object event handler
                        OracleSaveObjectEventCommandHandler saveObjHandler =
                            new OracleSaveObjectEventCommandHandler(dataHierarchy, parentKey, docPath);
                        saveObjHandler.AttachEventHandler(objuilMethodDoc,
                            45);
                        // compile event handler
                        OracleCompileObjectEventCommandHandler compileObjHandler =
                            new OracleCompileObjectEventCommandHandler(dataHierarchy, parentKey, docPath);
                        compileObjHandler.AttachEventHandler(objuilMethodDoc,
                            45);
                    }
                }
            }
            catch (OmoException ex)
            {
                // bug 5548473
                OracleSVCDbg.WriteLine(ex);
                // Same handling as in the specification editor: only OBJECT_DELETED marks the
                // node.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Package object no longer exists in the database", 0, ex);
                // verify error - object deleted or not
                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode)
                    HandleObjectNotFound(itemId);
            }
            catch (Exception e)
            {
                // Other exceptions are logged only.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Exception when launching PL/SQL editor with package body for package", 0, e);
            }
            finally
            {
                // Always written, including after the early return.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                    "End launching PL/SQL editor with package body for package", 0);
            }
        }
        /// <summary>
        /// Wraps CompileNode with entry and exit log messages; it differs from OnCompileDebug only
        /// in the compile type passed.
        /// </summary>
        internal override void OnCompile(object sender, OracleVSGCmdExecArgs args)
        {
            string methodName = "OraclePackageCommandHandler.OnCompile";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName,
                "Begin compile package object", 0);
            // CompileNode catches the exceptions raised inside its try block, so the exit message
            // below is normally written.
            CompileNode(sender, args, OracleVSPLSCompileType.Compile);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                "End compile package object", 0);
        }
        /// <summary>
        /// Same as OnCompile but passes CompileDebug.
        /// </summary>
        internal override void OnCompileDebug(object sender, OracleVSGCmdExecArgs args)
        {
            string methodName = "OraclePackageCommandHandler.OnCompileDebug";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName,
                "Begin compile debug package object", 0);
            CompileNode(sender, args, OracleVSPLSCompileType.CompileDebug);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                "End compile debug package object", 0);
        }
        /// <summary>
        /// Shared by both compile commands: resolves the package, saves an open, dirty body
        /// document first, compiles the specification object with the given compile type, and
        /// refreshes the node on success.
        /// </summary>
        void CompileNode(object sender, OracleVSGCmdExecArgs args, OracleVSPLSCompileType compileType)
        {
            // NOTE: catch *all* exceptions w/in parent func - so cmd will always be enabled once its clicked...
            string methodName = "OraclePackageCommandHandler.CompileNode";
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor dataHierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = dataHierarchy.Connection.ConnectionSupport as
                OracleConnectionSupport;
            // itemId is passed by reference to the refresh below, so that call may change it.
            int itemId = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                string packageName = dataHierarchy.GetObjectProperty(itemId, "Name")
                    as string;
                string schemaName = dataHierarchy.GetObjectProperty(itemId,
                    "Owner") as string;
                OracleUILConnCtx objuilConnCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                // A missing package ends the command after marking the node; nothing is compiled.
                Omo.Package packageOMO = objuilConnCtx.GetPackage(packageName, schemaName);
                // bug 5822153: OMO.Package might not exist so handle exception
                if (packageOMO == null || packageOMO.State == Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        methodName, String.Format("Error - Cannot compile package: {0}.{1}. " +
                        "Package object does not exist in the database", schemaName, packageName), 0);
                    HandleObjectNotFound(itemId);
                    return;
                }
                // The package must be initialized before its Name and OwnerSchemaName are read for
                // the body lookup.
                if (!packageOMO.IsInitialized)
                    packageOMO.Initialize();

                // The body is looked up by the initialized object's Name and OwnerSchemaName, not
                // by the strings read from the node.
                Omo.PackageBody packageBodyOMO = objuilConnCtx.GetPackageBody(packageOMO.Name,
                    packageOMO.OwnerSchemaName);
                if (packageBodyOMO != null)
                {
                    // bug 5403854 - if package body doc is open, save package body - save
                    // package spec also (it had been done in Save all command. However,
                    // the package body doc may not just dirty just because of installing Lexer,
                    // Since only compile package, will work with the orginal codes.
                    string docId = OracleUILMethodDoc.GetDocId(objuilConnCtx.UILConn, packageBodyOMO);
                    // The cast is explicit, so a document of another type raises
                    // InvalidCastException, which the outer general catch logs.
                    OracleUILMethodDoc objuilMethodDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(docId);
                    if (objuilMethodDoc != null)
                    {
                        try
                        {
                            // Only a dirty document is saved, so the compile below sees the edited
                            // body.
                            if (objuilMethodDoc.IsDirty)
                                objuilMethodDoc.OnSave(
                                        new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
                        }
                        catch (InvalidOperationException invalidex)
                        {
                            // A failed save is logged and the compile still goes ahead.
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                methodName, String.Format("Exception when Compiling package object: " +
                                "{0}.{1}. Invalid operation exception.", schemaName, packageName), 0,
                                invalidex);
                        }
                    }
                }
                // The compile runs on the specification object; the hierarchy is refreshed only
                // when it reports success, so a failed compile leaves the tree unchanged.
                bool resultSuccess = OracleUILMethodDoc.CompileNode(objuilConnCtx, packageOMO,
                                        compileType, null);
                if (resultSuccess)
                    OracleBaseCommandHandler.HierarchyCompileNodeRefresh(dataHierarchy, ref itemId, false);
            }
            catch (OmoException ex)
            {
                // bug 5548473
                OracleSVCDbg.WriteLine(ex);
                // Unlike the editor handlers, this catch also treats database not-exists error
                // codes as a missing object.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Package object no longer exists in the database", 0, ex);
                // verify error - object deleted or not
                if ((OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode) ||
                    (OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode)))
                    HandleObjectNotFound(itemId);
            }
            catch (Exception e)
            {
                // bug 3757195
                OracleSVCDbg.WriteLine(e);
                // Other exceptions are logged only; this method has no finally block.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Exception when Compiling package object", 0, e);
            }
        }
        /// <summary>
        /// Shows the generate-SQL dialog for the package, with its body added when one exists,
        /// after refreshing the object and its tree node.
        /// </summary>
        internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
        {
            // NOTE: catch *all* exceptions w/in parent func - so cmd will always be enabled once its clicked...
            string methodName = "OraclePackageCommandHandler.OnGenerateCreateScript";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName,
                "Begin Generating Create Script for package object", 0);
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor dataHierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = dataHierarchy.Connection.ConnectionSupport as
                OracleConnectionSupport;
            int itemId = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                string packageName = dataHierarchy.GetObjectProperty(itemId,
                    "Name") as string;
                string schemaName = dataHierarchy.GetObjectProperty(itemId,
                    "Owner") as string;
                // Connection context for the owner schema, as in the other handlers.
                OracleUILConnCtx objuilConnCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Omo.Package packageOMO = objuilConnCtx.GetPackage(packageName, schemaName);
                // bug 5822153: OMO.Package might not exist so handle exception
                if (packageOMO == null || packageOMO.State == Omo.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        methodName, String.Format("Error - Cannot generate create script for package: {0}." +
                        "{1}. Package object does not exist in the database", schemaName, packageName), 0);
                    HandleObjectNotFound(itemId);
                    return;
                }
                // Initialize runs only when needed; Refresh then reloads the object, so Body below
                // reflects the current database state.
                if (!packageOMO.IsInitialized)
                    packageOMO.Initialize();
                // The tree node is refreshed after the object is refreshed.
                packageOMO.Refresh();
                // bug_5618275: has to refresh omo
                OracleBaseCommandHandler.HierarchyRefreshNode(dataHierarchy, itemId, false);
                // give both package spec generation and package body generation
                if (packageOMO.Body != null)
                    new OracleUILGenerateSqlDialog(objuilConnCtx.UILConn,
                        new Omo.OmoObject[] { packageOMO, packageOMO.Body }).Run();
                else
                    new OracleUILGenerateSqlDialog(objuilConnCtx.UILConn,
                        new Omo.OmoObject[] { packageOMO }).Run();
            }
            catch (OmoException ex)
            {
                // bug 5548473
                OracleSVCDbg.WriteLine(ex);
                // Deleted and not-exists errors both mark the node, as in CompileNode.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Package object no longer exists in the database", 0, ex);
                // verify error - object deleted or not
                if ((OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode) ||
                    (OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode)))
                    HandleObjectNotFound(itemId);
            }
            catch (Exception e)
            {
                // Other exceptions are logged only.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    methodName, "Exception when Generating Create Script for package object", 0, e);
            }
            finally
            {
                // Written on every path, including the early return.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                    "End Generating Create Script for package object", 0);
            }
        }
        /// <summary>
        /// First drop stage: assigns both out parameters before any call can throw, looks up the
        /// package, and lets OnObjectDeletedPromptUser decide the return value.
        /// </summary>
        protected override bool OnPreDropData(string objectName, string schemaName, string nodeName,
                                              int itemId, string objTypename,
                                              OracleUILConnCtx connCtx, out Omo.OmoObject omoObject,
                                              out bool bCanForceDrop)
        {
            omoObject = null;
            // Packages never offer a forced drop.
            bCanForceDrop = false;
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            // GetPackage may return null; omoObject is handed on as returned.
            omoObject = connCtx.GetPackage(objectName, schemaName);
            // The final false and TypeOfDatabaseObject.Package are passed as fixed values for
            // every package drop.
            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename,
                            TypeOfDatabaseObject.Package, false);
        }
        /// <summary>
        /// Second drop stage: with justDoTheCleanUp false it shows the drop SQL in the output pane
        /// and drops the package; in both cases it then runs the base cleanup.
        /// </summary>
        protected override void OnDropData(Omo.OmoObject omoObject, OracleUILConnCtx connCtx,
                                           int itemId, bool justDoTheCleanUp)
        {
            // A null object returns at once, and the base cleanup is not run either.
            if (null == omoObject)
                return;
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            // The object is initialized before its name and owner are read.
            Omo.Package package = omoObject as Omo.Package;
            package.Initialize();
            Omo.PackageBody packageBody = connCtx.GetPackageBody(package.Name, package.OwnerSchemaName);
            // With justDoTheCleanUp true no SQL runs; only the base cleanup below takes place.
            if (!justDoTheCleanUp)
            {
                // The SQL shown and the drop both use OracleUILConn.AppendSchemaName, so the
                // displayed text is built with the same flag as the statement executed.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(package.GetDropSQL(OracleUILConn.AppendSchemaName));
                package.Drop(OracleUILConn.AppendSchemaName);
            }
            package = null;
            // The base class receives the original omoObject argument.
            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }
    }//eoc
}//eons
