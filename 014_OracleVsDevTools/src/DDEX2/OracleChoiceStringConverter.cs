using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Provides the logic to show a dropdown populated with a configurable set
  /// of standard values.
  /// </summary>
  internal class OracleChoiceStringConverter : StringConverter
  {
    // =========================================================================
    // Fields
    // =========================================================================
    private bool m_vStandardValuesExclusive = false;
    private string[] m_vStandardValues = null;
    /// <summary>
    /// Caches the collection built from StandardValues. Null means it is rebuilt on the next
    /// request.
    /// </summary>
    private StandardValuesCollection m_vStandardValuesCollection = null;

    // =========================================================================
    // Properties
    // =========================================================================

    public bool StandardValuesExclusive
    {
      // Read on every GetStandardValuesExclusive call, so a change takes effect at once.
      get { return m_vStandardValuesExclusive; }
      set { m_vStandardValuesExclusive = value; }
    }

    public string[] StandardValues
    {
      get { return m_vStandardValues; }
      set
      {
        m_vStandardValues = value;
        // Assigning a new array drops the cached collection, so the next GetStandardValues call
        // wraps the new values.
        m_vStandardValuesCollection = null;
      }
    }

    // =========================================================================
    // Constructors
    // =========================================================================

    public OracleChoiceStringConverter()
    {
    }

    /// <summary>
    /// Returns true if this object supports a standard set of values.
    /// </summary>
    /// <param name="context">An ITypeDescriptorContext that provides a format 
    /// context</param>
    /// <returns>
    /// true if GetStandardValues() should be called to find a common
    /// set of values the object supports.
    /// </returns>
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      // Always true, so the grid asks for the list even when StandardValues was never assigned.
      return true;
    }

    /// <summary>
    /// Returns true if the System.ComponentModel.TypeConverter.StandardValuesCollection
    /// returned from System.ComponentModel.TypeConverter.GetStandardValues is an
    /// exhaustive list of possible values.
    /// </summary>
    /// <param name="context">An ITypeDescriptorContext that provides a format 
    /// context</param>
    /// <returns>
    /// true if the System.ComponentModel.TypeConverter.StandardValuesCollection
    /// returned from System.ComponentModel.TypeConverter.GetStandardValues
    /// is an exhaustive list of possible values;
    /// false, if other values are possible.
    /// </returns>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return m_vStandardValuesExclusive;
    }

    /// <summary>
    /// Returns a collection of standard values for the data type this
    /// validator is designed for when provided with the specified context.
    /// </summary>
    /// <param name="context">An ITypeDescriptorContext that provides a
    /// format context.</param>
    /// <returns>
    /// A System.ComponentModel.TypeConverter.StandardValuesCollection that
    /// holds a standard set of valid values, or null if the data type does
    /// not support a standard set of values.
    /// </returns>
    public override StandardValuesCollection GetStandardValues(
      ITypeDescriptorContext context)
    {
      // Built on first request and reused until StandardValues is assigned again.
      if (m_vStandardValuesCollection == null)
      {
        m_vStandardValuesCollection =
          new StandardValuesCollection(m_vStandardValues);
      }

      return m_vStandardValuesCollection;
    }
  }
}
