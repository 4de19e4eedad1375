/*
 * Lists the filterable properties of the XML schemas category: owner, name, schema URL, qualified
 * schema URL, a local setting and a binary flag. Each is marked with the filter attribute, a
 * display name and an internal name. The base class returns them as descriptors of the shared
 * static instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleXMLSchemasFilterProperties.
  /// </summary>
  internal class OracleXMLSchemasFilterProperties :
    OracleCategoryFilterProperties
  {
    protected OracleXMLSchemasFilterProperties()
    {
    }
    public static OracleXMLSchemasFilterProperties s_vXMLSchemasFilterProperties = new OracleXMLSchemasFilterProperties();

    protected string m_vOwner = String.Empty;

    /// <summary>
    /// Only Owner sets Context = 1, and it maps to the internal name Schema.
    /// </summary>
    [
      OracleFilterProperty(Context = 1),
      OracleDisplayName("StrProperty_Owner_DisplayName"),
      OracleFilterPropertyInternalName("Schema")
    ]
    public string Owner
    {
      get { return m_vOwner; }
      set { m_vOwner = value; }
    }

    protected string m_vName = String.Empty;

    /// <summary>
    /// Name uses its own display name here, but its internal name stays Name.
    /// </summary>
    [
      OracleFilterProperty,
      OracleDisplayName("StrProperty_XMLSchemaInternalName_DisplayName"),
      OracleFilterPropertyInternalName("Name")
    ]
    public string Name
    {
      get { return m_vName; }
      set { m_vName = value; }
    }


    /// <summary>
    /// SchemaURL and QualifiedSchemaURL are separate filter properties, and each starts as an empty
    /// string.
    /// </summary>
    protected string m_vSchemaURL = String.Empty;

    [
      OracleFilterProperty,
      OracleDisplayName("StrProperty_XMLSchemaURL_DisplayName"),
      OracleFilterPropertyInternalName("SchemaURL")
    ]
    public string SchemaURL
    {
      get { return m_vSchemaURL; }
      set { m_vSchemaURL = value; }
    }

    protected string m_vQualifiedSchemaURL = String.Empty;

    [
      OracleFilterProperty,
      OracleDisplayName("StrProperty_XMLQualifiedSchemaURL_DisplayName"),
      OracleFilterPropertyInternalName("QualifiedSchemaURL")
    ]
    public string QualifiedSchemaURL
    {
      get { return m_vQualifiedSchemaURL; }
      set { m_vQualifiedSchemaURL = value; }
    }

    /// <summary>
    /// This field has no initializer, so Local starts at the enum's zero value.
    /// </summary>
    protected OracleConditionValueXMLSchemaLocal m_vLocal;

    [
      OracleFilterProperty,
      OracleDisplayName("StrPropNameScope"),
      OracleFilterPropertyInternalName("Local")
    ]
    public OracleConditionValueXMLSchemaLocal Local
    {
      get { return m_vLocal; }
      set { m_vLocal = value; }
    }

    /// <summary>
    /// IsBinary starts false.
    /// </summary>
    protected bool m_IsBinary;

    [
      OracleFilterProperty,
      OracleDisplayName("StrIsBinary"),
      OracleFilterPropertyInternalName("IsBinary")
    ]
    public bool IsBinary
    {
      get { return m_IsBinary; }
      set { m_IsBinary = value; }
    }
  }
}
