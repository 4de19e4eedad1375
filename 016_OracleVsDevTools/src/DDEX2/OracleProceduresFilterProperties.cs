/*
 * Lists the filterable properties of the procedures category: owner, name and a debug-compilation
 * flag. Each is marked with the filter attribute, a display name and an internal name for the
 * inherited descriptor lookup on the shared instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleProceduresFilterProperties.
  /// </summary>
  internal class OracleProceduresFilterProperties :
    OracleCategoryFilterProperties
  {
    protected OracleProceduresFilterProperties()
    {
    }
    public static OracleProceduresFilterProperties s_vProceduresFilterProperties = new OracleProceduresFilterProperties();


    protected string m_vOwner = String.Empty;

    /// <summary>
    /// Owner carries Context = 1, unlike the other two, and its internal name is Schema.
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
    /// This field starts false because it has no initializer.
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
