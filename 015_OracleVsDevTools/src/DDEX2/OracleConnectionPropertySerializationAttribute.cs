/*
 * Attaches serialization rules to connection properties. Each attribute carries either a
 * serialization type or the type of a processor class. A processor decides, from the property
 * descriptor and the current connection properties, whether that property is written out. The
 * nested processors and the two static methods are these deciders, and each reads one value from
 * the connection properties or asks the connection string builder. Equality and hashing look only
 * at the serialization type, so attributes built from different processor types but the same
 * serialization type compare equal.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = false)]
  internal sealed class OracleConnectionPropertySerializationAttribute : Attribute
  {
    #region Fields
    private OracleConnectionPropertySerializationType m_vSerializationType;
    /// <summary>
    /// Defaults to the builder-backed processor, so attributes created from a serialization type
    /// still name a processor.
    /// </summary>
    private Type m_vSerializationProcessorType = typeof(OracleDefaultShouldSerializePropertyProcessor);
    #endregion Fields

    #region Static sInstances for SerializationAttribute
    /// <summary>
    /// Shared instances for the three serialization types; their processor type stays at the
    /// default.
    /// </summary>
    public static readonly OracleConnectionPropertySerializationAttribute Always = new OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType.Always);
    public static readonly OracleConnectionPropertySerializationAttribute Never = new OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType.Never);
    public static readonly OracleConnectionPropertySerializationAttribute UserDefined = new OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType.UserDefined);
    #endregion Static sInstances for SerializationAttribute

    #region Constructors
    public OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType serializationType)
    {
      m_vSerializationType = serializationType;
    }

    /// <summary>
    /// Leaves the serialization type at its enum default value and only replaces the processor
    /// type.
    /// </summary>
    public OracleConnectionPropertySerializationAttribute(Type type)
    {
      m_vSerializationProcessorType = type;
    }
    #endregion Constructors

    #region SerializationAttribute Overrides
    public override bool Equals(object value)
    {
      if (Object.ReferenceEquals(this, value))
        return true;
      OracleConnectionPropertySerializationAttribute oa = value as OracleConnectionPropertySerializationAttribute;
      return oa != null && m_vSerializationType == oa.m_vSerializationType;
    }

    /// <summary>
    /// Hashes the same single field that Equals compares, so equal attributes produce equal hash
    /// codes.
    /// </summary>
    public override int GetHashCode()
    {
      return m_vSerializationType.GetHashCode();
    }
    #endregion SerializationAttribute Overrides

    #region Properties
    public Type SerializationProcessorType
    {
      get { return m_vSerializationProcessorType; }
    }

    public OracleConnectionPropertySerializationType SerializationType
    {
      get { return m_vSerializationType; }
    }
    #endregion Properties

    #region Serialization Process classes
    internal abstract class OracleShouldSerializePropertyProcessor
    {
      public abstract bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp);
    }

    internal class OracleDefaultShouldSerializePropertyProcessor : OracleShouldSerializePropertyProcessor
    {
      public static OracleDefaultShouldSerializePropertyProcessor s_vDefaultProcessor = new OracleDefaultShouldSerializePropertyProcessor();
      public override bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
      {
        // Delegates to the connection string builder, keyed by the descriptor's property name.
        return cp.ConnectionPropertiesAccessor.ConnectionStringBuilder.ShouldSerialize(pd.Name);
      }
    }

    internal class NorvaTorPrivilegeShouldSerializePropertyProcessor : OracleShouldSerializePropertyProcessor
    {
      public override bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
      {
        string dbaPrivilege = cp.DBAPrivilege;
        // Not serialized when no privilege is set, or when it equals the Default role's name under
        // an invariant, case-sensitive comparison; any other value, such as another role name, is
        // written.
        if (dbaPrivilege == null || dbaPrivilege.Length == 0 || String.Compare(OracleProviderConnectionRoles.Default.ToString(), dbaPrivilege, StringComparison.InvariantCulture) == 0)
        {
          return false;
        }
        return true;
      }
    }

    internal class OraclePoolingShouldSerializePropertyProcessor : OracleShouldSerializePropertyProcessor
    {
      public override bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
      {
        // Written only when pooling is turned off; for example, Pooling false yields true.
        bool lpooling = cp.Pooling;
        return !lpooling;
      }
    }

    internal class OraclePersistSecurityInfoShouldSerializePropertyProcessor : OracleShouldSerializePropertyProcessor
    {
      public override bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
      {
        // Written exactly when PersistSecurityInfo is true.
        return cp.PersistSecurityInfo;
      }
    }

    public static bool DefaultShouldSerializeProcessor(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
    {
      return cp.ConnectionPropertiesAccessor.ConnectionStringBuilder.ShouldSerialize(pd.Name);
    }

    /// <summary>
    /// Treats only a null or empty privilege as not serialized; unlike the nested processor class,
    /// a value equal to the Default role is still written.
    /// </summary>
    public static bool DBAPrivilegeShouldSerializeProcessor(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
    {
      string dbaPrivilege = cp.DBAPrivilege;
      if (dbaPrivilege == null || dbaPrivilege.Length == 0)
      {
        return false;
      }
      return true;
    }
    #endregion Serialization Process classes
  }
}
