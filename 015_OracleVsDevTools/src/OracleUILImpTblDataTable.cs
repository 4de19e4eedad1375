/*
 * Keeps the state of a table import in one DataTable that holds two kinds of rows, table rows and
 * column rows, told apart by the boolean IsColumn column. CreateTable builds the fixed set of
 * columns from the name constants. The row-type overrides make each new row an
 * OracleUILImpTblDataRow, so the add and lookup methods can cast rows to it. Lookups and views are
 * written as DataTable filter strings, with names passed through
 * OracleUILImpTblSchema.GetEscapedString so a quote inside a name does not end the literal. The
 * selection and created-table properties read the IsChecked and IsCreated flags back as a sorted
 * list and a sorted array.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Column names of the import table. Every filter string in this file is built from these, so
    /// changing a value here changes both the columns and the filters that refer to them.
    /// </summary>
    internal class ImpTblTableDEF
    {
        internal static readonly string TABLESNAME = "Tables";
        internal static readonly string SOURCETABLENAME = "SourceTableName";
        internal static readonly string SOURCECOLUMNNAME = "SourceColumnName";
        internal static readonly string DESTNAME = "DestName";
        internal static readonly string SOURCENAME = "SourceName";
        internal static readonly string COLUMNPOSITION = "ColumnPosition";
        internal static readonly string SOURCECOLUMNTYPENAME = "SourceColumnTypeName";
        internal static readonly string COLUMNTYPENAME = "ColumnTypeName";
        internal static readonly string COLUMNDBTYPE = "ColumnDbType";
        internal static readonly string COLUMNISNULLABLE = "ColumnIsNullable";
        internal static readonly string COLUMNISPK = "ColumnIsPK";
        internal static readonly string COLUMNPRECISION = "Precision";
        internal static readonly string COLUMNSCALE = "Scale";
		internal static readonly string COLUMNLENGTH = "Length";
		internal static readonly string COLUMNLENSEMANTICS = "LengthSemantics";
        internal static readonly string COLUMNXMLSCHEMANAME = "XMLSchemaName";
        internal static readonly string COLUMNXMLROOTELEMENT = "XMLRootElement";
        internal static readonly string IMPORTDATA = "ImportData";
        internal static readonly string ISCHECKEDIMPORTDATA = "IsCheckedImportData";
        internal static readonly string ISCOLUMN = "IsColumn";
        internal static readonly string ISEXPANDED = "IsExpanded";
        internal static readonly string ISCHECKED = "IsChecked";
        internal static readonly string BASETABLENAME = "BaseTableName";
        internal static readonly string ISRETRIEVED = "IsRetrieved";
        internal static readonly string ISCREATED = "IsCreated";
    }
    internal class OracleUILImpTblDataTable : DataTable 
    {
        internal static OracleUILImpTblDataTable CreateTable()
        {
            // Creates the table and adds 24 typed columns in a fixed order. Each column's ordinal
            // follows this order, so inserting a column shifts the ordinals of those after it.
            OracleUILImpTblDataTable impTblTable = new OracleUILImpTblDataTable(ImpTblTableDEF.TABLESNAME);
            DataColumn col = new DataColumn(ImpTblTableDEF.SOURCETABLENAME, typeof(string));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.SOURCECOLUMNNAME, typeof(string));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.DESTNAME, typeof(string));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.SOURCENAME, typeof(string));
            impTblTable.Columns.Add(col);
			col = new DataColumn(ImpTblTableDEF.COLUMNPOSITION, typeof(int));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.SOURCECOLUMNTYPENAME, typeof(string));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.COLUMNTYPENAME, typeof(string));
            impTblTable.Columns.Add(col);           
            col = new DataColumn(ImpTblTableDEF.COLUMNDBTYPE, typeof(int));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.COLUMNISNULLABLE, typeof(bool));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.COLUMNISPK, typeof(bool));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.COLUMNPRECISION, typeof(int));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.COLUMNSCALE, typeof(int));
			impTblTable.Columns.Add(col);
			col = new DataColumn(ImpTblTableDEF.COLUMNLENGTH, typeof(int));
			impTblTable.Columns.Add(col);
			col = new DataColumn(ImpTblTableDEF.COLUMNLENSEMANTICS, typeof(int));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.COLUMNXMLSCHEMANAME, typeof(string));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.COLUMNXMLROOTELEMENT, typeof(string));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.IMPORTDATA, typeof(string));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.ISCHECKEDIMPORTDATA, typeof(bool));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.ISCOLUMN, typeof(bool));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.ISEXPANDED, typeof(bool));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.ISCHECKED, typeof(bool));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.BASETABLENAME, typeof(string));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.ISRETRIEVED, typeof(bool));
            impTblTable.Columns.Add(col);
            col = new DataColumn(ImpTblTableDEF.ISCREATED, typeof(bool));
            impTblTable.Columns.Add(col);
            return impTblTable;
        }
        /// <summary>
        /// Private, so tables are made only through CreateTable, which adds the columns that the
        /// filters in this file use.
        /// </summary>
        private OracleUILImpTblDataTable(string tableName)
            : base(tableName)
        {
            
        }

        /// <summary>
        /// DataTable calls this to construct rows. Returning the derived row type is what lets the
        /// NewRow() results in AddTableRow and AddColumnRow be cast to OracleUILImpTblDataRow.
        /// </summary>
        protected override DataRow NewRowFromBuilder(DataRowBuilder rowBuilder)
        {
            return new OracleUILImpTblDataRow(rowBuilder);
        }

        /// <summary>
        /// Reports the derived row type to DataTable so that it agrees with what NewRowFromBuilder
        /// creates.
        /// </summary>
        protected override Type GetRowType()
        {
            return typeof(OracleUILImpTblDataRow);
        }

        internal OracleUILImpTblDataRow AddTableRow(string srcTableName, string destTableName)
        {
            // The row is initialized as a table row before it is added to Rows, so it is already
            // filled in when the table receives it.
            OracleUILImpTblDataRow tableRow = NewRow() as OracleUILImpTblDataRow;
            tableRow.InitializeTableRow(srcTableName, destTableName);
            Rows.Add(tableRow);
            return tableRow;
        }

        internal OracleUILImpTblDataRow AddColumnRow(OracleUILImpTblDataRow tableRow,string tableName,string srcColumnName, string destColumnName, int position, bool bIsNullable, bool bIsPK)
        {
            // tableRow is handed to InitializeColumnRow to tie the new column row to its table
            // row. The column row is added only after it is filled in.
            OracleUILImpTblDataRow columnRow = NewRow() as OracleUILImpTblDataRow;
            columnRow.InitializeColumnRow(tableRow, tableName, srcColumnName, destColumnName, position, bIsNullable, bIsPK);
            Rows.Add(columnRow);
            return columnRow;
        }

        internal OracleUILImpTblDataRow GetTableRowFromSrcAndDestName(string srcTableName, string destTableName)
        {
            // Matches on SourceName and DestName among table rows only (IsColumn=false), with
            // single quotes in both names doubled. For example, source A'B and destination C give
            // SourceName='A''B' AND DestName='C' AND IsColumn=false. If several rows match, only
            // the first one Select returns is used; if none match, the method returns null.
            DataRow[] resultRows = Select(ImpTblTableDEF.SOURCENAME + "='" + OracleUILImpTblSchema.GetEscapedString(srcTableName) +
                                          "' AND " + ImpTblTableDEF.DESTNAME + "='" + OracleUILImpTblSchema.GetEscapedString(destTableName) + 
                                          "' AND " + ImpTblTableDEF.ISCOLUMN + "=false");
            if (resultRows.Length > 0)
            {
                return resultRows[0] as OracleUILImpTblDataRow;
            }
            return null;
        }

        internal OracleUILImpTblDataRow GetTableRowFromSrcName(string srcTableName)
        {
            // Unlike the lookup above, this one matches on SourceTableName rather than SourceName
            // and ignores the destination. It also returns the first table row found, or null.
            DataRow[] resultRows = Select(ImpTblTableDEF.SOURCETABLENAME + "='" + OracleUILImpTblSchema.GetEscapedString(srcTableName) +                                         
                                          "' AND " + ImpTblTableDEF.ISCOLUMN + "=false");
            if (resultRows.Length > 0)
            {
                return resultRows[0] as OracleUILImpTblDataRow;
            }
            return null;
        }

        internal DataView GetSourceTableView(OracleUILImpTblDataRow tableRow)
        {
            // A null row gives null. Otherwise a new view over this table, owned by the caller,
            // lists the checked column rows of the row's source table in ascending ColumnPosition
            // order, so positions 3, 1, 2 come out as 1, 2, 3.
            if (tableRow != null)
            {
				DataView sourceView = new DataView(this);
				sourceView.Sort = ImpTblTableDEF.COLUMNPOSITION + " ASC";
				sourceView.RowFilter = ImpTblTableDEF.SOURCETABLENAME + " = '" + OracleUILImpTblSchema.GetEscapedString(tableRow.SourceTableName) + "' AND " +
                                          ImpTblTableDEF.ISCOLUMN + "= true AND " + ImpTblTableDEF.ISCHECKED + "= true";

                return sourceView;
            }
            return null;
        }
        internal bool IsDataToBeImported(string srcTableName, string destTableName)
        {
            // The pair must match an existing table row, because the lookup result is used
            // directly.
            OracleUILImpTblDataRow tableRow = GetTableRowFromSrcAndDestName(srcTableName, destTableName);
            return tableRow.IsImportDataChecked;
        }

        internal void SetTableCreatedFlag(string srcTableName, string destTableName, bool bCreated)
        {
            // Has the same precondition as IsDataToBeImported. The flag set here is the one
            // CreatedTables reads.
            OracleUILImpTblDataRow tableRow = GetTableRowFromSrcAndDestName(srcTableName, destTableName);
            tableRow.IsCreated = bCreated;
        }

        /// <summary>
        /// Maps the source table name of each checked table row to its destination name, kept
        /// sorted by source name. SortedList.Add throws ArgumentException if two checked table rows
        /// share a source table name.
        /// </summary>
        internal System.Collections.Generic.SortedList<string,string> SelectedSrcAndDestTables
        {
            get
            {
                DataView srcView = new DataView(this);
                srcView.RowFilter = ImpTblTableDEF.ISCOLUMN + "=false AND " + ImpTblTableDEF.ISCHECKED + "= true";
                // The capacity is the view's row count, which equals the number of entries added.
                System.Collections.Generic.SortedList<string, string> resultTables = new SortedList<string,string>(srcView.Count);
                OracleUILImpTblDataRow tblRow;
                foreach (DataRowView rowView in srcView)
                {
                    tblRow = rowView.Row as OracleUILImpTblDataRow;
                    resultTables.Add(tblRow.SourceTableName, tblRow.DestTableName);
                }
                // The view is only a local filter, so it is disposed once the list is built.
                srcView.Dispose();
                return resultTables;
            }
        }

        /// <summary>
        /// Returns the destination names of all rows whose IsCreated flag is true, sorted with the
        /// default string comparer. The array is empty when no row is flagged.
        /// </summary>
        internal string[] CreatedTables
        {
            get
            {
                List<string> createdTables = new List<string>();

                DataView createdView = new DataView(this);
                createdView.RowFilter = ImpTblTableDEF.ISCREATED + "=true";
                OracleUILImpTblDataRow tblRow;
                foreach (DataRowView rowView in createdView)
                {
                    tblRow = rowView.Row as OracleUILImpTblDataRow;
                    createdTables.Add(tblRow.DestTableName);
                }
                createdView.Dispose();

                //sort them alphabetically
                createdTables.Sort();
                return createdTables.ToArray();
            }
            
        }
    }
}
