/*
 * Converts enum values to and from text by per-member display names, and from plain integers. The
 * constructor reads each public static field of the enum and maps it both ways to its
 * OracleDisplayNameAttribute text or, lacking one, its field name. The conversion methods look up
 * those two dictionaries, and other types fall back to EnumConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleEnumTypeConverter : EnumConverter
	{
		protected Dictionary<string, object> m_vStringToValue = new Dictionary<string, object>();
		protected Dictionary<object, string> m_vValueToString = new Dictionary<object, string>();

		public OracleEnumTypeConverter(Type type) : base(type)
		{
			if(type.IsEnum)
			{
				foreach(FieldInfo vFieldInfo in type.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					object vEnumValue = null;
					try
					{
						if(vFieldInfo.Name != null)
							vEnumValue = Enum.Parse(type, vFieldInfo.Name);
					}
					catch(ArgumentException) {}
					if(vEnumValue != null && !m_vValueToString.ContainsKey(vEnumValue))
					{
						OracleDisplayNameAttribute vDisplayNameAttribute = null;
						// If several attributes come back, the last one is used.
						foreach(Attribute vAttribute in vFieldInfo.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
							vDisplayNameAttribute = vAttribute as OracleDisplayNameAttribute;
						if(vDisplayNameAttribute != null)
						{
							// Two members with the same display name make Add throw while the
							// converter is being built; an alias of a value already mapped is skipped.
							m_vStringToValue.Add(vDisplayNameAttribute.DisplayName, vEnumValue);
							m_vValueToString.Add(vEnumValue, vDisplayNameAttribute.DisplayName);
						}
						else
						{
							m_vStringToValue.Add(vFieldInfo.Name, vEnumValue);
							m_vValueToString.Add(vEnumValue, vFieldInfo.Name);
						}
					}
				}
			}
			else throw new InvalidCastException();
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// A null value throws here, because GetType is called on it.
			Type vType = value.GetType();
			if(vType == typeof(int))
			{
				int vIntValue = (int)value;
				Array vValues = Enum.GetValues(EnumType);
				// For example, with members worth 0 and 1, an int 1 returns the member worth 1. An
				// int 5 matches none and throws InvalidCastException.
				foreach(object vEnv in vValues)
					if(Convert.ToInt32(vEnv) == vIntValue)
						return vEnv;
				throw new InvalidCastException(String.Format("Value {0} is out of range for the type {1}.", value, EnumType));
			}
			else if(vType == typeof(string))
				return m_vStringToValue[value as string];
			else 
				return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string))
				return m_vValueToString[value];
			else
				return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Accepting int lets callers pass raw numbers. String support comes from the base
			// converter.
			if(sourceType == typeof(int)) return true;
			return base.CanConvertFrom(context, sourceType);
		}
	
	}
}
