/*
 * Wraps an existing PropertyDescriptor so that a connection property can carry its own key name,
 * such as "USER ID", while reads and writes still go to the wrapped descriptor. The constructor
 * reads the attribute set once. It caches the read-only and password flags and decides how
 * ShouldSerializeValue answers: always, never, or by asking a processor object built from a
 * serialization attribute. Name, NameHashCode and GetHashCode all switch to the key name when one
 * was given. The comparer orders descriptors by that name, ignoring case, so a sorted descriptor
 * array lines up with a list of names built from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.PropertyDescriptors;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleConnectionPropertyDescriptor : PropertyDescriptor
    {
        #region Protected Member Variables
        protected bool m_vIsReadOnly;
        protected Type m_vPropertyType;
        protected Type m_vComponentType;
        /// <summary>
        /// Key name reported in place of the wrapped descriptor's Name; when it is null, every
        /// name-based member falls back to the base implementation.
        /// </summary>
        protected string m_vOracleConnectionPropertyName;
        /// <summary>
        /// Cached hash of the key name, set only when the name is non-null; NameHashCode and
        /// GetHashCode return it instead of recomputing.
        /// </summary>
        protected int m_vOracleConnectionPropertyNameHashCode;
        protected OracleConnectionPropertySerializationType m_vSerializationType;
        protected bool m_vIsSensitive;
        /// <summary>
        /// Target that GetValue and SetValue forward to; when the input is already one of these
        /// wrappers, its inner descriptor is taken, so wrappers do not stack.
        /// </summary>
        protected PropertyDescriptor m_vBaseDescriptor;
        protected OracleConnectionPropertySerializationAttribute.OracleShouldSerializePropertyProcessor m_vShouldSerializeProcessor;
        #endregion

        #region Constructors/Destructors

        ///<summary>
        /// Creates a connection property descriptor that wraps the given descriptor.
        ///</summary>
        /// <param name="oracleConnectionPropertyName">The connection property name, or null to use the wrapped descriptor's name.
        ///</param>
        /// <param name="descriptor">The PropertyDescriptor to wrap.
        ///</param>
        /// <param name="attributes">Custom attributes for this property descriptor.
        ///</param>
        public OracleConnectionPropertyDescriptor(string oracleConnectionPropertyName, PropertyDescriptor descriptor, Attribute[] attributes)
            : base(descriptor, attributes)
        {
            // When wrapping another descriptor of this class, its name, types and inner descriptor
            // are copied, and the oracleConnectionPropertyName argument is not used.
            OracleConnectionPropertyDescriptor connectionpropertyDescriptor = descriptor as OracleConnectionPropertyDescriptor;
            if (connectionpropertyDescriptor != null)
            {
                m_vOracleConnectionPropertyName = connectionpropertyDescriptor.m_vOracleConnectionPropertyName;
                m_vComponentType = connectionpropertyDescriptor.m_vComponentType;
                m_vPropertyType = connectionpropertyDescriptor.m_vPropertyType;
                m_vBaseDescriptor = connectionpropertyDescriptor.m_vBaseDescriptor;
            }
            else
            {
                m_vOracleConnectionPropertyName = oracleConnectionPropertyName;
                m_vComponentType = m_vComponentType = descriptor.ComponentType;
                m_vPropertyType = descriptor.PropertyType;
                m_vBaseDescriptor = descriptor;
            }
        
            // Attributes is the set the base constructor merged from the wrapped descriptor plus
            // the extra attributes passed in, so flags may come from either source.
            if (Attributes.Contains(ReadOnlyAttribute.Yes))
            {
                m_vIsReadOnly = true;
            }

            if (Attributes.Contains(PasswordPropertyTextAttribute.Yes))
            {
                m_vIsSensitive = true;
            }

            // Without this attribute, m_vSerializationType keeps its zero value and the shared
            // default processor answers for UserDefined checks.
            OracleConnectionPropertySerializationAttribute oracleSerializationAttribute = (Attributes[typeof(OracleConnectionPropertySerializationAttribute)]) as OracleConnectionPropertySerializationAttribute;

            if (oracleSerializationAttribute != null)
            {
                m_vSerializationType = oracleSerializationAttribute.SerializationType;
                // The processor is created from the type named on the attribute, and the cast
                // fails if that type is not a processor.
                m_vShouldSerializeProcessor = (OracleConnectionPropertySerializationAttribute.OracleShouldSerializePropertyProcessor)TypeDescriptor.CreateInstance(null, oracleSerializationAttribute.SerializationProcessorType, null, null);
            }
            else
            {
                m_vShouldSerializeProcessor = OracleConnectionPropertySerializationAttribute.OracleDefaultShouldSerializePropertyProcessor.s_vDefaultProcessor;
            }

            if (m_vOracleConnectionPropertyName != null)
                m_vOracleConnectionPropertyNameHashCode = m_vOracleConnectionPropertyName.GetHashCode();
        }
        #endregion Constructors/Destructors

        #region Public Methods
        /// <summary>
        /// Always reports resettable, because ResetValue can fall back to writing null when no
        /// DefaultValueAttribute exists.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override object GetValue(object component)
        {
            return m_vBaseDescriptor.GetValue(component);
        }
        public override void ResetValue(object component)
        {
            DefaultValueAttribute defaultValueAttribute = ((Attributes[typeof(DefaultValueAttribute)]) as DefaultValueAttribute);

            // Example: on a property marked [DefaultValue(5)], a reset writes 5 through SetValue
            // to the wrapped descriptor; on one without the attribute, it writes null.
            this.SetValue(component, (defaultValueAttribute != null ? defaultValueAttribute.Value : null));
        }

        public override void SetValue(object component, object value)
        {
            m_vBaseDescriptor.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            OracleProviderConnectionProperties properties = component as OracleProviderConnectionProperties;

            // Only the connection-properties object is accepted; null or any other component type
            // throws here, before the serialization type is checked.
            if (properties == null)
                throw new ArgumentException("Parameter must be non null and of type OracleProviderConnectionPropertiesAccessor.", "component");

            switch (m_vSerializationType)
            {
                case OracleConnectionPropertySerializationType.Always:
                    return true;
                case OracleConnectionPropertySerializationType.Never:
                    return false;
                // UserDefined and any enum value not listed fall through to the processor, which
                // is given this descriptor and the properties object.
                case OracleConnectionPropertySerializationType.UserDefined:
                default:
                    return m_vShouldSerializeProcessor.ShouldSerialize(this, properties);
            }
        }

        #endregion public methods

        #region Properties
        public override bool IsReadOnly
        {
            get
            {
                return m_vIsReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return m_vPropertyType;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return m_vComponentType;
            }
        }

        /// <summary>
        /// The key name, for example "DATA SOURCE", takes priority over the CLR property name, for
        /// example DataSource.
        /// </summary>
        public override string Name
        {
            get
            {
                if (m_vOracleConnectionPropertyName != null)
                    return m_vOracleConnectionPropertyName;
                else
                    return base.Name;
            }
        }

        /// <summary>
        /// Overridden together with GetHashCode so that hash-based lookups agree with the
        /// overridden Name.
        /// </summary>
        protected override int NameHashCode
        {
            get
            {
                if (m_vOracleConnectionPropertyName != null)
                    return m_vOracleConnectionPropertyNameHashCode;
                else
                    return base.NameHashCode;
            }
        }

        public OracleConnectionPropertySerializationType SerializationType
        {
            get
            {
                return m_vSerializationType;
            }
        }

        public bool IsSensitive
        {
            get
            {
                return m_vIsSensitive;
            }
        }
        #endregion Properties

        public override int GetHashCode()
        {
            if (m_vOracleConnectionPropertyName != null)
                return m_vOracleConnectionPropertyNameHashCode;
            else
                return base.GetHashCode();
        }
    }

    /// <summary>
    /// Compares Oracle connection property descriptors by name.
    /// </summary>
    class OracleConnectionPropertyDescriptorComparer : IComparer<OracleConnectionPropertyDescriptor>
    {

#region Public Methods

        /// <summary>
        /// Compares the two Oracle connection property descriptors.
        /// </summary>
        /// <param name="x">The first descriptor.</param>
        /// <param name="y">The second descriptor.</param>
        /// <returns>A value less than, equal to, or greater than zero if the first descriptor is less than,
        /// equal to, or greater than the second descriptor.</returns>
        public int Compare(OracleConnectionPropertyDescriptor x, OracleConnectionPropertyDescriptor y)
        {
            // Invariant, case-insensitive order on Name, so "User Id" and "USER ID" compare as
            // equal.
            return StringComparer.InvariantCultureIgnoreCase.Compare(x.Name, y.Name);
        }

        #endregion

        #region Singleton

        /// <summary>
        /// The comparer holds no state, so this one shared instance serves every sort.
        /// </summary>
        public static readonly OracleConnectionPropertyDescriptorComparer s_vComparer = new OracleConnectionPropertyDescriptorComparer();

        #endregion
    }
}
