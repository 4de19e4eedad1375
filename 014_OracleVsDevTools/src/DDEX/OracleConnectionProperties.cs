/*
 * Presents an Oracle connection string to the Visual Studio data connection framework in three
 * forms: typed properties, a property-grid descriptor list and a read-mostly dictionary. Every
 * value is held in one OracleConnectionStringBuilder. Each typed property reads and writes through
 * the string indexer, which converts between null and DBNull and raises PropertyChanged; that
 * event clears the cached Identifier string that EquivalentTo compares. The static constructor
 * sorts the key-name lists that every Array.BinarySearch here depends on, and ConnectionProperties
 * lazily wraps the reflected property descriptors under those key names in the same sorted order,
 * so a search index can address a descriptor. To turn the values back into text,
 * ToStringRepresentation walks the same sorted table and quotes each value through
 * GetValueAsString, leaving out the passwords for the display form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using Microsoft.VisualStudio.Data;
using Oracle.DataAccess.Client;

namespace Oracle.VsDevTools.DDEX
{
    //  Implements the IDictionary interface for consumption by clients.
    internal class OracleConnectionProperties : DataConnectionProperties, ICustomTypeDescriptor, IDictionary
    {
        //  The names of properties in connection, do__not__change.
        public const string s_vConnectionLifeTimePropertyName = "CONNECTION LIFETIME";
        /// <summary>
        /// Like the rest of this list, these keys are matched case-sensitively by the binary
        /// searches and by String.Compare with the invariant culture, so neither their spelling nor
        /// their case can change.
        /// </summary>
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
        
        /// <summary>
        /// IsComplete accepts a user id equal to this single slash as enough to connect without a
        /// password.
        /// </summary>
        public const string s_vNativeAuthenticationUserId = "/";
        
        //  values we provide a slant on
        public const string s_vDefaultRole  = "Default";
        /// <summary>
        /// s_vDefaultRole stands for an empty DBA PRIVILEGE value in both the DBAPrivilege getter
        /// and its setter.
        /// </summary>
        public const string s_vSysdbaRole   = "SYSDBA";
        public const string s_vSysoperRole  = "SYSOPER";
        
        /// <summary>
        /// The data source descriptor shows this text in place of an empty value, and the
        /// DataSource setter turns it back into an empty string, so the alias itself never reaches
        /// the builder.
        /// </summary>
        public const string s_vLocalTNSAlias = "(Local Database)";

        //  Attributes of connected state.
        bool m_vIntegratedSecurity;

        //  Holds the actual connection string values.
        Oracle.DataAccess.Client.OracleConnectionStringBuilder m_vStringBuilder;

        //  Have we been loaded/parsed or are we new and need to initialize?
        bool m_vIsNew;

        //  This cheap hash code is useful for logical comparison of two instances.
        string m_vIdentifier;

        /// <summary>
        /// Held only in memory; no connection string built here includes it.
        /// </summary>
        string m_vConnectionName;

        //  Array of descriptors for properties provided to client tools, created lazily.
        //  Ordered like s_vOracleConnectionPropertiesInfo, i.e. by connection string key name.
        //  See also:  ConnectionProperties.
        PropertyDescriptor[] m_vOracleConnectionProperties;

        //  Property name / value pairs, created lazily.
        //  See also:  KeyValueDictionary.
        Dictionary<string, Object> m_vKeyValueDictionary;

        //  Cache here for speed in Identifier.  Only create once.
        DataConnectionPropertyChangedEventHandler m_vIdentifierEventHandler;

        //  Sorted lists of connection string key names.
        static string[] s_vIntegratedSecurityDisablingProperties;
        /// <summary>
        /// Key names that make up the Identifier string, in sorted order, so the identifier joins
        /// them as DATA SOURCE, DBA PRIVILEGE, PROXY USER ID, USER ID.
        /// </summary>
        static string[] s_vConnectionIdentifierProperties;
        /// <summary>
        /// Searched by IsSensitive; only PASSWORD and PROXY PASSWORD are listed.
        /// </summary>
        static string[] s_vConnectionPasswordProperties;
        /// <summary>
        /// Returned as is by GetBasicProperties, so all callers share this one array.
        /// </summary>
        static string[] s_vConnectionBasicProperties;

        /// <summary>
        /// One entry per supported key, sorted by key name. Its order must match
        /// s_vOracleConnectionProperties, because ConnectionProperties is built in this order while
        /// lookups search that array.
        /// </summary>
        static ConnectionPropertyInfo[] s_vOracleConnectionPropertiesInfo;
        /// <summary>
        /// Sorted key names; the binary searches in Contains, GetProperty and IntegratedSecurity
        /// return indices that are used directly on ConnectionProperties.
        /// </summary>
        static string[] s_vOracleConnectionProperties;
        /// <summary>
        /// Filled once with the sorted key names and handed out by OrderedProperties.
        /// </summary>
        static StringCollection s_vOrderedConnectionProperties;

        /// <summary>
        /// Attribute sets merged into a rewrapped descriptor; a ReadOnlyAttribute given here
        /// replaces the one the reflected property carries.
        /// </summary>
        static Attribute[] s_vReadOnlyYesAttributes;
        static Attribute[] s_vReadOnlyNoAttributes;
        static Attribute[] s_vReadOnlyNoPasswordTextAttributes;
        static Attribute[] s_vPasswordTextAttribute;

        /// <summary>
        /// Matches an '=' followed by optional spaces, a double-quoted run captured as the group
        /// named quoted, and optional trailing spaces.
        /// </summary>
        protected static Regex s_vRegularExpression;

        #region Utility
        //  The descriptors of all the connection string properties, named by their connection string keys.
        //  See also:  m_vOracleConnectionProperties
        [Browsable( false )]
        protected PropertyDescriptor[] ConnectionProperties
        {
            get
            {
                // Built on first use and kept for the life of the instance; IntegratedSecurity
                // later replaces single entries in place.
                if ( m_vOracleConnectionProperties == null )
                {
                    // Passing true skips this class's own ICustomTypeDescriptor implementation,
                    // whose GetProperties reads this property and would otherwise recurse; the
                    // result is the plain reflected public properties.
                    PropertyDescriptorCollection lmsftConnectionProperties = TypeDescriptor.GetProperties( this, true );
                    // Slot i belongs to the i-th entry of the sorted info table; a slot stays null
                    // if no reflected property carries that entry's property name.
                    m_vOracleConnectionProperties = new PropertyDescriptor[s_vOracleConnectionPropertiesInfo.Length];

                    for ( int ctr = 0; ctr < s_vOracleConnectionPropertiesInfo.Length; ++ctr )
                    {
                        ConnectionPropertyInfo propInfo = s_vOracleConnectionPropertiesInfo[ctr];

                        //  Get the Oracle connection property string for this particular instance.
                        String lvOracleConnectionPropertyName = propInfo.m_vPropertyName;

                        //  The reflected collection is unsorted, so search it.
                        foreach ( PropertyDescriptor descriptor in lmsftConnectionProperties )
                        {
                            // Matching uses the CLR property name, e.g. "MaxPoolSize", while the
                            // wrapper created below is named by the key "MAX POOL SIZE".
                            if ( String.Compare( lvOracleConnectionPropertyName, descriptor.Name,
                                                 StringComparison.InvariantCulture ) == 0 )
                            {
                                // Null attributes keep the reflected property's own attributes,
                                // such as DefaultValue and PasswordPropertyText.
                                m_vOracleConnectionProperties[ctr] = new OraclePropertyDescriptor( propInfo.m_vInternalPropertyName, descriptor, null );
                                break;
                            }
                        }
                    }
                }

                return m_vOracleConnectionProperties;
            }
        }

        //  See member comment.
        [Browsable( false )]
        protected Dictionary<String, Object> KeyValueDictionary
        {
            get
            {
                if ( m_vKeyValueDictionary == null )
                {
                    // Filled once from the descriptors, so each value is read at first access and
                    // later indexer writes are not copied into it. Keys are the distinct
                    // connection string key names, so Add never meets a duplicate.
                    m_vKeyValueDictionary = new Dictionary<String, Object>( s_vOracleConnectionPropertiesInfo.Length );

                    PropertyDescriptor[] descriptors = ConnectionProperties;

                    foreach ( PropertyDescriptor descriptor in descriptors )
                    {
                        // Reads through the wrapper, so an empty data source is stored as the
                        // local alias text rather than as an empty string.
                        m_vKeyValueDictionary.Add( descriptor.Name, descriptor.GetValue( this ) );
                    }
                }

                return m_vKeyValueDictionary;
            }
        }

        //  Dictionary of user name,data source,credentials
        [Browsable( false )]
        public String Identifier
        {
            get
            {
                // Computed on demand and cached until a property change clears it.
                if ( m_vIdentifier == null )
                {
                    m_vIdentifier = GetConnectionIdentifier();

                    //  Put in delegate to signal GetConnectionIdentifier if it should be recalculated.
                    if ( m_vIdentifierEventHandler == null )
                    {
                        // Created only once, so recomputing after a reset never subscribes the
                        // handler twice. Every later PropertyChanged, including the one Parse
                        // raises with an empty name, sets the cache back to null.
                        m_vIdentifierEventHandler = new DataConnectionPropertyChangedEventHandler( UpdateConnectionIdentifier );
                        PropertyChanged += m_vIdentifierEventHandler;
                    }
                }

                return m_vIdentifier;
            }
        }

        //  Some clients require an accessor to find out if we're new, hasn't had Parse called.
        [Browsable( false )]
        public bool IsNew
        {
            // True only for an instance made by the parameterless constructor, until Parse is
            // called.
            get { return m_vIsNew; }
        }

        //  The connection string key names in alphanumeric order.
        [Browsable( false )]
        protected override StringCollection OrderedProperties
        {
            // A shared static collection; every instance returns the same object.
            get { return s_vOrderedConnectionProperties; }
        }

        //  Marks the user and password properties read only while integrated security is on.
        [Browsable( false )]
        public bool IntegratedSecurity
        {
            // Held only on the instance; ToStringRepresentation never writes it into a connection
            // string.
            get { return m_vIntegratedSecurity; }

            set
            {
                m_vIntegratedSecurity = value;

                // Reading ConnectionProperties first forces the descriptor array to exist before
                // its slots are replaced.
                PropertyDescriptor[] connectionProperties = ConnectionProperties;

                for ( int ctr = 0; ctr < s_vIntegratedSecurityDisablingProperties.Length; ++ctr )
                {
                    // Each of the five credential keys is present in the sorted key array, so
                    // every search here finds its slot.
                    int idxOfProperty = Array.BinarySearch( s_vOracleConnectionProperties,
                                                            s_vIntegratedSecurityDisablingProperties[ctr] );

                    // The wrapper constructor copies the key name and base descriptor from the old
                    // wrapper, so only the ReadOnly attribute changes. Turning integrated security
                    // off swaps in ReadOnly No rather than restoring the first wrapper. The stored
                    // user id and password stay in the builder either way.
                    if ( idxOfProperty >= 0 )
                    {
                        //  Updates visualization semantics.
                        connectionProperties[idxOfProperty] = new OraclePropertyDescriptor( null, connectionProperties[idxOfProperty],
                                                                                            ( value ) ?
                                                                                            s_vReadOnlyYesAttributes :  s_vReadOnlyNoAttributes );
                    }
                }
            }
        }
        #endregion  Utility

        #region  Arguments
        //  The actual data source's name.  Must be in the tnsnames.ora file
        //  or fully specified in the Oracle Connect Descirptor Syntax.
        [Browsable( true )]
        [OracleCategory( "SourceCategoryName" )]
        [DefaultValue( "" )]
        [TypeConverter( typeof( Oracle.VsDevTools.DDEX.OracleDataSourceConverter ) )]
        [BasicProperty( true )]
        [Name( s_vDataSourcePropertyName )]
        [OracleDisplayName( "Data Source" )]
        [OracleDescription( "DataSourceDescription" )]
        public String DataSource
        {
            get { return (String)this[ s_vDataSourcePropertyName ]; }

            set
            {
                // Round trip of the display alias: choosing "(Local Database)" in the grid stores
                // an empty data source, which the descriptor then shows again as the alias.
                if ( String.Compare( value, s_vLocalTNSAlias, StringComparison.InvariantCulture ) == 0 )
                {
                    value = String.Empty;
                }
                this[s_vDataSourcePropertyName] = value;
            }
        }

        //  Database administrator privilege.
        [Browsable( true )]
        [OracleCategory( "SourceCategoryName" )]
        [DefaultValue( "" )]
        [TypeConverter( typeof( Oracle.VsDevTools.DDEX.NorvaTorPrivilegeConverter ) )]
        [BasicProperty( true )]
        [Name( s_vDBAPrivilegePropertyName )]
        [OracleDisplayName( "DBA Privilege" )]
        [OracleDescription( "DBAPrivilegeDescription" )]
        public String DBAPrivilege
        {
            get
            {
                // A key absent from the builder reads as null and is returned as null; a stored
                // empty string reads as "Default".
                String privilegeValue = (String)this[ s_vDBAPrivilegePropertyName ];

                if ( privilegeValue != null && privilegeValue.Length == 0 )
                {
                    return s_vDefaultRole;
                }

                return privilegeValue;
            }

            set
            {
                // The comparison is exact and case-sensitive, so "default" would be stored as
                // written.
                if ( String.Compare( s_vDefaultRole, value, StringComparison.InvariantCulture ) == 0 )
                {
                    value = String.Empty;
                }

                if ( value != null && value.Length == 0 )
                {
                    // An empty or "Default" value removes the key instead of storing an empty
                    // string. Removing from the builder raises no PropertyChanged, so the cached
                    // Identifier is cleared here by hand.
                    m_vStringBuilder.Remove( s_vDBAPrivilegePropertyName );

                    //  Resetting dirty flag, basically.
                    m_vIdentifier = null;
                }
                else
                {
                    // Any other value, null included, goes through the indexer, which raises
                    // PropertyChanged.
                    this[s_vDBAPrivilegePropertyName] = value;
                }
            }
        }

		//  Support for the Enlist property.
		[Browsable( true )]
		[OracleCategory( "PoolingCategoryName" )]
		[DefaultValue( "true" )]
		[TypeConverter( typeof( Oracle.VsDevTools.DDEX.OracleEnlistConverter ) )]
        [Name( s_vEnlistPropertyName )]
        [OracleDisplayName( "Enlist" )]
        [OracleDescription( "EnlistDescription" )]
        public String Enlist
        {
			get { return (String)this[s_vEnlistPropertyName]; }

			set { this[s_vEnlistPropertyName]=value; }
		}

        //  UserId
        [Browsable( true )]
        [OracleCategory( "SecurityCategoryName" )]
        [DefaultValue( "" )]
        [BasicProperty( true )]
        [Name( s_vUserIDPropertyName )]
        [OracleDisplayName( "User Id" )]
        [OracleDescription( "UserIdDescription" )]
        public String UserID
        {
            get { return (String)this[ s_vUserIDPropertyName ]; }

            set { this[s_vUserIDPropertyName]=value; }
        }

        //  Password
        [Browsable( true )]
        [OracleCategory( "SecurityCategoryName" )]
        [DefaultValue( "" )]
        [PasswordPropertyText( true )]
        [BasicProperty( true )]
        [Name( s_vPasswordPropertyName )]
        [OracleDisplayName( "Password" )]
        [OracleDescription( "PasswordDescription" )]
        public String Password
        {
            get { return (String)this[ s_vPasswordPropertyName ]; }

            set { this[s_vPasswordPropertyName]=value; }
        }

        #region Pooling
        //  The connection lifetime in seconds. A 0 value indicates no lifetime.
        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( 0 )]
        [Name( s_vConnectionLifeTimePropertyName )]
        [OracleDisplayName( "Connection Lifetime" )]
        [OracleDescription( "ConnectionLifetimeDescription" )]
        public int ConnectionLifeTime
        {
            // The numeric and boolean getters below unbox what the indexer returns, so a null or
            // DBNull result makes the cast throw; they depend on the builder holding a typed value
            // for the key.
            get { return (int)this[s_vConnectionLifeTimePropertyName]; }

            set { this[s_vConnectionLifeTimePropertyName] = value; }
        }

        //  Database pool increment size
        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( 5 )]
        [Name( s_vIncrPoolSizePropertyName )]
        [OracleDisplayName( "Incr Pool Size" )]
        [OracleDescription( "IncrPoolSizeDescription" )]
        public int IncrPoolSize
        {
            get { return (int)this[s_vIncrPoolSizePropertyName]; }

            set { this[s_vIncrPoolSizePropertyName] = value; }
        }

        //  Database pool decrement size
        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( 5 )]
        [Name( s_vDecrPoolSizePropertyName )]
        [OracleDisplayName( "Decr Pool Size" )]
        [OracleDescription( "DecrPoolSizeDescription" )]
        public int DecrPoolSize
        {
            get { return (int)this[s_vDecrPoolSizePropertyName]; }

            set { this[s_vDecrPoolSizePropertyName] = value; }
        }

        //  Database maximum pool size
        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( 100 )]
        [Name( s_vMaxPoolSizePropertyName )]
        [OracleDisplayName( "Max Pool Size" )]
        [OracleDescription( "MaxPoolSizeDescription" )]
        public int MaxPoolSize
        {
            get { return (int)this[s_vMaxPoolSizePropertyName]; }

            set { this[s_vMaxPoolSizePropertyName] = value; }
        }

        //  Database minimum pool size
        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( 1 )]
        [Name( s_vMinPoolSizePropertyName )]
        [OracleDisplayName( "Min Pool Size" )]
        [OracleDescription( "MinPoolSizeDescription" )]
        public int MinPoolSize
        {
            get { return (int)this[s_vMinPoolSizePropertyName]; }

            set { this[s_vMinPoolSizePropertyName] = value; }
        }

        //  When false, the Security Senstive ino from DbConnection is nulled out when the
        //  connection is opened.  When true, the security sensitive information is saved.
        [Browsable( true )]
        [OracleCategory( "SecurityCategoryName" )]
        [DefaultValue( false )]
        [Name( s_vPersistSecurityInfoPropertyName )]
        [OracleDisplayName( "Persist Security Info" )]
        [OracleDescription( "PersistSecurityInfoDescription" )]
        public bool PersistSecurityInfo
        {
            get { return (bool)this[s_vPersistSecurityInfoPropertyName]; }

            set { this[s_vPersistSecurityInfoPropertyName] = value; }
        }

        //  Connection pooling.
        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( true )]
        [Name( s_vPoolingPropertyName )]
        [OracleDisplayName( "Pooling" )]
        [OracleDescription( "PoolingDescription" )]
        public bool Pooling
        {
            get { return (bool)this[s_vPoolingPropertyName]; }

            set { this[s_vPoolingPropertyName] = value; }
        }
        #endregion Pooling

        #region Authentication

        //  Connection timeout in secs.
        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( 15 )]
        [Name( s_vConnectionTimeoutPropertyName )]
        [OracleDisplayName( "Connection Timeout" )]
        [OracleDescription( "ConnectionTimeoutDescription" )]
        public int ConnectionTimeout
        {
            get { return (int)this[s_vConnectionTimeoutPropertyName]; }

            set { this[s_vConnectionTimeoutPropertyName] = value; }
        }
 
        //  MSFT named property, users don't see this.
        [Browsable( false )]
        public int ConnectTimeout
        {
            // This property is not in the info table, so it never becomes a descriptor or part of
            // a generated string; it forwards both reads and writes to ConnectionTimeout.
            get { return ConnectionTimeout; }

            set { ConnectionTimeout = value; }
        }

        //  User id when a proxy authentication method is used.
        [Browsable( true )]
        [OracleCategory( "SecurityCategoryName" )]
        [DefaultValue( "" )]
        [Name( s_vProxyUserIDPropertyName )]
        [OracleDisplayName( "Proxy User Id" )]
        [OracleDescription( "ProxyUserIdDescription" )]
        public String ProxyUserID
        {
            get { return (String)this[s_vProxyUserIDPropertyName]; }

            set { this[s_vProxyUserIDPropertyName] = value; }
        }

        //  Password when a proxy authentication method is used.
        [Browsable( true )]
        [OracleCategory( "SecurityCategoryName" )]
        [DefaultValue( "" )]
        [PasswordPropertyText(true)]
        [Name( s_vProxyPasswordPropertyName )]
        [OracleDisplayName( "Proxy Password" )]
        [OracleDescription( "ProxyPasswordDescription" )]
        public String ProxyPassword
        {
            get { return (String)this[s_vProxyPasswordPropertyName]; }

            set { this[s_vProxyPasswordPropertyName] = value; }
        }

        //  Validate connection.
        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( false )]
        [Name( s_vValidateConnectionPropertyName )]
        [OracleDisplayName( "Validate Connection" )]
        [OracleDescription( "ValidateConnectionDescription" )]
        public bool ValidateConnection
        {
            get { return (bool)this[s_vValidateConnectionPropertyName]; }

            set { this[s_vValidateConnectionPropertyName] = value; }
        }
        #endregion Authentication

        #region Initialization

        /// <summary>
        /// Statement cache size, default 10, listed in the initialization category.
        /// </summary>
        [Browsable( true )]
        [OracleCategory( "InitializationCategoryName" )]
        [DefaultValue( 10 )]
        [Name( s_vStatementCacheSizePropertyName )]
        [OracleDisplayName( "Statement Cache Size" )]
        [OracleDescription( "StatementCacheSizeDescription" )]
        public int StatementCacheSize
        {
            get { return (int)this[s_vStatementCacheSizePropertyName]; }

            set { this[s_vStatementCacheSizePropertyName] = value; }
        }

        //  Statement cache purge.
        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( false )]
        [Name( s_vStatementCachePurgePropertyName )]
        [OracleDisplayName( "Statement Cache Purge" )]
        [OracleDescription( "StatementCachePurgeDescription" )]
        public bool StatementCachePurge
        {
            get { return (bool)this[s_vStatementCachePurgePropertyName]; }

            set { this[s_vStatementCachePurgePropertyName] = value; }
        }

        //  HA Events.
        [Browsable( true )]
        [OracleCategory( "RACCategoryName" )]
        [DefaultValue( false )]
        [Name( s_vHAEventsPropertyName )]
        [OracleDisplayName( "HA Events" )]
        [OracleDescription( "HAEventsDescription" )]
        public bool HAEvents
        {
            get { return (bool)this[s_vHAEventsPropertyName]; }

            set { this[s_vHAEventsPropertyName] = value; }
        }

        //  Load Balancing.
        [Browsable( true )]
        [OracleCategory( "RACCategoryName" )]
        [DefaultValue( false )]
        [Name( s_vLoadBalancingPropertyName )]
        [OracleDisplayName( "Load Balancing" )]
        [OracleDescription( "LoadBalancingDescription" )]
        public bool LoadBalancing
        {
            get { return (bool)this[s_vLoadBalancingPropertyName]; }

            set { this[s_vLoadBalancingPropertyName] = value; }
        }

        //  MetaDataPooling is by default equal to true.
        [Browsable( true )]
        [OracleCategory( "InitializationCategoryName" )]
        [DefaultValue( true )]
        [Name( s_vMetadataPoolingPropertyName )]
        [OracleDisplayName( "Metadata Pooling" )]
        [OracleDescription( "MetadataPoolingDescription" )]
        public bool MetadataPooling
        {
            get { return (bool)this[s_vMetadataPoolingPropertyName]; }

            set { this[s_vMetadataPoolingPropertyName] = value; }
        }

        //  Invokes in-process/embedded mode.
        [Browsable( true )]
        [OracleCategory( "SourceCategoryName" )]
        [DefaultValue( false )]
        [Name( s_vContextConnectionPropertyName )]
        [OracleDisplayName( "Context Connection" )]
        [OracleDescription( "ContextConnectionDescription" )]
        public bool ContextConnection
        {
            get { return (bool)this[s_vContextConnectionPropertyName]; }

            set { this[s_vContextConnectionPropertyName] = value; }
        }
        #endregion Initialization
        #endregion  Arguments

        #region  Miscellaneous

        //  Only the known properties are supported.
        [Browsable( false )]
        public override bool IsExtensible
        {
            // Clients are told the key set is fixed; Add and Remove below do nothing.
            get { return false; }
        }

        //  Basically whether it is sufficient information to connect.
        [Browsable( false )]
        public override bool IsComplete
        {
            // The checks run in order: integrated security, then no user id, then the slash user
            // id, then a non-empty password. For example, UserID "scott" with Password "" gives
            // false, and UserID "/" with no password gives true.
            get
            {
                //  Integrated security needs no credentials.
                if ( IntegratedSecurity )
                {
                    return true;
                }
 
                //  Standard authentication.
                string uid = UserID;
                
                // A null user id means the key is absent from the builder, since the indexer turns
                // a stored null into DBNull.
                if ( uid == null )
                {
                    return false;
                }
                // Exact, case-sensitive match on the single slash.
                if ( String.Compare( uid, s_vNativeAuthenticationUserId, StringComparison.InvariantCulture )  == 0 )
                {
                    //  External authentication of some sort.
                    return true;
                }
                
                // Any non-empty password counts, without checking its content.
                String pass = Password;
                if ( pass != null && pass.Length > 0 )
                {
                    //  Basic auth with credentials.
                    return true;
                }
                
                return false;
            }
        }

        //  Read/write the friendly name we might apply.
        [Browsable( false )]
        public string ConnectionName
        {
            get { return m_vConnectionName; }
            set { m_vConnectionName = value; }
        }
        #endregion  Miscellaneous

        #region Statics
        /// <summary>
        /// Runs once before first use. All arrays are created first and sorted at the end, and the
        /// sorts must finish before s_vOrderedConnectionProperties is filled.
        /// </summary>
        static OracleConnectionProperties()
        {
            //  Important utility constants.  Simple, alphanumeric, case matters with this program.
            s_vIntegratedSecurityDisablingProperties = new string[]
            {
                OracleConnectionProperties.s_vUserIDPropertyName,
                OracleConnectionProperties.s_vPasswordPropertyName,
                OracleConnectionProperties.s_vPersistSecurityInfoPropertyName,
                OracleConnectionProperties.s_vProxyUserIDPropertyName,
                OracleConnectionProperties.s_vProxyPasswordPropertyName,
            };
            
            s_vConnectionIdentifierProperties = new string[]
            {
                OracleConnectionProperties.s_vUserIDPropertyName,
                OracleConnectionProperties.s_vDataSourcePropertyName,
                OracleConnectionProperties.s_vProxyUserIDPropertyName,
                OracleConnectionProperties.s_vDBAPrivilegePropertyName
            };
            
            s_vConnectionPasswordProperties = new string[]
            {
                OracleConnectionProperties.s_vPasswordPropertyName,
                OracleConnectionProperties.s_vProxyPasswordPropertyName
            };
            
            s_vConnectionBasicProperties = new string[]
            {
                OracleConnectionProperties.s_vUserIDPropertyName,
                OracleConnectionProperties.s_vPasswordPropertyName,
                OracleConnectionProperties.s_vDataSourcePropertyName,
                OracleConnectionProperties.s_vDBAPrivilegePropertyName
            };

            s_vOracleConnectionPropertiesInfo = new ConnectionPropertyInfo[]
            {
                new ConnectionPropertyInfo( s_vConnectionLifeTimePropertyName,      "ConnectionLifeTime",       false,  false ),
                new ConnectionPropertyInfo( s_vConnectionTimeoutPropertyName,       "ConnectionTimeout",        false,  false ),
                new ConnectionPropertyInfo( s_vContextConnectionPropertyName,       "ContextConnection",        false,  false ),
                new ConnectionPropertyInfo( s_vDataSourcePropertyName,              "DataSource",               false,  true  ),
                new ConnectionPropertyInfo( s_vDBAPrivilegePropertyName,            "DBAPrivilege",             false,  false ),
                new ConnectionPropertyInfo( s_vDecrPoolSizePropertyName,            "DecrPoolSize",             false,  false ),
                new ConnectionPropertyInfo( s_vEnlistPropertyName,                  "Enlist",                   false,  false ),
                new ConnectionPropertyInfo( s_vHAEventsPropertyName,                "HAEvents",                 false,  false ),
                new ConnectionPropertyInfo( s_vIncrPoolSizePropertyName,            "IncrPoolSize",             false,  false ),
                new ConnectionPropertyInfo( s_vLoadBalancingPropertyName,           "LoadBalancing",            false,  false ),
                new ConnectionPropertyInfo( s_vMaxPoolSizePropertyName,             "MaxPoolSize",              false,  false ),
                new ConnectionPropertyInfo( s_vMetadataPoolingPropertyName,         "MetadataPooling",          false,  false ),
                new ConnectionPropertyInfo( s_vMinPoolSizePropertyName,             "MinPoolSize",              false,  false ),
                new ConnectionPropertyInfo( s_vPasswordPropertyName,                "Password",                 true,   false ),
                new ConnectionPropertyInfo( s_vPersistSecurityInfoPropertyName,     "PersistSecurityInfo",      false,  false ),
                new ConnectionPropertyInfo( s_vPoolingPropertyName,                 "Pooling",                  false,  false ),
                new ConnectionPropertyInfo( s_vProxyPasswordPropertyName,           "ProxyPassword",            true,   false ),
                new ConnectionPropertyInfo( s_vProxyUserIDPropertyName,             "ProxyUserID",              false,  false ),
                new ConnectionPropertyInfo( s_vStatementCachePurgePropertyName,     "StatementCachePurge",      false,  false ),
                new ConnectionPropertyInfo( s_vStatementCacheSizePropertyName,      "StatementCacheSize",       false,  false ),
                new ConnectionPropertyInfo( s_vUserIDPropertyName,                  "UserID",                   false,  true  ),
                new ConnectionPropertyInfo( s_vValidateConnectionPropertyName,      "ValidateConnection",       false,  false )
            };
            
            //  Sorted below for Array.BinarySearch.
            s_vOracleConnectionProperties = new string[]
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

            // Created empty here and filled only after the sorts, so it holds the names in sorted
            // order.
            s_vOrderedConnectionProperties = new StringCollection();
            
            s_vReadOnlyYesAttributes = new Attribute[]
            {
                ReadOnlyAttribute.Yes
            };

            s_vReadOnlyNoAttributes = new Attribute[]
            {
                ReadOnlyAttribute.No
            };

            s_vReadOnlyNoPasswordTextAttributes = new Attribute[]
            {
                ReadOnlyAttribute.No,
                PasswordPropertyTextAttribute.Yes
            };

            s_vPasswordTextAttribute = new Attribute[]
            {
                PasswordPropertyTextAttribute.Yes
            };
            
            // Compiled once and shared by all instances.
            s_vRegularExpression = new Regex( "=[ ]*(?<quoted>\"[^\"]*\")[ ]*", RegexOptions.Compiled | RegexOptions.Singleline );

            // The default string ordering used here is the one Array.BinarySearch uses in Contains
            // and GetProperty, so those searches find their keys.
            Array.Sort<String>( s_vOracleConnectionProperties );
            // The info table is ordered by key name with the invariant comparer.
            // ConnectionProperties follows this order while its slots are addressed by indices
            // from the array sorted above, so any key added later must sort the same way in both.
            Array.Sort<ConnectionPropertyInfo>( s_vOracleConnectionPropertiesInfo, InternalPropertyNameComparer.s_vComparer );

            Array.Sort<String>( s_vIntegratedSecurityDisablingProperties );
            Array.Sort<String>( s_vConnectionIdentifierProperties );
            Array.Sort<String>( s_vConnectionPasswordProperties );
            Array.Sort<String>( s_vConnectionBasicProperties );
            
            // Adds all 22 sorted key names for OrderedProperties.
            s_vOrderedConnectionProperties.AddRange( OracleConnectionProperties.s_vOracleConnectionProperties );
        }

        //  Wraps a reflected property descriptor under the connection string key name.
        class OraclePropertyDescriptor : PropertyDescriptor
        {
            /// <summary>
            /// The connection string key, e.g. "USER ID"; it is null only when a wrapper was built
            /// from a plain descriptor with no key given.
            /// </summary>
            string m_vOracleConnectionPropertyName;
            /// <summary>
            /// A cached hash of the key name, so NameHashCode and GetHashCode agree with Name.
            /// </summary>
            int m_vOracleConnectionPropertyNameHashCode;
            Type m_vComponentType;
            Type m_vPropertyType;
            PropertyDescriptor m_vBaseDescriptor;

            /// <summary>
            /// True only when the merged attributes carry ReadOnlyAttribute.Yes, which
            /// IntegratedSecurity adds to the credential properties.
            /// </summary>
            public override bool IsReadOnly
            {
                get { return Attributes.Contains( ReadOnlyAttribute.Yes );  }
            }

            public override Type PropertyType
            {
                get { return m_vPropertyType; }
            }

            public override Type ComponentType
            {
                get { return m_vComponentType; }
            }

            //  Returns the connection string key name when one is set.
            public override string Name
            {
                // Clients and the grid see "MAX POOL SIZE" rather than the CLR name "MaxPoolSize";
                // Reset and ShouldPersistProperty receive this name.
                get
                {
                    if ( m_vOracleConnectionPropertyName != null )
                    {
                        return m_vOracleConnectionPropertyName;
                    }

                    return base.Name;
                }
            }

            protected override int NameHashCode
            {
                get
                {
                    if ( m_vOracleConnectionPropertyName != null )
                    {
                        return m_vOracleConnectionPropertyNameHashCode;
                    }

                    return base.NameHashCode;
                }
            }

            /// <summary>
            /// Hashes the key name, so two wrappers of the same key hash equal even when their
            /// attributes differ.
            /// </summary>
            public override int GetHashCode()
            {
                if ( m_vOracleConnectionPropertyName != null )
                {
                    return m_vOracleConnectionPropertyNameHashCode;
                }

                return base.GetHashCode();
            }

            /// <summary>
            /// Attributes given here are merged over those of the passed descriptor; null keeps
            /// them unchanged.
            /// </summary>
            public OraclePropertyDescriptor( string oracleConnectionPropertyName, PropertyDescriptor descriptor, Attribute[] attributes )
                : base( descriptor, attributes )
            {
                // When rewrapping, the given key name is ignored and the inner reflected
                // descriptor is kept, so wrappers never nest and GetValue or SetValue reach the
                // real property in one step.
                OraclePropertyDescriptor odescriptor = descriptor as OraclePropertyDescriptor;

                //  Copy the state of a wrapped descriptor rather than wrapping it again.
                if ( odescriptor != null )
                {
                    m_vOracleConnectionPropertyName = odescriptor.m_vOracleConnectionPropertyName;
                    m_vComponentType = odescriptor.m_vComponentType;
                    m_vPropertyType = odescriptor.m_vPropertyType;
                    m_vBaseDescriptor = odescriptor.m_vBaseDescriptor;
                }
                else
                {
                    m_vOracleConnectionPropertyName = oracleConnectionPropertyName;
                    m_vComponentType = descriptor.ComponentType;
                    m_vPropertyType = descriptor.PropertyType;
                    m_vBaseDescriptor = descriptor;
                }

                // A null key name leaves the cached hash at zero; Name, NameHashCode and
                // GetHashCode then fall back to the base descriptor.
                if ( m_vOracleConnectionPropertyName != null )
                {
                    m_vOracleConnectionPropertyNameHashCode = m_vOracleConnectionPropertyName.GetHashCode();
                }
            }

            /// <summary>
            /// Every property can be reset, because Reset falls back to null when no DefaultValue
            /// is set.
            /// </summary>
            public override bool CanResetValue( object component )
            {
                return true;
            }

            /// <summary>
            /// The value comes from the class's own typed property getter; the alias swap below
            /// applies only to the DATA SOURCE key.
            /// </summary>
            public override object GetValue( object component )
            {
                object value = m_vBaseDescriptor.GetValue( component );

                //  Display Local Alias (Server Name Alias) in DataSource if value is empty string
                if ( value is string && ((string)value).Length == 0 && String.Compare( m_vOracleConnectionPropertyName, s_vDataSourcePropertyName, StringComparison.InvariantCulture ) == 0 )
                {
                    return s_vLocalTNSAlias;
                }

                return value;
            }
            /// <summary>
            /// Resets by key name through the owning instance, which writes the DefaultValue
            /// attribute's value. Any other component type, null included, throws
            /// ArgumentException.
            /// </summary>
            public override void ResetValue( object component )
            {
                OracleConnectionProperties _row = component as OracleConnectionProperties;

                if ( _row != null )
                {
                    _row.Reset( Name );
                }
                else
                {
                    throw new ArgumentException( "Parameter must be non null and of type OracleConnectionProperties.", "component" );
                }
            }
            /// <summary>
            /// Writes through the typed setter, so the DataSource and DBAPrivilege mappings and the
            /// PropertyChanged event all apply.
            /// </summary>
            public override void SetValue( object component, object value )
            {
                m_vBaseDescriptor.SetValue( component, value );
            }
            /// <summary>
            /// Follows the same type rule as ResetValue; the answer comes from
            /// ShouldPersistProperty under the key name.
            /// </summary>
            public override bool ShouldSerializeValue( object component )
            {
                OracleConnectionProperties _row = component as OracleConnectionProperties;

                if ( _row != null )
                {
                    return _row.ShouldPersistProperty( Name );
                }

                throw new ArgumentException( "Parameter must be non null and of type OracleConnectionProperties.", "component" );
            }
        }

        //  Merely a value struct.
        class ConnectionPropertyInfo
        {
            /// <summary>
            /// The connection string key, e.g. "USER ID", which is also the sort key for the table.
            /// </summary>
            internal String m_vInternalPropertyName;
            /// <summary>
            /// The CLR property name used to find the reflected descriptor, e.g. "UserID".
            /// </summary>
            internal String m_vPropertyName;
            /// <summary>
            /// Sensitive entries are left out of the display string.
            /// </summary>
            internal bool m_vIsSensitive;
            /// <summary>
            /// Written even when the builder would skip them; set only for DATA SOURCE and USER ID.
            /// </summary>
            internal bool m_vShouldAlwaysSerialize;

            public ConnectionPropertyInfo()
            {}

            public ConnectionPropertyInfo( String internalPropertyName,
                                           String propertyName,
                                           bool isSensitive,
                                           bool shouldAlwaysSerialize )
            {
                m_vInternalPropertyName = internalPropertyName;
                m_vPropertyName = propertyName;
                m_vIsSensitive = isSensitive;
                m_vShouldAlwaysSerialize = shouldAlwaysSerialize;
            }
        };

        //  Simply defines a strict comparer for IComparer<T>.
        class InternalPropertyNameComparer : IComparer<ConnectionPropertyInfo>
        {
            /// <summary>
            /// Orders entries by key name with the invariant culture.
            /// </summary>
            public int Compare( ConnectionPropertyInfo x, ConnectionPropertyInfo y )
            {
                return String.Compare( x.m_vInternalPropertyName, y.m_vInternalPropertyName, StringComparison.InvariantCulture );
            }

            /// <summary>
            /// One shared instance; the comparer holds no state.
            /// </summary>
            internal static InternalPropertyNameComparer s_vComparer = new InternalPropertyNameComparer();
        }
        #endregion  Statics
        #region  ctor/dtor
        /// <summary>
        /// Only this constructor marks the instance as new; the string constructors leave IsNew
        /// false because the field keeps its default.
        /// </summary>
        public OracleConnectionProperties()
        {
            m_vIsNew = true;
            m_vStringBuilder = new Oracle.DataAccess.Client.OracleConnectionStringBuilder();
        }
        public OracleConnectionProperties( string connectionString )
            : this(connectionString, false)
        {}

        /// <summary>
        /// Unlike Parse, building from a string here raises no PropertyChanged.
        /// </summary>
        public OracleConnectionProperties( string connectionString, bool bIsEncrypted )
        {
            if ( bIsEncrypted )
            {
                // With bIsEncrypted true, the string is first decrypted through DataProtection and
                // then parsed like plain text.
                connectionString = DataProtection.DecryptString( connectionString );
            }

            m_vStringBuilder = new Oracle.DataAccess.Client.OracleConnectionStringBuilder( connectionString );
        }
        #endregion
        #region  Overridden Overrides

        /// <summary>
        /// Adding keys is not supported; the name is ignored.
        /// </summary>
        public override void Add( string propertyName )
        {
        }

        /// <summary>
        /// Binary search over the sorted key names, case-sensitive: "USER ID" is found, "user id"
        /// is not.
        /// </summary>
        public override bool Contains( string propertyName )
        {
            return Array.BinarySearch( s_vOracleConnectionProperties, propertyName ) >= 0 ;
        }

        //  Returns false if null input.
        public override bool EquivalentTo( DataConnectionProperties connectionProperties )
        {
            // The same reference is equal without computing any identifiers.
            if ( ReferenceEquals( this, connectionProperties ) )
            {
                return true;
            }

            OracleConnectionProperties lOracleConnectionProperties = connectionProperties as OracleConnectionProperties;
            // Two instances are equivalent when their identifier strings match, which compares
            // user, data source, proxy user and DBA privilege; passwords and pooling values take
            // no part. A null or non-Oracle argument gives false.
            return lOracleConnectionProperties != null && String.Compare( Identifier, lOracleConnectionProperties.Identifier, StringComparison.InvariantCulture ) == 0;
        }

        //  Snags shortish list.
        public override string[] GetBasicProperties()
        {
            // Callers get the shared static array, in sorted order: DATA SOURCE, DBA PRIVILEGE,
            // PASSWORD, USER ID.
            return s_vConnectionBasicProperties;
        }

        /// <summary>
        /// Enumerates only the values of the cached key/value dictionary, not key/value pairs.
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            return KeyValueDictionary.Values.GetEnumerator();
        }

        /// <summary>
        /// True only for PASSWORD and PROXY PASSWORD, found by an exact-case search.
        /// </summary>
        public override bool IsSensitive( string propertyName )
        {
            return Array.BinarySearch( s_vConnectionPasswordProperties, propertyName ) >= 0;
        }

        public override void Parse( string s )
        {
            m_vIsNew = false;
            m_vStringBuilder.ConnectionString = s;

            // An empty property name tells listeners that anything may have changed; it also
            // clears the cached Identifier.
            OnPropertyChanged(new DataConnectionPropertyChangedEventArgs( string.Empty ) );
        }

        public override void Remove(string propertyName)
        {
        }

        /// <summary>
        /// Clears every key in the builder; unlike Parse and the indexer, it raises no
        /// PropertyChanged.
        /// </summary>
        public override void Reset()
        {
            m_vStringBuilder.Clear();
        }

        public override void Reset(string propertyName)
        {
            // Unknown names find no descriptor and are ignored.
            PropertyDescriptor propertyDescriptor = GetProperty( propertyName );

            if ( propertyDescriptor != null )
            {
                Attribute defaultValueAttribute = propertyDescriptor.Attributes[ typeof( DefaultValueAttribute ) ];

                // Writes the DefaultValue through the descriptor, e.g. MAX POOL SIZE back to 100.
                // For DBA PRIVILEGE the default "" removes the key, and a property without a
                // DefaultValue is set to null.
                propertyDescriptor.SetValue( this, ( defaultValueAttribute as DefaultValueAttribute ) == null ? null : ( defaultValueAttribute as DefaultValueAttribute ).Value );
            }
        }

        /// <summary>
        /// Maps a key name to its descriptor through the sorted key array; returns null for names
        /// not in it.
        /// </summary>
        protected PropertyDescriptor GetProperty( string propertyName )
        {
            int idxOfItem = Array.BinarySearch( s_vOracleConnectionProperties, propertyName );

            if ( idxOfItem >= 0 )
            {
                return this.ConnectionProperties[idxOfItem];
            }
            return null;
        }

        /// <summary>
        /// Same lookup as Reset, returning the DefaultValue attribute's value, or null when the key
        /// is unknown or the property has no such attribute.
        /// </summary>
        protected virtual object GetDefaultValue( string propertyName )
        {
            PropertyDescriptor propertyDescriptor = GetProperty( propertyName );

            if ( propertyDescriptor != null )
            {
                Attribute defaultValueAttr = propertyDescriptor.Attributes[typeof(DefaultValueAttribute)];
                if ( defaultValueAttr != null )
                {
                    return ( defaultValueAttr as DefaultValueAttribute ).Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Formats one value for a connection string: user ids are upper-cased unless already
        /// wrapped in double quotes, then quotes are added as needed.
        /// </summary>
        protected override string GetValueAsString( string propertyName )
        {
            object value = this[propertyName];

            // Absent keys (null) and stored null values (DBNull) both become empty text, giving
            // e.g. PROXY USER ID= when such a key is written.
            if ( value == null || value == System.DBNull.Value )
            {
                return string.Empty;
            }

            string valueAsString = value as string;

            if ( valueAsString != null )
            {
                int strLength = valueAsString.Length;

                // Upper-casing applies only to USER ID and PROXY USER ID: scott becomes SCOTT,
                // while "Scott" keeps its case and its quotes.
                if ( String.Compare( propertyName, s_vUserIDPropertyName, StringComparison.InvariantCulture ) == 0 || String.Compare( propertyName, s_vProxyUserIDPropertyName, StringComparison.InvariantCulture ) == 0 )
                {
                    if ( strLength < 2 || valueAsString[0] != '"' || valueAsString[strLength - 1] != '"' )
                    {
                        valueAsString = valueAsString.ToUpper();
                    }
                }

                // For a one-character value only charAtLeft is set, so a lone ' differs from the
                // empty right edge and is wrapped as "'".
                char charAtLeft = '\0';
                char charAtRight = '\0';

                if ( strLength > 0 )
                {
                    charAtLeft = valueAsString[0];
                }
                if ( strLength > 1 )
                {
                    charAtRight = valueAsString[strLength - 1];
                }

                char supplementaryDelimiter = '\0';

                // Wraps the value so that quotes at its own edges survive. If exactly one end is a
                // single quote, the value gets double quotes: 'abc becomes "'abc". Otherwise a
                // double quote at either end gives single quotes: "abc" becomes '"abc"'. A value
                // holding ';' is wrapped in double quotes, or single ones if it holds a double
                // quote. Values like 'abc' and plain text stay as they are.
                if ( ( charAtLeft == '\'' ) ^ ( charAtRight == '\'' ) )
                {
                    supplementaryDelimiter = '"';
                }
                else if ( charAtLeft == '"' || charAtRight == '"' )
                {
                    supplementaryDelimiter = '\'';
                }
                else if ( valueAsString.IndexOf( ';' ) >= 0 )
                {
                    supplementaryDelimiter = ( valueAsString.IndexOf( '"' ) >= 0 ) ? '\'' : '"';
                }

                if ( supplementaryDelimiter != '\0' )
                {
                    valueAsString = supplementaryDelimiter + valueAsString + supplementaryDelimiter;
                }
            }
            else
            {
                // Numbers and booleans use ToString, e.g. 100 gives 100 and true gives True, and
                // are never quoted.
                valueAsString = value.ToString();
            }

            return valueAsString;
        }

        /// <summary>
        /// Decides per key whether it belongs in a persisted string; reached through
        /// ShouldSerializeValue and IsPropertySerialized.
        /// </summary>
        protected override bool ShouldPersistProperty( string propertyName )
        {
            //  The data source is always persisted.
            if ( String.Compare( propertyName, s_vDataSourcePropertyName, StringComparison.InvariantCulture ) == 0 )
            {
                return true;
            }
            if ( String.Compare( propertyName, s_vDBAPrivilegePropertyName, StringComparison.InvariantCulture ) == 0 )
            {
                string _s = DBAPrivilege;
                
                if ( _s != null && _s.Length == 0 )
                {
                    //  Keep from peristing Default "DBA" Privs.
                    return false;
                }
            }

            // Every other key is left to the builder's own ShouldSerialize answer.
            return m_vStringBuilder.ShouldSerialize( propertyName );
        }

        /// <summary>
        /// Gives other classes in the assembly access to the protected persistence check.
        /// </summary>
        internal bool IsPropertySerialized( string propertyName )
        {
            return ShouldPersistProperty( propertyName );
        }

        /// <summary>
        /// Opens and closes a connection with the full string, passwords included and pooling off.
        /// Any failure surfaces as the exception Open throws, and the using block disposes the
        /// connection either way.
        /// </summary>
        public override void Test()
        {
            using ( OracleConnection connection = new OracleConnection( ToInternalFullString() ) )
            {
                connection.Open();
                connection.Close();
            }
        }

        //  Reads and writes the values of the connection string builder.  A key that is present with a null value
        //  reads as DBNull; setting a value raises PropertyChanged.
        public override object this[ string propertyName ]
        {
            get
            {
                object value = null;

                // Keys the builder doesn't hold read as null, which keeps them apart from a stored
                // null, read as DBNull.
                if ( !m_vStringBuilder.ContainsKey( propertyName )  )
                {
                    return null;
                }

                value = m_vStringBuilder[ propertyName ];

                if ( value == null )
                {
                    return DBNull.Value;
                }

                return value;
            }

            set
            {
                // DBNull from a caller is stored as null, the inverse of the getter.
                if ( value == DBNull.Value )
                {
                    value = null;
                }

                m_vStringBuilder[ propertyName ] = value;
                // Raised after every write, even when the value is unchanged, so each write clears
                // the cached Identifier.
                OnPropertyChanged( new DataConnectionPropertyChangedEventArgs( propertyName ) );
            }
        }

        //  Simply reset dirty data.
        private void UpdateConnectionIdentifier( object sender, DataConnectionPropertyChangedEventArgs e )
        {
            // Ignores which property changed; any change clears the cache, and the next Identifier
            // read recomputes it.
            m_vIdentifier = null;
        }

        //  "{1.0}" followed by the identifier properties separated by '.'; unquoted values are upper-cased,
        //  quoted values lose their quotes.
        private string GetConnectionIdentifier()
        {
            // Example: DATA SOURCE orcl and USER ID scott, with the other two keys empty, give
            // "{1.0}ORCL...SCOTT".
            StringBuilder captureStr = new StringBuilder( 128 );
            captureStr.Append("{1.0}");

            foreach ( string _s in s_vConnectionIdentifierProperties )
            {
               // Read through the indexer, so an absent key is null and a stored null is DBNull;
               // both append nothing.
               object _o = this[_s];

               string _str = _o as string;
               if ( _str != null )
               {
                    int strLength = _str.Length;
                    
                    // Unquoted values are upper-cased character by character, so orcl and ORCL
                    // give the same identifier; a value fully in double quotes keeps its case.
                    if ( strLength < 2 || _str[0] != '"' || _str[strLength-1] != '"' )
                    {
                        for ( int ctr = 0; ctr < strLength; ++ctr )
                        {
                            captureStr.Append( Char.ToUpper(_str[ctr]) );
                        }
                    }
                    else
                    {
                        // Appends the inner text without the enclosing quotes, so "Scott" adds
                        // Scott.
                        captureStr.Append( _str, 1, strLength - 2 );
                    }
                }
                else
                {
                    captureStr.Append( _o );
                }
                
                captureStr.Append( '.' );
            }
            
            // The prefix makes the buffer non-empty, so this always drops the '.' after the last
            // of the four keys.
            if ( captureStr.Length > 0 )
            {
                --captureStr.Length;
            }
            
            return captureStr.ToString();
        }

        //  The full string, sensitive values included.
        public override string ToFullString()
        {
            // Includes the passwords.
            return ToStringRepresentation( false );
        }

        //  The display string leaves out the sensitive values (the passwords).
        public override string ToDisplayString()
        {
            return ToStringRepresentation( true );
        }

        //  The full string with pooling turned off, as used to test the connection.
        public string ToInternalFullString()
        {
            // Round-trips through a new instance so Pooling can be turned off without changing
            // this instance or raising its PropertyChanged.
            OracleConnectionProperties connProps = new OracleConnectionProperties( ToStringRepresentation( false ) )
            { Pooling = false };
            return connProps.ToStringRepresentation( false );
        }

        /// <summary>
        /// Walks the info table in key-name order and appends KEY=value; for each key that
        /// qualifies. Example: data source orcl, user scott and password tiger, with PASSWORD
        /// reported as set by the builder, give DATA SOURCE=orcl;PASSWORD=tiger;USER ID=SCOTT in
        /// full and DATA SOURCE=orcl;USER ID=SCOTT for display.
        /// </summary>
        protected string ToStringRepresentation( bool isDisplayString )
        {
            StringBuilder captureStr = new StringBuilder( 128 );

            for ( int ctr = 0, len = s_vOracleConnectionPropertiesInfo.Length; ctr < len; ++ctr )
            {
                ConnectionPropertyInfo propInfo = s_vOracleConnectionPropertiesInfo[ctr];
                String lvOracleConnectionPropertyName = propInfo.m_vInternalPropertyName;
                        
                // In display mode, sensitive keys are skipped whatever their value.
                if ( ! isDisplayString || ! propInfo.m_vIsSensitive )
                {
                    //  Note that this is how we select only the actual dirty property in effect.
                    bool _b = propInfo.m_vShouldAlwaysSerialize || m_vStringBuilder.ShouldSerialize( lvOracleConnectionPropertyName );

                    // DATA SOURCE and USER ID are written even when the builder would skip them,
                    // so they always appear, possibly as USER ID= with an empty value.
                    if ( _b )
                    {
                        captureStr.Append( lvOracleConnectionPropertyName );
                        captureStr.Append( '=' );
                        captureStr.Append( GetValueAsString( lvOracleConnectionPropertyName ) );
                        captureStr.Append( ';' );
                    }
                }
            }

            // Drops the final ';'; an empty buffer stays empty.
            if ( captureStr.Length > 0 )
            {
                --captureStr.Length;
            }

            return captureStr.ToString();
        }
        #endregion  Overridden Overrides

        #region Explicit Interface Implementations

        #region ICustomTypeDescriptor

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            // Each of these pass-throughs uses noCustomTypeDesc true, so TypeDescriptor reads the
            // class itself and does not call back into this implementation.
            return TypeDescriptor.GetAttributes( this, true );
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName( this, true );
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName( this, true );
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter( this, true );
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent( this, true );
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty( this, true );
        }

        object ICustomTypeDescriptor.GetEditor( Type editorBaseType )
        {
            return TypeDescriptor.GetEditor( this, editorBaseType, true );
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents( Attribute[] attributes )
        {
            return TypeDescriptor.GetEvents( this, attributes, true );
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents( this, true );
        }

        //  The connection properties offered to the PropertyGrid, filtered by the given attributes.
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties( Attribute[] attributes )
        {
            // Returns copies of the cached array so callers cannot replace its slots; the
            // descriptor objects themselves are shared.
            PropertyDescriptor[] connectionProperties = ConnectionProperties;
            PropertyDescriptor[] responseProps;
            
            // No filter means all 22 descriptors.
            if ( attributes == null || attributes.Length == 0 )
            {
                responseProps = new PropertyDescriptor[connectionProperties.Length];
                connectionProperties.CopyTo( responseProps, 0 );
            }
            else
            {
                List<PropertyDescriptor> reflectionOrLinqFodder = new List<PropertyDescriptor>();
                
                foreach ( PropertyDescriptor descriptor in connectionProperties )
                {
                    // A descriptor is kept only if its attributes match every attribute in the
                    // filter, as AttributeCollection.Contains decides for an array.
                    if ( descriptor.Attributes.Contains( attributes ) )
                    {
                        reflectionOrLinqFodder.Add( descriptor );
                    }
                }
                
                responseProps = reflectionOrLinqFodder.ToArray();
            }
            
            return new PropertyDescriptorCollection( responseProps );
        }

        /// <summary>
        /// An unfiltered copy, the same as the null-filter case above.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            PropertyDescriptor[] connectionProperties = ConnectionProperties;
            PropertyDescriptor[] responseProps = new PropertyDescriptor[connectionProperties.Length];
            connectionProperties.CopyTo( responseProps, 0 );
            return new PropertyDescriptorCollection( responseProps );
        }

        //  Always returns the object pointed to by this.
        object ICustomTypeDescriptor.GetPropertyOwner( PropertyDescriptor pd )
        {
            // The descriptors wrap the class's own properties, so they are applied to this
            // instance.
            return this;
        }
        #endregion ICustomTypeDescriptor

        #region  ICollection
        /// <summary>
        /// Copies only the cached values, not key/value pairs, into the target array starting at
        /// index.
        /// </summary>
        void ICollection.CopyTo( Array array, int index )
        {
            ((ICollection)KeyValueDictionary.Values).CopyTo( array, index );
        }

        /// <summary>
        /// Always the number of descriptors, 22, whatever the builder holds.
        /// </summary>
        int ICollection.Count
        {
            get
            {
                OracleConnectionProperties _this = this;
                return _this.ConnectionProperties.Length;
            }
        }

        /// <summary>
        /// Reports the descriptor array's own synchronization, which for an array is false.
        /// </summary>
        bool ICollection.IsSynchronized
        {
            get
            {
                OracleConnectionProperties _this = this;
                return _this.ConnectionProperties.IsSynchronized;
            }
        }

        /// <summary>
        /// Locks on the cached descriptor array.
        /// </summary>
        object ICollection.SyncRoot
        {
            get
            {
                OracleConnectionProperties _this = this;
                return _this.ConnectionProperties.SyncRoot;
            }
        }
        #endregion

        #region IEnumerable
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region IDictionary
        /// <summary>
        /// Ignored, in line with IsFixedSize; keys and values are not added.
        /// </summary>
        void IDictionary.Add( object key, object value )
        {
        }

        /// <summary>
        /// Clears the builder like Reset(), raising no PropertyChanged.
        /// </summary>
        void IDictionary.Clear()
        {
            m_vStringBuilder.Clear();
        }

        /// <summary>
        /// Converts the key with ToString, so a null key throws NullReferenceException.
        /// </summary>
        bool IDictionary.Contains( object key )
        {
            return Contains( key.ToString() );
        }

        /// <summary>
        /// Pairs are keyed by connection string key name, with values from the cache built on first
        /// use.
        /// </summary>
        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return KeyValueDictionary.GetEnumerator();
        }

        bool IDictionary.IsFixedSize
        {
            get { return true; }
        }

        /// <summary>
        /// Reported as read-only; the explicit indexer setter below still writes to the builder and
        /// raises PropertyChanged.
        /// </summary>
        bool IDictionary.IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the same cached snapshot the enumerators use.
        /// </summary>
        ICollection IDictionary.Keys
        {
            get { return KeyValueDictionary.Keys; }
        }

        void IDictionary.Remove( object key )
        {
        }

        ICollection IDictionary.Values
        {
            get { return KeyValueDictionary.Values; }
        }

        /// <summary>
        /// Forwards to the string indexer, so the DBNull and null mapping and PropertyChanged
        /// apply; a null key throws NullReferenceException.
        /// </summary>
        object IDictionary.this[ object key ]
        {
            get { return this[ key.ToString() ]; }
            set { this[ key.ToString() ] = value; }
        }
        #endregion IDictionary

        #endregion  Explicit Interface Implementations
    }
}
