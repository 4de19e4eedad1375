/*
 * Carries the settings for one connection: names, provider identifier, integrated security,
 * displayed schemas, visible node collections and the public-synonym flag. It can copy itself and
 * round-trip through both XML serialization and runtime serialization. GetObjectData writes seven
 * named entries and the serialization constructor reads the same names back, so a key renamed on
 * one side must be renamed on the other. DebugOrder is copied by Clone but is not among the
 * serialized entries, so it comes back as zero after deserialization.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace Oracle.VsDevTools.DDEX2
{
    [XmlType(TypeName="OracleConnectionDataProperties")]
    [Serializable]
    internal class OracleConnectionDataProperties : OracleCategoryFilterProperties, ICloneable, ISerializable
    {
        #region Construction

        public OracleConnectionDataProperties() { }

        /// <summary>
        /// Called by the runtime serializer. Each GetString, GetBoolean or GetValue call throws if
        /// its entry is absent. The chained parameterless constructor runs first, so fields not
        /// read here keep their initializer values.
        /// </summary>
        public OracleConnectionDataProperties(SerializationInfo info, StreamingContext context) : this()
        {
            m_vConnectionName = info.GetString("ConnectionName");
            m_vConnectionDisplayName = info.GetString("ConnectionDisplayName");
            m_vDisplayPublicSynonyms = info.GetBoolean("DisplayPublicSynonyms");
            m_vIntegratedSecurity = info.GetBoolean("IntegratedSecurity");
            m_vSchemas = (string[])info.GetValue("Schemas", typeof(string[]));
            m_vVisibileCollections = (OracleProviderConnectionNodesVisibility)info.GetValue("VisibileCollections", typeof(OracleProviderConnectionNodesVisibility));
            // Data without a DataProvider entry makes GetString throw; the catch then assigns a
            // fixed provider identifier so that such data still loads.
            try
            {
                m_vDataProvider = (string)info.GetString("DataProvider");
            }
            catch
            {
                m_vDataProvider = @"068377A0-9A77-45eb-9C83-D6DE15067E0E";
            }
            }

        /// <summary>
        /// Shared default instance. Unlike the other filter property classes, this type has a
        /// public constructor, so separate instances can also be created.
        /// </summary>
        public static OracleConnectionDataProperties s_vConnectionFilterProperties = new OracleConnectionDataProperties();

        #endregion
 
        #region Private Attributives

        protected int                           m_vDebugOrder = 0;
        protected bool                          m_vIntegratedSecurity = false;
        protected string                        m_vConnectionName = null;
        protected string                        m_vConnectionDisplayName = null;
        protected string                        m_vDataProvider = null;
        /// <summary>
        /// Starts null, and stays null in clones and deserialized copies unless the source held a
        /// value.
        /// </summary>
        protected OracleProviderConnectionNodesVisibility    m_vVisibileCollections = null;
        protected bool                          m_vDisplayPublicSynonyms = false;
        protected string[]                      m_vSchemas = new string[0];

        #endregion

        #region Properties

        public int DebugOrder
        {
            get{ return m_vDebugOrder; }
            set{ m_vDebugOrder = value; }
        }
        public bool IntegratedSecurity
        {
            get { return m_vIntegratedSecurity; }
            set { m_vIntegratedSecurity = value; }
        }
        public string ConnectionName
        {
            get { return m_vConnectionName; }
            set { m_vConnectionName = value; }
        }
        public string ConnectionDisplayName
        {
            get { return m_vConnectionDisplayName; }
            set { m_vConnectionDisplayName = value; }
        }
        public string DataProvider
        {
            get {return m_vDataProvider; }
            set {m_vDataProvider = value; }
        }

        /// <summary>
        /// In XML the array is written as a DisplayedSchemas element with one DS element per schema
        /// name.
        /// </summary>
        [XmlArray(ElementName = "DisplayedSchemas")]
        [XmlArrayItem(ElementName = "DS")]
        [OracleFilterPropertyAttribute]
        [OracleDisplayNameAttribute("StrProperty_ConnectionDisplayedSchemas_DisplayName")]
        public string[] Schemas
        {
            get { return m_vSchemas; }
            set { m_vSchemas = value; }
        }
        [XmlElement(ElementName = "VisibileCollections")]
        [OracleFilterPropertyAttribute]
        [OracleDisplayNameAttribute("StrProperty_ConnectionVisibleCollections_DisplayName")]
        public OracleProviderConnectionNodesVisibility VisibileCollections
        {
            get { return m_vVisibileCollections; }
            set { m_vVisibileCollections = value; }
        }

        [OracleFilterPropertyAttribute]
        [OracleDisplayNameAttribute("StrProperty_ConnectionDisplayPubSyn_DisplayName")]
        public bool DisplayPublicSynonyms
        {
            get { return m_vDisplayPublicSynonyms; }
            set { m_vDisplayPublicSynonyms = value; }
        }

        #endregion
 
        #region Operations

        /// <summary>
        /// Builds a new instance and copies field by field. Null or empty names are skipped and so
        /// stay null in the copy. An empty Schemas array leaves the copy with its own empty array.
        /// VisibileCollections is copied through its own Clone rather than by reference.
        /// </summary>
        public object Clone()
        {
            OracleConnectionDataProperties lClonee = new OracleConnectionDataProperties();
            if (m_vConnectionDisplayName != null && m_vConnectionDisplayName.Length > 0)
            {
                lClonee.m_vConnectionDisplayName = (string)this.m_vConnectionDisplayName.Clone();
            }
            if (m_vConnectionName != null && m_vConnectionName.Length > 0)
            {
                lClonee.m_vConnectionName = (string)this.m_vConnectionName.Clone();
            }
            lClonee.m_vDebugOrder = this.m_vDebugOrder;
            lClonee.m_vDisplayPublicSynonyms = this.m_vDisplayPublicSynonyms;
            lClonee.m_vIntegratedSecurity = this.m_vIntegratedSecurity;
            if (m_vSchemas != null && m_vSchemas.Length > 0)
            {
                lClonee.m_vSchemas = (string[])this.m_vSchemas.Clone();
            }
            if (m_vVisibileCollections != null)
            {
                lClonee.m_vVisibileCollections = (OracleProviderConnectionNodesVisibility)this.m_vVisibileCollections.Clone();
            }
            if (m_vDataProvider != null)
            {
                lClonee.m_vDataProvider = (string)this.m_vDataProvider.Clone();
            }

            return lClonee;
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Null names, provider or collections are added as null entries, and the serialization
        /// constructor reads them back as null.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ConnectionName", this.ConnectionName);
            info.AddValue("ConnectionDisplayName", this.ConnectionDisplayName);
            info.AddValue("DisplayPublicSynonyms", this.DisplayPublicSynonyms);
            info.AddValue("IntegratedSecurity", this.IntegratedSecurity);
            info.AddValue("Schemas", this.Schemas);
            info.AddValue("VisibileCollections", this.VisibileCollections, typeof(OracleProviderConnectionNodesVisibility));
            info.AddValue("DataProvider", this.DataProvider);
        }

        #endregion
    }
    
}
