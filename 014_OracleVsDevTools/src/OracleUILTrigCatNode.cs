/*
 * Server Explorer tree node that groups the DML triggers of one table or view. The node keeps only
 * its parent's schema, name and table-or-view kind, and GetParent fetches the Omo object again
 * from the connection context each time it is needed. OnPopChildren fills the node with one
 * trigger node per trigger. The Add Trigger command runs the trigger dialog, places the created
 * trigger in the tree and opens its document window. GetPath and GetId produce the string path and
 * id that tree lookups use to find this node.
 */
namespace Oracle.VsDevTools {
    using System;
    using System.Collections;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.VSHelp;
    using Oracle.Management.Omo;

    public sealed class OracleUILTrigCatNode : OracleUILConnChildNodeBase {
        /// <summary>
        /// Caption text loaded once from resources and shared by all instances.
        /// </summary>
        private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionTrigCat);
        public const string TypeId = "TrigCat@";
        // parent keys
        private readonly string ParOwnSchName;
        private readonly string ParName;
        /// <summary>
        /// True for a table parent and false for a view; GetParent uses it to choose between
        /// GetTable and GetView.
        /// </summary>
        private readonly bool ParIsTab;

        // **public overrides
        public static ArrayList GetPath(TableViewBase tabViewObj, OracleUILConnCtx connCtx) {
            ArrayList path = null;

            if (tabViewObj is TableBase) {
                path = OracleUILTabNode.GetPath(tabViewObj.Name, tabViewObj.OwnerSchemaName, connCtx); // Cat is rooted under tab
            } else if (tabViewObj is ViewBase) {
                path = OracleUILViewNode.GetPath(tabViewObj.Name, tabViewObj.OwnerSchemaName, connCtx); // Cat is rooted under view
            }

            if (path != null) {
                path.Add(GetId(tabViewObj.Name, tabViewObj.OwnerSchemaName));
            }

            return path;
        }

        // **public overrides accessors
        public static string GetId(string tabViewName, string tabViewOwnSchName) {
            return OracleUILTrigCatNode.TypeId + tabViewOwnSchName + "." + tabViewName;
        }

        public OracleUILTrigCatNode(OracleUILConnCtx connCtx, OmoObject parent, bool isSynonymChildNode) : base(connCtx, isSynonymChildNode) {
            // parent keys
            this.ParOwnSchName = parent.OwnerSchemaName;
            this.ParName = parent.Name;
            this.ParIsTab = (parent is TableBase);

            // id
            this.m_id = OracleUILTrigCatNode.GetId(this.ParName, this.ParOwnSchName);

            // ui props
            this.m_caption = OracleUILTrigCatNode.g_strNodeCaption;
            this.m_icon = OracleRESOENodeIcon.TrigCat;
            this.m_rank = 10020;
            this.m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            this.m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
            this.m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.DMLTrigger;

            // Nodes under a synonym get a different context menu from nodes directly under the
            // table or view.
            if (IsSynonymChildNode) {
                this.m_ctxMenuId = 4098;
            } else {
                this.m_ctxMenuId = 4114;
            }

            // refresh flags
            this.RefreshParent = true;
        }

