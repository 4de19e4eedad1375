/*
 * Wraps an existing PropertyDescriptor so that a property can be exposed under a connection-string
 * keyword instead of its CLR name, while reads and writes still go to the wrapped descriptor. The
 * constructor reads the descriptor's attributes once to work out whether the property is read-only
 * or sensitive and how it decides serialization: always, never, or through a processor object
 * created from a type named in the attribute. ShouldSerializeValue later applies that policy to an
 * OracleProviderConnectionProperties instance. The comparer orders descriptors by keyword,
 * ignoring case, and is used to sort the static descriptor table of the properties class.
 */
namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using System.ComponentModel;

    internal class OracleConnectionPropertyDescriptor : PropertyDescriptor
    {
        // Fields
        protected bool m_vIsReadOnly;
        protected Type m_vPropertyType;
        protected Type m_vComponentType;
        /// <summary>
        /// Keyword this descriptor reports as its Name, such as "DATA SOURCE"; when null, Name and
        /// NameHashCode fall back to the base member name.
        /// </summary>
        protected string m_vOracleConnectionPropertyName;
        /// <summary>
        /// Hash of the keyword, cached by the constructor; it is read only while the keyword is
        /// non-null, so NameHashCode and GetHashCode agree with Name.
        /// </summary>
        protected int m_vOracleConnectionPropertyNameHashCode;
        protected OracleConnectionPropertySerializationType m_vSerializationType;
        protected bool m_vIsSensitive;
        /// <summary>
        /// Descriptor that does the real get and set. When this instance wraps another
        /// OracleConnectionPropertyDescriptor, the other one's inner descriptor is copied here, so
        /// forwarding always goes straight to the innermost descriptor.
        /// </summary>
        protected PropertyDescriptor m_vBaseDescriptor;
        /// <summary>
        /// Consulted by ShouldSerializeValue for any serialization type other than Always and
        /// Never; the shared default processor is used when the property has no serialization
        /// attribute.
        /// </summary>
        protected OracleConnectionPropertySerializationAttribute.OracleShouldSerializePropertyProcessor m_vShouldSerializeProcessor;

        // Properties
        public override bool IsReadOnly
        {
            get
            {
                return this.m_vIsReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return this.m_vPropertyType;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return this.m_vComponentType;
            }
        }

        /// <summary>
        /// Returns the keyword rather than the CLR name, so that for example the DataSource
        /// property is found as "DATA SOURCE".
        /// </summary>
        public override string Name
        {
            get
            {
                if (this.m_vOracleConnectionPropertyName != null)
                {
                    return this.m_vOracleConnectionPropertyName;
                }
                else
                {
                    return base.Name;
                }
            }
        }

        protected override int NameHashCode
        {
            get
            {
                if (this.m_vOracleConnectionPropertyName != null)
                {
                    return this.m_vOracleConnectionPropertyNameHashCode;
                }
                else
                {
                    return base.NameHashCode;
                }
            }
        }

        public OracleConnectionPropertySerializationType SerializationType
        {
            get
            {
                return this.m_vSerializationType;
            }
        }

        public bool IsSensitive
        {
            get
            {
                return this.m_vIsSensitive;
            }
        }


        /// <summary>
        /// The base constructor builds this.Attributes from the wrapped descriptor's attributes
        /// plus any extra ones given, so every attribute check below sees both sets; with null
        /// extras only the wrapped descriptor's attributes count.
        /// </summary>
        public OracleConnectionPropertyDescriptor(
            string oracleConnectionPropertyName,
            PropertyDescriptor descriptor,
            Attribute[] attributes)
            : base((MemberDescriptor)descriptor, attributes)
        {
            OracleConnectionPropertyDescriptor oracleConnectionPropertyDescriptor = descriptor as OracleConnectionPropertyDescriptor;
            // When wrapping another instance, its keyword, types and inner descriptor are reused
            // and the oracleConnectionPropertyName argument is ignored.
            if (oracleConnectionPropertyDescriptor != null)
            {
                this.m_vOracleConnectionPropertyName = oracleConnectionPropertyDescriptor.m_vOracleConnectionPropertyName;
                this.m_vComponentType = oracleConnectionPropertyDescriptor.m_vComponentType;
                this.m_vPropertyType = oracleConnectionPropertyDescriptor.m_vPropertyType;
                this.m_vBaseDescriptor = oracleConnectionPropertyDescriptor.m_vBaseDescriptor;
            }
            else
            {
                this.m_vOracleConnectionPropertyName = oracleConnectionPropertyName;
                this.m_vComponentType = descriptor.ComponentType;
                this.m_vPropertyType = descriptor.PropertyType;
                this.m_vBaseDescriptor = descriptor;                
            }

            // Contains matches by attribute value, so only ReadOnly(true) sets the flag; without
            // it IsReadOnly stays false.
            if (this.Attributes.Contains(ReadOnlyAttribute.Yes))
            {
                this.m_vIsReadOnly = true;
            }
            // PasswordPropertyText(true), as on Password and ProxyPassword, is what makes
            // IsSensitive true.
            if (this.Attributes.Contains(PasswordPropertyTextAttribute.Yes))
            {
                this.m_vIsSensitive = true;
            }

            OracleConnectionPropertySerializationAttribute oracleConnectionPropertySerialization
                = this.Attributes[typeof(OracleConnectionPropertySerializationAttribute)] as OracleConnectionPropertySerializationAttribute;
            if (oracleConnectionPropertySerialization != null)
            {
                this.m_vSerializationType = oracleConnectionPropertySerialization.SerializationType;
                // TypeDescriptor.CreateInstance with no argument types uses the processor type's
                // parameterless constructor, so every descriptor gets its own processor instance;
                // the cast throws InvalidCastException if the named type is not a processor.
                this.m_vShouldSerializeProcessor
                    = (OracleConnectionPropertySerializationAttribute.OracleShouldSerializePropertyProcessor)TypeDescriptor.CreateInstance(
                        null,
                        oracleConnectionPropertySerialization.SerializationProcessorType,
                        null,
                        null
                        );
            }
            else
            {
                // Without the attribute, m_vSerializationType keeps its default enum value, and
                // ShouldSerializeValue decides according to that value.
                this.m_vShouldSerializeProcessor = OracleConnectionPropertySerializationAttribute.OracleDefaultShouldSerializePropertyProcessor.s_vDefaultProcessor;
            }

            if (this.m_vOracleConnectionPropertyName != null)
            {
                this.m_vOracleConnectionPropertyNameHashCode = this.m_vOracleConnectionPropertyName.GetHashCode();
            }
        }

        /// <summary>
        /// Reset is always offered, because ResetValue can fall back to null when no
        /// DefaultValueAttribute is present.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return true;
        }


        public override object GetValue(object component)
        {
            return this.m_vBaseDescriptor.GetValue(component);
        }

        /// <summary>
        /// Writes the declared default through SetValue. For example, MaxPoolSize resets to 100,
        /// Enlist to the string "true", and a property without DefaultValueAttribute is set to
        /// null.
        /// </summary>
        public override void ResetValue(object component)
        {
            DefaultValueAttribute defaultValue = this.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
            this.SetValue(component, defaultValue != null ? defaultValue.Value : null);
        }

        public override void SetValue(object component, object value)
        {
            this.m_vBaseDescriptor.SetValue(component, value);
        }

        /// <summary>
        /// A null component, or one of any other type, throws ArgumentException before the policy
        /// is checked. Always returns true and Never returns false without consulting the
        /// processor. Every other value asks the processor, passing this descriptor and the
        /// component.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            OracleProviderConnectionProperties providerConnectionPropertes = component as OracleProviderConnectionProperties;
            if (providerConnectionPropertes == null)
            {
                throw new ArgumentException("Parameter must be non null and of type OracleProviderConnectionPropertiesAccessor.", "component");
            }

            switch (this.m_vSerializationType)
            {
                case OracleConnectionPropertySerializationType.Always:
                    return true;
                case OracleConnectionPropertySerializationType.Never:
                    return false;
                case OracleConnectionPropertySerializationType.UserDefined:
                default:
                    return this.m_vShouldSerializeProcessor.ShouldSerialize(this, providerConnectionPropertes);
            }
        }

        public override int GetHashCode()
        {
            if (this.m_vOracleConnectionPropertyName != null)
            {
                return this.m_vOracleConnectionPropertyNameHashCode;
            }
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Orders descriptors by Name using the invariant culture and ignoring case, so keywords sort
    /// alphabetically whatever their casing.
    /// </summary>
    internal class OracleConnectionPropertyDescriptorComparer : System.Collections.Generic.IComparer<OracleConnectionPropertyDescriptor>
    {
        /// <summary>
        /// Shared stateless instance, used by the static constructor of
        /// OracleProviderConnectionProperties.
        /// </summary>
        public static readonly OracleConnectionPropertyDescriptorComparer s_vComparer = new OracleConnectionPropertyDescriptorComparer();

        public int Compare(OracleConnectionPropertyDescriptor x, OracleConnectionPropertyDescriptor y)
        {
            return System.StringComparer.InvariantCultureIgnoreCase.Compare(x.Name, y.Name);
        }
    }
}
