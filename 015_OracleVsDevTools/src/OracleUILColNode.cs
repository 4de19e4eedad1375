/*
 * Shows one table or view column as a node in the explorer tree. The constructor stores only the
 * parent's name, the owner schema and whether the parent is a table. Each later operation looks
 * the column up again through GetParent and GetColumn, so the node never depends on a Column
 * object it holds. Properties, drag-and-drop data, help keywords and the design command all branch
 * on that table-or-view flag. A column of user-defined type is made expandable, and OnPopChildren
 * gives it a child node for its object or collection type.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using Microsoft.VisualStudio;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    [CLSCompliant(false)]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal sealed class OracleUILColNode : OracleUILTypedNodeBase
    {
        #region Member variables
        /// <summary>
        /// Prepended to the column name to form m_id; for a column named C1 the id is Col@C1.
        /// </summary>
        private const string TypeId = "Col@";

        /// <summary>
        /// True when the parent is a TableBase; any other parent is treated as a view. This flag
        /// selects the context menu, the design command, the lookup in GetParent, the properties
        /// shown, the drag reference type and the help keyword.
        /// </summary>
        private readonly bool ParIsTab;
        /// <summary>
        /// Parent table or view name. It is used with m_dbObjectOwnerSchema to look the parent up
        /// again, and it is the FROM object in the generated SQL.
        /// </summary>
        private readonly string ParName;
        /// <summary>
        /// Display type name, read once from resources and shared by every instance.
        /// </summary>
        private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeCol);
        #endregion

        #region Constructors      
        internal OracleUILColNode(OracleUILConnCtx connCtx,Column col, bool isSynonymChildNode)
            : base(connCtx,isSynonymChildNode)
        {
            // Only the parent's identity is copied out of col; no field keeps the Column, so later
            // reads go back through ConnCtx by name.
            ParIsTab = (col.Parent is TableBase);
            m_dbObjectOwnerSchema = col.Parent.OwnerSchemaName;
            ParName = col.Parent.Name;
            m_dbObjectName = col.Name;

            m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Column;
            m_id = TypeId + m_dbObjectName;
            m_icon = OracleRESOENodeIcon.Col;
            m_caption = m_dbObjectName;
            // The column ordinal, cast to int, becomes this node's rank.
            m_rank = (int)col.Ordinal;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            // Synonym children get one menu regardless of parent; otherwise table columns and view
            // columns get different menus.
            if (IsSynonymChildNode)
            {
                m_ctxMenuId = 4098;
            }
            else
            {
                m_ctxMenuId = ParIsTab ?
                            4103
                            : 4119;
            }
            m_typeName = g_strTypeName;
            RefreshParent = true;
            if (col != null)
            {
                // Only a user-defined-type column is expandable; its single child is added later
                // in OnPopChildren.
                if (col.DataType.OracleType == Oracle.Management.Omo.DataBaseType.USERDEFINEDTYPE)
                {
                    IsLeaf = false;
                }
                else
                {
                    IsLeaf = true;
                }
            }
            else
            {
                IsLeaf = true;
            }
        }

        /// <summary>
        /// Adds one design command on top of the base commands. A table column's command opens the
        /// table designer and a view column's opens the view designer, so each node has exactly one
        /// of the two.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            base.OnInitCmdTarget();
            if (ParIsTab)
            {
                OracleVSGCmd design = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
                    18u);
                design.Execed += new OracleVSGCmdExecHandler(OnCmdDesignTab);
            }
            else
            {
                OracleVSGCmd design = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
                    6u);
                design.Execed += new OracleVSGCmdExecHandler (OnCmdDesignView);
            }
        }

        /// <summary>
        /// Looks the parent up by name and owner schema in the connection context and returns null
        /// when the lookup finds nothing. Initialize runs on the found object before it is
        /// returned, so GetColumn reads Columns from an initialized parent.
        /// </summary>
        private TableViewBase GetParent()
        {
            if (ParIsTab)
            {
                TableBase tab = ConnCtx.GetTable(ParName,m_dbObjectOwnerSchema);
                if (tab == null)
                {
                    return null;
                }
                tab.Initialize();
                return tab;
            }
            else
            {
                Oracle.Management.Omo.ViewBase view = ConnCtx.GetView(ParName,m_dbObjectOwnerSchema);
                if (view == null)
                {
                    return null;
                }
                view.Initialize();
                return view;
            }
        }

        /// <summary>
        /// Re-reads the column through a fresh parent on every call; callers still call Initialize
        /// on the returned column before using its details.
        /// </summary>
        private Column GetColumn()
        {
            // GetParent may return null; a dropped parent raises ObjNoLongerExists.
            TableViewBase par = GetParent();
            OracleSVCDbg.ThrowIf(par == null, OracleIntExType.ObjNoLongerExists);
            ColumnCollection cols = par.Columns;
            // The collection key is the name wrapped in double quotes, so a column C1 is looked up
            // as "C1". A missing entry raises the same ObjNoLongerExists as a missing parent.
            Column col = cols[String.Format("\"{0}\"", m_dbObjectName)];
            OracleSVCDbg.ThrowIf(col == null, OracleIntExType.ObjNoLongerExists);
            return col;
        }

        #endregion

        #region Event handlers
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnCmdDesignTab(
            object sender, OracleVSGCmdExecArgs args)
        {
            // The designer is launched for the parent table, not for the column itself.
            OracleUILTabDesDocData.Launch(ParName, m_dbObjectOwnerSchema, ConnCtx);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnCmdDesignView(
            object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILViewDesDocData.Launch(ParName, m_dbObjectOwnerSchema, ConnCtx);
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Fills the property grid: shared data-type properties come from the base overload, then
        /// nullability, then type- and parent-specific entries. If the column or its parent is
        /// gone, GetColumn throws ObjNoLongerExists before anything is added.
        /// </summary>
        protected override void OnPopProperties()
        {
            Column col = GetColumn();
            col.Initialize();
            OnPopProperties(col, col.DataType);
            Properties.AddProperty(
                new OracleUILProperty(
                OracleRESStr.PropNameAllowsNull,
                col.IsNullable,
                OracleRESStr.PropDescAllowsNull,
                OracleRESStr.PropCatMisc));
            // Relabels the data type property with a column-specific name and description.
            PropertyDataType.SetDisplayName(OracleRESStr.PropNameColumnDataType);
            PropertyDataType.SetDescription(OracleRESStr.PropDescColumnDataType);
            // XML schema and root element are shown for XMLTYPE columns of both tables and views.
            if (col.DataType.OracleType == DataBaseType.XMLTYPE)
            {
                Properties.AddProperty(
                    new OracleUILProperty(
                    OracleRESStr.PropNameXmlSchema,
                    col.XMLSchema,
                    OracleRESStr.PropDescXmlSchema,
                    OracleRESStr.PropCatMisc));
                Properties.AddProperty(
                    new OracleUILProperty(
                    OracleRESStr.PropNameXmlRootElement,
                    col.XMLRootElement,
                    OracleRESStr.PropDescXmlRootElement,
                    OracleRESStr.PropCatMisc));
            }
            // Return-as, store-as, default and substitutability appear only for table columns; a
            // view column gets just the view name in the else branch.
            if (ParIsTab)
            {
                Properties.AddProperty(
                    new OracleUILProperty(
                    OracleRESStr.PropNameTable,
                    ParName,
                    OracleRESStr.PropDescTable,
                    OracleRESStr.PropCatMisc));

                if (col.DataType.OracleType == DataBaseType.USERDEFINEDTYPE)
                {
                    object returnAs;
                    // An unexpected enum value asserts in debug builds and shows an empty string
                    // instead of failing.
                    switch (col.NestedReturnAs)
                    {
                        case NestedReturnAs.Locator:
                            returnAs = OracleRESStr.EnumNestedReturnAsLocator;
                            break;
                        case NestedReturnAs.Value:
                            returnAs = OracleRESStr.EnumNestedReturnAsValue;
                            break;
                        default:
                            OracleSVCDbg.Assert(false);
                            returnAs = String.Empty;
                            break;

                    }
                    Properties.AddProperty(
                        new OracleUILProperty(
                        OracleRESStr.PropNameReturnAs,
                        returnAs,
                        OracleRESStr.PropDescReturnAs,
                        OracleRESStr.PropCatMisc));
                }
                if (col.DataType.OracleType == DataBaseType.XMLTYPE)
                {
                    object storeAs;
                    // Same fallback as the return-as switch: assert, then an empty string.
                    switch (col.StoreSpecialAs)
                    {
                        case SpecialTypeStoreAs.CLOB:
                            storeAs = OracleRESStr.EnumSpecialTypeStoreAsCLOB;
                            break;
                        case SpecialTypeStoreAs.Objectrelational:
                            storeAs = OracleRESStr.EnumSpecialTypeStoreAsObjectRelational;
                            break;
                        default:
                            OracleSVCDbg.Assert(false);
                            storeAs = String.Empty;
                            break;
                    }
                    Properties.AddProperty(
                        new OracleUILProperty(
                        OracleRESStr.PropNameStoreAs,
                        storeAs,
                        OracleRESStr.PropDescStoreAs,
                        OracleRESStr.PropCatMisc));
                }
                Properties.AddProperty(
                    new OracleUILProperty(
                    OracleRESStr.PropNameDefault,
                    col.DefaultValue,
                    OracleRESStr.PropDescDefault,
                    OracleRESStr.PropCatMisc));
                // Substitutability is listed only for XMLTYPE and user-defined-type columns.
                if(col.DataType.OracleType == DataBaseType.XMLTYPE ||
                    col.DataType.OracleType == DataBaseType.USERDEFINEDTYPE)
                {
                    Properties.AddProperty(
                        new OracleUILProperty(
                        OracleRESStr.PropNameSubstitutableAtAllLevels,
                        col.SubstituteAtAllLevels,
                        OracleRESStr.PropDescSubstitutableAtAllLevels,
                        OracleRESStr.PropCatMisc));
                }

            }
            else
            {
                Properties.AddProperty(
                    new OracleUILProperty(
                    OracleRESStr.PropNameView,
                    ParName,
                    OracleRESStr.PropDescView,
                    OracleRESStr.PropCatMisc));
            }
        }

        internal override void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer)
        {
            // Added before any database access, so the drag carries text even when the column
            // cannot be read. For column C1 of table T1 in schema S1, this is SELECT, a newline
            // and tab, the formatted C1, a newline, FROM, a newline and tab, the formatted S1 and
            // T1, and a semicolon.
            string text = String.Format("SELECT \n\t{0}\nFROM\n\t{1};\n", OracleUIVHelper.FormatIdentifier(m_dbObjectName), OracleUIVHelper.FormatIdentifier(m_dbObjectOwnerSchema,ParName));
            dragDropContainer.AddObject(new OracleUILDragDropText(text));
            Column col = null;
            try
            {
                // A failed read is only logged; col stays null and is then treated like an
                // ordinary column.
                col = GetColumn();
                col.Initialize();
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
            // Object and REF columns get only the text drop, not the reference and wizard data.
            // A column that could not be read still gets them.
            bool colTypeCheck = false;
            if (col != null)
            {
                switch (col.DataType.OracleType)
                {
                    case DataBaseType.USERDEFINEDTYPE:
                    case DataBaseType.REF:
                        colTypeCheck = true;
                        break;
                    default:
                        break;
                }
            }
            if (!colTypeCheck)
            {
                OracleUILDragDropDataRefObjectType refObjType;
                if (ParIsTab)
                {
                    refObjType = OracleUILDragDropDataRefObjectType.TableColumn;
                }
                else
                {
                    refObjType = OracleUILDragDropDataRefObjectType.ViewColumn;
                }
                dragDropContainer.AddObject(
                    new OracleUILDragDropDataRef(new object[] { 
                        new OracleUILDragDropDataRefObject(
                        refObjType, ConnCtx.UILConn.Id, m_dbObjectName,null,ParName,m_dbObjectOwnerSchema) }));

                // Unlike the drag text, this query has no line breaks or semicolon, and the
                // connection's default schema is also passed to FormatIdentifier.
                string sqlText = String.Format("SELECT {0} FROM {1}", 
                    OracleUIVHelper.FormatIdentifier(m_dbObjectName), 
                    OracleUIVHelper.FormatIdentifier(
                    m_dbObjectOwnerSchema,ParName,null,null,ConnCtx.UILConn.DefaultSchemaName));

                dragDropContainer.AddObject(
                    new OracleUILDragDropDataWizComp(ConnCtx.UILConn.Id, 0, sqlText, ParName));
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void OnPopChildren()
        {
            // Adds at most one child, for a user-defined-type column only. It looks up an object
            // type by type name and type schema first, then a collection type, and adds nothing if
            // both are missing. Any exception is logged, which leaves only the children the base
            // added.
            base.OnPopChildren();
            try
            {
                Column col = GetColumn();
                col.Initialize();
                if (col.DataType.OracleType == DataBaseType.USERDEFINEDTYPE)
                {
                    ObjectType objType = ConnCtx.GetObjectType(col.DataType.UserDefinedType, col.DataType.TypeSchema);
                    if (objType != null)
                    {
                        AddChild(new OracleUILObjectTypeNode(ConnCtx,objType,IsSynonymChildNode,true));
                    }
                    else
                    {
                        CollectionType cType = ConnCtx.GetCollectionType(col.DataType.UserDefinedType, col.DataType.TypeSchema);
                        if (cType != null)
                        {
                            AddChild(new OracleUILCollectionTypeNode(ConnCtx, cType, IsSynonymChildNode, true));
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // OK, ignore failure
                OracleSVCDbg.WriteLine(e);
            }
        }

        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            // One keyword is added after the base keywords, and it differs between table and view
            // columns.
            helpKeywords.Add(ParIsTab ? "Oracle.ODT.VSDevTools.ServerExplorer.Table_Column_Node" : "Oracle.ODT.VSDevTools.ServerExplorer.View_Column_Node");
        }
        #endregion
    }
}
