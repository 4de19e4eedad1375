/*
 * Marks a property for the filter dialog and tags it with a bitmask of the views it belongs to.
 * Match treats two such attributes as matching when their masks share any bit.
 */
using System;
using System.Resources;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// This attribute make a property specified in it be shown in the filter dialog
  /// </summary>
  [AttributeUsageAttribute(AttributeTargets.Property)]
  internal sealed class OracleFilterPropertyAttribute : Attribute
  {
    #region Inner classes
    [Flags]
    internal enum PropertyContext : uint
    {
      ObjectsView = 0x00000001,
      SchemasView = 0x00000002,
      All = 0xFFFFFFFF
    }
    #endregion //Inner classes

    #region Fields
    /// <summary>
    /// Starts with every bit set, so an untagged attribute matches any context.
    /// </summary>
    private uint m_vContext = (uint)PropertyContext.All;
    #endregion Fields

    #region Constructors
    public OracleFilterPropertyAttribute() : base() 
    {
    } 
    #endregion Constructors

    #region Properties
    public uint Context
    {
      get { return m_vContext; }
      set { m_vContext = value; }
    }
    #endregion Properties

    #region Object overrides
    public override bool Match(object obj)
    {
      OracleFilterPropertyAttribute oa = obj as OracleFilterPropertyAttribute;
      if (oa == null)
        return false;
      if ((object)oa == (object)this)
        return true;
      // For example, ObjectsView (1) against All gives 1 and matches, while ObjectsView against
      // SchemasView (2) gives 0; a zero mask matches only its own instance.
      return ((oa.m_vContext & m_vContext) != (uint)0);
    }
    #endregion Object overrides
  }
}
