/*
 * Holds the settings of one connection as a filter-properties object that XmlSerializer can write
 * and read and Clone can copy. Only three of its properties are marked as filter properties. Where
 * an XML element name is set, renaming the C# property leaves the XML unchanged.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Fixes the XML type name, so it does not follow the class name.
  /// </summary>
  [System.Xml.Serialization.XmlType ("OracleConnectionDataProperties")]
  // Search Properties for Connection and Search Filter objects
  public class OracleConnectionDataProperties : OracleCategoryFilterProperties, System.ICloneable
  {
    protected int m_vDebugOrder;
    public int DebugOrder { get { return m_vDebugOrder; } set { m_vDebugOrder = value; } }
    protected bool m_vIntegratedSecurity;
    public bool IntegratedSecurity { get { return m_vIntegratedSecurity; } set { m_vIntegratedSecurity = value; } }
    protected string m_vConnectionName;
    public string ConnectionName { get { return m_vConnectionName; } set { m_vConnectionName = value; } }

    protected string m_vConnectionDisplayName;
    public string ConnectionDisplayName { get { return m_vConnectionDisplayName; } set { m_vConnectionDisplayName = value; } }
    /// <summary>
    /// Starts as an empty array, so Schemas is not null on a fresh object.
    /// </summary>
    protected string[] m_vSchemas = new string[] { };
    /// <summary>
    /// Serialized as a DisplayedSchemas element holding one DS element per schema string.
    /// </summary>
    [OracleFilterProperty, OracleDisplayName ("StrProperty_ConnectionDisplayedSchemas_DisplayName")]
    [System.Xml.Serialization.XmlArray (ElementName = "DisplayedSchemas"), System.Xml.Serialization.XmlArrayItem (ElementName = "DS")]
    public string[] Schemas { get { return m_vSchemas; } set { m_vSchemas = value; } }

    /// <summary>
    /// Starts null and is serialized under the element name VisibileCollections.
    /// </summary>
    protected OracleConnectionNodesVisibility m_vVisibileCollections;
    [OracleFilterProperty, OracleDisplayName ("StrProperty_ConnectionVisibleCollections_DisplayName")]
    [System.Xml.Serialization.XmlElement (ElementName = "VisibileCollections")]
    public OracleConnectionNodesVisibility VisibileCollections { get { return m_vVisibileCollections; } set { m_vVisibileCollections = value; } }


    protected bool m_vDisplayPublicSynonyms;
    [OracleFilterProperty, OracleDisplayName ("StrProperty_ConnectionDisplayPubSyn_DisplayName")]
    public bool DisplayPublicSynonyms { get { return m_vDisplayPublicSynonyms; } set { m_vDisplayPublicSynonyms = value; } }


    /// <summary>
    /// XmlSerializer needs a public parameterless constructor; Clone uses it too.
    /// </summary>
    public OracleConnectionDataProperties () { }

    // Static (global container) object.
    public static OracleConnectionDataProperties s_vConnectionFilterProperties = new OracleConnectionDataProperties ();

    /// <summary>
    /// Copies value fields directly and reference fields only when they hold something. For
    /// example, an empty ConnectionName leaves the copy's name null, and a null m_vSchemas leaves
    /// the copy with its own empty array.
    /// </summary>
    public object Clone ()
    {
      OracleConnectionDataProperties o_vFilterProperties = new OracleConnectionDataProperties ();

      if (this.m_vConnectionDisplayName != null && this.m_vConnectionDisplayName.Length > 0) o_vFilterProperties.m_vConnectionDisplayName = (string)this.m_vConnectionDisplayName.Clone ();
      if (this.m_vConnectionName != null && this.m_vConnectionName.Length > 0) o_vFilterProperties.m_vConnectionName = (string)this.m_vConnectionName.Clone ();
      o_vFilterProperties.m_vDebugOrder = this.m_vDebugOrder;
      o_vFilterProperties.m_vDisplayPublicSynonyms = this.m_vDisplayPublicSynonyms;
      o_vFilterProperties.m_vIntegratedSecurity = this.m_vIntegratedSecurity;
      // Array.Clone gives a new array holding the same strings, so replacing an entry in one array
      // does not affect the other.
      if (this.m_vSchemas != null && this.m_vSchemas.Length > 0) o_vFilterProperties.m_vSchemas = (string[])this.m_vSchemas.Clone ();
      // Calls that object's own Clone and casts the result; a null source leaves the copy null.
      if (this.m_vVisibileCollections != null) o_vFilterProperties.m_vVisibileCollections = (OracleConnectionNodesVisibility)this.m_vVisibileCollections.Clone ();

      return o_vFilterProperties;
    }
  }
}
