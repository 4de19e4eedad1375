/*
 * Supplies the table refresh query for a database version by mapping that version to one of three
 * lazily created SQL list singletons. Each list returns its query through the virtual
 * ObjectMethodRefreshQueryPROP, which defaults to the base text. Only the 8i list overrides that
 * property, so the 9i and 10g lists return the base query. Versions before 8i raise
 * NOT_SUPPORTED_IN_THIS_VERSION.
 */
namespace Oracle.Management.Omo
{
    class TableSQLContainer
    {
        private class BaseSQLList
        {
            #region Table/Refresh
            /// <summary>
            /// Subclasses override this property to substitute their own text, and GetRefreshQuery
            /// reads it.
            /// </summary>
            protected virtual string ObjectMethodRefreshQueryPROP
            {
                get { return DefaultObjectMethodRefreshQuery; }
            }

            // Entry point function
            internal virtual string GetRefreshQuery()
            {
                return ObjectMethodRefreshQueryPROP;
            }

            protected string DefaultObjectMethodRefreshQuery = "\r\n\t\t\t\t\t\t\t\t\t\t\t\t\t\t";
            #endregion
        }

        private class SQLList8i : BaseSQLList
        {
            static SQLList8i m_instance;

            /// <summary>
            /// Creates the single instance on the first call and returns that same instance
            /// afterwards; the 9i and 10g lists follow the same pattern.
            /// </summary>
            internal static BaseSQLList GetInstance()
            {
                if (m_instance == null)
                {
                    m_instance = new SQLList8i();
                }
                return m_instance;
            }

            #region Table/Refresh
            protected override string ObjectMethodRefreshQueryPROP
            {
                get { return ObjectMethodRefreshQuery; }
            }


            protected string ObjectMethodRefreshQuery = "\r\n\t\t\t\t\t\t\t\t\t\t                ";
            #endregion

        }

        private class SQLList9i : BaseSQLList
        {
            static SQLList9i m_instance;

            internal static BaseSQLList GetInstance()
            {
                if (m_instance == null)
                {
                    m_instance = new SQLList9i();
                }
                return m_instance;
            }
        }

        private class SQLList10g : BaseSQLList
        {
            static SQLList10g m_instance;

            internal static BaseSQLList GetInstance()
            {
                if (m_instance == null)
                {
                    m_instance = new SQLList10g();
                }
                return m_instance;
            }

        }

        /// <summary>
        /// The checks run from the newest version to the oldest, so the first floor matched wins.
        /// 10g and later get the 10g list, 9iR1 up to 10g gets the 9i list, and 8i up to 9iR1 gets
        /// the 8i list.
        /// </summary>
        private static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
        {
            if (pDatabaseVersion >= DatabaseVersion.Ora10g)
            {
                return SQLList10g.GetInstance();
            }
            else if (pDatabaseVersion >= DatabaseVersion.Ora9iR1)
            {
                return SQLList9i.GetInstance();
            }
            else if (pDatabaseVersion >= DatabaseVersion.Ora9iR1)
            {
                return SQLList9i.GetInstance();
            }
            else if (pDatabaseVersion >= DatabaseVersion.Ora8i)
            {
                return SQLList8i.GetInstance();
            }
            else
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }
        }

        /// <summary>
        /// Entry point for callers: it resolves the list for the version, then asks that list for
        /// the query.
        /// </summary>
        internal static string GetRefreshQuery(DatabaseVersion pDatabaseVersion)
        {
            BaseSQLList list = GetInstance(pDatabaseVersion);
            return list.GetRefreshQuery();
        }
    }
}
