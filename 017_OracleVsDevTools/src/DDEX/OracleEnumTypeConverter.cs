using System;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// It's used to display navitive enumeration types as string (display name) for different property types and allows
	/// to edit enumerated values through properties (UITypeEditor), dictionaries are used for conversion
	/// between enumeration types and string representations
	/// </summary>
	internal class OracleEnumTypeConverter : EnumConverter
	{
		/// <summary>
		/// Builds two maps between each enum member and its display name, falling back to the field
		/// name when the member has no OracleDisplayNameAttribute.
		/// </summary>
		public OracleEnumTypeConverter(Type type) : base(type)
		{
			if(type.IsEnum)
			{
				object val;
				foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public) )
				{
					val = null;
					try
					{
						if (field.Name != null)
						{
							// Parsing by field name gives the boxed enum value, which then serves
							// as the dictionary key.
							val = Enum.Parse(type, field.Name);
						}
					}
					catch(ArgumentException)
					{
					}					
					
					if (val != null && !m_vValueToString.ContainsKey(val))
					{
						OracleDisplayNameAttribute displayName = null;
						// Should several display-name attributes appear, the last one returned
						// wins.
						foreach(Attribute attrib in field.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
						{
							displayName = attrib as OracleDisplayNameAttribute;
						}
						if (displayName != null)
						{
							// Dictionary.Add throws on a duplicate, so two members sharing a
							// display name make the constructor fail; an alias of a value already
							// mapped is skipped above.
							m_vStringToValue.Add(displayName.DisplayName, val);
							m_vValueToString.Add(val, displayName.DisplayName);
						}
						else
						{
							m_vStringToValue.Add(field.Name, val);
							m_vValueToString.Add(val, field.Name);
						}
					}
				}
			}
			else
			{
				// Only enum types are accepted.
				throw new InvalidCastException();
			}
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// A null value throws NullReferenceException here, before any branch runs.
			Type type = value.GetType();
            if (type == typeof(int))
            {
                int code = (int) value;

                // Integer codes are matched by numeric value; for example, 2 maps to the first
                // member whose underlying value equals 2.
                foreach (object val in System.Enum.GetValues(EnumType))
                {
                    if (System.Convert.ToInt32(val) == code)
                    {
                        return val;
                    }
                }

                throw new InvalidCastException(String.Format("Value {0} is out of range for the type {1}.", value, EnumType));
            }
            else if(type == typeof(string))
			{
				// A string must exactly match a display name or a field name; an unknown string
				// throws KeyNotFoundException.
				return m_vStringToValue[value as string];
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string))
			{
				// The value must be a boxed member of EnumType; an unknown value throws
				// KeyNotFoundException.
				return m_vValueToString[value];
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Integer sources are accepted so stored numeric codes can be turned back into enum
			// members.
			if (sourceType == typeof(int))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		protected Dictionary<string, object> m_vStringToValue = new Dictionary<string, object>();
		protected Dictionary<object, string> m_vValueToString = new Dictionary<object, string>();
	}
}
