/*
 * Lists the filterable properties of the views category: owner, name and view kind. They are read
 * as descriptors through the inherited getter on the single static instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleViewsFilterProperties.
  /// </summary>
  internal class OracleViewsFilterProperties :
    OracleCategoryFilterProperties
  {
    protected OracleViewsFilterProperties()
    {
    }
    public static OracleViewsFilterProperties s_vViewsFilterProperties = new OracleViewsFilterProperties();

    
    protected string m_vOwner = String.Empty;

    

    /// <summary>
    /// Context = 1 marks Owner alone, and its internal name is Schema.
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

    /// <summary>
    /// This field has no initializer, so Kind starts at the enum's zero value.
    /// </summary>
    protected OracleConditionValueViewKind m_vKind;

    [
      OracleFilterProperty,
      OracleDisplayName("StrProperty_ViewKind_DisplayName"),
      OracleFilterPropertyInternalName("Kind")
    ]
    public OracleConditionValueViewKind Kind
    {
      get { return m_vKind; }
      set { m_vKind = value; }
    }

  }
}
