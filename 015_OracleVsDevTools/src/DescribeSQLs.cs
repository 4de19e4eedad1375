namespace Oracle.VsDevTools
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Reflection;
    using System.IO;

    /// <summary>
    /// Contains the describe queries to be used for export procedure for an Oracle object,
    /// keyed by object type and database version.
    /// The query for the exact database version is picked if present,
    /// otherwise the "Default" query of the object type is used.
    /// </summary>
    class DescribeSQLs
    {
        // these should match the names in the DescribeSQLs.xml also
        internal const string Relational_Object_Table_View = "Relational_Object_Table_View"; //For Table and View
        internal const string Default = "Default"; //Default entries such as VIEW_TYPE, SYNONYM

        // Variables in DescribeSQLs.xml which are replaced by code.
        internal const string XML_Type_Props = "XML_Type_Props";
        internal const string XML_Table = "XML_Table";
        internal const string TableType = "TableType";
        internal const string ObjType = "ObjType";
        internal const string DBVersion = "DatabaseVersion";

        //Attribute names in the DescribeSQL.xml that are handled by code
        internal const string Name = "Name";

        // Object type names in DescribeSQLs.xml
        internal const string VIEW_TYPE = "VIEW_TYPE";
        internal const string SYNONYM = "SYNONYM";
        internal const string METHODSARGS = "METHODSARGS";
        internal const string UDTYPE_BASIC = "UDTYPE_BASIC";
        internal const string UDT_ATTRIBUTE = "UDT_ATTRIBUTE";
        internal const string UDT_METHODS = "UDT_METHODS";
        internal const string UDT_METHOD_RESULTS = "UDT_METHOD_RESULTS";
        internal const string PACKAGEMETHODS = "PACKAGEMETHODS";

        /// <summary>
        /// This holds {[key=ObjectType],[key = Version, value = query]}
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> DescribeCmdSqls
        {
            get;
            set;
        }

        private XmlDocument m_xmlDocument;

        public DescribeSQLs()
        {
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // The resource name must match the manifest name exactly; if it does not, the stream
            // is null and Load throws before any query is read.
            System.IO.Stream file = thisExe.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.uilogic.DescribeSQLs.xml");
            m_xmlDocument = new XmlDocument();
            m_xmlDocument.Load(file);
            file.Close();
            file.Dispose();

            DescribeCmdSqls = new Dictionary<string, Dictionary<string, string>>();

            //Parse the file
            XmlNodeList objectTypes = m_xmlDocument.SelectNodes("/DescribeSQLS/ObjectType");
            foreach (XmlNode objectType in objectTypes)
            {
                XmlAttribute typenameAttr = objectType.Attributes[Name];
                string typeName = typenameAttr.InnerText;
                // Only the first child of each ObjectType is read, so the versioned query entries
                // must sit under that single first element.
                XmlNode sqlTypeVersion = objectType.FirstChild;

                Dictionary<string, string> versionedTypeSQL = new Dictionary<string, string>();
                foreach (XmlNode describeSqlsWithVersion in sqlTypeVersion.ChildNodes)
                {
                    XmlAttribute versionStr = describeSqlsWithVersion.Attributes[DBVersion];
                    // An entry without a DatabaseVersion attribute is stored under the "Default"
                    // key, which GetSQL falls back to.
                    string version = (versionStr == null) ? Default : versionStr.InnerText;
                    // Two entries with the same version, or two without a version, under one
                    // object type make Add throw and stop construction.
                    versionedTypeSQL.Add(version, describeSqlsWithVersion.FirstChild.InnerText);
                }
                // Duplicate ObjectType names likewise throw here, so each type name must appear
                // once in the XML.
                DescribeCmdSqls.Add(typeName, versionedTypeSQL);
            }
        }

        public string GetSQL(string objectType, Oracle.Management.Omo.DatabaseVersion dbVersion)
        {
            string sql = string.Empty;

            if ((DescribeCmdSqls != null) &&
                (DescribeCmdSqls.ContainsKey(objectType)))
            {
                Dictionary<string, string> versionedType = DescribeCmdSqls[objectType];
                // The version key is the enum's ToString text, so the XML DatabaseVersion values
                // must match those names exactly.
                if (versionedType.ContainsKey(dbVersion.ToString()))
                {
                    sql = versionedType[dbVersion.ToString()];
                }
                else
                {
                    // If the type has no matching version and no Default entry, this indexer
                    // throws KeyNotFoundException rather than returning empty.
                    sql = versionedType[Default];
                }
            }

            // An unknown object type yields an empty string, not null, so callers must test for
            // empty.
            return sql;
        }
    }
}
