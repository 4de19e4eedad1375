using System;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Helper attribute used to store strings for filter conditions.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  class OracleFilterConditionStringRepresentationAttribute : System.Attribute
  {
    /// <summary>
    /// The stored string, used for private fileds.
    /// </summary>
    protected string m_vStringRepresentation;

    /// <summary>
    /// The property holding the stored string value.
    /// </summary>
    public string StringRepresentation
    {
      // Returns the string that was given to the constructor.
      get
      {
        return m_vStringRepresentation;
      } // get
    } // StringRepresentation

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="stringRepresentation">The stored string value.</param>
    public OracleFilterConditionStringRepresentationAttribute(string stringRepresentation)
      : base()
    {
      m_vStringRepresentation = stringRepresentation;
    } // OracleFilterConditionStringRepresentationAttribute
  } // class OracleFilterConditionStringRepresentationAttribute

  /// <summary>
  /// Helper attribute used to store operator types for filter conditions.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  class OracleFilterConditionOperatorTypeAttribute : System.Attribute
  {
    /// <summary>
    /// The stored type value, used for private fileds.
    /// </summary>
    protected OracleFilterConditionOperatorType m_vOperatorType;

    /// <summary>
    /// The property holding the stored type value.
    /// </summary>
    public OracleFilterConditionOperatorType Type
    {
      get
      {
        return m_vOperatorType;
      } // get
      // Set through the attribute's named argument.
      set
      {
        m_vOperatorType = value;
      } // set
    } // Type

    /// <summary>
    /// Constructor.
    /// </summary>
    public OracleFilterConditionOperatorTypeAttribute()
      : base()
    {
    } // OracleFilterConditionOperatorTypeAttribute
  } // class OracleFilterConditionOperatorTypeAttribute
} // namespace Oracle.VsDevTools.DDEX
