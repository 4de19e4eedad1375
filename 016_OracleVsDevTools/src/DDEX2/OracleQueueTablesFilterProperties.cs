/*
 * Lists the filterable properties of the queue tables category: owner, name and payload type. Each
 * is marked with the filter attribute, a display name and an internal name, and all are reached as
 * descriptors of the shared static instance through the base class.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleQueueTablesFilterProperties.
  /// </summary>
  internal class OracleQueueTablesFilterProperties :
        OracleCategoryFilterProperties
  {
    protected OracleQueueTablesFilterProperties()
    {
    }
    public static OracleQueueTablesFilterProperties s_vQueueTablesFilterProperties = new OracleQueueTablesFilterProperties();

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
    /// This field has no initializer, so PayLoadType starts at the enum's zero value. The C# name
    /// differs in case from its internal name, PayloadType.
    /// </summary>
    protected OracleConditionValueQueueTablePayloadType m_vKind;

    [
            OracleFilterProperty,
            OracleDisplayName("StrProperty_QueueTablePayloadType_DisplayName"),
            OracleFilterPropertyInternalName("PayloadType")
        ]
    public OracleConditionValueQueueTablePayloadType PayLoadType
    {
      get { return m_vKind; }
      set { m_vKind = value; }
    }
  }
}
