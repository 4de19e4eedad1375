/*
 * Produces a one-row DataTable that describes the current connection. ObjectDataTable builds the
 * column layout once and keeps it, and RetrieveObjects clears and refills the row on each call.
 * The row combines the connection name, the server details from DbProvider, the owner schema, the
 * data source, the DBA privilege and the container flag.
 */
using System.Data;
using System.Data.Common;
using System.Globalization;

using Microsoft.VisualStudio.Data.Framework;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderConnectionSelector : OracleProviderObjectSelector
    {

        /// <summary>
        /// Built lazily on first access and then reused. Its 11 columns match, in order, the 11
        /// values that RetrieveObjects adds.
        /// </summary>
        protected override DataTable ObjectDataTable
        {
            get
            {
                if (m_vObjectDataTable == null)
                {
                    m_vObjectDataTable = new DataTable();

                    m_vObjectDataTable.Locale = CultureInfo.CurrentCulture;

                    m_vObjectDataTable.Columns.Add("Id", typeof(int));

                    m_vObjectDataTable.Columns.Add("Name", typeof(string));

                    m_vObjectDataTable.Columns.Add("Database", typeof(string));

                    m_vObjectDataTable.Columns.Add("DatabaseDomain", typeof(string));

                    m_vObjectDataTable.Columns.Add("Host", typeof(string));

                    m_vObjectDataTable.Columns.Add("Service", typeof(string));

                    m_vObjectDataTable.Columns.Add("Instance", typeof(string));

                    m_vObjectDataTable.Columns.Add("Schema", typeof(string));

                    m_vObjectDataTable.Columns.Add("DataSource", typeof(string));

                    m_vObjectDataTable.Columns.Add("Role", typeof(string));

                    m_vObjectDataTable.Columns.Add("IsContainerDB", typeof(bool));

                    // Makes string comparisons within the table case-sensitive, for example in
                    // Select filters.
                    m_vObjectDataTable.CaseSensitive = true;
                }

                return m_vObjectDataTable;
            }
        }

        public OracleProviderConnectionSelector() : base()
        {
        }

        /// <summary>
        /// The type name, restrictions, properties and parameters are ignored; the result always
        /// describes this one connection.
        /// </summary>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            // Clearing first means repeated calls leave exactly one row rather than piling up
            // rows.
            ObjectDataTable.Clear();

            OracleProviderConnectionProperties oOledbProperties;

            // The connection properties are rebuilt from the provider and connection string on
            // each call, and serve only to read DBAPrivilege for the Role column.
            oOledbProperties = new OracleProviderConnectionProperties(
                ConnectionSupport.OracleDbProvider, ConnectionSupport.ConnectionString);

            DbConnection conn = ConnectionSupport.OracleConnection;

            string sDataSource = conn.DataSource;

            string sDbName = null;

            string sDomainName = null;

            string sHostName = null;

            string sServiceName = null;

            string sInstanceName = null;

            DbProvider dbProvider = DbProvider.GetInstance(conn);

            // These out values fill the Database, DatabaseDomain, Host, Service and Instance
            // columns.
            dbProvider.GetDbProviderConnectionInfo(conn, out sDbName, out sDomainName,
                                                      out sHostName, out sServiceName,
                                                      out sInstanceName);

            // Id is always 0. A null or empty DataSource is shown as "(Local Database)"; for
            // example, "" becomes "(Local Database)", while "orcl" stays "orcl".
            ObjectDataTable.Rows.Add(new object[] {0, ConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                                      sDbName,
                                                      sDomainName,
                                                      sHostName,
                                                      sServiceName,
                                                      sInstanceName,
                                                      ConnectionSupport.UILConnection.OmoConn.OwnerSchemaName,
                                                      sDataSource == null || sDataSource.Length == 0 ? "(Local Database)" : sDataSource,
                                                      oOledbProperties.DBAPrivilege,
                                                      ConnectionSupport.UILConnection.OmoConn.IsContainerDB
            });
        }
    }
}
