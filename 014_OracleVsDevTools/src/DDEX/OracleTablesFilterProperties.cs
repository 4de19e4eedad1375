using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX {
    /// <summary>
    /// This is the base class for all category filter property bags in the Data Explorer
    /// </summary>
    public class OracleCategoryFilterProperties
    {
        #region Globals
        /// <summary>
        /// One attribute instance shared by every filter bag; its Context is overwritten on each
        /// CategoryFilterProperties read.
        /// </summary>
        public static OracleFilterPropertyAttribute s_vPropertyFilterAttribute =
            new OracleFilterPropertyAttribute();
        public static Attribute[] s_vFilterPropertyAttributes =
            new Attribute[] { s_vPropertyFilterAttribute };
        public static uint s_vPropertiesContext = 0xFFFFFFFF;
        #endregion

        protected OracleCategoryFilterProperties() { }

        [XmlIgnore]
        public PropertyDescriptorCollection CategoryFilterProperties
        {
            get
            {
                // TypeDescriptor keeps only the properties whose attributes match this filter
                // instance through Attribute.Match, so Context must be set before the lookup.
                // Concurrent reads share this static state.
                s_vPropertyFilterAttribute.Context = s_vPropertiesContext;
                return TypeDescriptor.GetProperties( this, s_vFilterPropertyAttributes );
            }
        }
    }

    /// <summary>
    /// Filter property bag for the tables category in the Data Explorer
    /// </summary>
    class OracleTablesFilterProperties : OracleCategoryFilterProperties
    {
        #region Variables

        //owner
        protected string m_vOwner = String.Empty;
        //Name
        protected string m_vName = String.Empty;
        //Type of table -> relational or object
        protected OracleConditionValueTableKind m_vKind = OracleConditionValueTableKind.Relational;
        #endregion

        /// <summary>
        /// Protected constructor; outside subclasses, the only instance is
        /// s_vTablesFilterProperties.
        /// </summary>
        protected OracleTablesFilterProperties() { }

        #region Properties
        /// <summary>
        /// Owner of the tables in Oracle schema to be filtered in.
        /// </summary>
        [OracleFilterPropertyInternalName("OWNER")]
        [OracleFilterProperty(Context = 0x1)]
        [OracleDisplayName("StrProperty_Owner_DisplayName")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        /// <summary>
        /// Name of tables in Oracle schema to be filtered in.
        /// </summary>
        [OracleFilterProperty]
        [OracleFilterPropertyInternalName("TABLE_NAME")]
        [OracleDisplayName("StrProperty_Name_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// Kind Of tables in Oracle schema to be filtered in.
        /// </summary>
        [OracleFilterPropertyInternalName("TABLE_KIND")]
        [OracleFilterProperty]
        [OracleDisplayName("StrProperty_TableKind_DisplayName")]
        public OracleConditionValueTableKind Kind
        {
            get { return m_vKind; }
            set { m_vKind = value; }
        }
        #endregion

        #region Default OracleTablesFilterProperties
        /// <summary>
        /// Shared default bag; values set on its Owner, Name and Kind are seen by every user of
        /// this instance.
        /// </summary>
        public static OracleTablesFilterProperties s_vTablesFilterProperties =
            new OracleTablesFilterProperties();
        #endregion
    }
}
