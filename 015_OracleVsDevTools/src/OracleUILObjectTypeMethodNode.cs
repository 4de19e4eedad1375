/*
 * Shows one method of an object type as a tree node whose children are the function's return
 * value, if any, and the method's parameters. The constructor derives the node's ID, rank, context
 * menu and icon from the method object and its ordinal. GetPath1 builds the path to such a node by
 * extending the owning object type's path. Command handlers for the source commands are registered
 * when the command target is set up, and the edit command is hidden when the parent object type
 * has no body. Refreshing builds a new node with the same ordinal and detaches the old node from
 * the debugger-state event it subscribed to in OnInitCmdTarget.
 */
using System;
using System.Collections;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    internal sealed class OracleUILObjectTypeMethodNode : OracleUILConnChildNodeBase
    {
        internal const string TypeId = "ObjMeth@";

        /// <summary>
        /// The last step comes from GetId, so methOverload must be the same suffix the node was
        /// created with (its ordinal as text) for the path to reach the node.
        /// </summary>
        internal static ArrayList GetPath1(string methName, string methSchema, string methOverload, string objectTypeName, string objectTypeSchema, OracleUILConnCtx connCtx)
        {
            ArrayList path = OracleUILObjectTypeNode.GetPath(objectTypeName, objectTypeSchema, connCtx);
            path.Add(GetId(methName, methSchema, methOverload));
            return path;
        }

        internal static string GetId(string methName, string methOwnerSchema, string methodOverload)
        {
            return TypeId + methOwnerSchema + "." + methName + methodOverload;
        }

        internal OracleUILObjectTypeMethodNode(OracleUILConnCtx connCtx, Oracle.Management.Omo.ObjectMethod method, int methodOrdinal, bool isSynonymChildNode, bool isInlineUDT)
            : base(connCtx, isSynonymChildNode)
        {
            m_isInlineUDT = isInlineUDT;
            m_omoMethObj = method;
            m_dbObjectOwnerSchema = m_omoMethObj.OwnerSchemaName;
            m_dbObjectName = m_omoMethObj.Name;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.ObjectMethod;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;

            // The ordinal is the ID suffix, so methods that share a name and schema still get
            // different IDs.
            m_id = GetId(m_dbObjectName, m_dbObjectOwnerSchema, methodOrdinal.ToString());
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_methodOridinal = methodOrdinal;
            m_caption = m_dbObjectName;
            // The ordinal dominates the order. Ordinal 3 with method number 5 gives rank 305,
            // which sorts ahead of any ordinal-4 node as long as method numbers stay below 100.
            m_rank = (methodOrdinal * 100) + m_omoMethObj.MethodNumber;
            m_typeName = OracleUILObjectTypeMethodNode.g_strTypeNameObjMeth;

			// Synonym children and inline UDT methods get a different context menu from ordinary
			// method nodes.
			if (IsSynonymChildNode || this.m_isInlineUDT)
			{
				m_ctxMenuId = 4098;

			}
			else
			{
				m_ctxMenuId = 4186;
			}
            // Functions and procedures get different icons, and UpdateNodeInfo applies the same
            // rule later.
            m_icon = (m_omoMethObj.MethodType == MethodType.Function) ? OracleRESOENodeIcon.ObjectTypeMethodFunc : OracleRESOENodeIcon.ObjectTypeMethodProc;
            RefreshParent = true;
        }

        public override bool DoActionOnDoubleClick
        {
            get
            {
                return true;
            }
        }

        protected override void OnInitCmdTarget()
        {
            base.OnInitCmdTarget();
            // The context menu commands are set up together with the command target. The
            // debugger-state handler attached here is removed again in OnRefreshNode.
            this.UpdateContextMenu();
            OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged += new EventHandler(this.OnVSGPkgIsDebuggerRunningChanged);
        }

        private void OnCmdEditType(object sender, OracleVSGCmdExecArgs args)
        {
            // Opens the document for the method's parent with bTryUsingPkgBody set to false.
            this.LaunchDocWindow(false);
            args.Cancel = true;
        }

        private void OnCmdEditObjTypeBody(object sender, OracleVSGCmdExecArgs args)
        {
            // Unlike the view command, this passes the method object itself and sets the body flag
            // to true.
            OracleUILMethodDoc.LaunchDocWindow(m_omoMethObj, ConnCtx, null, true, false);
        }

        public override void UpdateContextMenu()
        {
            base.UpdateContextMenu();
            OracleVSGCmd cmd = null, cmdView = null;

            //Create View Source command handler along with the presentation.

            cmdView = this.CmdTarget.GetCmd(OracleRESSat.guidCmdSet, 81u);
            // Each command is looked up before it is created, so repeated calls to
            // UpdateContextMenu do not attach the handler twice.
            if (null == cmdView)
            {
                cmdView = CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 81u);
                cmdView.Enabled = true;
                cmdView.Execed += new OracleVSGCmdExecHandler(this.OnCmdEditType);
            }



            //Create Edit Source command handler along with the presentation.

            cmd = this.CmdTarget.GetCmd(OracleRESSat.guidCmdSet, 79u);
            if (null == cmd)
            {
                cmd = CmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 79u);
                cmd.Enabled = true;
              cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdEditObjTypeBody);
            }

			// The edit command stays visible unless the parent is an object type node whose body
			// lookup returns null; any other parent leaves the command shown.
			OracleUILObjectTypeNode objTypNode = Parent as OracleUILObjectTypeNode;
			if (objTypNode != null)
			{
				OmoObject objType = OracleUILObjectTypeNode.GetBody(objTypNode.OmoObject,this.ConnCtx);
				if (objType == null)
				{
					cmd.Hidden = true;
					return;
				}
            }

			cmd.Hidden = false;
        }

        protected override void OnPopChildren()
        {
            ArrayList children = new ArrayList();
            // The method is initialized before its MethodType and Parameters are read.
            m_omoMethObj.Initialize();
            
            // A function's return value comes first as ordinal 1. Each parameter then uses its own
            // Ordinal converted to int.
            if (m_omoMethObj.MethodType == MethodType.Function)
                children.Add(new OracleUILParameterNode(ConnCtx, m_omoMethObj.ReturnValue, 1, this.IsSynonymChildNode, this.m_isInlineUDT));
            foreach (Parameter param in m_omoMethObj.Parameters)
            {
                children.Add(new OracleUILParameterNode(ConnCtx, param, System.Convert.ToInt32(param.Ordinal), this.IsSynonymChildNode, this.m_isInlineUDT));
            }
            AddChildren(children);
        }

        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            // The rebuilt node keeps this node's ordinal, so its ID and rank match the node it
            // replaces.
            int methOrdinal = m_methodOridinal;
            // Removing a new delegate for the same instance and method detaches the handler added
            // in OnInitCmdTarget, because delegates with the same target and method compare equal.
            // After this, the old node no longer receives the event.
            OracleUILGlobal.VSGPkg.IsDebuggerRunningChanged -= new EventHandler(this.OnVSGPkgIsDebuggerRunningChanged);

            // Without a method object, no replacement node is produced.
            if (m_omoMethObj == null)
            {
                node = null;
                return;
            }
            node = new OracleUILObjectTypeMethodNode(ConnCtx, m_omoMethObj, methOrdinal, this.IsSynonymChildNode, this.m_isInlineUDT);
        }

        private void OnVSGPkgIsDebuggerRunningChanged(object sender, EventArgs e)
        {
            bool bIsDebuggerRunning = ((OracleVSGPkg)sender).IsDebuggerRunning;
        }

        /// <summary>
        /// A false result leaves the icon unchanged. Otherwise the icon is reset through the Icon
        /// setter, which also raises the icon-changed event.
        /// </summary>
        internal override void UpdateNodeInfo(bool bResult)
        {
            if (!bResult)
            {
                return;
            }
            if (m_omoMethObj.MethodType == MethodType.Function)
            {
                this.Icon = OracleRESOENodeIcon.ObjectTypeMethodFunc;
            }
            else
            {
                this.Icon = OracleRESOENodeIcon.ObjectTypeMethodProc;
            }
            return;
        }

        internal void LaunchDocWindow(bool bTryUsingPkgBody)
        {
            OracleUILMethodDoc.LaunchDocWindow(m_omoMethObj.Parent, ConnCtx, this, bTryUsingPkgBody, false);
        }

        /// <summary>
        /// This runs because DoActionOnDoubleClick returns true. The method is initialized before
        /// its document window opens with bTryUsingPkgBody set to true.
        /// </summary>
        protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args)
        {
            this.m_omoMethObj.Initialize();
            LaunchDocWindow(true);
            return;
        }

        protected override void OnPopProperties()
        {
            base.OnPopProperties(m_omoMethObj);
            m_omoMethObj.Initialize();
            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameNumberOfArgs, m_omoMethObj.Parameters.Count, OracleRESStr.PropDescNumberOfArgs, OracleRESStr.PropCatMisc));
            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameObjectType, m_omoMethObj.MethodType, OracleRESStr.PropDescEnclosingObjectType, OracleRESStr.PropCatMisc));

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameMethodNumber, m_omoMethObj.MethodNumber, OracleRESStr.PropDescMethodNumber, OracleRESStr.PropCatMisc));

            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameMethodType, m_omoMethObj.Type, OracleRESStr.PropDescMethodType, OracleRESStr.PropCatMisc));
            Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameStatic, m_omoMethObj.IsStatic, OracleRESStr.PropDescStaticMethod, OracleRESStr.PropCatMisc));

            // These four properties are added only when the connection's database version is
            // Ora9iR1 or later.
            if (ConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR1)
            {
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameInherited, m_omoMethObj.IsInherited, OracleRESStr.PropDescInherited, OracleRESStr.PropCatMisc));
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameOverridden, m_omoMethObj.IsOverRiden, OracleRESStr.PropDescOverriddenMethod, OracleRESStr.PropCatMisc));
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameInstantiable, m_omoMethObj.IsInstantiable, OracleRESStr.PropDescInstantiable, OracleRESStr.PropCatMisc));
                Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameFinal, m_omoMethObj.IsFinal, OracleRESStr.PropDescFinal, OracleRESStr.PropCatMisc));
            }
        }

        /// <summary>
        /// The getter initializes the parent object type if needed and, for Ora9iR1 or later, reads
        /// whether its body (or the type itself when there is no body) was compiled with debug
        /// information. Each path returns m_icon.
        /// </summary>
        public override OracleRESOENodeIcon Icon
        {
            get
            {
                if (this.m_omoMethObj != null)
                {
                    Oracle.Management.Omo.ObjectType objectType = this.m_omoMethObj.Parent as Oracle.Management.Omo.ObjectType;
                    if (!objectType.IsInitialized)
                    {
                        objectType.Initialize();
                    }
                    bool isCompiledWithDebug = false;
                    if (this.ConnCtx.UILConn.OmoConn.DBVersion >= Oracle.Management.Omo.DatabaseVersion.Ora9iR1)
                    {
                        if (objectType.Body != null)
                        {
                            isCompiledWithDebug = objectType.Body.IsCompiledWithDebug;
                        }
                        else
                        {
                            isCompiledWithDebug = objectType.IsCompiledWithDebug;
                        }
                    }
                    if (isCompiledWithDebug)
                    {
                        return this.m_icon;
                    }
                }
                return this.m_icon;
            }
            set
            {
                // Stores the icon and raises the icon-changed event for its listeners.
                this.m_icon = value;
                this.FireIconChangedEvent();
            }
        }

        protected internal override void GetHelpKeywords(System.Collections.ArrayList helpKeywords)
        {
			base.GetHelpKeywords(helpKeywords);
			// Functions and procedures add different help keywords.
			if (m_omoMethObj.MethodType == MethodType.Function)
			{
				helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Function_Node");
			}
			else
			{
				helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Procedure_Node");
			}
        }

        /// <summary>
        /// Type name read from resources once for the class and shared by all instances.
        /// </summary>
        private static string g_strTypeNameObjMeth = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeMethod);

        /// <summary>
        /// Internal so other classes can reach the method object; nearly every member of this node
        /// reads it.
        /// </summary>
        internal Oracle.Management.Omo.ObjectMethod m_omoMethObj;

		/// <summary>
		/// Kept so that OnRefreshNode can rebuild the node with the same ID and rank.
		/// </summary>
		private int m_methodOridinal;
		/// <summary>
		/// Passed on to parameter children and to the rebuilt node on refresh.
		/// </summary>
		private bool m_isInlineUDT;
    }
}
