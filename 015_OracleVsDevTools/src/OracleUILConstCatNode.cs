/*
 * Shows the constraints category under a table in the explorer tree, with one child node for each
 * constraint of that table. Only the table's name and owner schema are kept; GetParent looks the
 * table up again through the connection context and initializes it each time the design command is
 * set up or children are populated. Nodes shown under a synonym get a different context menu.
 */
using System;

namespace Oracle.VsDevTools
{
	public sealed class OracleUILConstCatNode : OracleUILConnChildNodeBase
	{
		public const string TypeId = "ConstCat@";
        static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionConstCat);
        /// <summary>
        /// Paired with m_dbObjectOwnerSchema to look the table up again later; no reference to the
        /// table object itself is kept.
        /// </summary>
        public readonly string ParName;   // parent name



		public OracleUILConstCatNode(
				OracleUILConnCtx
					connCtx,
				Oracle.Management.Omo.TableBase
					parent,
                bool
                    isSynonymChildNode)
            : base(connCtx, isSynonymChildNode)
		{
			m_id = TypeId;
			m_dbObjectOwnerSchema = parent.OwnerSchemaName;
			ParName = parent.Name;
            m_caption = g_strNodeCaption;
			m_icon = OracleRESOENodeIcon.ConstCat;
			m_rank = 10010;
            m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Constraint;
			m_ctxMenuGuid = OracleRESSat.guidCmdSet;

            // Under a synonym the generic explorer context menu is used instead of the constraint
            // category menu.
            if (this.IsSynonymChildNode)
            {
                m_ctxMenuId = OracleRESSat.IDM_OEDefCtx;
            }
            else
            {
                m_ctxMenuId = OracleRESSat.IDM_ConstCatCtx;
            }            
			this.RefreshParent = true;
		}

		private Management.Omo.TableBase GetParent()
		{
			Management.Omo.TableBase p = ConnCtx.GetTable(ParName, m_dbObjectOwnerSchema);
			// Null when the connection context no longer finds the table, so callers must check
			// the result, as OnPopChildren does.
			if (p == null)
				return null;
			p.Initialize();
			return p;
		}

		protected override void OnInitCmdTarget()
		{
			base.OnInitCmdTarget();
			
            Oracle.Management.Omo.TableBase table = this.GetParent();
            // The design tab command is created only for tables that are not nested table type
            // tables.
            if (!OracleUILHelper.IsNestedTableTypeTable(table, this.ConnCtx))
            {
                OracleVSGCmd cmd;

                cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidDesignTab);
                cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDesignTab);
            }
		}

		private void OnCmdDesignTab(object sender, OracleVSGCmdExecArgs args)
		{
            OracleUILTabDesDocData.Launch(ParName, m_dbObjectOwnerSchema, ConnCtx);
		}

		protected override void OnPopChildren()
		{
			Management.Omo.TableBase p = GetParent();
			if (p == null)
				return;

			System.Collections.ArrayList list = new System.Collections.ArrayList();

            foreach (Oracle.Management.Omo.ConstraintBase constraintBase in (Oracle.Management.Omo.AbstractCollectionBase)p.Constraints)
			{
                // A constraint that fails to become a node is logged and skipped, so the remaining
                // constraints still appear.
                try
                {
                    list.Add((object)new OracleUILConstNode(this.ConnCtx, constraintBase, this.IsSynonymChildNode));
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }
			}

            // Referencing constraints are appended to the list after the table's own constraints.
            foreach (Oracle.Management.Omo.ConstraintBase constraintBase in (Oracle.Management.Omo.AbstractCollectionBase)p.RefConstraints)
			{
				try
				{
					list.Add(new OracleUILConstNode(ConnCtx, constraintBase, this.IsSynonymChildNode));
				}
				catch (Exception e)
				{
					OracleSVCDbg.WriteLine(e);
				}
			}

			AddChildren(list);	
		}

		protected internal override void GetHelpKeywords(System.Collections.ArrayList helpKeywords)
		{
			base.GetHelpKeywords(helpKeywords);
			helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Constraints_Node");
		}
	}
}
