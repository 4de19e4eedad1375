using System;
using System.Collections;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The Packages Category node.
    /// </summary>
    public sealed class OracleUILPkgCatNode : OracleUILConnChildNodeBase
    {
        /// <summary>
        /// Defines the type ID.
        /// </summary>
        public const System.String TypeId = "PkgCat@";

        /// <summary>
        /// Holds the correct caption for the node.
        /// </summary>
        private static System.String g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionPkgCat);

        /// <summary>
        /// Constructs the node.
        /// </summary>
        /// <param name="connCtx">The Connection Context</param>
        public OracleUILPkgCatNode(OracleUILConnCtx connCtx)
            : base(connCtx)
        {
            m_id = TypeId;
            m_caption = g_strNodeCaption;
            m_icon = OracleRESOENodeIcon.PkgCat;
            m_rank = 500;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4137;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Package;
        }

        /// <summary>
        /// Called to get the path to a node in this collection.
        /// </summary>
        /// <param name="connCtx">Connection context to use to create the node.</param>
        /// <param name="ownerSchemaName">The schema to find the member in.</param>
        /// <returns>A collection of node IDs from the root to the node.</returns>
        public static ArrayList GetPath(OracleUILConnCtx connCtx, System.String ownerSchemaName)
        {
            // The path is the schema node's path with this category's ID appended, so it only
            // resolves when the owning schema node does.
            System.Collections.ArrayList path = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);
            path.Add(OracleUILPkgCatNode.GetId());
            return path;
        }

        /// <summary>
        /// Called to get the ID of this collection.
        /// </summary>
        /// <returns>The ID.</returns>
        public static string GetId()
        {
            return OracleUILPkgCatNode.TypeId;
        }

        /// <summary>
        /// Called to initialize the command target.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            base.OnInitCmdTarget();

            OracleVSGCmd cmd = null;
            cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 34u);
            cmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreatePkg);
			m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u, this.OnCmdPrivileges));
        }

        /// <summary>
        /// Handles the exec of the create packages command.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="args">Arguments for the event.</param>
        private void OnCmdCreatePkg(object source, OracleVSGCmdExecArgs args)
        {
            try
            {
                OracleUILPackageDialog dlg = new OracleUILPackageDialog(this.ConnCtx);
                dlg.Run();
				//in the case of create, nothing is created on the node itself but added to the view,
				//the node count increases by one, not very efficient, but works quickly and safisfies concurrency requests
				if(dlg.OmoPackage != null && dlg.OmoPackage.State == ObjectState.NotInDatabase)
				{
					// The path is rebuilt from the dialog's owner schema rather than this node,
					// because the package may have been created in a different schema than the one
					// this category sits under.
					string[] path = OracleUILPkgCatNode.GetPath(this.ConnCtx, dlg.OwnerSchemaName).ToArray(typeof(string)) as string[];
					// Passing true lets the lookup create or expand nodes along the way, so the
					// category is found even if the tree had not been opened that far.
					OracleUILPkgCatNode catNode = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, path, true) as OracleUILPkgCatNode;
					if(catNode != null)
					{
						OracleUILConnCtx connCtx = this.ConnCtx;
						// The context of the category node actually found is used, since it may
						// belong to another schema than the node that ran the command.
						connCtx = catNode.ConnCtx;
						// Any cached package with the same name and owner is removed before the
						// new one is added, so the collection never holds two entries for one
						// package.
						Package oldpkg = connCtx.GetPackage(dlg.PackageName, dlg.OwnerSchemaName);
						if(oldpkg != null)
						{
							connCtx.GetPackages().Remove(oldpkg);
						}
                        connCtx.GetPackages().Add(dlg.OmoPackage);

                        // The category is expanded before the package lookup so that its children
                        // are populated and the new package can be found.
                        if (!catNode.UIVNode.IsExpanded)
                            catNode.UIVNode.IsExpanded = true;

                        System.String[] pkgPath = OracleUILPkgNode.GetPath(dlg.PackageName, dlg.OwnerSchemaName,connCtx).ToArray(typeof(System.String)) as System.String[];
                        OracleUILNodeBase pkgNode = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, pkgPath,true);
                        // A node found with a parent is already in the tree, so it is pointed at
                        // the new object and refreshed instead of adding a duplicate child.
                        if (pkgNode != null && pkgNode.Parent != null)
                        {
                            ((OracleUILPkgNode)pkgNode).m_omoPkgObj = dlg.OmoPackage;
                            ((OracleUILPkgNode)pkgNode).Refresh();
                        }
                        else
                            catNode.AddChild(new OracleUILPkgNode(connCtx, dlg.OmoPackage, false));

                        // The lookup is repeated because the node may have only just been added by
                        // the else branch above.
                        pkgNode = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, pkgPath);

                        //Immidiately open the package/package body editing window
                        if (dlg.OmoPackageBody != null && dlg.OmoPackageBody.State == ObjectState.NotInDatabase)
                        {
                            // When a body was created too, the body editor is opened; otherwise
                            // the package specification editor is opened.
                            System.String[] pkgBodyPath = OracleUILPkgBodyNode.GetPath(dlg.PackageName, dlg.OwnerSchemaName, connCtx).ToArray(typeof(System.String)) as System.String[];
                            OracleUILNodeBase pkgBodyNode = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, pkgBodyPath, true);
                            if (pkgBodyNode != null)
                            {
                                OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = pkgBodyNode;
                                OracleUILPkgBodyNode.LaunchDocWindow(dlg.OmoPackageBody, connCtx, pkgBodyNode as OracleUILPkgBodyNode);

                            }
                        }
                        else
                        {
                            pkgNode = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, pkgPath);
                            if (pkgNode != null)
                            {
                                OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = pkgNode;
                                OracleUILPkgNode.LaunchPkgDocWindow(dlg.OmoPackage, connCtx, pkgNode as OracleUILPkgNode);
                            }
                        }
					}
				}
            }
            catch (System.Exception ex)
            {
                // A user cancel is reported through args.Cancel with no message box; every other
                // failure is logged and shown to the user.
                if (ex is OracleIntEx)
                {
                    if (((OracleIntEx)ex).ExType == OracleIntExType.UserCancel)
                    {
                        args.Cancel = true;
                        return;
                    }
                }
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
        }

        /// <summary>
        /// Handles the exec of the properties command.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="args">Arguments for the event.</param>
        private void OnCmdProperties(object source, OracleVSGCmdExecArgs args)
        {
        }

        /// <summary>
        /// Called when data needs to be refreshed.
        /// </summary>
        /// <param name="recurse">Whether to refresh children.</param>
        protected override void OnRefreshData(ref bool recurse)
        {
            // Only the package collection is reloaded; recurse is cleared because the children are
            // rebuilt from that collection.
            ConnCtx.RefreshCollection(OracleUILConnCollectionType.Package);
            recurse = false;
        }

        /// <summary>
        /// Called to refresh the node.
        /// </summary>
        /// <param name="node">The new node.</param>
        protected override void OnRefreshNode(out OracleUILNodeBase node)
        {
            node = new OracleUILPkgCatNode(ConnCtx);
        }

        /// <summary>
        /// Called to populate the children.
        /// </summary>
        protected override void OnPopChildren()
        {
            // One child node is created per package in the connection's cached collection; an
            // empty collection yields no children.
            PackageCollection pkgs = ConnCtx.GetPackages();

            ArrayList children = new ArrayList();
            foreach (Package pkg in pkgs)
            {
                children.Add(new OracleUILPkgNode(ConnCtx, pkg, false));
            }
            AddChildren(children);
        }

        /// <summary>
        /// Helps collect keywords.
        /// </summary>
        /// <param name="helpKeywords">The accumulator for keywords collected.</param>
        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Packages_Node");
        }
    }
}
