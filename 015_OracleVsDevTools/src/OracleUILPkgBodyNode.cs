using System;
using System.Collections;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Explorer node representing a package body.
	/// </summary>
	internal sealed class OracleUILPkgBodyNode : OracleUILConnChildNodeBase
	{
		// Type Id of instances of this class.
		internal const string TypeId = "PkgBody@";

		// Rank of nodes of this type.
		private const int PkgBodyRank = 100000;

		// Node modifier
		private const string m_strPkgBodyModifier = "(Package Body)";

		// OMO Object
		private PackageBody m_omoPkgBodyObj;

		// Cmds
		private OracleVSGCmd m_vsgCompileCmd;
		private OracleVSGCmd m_vsgCompileDebugCmd;
		private OracleVSGCmd m_vsgCreateScript2ProjCmd;

		internal static ArrayList GetPath(string pkgBodyName, string pkgBodyOwnSchName, OracleUILConnCtx connCtx)
		{
			ArrayList path;

			// Append to the package path.
			path = OracleUILPkgNode.GetPath(pkgBodyName, pkgBodyOwnSchName, connCtx);
			path.Add(GetId(pkgBodyName, pkgBodyOwnSchName));

			return path;
		}

		internal static string GetId(string pkgBodyName, string pkgBodyOwnSchName)
		{
			return TypeId + pkgBodyOwnSchName + "." + pkgBodyName;
		}

		internal OracleUILPkgBodyNode(OracleUILConnCtx connCtx, PackageBody pkgBody, bool isSynonymChildNode)
			: base(connCtx, isSynonymChildNode)
		{
			m_omoPkgBodyObj = pkgBody;
			m_dbObjectName = pkgBody.Name;
			m_dbObjectOwnerSchema = pkgBody.OwnerSchemaName;
			m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.PackageBody;

			// Update the Id.
			m_id = GetId(m_dbObjectName, m_dbObjectOwnerSchema);

			// Update the Caption.
			m_caption = pkgBody.Name + m_strPkgBodyModifier;

			// Update the Rank.
			m_rank = PkgBodyRank;

			// Store GUID and Id of the Context Menu that will be used.
			m_ctxMenuGuid = OracleRESSat.guidCmdSet;

			// Nodes shown under a synonym get a different context menu, and OnInitCmdTarget also
			// leaves out Drop for them.
			if (isSynonymChildNode)
			{
				m_ctxMenuId = OracleRESSat.IDM_OEDefCtx;
			}
			else
			{
				m_ctxMenuId = OracleRESSat.IDM_PkgBodyCtx;
			}

			// Update the Type Name.
			m_typeName = g_strTypeName;

			// Mark child drop/create/rename event to notify the parent.
			RefreshParent = true;

			//
			// Icon: 
			//
			if (pkgBody.State == ObjectState.InDatabase && pkgBody.Status == Status.Invalid)
			{
				m_icon = OracleRESOENodeIcon.PkgError;
			}
			else
			{
				m_icon = OracleRESOENodeIcon.Pkg;
			}
		}

		/// <summary>
		/// Returns true to invoke the default action (Edit) from UIVNode on double click.
		/// </summary>
		public override bool DoActionOnDoubleClick
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Initializes the command target.
		/// </summary>
		protected override void OnInitCmdTarget()
		{
            // Read once here to set the starting enabled state; the handler added at the end keeps
            // it current afterwards.
            OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;

            Boolean isDebuggerRunning = vsgPkg.IsDebuggerRunning;
			base.OnInitCmdTarget();

			// Create the context menu commands.
			OracleVSGCmd cmd = null;

			// Edit
			cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidEdit);
			cmd.Execed += new OracleVSGCmdExecHandler(OnCmdEdit);

			// Drop
			if (!IsSynonymChildNode)
			{
				cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (uint)VSConstants.VSStd97CmdID.Delete);
				cmd.Execed += new OracleVSGCmdExecHandler(OnCmdDrop);
			}

			//Create the Compile command and recompile with Debug commands
			m_vsgCompileCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCompile);
			m_vsgCompileCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCompile);
			m_vsgCompileCmd.Enabled = !isDebuggerRunning;

			// Compile with debug is created only on DB92 or later, so m_vsgCompileDebugCmd can
			// stay null and must be checked before use.
			if (ConnCtx.UILConn.OmoConn.DBVersion.CompareTo(DatabaseVersion.Ora9iR2) >= 0)
			{
				m_vsgCompileDebugCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCompileDebug);
				m_vsgCompileDebugCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCompileDebug);
				m_vsgCompileDebugCmd.Enabled = !isDebuggerRunning;
			}


			//
			// Add Function and Add Procedure.
			//

			cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidAddPkgFunction);
			cmd.Execed += new OracleVSGCmdExecHandler(OnCmdAddPkgFunction);

			cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidAddPkgProcedure);
			cmd.Execed += new OracleVSGCmdExecHandler(OnCmdAddPkgProcedure);

			// Create Script.
			cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateScript, new OracleVSGCmdExecHandler(OnCmdCreateScript));
			m_cmdTarget.AddCmd(cmd);

			//Create the Create & Add Script to Project command
			m_vsgCreateScript2ProjCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateScript2Project);
			m_vsgCreateScript2ProjCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript2Project);


			//
			// Add listener for switch from/to debug mode.
			//
			vsgPkg.IsDebuggerRunningChanged += new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
		}

		private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
		{
			try
			{
				// The connection is opened before lookup because the body is fetched again from
				// the server rather than taken from the cached object.
				ConnCtx.UILConn.Open();
				// Retrieve object.
				OmoObject objToScript = ConnCtx.GetPackageBody(m_dbObjectName, m_dbObjectOwnerSchema);
                if (objToScript == null || OracleUILHelper.IsObjectDeleted(objToScript))
				{
					// Object not found, display error.

					string objName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
					string objTypeAndConnName = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody) + "@" + ConnCtx.UILConn.Name;
					DisplayObjecNotExistsMsg(objTypeAndConnName, objName);

					
					//Object does not exist any more, remove expand icon and 
					// all its children
					UIVNode.IsExpanded = false;
					// The children are removed and the icon set to error so the node shows it no
					// longer exists without refreshing the whole tree.
					DepopChildren();
					Icon = OracleRESOENodeIcon.PkgError;
					return;
				}

				OracleUILGenerateSqlDialog diag = new OracleUILGenerateSqlDialog(ConnCtx.UILConn, new OmoObject[] { objToScript });
				diag.Run();
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
			}
		}

		/// <summary>
		/// Event handler for the create script to project button and menu
		/// </summary>
		/// <param name="source">source of the event</param>
		/// <param name="args">event arguments</param>
		private void OnCmdCreateScript2Project(object source, OracleVSGCmdExecArgs args)
		{
			OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;
			OracleUILDBProjectServices dbProjServices = vsgPkg.DBProjectServices;

			//Show error message if no oracle project open
			if (!dbProjServices.IsDBProjectOpen())
			{
				vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
								  OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
								  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
				return;
			}

			try
			{
				//Generate the create script and add it to the project
				string scriptProjectName = dbProjServices.GetDBProjectName();
				// An empty project name means no script is generated, and the user is not told.
				if (scriptProjectName != string.Empty)
				{
					string[] dbObjectNames = { this.m_dbObjectName };
					ICollection genSqlstatus = dbProjServices.GenerateCreateScriptAsync(this.ConnCtx, dbObjectNames, m_dbObjectOwnerSchema, OracleUILObjectType.PackageBody);
                    dbProjServices.AddScriptToProject(scriptProjectName, genSqlstatus, m_dbObjectName,
                         m_dbObjectOwnerSchema, ConnCtx.UILConn.TnsAlias, OracleUILObjectType.PackageBody);
				}
			}
			catch (Exception e)
			{
				vsgPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
									  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), e.Message),
									  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
				OracleSVCDbg.WriteLine(e);
			}
		}

		protected override void OnRefreshData(ref bool recurse)
		{
			try
			{
				m_omoPkgBodyObj.Initialize();
				m_omoPkgBodyObj.Refresh();
				// Only this node is refreshed; it is not recursed into.
				recurse = false;
			}
			catch (OmoException e)
			{
				// Only the deleted-object error is handled; any other OmoException is swallowed
				// and leaves the object unchanged.
				if (e.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
				{
					// Set to null to signal deletion.
					m_omoPkgBodyObj = null;
					recurse = false;
				}
			}
		}


		protected override bool OnPreDropData()
		{
			PackageBody objInDb = ConnCtx.GetPackageBody(m_omoPkgBodyObj.Name, m_omoPkgBodyObj.OwnerSchemaName);
			return OnObjectDeletedPromptUser(objInDb, SchemaObjectType.PackageBody, false);
		}

		protected override bool OnPreRefresh()
		{
			PackageBody objInDb = ConnCtx.GetPackageBody(m_dbObjectName, m_dbObjectOwnerSchema);
			return OnObjectDeletedPromptUser(objInDb, SchemaObjectType.PackageBody, true);
		}

		protected override void OnRefreshNode(out OracleUILNodeBase node)
		{
			// This instance is replaced or dropped; stop listening for debugger changes.
			OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged -= new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
			if (m_omoPkgBodyObj == null)
			{
				node = null;
			}
			else
			{
				node = new OracleUILPkgBodyNode(ConnCtx, m_omoPkgBodyObj, IsSynonymChildNode);
			}
		}

		internal override void UpdateNodeInfo(bool bResult)
		{
			if (bResult == false)
			{
				Icon = OracleRESOENodeIcon.PkgError;
			}
			else
			{
				Icon = OracleRESOENodeIcon.Pkg;
			}
		}

		/// <summary>
		/// Reimplemented on the node to pass in the node handle to the global
		/// implementation of the method.
		/// </summary>
		/// <param name="omoPkgBodyObj">PackageBody</param>
		/// <param name="connCtx">OracleUILConnCtx</param>
		/// <param name="node">OracleUILPkgBodyNode</param>
		/// <returns>OracleUILMethodDoc</returns>
		internal static OracleUILMethodDoc LaunchDocWindow(PackageBody omoPkgBodyObj, OracleUILConnCtx connCtx, OracleUILPkgBodyNode node)
		{
			return OracleUILMethodDoc.LaunchDocWindow(omoPkgBodyObj, connCtx, node, false, false);
		}

		/// <summary>
		/// Event handler for the edit command.
		/// </summary>
		/// <param name="source">OracleVSGCmd</param>
		/// <param name="args">OracleVSGCmdExecArgs</param>
		private void OnCmdEdit(object source, OracleVSGCmdExecArgs args)
		{
			LaunchDocWindow(m_omoPkgBodyObj, ConnCtx, this);
			// Cancels further processing of the command after the editor window has been opened.
			args.Cancel = true;
		}

		/// <summary>
		/// Drops the object from the database.
		/// </summary>
		/// <param name="justDoTheCleanUp">true - just do clean up</param>
		protected override void OnDropData(bool justDoTheCleanUp)
		{
			// In a real drop the drop SQL is shown in the output pane before it runs, so the
			// statement is visible even if the drop fails.
			if (!justDoTheCleanUp)
			{
				// Initialize the object.
				m_omoPkgBodyObj.Initialize();

				// Drop the object from the server.
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoPkgBodyObj.GetDropSQL(OracleUILConn.AppendSchemaName));
				m_omoPkgBodyObj.Drop(OracleUILConn.AppendSchemaName);
			}

			if (justDoTheCleanUp)
			{
				// Need to reinitialize the object if there is a dependency exception.
				try
				{
					// Refresh failures are ignored on purpose; cleanup has to finish no matter
					// what.
					m_omoPkgBodyObj.Refresh();
				}
				catch
				{
					;
				}
			}

			// Set our reference to the object we just dropped to null.
			m_omoPkgBodyObj = null;

			// Update the context menu.
			m_parent.UpdateContextMenu();

			// Stop listening for debugger changes.
			OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged -= new EventHandler(OnVSGPkgIsDebuggerRunningChanged);

			// Tell our parent that we are gone.
			m_parent.RemChild(this);
		}

		/// <summary>
		/// Event handler hub for compile and recompile with Debug commands
		/// </summary>
		/// <param name="source">OracleVSGCmd</param>
		/// <param name="args">OracleVSGCmdExecArgs</param>
		/// <param name="compileDebug">true to compile with debug information</param>
		private void OnCmdCompileAndCompileDebug(object source, OracleVSGCmdExecArgs args, bool compileDebug)
		{
			OracleUILMethodDoc.OnCompileDebug(ConnCtx, m_omoPkgBodyObj, compileDebug, null);
		}

		/// <summary>
		/// Handles compile command on Package body node
		/// </summary>
		/// <param name="source">OracleVSGCmd</param>
		/// <param name="args">OracleVSGCmdExecArgs</param>
		private void OnCmdCompile(object source, OracleVSGCmdExecArgs args)
		{
			OnCmdCompileAndCompileDebug(source, args, false);
		}

		/// <summary>
		/// Handles compile with debug command on Package body node
		/// </summary>
		/// <param name="source">OracleVSGCmd</param>
		/// <param name="args">OracleVSGCmdExecArgs</param>
		private void OnCmdCompileDebug(object source, OracleVSGCmdExecArgs args)
		{
			OnCmdCompileAndCompileDebug(source, args, true);
		}

		/// <summary>
		/// Adds a function in a package.
		/// </summary>
		/// <param name="source">OracleVSGCmd</param>
		/// <param name="args">OracleVSGCmdExecArgs</param>
		private void OnCmdAddPkgFunction(object source, OracleVSGCmdExecArgs args)
		{
			LaunchDocWindow(m_omoPkgBodyObj, ConnCtx, this);
		}

		/// <summary>
		/// Adds a procedure in a package.
		/// </summary>
		/// <param name="source">OracleVSGCmd</param>
		/// <param name="args">OracleVSGCmdExecArgs</param>
		private void OnCmdAddPkgProcedure(object source, OracleVSGCmdExecArgs args)
		{
			LaunchDocWindow(m_omoPkgBodyObj, ConnCtx, this);
		}

		protected override void OnPopProperties()
		{
			base.OnPopProperties(m_omoPkgBodyObj);

			// Add the properties (supplement).
			string timeCreated = String.Empty;
			string timeEdited = String.Empty;
			if (m_omoPkgBodyObj.State == ObjectState.InDatabase)
			{
				timeCreated = m_omoPkgBodyObj.OracleCreateDateTime;
				timeEdited = m_omoPkgBodyObj.OracleModifyDateTime;
			}

			Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeCreated, timeCreated,
											 OracleRESStr.PropDescTimeCreated, OracleRESStr.PropCatMisc));
			Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeEdited, timeEdited,
											 OracleRESStr.PropDescTimeEdited, OracleRESStr.PropCatMisc));
			// The debug property is added only on DB90 or later, matching the version check on the
			// icon.
			if (ConnCtx.UILConn.OmoConn.DBVersion.CompareTo(DatabaseVersion.Ora9iR1) >= 0)
			{
				Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameDebug, m_omoPkgBodyObj.IsCompiledWithDebug,
												 OracleRESStr.PropDescDebug, OracleRESStr.PropCatMisc));
				
			}
		}

		protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args)
		{
			LaunchDocWindow(m_omoPkgBodyObj, ConnCtx, this);
		}

		public override OracleRESOENodeIcon Icon
		{
			get
			{

				// The debug variants are built from m_icon on every read, so the setter stores
				// only the base icon.
				if (ConnCtx.UILConn.OmoConn.DBVersion.CompareTo(DatabaseVersion.Ora9iR1) >= 0)
				{
					if (m_omoPkgBodyObj.IsCompiledWithDebug == true)
					{
						if (m_icon == OracleRESOENodeIcon.Pkg)
							return OracleRESOENodeIcon.PkgDebug;
						if (m_icon == OracleRESOENodeIcon.PkgError)
							return OracleRESOENodeIcon.PkgDebugError;
					}
				}
				return m_icon;
			}

			set
			{
				m_icon = value;
				FireIconChangedEvent();
			}
		}

		/// <summary>
		/// Handles the switch between Debug and Run. Currently affects
		/// compile and recompile with Debug commands.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event Args</param>
		private void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e)
		{
			// Assumes the sender is always the package; any other sender gives a null that fails
			// on the next line.
			OracleVSGPkg vsgPkg = sender as OracleVSGPkg;
			Boolean isDebuggerRunning = vsgPkg.IsDebuggerRunning;

			// Null checks are needed because the handler can run before the commands are created,
			// and the debug command may never be created.
			if (m_vsgCompileCmd != null)
			{
				m_vsgCompileCmd.Enabled = !isDebuggerRunning;
			}
			if (m_vsgCompileDebugCmd != null)
			{
				m_vsgCompileDebugCmd.Enabled = !isDebuggerRunning;
			}
		}

		protected internal override void GetHelpKeywords(System.Collections.ArrayList helpKeywords)
		{
			base.GetHelpKeywords(helpKeywords);
			helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Package_Body Node");
		}

		private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody);

	}
}
