/*
 * Two attributes for fields such as enum members. One carries a fixed string given to its internal
 * constructor; the other carries an operator type that is set as a named argument.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  [AttributeUsage(AttributeTargets.Field)]
  sealed internal class OracleFilterConditionStringRepresentationAttribute : Attribute
  {
    /// <summary>
    /// Because the constructor is internal, only code in this assembly can apply this attribute.
    /// </summary>
    internal OracleFilterConditionStringRepresentationAttribute(string stringRepresentation)
    {
      m_vStringRepresentation = stringRepresentation;
    }
    internal string StringRepresentation
    {
      get { return m_vStringRepresentation; }
    }
    private string m_vStringRepresentation;
  }

  [AttributeUsage(AttributeTargets.Field)]
  sealed internal class OracleFilterConditionOperatorTypeAttribute : Attribute
  {
    public OracleFilterConditionOperatorTypeAttribute() { }
    public OracleFilterConditionOperatorType Type { get { return m_vOperatorType; } set { m_vOperatorType = value; } }
    private OracleFilterConditionOperatorType m_vOperatorType;
  }
}
