using System;
using System.Collections;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Node to represent a oracle object type body
	/// </summary>
	internal sealed class OracleUILObjectTypeBodyNode : OracleUILConnChildNodeBase
	{
		#region Inner Classes

		#endregion
		#region Fields

		/// <summary>
		/// Prefix of the node id
		/// </summary>
		internal const string TypeId = "ObjTypeBody@";

		/// <summary>
		/// Object Type body string name
		/// </summary>
		private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody);
		/// <summary>
		/// Object type body modifier for type name in UIVNode caption
		/// </summary>
		private static string g_strObjectTypeBodyModifier = "(Type Body)";
		/// <summary>
		/// Type body object type rank in tree
		/// </summary>
		private const int ObjBodyRank = 100000;

		/// <summary>
		/// The underlying OMO object
		/// </summary>
		Oracle.Management.Omo.ObjectTypeBody m_omoObjType;

		/// <summary>
		/// Compile command
		/// </summary>
		private OracleVSGCmd m_vsgCompileCmd;

		/// <summary>
		/// Compile debug command
		/// </summary>
		private OracleVSGCmd m_vsgCompileDebugCmd;

		/// <summary>
		/// TRUE if this is type body for inline UDT
		/// </summary>
		private bool m_isInlineUDT;
        #endregion

		internal static ArrayList GetPath(string name, string ownerSchema, 
			OracleUILConnCtx connCtx)
		{
			// The body's path is its object type's path plus one more segment, so the body node
			// sits directly under the type node it belongs to.
			ArrayList l = OracleUILObjectTypeNode.GetPath(name, ownerSchema, connCtx);
			l.Add(OracleUILObjectTypeBodyNode.GetId(name, ownerSchema));
			return l;
		}

		internal static string GetId(string name, string ownerSchema)
		{
			return TypeId + ownerSchema + "." + name;
		}

		internal static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchema)
		{
			ArrayList l = OracleUILObjectTypeNode.GetPath(connCtx, ownerSchema);
			// With no object name the id is just the bare prefix, so this path ends at the
			// type-body level and matches no single body.
			l.Add(GetId());
			return l;
		}

		internal static string GetId()
		{
			return TypeId;
		}
		#region Ctor

		/// <summary>
		/// Construct a OracleUILObjectTypeBodyNode for a oracle object type body in an 
		/// OMO connection
		/// </summary>
		/// <param name="connCtx">The connection context</param>
		/// <param name="objType">The oracle object type body</param>
        /// <param name="isSynonymChildNode">If true, this is a synonym child node</param>
        internal OracleUILObjectTypeBodyNode(OracleUILConnCtx connCtx, 
			Oracle.Management.Omo.ObjectTypeBody objType,
            bool isSynonymChildNode, bool isInlineUDT)
            : base(connCtx, isSynonymChildNode)
        {
			m_isInlineUDT = isInlineUDT;
            m_omoObjType = objType;

			m_dbObjectOwnerSchema = m_omoObjType.OwnerSchemaName;
			m_dbObjectName = m_omoObjType.Name;
            
			m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.ObjectTypeBody;
            // The fixed rank controls where this node sorts among its siblings in the tree.
            m_rank = ObjBodyRank;

            IsLeaf = true;

			string fullname = m_dbObjectOwnerSchema + "." + m_dbObjectName;

			m_id = OracleUILObjectTypeBodyNode.GetId(m_dbObjectName, m_dbObjectOwnerSchema);

			// The owner is left off the caption only when the body belongs to the connection's own
			// schema. Bodies in other schemas show "OWNER.NAME(Type Body)" so that equal names
			// stay apart.
			if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
			{
				m_caption = m_dbObjectName + g_strObjectTypeBodyModifier;
			}
			else
			{
				m_caption = fullname + g_strObjectTypeBodyModifier;
			}

            if(objType.Status == Oracle.Management.Omo.Status.Invalid)
            {
                m_icon = OracleRESOENodeIcon.ObjectTypeBodyError;
            }
            else
            {
                m_icon = OracleRESOENodeIcon.ObjectTypeBody;
            }

            m_canForceDrop = false;

            m_ctxMenuGuid = OracleRESSat.guidCmdSet;

            m_typeName = g_strTypeName;

			// Nodes under a synonym get a different context menu. It matches OnInitCmdTarget,
			// which leaves out the drop command for those nodes.
			if (IsSynonymChildNode)
			{
				m_ctxMenuId = 4098;
			}
			else
			{
				m_ctxMenuId = 4184;
			}
			
			//If this object type body is created from within OMO, this node should refresh its parent
			//TO get the correct ViewStatus
			RefreshParent = true;

        }

		#endregion

		#region Public properties
        public override bool DoActionOnDoubleClick
        {
            get
            {
                return true;
            }
        }
		
		#endregion

		#region Overridden Implementation

		/// <summary>
		/// Give the node its own Cmd target and register the commands for the items
		/// in the context menu
		/// </summary>
        protected override void OnInitCmdTarget()
        {
            OracleVSGPkg pkg = OracleUILGlobal.VSGPkg;
			// The debugger state is read once here to set the first enabled state of the compile
			// commands. Later changes come through the handler registered at the end of this
			// method.
			bool bDebuggerRunning = pkg.IsDebuggerRunning;
			base.OnInitCmdTarget();

			OracleVSGCmd vsgCmd = null;
			
			ArrayList disableWhenUDTCmdList = new ArrayList();

			if (!IsSynonymChildNode)
			{
				// we do not need create the drop command
				// when the node cames from synonym tree node
				vsgCmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97,	OracleEXTVs.cmdidDelete);
				vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdDrop);
				disableWhenUDTCmdList.Add(vsgCmd);
			}

			m_vsgCompileCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 35u);
            m_vsgCompileCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCompile);
            m_vsgCompileCmd.Enabled = !bDebuggerRunning;

            // Compile with debug is created only when the database version is 92 or higher, so
            // m_vsgCompileDebugCmd stays null on older servers. Every later use has to check it
            // for null.
            if((int)ConnCtx.UILConn.OmoConn.DBVersion >= 92)
            {
                m_vsgCompileDebugCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 61u);
                m_vsgCompileDebugCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCompileDebug);
                m_vsgCompileDebugCmd.Enabled = !bDebuggerRunning;
            }
			vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 62u);
			vsgCmd.Enabled = true;
			vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript);
			disableWhenUDTCmdList.Add(vsgCmd);
			
			vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 79u);
			vsgCmd.Enabled = true;
			vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdEditType);
			disableWhenUDTCmdList.Add(vsgCmd);

			vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 87u);
			vsgCmd.Enabled = true;
			vsgCmd.Execed += new OracleVSGCmdExecHandler (OnGenerateScriptProject);
			disableWhenUDTCmdList.Add(vsgCmd);

			// This command is registered but always hidden and disabled, so it never shows for a
			// type body.
			vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 78u);
			vsgCmd.Enabled = false;
			vsgCmd.Hidden = true;

			// For an inline UDT body, both compile commands and every command gathered in
			// disableWhenUDTCmdList are hidden. The gathered commands are only hidden, not
			// disabled.
			if (m_isInlineUDT)
			{
				m_vsgCompileCmd.Hidden = true;
                m_vsgCompileCmd.Enabled = false;
				if (m_vsgCompileDebugCmd != null)
				{
					m_vsgCompileDebugCmd.Hidden = true;
					m_vsgCompileDebugCmd.Enabled = false;
				}
				foreach (OracleVSGCmd cmd in disableWhenUDTCmdList)
				{
					cmd.Hidden = true;
				}
			}

            // The handler is added every time this method runs, and it keeps a reference to this
            // node from the package.
            pkg.IsDebuggerRunningChanged += new EventHandler(OnVSGPkgIsDebuggerRunningChanged);
        }

        /// <summary>
        /// Refreshes the data of this node, checking to see if children are popped first 
        /// </summary>
        /// <param name="recurse">ref value is true if children should be refreshed or created</param>
        protected override void OnRefreshData(ref bool recurse)
		{
			try
			{
				m_omoObjType = ConnCtx.GetObjectTypeBody(m_dbObjectName, m_dbObjectOwnerSchema);
				//281559: Need to initialize first to get objectstate
				m_omoObjType.Initialize();
				m_omoObjType.Refresh();

                // Since we don't have children right now, do not recurse on refresh
                recurse = false;
            }
            catch (OmoException ex)
			{
				// Only a deleted object is handled: m_omoObjType is set to null, which makes
				// OnRefreshNode return no node. Any other OmoException is swallowed, and the old
				// object stays in place.
				if (ex.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
				{
					m_omoObjType = null;
					recurse = false;
				}
			}
        }

		protected override bool OnPreDropData()
		{
			// This reads m_omoObjType.Name, so the underlying object has to be set when a drop
			// begins.
			return OnObjectDeletedPromptUser(ConnCtx.GetObjectTypeBody(m_omoObjType.Name,
				m_omoObjType.OwnerSchemaName), SchemaObjectType.ObjectType, false);
		}
		
		
		protected override bool OnPreRefresh()
		{
			return OnObjectDeletedPromptUser(ConnCtx.GetObjectTypeBody(m_dbObjectName, 
				m_dbObjectOwnerSchema), SchemaObjectType.ObjectType, true);
		}


        /// <summary>
        /// When a node is refreshed and it's still there, its Node should be refreshed too.
        /// This method will be called by OnRefresh to get the refresed node for its parent.
        /// </summary>
        /// <param name="node">The refreshed node</param>
        protected override void OnRefreshNode(out OracleUILNodeBase node)
		{
			// A null object means refresh found it deleted. Returning a null node tells the parent
			// there is nothing to put back.
			if (m_omoObjType == null)
			{
				node = null;
				return;
			}

			// Refresh builds a new node rather than updating this one. The synonym and inline-UDT
			// flags are carried over so the new node has the same menus.
			node = new OracleUILObjectTypeBodyNode(ConnCtx, m_omoObjType, IsSynonymChildNode, m_isInlineUDT);
		}

        /// <summary>
        /// Update the node information
        /// </summary>
        /// <param name="bResult"></param>
        internal override void UpdateNodeInfo(bool bResult)
        {
            if (!bResult)
            {
                this.Icon = OracleRESOENodeIcon.ObjectTypeBodyError;
            }
            else
            {
                this.Icon = OracleRESOENodeIcon.ObjectTypeBody;
            }
        }

        /// <summary>
        /// Do the dropping and cleaning up for this node.
        /// </summary>
        /// <param name="justDoTheCleanUp">While the drop is successful but the ObjNode
        /// fails to refresh itself, should set it to true</param>
        protected override void OnDropData(bool justDoTheCleanUp)
		{
			// Do the actual Drop 
			if (justDoTheCleanUp == false)
			{
				// The drop SQL is written to the Output window before Drop runs, so the statement
				// appears there even if the drop then fails.
				m_omoObjType.Initialize();
				//Write out SQL to Output window
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
					m_omoObjType.GetDropSQL(OracleUILConn.AppendSchemaName));
				m_omoObjType.Drop(OracleUILConn.AppendSchemaName);
			}

			// Cleanup - That is, the actual drop failed due to some bugs in OMO, 
			// but we want to do as much cleaning up on our side as possible.
			if (justDoTheCleanUp == true)
			{
				try
				{
					// On the cleanup-only path, any refresh error is ignored so that the node is
					// still removed from its parent.
					m_omoObjType.Refresh();
				}
				catch
				{
				}
			} 


			m_omoObjType = null;
			// The parent's context menu is updated before this node is removed from the parent.
			m_parent.UpdateContextMenu();
			m_parent.RemChild(this);
		}

		#endregion


		#region Private routines to handle context menu commands for object type file under project

        /// <summary>
        /// Handle the compile and compile debug commands.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        /// <param name="compileDebug"></param>
        private void OnCmdCompileAndCompileDebug(object source, OracleVSGCmdExecArgs args, bool compileDebug)
        {
			// pass in null means we don't care about resource location
            OracleUILMethodDoc.OnCompileDebug(ConnCtx, m_omoObjType, compileDebug, null);
        }

        /// <summary>
        /// Handle the compile command. Calls common on command method.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        private void OnCmdCompile(object source, OracleVSGCmdExecArgs args)
        {
            OnCmdCompileAndCompileDebug(source, args, false);
        }

        /// <summary>
        /// Handle the compile debug command. Calls common on command method.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        private void OnCmdCompileDebug(object source, OracleVSGCmdExecArgs args)
        {
            OnCmdCompileAndCompileDebug(source, args, true);
        }

		#endregion

		/// <summary>
        /// Default property retrieval for this node. this is called when a node can't be a child node
        /// of a MultiItemUIVNode. 
        /// </summary>
		protected override void OnPopProperties()
		{			
			base.OnPopProperties(m_omoObjType);

			// Creation and modification times are filled only if Initialize leaves the object in
			// the Initialized state. Otherwise both properties show as empty strings.
			m_omoObjType.Initialize();
			
			string timeCreated = string.Empty;
			string timeEdited = string.Empty;

			if (m_omoObjType.State == ObjectState.InDatabase)
			{
				timeCreated = m_omoObjType.OracleCreateDateTime;
				timeEdited = m_omoObjType.OracleModifyDateTime;
			}

			Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeCreated, 
				timeCreated, 
				OracleRESStr.PropDescTimeCreated, OracleRESStr.PropCatMisc));
			Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeEdited, 
				timeEdited, OracleRESStr.PropDescTimeEdited, OracleRESStr.PropCatMisc));
		}
        
		/// <summary>
		/// Handle an event for when the UIVNode is double clicked
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		protected override void OnUIVNodeDoubleClicked(object source,
            OracleUIVNodeEventArgs args)
        {
			PopChildren();
			LaunchDocWindow(m_omoObjType, ConnCtx, this);  
        }

		/// <summary>
		/// Handle cmd to show the create script of the object type body
		/// </summary>
		/// <param name="source"></param>
		/// <param name="args"></param>
		private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
		{
			try
			{
				ConnCtx.UILConn.Open();
				OmoObject obj = m_omoObjType;
				// This message reads m_omoObjType.OwnerSchemaName, so it needs the field to be
				// non-null even though the condition also admits a null object.
				if (obj == null || OracleUILHelper.IsObjectDeleted(obj))
				{
					string objectName = m_omoObjType.OwnerSchemaName + "." + 
						m_omoObjType.Name;
					string nodeCaption = OracleSVCRes.GetString(
						OracleRESStr.NodeTypePkg) + "@" + ConnCtx.UILConn.Name;
					DisplayObjecNotExistsMsg(nodeCaption, objectName);
					UIVNode.IsExpanded = false;
					DepopChildren();
					Icon = OracleRESOENodeIcon.ObjectTypeBodyError;
					return;
				}
				OracleUILGenerateSqlDialog dlg =
					new OracleUILGenerateSqlDialog(ConnCtx.UILConn, new
                    OmoObject[] { obj });
				dlg.Run();
				
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

        public override OracleRESOENodeIcon Icon
        {
            get
            {
                // Debug icons are used only for servers of version 90 or higher and for bodies
                // compiled with debug. Any other icon value passes through unchanged.
                if((int)ConnCtx.UILConn.OmoConn.DBVersion >= 90 && m_omoObjType.IsCompiledWithDebug)
                {
                    switch(m_icon)
                    {
                        case OracleRESOENodeIcon.ObjectTypeBody:
                            return OracleRESOENodeIcon.ObjectTypeBodyDebug;
                        case OracleRESOENodeIcon.ObjectTypeBodyError:
                            return OracleRESOENodeIcon.ObjectTypeBodyDebugError;
                        default:
                            return m_icon;
                    }      
                }
                else
                {
                    return m_icon;
                }
            }
            set
            {
                m_icon = value;
                // Setting the icon always raises the change event, even when the value is the same
                // as before.
                FireIconChangedEvent();
            }
        }

        private void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e)
        {
			// The sender is taken to be the package. Any other sender would give null here and
			// fail on the next line.
			OracleVSGPkg pkgIn = sender as OracleVSGPkg;

			bool bDebuggerRunning = pkgIn.IsDebuggerRunning;

			if (m_vsgCompileCmd != null)
			{
                m_vsgCompileCmd.Enabled = !bDebuggerRunning;
			}

			if (m_vsgCompileDebugCmd != null)
			{
                m_vsgCompileDebugCmd.Enabled = !bDebuggerRunning;
			}
		}

		/// <summary>
		/// Handle cmd to edit the object type body
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnCmdEditType(object sender,
			OracleVSGCmdExecArgs args)
		{
			LaunchDocWindow(m_omoObjType, ConnCtx, this);
			// Cancel is set so that nothing further is done for this command after the editor
			// window opens.
			args.Cancel = true; // Don't bother updating this
		}

		/// <summary>
		/// Launches the window to edit a type
		/// </summary>
		internal static OracleUILMethodDoc LaunchDocWindow(ObjectTypeBody omoObjType,
			OracleUILConnCtx connCtx, OracleUILObjectTypeBodyNode node)
		{
			return OracleUILMethodDoc.LaunchDocWindow(omoObjType, connCtx, node, 
				false, false);
		}

		private void OnGenerateCustomClass(object sender,
			OracleVSGCmdExecArgs args)
		{
		}

		#region Private implementation member Methods

		/// <summary>
		/// Handles the cmd to create a create script for the object and
		/// add it to the project
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnGenerateScriptProject(object sender,
									 OracleVSGCmdExecArgs args)
		{
			// Get DB project services
			OracleVSGPkg pkg = OracleUILGlobal.VSGPkg;
			OracleUILDBProjectServices dbProjectServices = pkg.DBProjectServices;

			// If no project opened, report error.
			if (!dbProjectServices.IsDBProjectOpen())
			{
                pkg.ShowMessageBox(
					OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
					OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
					0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
					OracleVSGMsgBoxIcon.Critical);
				return;
			}

			
			try
			{
				// Get active project name
				string projectName = dbProjectServices.GetDBProjectName();
				// If valid project name, add script to project
				if (projectName != string.Empty)
				{
					// The script covers a single object in this node's owner schema.
					string[] objects = new string[] { m_dbObjectName };
					System.Collections.ICollection lines = dbProjectServices.
						GenerateCreateScriptAsync(ConnCtx, objects, m_dbObjectOwnerSchema,
						OracleUILObjectType.UDTTypeBody);
					dbProjectServices.AddScriptToProject(projectName, lines,
						m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx.UILConn.TnsAlias,
						OracleUILObjectType.UDTTypeBody);
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		/// <summary>
		/// Prepare this node to use OHW
		/// </summary>
		/// <param name="helpKeywords"></param>
		protected internal override void GetHelpKeywords(ArrayList helpKeywords)
		{
			base.GetHelpKeywords (helpKeywords);
			// Add Object Type Body node specific keyword.
			helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Object_Type_Body_Node");
		}

		#endregion
#region Public indexers

		#endregion

		#region Public properties

		public Oracle.Management.Omo.ObjectTypeBody OmoObject
		{
			get
			{
				return m_omoObjType;
			}
			set
			{
				m_omoObjType = value;
			}
		}
		#endregion
	}
}
