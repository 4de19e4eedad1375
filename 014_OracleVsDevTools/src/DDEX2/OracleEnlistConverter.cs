using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Provides the logic to show a dropdown for the OVP's Enlist property.
  /// </summary>
  internal class OracleEnlistConverter : StringConverter
  {
    /// <summary>
    /// These three lowercase strings are the only values offered. The exclusive flag below makes
    /// the list closed.
    /// </summary>
    private static string[] s_vStandardValues = { "true", "false", "dynamic" };

    public OracleEnlistConverter()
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
      // True makes the property grid show a fixed dropdown with no free-text entry.
      return true;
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
      // Each call wraps the shared static array in a new collection.
      return (new StandardValuesCollection(s_vStandardValues));
    }
  }
}
