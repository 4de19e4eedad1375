using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Reflection;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// A TypeConverter to convert between string localized representation of Enums and real Enums objects 
  /// Every Enum used for designer has to inherit from this type converter and implement the initialaziation 
  /// of the string -> Enum and Enum -> string dictionaries
  /// </summary>
  internal class OracleEnumTypeConverter : EnumConverter
  {
    protected Dictionary<string, object> m_vStringToValue = new Dictionary<string, object>();
    protected Dictionary<object, string> m_vValueToString = new Dictionary<object, string>();

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="type">Enum type</param>
    public OracleEnumTypeConverter(Type type)
      : base(type)
    {
      if (type.IsEnum)
      {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
        {
          object value = null;
          try
          {
            //we have to make sure that something is not an alias
            if (field.Name != null)
              value = Enum.Parse(type, field.Name, false);
          }
          catch (ArgumentException)
          { }
          if (value != null && !m_vValueToString.ContainsKey(value))
          {
            OracleDisplayNameAttribute attr = null;
            foreach (Attribute attribute in field.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
            {
              // With several attributes the last one wins.
              attr = attribute as OracleDisplayNameAttribute;
            }
            if (attr != null)
            {
              //localized string exist for this enum
              m_vStringToValue.Add(attr.DisplayName, value);
              m_vValueToString.Add(value, attr.DisplayName);
            }
            else
            {
              // No localized string registered
              m_vStringToValue.Add(field.Name, value);
              m_vValueToString.Add(value, field.Name);
            }

          }
        }
      }
      else
      {
        throw new InvalidCastException();
      }
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      // value must not be null. Ints convert only if some enum member has exactly that number,
      // e.g. 2 maps only if a member equals 2.
      Type vType = value.GetType();
      if (vType == typeof(int))
      {
        int i = (int)value;

        Array vValues = Enum.GetValues(EnumType);
        foreach (object vValue in vValues)
        {
          if (Convert.ToInt32(vValue) == i)
          {
            return vValue; // value is in range, return found enum
          }
        }
        throw new InvalidCastException(string.Format("Value {0} is out of range for the type {1}.", value, EnumType));
      }
      else if (vType == typeof(string))
      {
          // Only exact display names are accepted; an unknown string throws KeyNotFoundException
          // rather than falling back to the base parser.
          return m_vStringToValue[value as string];
      }
      return base.ConvertFrom(context, culture, value);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        // A value with no table entry, such as an unnamed combination of flags, throws
        // KeyNotFoundException.
        return m_vValueToString[value];
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <summary>
    /// Adds int as a source so stored numeric condition values can be turned back into enum
    /// members.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(int))
            return true;
        return base.CanConvertFrom(context, sourceType);
    }
  }
}
