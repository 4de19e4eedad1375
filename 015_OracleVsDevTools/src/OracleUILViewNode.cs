/*
 * Represents one database view as a node in the connection's object tree, holding only its owner
 * schema and name and fetching the view object from the connection context each time it is needed.
 * The constructor sets the node's caption, icon and context menu from that view object, and
 * OnInitCmdTarget registers the commands that the view's kind supports. The command handlers open
 * design, data, script, trigger and privilege windows, generate scripts into a database project,
 * and drop or force-drop the view. Most handlers first check that the view still exists, then
 * reset the node's icon and children when it does not. PopDragAndDrop builds the SELECT text and
 * data references that a drag of the node carries.
 */
using System;
using System.Collections;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data.Services;
using EnvDTE;
using VSLangProj;
using OL = Oracle.Management.Omo;
using System.Xaml;
using System.Windows;

namespace Oracle.VsDevTools
{
	public sealed class OracleUILViewNode  : OracleUILConnChildNodeBase
	{
		#region Constants
		/// <summary>
		/// Prefix of every view node id; GetId puts it in front of "owner.name".
		/// </summary>
		public const string TypeId = "View@";

		/// <summary>
		/// Type name shown for every view node, read from resources once and shared by all
		/// instances.
		/// </summary>
		private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeView);
		#endregion

        /// <summary>
        /// Create-script-to-project command, created in OnInitCmdTarget and kept in a field rather
        /// than added through AddCmd like the other commands.
        /// </summary>
        private OracleVSGCmd m_vsgCreateScript2ProjCmd;
		#region Public interface

        /// <summary>
        /// Builds the tree path to a view by taking the path of the view category node for the
        /// owner schema and appending this view's id, so PathToNode can locate the node from the
        /// root.
        /// </summary>
        public static ArrayList GetPath(
			string viewName,
			string viewOwnSchName,
			OracleUILConnCtx connCtx
			)
		{
			ArrayList path = OracleUILViewCatNode.GetPath(connCtx, viewOwnSchName);
			path.Add(GetId(viewName, viewOwnSchName));
			return path;
		}

        public static string GetId(
			string viewName, 
			string viewOwnSchName
			)
		{
			return TypeId +  viewOwnSchName + "." + viewName;
		}

        public OracleUILViewNode(
			OracleUILConnCtx connCtx,
			OL.ViewBase view,
			bool isSynonymChildNode
			) : base(connCtx, isSynonymChildNode)
		{
			m_dbObjectOwnerSchema = view.OwnerSchemaName;
			m_dbObjectName = view.Name;
			m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.View;

			// The id is built from the same parts as GetPath, so a path built elsewhere matches
			// this node.
			Id = GetId(m_dbObjectName, m_dbObjectOwnerSchema);

			m_canForceDrop = false;
			string tmpSchName = m_dbObjectOwnerSchema + "." + m_dbObjectName;

			// A view in the connection's own schema gets its bare name as caption and rank 0; any
			// other view gets "owner.name" and rank 1.
			if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
			{
				m_caption = m_dbObjectName;
				m_rank = 0;
			}
			else
			{
				m_caption = tmpSchName;
				m_rank = 1;
			}

            // The icon reflects both the view's kind and whether its status is Valid; a kind other
            // than relational, object or XML gets ViewUnk whether or not it is valid.
            if (view.Status == OL.Status.Valid)
            {
                if (view is OL.RelationalView)
                {
                    m_icon = OracleRESOENodeIcon.ViewRel;
                }
                else if (view is OL.ObjectView)
                {
                    m_icon = OracleRESOENodeIcon.ViewObj;
                }
                else if (view is OL.XMLView)
                {
                    m_icon = OracleRESOENodeIcon.ViewXml;
                }
                else
                {
                    m_icon = OracleRESOENodeIcon.ViewUnk;
                }
            }
            else
            {
                if (view is OL.RelationalView)
                {
                    m_icon = OracleRESOENodeIcon.ViewRelError;
                }
                else if (view is OL.ObjectView)
                {
                    m_icon = OracleRESOENodeIcon.ViewObjError;
                }
                else if (view is OL.XMLView)
                {
                    m_icon = OracleRESOENodeIcon.ViewXMLError;
                }
                else
                {
                    m_icon = OracleRESOENodeIcon.ViewUnk;
                }
            }
			m_typeName = g_strTypeName;
			m_ctxMenuGuid = OracleRESSat.guidCmdSet;
			// A node shown under a synonym uses a different context menu id from a node listed
			// directly under its schema.
			if (isSynonymChildNode)
			{
				m_ctxMenuId = 4098;
			}
			else
			{
				m_ctxMenuId = 4118;
			}
		}
		#endregion

