/*
 * Represents one table constraint as a leaf node that shows its details in a property list and can
 * open the designer for the table that owns it. The constructor stores only names: the owner
 * schema and table name taken from the constraint's parent, the constraint name, and whether it is
 * a ref constraint. Each later call works from those names. GetParent fetches and initializes the
 * table through ConnCtx, and GetConstr looks the constraint up in that table by its quoted name.
 * OnPopProperties adds the general properties first, then properties chosen by the constraint's
 * concrete class.
 */
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools {
    /// <summary>
    /// This class is the connection explorer node for a constraint object
    /// </summary>
    public sealed class OracleUILConstNode
                : OracleUILConnChildNodeBase {
        /// <summary>
        /// Resolved from resources once for the class and shared by every node; the constructor
        /// copies it into m_typeName.
        /// </summary>
        private static string 
            g_strTypeName               = OracleSVCRes.GetString(OracleRESStr.NodeTypeConstr);
        public const string 
            TypeId                      = "Const@";                     // id prefix
        /// <summary>
        /// Name of the table that owns the constraint. Together with the owner schema it is the
        /// only route back to the live table, and it is also shown as the Table property and passed
        /// to the table designer.
        /// </summary>
        private readonly string 
            ParName;        
        /// <summary>
        /// Chooses which table collection GetConstr searches, RefConstraints or Constraints, so it
        /// must match the constraint's real type.
        /// </summary>
        private bool
            m_bIsRefConstraint          = false;


        public OracleUILConstNode(OracleUILConnCtx connCtx,
                    ConstraintBase con, bool isSynonymChildNode)
                    : base(connCtx, isSynonymChildNode) {            
            // The schema comes from the parent table, not the constraint, so the node id and every
            // later lookup use the table owner's schema.
            OmoObject parent        = con.Parent;
            m_dbObjectOwnerSchema   = parent.OwnerSchemaName;
            m_dbObjectName          = con.Name;
            m_nodeType              = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            m_objectTypeOfNode      = OracleUILPrivilegesDialog.ObjectTypeOfNode.Constraint;
            ParName                 = parent.Name;
            m_id                    = TypeId + m_dbObjectOwnerSchema + "." + m_dbObjectName;
            m_icon                  = OracleRESOENodeIcon.Const;
            m_caption               = con.Name;
            m_ctxMenuGuid           = OracleRESSat.guidCmdSet;
            // Nodes shown under a synonym get a different context menu from nodes shown under the
            // table itself.
            if (IsSynonymChildNode)
                m_ctxMenuId         = 4098;
            else
                m_ctxMenuId         = 4105;
            // Marked as a leaf because a constraint node has no children to expand.
            m_leaf                  = true;
            RefreshParent           = true;
            m_typeName              = g_strTypeName;
            // Recorded once here, because GetConstr later has only the name and needs to know
            // which collection holds it.
            m_bIsRefConstraint      = (con.Type == ConstraintType.Ref) ? true : false;                        
        }

        // virtual override
        protected override void OnInitCmdTarget() {
            // Custom command handler
            base.OnInitCmdTarget();
            // The parent table is fetched and initialized each time the command target is set up,
            // so that the nested-table test sees current metadata.
            TableBase tbl = GetParent();
            // The design-table command gets a handler only when the parent is not a nested table
            // type table. For such tables this node registers no designer command.
            if (!OracleUILHelper.IsNestedTableTypeTable(tbl, ConnCtx)) {
                OracleVSGCmd cmdDesTab = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
                            OracleRESSat.cmdidDesignTab);
                cmdDesTab.Execed += new OracleVSGCmdExecHandler(OnCmdDesignTab);                
            }
        }

        /// <summary>
        /// Opens the designer for the parent table by name and owner schema, not for the constraint
        /// itself.
        /// </summary>
        private void OnCmdDesignTab(object sender, OracleVSGCmdExecArgs args) {
            OracleUILTabDesDocData.Launch(ParName, 
                m_dbObjectOwnerSchema, ConnCtx);
        }
        /// <summary>
        /// Get the constraint object
        /// </summary>
        /// <returns></returns>
        private ConstraintBase GetConstr() {
            // When GetParent cannot find the table, null is passed on. OnPopProperties treats that
            // as "nothing to show".
            TableBase tbl = GetParent();
            if (tbl != null) {                
                // Both collections are keyed by the quoted identifier, so PK_EMP is looked up as
                // "PK_EMP" including the double quotes.
                ConstraintBase oConstr = m_bIsRefConstraint ?
                    tbl.RefConstraints[String.Format("\"{0}\"", m_dbObjectName)]
                    : tbl.Constraints[String.Format("\"{0}\"", m_dbObjectName)];
                return oConstr;
            }
            else
                return null;
        }
        /// <summary>
        /// Get the parent table object
        /// </summary>
        /// <returns></returns>
        private TableBase GetParent() {
            // The lookup uses the stored table name and schema. Initialize runs before the table
            // is returned, so callers can read its constraint collections and properties straight
            // away.
            TableBase tbl = ConnCtx.GetTable(ParName, m_dbObjectOwnerSchema);         
            // Initialize needed prior to setting up properties
            if(tbl == null)
                return null;            
            tbl.Initialize();
            return tbl;
        }
        protected override void OnPopProperties() {
            ConstraintBase oCon = GetConstr();

            // If the constraint or its table no longer exists, no properties are added at all.
            if(oCon == null)
                return;           

            // The constraint is initialized before Deferrable, Validated, ColumnNames and the
            // type-specific members are read.
            oCon.Initialize();

            // The base class adds the properties common to all objects first, and the
            // constraint-specific entries follow in a fixed order.
            base.OnPopProperties(oCon);
            Properties.AddProperty(new OracleUILProperty(
                OracleRESStr.PropNameTable,
                ParName,
                OracleRESStr.PropDescTable,
                OracleRESStr.PropCatMisc));
            Properties.AddProperty(new OracleUILProperty(
                OracleRESStr.PropNameDeferrable,
                oCon.Deferrable,
                OracleRESStr.PropDescDeferrable,
                OracleRESStr.PropCatMisc));
            // Joins the column names with ", ", and the first flag keeps a separator off the
            // front. Two columns A and B give "A, B", and no columns give an empty string.
            string cols = "";
            bool first = true;
            foreach(string colPair in oCon.ColumnNames.Values) {
                if(first) {
                    first = false;
                } else {
                    cols += ", ";
                }
                string colName = colPair;
                // A parse failure is swallowed so one odd name cannot stop the list. colName was
                // preset to the raw text, so that text is what gets appended.
                try {
                    OracleUIVHelper.ParseIdentifier(colName, out colName);
                } catch {}
                cols += colName;
            }
            Properties.AddProperty(new OracleUILProperty(
                OracleRESStr.PropNameColumns,
                cols,
                OracleRESStr.PropDescColumns,
                OracleRESStr.PropCatMisc));
            Properties.AddProperty(new OracleUILProperty(
                OracleRESStr.PropNameValidate,
                oCon.Validated,
                OracleRESStr.PropDescValidate,
                OracleRESStr.PropCatMisc));

            // Only the first matching branch adds a Type property. A class not tested here falls
            // through to the Unknown entry at the end.
            if(oCon is CheckConstraint) {
                CheckConstraint check = (CheckConstraint)oCon;
                Properties.AddProperty(new OracleUILProperty(
                    OracleRESStr.PropNameType,
                    OracleRESStr.ConstrTypeCheck,
                    OracleRESStr.PropDescType,
                    OracleRESStr.PropCatMisc));
                Properties.AddProperty(new OracleUILProperty(
                    OracleRESStr.PropNameCheckCondition,
                    check.CheckCondition,
                    OracleRESStr.PropDescCheckCondition,
                    OracleRESStr.PropCatMisc));
            } else if(oCon is ForeignKeyConstraint) {
                ForeignKeyConstraint foreignKey = (ForeignKeyConstraint)oCon;
                Properties.AddProperty(new OracleUILProperty(
                    OracleRESStr.PropNameType,
                    OracleRESStr.ConstrTypeForeignKey,
                    OracleRESStr.PropDescType,
                    OracleRESStr.PropCatMisc));
                // Builds the referenced columns with the same joining and parsing rules as the
                // constrained columns above.
                string cols2 = "";
                first = true;
                foreach(string colPair in foreignKey.ReferencedColumnNames.Values) {
                    if(first) {
                        first = false;
                    } else {
                        cols2 += ", ";
                    }
                    string colName = colPair;
                    try {
                        OracleUIVHelper.ParseIdentifier(colName, out colName);
                    } catch {}
                    cols2 += colName;
                }
                Properties.AddProperty(new OracleUILProperty(
                    OracleRESStr.PropNameForeignKeys,
                    cols2,
                    OracleRESStr.PropDescForeignKeys,
                    OracleRESStr.PropCatMisc));

                string onDelete;
                // Translates the delete rule to display text. A value outside the three known
                // cases trips the debug assert and shows an empty string.
                switch(foreignKey.OnDelete) {
                    case OnForeignKeyDelete.NoAction:
                        onDelete = OracleSVCRes.GetString(OracleRESStr.EnumOnForeignKeyDeleteNoAction);
                        break;
                    case OnForeignKeyDelete.Cascade:
                        onDelete = "Cascade";
                        break;                        
                    case OnForeignKeyDelete.SetNull:
                        onDelete = "Set null";
                        break;
                    default:
                        OracleSVCDbg.Assert(false);
                        onDelete = string.Empty;
                        break;
                }
                Properties.AddProperty(new OracleUILProperty(
                    OracleRESStr.PropNameOnDelete,
                    onDelete,
                    OracleRESStr.PropDescOnDelete,
                    OracleRESStr.PropCatMisc));
            } else if(oCon is RefConstraint) {
                RefConstraint refConstr = (RefConstraint)oCon;
                Properties.AddProperty(new OracleUILProperty(
                    OracleRESStr.PropNameType,
                    OracleRESStr.ConstrTypeRef,
                    OracleRESStr.PropDescType,
                    OracleRESStr.PropCatMisc));                
                // Shown as owner.table, for example "HR.EMP" when the scope table is EMP owned by
                // HR.
                Properties.AddProperty(new OracleUILProperty(
                    OracleRESStr.PropNameRefScope,
                    String.Format("{0}.{1}", refConstr.ScopeTableOwner,
                    refConstr.ScopeTableName),
                    OracleRESStr.PropDescRefScope,
                    OracleRESStr.PropCatMisc));				
			} else if( oCon is UniqueConstraint ) {
				Properties.AddProperty(new OracleUILProperty(
					OracleRESStr.PropNameType,
					OracleRESStr.ConstrTypeUnique,
					OracleRESStr.PropDescType,
					OracleRESStr.PropCatMisc));
			} else if( oCon is PrimaryKeyConstraint ) {
				Properties.AddProperty(new OracleUILProperty(
					OracleRESStr.PropNameType,
					OracleRESStr.ConstrTypePrimaryKey,
					OracleRESStr.PropDescType,
					OracleRESStr.PropCatMisc));
			} else {
				// Any constraint class not matched above still gets a Type row, with the Unknown
				// text.
				Properties.AddProperty(new OracleUILProperty(
					OracleRESStr.PropNameType,
					OracleRESStr.Unknown,
					OracleRESStr.PropDescType,
					OracleRESStr.PropCatMisc));
            }            
        }

        /// <summary>
        /// Base keywords are added first and the constraint node keyword is appended after them.
        /// </summary>
        protected internal override void GetHelpKeywords(ArrayList helpKeywords) {
            base.GetHelpKeywords(helpKeywords);

            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Constraint_Node");
        }
    }// OracleUILConstNode
}
