using System;
using System.Collections.Generic;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// A facet (name and value) of a type usage.
    /// </summary>
    public class OracleFacet
    {
        private string m_name;
        private object m_value;

        public OracleFacet(string name, object value)
        {
            m_name = name;
            m_value = value;
        }

        public string Name
        {
            get { return m_name; }
        }

        public object Value
        {
            get { return m_value; }
        }
    }

    /// <summary>
    /// A type usage handed between the designers and a DbProvider without the Entity Framework
    /// types of either side: the EDM primitive type and its facets going in, the store type and its
    /// facets coming back.
    /// </summary>
    public class OracleTypeUsage
    {
        private string m_providerManifestToken;
        private bool m_use32KMaxLength;
        private bool m_isPrimitiveType;
        private string m_primitiveTypeName;
        private bool? m_isUnicode;
        private bool? m_isFixedLength;
        private int? m_maxLength;
        private byte? m_precision;
        private byte? m_scale;
        private bool m_nullable;
        private List<OracleFacet> m_facets = new List<OracleFacet>();

        /// <summary>
        /// An EDM type usage: primitiveTypeName is the name of its PrimitiveTypeKind.
        /// </summary>
        public OracleTypeUsage(string providerManifestToken, bool use32KMaxLength, bool isPrimitiveType, string primitiveTypeName,
            bool? isUnicode, bool? isFixedLength, int? maxLength, byte? precision, byte? scale, bool nullable)
        {
            m_providerManifestToken = providerManifestToken;
            m_use32KMaxLength = use32KMaxLength;
            m_isPrimitiveType = isPrimitiveType;
            m_primitiveTypeName = primitiveTypeName;
            m_isUnicode = isUnicode;
            m_isFixedLength = isFixedLength;
            m_maxLength = maxLength;
            m_precision = precision;
            m_scale = scale;
            m_nullable = nullable;
        }

        /// <summary>
        /// A store type usage: the store type name and its facets.
        /// </summary>
        public OracleTypeUsage(string primitiveTypeName, IEnumerable<OracleFacet> facets)
        {
            m_isPrimitiveType = true;
            m_primitiveTypeName = primitiveTypeName;
            m_facets.AddRange(facets);
        }

        public string ProviderManifestToken { get { return m_providerManifestToken; } }
        public bool Use32KMaxLength { get { return m_use32KMaxLength; } }
        public bool IsPrimitiveType { get { return m_isPrimitiveType; } }
        public string PrimitiveTypeName { get { return m_primitiveTypeName; } }
        public bool? IsUnicode { get { return m_isUnicode; } }
        public bool? IsFixedLength { get { return m_isFixedLength; } }
        public int? MaxLength { get { return m_maxLength; } }
        public byte? Precision { get { return m_precision; } }
        public byte? Scale { get { return m_scale; } }
        public bool Nullable { get { return m_nullable; } }
        public List<OracleFacet> Facets { get { return m_facets; } }
    }
}
