using System;
using System.Data;

namespace Oracle.Management.Omo
{
	public partial class Connection
	{
		/// <summary>
		/// GetObjects with its rows handed back as a QueryResult.
		/// </summary>
		public void GetObjects(OracleDDEXObjectTypes type, OracleDDEXRestriction[] restrictions, string sort, bool refresh, ref QueryResult queryResult, ref int collCount)
		{
			DataTable table;
			GetObjects(type, restrictions, sort, refresh, out table, out collCount);
			queryResult = new QueryResult(table);
		}
	}
}
