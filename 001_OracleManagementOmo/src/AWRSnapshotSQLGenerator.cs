/*
 * Builds the PL/SQL blocks that create and drop an AWR snapshot through DBMS_WORKLOAD_REPOSITORY
 * by filling placeholders in two constant templates from an AWRSnapshot's properties. Each method
 * returns a one-element ArrayList holding the finished block, with its line endings reduced to
 * "\n".
 */
using System;
using System.Collections ;
using System.Globalization;

namespace Oracle.Management.Omo
{
	internal class AWRSnapshotSQLGenerator : OmoSQLGenerator
	{
		/// <summary>
		/// The :SNAP_ID bind variable receives the id that CREATE_SNAPSHOT returns, and
		/// &lt;FLUSH_LEVEL&gt; is filled in by GetCreateSQLs.
		/// </summary>
		private const string CreateAWRSnapshotSQL = "BEGIN\r\n  :SNAP_ID := DBMS_WORKLOAD_REPOSITORY.CREATE_SNAPSHOT('<FLUSH_LEVEL>');\r\nEND;";
		private const string DropAWRSnapshotSQL = "BEGIN\r\n  DBMS_WORKLOAD_REPOSITORY.DROP_SNAPSHOT_RANGE(<LOW_SNAP_ID>, <HIGH_SNAP_ID>);\r\nEND;";

		internal AWRSnapshotSQLGenerator()
			: base()
		{}

		internal System.Collections.ArrayList GetCreateSQLs(OmoObject obj)
		{	
			System.Collections.ArrayList createList = new System.Collections.ArrayList();
			// obj must be an AWRSnapshot: the as-cast gives null for any other type, and reading
			// Level from it then throws a NullReferenceException.
			AWRSnapshot obj_aWRSnapshot = obj as AWRSnapshot;

			// Level is turned into its string form and uppercased with the invariant culture, so
			// the flush level text does not depend on the current locale's casing rules.
			string sqlStatement = CreateAWRSnapshotSQL;
			// replace escape
			sqlStatement = sqlStatement.Replace("<FLUSH_LEVEL>", obj_aWRSnapshot.Level.ToString().ToUpper(CultureInfo.InvariantCulture));
			// remove the new line marks because we want this to be OMO agnostic
            sqlStatement = sqlStatement.Replace("\r\n", "\n");

			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			arrayList.Add(sqlStatement);

			return arrayList;
		}

		internal System.Collections.ArrayList GetDropSQLs(OmoObject obj)
		{
			System.Collections.ArrayList dropList = new System.Collections.ArrayList();
			AWRSnapshot obj_aWRSnapshot = obj as AWRSnapshot;

			string sqlStatement = DropAWRSnapshotSQL;
			// replace escape
			sqlStatement = sqlStatement.Replace("<LOW_SNAP_ID>", obj_aWRSnapshot.SnapshotId.ToString());
			// Low and high ids are the same, so the dropped range covers exactly this one
			// snapshot; a SnapshotId of 57 gives DROP_SNAPSHOT_RANGE(57, 57).
			sqlStatement = sqlStatement.Replace("<HIGH_SNAP_ID>", obj_aWRSnapshot.SnapshotId.ToString());
			// remove the new line marks because we want this to be OMO agnostic
			sqlStatement = sqlStatement.Replace("\r\n", "\n");

			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			arrayList.Add(sqlStatement);

			return arrayList;
		}
	}


}
