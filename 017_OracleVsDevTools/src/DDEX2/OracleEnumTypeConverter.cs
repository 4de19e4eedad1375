using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;

namespace Oracle.VsDevTools.DDEX2 {
//Class: OracleEnumTypeConverter
//Description: OracleEnumTypeConverter
internal class OracleEnumTypeConverter: EnumConverter 
{
    //dictionary containing the string value of the enum entry
    protected Dictionary<string, object> m_vStringToValue = new Dictionary<string, object>();

    //dictionary containing the enum entries as the corresponding value for the key string
    protected Dictionary<object, string> m_vValueToString = new Dictionary<object, string>();

    //Constructor: OracleEnumTypeConverter
    //Description: OracleEnumTypeConverter default constructor
    public OracleEnumTypeConverter(Type type) 
        : base(type)
    {
        // Only enum types are allowed, since every map below is built from enum fields.
        if(type.IsEnum == false)
            throw new InvalidCastException();

        // Public static fields are exactly the enum members.
        foreach(FieldInfo fi in type.GetFields(BindingFlags.Static | BindingFlags.Public))
        {
            object enumElement = null;
            try
            {
                if(fi.Name != null)
                    enumElement = Enum.Parse(type, fi.Name);
            }
            catch(ArgumentException)
            {
                //do not add the element
            }
            if(enumElement != null && !m_vValueToString.ContainsKey(enumElement))
            {
                OracleDisplayNameAttribute displayName = null;
                // If more than one display name attribute exists, the last one found wins.
                foreach(Attribute attr in fi.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
                {    
                    displayName = attr as OracleDisplayNameAttribute;
                }
                if(displayName != null)
                {
                    // Two members with the same display name make this Add throw and stop the
                    // converter being built; an alias of a value already mapped is skipped above.
                    m_vStringToValue.Add(displayName.DisplayName, enumElement);
                    m_vValueToString.Add(enumElement, displayName.DisplayName);
                }
                else
                {
                    m_vStringToValue.Add(fi.Name, enumElement);
                    m_vValueToString.Add(enumElement, fi.Name);
                }
            }
        }
    }

    //function: ConvertFrom
    //Description: Converts the string representation of an enum member to its equivalent enum value
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        Type t = value.GetType();
        // Integers map to a member by numeric value; for example 2 returns the member whose value
        // is 2, and a value no member has throws.
        if(t == typeof(Int32))
        {
            Int32 intValue = (Int32)value;
            Array arr = Enum.GetValues(EnumType);
            foreach(Object o in arr)
            {
                if(Convert.ToInt32(o) == intValue)
                    return o;
            }
            throw new InvalidCastException(String.Format("Value {0} is out of range for the type {1}.", value, EnumType));
        }
        // An unknown display string throws a key not found error instead of falling back to the
        // base parse.
        if(t == typeof(String))
            return m_vStringToValue[value as String];
        else
            return base.ConvertFrom(context, culture, value);
    }

    //function: ConvertTo
    //Description: Converts the value object from an enum member object to the specified destination type
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        // Values missing from the map, such as flag combinations, throw here.
        if(destinationType == typeof(String))
            return m_vValueToString[value];
        else
            return base.ConvertTo(context, culture, value, destinationType);
    }

    //function: CanConvertFrom
    //Description: Accepts integer sources in addition to the base conversions
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        // Declared so integer inputs reach the numeric branch of ConvertFrom.
        if(sourceType == typeof(Int32))
            return true;
        else
            return base.CanConvertFrom(context, sourceType);
    }

}

}
