/*
 * Builds the SQL text used to read synonym metadata from ALL_SYNONYMS joined with ALL_OBJECTS.
 * Callers use the static GetRefreshQuery or GetSynonymOnPublicSynonymQuery with a database
 * version. Both go through GetInstance, which ignores the version argument and returns the one
 * shared SQLList10g. For a single synonym, the where-clause marker is replaced with a predicate
 * bound to :SCHEMA and :NAME. For batch use, the marker is left in the text for the caller to
 * fill.
 */
using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// SQL statements for Synonym related operations
	/// </summary>
	internal class SynonymSqlContainer
	{
		internal const string WhereClauseMarker = "<WHERECLAUSE>";
		internal const string NameRefernce = "SN.SYNONYM_NAME";
		internal const string SchemaRefernce = "SN.OWNER";

		private class BaseSQLList
		{
		    #region: Synonym Refresh Query with SubQuery as subclause
            /// <summary>
            /// Unions two row kinds, told apart by INFOTYPE. SYNOBJ rows carry the target owner,
            /// name and DB link. BASEOBJ rows carry the target's OBJECT_TYPE, with NULL columns
            /// padding both selects to the same shape. The marker occurs twice, and Replace
            /// substitutes every occurrence.
            /// </summary>
            protected string SynonymRefreshQuery = @"
SELECT  SN.SYNONYM_NAME,
        SN.OWNER,
        SN.TABLE_OWNER,
        SN.TABLE_NAME,
        SN.DB_LINK, 
        NULL AS OBJECT_TYPE ,
        'SYNOBJ' INFOTYPE
FROM    ALL_SYNONYMS SN
WHERE   " + WhereClauseMarker +
                             @"  
UNION ALL
SELECT  SYNONYM_NAME,
        SN.OWNER,
        NULL,
        NULL,
        NULL,
        OBJECT_TYPE,
        'BASEOBJ' INFOTYPE
FROM    ALL_SYNONYMS SN,
        ALL_OBJECTS AO
WHERE   TABLE_NAME = AO.OBJECT_NAME
AND     TABLE_OWNER = AO.OWNER
AND     " + WhereClauseMarker +
                             @"
AND     AO.SUBOBJECT_NAME IS NULL
";
            #endregion

            #region: Synonym Refresh Query With SubQuery as a predicate in single basic query
            /// <summary>
            /// PUBOBJ rows give the object type when a synonym's target name matches an object
            /// owned by PUBLIC. Only ALL_OBJECTS rows with a null SUBOBJECT_NAME are joined.
            /// </summary>
            protected string SynonymOnPublicSynonym = @"
SELECT  SYNONYM_NAME,
        SN.OWNER,
        OBJECT_TYPE,
        'PUBOBJ' INFOTYPE
FROM    ALL_SYNONYMS SN,
        ALL_OBJECTS AO
WHERE   TABLE_NAME = AO.OBJECT_NAME
AND     AO.OWNER = 'PUBLIC'
AND     " + WhereClauseMarker +
                             @"
AND     AO.SUBOBJECT_NAME IS NULL";
            #endregion

            #region: Synonym Query with Where Clause as a predicate
            /// <summary>
            /// A single-object predicate, so the command running the query must bind both SCHEMA
            /// and NAME.
            /// </summary>
            private const string SynRefreshWhereClause = @"SN.OWNER=:SCHEMA
AND     SN.SYNONYM_NAME = :NAME";
            #endregion

			protected virtual string SynonymOnPublicSynonymProp { get { return SynonymOnPublicSynonym; } }
            protected virtual string SynonymRefreshQueryPROP { get { return SynonymRefreshQuery; } }

			/// <summary>
			/// With forBatch true, the marker stays in the text unchanged.
			/// </summary>
			internal virtual string GetRefreshQuery(bool forBatch)
			{
				if (forBatch)
					return SynonymRefreshQueryPROP;
				else
					return SynonymRefreshQueryPROP.Replace(WhereClauseMarker, SynRefreshWhereClause);
			}

            internal virtual string GetSynonymOnPublicSynonymQuery(bool forBatch)
            {
                if (forBatch)
                    return SynonymOnPublicSynonymProp;
                else
                    return SynonymOnPublicSynonymProp.Replace(WhereClauseMarker, SynRefreshWhereClause);
            }
		}

       private class SQLList10g : BaseSQLList
       {
           //Try to use the same reference for all the exported objects
           private static SQLList10g m_instance;

           /// <summary>
           /// Created on the first call and reused afterwards.
           /// </summary>
           internal static BaseSQLList GetInstance()
           {
               if (m_instance == null)
               {
                   m_instance = new SQLList10g();
               }
               return m_instance;
           }
       }

        private static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion) 
        {
            return SQLList10g.GetInstance();
        }

        #region Functions to get Query Types
        internal static string GetRefreshQuery(DatabaseVersion pDatabaseVersion, bool forBatch)
        {
            BaseSQLList slContainer = GetInstance(pDatabaseVersion);
            return slContainer.GetRefreshQuery(forBatch);
        }

        internal static string GetSynonymOnPublicSynonymQuery(DatabaseVersion pDatabaseVersion, bool forBatch)
        {
            BaseSQLList slContainer = GetInstance(pDatabaseVersion);
            return slContainer.GetSynonymOnPublicSynonymQuery(forBatch);
        }
        #endregion
	}
}
