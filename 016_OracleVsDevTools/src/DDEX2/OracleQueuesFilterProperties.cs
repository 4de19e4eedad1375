/*
 * Lists the two filterable properties of the queues category, Owner and Name. They are read as
 * descriptors through the inherited getter on the single static instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleQueuesFilterProperties.
  /// </summary>
  internal class OracleQueuesFilterProperties :
    OracleCategoryFilterProperties
  {
    protected OracleQueuesFilterProperties()
    {
    }
    public static OracleQueuesFilterProperties s_vQueuesFilterProperties = new OracleQueuesFilterProperties();

    protected string m_vOwner = String.Empty;

    /// <summary>
    /// Context = 1 sets Owner apart from Name, and Owner's internal name is Schema.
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
  }
}
