/*
 * Represents the user-defined-type category of a schema in the explorer tree. It refreshes the
 * connection's cached collection types, object types and object type bodies, and lists the object
 * types and collection types as child nodes. It registers the menu commands that create a varray,
 * nested table or object type, and the privileges command. After a creation dialog stores a type
 * in the database, the handler finds the category node for the type's owner schema through GetPath
 * and PathToNode. It then updates or adds the type's child node, selects it and opens its document
 * window.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Collections;
    using Microsoft.VisualStudio;
    using Oracle.Management.Omo;

    // Node in the dbExplorer Ui tree that represents User Defined Type category
    internal sealed class OracleUILUDTCatNode : OracleUILConnChildNodeBase
    {
        /// <summary>
        /// Id given to every node of this class and the last element GetPath appends, so a path
        /// ending in this value addresses the category node beneath a schema node.
        /// </summary>
        internal const string TypeId = "UDTCat@";

        /// <summary>
        /// Read from resources once, when the class is initialised, and shared as the caption of
        /// all instances.
        /// </summary>
        private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionUDTCat); 

        /// <summary>
        /// Callers turn the list into a string array and pass it to PathToNode from the tree root.
        /// For example, a schema path of [A, B] becomes [A, B, "UDTCat@"].
        /// </summary>
        public static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchemaName)
        {
            // The list returned for the schema node is extended in place by the Add below and then
            // returned to the caller.
            ArrayList path = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);
            path.Add(GetId());
            return path;
        }

        public static string GetId()
        {
            return TypeId;
        }

        /// <summary>
        /// Only the connection context varies between instances; id, caption, icon, rank, context
        /// menu and the privilege dialog's node and object kinds are fixed.
        /// </summary>
        public OracleUILUDTCatNode(OracleUILConnCtx connCtx) : base(connCtx)
        {
            m_id = TypeId;
            m_caption = g_strNodeCaption;
            m_icon = OracleRESOENodeIcon.UDTCat;
            m_rank = 1200;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4188;
            this.m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
            this.m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.UserDefinedType;
        }

        protected override void OnInitCmdTarget()
        {
            // The base commands are registered first, then the commands this category adds to the
            // same command target.
            base.OnInitCmdTarget();

            OracleVSGCmd cmd = null;

            // Command ids 82, 83 and 84 map to varray, nested table and object type creation; each
            // is enabled and shown.
            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 82u);
            cmd.Execed += new OracleVSGCmdExecHandler(OnCreateNewVarray);
            cmd.Enabled = true;
            cmd.Hidden = false;

            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 83u);
            cmd.Execed += new OracleVSGCmdExecHandler(OnCreateNewNestedTable);
            cmd.Enabled = true;
            cmd.Hidden = false;

            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 84u);
            cmd.Execed += new OracleVSGCmdExecHandler(OnCreateNewObjectType);
            cmd.Enabled = true;
            cmd.Hidden = false;
            
            // The privileges command is built with its handler and added directly, not through
            // CreateCmd, and its Enabled and Hidden flags are not set here.
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u, new OracleVSGCmdExecHandler(this.OnCmdPrivileges));
            m_cmdTarget.AddCmd(cmd);
        }

        private void OnCmdProperties(object source, OracleVSGCmdExecArgs args)
        {
        }

        /// <summary>
        /// All three collections are refreshed because this category's children and the created
        /// type bodies come from them; false is reported back through recurse.
        /// </summary>
        protected override void OnRefreshData(ref bool recurse)
        {
            ConnCtx.RefreshCollection(OracleUILConnCollectionType.CollectionType);
            ConnCtx.RefreshCollection(OracleUILConnCollectionType.ObjectType);
            ConnCtx.RefreshCollection(OracleUILConnCollectionType.ObjectTypeBody);
            recurse = false;
        }

        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            // The replacement node is a fresh category node on the same connection context.
            node = new OracleUILUDTCatNode(ConnCtx);
        }

        /// <summary>
        /// The object types and the collection types (varrays and nested tables) of the schema are
        /// added as children.
        /// </summary>
        protected override void OnPopChildren()
        {
            // Children are gathered into one list, object types first and then collection types,
            // and added in a single AddChildren call; empty collections give no children.
            ObjectTypeCollection objectTypeColl = ConnCtx.GetObjectTypes();

            ArrayList subNodeCollection = new ArrayList();

            foreach (ObjectType objectType in objectTypeColl)
            {
                subNodeCollection.Add(new OracleUILObjectTypeNode(ConnCtx, objectType, false, false));
            }

            foreach (CollectionType collectionType in ConnCtx.GetCollectionTypes())
            {
                subNodeCollection.Add(new OracleUILCollectionTypeNode(ConnCtx, collectionType, false, false));
            }

            AddChildren(subNodeCollection);
        }

        private void OnCreateNewVarray(object sender, OracleVSGCmdExecArgs args)
        {
            // Thin wrapper that only selects the collection kind; the shared flow is in
            // OnCreateCollectionType.
            OnCreateCollectionType(sender, args, CollType.Varray);
        }

        private void OnCreateNewNestedTable(object sender, OracleVSGCmdExecArgs args)
        {
            OnCreateCollectionType(sender, args, CollType.NestedTable);
        }

        /// <summary>
        /// Runs the collection type dialog and, when it leaves an object stored in the database,
        /// puts that object into the tree. A user cancel sets args.Cancel; any other exception is
        /// logged and shown in a message box.
        /// </summary>
        private void OnCreateCollectionType(object sender, OracleVSGCmdExecArgs args, CollType colltypeToCreate)
        {
            try
            {
                OracleUILCollectionTypeDialog dlgCollectionType = 
                    new OracleUILCollectionTypeDialog(ConnCtx, colltypeToCreate);
                dlgCollectionType.Run();

                // Nothing in the tree changes if the dialog returned no object or the object is
                // not in the database.
                if (dlgCollectionType.EnclosedOmoObject != null &&
                    dlgCollectionType.EnclosedOmoObject.State == ObjectState.InDatabase)
                {
                    // The destination is looked up by the created object's owner schema, which may
                    // not be this node's schema.
                    string[] pathSchNode = (string[])OracleUILUDTCatNode.GetPath(ConnCtx, dlgCollectionType.EnclosedOmoObject.OwnerSchemaName).ToArray(typeof(string));
                    OracleUILUDTCatNode uildestinationNode = (OracleUILUDTCatNode)PathToNode
                        (OracleUILGlobal.UILOE.RootNode, pathSchNode, true);
                    if (uildestinationNode != null)
                    {
                        OracleUILConnCtx uilConnCtx = ConnCtx;
                        // The destination node's connection context is used for the child path and
                        // for any new node.
                        uilConnCtx = uildestinationNode.ConnCtx;

                        // The destination is expanded before its child is looked up or added.
                        if (!uildestinationNode.UIVNode.IsExpanded)
                        {
                            uildestinationNode.UIVNode.IsExpanded = true;
                        }

                        string[] newTypePath;
                        // create path array depending upon whether the collection type was converted to an object type
                        if (!dlgCollectionType.CollTypeConverted)
                        {
                            
                            // CollTypeConverted means the dialog ended with an object type. The
                            // path, casts, node class and document window all follow this flag.
                            newTypePath = (string[])OracleUILCollectionTypeNode.GetPath(dlgCollectionType.EnclosedOmoObject.Name, dlgCollectionType.EnclosedOmoObject.OwnerSchemaName, uilConnCtx).ToArray(typeof(string));
                        }
                        else // it is an object type
                        {
                            newTypePath = (string[])OracleUILObjectTypeNode.GetPath(dlgCollectionType.EnclosedOmoObject.Name, dlgCollectionType.EnclosedOmoObject.OwnerSchemaName, uilConnCtx).ToArray(typeof(string));
                        }
                        OracleUILNodeBase uiTypeNode = PathToNode(OracleUILGlobal.UILOE.RootNode, newTypePath);

                        // An existing node with a parent gets the new Omo object and is refreshed.
                        // Otherwise a new node is added under the destination.
                        if (uiTypeNode != null && uiTypeNode.Parent != null)
                        {
                            if (!dlgCollectionType.CollTypeConverted)
                            { 
                                ((OracleUILCollectionTypeNode)uiTypeNode).OmoObject = dlgCollectionType.EnclosedOmoObject as CollectionType;
                                ((OracleUILCollectionTypeNode)uiTypeNode).Refresh();
                            }
                            else
                            {
                                ((OracleUILObjectTypeNode)uiTypeNode).OmoObject = dlgCollectionType.EnclosedOmoObject as ObjectType;
                                ((OracleUILObjectTypeNode)uiTypeNode).Refresh();
                            }
                        }
                        else // Add a node for the newly created type
                        {
                            if (!dlgCollectionType.CollTypeConverted)
                            {
                                uildestinationNode.AddChild(new OracleUILCollectionTypeNode(uilConnCtx, dlgCollectionType.EnclosedOmoObject as CollectionType, false, false));
                            }
                            else
                            {
                                uildestinationNode.AddChild(new OracleUILObjectTypeNode(uilConnCtx, dlgCollectionType.EnclosedOmoObject as ObjectType, false, false));
                            }
                        }
                        // Looked up again because a node added in the branch above is not held in
                        // uiTypeNode.
                        uiTypeNode = PathToNode(OracleUILGlobal.UILOE.RootNode, newTypePath);       // Note that the node may have just been created

                        if (uiTypeNode != null)
                        {
                            // activate the node in the tree
                            OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = uiTypeNode;

                            // launch the doc tab window for the node we just selected
                            if (!dlgCollectionType.CollTypeConverted)
                            {
                                // The node is selected first and its document window is opened
                                // next.
                                OracleUILCollectionTypeNode.LaunchDocWindow(dlgCollectionType.EnclosedOmoObject as CollectionType, ConnCtx, uiTypeNode as OracleUILCollectionTypeNode);
                            }
                            else
                            {
                                OracleUILObjectTypeNode.LaunchDocWindow(dlgCollectionType.EnclosedOmoObject as ObjectType, ConnCtx, uiTypeNode as OracleUILObjectTypeNode);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // A user cancel is reported through args.Cancel with no message box.
                if (exc is OracleIntEx && ((OracleIntEx)exc).ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                    return;
                }
                // Any other failure, such as one raised in the dialog or in the tree update, is
                // written to the debug log and its message shown with a single OK button.
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, exc.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
        }

        /// <summary>
        /// Follows the same steps as OnCreateCollectionType for an object type. If the dialog also
        /// produced a type body, the body node is selected and opened instead of the type node.
        /// </summary>
        private void OnCreateNewObjectType(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                OracleUILObjectTypeDialog dlgObjectType = 
                    new OracleUILObjectTypeDialog(ConnCtx);
                dlgObjectType.Run();

                // As with collections, the tree is left unchanged unless the dialog's object is in
                // the database.
                if (dlgObjectType.EnclosedOmoObject != null &&
                    dlgObjectType.EnclosedOmoObject.State == ObjectState.InDatabase)
                {
                    string[] pathSchNode = (string[])OracleUILUDTCatNode.GetPath(ConnCtx, dlgObjectType.EnclosedOmoObject.OwnerSchemaName).ToArray(typeof(string));
                    OracleUILUDTCatNode uildestinationNode = (OracleUILUDTCatNode)PathToNode(OracleUILGlobal.UILOE.RootNode, pathSchNode, true);
                    if (uildestinationNode != null)
                    {
                        OracleUILConnCtx uilConnCtx = ConnCtx;
                        uilConnCtx = uildestinationNode.ConnCtx;

                        if (!uildestinationNode.UIVNode.IsExpanded)
                        {
                            uildestinationNode.UIVNode.IsExpanded = true;
                        }

                        // The object type path is built from the new type's name and owner schema
                        // with the destination's connection context.
                        string[] newObjTypePath = (string[])OracleUILObjectTypeNode.GetPath(dlgObjectType.EnclosedOmoObject.Name, dlgObjectType.EnclosedOmoObject.OwnerSchemaName, uilConnCtx).ToArray(typeof(string));
                        OracleUILNodeBase uiTypeNode = PathToNode(OracleUILGlobal.UILOE.RootNode, newObjTypePath, true);

                        // A found node with a parent is refreshed with the new object; otherwise a
                        // new object type node is added under the destination category.
                        if (uiTypeNode != null && uiTypeNode.Parent != null)
                        {
                            ((OracleUILObjectTypeNode)uiTypeNode).OmoObject = dlgObjectType.EnclosedOmoObject as ObjectType;
                            ((OracleUILObjectTypeNode)uiTypeNode).Refresh();
                        }
                        else // Add a node for the newly created type
                        {
                            uildestinationNode.AddChild(new OracleUILObjectTypeNode(uilConnCtx, dlgObjectType.EnclosedOmoObject as ObjectType, false, false));
                        }
                        // Re-queried so that a node added just above can be selected and opened.
                        uiTypeNode = PathToNode(OracleUILGlobal.UILOE.RootNode, newObjTypePath, true);       // Note that the node may have just been created
                                                                                                                    
                        if (uiTypeNode != null)
                        {
                            // activate the node in the tree
                            if (dlgObjectType.EnclosedOmoObjectTypeBody != null)
                            {
                                // The body's path comes from the body's own name and owner schema,
                                // not the type's.
                                string[] newObjTypeBodyPath = (string[])OracleUILObjectTypeBodyNode.GetPath(dlgObjectType.EnclosedOmoObjectTypeBody.Name, dlgObjectType.EnclosedOmoObjectTypeBody.OwnerSchemaName, uilConnCtx).ToArray(typeof(string));
                                OracleUILNodeBase uiTypeBodyNode = PathToNode(OracleUILGlobal.UILOE.RootNode, newObjTypeBodyPath, true);

                                // When found, the body node takes the new body object and is
                                // refreshed before it is selected and its window opened.
                                if (uiTypeBodyNode != null)
                                {
                                    ((OracleUILObjectTypeBodyNode)uiTypeBodyNode).OmoObject = dlgObjectType.EnclosedOmoObjectTypeBody;
                                    ((OracleUILObjectTypeBodyNode)uiTypeBodyNode).Refresh();
                                }
                                OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = uiTypeBodyNode;

                                OracleUILObjectTypeBodyNode.LaunchDocWindow(dlgObjectType.EnclosedOmoObjectTypeBody, uilConnCtx, uiTypeBodyNode as OracleUILObjectTypeBodyNode);
                            }
                            else
                            {
                                OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = uiTypeNode;

                                // Without a body, the object type node itself is selected and its
                                // document window launched.
                                OracleUILObjectTypeNode.LaunchDocWindow(dlgObjectType.EnclosedOmoObject as ObjectType, uilConnCtx, uiTypeNode as OracleUILObjectTypeNode);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Cancel and error handling match the collection type handler.
                if (exc is OracleIntEx && ((OracleIntEx)exc).ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                    return;
                }
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, exc.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
        }

        /// <summary>
        /// Base keywords come first, then the keyword for this category node.
        /// </summary>
        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.User_Defined_Types_Node");
        }
    }
}
