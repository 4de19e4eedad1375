namespace Oracle.Management.Omo
{
	/// <summary>
	/// The parts of the column query of RelationalTable.GetFromDB: select list, FROM and WHERE
	/// clauses (binds :OWNERSCHEMA and :NAME), per server release. The columns carry the TC
	/// aliases that TableBase.FillTableColumnData and Column read.
	/// </summary>
	internal class Statements
	{
		internal const string TableColumnsSelectAWNames =
@"SELECT COLS.COLUMN_NAME AS TCCOLUMNNAME, 
        COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, 
        COLS.DATA_TYPE AS TCDATATYPE, 
        COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, 
        COLS.DATA_LENGTH AS TCDATALENGTH, 
        COLS.DATA_PRECISION AS TCDATAPRECISION, 
        COLS.DATA_SCALE AS TCDATASCALE, 
        COLS.NULLABLE AS TCISNULLABLE, 
        COLS.DATA_DEFAULT AS TCDEFAULTVALUE, 
        COLS.CHAR_USED AS TCCHARUSED, 
        COLS.CHAR_LENGTH AS TCCHARLENGTH, 
        COLS.COLUMN_ID AS TCCOLUMNID";

		// The same columns; with unsorted index columns the rows are read in column order.
		internal const string TableColumnsSelectAWOrderedNames = TableColumnsSelectAWNames;

		internal const string TableColumnsSelectAWNames10g = TableColumnsSelectAWNames;
		internal const string TableColumnsSelectAWOrderedNames10g = TableColumnsSelectAWNames;

		internal const string FromTableColumns9i = @"
FROM    ALL_TAB_COLUMNS COLS";

		internal const string FromTableColumns = FromTableColumns9i;

		internal const string FromTableColumns10g = FromTableColumns9i;

		internal const string TableColumnsWM = @"
WHERE   COLS.OWNER = :OWNERSCHEMA AND 
        COLS.TABLE_NAME = :NAME";

		internal const string TableColumnsWM10g = TableColumnsWM;

		private Statements()
		{
		}
	}
}
