using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Data;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.Util;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System.ComponentModel;

namespace Oracle.Web.SiteMap
{
    /// <summary>
    /// The Oracle's Site maps provider class supports returning a hierarchical representation 
    /// of the navigation structure of an entire website with Oracle database. 
    /// </summary>
    public class OracleSiteMapProvider : StaticSiteMapProvider, IDisposable
    {

        // Private Members
        private SiteMapNode m_rootNode = null;
        private OracleConnection m_connection = null;
        private string m_connectionString = null;
        private OracleCommand m_command = null;
        private Hashtable m_rowIdCollection = null;
        private OracleDependency m_dependency = null;
        private string m_aspNetApplicationName = null;
        private int m_commandTimeout = -1;
        private readonly object m_objLock = new object();

        private static readonly char[] roleSeparator = new char[] { ',', ';' };
        private static readonly string[] allRoles = new string[] { "*" };

        #region DB_COLUMNS

        private static readonly string PAGE_ID = "ID";
        private static readonly string PARENT_ID = "Parent";
        private static readonly string PAGE_TITLE = "Title";
        private static readonly string PAGE_DESCRIPTION = "Description";
        private static readonly string PAGE_URL = "Url";
        private static readonly string ROLES = "Roles";
        private static readonly string ROWID = "Rowid";

        #endregion // DB_COLUMNS

        public OracleSiteMapProvider()
        {
            m_rowIdCollection = new Hashtable();
        }


        /// <summary>
        /// Gets and sets the Application Name
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return m_aspNetApplicationName;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // An empty name is rejected the same way as null; names longer than 256 characters
                // are rejected as well.
                if (String.Empty == value)
                {
                    throw new ArgumentException("value");
                }

