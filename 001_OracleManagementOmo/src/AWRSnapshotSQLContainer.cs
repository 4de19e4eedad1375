/*
 * Picks the SQL list object that matches a database version. A version at or above Ora11g gets the
 * shared SQLList11g instance, a version at or above Ora10g gets SQLList10g, and any older version
 * raises OmoException with NOT_SUPPORTED_IN_THIS_VERSION.
 */
namespace Oracle.Management.Omo
{
    using System;

    class AWRSnapshotSQLContainer
    {

        class BaseSQLList
        {

        }

        class SQLList10g : BaseSQLList
        {
            private static SQLList10g m_instance;

            /// <summary>
            /// Creates the single instance on the first call and returns that same object on every
            /// later call.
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


        class SQLList11g : BaseSQLList
        {
            private static SQLList11g m_instance;

            internal static BaseSQLList GetInstance()
            {
                if (m_instance == null)
                {
                    m_instance = new SQLList11g();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// Returns the appropriate instance based on the Database Version
        /// </summary>
        /// <param name="pDatabaseVersion">The Database Version</param>
        /// <returns></returns>
        private static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
        {
            // The higher version is tested first because both tests use >=, so any version at or
            // above Ora11g would also pass the Ora10g test.
            if (pDatabaseVersion >= DatabaseVersion.Ora11g)
            {
                return SQLList11g.GetInstance();
            }
            else if (pDatabaseVersion >= DatabaseVersion.Ora10g)
            {
                return SQLList10g.GetInstance();
            }
            else
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }
        }
    }
}
