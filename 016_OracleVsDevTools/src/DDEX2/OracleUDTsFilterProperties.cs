/*
 * Lists the filterable properties of the user-defined types category: owner, name, type kind and a
 * debug-compilation flag. Each is marked with the filter attribute, a display name and an internal
 * name, and the base class returns them as descriptors of the shared static instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleUDTsFilterProperties.
  /// </summary>
  internal class OracleUDTsFilterProperties :
    OracleCategoryFilterProperties
  {
    protected OracleUDTsFilterProperties()
    {
    }
    public static OracleUDTsFilterProperties s_vUDTsFilterProperties = new OracleUDTsFilterProperties();


    protected string m_vOwner = String.Empty;

    /// <summary>
    /// Only Owner sets Context = 1, and its internal name is Schema.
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
    /// This field has no initializer, so Kind starts at the enum's zero value. It maps to the
    /// internal name TypeCode.
    /// </summary>
    protected OracleConditionValueUDTType m_vKind;

    [
      OracleFilterProperty,
      OracleDisplayName("StrProperty_UDTTypeCode_DisplayName"),
      OracleFilterPropertyInternalName("TypeCode")
    ]
    public OracleConditionValueUDTType Kind
    {
      get { return m_vKind; }
      set { m_vKind = value; }
    }

    /// <summary>
    /// The debug flag starts false.
    /// </summary>
    protected bool m_vCompiledWithDebugInformation;

    [
      OracleFilterProperty,
      OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName"),
      OracleFilterPropertyInternalName("IsCompiledWithDebug")
    ]
    public bool CompiledWithDebugInformation
    {
      get { return m_vCompiledWithDebugInformation; }
      set { m_vCompiledWithDebugInformation = value; }
    }
  }
}
