/*
 * Wraps an existing PropertyDescriptor for a connection property, optionally under a different
 * name, and forwards GetValue and SetValue to the wrapped descriptor. The constructor reads the
 * merged attributes to set the read-only, sensitive and serialization settings. It also picks the
 * processor that ShouldSerializeValue consults when the serialization type is neither Always nor
 * Never. When the source descriptor is itself one of these wrappers, its name, types and inner
 * descriptor are copied, so wrappers never stack forwarding calls. A companion comparer orders
 * descriptors by Name, ignoring case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2 {

    internal class OracleConnectionPropertyDescriptor : PropertyDescriptor {

        protected bool m_vIsReadOnly;
        protected Type m_vPropertyType;
        protected Type m_vComponentType;

        /// <summary>
        /// Replaces the base name when non-null; its hash is cached in the constructor so Name,
        /// NameHashCode and GetHashCode stay consistent.
        /// </summary>
        protected string m_vOracleConnectionPropertyName;
        protected int m_vOracleConnectionPropertyNameHashCode;

        protected OracleConnectionPropertySerializationType m_vSerializationType;
        protected bool m_vIsSensitive;

        /// <summary>
        /// The descriptor that reads and writes are forwarded to; the constructor never sets it to
        /// another instance of this class.
        /// </summary>
        protected PropertyDescriptor m_vBaseDescriptor;
        protected OracleConnectionPropertySerializationAttribute.OracleShouldSerializePropertyProcessor m_vShouldSerializeProcessor;

        public override bool IsReadOnly {
            get {
                return m_vIsReadOnly;
            }
        }

        public override Type PropertyType {
            get {
                return m_vPropertyType;
            }
        }

        public override Type ComponentType {
            get {
                return m_vComponentType;
            }
        }

        public override String Name {
            get {
                if( m_vOracleConnectionPropertyName != null )
                    return m_vOracleConnectionPropertyName;
                return base.Name;
            }
        }

        protected override int NameHashCode {
            get {
                if( m_vOracleConnectionPropertyName != null )
                    return m_vOracleConnectionPropertyNameHashCode;
                return base.NameHashCode;
            }
        }

        public OracleConnectionPropertySerializationType SerializationType {
            get {
                return m_vSerializationType;
            }
        }

        public bool IsSensitive {
            get {
                return m_vIsSensitive;
            }
        }

        public OracleConnectionPropertyDescriptor( String oracleConnectionPropertyName, PropertyDescriptor descriptor, Attribute[] attributes )
            : base( descriptor, attributes ) {
            // When wrapping another wrapper, the oracleConnectionPropertyName argument is ignored
            // and the wrapped instance's name is kept instead.
            OracleConnectionPropertyDescriptor clone = descriptor as OracleConnectionPropertyDescriptor;
            if( clone != null ) {
                m_vOracleConnectionPropertyName = clone.m_vOracleConnectionPropertyName;
                m_vComponentType = clone.m_vComponentType;
                m_vPropertyType = clone.m_vPropertyType;
                m_vBaseDescriptor = clone.m_vBaseDescriptor;
            } else {
                m_vOracleConnectionPropertyName = oracleConnectionPropertyName;
                m_vComponentType = descriptor.ComponentType;
                m_vPropertyType = descriptor.PropertyType;
                m_vBaseDescriptor = descriptor;
            }

            // Attributes here is the base constructor's merge of the source descriptor's
            // attributes with the attributes array, so flags from either source apply.
            if( Attributes.Contains( System.ComponentModel.ReadOnlyAttribute.Yes ) )
                m_vIsReadOnly = true;
            if( Attributes.Contains( System.ComponentModel.PasswordPropertyTextAttribute.Yes ) )
                m_vIsSensitive = true;

            OracleConnectionPropertySerializationAttribute pa = Attributes[ typeof( OracleConnectionPropertySerializationAttribute ) ] as OracleConnectionPropertySerializationAttribute;
            if( pa != null ) {
                m_vSerializationType = pa.SerializationType;
                // The processor type is created with no service provider and no arguments, so it
                // needs a parameterless constructor; a type that is not a processor fails the cast
                // with InvalidCastException.
                m_vShouldSerializeProcessor = (OracleConnectionPropertySerializationAttribute.OracleShouldSerializePropertyProcessor)TypeDescriptor.CreateInstance( null, pa.SerializationProcessorType, null, null );
            } else
                m_vShouldSerializeProcessor = OracleConnectionPropertySerializationAttribute.OracleDefaultShouldSerializePropertyProcessor.s_vDefaultProcessor;

            // With a null name, Name, NameHashCode and GetHashCode all fall back to the base
            // implementation.
            if( m_vOracleConnectionPropertyName != null )
                m_vOracleConnectionPropertyNameHashCode = m_vOracleConnectionPropertyName.GetHashCode();
        }

        /// <summary>
        /// Reset is always allowed because ResetValue can fall back to null.
        /// </summary>
        public override bool CanResetValue( Object component ) {
            return true;
        }

        public override Object GetValue( Object component ) {
            return m_vBaseDescriptor.GetValue( component );
        }

        public override void ResetValue( Object component ) {
            DefaultValueAttribute defaultValueAttribute = Attributes[ typeof( DefaultValueAttribute ) ] as DefaultValueAttribute;
            // For example, a property with DefaultValue(5) is reset to 5, while a property without
            // the attribute is set to null through the wrapped descriptor.
            SetValue( component, defaultValueAttribute != null ? defaultValueAttribute.Value : null );
        }

        public override void SetValue( Object component, Object value ) {
            m_vBaseDescriptor.SetValue( component, value );
        }

        public override bool ShouldSerializeValue( Object component ) {
            OracleProviderConnectionProperties properties = component as OracleProviderConnectionProperties;
            // Rejects null as well as any component that is not
            // OracleProviderConnectionProperties, before the serialization type is even examined.
            if( properties == null )
                throw new ArgumentException( @"Parameter must be non null and of type OracleProviderConnectionPropertiesAccessor.", @"component" );

            switch( m_vSerializationType ) {
                case OracleConnectionPropertySerializationType.Always:
                    return true;
                case OracleConnectionPropertySerializationType.Never:
                    return false;
                // Any other serialization type defers to the processor chosen in the constructor,
                // which is the shared default processor when no serialization attribute was
                // present.
                default:
                    return m_vShouldSerializeProcessor.ShouldSerialize( this, properties );
            }
        }

        /// <summary>
        /// Two descriptors with equal non-null names get equal hash codes.
        /// </summary>
        public override int GetHashCode() {
            if( m_vOracleConnectionPropertyName != null )
                return m_vOracleConnectionPropertyNameHashCode;
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Orders by Name using the invariant culture and ignoring case, so "UserId" and "userid"
    /// compare as 0; s_vComparer is a shared instance.
    /// </summary>
    internal class OracleConnectionPropertyDescriptorComparer : IComparer<OracleConnectionPropertyDescriptor> {
        public readonly static OracleConnectionPropertyDescriptorComparer s_vComparer = new OracleConnectionPropertyDescriptorComparer();

        public int Compare( OracleConnectionPropertyDescriptor x, OracleConnectionPropertyDescriptor y ) {
            return StringComparer.InvariantCultureIgnoreCase.Compare( x.Name, y.Name );
        }
    }
}
