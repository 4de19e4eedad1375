using System;
using System.Data;
using System.Collections;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Oracle.Management.Omo;
using System.Resources;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Encapsulates all the information about an Oracle Package node in the Visual Studio ServerExplorer UI
	/// </summary>
	sealed internal class OracleUILPkgNode : OracleUILConnChildNodeBase
	{
		/// <summary>
		/// Prefix shared by every package node ID; GetId() with no arguments returns only this
		/// prefix, so the type-level path ends in it while an instance path ends in "Pkg@" plus the
		/// qualified name.
		/// </summary>
		internal const string TypeId = "Pkg@";
		internal Package m_omoPkgObj;

		private OracleVSGCmd m_vsgCompileCmd;
		private OracleVSGCmd m_vsgCompileDebugCmd;
		private OracleVSGCmd m_vsgCreateScript2ProjCmd;
		/// <summary>
		/// Gets the path of the package node
		/// </summary>
		/// <param name="pkgName"></param>
		/// <param name="pkgOwnSchName"></param>
		/// <param name="connCtx"></param>
		/// <returns></returns>
		static internal ArrayList GetPath(string pkgName, string pkgOwnSchName, OracleUILConnCtx connCtx)
		{
			// The category node path comes first and this node's ID is appended last, so the list
			// reads root to leaf as PathToNode expects.
			ArrayList skel = OracleUILPkgCatNode.GetPath(connCtx, pkgOwnSchName);
			skel.Add(GetId(pkgName, pkgOwnSchName));
			return skel;
		}

		/// <summary>
		/// Returns the ID of a package node
		/// </summary>
		/// <returns>The ID of a package node</returns>
		/// <remarks>
		/// The ID of a package node is "Pkg@",plus schema name, dot and package name of the package
		/// </remarks>
		static internal string GetId(string pkgName, string pkgOwnSchName)
		{
			return TypeId + pkgOwnSchName + "." + pkgName;
		}

		/// <summary>
		/// Gets the path of the package node
		/// </summary>
		/// <param name="connCtx"></param>
		/// <param name="pkgOwnSchName"></param>
		/// <returns></returns>
		static internal ArrayList GetPath(OracleUILConnCtx connCtx, string pkgOwnSchName)
		{
			ArrayList skel = OracleUILPkgCatNode.GetPath(connCtx, pkgOwnSchName);
			// Appends only the bare type prefix, giving a path that identifies the package node
			// type under the category rather than one package.
			skel.Add(GetId());
			return skel;
		}

		/// <summary>
		/// Returns the type ID of a package node
		/// </summary>
		/// <returns>The type ID of a package node</returns>
		static internal string GetId()
		{
			return TypeId;
		}


		/// <summary>
		/// Initializes a new instance of the OracleUILPkgNode class
		/// </summary>
		/// <param name="connCtx"></param>
		/// <param name="pkg"></param>
		/// <param name="isSynonymChildNode"></param>
		internal OracleUILPkgNode(OracleUILConnCtx connCtx, Package pkg, bool isSynonymChildNode) : base(connCtx, isSynonymChildNode)
		{
			m_omoPkgObj = pkg;

			m_dbObjectOwnerSchema = m_omoPkgObj.OwnerSchemaName;
			m_dbObjectName = m_omoPkgObj.Name;
			m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Package;

			// Used as the caption only when the package belongs to another schema.
			string strOwnSchemaName_dot_PkgName = m_dbObjectOwnerSchema + "." + m_dbObjectName;

            m_id = GetId(m_dbObjectName, m_dbObjectOwnerSchema);			
			// Packages of the connection's own schema show the bare name and rank 0, so they sort
			// ahead of other schemas' packages, which show "schema.name" with rank 1.
			if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
			{
				m_caption = m_dbObjectName;
				m_rank = 0;
			}
			else
			{
				m_caption = strOwnSchemaName_dot_PkgName;
				m_rank = 1;
			}
				
			// An invalid package starts with the error icon; the Icon getter may still swap it for
			// the debug variant.
			if (pkg.Status == Oracle.Management.Omo.Status.Invalid)
			{
				m_icon = OracleRESOENodeIcon.PkgError;
			}
			else
			{
				m_icon = OracleRESOENodeIcon.Pkg;
			}

			m_canForceDrop = false;
			m_ctxMenuGuid = OracleRESSat.guidCmdSet;
			m_typeName = g_strTypeName;

			PackageBody pkgBody= null;
			// Whether a body exists picks the context menu: 4144 with a body, 4145 without;
			// UpdateContextMenu applies the same rule later.
			pkgBody = ConnCtx.GetPackageBody(m_dbObjectName, m_dbObjectOwnerSchema);
			// Synonym children get menu 4098 whatever the body state.
			if (IsSynonymChildNode)
			{
				m_ctxMenuId = 4098;
			}
			else if (pkgBody != null)
			{
				m_ctxMenuId = 4144;
			}
			else
			{
				m_ctxMenuId = 4145;
			}
		}

		#region property
		/// <summary>
		/// This attribute indicates whether the node object should do a specific action (the flag is utilized by the ServerExplorer UI)
		/// </summary>
		public override bool DoActionOnDoubleClick
		{
			get { return true; }
		}

		#endregion

		#region overrides

		/// <summary>
		/// Called when the node is the Command Target and we need to initialize the target
		/// </summary>
		protected override void OnInitCmdTarget()
		{
			OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg; 
			//This is no longer accurate.  Sometimes the debugger is not running when the Omo package is created.
			//We'll need to listen on the IDebuggerEvents to disable the compile commands once the debugger has
			//started.
			bool isDebuggerRunning = vsgPkg.IsDebuggerRunning;
			
			base.OnInitCmdTarget();

			OracleVSGCmd cmd =  null;

			//	get PackageBody
			PackageBody pkgBody= ConnCtx.GetPackageBody(m_omoPkgObj.Name, m_omoPkgObj.OwnerSchemaName);

            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 52);
			cmd.Execed += new OracleVSGCmdExecHandler(OnCmdEditPkgSpec);

			// Creates or updates the edit-body and add-body commands and resets m_ctxMenuId to
			// match the current body state.
			UpdateContextMenu();

			// Drop is not offered on nodes reached through a synonym.
			if (!IsSynonymChildNode)
			{
				cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 17);
				cmd.Execed += new OracleVSGCmdExecHandler(OnCmdDrop);
			}

			// Compile commands are kept in fields so the debugger-state handler can enable or
			// disable them later.
			m_vsgCompileCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 35);
			m_vsgCompileCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCompile);
			m_vsgCompileCmd.Enabled = (!isDebuggerRunning);
			// Compile with debug is registered only for database version 92 or higher; below that
			// m_vsgCompileDebugCmd stays null, and the handler checks for that.
			if ((int)ConnCtx.UILConn.OmoConn.DBVersion >= 92) //i.e 9.2.0.0
			{
				m_vsgCompileDebugCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 61);
				m_vsgCompileDebugCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCompileDebug);
				m_vsgCompileDebugCmd.Enabled = (!isDebuggerRunning);
			}

            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 62);
			cmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript);

			m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76, new OracleVSGCmdExecHandler(OnCmdPrivileges)));

			m_vsgCreateScript2ProjCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 87); 
			m_vsgCreateScript2ProjCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript2Project);

			// Registered after both compile commands exist, so the handler sees whichever of them
			// were created. It is removed when the node is refreshed or dropped.
			vsgPkg.IsDebuggerRunningChanged+=new EventHandler(OnVSGPkgIsDebuggerRunningChanged);

		}

		/// <summary>
		/// Refreshes a package node
		/// </summary>
		/// <param name="recurse">Gets a value indicates whether the refresh procedure should be recursively for child nodes</param>
		protected override void OnRefreshData(ref bool recurse)
		{
			try
			{
				// Reloads the object from the connection context instead of refreshing the cached
				// one, which may be stale or dropped.
				m_omoPkgObj = ConnCtx.GetPackage(m_dbObjectName, m_dbObjectOwnerSchema);
				// Forces a full load before Refresh.
				m_omoPkgObj.Initialize(); //force initialize
				m_omoPkgObj.Refresh();
				recurse = true;
			}
			catch (OmoException omoe)
			{
				// A deleted package clears the object and stops recursion, so OnRefreshNode
				// returns a null node; any other OMO error is swallowed and the previous object
				// stays.
				if (omoe.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
				{
					m_omoPkgObj = null;
					recurse = false;
				}
			}
		}

		/// <summary>
		/// Called before to drop a node when the node is the right-clicked one, check 
		/// </summary>
		protected override bool OnPreDropData()
		{
			Package pkg_ = ConnCtx.GetPackage(m_omoPkgObj.Name, m_omoPkgObj.OwnerSchemaName);

			// The third argument is false here and true in OnPreRefresh.
			return OnObjectDeletedPromptUser(pkg_, SchemaObjectType.Package, false);
		}

		/// <summary>
		/// Called before to refresh a node, check it is already deleted or not
		/// </summary>
		protected override bool OnPreRefresh()
		{
			Package pkg_ = ConnCtx.GetPackage(m_dbObjectName, m_dbObjectOwnerSchema);

			return OnObjectDeletedPromptUser(pkg_, SchemaObjectType.Package, true);
		}

		/// <summary>
		/// Called to create the new updated node
		/// </summary>
		/// <param name="node"></param>
		protected override void OnRefreshNode(out OracleUILNodeBase node)
		{
			OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged-=new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
			// A null object means the refresh found the package deleted, so no replacement node is
			// built.
			if(m_omoPkgObj == null)
			{
				node = null;
				return;
			}
			node = new OracleUILPkgNode(ConnCtx, m_omoPkgObj, IsSynonymChildNode);
		}

		/// <summary>
		/// Pops all the child nodes under the package node
		/// </summary>
		protected override void OnPopChildren()
		{
			// Every method node gets ordinal 1; it is never incremented.
			int methodOrdinal = 1;

			Package pkg_ = ConnCtx.GetPackage(m_dbObjectName, m_dbObjectOwnerSchema);
			if (pkg_ == null)
			{
				DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypePkg) + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
				return;
			}
			
			//	Synch. up with the latest context, callers might have called Refresh.
			if (pkg_ != m_omoPkgObj)
				m_omoPkgObj = pkg_;

			// The package can be returned yet marked deleted; the node then shows the error icon
			// and gets no children.
			if (OracleUILHelper.IsObjectDeleted(pkg_))
			{
				DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypePkg) + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
				Icon = OracleRESOENodeIcon.PkgError; 
				return;
			}

			m_omoPkgObj.Initialize();	//	no error even if it is already initilized.

			ArrayList childList = new ArrayList();
			// Only functions and procedures become child nodes; other method types are skipped.
			foreach (PackageMethod method in m_omoPkgObj.Methods)
			{
				switch (method.MethodType)
				{
					case MethodType.Function:
						childList.Add(new OracleUILFuncNode(ConnCtx, method, methodOrdinal, IsSynonymChildNode));
						break;

					case MethodType.Procedure:
						childList.Add(new OracleUILProcNode(ConnCtx, method, methodOrdinal, IsSynonymChildNode));
						break;

				}
			}

			// The body node is added after the methods, and only when a body exists.
			if (m_omoPkgObj.Body != null)
			{
				childList.Add(new OracleUILPkgBodyNode(ConnCtx, m_omoPkgObj.Body,IsSynonymChildNode));
			}

			AddChildren(childList);

		}

		/// <summary>
		/// Refreshes the icon of package node
		/// </summary>
		/// <param name="bResult"></param>
		internal override void UpdateNodeInfo(bool bResult)
		{
			// false means the last operation failed, so the error icon is shown; true shows the
			// normal icon.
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
        /// Launch the window of method document.
        /// </summary>
        /// <param name="omoPkgObj"></param>
        /// <param name="connCtx"></param>
        /// <param name="node"></param>
        /// <returns>When succeed, return the method document object, or return null with failed</returns>
        /// <remarks>
        /// This static method not only is called by the member method of this object, 
        /// but also will be called directly from the class of other object.
        /// </remarks>
        internal static OracleUILMethodDoc LaunchPkgDocWindow(Package omoPkgObj, OracleUILConnCtx connCtx, OracleUILPkgNode node)
		{
			return OracleUILMethodDoc.LaunchDocWindow(omoPkgObj, connCtx, node, false, false);
		}

		/// <summary>
		/// Launch the window of package body document.
		/// </summary>
		/// <param name="omoPkgObj"></param>
		/// <param name="connCtx"></param>
		/// <param name="bCreatePkgBody"></param>
		/// <returns>When succeed, return the method document object, or return null with failed</returns>
		internal static OracleUILMethodDoc LaunchPkgBodyDocWindow(Package omoPkgObj, OracleUILConnCtx connCtx, bool bCreatePkgBody)
		{
			try
			{

				// Body is read only after initialization.
				if (omoPkgObj.IsInitialized == false)
				{
					omoPkgObj.Initialize();
				}


				PackageBody pkgBody = omoPkgObj.Body;
				// For a new body a PackageBody is built with quoted owner and name, and its source
				// is the generated CREATE text minus everything before "PACKAGE BODY".
				if (bCreatePkgBody == true) //create a new package body node
				{
					pkgBody = new PackageBody(omoPkgObj.Parent as Schema);
					pkgBody.OwnerSchemaName = string.Format("\"{0}\"", omoPkgObj.OwnerSchemaName);
					pkgBody.Name = string.Format("\"{0}\"", omoPkgObj.Name);
					string t = pkgBody.GetCreateSQL(omoPkgObj, OracleUILConn.AppendSchemaName);
					pkgBody.SourceText = RemoveCreateFromPackageBodyText(t);
				}

				// With no existing body and no request to create one, no window is opened and null
				// is returned.
				if (pkgBody == null)
				{
					return null;
				}

				return OracleUILMethodDoc.LaunchDocWindow(pkgBody, connCtx, null, false, bCreatePkgBody);
			}
			catch (Exception exc)
			{
				OracleSVCDbg.WriteLine(exc); //so that we know the exception happend
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
													 "OracleUILPkgNode.LaunchPkgBodyDocWindow",
													 String.Format("Exception when launching PL/SQL editor window with package body: {0}.{1}",
																	omoPkgObj.OwnerSchemaName,
																	omoPkgObj.Name),
													 0,
													 exc
													  );
			}
			return null;
		}

		/// <summary>
		/// Called when to edit the package specification
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdEditPkgSpec(object source, OracleVSGCmdExecArgs args)
		{
			LaunchPkgDocWindow(m_omoPkgObj, ConnCtx, this);

			// Cancel marks the command as handled here.
			args.Cancel = true;
		}


		/// <summary>
		/// Called to do drop package itself
		/// </summary>
		/// <param name="justDoTheCleanUp"></param>
		protected override void OnDropData(bool justDoTheCleanUp)
		{
			if (!justDoTheCleanUp)
			{
				// First, drop the package itself
				m_omoPkgObj.Initialize();	//	initilize all the properties, in case of no error when generating sql

				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoPkgObj.GetDropSQL(OracleUILConn.AppendSchemaName));
				m_omoPkgObj.Drop(OracleUILConn.AppendSchemaName);
			}

			// Second, look up the package body
			try
			{
				// The result is unused; errors from this lookup are ignored.
				ConnCtx.GetPackageBody(m_omoPkgObj.Name, m_omoPkgObj.OwnerSchemaName);
			}
			catch
			{
				//	Errors encountered while looking up the package body are ignored.
			}

			// Finally (always) remove the item from the collection to trigger
			//	package list update event and also to effectively delete the node.
			PackageCollection pkgs_ = ConnCtx.GetPackages();
			// Removing the package from the collection raises the package-list update event; a
			// null collection just skips this step.
			if (pkgs_ != null)
				pkgs_.Remove(m_omoPkgObj);

			// In cleanup-only mode the package was not dropped here, so its state is refreshed,
			// tolerating exceptions from already destroyed children.
			if (justDoTheCleanUp)
			{
				try
				{
					m_omoPkgObj.Refresh();
				}
				catch
				{
					//	Dropping the package would fire FIRE_TRIGGERS FIRE_DEPENDENTS
					//	FIRE_CHILDREN events causing the children which had been 
					//	destroyed without removing them from parent's children
					//	collection. So refreshing the object for the purpose of 
					//	checking the object state could result in exception. Ignore
					//	it for now.
				}
			}

			// The object is cleared before the node detaches from its parent.
			m_omoPkgObj = null;
			OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged-=new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
			m_parent.RemChild(this);
		}

		private void OnCmdCompileAndCompileDebug(object source, OracleVSGCmdExecArgs args, bool compileDebug)
		{
			if (m_omoPkgObj.IsInitialized == false)
			{
				m_omoPkgObj.Initialize();
			}
			// An unsaved package body document is saved first, because compiling the spec would
			// wipe its unsaved DDL tab changes.
			if (m_omoPkgObj.Body != null)
			{
				//Order of operations is important here.  We need to save any changes made to the pkg body
				//before compiling the pkg spec, otherwise going through NavExecCompile on the spec will
				//result in the PackageBody's DDL tab editor data to be wiped out, thereby erasing any unsaved
				//DDL tab changes on the package body.
				string idPkgBody = OracleUILMethodDoc.GetDocId(ConnCtx.UILConn, m_omoPkgObj.Body);
				OracleUILMethodDoc pkgBodyDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(idPkgBody);
				if (pkgBodyDoc != null)
				{
					try
					{
						if (pkgBodyDoc.IsDirty)
						{
							pkgBodyDoc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
						}
					}
					catch (InvalidOperationException)
					{
						//Don't do anything with this exception, just don't update the icon or the omo object
						//with UpdateNodeInfo.
					}
				}
			}
			// One path for both commands; compileDebug chooses whether debug info is included.
			OracleUILMethodDoc.OnCompileDebug(ConnCtx, (OmoObject)m_omoPkgObj, compileDebug, null);
		}

		/// <summary>
		/// Called to compile the package spec and body.  Compiled with regular debug info.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdCompile( object source, OracleVSGCmdExecArgs args)
		{
			OnCmdCompileAndCompileDebug(source, args, false);
		}

		/// <summary>
		/// Called to compile the package spec and body.  Compiled with debug info.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdCompileDebug( object source, OracleVSGCmdExecArgs args)
		{
			OnCmdCompileAndCompileDebug(source, args, true);
		}
		
		/// <summary>
		/// Called when to edit the package body
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdEditPkgBody(object source, OracleVSGCmdExecArgs args)
		{
			// Expands the node first so its children, including the body node, exist before the
			// path lookup.
			if (ChildPopped==false)
				UIVNode.IsExpanded = true;
			string[] idPath = (string[])OracleUILPkgBodyNode.GetPath(m_omoPkgObj.Name, m_omoPkgObj.OwnerSchemaName,ConnCtx).ToArray(typeof(string));
			// If the body node cannot be found by path, nothing is opened.
			OracleUILNodeBase node = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, idPath);
			if (node != null)
			{
				OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = node;
				OracleUILPkgBodyNode.LaunchDocWindow(m_omoPkgObj.Body, ConnCtx, node as OracleUILPkgBodyNode);
			}

			args.Cancel = true;
		}

		/// <summary>
		/// Called when to create the package body
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdAddPkgBody(object source, OracleVSGCmdExecArgs args)
		{
			// true requests a new package body document.
			LaunchPkgBodyDocWindow(m_omoPkgObj, ConnCtx, true);

			args.Cancel = true;
		}

		/// <summary>
		/// Called when to create a new function in the package
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdAddPkgFunction(object source, OracleVSGCmdExecArgs args)
		{
			// Function and procedure creation both open the package spec document, the same as
			// editing the spec.
			LaunchPkgDocWindow(m_omoPkgObj, ConnCtx, this);

			args.Cancel = true;
		}

		/// <summary>
		/// Called when to create a new procedure in the package
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdAddPkgProcedure(object source, OracleVSGCmdExecArgs args)
		{
			LaunchPkgDocWindow(m_omoPkgObj, ConnCtx, this);

			args.Cancel = true;
		}

		/// <summary>
		/// Called when the package node is selected
		/// </summary>
		protected override void OnPopProperties()
		{
			//resource tables
			base.OnPopProperties(m_omoPkgObj);
            
			Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameNumberOfMethods, m_omoPkgObj.MethodCount, OracleRESStr.PropDescNumberOfMethods, OracleRESStr.PropCatMisc));

			string createDateTime = string.Empty;
			string modifyDateTime = string.Empty;
			// Times are read only from an initialized object; otherwise the properties show empty
			// strings.
			if(m_omoPkgObj.State == ObjectState.InDatabase)
			{
				createDateTime = m_omoPkgObj.OracleCreateDateTime;
				modifyDateTime = m_omoPkgObj.OracleModifyDateTime;
			}

			Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeCreated, createDateTime, OracleRESStr.PropDescTimeCreated, OracleRESStr.PropCatMisc));
			Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeEdited, modifyDateTime, OracleRESStr.PropDescTimeEdited, OracleRESStr.PropCatMisc));
		
			// The debug property is shown only for database version 90 or higher, the same
			// threshold the Icon getter uses.
			if ((int)ConnCtx.UILConn.OmoConn.DBVersion >= 90) //i.e 9.0.0.0
			{
				Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameDebug, m_omoPkgObj.IsCompiledWithDebug, OracleRESStr.PropDescDebug, OracleRESStr.PropCatMisc));
			}
		}


		/// <summary>
		/// Called when the package node is double-clicked. The double-click would cause to edit the body
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args)
		{
			// Children are populated first so the body node exists if the package has a body;
			// without one the spec document opens instead.
			PopChildren();

			string[] idPath = (string[])OracleUILPkgBodyNode.GetPath(m_omoPkgObj.Name, m_omoPkgObj.OwnerSchemaName,ConnCtx).ToArray(typeof(string));
			OracleUILPkgBodyNode pkgBodyNode = (OracleUILPkgBodyNode)OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, idPath);
			if (pkgBodyNode != null)
			{
				OracleUILPkgBodyNode.LaunchDocWindow(m_omoPkgObj.Body, ConnCtx, pkgBodyNode);
			}
			else
			{
				LaunchPkgDocWindow(m_omoPkgObj, ConnCtx, this);
				return;
			}
		}

		/// <summary>
		/// Called to generate the create script for the package
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
		{
			try
			{
				//	Ensure the connection is open
				ConnCtx.UILConn.Open();

				OmoObject omoObj = ConnCtx.GetPackage(m_dbObjectName, m_dbObjectOwnerSchema);
				// A missing or deleted package shows a message, collapses and clears the node and
				// sets the error icon instead of opening the dialog.
				if (omoObj == null || OracleUILHelper.IsObjectDeleted(omoObj))
				{
					//The object does not exist in the database-- inform the
					//user and do not display the MDI window
					string objName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
					string objTypeAndConn = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg) + "@" + ConnCtx.UILConn.Name;
					DisplayObjecNotExistsMsg(objTypeAndConn, objName);
					
					//Collapse the folder and refresh it to get rid of its child
					UIVNode.IsExpanded = false; 
					DepopChildren();
					//The icon isn't set in DepopChildren if the stuff in it fails with an exception.
					Icon = OracleRESOENodeIcon.PkgError;
					return;
				}

				//	We have the object, launch the create SQL window.
				OracleUILGenerateSqlDialog dlg = 
					new OracleUILGenerateSqlDialog(ConnCtx.UILConn, 
						new OmoObject[] { omoObj});

				dlg.Run();
			}
			catch (Exception exc)
			{
				OracleSVCDbg.WriteLine(exc);
			}
		}

		/// <summary>
		/// Called to generate the create script and add it to the project 
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdCreateScript2Project(object source, OracleVSGCmdExecArgs args)
		{
			OracleVSGPkg vsPkg = OracleUILGlobal.VSGPkg; 
			OracleUILDBProjectServices pservice = vsPkg.DBProjectServices; 

			// Without an open database project there is nowhere to add the script, so the user is
			// told and nothing else happens.
			if(!pservice.IsDBProjectOpen())
			{
				//The Database Project service can't find the DBProject node in
				//the SolutionExplorer, nothing to be done here-- inform user and
				//return.
				vsPkg.ShowMessageBox(OracleSVCRes.GetString( 
					OracleRESStr.LblCaptionGenerateCreateScript),
					OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen), 0, 
					OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, 
					OracleVSGMsgBoxIcon.Critical);
				return;
			}

			try
			{
				//Get project name
				string strProject = pservice.GetDBProjectName();

                // An empty project name quietly skips script generation.
                if (strProject != string.Empty)
                {
                    string[] names = new string[] { m_dbObjectName };
                    ICollection sqls = pservice.GenerateCreateScriptAsync(ConnCtx, names, m_dbObjectOwnerSchema,
                            OracleUILObjectType.Package);

                    //Add script file to project
                    pservice.AddScriptToProject(strProject, sqls, m_dbObjectName,
                        m_dbObjectOwnerSchema, ConnCtx.UILConn.TnsAlias,
                        OracleUILObjectType.Package);
                }


			}
			catch (Exception exc)
			{
				OracleSVCDbg.WriteLine(exc);

				vsPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
				String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), exc.Message),
				0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
			}
		}


		/// <summary>
		/// Removes the text in front of the "PACKAGE BODY" keyword in a string
		/// </summary>
		/// <param name="pkgBodyText"></param>
		/// <returns></returns>
		private static string RemoveCreateFromPackageBodyText(string pkgBodyText)
		{
			// Assumes the text contains "PACKAGE BODY"; the result starts at that keyword, for
			// example "CREATE OR REPLACE PACKAGE BODY x" becomes "PACKAGE BODY x".
			int pkgKeywordPos = pkgBodyText.IndexOf("PACKAGE BODY",0);
			return pkgBodyText.Substring(pkgKeywordPos);
		}

		#endregion

		#region Custom overrides


		public override OracleRESOENodeIcon Icon
		{
			get
			{
				// The debug variants apply only for version 90 or higher and only to the normal
				// and error icons; any other stored icon is returned unchanged.
				if ((int)ConnCtx.UILConn.OmoConn.DBVersion >= 90) //i.e 9.0.0.0
				{
					//check for debug flag and change icon accordingly
					if (m_omoPkgObj.IsCompiledWithDebug)
					{
						switch (m_icon)
						{
							case OracleRESOENodeIcon.Pkg:
								return OracleRESOENodeIcon.PkgDebug;
							case OracleRESOENodeIcon.PkgError:
								return OracleRESOENodeIcon.PkgDebugError;
							default:
								// do nothing
								break;
						}
					}
				}
				return m_icon;
			}
			set
			{
				// Storing the base icon and firing the change event makes the tree re-read the
				// getter, which may add the debug variant.
				m_icon = value;
				FireIconChangedEvent();
			}
		}

		/// <summary>
		/// Event handler when VSGPkg IsDebuggerRunning property changed
		/// </summary>
		private void OnVSGPkgIsDebuggerRunningChanged( object sender, System.EventArgs eArgs)
		{
			// Either command may be null: the debug one below version 92, and both before
			// OnInitCmdTarget runs.
			bool isDebuggerRunning = (sender as OracleVSGPkg).IsDebuggerRunning;
			if (m_vsgCompileCmd != null) m_vsgCompileCmd.Enabled = (!isDebuggerRunning);
			if (m_vsgCompileDebugCmd != null) m_vsgCompileDebugCmd.Enabled = (!isDebuggerRunning);
		}

		/// <summary>
		/// Updates the context menu when adding and dropping node
		/// </summary>
		public override void UpdateContextMenu()
		{
			base.UpdateContextMenu();
			PackageBody pkgBody= ConnCtx.GetPackageBody(m_omoPkgObj.Name, m_omoPkgObj.OwnerSchemaName);
			OracleVSGCmd cmd; 
			// Edit-body and add-body are exclusive: with a body edit is shown and add hidden,
			// without one the reverse. Each command is created once and reused after that, so
			// handlers are attached only once.
			if (pkgBody != null)
			{
				m_ctxMenuId = 4144;
				cmd = CmdTarget.GetCmd(OracleRESSat.guidCmdSet, 40); //cmdidEditPkgBody
				if(cmd==null)
				{
					cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 40); //cmdidEditPkgBody
					cmd.Execed += new OracleVSGCmdExecHandler(OnCmdEditPkgBody); 
				}
				cmd.Enabled = true;	// enabled
				cmd.Hidden = false;	// visible
				cmd = m_cmdTarget.GetCmd(OracleRESSat.guidCmdSet, 41); //cmdidAddPkgBody
				if(cmd==null)
				{
					cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 41); //cmdidAddPkgBody
					cmd.Execed += new OracleVSGCmdExecHandler(OnCmdAddPkgBody); 
				}
				cmd.Enabled = false;	// disabled
				cmd.Hidden = true;	// invisible
			}
			else
			{
				m_ctxMenuId = 4145;
				OracleVSGCmd cCmd = CmdTarget.GetCmd(OracleRESSat.guidCmdSet, 40); //cmdidEditPkgBody
				if(cCmd==null)
				{
					cCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 40); //cmdidEditPkgBody
					cCmd.Execed += new OracleVSGCmdExecHandler(OnCmdEditPkgBody); 
				}
				cCmd.Enabled = false;	// disabled
				cCmd.Hidden = true;	// invisible
				cCmd = m_cmdTarget.GetCmd(OracleRESSat.guidCmdSet, 41); //cmdidAddPkgBody
				if(cCmd==null)
				{
					cCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 41); //cmdidAddPkgBody
					cCmd.Execed += new OracleVSGCmdExecHandler(OnCmdAddPkgBody); 
				}
				cCmd.Enabled = true;	// enabled
				cCmd.Hidden = false;	// visible
			}

		}

		/// <summary>
		/// the helper method to add help keywords
		/// </summary>
		/// <param name="helpKeywords"></param>
		internal protected override void GetHelpKeywords(ArrayList helpKeywords)
		{
			base.GetHelpKeywords(helpKeywords);
			helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Package_Node");
		}

		#endregion Custom overrides
	
  		#region data members
		static private string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg);
		#endregion

	}
}
