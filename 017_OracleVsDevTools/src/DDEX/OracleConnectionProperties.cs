/*
 * Holds the settings of an Oracle data connection in a single provider connection string builder
 * and exposes them to Visual Studio's data designers in three ways: as typed properties, as a
 * property grid, and as a dictionary view. Every typed property reads and writes the builder
 * through the string indexer. The indexer raises PropertyChanged, and that event clears the cached
 * connection identifier that EquivalentTo compares. A lazily built array of
 * OraclePropertyDescriptor wrappers renames each CLR property to its connection keyword, so grids
 * and dictionary views see keys such as "USER ID". The array shares its index order with the
 * sorted static keyword tables. Serialization walks the sorted property table, quotes values
 * through GetValueAsString, and leaves passwords out of the display form. The static constructor
 * must sort every table first, because every name lookup is a binary search.
 */
namespace Oracle.VsDevTools.DDEX
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Common;
	using System.Reflection;
	using System.Text;
	using System.Text.RegularExpressions;
	using Microsoft.VisualStudio.Data;
	using Oracle.Management.Omo.DbProvider;

	/// <summary>
	/// The IDictionary, ICollection and IEnumerable members are implemented explicitly on top of
	/// the base class, and their keys are connection keywords rather than CLR property names.
	/// </summary>
	internal class OracleConnectionProperties : DataConnectionProperties, ICustomTypeDescriptor, IDictionary, ICollection, IEnumerable
	{
		#region Private ConnectionPropertyInfo class

		// Important: if the order of the elements is changed, make sure to keep both the
		// constructor below and the static constructor's array initialization in synch.
		private class ConnectionPropertyInfo
		{
			public ConnectionPropertyInfo()
			{
			}

			/// <summary>
			/// Pairs a connection keyword with the CLR property that stores it. isSensitive drops
			/// the entry from ToDisplayString, and shouldAlwaysSerialize writes it even when the
			/// builder would not.
			/// </summary>
			public ConnectionPropertyInfo(string internalPropertyName,
				string propertyName, bool isSensitive, bool shouldAlwaysSerialize)
			{
				this.m_vInternalPropertyName = internalPropertyName;
				this.m_vPropertyName = propertyName;
				this.m_vIsSensitive = isSensitive;
				this.m_vShouldAlwaysSerialize = shouldAlwaysSerialize;
			}

			/// <summary>
			/// The connection keyword, for example "DATA SOURCE"; the static table is sorted on
			/// this field.
			/// </summary>
			internal string m_vInternalPropertyName = null;
			/// <summary>
			/// The CLR property name that ConnectionProperties matches against the reflected
			/// descriptors.
			/// </summary>
			internal string m_vPropertyName = null;
			internal bool m_vIsSensitive = false;
			internal bool m_vShouldAlwaysSerialize = false;
		}

		#endregion Private ConnectionPropertyInfo class

		#region Private InternalPropertyNameComparer class

		// Straight compare of vInternalPropertyName.
		private class InternalPropertyNameComparer : IComparer<ConnectionPropertyInfo>
		{
			/// <summary>
			/// Orders entries by keyword with the invariant culture; the static constructor uses it
			/// so the info table ends in the same order as the sorted keyword array.
			/// </summary>
			public int Compare(ConnectionPropertyInfo x, ConnectionPropertyInfo y)
			{
				return String.Compare(x.m_vInternalPropertyName, y.m_vInternalPropertyName, StringComparison.InvariantCulture);
			}

			/// <summary>
			/// Shared instance, because the comparer holds no state.
			/// </summary>
			internal static InternalPropertyNameComparer s_vComparer = new InternalPropertyNameComparer();
		}

		#endregion Private InternalPropertyNameComparer class

		#region Private OraclePropertyDescriptor class

		// This exists so that we can override the name of the property, which is used
		// by the key/value and IDictionary interfaces too.
		private class OraclePropertyDescriptor : PropertyDescriptor
		{
			/// <summary>
			/// Keyword reported as Name; it stays null only if the descriptor was built from a
			/// non-Oracle descriptor with a null name.
			/// </summary>
			string m_vOracleConnectionPropertyName = null;
			int m_vOracleConnectionPropertyNameHashCode = 0;
			Type m_vComponentType = null;
			Type m_vPropertyType = null;
			/// <summary>
			/// The reflected CLR property descriptor that actually gets and sets values; when one
			/// wrapper wraps another, both share this innermost descriptor.
			/// </summary>
			PropertyDescriptor m_vBaseDescriptor = null;

			/// <summary>
			/// Re-wrapping a descriptor with ReadOnlyAttribute.Yes, as IntegratedSecurity does, is
			/// what makes a field read-only here.
			/// </summary>
			public override bool IsReadOnly { get { return Attributes.Contains(ReadOnlyAttribute.Yes); } }

			public override Type PropertyType { get { return m_vPropertyType; } }

			public override Type ComponentType { get { return m_vComponentType; } }

			/// <summary>
			/// Returns the keyword instead of the CLR property name, so property grids and the
			/// KeyValueDictionary keys use names like "USER ID".
			/// </summary>
			public override string Name 
			{
				get
				{
					if (m_vOracleConnectionPropertyName != null) return m_vOracleConnectionPropertyName;
					return base.Name;
				}
			}

			/// <summary>
			/// Returns the keyword's hash, so hashing agrees with the overridden Name.
			/// </summary>
			protected override int NameHashCode
			{
				get 
				{
					if (m_vOracleConnectionPropertyName != null) 
						return m_vOracleConnectionPropertyNameHashCode;
					return base.NameHashCode; 
				}
			}

			/// <summary>
			/// Same hash as NameHashCode, so two wrappers of one keyword hash alike.
			/// </summary>
			public override int GetHashCode()
			{
				if (m_vOracleConnectionPropertyName != null) 
					return m_vOracleConnectionPropertyNameHashCode;
				return base.GetHashCode(); 
			}

			/// <summary>
			/// When the wrapped descriptor is itself an OraclePropertyDescriptor, its keyword,
			/// types and inner descriptor are copied and oracleConnectionPropertyName is ignored,
			/// which lets IntegratedSecurity pass null and keep the keyword. The base constructor
			/// merges the new attributes over the wrapped ones.
			/// </summary>
			public OraclePropertyDescriptor(string oracleConnectionPropertyName,
				PropertyDescriptor descriptor, Attribute[] attributes):
				base(descriptor, attributes)
			{
				OraclePropertyDescriptor vOraDescriptor = descriptor as OraclePropertyDescriptor;
				if (vOraDescriptor != null)
				{
					m_vOracleConnectionPropertyName = vOraDescriptor.m_vOracleConnectionPropertyName;
					m_vComponentType = vOraDescriptor.m_vComponentType;
					m_vPropertyType = vOraDescriptor.m_vPropertyType;
					m_vBaseDescriptor = vOraDescriptor.m_vBaseDescriptor;
				}
				else
				{
					m_vOracleConnectionPropertyName = oracleConnectionPropertyName;
					m_vComponentType = descriptor.ComponentType;
					m_vPropertyType = descriptor.PropertyType;
					m_vBaseDescriptor = descriptor;
				}

				// Cached once, because the keyword never changes after construction.
				if (m_vOracleConnectionPropertyName != null) m_vOracleConnectionPropertyNameHashCode = m_vOracleConnectionPropertyName.GetHashCode();
			}

			/// <summary>
			/// Every property can be reset; ResetValue applies the DefaultValueAttribute through
			/// Reset(string).
			/// </summary>
			public override bool CanResetValue(object component)
			{
				return true; 
			}

			public override object GetValue(object component)
			{
				// VS requires that the value of the SERVICE_NAME for the database
				// picker be non-null. Set up the (Local Database) lie.
				object vValue = m_vBaseDescriptor.GetValue(component);
				string s = vValue as string;
				// Only an empty DATA SOURCE string is replaced. A null value (key absent) and
				// every other keyword pass through unchanged, and the DataSource setter turns the
				// alias back into an empty string.
				if (s != null && s.Length == 0 && String.Compare(m_vOracleConnectionPropertyName, s_vDataSourcePropertyName, StringComparison.InvariantCulture) == 0)
					return s_vLocalTNSAlias;
				return vValue;
			}

			public override void ResetValue(object component)
			{
				// Any component that is not an OracleConnectionProperties, including null, throws
				// ArgumentException.
				OracleConnectionProperties vProperties = component as OracleConnectionProperties;
				if (vProperties != null)
					vProperties.Reset(Name);
				else
					throw new ArgumentException("Parameter must be non null and of type OracleConnectionProperties.",
						"component");
			}

			public override void SetValue(object component, object value)
			{
				// Goes through the CLR setter, so DataSource and DBAPrivilege apply their value
				// mapping and the indexer raises PropertyChanged.
				m_vBaseDescriptor.SetValue(component, value);
			}

			public override bool ShouldSerializeValue(object component)
			{
				// Defers to the owner's persistence rule, so the grid's bold/default state matches
				// what ToFullString writes.
				OracleConnectionProperties vProperties = component as OracleConnectionProperties;
				if (vProperties != null)
					return vProperties.ShouldPersistProperty(Name);
                else
                    throw new ArgumentException("Parameter must be non null and of type OracleConnectionProperties.", "component");

			}
		}

		#endregion Private OraclePropertyDescriptor class

		// Connection property publics.
		public const string s_vConnectionLifeTimePropertyName = "CONNECTION LIFETIME";
		public const string s_vConnectionTimeoutPropertyName = "CONNECTION TIMEOUT";
		public const string s_vContextConnectionPropertyName = "CONTEXT CONNECTION";
		public const string s_vDataSourcePropertyName = "DATA SOURCE";
		public const string s_vDBAPrivilegePropertyName = "DBA PRIVILEGE";
		public const string s_vDecrPoolSizePropertyName = "DECR POOL SIZE";
		public const string s_vEnlistPropertyName = "ENLIST";
		public const string s_vHAEventsPropertyName = "HA EVENTS";
		public const string s_vIncrPoolSizePropertyName = "INCR POOL SIZE";
		public const string s_vLoadBalancingPropertyName = "LOAD BALANCING";
		public const string s_vMaxPoolSizePropertyName = "MAX POOL SIZE";
		public const string s_vMetadataPoolingPropertyName = "METADATA POOLING";
		public const string s_vMinPoolSizePropertyName = "MIN POOL SIZE";
		public const string s_vPasswordPropertyName = "PASSWORD";
		public const string s_vPersistSecurityInfoPropertyName = "PERSIST SECURITY INFO";
		public const string s_vPoolingPropertyName = "POOLING";
		public const string s_vProxyPasswordPropertyName = "PROXY PASSWORD";
		public const string s_vProxyUserIDPropertyName = "PROXY USER ID";
		public const string s_vStatementCachePurgePropertyName = "STATEMENT CACHE PURGE";
		public const string s_vStatementCacheSizePropertyName = "STATEMENT CACHE SIZE";
		public const string s_vUserIDPropertyName = "USER ID";
		public const string s_vValidateConnectionPropertyName = "VALIDATE CONNECTION";

		// We use this to check whether we should reset the user id and password fields.
		public const string s_vNativeAuthenticationUserId = "/";

		// The valid connection privilege roles that Oracle recognizes.
		public const string s_vDefaultRole = "Default";
		public const string s_vSysdbaRole = "SYSDBA";
		public const string s_vSysoperRole = "SYSOPER";

		// The way we trick VS into displaying (Local Database) as the database.
		public const string s_vLocalTNSAlias = "(Local Database)";

		/// <summary>
		/// Kept only in this object and never written into the connection string; IsComplete
		/// returns true while it is set.
		/// </summary>
		private bool m_vIntegratedSecurity = false;
		/// <summary>
		/// The single store of all connection values; the typed properties, the indexer and both
		/// serializers read it.
		/// </summary>
		private DbConnectionStringBuilder m_vStringBuilder = null;

        /// <summary>
        /// This is so that when we open multiple connections to the same database, we don't
        /// get prompted for the connection information over and over again.
        /// </summary>

		private bool m_vIsNew = false;

        /// <summary>
        /// This just keeps it parsed and hashed so that there's less overhead here.
        /// </summary>

		private string m_vIdentifier = null;

		/// <summary>
		/// A plain label that is not part of the connection string or the identifier.
		/// </summary>
		private string m_vConnectionName = null;

        /// <summary>
        /// This is an ordered array of PropertyDescriptors corresponding to the ConnectionProperties
        /// array.
        /// </summary>

        private PropertyDescriptor[] m_vOracleConnectionProperties = null;

        /// <summary>
        /// This is a dictionary from the property name to value.
        /// </summary>

		private Dictionary<string, object> m_vKeyValueDictionary = null;
		/// <summary>
		/// Created on the first Identifier read and left subscribed; it only nulls m_vIdentifier.
		/// </summary>
		private DataConnectionPropertyChangedEventHandler m_vIdentifierEventHandler = null;

		/// <summary>
		/// Keywords made read-only in the grid while IntegratedSecurity is true; sorted by the
		/// static constructor so binary search works.
		/// </summary>
		static private string[] s_vIntegratedSecurityDisablingProperties =
		{
			s_vUserIDPropertyName,
			s_vPasswordPropertyName,
			s_vPersistSecurityInfoPropertyName,
			s_vProxyUserIDPropertyName,
			s_vProxyPasswordPropertyName
		};

		/// <summary>
		/// Keywords joined into Identifier. After sorting the order is DATA SOURCE, DBA PRIVILEGE,
		/// PROXY USER ID, USER ID.
		/// </summary>
		static private string[] s_vConnectionIdentifierProperties =
		{
			s_vUserIDPropertyName,
			s_vDataSourcePropertyName,
			s_vProxyUserIDPropertyName,
			s_vDBAPrivilegePropertyName
		};

		/// <summary>
		/// The table IsSensitive searches; it must stay sorted.
		/// </summary>
		static private string[] s_vConnectionPasswordProperties =
		{
			s_vPasswordPropertyName,
			s_vProxyPasswordPropertyName
		};

		/// <summary>
		/// GetBasicProperties returns this same shared array to every caller.
		/// </summary>
		static private string[] s_vConnectionBasicProperties =
		{
			s_vUserIDPropertyName,
			s_vPasswordPropertyName,
			s_vDataSourcePropertyName,
			s_vDBAPrivilegePropertyName
		};

		/// <summary>
		/// Sorted by keyword in the static constructor. Index i here must name the same property as
		/// index i of s_vOracleConnectionProperties. GetProperty finds a name in that array and
		/// then indexes ConnectionProperties, which is built from this table.
		/// </summary>
		static private ConnectionPropertyInfo[] s_vOracleConnectionPropertiesInfo =
		{
			new ConnectionPropertyInfo(s_vConnectionLifeTimePropertyName, "ConnectionLifeTime", false, false),
			new ConnectionPropertyInfo(s_vConnectionTimeoutPropertyName, "ConnectionTimeout", false, false),
			new ConnectionPropertyInfo(s_vContextConnectionPropertyName, "ContextConnection", false, false),
			new ConnectionPropertyInfo(s_vDataSourcePropertyName, "DataSource", false, true),
			new ConnectionPropertyInfo(s_vDBAPrivilegePropertyName, "DBAPrivilege", false, false),
			new ConnectionPropertyInfo(s_vDecrPoolSizePropertyName, "DecrPoolSize", false, false),
			new ConnectionPropertyInfo(s_vEnlistPropertyName, "Enlist", false, false),
			new ConnectionPropertyInfo(s_vHAEventsPropertyName, "HAEvents", false, false),
			new ConnectionPropertyInfo(s_vIncrPoolSizePropertyName, "IncrPoolSize", false, false),
			new ConnectionPropertyInfo(s_vLoadBalancingPropertyName, "LoadBalancing", false, false),
			new ConnectionPropertyInfo(s_vMaxPoolSizePropertyName, "MaxPoolSize", false, false),
			new ConnectionPropertyInfo(s_vMetadataPoolingPropertyName, "MetadataPooling", false, false),
			new ConnectionPropertyInfo(s_vMinPoolSizePropertyName, "MinPoolSize", false, false),
			new ConnectionPropertyInfo(s_vPasswordPropertyName, "Password", true, false),
			new ConnectionPropertyInfo(s_vPersistSecurityInfoPropertyName, "PersistSecurityInfo", false, false),
			new ConnectionPropertyInfo(s_vPoolingPropertyName, "Pooling", false, false),
			new ConnectionPropertyInfo(s_vProxyPasswordPropertyName, "ProxyPassword", true, false),
			new ConnectionPropertyInfo(s_vProxyUserIDPropertyName, "ProxyUserID", false, false),
			new ConnectionPropertyInfo(s_vStatementCachePurgePropertyName, "StatementCachePurge", false, false),
			new ConnectionPropertyInfo(s_vStatementCacheSizePropertyName, "StatementCacheSize", false, false),
			new ConnectionPropertyInfo(s_vUserIDPropertyName, "UserID", false, true),
			new ConnectionPropertyInfo(s_vValidateConnectionPropertyName, "ValidateConnection", false, false)
		};

		/// <summary>
		/// Sorted keyword table used as the binary-search key for Contains, GetProperty and
		/// IntegratedSecurity.
		/// </summary>
		static private string[] s_vOracleConnectionProperties =
		{
			s_vConnectionLifeTimePropertyName,
			s_vConnectionTimeoutPropertyName,
			s_vContextConnectionPropertyName,
			s_vDataSourcePropertyName,
			s_vDBAPrivilegePropertyName,
			s_vDecrPoolSizePropertyName,
			s_vEnlistPropertyName,
			s_vHAEventsPropertyName,
			s_vIncrPoolSizePropertyName,
			s_vLoadBalancingPropertyName,
			s_vMaxPoolSizePropertyName,
			s_vMetadataPoolingPropertyName,
			s_vMinPoolSizePropertyName,
			s_vPasswordPropertyName,
			s_vPersistSecurityInfoPropertyName,
			s_vPoolingPropertyName,
			s_vProxyPasswordPropertyName,
			s_vProxyUserIDPropertyName,
			s_vStatementCachePurgePropertyName,
			s_vStatementCacheSizePropertyName,
			s_vUserIDPropertyName,
			s_vValidateConnectionPropertyName
		};

		/// <summary>
		/// Filled once from the sorted keywords and returned by OrderedProperties.
		/// </summary>
		static private StringCollection s_vOrderedConnectionProperties = new StringCollection();

		static private Attribute[] s_vReadOnlyYesAttributes = { ReadOnlyAttribute.Yes };
		static private Attribute[] s_vReadOnlyNoAttributes = { ReadOnlyAttribute.No };
		static private Attribute[] s_vReadOnlyNoPasswordTextAttributes = { ReadOnlyAttribute.No, PasswordPropertyTextAttribute.Yes };
		static private Attribute[] s_vPasswordTextAttribute =  { PasswordPropertyTextAttribute.Yes };
		
		/// <summary>
		/// Matches an equals sign, optional spaces, a double-quoted run with no inner double quote
		/// (captured as quoted, quotes included), then optional spaces. For the text DATA SOURCE =
		/// "a b" ; it captures "a b" with its quotes.
		/// </summary>
		protected static Regex s_vRegularExpression = new Regex(
			@"=[ ]*(?<quoted>""[^""]*"")[ ]*", 
			RegexOptions.Compiled | RegexOptions.Singleline);  

		#region Retrievals

        [Browsable(false)]
        protected PropertyDescriptor[] ConnectionProperties
        {
            get
            {
                // Built once per instance. GetProperties is called with noCustomTypeDesc true, so
                // it reflects the CLR properties instead of calling back into this class's
                // ICustomTypeDescriptor.GetProperties, which reads this property.
                if (m_vOracleConnectionProperties == null)
                {
                    PropertyDescriptorCollection vProperties = System.ComponentModel.TypeDescriptor.GetProperties(this, true);
                    m_vOracleConnectionProperties = new PropertyDescriptor[s_vOracleConnectionPropertiesInfo.Length];
                    for (int i = 0; i < s_vOracleConnectionPropertiesInfo.Length; i++)
                    {
						ConnectionPropertyInfo vConnectionPropertyInfo = s_vOracleConnectionPropertiesInfo[i];
                        string vOracleConnectionPropertyName = vConnectionPropertyInfo.m_vPropertyName;
                        foreach (PropertyDescriptor vProperty in vProperties)
                        {
                            // Matches the CLR property name exactly; a slot with no match stays
                            // null.
                            if (String.Compare(vOracleConnectionPropertyName, vProperty.Name, StringComparison.InvariantCulture) == 0)
                            {
                                // The wrapper takes the keyword as its Name, so the slot for
                                // "DataSource" reports "DATA SOURCE".
                                m_vOracleConnectionProperties[i] = new OraclePropertyDescriptor(
									vConnectionPropertyInfo.m_vInternalPropertyName,
									vProperty, null);
                                break;
                            }
                        }
                    }
                }

                return m_vOracleConnectionProperties;
            }
        }

		[Browsable(false)]
		protected Dictionary<string, object> KeyValueDictionary
		{
			get
			{
				// Values are read once through the descriptors, so an empty DATA SOURCE appears
				// here as (Local Database). Later builder changes do not update this dictionary.
				if (m_vKeyValueDictionary == null)
				{
					m_vKeyValueDictionary = new Dictionary<string, object>(s_vOracleConnectionPropertiesInfo.Length);
					PropertyDescriptor[] vProperties = ConnectionProperties;
					foreach (PropertyDescriptor vProperty in vProperties)
						m_vKeyValueDictionary.Add(
							vProperty.Name, vProperty.GetValue(this));
				}
	
				return m_vKeyValueDictionary;
			}
		}

        /// <summary>
        /// Gets a cached connection identifier string that identifies this connection.
        /// </summary>

		[Browsable(false)]
		public string Identifier
		{
			get
			{
				// Rebuilt only when cleared. Parse, the indexer setter and the empty-privilege
				// path of DBAPrivilege clear it.
				if (m_vIdentifier == null)
				{
					m_vIdentifier = this.GetConnectionIdentifier();

					// The handler is attached at most once per instance, and it nulls
					// m_vIdentifier on every PropertyChanged.
					if (m_vIdentifierEventHandler == null)
					{
						m_vIdentifierEventHandler = new DataConnectionPropertyChangedEventHandler
							(this.UpdateConnectionIdentifier); 
						this.PropertyChanged += m_vIdentifierEventHandler;
					}
				}

				return m_vIdentifier;
			}
		}

        /// <summary>
        /// This is so that when we open multiple connections to the same database, we don't
        /// get prompted for the connection information over and over again.
        /// </summary>

		[Browsable(false)]
		public bool IsNew
		{
			get { return m_vIsNew; }
		}

		[Browsable(false)]
		protected override StringCollection OrderedProperties
		{
			get { return s_vOrderedConnectionProperties; }
		}

		[Browsable(false)]
		public bool IntegratedSecurity
		{
			get { return m_vIntegratedSecurity; }
			// Only the grid descriptors change; the stored user id and password values are left as
			// they are.
			set 
			{
				m_vIntegratedSecurity = value;
                PropertyDescriptor[] vProperties = ConnectionProperties;
                // Each of the five keywords is found by binary search in the sorted keyword array,
                // whose indices match ConnectionProperties. Its cached descriptor is then replaced
                // with one marked read-only when value is true or editable when false.
                for (int i = 0; i < s_vIntegratedSecurityDisablingProperties.Length; i++)
                {
                    int j = Array.BinarySearch(s_vOracleConnectionProperties, s_vIntegratedSecurityDisablingProperties[i]);
                    if (j >= 0)
                    {
                        vProperties[j] = new OraclePropertyDescriptor(null, vProperties[j]
							, value ? s_vReadOnlyYesAttributes : s_vReadOnlyNoAttributes);
                    }
                }
			}
		}


		[BasicProperty(true)]
		[OracleDisplayName("Data Source")]
		[OracleDescription("DataSourceDescription")]
		[OracleCategory("SourceCategoryName")]
		[DefaultValue("")]
		[TypeConverter(typeof(OracleDataSourceConverter))]
		[Name(s_vDataSourcePropertyName)]
		[Browsable(true)]
		public string DataSource
		{
			// Returns the raw stored value; the (Local Database) substitution happens only in
			// OraclePropertyDescriptor.GetValue.
			get { return (string) this[s_vDataSourcePropertyName]; }

			set 
			{
				// Properly "unspoof" the value of "local TNS alias".
				if (String.Compare(value, s_vLocalTNSAlias, StringComparison.InvariantCulture) == 0) 
					value = ""; 
				this[s_vDataSourcePropertyName] = value;
			}
		}

		[TypeConverter(typeof(NorvaTorPrivilegeConverter))]
		[Browsable(true)]
		[OracleDisplayName("DBA Privilege")]
		[OracleDescription("DBAPrivilegeDescription")]
		[OracleCategory("SourceCategoryName")]
		[DefaultValue("")]
		[Name(s_vDBAPrivilegePropertyName)]
		[BasicProperty(true)]
		public string DBAPrivilege
		{
			get
			{
				// An empty stored privilege reads as Default, and an absent key reads as null.
				string vPrivilege = (string)this[s_vDBAPrivilegePropertyName];
				if (vPrivilege != null && vPrivilege.Length == 0) return s_vDefaultRole;
				return vPrivilege;
			}

			set 
			{
				// Default and the empty string both remove the keyword instead of storing an empty
				// value. That path skips the indexer and raises no PropertyChanged, so the cached
				// identifier is cleared here by hand.
				if (String.Compare(s_vDefaultRole, value, StringComparison.InvariantCulture) == 0) value = "";
				if (value != null && value.Length == 0)
				{
					m_vStringBuilder.Remove(s_vDBAPrivilegePropertyName);
					m_vIdentifier = null;
					return ;
				}
				// Any other value, for example SYSDBA, is stored through the indexer, which raises
				// PropertyChanged.
				this[s_vDBAPrivilegePropertyName] = value;
			}
		}

		[Name(s_vEnlistPropertyName)]
		[OracleDescription("EnlistDescription")]
		[OracleCategory("PoolingCategoryName")]
		[DefaultValue("true")]
		[TypeConverter(typeof(OracleEnlistConverter))]
		[Browsable(true)]
		[OracleDisplayName("Enlist")]
		public string Enlist
		{
			get { return (string)this[s_vEnlistPropertyName]; }
			set { this[s_vEnlistPropertyName] = value; }
		}

		[Browsable(true)]
		[BasicProperty(true)]
		[Name(s_vUserIDPropertyName)]
		[OracleDisplayName("User Id")]
		[OracleDescription("UserIdDescription")]
		[OracleCategory("SecurityCategoryName")]
		[DefaultValue("")]
		public string UserID
		{
			get { return (string)this[s_vUserIDPropertyName]; }
			set { this[s_vUserIDPropertyName] = value; }
		}

		[Name(s_vPasswordPropertyName)]
		[Browsable(true)]
		[OracleDisplayName("Password")]
		[OracleDescription("PasswordDescription")]
		[OracleCategory("SecurityCategoryName")]
		[DefaultValue("")]
		[BasicProperty(true)]
		[PasswordPropertyText(true)]
		public string Password
		{
			get { return (string)this[s_vPasswordPropertyName]; }
			set { this[s_vPasswordPropertyName] = value; }
		}

		[OracleCategory("PoolingCategoryName")]
		[Browsable(true)]
		[Name(s_vConnectionLifeTimePropertyName)]
		[OracleDisplayName("Connection Lifetime")]
		[OracleDescription("ConnectionLifetimeDescription")]
		[DefaultValue(0)]
		public int ConnectionLifeTime
		{
			get { return (int)this[s_vConnectionLifeTimePropertyName]; }
			set { this[s_vConnectionLifeTimePropertyName] = value; }
		}

		[Browsable(true)]
		[DefaultValue(5)]
		[Name(s_vIncrPoolSizePropertyName)]
		[OracleDisplayName("Incr Pool Size")]
		[OracleDescription("IncrPoolSizeDescription")]
		[OracleCategory("PoolingCategoryName")]
		public int IncrPoolSize
		{
			get { return (int)this[s_vIncrPoolSizePropertyName]; }
			set { this[s_vIncrPoolSizePropertyName] = value; }
		}

		[OracleDescription("DecrPoolSizeDescription")]
		[Browsable(true)]
		[DefaultValue(5)]
		[Name(s_vDecrPoolSizePropertyName)]
		[OracleDisplayName("Decr Pool Size")]
		[OracleCategory("PoolingCategoryName")]
		public int DecrPoolSize
		{
			get { return (int)this[s_vDecrPoolSizePropertyName]; }
			set { this[s_vDecrPoolSizePropertyName] = value; }
		}

		[Name(s_vMaxPoolSizePropertyName)]
		[Browsable(true)]
		[OracleDisplayName("Max Pool Size")]
		[OracleDescription("MaxPoolSizeDescription")]
		[OracleCategory("PoolingCategoryName")]
		[DefaultValue(100)]
		public int MaxPoolSize
		{
			get { return (int)this[s_vMaxPoolSizePropertyName]; }
			set { this[s_vMaxPoolSizePropertyName] = value; }
		}

		[Browsable(true)]
		[OracleCategory("PoolingCategoryName")]
		[OracleDescription("MinPoolSizeDescription")]
		[DefaultValue(1)]
		[Name(s_vMinPoolSizePropertyName)]
		[OracleDisplayName("Min Pool Size")]
		public int MinPoolSize
		{
			get { return (int)this[s_vMinPoolSizePropertyName]; }
			set { this[s_vMinPoolSizePropertyName] = value; }
		}

		[Name(s_vPersistSecurityInfoPropertyName)]
		[Browsable(true)]
		[OracleCategory("SecurityCategoryName")]
		[OracleDisplayName("Persist Security Info")]
		[OracleDescription("PersistSecurityInfoDescription")]
		[DefaultValue(false)]
		public bool PersistSecurityInfo
		{
			get { return (bool)this[s_vPersistSecurityInfoPropertyName]; }
			set { this[s_vPersistSecurityInfoPropertyName] = value; }
		}

		[Name(s_vPoolingPropertyName)]
		[Browsable(true)]
		[OracleDisplayName("Pooling")]
		[OracleDescription("PoolingDescription")]
		[OracleCategory("PoolingCategoryName")]
		[DefaultValue(true)]
		public bool Pooling
		{
			get { return (bool)this[s_vPoolingPropertyName]; }
			set { this[s_vPoolingPropertyName] = value; }
		}

		[DefaultValue(15)]
		[Name(s_vConnectionTimeoutPropertyName)]
		[OracleDisplayName("Connection Timeout")]
		[OracleCategory("PoolingCategoryName")]
		[Browsable(true)]
		[OracleDescription("ConnectionTimeoutDescription")]
		public int ConnectionTimeout
		{
			get { return (int)this[s_vConnectionTimeoutPropertyName]; }
			set { this[s_vConnectionTimeoutPropertyName] = value; }
		}

		/// <summary>
		/// Alternate name hidden from the grid; it reads and writes the same CONNECTION TIMEOUT
		/// keyword.
		/// </summary>
		[Browsable(false)]
		public int ConnectTimeout
		{
			get { return ConnectionTimeout; }
			set { ConnectionTimeout = value; }
		}

		[OracleCategory("SecurityCategoryName")]
		[Browsable(true)]
		[OracleDisplayName("Proxy User Id")]
		[OracleDescription("ProxyUserIdDescription")]
		[Name(s_vProxyUserIDPropertyName)]
		[DefaultValue("")]
		public string ProxyUserID
		{
			get { return (string)this[s_vProxyUserIDPropertyName]; }
			set { this[s_vProxyUserIDPropertyName] = value; }
		}

		[OracleDisplayName("Proxy Password")]
		[OracleCategory("SecurityCategoryName")]
		[Browsable(true)]
		[DefaultValue("")]
		[PasswordPropertyText(true)]
		[Name(s_vProxyPasswordPropertyName)]
		[OracleDescription("ProxyPasswordDescription")]
		public string ProxyPassword
		{
			get { return (string)this[s_vProxyPasswordPropertyName]; }
			set { this[s_vProxyPasswordPropertyName] = value; }
		}

		[OracleCategory("PoolingCategoryName")]
		[Browsable(true)]
		[OracleDisplayName("Validate Connection")]
		[OracleDescription("ValidateConnectionDescription")]
		[Name(s_vValidateConnectionPropertyName)]
		[DefaultValue(false)]
		public bool ValidateConnection
		{
			get { return (bool)this[s_vValidateConnectionPropertyName]; }
			set { this[s_vValidateConnectionPropertyName] = value; }
		}

		[Name(s_vStatementCacheSizePropertyName)]
		[Browsable(true)]
		[OracleDisplayName("Statement Cache Size")]
		[OracleDescription("StatementCacheSizeDescription")]
		[OracleCategory("InitializationCategoryName")]
		[DefaultValue(10)]
		public int StatementCacheSize
		{
			get { return (int)this[s_vStatementCacheSizePropertyName]; }
			set { this[s_vStatementCacheSizePropertyName] = value; }
		}

		[Browsable(true)]
		[OracleCategory("PoolingCategoryName")]
		[DefaultValue(false)]
		[Name(s_vStatementCachePurgePropertyName)]
		[OracleDisplayName("Statement Cache Purge")]
		[OracleDescription("StatementCachePurgeDescription")]
		public bool StatementCachePurge
		{
			get { return (bool)this[s_vStatementCachePurgePropertyName]; }
			set { this[s_vStatementCachePurgePropertyName] = value; }
		}

		[OracleDescription("HAEventsDescription")]
		[OracleCategory("RACCategoryName")]
		[DefaultValue(false)]
		[Browsable(true)]
		[OracleDisplayName("HA Events")]
		[Name(s_vHAEventsPropertyName)]
		public bool HAEvents
		{
			get { return (bool)this[s_vHAEventsPropertyName]; }
			set { this[s_vHAEventsPropertyName] = value; }
		}

		[OracleCategory("RACCategoryName")]
		[OracleDisplayName("Load Balancing")]
		[Browsable(true)]
		[Name(s_vLoadBalancingPropertyName)]
		[OracleDescription("LoadBalancingDescription")]
		[DefaultValue(false)]
		public bool LoadBalancing
		{
			get { return (bool)this[s_vLoadBalancingPropertyName]; }
			set { this[s_vLoadBalancingPropertyName] = value; }
		}

		[Name(s_vMetadataPoolingPropertyName)]
		[OracleDisplayName("Metadata Pooling")]
		[OracleDescription("MetadataPoolingDescription")]
		[OracleCategory("InitializationCategoryName")]
		[DefaultValue(true)]
		[Browsable(true)]
		public bool MetadataPooling
		{
			get { return (bool)this[s_vMetadataPoolingPropertyName]; }
			set { this[s_vMetadataPoolingPropertyName] = value; }
		}

		[OracleDescription("ContextConnectionDescription")]
		[OracleDisplayName("Context Connection")]
		[Name(s_vContextConnectionPropertyName)]
		[OracleCategory("SourceCategoryName")]
		[DefaultValue(false)]
		[Browsable(true)]
		public bool ContextConnection
		{
			get { return (bool)this[s_vContextConnectionPropertyName]; }
			set { this[s_vContextConnectionPropertyName] = value; }
		}

		[Browsable(false)]
		public override bool IsExtensible
		{
			// The property set is fixed to the keyword table, which matches Add and Remove doing
			// nothing.
			get { return false; }
		}

		[Browsable(false)]
		public override bool IsComplete
		{
			get
			{
				// Integrated security is always enough. A missing user id is not, the user id "/"
				// needs no password, and any other user id needs a non-empty password. For
				// example, USER ID=scott with no password gives false.
				if (IntegratedSecurity)
				{
					return true;
				}

				string vUserID = this.UserID;
				if (vUserID == null) 
				{
					return false;
				}
				if (String.Compare(vUserID, s_vNativeAuthenticationUserId, StringComparison.InvariantCulture) == 0)
				{
					return true;
				}
				
				string vPassword = this.Password;
				if (vPassword != null && vPassword.Length > 0)
				{
					return true;
				}

				return false;
			}
		}

		[Browsable(false)]
		public string ConnectionName
		{
			get { return m_vConnectionName; }
			set { m_vConnectionName = value; }
		}

		#endregion Retrievals

		#region Constructors

		/// <summary>
		/// Every binary search in this class depends on these sorts. The two keyword tables must
		/// end in the same order because their indices are used interchangeably. The ordered
		/// collection is filled after sorting, so OrderedProperties lists keywords alphabetically.
		/// </summary>
		static OracleConnectionProperties()
		{
			Array.Sort(s_vOracleConnectionProperties);
			Array.Sort(s_vOracleConnectionPropertiesInfo, InternalPropertyNameComparer.s_vComparer);
			Array.Sort(s_vIntegratedSecurityDisablingProperties);
			Array.Sort(s_vConnectionIdentifierProperties);
			Array.Sort(s_vConnectionPasswordProperties);
			Array.Sort(s_vConnectionBasicProperties);
			s_vOrderedConnectionProperties.AddRange(s_vOracleConnectionProperties);
		}

		public OracleConnectionProperties()
		{
			// Only a fresh, empty property set starts with IsNew true; Parse sets it back to
			// false.
			m_vIsNew = true;
			// Starts from an empty connection string, so no keyword is present until one is set or
			// parsed.
			m_vStringBuilder = OracleDataAccessDbProvider.CreateDbProviderConnectionStringBuilder("");
		}
		#endregion Construction

		public OracleConnectionProperties(string connectionString)
			: this(connectionString,false)
		{
		}

        /// <summary>
        /// Creates an OracleConnectionProperties object.
        /// </summary>
        /// <param name="connectionString">This is a string to initialize this object with.</param>

		public OracleConnectionProperties(string connectionString, bool bIsEncrypted)
		{
			// When bIsEncrypted is true, the string is decrypted with DataProtection before the
			// builder parses it. IsNew stays false on this path.
			if (bIsEncrypted) connectionString = DataProtection.DecryptString(connectionString);
			m_vStringBuilder = OracleDataAccessDbProvider.CreateDbProviderConnectionStringBuilder(connectionString);
		}



		#region Public Methods

		/// <summary>
		/// The keyword set is fixed, so adding a name has no effect.
		/// </summary>
		public override void Add(string propertyName)
		{
			// Don't do anything.
		}

		public override bool Contains(string propertyName)
		{
		    // Looks for an exact keyword such as "USER ID" in the sorted array; CLR names like
		    // "UserID" are not found.
		    return Array.BinarySearch(s_vOracleConnectionProperties, propertyName) >= 0;
		}

		public override bool EquivalentTo(DataConnectionProperties connectionProperties)
		{
			// Two instances are equivalent when their identifiers match: same data source,
			// privilege, proxy user and user after case folding. Passwords and pooling settings
			// play no part.
			if (object.ReferenceEquals(this, connectionProperties)) return true;
			
			OracleConnectionProperties vConnectionProperties =
				connectionProperties as OracleConnectionProperties;

			return vConnectionProperties != null && 
				String.Compare(this.Identifier, vConnectionProperties.Identifier, StringComparison.InvariantCulture) == 0;
		}

		public override string[] GetBasicProperties()
		{
			// The shared static array, so any change a caller makes to it is seen by all
			// instances.
			return s_vConnectionBasicProperties;
		}

		public override IEnumerator GetEnumerator()
		{
			// Enumerates the values of the KeyValueDictionary snapshot, not its keys.
			return this.KeyValueDictionary.Values.GetEnumerator();
		}

		public override bool IsSensitive(string propertyName)
		{
			// Only PASSWORD and PROXY PASSWORD are reported sensitive.
			return Array.BinarySearch(s_vConnectionPasswordProperties, propertyName) >= 0;
		}

		public override void Parse(string s)
		{
			// Replaces the builder's whole connection string and raises PropertyChanged with an
			// empty name, which clears the cached identifier.
			m_vIsNew = false;
			m_vStringBuilder.ConnectionString = s;
			OnPropertyChanged(new DataConnectionPropertyChangedEventArgs(""));
		}

		public override void Remove(string propertyName)
		{
			// Don't do anything.
		}

		
		public override void Reset()
		{
			// Empties the builder without raising PropertyChanged.
			m_vStringBuilder.Clear();
		}

		/// <summary>
		/// Writes the DefaultValueAttribute value through the property's setter. For DBA PRIVILEGE
		/// the default "" removes the keyword, and for DATA SOURCE it stores an empty string. A
		/// property without a DefaultValue gets null, and unknown names are ignored.
		/// </summary>
		public override void Reset(string propertyName)
		{
		    PropertyDescriptor vDescriptor = GetProperty(propertyName);
			if (vDescriptor != null)
			{
				DefaultValueAttribute vDefaultValue = vDescriptor.Attributes[typeof(
                    DefaultValueAttribute)] as DefaultValueAttribute;
                vDescriptor.SetValue(this, vDefaultValue != null ? vDefaultValue.Value : null);
			}
		}

		protected PropertyDescriptor GetProperty(string propertyName)
		{
			// Uses index alignment: a name's position in the sorted keyword array equals its
			// position in ConnectionProperties. Unknown names return null.
			int i = Array.BinarySearch(s_vOracleConnectionProperties, propertyName);
			if (i >= 0)
			    return ConnectionProperties[i];
			return null;
		}

		/// <summary>
		/// Returns null both for an unknown keyword and for a property without a
		/// DefaultValueAttribute.
		/// </summary>
		protected virtual object GetDefaultValue(string propertyName)
		{
			PropertyDescriptor vDescriptor = GetProperty(propertyName);
			if (vDescriptor != null)
			{
				DefaultValueAttribute vDefaultValue = vDescriptor.Attributes[typeof(
					DefaultValueAttribute)] as DefaultValueAttribute;
				if (vDefaultValue != null) return vDefaultValue.Value;
			}

			return null;
		}

		/// <summary>
		/// Formats one value for the connection string. Null, DBNull and absent keys become empty,
		/// and non-string values use ToString, so true becomes "True".
		/// </summary>
		protected override string GetValueAsString(string propertyName)
		{
			object vValue = this[propertyName];
			if (vValue == null || vValue == DBNull.Value)
				return "";

			string vStringValue = vValue as string;
			if (vStringValue != null)
			{
				int iLength = vStringValue.Length;
				// User ids are upper-cased unless fully wrapped in double quotes, so scott becomes
				// SCOTT while "Scott" keeps its case.
				if (String.Compare(propertyName, s_vUserIDPropertyName, StringComparison.InvariantCulture) == 0 ||
					String.Compare(propertyName, s_vProxyUserIDPropertyName, StringComparison.InvariantCulture) == 0)
				{
					if (iLength < 2 || vStringValue[0] != '"' || vStringValue[iLength - 1] != '"')
						vStringValue = vStringValue.ToUpper();
				}
				
				char cFirstChar = '\0', cLastChar = '\0';
				if (iLength > 0) cFirstChar = vStringValue[0]; 
				if (iLength > 1) cLastChar = vStringValue[iLength - 1]; 

				// If exactly one end is a single quote, the value is wrapped in double quotes
				// ('abc becomes "'abc"). Otherwise, if either end is a double quote, it is wrapped
				// in single quotes ("Scott" becomes '"Scott"'). Otherwise a value containing ';' is
				// wrapped in double quotes, or in single quotes if it contains a double quote. Any
				// other value is written as is. A one-character value
				// counts only as a first character, so ' alone becomes "'".
				char cDelim = '\0';
				// XOR both results to see if we need to add quotes.
				if ((cFirstChar == '\'') ^ (cLastChar == '\''))
					cDelim = '"';
				else if (cFirstChar =='"' || cLastChar == '"')
					cDelim = '\'';
				else if (vStringValue.IndexOf(';') >= 0)
					cDelim = vStringValue.IndexOf('"') >= 0 ? '\'' : '"';

				if (cDelim != '\0')
					vStringValue = cDelim + vStringValue + cDelim;
			}
			else
				vStringValue = vValue.ToString();

			return vStringValue;
		}

		protected override bool ShouldPersistProperty(string propertyName)
		{
			// DATA SOURCE is always persisted, even when empty.
			if (String.Compare(propertyName, s_vDataSourcePropertyName, StringComparison.InvariantCulture) == 0)
				return true;

			if (String.Compare(propertyName, s_vDBAPrivilegePropertyName, StringComparison.InvariantCulture) == 0)
			{
				// This cannot be normal because default is "".
				string vPrivilege = this.DBAPrivilege;
				if (vPrivilege != null && vPrivilege.Length == 0) return false;
			}

			// Every other keyword follows the builder's own ShouldSerialize answer.
			return m_vStringBuilder.ShouldSerialize(propertyName);
		}

		internal bool IsPropertySerialized(string propertyName)
		{
			// Exposes the protected persistence rule to other classes in the assembly.
			return ShouldPersistProperty(propertyName);
		}

		public override void Test()
		{
			// Opens and then closes one connection built from ToInternalFullString, so any failure
			// surfaces as an exception from Open. The using block disposes the connection even
			// then.
			using (DbConnection vConnection =
				OracleDataAccessDbProvider.CreateDbProviderConnection(this.ToInternalFullString()))
			{
				vConnection.Open();
				vConnection.Close();
			}
		}

		#endregion

		#region Property accessors

		[Browsable(false)]
		public override object this[string propertyName]
		{
			get
			{
				object vValue = null;
				// Three outcomes: an absent key gives null, a key stored with a null value gives
				// DBNull.Value, and otherwise the stored value is returned.
				if (!m_vStringBuilder.ContainsKey(propertyName)) return null;

				vValue = m_vStringBuilder[propertyName];
				if (vValue == null) return DBNull.Value;

				return vValue;			
			}

			set
			{
				// DBNull is stored as null, mirroring the getter.
				if (value == DBNull.Value ) value = null;
			
				m_vStringBuilder[propertyName] = value;

				// Every write raises PropertyChanged, even when the value is unchanged, and so
				// clears the cached identifier.
				OnPropertyChanged(new DataConnectionPropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Clearing is enough, because Identifier rebuilds lazily on its next read.
		/// </summary>
		private void UpdateConnectionIdentifier(object sender, DataConnectionPropertyChangedEventArgs e)
		{
			m_vIdentifier = null;
		}
		#endregion Property accessors

		#region Identifier creation <internal>

		/// <summary>
		/// Appends each identifier keyword's value in sorted order with a dot after each. Strings
		/// are upper-cased unless wrapped in double quotes, in which case the quotes are stripped
		/// and the case kept. Null values add nothing. With DATA SOURCE orcl, USER ID scott and the
		/// other two null, the result is {1.0}ORCL...SCOTT.
		/// </summary>
		private string GetConnectionIdentifier()
		{
			object vValue;
			string vStringValue;
			int iLength;
			StringBuilder vBuffer = new StringBuilder(128);
			// The version number is to ensure that connections can be flushed from the 
			// pool at the time of an install.
			vBuffer.Append("{1.0}");
			foreach (string vProperty in s_vConnectionIdentifierProperties)
			{
				vValue = this[vProperty];
				vStringValue = vValue as string;
				if (vStringValue != null)
				{
					iLength = vStringValue.Length;
					if (iLength < 2 || vStringValue[0] != '"' || vStringValue[iLength - 1] != '"')
						for (int i = 0; i < iLength; i++)
							vBuffer.Append(Char.ToUpper(vStringValue[i]));
					else
						vBuffer.Append(vStringValue, 1, iLength - 2);
				}
				else
					vBuffer.Append(vValue);
				vBuffer.Append('.');
			}
			// The buffer always holds the prefix, so this only removes the dot left after the last
			// keyword.
			if (vBuffer.Length > 0) vBuffer.Length -= 1;
			
			return vBuffer.ToString();
		}

		#endregion

		#region Connection string serializations

		/// <summary>
		/// The full form includes password keywords.
		/// </summary>
		public override string ToFullString() {
			return ToStringRepresentation(false);
		}

		/// <summary>
		/// The display form leaves out PASSWORD and PROXY PASSWORD.
		/// </summary>
		public override string ToDisplayString() {
			return ToStringRepresentation(true);
		}

		public string ToInternalFullString()
		{
			// Copies this instance's full string into a new instance, turns Pooling off on the
			// copy and serializes it. Test therefore gets an unpooled connection without this
			// object changing.
			return new OracleConnectionProperties(this.ToStringRepresentation(false)) { Pooling = false }.ToStringRepresentation(false);
		}

		/// <summary>
		/// Walks the info table in keyword order and writes KEYWORD=value; for each property that
		/// is always serialized (DATA SOURCE, USER ID) or that the builder says to serialize.
		/// Display mode skips sensitive entries, and the trailing semicolon is dropped. If the
		/// builder reports only PASSWORD as set, with data source orcl and user scott, the full
		/// form is DATA SOURCE=orcl;PASSWORD=pw;USER ID=SCOTT.
		/// </summary>
		protected string ToStringRepresentation(bool isDisplayString)
		{
			StringBuilder vBuffer = new StringBuilder(128);
			for (int i = 0; i < s_vOracleConnectionPropertiesInfo.Length; i++)
			{
				ConnectionPropertyInfo vConnectionPropertyInfo = s_vOracleConnectionPropertiesInfo[i];
				string vOracleConnectionPropertyName = vConnectionPropertyInfo.m_vInternalPropertyName;
				if (!isDisplayString || !vConnectionPropertyInfo.m_vIsSensitive)
				{
					bool bDoPersist = vConnectionPropertyInfo.m_vShouldAlwaysSerialize ||
						m_vStringBuilder.ShouldSerialize(vOracleConnectionPropertyName);
				
					if (bDoPersist)
					{
						vBuffer.Append(vOracleConnectionPropertyName);
						vBuffer.Append('=');
						vBuffer.Append(this.GetValueAsString(vOracleConnectionPropertyName));
						vBuffer.Append(';');
					}
				}
			}
			if (vBuffer.Length > 0)
			    vBuffer.Length -= 1;

			return vBuffer.ToString();
		}

		#endregion Connection string serializations

		#region Interface Implementations
		#region ICustomTypeDescriptor

		/// <summary>
		/// Every member except the two GetProperties overloads and GetPropertyOwner defers to the
		/// default reflection descriptor with noCustomTypeDesc true, which avoids recursing into
		/// this implementation.
		/// </summary>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return System.ComponentModel.TypeDescriptor.GetAttributes(this, true); 
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return System.ComponentModel.TypeDescriptor.GetClassName(this, true); 
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return System.ComponentModel.TypeDescriptor.GetComponentName(this, true); 
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return System.ComponentModel.TypeDescriptor.GetConverter(this, true); 
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true); 
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true); 
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true); 
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return System.ComponentModel.TypeDescriptor.GetEvents(this, attributes, true); 
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return System.ComponentModel.TypeDescriptor.GetEvents(this, true); 
		}

		/// <summary>
		/// Returns a copy, so callers cannot replace entries of the cached array. With filter
		/// attributes, a descriptor is kept only if it contains every given attribute.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			PropertyDescriptor[] vProperties = this.ConnectionProperties;

			PropertyDescriptor[] vPropertiesToReturn;

			if (attributes == null || attributes.Length == 0)
			{
				vPropertiesToReturn = new PropertyDescriptor[vProperties.Length];
				vProperties.CopyTo(vPropertiesToReturn, 0);
			}
			else
			{
				List<PropertyDescriptor> vResultArrayList = new List<PropertyDescriptor>();
				foreach (PropertyDescriptor vProperty in vProperties)
					if (vProperty.Attributes.Contains(attributes))
						vResultArrayList.Add(vProperty);
				vPropertiesToReturn = vResultArrayList.ToArray();
			}

			return new PropertyDescriptorCollection(vPropertiesToReturn);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			// Copies the cached descriptors, including any read-only replacements made by
			// IntegratedSecurity.
			PropertyDescriptor[] vProperties = this.ConnectionProperties;
			PropertyDescriptor[] vPropertiesToReturn = new PropertyDescriptor[vProperties.Length];
			vProperties.CopyTo(vPropertiesToReturn, 0);
			return new PropertyDescriptorCollection(vPropertiesToReturn);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			// Each descriptor reads and writes this instance itself.
			return this;
		}

		#endregion

		#region ICollection

		/// <summary>
		/// Copies the snapshot values, not the live builder contents.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)this.KeyValueDictionary.Values).CopyTo(array, index);
		}

		int ICollection.Count
		{
			// The number of descriptors, regardless of how many keywords the builder holds.
			get { return ((ICollection)this.ConnectionProperties).Count; }
		}

		bool ICollection.IsSynchronized
		{
			// Delegates to the cached descriptor array; for an array this reports false.
			get { return this.ConnectionProperties.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return this.ConnectionProperties.SyncRoot; }
		}

		#endregion

		#region IEnumerable

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region IDictionary

		/// <summary>
		/// Ignored, like the public Add, because the key set is fixed.
		/// </summary>
		void IDictionary.Add(object key, object value)
		{
			// Do nothing.
		}

		void IDictionary.Clear()
		{
			// Empties the builder like Reset(), with no PropertyChanged.
			m_vStringBuilder.Clear();
		}

		bool IDictionary.Contains(object key)
		{
			// Converts the key with ToString and matches it as a keyword, so a null key throws
			// NullReferenceException.
			return Contains(key.ToString());
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			// Entries are keyed by keyword and come from the first-read snapshot.
			return this.KeyValueDictionary.GetEnumerator();
		}

		bool IDictionary.IsFixedSize
		{
			// Reports a fixed size, since the keyword set never grows or shrinks.
			get { return true; }
		}

		bool IDictionary.IsReadOnly
		{
			// Reports read-only, while the indexer setter and Clear in this region still write to
			// the builder.
			get { return true; }
		}

		ICollection IDictionary.Keys
		{
			get { return this.KeyValueDictionary.Keys; }
		}

		void IDictionary.Remove(object key)
		{
			// Do nothing.
		}

		ICollection IDictionary.Values
		{
			get { return this.KeyValueDictionary.Values; }
		}

		object IDictionary.this[object key]
		{
			// Routes to the string indexer with the key's ToString text, so writes raise
			// PropertyChanged.
			get { return this[key.ToString()]; }
			set { this[key.ToString()] = value; }
		}

		#endregion
		#endregion
	}
}
