/*
 * Selects, by database version, the SQL text used to refresh collection type metadata from
 * ALL_COLL_TYPES. GetRefreshSQL asks GetInstance for a cached per-version list object, then takes
 * either the single-object query or the batch query from it. The single query binds :NAME and
 * :SCHEMA and joins ALL_OBJECTS for creation time, last DDL time and status. The batch query
 * instead carries a where-clause placeholder that must be replaced before it can run. Versions
 * older than 8i raise OmoException.
 */
using System.Text;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Supplies the version-specific queries for collection types.
    /// </summary>
    class CollectionTypeSQLContainer
    {

        #region Protected Macros
        /// <summary>
        /// Placeholder text that appears verbatim in CollectionBatchRefreshQuery; the batch query
        /// is not valid SQL until this token is replaced with a real condition.
        /// </summary>
        protected internal const string TypeWhereClause 
            = "<WHERECLAUSETYP>";
        /// <summary>
        /// Qualified column names that match the TYPETAB alias used in both queries, so they fit
        /// into a where clause built for the batch query.
        /// </summary>
        protected internal const string TypeOwner 
            = "TYPETAB.OWNER";
        protected internal const string TypeName
            = "TYPETAB.TYPE_NAME";
        #endregion Protected Macros



        #region Static Methods
        /// <summary>
        /// Tests run from the newest version downward, so the first match wins; for example,
        /// Ora9iR2 fails the Ora10g test, passes the Ora9iR2 test and gets SQLList9i. This relies
        /// on DatabaseVersion values being ordered by release.
        /// </summary>
        private static BaseSQLList GetInstance(
            DatabaseVersion pDatabaseVersion)
        {
            // Return 10g SQL List for 10g databasE
            if (pDatabaseVersion >= DatabaseVersion.Ora10g)
                return SQLList10g.GetInstance();

            // Return 9i SQL List for 9i databasE
            if (pDatabaseVersion >= DatabaseVersion.Ora9iR2)
                return SQLList9i.GetInstance();

            // Anything below Ora8i falls through every test and reaches the throw.
            if (pDatabaseVersion >= DatabaseVersion.Ora9iR1)
                return SQLList9i.GetInstance();

            // Return 8i SQL List for 8i databasE
            if (pDatabaseVersion >= DatabaseVersion.Ora8i)
                return SQLList8i.GetInstance();

            //not supported in these versions
            throw new OmoException(
                ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
        }

        /// <summary>
        /// pforbatch picks the query with the where-clause placeholder; otherwise the bind-variable
        /// query for one named type is returned.
        /// </summary>
        internal static string GetRefreshSQL(
            DatabaseVersion pDBVersion, bool pforbatch)
        {
            BaseSQLList lSQLList = GetInstance(pDBVersion);
            StringBuilder lStrBld = new StringBuilder();

            lStrBld.Append(lSQLList.GetRefreshQuery(pforbatch));
            return (lStrBld.ToString());
        }
        #endregion Static Methods

        #region Inner Classes
        /// <summary>
        /// Holds both query texts; the per-version subclasses add no overrides, so all three return
        /// the same SQL.
        /// </summary>
        private class BaseSQLList
        {
            #region Protected Members
            /// <summary>
            /// Needs :NAME and :SCHEMA bound. The ALL_OBJECTS join is limited to OBJECT_TYPE 'TYPE'
            /// with no subobject, so each collection type matches at most one object row.
            /// </summary>
            protected string CollectionRefreshQuery =
                @"
SELECT  TYPETAB.OWNER OWNER,
				TYPETAB.TYPE_NAME NAME,
				TYPETAB.COLL_TYPE, 
				TYPETAB.UPPER_BOUND, 
				TYPETAB.ELEM_TYPE_MOD, 
				TYPETAB.ELEM_TYPE_OWNER, 
				TYPETAB.ELEM_TYPE_NAME, 
				TYPETAB.LENGTH, 
				TYPETAB.PRECISION,
				TYPETAB.SCALE,
				AO.CREATED,
				AO.LAST_DDL_TIME,
				AO.STATUS,
				'COLLECTINFO' AS INFOTYPE
FROM    ALL_COLL_TYPES TYPETAB, ALL_OBJECTS AO
WHERE   TYPETAB.TYPE_NAME = :NAME
AND     TYPETAB.OWNER = :SCHEMA
AND 	TYPETAB.TYPE_NAME=AO.OBJECT_NAME
AND 	TYPETAB.OWNER=AO.OWNER
AND 	AO.OBJECT_TYPE='TYPE'
AND AO.SUBOBJECT_NAME IS NULL";

            /// <summary>
            /// Leaves out the ALL_OBJECTS join, so rows carry no CREATED, LAST_DDL_TIME or STATUS
            /// columns; both queries tag rows with INFOTYPE 'COLLECTINFO'.
            /// </summary>
            protected string CollectionBatchRefreshQuery =
                @"
SELECT  TYPETAB.OWNER OWNER,
				TYPETAB.TYPE_NAME NAME,
				TYPETAB.COLL_TYPE, 
				TYPETAB.UPPER_BOUND, 
				TYPETAB.ELEM_TYPE_MOD, 
				TYPETAB.ELEM_TYPE_OWNER, 
				TYPETAB.ELEM_TYPE_NAME, 
				TYPETAB.LENGTH, 
				TYPETAB.PRECISION,
				TYPETAB.SCALE, 
				'COLLECTINFO' AS INFOTYPE
FROM    ALL_COLL_TYPES TYPETAB
WHERE    <WHERECLAUSETYP>";
            #endregion Protected Members

            #region Inner class SQLLists
            /// <summary>
            /// Virtual accessors let a version subclass supply different text without changing
            /// GetRefreshQuery.
            /// </summary>
            protected virtual string CollectionRefreshQueryPROP
            {
                get { return CollectionRefreshQuery; }
            }
            protected virtual string CollectionBatchRefreshQueryPROP
            {
                get { return CollectionBatchRefreshQuery; }
            }

            #endregion Inner class SQLLists

            /// <summary>
            /// Reads the queries through the virtual properties rather than the fields, so an
            /// override in a subclass takes effect here.
            /// </summary>
            internal virtual string GetRefreshQuery(
                bool pForBatch)
            {
                if (pForBatch) { return CollectionBatchRefreshQueryPROP; }
                else
                {
                    return CollectionRefreshQueryPROP;
                }
            }
        }

        private class SQLList9i : BaseSQLList
        {
            #region Inner class SQLLists
            #region Private Members
            private static SQLList9i m_instance;
            #endregion Private Members
            #region constructor
            public SQLList9i()
            {
            }
            /// <summary>
            /// Lazily builds one instance on the first call and returns that cached object on every
            /// later call.
            /// </summary>
            internal static CollectionTypeSQLContainer.BaseSQLList
                GetInstance()
            {
                if (m_instance == null)
                {
                    m_instance = new SQLList9i();

                }
                return m_instance;
            }
            #endregion
            #endregion Inner class SQLLists
        }

        private class SQLList8i : BaseSQLList
        {
            #region Inner class SQLLists
            #region Private Members
            private static SQLList8i m_instance;
            #endregion Private Members
            #region constructor
            public SQLList8i()
            {
            }
            /// <summary>
            /// Same lazy, cached-instance pattern as SQLList9i, kept in its own static field.
            /// </summary>
            internal static CollectionTypeSQLContainer.BaseSQLList GetInstance()
            {
                if (m_instance == null)
                {
                    m_instance = new SQLList8i();

                }
                return m_instance;
            }
            #endregion
            #endregion Inner class SQLLists
        }

        private class SQLList10g : BaseSQLList
        {
            #region Inner class SQLLists
            #region Private Members
            private static SQLList10g m_instance;
            #endregion Private Members
            #region constructor
            public SQLList10g()
            {
            }
            /// <summary>
            /// Chosen for Ora10g and later; same lazy, cached-instance pattern as the other lists.
            /// </summary>
            internal static CollectionTypeSQLContainer.BaseSQLList GetInstance()
            {
                if (m_instance == null)
                {
                    m_instance = new SQLList10g();

                }
                return m_instance;
            }
            #endregion
            #endregion Inner class SQLLists

        }

        #endregion Inner Classes
    }
}
