/*
 * Base for the per-category filter property classes; CategoryFilterPropertyDescriptors returns
 * those properties of the concrete instance that carry the shared filter attribute.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleCategoryFilterProperties.
  /// </summary>
  internal class OracleCategoryFilterProperties
  {
    protected OracleCategoryFilterProperties()
    {
    }

    internal static OracleFilterPropertyAttribute s_vPropertyFilterAttribute = new OracleFilterPropertyAttribute();
    public static Attribute[] s_vFilterPropertyAttributes = new Attribute[] { s_vPropertyFilterAttribute };
    /// <summary>
    /// Set this before reading CategoryFilterPropertyDescriptors, because the getter copies it into
    /// the one static attribute instance that every lookup passes.
    /// </summary>
    public static uint s_vPropertiesContext = uint.MaxValue;

    [XmlIgnore()]
    public PropertyDescriptorCollection CategoryFilterPropertyDescriptors
    {
      get
      {
        s_vPropertyFilterAttribute.Context = s_vPropertiesContext;
        return TypeDescriptor.GetProperties(this, s_vFilterPropertyAttributes);
      }
    }
  }
}
