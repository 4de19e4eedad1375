using System;
using System.Data;
using System.Data.OleDb;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.Data.Entity.Design;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
namespace Oracle.VsDevTools
{
    public partial class OracleUILTabDesDocData : OracleUILDocDataBase
    {
        #region Public Instance Methods


        /// <summary>
        /// Given the ReferencedColumnId of OUTORDER_ITEM, get the table column it corresponds to.  If it
        /// is an expression, srcIsCol will be false and the source column returned.  Otherwise, the column
        /// name will be returned and srcIsCol will be true.
        /// </summary>
        /// <param name="id">column id</param>
        /// <param name="srcIsCol">set if the returned column refers to a src table column (vs. an expression)</param>
        /// <returns></returns>
        public string ResolveConstraintReferencedColumn(int id, out bool srcIsCol)
        {
            srcIsCol = false;
            // Retrieve the OUTORDER_ITEM row
            DataRow drCCol = GetConstraintColumn(id);
            if (drCCol == null) return null;
            
            // if cross reference id is set, this is the referenced column for a FK constraint
            int referencedColumnId = (int)drCCol["FkeyConstraintColumnId"];
            // A value of -1 in FkeyConstraintColumnId means the entry has no referenced constraint
            // column, so the stored FkeyColumn text is returned in its place.
            if (referencedColumnId == -1)
            {
                DataTable dtGen = DataSet.Tables[DATATABLEFORTABLE];
                // Row 0 of the table data table holds the general properties of the table being
                // designed, so this indexing assumes that row is present.
                DataRow drGen = dtGen.Rows[0];
                string objType = (string)drGen["ObjectType"];
                // srcIsCol is set from the object-type helper only when ObjectType is non-empty.
                // With an empty ObjectType it keeps the false assigned on entry.
                if (objType != string.Empty) srcIsCol = ResolveColumnTypeHelperForObjectType((string)drCCol["FkeyColumn"], drGen);
                return (string)drCCol["FkeyColumn"];
            }
            else
            {
                srcIsCol = true;
                // A real constraint column reference always counts as a table column, so srcIsCol
                // is set before the name is resolved.
                return ResolveConstraintColumn(referencedColumnId);
            }
        }

        /// <summary>
        /// Given the id of an OUTORDER_ITEM, get the DataRow that its ReferencedColumnId refers to.  If it
        /// is not a reference to a column, srcIsCol will be false
        /// </summary>
        /// <param name="id">column id</param>
        /// <param name="srcIsCol">set if the returned column refers to a Table column</param>
        /// <returns></returns>
        public DataRow ResolveConstraintReferencedColumnToDataRow(int id, out bool srcIsCol)
        {
            srcIsCol = false;
            // Retrieve the CCOL row
            DataRow drCCol = GetConstraintColumn(id);
            if (drCCol == null) return null;

            // if cross reference id is set, this is the referenced column for a FK constraint
            int referencedColumnId = (int)drCCol["FkeyConstraintColumnId"];
            // Without a referenced constraint column there is no row to return, and srcIsCol stays
            // false.
            if (referencedColumnId == -1) return null;

            DataRow drREFCCol = GetConstraintColumn(referencedColumnId);
            if (drREFCCol == null) return null;

            // A null from this lookup means the referenced entry is not a table column. The
            // referenced constraint-column row is then returned in its place.
            DataRow drColOrTab = ResolveConstraintColumnToDataRow(referencedColumnId);
            if (drColOrTab == null)
            {
                DataTable dtGen = DataSet.Tables[DATATABLEFORTABLE];
                DataRow drGen = dtGen.Rows[0];
                string objType = (string)drGen["ObjectType"];
                // The object-type check uses the FkeyColumn text of the original entry, not of the
                // referenced one.
                if (objType != string.Empty) srcIsCol = ResolveColumnTypeHelperForObjectType((string)drCCol["FkeyColumn"], drGen);
                return drREFCCol;
            }
            else
            {
                srcIsCol = true;
                return drColOrTab;
            }
        }


