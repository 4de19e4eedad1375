namespace Oracle.VsDevTools.DDEX2
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System;
    using Microsoft.VisualStudio.Data.Framework;
    using EnvDTE;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Data;
    using Oracle.Management.Omo;
    using System.ComponentModel.Design.Serialization;

    /// <summary>
    /// Describes the connection properties
    /// </summary>
    //All the public virtual properties here are necessary to be exposed for the VS Editor to make use of all the attributes defined
    //in these properties.This way we have control over attributes in addition to the ones exposed in the connection string. If the
    //properties are not exposed here, the attributes are ignored by the VS Editor.Also if we decide not to support any connection
    //string property, then its corresponding property can be removed from here such that it ceases to exist in VS,thereby letting
    //us have control of what properties we want or do not want.

    //All the properties exposed here are automatically added to the Property grid, however, the sort order is always alphabetic order and is automatically determined by the Framework.
    [DefaultProperty("DataSource")]
    class OracleProviderConnectionProperties : INotifyPropertyChanged
    {
        private OracleProviderConnectionPropertiesAccessor m_vConnectionPropertiesAccessor;
        private DbProvider m_vDbProvider;
        internal static readonly OracleConnectionPropertyDescriptor[] s_vConnectionPropertyDescriptors;
        internal static readonly string[] s_vOracleConnectionProperties;

        /// <summary>
        /// Builds a sorted table of every browsable property once per type. Each entry is keyed by
        /// its [Name] value, such as "DATA SOURCE", and falls back to the CLR property name when
        /// the attribute is absent.
        /// </summary>
        static OracleProviderConnectionProperties()
        {
            //start sorting all the properties in the class for the comparer
            PropertyDescriptorCollection propCol = TypeDescriptor.GetProperties(typeof(OracleProviderConnectionProperties), new Attribute[] { System.ComponentModel.BrowsableAttribute.Yes });
            s_vConnectionPropertyDescriptors = new OracleConnectionPropertyDescriptor[propCol.Count];
            int index = 0;
            NameAttribute name = null;
            string keyName;
            // Only properties marked [Browsable(true)] are collected. A property hidden with
            // [Browsable(false)], such as ConnectionType or ConnectionPropertiesAccessor,
            // therefore never gets a slot or a key.
            foreach (PropertyDescriptor newDescriptor in propCol)
            {
                name = newDescriptor.Attributes[typeof(NameAttribute)] as NameAttribute;

                if (name != null)
                    keyName = name.Name;
                else
                    keyName = newDescriptor.Name;

                // The array was sized from propCol.Count and receives exactly one entry per
                // descriptor, so index ends equal to the length and no slot stays null.
                s_vConnectionPropertyDescriptors[index++] = new OracleConnectionPropertyDescriptor(keyName, newDescriptor, null);
            }
            // The descriptors must be sorted before the key array below is filled, because that
            // array copies their order one to one. Consumers can then treat both arrays as
            // parallel.
            Array.Sort(s_vConnectionPropertyDescriptors, OracleConnectionPropertyDescriptorComparer.s_vComparer);
            //end sorting all the properties in the class

            //Fetches the connection properties for the sorter - same order is used to sort the collection
            s_vOracleConnectionProperties = new string[s_vConnectionPropertyDescriptors.Length];
            index = 0;
            foreach (OracleConnectionPropertyDescriptor des in s_vConnectionPropertyDescriptors)
            {
                // Position i here always names the same property as
                // s_vConnectionPropertyDescriptors[i].
                s_vOracleConnectionProperties[index++] = des.Name;
            }
        }//static constructor

        /// <summary>
        /// The accessor is given this instance before the provider is known to be valid, and it has
        /// no initial connection string to parse.
        /// </summary>
        public OracleProviderConnectionProperties(DbProvider dbprovider)
        {
            m_vDbProvider = dbprovider;
            m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this);
        }

        /// <summary>
        /// Create properties from the supplied connection string
        /// </summary>
        public OracleProviderConnectionProperties(string connectionString)
        {
            // This overload leaves m_vDbProvider null, so DbProvider returns null for instances
            // built only from a string.
            m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this, connectionString);
        }

        /// <summary>
        /// Create User Defined initial connection string
        ///
        /// Assign ConnectionString with supplied connection string
        /// </summary>
        public OracleProviderConnectionProperties(DbProvider dbprovider, string connectionString)
        {
            m_vDbProvider = dbprovider;
            m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this, connectionString);
        }

        public OracleProviderConnectionProperties(OracleProviderConnectionString pcs)
        {
            // The provider and the connection string are both taken from pcs, so pcs must not be
            // null.
            m_vDbProvider = pcs.DbProvider;
            m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this, pcs.ConnectionString);
        }

        /// <summary>
        /// Indentifies if a connection is equal to this connection
        ///
        /// Comparison is done on the property identifier of the connection properties accessor.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Returning early on the same reference skips the identifier lookup.
            if (object.ReferenceEquals(this, obj))
                return true;
            OracleProviderConnectionProperties other = obj as OracleProviderConnectionProperties;
            // Two instances are equal only when their accessor identifiers match exactly under the
            // invariant culture, with case significant. Any other type, or null, compares unequal.
            return other != null && string.Compare(this.ConnectionPropertiesAccessor.Identifier, other.ConnectionPropertiesAccessor.Identifier, StringComparison.InvariantCulture) == 0;
        }

        /// <summary>
        /// Garentees that equal objects have the same hashcode
        /// </summary>
        public override int GetHashCode()
        {
            // This must hash the same Identifier that Equals compares, so that equal objects land
            // in the same hash bucket. If Identifier is null this throws, while Equals would not.
            return ConnectionPropertiesAccessor.Identifier.GetHashCode();
        }

        /// <summary>
        /// Provides a readable string representation of this connection
        /// </summary>
        public override string ToString()
        {
            // The text comes entirely from the accessor's own ToString.
            return m_vConnectionPropertiesAccessor.ToString();
        }

        #region Connection String Attributes

        /// <summary>
        /// The TNS name for the data source or easy connect string of the target
        /// </summary>
        [TypeConverter(typeof(OracleDataSourceConverter))]
        [Browsable(true)]
        [Name("DATA SOURCE")]
        [OracleDisplayName("Data Source")]
        [OracleDescription("DataSourceDescription")]
        [OracleCategory("SourceCategoryName")]
        [DefaultValue("")]
        [OracleConnectionPropertySerialization(OracleConnectionPropertySerializationType.Always)]
        public string DataSource
        {
            get
            {
                // The accessor indexer is keyed by the same upper-case name that appears in
                // [Name]. A getter and its attribute must use the identical key.
                return (string)ConnectionPropertiesAccessor["DATA SOURCE"];
            }
            set
            {
                // The display text "(Local Database)" is stored as an empty data source rather
                // than as a literal name. The match is exact and case-sensitive.
                if (string.Compare(value, "(Local Database)", StringComparison.InvariantCulture) == 0)
                {
                    value = string.Empty;
                }
                ConnectionPropertiesAccessor["DATA SOURCE"] = value;
            }
        }

        /// <summary>
        /// DBA Level Connection
        /// </summary>
        /// <remarks>
        /// This property can have possible values of "SYSOPER" or "SYSDBA" or NULL.
        /// </remarks>
        [Name("DBA PRIVILEGE")]
        [Browsable(true)]
        [OracleCategory("SourceCategoryName")]
        [OracleConnectionPropertySerialization(typeof(OracleConnectionPropertySerializationAttribute.NorvaTorPrivilegeShouldSerializePropertyProcessor))]
        [OracleDescription("DBAPrivilegeDescription")]
        [OracleDisplayName("DBA Privilege")]
        [DefaultValue("")]
        [TypeConverter(typeof(NorvaTorPrivilegeConverter))]
        public string DBAPrivilege
        {
            get
            {
                string value = (string)ConnectionPropertiesAccessor["DBA PRIVILEGE"];
                // An empty stored privilege is shown as the Default role name rather than as an
                // empty string. A null value passes through unchanged.
                if (value != null && value.Length == 0)
                    return OracleProviderConnectionRoles.Default.ToString();
                return value;
            }
            set
            {
                // Null and the Default role name both collapse to an empty string, which is the
                // form that means "no privilege".
                if (value == null)
                    value = string.Empty;
                else if (string.Compare(OracleProviderConnectionRoles.Default.ToString(), value, StringComparison.InvariantCulture) == 0)
                    value = string.Empty;

                // After the normalization above, value is never null, so only the length test
                // decides the branch.
                if (value != null && value.Length == 0)
                {
                    // The empty value is stored first, and then the key is dropped from the
                    // builder, so the connection string carries no "DBA PRIVILEGE" entry at all.
                    // An empty setting would otherwise still be serialized.
                    ConnectionPropertiesAccessor["DBA PRIVILEGE"] = value;
                    //remove the DBA privileges from the connection string
                    ConnectionPropertiesAccessor.ConnectionStringBuilder.Remove("DBA PRIVILEGE");
                }
                else
                    ConnectionPropertiesAccessor["DBA PRIVILEGE"] = value;
            }
        }

        /// <summary>
        /// Determines if the connection is enlisted in a Distributed Transaction
        /// </summary>
        [OracleDisplayName("Enlist")]
        [TypeConverter(typeof(OracleEnlistConverter))]
        [Browsable(true)]
        [Name("ENLIST")]
        [OracleDescription("EnlistDescription")]
        [OracleCategory("PoolingCategoryName")]
        [DefaultValue("true")]
        public string Enlist
        {
            get
            {
                // Enlist is kept as a string, and its default is the text "true" rather than a
                // bool. The converter defines which texts are accepted.
                return (string)ConnectionPropertiesAccessor["ENLIST"];
            }
            set
            {
                ConnectionPropertiesAccessor["ENLIST"] = value;
            }
        }

        /// <summary>
        /// The User Identifier used to open this connection
        /// </summary>
        [OracleDescription("UserIdDescription")]
        [Name("USER ID")]
        [OracleDisplayName("User Id")]
        [DefaultValue("")]
        [Browsable(true)]
        [OracleCategory("SecurityCategoryName")]
        [OracleConnectionPropertySerialization(OracleConnectionPropertySerializationType.Always)]
        public string UserID
        {
            get
            {
                return (string)ConnectionPropertiesAccessor["USER ID"];
            }
            set
            {
                ConnectionPropertiesAccessor["USER ID"] = value;
            }
        }

        /// <summary>
        /// The User Password associated with the Identifier used to open this connection
        /// </summary>
        [OracleDisplayName("Password")]
        [DefaultValue("")]
        [PasswordPropertyText(true)]
        [Browsable(true)]
        [Name("PASSWORD")]
        [OracleDescription("PasswordDescription")]
        [OracleCategory("SecurityCategoryName")]
        public string Password
        {
            get
            {
                return (string)ConnectionPropertiesAccessor["PASSWORD"];
            }
            set
            {
                ConnectionPropertiesAccessor["PASSWORD"] = value;
            }
        }

        /// <summary>
        /// How long should a connection be kept in the pool before being destoyed
        /// </summary>
        [OracleDisplayName("Connection Lifetime")]
        [DefaultValue(0)]
        [Name("CONNECTION LIFETIME")]
        [Browsable(true)]
        [OracleDescription("ConnectionLifetimeDescription")]
        [OracleCategory("PoolingCategoryName")]
        public int ConnectionLifeTime
        {
            get
            {
                // The unboxing cast requires the accessor to hold a boxed int under this key. A
                // missing value or a value of another type throws InvalidCastException or
                // NullReferenceException instead of falling back to the default.
                return (int)ConnectionPropertiesAccessor["CONNECTION LIFETIME"];
            }
            set
            {
                ConnectionPropertiesAccessor["CONNECTION LIFETIME"] = value;
            }
        }

        /// <summary>
        /// How many connections can be added at once to the Pool
        /// </summary>
        [OracleDisplayName("Incr Pool Size")]
        [Browsable(true)]
        [OracleDescription("IncrPoolSizeDescription")]
        [DefaultValue(5)]
        [Name("INCR POOL SIZE")]
        [OracleCategory("PoolingCategoryName")]
        public int IncrPoolSize
        {
            get
            {
                return (int)ConnectionPropertiesAccessor["INCR POOL SIZE"];
            }
            set
            {
                ConnectionPropertiesAccessor["INCR POOL SIZE"] = value;
            }
        }

        /// <summary>
        /// How many connections can be removed at once from the Pool
        /// </summary>
        [OracleCategory("PoolingCategoryName")]
        [Browsable(true)]
        [Name("DECR POOL SIZE")]
        [OracleDisplayName("Decr Pool Size")]
        [DefaultValue(5)]
        [OracleDescription("DecrPoolSizeDescription")]
        public int DecrPoolSize
        {
            get
            {
                return (int)ConnectionPropertiesAccessor["DECR POOL SIZE"];
            }
            set
            {
                ConnectionPropertiesAccessor["DECR POOL SIZE"] = value;
            }
        }

        /// <summary>
        /// The maximum size of the Pool. If all connections are owned and the Pool is at the Max...this
        /// connection request will fail
        /// </summary>
        [Name("MAX POOL SIZE")]
        [DefaultValue(100)]
        [Browsable(true)]
        [OracleDisplayName("Max Pool Size")]
        [OracleDescription("MaxPoolSizeDescription")]
        [OracleCategory("PoolingCategoryName")]
        public int MaxPoolSize
        {
            get
            {
                return (int)ConnectionPropertiesAccessor["MAX POOL SIZE"];
            }
            set
            {
                ConnectionPropertiesAccessor["MAX POOL SIZE"] = value;
            }
        }


        /// <summary>
        /// The minimum number of connections to be kept in the Pool
        /// </summary>
        [OracleDisplayName("Min Pool Size")]
        [DefaultValue(1)]
        [Name("MIN POOL SIZE")]
        [Browsable(true)]
        [OracleDescription("MinPoolSizeDescription")]
        [OracleCategory("PoolingCategoryName")]
        public int MinPoolSize
        {
            get
            {
                return (int)ConnectionPropertiesAccessor["MIN POOL SIZE"];
            }
            set
            {
                ConnectionPropertiesAccessor["MIN POOL SIZE"] = value;
            }
        }

        /// <summary>
        /// Returns the User Password with the connection string. If False...the password will be stripped
        /// off the connection string before it opens and then added as a separate property
        /// </summary>
        [Name("PERSIST SECURITY INFO")]
        [Browsable(true)]
        [OracleDescription("PersistSecurityInfoDescription")]
        [OracleDisplayName("Persist Security Info")]
        [OracleCategory("SecurityCategoryName")]
        [DefaultValue(false)]
        [OracleConnectionPropertySerialization(typeof(OracleConnectionPropertySerializationAttribute.OraclePersistSecurityInfoShouldSerializePropertyProcessor))]
        public bool PersistSecurityInfo
        {
            get
            {
                // Like the int properties, this unboxes directly, so the stored value must be a
                // bool. A string such as "true" would throw.
                return (bool)ConnectionPropertiesAccessor["PERSIST SECURITY INFO"];
            }
            set
            {
                ConnectionPropertiesAccessor["PERSIST SECURITY INFO"] = value;
            }
        }

        /// <summary>
        /// Is this connection part of a Pool
        /// </summary>
        [Browsable(true)]
        [OracleConnectionPropertySerialization(typeof(OracleConnectionPropertySerializationAttribute.OraclePoolingShouldSerializePropertyProcessor))]
        [OracleDisplayName("Pooling")]
        [Name("POOLING")]
        [OracleDescription("PoolingDescription")]
        [OracleCategory("PoolingCategoryName")]
        [DefaultValue(true)]
        public bool Pooling
        {
            get
            {
                return (bool)ConnectionPropertiesAccessor["POOLING"];
            }
            set
            {
                ConnectionPropertiesAccessor["POOLING"] = value;
            }
        }

        /// <summary>
        /// If this connection hangs...this will cause a connection timeout exception to be thrown
        /// </summary>
        [OracleCategory("PoolingCategoryName")]
        [Browsable(true)]
        [OracleDisplayName("Connection Timeout")]
        [DefaultValue(15)]
        [Name("CONNECTION TIMEOUT")]
        [OracleDescription("ConnectionTimeoutDescription")]
        public int ConnectionTimeout
        {
            get
            {
                return (int)ConnectionPropertiesAccessor["CONNECTION TIMEOUT"];
            }
            set
            {
                ConnectionPropertiesAccessor["CONNECTION TIMEOUT"] = value;
            }
        }

        /// <summary>
        /// The Proxy User Id to enable this connection to authorized access to the target db on the behalf
        /// of the User Id
        /// </summary>
        [OracleDisplayName("Proxy User Id")]
        [DefaultValue("")]
        [Browsable(true)]
        [Name("PROXY USER ID")]
        [OracleDescription("ProxyUserIdDescription")]
        [OracleCategory("SecurityCategoryName")]
        public string ProxyUserID
        {
            get
            {
                return (string)ConnectionPropertiesAccessor["PROXY USER ID"];
            }
            set
            {
                ConnectionPropertiesAccessor["PROXY USER ID"] = value;
            }
        }

        /// <summary>
        /// The Password associated with the proxy UserId
        /// </summary>
        [Browsable(true)]
        [OracleDescription("ProxyPasswordDescription")]
        [PasswordPropertyText(true)]
        [OracleDisplayName("Proxy Password")]
        [Name("PROXY PASSWORD")]
        [OracleCategory("SecurityCategoryName")]
        [DefaultValue("")]
        public string ProxyPassword
        {
            get
            {
                return (string)ConnectionPropertiesAccessor["PROXY PASSWORD"];
            }
            set
            {
                ConnectionPropertiesAccessor["PROXY PASSWORD"] = value;
            }
        }

        /// <summary>
        /// Determines if this connection will perform a PING against the database on the server to
        /// validate its validity and make sure the connection is still being used by the server
        /// </summary>
        [OracleCategory("PoolingCategoryName")]
        [Browsable(true)]
        [OracleDisplayName("Validate Connection")]
        [DefaultValue(false)]
        [Name("VALIDATE CONNECTION")]
        [OracleDescription("ValidateConnectionDescription")]
        public bool ValidateConnection
        {
            get
            {
                return (bool)ConnectionPropertiesAccessor["VALIDATE CONNECTION"];
            }
            set
            {
                ConnectionPropertiesAccessor["VALIDATE CONNECTION"] = value;
            }
        }

        /// <summary>
        /// Denotes the number of statements to preapred and held in memory to help improve stmt
        /// execution performance
        /// </summary>
        [OracleDisplayName("Statement Cache Size")]
        [Browsable(true)]
        [Name("STATEMENT CACHE SIZE")]
        [OracleDescription("StatementCacheSizeDescription")]
        [OracleCategory("InitializationCategoryName")]
        [DefaultValue(10)]
        public int StatementCacheSize
        {
            get
            {
                return (int)ConnectionPropertiesAccessor["STATEMENT CACHE SIZE"];
            }
            set
            {
                ConnectionPropertiesAccessor["STATEMENT CACHE SIZE"] = value;
            }
        }

        /// <summary>
        /// Denotes whether to purge the statement cache or not when connecting to the database server to
        /// remove old statements from the cache that maybe longer being used
        /// </summary>
        [OracleDescription("StatementCachePurgeDescription")]
        [Browsable(true)]
        [OracleDisplayName("Statement Cache Purge")]
        [Name("STATEMENT CACHE PURGE")]
        [OracleCategory("PoolingCategoryName")]
        [DefaultValue(false)]
        public bool StatementCachePurge
        {
            get
            {
                return (bool)ConnectionPropertiesAccessor["STATEMENT CACHE PURGE"];
            }
            set
            {
                ConnectionPropertiesAccessor["STATEMENT CACHE PURGE"] = value;
            }
        }

        /// <summary>
        /// Denotes Fast Application Notification to determine if this connection should be automatically
        /// failed over to an available Data Guard instance
        /// </summary>
        [DefaultValue(false)]
        [OracleCategory("RACCategoryName")]
        [Browsable(true)]
        [Name("HA EVENTS")]
        [OracleDisplayName("HA Events")]
        [OracleDescription("HAEventsDescription")]
        public bool HAEvents
        {
            get
            {
                return (bool)ConnectionPropertiesAccessor["HA EVENTS"];
            }
            set
            {
                ConnectionPropertiesAccessor["HA EVENTS"] = value;
            }
        }

        /// <summary>
        /// Denotes whether this connection should participate in client load balancing
        /// </summary>
        [Browsable(true)]
        [OracleDisplayName("Load Balancing")]
        [Name("LOAD BALANCING")]
        [OracleDescription("LoadBalancingDescription")]
        [OracleCategory("RACCategoryName")]
        [DefaultValue(false)]
        public bool LoadBalancing
        {
            get
            {
                return (bool)ConnectionPropertiesAccessor["LOAD BALANCING"];
            }
            set
            {
                ConnectionPropertiesAccessor["LOAD BALANCING"] = value;
            }
        }

        /// <summary>
        /// Should Metadata be cached on the client side
        /// </summary>
        [OracleDescription("MetadataPoolingDescription")]
        [OracleDisplayName("Metadata Pooling")]
        [Name("METADATA POOLING")]
        [OracleCategory("InitializationCategoryName")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool MetadataPooling
        {
            get
            {
                return (bool)ConnectionPropertiesAccessor["METADATA POOLING"];
            }
            set
            {
                ConnectionPropertiesAccessor["METADATA POOLING"] = value;
            }
        }

        /// <summary>
        /// Is this connection a server-side connection associated with this server-side assembly
        /// </summary>
        [OracleCategory("SourceCategoryName")]
        [Browsable(true)]
        [OracleDisplayName("Context Connection")]
        [DefaultValue(false)]
        [Name("CONTEXT CONNECTION")]
        [OracleDescription("ContextConnectionDescription")]
        public bool ContextConnection
        {
            get
            {
                return (bool)ConnectionPropertiesAccessor["CONTEXT CONNECTION"];
            }
            set
            {
                ConnectionPropertiesAccessor["CONTEXT CONNECTION"] = value;
            }
        }

        /// <summary>
        /// Can this connection instance be escalated to a Distributed Transaction
        /// </summary>
        [OracleDisplayName("Promotable Transaction")]
        [DefaultValue("promotable")]
        [Browsable(true)]
        [OracleCategory("SourceCategoryName")]
        [Name("PROMOTABLE TRANSACTION")]
        [OracleDescription("PromotableTransactionDescription")]
        public string PromotableTransaction
        {
            get
            {
                // This is stored as a string whose default is "promotable". No validation is done
                // here, and any text is passed through to the accessor.
                return (string)ConnectionPropertiesAccessor["PROMOTABLE TRANSACTION"];
            }
            set
            {
                ConnectionPropertiesAccessor["PROMOTABLE TRANSACTION"] = value;
            }
        }

        /// <summary>
        /// Determines if this connection maybe self tuned on the client side based on throughput and
        /// number of connections
        /// </summary>
        [Browsable(true)]
        [Name("SELF TUNING")]
        [OracleDisplayName("SelfTunning")]
        [OracleDescription("SelfTuningPropertyNameDescription")]
        [OracleCategory("SourceCategoryName")]
        [DefaultValue(true)]
        public bool SelfTunning
        {
            get
            {
                return (bool)ConnectionPropertiesAccessor["SELF TUNING"];
            }
            set
            {
                ConnectionPropertiesAccessor["SELF TUNING"] = value;
            }
        }
        #endregion

        /// <summary>
        /// Hides this attribute from the VS Editor
        /// </summary>
        [Browsable(false)]
        [DefaultValue(OracleProviderConnectionType.TNS)]
        internal OracleProviderConnectionType ConnectionType
        {
            // This is an auto-property that is not routed through the accessor. It is therefore
            // not part of the connection string and raises no PropertyChanged event. Note that
            // [DefaultValue] does not initialize it, so it starts as the enum's zero value.
            get;
            set;
        }
        #region Utility Properties & Methods

        /// <summary>
        /// Hides this attribute from the VS Editor
        /// </summary>
        [Browsable(false)]
        public OracleProviderConnectionPropertiesAccessor ConnectionPropertiesAccessor
        {
            get
            {
                // This is the single backing store for every connection-string property above.
                // Equality, hashing and ToString all depend on it.
                return m_vConnectionPropertiesAccessor;
            }
        }

        /// <summary>
        /// Hides this attribute from the VS Editor
        /// </summary>
        [Browsable(false)]
        internal DbProvider DbProvider
        {
            get { return m_vDbProvider; }
        }
        #endregion

        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// This event will fire for any property value
        /// change in this class. All clients handling changes
        /// to this object subscribe to this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the PropertyChanged event hooked to be all listeners
        /// </summary>
        internal void OnPropertyValueChanged(PropertyChangedEventArgs propChanged)
        {
            // The null check avoids a NullReferenceException when there are no subscribers. The
            // event is read twice, so a handler removed on another thread between the check and
            // the call could still cause one.
            if (PropertyChanged != null)
            {
                // The sender is this properties object, not the accessor, so listeners see the
                // object bound to the property grid.
                PropertyChanged(this, propChanged);
            }
        }
        #endregion
    }
}
