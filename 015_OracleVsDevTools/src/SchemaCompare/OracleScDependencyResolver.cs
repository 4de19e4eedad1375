/*
 * Links update-script work items into a parent-child graph from Oracle's ALL_DEPENDENCIES view.
 * The base resolver does nothing and reports success. The database resolver reads, on its first
 * lookup, every same-type dependency whose referenced owner is the connection's default schema
 * into a cached DataTable, then filters that table per parent through a DataView.
 * ResolveDependencies walks a group's work items, adds each dependent that is also in the group to
 * the parent's Children, and increments the child's ParentCount.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.VisualStudio.Shell;
using Microsoft.Win32;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScDependencyResolver
    {
        public OracleScDependencyResolver() { }

        /// <summary>
        /// Returns true without touching the group, so its work items get no parent-child links.
        /// </summary>
        internal virtual bool ResolveDependencies(OracleScUpdateScriptWorkItemGroup wiGrp, OracleScComparisonDirectionDisplay diffDirection)
        {
            return true;
        }

    }

    internal class OracleScDBDependencyResolver : OracleScDependencyResolver
    {
        /// <summary>
        /// Null until the first GetDependentsFromDB call. After that it holds every fetched row and
        /// is reused for the resolver's lifetime.
        /// </summary>
        private DataTable m_dependencyDataTable = null;
        private string m_dependencySchemaName = string.Empty;

        private OracleUILConn DataConnection
        {
            get;
            set;
        }

        internal OracleScDBDependencyResolver(OracleUILConn dc)
        {
            DataConnection = dc;
        }

        /// <summary>
        /// Returns the login schema. When the data source is "/" or a user name is present, it runs
        /// SELECT USER FROM DUAL and returns the first row. Otherwise, a server value of SysDBA
        /// gives SYS and SysOPER gives PUBLIC, ignoring case. Any other case, or a query that
        /// returns no rows, falls back to the data source string.
        /// </summary>
        private string GetDefaultSchemaName(OracleUILConn conn)
        {
            string dataSource = null, username = null, password = null, server = null;
            conn.DbProvider.GetConnectionInfoFromConnectionString(conn.GetMeltalinConnectionString(false), out dataSource, out username, out password, out server, out string connDataSource);
            if (dataSource == "/" || !string.IsNullOrEmpty(username))
            {
                DbCommand cmd = conn.DbProvider.CreateDbProviderCommand("SELECT USER FROM DUAL", conn.MeltalinConn);
                cmd.CommandType = CommandType.Text;

                DbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Object userObj = reader["USER"];
                    // A NULL USER value raises an exception rather than returning a null schema.
                    if (userObj is System.DBNull)
                    {
                        throw new Exception();
                    }
                    return (string)userObj;
                }
            }
            else if (server.Equals("SysDBA", StringComparison.InvariantCultureIgnoreCase))
            {
                return "SYS";
            }
            else if (server.Equals("SysOPER", StringComparison.InvariantCultureIgnoreCase))
            {
                return "PUBLIC";
            }
            return dataSource;
        }

        private DataView GetDependentsFromDB(string parentName)
        {
            // Starting from the cached schema lets later calls, which skip the query block, still
            // filter with the schema found on the first call.
            string schemaName = m_dependencySchemaName;
            if (m_dependencyDataTable == null)
            {
                DbConnection meltalinConn = null;
                try
                {
                    meltalinConn = DataConnection.MeltalinConn;
                    schemaName = GetDefaultSchemaName(DataConnection);
                    m_dependencySchemaName = schemaName;
                    // TYPE = REFERENCED_TYPE keeps only dependencies between objects of the same
                    // type, for example a view on a view. Both columns come back as OWNER.NAME
                    // strings.
                    string sql = "SELECT REFERENCED_OWNER || '.' || REFERENCED_NAME AS PARENTOBJ, OWNER || '.' || NAME as CHILDOBJ FROM ALL_DEPENDENCIES WHERE REFERENCED_OWNER = :SCHEMA AND TYPE = REFERENCED_TYPE ORDER BY PARENTOBJ";
                    DbCommand cmd = DataConnection.DbProvider.CreateDbProviderCommand(sql, meltalinConn);
                    DbParameter schemaParam = cmd.CreateParameter();
                    schemaParam.ParameterName = "SCHEMA";
                    // A null schema is sent as DBNull.Value, because a parameter value cannot be a
                    // CLR null.
                    schemaParam.Value = (object)schemaName ?? DBNull.Value;
                    cmd.Parameters.Add(schemaParam);

                    m_dependencyDataTable = new DataTable();
                    m_dependencyDataTable.Columns.Add(new DataColumn("PARENTOBJ", typeof(string)));
                    m_dependencyDataTable.Columns.Add(new DataColumn("CHILDOBJ", typeof(string)));

                    DbDataReader reader = cmd.ExecuteReader();

                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            m_dependencyDataTable.Rows.Add(new object[] { reader.GetString(0), reader.GetString(1) });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged. If one occurs after the table was created, the
                    // partly filled table stays cached and the query is not run again.
                    OracleSVCDbg.WriteLine(ex);
                }
            }

            // Single quotes are doubled for the DataView filter syntax. For example, schema HR and
            // parent O'X filter on PARENTOBJ = 'HR.O''X'.
            DataView depDataView = new DataView(m_dependencyDataTable, "PARENTOBJ = '" + (schemaName + "." + parentName).Replace("'", "''") + "'", "", DataViewRowState.CurrentRows);
            return depDataView;
        }

        internal override bool ResolveDependencies(OracleScUpdateScriptWorkItemGroup wig, OracleScComparisonDirectionDisplay diffDirection)
        {
            if (!base.ResolveDependencies(wig, diffDirection))
            {
                return false;
            }

            foreach (OracleScUpdateScriptWorkItem parentWi in wig.WorkItems.Values)
            {
                // Drops are skipped. For other items, the object name is taken from the source
                // side chosen by the comparison direction.
                if (!OracleScSqlGeneratorUtils.IsDrop(parentWi.DiffObj.Type, diffDirection))
                {
                    DataView dvDependents = GetDependentsFromDB(OracleScSqlGeneratorUtils.GetSource(parentWi.DiffObj, diffDirection).Name);

                    foreach (DataRowView drvDependent in dvDependents)
                    {
                        // Column 1 is CHILDOBJ in OWNER.NAME form. A child is linked only if the
                        // group's WorkItems has a key with exactly that text.
                        string childName = drvDependent[1] as string;
                        if (wig.WorkItems.ContainsKey(childName))
                        {
                            OracleScUpdateScriptWorkItem childWi = wig.WorkItems[childName];
                            // For example, if HR.V2 depends on HR.V1 and both are in the group, V1
                            // gains V2 as a child and V2's ParentCount goes from 0 to 1.
                            parentWi.Children.Add(childWi);
                            childWi.ParentCount++;
                        }
                    }
                }
            }
            return true;
        }
    }
}
