namespace Oracle.VsDevTools.DDEX2
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using Microsoft.VisualStudio.Data.Framework;
  using Oracle.Management.Omo;

  /// <summary>
  /// Encapsulates the OracleConnectionProperties object which represents a connection to Oracle database.
  /// </summary>
  [DefaultProperty("DataSource")]
  internal class OracleProviderConnectionProperties
    : INotifyPropertyChanged
  {
    #region Fields

    /// <summary>
    /// Encapsulates all public properties of .NET Framework's OracleConnectionStringBuilder class object data structure that encapsulates connection string used by connection to Oracle.
    /// This is a static property.
    /// </summary>
    internal static readonly OracleConnectionPropertyDescriptor[] s_vConnectionPropertyDescriptors;

    /// <summary>
    /// Encapsulates a connection string keyword used by Oracle connection of .NET Framework as a member of array.
    /// It is a static property.
    /// </summary>
    internal static readonly string[] s_vOracleConnectionProperties;

    private OracleProviderConnectionPropertiesAccessor m_vConnectionPropertiesAccessor;
    private DbProvider m_vDbProvider;

    #endregion

    #region Properties

    #region System.Data.OracleClient.OracleConnectionStringBuilder object data structure

    /// <summary>
    /// Oracle database's Data Source property encapsulating [DATA SOURCE] keyword of connection string of Oracle data.
    /// </summary> 
    [OracleCategoryAttribute("SourceCategoryName"), DefaultValue(""), TypeConverter(typeof(OracleDataSourceConverter)), OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType.Always), Name("DATA SOURCE"), OracleDisplayName("Data Source"), OracleDescription("DataSourceDescription"), Browsable(true)]
    public string DataSource
    {
      get
      {
        return (string)m_vConnectionPropertiesAccessor["DATA SOURCE"];
      }

      set
      {
        // "(Local Database)" is the display text for having no data source. It is matched exactly,
        // with case counting, and stored as an empty string, so that text never reaches the
        // connection string.
        if (String.Compare(value, "(Local Database)", StringComparison.InvariantCulture) == 0)
        {
          // An empty value stands for a local database. Any other text, including a different
          // casing of the display text, is stored unchanged.
          value = String.Empty;
        }
        m_vConnectionPropertiesAccessor["DATA SOURCE"] = value;
      }
    }

    /// <summary>
    /// Oracle database's DBA Privilege property encapsulating [DBA Privilege] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("SourceCategoryName"), DefaultValue(""), TypeConverter(typeof(NorvaTorPrivilegeConverter)), OracleConnectionPropertySerializationAttribute(typeof(OracleConnectionPropertySerializationAttribute.NorvaTorPrivilegeShouldSerializePropertyProcessor)), Name("DBA PRIVILEGE"), OracleDisplayName("DBA Privilege"), OracleDescription("DBAPrivilegeDescription"), Browsable(true)]
    public string DBAPrivilege
    {
      get
      {
        // A stored empty string means no privilege. It is shown as the name of
        // OracleProviderConnectionRoles.Default so the grid's converter has a value to display. A
        // null is returned as it is.
        string privileage = (string)m_vConnectionPropertiesAccessor["DBA PRIVILEGE"];
        if ((privileage != null) && (privileage.Length == 0))
        {
          return OracleProviderConnectionRoles.Default.ToString();
        }
        return privileage;
      }

      set
      {
        // Null and the Default role name are both turned into an empty string. This makes the
        // three ways of saying "no privilege" behave the same way.
        if (value == null)
        {
          value = String.Empty;
        }
        else if (String.Compare(OracleProviderConnectionRoles.Default.ToString(), value, StringComparison.InvariantCulture) == 0)
        {
          value = String.Empty;
        }
        if ((value != null) && (value.Length == 0))
        {
          // The empty value is stored first and then the keyword is removed from the builder. The
          // effect is that "no privilege" leaves no DBA PRIVILEGE entry in the connection string
          // at all, rather than leaving it with an empty value.
          m_vConnectionPropertiesAccessor["DBA PRIVILEGE"] = value;
          m_vConnectionPropertiesAccessor.ConnectionStringBuilder.Remove("DBA PRIVILEGE");
          return;
        }
        // Any other role name is stored as given, with no check here that it names a known role.
        m_vConnectionPropertiesAccessor["DBA PRIVILEGE"] = value;
      }
    }

    /// <summary>
    /// Oracle database's Enlist property encapsulating [Enlist] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("PoolingCategoryName"), DefaultValue("true"), TypeConverter(typeof(OracleEnlistConverter)), OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType.Always), Name("ENLIST"), OracleDisplayName("Enlist"), OracleDescription("EnlistDescription"), Browsable(true)]
    public string Enlist
    {
      get
      {
        return (string)m_vConnectionPropertiesAccessor["ENLIST"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["ENLIST"] = value;
      }
    }

    /// <summary>
    /// Oracle database's User Id property encapsulating [User Id] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("SecurityCategoryName"), DefaultValue(""), OracleConnectionPropertySerializationAttribute(OracleConnectionPropertySerializationType.Always), Name("USER ID"), OracleDisplayName("User Id"), OracleDescription("UserIdDescription"), Browsable(true)]
    public string UserID
    {
      get
      {
        return (string)m_vConnectionPropertiesAccessor["USER ID"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["USER ID"] = value;
      }
    }

    /// <summary>
    /// Oracle database's Password property encapsulating [Password] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("SecurityCategoryName"), DefaultValue(""), PasswordPropertyText(true), Name("PASSWORD"), OracleDisplayName("Password"), OracleDescription("PasswordDescription"), Browsable(true)]
    public string Password
    {
      get
      {
        return (string)m_vConnectionPropertiesAccessor["PASSWORD"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["PASSWORD"] = value;
      }
    }

    /// <summary>
    /// Oracle database's Connection Lifetime property encapsulating [Connection Lifetime] keyword of connection string of Oracle data.
    /// </summary>
	[OracleCategoryAttribute("PoolingCategoryName"), DefaultValue(0), Name("CONNECTION LIFETIME"), OracleDisplayName("Connection Lifetime"), OracleDescription("ConnectionLifetimeDescription"), Browsable(true)]
    public int ConnectionLifeTime
    {
      get
      {
        // These casts unbox the stored value. If the accessor holds null or a value that is not an
        // int under this key, the getter throws InvalidCastException or NullReferenceException.
        // The same rule applies to every int and bool property below.
        return (int)m_vConnectionPropertiesAccessor["CONNECTION LIFETIME"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["CONNECTION LIFETIME"] = value;
      }
    }

    /// <summary>
    /// Oracle database's Incr Pool Size property encapsulating [Incr Pool Size] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("PoolingCategoryName"), DefaultValue(5), Name("INCR POOL SIZE"), OracleDisplayName("Incr Pool Size"), OracleDescription("IncrPoolSizeDescription"), Browsable(true)]
    public int IncrPoolSize
    {
      get
      {
        return (int)m_vConnectionPropertiesAccessor["INCR POOL SIZE"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["INCR POOL SIZE"] = value;
      }
    }

    /// <summary>
    /// Oracle database's Decr Pool Size property encapsulating [Decr Pool Size] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("PoolingCategoryName"), DefaultValue(5), Name("DECR POOL SIZE"), OracleDisplayName("Decr Pool Size"), OracleDescription("DecrPoolSizeDescription"), Browsable(true)]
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

    /// <summary>
    /// Oracle database's Max Pool Size property encapsulating [Max Pool Size] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("PoolingCategoryName"), DefaultValue(100), Name("MAX POOL SIZE"), OracleDisplayName("Max Pool Size"), OracleDescription("MaxPoolSizeDescription"), Browsable(true)]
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

    /// <summary>
    /// Oracle database's Min Pool Size property encapsulating [Min Pool Size] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("PoolingCategoryName"), DefaultValue(1), Name("MIN POOL SIZE"), OracleDisplayName("Min Pool Size"), OracleDescription("MinPoolSizeDescription"), Browsable(true)]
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
    /// Oracle database's Persist Security Info property encapsulating [Persist Security Info] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("SecurityCategoryName"), DefaultValue(false), OracleConnectionPropertySerializationAttribute(typeof(OracleConnectionPropertySerializationAttribute.OraclePersistSecurityInfoShouldSerializePropertyProcessor)), Name("PERSIST SECURITY INFO"), OracleDisplayName("Persist Security Info"), OracleDescription("PersistSecurityInfoDescription"), Browsable(true)]
    public bool PersistSecurityInfo
    {
      get
      {
        // The accessor must hold a boxed bool under this key, or this cast throws.
        return (bool)m_vConnectionPropertiesAccessor["PERSIST SECURITY INFO"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["PERSIST SECURITY INFO"] = value;
      }
    }

    /// <summary>
    /// Oracle database's Pooling property encapsulating [Pooling] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("PoolingCategoryName"), DefaultValue(true), OracleConnectionPropertySerializationAttribute(typeof(OracleConnectionPropertySerializationAttribute.OraclePoolingShouldSerializePropertyProcessor)), Name("POOLING"), OracleDisplayName("Pooling"), OracleDescription("PoolingDescription"), Browsable(true)]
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
    /// Oracle database's Connection Timeout property encapsulating [Connection Timeout] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("PoolingCategoryName"), DefaultValue(15), Name("CONNECTION TIMEOUT"), OracleDisplayName("Connection Timeout"), OracleDescription("ConnectionTimeoutDescription"), Browsable(true)]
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

    /// <summary>
    /// Oracle database's Proxy User Id property encapsulating [Proxy User Id] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("SecurityCategoryName"), DefaultValue(""), Name("PROXY USER ID"), OracleDisplayName("Proxy User Id"), OracleDescription("ProxyUserIdDescription"), Browsable(true)]
    public string ProxyUserID
    {
      get
      {
        return (string)m_vConnectionPropertiesAccessor["PROXY USER ID"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["PROXY USER ID"] = value;
      }
    }

    /// <summary>
    /// Oracle database's Proxy Password property encapsulating [Proxy Password] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("SecurityCategoryName"), DefaultValue(""), Name("PROXY PASSWORD"), PasswordPropertyText(true), OracleDisplayName("Proxy Password"), OracleDescription("ProxyPasswordDescription"), Browsable(true)]
    public string ProxyPassword
    {
      get
      {
        return (string)m_vConnectionPropertiesAccessor["PROXY PASSWORD"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["PROXY PASSWORD"] = value;
      }
    }

    /// <summary>
    /// Oracle database's Validate Connection property encapsulating [Validate Connection] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("PoolingCategoryName"), DefaultValue(false), Name("VALIDATE CONNECTION"), OracleDisplayName("Validate Connection"), OracleDescription("ValidateConnectionDescription"), Browsable(true)]
    public bool ValidateConnection
    {
      get
      {
        return (bool)m_vConnectionPropertiesAccessor["VALIDATE CONNECTION"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["VALIDATE CONNECTION"] = value;
      }
    }

    /// <summary>
    /// Oracle database's Statement Cache Size property encapsulating [Statement Cache Size] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("InitializationCategoryName"), DefaultValue(10), Name("STATEMENT CACHE SIZE"), OracleDisplayName("Statement Cache Size"), OracleDescription("StatementCacheSizeDescription"), Browsable(true)]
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

    /// <summary>
    /// Oracle database's Statement Cache Purge property encapsulating [Statement Cache Purge] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("PoolingCategoryName"), DefaultValue(false), Name("STATEMENT CACHE PURGE"), OracleDisplayName("Statement Cache Purge"), OracleDescription("StatementCachePurgeDescription"), Browsable(true)]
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

    /// <summary>
    /// Oracle database's HA Events property encapsulating [HA Events] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("RACCategoryName"), DefaultValue(false), Name("HA EVENTS"), OracleDisplayName("HA Events"), OracleDescription("HAEventsDescription"), Browsable(true)]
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

    /// <summary>
    /// Oracle database's Load Balancing property encapsulating [Load Balancing] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("RACCategoryName"), DefaultValue(false), Name("LOAD BALANCING"), OracleDisplayName("Load Balancing"), OracleDescription("LoadBalancingDescription"), Browsable(true)]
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

    /// <summary>
    /// Oracle database's Metadata Pooling property encapsulating [Metadata Pooling] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("InitializationCategoryName"), DefaultValue(true), Name("METADATA POOLING"), OracleDisplayName("Metadata Pooling"), OracleDescription("MetadataPoolingDescription"), Browsable(true)]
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

    /// <summary>
    /// Oracle database's Context Connection property encapsulating [Context Connection] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("SourceCategoryName"), DefaultValue(false), Name("CONTEXT CONNECTION"), OracleDisplayName("Context Connection"), OracleDescription("ContextConnectionDescription"), Browsable(true)]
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
    /// Oracle database's Promotable Transaction property encapsulating [Promotable Transaction] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("SourceCategoryName"), DefaultValue("promotable"), Name("PROMOTABLE TRANSACTION"), OracleDisplayName("Promotable Transaction"), OracleDescription("PromotableTransactionDescription"), Browsable(true)]
    public string PromotableTransaction
    {
      get
      {
        return (string)m_vConnectionPropertiesAccessor["PROMOTABLE TRANSACTION"];
      }

      set
      {
        m_vConnectionPropertiesAccessor["PROMOTABLE TRANSACTION"] = value;
      }
    }

    /// <summary>
    /// Oracle database's SelfTunning property encapsulating [SelfTunning] keyword of connection string of Oracle data.
    /// </summary>
    [OracleCategoryAttribute("SourceCategoryName"), DefaultValue(true), Name("SELF TUNING"), OracleDisplayName("SelfTunning"), OracleDescription("SelfTuningPropertyNameDescription"), Browsable(true)]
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
    /// Connection type.
    /// </summary>
    [DefaultValue(OracleProviderConnectionType.TNS), Browsable(false)]
    internal OracleProviderConnectionType ConnectionType { get; set; }

    /// <summary>
    /// Encapsulates OracleProviderConnectionPropertiesAccessor object.
    /// </summary>
    [Browsable(false)]
    public OracleProviderConnectionPropertiesAccessor ConnectionPropertiesAccessor
    {
      get
      {
        return m_vConnectionPropertiesAccessor;
      }
    }

    /// <summary>
    /// Encapsulates DbProvider object
    /// </summary>
	[Browsable(false)]
    internal DbProvider DbProvider
    {
      get
      {
        return m_vDbProvider;
      }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Static constructor for OracleProviderConnectionProperties class.
    /// </summary>
    static OracleProviderConnectionProperties()
    {
      // Only properties marked Browsable(true) are collected, so ConnectionType,
      // ConnectionPropertiesAccessor and DbProvider, which are marked Browsable(false), never
      // become connection string keywords.
      PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(typeof(OracleProviderConnectionProperties), new Attribute[] { BrowsableAttribute.Yes });
      // The array is sized to the filtered count, so every slot is filled by the loop below and
      // none stays null.
      s_vConnectionPropertyDescriptors = new OracleConnectionPropertyDescriptor[propertyDescriptors.Count];
      int index = 0;
      NameAttribute connectionPropertyName = null;
      string propertyName;
      foreach (PropertyDescriptor propertyDescriptor in propertyDescriptors)
      {
        // The NameAttribute holds the connection string keyword, such as "DATA SOURCE". The CLR
        // property name is used only when that attribute is missing.
        connectionPropertyName = propertyDescriptor.Attributes[typeof(NameAttribute)] as NameAttribute;
        if (connectionPropertyName != null)
        {
          propertyName = connectionPropertyName.Name;
        }
        else
        {
          propertyName = propertyDescriptor.Name;
        }
        // The third argument is passed as null for every descriptor built here.
        s_vConnectionPropertyDescriptors[index++] = new OracleConnectionPropertyDescriptor(propertyName, propertyDescriptor, null);
      }
      // Sorting happens before the keyword array is built. This keeps
      // s_vOracleConnectionProperties in the same order as s_vConnectionPropertyDescriptors, so
      // index i in one matches index i in the other.
      Array.Sort(s_vConnectionPropertyDescriptors, OracleConnectionPropertyDescriptorComparer.s_vComparer);
      // This array runs in parallel with s_vConnectionPropertyDescriptors and holds only each
      // descriptor's keyword, in the same sorted order.
      s_vOracleConnectionProperties = new string[s_vConnectionPropertyDescriptors.Length];
      index = 0;
      foreach (OracleConnectionPropertyDescriptor propertyDescriptor in s_vConnectionPropertyDescriptors)
      {
        s_vOracleConnectionProperties[index++] = propertyDescriptor.Name;
      }
    }

    /// <summary>
    /// Constructor for OracleProviderConnectionProperties class.
    /// </summary>
    /// <param name="dbprovider">The DbProvider object used by the connection.</param>
    public OracleProviderConnectionProperties(DbProvider dbprovider)
    {
      // The provider is assigned before the accessor is built. The accessor is passed this object,
      // so the provider is already available if the accessor reads it while it is being
      // constructed.
      m_vDbProvider = dbprovider;
      // No connection string is given here, so the accessor starts from its own initial state.
      m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this);
    }

    /// <summary>
    /// Constructor for OracleProviderConnectionProperties class.
    /// </summary>
    /// <param name="connectionString">Connection string to instantiate OracleProviderConnectionPropertiesAccessor object to set the connection properties.</param>
    public OracleProviderConnectionProperties(string connectionString)
    {
      // This overload leaves DbProvider null. Code that reads DbProvider must allow for that when
      // this constructor was used.
      m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this, connectionString);
    }

    public OracleProviderConnectionProperties(DbProvider dbprovider, string connectionString)
    {
      // The provider is assigned before the accessor, for the same reason as in the
      // single-provider constructor.
      m_vDbProvider = dbprovider;
      m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this, connectionString);
    }

    public OracleProviderConnectionProperties(OracleProviderConnectionString pcs)
    {
      // pcs must not be null, because both of its members are read here. The connection string is
      // parsed by the accessor, not copied property by property.
      m_vDbProvider = pcs.DbProvider;
      m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor(this, pcs.ConnectionString);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Overrides Object.Equals() method to compare for equality between
    /// two OracleConnectionProperties objects.
    /// </summary>
    /// <param name="obj">The second OracleConnectionProperties object to compare against the current OracleConnectionProperties object.</param>
    /// <returns>True if the two OracleConnectionProperties objects are equal, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      // The reference check answers at once for the same instance, without comparing identifiers.
      if (Object.ReferenceEquals(this, obj))
      {
        return true;
      }
      OracleProviderConnectionProperties connectionProperties = obj as OracleProviderConnectionProperties;
      if (connectionProperties != null)
      {
        // Two instances are equal only when their accessor identifiers match under an
        // invariant-culture comparison. No individual property is compared directly.
        return String.Compare(this.ConnectionPropertiesAccessor.Identifier, connectionProperties.ConnectionPropertiesAccessor.Identifier, StringComparison.InvariantCulture) == 0;
      }
      return false;
    }

    /// <summary>
    /// Overrides Object.GetHashCode() method.
    /// </summary>
    /// <returns>The object hash code for the current OracleConnectionProperties object.</returns>
    public override int GetHashCode()
    {
      // The hash comes from the same Identifier that Equals compares, so equal instances hash
      // alike. Identifier must not be null here.
      return this.ConnectionPropertiesAccessor.Identifier.GetHashCode();
    }

    /// <summary>
    /// Overrides Object.ToString() method.
    /// </summary>
    /// <returns>Object string representation of the current OracleConnectionProperties object.</returns>
    public override string ToString()
    {
      // The text comes entirely from the accessor. Whatever the accessor emits, including any
      // security keywords it holds, appears here as well.
      return m_vConnectionPropertiesAccessor.ToString();
    }

    #endregion

    #region INotifyPropertyChanged Implementation.
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// This is internal so the accessor can raise change notifications after it writes a value. The
    /// property setters here do not raise PropertyChanged themselves.
    /// </summary>
    internal void OnPropertyValueChanged(PropertyChangedEventArgs propChanged)
    {
      // With no subscribers the notification is simply dropped.
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this, propChanged);
      }
    }
    #endregion
  }
}
