/*
 * Lists the filterable properties of the synonyms category: the synonym's owner and name plus the
 * name and owner of the object it refers to. Each is marked with the filter attribute, a display
 * name and an internal name, and all are read through the base getter on the static instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleSynonymsFilterProperties.
  /// </summary>
  internal class OracleSynonymsFilterProperties :
    OracleCategoryFilterProperties
  {
    protected OracleSynonymsFilterProperties()
    {
    }
    public static OracleSynonymsFilterProperties s_vSynonymsFilterProperties = new OracleSynonymsFilterProperties();

    protected string m_vOwner = String.Empty;

    /// <summary>
    /// Owner is the only property with Context = 1, and its internal name is Schema.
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

    [
      OracleFilterProperty,
      OracleDisplayName("StrProperty_Name_DisplayName"),
      OracleFilterPropertyInternalName("Name")
    ]
    public string Name
    {
      get { return m_vName; }
      set { m_vName = value; }
    }

    protected string m_vReferencedObjectName = String.Empty;

    [
      OracleFilterProperty,
      OracleDisplayName("StrProperty_SynonymReferencedName_DisplayName"),
      OracleFilterPropertyInternalName("ReferencedName")
    ]
    public string ReferencedObjectName
    {
      get { return m_vReferencedObjectName; }
      set { m_vReferencedObjectName = value; }
    }

    protected string m_vReferencedObjectOwner = String.Empty;

    /// <summary>
    /// Unlike Owner, ReferencedObjectOwner sets no Context. Its internal names, ReferencedName and
    /// ReferencedOwner, differ from the C# names.
    /// </summary>
    [
      OracleFilterProperty,
      OracleDisplayName("StrProperty_SynonymReferencedOwner_DisplayName"),
      OracleFilterPropertyInternalName("ReferencedOwner")
    ]
    public string ReferencedObjectOwner
    {
      get { return m_vReferencedObjectOwner; }
      set { m_vReferencedObjectOwner = value; }
    }
  }
}
