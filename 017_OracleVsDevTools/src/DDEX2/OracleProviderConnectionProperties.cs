/*
 * Presents an Oracle connection's settings as typed, attributed properties for a property grid,
 * storing every value in an accessor object keyed by the connection-string keyword given in each
 * property's Name attribute. Each getter reads the accessor's indexer under that keyword and casts
 * to the property's type, and each setter writes back, with DataSource and DBAPrivilege
 * normalizing values first. A static constructor reflects once over the browsable properties,
 * wraps each in an OracleConnectionPropertyDescriptor named by its keyword, sorts them and keeps a
 * parallel array of names. Instances pair an optional Omo.DbProvider with the accessor, compare
 * equal by the accessor's Identifier, and raise PropertyChanged through an internal hook.
 */
using System;
using System.Runtime;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Framework;
using System.Data.Common;
using System.Windows.Forms.Design;
using System.Diagnostics.Contracts;
using Omo = Oracle.Management.Omo;
namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// This class exposes all custom Oracle Provider's connection properties that appear in Server Explorer.
	/// </summary>
	[DefaultProperty("DataSource")]
	internal class OracleProviderConnectionProperties : INotifyPropertyChanged
	{
		#region Internal Member Variables
		/// <summary>
		/// Backing store for every browsable property below; each constructor creates it and passes
		/// this instance to it, so it is set once construction finishes.
		/// </summary>
		private OracleProviderConnectionPropertiesAccessor m_vConnectionPropertiesAccessor;
		/// <summary>
		/// Stays null when the instance is built from a connection string alone.
		/// </summary>
		private Omo.DbProvider m_vDbProvider;
		#endregion

		#region Public Connection Properties

		/// <summary>
		/// Serialization type Always marks this keyword as one that is always written, unlike
		/// keywords whose serialization is decided by a processor type.
		/// </summary>
		[Browsable(true)]
		[TypeConverter(typeof(OracleDataSourceConverter))]
		[Name("DATA SOURCE")]
		[OracleDescription("DataSourceDescription")]
		[OracleDisplayName("Data Source")]
		[OracleCategory("SourceCategoryName")]
		[DefaultValue("")]
		[OracleConnectionPropertySerialization(OracleConnectionPropertySerializationType.Always)]
		public string DataSource
		{
			// The stored object is cast to string, so a non-string value under this keyword throws
			// InvalidCastException.
			get { return (string)m_vConnectionPropertiesAccessor["DATA SOURCE"]; }
            set
            {
                // "(Local Database)" is mapped to an empty data source. The comparison is exact
                // and case-sensitive, so "(local database)" is stored unchanged.
                if (String.Compare(value, "(Local Database)", StringComparison.InvariantCulture) == 0)
                {
                    value = string.Empty;
                }
                m_vConnectionPropertiesAccessor["DATA SOURCE"] = value;
            }
		}

        /// <summary>
        /// Whether this keyword is serialized is decided by the named processor type rather than by
        /// a fixed rule.
        /// </summary>
        [Browsable(true)]
        [OracleDisplayName("DBA Privilege")]
        [OracleDescription("DBAPrivilegeDescription")]
        [OracleCategory("SourceCategoryName")]
        [TypeConverter(typeof(NorvaTorPrivilegeConverter))]
        [Name("DBA PRIVILEGE")]
		[DefaultValue("")]
        [OracleConnectionPropertySerialization(typeof(OracleConnectionPropertySerializationAttribute.NorvaTorPrivilegeShouldSerializePropertyProcessor))]
		public string DBAPrivilege
		{
			get 
			{
				string dbaPrivilegeValue = (string)m_vConnectionPropertiesAccessor["DBA PRIVILEGE"];
				// An empty stored value is reported as the Default role's name, while null passes
				// through as null.
				if (dbaPrivilegeValue != null && dbaPrivilegeValue.Length == 0)
				{
					return OracleProviderConnectionRoles.Default.ToString();
				}
				return dbaPrivilegeValue;
			}
            set
            {
                // Null and the Default role name both collapse to an empty string, so all three
                // mean that no privilege is requested.
                if (value == null)
                {
                    value = string.Empty;
                }
                else if (String.Compare(OracleProviderConnectionRoles.Default.ToString(), value, StringComparison.InvariantCulture) == 0)
                {
                    value = string.Empty;
                }

                // For the empty case the value is written and then the keyword is removed from the
                // builder, so the builder holds no DBA PRIVILEGE key afterward and the connection
                // string omits it.
                if (value != null && value.Length == 0)
                {
                    m_vConnectionPropertiesAccessor["DBA PRIVILEGE"] = value;
                    m_vConnectionPropertiesAccessor.ConnectionStringBuilder.Remove("DBA PRIVILEGE");
                    return;
                }

                // Any other role name is stored as given, with no check here against the known
                // roles.
                m_vConnectionPropertiesAccessor["DBA PRIVILEGE"] = value;
            }
		}

        /// <summary>
        /// Enlist is held as a string, not a bool, so the converter's text values are what reach
        /// the accessor.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(OracleEnlistConverter))]
		[OracleDescription("EnlistDescription")]
        [OracleDisplayName("Enlist")]
		[OracleCategory("PoolingCategoryName")]
		[Name("ENLIST")]
		[DefaultValue("true")]
		public string Enlist
		{
            get { return (string)m_vConnectionPropertiesAccessor["ENLIST"]; }
            set { m_vConnectionPropertiesAccessor["ENLIST"] = value; }
		}

        [Browsable(true)]
        [OracleDisplayName("User Id")]
        [OracleDescription("UserIdDescription")]
        [OracleCategory("SecurityCategoryName")]
        [Name("USER ID")]
		[DefaultValue("")]
		[OracleConnectionPropertySerialization(OracleConnectionPropertySerializationType.Always)]
		public string UserID
		{
            get { return (string)m_vConnectionPropertiesAccessor["USER ID"]; }
            set { m_vConnectionPropertiesAccessor["USER ID"] = value; }
		}

        /// <summary>
        /// PasswordPropertyText only masks the value in the grid; the accessor still stores and
        /// returns the plain text.
        /// </summary>
        [Browsable(true)]
        [PasswordPropertyText(true)]
        [OracleDisplayName("Password")]
        [OracleDescription("PasswordDescription")]
        [OracleCategory("SecurityCategoryName")]
        [Name("PASSWORD")]
		[DefaultValue("")]
        public string Password
		{
			get { return (string)m_vConnectionPropertiesAccessor["PASSWORD"]; }
            set { m_vConnectionPropertiesAccessor["PASSWORD"] = value; }
		}

        [Browsable(true)]
        [OracleDisplayName("Connection Lifetime")]
        [OracleDescription("ConnectionLifetimeDescription")]
        [OracleCategory("PoolingCategoryName")]
        [Name("CONNECTION LIFETIME")]
		[DefaultValue(0)]
		public int ConnectionLifeTime
		{
			get 
			{
                // The cast unboxes, so the stored object must be a boxed int. A boxed long or a
                // string under this keyword throws InvalidCastException, and so does the same cast
                // in the other int properties.
                return (int)m_vConnectionPropertiesAccessor["CONNECTION LIFETIME"];
			}
            set 
            {
                m_vConnectionPropertiesAccessor["CONNECTION LIFETIME"] = value;
            }
		}

        /// <summary>
        /// No range check is made here or in the other pool-size setters; any int is passed
        /// straight to the accessor.
        /// </summary>
        [Browsable(true)]
        [OracleDisplayName("Incr Pool Size")]
        [OracleDescription("IncrPoolSizeDescription")]
        [OracleCategory("PoolingCategoryName")]
        [Name("INCR POOL SIZE")]
		[DefaultValue(5)]
		public int IncrPoolSize
		{
			get {
                return (int)m_vConnectionPropertiesAccessor["INCR POOL SIZE"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["INCR POOL SIZE"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("Decr Pool Size")]
        [OracleDescription("DecrPoolSizeDescription")]
        [OracleCategory("PoolingCategoryName")]
        [Name("DECR POOL SIZE")]
		[DefaultValue(5)]
		public int DecrPoolSize
		{
			get 
            {
                return (int)m_vConnectionPropertiesAccessor["DECR POOL SIZE"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["DECR POOL SIZE"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("Max Pool Size")]
        [OracleDescription("MaxPoolSizeDescription")]
        [OracleCategory("PoolingCategoryName")]
        [Name("MAX POOL SIZE")]
		[DefaultValue(100)]
		public int MaxPoolSize
		{
            get
            {
                return (int)m_vConnectionPropertiesAccessor["MAX POOL SIZE"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["MAX POOL SIZE"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("Min Pool Size")]
        [OracleDescription("MinPoolSizeDescription")]
        [OracleCategory("PoolingCategoryName")]
        [Name("MIN POOL SIZE")]
		[DefaultValue(1)]
		public int MinPoolSize
		{
			get 
			{
                return (int)m_vConnectionPropertiesAccessor["MIN POOL SIZE"];
            }
			set 
            {
                m_vConnectionPropertiesAccessor["MIN POOL SIZE"] = value;
            }
		}

        /// <summary>
        /// Whether this keyword is serialized is decided by the named processor type.
        /// </summary>
        [Browsable(true)]
        [OracleDisplayName("Persist Security Info")]
        [OracleDescription("PersistSecurityInfoDescription")]
        [OracleCategory("SecurityCategoryName")]
        [Name("PERSIST SECURITY INFO")]
		[DefaultValue(false)]
        [OracleConnectionPropertySerialization(typeof(OracleConnectionPropertySerializationAttribute.OraclePersistSecurityInfoShouldSerializePropertyProcessor))]
		public bool PersistSecurityInfo
		{
			get {
                // The cast unboxes, so the stored object must be a boxed bool, as it must for
                // every bool property in this class.
                return (bool)m_vConnectionPropertiesAccessor["PERSIST SECURITY INFO"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["PERSIST SECURITY INFO"] = value;
            }
		}

        /// <summary>
        /// Serialization of Pooling is also decided by a processor type rather than being always
        /// written.
        /// </summary>
        [Browsable(true)]
        [OracleDisplayName("Pooling")]
        [OracleDescription("PoolingDescription")]
        [OracleCategory("PoolingCategoryName")]
        [Name("POOLING")]
		[DefaultValue(true)]
        [OracleConnectionPropertySerialization(typeof(OracleConnectionPropertySerializationAttribute.OraclePoolingShouldSerializePropertyProcessor))]
		public bool Pooling
		{
            get
            {
                return (bool)m_vConnectionPropertiesAccessor["POOLING"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["POOLING"] = value;
            }
		}

        /// <summary>
        /// The value is an int number of units with a default of 15. Nothing here rejects zero or
        /// negative values.
        /// </summary>
        [Browsable(true)]
        [OracleDisplayName("Connection Timeout")]
        [OracleDescription("ConnectionTimeoutDescription")]
        [OracleCategory("PoolingCategoryName")]
        [Name("CONNECTION TIMEOUT")]
		[DefaultValue(15)]
		public int ConnectionTimeout
		{
			get 
			{
                return (int)m_vConnectionPropertiesAccessor["CONNECTION TIMEOUT"];
            }
            set 
            {
                m_vConnectionPropertiesAccessor["CONNECTION TIMEOUT"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("Proxy User Id")]
        [OracleDescription("ProxyUserIdDescription")]
        [OracleCategory("SecurityCategoryName")]
        [Name("PROXY USER ID")]
		[DefaultValue("")]
		public string ProxyUserID
		{
			get { return (string)m_vConnectionPropertiesAccessor["PROXY USER ID"]; }
            set { m_vConnectionPropertiesAccessor["PROXY USER ID"] = value; }
		}

        [Browsable(true)]
        [OracleDisplayName("Proxy Password")]
        [OracleDescription("ProxyPasswordDescription")]
        [PasswordPropertyText(true)]
        [OracleCategory("SecurityCategoryName")]
        [Name("PROXY PASSWORD")]
		[DefaultValue("")]
		public string ProxyPassword
		{
			get { return (string)m_vConnectionPropertiesAccessor["PROXY PASSWORD"]; }
            set { m_vConnectionPropertiesAccessor["PROXY PASSWORD"] = value; }
		}        

        [Browsable(true)]
        [OracleDisplayName("Validate Connection")]
        [OracleDescription("ValidateConnectionDescription")]
        [OracleCategory("PoolingCategoryName")]
        [Name("VALIDATE CONNECTION")]
		[DefaultValue(false)]
		public bool ValidateConnection
		{
			get {
                return (bool)m_vConnectionPropertiesAccessor["VALIDATE CONNECTION"];
            }
            set 
            {
                m_vConnectionPropertiesAccessor["VALIDATE CONNECTION"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("Statement Cache Size")]
        [OracleDescription("StatementCacheSizeDescription")]
        [OracleCategory("InitializationCategoryName")]
        [Name("STATEMENT CACHE SIZE")]
		[DefaultValue(10)]
		public int StatementCacheSize
		{
            get
            {
                return (int)m_vConnectionPropertiesAccessor["STATEMENT CACHE SIZE"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["STATEMENT CACHE SIZE"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("Statement Cache Purge")]
        [OracleDescription("StatementCachePurgeDescription")]
        [OracleCategory("PoolingCategoryName")]
        [Name("STATEMENT CACHE PURGE")]
		[DefaultValue(false)]
		public bool StatementCachePurge
		{
            get
            {
                return (bool)m_vConnectionPropertiesAccessor["STATEMENT CACHE PURGE"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["STATEMENT CACHE PURGE"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("HA Events")]
        [OracleDescription("HAEventsDescription")]
        [OracleCategory("RACCategoryName")]
        [Name("HA EVENTS")]
		[DefaultValue(false)]
		public bool HAEvents
		{
            get
            {
                return (bool)m_vConnectionPropertiesAccessor["HA EVENTS"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["HA EVENTS"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("Load Balancing")]
        [OracleDescription("LoadBalancingDescription")]
        [OracleCategory("RACCategoryName")]
        [Name("LOAD BALANCING")]
		[DefaultValue(false)]
		public bool LoadBalancing
		{
            get
            {
                return (bool)m_vConnectionPropertiesAccessor["LOAD BALANCING"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["LOAD BALANCING"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("Metadata Pooling")]
        [OracleDescription("MetadataPoolingDescription")]
        [OracleCategory("InitializationCategoryName")]
        [Name("METADATA POOLING")]
		[DefaultValue(true)]
		public bool MetadataPooling
		{
            get
            {
                return (bool)m_vConnectionPropertiesAccessor["METADATA POOLING"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["METADATA POOLING"] = value;
            }
		}

        [Browsable(true)]
        [OracleDisplayName("Context Connection")]
        [OracleDescription("ContextConnectionDescription")]
        [OracleCategory("SourceCategoryName")]
        [Name("CONTEXT CONNECTION")]
		[DefaultValue(false)]
		public bool ContextConnection
		{
            get
            {
                return (bool)m_vConnectionPropertiesAccessor["CONTEXT CONNECTION"];
            }
            set
            {
                m_vConnectionPropertiesAccessor["CONTEXT CONNECTION"] = value;
            }
		}

        /// <summary>
        /// Held as free text with a default of "promotable"; no check here limits it to particular
        /// words.
        /// </summary>
        [Browsable(true)]
        [OracleDisplayName("Promotable Transaction")]
        [OracleDescription("PromotableTransactionDescription")]
        [OracleCategory("SourceCategoryName")]
        [Name("PROMOTABLE TRANSACTION")]
		[DefaultValue("promotable")]
		public string PromotableTransaction
		{
            get { return (string)m_vConnectionPropertiesAccessor["PROMOTABLE TRANSACTION"]; }
            set { m_vConnectionPropertiesAccessor["PROMOTABLE TRANSACTION"] = value; }
		}

        /// <summary>
        /// The display and CLR names are spelled "SelfTunning", but the accessor keyword is "SELF
        /// TUNING".
        /// </summary>
        [Browsable(true)]
        [OracleDisplayName("SelfTunning")]
        [OracleDescription("SelfTuningPropertyNameDescription")]
        [OracleCategory("SourceCategoryName")]
        [Name("SELF TUNING")]
		[DefaultValue(true)]
		public bool SelfTunning
		{
            get
            {
                return (bool)m_vConnectionPropertiesAccessor["SELF TUNING"];
            }
            set 
            {
                m_vConnectionPropertiesAccessor["SELF TUNING"] = value;
            }
		}
        #endregion

        /// <summary>
        /// This is not browsable and not stored in the accessor, so it is left out of the
        /// descriptor arrays and the connection string. DefaultValue only informs designers; the
        /// auto-property starts at the enum's zero value.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(OracleProviderConnectionType.TNS)]
        internal OracleProviderConnectionType ConnectionType { get; set; }

		#region Public Properties
        /// <summary>
        /// Hidden from the grid so that it does not appear among the connection properties gathered
        /// by the static constructor.
        /// </summary>
        [Browsable(false)]
        public OracleProviderConnectionPropertiesAccessor ConnectionPropertiesAccessor
		{
			get
			{
				return m_vConnectionPropertiesAccessor;
			}
		}

        [Browsable(false)]
        internal Omo.DbProvider DbProvider
		{
			get
			{
                return m_vDbProvider;
			}
		}
		#endregion

		#region Static Initializers
        /// <summary>
        /// Readonly, yet assigned in the static constructor below, which the language allows; the
        /// null initializer is replaced there.
        /// </summary>
        internal static readonly OracleConnectionPropertyDescriptor[] s_vConnectionPropertyDescriptors = null;
        internal static readonly string[] s_vOracleConnectionProperties;
		static OracleProviderConnectionProperties ()
		{
			// Only public properties carrying Browsable(true) are returned, so the accessor,
			// provider and connection-type properties are excluded.
			PropertyDescriptorCollection propertyDescriptors = 
				TypeDescriptor.GetProperties(typeof(OracleProviderConnectionProperties), new Attribute[] {BrowsableAttribute.Yes});
			// The array is sized to the filtered count and every slot is filled by the loop, so it
			// holds no null entries.
			s_vConnectionPropertyDescriptors = new OracleConnectionPropertyDescriptor [propertyDescriptors.Count];
            int count = 0;
			NameAttribute nameAttribute = null;
            foreach (PropertyDescriptor propertyDescriptor in propertyDescriptors)
			{
				nameAttribute = propertyDescriptor.Attributes[typeof(NameAttribute)] as NameAttribute;
				// The Name attribute supplies the descriptor's name, falling back to the CLR
				// property name. For example, DataSource becomes "DATA SOURCE".
				string propertyName = (nameAttribute != null) ? nameAttribute.Name : propertyDescriptor.Name;
				s_vConnectionPropertyDescriptors[count++] = new OracleConnectionPropertyDescriptor(propertyName, propertyDescriptor, null);

			}
			// After sorting, element order follows the comparer, not declaration order, and the
			// names array built next inherits that order.
			Array.Sort(s_vConnectionPropertyDescriptors, OracleConnectionPropertyDescriptorComparer.s_vComparer);

			// Built parallel to the sorted descriptors, so entry i here equals the Name of
			// descriptor i.
			s_vOracleConnectionProperties = new string[s_vConnectionPropertyDescriptors.Length];
			count = 0;

			foreach (OracleConnectionPropertyDescriptor pd in s_vConnectionPropertyDescriptors)
				s_vOracleConnectionProperties[count++] = pd.Name;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dbprovider">Oracle Provider (MELTALIN.NET, MELTALIN.NET Managed, etc) to be used by this</param>
		public OracleProviderConnectionProperties (Omo.DbProvider dbprovider)
		{
			// The provider is assigned before the accessor is built, so the instance handed to the
			// accessor already carries it.
			m_vDbProvider = dbprovider;
			m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string to be parsed by this class</param>
		public OracleProviderConnectionProperties (string connectionString)
		{
			// No provider is given, so DbProvider remains null for this instance.
			m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this, connectionString);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dbprovider">Oracle Provider (MELTALIN.NET, MELTALIN.NET Managed, etc) to be used by this</param>
		/// <param name="connectionString">Connection string to be parsed by this class</param>		
		public OracleProviderConnectionProperties (Omo.DbProvider dbprovider, string connectionString)
		{
			m_vDbProvider = dbprovider;
			m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this, connectionString);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pcs">ProviderConnectionString containing DbProvider and connection string to be parsed by this class</param>	
		public OracleProviderConnectionProperties (OracleProviderConnectionString pcs)
		{
			// pcs is dereferenced directly, so a null argument throws NullReferenceException.
			m_vDbProvider = pcs.DbProvider;
			m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this, pcs.ConnectionString);
		}
		#endregion

        public override bool Equals (object obj)
        {
            // Identity short-circuits before any Identifier comparison.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            OracleProviderConnectionProperties op = obj as OracleProviderConnectionProperties;
            // Null and objects of other types are never equal to this instance.
            if (op == null)
                return false;
            // Equality depends only on the accessors' Identifier strings, so instances with
            // different DbProvider values but the same Identifier compare equal.
            return string.Compare(ConnectionPropertiesAccessor.Identifier, op.ConnectionPropertiesAccessor.Identifier, StringComparison.InvariantCulture) == 0;
        }

        public override int GetHashCode ()
        {
            // The hash is derived from the same Identifier that Equals compares, keeping the two
            // consistent for use in hashed collections.
            return ConnectionPropertiesAccessor.Identifier.GetHashCode();
        }

        public override string ToString ()
        {
            // The text comes from the accessor's own ToString, so its content depends on that
            // type.
            return m_vConnectionPropertiesAccessor.ToString();
        }

        #region INotifyPropertyChanged
        internal void OnPropertyValueChanged (PropertyChangedEventArgs propChanged)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Listeners receive this instance as the sender, along with the caller-supplied
                // event arguments unchanged.
                handler(this, propChanged);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