		#region Overridden methods

		protected override void OnInitCmdTarget()
		{
			base.OnInitCmdTarget();

            // Design, create script, add trigger, privileges and retrieve data are registered only
            // when the view is relational, object or XML, so a view of any other kind, or one the
            // lookup does not return, gets none of them.
            OL.OmoObject view = ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema);
            if (view is OL.XMLView || view is OL.RelationalView || view is OL.ObjectView)
            {                                
                m_cmdTarget.AddCmd(new OracleVSGCmd(
                                        OracleRESSat.guidCmdSet,
                                        6,
                                        new OracleVSGCmdExecHandler(OnCmdDesign)));
                m_cmdTarget.AddCmd(new OracleVSGCmd(
                                        OracleRESSat.guidCmdSet,
                                        62,
                                        new OracleVSGCmdExecHandler(OnCmdCreateScript)));
                m_cmdTarget.AddCmd(new OracleVSGCmd(
                                        OracleRESSat.guidCmdSet,
                                        16,
                                        new OracleVSGCmdExecHandler(OnCmdAddTrig)));                                        
                m_cmdTarget.AddCmd(new OracleVSGCmd(
                                        OracleRESSat.guidCmdSet,
                                        76,
                                        new OracleVSGCmdExecHandler(OnCmdPrivileges)));
                m_cmdTarget.AddCmd(new OracleVSGCmd(
                                        OracleRESSat.guidCmdSet,
                                        5,
                                        new OracleVSGCmdExecHandler(OnCmdRetrieveData)));                    
            }

			// Drop is offered only on a node that is not a synonym's child.
			if (!IsSynonymChildNode)
			{
                m_cmdTarget.AddCmd(new OracleVSGCmd(
                                        OracleEXTVs.guidVSStd97,
                                        17,
                                        new OracleVSGCmdExecHandler(OnCmdDrop)));
            }

