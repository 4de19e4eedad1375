using System;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Reflection;
using System.Globalization;

namespace Oracle.VsDevTools.DDEX2
{
    /// 
    /// Represents a category filter condition.
    /// A Category filter condition is like a simple
    /// rule in the form "property - operator - value".
    /// This class describes the serializaed format of such
    /// a condition including the underlying property.
    /// In addition, it can be mapped to a string representation
    /// as it is used in the schema query.
    /// 
    internal class OracleCategoryFilterCondition : ICloneable
    {
        /// 
        /// Internal class to store an abridged version of the
        /// Connection Category filter condition class.
        /// This class is primarly used for saving and 
        /// loading a descriptor to storage. 
        /// 
        [Serializable]
        [XmlType("OracleCategoryFilterCondition")]
        public class SerializeableRepresentation
        {
            ///             
            /// Gets or sets the property name of the find the
            /// schema against. Specifies the legal category
            /// that the ID corresponds to, such as owner or 
            /// package.
            /// 
            [XmlAttribute("Property")]
            public string m_vPropertyName = String.Empty;

            ///             
            /// Gets or sets integer value of the condition's type,
            /// that is, the comparison operator to use for generating
            /// thefinding the schema.
            /// 
            [XmlAttribute("Operator")]
            public int m_vConditionType;

            ///
            /// Gets or sets the actual object value used
            /// in the schema query.
            /// 
            [XmlElement("Value")]
            public string m_vConditionValue;
        }

        ///             
        /// Gets or sets the property used in this condition.
        /// Sets the property with its corresponding ID (i.e "OWNER")
        /// 
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyDescriptor Property
        {
            get
            {
                return m_vProperty;
            }
            set
            {
                if (m_vProperty != value)
                {
                    m_vProperty = value;
                    // Clearing the cached string forces ConditionString to rebuild it from the new
                    // property on next read.
                    m_vConditionString = null;
                }
            }
        }

        ///             
        /// Gets a displayable representation of the property name.
        /// However, be sure to use a resource manager that is specific
        /// to the language the end-user is running.
        /// Gets the entire property name as displayed in the Category 
        /// filter list box. 
        /// 
        public string PropertyGridDisplayString
        {
            get
            {
                if (m_vProperty == null)
                {
                    return String.Empty;
                }
                else
                {
                    return m_vProperty.DisplayName;
                }
            }
        }

