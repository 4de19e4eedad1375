/*
 * Holds the settings stored for one Oracle connection root node: debug order, integrated security
 * flag, connection name and display name, the displayed schema list, the visible node collections
 * and the public synonyms flag. Schemas, VisibileCollections and DisplayPublicSynonyms carry
 * filter and display-name attributes; the first two also carry XML serializer names. Runtime
 * serialization goes through ISerializable, where GetObjectData writes seven named values and the
 * deserialization constructor reads them back under the same keys. Clone builds an independent
 * instance. A shared static instance is created when the type is initialized.
 */
using System;
using System.Text;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using System.Runtime.Serialization;
using System.Xml.Serialization;


namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// This class contains the filter property for the connection root node
  /// </summary>
  [Serializable]
  [XmlType(TypeName = "OracleConnectionDataProperties")]
  internal class OracleConnectionDataProperties : OracleCategoryFilterProperties, System.ICloneable, System.Runtime.Serialization.ISerializable
  {
    protected int m_vDebugOrder = 0;
    protected bool m_vIntegratedSecurity = false;
    /// <summary>
    /// Starts as an empty array rather than null, so a new instance reports zero displayed schemas;
    /// Clone keeps this empty default whenever the source array is null or empty.
    /// </summary>
    protected string[] m_vSchemas = new string[] { };
    /// <summary>
    /// Stays null until assigned; Clone copies it only when it is non-empty, so a source value of
    /// "" comes back as null in the copy.
    /// </summary>
    protected string m_vConnectionName = null;
    protected string m_vConnectionDisplayName = null;
    /// <summary>
    /// Null by default; Clone copies it through its own Clone only when it is non-null.
    /// </summary>
    protected OracleProviderConnectionNodesVisibility m_vVisibileCollections = null;
    protected bool m_vDisplayPublicSynonyms = false;

    public int DebugOrder
    {
      get
      {
        return m_vDebugOrder;
      }
      set
      {
        m_vDebugOrder = value;
      }
    }
    public bool IntegratedSecurity
    {
      get
      {
        return m_vIntegratedSecurity;
      }
      set
      {
        m_vIntegratedSecurity = value;
      }
    }
    public string ConnectionName
    {
      get
      {
        return m_vConnectionName;
      }
      set
      {
        m_vConnectionName = value;
      }
    }
    public string ConnectionDisplayName
    {
      get
      {
        return m_vConnectionDisplayName;
      }
      set
      {
        m_vConnectionDisplayName = value;
      }
    }



    /// <summary>
    /// The XmlArray and XmlArrayItem attributes make the XML serializer write this as a
    /// DisplayedSchemas element with one DS child per string.
    /// </summary>
    [OracleFilterProperty]
    [OracleDisplayName("StrProperty_ConnectionDisplayedSchemas_DisplayName")]
    [XmlArray(ElementName = "DisplayedSchemas")]
    [XmlArrayItem(ElementName = "DS")]
    public string[] Schemas
    {
      get
      {
        return m_vSchemas;
      }
      set
      {
        m_vSchemas = value;
      }
    }

    [OracleFilterProperty]
    [OracleDisplayName("StrProperty_ConnectionVisibleCollections_DisplayName")]
    [XmlElement(ElementName = "VisibileCollections")]
    public OracleProviderConnectionNodesVisibility VisibileCollections
    {
      get
      {
        return m_vVisibileCollections;
      }
      set
      {
        m_vVisibileCollections = value;
      }
    }

    [OracleFilterProperty]
    [OracleDisplayName("StrProperty_ConnectionDisplayPubSyn_DisplayName")]
    public bool DisplayPublicSynonyms
    {
      get
      {
        return m_vDisplayPublicSynonyms;
      }
      set
      {
        m_vDisplayPublicSynonyms = value;
      }
    }


    public OracleConnectionDataProperties()
    {
    }

    /// <summary>
    /// Deserialization constructor paired with GetObjectData; it reads the same seven keys, and
    /// SerializationInfo throws a SerializationException if any key is missing from the stream.
    /// </summary>
    public OracleConnectionDataProperties(SerializationInfo info, StreamingContext context) : this()
    {
      this.m_vConnectionName = info.GetString("ConnectionName");
      this.m_vConnectionDisplayName = info.GetString("ConnectionDisplayName");
      this.m_vDebugOrder = info.GetInt32("DebugOrder");
      this.m_vDisplayPublicSynonyms = info.GetBoolean("DisplayPublicSynonyms");
      this.m_vIntegratedSecurity = info.GetBoolean("IntegratedSecurity");
      this.m_vSchemas = (string[]) info.GetValue("Schemas", typeof(string[]));
      this.m_vVisibileCollections = (OracleProviderConnectionNodesVisibility) info.GetValue("VisibileCollections", typeof(OracleProviderConnectionNodesVisibility));
    }

    /// <summary>
    /// Names and the schema array are carried over only when non-empty. Because string.Clone
    /// returns the same instance, the names end up shared, which is harmless because strings are
    /// immutable. The array gets a shallow copy, so resizing or replacing items in the copy leaves
    /// the source untouched.
    /// </summary>
    public Object Clone()
    {
      OracleConnectionDataProperties s = new OracleConnectionDataProperties();
      if ((m_vConnectionDisplayName != null) && (m_vConnectionDisplayName.Length != 0))
      {
        s.m_vConnectionDisplayName = (string) m_vConnectionDisplayName.Clone();
      }
      if ((m_vConnectionName != null) && (m_vConnectionName.Length != 0))
      {
        s.m_vConnectionName = (string) m_vConnectionName.Clone();
      }
      s.m_vDebugOrder = m_vDebugOrder;
      s.m_vDisplayPublicSynonyms = m_vDisplayPublicSynonyms;
      s.m_vIntegratedSecurity = m_vIntegratedSecurity;
      if ((m_vSchemas != null) && (m_vSchemas.Length != 0))
      {
        s.m_vSchemas = (string[]) m_vSchemas.Clone();
      }
      if (m_vVisibileCollections != null)
      {
        s.m_vVisibileCollections = (OracleProviderConnectionNodesVisibility) m_vVisibileCollections.Clone();
      }
      return s;
    }

    /// <summary>
    /// Values are read through the public properties. VisibileCollections is added with an explicit
    /// type so that a null value still records its declared type for the constructor's GetValue
    /// call.
    /// </summary>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("ConnectionName", ConnectionName);
      info.AddValue("ConnectionDisplayName", ConnectionDisplayName);
      info.AddValue("DebugOrder", DebugOrder);
      info.AddValue("DisplayPublicSynonyms", DisplayPublicSynonyms);
      info.AddValue("IntegratedSecurity", IntegratedSecurity);
      info.AddValue("Schemas", Schemas);
      info.AddValue("VisibileCollections", VisibileCollections, typeof(OracleProviderConnectionNodesVisibility));
    }

    /// <summary>
    /// Public, non-readonly static field, so any code can replace or mutate this single shared
    /// instance.
    /// </summary>
    public static OracleConnectionDataProperties s_vConnectionFilterProperties = new OracleConnectionDataProperties();
  }
}
