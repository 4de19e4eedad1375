/*
 * Holds the SQL used to refresh assembly objects: it joins ALL_OBJECTS with ALL_LIBRARIES on owner
 * and name. It returns that query either with the inherited WhereClsMarker left in place for batch
 * callers, or with a single-object owner/name clause put in its place.
 */
using System;

using Oracle.DataAccess.Client;


namespace Oracle.Management.Omo
{
  internal class AssemblySqlList : SqlListBase
  {

		/// <summary>
		/// Single-object filter; the caller binds OWNER and NAME.
		/// </summary>
		internal const string m_strWhereClause = "(SELTAB.OWNER = :OWNER AND SELTAB.OBJECT_NAME = :NAME)";
		internal const string m_strOwnerClause = "(SELTAB.OWNER = '";
		internal const string m_strNameClause = "SELTAB.OBJECT_NAME = '";
		
		internal const string AssemblyRefreshQuery = @"
SELECT  SELTAB.OBJECT_NAME,
        SELTAB.OWNER,
        CREATED,
        LAST_DDL_TIME,
        SELTAB.STATUS,
        FILE_SPEC 
FROM    ALL_OBJECTS SELTAB ,ALL_LIBRARIES L
WHERE   <WHERECLAUSE> 
AND     SELTAB.OBJECT_TYPE= :TYPE
AND     L.LIBRARY_NAME=SELTAB.OBJECT_NAME
AND     L.OWNER = SELTAB.OWNER
AND     (UPPER(L.FILE_SPEC) LIKE :CLRDIR )";

    private AssemblySqlList()
    {
    }
        
		      /// <summary>
		      /// For a batch, the query is returned unchanged so the caller can put its own
		      /// condition at the marker. Every result still needs TYPE and CLRDIR bound.
		      /// </summary>
		      internal static string GetRefreshQuery(bool bForBatch)
      {
         
          string strQuery = AssemblyRefreshQuery;

			if (bForBatch)
				return strQuery;
						else 
				strQuery = strQuery.Replace(WhereClsMarker, m_strWhereClause);
			return strQuery;
		}
  
  
  }
}
