/*
 * Ties a member to a provider object type by name and resolves that name to the enum value lazily,
 * caching it after the first successful lookup.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  [AttributeUsage(AttributeTargets.All)]
  internal class OracleProviderObjectTypeAttribute : Attribute
  {
    #region Fields
    private string m_vProviderObjectTypeName;
    private OracleProviderObjectTypes m_vProviderObjectType = OracleProviderObjectTypes.UnknownType;
    #endregion Fields

    #region Constructors
    public OracleProviderObjectTypeAttribute(string providerObjectTypeName)
    {
      m_vProviderObjectTypeName = providerObjectTypeName;
    }
    #endregion Constructors

    #region Properties
    public string ProviderObjectTypeName
    {
      get { return m_vProviderObjectTypeName; }
    }

    public OracleProviderObjectTypes ProviderObjectType
    {
      get
      {
        // UnknownType doubles as the not-yet-resolved marker, so a name that maps to UnknownType
        // is looked up again on every read.
        if (m_vProviderObjectType == OracleProviderObjectTypes.UnknownType)
          m_vProviderObjectType = OracleProviderObjectTypeNames.GetProviderObjectType(m_vProviderObjectTypeName);
        return m_vProviderObjectType;
      }
    }
    #endregion Properties
  }
}