        /// <summary>
        /// Given an OUTORDER_INDEX row id, resolve the column information and whether the column is a an 
        /// expression or not.  This method is for those cases where a column may be an expression, for
        /// example, for a composite index or non-unique function-based index.
        /// </summary>
        /// <param name="id">the index</param>
        /// <param name="srcIsCol">true if the column refers to a source table column, false if it is an expression</param>
        /// <returns></returns>
        public string ResolveIndexColumnToDataRow(int id, out bool srcIsCol)
        {
            srcIsCol = false;

            // Retrieve the OUTORDER_INDEX_COLUMN row
            DataRow drjxc = GetIndexColumn(id);
            if (drjxc == null) return null;

            // Is this column an expression?
            int colId = (int)drjxc["ColumnId"];
            // A ColumnId of -1 marks an index entry that is an expression rather than a column, as
            // in a function-based index.
            if (colId == -1)
            {
                string exp = (string)drjxc["Expression"];
                DataTable dtTab = DataSet.Tables[DATATABLEFORTABLE];
                DataRow drTab = dtTab.Rows[0];
                string objType = (string)drTab["ObjectType"];
                if (objType != string.Empty) srcIsCol = ResolveColumnTypeHelperForObjectType(exp, drTab);
                // The expression is trimmed only on return. The object-type helper above receives
                // the untrimmed text.
                return exp.Trim();
            }

            else
            {
                srcIsCol = true;
                DataRow drCol = GetColumn(colId);
                // A ColumnId with no matching column row yields null even though srcIsCol is
                // already true.
                if (drCol == null) return null;
                else return (string)drCol[NAMECOLUMNFORALL];
            }
        }

        /// <summary>
        /// Given an OUTORDER_INDEX row id, resolve the column information and whether the column is a an 
        /// expression or not.  This method is for those cases where a column may be an expression, for
        /// example, for a composite index or non-unique function-based index.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="srcIsCol"></param>
        /// <returns></returns>
        public string ResolveIndexColumn(int id, out bool srcIsCol)
        {
            srcIsCol = false;

            // Retrieve the OUTORDER_INDEX_COLUMN row
            DataRow drjxc = GetIndexColumn(id);
            if (drjxc == null) return null;

            // Is this column an expression?
            int colId = (int)drjxc["ColumnId"];
            // A ColumnId of -1 marks an expression entry, and its text is returned trimmed.
            if (colId == -1)
            {
                string exp = (string)drjxc["Expression"];
                DataTable dtTab = DataSet.Tables[DATATABLEFORTABLE];
                DataRow drTab = dtTab.Rows[0];
                string objType = (string)drTab["ObjectType"];
                if (objType != string.Empty) srcIsCol = ResolveColumnTypeHelperForObjectType(exp, drTab);
                return exp.Trim();
            }

            else
            {
                srcIsCol = true;
                DataRow drCol = GetColumn(colId);
                // A missing column row yields null, while srcIsCol is still true.
                if (drCol == null) return null;
                else return (string)drCol[NAMECOLUMNFORALL];
            }
        }

