/*
 * Defines the abstract provider layer that OMO uses to work with either the unmanaged or the
 * managed ADO.NET driver, together with the interfaces, enum and name map that the implementations
 * share. The two static properties load a concrete subclass by reflection from a separate assembly
 * on first use and cache it. GetInstance picks one of them from the namespace of a connection's
 * type. The base class holds logic common to both drivers: data source enumeration, Entity
 * Framework store type lookup, and reading and writing the REF CURSOR entries of application
 * configuration files as XML. Everything driver-specific is left to the long list of abstract
 * members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Reflection;
using System.Xml;

// The provider implementations override the internal members of DbProvider.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Oracle.Management.Omo.DbProviders")]
// The Visual Studio package reads internal members of the object model (Connection.DomainExists,
// DomainName, GetConnection, GetTypeUtilsInst).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Oracle.VsDevTools")]

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Receives the warnings (info messages) of a provider connection.
    /// </summary>
    public interface IOracleDbProviderNotify
    {
        void SetWarningMessage(string msg);
    }

    /// <summary>
    /// Gives the provider the application configuration file of the active project.
    /// </summary>
    public interface IOracleDbProviderCallback
    {
        string GetAppConfigforActiveProject();
    }

    /// <summary>
    /// Which provider sections an application configuration file holds.
    /// </summary>
    public enum OracleDbProviderConfigSectionName
    {
        Unknown = 0,
        OldCfg = 1,
        NewCfg = 2,
        /// <summary>
        /// OldAndNew equals OldCfg plus NewCfg (1 + 2), so the values can be read as bits.
        /// </summary>
        OldAndNew = 3,
    }

    /// <summary>
    /// Names used in the provider sections of application configuration files.
    /// </summary>
    public static class OracleDbProviderNamesInConfigFile
    {
        /// <summary>
        /// Native type names of a schema table (NativeDataType) and the names the configuration
        /// files use for them.
        /// </summary>
        public static readonly Dictionary<string, string> NativeDataTypeMappingTable = new Dictionary<string, string>()
        {
            { "BFILE", "BFile" }, { "BLOB", "Blob" }, { "CHAR", "Char" }, { "CLOB", "Clob" },
            { "DATE", "Date" }, { "FLOAT", "Float" }, { "INTERVAL DAY TO SECOND", "IntervalDS" },
            { "INTERVAL YEAR TO MONTH", "IntervalYM" }, { "LONG", "Long" }, { "LONG RAW", "LongRaw" },
            { "NCHAR", "NChar" }, { "NCLOB", "NClob" }, { "NUMBER", "Number" }, { "NVARCHAR2", "NVarchar2" },
            { "RAW", "Raw" }, { "ROWID", "Rowid" }, { "TIMESTAMP", "TimeStamp" },
            { "TIMESTAMP WITH LOCAL TIME ZONE", "TimeStampLTZ" }, { "TIMESTAMP WITH TIME ZONE", "TimeStampTZ" },
            { "VARCHAR2", "Varchar2" }, { "XMLTYPE", "XmlType" }, { "BINARY_DOUBLE", "BinaryDouble" },
            { "BINARY_FLOAT", "BinaryFloat" },
        };
    }

    /// <summary>
    /// The data provider OMO works through. Each provider (unmanaged driver, managed driver) has
    /// its implementation in Oracle.Management.Omo.DbProviders; the instances are found by name.
    /// </summary>
    public abstract partial class DbProvider
    {
        /// <summary>
        /// This is the simple assembly name passed to Assembly.Load. The implementations must live
        /// in that assembly under the full type names used by the two properties below.
        /// </summary>
        private const string DbProvidersAssembly = "Oracle.Management.Omo.DbProviders";
        /// <summary>
        /// Set on the first successful load. A null result is never cached, so every access retries
        /// the load while the implementation is missing.
        /// </summary>
        private static DbProvider s_oracleDataAccessDbProvider;
        private static DbProvider s_oracleManagedDataAccessDbProvider;

        // Set by each implementation in its constructor.
        protected string m_vProviderInvariantName;
        protected IOracleDbProviderNotify m_vObjectToNotify;
        /// <summary>
        /// Set by RegisterAppConfigCallback.
        /// </summary>
        protected IOracleDbProviderCallback m_vEFObjectToCallback;

        // Type name maps and configuration names of the implementation, filled by its constructor.
        protected Hashtable s_vOracleDbTypeToOracleTypeNameMapping = new Hashtable();
        protected Hashtable s_vOracleTypeNameToOracleDbTypeMapping = new Hashtable();
        protected Hashtable s_vFrameworkTypeNameToOracleDbTypeMapping = new Hashtable();
        protected Hashtable s_vOmoDbTypeToDorneNorTypeMapping;
        protected Hashtable s_vDorneNorTypeToOmoDbTypeMapping;
        protected Hashtable s_vOmoPLSQLTypeToDorneNorTypeMapping;
        /// <summary>
        /// This is the name of the provider section in configuration files. GetPLSQLObjectConfig
        /// looks for a child of the document with this name.
        /// </summary>
        protected string s_vProviderNameInConfigFile;
        protected string s_vProviderRefCursorNameInConfigFile;

        /// <summary>
        /// The provider for the unmanaged driver (Oracle.DataAccess.Client), or null when its
        /// implementation is not installed.
        /// </summary>
        public static DbProvider OracleDataAccessDbProvider
        {
            get
            {
                // Loaded on first access. The value stays null, and the load is retried, for as
                // long as the implementation cannot be found.
                if (s_oracleDataAccessDbProvider == null)
                    s_oracleDataAccessDbProvider = Load("Oracle.Management.Omo.DbProviders.OracleDataAccessDbProvider");
                return s_oracleDataAccessDbProvider;
            }
        }

        /// <summary>
        /// The provider for the managed driver (Oracle.ManagedDataAccess.Client), or null when its
        /// implementation is not installed.
        /// </summary>
        public static DbProvider OracleManagedDataAccessDbProvider
        {
            get
            {
                // Uses the same load-on-first-access pattern as OracleDataAccessDbProvider, with
                // the managed driver's implementation type.
                if (s_oracleManagedDataAccessDbProvider == null)
                    s_oracleManagedDataAccessDbProvider = Load("Oracle.Management.Omo.DbProviders.OracleManagedDataAccessDbProvider");
                return s_oracleManagedDataAccessDbProvider;
            }
        }

        /// <summary>
        /// The provider of the given connection, chosen by the namespace of its type.
        /// </summary>
        public static DbProvider GetInstance(DbConnection conn)
        {
            if (conn == null)
                throw new ArgumentNullException("conn");
            string ns = conn.GetType().Namespace;
            // Only the managed driver's namespace is matched, and the match is exact. Any other
            // connection type gets the unmanaged provider, which may be null.
            if (ns == "Oracle.ManagedDataAccess.Client")
                return OracleManagedDataAccessDbProvider;
            return OracleDataAccessDbProvider;
        }

        /// <summary>
        /// Returns null when the assembly file cannot be found or does not contain the type. Only
        /// FileNotFoundException is caught, so other load failures, such as a bad image, propagate
        /// to the caller.
        /// </summary>
        private static DbProvider Load(string typeName)
        {
            System.Reflection.Assembly asm;
            try
            {
                asm = System.Reflection.Assembly.Load(DbProvidersAssembly);
            }
            catch (System.IO.FileNotFoundException)
            {
                return null;
            }
            System.Type type = asm.GetType(typeName, false);
            if (type == null)
                return null;
            // The true argument lets Activator use a non-public parameterless constructor.
            return (DbProvider)Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// The invariant name of the provider (Oracle.DataAccess.Client, ...).
        /// </summary>
        public string ProviderInvariantName
        {
            get { return m_vProviderInvariantName; }
        }

        /// <summary>
        /// The bytes as upper-case hexadecimal digits, two per byte (the text form of RAW values).
        /// </summary>
        protected static string ToHexString(byte[] bytes)
        {
            // The capacity is exactly two characters per byte. For example, the bytes 0x0A and
            // 0xFF give "0AFF"; an empty array gives an empty string.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// Sets the type of a provider parameter from the PL/SQL type of an OMO parameter.
        /// </summary>
        protected void SetDBType(DbParameter dbParam, Parameter omoParam)
        {
            SetDBType(dbParam, omoParam.DataType.PLSQLType);
        }

        /// <summary>
        /// The data sources the provider's factory enumerates (one row per net service name), or
        /// null when the provider enumerates none.
        /// </summary>
        public virtual DataTable GetDbProviderDataSources()
        {
            // GetFactory(DbConnection) resolves the factory from the type of a new connection
            // object, so no registered name is needed here. Enumeration is attempted only when the
            // factory reports CanCreateDataSourceEnumerator.
            DbProviderFactory factory = DbProviderFactories.GetFactory(CreateDbProviderConnection());
            if (factory == null || !factory.CanCreateDataSourceEnumerator)
                return null;
            return factory.CreateDataSourceEnumerator().GetDataSources();
        }

        /// <summary>
        /// The names (InstanceName) of the enumerated data sources.
        /// </summary>
        public virtual ArrayList GetDbProviderDataSourceNames()
        {
            ArrayList names = new ArrayList();
            DataTable sources = GetDbProviderDataSources();
            // A missing result or a table without an InstanceName column gives an empty list.
            // DBNull cells are skipped, so the method never returns null.
            if (sources != null && sources.Columns.Contains("InstanceName"))
            {
                foreach (DataRow row in sources.Rows)
                {
                    if (!(row["InstanceName"] is DBNull))
                        names.Add(row["InstanceName"].ToString());
                }
            }
            return names;
        }

        /// <summary>
        /// Keeps the callback that supplies the application configuration file of the active project.
        /// </summary>
        public virtual void RegisterAppConfigCallback(IOracleDbProviderCallback efObject)
        {
            m_vEFObjectToCallback = efObject;
        }

        /// <summary>
        /// The store type of an EDM type usage under the provider manifest of the token, through
        /// the Entity Framework services registered for this provider.
        /// </summary>
        public virtual OracleTypeUsage GetDbProviderStoreType(OracleTypeUsage edmType)
        {
            // Unlike GetDbProviderDataSources, this looks the factory up by invariant name, so the
            // provider must be registered under m_vProviderInvariantName. The factory must also
            // implement IServiceProvider, or the cast throws.
            DbProviderFactory factory = DbProviderFactories.GetFactory(m_vProviderInvariantName);
            DbProviderServices services = ((IServiceProvider)factory).GetService(typeof(DbProviderServices)) as DbProviderServices;
            if (services == null)
                throw new NotSupportedException(m_vProviderInvariantName);
            DbProviderManifest manifest = services.GetProviderManifest(edmType.ProviderManifestToken);

            // PrimitiveTypeName must be the exact name of a PrimitiveTypeKind member, such as
            // "String" or "Decimal"; otherwise Enum.Parse throws.
            PrimitiveTypeKind kind = (PrimitiveTypeKind)Enum.Parse(typeof(PrimitiveTypeKind), edmType.PrimitiveTypeName);
            PrimitiveType primitive = PrimitiveType.GetEdmPrimitiveType(kind);
            TypeUsage usage;
            switch (kind)
            {
                case PrimitiveTypeKind.String:
                    // For strings, an unset IsUnicode defaults to true and an unset IsFixedLength
                    // to false. Without MaxLength, the overload that takes no length is used.
                    usage = edmType.MaxLength.HasValue
                        ? TypeUsage.CreateStringTypeUsage(primitive, edmType.IsUnicode ?? true, edmType.IsFixedLength ?? false, edmType.MaxLength.Value)
                        : TypeUsage.CreateStringTypeUsage(primitive, edmType.IsUnicode ?? true, edmType.IsFixedLength ?? false);
                    break;
                case PrimitiveTypeKind.Binary:
                    usage = edmType.MaxLength.HasValue
                        ? TypeUsage.CreateBinaryTypeUsage(primitive, edmType.IsFixedLength ?? false, edmType.MaxLength.Value)
                        : TypeUsage.CreateBinaryTypeUsage(primitive, edmType.IsFixedLength ?? false);
                    break;
                case PrimitiveTypeKind.Decimal:
                    // Precision and scale are used only when both are set. If only one is set, the
                    // decimal usage is built with neither.
                    usage = (edmType.Precision.HasValue && edmType.Scale.HasValue)
                        ? TypeUsage.CreateDecimalTypeUsage(primitive, edmType.Precision.Value, edmType.Scale.Value)
                        : TypeUsage.CreateDecimalTypeUsage(primitive);
                    break;
                default:
                    // Other kinds, such as Int32 or DateTime, take the default facets of their
                    // primitive type.
                    usage = TypeUsage.CreateDefaultTypeUsage(primitive);
                    break;
            }

            // The abstract overload maps the EDM usage to a store type, with Use32KMaxLength
            // passed as its 32K flag. The result's facets are copied by name and value into
            // OracleFacet objects, and the whole is returned as an OracleTypeUsage named after the
            // store EdmType.
            TypeUsage storeType = GetDbProviderStoreType(manifest, usage, edmType.Use32KMaxLength);
            List<OracleFacet> facets = new List<OracleFacet>();
            foreach (Facet facet in storeType.Facets)
                facets.Add(new OracleFacet(facet.Name, facet.Value));
            return new OracleTypeUsage(storeType.EdmType.Name, facets);
        }

        #region Application configuration (REF CURSOR information)

        // The provider section holds
        //   <version number="*"><implicitRefCursor>
        //     <storedProcedure schema="S" name="P">
        //       <refCursor name="PARAM"><bindInfo mode="Output"/><metadata columnOrdinal="0" .../></refCursor>
        //     </storedProcedure>
        //   </implicitRefCursor></version>

        private static XmlNode FindOrAddChild(XmlNode parent, string name, string attrName, string attrValue)
        {
            foreach (XmlNode child in parent.ChildNodes)
            {
                // The name test comes first, so text and comment nodes, whose Attributes is null,
                // never reach the attribute test. The first match wins.
                if (child.Name == name && (attrName == null || (child.Attributes[attrName] != null && child.Attributes[attrName].Value == attrValue)))
                    return child;
            }
            // When the parent is the document itself, its OwnerDocument is null, so the document
            // is used directly to create the element.
            XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
            XmlElement element = doc.CreateElement(name);
            if (attrName != null)
                element.SetAttribute(attrName, attrValue);
            // If nothing matched, the new element is created with the requested attribute,
            // appended, and returned, so the caller always gets a node.
            return parent.AppendChild(element);
        }

        /// <summary>
        /// Returns the first direct child with this name, or null. It never searches deeper.
        /// </summary>
        private static XmlNode FindChild(XmlNode parent, string name)
        {
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child.Name == name)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// The storedProcedure element of objectSchemaName.objectName in the provider section of
        /// the document, or null.
        /// </summary>
        public virtual XmlElement GetPLSQLObjectConfig(XmlDocument xmlDoc, String objectSchemaName, String objectName)
        {
            // The search starts at the document node, so the provider section must be the document
            // element itself. The first version child is taken whatever its number attribute.
            XmlNode section = FindChild(xmlDoc, s_vProviderNameInConfigFile);
            XmlNode version = section == null ? null : FindChild(section, "version");
            XmlNode implicitRefCursor = version == null ? null : FindChild(version, "implicitRefCursor");
            if (implicitRefCursor == null)
                return null;
            // Returns the first storedProcedure whose schema and name attributes equal the
            // arguments exactly, with the same case.
            foreach (XmlNode child in implicitRefCursor.ChildNodes)
            {
                XmlElement element = child as XmlElement;
                if (element != null && element.Name == "storedProcedure" &&
                    element.GetAttribute("schema") == objectSchemaName && element.GetAttribute("name") == objectName)
                    return element;
            }
            return null;
        }

        /// <summary>
        /// The node that takes the stored procedure entries of the section configSectionName,
        /// created in the document when missing.
        /// </summary>
        public virtual void GetDbProviderConfigSection(XmlDocument xmlDoc, String configSectionName, out XmlNode providerCfg)
        {
            // Missing levels are created: a section named configSectionName at the root, a version
            // with number="*", and implicitRefCursor. A version with any other number is not
            // reused. Because XmlDocument allows only one root element, xmlDoc must be empty or
            // already have this section as its root.
            XmlNode section = FindOrAddChild(xmlDoc, configSectionName, null, null);
            XmlNode version = FindOrAddChild(section, "version", "number", "*");
            providerCfg = FindOrAddChild(version, "implicitRefCursor", null, null);
        }

        /// <summary>
        /// Builds the refCursor element of a parameter (its bindInfo, unless the cursor is
        /// implicit) and one metadata element per row of the schema table. Returns false when
        /// there is nothing to write.
        /// </summary>
        public virtual bool GenerateREFCursorConfig(XmlDocument xmlDoc, out XmlElement paramInfoElement, out List<XmlElement> refCursorParamMetaDataElementList,
            System.Data.DataTable schemaTable, System.Data.ParameterDirection paramDir, String paramName, String objectName, String objectSchemaName, Boolean bIsImplicitRefCursor)
        {
            refCursorParamMetaDataElementList = new List<XmlElement>();
            // mode is the enum member name, for example "Output" or "InputOutput". A ReturnValue
            // parameter is always written under the name ReturnValue.
            string mode = paramDir.ToString();
            if (paramDir == System.Data.ParameterDirection.ReturnValue)
                paramName = "ReturnValue";

            paramInfoElement = xmlDoc.CreateElement("refCursor");
            paramInfoElement.SetAttribute("name", paramName);
            bool result = false;
            // Implicit cursors get no bindInfo, so for them the return value depends only on the
            // schema table having rows.
            if (!bIsImplicitRefCursor)
            {
                XmlElement bindInfo = xmlDoc.CreateElement("bindInfo");
                bindInfo.SetAttribute("mode", mode);
                paramInfoElement.AppendChild(bindInfo);
                result = true;
            }

            if (schemaTable != null)
            {
                // columnOrdinal numbers the rows of the schema table from 0, one metadata element
                // per row. Only the four columns handled below are written; all other schema
                // columns are ignored.
                int colIx = 0;
                foreach (System.Data.DataRow row in schemaTable.Rows)
                {
                    XmlElement metaData = xmlDoc.CreateElement("metadata");
                    metaData.SetAttribute("columnOrdinal", colIx.ToString());
                    foreach (System.Data.DataColumn column in schemaTable.Columns)
                    {
                        object value = row[column];
                        switch (column.ColumnName)
                        {
                            case "ColumnName":
                                string colName = value.ToString();
                                // When Utils reports that a name needs quotes, it is written in
                                // its quoted form.
                                metaData.SetAttribute("columnName", Utils.IdentifierNeedsQuotes(colName) ? Utils.AddQuotes(colName) : colName);
                                break;
                            case "ProviderType":
                                // The implementation turns the text of the numeric ProviderType
                                // into the name of the matching enum member.
                                metaData.SetAttribute("providerType", GetOracleDBTypeEnumStringFromInt(value.ToString()));
                                break;
                            case "NativeDataType":
                                string dataType = value.ToString();
                                string mapped;
                                // Known native type names are rewritten; for example, "INTERVAL
                                // DAY TO SECOND" becomes "IntervalDS". Names not in the table are
                                // written unchanged.
                                if (OracleDbProviderNamesInConfigFile.NativeDataTypeMappingTable.TryGetValue(dataType, out mapped))
                                    dataType = mapped;
                                metaData.SetAttribute("nativeDataType", dataType);
                                break;
                            case "AllowDBNull":
                                // The cast needs a boolean cell. The attribute is written as the
                                // lower-case text true or false.
                                metaData.SetAttribute("allowDBNull", (bool)value ? "true" : "false");
                                break;
                        }
                    }
                    refCursorParamMetaDataElementList.Add(metaData);
                    colIx++;
                    result = true;
                }
            }

            // When nothing was produced (an implicit cursor and an empty or missing schema table),
            // both outputs are emptied and false is returned.
            if (!result)
            {
                refCursorParamMetaDataElementList.Clear();
                paramInfoElement = null;
            }
            return result;
        }

        /// <summary>
        /// Puts the refCursor elements (each with the next metadata list) and the information-only
        /// parameters under objectConfig and adds objectConfig to the provider node.
        /// </summary>
        public virtual XmlNode GetConfig(XmlNode providerConfigNode, XmlElement objectConfig, List<XmlElement> infoOnlyParamConfigList,
            List<XmlElement> refCursorParamConfigList, List<List<XmlElement>> refCursorParamMetaDataConfigLists)
        {
            // With a null provider node, nothing is added and null is returned.
            if (providerConfigNode == null)
                return null;
            XmlDocument doc = providerConfigNode.OwnerDocument;
            // Without an object element, the parameter elements go straight under the provider
            // node.
            XmlNode target = objectConfig != null ? (XmlNode)objectConfig : providerConfigNode;

            // Each element is imported into the provider node's document first, because a node
            // built in another document cannot be appended directly. objectConfig must belong to
            // that same document, since the imported children are appended to it.
            foreach (XmlElement infoOnly in infoOnlyParamConfigList)
                target.AppendChild(doc.ImportNode(infoOnly, true));

            for (int i = 0; i < refCursorParamConfigList.Count; i++)
            {
                XmlNode refCursor = target.AppendChild(doc.ImportNode(refCursorParamConfigList[i], true));
                // Metadata lists are matched to cursor elements by index. A cursor without a
                // matching list gets no metadata, and any extra lists are ignored.
                if (i < refCursorParamMetaDataConfigLists.Count)
                {
                    foreach (XmlElement metaData in refCursorParamMetaDataConfigLists[i])
                        refCursor.AppendChild(doc.ImportNode(metaData, true));
                }
            }

            // objectConfig is added only if it has no parent yet. It is added as a deep copy made
            // by ImportNode, so later changes to objectConfig do not reach the document.
            if (objectConfig != null && objectConfig.ParentNode == null)
                providerConfigNode.AppendChild(doc.ImportNode(objectConfig, true));
            return providerConfigNode;
        }

        /// <summary>
        /// Writes the stored procedure entries of xmlDocumentToAdd into the configuration file,
        /// replacing the entries of objectSchema.objectName. With bOnlyCheckForExisting nothing is
        /// changed; NodesToRemoveCount tells how many entries would be replaced.
        /// </summary>
        public virtual bool AddConfigToApplication(XmlDocument xmlDocInConfigFile, XmlDocument xmlDocumentToAdd, bool bOnlyCheckForExisting,
            out Int32 NodesToRemoveCount, String objectSchema, String objectName)
        {
            NodesToRemoveCount = 0;
            // The path configuration, section, version with number="*", and implicitRefCursor is
            // found or created. The section name is taken from the root element of
            // xmlDocumentToAdd.
            XmlNode configuration = FindOrAddChild(xmlDocInConfigFile, "configuration", null, null);
            XmlNode section = FindOrAddChild(configuration, xmlDocumentToAdd.DocumentElement.Name, null, null);
            XmlNode version = FindOrAddChild(section, "version", "number", "*");
            XmlNode implicitRefCursor = FindOrAddChild(version, "implicitRefCursor", null, null);

            // Matches are collected first and removed afterwards, because removing children while
            // enumerating ChildNodes would disturb the loop.
            List<XmlNode> existing = new List<XmlNode>();
            foreach (XmlNode child in implicitRefCursor.ChildNodes)
            {
                XmlElement element = child as XmlElement;
                if (element != null && element.Name == "storedProcedure" &&
                    element.GetAttribute("schema") == objectSchema && element.GetAttribute("name") == objectName)
                    existing.Add(element);
            }
            // Check-only mode returns false with the count and removes nothing. Path elements that
            // FindOrAddChild has just created stay in the document.
            if (bOnlyCheckForExisting)
            {
                NodesToRemoveCount = existing.Count;
                return false;
            }
            foreach (XmlNode old in existing)
                implicitRefCursor.RemoveChild(old);

            // Every storedProcedure element of the added document is copied, at any depth and
            // whatever its schema and name. Only the entries of objectSchema.objectName were
            // removed beforehand.
            foreach (XmlNode procedure in xmlDocumentToAdd.GetElementsByTagName("storedProcedure"))
                implicitRefCursor.AppendChild(xmlDocInConfigFile.ImportNode(procedure, true));
            return true;
        }

        #endregion

        #region Provider-specific members

    /// <summary>
    /// This is the counterpart of RegisterAppConfigCallback.
    /// </summary>
    public abstract void UnRegisterAppConfigCallback();

    public abstract DbConnection CreateDbProviderConnection(string connectionString);
    /// <summary>
    /// GetDbProviderDataSources uses this parameterless form to resolve the provider factory.
    /// </summary>
    public abstract DbConnection CreateDbProviderConnection();
    public abstract DbParameter CreateDbProviderParameter();
    public abstract DbParameter CreateDbProviderParameter(string name, object providerDbType);
    public abstract DbParameter CreateDbProviderParameter(string name, string providerDbType);
    public abstract DbParameter CreateDbProviderParameter(string name, string providerDbType, object value, ParameterDirection direction);
    public abstract DbParameter CreateDbProviderParameter(string name, string providerDbType, ParameterDirection direction);
    public abstract DbParameter CreateDbProviderParameter(string name, ParameterDirection direction, bool isNullable, int size, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion);
    public abstract void SetDbProviderParameterInfo(DbParameter param, string name, ParameterDirection direction, bool isNullable, int size, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion);
    public abstract DbCommand CreateDbProviderCommand(string cmdText, DbConnection conn);
    public abstract DbCommand CreateDbProviderCommand();
    public abstract DbDataAdapter CreateDbProviderDataAdapter();
    public abstract DbDataAdapter CreateDbProviderDataAdapter(object cmd);
    public abstract DbDataAdapter CreateDbProviderDataAdapter(string cmdText, DbConnection conn);
    public abstract DbCommandBuilder CreateDbProviderCommandBuilder();
    public abstract DbCommandBuilder CreateDbProviderCommandBuilder(DbDataAdapter da);
    public abstract void DeriveParameters(DbCommand cmd);
    public abstract byte GetParameterScale(DbParameter param);
    public abstract byte GetParameterPrecision(DbParameter param);
    public abstract object GetParameterProviderDbType(DbParameter param);
    public abstract string GetParameterProviderDbTypeName(DbParameter param);
    public abstract string GetDefaultProviderDbTypeName();
    public abstract object GetDefaultProviderDbType();
    public abstract void SetParameterProviderDbType(DbParameter param, object value);
    public abstract void SetParameterProviderDbType(DbParameter param, string value);
    public abstract object GetParameterValue(DbConnection conn, DbParameter param, string stringValue);
    public abstract object ConvertStringToValue(DbConnection conn, DbParameter param, string stringValue);
    public abstract string GetProviderDbTypeName(object value);
    public abstract int GetDbProviderDefaultSize(DbParameter param);
    public abstract bool CheckProviderDbTypeIsFixedSize(DbParameter param);
    public abstract DbConnectionStringBuilder CreateDbProviderConnectionStringBuilder(string connectionString);
    public abstract void GetConnectionInfoFromConnectionString(string connectionString, out string userid, out string proxyuserid, out string password, out string dbaprivilege, out string datasource);
    public abstract bool GetMetaDataPooling(DbConnectionStringBuilder csb);
    public abstract void SetMetaDataPooling(DbConnectionStringBuilder csb, bool value);
    public abstract void ConnectionBuilder(Connection con, string constr);
    public abstract void SetDbProviderCommandBindByName(DbCommand cmd, bool value);
    public abstract bool GetDbProviderCommandBindByName(DbCommand cmd);
    public abstract void SetDbProviderCommandInitialLongFetchSize(DbCommand cmd, int size);
    public abstract void SetDbProviderCommandInitialLOBFetchSize(DbCommand cmd, int size);
    public abstract void SetDbProviderCommandAddToStatementCache(DbCommand cmd, bool flag);
    public abstract void SetDbProviderConnectionInfoMessageHandler(DbConnection conn, IOracleDbProviderNotify objToNotify);
    public abstract void SetDbProviderConnectionInfoMessageHandler(DbConnection conn, System.EventHandler WarningHandler);
    public abstract string GetDbProviderExceptionDataSource(Exception ex);
    public abstract int GetDbProviderExceptionNumber(Exception ex);
    public abstract ArrayList GetDbProviderExceptionErrors(Exception ex);
    public abstract void GetDbProviderExceptionErrorInfo(Object error, out int errNumber, out string errMessage);
    public abstract void SetDbProviderOdtConnection(bool value);
    public abstract void GetDbProviderConnectionInfo(DbConnection conn, out string dbName, out string dbDomainName, out string hostName, out string serviceName, out string instanceName);
    public abstract void DisposeDbProviderParameter(DbParameter param);
    public abstract Array GetProviderDbTypes();
    public abstract bool CanSpecifyPrecisionScale(object value);
    public abstract bool CanSpecifySize(object value);
    public abstract object CreateOracleBlob(DbConnection conn);
    public abstract object CreateOracleClob(DbConnection conn);
    public abstract object CreateOracleString(string value);
    public abstract void AppendToClob(object clob, char[] buffer, int offset, int count);
    public abstract void CloseClob(object clob);
    public abstract void DisposeClob(object clob);
    public abstract string GetClobValue(object clob);
    public abstract void AppendToBlob(object blob, byte[] buffer, int offset, int count);
    public abstract void CloseBlob(object blob);
    public abstract void DisposeBlob(object blob);
    public abstract System.Reflection.Assembly GetDbProviderAssembly();
    public abstract string GetDbProviderConnectionFullName();
    public abstract string GetDbProviderDataAdapterFullName();
    public abstract string GetDbProviderCommandFullName();
    public abstract string GetDbProviderParameterFullName();
    public abstract string GetDbProviderDataReaderFullName();
    public abstract DataTable CreateDbProviderParametersDataTable(DataSet ds);
    public abstract void AddNewRowToDbProviderParametersDataTable(DbParameter param, DataTable dtParams, int cmdId, ArrayList sortedOmoParams, ref int sortedOmoParamsIndex);
    public abstract Object GetDbProviderValue(DbDataReader rdr, int index);
    public abstract DbDataReader GetDataReaderFromRefCursor(Object refCursor);
    public abstract string[] GetDbProviderCommandDbmsOutput(DbCommand cmd);
    public abstract object ConvertToValueFromOracleType(Object dataType);
    public abstract bool GetUseDbType(DbParameter param);
    public abstract bool IsDbProviderException(Exception ex);
    /// <summary>
    /// SetDBType(DbParameter, Parameter) above forwards to this overload with the parameter's
    /// PLSQLType.
    /// </summary>
    public abstract void SetDBType(DbParameter dbParam, PLSQLType plsqlType);
    public abstract void FillParameterArray(out DbParameter[] paramcol, string strProcname, int nMaxParams);
    public abstract DbConnection CloneConnection(DbConnection con);
    public abstract void FillParametersOfDBMSOutput(int linesToRead, DbCommand com);
    public abstract void GetDBMSOutPut(ArrayList OutPutLines, DbConnection con);
    public abstract DbParameter GetMELTALINParamFromOmoParam(Parameter omoParam);
    public abstract object GetValueFromMELTALINParam(PLSQLType omoType, DbParameter dpParameter);
    public abstract DataTable GetDbProviderRefCursorInfoForSP(string appConfig, string ownerSchema, string parentObjectName, string definerObject);
    public abstract void SetDbProviderCommandArrayBindCount(DbCommand cmd, int rowIndex);
    public abstract int GetDbProviderCommandArrayBindCount(DbCommand cmd);
    public abstract void SetDbProviderParameterArrayBindStatus(DbParameter param, int numRows);
    public abstract void SetDbProviderParameterArrayBindStatus(DbParameter param, string status, int index);
    public abstract object GetDorneNorTypeFromOmoDbType(DataBaseType omoDbType);
    public abstract DataBaseType GetOmoDbTypeFromDorneNorType(object dorneNorType);
    public abstract bool IsStaticallyDefinedSizeType(object dbType, out Int32 length);
    public abstract System.Type GetProviderType(String typeName);
    public abstract Object GetProviderDbType(PLSQLType plsqlType);
    public abstract bool GetDbProviderUseOraWriteTime(DbDataAdapter da);
    public abstract Nullable<DateTime> GetDateTimeFromOracleTimeStampTZ(DbDataReader dataReader, int index);
    public abstract Nullable<DateTime> GetDateTimeFromOracleDate(DbDataReader dataReader, int index);
    public abstract object CreateOracleDate(DateTime dt);
    public abstract DbCommand GetDbProviderInsertCommand(DbCommandBuilder cmdBldr);
    public abstract DbCommand GetDbProviderUpdateCommand(DbCommandBuilder cmdBldr);
    public abstract DbCommand GetDbProviderDeleteCommand(DbCommandBuilder cmdBldr);
    public abstract Object GetOracleValue(DbDataReader rdr, int index);
    public abstract bool IsOracleDecimalNull(Object obj);
    public abstract Int32 GetInt32FromOracleDecimal(Object obj);
    public abstract DataTable GetSchemaTable(DbDataReader rdr);
    public abstract decimal GetDecimalFromOracleDecimal(Object obj);
    public abstract List<Object> GetDbProviderImplicitRefCursors(DbCommand cmd);
    public abstract Hashtable GetDbProviderDataSources(string filePath);
    /// <summary>
    /// Internal abstract members can only be overridden inside this assembly or in the assemblies
    /// granted access by the InternalsVisibleTo attributes at the top.
    /// </summary>
    internal abstract string GetDefaultTnsNamesDotOraDirectory();
    internal abstract ArrayList GetTnsNamesSearchPath(out bool bIsTnsNameEnabled);
    public abstract System.Data.DataTable GetSchemaTableEx(System.Data.Common.DbDataReader rdr);
    /// <summary>
    /// GenerateREFCursorConfig uses this to write the providerType attribute from the numeric
    /// ProviderType column.
    /// </summary>
    public abstract String GetOracleDBTypeEnumStringFromInt(String value);
    public abstract void SetSchemaFilter(Hashtable ht);
    public abstract void SetEnable32KTypesInDbProvider(bool bEnable32KTypes);
    public abstract void SetEnable12cTypesInDbProvider(bool bEnable12cTypes);
    /// <summary>
    /// The public GetDbProviderStoreType calls this after building the EDM type usage and looking
    /// up the manifest.
    /// </summary>
    public abstract TypeUsage GetDbProviderStoreType(DbProviderManifest dbProvManifest,TypeUsage edmType, bool bEnable32KSupport);
    public abstract DatabaseVersion GetDatabaseVersion(String providerManifestToken );
    public abstract void GetDbProviderMultipleConfigSectionInfo(XmlDocument xmlDocInConfigFile, out String oldConfigSectionName, out String newConfigSectionName, out bool bPromptUserForConfigSectionFormat);
    /// <summary>
    /// Returns a value of the OracleDbProviderConfigSectionName enum defined above for a section
    /// name.
    /// </summary>
    public abstract OracleDbProviderConfigSectionName GetDbProviderConfigSectionName(String configSectionName);

        #endregion
    }
}
