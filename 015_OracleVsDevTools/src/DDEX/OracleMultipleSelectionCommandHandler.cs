/*
 * Handles data-view context-menu commands for one or several selected Oracle schema objects:
 * generating create scripts to a file or to a database project, dropping, compiling and compiling
 * for debug, plus a command bound to OnPrivileges. It also defines property-grid descriptors for
 * category, navigation and column nodes. InitializeCommands maps each command id to a handler.
 * Each handler asks IsMultipleSelectionRequest whether the selection holds several items or a
 * category node; if so, it wraps the item ids in an OracleSEMultipleSelectionBatchJob and runs it
 * through an OracleBatchProcessingDialog, and otherwise it passes its Site to the type-specific
 * handler from GetTypeSpecificCommandHandler and forwards the command. The batch job queues setup,
 * work and completion items according to its job type, and the descriptors merge the properties of
 * several browse objects into one list, hiding or computing some of them when asked.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Data;
using EnvDTE;
using Microsoft.VisualStudio.Data.Services;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleMultipleSelectionCommandHandler : OracleBaseCommandHandler
	{
		public OracleMultipleSelectionCommandHandler()
			: base()
		{
		}

		//================================================================
		//! InitializeCommands
		/*! 
		  DDEX instantiates the command handlers, call SetSite, and expects the
		  handlers to initialize the commmands
		*/
		//================================================================
		override protected void InitializeCommands()
		{
			// Registers each command the same way: switched on, visible and enabled, with its
			// Execed event bound to a handler, then stored in m_vCommands under an OleCommand with
			// the same group GUID and id. The uint id given to OracleVSGCmd and the int id in the
			// key must therefore match, as 62u and 62 do here.
			OracleVSGCmd vCommand = null;

			vCommand = new OracleVSGCmd(
				OracleRESSat.guidCmdSet,
				62u);
			vCommand.On = true;
			vCommand.Hidden = false;
			vCommand.Enabled = true;
			vCommand.Execed +=
				new OracleVSGCmdExecHandler(OnMultipleGenerateCreateScript);

			m_vCommands.Add(
				new OleCommand(
				OracleRESSat.guidCmdSet,
				62),
				vCommand);


			vCommand = new OracleVSGCmd(
				OracleRESSat.guidCmdSet,
				87u);
			vCommand.On = true;
			vCommand.Hidden = false;
			vCommand.Enabled = true;
			vCommand.Execed +=
				new OracleVSGCmdExecHandler(OnMultipleGenerateCreateScriptToProject);

			m_vCommands.Add(
				new OleCommand(
				OracleRESSat.guidCmdSet,
				87),
				vCommand);


			vCommand = new OracleVSGCmd(
				OracleEXTVs.guidVSStd97,
				17u);
			vCommand.On = true;
			vCommand.Hidden = false;
			vCommand.Enabled = true;
			vCommand.Execed +=
				new OracleVSGCmdExecHandler(OnMultipleDrop);

			m_vCommands.Add(
				new OleCommand(
				OracleEXTVs.guidVSStd97,
				17),
				vCommand);

      // Only under VSVersion8 is id 17 also registered in this package's own command set, so there
      // OnMultipleDrop is reached from two different commands. GetCommandStatus hides this second
      // command when a single item is selected.
      if (OracleProviderUtilities.VisualStudioVersion
        == RunningVSVersion.VSVersion8)
      {
        vCommand = new OracleVSGCmd(
          OracleRESSat.guidCmdSet,
          17u);
        vCommand.On = true;
        vCommand.Hidden = false;
        vCommand.Enabled = true;
        vCommand.Execed +=
          new OracleVSGCmdExecHandler(OnMultipleDrop);

        m_vCommands.Add(
          new OleCommand(
          OracleRESSat.guidCmdSet,
          17),
          vCommand);
      }


			vCommand = new OracleVSGCmd(
				OracleRESSat.guidCmdSet,
				35u);
			vCommand.On = true;
			vCommand.Hidden = false;
			vCommand.Enabled = true;
			vCommand.Execed +=
				new OracleVSGCmdExecHandler(OnMultipleCompile);

			m_vCommands.Add(
				new OleCommand(
				OracleRESSat.guidCmdSet,
				35),
				vCommand);

			vCommand = new OracleVSGCmd(
				OracleRESSat.guidCmdSet,
				61u);
			vCommand.On = true;
			vCommand.Hidden = false;
			vCommand.Enabled = true;
			vCommand.Execed +=
				new OracleVSGCmdExecHandler(OnMultipleCompileDebug);

			m_vCommands.Add(
				new OleCommand(
				OracleRESSat.guidCmdSet,
				61),
				vCommand);

			vCommand = new OracleVSGCmd(
				OracleRESSat.guidCmdSet,
				76u);
			vCommand.On = true;
			vCommand.Hidden = false;
			vCommand.Enabled = true;
			vCommand.Execed +=
				new OracleVSGCmdExecHandler(OnPrivileges);

			m_vCommands.Add(
				new OleCommand(
				OracleRESSat.guidCmdSet,
				76),
				vCommand);

		}

		//================================================================
		//! GetCommandStatus
		//================================================================
		public override OleCommandStatus GetCommandStatus(
			int[] itemIds,
			OleCommand command,
			OleCommandTextType textType,
			OleCommandStatus status)
		{
			// Only id 17 in OracleRESSat.guidCmdSet with exactly one item id is reported
			// unsupported, disabled and hidden. Id 17 in guidVSStd97, every other command, and any
			// selection of two or more items get the base status. Example: one item id with that
			// group returns early, while three item ids go to base.GetCommandStatus.
			if (itemIds.Length == 1
				&& command.CommandId == 17
				&& command.GroupGuid == OracleRESSat.guidCmdSet)
			{
				// the command is neither supported nor enabled
				// for a single item, and is hidden.
				status.Supported = false;
				status.Enabled = false;
				status.Visible = false;

				return status;
			}
			else
			{
				status = base.GetCommandStatus(
					itemIds,
					command,
					textType,
					status);

				return status;
			}
		}		

		#region Command Handlers

		//================================================================
		//!OnMultipleGenerateCreateScript
		//================================================================
		private void OnMultipleGenerateCreateScript(
			object sender,
			OracleVSGCmdExecArgs args)
		{
			// Writes the create scripts for a multiple selection into one .sql file that the user
			// picks. The batch job writes into a temporary file, and that file replaces the chosen
			// path only when the job reports completion, so a cancelled or failed job leaves any
			// existing file at that path in place. Any exception is passed to
			// OracleSVCDbg.WriteLine and not rethrown.
			try
			{
				OracleCommandArguments vCommandArguments =
					args.Args[0] as OracleCommandArguments;

				if (IsMultipleSelectionRequest(args))
				{
          string sFilePath;
          DialogResult dr;

					// get the file name
					using (SaveFileDialog dlgSaveFile = new SaveFileDialog())
					{
						dlgSaveFile.AddExtension = true;
						dlgSaveFile.CheckFileExists = false;
						dlgSaveFile.CheckPathExists = true;
						dlgSaveFile.CreatePrompt = false;
						dlgSaveFile.DefaultExt = "sql";
						dlgSaveFile.Filter = OracleSVCRes.GetString(
							OracleRESStr.QueryFileFilter);
						dlgSaveFile.FilterIndex = 0;
						dlgSaveFile.OverwritePrompt = true;
						dlgSaveFile.ValidateNames = true;
						dlgSaveFile.Title = OracleSVCRes.GetString(
							OracleRESStr.LblCaptionGenerateCreateScript);

						dr = dlgSaveFile.ShowDialog();
						// The path is read before the using block disposes the dialog, and it is
						// used only when the result is OK; cancelling the dialog ends the command
						// with nothing written.
						sFilePath = dlgSaveFile.FileName;
					}

					if (dr == DialogResult.OK)
					{
						// GetTempFileName creates an empty file with a unique name, and the
						// StreamWriter opened with append set to false overwrites it.
						string sTempFile = Path.GetTempFileName();
						bool bJobCompleted = false;

						using (StreamWriter swTempTextFileStream =
							new StreamWriter(sTempFile, false))
						{
							OracleBatchProcessingDialog dlgBatchJob =
								new OracleBatchProcessingDialog();

							// A category node arrives with m_vItemIDArray null, so its own id is
							// wrapped into a one-element array; for example, m_vItemID 12 with no
							// array gives { 12 }.
							dlgBatchJob.BatchJob =
								new OracleSEMultipleSelectionBatchJob(
								OracleSEMultipleSelectionBatchJobType.GenerateScriptJob,
								DataViewHierarchyAccessor,
								(vCommandArguments.m_vItemIDArray == null)
								? new int[] { vCommandArguments.m_vItemID }
								: vCommandArguments.m_vItemIDArray);

							// The open writer is the only job argument, so the script text can go
							// into the temporary file; the returned flag decides whether that file
							// is kept or deleted.
							bJobCompleted = dlgBatchJob
								.RunBatchJob(new object[] { swTempTextFileStream });

							// Closing before the move releases the file handle so File.Move can
							// rename the file; the Dispose at the end of the using block then acts
							// on a writer that is already closed.
							swTempTextFileStream.Flush();
							swTempTextFileStream.Close();

							if (bJobCompleted)
							{
								// File.Move throws when the destination already exists, so a file
								// the user agreed to overwrite in the dialog is deleted first.
								if (File.Exists(sFilePath))
								{
									File.Delete(sFilePath);
								}
								File.Move(sTempFile, sFilePath);
							}
							else
							{
								File.Delete(sTempFile);
							}
						}
					} // if(dr == DialogResult.OK)
				}
				else
				{
					// A lone item that is not a category goes to the handler for its object type,
					// which first receives this handler's Site. When no handler exists for the
					// type, the command does nothing.
					string sType = DataViewHierarchyAccessor.GetObjectType(vCommandArguments.m_vItemID);

					// This handles the singleton selection case.
					OracleBaseCommandHandler vHandler = OracleBaseCommandHandler
						.GetTypeSpecificCommandHandler(sType);

					if (vHandler != null)
					{
						vHandler.Site = this.Site;
						vHandler.OnGenerateCreateScript(sender, args);
					}
				}
			}
			catch (Exception vException)
			{
				OracleSVCDbg.WriteLine(vException);
			}
		}

		//================================================================
		//!OnMultipleGenerateCreateScriptToProject context menu command
		//================================================================
		private void OnMultipleGenerateCreateScriptToProject(
			object sender,
			OracleVSGCmdExecArgs args)
		{
			// Follows the same batch path as the file variant, but puts the script into the
			// Scripts folder of the open database project. When no project is open, the user is
			// warned and the command ends. An empty project name ends it with no message, and a
			// null result from the input box ends it without running the job.
			try
			{
				OracleCommandArguments vCommandArguments =
					args.Args[0] as OracleCommandArguments;

				if (IsMultipleSelectionRequest(args))
				{
					OracleVSGPkg vVSGPkg = OracleProviderUtilities.VSGPkg;
					OracleUILDBProjectServices vDBProjectServices =
							vVSGPkg.DBProjectServices;

					if (!vDBProjectServices.IsDBProjectOpen())
					{
						vVSGPkg.ShowMessageBox(
						OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
						OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
						0,
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.Critical);

						return;
					}
					string sProjectName
						= vDBProjectServices.GetDBProjectName();
					// Only an empty string stops here; a null name continues and is passed on to
					// GetObjectFilePath and AddItemToProjectHierarchy.
					if (sProjectName != null
						&& sProjectName.Length == 0)
					{
						return;
					}

					string sTempFile = Path.GetTempFileName();
					bool bJobCompleted = false;

					// get script file name
					string sFileName = OracleInputBoxDialog.ShowInputBox(
						OracleSVCRes.GetString(
						OracleRESStr.DialogCaptionSEInputDBScript),
						string.Format(
						OracleSVCRes.GetString(
						OracleRESStr.MsgSEMultipleSelectionInputDBScriptName),
						"Scripts"),
						"Script1");					

					// The batch job runs only after a name has been entered, so the writer is
					// created, filled and closed inside this block before the file is handed to
					// the project.
					if (sFileName != null)
					{
						using (StreamWriter swTempTextFileStream =
							new StreamWriter(sTempFile, false))
						{
							OracleBatchProcessingDialog dlgBatchJob =
								new OracleBatchProcessingDialog();

							dlgBatchJob.BatchJob =
								new OracleSEMultipleSelectionBatchJob(
								OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob,
								DataViewHierarchyAccessor,
								(vCommandArguments.m_vItemIDArray == null)
								? new int[] { vCommandArguments.m_vItemID }
								: vCommandArguments.m_vItemIDArray);

							bJobCompleted = dlgBatchJob
								.RunBatchJob(new object[] { swTempTextFileStream });

							swTempTextFileStream.Flush();
							swTempTextFileStream.Close();
						}

						if (bJobCompleted)
						{
							// Clean up the file name we just got
							sFileName = sFileName.Trim();
							if (sFileName.EndsWith(
								".sql",
								StringComparison.InvariantCultureIgnoreCase))
							{
								// Example: "  Tables.SQL " trims to "Tables.SQL", matches the
								// suffix without regard to case and becomes "Tables". For "My
								// Script .sql" the cut leaves "My Script ", and TrimEnd with an
								// empty character array strips the trailing white space, giving
								// "My Script".
								sFileName = sFileName
									.Substring(
									0,
									sFileName.Length - ".sql".Length)
									.TrimEnd(new char[] { });
							}

							// Generate the name for the script file
							string sOutputName = vDBProjectServices.GetObjectFilePath(
								null,
								null,
								sFileName,
								"Scripts",
								sProjectName);

							// The temporary file is handed over as the content of the new Scripts
							// item at sOutputName.
							vDBProjectServices.AddItemToProjectHierarchy(
								sTempFile,
								sOutputName,
								"Scripts",
								sProjectName);
						}
						// Runs on both outcomes of the job; on success it runs only after
						// AddItemToProjectHierarchy has returned.
						File.Delete(sTempFile);

					} // if (sFileName != null)

				}
				else
				{
					string sType = DataViewHierarchyAccessor.GetObjectType(vCommandArguments.m_vItemID);

					// This handles the singleton selection case.
					OracleBaseCommandHandler vHandler = OracleBaseCommandHandler
						.GetTypeSpecificCommandHandler(sType);

					if (vHandler != null)
					{
						vHandler.Site = this.Site;
						vHandler.OnGenerateCreateScriptToProject(
							sender,
							args);
					}
				}
			}
			catch (Exception vException)
			{
				OracleSVCDbg.WriteLine(vException);
			}
		}

		//================================================================
		//!OnMultipleDrop
		//================================================================
		protected void OnMultipleDrop(
			object source,
			OracleVSGCmdExecArgs args
			)
		{

			// Drops the selected objects after a Yes/No prompt whose default button is No, and
			// refuses while the debugger runs. Unlike the other handlers, it ends by throwing a
			// COMException built from a fixed HRESULT. The catch below rethrows only that code, so
			// it reaches the caller, while every other exception is logged. Under VSVersion8 the
			// batch path returns normally instead.
			try
			{
				OracleCommandArguments vCommandArguments =
					args.Args[0] as OracleCommandArguments;

				if (IsMultipleSelectionRequest(args) == true)
				{
					//////////////////////////////////
					// Show error message if Debugger is running;
					//////////////////////////////////////////////
					if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
					{
						OracleUILGlobal.VSGPkg.ShowMessageBox(
							OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
							OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging),
							0,
							OracleVSGMsgBoxBtns.Ok,
							OracleVSGMsgBoxBtn.Ok,
							OracleVSGMsgBoxIcon.Warning);

						return;
					}

					OracleVSGMsgBoxBtn sResult = OracleUILGlobal.VSGPkg.ShowMessageBox(
						OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
						string.Format(OracleSVCRes.GetString(
						OracleRESStr.MsgDropSchemaObject),
						OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionSelectedObjects)),
						0,
						OracleVSGMsgBoxBtns.YesNo,
						OracleVSGMsgBoxBtn.No,
						OracleVSGMsgBoxIcon.Query);

					// Any answer other than Yes skips the batch job but still reaches the version
					// check below, so the command is handed back either way.
					if (sResult == OracleVSGMsgBoxBtn.Yes)
					{
						OracleBatchProcessingDialog dlgBatchJob =
							new OracleBatchProcessingDialog();

						dlgBatchJob.BatchJob =
							new OracleSEMultipleSelectionBatchJob(
							OracleSEMultipleSelectionBatchJobType.DeleteJob,
							DataViewHierarchyAccessor,
							vCommandArguments.m_vItemIDArray);

						dlgBatchJob.RunBatchJob(null);

					} // if (sResult == OracleVSGMsgBoxBtn.Yes)

          // hand the command back to the environment, except on VS 2005
          if (OracleProviderUtilities.VisualStudioVersion
            != RunningVSVersion.VSVersion8)
          {
            throw Marshal.GetExceptionForHR(-2147217842);
          }
				}
				else
				{
					// The single-item branch throws after delegating on every Visual Studio
					// version, and it also throws when no type-specific handler exists for the
					// type.
					string sType = DataViewHierarchyAccessor.GetObjectType(vCommandArguments.m_vItemID);

					// This handles the singleton selection case.
					OracleBaseCommandHandler vHandler = OracleBaseCommandHandler
						.GetTypeSpecificCommandHandler(sType);

					if (vHandler != null)
					{
						vHandler.Site = this.Site;
						vHandler.OnDrop(source, args);
					}
					// hand the command back to the environment
					throw Marshal.GetExceptionForHR(-2147217842);
				}
			}
			catch (Exception vException)
			{
				// A COMException carrying the HRESULT thrown above is rethrown with its original
				// stack. Any other failure, including one raised while the batch job runs, goes to
				// OracleSVCDbg.WriteLine and is swallowed.
				COMException vCOMException = vException as COMException;

				if ((vCOMException != null)
					&& (vCOMException.ErrorCode == -2147217842))
				{
					throw;
				}
				else
				{
					OracleSVCDbg.WriteLine(vException);
				}
			}
		}

		//================================================================
		//!OnMultipleCompile
		//================================================================
		private void OnMultipleCompile(
			object source,
			OracleVSGCmdExecArgs args)
		{
			// Compiles the selection as one batch job and refuses while the debugger runs; a lone
			// item that is not a category goes to the type-specific OnCompile instead. Exceptions
			// are logged and swallowed.
			try
			{
				OracleCommandArguments vCommandArguments =
					args.Args[0] as OracleCommandArguments;

				if (IsMultipleSelectionRequest(args) == true)
				{
					//////////////////////////////////
					// Show error message if Debugger is running;
					//////////////////////////////////////////////
					if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
					{
						OracleUILGlobal.VSGPkg.ShowMessageBox(
							OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
							OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging),
							0,
							OracleVSGMsgBoxBtns.Ok,
							OracleVSGMsgBoxBtn.Ok,
							OracleVSGMsgBoxIcon.Warning);

						return;
					}

					OracleBatchProcessingDialog dlgBatchJob =
						new OracleBatchProcessingDialog();

					// For CompileJob, the constructor also queues the compiler-flag and
					// compilation-setup items and a completion item, so no writer argument is
					// needed here.
					dlgBatchJob.BatchJob =
						new OracleSEMultipleSelectionBatchJob(
						OracleSEMultipleSelectionBatchJobType.CompileJob,
						DataViewHierarchyAccessor,
						(vCommandArguments.m_vItemIDArray == null)
						? new int[] { vCommandArguments.m_vItemID }
						: vCommandArguments.m_vItemIDArray);

					dlgBatchJob.RunBatchJob(null);
				}
				else
				{
					string sType = DataViewHierarchyAccessor.GetObjectType(vCommandArguments.m_vItemID);

					// This handles the singleton selection case.
					OracleBaseCommandHandler vHandler = OracleBaseCommandHandler
						.GetTypeSpecificCommandHandler(sType);
					if (vHandler != null)
					{
						vHandler.Site = this.Site;
						vHandler.OnCompile(source, args);
					}

				}
			}
			catch (Exception vException)
			{
				OracleSVCDbg.WriteLine(vException);
			}
		}

		//================================================================
		//!OnMultipleCompileDebug
		//================================================================
		private void OnMultipleCompileDebug(
			object source,
			OracleVSGCmdExecArgs args)
		{
			// Same flow as OnMultipleCompile but with CompileDebugJob. The job gets the same
			// setup, work and completion items and differs only in its job type and job name.
			try
			{
				OracleCommandArguments vCommandArguments =
					args.Args[0] as OracleCommandArguments;

				if (IsMultipleSelectionRequest(args) == true)
				{
					//////////////////////////////////
					// Show error message if Debugger is running;
					//////////////////////////////////////////////
					if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
					{
						OracleUILGlobal.VSGPkg.ShowMessageBox(
							OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
							OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging),
							0,
							OracleVSGMsgBoxBtns.Ok,
							OracleVSGMsgBoxBtn.Ok,
							OracleVSGMsgBoxIcon.Warning);
						return;
					}

					OracleBatchProcessingDialog dlgBatchJob =
						new OracleBatchProcessingDialog();

					dlgBatchJob.BatchJob =
						new OracleSEMultipleSelectionBatchJob(
						OracleSEMultipleSelectionBatchJobType.CompileDebugJob,
						DataViewHierarchyAccessor,
						(vCommandArguments.m_vItemIDArray == null)
						? new int[] { vCommandArguments.m_vItemID }
						: vCommandArguments.m_vItemIDArray);

					dlgBatchJob.RunBatchJob(null);
				}
				else
				{
					string sType = DataViewHierarchyAccessor.GetObjectType(vCommandArguments.m_vItemID);

					// This handles the singleton selection case.
					OracleBaseCommandHandler vHandler = OracleBaseCommandHandler
						.GetTypeSpecificCommandHandler(sType);

					if (vHandler != null)
					{
						vHandler.Site = this.Site;
						vHandler.OnCompileDebug(source, args);
					}
				}
			}
			catch (Exception vException)
			{
				OracleSVCDbg.WriteLine(vException);
			}
		}
		#endregion
		//================================================================
		//! IsMultipleSelectionRequest
		/*! 
		  Determines if the request covers several items or a category node.
		*/
		//================================================================
		private bool IsMultipleSelectionRequest(OracleVSGCmdExecArgs args)
		{
			// Returns true either for more than one item id or for a single target whose object
			// type IsCategoryType accepts. Example: the array { 4, 7 } returns true at once; no
			// array with an m_vItemID of a category node returns true; a single table id returns
			// false.
			OracleCommandArguments vCommandArguments =
				args.Args[0] as OracleCommandArguments;

			if (vCommandArguments.m_vItemIDArray != null)
			{
				if (vCommandArguments.m_vItemIDArray.Length > 1)
				{
					return true;
				}
				else
				{
					int i = vCommandArguments.m_vItemIDArray[0];
				}
			}

			// Reached when there is no array or the array has one element; the decision then rests
			// only on the type of m_vItemID.
			string sType = DataViewHierarchyAccessor.GetObjectType(vCommandArguments.m_vItemID);

			return OracleProviderTypeNames.IsCategoryType(sType);
		}
	}
	#region BatchJob

	//==================================================================
	//! OracleSEMultipleSelectionBatchJob class
	//==================================================================
	internal class OracleSEMultipleSelectionBatchJob : IOracleBatchJob
	{
		//! \verbatim
		protected string m_vJobName;
		/// <summary>
		/// The constructor fills these three queues according to the job type. The properties below
		/// return these same instances, so items added through them land in these fields.
		/// </summary>
		protected OracleSyncronizedFIFOContainer<IOracleBatchJobItem> m_vJobItems =
			new OracleSyncronizedFIFOContainer<IOracleBatchJobItem>();
		protected OracleSyncronizedFIFOContainer<IOracleBatchJobItem> m_vSetupJobItems =
			new OracleSyncronizedFIFOContainer<IOracleBatchJobItem>();
		protected OracleSyncronizedFIFOContainer<IOracleBatchJobItem> m_vCompletionJobItems =
			new OracleSyncronizedFIFOContainer<IOracleBatchJobItem>();

		internal OracleSEMultipleSelectionBatchJobType m_vBatchJobType;
		internal DataViewHierarchyAccessor m_vHierarchyAccessor;
		/// <summary>
		/// Taken from the connection's OracleConnectionSupport in the constructor.
		/// </summary>
		internal OracleUILConn m_vUILConn;
		internal int[] m_vItemIds;
		/// <summary>
		/// m_vJobListBuilt, m_vPLSQLCompilerFlags, m_vForceDrop and m_vIgnoreDependencyDropFailures
		/// keep their default values after construction; nothing in this class sets them.
		/// </summary>
		internal bool m_vJobListBuilt;
		internal Oracle.Management.Omo.PLSQLCompilerFlags m_vPLSQLCompilerFlags;
		internal bool m_vForceDrop;
		internal bool m_vIgnoreDependencyDropFailures;

		/// <summary>
		/// Shared by all instances and filled once by the static constructor, so the resource
		/// strings are looked up only once.
		/// </summary>
		internal static Dictionary<OracleSEMultipleSelectionBatchJobType, string> s_vJobNameDictionary;

		/// <summary>
		/// JobName
		/// </summary>
		public virtual string JobName
		{
			get { return this.m_vJobName; }
		}

		/// <summary>
		/// JobItems
		/// </summary>
		public virtual OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems
		{
			get { return this.m_vJobItems; }
		}

		/// <summary>
		/// SetupJobItems
		/// </summary>
		public virtual OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems
		{
			get { return this.m_vSetupJobItems; }
		}

		/// <summary>
		/// CompletionJobItems
		/// </summary>
		public virtual OracleSyncronizedFIFOContainer<IOracleBatchJobItem>
			CompletionJobItems
		{
			get { return this.m_vCompletionJobItems; }
		}

		static OracleSEMultipleSelectionBatchJob()
		{
			// Holds one entry for each of the five job types that the instance constructor's
			// switch handles; the capacity is only an initial size.
			s_vJobNameDictionary = new Dictionary<OracleSEMultipleSelectionBatchJobType, string>(6);

			s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.DeleteJob,
				OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionDeleteJobName));
			s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.CompileJob,
				OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionCompileJobName));
			s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.CompileDebugJob,
				OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionCompileDebugJobName));
			s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.GenerateScriptJob,
				OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptJobName));
			s_vJobNameDictionary.Add(OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob,
				OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptToProjectJobName));
		}

		/// <summary>
		/// Every job item created below receives this job instance, and the item ids are kept as
		/// the array passed in.
		/// </summary>
		public OracleSEMultipleSelectionBatchJob(OracleSEMultipleSelectionBatchJobType jobType,
			DataViewHierarchyAccessor dva, int[] itemIds)
		{
			this.m_vBatchJobType = jobType;
			this.m_vHierarchyAccessor = dva;
			// The connection's ConnectionSupport must be an OracleConnectionSupport, because the
			// result of the as-cast is dereferenced on the next line.
			OracleConnectionSupport vConnSupport = dva.Connection.ConnectionSupport as OracleConnectionSupport;
			this.m_vUILConn = vConnSupport.UILConnection;
			this.m_vItemIds = itemIds;
			IVsUIHierarchyWindow vHW = OracleProviderInterfaceUtilities.UIHierarchyWindow;

			// job name
			this.m_vJobName = String.Format(OracleSVCRes.GetString(
				OracleRESStr.MsgSEMultipleSelection), 
				s_vJobNameDictionary[this.m_vBatchJobType]);


			switch (jobType)
			{
				case OracleSEMultipleSelectionBatchJobType.CompileDebugJob:
				case OracleSEMultipleSelectionBatchJobType.CompileJob:
					// Compile and compile-for-debug share the same items in the same order,
					// compiler flags first and compilation setup second, so only m_vBatchJobType
					// tells the two apart.
					SetupJobItems.AddElement(new OracleGetCompilerFlagsJobItem(this));
					SetupJobItems.AddElement(new OracleCompilationSetupJobItem(this));
					JobItems.AddElement(new OracleBuildJobItemsToCompile(this));
					CompletionJobItems.AddElement(new OracleCompilationDoneJobItem(this));
					break;

				case OracleSEMultipleSelectionBatchJobType.GenerateScriptJob:
				case OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob:
					// Script generation queues a single work item, with no setup or completion
					// item.
					JobItems.AddElement(new OracleBuildJobItemsToGenerate(this));
					break;
				case OracleSEMultipleSelectionBatchJobType.DeleteJob:
					// Deletion queues a work item and a completion item, but no setup item.
					JobItems.AddElement(new OracleBuildJobItemsToDelete(this));
					CompletionJobItems.AddElement(new OracleDeletionDoneJobItem(this));
					break;
			}
		}
		//! \endverbatim
	}
	#endregion
	#region BrowseObject

	//==================================================================
	//! OraclePropertiesTypeDescriptor
	/*! Provides a Property Page implementation that contains
	connection information.
	*/
	//==================================================================
	internal class OraclePropertiesTypeDescriptor : System.ComponentModel.CustomTypeDescriptor
	{
		//! \verbatim

		protected System.ComponentModel.PropertyDescriptorCollection m_vPropertyDescriptors;
		/// <summary>
		/// Supplies the properties shown for this node and is searched again by GetPropertyOwner to
		/// find which object owns each property.
		/// </summary>
		protected object[] m_vBrowserObjects;
		protected DataViewHierarchyAccessor m_vHierarchyAccessor;
		/// <summary>
		/// Every constructor shown overwrites this value; subclasses use it to query the hierarchy
		/// for their node.
		/// </summary>
		protected int m_vItemID = -2;

		/// <summary>
		/// Constructor
		/// </summary>
		public OraclePropertiesTypeDescriptor(
			int itemId,
			DataViewHierarchyAccessor hierarchyAccessor,
			object[] browserObjects)
		{
			this.m_vItemID = itemId;
			this.m_vHierarchyAccessor = hierarchyAccessor;
			this.m_vBrowserObjects = browserObjects;
		}

		/// <summary>
		/// GetProperties
		/// </summary>
		/// <returns></returns>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
		{
			// Create the property collection.
			if (this.m_vPropertyDescriptors == null)
			{
				// Built once and cached. Properties of the browse objects come first, in array
				// order, followed by this object's own, so later calls return the same collection
				// even if a browse object's property set changes.
				this.m_vPropertyDescriptors = new System.ComponentModel.PropertyDescriptorCollection(null);

				// Add property descriptors for each of the browse objects in our list.
				foreach (object vObject in this.m_vBrowserObjects)
				{
					foreach (System.ComponentModel.PropertyDescriptor vProperyDescriptor in
						System.ComponentModel.TypeDescriptor.GetProperties(vObject))
					{
						this.m_vPropertyDescriptors.Add(vProperyDescriptor);
					}
				}

				// Then add the properties of this descriptor itself.
				foreach (System.ComponentModel.PropertyDescriptor vPropertyDescriptor in
					System.ComponentModel.TypeDescriptor.GetProperties(this, true))
				{
					// Passing true makes TypeDescriptor skip this class's own custom descriptor,
					// so this override is not called again and does not recurse.
					this.m_vPropertyDescriptors.Add(vPropertyDescriptor);
				}
			}

			return this.m_vPropertyDescriptors;
		}

		/// <summary>
		/// GetProperties
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(
			Attribute[] attributes)
		{
			System.ComponentModel.PropertyDescriptorCollection vPropertyDescriptorCollection
				= GetProperties();

			// Filter based on attributes.

			// Create a property collection.
			System.ComponentModel.PropertyDescriptorCollection vFilteredProperties =
				new System.ComponentModel.PropertyDescriptorCollection(null);

			// Loop through all the properties and add matches.
			foreach (System.ComponentModel.PropertyDescriptor vPropertyDescriptor
				in vPropertyDescriptorCollection)
			{
				// AttributeCollection.Contains with an array is true only when every given
				// attribute matches one on the property, so each added filter attribute narrows
				// the result. A new collection is built on each call, and the cached list stays
				// unchanged.
				if (vPropertyDescriptor.Attributes.Contains(attributes))
				{
					vFilteredProperties.Add(vPropertyDescriptor);
				}
			}

			return vFilteredProperties;
		}

		/// <summary>
		/// GetPropertyOwner
		/// </summary>
		/// <param name="pd"></param>
		/// <returns></returns>
		public override object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
		{
			// A property gathered from a browse object reports that browse object as its owner;
			// every other property reports this descriptor.
			foreach (object vObject in this.m_vBrowserObjects)
			{
				// The descriptor collection of each browse object is queried again on every call;
				// when two browse objects both contain the descriptor, the first one in the array
				// wins.
				if (System.ComponentModel.TypeDescriptor.GetProperties(vObject).Contains(pd))
				{
					return vObject;
				}
			}
			return this;
		}

		/// <summary>
		/// GetClassName
		/// </summary>
		/// <returns></returns>
		public override string GetClassName()
		{
			// This and the pass-throughs below all pass true, so TypeDescriptor reports this
			// class's own metadata instead of calling back into these overrides.
			return TypeDescriptor.GetClassName(this, true);
		}

		/// <summary>
		/// GetComponentName
		/// </summary>
		/// <returns></returns>
		public override string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		/// <summary>
		/// GetAttributes
		/// </summary>
		/// <returns></returns>
		public override System.ComponentModel.AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		/// <summary>
		/// GetConverter
		/// </summary>
		/// <returns></returns>
		public override System.ComponentModel.TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		/// GetDefaultEvents
		/// </summary>
		/// <returns></returns>
		public override System.ComponentModel.EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		/// <summary>
		/// GetDefaultProperty
		/// </summary>
		/// <returns></returns>
		public override System.ComponentModel.PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		/// <summary>
		/// GetEditor
		/// </summary>
		/// <param name="editorBaseType"></param>
		/// <returns></returns>
		public override object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		/// GetEvents
		/// </summary>
		/// <returns></returns>
		public override System.ComponentModel.EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// GetEvents
		/// </summary>
		/// <returns></returns>
		public override System.ComponentModel.EventDescriptorCollection GetEvents(
			Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		//! \endverbatim
	}

	//==================================================================
	//! OracleCategoriesBrowseObject
	//==================================================================
	internal class OracleCategoriesBrowseObject : OraclePropertiesTypeDescriptor
	{
	  //! \verbatim

		/// <summary>
		/// Constructor.
		/// </summary>
		public OracleCategoriesBrowseObject(
			int itemId,
			DataViewHierarchyAccessor hierarchyAccessor,
			object[] browserObjects)
			: base(itemId, hierarchyAccessor, browserObjects)
		{
		}

		/// <summary>
		/// GetClassName override.
		/// </summary>
		/// <returns></returns>
		public override string GetClassName()
		{
			// the name of the node
			object[] objidentifier = m_vHierarchyAccessor.GetObjectIdentifier(m_vItemID);
			// Replaces the class name with the first element of the node's object identifier.
			return (objidentifier[0]).ToString(); 
		}

		/// <summary>
		/// Connection Name
		/// </summary>
		[OracleDescriptionAttribute("Connection Description")]
		[OracleDisplayName("Connection")]
		[OracleCategoryAttribute("Connection Category")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.ReadOnly(true)]
		public string ConnectionName
		{
			get
			{
				// Reads the hierarchy object and an item id from the accessor with fixed property
				// ids, then asks that hierarchy for a further property of that item. The item id
				// is unboxed as int before the conversion to uint, because unboxing must use the
				// exact boxed type.
				object connObject;
				// Get the hierarchy Object associated with this data view
				IVsHierarchy hierarchy = (IVsHierarchy)
					m_vHierarchyAccessor.GetProperty(-2, -2032);

			  // Get the property placed on the hierarchy indicating the connection name
				hierarchy.GetProperty(
          (uint)((int)(m_vHierarchyAccessor.GetProperty(
              -2, 
              -2033))), 
          -2012, 
          out connObject);

				// The as-cast yields null rather than throwing when the returned property is not a
				// string.
				return connObject as string;
			}
		}
	  //! \endverbatim

	}// end OracleCategoriesBrowseObject

	//================================================
	//! Oracle Categories Navigation Properties
	//================================================
	internal class OracleNavigationCategoriesBrowseObject : OracleCategoriesBrowseObject
	{
		//! \verbatim
		protected object m_vItems;
		/// <summary>
		/// These fields hold the last values shown by the three properties below. Each getter
		/// refreshes its field only when a navigation status is available, and otherwise returns
		/// what the field already holds, including a value stored through the setter.
		/// </summary>
		protected object m_vStartIndex;
		protected object m_vEndIndex;

		/// <summary>
		/// Constructor.
		/// </summary>
		public OracleNavigationCategoriesBrowseObject(
			int itemId,
			DataViewHierarchyAccessor hierarchyAccessor,
			object[] browserObjects)
			: base(itemId, hierarchyAccessor, browserObjects)
		{
		}

		/// <summary>
		/// Property accessor for the StrProperty_Navigation_Items_DisplayName Property.
		/// </summary>
		[OracleCategoryAttribute("StrProperty_Navigation_Category")]
		[OracleDescriptionAttribute("StrProperty_Navigation_Items_Description")]
		[OracleDisplayNameAttribute("StrProperty_Navigation_Items_DisplayName")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.ReadOnly(true)]
		public object Items
		{
			get
			{
				// Get the navigation status instance and update instance variable
				OracleObjectsNavigationStatus vNavStatus = null;
				// Only the ObjectsView data view consults the synonyms navigation status; in any
				// other view vNavStatus stays null and the stored value is returned unchanged.
				if (m_vHierarchyAccessor.SelectedDataView == "ObjectsView")
				{
					vNavStatus = (m_vHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport).SynonymsNavigationStatus;
				}
				if (vNavStatus != null)
				{
					int elementcount = vNavStatus.ElementCount;
					// An ElementCount of -1 clears the field to null; any other count, such as
					// 120, is stored as is and shown as 120.
					if (elementcount == -1)
					{
						m_vItems = null;
					}
					else
					{
						m_vItems = elementcount;
					}
				}
				return m_vItems;
			}
			set { this.m_vItems = value; }
		}

		/// <summary>
		/// Property accessor for the StrProperty_Navigation_StartIndex_DisplayName Property.
		/// </summary>
		[OracleDisplayNameAttribute("StrProperty_Navigation_StartIndex_DisplayName")]
		[OracleDescriptionAttribute("StrProperty_Navigation_StartIndex_Description")]
		[OracleCategoryAttribute("StrProperty_Navigation_Category")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.ReadOnly(true)]
		public object StartIndex
		{
			get
			{
				// Get the navigation status instance and update instance variable
				OracleObjectsNavigationStatus vNavStatus = null;
				if (m_vHierarchyAccessor.SelectedDataView == "ObjectsView")
				{
					vNavStatus = (m_vHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport).SynonymsNavigationStatus;
				}
				if (vNavStatus != null)
				{
					int elementcount = vNavStatus.ElementCount;
					if (elementcount == -1)
					{
						this.m_vStartIndex = null;
					}
					else
					{
						// Shown one higher than stored, while EndIndex below is shown as stored; a
						// status with StartIndex 0 and EndIndex 49 displays as 1 and 49.
						this.m_vStartIndex = vNavStatus.StartIndex + 1;
					}
				}
				return this.m_vStartIndex;
			}
			set { this.m_vStartIndex = value; }
		}

		/// <summary>
		/// Property accessor for the StrProperty_Navigation_EndIndex_DisplayName property.
		/// </summary>
		[OracleDisplayNameAttribute("StrProperty_Navigation_EndIndex_DisplayName")]
		[OracleDescriptionAttribute("StrProperty_Navigation_EndIndex_Description")]
		[OracleCategoryAttribute("StrProperty_Navigation_Category")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.ReadOnly(true)]
		public object EndIndex
		{
			get
			{
				// Get the navigation status instance and update instance variable
				OracleObjectsNavigationStatus vNavStatus = null;
				if (m_vHierarchyAccessor.SelectedDataView == "ObjectsView")
				{
					vNavStatus = (m_vHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport).SynonymsNavigationStatus;
				}
				if (vNavStatus != null)
				{
					// The same -1 check as in Items, so all three properties become null together
					// when the status has no count.
					int elementcount = vNavStatus.ElementCount;
					if (elementcount == -1)
					{
						this.m_vEndIndex = null;
					}
					else
					{
						this.m_vEndIndex = vNavStatus.EndIndex;
					}
				}
				return this.m_vEndIndex;
			}
			set { this.m_vEndIndex = value; }
		}
		//! \endverbatim
	} // OracleNavigationCategoriesBrowseObject

  //==================================================================
  //! OracleColumnBrowseObject
  //==================================================================
  internal class OracleColumnBrowseObject : OraclePropertiesTypeDescriptor
  {
		//Easier, but slower to sort at this point (properties are already sorted
		//in the list though).
		//! \verbatim
		private static List<string> s_vMaskableProperties;

		/// <summary>
		/// Names of column properties to hide when their value is empty. The list is sorted because
		/// BinarySearch in GetProperties needs an order made with the same default string comparer
		/// that Sort uses.
		/// </summary>
		static OracleColumnBrowseObject()
		{
			s_vMaskableProperties = new List<string>(5);
			s_vMaskableProperties.Add("DataTypeModifier");
			s_vMaskableProperties.Add("DataTypeOwner");
			s_vMaskableProperties.Add("Precision");
			s_vMaskableProperties.Add("Scale");
			s_vMaskableProperties.Add("DataDefault");
			s_vMaskableProperties.Sort();
		}

    /// <summary>
    /// Constructor.
    /// </summary>
		public OracleColumnBrowseObject(
			int itemId, 
			DataViewHierarchyAccessor hierarchyAccessor, 
			object[] browserObjects)
			:base(itemId, hierarchyAccessor, browserObjects)
		{
		}

    /// <summary>
    /// GetClassName override.
    /// </summary>
    /// <returns></returns>
    public override string GetClassName()
    {
			// the name of the column
			object objname = m_vHierarchyAccessor.GetObjectProperty(m_vItemID, "Name");
			// Uses the column's Name object property as the class name, calling ToString directly
			// on the returned value.
			return objname.ToString();
    }

		/// <summary>
		/// Hide the maskable properties of this column whose value is null.
		/// </summary>
		/// <returns></returns>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(
			Attribute[] attributes)
		{
			// Starts from the cached merged list of the base class and applies the same attribute
			// filter, adding a check on values for maskable names.
			System.ComponentModel.PropertyDescriptorCollection vPropertyDescriptorCollection
				= GetProperties();

			// Filter based on attributes.

			// Create a property collection.
			System.ComponentModel.PropertyDescriptorCollection vFilteredProperties =
				new System.ComponentModel.PropertyDescriptorCollection(null);

			// Loop through all the properties and add matches.
			object vPropertyValue;
			foreach (System.ComponentModel.PropertyDescriptor vPropertyDescriptor
				in vPropertyDescriptorCollection)
			{
				if (vPropertyDescriptor.Attributes.Contains(attributes))
				{
					// A non-negative BinarySearch result means the name is one of the five
					// maskable names; every other property skips the value check and is kept
					// whenever the attributes match.
					if (s_vMaskableProperties.BinarySearch(vPropertyDescriptor.Name) >= 0)
					{
						// The value is read from the owning browse object rather than from this
						// descriptor, because GetValue needs the component that defines the
						// property.
						vPropertyValue = vPropertyDescriptor.GetValue(GetPropertyOwner(vPropertyDescriptor));

						// Example: Precision holding null or DBNull.Value is left out, while
						// Precision holding 10 is kept.
						if (vPropertyValue == null || vPropertyValue == DBNull.Value)
						{
							continue;
						}
					}

					vFilteredProperties.Add(vPropertyDescriptor);
				}
			}

			return vFilteredProperties;
		}
		//! \endverbatim

  }//END  OracleColumnBrowseObject
	#endregion

} // End namespace