        /// <summary>
        /// Given an OUTORDER_INDEX row id, resolve the column information and whether the column is a an 
        /// expression or not.  This method is for those cases where a column may be an expression, for
        /// example, for a composite index or non-unique function-based index.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataRow ResolveIndexColumnToDataRow(int id)
        {
            // Only current rows are searched, so columns deleted in this session are not found.
            return ResolveIndexColumnToDataRow(id, DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// Given an OUTORDER_INDEX row id, resolve the column information and whether the column is a an 
        /// expression or not.  This method is for those cases where a column may be an expression, for
        /// example, for a composite index or non-unique function-based index.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="colRowState"></param>
        /// <returns></returns>
        public DataRow ResolveIndexColumnToDataRow(int id, DataViewRowState colRowState)
        {
            // Retrieve the OUTORDER_INDEX_COLUMN row
            DataRow drjxc = GetIndexColumn(id);
            if (drjxc == null) return null;


            // Is this column an expression?
            int colId = (int)drjxc["ColumnId"];
            if (colId == -1)
            {
                // Expression entries have no column row, so they map to null.
                return null;
            }

            else
            {
                // colRowState lets callers look up rows in other states, such as deleted or
                // original rows, when an index still refers to a column being removed.
                DataRow drCol = GetColumn(colId, colRowState);
                return drCol;
            }
        }

        /// <summary>
        /// Given a string, determine if it refers to the current table or to any of its columns.
        /// 
        /// Examples of expressions that would match <TABLE_NAME> or <SCHEMA>.<TABLE_NAME> would be:
        /// 
        /// <TABLE_NAME> and "<TABLE_NAME>" (case-sensitive name)
        /// 
        /// For matching a column:
        /// 
        /// <TABLE_NAME>.<COL_NAME>
        /// "<TABLE_NAME>"."<COL_NAME>"
        /// <SCHEMA>."<TABLE_NAME>".<COL_NAME>
        /// "<SCHEMA>."<TABLE_NAME>"."<COL_NAME>"
        /// etc;
        /// 
        /// As such the function will do its best to break the given string into identifiers, matching them
        /// up to the current table name and, perhaps, the schema of the current connection.  It will handle
        /// quoted strings, but not perfectly because dots within the quoted strings will unnecessarily split
        /// that string into separate sections.  This would lead to the function thinking its a column, and that
        /// it will return null.  If a table does have a period in its name, please use the CREATE TABLE panel
        /// directly rather than the helper methods provided in the Designers.
        /// 
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>returns the referenced name if the string refers to a table column or the table itself,
        /// otherwise null</returns>
        public string ParseTableObjectExpression(string expression)
        {
            // The table name and schema come from the general row, so the parse matches against
            // this designer's table.
            return ParseTableObjectExpression(expression, 
                (string)m_drGen[NAMECOLUMNFORALL], (string)m_drGen[TABLESCHEMACOLUMN]);
        }

        public string ParseTableObjectExpression(string expression, string tabName, string tabSch)
        {
            // Null, empty or all-blank input is not a reference to anything, so it returns null
            // before parsing.
            if (expression == null) return null;
            expression = expression.Trim();
            if (expression == string.Empty) return null;

            string sch, ident1, ident2, ident3;
            try
            {
                // ParseIdentifier reports a malformed name by throwing, so any exception here
                // means the text is not a table or column reference and the caller gets null.
                OracleUIVHelper.ParseIdentifier(expression, out sch, out ident1, out ident2, out ident3);
            }
            catch (Exception)
            {
                return null;
            }

            // If ident3 is not null, there were too many parts to the name.  Return null and do not
            // attempt to create a column
            if (ident3 != null) return null;

            // if ident2 is not null, the second one is the column
            if (ident2 != null)
            {
                // With two parts, ident2 is taken as the column name. The match is rejected when
                // the first identifier, or a given schema, differs from this table's values.
                if (((sch != null) && (sch != tabSch)) || (ident1 != tabName)) return null;
                return ident2;
            }

            // Otherwise this is an identifier with <name> or <schema>.<name>.
            else
            {
                // In <TABLE_NAME>.<COL_NAME> the first part is the table name, so a given first
                // part must match this table's name
                if ((sch != null) && (sch != tabName)) return null;

                // A single identifier, such as the bare column name in "SALARY", is returned as it
                // stands. The caller decides whether it names a column or a constraint.
                return ident1;
            }
        }


        public int ParseExpressionIntoColumnId(string expression)
        {
            // Parse the expression into identifiers
            string columnName = ParseTableObjectExpression(expression);
            // -1 is the "not found" id, shared with the -1 convention used for ColumnId and
            // FkeyConstraintColumnId.
            if (columnName == null) return -1;
            if (expression == null) return -1;

            DataRow drCol = GetColumn(columnName);
            if (drCol == null) return -1;

            // The Id column is read as an int, so the column row must store it as Int32.
            return (int)drCol["Id"];
        }

        public int ParseExpressionIntoConstraintId(string expression)
        {
            // Parse the expression into identifiers
            string constraintName = ParseTableObjectExpression(expression);
            if (constraintName == null) return -1;
            if (expression == null) return -1;

            // The parsed name is looked up as a constraint name, so an expression such as
            // SCH.TAB.PK_NAME yields the id of PK_NAME.
            DataRow drConstraint = GetConstraint(constraintName);
            if (drConstraint == null) return -1;

            return (int)drConstraint["Id"];
        }

        private static OracleUILConnCtx GetOEConnCtx(string tabSchema, OracleUILConnCtx connCtx)
        {
            return null;
        }

        #endregion
    }
}
