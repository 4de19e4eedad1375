/*
 * A filter condition whose value lives in a property of another object. When a component is
 * attached, Value reads and writes go through the descriptor to that component, and the last value
 * seen is cached in m_vValue.
 */
using System;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OraclePropertyDataCondition.
  /// </summary>
  internal class OraclePropertyDataCondition :
    OracleCategoryFilterCondition
  {
    public OraclePropertyDataCondition()
      : base()
    {
    }
    public OraclePropertyDataCondition(PropertyDescriptor property, int condition, object component)
      : base(property, condition, null)
    {
      m_vComponent = component;
    }

    protected object m_vComponent;

    [Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    public override object Value
    {
      get
      {
        if (m_vComponent != null)
        {
          m_vValue = m_vProperty.GetValue(m_vComponent);
        }
        return m_vValue;
      }
      set
      {
        // The != test compares references, so a newly boxed value equal to the old one still
        // counts as a change. The test also uses the cached value, which can lag behind the
        // component until the next get.
        if (m_vValue != value)
        {
          m_vValue = value;
          if (m_vComponent != null)
          {
            m_vProperty.SetValue(m_vComponent, value);
          }
          m_vConditionString = null;
        }
      }
    }
    public override Type GetConditionOperatorType()
    {
      return typeof(OraclePropertyDataConditionOperators);
    }
  }
}