                if (value.Length > 256)
                {
                    throw new ProviderException(MsgManager.GetMsg(ErrRes.PROVIDER_APPLICATION_NAME_TOO_LONG));
                }
                m_aspNetApplicationName = value;
                // Resetting the root forces the next BuildSiteMap to reload the tree for the new
                // application.
                m_rootNode = null;
            }
        }
        
		// Gets the command timeout
        public int CommandTimeout
        {
            get
            {
                return m_commandTimeout;
            }
        }

        /// <summary>
        /// The Initialize method is called immediately after the Oracle SiteMapProvider
        /// is instantiated. It initializes the provider's attributes and establishes
        /// database connecton.
        /// </summary>
        /// <param name="name">The name of the Oracle SiteMapProvider </param>
        /// <param name="config">A collection of the name/value 
        /// pairs representing the Site Map provider-specific attributes specified
        /// in the configuration for this provider.</param>
        public override void Initialize(string name, NameValueCollection config)
        {

            // Verify the Parameters
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            if (string.IsNullOrEmpty(name))
            {
                name = "Oracle.Web.SiteMap.OracleSiteMapProvider";
            }

            Util.HandleDescriptionAttribute(config,
                                     ErrRes.SITEMAP_PROVIDER_DESCRIPTION);

            //  Allow abstract base class to initialize
            base.Initialize(name, config);

            // The attribute is consumed by base.Initialize and removed afterwards so the check for
            // unrecognized attributes does not reject it.
            if (config["securityTrimmingEnabled"] != null)
            {
                config.Remove("securityTrimmingEnabled");
            }


            // Get Application Name
            m_aspNetApplicationName = Util.ReadAndVerifyApplicationName(config);
            config.Remove("applicationName");

            // Read Connection String
            m_connectionString = Util.ReadConnectionString(config).Trim();
            config.Remove("connectionStringName");

            // Get the Command timeout
            m_commandTimeout = Convert.ToInt32(Util.GetConfigValue(config["commandTimeout"],
      "30"));
            config.Remove("commandTimeout");

            // Because of the int conversion, only the negative check can ever fail; the value
            // defaults to 30 seconds when the attribute is absent.
            if (m_commandTimeout < 0 || m_commandTimeout > int.MaxValue)
            {
                throw new ProviderException(MsgManager.GetMsg(ErrRes.PROVIDER_INVALID_COMMANDTIMEOUT_VALUE));
            }
            
            // Throw an exception if unrecognized attributes remain
            Util.CheckForUnrecognizedAttribute(config);
        }


        internal bool IsDBVer10gR2OrHigher
        {
            get
            {
                string strServerVersion = m_connection.ServerVersion;

                int major = 0;
                int minor = 0;
                int pos = strServerVersion.IndexOf(".");
                
                if (-1 != pos)
                {
                    major = int.Parse(strServerVersion.Substring(0, pos));

                    int nextPos = strServerVersion.IndexOf(".", pos + 1);

                    if (-1 != nextPos)
                    {
                        minor = int.Parse(strServerVersion.Substring(pos + 1, nextPos - pos - 1));

                        if ((major > 10) || ((10 == major) &&
                            (minor >= 2)))
                        {
                            return true;
                        }
                    }
                }
                
                return false;
            }
        }


        // Initializes the connection and the command structures
        private void InitializeConnection()
        {
            // Initialize connection.
            m_connection = new OracleConnection(m_connectionString);
            m_connection.Open();

            // Initialize command.
            m_command = new OracleCommand();
            m_command.CommandType = CommandType.Text;
            m_command.CommandTimeout = m_commandTimeout;
            m_command.CommandText = "BEGIN ora_aspnet_GetSiteMapData(:1, :2); END;";
            m_command.Connection = m_connection;
            m_command.AddRowid = true;

            OracleParameter parameter = new OracleParameter();
            parameter.OracleDbType = OracleDbType.NVarchar2;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = m_aspNetApplicationName;

            OracleParameter parameter1 = new OracleParameter();
            parameter1.OracleDbType = OracleDbType.RefCursor;
            parameter1.Direction = ParameterDirection.Output;

            m_command.Parameters.Add(parameter);
            m_command.Parameters.Add(parameter1);

            // Change notification is registered only when the server version is 10.2 or above. On
            // older servers the tree stays cached until the application name changes or the
            // provider is recreated.
            if (IsDBVer10gR2OrHigher)
            {
                // The dependency is tied to this command, so it covers the rows returned when the
                // command runs. AddRowid makes those rows report a rowid that notifications can be
                // matched against.
                m_dependency = new OracleDependency(m_command, false, 0, false);
                m_dependency.OnChange += new OnChangeEventHandler(this.OnDatabaseChange);
            }
        }


        /// <summary>
        /// Builds a new site map based on information in the Oracle Database Tables.
        /// </summary>
        /// <returns>A Root Node.</returns>
        public override SiteMapNode BuildSiteMap()
        {
            // Fast path without the lock; a non-null root means the cached tree is still current.
            if (null != m_rootNode)
                return m_rootNode;

            lock (m_objLock)
            {
                // Initialize the RootNode again in case some other thread enters this block earlier.
                // This is to avoid rereading database.
                if (null != m_rootNode)
                {
                    return m_rootNode;
                }

                if (null == m_connection)
                {
                    InitializeConnection();
                }

                // The application name is set again before each run because the ApplicationName
                // setter may have changed it since the command was built.
                m_command.Parameters[0].Value = m_aspNetApplicationName;
                m_command.ExecuteNonQuery();

                object parameterValue = m_command.Parameters[1].Value;
                OracleDataReader reader = null;

                if (parameterValue is OracleRefCursor)
                {
                    reader = (parameterValue as OracleRefCursor).GetDataReader();
                }
                else
                {
                    // When the output is not a ref cursor, null is returned and the root stays
                    // null, so the next call tries the database again.
                    return null;
                }

                try
                {
                // Dictionaries used to keep parents
                Dictionary<int, SiteMapNode> childNodes = new Dictionary<int, SiteMapNode>(256);
                Dictionary<int, int> parentNodes = new Dictionary<int, int>(256);

                bool isRootUrlLocal = false;

                int siteMapNodeId = 0;
                int parentId = 0;
                int ordIdxPageId = reader.GetOrdinal(PAGE_ID);
                int ordIdxParentId = reader.GetOrdinal(PARENT_ID);
                string strTitle = string.Empty;
                int ordIdxPageTitle = reader.GetOrdinal(PAGE_TITLE);
                string strPageDesc = string.Empty;
                int ordIdxPageDesc = reader.GetOrdinal(PAGE_DESCRIPTION);
                string strPageUrl = string.Empty;
                int ordIdxPageUrl = reader.GetOrdinal(PAGE_URL);
                string strRoles = string.Empty;
                int ordIdxRoles = reader.GetOrdinal(ROLES);

                // Both the rowid set and the provider's node tables are emptied before the reload,
                // so a rebuild never mixes old and new nodes.
                m_rowIdCollection.Clear();
                // Clear StaticSitemapProvider Structures
                // This provides the defence in the case where
                // user manipulate web.sitemap at the same time
                // db tables get refreshed
                Clear();

                SiteMapNode node;

                while (reader.Read())
                {
                    siteMapNodeId = ((int)reader.GetDecimal(ordIdxPageId));

                    strTitle = reader.GetString(ordIdxPageTitle);

                    // A null parent marks the root; -1 stands for "no parent", so a page stored
                    // with id -1 as its parent is also taken as a root.
                    parentId = reader.IsDBNull(ordIdxParentId) ? -1 : (int)reader.GetDecimal(ordIdxParentId);

                    strPageDesc = reader.IsDBNull(ordIdxPageDesc) ? null : reader.GetString(ordIdxPageDesc);

                    strPageUrl = reader.IsDBNull(ordIdxPageUrl) ? null : reader.GetString(ordIdxPageUrl);

                    strRoles = reader.IsDBNull(ordIdxRoles) ? null : reader.GetString(ordIdxRoles);

                    // Every loaded row's rowid is kept so that later update or delete
                    // notifications can be matched against the rows this tree was built from.
                    m_rowIdCollection.Add(reader[ROWID].ToString(), null);

                    if (-1 == parentId)
                    {
                        // A second root aborts the load; the root is reset to null on the way out,
                        // so the next call reads the database again.
                        if (null != m_rootNode)
                        {
                            // If more than one root node is found, we will throw an Exception.
                            // This will return the cached Rootnode if a database has already been 
                            // loaded rather than reporting the exception. However, this case will
                            // not happen. If more than one root node is found in DB, the loading
                            // of DB will fail and the Rootnode will remain null.If the user
                            // tries to add one row then, the data in DB is fine. However, if the 
                            // user tries to delete one row and this ends up in exception, then also 
                            // the cache will no get updated. The following is the scenario that 
                            // will happen. Root, Child 1 and Child 2. User deletes Child 1. 
                            // Here the 
                            // change number 3 arrives as it was not found earlier. However, the
                            // change number 1 and 2 never come. As the data is deleted (Child 1),
                            // the exception will occur and the cache will not be updated.
                            // So, if we don't throw exception, the cached copy will remain intact.
                            throw new ProviderException(MsgManager.GetMsg(ErrRes.MULTIPLE_ROOT_NODES_FOUND));
                        }

                        // RootNode found
                        m_rootNode = new SiteMapNode(this, siteMapNodeId.ToString(), strPageUrl, strTitle, strPageDesc);

                        // Handle roles

                        if (null != strRoles && !string.IsNullOrEmpty(strRoles))
                        {
                            m_rootNode.Roles = strRoles.Split(roleSeparator);
                        }

                        // Handle the fully qualified url
                        if (null != strPageUrl)
                        {
                            if (strPageUrl.StartsWith("http") || strPageUrl.StartsWith("www"))
                            {
                                // A URL starting with "http" or "www" is swapped for a local
                                // placeholder while AddNode runs, then restored, so the provider
                                // registers the node under a local path instead of the full
                                // address.
                                m_rootNode.Url = "~xyz\\xyz.aspx";
                                isRootUrlLocal = true;
                            }
                        }

                        // The root is registered before any child, because every child later needs
                        // its parent already present in the provider.
                        AddNode(m_rootNode, null);

                        if (isRootUrlLocal)
                        {
                            m_rootNode.Url = strPageUrl;
                            isRootUrlLocal = false;
                        }
                    }
                    else
                    {
                        node = new SiteMapNode(this, siteMapNodeId.ToString(), strPageUrl, strTitle, strPageDesc);

                        // Handle roles
                        if (null != strRoles && !string.IsNullOrEmpty(strRoles))
                        {
                            node.Roles = strRoles.Split(roleSeparator);
                        }

                        // Children are only collected here and linked after the whole cursor is
                        // read, because a child's row may arrive before its parent's. A duplicate
                        // page id throws from Dictionary.Add.
                        childNodes.Add(siteMapNodeId, node);
                        parentNodes.Add(siteMapNodeId, parentId);
                    }
                }

                // Without a root none of the collected children can be attached.
                if (null == m_rootNode)
                {
                    // RootNode is not found, all other nodes will be without parent so we will throw an Exception.
                    throw new ProviderException(MsgManager.GetMsg(ErrRes.ROOT_NODE_NOT_FOUND));
                }

                SiteMapNode parentSiteMapNode = null;

                // Construct Node tree using SiteMap API
                foreach (KeyValuePair<int, SiteMapNode> pair in childNodes)
                {
                    // Parent ids are compared to the root through its key string, which is the
                    // page id written as decimal text.
                    int tempParentSiteMapNodeId = parentNodes[pair.Key];

                    if (m_rootNode.Key == tempParentSiteMapNodeId.ToString())
                    {
                        parentSiteMapNode = m_rootNode;
                    }
                    else
                    {
                        childNodes.TryGetValue(tempParentSiteMapNodeId, out parentSiteMapNode);

                        // A parent id that matches neither the root nor any loaded child stops the
                        // whole build.
                        if (null == parentSiteMapNode)
                        {
                            // Parent node is not found and it does not have children to process. 
                            // So the situation is - all other nodes will be without parent.
                            // So we will throw an Exception.
                            throw new ProviderException(MsgManager.GetMsg(ErrRes.PARENT_NODE_NOT_FOUND));
                        }
                    }

                    // Handle roles
                    if (null == (pair.Value).Roles)
                    {
                        (pair.Value).Roles = parentSiteMapNode.Roles;
                    }

                    string savedUrl = (pair.Value).Url;

                    // Handle the fully qualified url
                    if (null != savedUrl)
                    {
                        // Same placeholder swap as for the root, kept for the duration of AddNode
                        // only.
                        if (savedUrl.StartsWith("http") || savedUrl.StartsWith("www"))
                        {
                            (pair.Value).Url = "~temp\\temp" + pair.Key + ".aspx";
                            isRootUrlLocal = true;
                        }
                    }

                    AddNode(pair.Value, parentSiteMapNode);

                    if (isRootUrlLocal)
                    {
                        (pair.Value).Url = savedUrl;
                        isRootUrlLocal = false;
                    }
                }

                childNodes.Clear();
                parentNodes.Clear();
                childNodes = null;
                parentNodes = null;
                }
                catch
                {
                    m_rootNode = null;
                    throw;
                }
                finally
                {
                    reader.Close();
                    reader.Dispose();
                }

            } // lock

            return m_rootNode;
        }

        /// <summary>
        /// Implementation of StaticSiteMapProvider's GetRootNodeCore.
        /// </summary>
        /// <returns>A root node.</returns>
        protected override SiteMapNode GetRootNodeCore()
        {
            BuildSiteMap();
            return m_rootNode;
        }

        /// <summary>
        /// Check if the application name of the added row belongs to this application.
        /// </summary>
        /// <param name="dataRowColl">Modified Data rows</param>
        /// <returns>True if the app name of the modified rows belongs to this application; false otherwise.</returns>
        private bool NewRowBelongsToCurrentApplication(DataRowCollection dataRowColl)
        {
            bool newRowBelongsToCurrentApp = false;

            string strCommandText = string.Empty;

            int dataRowCollSize = dataRowColl.Count;

            if (dataRowCollSize > 0)
            {
                int index = 0;

                // The index is passed by reference, so each call picks up after the last row it
                // examined.
                string strValidRowId = GetNextValidRowId(dataRowColl, ref index);

                if (null != strValidRowId)
                {
                    OracleCommand command = new OracleCommand();
                    command.BindByName = true;

                    // The rowids are bound as parameters; their number grows with the
                    // notification, one named parameter per sitemap row.
                    strCommandText = "SELECT rowid FROM ora_aspnet_sitemap WHERE rowid in (";
                    strCommandText += ":rowId0";
                    command.Parameters.Add("rowId0", strValidRowId);

                    while (index < dataRowCollSize)
                    {
                        strValidRowId = GetNextValidRowId(dataRowColl, ref index);

                        if (null != strValidRowId)
                        {
                            string strParamName = "rowId" + command.Parameters.Count;
                            strCommandText += (", :" + strParamName);
                            command.Parameters.Add(strParamName, strValidRowId);
                        }
                    }

                    // A matching row must also belong to this application; the name is compared in
                    // lower case.
                    strCommandText += ") AND (applicationid = ";
                    strCommandText += "(SELECT applicationid FROM ora_aspnet_applications WHERE loweredapplicationname = LOWER(";
                    strCommandText += ":appName)))";
                    command.Parameters.Add("appName", m_aspNetApplicationName);

                    command.CommandText = strCommandText;
                    command.Connection = m_connection;
                    command.CommandType = CommandType.Text;
                    command.CommandTimeout = m_commandTimeout;

                    OracleDataReader reader = command.ExecuteReader();

                    // One row that still exists and belongs to this application is enough to
                    // reload.
                    newRowBelongsToCurrentApp = reader.HasRows;

                    reader.Close();
                    reader.Dispose();

                    command.Dispose();
                }
            }

            return newRowBelongsToCurrentApp;
        }


        /// <summary>
        /// This function is called when the DB Tables change
        /// </summary>
        /// <param name="src"></param>
        /// <param name="args"></param>
        private void OnDatabaseChange(object src, EventArgs args)
        {
            if (args is OracleNotificationEventArgs)
            {
                OracleNotificationEventArgs oracleNotificationArg = (args as OracleNotificationEventArgs);

                // If the service that generates the notification is the service that monitors
                // database changes, process the notification. Otherwise, ignore the notification
                // and return silently.

                if (OracleNotificationSource.Data == oracleNotificationArg.Source)
                {
                    bool reloadNodes = false;
                    OracleNotificationInfo notificationInfoType = oracleNotificationArg.Info;

                    DataRowCollection dataRowColl = oracleNotificationArg.Details.Rows;

                    if (dataRowColl.Count > 0)
                    {
                        // Inserted rows cannot be in the stored rowid set, so the database is
                        // queried to see which application they belong to.
                        if (OracleNotificationInfo.Insert == notificationInfoType)
                        {
                            if (NewRowBelongsToCurrentApplication(dataRowColl))
                            {
                                reloadNodes = true;
                            }
                        }
                        else if ((OracleNotificationInfo.Update == notificationInfoType) || (OracleNotificationInfo.Delete == notificationInfoType))
                        {
                            // Updates and deletes are judged only against rowids of the last load,
                            // with no database round trip.
                            foreach (DataRow dataRow in dataRowColl)
                            {
                                if (m_rowIdCollection.ContainsKey((object)dataRow[ROWID].ToString()))
                                {
                                    reloadNodes = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // If about the Truncate alert. Just regenerate the sitemap 
                        // from the data in the db.
                        reloadNodes = true;
                    }

                    // Clear the data rows collection.
                    dataRowColl.Clear();

                    if (reloadNodes)
                    {
                        // The reset and rebuild happen under the same lock BuildSiteMap uses, so
                        // no reader sees a half-built tree. The monitor is re-entrant, which lets
                        // BuildSiteMap take the lock again.
                        lock (m_objLock)
                        {
                            m_rootNode = null;
                            BuildSiteMap();
                        }
                    }
                }
            }
        }
        #region IDisposable Members

        // Dispose() calls Dispose(true)
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose function overloading
        /// </summary>
        /// <param name="bDisposing"></param>
        protected virtual void Dispose(bool bDisposing)
        {
            // The dependency reference is dropped and the rowid set is cleared, so later
            // notifications match no rows.
            Util.CleanUpConnectionResources(ref m_connection, ref m_command);
            m_dependency = null;
            m_rowIdCollection.Clear();
        }
        #endregion

        /// <summary>
        /// Returns the rowid of the next sitemap-table row at or after startIndex, or null when
        /// none is left.
        /// </summary>
        private string GetNextValidRowId(DataRowCollection dataRowColl, ref int startIndex)
        {
            int dataRowCollSize = dataRowColl.Count;

            for (int i = startIndex; i < dataRowCollSize; i ++)
            {
                // This moves with i, so when the method returns, startIndex points just past the
                // row it returned.
                startIndex = startIndex + 1;

                // The resource name may be schema-qualified, such as "SCHEMA.TABLE"; only the part
                // after the last dot is compared.
                string resourceName = (string)dataRowColl[i]["ResourceName"];
                
                int nIndex = resourceName.LastIndexOf('.');

                string tableName;

                if (-1 != nIndex)
                {
                   tableName = resourceName.Substring(nIndex + 1);
                }
                else
                {
                    tableName = resourceName;
                }

                // Rows from other tables in the notification are skipped, and the comparison
                // ignores case.
                if (tableName.ToUpper().Equals("ORA_ASPNET_SITEMAP"))
                {
                    return (string)dataRowColl[i][ROWID];
                }
            }

            return null;
        }

    } // End Class
}
