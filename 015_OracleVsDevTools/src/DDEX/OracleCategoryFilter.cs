/*
 * Turns user-defined filters on database object categories into expression strings and saves or
 * loads them through nested XML-serializable forms. A condition holds a property descriptor, an
 * integer operator code and a value. It picks an operator enum from the property's type and reads
 * the operator text, whether the operator is negative, and display names from attributes on that
 * enum's members. A category filter binds its category to a static property set, keeps an ordered
 * list of conditions, and joins their strings with AND or OR. A schema-level object maps each
 * category type to one filter. Loading runs top-down, and each category filter sets its category
 * before its conditions resolve their property names against that category's set.
 */
namespace Oracle.VsDevTools.DDEX
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Text;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;


    #region OracleCategoryFilterCondition

    /// <summary>
    /// One filter condition, property, operator code and value, rendered as a parenthesized
    /// expression. The rendered text is cached in m_vConditionString, and the Property, Condition
    /// and Value setters clear it.
    /// </summary>
    public class OracleCategoryFilterCondition : ICloneable
    {
        /// <summary>
        /// Flat XML form of a condition: the property by name, the operator as its raw integer, and
        /// the value as text.
        /// </summary>
        [XmlType(TypeName = "OracleCategoryFilterCondition")]
        public class SerializeableRepresentation
        {
            /// <summary>
            /// Resolved again by name against a category's property set in
            /// FromSerializeableRepresentation.
            /// </summary>
            [XmlAttribute(AttributeName = "Property")]
            public string m_vPropertyName = string.Empty;
            [XmlAttribute(AttributeName = "Operator")]
            public Int32 m_vConditionType;
            [XmlElement(ElementName = "Value")]
            public string m_vConditionValue;
        }

        /// <summary>
        /// If a property name contains any of these characters, EscapeSpecialCharacters wraps the
        /// whole name in brackets.
        /// </summary>
        [XmlIgnore]
        public const string c_vSpecialCharacters = "\n\t\r~()#\\/=><+-*%&|^'\"[]";

        /// <summary>
        /// Its PropertyType selects the operator enum and the value formatting. Most members read
        /// it without a null check, so it must be set before any string is built.
        /// </summary>
        protected PropertyDescriptor m_vProperty;

        /// <summary>
        /// Integer code read as a member of the enum returned by GetConditionOperatorType, so its
        /// meaning changes with the property's type.
        /// </summary>
        protected Int32 m_vCondition;

        /// <summary>
        /// Boxed value compared against; its runtime type must match the property type for the
        /// casts in the formatting methods.
        /// </summary>
        protected object m_vValue;

        /// <summary>
        /// Lazily built result of BuildConditionString; null means it must be rebuilt on the next
        /// read of ConditionString.
        /// </summary>
        protected string m_vConditionString;

        #region Constructors

        /// <summary>
        /// Leaves the property null, so the caller must set Property or call
        /// FromSerializeableRepresentation before building any string.
        /// </summary>
        public OracleCategoryFilterCondition()
            : this(null, default(int), null)
        {
        }

        public OracleCategoryFilterCondition(PropertyDescriptor property, Int32 condition, object value)
        {
            m_vProperty = property;
            m_vCondition = condition;
            m_vValue = value;
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyDescriptor Property
        {
            get
            {
                return m_vProperty;
            }

            // Compares descriptors by reference; a different descriptor clears the cached
            // condition string.
            set
            {
                if (m_vProperty != value)
                {
                    m_vProperty = value;
                    m_vConditionString = null;
                }
            }
        }

        /// <summary>
        /// Property name as shown in the grid: the descriptor's display name, or an empty string
        /// when no property is set.
        /// </summary>
        public string PropertyGridDisplayString
        {
            get
            {
                if (m_vProperty == null)
                {
                    return String.Empty;
                }

                return m_vProperty.DisplayName;
            }

            // Assigned values are discarded.
            set
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Int32 Condition
        {
            get
            {
                return m_vCondition;
            }

            set
            {
                if (m_vCondition != value)
                {
                    m_vCondition = value;
                    m_vConditionString = null;
                }
            }
        }

        /// <summary>
        /// Operator name for the grid, taken from the display-name attribute on the operator enum
        /// member.
        /// </summary>
        public string ConditionGridDisplayString
        {
            get
            {
                return GetConditionOperatorTypeAsDisplayString();
            }

            // Assigned values are discarded.
            set
            {
            }
        }

        /// <summary>
        /// Virtual, so derived conditions can change how the value is stored or returned.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object Value
        {
            get
            {
                return m_vValue;
            }

            // The != here compares object references, so two separately boxed copies of the same
            // number count as different and only cause an extra rebuild of the cached string.
            set
            {
                if (m_vValue != value)
                {
                    m_vValue = value;
                    m_vConditionString = null;
                }
            }
        }

        /// <summary>
        /// Value text for the grid, built by GetConditionValueAsDisplayString.
        /// </summary>
        public string ValueGridDisplayString
        {
            get
            {
                return GetConditionValueAsDisplayString();
            }

            // Assigned values are discarded.
            set
            {
            }
        }

        /// <summary>
        /// Tab-separated property name, raw operator code and value text; both the property and the
        /// value must be non-null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayString
        {
            get
            {
                return m_vProperty.Name + '\t' + m_vCondition + '\t' + m_vValue.ToString();
            }
        }

        /// <summary>
        /// Built on first read and reused until one of the three setters clears the cache.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ConditionString
        {
            get
            {
                if (m_vConditionString == null)
                {
                    m_vConditionString = BuildConditionString();
                }

                return m_vConditionString;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Produces "(name op value)". For a string property Name with StartsWith and value EMP,
        /// the result is "(Name &lt;op text&gt; 'EMP*')". A negative operator widens it to "((Name
        /// IS NULL) OR (Name &lt;op text&gt; 'EMP*'))".
        /// </summary>
        public string BuildConditionString()
        {
            string lvPropertyInteralName;
            bool lvIsNegativeCondition = IsConditionOperatorTypeNegative();
            StringBuilder lvResult = new StringBuilder(64);
            OracleFilterPropertyInternalNameAttribute lvInternalNameAttribute = null;

            lvResult.Append('(');

            // Stops at the first internal-name attribute. If none matches, the variable ends as
            // null, because the last "as" cast failed.
            foreach (Attribute lvAttr in m_vProperty.Attributes)
            {
                lvInternalNameAttribute = lvAttr as OracleFilterPropertyInternalNameAttribute;
                if (lvInternalNameAttribute != null)
                {
                    break;
                }
            }

            // The internal name, when present, takes the place of the descriptor's Name in the
            // expression.
            if (lvInternalNameAttribute != null)
            {
                lvPropertyInteralName = lvInternalNameAttribute.InternalName;
            }
            else
            {
                lvPropertyInteralName = m_vProperty.Name;
            }

            // For example, "A-B" becomes "[A-B]" and "x]y" becomes "[x\]y]"; plain names stay as
            // they are.
            lvPropertyInteralName = EscapeSpecialCharacters(lvPropertyInteralName);

            // Negative operators also match rows where the property is null, so the comparison is
            // ORed with an IS NULL test and wrapped in its own parentheses.
            if (lvIsNegativeCondition)
            {
                lvResult.Append('(');
                lvResult.Append(lvPropertyInteralName);
                lvResult.Append(" IS NULL) OR (");
            }

            lvResult.Append(lvPropertyInteralName);
            lvResult.Append(' ');
            lvResult.Append(GetConditionOperatorTypeAsString());
            lvResult.Append(' ');
            lvResult.Append(GetConditionValueAsString());

            if (lvIsNegativeCondition)
            {
                // Closes the inner group opened for the negative form; the next line closes the
                // outer one.
                lvResult.Append(')');
            }

            lvResult.Append(')');

            return lvResult.ToString();
        }

        /// <summary>
        /// Turns the integer code into an enum member through the enum's type converter, then finds
        /// the member's field by name. Returns the text of its string-representation attribute, or
        /// the member name if it has none. Returns empty when the converter does not accept Int32.
        /// </summary>
        public string GetConditionOperatorTypeAsString()
        {
            Type lvConditionOperatorType = GetConditionOperatorType();
            if (lvConditionOperatorType != null)
            {
                TypeConverter lvConverter = TypeDescriptor.GetConverter(lvConditionOperatorType);

                if (lvConverter.CanConvertFrom(typeof(Int32)))
                {
                    object lvEnumElement = lvConverter.ConvertFrom(m_vCondition);
                    FieldInfo lvEnumElementField = lvConditionOperatorType.GetField(lvEnumElement.ToString());

                    OracleFilterConditionStringRepresentationAttribute lvConditionStringRepresentationAttribute = null;
                    // Keeps the last matching attribute when several are present.
                    foreach (Attribute lvAttr in lvEnumElementField.GetCustomAttributes(typeof(OracleFilterConditionStringRepresentationAttribute), false))
                    {
                        lvConditionStringRepresentationAttribute = lvAttr as OracleFilterConditionStringRepresentationAttribute;
                    }

                    if (lvConditionStringRepresentationAttribute != null)
                    {
                        return lvConditionStringRepresentationAttribute.StringRepresentation;
                    }
                    else
                    {
                        return lvEnumElement.ToString();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// True only when the operator's enum member carries an operator-type attribute equal to
        /// Negative. A missing attribute or a converter that rejects Int32 gives false.
        /// </summary>
        public bool IsConditionOperatorTypeNegative()
        {
            Type lvConditionOperatorType = GetConditionOperatorType();
            if (lvConditionOperatorType != null)
            {
                TypeConverter lvConverter = TypeDescriptor.GetConverter(lvConditionOperatorType);

                if (lvConverter.CanConvertFrom(typeof(Int32)))
                {
                    object lvEnumElement = lvConverter.ConvertFrom(m_vCondition);
                    FieldInfo lvEnumElementField = lvConditionOperatorType.GetField(lvEnumElement.ToString());

                    OracleFilterConditionOperatorTypeAttribute lvConditionOperatorTypeAttribute = null;
                    foreach (Attribute lvAttr in lvEnumElementField.GetCustomAttributes(typeof(OracleFilterConditionOperatorTypeAttribute), false))
                    {
                        lvConditionOperatorTypeAttribute = lvAttr as OracleFilterConditionOperatorTypeAttribute;
                    }

                    if (lvConditionOperatorTypeAttribute != null)
                    {
                        return lvConditionOperatorTypeAttribute.Type == OracleFilterConditionOperatorType.Negative;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same lookup as GetConditionOperatorTypeAsString, but reads the display-name attribute
        /// and falls back to the member name.
        /// </summary>
        public string GetConditionOperatorTypeAsDisplayString()
        {
            Type lvConditionOperatorType = GetConditionOperatorType();
            if (lvConditionOperatorType != null)
            {
                TypeConverter lvConverter = TypeDescriptor.GetConverter(lvConditionOperatorType);

                if (lvConverter.CanConvertFrom(typeof(Int32)))
                {
                    object lvEnumElement = lvConverter.ConvertFrom(m_vCondition);
                    FieldInfo lvEnumElementField = lvConditionOperatorType.GetField(lvEnumElement.ToString());

                    OracleDisplayNameAttribute lvConditionStringDisplayAttribute = null;
                    foreach (Attribute lvAttr in lvEnumElementField.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
                    {
                        lvConditionStringDisplayAttribute = lvAttr as OracleDisplayNameAttribute;
                    }

                    if (lvConditionStringDisplayAttribute != null)
                    {
                        return lvConditionStringDisplayAttribute.DisplayName;
                    }
                    else
                    {
                        return lvEnumElement.ToString();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Formats the value as an expression literal according to the property type. Enums become
        /// the quoted string representation, DateTime becomes #...# in invariant "G" format,
        /// decimal goes inside a Convert call, and string arrays become a comma list. Any other
        /// type, bool and numbers included, uses ToString.
        /// </summary>
        public string GetConditionValueAsString()
        {
            object lvValue;
            Type lvPropertyType = m_vProperty.PropertyType;

            if (lvPropertyType.IsEnum)
            {
                return String.Format(CultureInfo.InvariantCulture, "'{0}'", GetEnumValueAsString(m_vValue));
            }
            else if (lvPropertyType == typeof(DateTime))
            {
                return String.Format(CultureInfo.InvariantCulture,
                                     "#{0}#",
                                     ((DateTime)m_vValue).ToString("G", CultureInfo.InvariantCulture));
            }
            else if (lvPropertyType == typeof(string))
            {
                //
                // We need to handle special operators differently
                //
                Type lvConditionOperatorType = typeof(OracleCategoryFilterConditionStringOperators);
                TypeConverter lvConverter = TypeDescriptor.GetConverter(lvConditionOperatorType);

                if (lvConverter.CanConvertFrom(typeof(Int32)))
                {
                    lvValue = lvConverter.ConvertFrom(m_vCondition);
                    // Wildcard operators escape * % [ ] and then double single quotes. For
                    // example, Contains with a*b gives '*a[*]b*', and with O'Neil gives
                    // '*O''Neil*'.
                    switch ((OracleCategoryFilterConditionStringOperators)lvValue)
                    {
                        case OracleCategoryFilterConditionStringOperators.Contains:
                        case OracleCategoryFilterConditionStringOperators.DoesntContain:

                            return String.Format(CultureInfo.InvariantCulture,
                                                 "'*{0}*'",
                                                 EscapeSpecialStringLiteralCharacters(EscapeSpecialStringCharacters(m_vValue as string)));

                        case OracleCategoryFilterConditionStringOperators.EndsWith:

                            return String.Format(CultureInfo.InvariantCulture,
                                                 "'*{0}'",
                                                 EscapeSpecialStringLiteralCharacters(EscapeSpecialStringCharacters(m_vValue as string)));

                        case OracleCategoryFilterConditionStringOperators.StartsWith:

                            return String.Format(CultureInfo.InvariantCulture,
                                                 "'{0}*'",
                                                 EscapeSpecialStringLiteralCharacters(EscapeSpecialStringCharacters(m_vValue as string)));

                        // Other string operators only double single quotes, so any * or % in the
                        // value is left as typed.
                        default:

                            return String.Format(CultureInfo.InvariantCulture,
                                                 "'{0}'",
                                                 EscapeSpecialStringLiteralCharacters(m_vValue as string));
                    }
                }

                // Reached only when the string operator converter does not accept Int32.
                return string.Empty;
            }
            else if (lvPropertyType == typeof(decimal))
            {
                return String.Format(CultureInfo.InvariantCulture,
                                     "Convert('{0}','System.Decimal')",
                                     m_vValue.ToString());
            }
            else if (lvPropertyType == typeof(string[]))
            {
                StringBuilder lvResult = new StringBuilder(256);

                // Casting null to string[] succeeds, so the null check below is still reached. A
                // null array yields an empty string.
                string[] lvValueCollection = (string[])m_vValue;

                if (m_vValue != null)
                {
                    foreach (string lvValueString in lvValueCollection)
                    {
                        // Items are joined without quotes or escaping; {"A","B"} becomes "A,B".
                        lvResult.Append(lvValueString);
                        lvResult.Append(',');
                    }

                    // Delete last ','
                    if (lvResult.Length != 0)
                    {
                        // Drops the trailing comma; an empty array leaves the builder empty, so
                        // nothing is removed.
                        --lvResult.Length;
                    }
                }

                return lvResult.ToString();
            }

            return m_vValue.ToString();
        }

        /// <summary>
        /// Grid text for the value. Unlike GetConditionValueAsString, DateTime uses the current
        /// culture and strings are not quoted or escaped.
        /// </summary>
        public string GetConditionValueAsDisplayString()
        {
            object lvValue = Value;
            Type lvPropertyType = m_vProperty.PropertyType;

            // The enum and DateTime branches come before the null check, so they need a non-null
            // value.
            if (lvPropertyType.IsEnum)
            {
                return GetEnumValueAsDisplayString(lvValue);
            }
            else if (lvPropertyType == typeof(DateTime))
            {
                return ((DateTime)lvValue).ToString("G");
            }
            else if (lvPropertyType == typeof(string[]))
            {
                StringBuilder lvResult = new StringBuilder(256);

                string[] lvValueCollection = (string[])lvValue;

                if (lvValue != null)
                {
                    foreach (string lvValueString in lvValueCollection)
                    {
                        lvResult.Append(lvValueString);
                        lvResult.Append(',');
                    }

                    // Delete last ','
                    if (lvResult.Length != 0)
                    {
                        --lvResult.Length;
                    }
                }

                return lvResult.ToString();
            }
            else if (lvValue == null)
            {
                // Null values of other types show as an empty string.
                return string.Empty;
            }

            return lvValue.ToString();
        }

        /// <summary>
        /// Returns the enum member's string-representation text, or ToString() for non-enum values
        /// and members without the attribute. The value must be non-null.
        /// </summary>
        public static string GetEnumValueAsString(object value)
        {
            Type lvEnumType = value.GetType();

            if (lvEnumType.IsEnum)
            {
                // Looks up the field by the member name; keeps the last matching attribute found.
                FieldInfo lvEnumElement = lvEnumType.GetField(value.ToString());

                OracleFilterConditionStringRepresentationAttribute lvConditionStringRepresentationAttribute = null;
                foreach (Attribute lvAttr in lvEnumElement.GetCustomAttributes(typeof(OracleFilterConditionStringRepresentationAttribute), false))
                {
                    lvConditionStringRepresentationAttribute = lvAttr as OracleFilterConditionStringRepresentationAttribute;
                }

                if (lvConditionStringRepresentationAttribute != null)
                {
                    return lvConditionStringRepresentationAttribute.StringRepresentation;
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Like GetEnumValueAsString, but reads the display-name attribute for the grid.
        /// </summary>
        public static string GetEnumValueAsDisplayString(object value)
        {
            Type lvEnumType = value.GetType();

            if (lvEnumType.IsEnum)
            {
                FieldInfo lvEnumElement = lvEnumType.GetField(value.ToString());

                OracleDisplayNameAttribute lvConditionStringDisplayAttribute = null;
                foreach (Attribute lvAttr in lvEnumElement.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
                {
                    lvConditionStringDisplayAttribute = lvAttr as OracleDisplayNameAttribute;
                }

                if (lvConditionStringDisplayAttribute != null)
                {
                    return lvConditionStringDisplayAttribute.DisplayName;
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Maps the property type to its operator enum: enum, bool, DateTime and string each have
        /// their own, and every other type, decimal and string[] included, falls to the numeral
        /// operators. This implementation never returns null.
        /// </summary>
        public virtual Type GetConditionOperatorType()
        {
            Type lvResult = null;
            Type lvPropertyType = m_vProperty.PropertyType;

            if (lvPropertyType.IsEnum)
            {
                lvResult = typeof(OracleCategoryFilterConditionEnumOperators);
            }
            else if (lvPropertyType == typeof(bool))
            {
                lvResult = typeof(OracleCategoryFilterConditionBooleanOperators);
            }
            else if (lvPropertyType == typeof(DateTime))
            {
                lvResult = typeof(OracleCategoryFilterConditionDateOperators);
            }
            else if (lvPropertyType == typeof(string))
            {
                lvResult = typeof(OracleCategoryFilterConditionStringOperators);
            }
            else
            {
                lvResult = typeof(OracleCategoryFilterConditionNumeralOperators);
            }

            return lvResult;
        }

        /// <summary>
        /// Copies the name, putting a backslash before each ]. If any character is in
        /// c_vSpecialCharacters, the result is wrapped in brackets. A name with no special
        /// characters comes back unchanged.
        /// </summary>
        protected String EscapeSpecialCharacters(String value)
        {
            bool lvHaveSpecialCharactes = false;
            StringBuilder lvResult = new StringBuilder(64);
            char lvCurrentCharacter;

            foreach (char lvCurCh in value)
            {
                lvCurrentCharacter = lvCurCh;

                if (c_vSpecialCharacters.IndexOf(lvCurrentCharacter) >= 0)
                {
                    lvHaveSpecialCharactes = true;
                }

                // ] is escaped even though it would not trigger bracketing alone; it is in
                // c_vSpecialCharacters, so the wrap always follows.
                if (lvCurrentCharacter == ']')
                {
                    lvResult.Append('\\');
                }

                lvResult.Append(lvCurrentCharacter);
            }

            if (lvHaveSpecialCharactes)
            {
                lvResult.Insert(0, '[');
                lvResult.Append(']');
            }

            return lvResult.ToString();
        }

        /// <summary>
        /// Puts each wildcard or bracket character in its own brackets so it matches literally;
        /// "50%" becomes "50[%]". The value must be non-null.
        /// </summary>
        protected String EscapeSpecialStringCharacters(String value)
        {
            StringBuilder lvResult = new StringBuilder(64);
            char lvCurrentCharacter;

            foreach (char lvCurCh in value)
            {
                lvCurrentCharacter = lvCurCh;

                if (lvCurrentCharacter == '*' ||
                    lvCurrentCharacter == '%' ||
                    lvCurrentCharacter == ']' ||
                    lvCurrentCharacter == '[')
                {
                    lvResult.Append('[');
                    lvResult.Append(lvCurrentCharacter);
                    lvResult.Append(']');
                }
                else
                {
                    lvResult.Append(lvCurrentCharacter);
                }
            }

            return lvResult.ToString();
        }

        /// <summary>
        /// Doubles every single quote so the text fits inside a quoted literal; "O'Neil" becomes
        /// "O''Neil".
        /// </summary>
        protected String EscapeSpecialStringLiteralCharacters(String value)
        {
            StringBuilder lvResult = new StringBuilder(64);
            char lvCurrentCharacter;

            foreach (char lvCurCh in value)
            {
                lvCurrentCharacter = lvCurCh;

                if (lvCurrentCharacter == '\'')
                {
                    lvResult.Append('\'');
                    lvResult.Append(lvCurrentCharacter);
                }
                else
                {
                    lvResult.Append(lvCurrentCharacter);
                }
            }

            return lvResult.ToString();
        }

        #region Serialization

        /// <summary>
        /// Saves the property name, raw operator code and value text. DateTime uses current-culture
        /// "G" text. Other types use the type converter's string form when it has one, and ToString
        /// otherwise.
        /// </summary>
        public SerializeableRepresentation ToSerializeableRepresentation()
        {
            SerializeableRepresentation lvResult = new SerializeableRepresentation();

            lvResult.m_vConditionType = m_vCondition;
            lvResult.m_vPropertyName = m_vProperty.Name;

            if (m_vProperty.PropertyType == typeof(DateTime))
            {
                lvResult.m_vConditionValue = ((DateTime)m_vValue).ToString("G");
            }
            else
            {
                TypeConverter lvConverter = TypeDescriptor.GetConverter(m_vProperty.PropertyType);

                if ((lvConverter != null) && (lvConverter.CanConvertTo(typeof(string))))
                {
                    lvResult.m_vConditionValue = lvConverter.ConvertToString(m_vValue);
                }
                else
                {
                    lvResult.m_vConditionValue = m_vValue.ToString();
                }
            }

            return lvResult;
        }

        /// <summary>
        /// Restores a condition, resolving the property name against fp's property set. Fields are
        /// assigned directly, so the cached condition string is not cleared. The method is used on
        /// freshly built instances, whose cache is still null.
        /// </summary>
        public void FromSerializeableRepresentation(SerializeableRepresentation sr, OracleCategoryFilterProperties fp)
        {
            m_vCondition = sr.m_vConditionType;
            m_vProperty = fp.CategoryFilterProperties[sr.m_vPropertyName];

            Type lvObjectType = m_vProperty.PropertyType;
            TypeConverter lvConverter = TypeDescriptor.GetConverter(lvObjectType);

            // The type converter is tried first. The explicit Convert branches run only for types
            // whose converter cannot parse strings, and any other type leaves m_vValue unchanged.
            if ((lvConverter != null) && (lvConverter.CanConvertFrom(typeof(string))))
            {
                m_vValue = lvConverter.ConvertFromString(sr.m_vConditionValue);
            }
            else if (lvObjectType == typeof(string))
            {
                m_vValue = sr.m_vConditionValue;
            }
            else if (lvObjectType == typeof(bool))
            {
                m_vValue = Convert.ToBoolean(sr.m_vConditionValue);
            }
            else if (lvObjectType == typeof(DateTime))
            {
                m_vValue = Convert.ToDateTime(sr.m_vConditionValue);
            }
            else if (lvObjectType == typeof(Int32))
            {
                m_vValue = Convert.ToInt32(sr.m_vConditionValue);
            }
            else if (lvObjectType == typeof(UInt32))
            {
                m_vValue = Convert.ToUInt32(sr.m_vConditionValue);
            }
        }

        #endregion

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Shallow: the copy shares the same property descriptor and value object, and it starts
        /// with an empty cache.
        /// </summary>
        public object Clone()
        {
            return new OracleCategoryFilterCondition(m_vProperty, m_vCondition, m_vValue);
        }

        #endregion
    }

    #endregion

    #region OracleCategoryFilter

    /// <summary>
    /// All conditions for one object category, combined with AND or OR. The category type chooses
    /// which shared property set the conditions' descriptors come from.
    /// </summary>
    public class OracleCategoryFilter : ICloneable
    {
        /// <summary>
        /// XML form of a filter; m_vConditions stays null when there are no conditions.
        /// </summary>
        [XmlType(TypeName = "OracleCategoryFilter")]
        public class SerializeableRepresentation
        {
            [XmlElement(ElementName = "Condition")]
            public OracleCategoryFilterCondition.SerializeableRepresentation[] m_vConditions;
            [XmlElement(ElementName = "CombineMode")]
            public OracleCategoryFilterConditionsMatchMode m_vCombineConditionsMode;
            [XmlElement(ElementName = "Disabled")]
            public bool m_vDisabled;
            [XmlAttribute(AttributeName = "Category")]
            public OracleFilterCategoryType m_vCategoryType = OracleFilterCategoryType.Undefined;
        }

        /// <summary>
        /// Created lazily by FilterConditionsCollection or AddCondition. Every element must be an
        /// OracleCategoryFilterCondition, since FilterString and serialization cast each one.
        /// </summary>
        protected ArrayList m_vFilterConditionsCollection;

        protected bool m_vDisabled;

        protected OracleCategoryFilterConditionsMatchMode m_vCombineConditionsMode;

        /// <summary>
        /// Reset to null at the start of every FilterString read, so it never survives between
        /// reads.
        /// </summary>
        protected string m_vFilterString;

        /// <summary>
        /// Static property set for the current category, assigned by the CategoryType setter.
        /// FromSerializeableRepresentation passes it to each condition to resolve property names.
        /// </summary>
        [XmlIgnore]
        public OracleCategoryFilterProperties m_vCategoryFilterProperties;

        #region Constructors

        /// <summary>
        /// Undefined already equals the field's initial value, so the setter sees no change and the
        /// property set stays null.
        /// </summary>
        public OracleCategoryFilter()
            : this(OracleFilterCategoryType.Undefined)
        {
        }

        protected OracleFilterCategoryType m_vCategoryType = OracleFilterCategoryType.Undefined;

        public OracleCategoryFilter(OracleFilterCategoryType categoryType)
        {
            CategoryType = categoryType;
        }

        #endregion

        #region Properties

        public OracleFilterCategoryType CategoryType
        {
            get
            {
                return m_vCategoryType;
            }

            // On a real change, selects the category's static property set. The switch has no
            // default, so a category without a case keeps the previous set.
            set
            {
                if (m_vCategoryType != value)
                {
                    m_vCategoryType = value;

                    switch (m_vCategoryType)
                    {
                        case OracleFilterCategoryType.Connection:

                            m_vCategoryFilterProperties = OracleConnectionDataProperties.s_vConnectionFilterProperties;
                            break;

                        case OracleFilterCategoryType.Assemblies:

                            m_vCategoryFilterProperties = OracleAssembliesFilterProperties.s_vAssembliesFilterProperties;
                            break;

                        case OracleFilterCategoryType.Tables:

                            m_vCategoryFilterProperties = OracleTablesFilterProperties.s_vTablesFilterProperties;
                            break;

                        case OracleFilterCategoryType.Views:

                            m_vCategoryFilterProperties = OracleViewsFilterProperties.s_vViewsFilterProperties;
                            break;

                        case OracleFilterCategoryType.Procedures:

                            m_vCategoryFilterProperties = OracleProceduresFilterProperties.s_vProceduresFilterProperties;
                            break;

                        case OracleFilterCategoryType.Functions:

                            m_vCategoryFilterProperties = OracleFunctionsFilterProperties.s_vFunctionsFilterProperties;
                            break;

                        case OracleFilterCategoryType.Packages:

                            m_vCategoryFilterProperties = OraclePackagesFilterProperties.s_vPackagesFilterProperties;
                            break;

                        case OracleFilterCategoryType.Synonyms:

                            m_vCategoryFilterProperties = OracleSynonymsFilterProperties.s_vSynonymsFilterProperties;
                            break;

                        case OracleFilterCategoryType.Sequences:

                            m_vCategoryFilterProperties = OracleSequencesFilterProperties.s_vSequencesFilterProperties;
                            break;

                        case OracleFilterCategoryType.UDTs:

                            m_vCategoryFilterProperties = OracleUDTsFilterProperties.s_vUDTsFilterProperties;
                            break;

                        case OracleFilterCategoryType.JavaClasses:

                            m_vCategoryFilterProperties = OracleJavaClassesFilterProperties.s_vJavaClassesFilterProperties;
                            break;

                        case OracleFilterCategoryType.XMLSchemas:

                            m_vCategoryFilterProperties = OracleXMLSchemasFilterProperties.s_vXMLSchemasFilterProperties;
                            break;

                        case OracleFilterCategoryType.Users:

                            m_vCategoryFilterProperties = OracleUsersFilterProperties.s_vUsersFilterProperties;
                            break;

                        case OracleFilterCategoryType.Roles:

                            m_vCategoryFilterProperties = OracleRolesFilterProperties.s_vRolesFilterProperties;
                            break;

                        case OracleFilterCategoryType.Queues:

                            m_vCategoryFilterProperties = OracleQueuesFilterProperties.s_vQueuesFilterProperties;
                            break;

                        case OracleFilterCategoryType.QueueTables:

                            m_vCategoryFilterProperties = OracleQueueTablesFilterProperties.s_vQueueTablesFilterProperties;
                            break;

                        case OracleFilterCategoryType.ADDMTasks:

                            m_vCategoryFilterProperties = OracleADDMTasksFilterProperties.s_vADDMTasksFilterProperties;
                            break;

                        case OracleFilterCategoryType.AWRSnapshots:

                            m_vCategoryFilterProperties = OracleAWRSnapshotsFilterProperties.s_vAWRSnapshotsFilterProperties;
                            break;
                    }

                    // Existing conditions use descriptors from the old category's set, so the list
                    // is emptied whenever the category changes.
                    if (m_vFilterConditionsCollection != null)
                    {
                        m_vFilterConditionsCollection.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the list on first access, so callers may add conditions straight into it.
        /// </summary>
        public ArrayList FilterConditionsCollection
        {
            get
            {
                if (m_vFilterConditionsCollection == null)
                {
                    m_vFilterConditionsCollection = new ArrayList();
                }

                return m_vFilterConditionsCollection;
            }
        }

        /// <summary>
        /// Stored and serialized only; nothing shown here reads it to skip the filter.
        /// </summary>
        public bool Disabled
        {
            get
            {
                return m_vDisabled;
            }

            set
            {
                m_vDisabled = value;
            }
        }

        public OracleCategoryFilterConditionsMatchMode CombineConditionsMode
        {
            get
            {
                return m_vCombineConditionsMode;
            }

            set
            {
                m_vCombineConditionsMode = value;
            }
        }

        /// <summary>
        /// Joins each condition's string in list order. Conditions A and B give "A AND B" in All
        /// mode and "A OR B" otherwise. No conditions give an empty string.
        /// </summary>
        public string FilterString
        {
            get
            {
                // The string is rebuilt on every read so that it reflects the current conditions,
                // category and combine mode.
                m_vFilterString = null;
                if (m_vFilterString == null)
                {
                    int lvCount = 0;
                    string lvCombineWithStringExpression =
                        (m_vCombineConditionsMode == OracleCategoryFilterConditionsMatchMode.All) ?
                        " AND " : " OR ";
                    StringBuilder lvFilterString = new StringBuilder(128);

                    if (m_vFilterConditionsCollection != null)
                    {
                        foreach (OracleCategoryFilterCondition lvCondition in m_vFilterConditionsCollection)
                        {
                            // lvCount only goes from 0 to 1, acting as a first-item flag so the
                            // separator goes between items and never before the first.
                            if (lvCount != 0)
                            {
                                lvFilterString.Append(lvCombineWithStringExpression);
                            }
                            else
                            {
                                lvCount++;
                            }

                            lvFilterString.Append(lvCondition.ConditionString);

                            m_vFilterString = lvFilterString.ToString();
                        }
                    }
                }

                return (m_vFilterString != null) ? m_vFilterString : string.Empty;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends without checks and always returns true.
        /// </summary>
        public bool AddCondition(OracleCategoryFilterCondition condition)
        {
            if (m_vFilterConditionsCollection == null)
            {
                m_vFilterConditionsCollection = new ArrayList(1);
            }

            m_vFilterConditionsCollection.Add(condition);

            return true;
        }

        /// <summary>
        /// Returns false when there is no list or the index is out of range, and removes nothing.
        /// </summary>
        public bool RemoveCondition(int index)
        {
            if (m_vFilterConditionsCollection == null
                || index < 0
                || index >= m_vFilterConditionsCollection.Count)
            {
                return false;
            }

            m_vFilterConditionsCollection.RemoveAt(index);

            return true;
        }

        #region Serialization

        /// <summary>
        /// Copies category, mode and disabled flag, then converts each condition in list order into
        /// the array.
        /// </summary>
        public SerializeableRepresentation ToSerializeableRepresentation()
        {
            SerializeableRepresentation lvResult = new SerializeableRepresentation();

            lvResult.m_vCategoryType = m_vCategoryType;
            lvResult.m_vCombineConditionsMode = m_vCombineConditionsMode;
            lvResult.m_vDisabled = m_vDisabled;

            // An empty or missing list leaves m_vConditions null instead of an empty array.
            int lvCount = (m_vFilterConditionsCollection == null) ? 0 : m_vFilterConditionsCollection.Count;

            if (lvCount != 0)
            {
                lvResult.m_vConditions = new OracleCategoryFilterCondition.SerializeableRepresentation[lvCount];
                int lvIdx = 0;

                if (m_vFilterConditionsCollection != null)
                {
                    foreach (object lvSourceCondition in m_vFilterConditionsCollection)
                    {
                        lvResult.m_vConditions[lvIdx] = (lvSourceCondition as OracleCategoryFilterCondition).ToSerializeableRepresentation();

                        ++lvIdx;
                    }
                }
            }

            return lvResult;
        }

        /// <summary>
        /// Order matters: CategoryType is set before any condition loads, so names resolve against
        /// the right property set. If the category is unchanged, existing conditions are kept and
        /// the loaded ones are appended.
        /// </summary>
        public void FromSerializeableRepresentation(SerializeableRepresentation sr)
        {
            m_vDisabled = sr.m_vDisabled;
            m_vCombineConditionsMode = sr.m_vCombineConditionsMode;
            CategoryType = sr.m_vCategoryType;

            if (sr.m_vConditions != null)
            {
                foreach (OracleCategoryFilterCondition.SerializeableRepresentation lvConditionSr in sr.m_vConditions)
                {
                    // Each condition starts from the default constructor and gets its property
                    // only from the saved name.
                    OracleCategoryFilterCondition lvCondition = new OracleCategoryFilterCondition();

                    lvCondition.FromSerializeableRepresentation(lvConditionSr, m_vCategoryFilterProperties);

                    AddCondition(lvCondition);
                }
            }
        }

        #endregion

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copies category, mode and flag, then clones each condition. The clones still share
        /// descriptors and value objects with the originals.
        /// </summary>
        public object Clone()
        {
            // The constructor's CategoryType assignment selects the same property set as the
            // source.
            OracleCategoryFilter lvResult = new OracleCategoryFilter(this.m_vCategoryType);

            lvResult.m_vDisabled = m_vDisabled;
            lvResult.m_vCombineConditionsMode = m_vCombineConditionsMode;

            if (m_vFilterConditionsCollection != null)
            {
                lvResult.m_vFilterConditionsCollection = new ArrayList(m_vFilterConditionsCollection.Count);

                foreach (object lvCondition in m_vFilterConditionsCollection)
                {
                    lvResult.m_vFilterConditionsCollection.Add(((ICloneable)lvCondition).Clone());
                }
            }

            return lvResult;
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// Specifies what properties of oracle database objects are filtered
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OracleFilterPropertyAttribute : Attribute
    {
        #region ctors

        public OracleFilterPropertyAttribute()
        {
        }

        #endregion

        #region Context

        /// <summary>
        /// Bit flags for where a property applies; All sets every bit, so it overlaps any context.
        /// </summary>
        [Flags]
        internal enum PropertyContext : uint
        {
            ObjectsView = 0x00000001,

            SchemasView = 0x00000002,

            All = 0xFFFFFFFF,
        }

        /// <summary>
        /// Raw bit mask of PropertyContext values, kept as uint so it can be set in attribute
        /// syntax.
        /// </summary>
        public uint Context
        {
            get
            {
                return m_vContext;
            }

            set
            {
                m_vContext = value;
            }
        }

        /// <summary>
        /// Defaults to every context, so an attribute with no Context set matches any other.
        /// </summary>
        private uint m_vContext = (UInt32)PropertyContext.All;

        #endregion

        #region Match

        /// <summary>
        /// Matches on the same instance or when the two context masks share a bit. ObjectsView (1)
        /// against All matches, while ObjectsView against SchemasView (2) does not, since 1 &amp; 2
        /// is 0. A mask of 0 never matches another instance.
        /// </summary>
        public override bool Match(object obj)
        {
            OracleFilterPropertyAttribute lvOracleFilterAttribute = obj as OracleFilterPropertyAttribute;

            if (lvOracleFilterAttribute == null)
            {
                return false;
            }

            if (lvOracleFilterAttribute == this)
            {
                return true;
            }

            return ((lvOracleFilterAttribute.m_vContext & m_vContext) != 0);
        }

        #endregion
    }

    /// <summary>
    /// Specifies an oracle internal property name
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal class OracleFilterPropertyInternalNameAttribute : Attribute
    {
        /// <summary>
        /// Name used in place of the descriptor's Name when BuildConditionString writes the
        /// expression.
        /// </summary>
        protected string m_vInternalName;

        public string InternalName
        {
            get
            {
                return m_vInternalName;
            }
        }

        public OracleFilterPropertyInternalNameAttribute(string internalName)
        {
            m_vInternalName = internalName;
        }
    }

    #region OracleSchemaCategoryFilters

    /// <summary>
    /// Filters for one schema, one slot per object category.
    /// </summary>
    public class OracleSchemaCategoryFilters
    {
        /// <summary>
        /// XML form: schema name plus only the filters that exist.
        /// </summary>
        [XmlType(TypeName = "OracleSchemaCategoryFilters")]
        public class SerializeableRepresentation
        {
            [XmlAttribute(AttributeName = "Schema")]
            public string m_vSchemaName = string.Empty;
            [XmlElement(ElementName = "Filter")]
            public OracleCategoryFilter.SerializeableRepresentation[] m_vFilters;
        }

        protected string m_vSchemaName = string.Empty;

        /// <summary>
        /// Starts with 17 keys, each mapped to null, so a category has a slot before any filter is
        /// made for it. Connection is not among them.
        /// </summary>
        protected Dictionary<OracleFilterCategoryType, OracleCategoryFilter> m_vCategoryFiltersDictionary =
            new Dictionary<OracleFilterCategoryType, OracleCategoryFilter>(17);

        #region Constructors

        public OracleSchemaCategoryFilters()
        {
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Tables, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Views, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Procedures, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Functions, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Packages, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Synonyms, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Sequences, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.UDTs, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.JavaClasses, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Assemblies, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.XMLSchemas, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Users, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Roles, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Queues, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.QueueTables, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.ADDMTasks, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.AWRSnapshots, null);
        }

        #endregion

        #region Properties

        public string SchemaName
        {
            get
            {
                return m_vSchemaName;
            }

            set
            {
                m_vSchemaName = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary, so callers set or replace filters in place.
        /// </summary>
        public Dictionary<OracleFilterCategoryType, OracleCategoryFilter> CategoryFiltersDictionary
        {
            get
            {
                return m_vCategoryFiltersDictionary;
            }
        }

        #endregion

        #region Methods

        #region Serialization

        /// <summary>
        /// Skips null slots; saved filters follow the dictionary's enumeration order. m_vFilters
        /// stays null when no filter exists.
        /// </summary>
        public SerializeableRepresentation ToSerializeableRepresentation()
        {
            SerializeableRepresentation lvResult = new SerializeableRepresentation();

            lvResult.m_vSchemaName = m_vSchemaName;

            ArrayList lvFilterSrCollection = new ArrayList();

            foreach (OracleCategoryFilter lvFilter in m_vCategoryFiltersDictionary.Values)
            {
                if (lvFilter != null)
                {
                    lvFilterSrCollection.Add(lvFilter.ToSerializeableRepresentation());
                }
            }

            if (lvFilterSrCollection.Count != 0)
            {
                lvResult.m_vFilters = new OracleCategoryFilter.SerializeableRepresentation[lvFilterSrCollection.Count];
                lvFilterSrCollection.CopyTo(lvResult.m_vFilters);
            }

            return lvResult;
        }

        /// <summary>
        /// Each loaded filter replaces the slot for its own category. The indexer also adds
        /// categories that were not pre-seeded, and categories missing from the data keep their
        /// current filters.
        /// </summary>
        public void FromSerializeableRepresentation(SerializeableRepresentation sr)
        {
            m_vSchemaName = sr.m_vSchemaName;

            if (sr.m_vFilters != null)
            {
                foreach (OracleCategoryFilter.SerializeableRepresentation lvFilterSr in sr.m_vFilters)
                {
                    // The default constructor leaves the category Undefined, so the filter's
                    // CategoryType setter runs a real change when the saved category is loaded.
                    OracleCategoryFilter lvFilter = new OracleCategoryFilter();

                    lvFilter.FromSerializeableRepresentation(lvFilterSr);
                    m_vCategoryFiltersDictionary[lvFilter.CategoryType] = lvFilter;
                }
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
