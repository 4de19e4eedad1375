/*
 * A filter condition whose value is a string array, with an XML form that stores the array in an
 * AV element. ToSerializeableRepresentation and the nested SerializeableRepresentation hide the
 * base members with new, so a caller must hold the derived type to get the array written out.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleCategoryFilterStringArrayCondition.
  /// </summary>
  internal class OracleCategoryFilterStringArrayCondition :
    OracleCategoryFilterCondition
  {
    public OracleCategoryFilterStringArrayCondition()
      : base()
    {
    }
    public OracleCategoryFilterStringArrayCondition(PropertyDescriptor property, int condition, object value) :
      base(property, condition, value)
    {
      // A null descriptor or a null value passes this check. Otherwise both the descriptor's type
      // and the value must be string[]; for example, passing a List<string> throws.
      if ((m_vProperty != null && m_vProperty.PropertyType != typeof(string[])) || (value != null && !(value is string[])))
      {
        throw new ArgumentException("The value must be of string[] type");
      }

      m_vProperty = property;
      m_vCondition = condition;
      m_vValue = value;
    }
    public new SerializeableRepresentation ToSerializeableRepresentation()
    {
      OracleCategoryFilterStringArrayCondition.SerializeableRepresentation vRepresentation =
        new OracleCategoryFilterStringArrayCondition.SerializeableRepresentation();
      vRepresentation.m_vConditionType = m_vCondition;
      // Needs a non-null descriptor, because only its Name is stored.
      vRepresentation.m_vPropertyName = m_vProperty.Name;

      string[] vNames = m_vValue as string[];
      if (vNames != null)
      {
        vRepresentation.m_vArrayConditionValue = vNames;
      }

      return vRepresentation;
    }

    public void FromSerializeableRepresentation(
      OracleCategoryFilterStringArrayCondition.SerializeableRepresentation sr, OracleCategoryFilterProperties fp)
    {
      m_vCondition = sr.m_vConditionType;
      // The name is resolved among the descriptors fp exposes under the current context, and a
      // name not among them gives a null descriptor.
      m_vProperty = fp.CategoryFilterPropertyDescriptors[sr.m_vPropertyName];
      // When no array was stored, the condition keeps its current value.
      if (sr.m_vArrayConditionValue != null)
      {
        m_vValue = sr.m_vArrayConditionValue;
      }
    }
    [XmlType(TypeName = "OracleCategoryFilterStringArrayCondition")]
    new public class SerializeableRepresentation : OracleCategoryFilterCondition.SerializeableRepresentation
    {
      [XmlElement(ElementName = "AV")]
      public string[] m_vArrayConditionValue;
    }
  }
}
