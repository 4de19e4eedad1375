/*
 * Supplies the custom attributes used for the provider's property and object metadata. The
 * category, display name and description attributes treat their text as a resource name in the
 * provider's resource manager, and keep the text as given when no resource is found. The
 * serialization attribute pairs a serialization mode with a processor type. That processor's
 * ShouldSerialize decides, from a descriptor and the connection properties, whether a property is
 * written to the connection string. The object type attributes turn a type name into an enum value
 * on demand, and the filter attributes tag properties with a bit mask of views and with an
 * internal name.
 */
using System;
using System.ComponentModel;
using Oracle.VsDevTools.Resources;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// All used derived classes to make sure the text are retrieved from the right resource manager, and not from .NET's System.ComponentModel
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  internal sealed class OracleCategoryAttribute : CategoryAttribute
  {
    public OracleCategoryAttribute()
    {
    }
    public OracleCategoryAttribute(string category)
      : base(category)
    {
    }
    /// <summary>
    /// CategoryAttribute passes its category text here as a resource name. The provider resource
    /// manager is tried first, and the framework lookup is used only when that returns null, so a
    /// provider resource whose name equals a standard category wins.
    /// </summary>
    protected override string GetLocalizedString(string resourceName)
    {
      string localizedString = OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
      if (localizedString == null)
        return base.GetLocalizedString(resourceName);

      return localizedString;
    }
  }

  [AttributeUsage(AttributeTargets.All)]
  internal sealed class OracleDisplayNameAttribute : DisplayNameAttribute
  {
    /// <summary>
    /// Set after the first lookup so the resource manager is asked at most once; without it, a
    /// localized text would itself be used as a resource name on the next read.
    /// </summary>
    bool m_vIsLocalized;
    public override string DisplayName
    {
      get
      {
        if (!m_vIsLocalized)
        {
          // DisplayNameValue holds the constructor text and serves as the resource key. On a hit
          // it is overwritten with the localized text; on a miss (null) the key itself is
          // returned.
          string localizedString = GetLocalizedString(DisplayNameValue);
          if (localizedString != null)
          {
            DisplayNameValue = localizedString;
          }
          m_vIsLocalized = true;
        }
        return DisplayNameValue;
      }
    }

    public OracleDisplayNameAttribute() :
      base()
    {
    }

    public OracleDisplayNameAttribute(string displayName) :
      base(displayName)
    {
    }

    private static string GetLocalizedString(string resourceName)
    {
      return OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
    }
  }

  [AttributeUsage(AttributeTargets.All)]
  internal sealed class OracleDescriptionAttribute : DescriptionAttribute
  {
    /// <summary>
    /// Same one-time lookup as the display name attribute: the first read replaces DescriptionValue
    /// with the resource text when one exists.
    /// </summary>
    bool m_vIsLocalized;
    public override string Description
    {
      get
      {
        if (!m_vIsLocalized)
        {
          string localizedString = GetLocalizedString(DescriptionValue);
          if (localizedString != null)
          {
            DescriptionValue = localizedString;
          }
          m_vIsLocalized = true;
        }
        return DescriptionValue;
      }
    }

    public OracleDescriptionAttribute() :
      base()
    {
    }

    public OracleDescriptionAttribute(string description) :
      base(description)
    {
    }

    private static string GetLocalizedString(string resourceName)
    {
      return OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
    }
  }

  /// <summary>
  /// Used to decorate a property of OracleConnectionProperties with information that indicates whether this property
  /// is to be serialized to the connection string builder depending on the run-time state of the object.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
  internal sealed class OracleConnectionPropertySerializationAttribute : Attribute
  {
    /// <summary>
    /// Shared instances for the three modes; each keeps the default processor type.
    /// </summary>
    public static readonly OracleConnectionPropertySerializationAttribute Always = new OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType.Always);
    public static readonly OracleConnectionPropertySerializationAttribute Never = new OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType.Never);
    public static readonly OracleConnectionPropertySerializationAttribute UserDefined = new OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType.UserDefined);

    /// <summary>
    /// Processor used when the attribute is built from a serialization type; the Type constructor
    /// replaces it.
    /// </summary>
    System.Type m_vSerializationProcessorType = typeof(OracleDefaultShouldSerializePropertyProcessor);
    OracleConnectionPropertySerializationType m_vSerializationType;
    public System.Type SerializationProcessorType
    {
      get
      {
        return m_vSerializationProcessorType;
      }
    }

    public OracleConnectionPropertySerializationType SerializationType
    {
      get
      {
        return m_vSerializationType;
      }
    }

    public OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType serializationType)
    {
      m_vSerializationType = serializationType;
    }

    /// <summary>
    /// Sets only the processor type, so SerializationType stays at the enum's zero value.
    /// </summary>
    public OracleConnectionPropertySerializationAttribute(Type type)
    {
      m_vSerializationProcessorType = type;
    }

    /// <summary>
    /// Equality and the hash below use only the serialization type, so two attributes that differ
    /// only in processor type compare equal.
    /// </summary>
    public override bool Equals(object value)
    {
      if (Object.ReferenceEquals(this, value))
        return true;

      OracleConnectionPropertySerializationAttribute attr = value as OracleConnectionPropertySerializationAttribute;
      return (attr != null && m_vSerializationType == attr.m_vSerializationType);
    }

    public override int GetHashCode()
    {
      return m_vSerializationType.GetHashCode();
    }

    /// <summary>
    /// Asks the connection string builder whether the property, keyed by the descriptor's name,
    /// should be written; this is the same test as the default processor class.
    /// </summary>
    public static bool DefaultShouldSerializeProcessor(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
    {
      return cp.ConnectionPropertiesAccessor.ConnectionStringBuilder.ShouldSerialize(pd.Name);
    }

    /// <summary>
    /// A null or empty DBA privilege is left out; any other text, including the default role's
    /// name, is written.
    /// </summary>
    public static bool DBAPrivilegeShouldSerializeProcessor(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
    {
      string value = cp.DBAPrivilege;
      if (value == null || value.Length == 0)
        return false;
      return true;
    }

    /// <summary>
    /// Base for the strategies named by SerializationProcessorType; each subclass decides whether
    /// one property goes to the connection string, given the current connection properties.
    /// </summary>
    internal abstract class OracleShouldSerializePropertyProcessor
    {
      public abstract bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp);
    }

    internal class OracleDefaultShouldSerializePropertyProcessor : OracleShouldSerializePropertyProcessor
    {
      public override bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
      {
        return cp.ConnectionPropertiesAccessor.ConnectionStringBuilder.ShouldSerialize(pd.Name);
      }

      /// <summary>
      /// Shared instance, so callers need not create their own default processor.
      /// </summary>
      public static OracleDefaultShouldSerializePropertyProcessor s_vDefaultProcessor = new OracleDefaultShouldSerializePropertyProcessor();
    }

    // Handles the DBAPrivilege case
    internal class NorvaTorPrivilegeShouldSerializePropertyProcessor : OracleShouldSerializePropertyProcessor
    {
      /// <summary>
      /// Unlike the static DBA check above, this also skips a value equal to the default role's
      /// name, compared with invariant culture and case-sensitively: the text Default is not
      /// written, while any other non-empty role text is.
      /// </summary>
      public override bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
      {
        string value = cp.DBAPrivilege;
        if (value == null || value.Length == 0 || String.Compare(OracleProviderConnectionRoles.Default.ToString(), value, StringComparison.InvariantCulture) == 0)
          return false;
        return true;
      }
    }

    // Handles the pooling property
    internal class OraclePoolingShouldSerializePropertyProcessor : OracleShouldSerializePropertyProcessor
    {
      /// <summary>
      /// Only false is written; a pooling value of true is left out of the connection string.
      /// </summary>
      public override bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
      {
        bool value = cp.Pooling;
        return (!value);
      }
    }

    // handles the PersistSecurityInfo property
    internal class OraclePersistSecurityInfoShouldSerializePropertyProcessor : OracleShouldSerializePropertyProcessor
    {
      /// <summary>
      /// PersistSecurityInfo is written only when it is true.
      /// </summary>
      public override bool ShouldSerialize(OracleConnectionPropertyDescriptor pd, OracleProviderConnectionProperties cp)
      {
        return cp.PersistSecurityInfo;
      }
    }
  }

