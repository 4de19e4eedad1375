/*
 * A browser tree node that stands for the object type behind an object table or object view. The
 * constructor stores the parent's owner, name and whether it is a table, then sets the caption,
 * icon, context menu and type name from the parent's kind. OnPopProperties looks the parent up
 * again by those stored strings and fills the property grid with the type and the parent's
 * qualified name.
 */
using System.Collections;
using System.Text;
using Oracle.Management.Omo;
using System.Diagnostics.Contracts;

namespace Oracle.VsDevTools
{
    class OracleUILObjTabViewTypeNode : OracleUILTypedNodeBase
    {
        internal const string TypeId = "ObjTabViewType@";
        internal OracleUILObjTabViewTypeNode(OracleUILConnCtx connCtx, OmoObject parent, bool isSynonymChildNode) : base(connCtx, isSynonymChildNode)
        {
            ParOwnSchName = parent.OwnerSchemaName;
            ParName = parent.Name;
            // Every later branch rests on this flag. A parent that is not a TableBase is cast to
            // ObjectView, and a table parent is cast to ObjectTable, so any other parent makes a
            // cast below throw.
            ParIsTab = parent is TableBase;

            string caption;
            m_id = OracleUILObjTabViewTypeNode.TypeId;
            // The parent is initialized before its ObjectType or ViewType is read for the caption.
            parent.Initialize();

            if (ParIsTab)
            {
                ObjectTable parTable = (ObjectTable)parent;
                caption = parTable.ObjectType;
                m_icon = OracleRESOENodeIcon.TabObjType;
                // Synonym child nodes get the default context menu instead of the type-specific
                // one.
                if (IsSynonymChildNode)
                    m_ctxMenuId = OracleRESSat.IDM_OEDefCtx;
                else
                    m_ctxMenuId = OracleRESSat.IDM_TabObjTypeCtx;
                m_typeName = OracleUILObjTabViewTypeNode.g_strTypeNameTabType;
            }
            else
            {
                ObjectView parView = (ObjectView)parent;
                caption = parView.ViewType;
                m_icon = OracleRESOENodeIcon.ViewObjType;
                if (IsSynonymChildNode)
                    m_ctxMenuId = OracleRESSat.IDM_OEDefCtx;
                else
                    m_ctxMenuId = OracleRESSat.IDM_ViewObjTypeCtx;
                m_typeName = OracleUILObjTabViewTypeNode.g_strTypeNameViewType;
            }

            m_caption = caption;

            m_rank = 100;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            RefreshParent = true;
        }

        protected override void OnPopProperties()
        {
            OracleRESStr nameRes;
            OracleRESStr descRes;
            OmoObject parTabView;
            string strVal;
            if (ParIsTab)
            {
                // Only names are kept, so the parent is fetched again here. If the result is not
                // an object table, the method returns and no properties are added.
                TableBase parTable = ConnCtx.GetTable(ParName, ParOwnSchName);
                if (!(parTable is ObjectTable))
                    return;
                parTable.Initialize();
                ObjectTable objTable = (ObjectTable)parTable;
                parTabView = parTable;
                nameRes = OracleRESStr.PropNameTable;
                descRes = OracleRESStr.PropDescTable;
                strVal = objTable.ObjectType;
            }
            else
            {
                ViewBase parView = ConnCtx.GetView(ParName, ParOwnSchName);
                if (!(parView is ObjectView))
                    return;
                parView.Initialize();
                ObjectView objView = (ObjectView)parView;
                parTabView = parView;
                nameRes = OracleRESStr.PropNameView;
                descRes = OracleRESStr.PropDescView;
                strVal = objView.ViewType;
            }

            OnPopProperties(strVal);
            // The Name row is hidden and the DataType row is relabeled as Name, so the type name
            // shows under that label.
            PropertyName.Visible = false;
            PropertyDataType.SetDisplayName(OracleRESStr.PropNameName);
            PropertyDataType.SetDescription(OracleRESStr.PropDescName);

            // Owner "HR" and name "EMP_OT" give "HR.EMP_OT".
            Properties.AddProperty(new OracleUILProperty(nameRes, 
                parTabView.OwnerSchemaName + "." + parTabView.Name, descRes,
                OracleRESStr.PropCatMisc));
        }

        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
        }

        /// <summary>
        /// These display strings are resolved once, when the class is first initialized, and all
        /// instances share them.
        /// </summary>
        static string g_strTypeNameTabType =
            OracleSVCRes.GetString(OracleRESStr.NodeTypeObjTabType);
        static string g_strTypeNameViewType =
            OracleSVCRes.GetString(OracleRESStr.NodeTypeObjViewType);
        internal readonly string ParOwnSchName;
        internal readonly string ParName;
        internal readonly bool ParIsTab;
    }
}
