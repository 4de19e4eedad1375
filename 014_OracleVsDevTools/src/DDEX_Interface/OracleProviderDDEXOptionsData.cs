/*
 * Holds the Server Explorer option values: a set of named node-visibility entries and a navigation
 * page size. The options page reads these to fill its controls and writes them back before the
 * data is saved.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX_Interface
{
  internal class OracleProviderNodesVisibilityEntry
  {
    #region "Protected Members"
    protected String m_vDisplayName;
    protected Boolean m_vVisibility;
    #endregion

    #region "Public Properties"
    public String DisplayName
    {
      get
      {
        return (m_vDisplayName);
      }
      set
      {
        m_vDisplayName = value;
      }
    }

    public Boolean Visibility
    {
      get
      {
        return (m_vVisibility);
      }
      set
      {
        m_vVisibility = value;
      }
    }
    #endregion
  }

  internal class OracleProviderDDEXOptionsData
  {
    #region "Protected Members"
    protected Dictionary<String, OracleProviderNodesVisibilityEntry> m_vSENodesVisibility;
    protected UInt32 m_vNavigationPageSize;
    #endregion

    #region "Public Properties"
    /// <summary>
    /// The dictionary is created on first read, so this never returns null. The options page pairs
    /// Values with list rows by position, so the enumeration order must stay the same between
    /// reading and writing.
    /// </summary>
    public Dictionary<String, OracleProviderNodesVisibilityEntry> SENodesVisibity
    {
      get
      {
        if (m_vSENodesVisibility == null)
        {
          m_vSENodesVisibility = new Dictionary<String, OracleProviderNodesVisibilityEntry>();
        }

        return (m_vSENodesVisibility);
      }
    }

    public UInt32 NavigationPageSize
    {
      get
      {
        return (m_vNavigationPageSize);
      }
      set
      {
        m_vNavigationPageSize = value;
      }
    }
    #endregion
  }
}