        /// 
        /// Gets or sets the current condition property.
        /// Sets the property's corresponding comparison operator. 
        /// 
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Condition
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
                    // Same cache invalidation as for the property.
                    m_vConditionString = null;                    
                }
            }
        }

        /// 
        /// Gets a displayable representation of the condition.
        /// However, be sure to use a resource manager that is specific
        /// to the language the end-user is running.
        /// Gets the entire condition name as displayed in the Category 
        /// filter list box. 
        /// 
        public string ConditionGridDisplayString
        {
            get
            {
                return GetConditionOperatorTypeAsDisplayString();
            }
        }

        /// 
        /// Gets or sets the object value used to search for the schema.
        /// 
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object Value
        {
            get
            {
                return m_vValue;
            }
            set
            {
                // This compares references, so a boxed value equal to the current one still counts
                // as a change and clears the cache.
                if (m_vValue != value)
                {
                    m_vValue = value;
                    // Same cache invalidation as for the property.
                    m_vConditionString = null;                    
                }
            }
        }

        /// 
        /// Gets a displayable representation of the value.
        /// However, be sure to use a resource manager that is specific
        /// to the language the end-user is running.
        /// 
        public string ValueGridDisplayString
        {
            get
            {
                return this.GetConditionValueAsDisplayString();
            }
        }

        /// 
        /// Gets a displayable string. 
        /// However, be sure to use a resource manager that is specific
        /// to the language the end-user is running.
        /// Gets the entire condition's value as displayed in the Category 
        /// filter list box. 
        /// 
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string DisplayString
        {
            get
            {
                // Throws when either the property or the value is null.
                return m_vProperty.Name + '\t' + m_vCondition + '\t' + m_vValue.ToString();
            }
        }

        /// 
        /// Gets the condition string that correlates to the database
        /// table's column names. 
        /// 
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string ConditionString
        {
            get
            {
                if (m_vConditionString == null)                    
                {
                    // Built once and reused until Property, Condition or Value changes; changes
                    // made by writing the protected fields directly do not clear the cache.
                    m_vConditionString = BuildConditionString();
                }
                return m_vConditionString;
            }
        }
        
        /// 
        /// Characters that require a column name to be wrapped in square brackets.
        /// 
        [XmlIgnore()]
        public const string c_vSpecialCharacters = "\n\t\r~()#\\/=><+-*%&|^\'\"[]";

        ///                             
        /// The property corresponds to the table's column, e.g,
        /// "OWNER". The property must be a recognized identifier.
        /// 
        protected PropertyDescriptor m_vProperty;

        ///             
        /// The condition member describes the state of the conditional,
        /// e.g "Equals", "GreaterThan".
        /// 
        protected int m_vCondition;

        ///             
        /// The value member corresponds to the actual condition value
        /// for the expression, e.g. "Roger", "20" depending on the query criteria.        
        /// 
        protected object m_vValue;

        ///             
        /// Represents a property of the class that is a lazy-init. for the 
        /// ConditionString property.
        /// 
        protected string m_vConditionString;

        /// 
        /// Standard constructor for the Data Connection Category Filter 
        /// Property description class.
        /// 
        public OracleCategoryFilterCondition()
            : this(null, 0, null)
        {
        }

        ///             
        /// Sparse constructor for the Data Connection Category Filter Condition class. Sets
        /// up the data connection description member corresponds to its parameter.
        /// 
        ///      
        /// The property to be used in the description.
        /// The state of the condition property to be used in the description.
        /// The value corresponds to the value of the rule for the condition 
        /// to be matched.
        public OracleCategoryFilterCondition(PropertyDescriptor property, int condition, object value)
        {
            m_vProperty = property;
            m_vCondition = condition;
            m_vValue = value;
        }

        /// 
        /// Builds the condition string from the Connection Category Filter 
        /// data.
        /// 
        public string BuildConditionString()
        {
            string propertyName;
            // Negative operators also match rows where the column is null, e.g. a negative
            // condition on OWNER gives ((OWNER IS NULL) OR (OWNER op 'x')).
            bool bTypeNegative = IsConditionOperatorTypeNegative();
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(64);
            OracleFilterPropertyInternalNameAttribute propertyNameAttribute = null;

            strBuilder.Append('(');

            // The first internal-name attribute wins; without one the descriptor's own name is
            // used as the column name.
            foreach (Attribute atrib in m_vProperty.Attributes)
            {
                propertyNameAttribute = (atrib as OracleFilterPropertyInternalNameAttribute);
                if (propertyNameAttribute != null)
                {
                    break;
                }
            }

            if (propertyNameAttribute != null)
            {
                propertyName = propertyNameAttribute.InternalName;
            }
            else
            {
                propertyName = m_vProperty.Name;
            }
            // The column name is bracketed only when it contains a special character, e.g. A-B
            // becomes [A-B].
            propertyName = EscapeSpecialCharacters(propertyName);

            if (bTypeNegative)
            {
                strBuilder.Append('(');
                strBuilder.Append(propertyName);
                strBuilder.Append(" IS NULL) OR (");
            }

            strBuilder.Append(propertyName);
            strBuilder.Append(' ');
            strBuilder.Append(this.GetConditionOperatorTypeAsString());
            strBuilder.Append(' ');
            strBuilder.Append(this.GetConditionValueAsString());

            if (bTypeNegative)
            {
                strBuilder.Append(')');
            }

            // The whole condition is always wrapped in one outer pair of parentheses, so several
            // conditions can be joined safely.
            strBuilder.Append(')');

            return strBuilder.ToString();
        }

        /// 
        /// Gets the appropriate condition type as a string
        /// to be used in building the search data
        /// 
        public string GetConditionOperatorTypeAsString()
        {
            Type operatorType = this.GetConditionOperatorType();

            if (operatorType != null)
            {
                TypeConverter sysTypeConverter = TypeDescriptor.GetConverter(operatorType);
                // The operator enum member is found from the stored integer; an integer with no
                // named member converts to its number text and GetField then returns null, which
                // throws on the next line.
                if (sysTypeConverter.CanConvertFrom(typeof(int)))
                {
                    object firstConvertion = sysTypeConverter.ConvertFrom(m_vCondition);
                    FieldInfo fieldInfo = operatorType.GetField(firstConvertion.ToString());
                    OracleFilterConditionStringRepresentationAttribute stringRepresentationAttribute = null;
                    
                    // If a field carries several such attributes, the last one found is used.
                    foreach (Attribute atrib in fieldInfo.GetCustomAttributes(typeof(OracleFilterConditionStringRepresentationAttribute), false))
                    {
                        stringRepresentationAttribute = (atrib as OracleFilterConditionStringRepresentationAttribute);                           
                    }

                    if (stringRepresentationAttribute != null)
                    {
                        return stringRepresentationAttribute.StringRepresentation;
                    }
                    else
                    {
                        // Without a string representation attribute, the enum member's name is
                        // used as the operator text.
                        return firstConvertion.ToString();
                    }
                }
            }
            // Empty when the operator type has no converter that accepts an integer.
            return string.Empty;
        }

        /// 
        /// Gets whether the condition operator type is 'negative'.
        /// 
        public bool IsConditionOperatorTypeNegative()
        {
            Type operatorType = this.GetConditionOperatorType();

            if (operatorType != null)
            {
                TypeConverter sysTypeConverter = TypeDescriptor.GetConverter(operatorType);
                if (sysTypeConverter.CanConvertFrom(typeof(int)))
                {
                    object firstConvertion = sysTypeConverter.ConvertFrom(m_vCondition);
                    FieldInfo fieldInfo = operatorType.GetField(firstConvertion.ToString());
                    OracleFilterConditionOperatorTypeAttribute operatorTypeAttribute = null;

                    foreach (Attribute atrib in fieldInfo.GetCustomAttributes(typeof(OracleFilterConditionOperatorTypeAttribute), false))
                    {
                        operatorTypeAttribute = (atrib as OracleFilterConditionOperatorTypeAttribute);
                    }

                    if (operatorTypeAttribute != null)
                    {
                        return (operatorTypeAttribute.Type == OracleFilterConditionOperatorType.Negative);
                    }
                }
            }
            // Operators without the attribute are treated as positive, so no null check is added.
            return false;
        }

        /// 
        /// Gets the appropriate condition type as a string
        /// to be displayed either in the Conditions list in the options dialog or in
        /// the Category filter grid.
        /// 
        public string GetConditionOperatorTypeAsDisplayString()
        {
            Type operatorType = this.GetConditionOperatorType();

            if (operatorType != null)
            {
                TypeConverter sysTypeConverter = TypeDescriptor.GetConverter(operatorType);
                if (sysTypeConverter.CanConvertFrom(typeof(int)))
                {
                    object firstConvertion = sysTypeConverter.ConvertFrom(m_vCondition);
                    FieldInfo fieldInfo = operatorType.GetField(firstConvertion.ToString());
                    OracleDisplayNameAttribute displayNameAttribute = null;

                    foreach (Attribute atrib in fieldInfo.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
                    {
                        displayNameAttribute = (atrib as OracleDisplayNameAttribute);
                    }

                    if (displayNameAttribute != null)
                    {
                        return displayNameAttribute.DisplayName;
                    }
                    else
                    {
                        return firstConvertion.ToString();
                    }
                }
            }
            return string.Empty;
        }

        /// 
        /// Gets the appropriate value for this filter condition return
        /// to used in the sql.
        /// 
        public string GetConditionValueAsString()
        {
            Type propertyType = m_vProperty.PropertyType;

            // Using the mapped Operator type and the property type
            // we can format the value appropriately.
            if (propertyType.IsEnum == true)
            {
                // Enum values are quoted using their string representation attribute when present.
                return string.Format("'{0}'", GetEnumValueAsString(m_vValue));
            }
            else if (propertyType == typeof(System.DateTime))
            {
                // Dates are written between hash marks in the invariant general format so the text
                // does not depend on the user's culture.
                return string.Format("#{0}#", ((DateTime)m_vValue).ToString("G", CultureInfo.InvariantCulture));
            }
            else if (propertyType == typeof(string))
            {
                Type operatorType = typeof(OracleCategoryFilterConditionStringOperators);
                TypeConverter sysTypeConverter = TypeDescriptor.GetConverter(operatorType);
                if (sysTypeConverter.CanConvertFrom(typeof(int)))
                {
                    object firstConvertion = sysTypeConverter.ConvertFrom(m_vCondition);
                    // Only the four pattern operators get wildcard escaping and asterisks; every
                    // other string operator compares the literal as given.
                    switch ((OracleCategoryFilterConditionStringOperators)firstConvertion)
                    {
                        case OracleCategoryFilterConditionStringOperators.Contains:
                        case OracleCategoryFilterConditionStringOperators.DoesntContain:
                            {
                                // Wildcard characters in the value are bracketed first and quotes
                                // doubled second, e.g. a*b becomes '*a[*]b*'.
                                return string.Format("'*{0}*'", EscapeSpecialStringLiteralCharacters(EscapeSpecialStringCharacters((m_vValue as string))));
                            }
                        case OracleCategoryFilterConditionStringOperators.EndsWith:
                            {
                                return string.Format("'*{0}'", EscapeSpecialStringLiteralCharacters(EscapeSpecialStringCharacters((m_vValue as string))));
                            }
                        case OracleCategoryFilterConditionStringOperators.StartsWith:
                            {
                                return string.Format("'{0}*'", EscapeSpecialStringLiteralCharacters(EscapeSpecialStringCharacters((m_vValue as string))));
                            }
                        default:
                            {
                                // Non-pattern operators only double single quotes, e.g. O'Neil
                                // becomes 'O''Neil'.
                                return string.Format("'{0}'", EscapeSpecialStringLiteralCharacters((m_vValue as string)));
                            }
                    }
                }
                return string.Empty;
            }
            else if (propertyType == typeof(decimal))
            {
                // Decimal values are converted inside the expression instead of being written as a
                // bare number literal.
                return string.Format("Convert('{0}','System.Decimal')", m_vValue.ToString());
            }
            else if (propertyType == typeof(string[]))
            {
                System.Text.StringBuilder builder = new StringBuilder(256);
                if (m_vValue != null)
                {
                    foreach(string str in (string[])m_vValue)
                    {
                        builder.Append(str);
                        builder.Append(',');
                    }
                    // Removes the trailing comma, e.g. {"A","B"} gives A,B; an empty or null array
                    // gives an empty string.
                    if (builder.Length > 0)
                        builder.Length -= 1;
                }
                return builder.ToString();
            }
            // Throws when the value is null for any type not handled above.
            return m_vValue.ToString();
        }

        /// 
        /// Gets the appropriate filter property value
        /// to display in either the Conditions list in the options dialog or in the Category filter grid.
        /// 
        public string GetConditionValueAsDisplayString()
        {
            // let's store the two important values as local valiables.
            Type propertyType = m_vProperty.PropertyType;
            object currentValue = this.Value;

            // Using the mapped Operator type and the property type
            // we can format the value appropriately.
            if (propertyType.IsEnum)
            {
                return GetEnumValueAsDisplayString(currentValue);
            }
            else if (propertyType == typeof(System.DateTime))
            {
                // Unlike the expression form, the display uses the current culture and no hash
                // marks.
                return ((DateTime)currentValue).ToString("G");
            }
            else if (propertyType == typeof(string[]))
            {
                System.Text.StringBuilder builder = new StringBuilder(256);
                if (currentValue != null)
                {
                    foreach (string str in (string[])currentValue)
                    {
                        builder.Append(str);
                        builder.Append(',');
                    }
                    if (builder.Length > 0)
                        builder.Length -= 1;
                }
                return builder.ToString();
            }
            if (currentValue == null)
                return String.Empty;
            return currentValue.ToString();
        }

        /// 
        /// Gets the value retrieved from the FilterConditionStringRepresentationAttribute. 
        /// 
        public static string GetEnumValueAsString(object value)
        {
            // Throws when value is null; enum callers must supply a value.
            System.Type valueType = value.GetType();
            OracleFilterConditionStringRepresentationAttribute stringRepresentationAttribute = null;

            if (valueType.IsEnum == true)
            {
                FieldInfo fieldInfo = valueType.GetField(value.ToString());

                foreach (Attribute atrib in fieldInfo.GetCustomAttributes(typeof(OracleFilterConditionStringRepresentationAttribute), false))
                {
                    stringRepresentationAttribute = (atrib as OracleFilterConditionStringRepresentationAttribute);
                }
            }
            if (stringRepresentationAttribute != null)
            {
                return stringRepresentationAttribute.StringRepresentation;
            }
            else
            {
                // Non-enum values, and enum members without the attribute, fall back to ToString.
                return value.ToString();
            }
        }

        /// 
        /// Gets the appropriate filter property value
        /// to display in either the Conditions list in the options dialog or in the Category filter grid.
        /// However, be sure to use a resource manager that is specific
        /// to the language the end-user is running.
        /// 
        public static string GetEnumValueAsDisplayString(object value)
        {
            System.Type valueType = value.GetType();
            OracleDisplayNameAttribute displayNameAttribute = null;

            if (valueType.IsEnum == true)
            {
                FieldInfo fieldInfo = valueType.GetField(value.ToString());

                foreach (Attribute atrib in fieldInfo.GetCustomAttributes(typeof(OracleDisplayNameAttribute), false))
                {
                    displayNameAttribute = (atrib as OracleDisplayNameAttribute);
                }

            }

            if (displayNameAttribute != null)
            {
                return displayNameAttribute.DisplayName;
            }
            else
            {
                return value.ToString();
            }
        }

        /// 
        /// Gets the enum type that corresponds to the actual value type of
        /// the filter property.
        /// 
        public virtual Type GetConditionOperatorType()
        {
            Type operatorType = null;
            Type propertyType = m_vProperty.PropertyType;

            if (propertyType.IsEnum == true)
            {
                operatorType = typeof(OracleCategoryFilterConditionEnumOperators);
            }
            else if (propertyType == typeof(bool))
            {
                operatorType = typeof(OracleCategoryFilterConditionBooleanOperators);
            }
            else if (propertyType == typeof(System.DateTime))
            {
                operatorType = typeof(OracleCategoryFilterConditionDateOperators);
            }
            else if (propertyType == typeof(string))
            {
                operatorType = typeof(OracleCategoryFilterConditionStringOperators);
            }
            else
            {
                // Every type not listed, including decimal and other numbers, uses the numeral
                // operators.
                operatorType = typeof(OracleCategoryFilterConditionNumeralOperators);
            }
            return operatorType;
        }

        /// 
        /// Method that is used to facilitate the building of the condition string. This
        /// method should be called on any string literal that is used as the names
        /// of database columns. We'll wrap it square brackets and if there are 
        /// any embedded square brackets we'll escape those with a backslash.
        /// 
        /// The original incoming string.
        protected static string EscapeSpecialCharacters(string value)
        {
            bool bEscaped = false;
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(64);
            char c;
            foreach (char x in value)
            {
                c = x;
                if (c_vSpecialCharacters.IndexOf(c) >= 0)
                {
                    bEscaped = true;
                }

                // A closing bracket is preceded by a backslash so it cannot end the bracketed name
                // early, e.g. a]b becomes [a\]b].
                if (c == ']')
                {
                    strBuilder.Append('\\');
                }

                strBuilder.Append(c);
            }

            // Brackets are added only after the whole name is scanned, since any special character
            // anywhere decides it.
            if(bEscaped)
            {
                strBuilder.Insert(0, '[');
                strBuilder.Append(']');
            }

            return strBuilder.ToString();
        }

        /// 
        /// Method used to facilitate the building of the condition string. This
        /// method should be called on string literals that are used as string
        /// wildcards only.
        /// 
        /// The original incoming string.
        protected static string EscapeSpecialStringCharacters(string value)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(64);

            char c;
            foreach (char x in value)
            {
                c = x;
                // Each wildcard or bracket is wrapped in brackets so it matches literally, e.g.
                // 50% becomes 50[%].
                if ((c == '*') || (c == '%') || (c == ']') || (c == '['))
                {
                    strBuilder.Append('[');
                    strBuilder.Append(c);
                    strBuilder.Append(']');
                }
                else
                {
                    strBuilder.Append(c);
                }
            }
            return strBuilder.ToString();
        }

        /// 
        /// Method used to facilitate the building of the condition string. This
        /// method should be called on string literals that appear in the condition. 
        /// 
        /// The original incoming string.
        protected static string EscapeSpecialStringLiteralCharacters(string value)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(64);

            char c;
            foreach (char x in value)
            {
                c = x;
                // Single quotes are doubled so the value cannot close the quoted literal, e.g.
                // it's becomes it''s.
                if (c == '\'')
                {
                    strBuilder.Append('\'');
                    strBuilder.Append(c);
                }
                else
                {
                    strBuilder.Append(c);
                }
            }
            return strBuilder.ToString();
        }

        /// 
        /// Appropriately copies this condition into its serializeable sub class. 
        /// 
        public SerializeableRepresentation ToSerializeableRepresentation()
        {
            SerializeableRepresentation sr = new SerializeableRepresentation();
            sr.m_vConditionType = m_vCondition;
            sr.m_vPropertyName = m_vProperty.Name;
            if (m_vProperty.PropertyType == typeof(System.DateTime))
            {
                // Dates are saved in the current culture's general format, so reading them back on
                // another culture may parse differently.
                sr.m_vConditionValue = ((DateTime)m_vValue).ToString("G");
            }
            else if (m_vProperty.PropertyType == typeof(string[]))
            {
                sr.m_vConditionValue = GetConditionValueAsString();
            }
            else
            {
                TypeConverter converter = TypeDescriptor.GetConverter(m_vProperty.PropertyType);
                if (converter != null && converter.CanConvertTo(typeof(string)))
                {
                    sr.m_vConditionValue = converter.ConvertToString(m_vValue);
                }
                else
                {
                    sr.m_vConditionValue = m_vValue.ToString();
                }
            }

            return sr;
        }

        /// 
        /// Copies deserialized information into this complete 
        /// instance.
        /// 
        /// 
        /// The source serializeable instance.
        /// This object contains the properties required for certain deserialization.
        public void FromSerializeableRepresentation(SerializeableRepresentation sr, OracleCategoryFilterProperties fp)
        {
            m_vCondition = sr.m_vConditionType;
            // The name is looked up in the supplied filter properties; a name missing there leaves
            // the property null and the next line throws.
            m_vProperty = fp.CategoryFilterPropertyDescriptors[sr.m_vPropertyName];
            Type propertyType = m_vProperty.PropertyType;

            TypeConverter converter = TypeDescriptor.GetConverter(propertyType);
            if (converter != null && converter.CanConvertFrom(typeof(string)))
            {
                // Most types take this path; the explicit conversions below run only when no
                // string converter exists, and other types leave the value unchanged.
                m_vValue = converter.ConvertFromString(sr.m_vConditionValue);
            }
            else
            {
                if (propertyType == typeof(string))
                {
                    m_vValue = sr.m_vConditionValue;
                }
                else if (propertyType == typeof(bool))
                {
                    m_vValue = Convert.ToBoolean(sr.m_vConditionValue);
                }
                else if (propertyType == typeof(System.DateTime))
                {
                    m_vValue = Convert.ToDateTime(sr.m_vConditionValue);
                }
                else if (propertyType == typeof(int))
                {
                    m_vValue = Convert.ToInt32(sr.m_vConditionValue);
                }
                else if (propertyType == typeof(uint))
                {
                    m_vValue = Convert.ToUInt32(sr.m_vConditionValue);
                }
                else if (propertyType == typeof(string[]))
                {
                    m_vValue = String.IsNullOrEmpty(sr.m_vConditionValue) ? new string[0] : sr.m_vConditionValue.Split(',');
                }
            }
        }

        #region ICloneable Members

        /// 
        /// Clones the instance to a new one.
        /// 
        /// A new superficial clone of this instance.
        public object Clone()
        {
            // The value object is shared with the original, not copied, and the cached condition
            // string is rebuilt on first use.
            return new OracleCategoryFilterCondition(this.m_vProperty, this.m_vCondition, this.m_vValue);
        }

        #endregion  
    }  
}
