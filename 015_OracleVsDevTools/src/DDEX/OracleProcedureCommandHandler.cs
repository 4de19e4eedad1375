/*
 * Handles the context-menu commands for a stored procedure node in the data view hierarchy.
 * InitializeCommands stores each command in m_vCommands, keyed by its command set GUID and numeric
 * ID, and hooks an Execed handler to it. The edit, run, debug, compile and script handlers follow
 * one path: take the node's item id from the first command argument and read its Name and Owner.
 * They then get a connection context for that owner and fetch the StoredProcedure, calling
 * HandleObjectNotFound and stopping if it is missing. Otherwise they initialize it when needed and
 * act on it. A drop runs in two stages: OnPreDropData fetches the procedure and prompts, then
 * OnDropData runs the drop and the base cleanup.
 */
using System;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleProcedureCommandHandler : OracleBaseCommandHandler
	{
		public OracleProcedureCommandHandler()
			: base()
		{
		}

		/// <summary>
		/// Each block builds an OracleVSGCmd that starts on, visible and enabled, and hooks its
		/// Execed event. It then adds the command under an OleCommand with the same GUID and ID, so
		/// the two IDs in each block have to match.
		/// </summary>
		protected override void InitializeCommands()
		{
			OracleVSGCmd omoCmd;

			// Edit
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 3u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnEdit);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 3), omoCmd);

			// Run
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 33u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnRun);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 33), omoCmd);

			// Run Debug
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 67u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnRunDebug);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 67), omoCmd);

			// Step Into
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 60u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnStepInto);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 60), omoCmd);

			// Compile
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 35u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnCompile);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 35), omoCmd);

			// Compile Debug
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 61u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnCompileDebug);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 61), omoCmd);

			// Generate Create Script
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62), omoCmd);
			// Generate Scripts to Project
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,
								  87u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
										87),
										omoCmd);

			// Drop
			omoCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
			m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), omoCmd);

			// Privileges
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), omoCmd);

			// Query Command
			omoCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
			omoCmd.On = true;
			omoCmd.Hidden = false;
			omoCmd.Enabled = true;
			omoCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), omoCmd);
		}

		/// <summary>
		/// Opens the procedure in a PL/SQL code editor window and hooks refresh, save and compile
		/// event handlers to it. Each handler is given the parent and node paths of this hierarchy
		/// item.
		/// </summary>
		void OnEdit(object sender, OracleVSGCmdExecArgs args)
		{
			string strMethodName = "OracleProcedureCommandHandler.OnEdit";

			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
								 strMethodName,
								 "Begin launching PL/SQL editor for procedure object",
								 0,
								 null);

			// Expects the first argument to be an OracleCommandArguments. Its m_vItemID is the
			// hierarchy item the command was invoked on.
			OracleCommandArguments ca = args.Args[0] as OracleCommandArguments;
			Microsoft.VisualStudio.Data.DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int ndItemId = ca.m_vItemID;

			try
			{
				// Called with the connection name before any lookup, as every handler in this
				// class does.
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				string procName = hierAccessor.GetObjectProperty(ndItemId, "Name") as string;
				string procOwner = hierAccessor.GetObjectProperty(ndItemId, "Owner") as string;
				// The context is requested for the procedure's owner, and the lookup passes both
				// the name and the owner.
				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(procOwner);
				Oracle.Management.Omo.StoredProcedure procObj = connCtx.GetStoredProcedure(procName, procOwner);
				// A null result or a NotInDatabase state means the node no longer matches the
				// database. HandleObjectNotFound deals with the node and the method returns, while
				// the finally block still logs the exit.
				if (procObj == null ||
					procObj.State == ObjectState.NotInDatabase)
				{
					HandleObjectNotFound(ndItemId, new object[] { });
					return;
				}
				// Initialization is skipped when the object already reports IsInitialized.
				if (!procObj.IsInitialized)
					procObj.Initialize();
				// Both paths are computed from item ids before the editor opens: the parent id
				// comes from VSHPROPID_Parent. The event handlers receive these path strings, not
				// item ids.
				string parentNodePath = OracleEventCommandHandler.GetNodePath(hierAccessor, 
					(int)hierAccessor.GetProperty(ndItemId, (int)__VSHPROPID.VSHPROPID_Parent));
				string nodePath = OracleEventCommandHandler.GetNodePath(hierAccessor, ndItemId);
				// This refresh handler is passed straight to LaunchDocWindow, so it is connected
				// whether or not an editor is returned.
				OracleRefreshObjectEventCommandHandler eventHandler = new OracleRefreshObjectEventCommandHandler(hierAccessor, parentNodePath, nodePath);

				// When LaunchDocWindow returns null, the save and compile handlers are never
				// created. When it returns an editor, both are attached to it with the same code
				// 39.
				OracleUILMethodDoc codeEditor = OracleUILMethodDoc.LaunchDocWindow(procObj, connCtx, null, false, false, eventHandler);
				if (codeEditor != null)
				{
					OracleSaveObjectEventCommandHandler saveEventHandler = new OracleSaveObjectEventCommandHandler(hierAccessor, parentNodePath, nodePath);
					saveEventHandler.AttachEventHandler(codeEditor, 39);

					OracleCompileObjectEventCommandHandler compileEventHandler = new OracleCompileObjectEventCommandHandler(hierAccessor, parentNodePath, nodePath);
					compileEventHandler.AttachEventHandler(codeEditor, 39);
				}
			}
			catch (OmoException ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Procedure object no longer exists in the database",
									 0,
									 ex);
				// This handler treats only OBJECT_DELETED as a vanished object. Other Omo errors
				// are traced and logged but leave the node alone.
				if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode)
				{
					HandleObjectNotFound(ndItemId, new object[] { });
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Exception when launching PL/SQL editor for procedure object",
									 0,
									 ex);
			}
			finally
			{
				// Runs on every exit, including the early return after HandleObjectNotFound.
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
									 strMethodName,
									 "End launching PL/SQL editor for procedure object",
									 0,
									 null);
			}
		}

		/// <summary>
		/// Wraps CompileNode in entry and exit log entries. CompileNode catches exceptions thrown
		/// inside its try block, so the exit entry is also written after a failed compile.
		/// </summary>
		internal override void OnCompile(object sender, OracleVSGCmdExecArgs args)
		{
			string strMethodName = "OracleProcedureCommandHandler.OnCompile";

			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
								 strMethodName,
								 "Begin compile procedure object",
								 0,
								 null);

			CompileNode(sender, args, OracleVSPLSCompileType.Compile);

			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
								 strMethodName,
								 "End compile procedure object",
								 0,
								 null);
		}

		/// <summary>
		/// Differs from OnCompile only in passing CompileDebug as the compile type, plus its log
		/// text.
		/// </summary>
		internal override void OnCompileDebug(object sender, OracleVSGCmdExecArgs args)
		{
			string strMethodName = "OracleProcedureCommandHandler.OnCompileDebug";

			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
								 strMethodName,
								 "Begin compile debug procedure object",
								 0,
								 null);

			CompileNode(sender, args, OracleVSPLSCompileType.CompileDebug);

			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
								 strMethodName,
								 "End compile debug procedure object",
								 0,
								 null);
		}

		/// <summary>
		/// Shared by OnCompile and OnCompileDebug. It compiles through
		/// OracleUILMethodDoc.CompileNode and refreshes the hierarchy node only when that call
		/// returns true. It writes no entry or exit log of its own; the callers do that.
		/// </summary>
		private void CompileNode(object sender, OracleVSGCmdExecArgs args, OracleVSPLSCompileType compileType)
		{
			string strMethodName = "OracleProcedureCommandHandler.CompileNode";

			OracleCommandArguments ca = args.Args[0] as OracleCommandArguments;
			Microsoft.VisualStudio.Data.DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int ndItemId = ca.m_vItemID;

			try
			{
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				string procName = hierAccessor.GetObjectProperty(ndItemId, "Name") as string;
				string procOwner = hierAccessor.GetObjectProperty(ndItemId, "Owner") as string;
				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(procOwner);
				Oracle.Management.Omo.StoredProcedure procObj = connCtx.GetStoredProcedure(procName, procOwner);
				if (procObj == null ||
					procObj.State == ObjectState.NotInDatabase)
				{
					HandleObjectNotFound(ndItemId, new object[] { });
					return;
				}
				if (!procObj.IsInitialized)
					procObj.Initialize();
				// compileType is Compile or CompileDebug. A false result leaves the hierarchy
				// unchanged.
				if (OracleUILMethodDoc.CompileNode(connCtx, procObj, compileType, null))
				{
					// ndItemId is passed by ref, so the refresh can replace it with a new id.
					// Nothing after this line reads it.
					OracleBaseCommandHandler.HierarchyCompileNodeRefresh(hierAccessor, ref ndItemId, false);
				}
			}
			catch (OmoException ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Procedure object no longer exists in the database",
									 0,
									 ex);
				// Here both OBJECT_DELETED and any code recognised by IsObjectNotExistsError mark
				// the node as not found.
				if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || 
					OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
				{
					HandleObjectNotFound(ndItemId, new object[] { });
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Exception when compiling procedure object",
									 0,
									 ex);
			}
		}

		/// <summary>
		/// Executes the procedure through OracleUILRunDialog, built over the UIL connection of the
		/// owner's context.
		/// </summary>
		void OnRun(object sender, OracleVSGCmdExecArgs args)
		{
			string strMethodName = "OracleProcedureCommandHandler.OnRun";

			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
								 strMethodName,
								 "Begin executing procedure",
								 0,
								 null);

			OracleCommandArguments ca = args.Args[0] as OracleCommandArguments;
			Microsoft.VisualStudio.Data.DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int ndItemId = ca.m_vItemID;

			try
			{
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				string procName = hierAccessor.GetObjectProperty(ndItemId, "Name") as string;
				string procOwner = hierAccessor.GetObjectProperty(ndItemId, "Owner") as string;
				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(procOwner);
				Oracle.Management.Omo.StoredProcedure procObj = connCtx.GetStoredProcedure(procName, procOwner);
				if (procObj == null ||
					procObj.State == ObjectState.NotInDatabase)
				{
					// Logs owner and name before marking the node not found. For owner HR and name
					// ADD_JOB the text reads "Error - Cannot run procedure: HR.ADD_JOB. Procedure
					// object does not exist in the database".
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
										 strMethodName,
										 string.Format("Error - Cannot run procedure: {0}.{1}. " +
													   "Procedure object does not exist in the database",
										 procOwner,
										 procName),
										 0,
										 null);
					HandleObjectNotFound(ndItemId, new object[] { });
					return;
				}
				if (!procObj.IsInitialized)
					procObj.Initialize();
				OracleUILRunDialog runDialog = new OracleUILRunDialog(procObj, connCtx.UILConn);
				runDialog.Run();
			}
			catch (OmoException ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Procedure object no longer exists in the database",
									 0,
									 ex);
				if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
					OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
				{
					HandleObjectNotFound(ndItemId, new object[] { });
				}
			}
			catch (Exception ex)
			{
				// User cancelled out of dialog, don't need to display any error.
				OracleIntEx omoEx = ex as OracleIntEx;
				// A UserCancel OracleIntEx sets args.Cancel and returns with no trace, log entry
				// or message box.
				if (omoEx != null && omoEx.ExType == OracleIntExType.UserCancel)
				{
					args.Cancel = true; // negate the change or exec call back is not performed
					return;
				}

				// Any other exception is traced, logged and shown to the user with its message
				// text and a single OK button.
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Exception when executing procedure",
									 0,
									 ex);
				OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
									 ex.Message,
									 0, OracleVSGMsgBoxBtns.Ok,
									 OracleVSGMsgBoxBtn.Ok,
									 OracleVSGMsgBoxIcon.NoIcon);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
									 strMethodName,
									 "End executing procedure",
									 0,
									 null);
			}
		}

		/// <summary>
		/// Starts the debugger on the procedure in RunDebug mode, but only after a save prompt that
		/// may leave the procedure compiled with debug.
		/// </summary>
		void OnRunDebug(object sender, OracleVSGCmdExecArgs args)
		{
			string strMethodName = "OracleProcedureCommandHandler.OnRunDebug";

			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
								 strMethodName,
								 "Begin executing procedure in debugging mode",
								 0,
								 null);

			OracleCommandArguments ca = args.Args[0] as OracleCommandArguments;
			Microsoft.VisualStudio.Data.DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int ndItemId = ca.m_vItemID;

			try
			{
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				string procName = hierAccessor.GetObjectProperty(ndItemId, "Name") as string;
				string procOwner = hierAccessor.GetObjectProperty(ndItemId, "Owner") as string;
				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(procOwner);
				Oracle.Management.Omo.StoredProcedure procObj = connCtx.GetStoredProcedure(procName, procOwner);
				if (procObj == null ||
					procObj.State == ObjectState.NotInDatabase)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
										 strMethodName,
										 string.Format("Error - Cannot run procedure: {0}.{1} " +
													   "in debugging mode. Procedure object does not exist in the database",
										 procOwner,
										 procName),
										 0,
										 null);
					HandleObjectNotFound(ndItemId, new object[] { });
					return;
				}
				// Returns without action when a debugger session is already running. The existence
				// check above runs first, so a stale node is still handled in that case.
				if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
					return;
				if (!procObj.IsInitialized)
					procObj.Initialize();

				// Records whether the procedure lacked debug compilation before the prompt, so a
				// change made during the prompt can be detected afterwards.
				bool bCompileDebug = !procObj.IsCompiledWithDebug;
				string realNodePath = null;
				if (bCompileDebug)
				{
					// The node path is captured only under VSVersion8, so that the item id can be
					// resolved again from it after the prompt. On other versions the original id
					// is kept.
					if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
						realNodePath = OracleEventCommandHandler.GetNodePath(hierAccessor, ndItemId);
				}

				// A false return skips the refresh and does not start the debugger.
				if (OracleUILMethodDoc.PromptForSaveDuringDebug(procObj, connCtx))
				{
					// Both conditions hold only when the procedure was not compiled with debug
					// before the prompt and is now. For example, false before and true after leads
					// to the node check below.
					if (bCompileDebug && procObj.IsCompiledWithDebug)
					{
						if (realNodePath != null)
							ndItemId = hierAccessor.GetItemIdFromNodePath(realNodePath);
						// The node's cached property is unboxed to bool. The node is refreshed
						// only if that property still reads false, and the refresh may update
						// ndItemId through the ref argument.
						if (!(bool)hierAccessor.GetObjectProperty(ndItemId, "IsCompiledWithDebug"))
							OracleBaseCommandHandler.HierarchyCompileNodeRefresh(hierAccessor, ref ndItemId, false);
					}

					// The debugger is started by owner and name, with the ProcedureType debug type
					// and RunDebug mode.
					OracleProviderUtilities.StartDebuggerForDirDbg(connSupport, connCtx, OracleVSGDebugType.ProcedureType, OracleVSGDirectDebugMode.RunDebug,
						procOwner, procName);
				}
			}
			catch (OmoException ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Procedure object no longer exists in the database",
									 0,
									 ex);
				if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
					OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
				{
					HandleObjectNotFound(ndItemId, new object[] { });
				}
			}
			catch (Exception ex)
			{
				// User cancelled out of dialog, don't need to display any error.
				OracleIntEx omoEx = ex as OracleIntEx;
				if (omoEx != null && omoEx.ExType == OracleIntExType.UserCancel)
				{
					args.Cancel = true; // negate the change or exec call back is not performed
					return;
				}

				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Exception when  executing procedure in debugging mode",
									 0,
									 ex);
				OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
									 ex.Message,
									 0, OracleVSGMsgBoxBtns.Ok,
									 OracleVSGMsgBoxBtn.Ok,
									 OracleVSGMsgBoxIcon.NoIcon);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
									 strMethodName,
									 "End executing procedure in debugging mode",
									 0,
									 null);
			}
		}

		/// <summary>
		/// Follows the same flow as OnRunDebug and differs only in its log text and in starting the
		/// debugger in StepInto mode.
		/// </summary>
		void OnStepInto(object sender, OracleVSGCmdExecArgs args)
		{
			string strMethodName = "OracleProcedureCommandHandler.OnStepInto";

			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
								 strMethodName,
								 "Begin step into procedure in debugging mode",
								 0,
								 null);

			OracleCommandArguments ca = args.Args[0] as OracleCommandArguments;
			Microsoft.VisualStudio.Data.DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int ndItemId = ca.m_vItemID;

			try
			{
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				string procName = hierAccessor.GetObjectProperty(ndItemId, "Name") as string;
				string procOwner = hierAccessor.GetObjectProperty(ndItemId, "Owner") as string;
				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(procOwner);
				Oracle.Management.Omo.StoredProcedure procObj = connCtx.GetStoredProcedure(procName, procOwner);
				if (procObj == null ||
					procObj.State == ObjectState.NotInDatabase)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
										 strMethodName,
										 string.Format("Error - Cannot step into procedure: {0}.{1}. " +
													   "Procedure object does not exist in the database",
										 procOwner,
										 procName),
										 0,
										 null);
					HandleObjectNotFound(ndItemId, new object[] { });
					return;
				}
				// Returns silently when a debugger is already running, after the existence check
				// has run.
				if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
					return;
				if (!procObj.IsInitialized)
					procObj.Initialize();

				bool bCompileDebug = !procObj.IsCompiledWithDebug;
				string realNodePath = null;
				if (bCompileDebug)
				{
					if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
						realNodePath = OracleEventCommandHandler.GetNodePath(hierAccessor, ndItemId);
				}

				if (OracleUILMethodDoc.PromptForSaveDuringDebug(procObj, connCtx))
				{
					if (bCompileDebug && procObj.IsCompiledWithDebug)
					{
						// As in OnRunDebug, the id is re-read from the saved path only when
						// running under VSVersion8.
						if (realNodePath != null)
							ndItemId = hierAccessor.GetItemIdFromNodePath(realNodePath);
						if (!(bool)hierAccessor.GetObjectProperty(ndItemId, "IsCompiledWithDebug"))
							OracleBaseCommandHandler.HierarchyCompileNodeRefresh(hierAccessor, ref ndItemId, false);
					}

					OracleProviderUtilities.StartDebuggerForDirDbg(connSupport, connCtx, OracleVSGDebugType.ProcedureType, OracleVSGDirectDebugMode.StepInto,
						procOwner, procName);
				}
			}
			catch (OmoException ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Procedure object no longer exists in the database",
									 0,
									 ex);
				if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
					OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
				{
					HandleObjectNotFound(ndItemId, new object[] { });
				}
			}
			catch (Exception ex)
			{
				// User cancelled out of dialog, don't need to display any error.
				OracleIntEx omoEx = ex as OracleIntEx;
				if (omoEx != null && omoEx.ExType == OracleIntExType.UserCancel)
				{
					args.Cancel = true; // negate the change or exec call back is not performed
					return;
				}

				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Exception when step into procedure in debugging mode",
									 0,
									 ex);
				OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
									 ex.Message,
									 0, OracleVSGMsgBoxBtns.Ok,
									 OracleVSGMsgBoxBtn.Ok,
									 OracleVSGMsgBoxIcon.NoIcon);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
									 strMethodName,
									 "End step into procedure in debugging mode",
									 0,
									 null);
			}
		}

		/// <summary>
		/// Reloads the procedure and refreshes its hierarchy node, then opens the SQL generation
		/// dialog for that one object.
		/// </summary>
		internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
		{
			string strMethodName = "OracleProcedureCommandHandler.OnGenerateCreateScript";
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
								 strMethodName,
								 "Begin Generating Create Script for procedure object",
								 0,
								 null);

			OracleCommandArguments ca = args.Args[0] as OracleCommandArguments;
			Microsoft.VisualStudio.Data.DataViewHierarchyAccessor hierAccessor = base.DataViewHierarchyAccessor;
			OracleConnectionSupport connSupport = hierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
			int ndItemId = ca.m_vItemID;

			try
			{
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				string procName = hierAccessor.GetObjectProperty(ndItemId, "Name") as string;
				string procOwner = hierAccessor.GetObjectProperty(ndItemId, "Owner") as string;
				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(procOwner);
				Oracle.Management.Omo.StoredProcedure procObj = connCtx.GetStoredProcedure(procName, procOwner);
				if (procObj == null ||
					procObj.State == ObjectState.NotInDatabase)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
										 strMethodName,
										 string.Format("Error - Cannot generate create script " +
													   "for procedure object: {0}.{1}. " +
													   "Procedure object does not exist in the database",
										 procOwner,
										 procName),
										 0,
										 null);
					HandleObjectNotFound(ndItemId, new object[] { });
					return;
				}
				if (!procObj.IsInitialized)
					procObj.Initialize();

				// Refresh to accurately display the node.
				procObj.Refresh();
				// The node is refreshed right after the object is reloaded, and before the dialog
				// opens.
				OracleBaseCommandHandler.HierarchyRefreshNode(hierAccessor, ndItemId, false);

				// The dialog takes an array of OmoObject; here it always holds exactly this one
				// procedure.
				OracleUILGenerateSqlDialog generateSql = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { procObj });
				generateSql.Run();
			}
			catch (OmoException ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Procedure object no longer exists in the database",
									 0,
									 ex);
				if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
					OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
				{
					HandleObjectNotFound(ndItemId, new object[] { });
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
									 strMethodName,
									 "Exception when Generating Create Script for procedure object",
									 0,
									 ex);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
									 strMethodName,
									 "End Generating Create Script for procedure object",
									 0,
									 null);
			}
		}

		/// <summary>
		/// First stage of a drop. Both out values are reset, and bCanForceDrop is never set to true
		/// for procedures. The fetched procedure is returned through omoObject whatever the prompt
		/// decides, and the prompt's result is returned unchanged.
		/// </summary>
		protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename, OracleUILConnCtx connCtx, out OmoObject omoObject, out bool bCanForceDrop)
		{
			omoObject = null;
			bCanForceDrop = false;
			// Tracing uses the name of the context's own connection, not the hierarchy connection
			// that the other handlers read it from.
			OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
			// This may be null when no procedure is found, and OnObjectDeletedPromptUser receives
			// it either way.
			omoObject = connCtx.GetStoredProcedure(objectName, schemaName);
			return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, TypeOfDatabaseObject.Procedure, false);
		}

		/// <summary>
		/// Second stage of a drop. A null omoObject returns at once, without calling the base
		/// method.
		/// </summary>
		protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
		{
			if (null == omoObject)
				return;
			OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
			Oracle.Management.Omo.StoredProcedure procObj = omoObject as Oracle.Management.Omo.StoredProcedure;

			// When justDoTheCleanUp is true, the database drop is skipped and only the base
			// cleanup runs.
			if (!justDoTheCleanUp)
			{
                procObj.Initialize();
                // The drop SQL is written to the output window before Drop runs. Both calls use
                // the same AppendSchemaName setting, so the text shown is built the same way as
                // the drop that is executed.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(procObj.GetDropSQL(OracleUILConn.AppendSchemaName));
                procObj.Drop(OracleUILConn.AppendSchemaName);
			}
			procObj = null;
			// The base cleanup runs for both real drops and cleanup-only calls. It receives the
			// original omoObject, not the local reference cleared above.
			base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
		}
	}
}
