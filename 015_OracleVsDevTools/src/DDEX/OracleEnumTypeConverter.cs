using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.VisualStudio.Data;

using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{

  /// <summary>
  /// This class represents a type converter used to convert an enum value into its string
  /// representation.
  /// </summary>
  class OracleEnumTypeConverter : EnumConverter
  {

    /// <summary>
    /// String to value map.
    /// </summary>
    protected Dictionary<string, object> m_vStringToValue = new Dictionary<string, object>();

    /// <summary>
    /// Value to string map.
    /// </summary>
    protected Dictionary<object, string> m_vValueToString = new Dictionary<object, string>();

    /// <summary>
    /// Creates an instance of the OracleEnumTypeConverter.
    /// </summary>
    public OracleEnumTypeConverter(Type type)
      : base(type)
    {
      // A type that is not an enum is rejected with InvalidCastException.
      if (type.IsEnum)
      {
        // Find out attributes.
        foreach (FieldInfo fi in type.GetFields(BindingFlags.Static | BindingFlags.Public))
        {
          object o = null;
          try
          {
            if (fi.Name != null)
            {
              // Parsing the field name yields the boxed enum value for that field.
              o = Enum.Parse(type, fi.Name);
            }
          }
          catch (ArgumentException)
          {
          }
          if (o != null && !m_vValueToString.ContainsKey(o))
          {
            // Find out the constant text.
           OracleDisplayNameAttribute oracleDisplayNameAttribute = null;
            // When a field has several display name attributes, the last one wins.
            foreach (Attribute attr in fi.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
            {
              oracleDisplayNameAttribute = attr as OracleDisplayNameAttribute;
            }
            if (oracleDisplayNameAttribute != null)
            {
              // Two fields with the same display name make Add throw, and the converter is then
              // not built. An alias of a value already mapped is skipped above.
              m_vStringToValue.Add(oracleDisplayNameAttribute.DisplayName, o);
              m_vValueToString.Add(o, oracleDisplayNameAttribute.DisplayName);
            }
            else
            {
              m_vStringToValue.Add(fi.Name, o);
              m_vValueToString.Add(o, fi.Name);
            }
          }
        }
      }
      else
      {
        throw new System.InvalidCastException();
      }
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      Type sourceType = value.GetType();
      // An int is turned into the enum member with that number. A number that matches no member
      // throws rather than producing an undefined value.
      if (sourceType == typeof(int))
      {
        int intVal = (int)value;
        Array arryValues = Enum.GetValues(this.EnumType);
        foreach (object o in arryValues)
        {
          if (Convert.ToInt32(o) == intVal)
          {
            return o;
          }
        }
        throw new InvalidCastException(String.Format("Value {0} is out of range for the type {1}.", value, this.EnumType));
      }
      else if (sourceType == typeof(string))
      {
        // A string must exactly match a display name, or a field name that has no display name, or
        // the lookup throws KeyNotFoundException.
        return m_vStringToValue[value as string];
      }
      else
      {
        return base.ConvertFrom(context, culture, value);
      }
    } // ConvertFrom

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        // Only values that appear in the map turn into strings. Combined flag values or undefined
        // values throw.
        return m_vValueToString[value];
      }
      else
      {
        return base.ConvertTo(context, culture, value, destinationType);
      }
    } // ConverTo

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      // Ints are accepted as input on top of what the base EnumConverter already accepts.
      if (sourceType == typeof(int))
      {
        return true;
      }
      return base.CanConvertFrom(context, sourceType);
    } // CanConvertFrom
  } // OracleEnumTypeConverter Class
} // namespace Oracle.VsDevTools.DDEX
