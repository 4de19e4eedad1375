using System;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// The identity-column and XMLType storage settings the tools' table designer keeps on a column
    /// (GENERATED ... AS IDENTITY with its sequence options; ALLOW NONSCHEMA / ALLOW ANYSCHEMA).
    /// They are held with the column; the column's fetch and DDL generation do not read or write
    /// them yet.
    /// </summary>
    public partial class Column
    {
        private bool m_identity;
        private GenType m_generationType = GenType.ALWAYS;
        private decimal m_identityMinValue;
        private decimal m_identityMaxValue;
        private decimal m_identityInterval = 1;
        private string m_identityStartWith;
        private bool m_identityRecycle;
        private bool m_identityOrder;
        private decimal m_identityCacheSize;
        private bool m_defaultOnNull;
        private bool m_isNonSchema;
        private bool m_isAnySchema;

        public bool Identity { get { return m_identity; } set { m_identity = value; } }
        public GenType GenerationType { get { return m_generationType; } set { m_generationType = value; } }
        public decimal MinimumValue { get { return m_identityMinValue; } set { m_identityMinValue = value; } }
        public decimal MaximumValue { get { return m_identityMaxValue; } set { m_identityMaxValue = value; } }
        public decimal Interval { get { return m_identityInterval; } set { m_identityInterval = value; } }
        public string StartWith { get { return m_identityStartWith; } set { m_identityStartWith = value; } }
        public bool Recycle { get { return m_identityRecycle; } set { m_identityRecycle = value; } }
        public bool Order { get { return m_identityOrder; } set { m_identityOrder = value; } }
        public decimal CacheSize { get { return m_identityCacheSize; } set { m_identityCacheSize = value; } }
        public bool DefaultOnNull { get { return m_defaultOnNull; } set { m_defaultOnNull = value; } }
        public bool IsNonSchema { get { return m_isNonSchema; } set { m_isNonSchema = value; } }
        public bool IsAnySchema { get { return m_isAnySchema; } set { m_isAnySchema = value; } }
    }

    /// <summary>The XMLType table's ALLOW NONSCHEMA / ALLOW ANYSCHEMA settings and schema owner, as the designer keeps them.</summary>
    public partial class XMLTable
    {
        private bool m_isNonSchema;
        private bool m_isAnySchema;
        private string m_XMLSchemaOwner = String.Empty;

        /// <summary>The owner of the table's XML schema, as the designer shows it beside XMLSchema.</summary>
        public string XMLSchemaOwner { get { return m_XMLSchemaOwner; } set { m_XMLSchemaOwner = (value == null) ? String.Empty : value; } }

        public bool IsNonSchema { get { return m_isNonSchema; } set { m_isNonSchema = value; } }
        public bool IsAnySchema { get { return m_isAnySchema; } set { m_isAnySchema = value; } }
    }

    /// <summary>Whether the schema is registered for binary XML storage, as the register dialog keeps it.</summary>
    public partial class XMLSchema
    {
        private bool m_isBinary;

        public bool IsBinary { get { return m_isBinary; } set { m_isBinary = value; } }

        /// <summary>
        /// The names of the schema's global elements (the xs:element children of its root), which
        /// an XMLType column or table can name as its root element. Read from SchemaText.
        /// </summary>
        public string[] XmlElements
        {
            get
            {
                string text = SchemaText;
                if (String.IsNullOrEmpty(text))
                    return new string[0];
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(text);
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
                foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node.NodeType == System.Xml.XmlNodeType.Element && node.LocalName == "element"
                        && node.NamespaceURI == "http://www.w3.org/2001/XMLSchema" && node.Attributes["name"] != null)
                        names.Add(node.Attributes["name"].Value);
                }
                return names.ToArray();
            }
        }
    }
}
