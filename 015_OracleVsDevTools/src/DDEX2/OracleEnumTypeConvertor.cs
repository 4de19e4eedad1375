using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Converts enum values to and from display strings. A field's OracleDisplayNameAttribute text
    /// is used if present, otherwise the field name.
    /// </summary>
    internal class OracleEnumTypeConverter : EnumConverter
    {
        protected Dictionary<string, object> m_vStringToValue = new Dictionary<string, object>();
        protected Dictionary<object, string> m_vValueToString = new Dictionary<object, string>();

        public OracleEnumTypeConverter(Type type) :
            base(type)
        {
            // Only enum types are accepted. Any other type throws InvalidCastException.
            if (type.IsEnum)
            {
                FieldInfo[] vFields = type.GetFields(BindingFlags.Public | BindingFlags.Static);
                foreach (FieldInfo field in vFields)
                {
                    object enumValue = null;
                    try
                    {
                        if (field.Name != null)
                        {
                            // A value that fails to parse is skipped and gets no mapping.
                            enumValue = Enum.Parse(type, field.Name);
                        }
                    }
                    catch (ArgumentException)
                    {
                    }

                    if (enumValue != null && !m_vValueToString.ContainsKey(enumValue))
                    {
                        OracleDisplayNameAttribute vDisplayNameAttribute = null;

                        // If more than one display-name attribute is present, the last one wins.
                        foreach (Attribute attr in field.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
                        {
                            vDisplayNameAttribute = attr as OracleDisplayNameAttribute;
                        }

                        if (vDisplayNameAttribute != null)
                        {
                            // Dictionary.Add throws on duplicates. Two fields with the same
                            // display name make the constructor throw; an alias of a value
                            // already mapped is skipped above.
                            m_vStringToValue.Add(vDisplayNameAttribute.DisplayName, enumValue);
                            m_vValueToString.Add(enumValue, vDisplayNameAttribute.DisplayName);
                        }
                        else
                        {
                            m_vStringToValue.Add(field.Name, enumValue);
                            m_vValueToString.Add(enumValue, field.Name);
                        }
                    }
                }
            }
            else
            {
                throw new System.InvalidCastException();
            }                
        }
        
        /// <summary>
        /// Overridden to convert a value of type string to Enum type specified in constructor.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="culture">Culture.</param>
        /// <param name="value">Value to convert.</param>
        /// <returns>value of Enum type specified in constructor.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value throws here, before any conversion.
            Type type = value.GetType();
            
            if (type == typeof(Int32))
            {
                Int32 enumValueInt = (Int32) value;
                Array enumValues = Enum.GetValues(this.EnumType);
                // Int32 input is matched by numeric value against every declared member. For
                // example, 2 returns the first member whose value is 2, and a value with no member
                // throws.
                for (int i = 0; i < enumValues.Length; i++)
                {
                    if (Convert.ToInt32(enumValues.GetValue(i)) == enumValueInt)
                    {
                        return enumValues.GetValue(i);
                    }
                }

                throw new System.InvalidCastException(String.Format("Value {0} is out of range for the type {1}.", 
                                                                     value, this.EnumType));
            }
            else if (type == typeof(String))
            {
                // The lookup is exact and case-sensitive. An unknown string throws
                // KeyNotFoundException and is not passed on to the base converter.
                return m_vStringToValue[value as String];
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }

        /// <summary>
        /// Overridden to convert a value of Enum type specified in constructor
        /// to type specified in destinationType parameter.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="culture">Culture.</param>
        /// <param name="value">Value to convert.</param>
        /// <param name="destinationType">Type to convertTo.</param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(String))
            {
                // Every value going to string must be a mapped member. A combination of flags or
                // an undeclared value throws KeyNotFoundException.
                return m_vValueToString[value];
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Overridden to allow conversion from Int32 type to Enum type specified in constructor.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="sourceType">Type to convert from.</param>
        /// <returns>true, if conversion is possbile, else false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(Int32))
            {
                return true;
            }
            
            return base.CanConvertFrom(context, sourceType);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class OracleFilterConditionStringRepresentationAttribute : Attribute
    {
        internal OracleFilterConditionStringRepresentationAttribute(string stringRepresentation)
        {
            m_vStringRepresentation = stringRepresentation;
        }

        private string m_vStringRepresentation;
        internal string StringRepresentation
        {
            get
            {
                return m_vStringRepresentation;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class OracleFilterConditionOperatorTypeAttribute : Attribute
    {
        public OracleFilterConditionOperatorTypeAttribute()
        {
        }

        private OracleFilterConditionOperatorType m_vOperatorType;
        public OracleFilterConditionOperatorType Type
        {
            get
            {
                return m_vOperatorType;
            }
            set
            {
                m_vOperatorType = value;
            }
        }
    }
}
