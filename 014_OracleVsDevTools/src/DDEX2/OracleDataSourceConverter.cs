using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Provides the logic to show a dropdown in which the keys from the discovered
  /// oracle service names dictionary is used to populate the combo for the
  /// datasource property.
  /// </summary>
  internal class OracleDataSourceConverter : StringConverter
  {
    // =========================================================================
    // Fields
    // =========================================================================
    // public constant values
    public const string s_vLocalTNSAlias = "(Local Database)";

    public OracleDataSourceConverter()
    {
    }

    public override object ConvertTo(
      ITypeDescriptorContext context, CultureInfo culture, object value,
      Type destinationType)
    {
      // Values reaching here are expected to be strings. Any other type makes this cast throw.
      string strValue = ((string)value);

      // on empty, substitute the Local Database Alias,
      // so users can see that it is configured
      if ((strValue == null) || (strValue.Length == 0))
      {
        // Returned whatever the destinationType, so an empty or null data source displays as the
        // local alias.
        return s_vLocalTNSAlias;
      }
      return base.ConvertTo(context, culture, value, destinationType);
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
      // False lets users type an alias that is not in the list.
      return false;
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
      bool localDB = false;
      String[] tnsAliases = null;

      try
      {
        // Any failure to read the aliases leaves tnsAliases null, so the dropdown may hold only
        // the local alias or nothing.
        tnsAliases = OracleSVCTNSNames.GetTNSAliasesArray(out localDB);
      }
      catch
      {
        // ignore all exceptions that could happen when trying to retreive the
        // TNS Names.  We should just return an empty list.
      }
      ArrayList arrTNSAliases = new ArrayList();

      // Always add the local database, if it's avaliable
      if (localDB)
      {
        // When available, the local alias is always the first entry.
        arrTNSAliases.Add(s_vLocalTNSAlias);
      }

      if (tnsAliases != null && tnsAliases.Length > 0)
      {
        // Don't allow the TNS Aliases from external processes 
        for (int i = 0; i < tnsAliases.Length; i++)
        {
          // Aliases starting with either prefix, in any letter case, are dropped. For example,
          // extproc_connection_data_1 never appears.
          if (!tnsAliases[i].StartsWith("EXTPROC_CONNECTION_DATA",
            StringComparison.OrdinalIgnoreCase) &&
            !tnsAliases[i].StartsWith("ORACLR_CONNECTION_DATA",
            StringComparison.OrdinalIgnoreCase))
          {
            arrTNSAliases.Add(tnsAliases[i]);
          }
        }
      }

      // Returns an empty collection, never null, when nothing was found.
      return (new StandardValuesCollection(arrTNSAliases));
    }
  }
}