        // **protected overrides
        protected override void OnInitCmdTarget() {
            base.OnInitCmdTarget();
            this.GetParent();

            // Registers the Add Trigger command in the shared command set and routes it to
            // OnCmdAddTrig.
            OracleVSGCmd cmdAddTrig = this.m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 16u);
            cmdAddTrig.Execed += new OracleVSGCmdExecHandler(this.OnCmdAddTrig);
        }

        // **private
        private void OnCmdAddTrig(object source, OracleVSGCmdExecArgs args) {
            // Runs the dialog; if it produced a trigger, finds the trigger category node by path,
            // puts the trigger's node under it, selects that node and opens its document window. A
            // user cancel in the dialog sets args.Cancel, and other OracleIntEx errors propagate.
            TableViewBase tabViewObj = this.GetParent();

            OracleUILTriggerDialog dlg = new OracleUILTriggerDialog(this.ConnCtx, tabViewObj, this.ParIsTab);

            try {
                dlg.Run();

                if (dlg.Trigger != null) {
                    // Expands this node when its children have not been populated yet.
                    if (!this.ChildPopped) {
                        this.UIVNode.IsExpanded = true;
                    }

                    string[] path = (string[])OracleUILTrigCatNode.GetPath(tabViewObj, this.ConnCtx).ToArray(typeof(string));
                    OracleUILNodeBase newTrigNodeParent = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, path);
                    OracleUILTrigNode newTrigNode = null;
                    if (newTrigNodeParent != null) {
                        // When the children are already loaded, any node at the new trigger's path
                        // is removed before a fresh one is added, so re-creating a trigger of the
                        // same name does not leave two nodes.
                        if (newTrigNodeParent.ChildPopped) {
                            string[] newTrigNodePath = (string[])OracleUILTrigNode.GetPath(tabViewObj, dlg.Trigger.Name, dlg.Trigger.OwnerSchemaName, this.ConnCtx).ToArray(typeof(string));
                            OracleUILNodeBase oldTrigNode = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, newTrigNodePath);
                            if (oldTrigNode != null) {
                                newTrigNodeParent.RemChild(oldTrigNode);
                            }

                            newTrigNode = new OracleUILTrigNode(this.ConnCtx, dlg.Trigger, this.IsSynonymChildNode);
                            if (newTrigNode != null) {
                                newTrigNodeParent.AddChild(newTrigNode);
                            }
                        } else {
                            // When the children are not loaded, the parent is expanded and the
                            // trigger node is looked up by path instead of being added here; if
                            // the lookup finds nothing, no node is selected and no window opens.
                            newTrigNodeParent.UIVNode.IsExpanded = true;
                            string[] newTrigNodePath = (string[])OracleUILTrigNode.GetPath(tabViewObj, dlg.Trigger.Name, dlg.Trigger.OwnerSchemaName, this.ConnCtx).ToArray(typeof(string));
                            OracleUILNodeBase oldTrigNode = OracleUILNodeBase.PathToNode(OracleUILGlobal.UILOE.RootNode, newTrigNodePath);
                            if (oldTrigNode != null) {
                                newTrigNode = (OracleUILTrigNode)oldTrigNode;
                            }
                        }

                        if (newTrigNode != null) {
                            OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = newTrigNode;
                            OracleUILTrigNode.LaunchDocWindow(dlg.Trigger, this.ConnCtx, newTrigNode);
                        }
                    }
                }
            } catch (OracleIntEx ex) {
                if (ex.ExType == OracleIntExType.UserCancel) {
                    args.Cancel = true;
                } else {
                    throw ex;
                }
            }
        }

        protected override void OnPopChildren() {
            TableViewBase tabViewObj = this.GetParent();

            // The parent object is initialized before its Triggers collection is read.
            tabViewObj.Initialize();

            DMLTriggerCollection triggers = tabViewObj.Triggers;

            foreach (TriggerBase trig in triggers) {
                // A trigger whose node cannot be built is written to debug output and skipped, so
                // one failure does not stop the rest from loading.
                try {
                    this.AddChild(new OracleUILTrigNode(this.ConnCtx, trig, this.IsSynonymChildNode));
                } catch (Exception e) {
                    OracleSVCDbg.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// Looks the object up again by its stored schema and name instead of holding a reference,
        /// so each call gets what the connection context returns at that moment.
        /// </summary>
        private TableViewBase GetParent() {
            if (this.ParIsTab) {
                TableBase tabObj = this.ConnCtx.GetTable(this.ParName, this.ParOwnSchName);
                return tabObj;
            } else {
                ViewBase viewObj = this.ConnCtx.GetView(this.ParName, this.ParOwnSchName);
                return viewObj;
            }
        }

        protected internal override void GetHelpKeywords(ArrayList helpKeywords) {
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Triggers_Node");
        }
    }
}