            // Unlike the commands above, this one is created on the command target and gets its
            // handler through the Execed event.
            m_vsgCreateScript2ProjCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 87);
            m_vsgCreateScript2ProjCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript2Project);            
		}

		protected override bool OnPreDropData()
		{
			OL.OmoObject obj = ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema);
            // The check runs against the view's current object before dropping; its result is
            // returned, and the last argument is false here but true in OnPreRefresh.
            return OnObjectDeletedPromptUser(obj, OL.SchemaObjectType.View, false);
		}

		protected override bool OnPreRefresh()
		{
			OL.OmoObject obj = ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema);

            return OnObjectDeletedPromptUser(obj, OL.SchemaObjectType.View, true);
		}

		#endregion

		#region Command handling

		/// <summary>
		/// Opens the connection, then re-fetches the view; if it is gone, tells the user, collapses
		/// the node, removes its children and switches to an error icon instead of opening the
		/// script dialog.
		/// </summary>
		private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
		{
			try
			{
				// The connection is opened before the lookup so that GetView can query the
				// database.
				ConnCtx.UILConn.Open();
				OL.OmoObject view = ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema);
                if (view == null || OracleUILHelper.IsObjectDeleted(view))
                {
					string objTypeAndName =
						m_dbObjectOwnerSchema + "."
						+ m_dbObjectName;
					string strObjectType =
						OracleSVCRes.GetString(OracleRESStr.NodeTypeView)
							+ "@" + ConnCtx.UILConn.Name;
					DisplayObjecNotExistsMsg(strObjectType, objTypeAndName);
					UIVNode.IsExpanded = false;
					DepopChildren();

                    if (view != null)
                    {                        
                        // Picks the error icon by view kind; here an unknown kind, or a view the
                        // lookup did not return, falls back to ViewRelError rather than ViewUnk.
                        if (view is OL.RelationalView)
                        {
                            Icon = OracleRESOENodeIcon.ViewRelError;
                        }
                        else if (view is OL.ObjectView)
                        {
                            Icon = OracleRESOENodeIcon.ViewObjError;
                        }
                        else if (view is OL.XMLView)
                        {
                            Icon = OracleRESOENodeIcon.ViewXMLError;
                        }
                        else
                        {
                            Icon = OracleRESOENodeIcon.ViewRelError;
                        }
                    }
                    else
                    {
						Icon = OracleRESOENodeIcon.ViewRelError;
					}
					return;
				}

				// Any exception from the lookup or the dialog is only written to the debug log, so
				// a failure shows no message to the user.
				new OracleUILGenerateSqlDialog(ConnCtx.UILConn, new OL.OmoObject[] { view }).Run();
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
			}
		}

        /// <summary>
        /// Generates the view's CREATE script and adds it to the open database project; with no
        /// project open the user is shown a message box and nothing is generated.
        /// </summary>
        private void OnCmdCreateScript2Project(object source, OracleVSGCmdExecArgs args)
        {
            OracleVSGPkg pkg = OracleUILGlobal.VSGPkg;
            OracleUILDBProjectServices dbps = pkg.DBProjectServices;

            if(!dbps.IsDBProjectOpen())
            {
                pkg.ShowMessageBox
                    (
                    OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                    OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Critical
                    );

                return;
            }

            try
            {
                string strProjName = dbps.GetDBProjectName();

                // When the project name is an empty string, the method returns without generating
                // anything or showing a message.
                if (strProjName != String.Empty)
                {
                    string[] arrObjects = new string[1];
                    arrObjects[0] = m_dbObjectName;

                    // The generator takes an array of object names in one owner schema; here it
                    // holds only this view.
                    ICollection options
                        = dbps.GenerateCreateScriptAsync
                            (
                            ConnCtx,
                            arrObjects,
                            m_dbObjectOwnerSchema,
                            OracleUILObjectType.View
                            );

                    dbps.AddScriptToProject
                        (
                        strProjName,
                        options,
                        m_dbObjectName,
                        m_dbObjectOwnerSchema,
                        ConnCtx.UILConn.TnsAlias,
                        OracleUILObjectType.View
                        );
                }
            }
            catch (Exception e)
            {
                // A failure during generation or while adding the script is shown to the user with
                // its message inserted into the error text, then logged.
                pkg.ShowMessageBox
                    (
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), e.Message),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Critical
                    );

                OracleSVCDbg.WriteLine(e);
            }
        }

		/// <summary>
		/// Opens the trigger dialog for this view and, after a trigger is created, shows and
		/// selects its node under the view's trigger category and opens it in a document window.
		/// </summary>
		private void OnCmdAddTrig(object source, OracleVSGCmdExecArgs args)
		{
			OL.TableViewBase parentObject = ConnCtx.GetView(m_dbObjectName,m_dbObjectOwnerSchema);
			// When the view is deleted, the node is reset and given an error icon by kind, as in
			// OnCmdCreateScript, and no dialog opens.
			if (OracleUILHelper.IsObjectDeleted(parentObject))
			{
				string objTypeAndName = 
					m_dbObjectOwnerSchema + "."
					+ m_dbObjectName;
				string strObjectType =
					OracleSVCRes.GetString(OracleRESStr.NodeTypeView)
						+ "@" + ConnCtx.UILConn.Name;
				DisplayObjecNotExistsMsg(strObjectType, objTypeAndName);
				UIVNode.IsExpanded = false;
				DepopChildren();

                if (parentObject is OL.RelationalView)
                {
                    Icon = OracleRESOENodeIcon.ViewRelError;                    
                }
                else if(parentObject is OL.ObjectView)
                {
                    Icon = OracleRESOENodeIcon.ViewObjError;
                }
                else if(parentObject is OL.XMLView)
                {
                    Icon = OracleRESOENodeIcon.ViewXMLError;
                }
                else
                {
                    Icon = OracleRESOENodeIcon.ViewUnk;
                }
				
				return;
			}

			OracleUILTriggerDialog tdlg = new OracleUILTriggerDialog(ConnCtx, parentObject, false);
            try
            {
                tdlg.Run();
                if (tdlg.Trigger != null)
                {
                    // Expanding this node populates its children, which creates the trigger
                    // category node that the path lookup below needs.
                    if (!ChildPopped)
                    {
                        UIVNode.IsExpanded = true;
                    }

                    // The path to the trigger category node is converted to a string array for
                    // PathToNode.
                    string[] ns = (string[])OracleUILTrigCatNode.GetPath(parentObject,
                                        ConnCtx).ToArray(typeof(string));

                    OracleUILNodeBase n = PathToNode(OracleUILGlobal.UILOE.RootNode, ns);

                    OracleUILTrigNode newNode = null;

                    if (n != null)
                    {
                        // If the category's children are already populated, any existing node for
                        // the same trigger is removed and a fresh node is added, so the tree shows
                        // the new definition.
                        if (n.ChildPopped)
                        {
                            string[] ns2 = (string[])OracleUILTrigNode.GetPath(parentObject,
                                                tdlg.Trigger.Name, tdlg.Trigger.OwnerSchemaName, ConnCtx).ToArray(typeof(string));

                            OracleUILNodeBase n2 = PathToNode(OracleUILGlobal.UILOE.RootNode, ns2);

                            if (n2 != null)
                            {
                                n.RemChild(n2);
                            }

                            newNode 
                                = new OracleUILTrigNode
                                    (ConnCtx, tdlg.Trigger, IsSynonymChildNode);

                            if (newNode != null)
                            {
                                n.AddChild(newNode);
                            }
                        }
                        else
                        {
                            // If the category is not yet populated, expanding it loads its
                            // children from the connection, and the new trigger's node is then
                            // found by its path.
                            n.UIVNode.IsExpanded = true;
                            string[] ns2 = (string[])OracleUILTrigNode.GetPath(parentObject,
                                                tdlg.Trigger.Name, tdlg.Trigger.OwnerSchemaName, ConnCtx).ToArray(typeof(string));

                            OracleUILNodeBase n2 = PathToNode(OracleUILGlobal.UILOE.RootNode, ns2);

                            if (n2 != null)
                            {
                                newNode = (OracleUILTrigNode)n2;
                            }
                        }
                        if (newNode != null)
                        {
                            OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = newNode;
                            OracleUILTrigNode.LaunchDocWindow(tdlg.Trigger, ConnCtx, newNode);
                        }
                    }
                }
            }
            catch (OracleIntEx e)
            {
                // Cancelling in the dialog sets args.Cancel; any other internal exception is
                // rethrown to the caller.
                if (e.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                {
                    throw e;
                }
            }
		}

		/// <summary>
		/// Reloads the view's model object from the database; the recurse flag is left unchanged.
		/// </summary>
		protected override void OnRefreshData(ref bool recurse)
		{
			OL.ViewBase view = ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema);
			view.Initialize();
			view.Refresh();
		}

		/// <summary>
		/// The replacement node is built from the view object the connection context currently
		/// holds, so caption, icon and menu are recomputed.
		/// </summary>
		protected override void OnRefreshNode(out OracleUILNodeBase node) 
		{
			node = new OracleUILViewNode(ConnCtx,
									ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema),
									IsSynonymChildNode);
		}

		private void OnCmdRetrieveData(object sender, OracleVSGCmdExecArgs args)
		{
			OracleUILTableViewDataDocData.Launch(m_dbObjectName, m_dbObjectOwnerSchema, false, ConnCtx);
		}

		/// <summary>
		/// Returning true makes a double-click run OnUIVNodeDoubleClicked.
		/// </summary>
		public override bool DoActionOnDoubleClick
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// A double-click opens the view's data window, unless the view is missing, in which case
		/// the user gets a message.
		/// </summary>
		protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args)
		{
			OL.ViewBase view = ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema);

			if (view == null)
			{
				string objTypeAndName = 
					m_dbObjectOwnerSchema + "."
					+ m_dbObjectName;
				string strObjectType =
					OracleSVCRes.GetString(OracleRESStr.NodeTypeView)
						+ "@" + ConnCtx.UILConn.Name;
				DisplayObjecNotExistsMsg(strObjectType, objTypeAndName);
				return;
			}

			// When UpdateNodeIfObjectDeleted returns true, the node is handled by that call and no
			// data window opens.
			if (!OracleUILHelper.UpdateNodeIfObjectDeleted(ConnCtx,
				view, this))
			{
				OracleUILTableViewDataDocData.Launch(m_dbObjectName, m_dbObjectOwnerSchema, false, ConnCtx);
			}
		}

        private void OnCmdDesign(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILViewDesDocData.Launch(m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx);
        }

		/// <summary>
		/// Populates the node with children from the view: column nodes for a relational view, the
		/// underlying object type node for an object view, and a trigger category node for each of
		/// the three known kinds.
		/// </summary>
		protected override void OnPopChildren()
		{                        
			// Initialize is called before the deleted-object check and before the columns are
			// read.
			OL.ViewBase view = ConnCtx.GetView(m_dbObjectName,m_dbObjectOwnerSchema);

			if (view != null)
			{
				view.Initialize();
			}
			else
			{
				string objTypeAndName = 
					m_dbObjectOwnerSchema + "."
					+ m_dbObjectName;
				string strObjectType =
					OracleSVCRes.GetString(OracleRESStr.NodeTypeView)
						+ "@" + ConnCtx.UILConn.Name;
				DisplayObjecNotExistsMsg(strObjectType, objTypeAndName);
				return;
			}

			// A view that is deleted gets an error icon by kind and no children.
			if (OracleUILHelper.IsObjectDeleted(view))
			{
				string objTypeAndName = 
					m_dbObjectOwnerSchema + "."
					+ m_dbObjectName;
				string strObjectType =
					OracleSVCRes.GetString(OracleRESStr.NodeTypeView)
						+ "@" + ConnCtx.UILConn.Name;
				DisplayObjecNotExistsMsg(strObjectType, objTypeAndName);

                if (view is OL.RelationalView)
                {
                    Icon = OracleRESOENodeIcon.ViewRelError;
                }
                else if (view is OL.ObjectView)
                {
                    Icon = OracleRESOENodeIcon.ViewObjError;
                }
                else if (view is OL.XMLView)
                {
                    Icon = OracleRESOENodeIcon.ViewXMLError;
                }
                else
                {
                    Icon = OracleRESOENodeIcon.ViewUnk;
                }
				return;
			}

            if (view is OL.RelationalView || view is OL.ObjectView || view is OL.XMLView)
            {
                ArrayList children = new ArrayList();
                if (view is OL.RelationalView)
                {
                    // A column whose node cannot be built is logged and skipped, so the remaining
                    // columns are still listed.
                    foreach (OL.Column column in ((OL.TableViewBase)view).Columns)
                    {
                        try
                        {
                            OracleUILColNode colNode = new OracleUILColNode(ConnCtx, column, IsSynonymChildNode);
                            children.Add(colNode);
                        }
                        catch (Exception e)
                        {
                            OracleSVCDbg.WriteLine(e);
                        }
                    }
                }
                else if (view is OL.ObjectView)
                {
                    try
                    {
                        OL.ObjectView objectView = view as OL.ObjectView;

                        // The object type is looked up by the view's type name and type owner; if
                        // the lookup returns null, no type node is added.
                        OL.ObjectType objectType = ConnCtx.GetObjectType(objectView.ViewType, objectView.ViewTypeOwner);

                        if (null != objectType)
                        {
                            OracleUILObjectTypeNode objTypeNode = new OracleUILObjectTypeNode(ConnCtx, objectType, IsSynonymChildNode, true);
                            children.Add(objTypeNode);                            
                        }
                    }
                    catch(Exception e)
                    {
                        OracleSVCDbg.WriteLine(e);
                    }
                }

                // XML views get only this trigger category node as a child.
                try
                {
                    OracleUILTrigCatNode trigCatNode
                        = new OracleUILTrigCatNode(ConnCtx, view, IsSynonymChildNode);
                    children.Add(trigCatNode);
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                }

                AddChildren(children);
            }
            else
            {
                // A view of any other kind is marked as a leaf, so it shows no expander.
                IsLeaf = true;
            }
		}

		/// <summary>
		/// Fills the property grid from the base class first, then adds read-only and check-option
		/// values, then the extra properties of the view's kind; a relational view adds nothing
		/// further.
		/// </summary>
		protected override void OnPopProperties()
		{
			OL.ViewBase view = ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema);						
			base.OnPopProperties(view);

			Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameReadonly,
						view.ReadOnly, OracleRESStr.PropDescReadonly,
						OracleRESStr.PropCatMisc));
			Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameCheckOption,
						view.CheckOption, OracleRESStr.PropDescCheckOption,
						OracleRESStr.PropCatMisc));

			if (view is OL.RelationalView)
			{
			}
			else if (view is OL.ObjectView)
			{
				OL.ObjectView oView = (OL.ObjectView)view;
				// The object type is shown as "owner.type", for example "HR.EMP_T".
				Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameObjectType,
							oView.ViewTypeOwner + "." + oView.ViewType,
							OracleRESStr.PropDescObjectType,
							OracleRESStr.PropCatMisc));
				Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameSuperview,
							oView.SuperView, OracleRESStr.PropDescSuperview,
							OracleRESStr.PropCatMisc));
				Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameOid,
							oView.ObjectIdentifier, OracleRESStr.PropDescOid,
							OracleRESStr.PropCatMisc));
			}
			else if (view is OL.XMLView)
			{
				OL.XMLView xmlView = (OL.XMLView)view;
				Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameXmlRootElement,
							xmlView.XmlRootElement, OracleRESStr.PropDescXmlRootElement,
							OracleRESStr.PropCatMisc));
				Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameXmlSchema,
							xmlView.XmlSchema, OracleRESStr.PropDescXmlSchema,
							OracleRESStr.PropCatMisc));
			}
		}

		/// <summary>
		/// When justDoTheCleanUp is false, the view is dropped in the database, with its DROP
		/// statement echoed to the output pane first; in both cases it is then removed from the
		/// cached view collection and this node is removed from its parent.
		/// </summary>
		protected override void OnDropData(bool justDoTheCleanUp)
		{
			try
			{
				OL.ViewBase view = ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema);
				if (false == justDoTheCleanUp)
				{
					view.Initialize();
					OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(view.GetDropSQL(OracleUILConn.AppendSchemaName));
					view.Drop(OracleUILConn.AppendSchemaName);
				}

                OL.ViewCollection viewCollection = ConnCtx.GetViews();
				if (viewCollection != null)
				{
					viewCollection.Remove(view);
				}

                // During cleanup only, the model object is refreshed and any exception from the
                // refresh is ignored.
                if (justDoTheCleanUp)
                {
                    try
                    {
                        view.Refresh();
                    }
                    catch
                    {
                    }
                }

				view = null;
				m_parent.RemChild(this);
			}
			catch(Exception e)
			{
                // An OmoException with error code 2449 sets m_canForceDrop before the exception is
                // rethrown; any other failure leaves it unchanged.
                if(e is OL.OmoException && ((OL.OmoException)e).ErrorCode == 2449)
                {
                    m_canForceDrop = true;
                }
                throw e;
			}
		}

		/// <summary>
		/// Drops the view with the force variant of the drop, echoing that SQL first, removes it
		/// from the cached collection and then refreshes this node instead of removing it from its
		/// parent.
		/// </summary>
		protected override void OnForceDropData()
		{
			OL.ViewBase view = ConnCtx.GetView(m_dbObjectName, m_dbObjectOwnerSchema);
			view.Initialize();
			OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(view.GetDropForceSQL(OracleUILConn.AppendSchemaName));
			view.DropForce(OracleUILConn.AppendSchemaName);

			OL.ViewCollection viewCollection = ConnCtx.GetViews();
			if (viewCollection != null)
			{
				viewCollection.Remove(view);
			}

			view = null;
			Refresh();
		}

		/// <summary>
		/// Fills a drag-and-drop container with three payloads for a view: SELECT text listing its
		/// columns, a data reference to the view, and a wizard component holding a SELECT *
		/// expression.
		/// </summary>
		internal static void PopDragAndDrop(
				OracleUILDragDropContainer dragDropContainer,
				OracleUILConnCtx connCtx,
				string viewName,
                string viewOwnSchName,
				string synName,
				string synOwnSchName
			)
		{
			// When no synonym is given, the view's own name and schema are used in the FROM
			// clauses.
			if (null == synName && null == synOwnSchName)
			{
				synName = viewName;
				synOwnSchName = viewOwnSchName;
			}
			OL.ViewBase view = null;

			System.Windows.Forms.Cursor oldCur = System.Windows.Forms.Cursor.Current;
			try
			{
				view = connCtx.GetView(viewName, viewOwnSchName);

				// The wait cursor is shown while the view and each of its columns are initialized,
				// and the old cursor is restored in finally, even after an error.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				view.Initialize();
				foreach (OL.Column col in ((OL.TableViewBase)view).Columns)
				{
					((OL.OmoObject)col).Initialize();
				}
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine("Exception while fetching view.");
				OracleSVCDbg.WriteStackTrace();
				OracleSVCDbg.WriteLine(e);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = oldCur;
			}

            System.Text.StringBuilder sqlQueryString = new System.Text.StringBuilder();
            sqlQueryString.Append("SELECT \n");
                // If the view lookup failed before view was assigned, the query falls back to
                // "SELECT *".
                if (view == null)
                {
                    sqlQueryString.Append("\t*\n");
                }
                else
                {
                    int colPos = 0; int colCount = ((OL.TableViewBase)view).Columns.Count;
                    foreach (OL.Column col in ((OL.TableViewBase)view).Columns)
                    {
                        string identifier = OracleUIVHelper.FormatIdentifier(col.Name);
                        // Every column except the last ends with a comma; with columns A and B and
                        // synonym HR.V the text is "SELECT \n\tA,\n\tB\nFROM\n\tHR.V;\n", where
                        // each identifier passes through FormatIdentifier.
                        if (colPos < colCount - 1)
                        {
                            sqlQueryString.AppendFormat("\t{0},\n", identifier);
                        }
                        else
                        {
                            sqlQueryString.AppendFormat("\t{0}\n", identifier);
                        }
                        colPos++;
                    }
                }
            sqlQueryString.Append("FROM\n");
                sqlQueryString.AppendFormat("\t{0}",
                    OracleUIVHelper.FormatIdentifier(synOwnSchName, synName));
            sqlQueryString.Append(";\n");

                string strSqlQuery = sqlQueryString.ToString();

                dragDropContainer.AddObject(new OracleUILDragDropText(strSqlQuery));

                // The data reference names the view itself, not the synonym.
                dragDropContainer.AddObject(new OracleUILDragDropDataRef(
                    new object[] {
							new OracleUILDragDropDataRefObject(
								OracleUILDragDropDataRefObjectType.View,
								connCtx.UILConn.Id,
								viewName,
                                viewOwnSchName)
						}
                    ));

                // The wizard expression formats the name against the connection's default schema,
                // and the wizard component is labelled with the synonym name.
                string objExpression =
                    String.Format("SELECT * FROM {0}",
                    OracleUIVHelper.FormatIdentifier(synOwnSchName, synName, null, null, connCtx.UILConn.DefaultSchemaName)
                    );
                dragDropContainer.AddObject(
                    new OracleUILDragDropDataWizComp(
                        connCtx.UILConn.Id,
                        0,
                        objExpression,
                        synName));		
		}

		internal override void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer)
		{
            // Passing null for both synonym parts makes the static overload use this view's own
            // name and schema.
            PopDragAndDrop(dragDropContainer, ConnCtx, m_dbObjectName, m_dbObjectOwnerSchema, null, null);
		}
		#endregion

		#region Miscellaneous methods
		protected internal override void GetHelpKeywords(ArrayList helpKeywords)
		{
			base.GetHelpKeywords(helpKeywords);
			// Adds this node's help keyword after the keywords from the base class.
			helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.View_Node");
		}
		#endregion
	}
}