#region interface for dynamic data provider support

  /// <summary>
  /// Associates a provider object type name with the decorated element.
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  internal class OracleProviderObjectTypeAttribute : System.Attribute
  {
		private String m_vProviderObjectTypeName;

		public String ProviderObjectTypeName
		{
			get { return m_vProviderObjectTypeName; }
		}

		/// <summary>
		/// INVALID doubles as the not-yet-resolved marker, so if the name maps to INVALID the
		/// lookup runs again on every read.
		/// </summary>
		private OracleProviderObjectTypes m_vProviderObjectType = OracleProviderObjectTypes.INVALID;

		public OracleProviderObjectTypes ProviderObjectType
		{
			get
			{
				if (m_vProviderObjectType == OracleProviderObjectTypes.INVALID)
				{
					// Resolved on first read rather than in the constructor, from the stored type
					// name.
					m_vProviderObjectType = OracleProviderObjectTypeNames.GetProviderObjectType(m_vProviderObjectTypeName);
				}
				return m_vProviderObjectType;
			}
		}

		public OracleProviderObjectTypeAttribute(String providerObjectTypeName)
		{
			m_vProviderObjectTypeName = providerObjectTypeName;
		}
  }


  [AttributeUsage(AttributeTargets.All)]
  internal sealed class OracleProviderCollectionTypeAttribute : OracleProviderObjectTypeAttribute
  {
    public OracleProviderCollectionTypeAttribute(String providerObjectTypeName) : base(providerObjectTypeName)
    {
				// The base constructor has already stored the name. This check rejects any name
				// that is not a category type, and the exception surfaces wherever the attribute
				// is instantiated through reflection.
				if (!OracleProviderObjectTypeNames.IsCategoryType(providerObjectTypeName))
				{
						throw new ArgumentException(String.Format("The collection type name {0} does not exist!", providerObjectTypeName));
				}
    }

  }

    /// <summary>
    /// Provides information about which pages the property is shown in
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class OracleFilterPropertyAttribute : Attribute
    {
        /// <summary>
        /// Defaults to all 32 bits, so a property without an explicit Context appears on every
        /// page.
        /// </summary>
        private uint m_vContext = (uint) PropertyContext.All;
        [Flags]
        internal enum PropertyContext : uint
        {
            ObjectsView   = 1 << 0,
            SchemasView   = 1 << 1,
            /// <summary>
            /// All is not just all defined flags, but all 32 bits
            /// </summary>
            All           = 0xFFFFFFFF
        };

        public uint Context
        {
            get { return m_vContext; }
            set { m_vContext = value; }
        }

        public OracleFilterPropertyAttribute()
        {
        }

        /// <summary>
        /// Allows this filter property to match any other filter property, not only identical ones.
        /// This implementation returns true if m_vContext and another passed attribute's context are NOT
        /// mutually exclusive. As such, the "All" context setting shows up on all pages.
        /// </summary>
        public override bool Match(object obj)
        {
            // Objects that are not filter attributes never match.
            OracleFilterPropertyAttribute attr = obj as OracleFilterPropertyAttribute;
            if (attr == null) return false;

            // The same instance always matches itself, even with a Context of 0, which would
            // otherwise match nothing.
            if (attr == this) return true;

            // For example, ObjectsView (1) against SchemasView (2) gives 1 & 2 = 0, so there is no
            // match; All against SchemasView gives 2, a match.
            return ((attr.m_vContext & m_vContext) != 0);
        }

    }

  /// <summary>
  /// Carries a fixed internal name for a filter property, set only through the constructor.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  internal sealed class OracleFilterPropertyInternalNameAttribute : Attribute
  {
    String m_vInternalName;
    public String InternalName
    {
      get { return m_vInternalName; }
    }

    public OracleFilterPropertyInternalNameAttribute(String internalName)
    {
      m_vInternalName = internalName;
    }
  }

  
#endregion // interface for dynamic data provider support

}
