/*
 * Records, per filter property, a name used internally in place of the displayed one. The string
 * is stored as given, with no check for null or empty.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  [AttributeUsageAttribute(AttributeTargets.Property)]
  internal sealed class OracleFilterPropertyInternalNameAttribute : Attribute
  {
    #region Fields
    private string m_vInternalName;
    #endregion Fields

    #region Constructors
    public OracleFilterPropertyInternalNameAttribute(string internalName) : base() 
    {
      m_vInternalName = internalName;
    } 
    #endregion Constructors

    #region Properties
    public string InternalName
    {
      get { return m_vInternalName; }
    }
    #endregion Properties
  }
}
