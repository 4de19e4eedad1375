/*
 * Builds and runs GRANT and REVOKE statements for object and system privileges, starts the
 * background fetch of schema object names, and wraps the DataTable form of the object query.
 * GetObjectNames checks the shared m_IsObjectListBeingFetched state and hands the unfetched
 * schemas and a cloned connection to UpdateObjectNamesList on a background thread. It returns the
 * cached name table only while no fetch is running. InitializeBackgroundObjectNamesThreadVar must
 * have run before GetObjectNames, because that method reads the status object without a null
 * check. The SQL builders fill placeholder templates by plain text replacement, and
 * ExecuteGrantRevokePrivilege runs the finished text on the connection from GetConnection.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Threading;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    public partial class Connection : OmoObject
    {
        #region Private or Protected Methods
        /// <summary>
        /// Starts fetching the database object names on a background thread. If the objects are already
        /// being fetched by another thread, it returns null without doing anything.
        /// </summary>
        private Hashtable GetObjectNames(bool bRefresh, SchemaObjectType refreshObjectType)
        {
            // Only one fetch runs at a time: while the state is Fetching, this whole block is
            // skipped and the method goes straight to the final check, which then returns null.
            if (StatusForObjectNamesList.Fetching != m_IsObjectListBeingFetched.ObjectListState) //If we are not already fetching and need to refresh then do it
            {
                // GetSchemasToFetch picks the schemas that still need names, based on bRefresh and
                // the object type. An empty list starts nothing, and the current
                // m_schemaNameHashtable is returned; that value is null if it was never created.
                ArrayList unfetchedSchemas = GetSchemasToFetch(refreshObjectType, DataToFetch.ObjectNames, bRefresh);

                if (unfetchedSchemas.Count > 0)
                {
                    if (m_schemaNameHashtable == null)
                        m_schemaNameHashtable = new Hashtable();

                    // The state is set to Fetching before the thread starts, so a second call made
                    // while the thread runs skips the block and returns null.
                    m_IsObjectListBeingFetched.ObjectListState = StatusForObjectNamesList.Fetching;
                    OracleConnection conn = null;
                    if (m_Connection != null) 
                    {
                        // The thread gets its own clone of the connection instead of sharing
                        // m_Connection with the caller. When m_Connection is null, a null
                        // connection is passed to the thread.
                        conn = m_Connection.Clone() as OracleConnection;
                    }
                    
                    UpdateObjectNamesListThreadParameter objParam = new UpdateObjectNamesListThreadParameter(unfetchedSchemas, refreshObjectType, conn);
                    m_backgroundThreadForObjectNames = new Thread(new ParameterizedThreadStart(UpdateObjectNamesList));
                    // As a background thread it does not keep the process alive when the
                    // foreground threads end.
                    m_backgroundThreadForObjectNames.IsBackground = true;
                    m_backgroundThreadForObjectNames.Start(objParam);
                    
                    // The schemas are marked as fetched as soon as the thread is started, before
                    // any names have arrived.
                    foreach(string schemaName in unfetchedSchemas)
                    {
                        // Undefined stands for every object type, so each value of
                        // SchemaObjectType gets its ObjectNames flag set. Each listed schema must
                        // have a table in m_hashSchemas holding a DataFetchedInfo for every type
                        // it is marked for, or the cast chain dereferences null.
                        if(refreshObjectType == SchemaObjectType.Undefined)
                        {
                            //Mark  all the types of objects as fetched, i.e. set the fetched flags to true.
                            foreach(SchemaObjectType type in Enum.GetValues(typeof(SchemaObjectType)))
                            {
                                (((m_hashSchemas[schemaName] as Hashtable)[type]) as DataFetchedInfo).ObjectNames = true;
                            }
                        }
                        else
                        {
                            (((m_hashSchemas[schemaName] as Hashtable)[refreshObjectType]) as DataFetchedInfo).ObjectNames = true;
                        }
                    }
                }
            }

            // This check is repeated after a thread may have been started. If a fetch began in
            // this call, the state is now Fetching and the caller gets null, so a table is only
            // returned when no fetch is pending.
            if (StatusForObjectNamesList.Fetching != m_IsObjectListBeingFetched.ObjectListState)
                return m_schemaNameHashtable;
            else
                return null;
        }
        /// <summary>
        /// Returns a new top-level table keyed by schema name. With a source table, each value is
        /// the same inner object as in the source, a shallow copy. With null, each schema in
        /// IncludedSchemas gets its own table holding empty GENERIC and PACKAGE_TYPE_BODY tables.
        /// </summary>
        private Hashtable CopyObjectNames(Hashtable inhash)
        {
            // Create a new hashtable.
            Hashtable hash2 = new Hashtable();

            // Create hashtable with a list of object type groups.
            Hashtable types = new Hashtable();
            types.Add(Connection.GENERIC, new Hashtable());
            types.Add(Connection.PACKAGE_TYPE_BODY, new Hashtable());
            ArrayList schemasFrom = new ArrayList();

            if (inhash != null)
            {
                // Enumerate through all the keys in the source hashtable
                foreach (string item in inhash.Keys)
                {
                    schemasFrom.Add(item);
                }
            }
            else
            {
                // A schema listed twice in IncludedSchemas makes Hashtable.Add throw
                // ArgumentException further down.
                foreach (string schema in IncludedSchemas)
                {
                    schemasFrom.Add(schema);
                }
            }
            // Iterate and add all the schemas to the new hashtable
            foreach (string item in schemasFrom)
            {
                if (inhash != null)
                {
                    hash2.Add(item, inhash[item]);
                }
                else
                {
                    // The types table just stored now belongs to this schema, so a fresh one is
                    // built for the next schema; without this, every schema would share one set of
                    // type groups.
                    hash2.Add(item, types);
                    types = new Hashtable();
                    types.Add(Connection.GENERIC, new Hashtable());
                    types.Add(Connection.PACKAGE_TYPE_BODY, new Hashtable());
                }
            }

            return hash2;
        }

        private void InitializeBackgroundObjectNamesThreadVar()
        {
            m_IsObjectListBeingFetched = new ObjectNamesListStatus();  //The status of upateObjectNamesList will be initailized to NotFetching, i.e. not being fetched.

            // The status object's ProcessQueue event is wired to OnObjectNamesListFetched, so that
            // handler runs whenever this object raises the event.
            m_IsObjectListBeingFetched.ProcessQueue += new ObjectNamesListStatus.ProcessObjectNamesQueue(OnObjectNamesListFetched);
        }
        #endregion
        #region "Public Functions"

        /// <summary>
        /// Builds an object privilege statement. For example, SELECT and INSERT on EMP for APP_USER
        /// with WithGrantableOption gives "GRANT SELECT, INSERT ON EMP TO APP_USER WITH GRANT
        /// OPTION". Plain Grant leaves a trailing space where the option placeholder was.
        /// </summary>
        public string GetSQLGrantRevokeObjectPrivileges(string objectname, string username, ArrayList privilegeList, GrantRevokeQuery queryToExecute)
        {
            StringBuilder sSql = null;
            StringBuilder privilegeString = new StringBuilder(string.Empty);
            bool isFirst = true;
            // Joins the privileges with ", ". An empty list leaves the privilege text empty.
            foreach (string privs in privilegeList)
            {
                if (!isFirst)
                {
                    privilegeString.Append(",");
                    privilegeString.Append(" ");
                }
                else
                {
                    isFirst = false;
                }

                privilegeString.Append(privs);

            }
            switch (queryToExecute)
            {
                case GrantRevokeQuery.Grant:
                    {
                        sSql = new StringBuilder("GRANT <PRIVILEGES> ON <OBJECTNAME> TO <USERNAME> <WITHGRANTOPTION>");
                        sSql.Replace("<WITHGRANTOPTION>", "");
                        break;
                    }
                case GrantRevokeQuery.Revoke:
                    {
                        sSql = new StringBuilder("REVOKE <PRIVILEGES> ON <OBJECTNAME> FROM <USERNAME>");
                        break;
                    }
                case GrantRevokeQuery.WithGrantableOption:
                    {
                        sSql = new StringBuilder("GRANT <PRIVILEGES> ON <OBJECTNAME> TO <USERNAME> <WITHGRANTOPTION>");
                        sSql.Replace("<WITHGRANTOPTION>", "WITH GRANT OPTION");
                        break;
                    }
                default:
                    {
                        break;
                    }
            }


            // The object name, user name and privileges are inserted exactly as given, with no
            // quoting. They must already be in the form the statement needs.
            sSql.Replace("<OBJECTNAME>", objectname);
            sSql.Replace("<USERNAME>", username);
            sSql.Replace("<PRIVILEGES>", privilegeString.ToString());

            return sSql.ToString();
        }

        /// <summary>
        /// Follows the same pattern for system privileges: there is no ON clause, and the grantable
        /// variant appends WITH ADMIN OPTION. For example, CREATE SESSION for APP_USER with Revoke
        /// gives "REVOKE CREATE SESSION FROM APP_USER".
        /// </summary>
        public string GetSQLGrantRevokeSystemPrivileges(string username, ArrayList privilegeList, GrantRevokeQuery queryToExecute)
        {
            StringBuilder sSql = null;
            StringBuilder privilegeString = new StringBuilder(string.Empty);
            bool isFirst = true;
            foreach (string privs in privilegeList)
            {
                if (!isFirst)
                {
                    privilegeString.Append(",");
                    privilegeString.Append(" ");
                }
                else
                {
                    isFirst = false;
                }

                privilegeString.Append(privs);

            }
            switch (queryToExecute)
            {
                case GrantRevokeQuery.Grant:
                    {
                        sSql = new StringBuilder("GRANT <PRIVILEGES> TO <USERNAME> <WITHADMINOPTION>");
                        sSql.Replace("<WITHADMINOPTION>", "");
                        break;
                    }
                case GrantRevokeQuery.Revoke:
                    {
                        sSql = new StringBuilder("REVOKE <PRIVILEGES> FROM <USERNAME>");
                        break;
                    }
                case GrantRevokeQuery.WithGrantableOption:
                    {
                        sSql = new StringBuilder("GRANT <PRIVILEGES> TO <USERNAME> <WITHADMINOPTION>");
                        sSql.Replace("<WITHADMINOPTION>", "WITH ADMIN OPTION");
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            sSql.Replace("<USERNAME>", username);
            sSql.Replace("<PRIVILEGES>", privilegeString.ToString());

            return sSql.ToString();
        }

        /// <summary>
        /// Runs a statement built by the methods above on the connection from GetConnection and
        /// wraps any OracleException in an OmoException. The command is disposed whether or not the
        /// statement succeeds.
        /// </summary>
        public void ExecuteGrantRevokePrivilege(string query)
        {
            OracleCommand oCmd = null;
            oCmd = new OracleCommand(query.ToString(), GetConnection());
            try
            {
                Utils.Execute(oCmd);
            }
            catch (OracleException e)
            {
                throw new OmoException(e);
            }
            finally
            {
                if (oCmd != null)
                    oCmd.Dispose();
            }
        }
        /// <summary>
        /// This short form passes markAsRefreshedFromDB as false.
        /// </summary>
        public void GetObjects(OracleDDEXObjectTypes type, OracleDDEXRestriction[] restrictions, string sort, bool refresh, out DataTable tableResult, out int collCount)
        {
            GetObjects(type, restrictions, sort, refresh, false, out tableResult, out collCount);
        }

        /// <summary>
        /// Calls the internal overload, which takes refresh and the table by ref and may report a
        /// count. If that overload leaves collCount at -1 and returns a table, the count becomes
        /// the table's row count. With no table, collCount stays -1.
        /// </summary>
        public void GetObjects(OracleDDEXObjectTypes type, OracleDDEXRestriction[] restrictions, string sort, bool refresh, bool markAsRefreshedFromDB, out DataTable tableResult, out int collCount)
        {
            collCount = -1;
            DataTable table = null;

            sort = null;
            GetObjects(type, restrictions, sort, ref refresh, ref table, out collCount, markAsRefreshedFromDB);

            if (collCount == -1 && table != null)
                collCount = table.Rows.Count;

            tableResult = table;
        }
        #endregion
    }
}
