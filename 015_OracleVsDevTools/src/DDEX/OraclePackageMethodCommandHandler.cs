using System;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Handles the menu commands for a routine inside a package: edit specification, edit body,
    /// run, run in debug mode and step into.
    /// </summary>
    internal class OraclePackageMethodCommandHandler : OracleBaseCommandHandler
    {
        public OraclePackageMethodCommandHandler()
            : base()
        {}
        /// <summary>
        /// Each command is registered under the same command set with ids 38, 39, 33, 67 and 60;
        /// the uint id on the menu object and the int id in the OleCommand key must stay equal.
        /// </summary>
        protected override void InitializeCommands()
		{
			// Event handler for edit package specification command
			OracleVSGCmd menu = new OracleVSGCmd(OracleRESSat.guidCmdSet, 38u);
			menu.On = true;
			menu.Hidden = false;
			menu.Enabled = true;
			menu.Execed += new OracleVSGCmdExecHandler(this.OnEditSpecification);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 38), menu);

			// Event handler for edit package body command
			menu = new OracleVSGCmd(OracleRESSat.guidCmdSet, 39u);
			menu.On = true;
			menu.Hidden = false;
			menu.Enabled = true;
			menu.Execed +=new OracleVSGCmdExecHandler(this.OnEditBody);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 39), menu);

			// Event handler for run method command
			menu = new OracleVSGCmd(OracleRESSat.guidCmdSet, 33u);
			menu.On = true;
			menu.Hidden = false;
			menu.Enabled = true;
			menu.Execed += new OracleVSGCmdExecHandler(this.OnRun);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 33), menu);

			// Event handler for run method in debug mode command
			menu = new OracleVSGCmd(OracleRESSat.guidCmdSet, 67u);
			menu.On = true;
			menu.Hidden = false;
			menu.Enabled = true;
			menu.Execed += new OracleVSGCmdExecHandler(this.OnRunDebug);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 67), menu);

			// Event handler for step into method command
			menu = new OracleVSGCmd(OracleRESSat.guidCmdSet, 60u);
			menu.On = true;
			menu.Hidden = false;
			menu.Enabled = true;
			menu.Execed += new OracleVSGCmdExecHandler(this.OnStepInto);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 60), menu);
		}
		/// <summary>
		/// GetCommandStatus
		/// </summary>
		/// <param name="itemIds"></param>
		/// <param name="command"></param>
		/// <param name="textType"></param>
		/// <param name="status"></param>
		/// <returns></returns>
		public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status )
		{
            // get the package method's name, owner and package  name
			object[] arr_objids = null;

			// The base status is taken first; only the edit-body command then gets its extra body
			// check.
			status = base.GetCommandStatus(itemIds, command, textType, status);

			// Edit package body command
			if (status.Supported && command.CommandId == 39)
			{
				bool enable = true;         
				OracleConnectionSupport vCOS = base.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(vCOS.UILConnection.Name);

				foreach (int itemId in itemIds)
				{
					arr_objids = base.DataViewHierarchyAccessor.GetObjectIdentifier(itemId);

					// arr_objids[1] is the package name, arr_objids[4] is the owner name
					OracleUILConnCtx uilConCtx = vCOS.GetOracleUILConnectionCtx(arr_objids[4] as string);
					Oracle.Management.Omo.Package pkg = uilConCtx.GetPackage((string)arr_objids[1], (string)arr_objids[4]);

					if (pkg == null)
					{
						enable = false;
						break;
					}

					// The package is initialized before Body is read, since Body is only checked
					// after initialization here.
					if (pkg.IsInitialized == false)
						pkg.Initialize();

					// The edit-body command is enabled only if every selected item's package
					// exists and has a body; one failing item disables it for the whole selection,
					// and an empty selection leaves it enabled.
					if (pkg.Body == null)
					{
						enable = false;
						break;
					}
				}				
				status.Enabled = enable;
			}

			return status;
		}

        private void OnEditSpecification(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OraclePackageMethodCommandHandler.OnEditSpecification", "Begin launching PL/SQL editor with package specification for package method", 0, null);
            OnEditMethod(sender, args, false);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePackageMethodCommandHandler.OnEditSpecification", "End launching PL/SQL editor with package specification for package method", 0, null);
        }

        private void OnEditBody(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OraclePackageMethodCommandHandler.OnEditBody", "Begin launching PL/SQL editor with package body for package method", 0, null);
            OnEditMethod(sender, args, true);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePackageMethodCommandHandler.OnEditBody", "End launching PL/SQL editor with package body for package method", 0, null);
        }

        /// <summary>
        /// Opens the specification or body source in an editor; editBody picks which one and also
        /// picks the node paths and event ids used below.
        /// </summary>
        private void OnEditMethod(object sender, OracleVSGCmdExecArgs args, bool editBody)
		{
			OracleCommandArguments vCommandArgs = args.Args[0] as OracleCommandArguments;
			DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connectionSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int methodItemId = vCommandArgs.m_vItemID;

			try
			{
				OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

				// Package method's name
				string methodName = hierAccessor.GetObjectProperty(methodItemId, "Name") as string;
				// Package's owner
				string packageOwner = hierAccessor.GetObjectProperty(methodItemId, "Owner") as string;
				// Package's name
				string packageName = hierAccessor.GetObjectProperty(methodItemId, "Package") as string;
				// Overload number
				uint overLoadNumber = (uint)hierAccessor.GetObjectProperty(methodItemId, "Id");
				OracleUILConnCtx uilConCtx = connectionSupport.GetOracleUILConnectionCtx(packageOwner);

				Oracle.Management.Omo.Package package = uilConCtx.GetPackage(packageName, packageOwner);

				if (package == null || package.State == ObjectState.NotInDatabase)
				{
					// When the package is gone, the parent node of the method (the package node)
					// is reported as not found, not the method itself; if that node cannot be
					// resolved (-1), nothing is logged or removed and the command simply returns.
					int packageItemId = hierAccessor.GetItemIdFromNodePath(OracleEventCommandHandler.GetNodePath(hierAccessor, (int)hierAccessor.GetProperty(methodItemId, (int)__VSHPROPID.VSHPROPID_Parent)));
					if (packageItemId != -1)
					{
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageMethodCommandHandler.OnEditMethod", string.Format("Error - Cannot edit package method: {0} for package: {1}.{2}. Package object does not exist in the database", methodName, packageOwner, packageName), 0, null);
						this.HandleObjectNotFound(packageItemId);
					}
					return;
				}

				if (package.IsInitialized == false)
					package.Initialize();

				// Get the package method with the specified name and overload number
				PackageMethod method = null;

				// If overload number is 0, this is the case where this package method
				// does not have an overload number and does not have multiple overloads.
				if (overLoadNumber == (uint)0)
				{
					// With no overload number the lookup is by the name wrapped in double quotes,
					// so the key must match that quoted form exactly; an unquoted name would not
					// be found.
					method = package.Methods[string.Format("\"{0}\"", methodName)];
				}
				else
				{
					// else, there exists multiple overloads with the same package method name. We need
					// to look through all the overloads to find the right one having the overload number.
					foreach (PackageMethod overLoadMethod in package.Methods)
					{
						// Overloads are matched on both name and overload number; the uint "Id" is
						// cast to int for the comparison, and the first match wins.
						if (overLoadMethod.Name == methodName && overLoadMethod.OverLoadNumber == (int)overLoadNumber)
						{
							method = overLoadMethod;
							break;
						}
					}
				}

				// The package exists but this method no longer does, so only the method node is
				// dropped from the hierarchy.
				if (method == null)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageMethodCommandHandler.OnEditMethod", string.Format("Error - Cannot edit package method: {0} for package: {1}.{2}. Package method does not exist in package object in the database", methodName, packageOwner, packageName), 0, null);
					this.HandleObjectNotFound(methodItemId);
					return;
				}


				int packageFolderItemId = (int)hierAccessor.GetProperty(methodItemId, (int)__VSHPROPID.VSHPROPID_Parent);
				string packageFolderNodePath = OracleEventCommandHandler.GetNodePath(hierAccessor, packageFolderItemId);
				string objNodePath;
				// Construct the node path to the package spec
				if (!editBody)
				{
					objNodePath = packageFolderNodePath;
					packageFolderNodePath = OracleEventCommandHandler.GetNodePath(hierAccessor, (int)hierAccessor.GetProperty(packageFolderItemId, (int)__VSHPROPID.VSHPROPID_Parent));
				}
				else // Construct the node path to the package body
				{
					// The body node id is built from the "PackageBody" type with owner and package
					// name, so it must stay in step with how the hierarchy names body nodes.
					objNodePath = packageFolderNodePath + "/" +
						OracleEventCommandHandler.OwnerNameBuildObjectId("PackageBody", packageOwner, packageName);
				}

				// Event handler for refreshing a deleted package source object
				OracleRefreshObjectEventCommandHandler refreshEventHandler = new OracleRefreshObjectEventCommandHandler(hierAccessor, packageFolderNodePath, objNodePath);

				// The refresh handler is handed to the editor so a deleted package source can be
				// refreshed from the same node paths used for save and compile below.
				OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(method, uilConCtx, null, editBody, false, refreshEventHandler);

				// Save and compile handlers are attached only when an editor window was returned;
				// 45 is used for the body and 44 for the specification, matching the same editBody
				// choice.
				if (doc != null)
				{
					// Event handler for saving modified doc 
					OracleSaveObjectEventCommandHandler saveEventHandler = new OracleSaveObjectEventCommandHandler(hierAccessor, packageFolderNodePath, objNodePath);
					if (editBody)
						saveEventHandler.AttachEventHandler(doc, 45);
					else
						saveEventHandler.AttachEventHandler(doc, 44);

					// Event handler for compiling modified doc
					OracleCompileObjectEventCommandHandler compileEventHandler = new OracleCompileObjectEventCommandHandler(hierAccessor, packageFolderNodePath, objNodePath);
					if (editBody)
						compileEventHandler.AttachEventHandler(doc, 45);
					else
						compileEventHandler.AttachEventHandler(doc, 44);
				}
			}
			catch (OmoException omoexp)
			{
				OracleSVCDbg.WriteLine(omoexp);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageMethodCommandHandler.OnEditMethod", "Package object no longer exists in the database", 0, omoexp);
				// Tells hiearchy accessor we no longer includes the package object scoped by the current schema.
				if (OracleOmoErrors.OBJECT_DELETED == omoexp.ErrorCode)
					this.HandleObjectNotFound(methodItemId);
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageMethodCommandHandler.OnEditMethod", "Exception when launching PL/SQL editor for package method", 0, e);
			}
		} 

		/// <summary>
		/// Runs the method through the run dialog after finding the exact overload; the finally
		/// block makes sure the exit log entry is always written.
		/// </summary>
		private void OnRun(object sender, OracleVSGCmdExecArgs args)
		{
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OraclePackageMethodCommandHandler.OnRun", "Begin executing package method", 0, null);
			OracleCommandArguments vCommandArgs = args.Args[0] as OracleCommandArguments;
			DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connectionSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int methodItemId = vCommandArgs.m_vItemID;     
			try
			{
				try
				{
					OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
                    // Package method's name
                    string methodName = hierAccessor.GetObjectProperty(methodItemId, "Name") as string;
                    // Package's owner
                    string packageOwner = hierAccessor.GetObjectProperty(methodItemId, "Owner") as string;
                    // Package's name
                    string packageName = hierAccessor.GetObjectProperty(methodItemId, "Package") as string;
                    // Overload number
                    uint overLoadNumber = (uint)hierAccessor.GetObjectProperty(methodItemId, "Id");
                    OracleUILConnCtx uilConCtx = connectionSupport.GetOracleUILConnectionCtx(packageOwner);

                    Oracle.Management.Omo.Package package = uilConCtx.GetPackage(packageName, packageOwner);

					if (package == null || package.State == ObjectState.NotInDatabase)
					{
						int packageItemId = hierAccessor.GetItemIdFromNodePath(OracleEventCommandHandler.GetNodePath(hierAccessor, (int)hierAccessor.GetProperty(methodItemId, (int)__VSHPROPID.VSHPROPID_Parent)));
						if (packageItemId != -1)
						{
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageMethodCommandHandler.OnRunMethod", string.Format("Error - Cannot run package method: {0} for package: {1}.{2}. Package object does not exist in the database", methodName, packageOwner, packageName), 0, null);
							this.HandleObjectNotFound(packageItemId);
						}
						return;
					}

					if (package.IsInitialized == false)
						package.Initialize();

					// Get the package method with the specified name and overload number
					PackageMethod method = null;

					// If overload number is 0, this is the case where this package method
					// does not have an overload number and does not have multiple overloads.
					if (overLoadNumber == (uint)0)
					{
						method = package.Methods[string.Format("\"{0}\"", methodName)];
					}
					else
					{
						// else, there exists multiple overloads with the same package method name. We need
						// to look through all the overloads to find the right one having the overload number.
						foreach (PackageMethod overLoadMethod in package.Methods)
						{
							if (overLoadMethod.Name == methodName && overLoadMethod.OverLoadNumber == (int)overLoadNumber)
							{
								method = overLoadMethod;
								break;
							}
						}
					}

					if (method == null)
					{
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageMethodCommandHandler.OnRun", string.Format("Error - Cannot run package method: {0} for package: {1}.{2}. Package method does not exist in package object in the database", methodName, packageOwner, packageName), 0, null);
						this.HandleObjectNotFound(methodItemId);
						return;
					}

					// The method is initialized before the dialog is built, which reads it.
					if (method.IsInitialized == false)
						method.Initialize();

					OracleUILRunDialog vRunMthdDlg = new OracleUILRunDialog(method, uilConCtx.UILConn);
					vRunMthdDlg.Run();
				}
				catch (OmoException omoexp)
				{
					OracleSVCDbg.WriteLine(omoexp);
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageMethodCommandHandler.OnRun", "Package method no longer exists in the database", 0, omoexp);
					// Tells hiearchy accessor we no longer includes the method.
					if (OracleOmoErrors.OBJECT_DELETED == omoexp.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoexp.ErrorCode))
						this.HandleObjectNotFound(methodItemId);
				}
				catch (Exception e)
				{
					OracleIntEx ooreIntExp = e as OracleIntEx;
						// A user cancel in the run dialog is not an error: it marks the command
						// cancelled and shows no message box.
						if (ooreIntExp != null && ooreIntExp.ExType == OracleIntExType.UserCancel)
					{
						args.Cancel = true;
					}
					else
					{
						OracleSVCDbg.WriteLine(e);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageMethodCommandHandler.OnRun", "Exception when executing package method", 0, e);
						OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
					}
				}
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePackageMethodCommandHandler.OnRun", "End executing package method", 0, null);
			}
		}

		/// <summary>
		/// Runs the method under the debugger; it may recompile the body with debug information
		/// first, using the save prompt.
		/// </summary>
		private void OnRunDebug(object sender, OracleVSGCmdExecArgs args)
		{
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OraclePackageMethodCommandHandler.OnRunDebug", "Begin executing package method in debugging mode", 0, null);
			OracleCommandArguments vCommandArgs = args.Args[0] as OracleCommandArguments;
			DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connectionSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int methodItemId = vCommandArgs.m_vItemID;     
			try
			{
				try
				{
					OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
                    // Package method's name
                    string methodName = hierAccessor.GetObjectProperty(methodItemId, "Name") as string;
                    // Package's owner
                    string packageOwner = hierAccessor.GetObjectProperty(methodItemId, "Owner") as string;
                    // Package's name
                    string packageName = hierAccessor.GetObjectProperty(methodItemId, "Package") as string;
                    // Overload number
                    uint overLoadNumber = (uint)hierAccessor.GetObjectProperty(methodItemId, "Id");
                    OracleUILConnCtx uilConCtx = connectionSupport.GetOracleUILConnectionCtx(packageOwner);
					Oracle.Management.Omo.Package package = uilConCtx.GetPackage(packageName, packageOwner);

					if (package == null || package.State == ObjectState.NotInDatabase)
					{
						int packageItemId = hierAccessor.GetItemIdFromNodePath(OracleEventCommandHandler.GetNodePath(hierAccessor, (int)hierAccessor.GetProperty(methodItemId, (int)__VSHPROPID.VSHPROPID_Parent)));
						if (packageItemId != -1)
						{
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageMethodCommandHandler.OnRunDebug", string.Format("Error - Cannot run package method: {0} in debugging mode for package: {1}.{2}. Package object does not exist in the database", methodName, packageOwner, packageName), 0, null);
							this.HandleObjectNotFound(packageItemId);
						}
						return;
					}

					if (package.IsInitialized == false)
						package.Initialize();

					// Get the package method with the specified name and overload number
					PackageMethod method = null;

					// If overload number is 0, this is the case where this package method
					// does not have an overload number and does not have multiple overloads.
					if (overLoadNumber == (uint)0)
					{
						method = package.Methods[string.Format("\"{0}\"", methodName)];
					}
					else
					{
						// else, there exists multiple overloads with the same package method name. We need
						// to look through all the overloads to find the right one having the overload number.
						foreach (PackageMethod overLoadMethod in package.Methods)
						{
							if (overLoadMethod.Name == methodName && overLoadMethod.OverLoadNumber == (int)overLoadNumber)
							{
								method = overLoadMethod;
								break;
							}
						}
					}

					if (method == null)
					{
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageMethodCommandHandler.OnRunDebug", string.Format("Error - Cannot run package method: {0} in debugging mode for package: {1}.{2}. Package method does not exist in package object in the database", methodName, packageOwner, packageName), 0, null);
						this.HandleObjectNotFound(methodItemId);
						return;
					}

					// If a debugger session is already running, the command returns quietly
					// without starting another one.
					if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning == true)
						return;

					if (method.IsInitialized == false)
						method.Initialize();

					// Recompiling is needed only when a body exists and was not compiled with
					// debug information; a package with no body never triggers it.
					bool needToRecompile = (package.Body != null && (package.Body as SourceTypeBase).IsCompiledWithDebug == false);
					string nodePath = null;
					// The node path is saved before the prompt only for VisualStudioVersion
					// VSVersion8, because the method's item id is looked up again from this path
					// after recompiling.
					if (needToRecompile && OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
						nodePath = OracleEventCommandHandler.GetNodePath(hierAccessor, methodItemId);

					// Prompting user to save the spec and body for package, function and procedure.  For trigger, 
					// only body needs to be saved.		
					if (OracleUILMethodDoc.PromptForSaveDuringDebug(method, uilConCtx) == true)
					{
						// If the package body has been recompiled with debug, refresh the hierarchy node
						if (needToRecompile == true && (package.Body as SourceTypeBase).IsCompiledWithDebug == true)
						{
							// Reset the new added methodItemId.
							if (nodePath != null)
								methodItemId = hierAccessor.GetItemIdFromNodePath(nodePath);

							// If the node does not yet show IsCompiledWithDebug, its parent is
							// refreshed; HierarchyCompileNodeRefresh takes the id by ref and may
							// change it.
							if ((bool)hierAccessor.GetObjectProperty(methodItemId, "IsCompiledWithDebug") != true)
							{
								methodItemId = (int)hierAccessor.GetProperty(methodItemId, (int)__VSHPROPID.VSHPROPID_Parent);
								OracleBaseCommandHandler.HierarchyCompileNodeRefresh(hierAccessor, ref methodItemId, false);
							}
						}

                        // The debugger is started with the package body debug type; method.Parent
                        // supplies the schema and name of the package that holds the method.
                        OracleProviderUtilities.StartDebuggerForDirDbg(connectionSupport, uilConCtx, OracleVSGDebugType.PackageBodyType, OracleVSGDirectDebugMode.RunDebug, packageOwner, methodName, method.Parent.OwnerSchemaName, method.Parent.Name);
					}
				}
				catch (OmoException omoexp)
				{
					OracleSVCDbg.WriteLine(omoexp);
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageMethodCommandHandler.OnRunDebug", "Package method no longer exists in the database", 0, omoexp);
					// Tells hiearchy accessor we no longer includes the package object.
					if (OracleOmoErrors.OBJECT_DELETED == omoexp.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoexp.ErrorCode))
						this.HandleObjectNotFound(methodItemId);
				}
				catch (Exception e)
				{
					OracleIntEx ooreIntExp = e as OracleIntEx;
					if (ooreIntExp != null && ooreIntExp.ExType == OracleIntExType.UserCancel)
					{
						args.Cancel = true;
					}
					else
					{
						OracleSVCDbg.WriteLine(e);
						// Unlike the other handlers, this log entry is written without the
						// exception object, so the stack trace appears only in the debug output
						// line above.
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageMethodCommandHandler.OnRunDebug", "Exception when executing package method in debugging mode", 0, null);
						OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
					}
				}
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePackageMethodCommandHandler.OnRunDebug", "End executing package method in debugging mode", 0, null);
			}
		}

		/// <summary>
		/// Steps into the method under the debugger, following the same steps as run-debug.
		/// </summary>
		private void OnStepInto(object sender, OracleVSGCmdExecArgs args)
		{
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OraclePackageMethodCommandHandler.OnStepInto", "Begin step into package method in debugging mode", 0, null);
			OracleCommandArguments vCommandArgs = args.Args[0] as OracleCommandArguments;
			DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connectionSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int methodItemId = vCommandArgs.m_vItemID;     
			try
			{
				try
				{
					OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
                    // Package method's name
                    string methodName = hierAccessor.GetObjectProperty(methodItemId, "Name") as string;
                    // Package's owner
                    string packageOwner = hierAccessor.GetObjectProperty(methodItemId, "Owner") as string;
                    // Package's name
                    string packageName = hierAccessor.GetObjectProperty(methodItemId, "Package") as string;
                    // Overload number
                    uint overLoadNumber = (uint)hierAccessor.GetObjectProperty(methodItemId, "Id");
                    OracleUILConnCtx uilConCtx = connectionSupport.GetOracleUILConnectionCtx(packageOwner);

                    Oracle.Management.Omo.Package package = uilConCtx.GetPackage(packageName, packageOwner);

					if (package == null || package.State == ObjectState.NotInDatabase)
					{
						int packageItemId = hierAccessor.GetItemIdFromNodePath(OracleEventCommandHandler.GetNodePath(hierAccessor, (int)hierAccessor.GetProperty(methodItemId, (int)__VSHPROPID.VSHPROPID_Parent)));
						if (packageItemId != -1)
						{
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageMethodCommandHandler.OnStepInto", string.Format("Error - Cannot step into package method: {0} for package: {1}.{2}. Package object does not exist in the database", methodName, packageOwner, packageName), 0, null);
							this.HandleObjectNotFound(packageItemId);
						}
						return;
					}

					if (package.IsInitialized == false)
						package.Initialize();

					// Get the package method with the specified name and overload number
					PackageMethod method = null;

					// If overload number is 0, this is the case where this package method
					// does not have an overload number and does not have multiple overloads.
					if (overLoadNumber == (uint)0)
					{
						method = package.Methods[string.Format("\"{0}\"", methodName)];
					}
					else
					{
						// else, there exists multiple overloads with the same package method name. We need
						// to look through all the overloads to find the right one having the overload number.
						foreach (PackageMethod overLoadMethod in package.Methods)
						{
							if (overLoadMethod.Name == methodName && overLoadMethod.OverLoadNumber == (int)overLoadNumber)
							{
								method = overLoadMethod;
								break;
							}
						}
					}

					if (method == null)
					{
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageMethodCommandHandler.OnStepInto", string.Format("Error - Cannot step into package method: {0} for package: {1}.{2}. Package method does not exist in package object in the database", methodName, packageOwner, packageName), 0, null);
						this.HandleObjectNotFound(methodItemId);
						return;
					}

					if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning == true)
						return;

					if (method.IsInitialized == false)
						method.Initialize();

					// Same recompile check as for run-debug: only a body not compiled with debug
					// needs it.
					bool needToRecompile = (package.Body != null && (package.Body as SourceTypeBase).IsCompiledWithDebug == false);
					string nodePath = null;
					if (needToRecompile && OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
						nodePath = OracleEventCommandHandler.GetNodePath(hierAccessor, methodItemId);

					// Prompting user to save the spec and body for package, function and procedure.  For trigger, 
					// only body needs to be saved.		
					if (OracleUILMethodDoc.PromptForSaveDuringDebug(method, uilConCtx) == true)
					{
						// If the package body has been recompiled with debug, refresh the hierarchy node
						if (needToRecompile == true && (package.Body as SourceTypeBase).IsCompiledWithDebug == true)
						{
							// Reset the new added methodItemId.
							if (nodePath != null)
								methodItemId = hierAccessor.GetItemIdFromNodePath(nodePath);

							if ((bool)hierAccessor.GetObjectProperty(methodItemId, "IsCompiledWithDebug") != true)
							{
								methodItemId = (int)hierAccessor.GetProperty(methodItemId, (int)__VSHPROPID.VSHPROPID_Parent);
								OracleBaseCommandHandler.HierarchyCompileNodeRefresh(hierAccessor, ref methodItemId, false);
							}
						}

                        // Same as run-debug except for the StepInto mode, so changes to the setup
                        // steps must be made in both handlers.
                        OracleProviderUtilities.StartDebuggerForDirDbg(connectionSupport, uilConCtx, OracleVSGDebugType.PackageBodyType, OracleVSGDirectDebugMode.StepInto, packageOwner, methodName, method.Parent.OwnerSchemaName, method.Parent.Name);
					}
				}
				catch (OmoException omoexp)
				{
					OracleSVCDbg.WriteLine(omoexp);
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageMethodCommandHandler.OnStepInto", "Package method no longer exists in the database", 0, omoexp);
					// Tells hiearchy accessor we no longer includes the package object.
					if (OracleOmoErrors.OBJECT_DELETED == omoexp.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoexp.ErrorCode))
						this.HandleObjectNotFound(methodItemId);
				}
				catch (Exception e)
				{
					OracleIntEx ooreIntExp = e as OracleIntEx;
							if (ooreIntExp != null && ooreIntExp.ExType == OracleIntExType.UserCancel)
					{
						args.Cancel = true;
					}
					else
					{
						OracleSVCDbg.WriteLine(e);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageMethodCommandHandler.OnStepInto", "Exception when step into package method in debugging mode", 0, e);
						OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
					}
				}
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePackageMethodCommandHandler.OnStepInto", "End step into package method in debugging mode", 0, null);
			}
		}
	}
}
