/*
 * Defines the category node that groups functions under a schema node in a connection's explorer
 * tree. The constructor sets caption, icon, node and object types, and picks a context menu by
 * database version. OnInitCmdTarget wires the create and privileges commands, and OnPopChildren
 * builds one function child per function in the connection context. The create handler runs a
 * method dialog and finds the category node of the new function's owner schema by path. It stores
 * the function in the connection's collection, updates or adds the child node, selects it and
 * opens its document window.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Data.Common;

using EnvDTE;
using EnvDTE80;
using Oracle.Management.Omo;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools
{
	public sealed class OracleUILFuncCatNode : OracleUILConnChildNodeBase
	{
		/// <summary>
		/// Serves both as this node's id and as the last element of the path GetPath returns, which
		/// is how PathToNode finds the node.
		/// </summary>
		public const string TypeId = "FuncCat@";
		private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionSFuncCat);

		/// <summary>
		/// Appends this category's id to the path that the schema node's GetPath returns for the
		/// given owner schema.
		/// </summary>
		public static ArrayList GetPath (OracleUILConnCtx connCtx, string ownerSchemaName)
		{
			ArrayList path = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);
			path.Add(GetId());
			return path;
		}

		public static string GetId()
		{
			return OracleUILFuncCatNode.TypeId;
		}

		public OracleUILFuncCatNode(OracleUILConnCtx connCtx) : base (connCtx)
		{
			m_id = OracleUILFuncCatNode.TypeId;
			m_caption = g_strNodeCaption;
			m_icon = OracleRESOENodeIcon.FuncCat;
			m_rank = 400;
			m_ctxMenuGuid = OracleRESSat.guidCmdSet;
			m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;			
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Function;
			ConnCtx.UILConn.OmoConn.Initialize();	// This is done to initialize all available objects in the connection object,
													//which is needed to serve metadata inquiries such as privilege query in function node
													//creation OnPopContextMenu() for all nodes pertaining to code specific objects'
			if (ConnCtx.UILConn.DBVersion >= DatabaseVersion.Ora10g)
				m_ctxMenuId = OracleRESSat.IDM_SFuncCatClrCtx;
			else
				m_ctxMenuId = OracleRESSat.IDM_SFuncCatCtx;
		}

		//- protected methods

		protected override void OnInitCmdTarget()
		{
			base.OnInitCmdTarget();
			OracleVSGCmd objWizCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreatePlsFunc);
			objWizCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCreatePlsFunc);

				// Registered for every database version and role, unlike the commands gated below.
				m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidPrivileges, 
		 		new OracleVSGCmdExecHandler(OnCmdPrivileges)));

			// The second create command gets a handler only on Ora10g or later and only when the
			// connection's role is SysDBA.
			if (ConnCtx.UILConn.DBVersion >= DatabaseVersion.Ora10g
				&& ConnCtx.UILConn.Role == DBAPrivilegeType.SysDBA)
			{
				OracleVSGCmd objBrowseCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateClrFunc);
				objBrowseCmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdCreateClrFunc);
			}
		}

		private void OnCmdCreatePlsFunc(object source, OracleVSGCmdExecArgs args)
		{
			try
			{
				OracleUILMethodDialog dlg = new OracleUILMethodDialog(ConnCtx, true);
				dlg.Run();
				// Continues only for a returned function whose state is NotInDatabase; a null
				// Function leaves the tree unchanged.
				if (dlg.Function != null && dlg.Function.State == ObjectState.NotInDatabase) 
				{
					string[] path = (string[])GetPath(ConnCtx, dlg.Function.OwnerSchemaName).ToArray(typeof(string));
					// Path uses the function's owner schema, so the target can be a category node
					// other than this one.
					OracleUILFuncCatNode catNode = (OracleUILFuncCatNode)PathToNode(OracleUILGlobal.UILOE.RootNode, path, true);
					if (catNode != null) 
					{
						OracleUILConnCtx connCtx = catNode.ConnCtx;
						Function function = connCtx.GetFunction(dlg.Function.Name, dlg.Function.OwnerSchemaName);
						// Adds the dialog's function only when no function with that name and
						// owner is found, which avoids a duplicate in the collection.
						if(function == null)
							connCtx.GetFunctions().Add(dlg.Function);
		
						if (!catNode.UIVNode.IsExpanded) 
						{
							catNode.UIVNode.IsExpanded = true; // recurses
						}
						string[] path2 = (string[])OracleUILFuncNode.GetPath(dlg.Function.Name, dlg.Function.OwnerSchemaName, connCtx).ToArray(typeof(string));
						OracleUILNodeBase nodeBase = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, path2);
						// An existing function node with a parent takes the dialog's function
						// object and refreshes; otherwise a new child is added with index 0.
						if (nodeBase != null && nodeBase.Parent != null) 
						{
							((OracleUILFuncNode) nodeBase).m_omoFuncObj = dlg.Function;
							((OracleUILFuncNode)nodeBase).Refresh();
						} 
						else 
						{ 
							catNode.AddChild(new OracleUILFuncNode(connCtx, dlg.Function, 0, false));
						}
					
						// Looked up again so a node just added in the else branch is found too.
						nodeBase = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, path2);
						if (nodeBase != null) 
						{
							OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = nodeBase;
							OracleUILFuncNode.LaunchDocWindow(dlg.Function, connCtx, nodeBase as OracleUILFuncNode, false);
						}
					}
				}

			}
			catch (Exception ex)
			{
				// A user-cancel exception only sets args.Cancel; any other exception goes to debug
				// output and is shown as a message box with its message.
				if (ex is OracleIntEx && ((OracleIntEx) ex).ExType == OracleIntExType.UserCancel) 
				{
					args.Cancel = true;
				} 
				else 
				{
					OracleSVCDbg.WriteLine(ex);
					OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
						0,//No help available
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.NoIcon);
				}
			}
		}

		private void OnCmdCreateClrFunc(object source, OracleVSGCmdExecArgs args)
		{
			try
			{
				OracleUILCLRWizard dlg = new OracleUILCLRWizard();
				// The wizard gets this node's connection, and SkipConnectionPage is set for that
				// reason.
				dlg.Conn = ConnCtx.UILConn;
				((OracleUIVCLRWizard)dlg.UIVDialog).SkipConnectionPage = true; // Current connection, do not need 
				// it in the wizard page
				dlg.Run();
			}
			catch (Exception ex)
			{
				if (ex is OracleIntEx && ((OracleIntEx) ex).ExType == OracleIntExType.UserCancel) 
				{
					args.Cancel = true;
				} 
				else 
				{
					OracleSVCDbg.WriteLine(ex);
					OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
						0,//No help available
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.NoIcon);
				}
			}
		}

		protected override void OnRefreshData(ref bool recurse)
		{
			// Reloads only the function collection of the connection, then sets recurse to false
			// for the caller.
			ConnCtx.RefreshCollection(OracleUILConnCollectionType.Function);
			recurse = false;
		}
		
		protected override void OnRefreshNode(out OracleUILNodeBase node)
		{
			// Refresh replaces this node with a new category node on the same connection context.
			node = new OracleUILFuncCatNode(ConnCtx);
		}

		protected override void OnPopChildren()
		{
			FunctionCollection omoFuncs = ConnCtx.GetFunctions();
			ArrayList uilFuncs = new ArrayList();
			// Child indexes start at 1 and follow the collection's order, so three functions get
			// 1, 2 and 3; a node added by the create handler gets 0.
			int i = 1;
			foreach (Function func in omoFuncs)
			{
				uilFuncs.Add(new OracleUILFuncNode(ConnCtx, func, i, false));
				i++;
			}
			AddChildren(uilFuncs);
		}

		protected internal override void GetHelpKeywords (ArrayList helpKeywords)
		{
			base.GetHelpKeywords (helpKeywords);
			// Added after the base class keywords, keeping those first in the list.
			helpKeywords.Add ("Oracle.ODT.VSDevTools.ServerExplorer.Functions_Node");
		}
	}
}
