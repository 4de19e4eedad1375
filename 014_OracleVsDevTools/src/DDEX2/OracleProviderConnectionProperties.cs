/*
 * Exposes connection settings as typed, attributed properties. Each browsable property maps to a
 * connection-string keyword through NameAttribute and reads or writes that keyword on an
 * OracleProviderConnectionPropertiesAccessor, which is created with a reference to this object.
 * The attributes supply the default value, category, display name, converter and serialization
 * policy that OracleConnectionPropertyDescriptor reads. The static constructor builds one
 * keyword-sorted descriptor table and a matching array of keywords for the whole type. Equality
 * and hashing go through the accessor's Identifier. PropertyChanged is kept in a delegate field
 * that is updated without locks, and OnPropertyValueChanged invokes it.
 */
namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using System.Data.Common;
    using System.Resources;
    using System.Security.Permissions;
    using System.ComponentModel;
    using System.Collections.Generic;
    using Microsoft.VisualStudio.Data.Framework;
    using System.Threading;

    [DefaultProperty( "DataSource" )]
    internal class OracleProviderConnectionProperties
        : INotifyPropertyChanged
    {
        // Fields
        private OracleProviderConnectionPropertiesAccessor m_vConnectionPropertiesAccessor = null;
        /// <summary>
        /// Built once by the static constructor and sorted by keyword, ignoring case; index i
        /// matches index i of s_vOracleConnectionProperties.
        /// </summary>
        internal static readonly OracleConnectionPropertyDescriptor[] s_vConnectionPropertyDescriptors;
        /// <summary>
        /// Keywords taken from s_vConnectionPropertyDescriptors in the same sorted order.
        /// </summary>
        internal static readonly string[] s_vOracleConnectionProperties;

        /// <summary>
        /// Always serialized, and edited through OracleDataSourceConverter.
        /// </summary>
        [DefaultValue( "" )]
        [Browsable( true )]
        [OracleConnectionPropertySerialization( OracleConnectionPropertySerializationType.Always )]
        [Name( "DATA SOURCE" )]
        [OracleDescription( "DataSourceDescription" )]
        [OracleCategory( "SourceCategoryName" )]
        [OracleDisplayName( "Data Source" )]
        [TypeConverter( typeof( OracleDataSourceConverter ) )]
        public string DataSource
        {
            get
            {
                return ( string )this.m_vConnectionPropertiesAccessor[ "DATA SOURCE" ];
            }
            set
            {
                // The exact text "(Local Database)" is stored as an empty string. The comparison
                // is case-sensitive, so "(local database)" is stored unchanged.
                if( string.Compare( value, "(Local Database)", StringComparison.InvariantCulture ) == 0 )
                {
                    value = string.Empty;
                }
                this.m_vConnectionPropertiesAccessor[ "DATA SOURCE" ] = value;
            }
        }


        /// <summary>
        /// The NorvaTorPrivilegeShouldSerializePropertyProcessor decides whether this keyword is
        /// serialized, and NorvaTorPrivilegeConverter handles editing.
        /// </summary>
        [Browsable(true)]
        [Name( "DBA PRIVILEGE" )]
        [OracleDescription( "DBAPrivilegeDescription" )]
        [OracleCategory( "SourceCategoryName" )]
        [OracleDisplayName( "DBA Privilege" )]
        [DefaultValue( "" )]
        [TypeConverter( typeof( NorvaTorPrivilegeConverter ) )]
        [OracleConnectionPropertySerialization( typeof( OracleConnectionPropertySerializationAttribute.NorvaTorPrivilegeShouldSerializePropertyProcessor ) )]
        public string DBAPrivilege
        {
            get
            {
                // An empty stored value is shown as the name of
                // OracleProviderConnectionRoles.Default; null is passed through unchanged.
                string dbaPrivilege = ( string )this.m_vConnectionPropertiesAccessor[ "DBA PRIVILEGE" ];
                if( dbaPrivilege != null && dbaPrivilege.Length == 0 )
                {
                    return OracleProviderConnectionRoles.Default.ToString();
                }
                return dbaPrivilege;
            }
            set
            {
                // Both null and the Default role name become an empty string, which is the reverse
                // of the getter's mapping.
                if( value == null )
                {
                    value = string.Empty;
                }
                else if( string.Compare( OracleProviderConnectionRoles.Default.ToString(), value, StringComparison.InvariantCulture ) == 0 )
                {
                    value = string.Empty;
                }

                // For the empty value the keyword is removed from the ConnectionStringBuilder
                // after the indexer write, so it ends up absent from the builder even if that
                // write added it. Any other value is simply stored.
                if( value != null && value.Length == 0 )
                {
                    this.m_vConnectionPropertiesAccessor[ "DBA PRIVILEGE" ] = value;
                    this.m_vConnectionPropertiesAccessor.ConnectionStringBuilder.Remove( "DBA PRIVILEGE" );
                }
                else
                {
                    this.m_vConnectionPropertiesAccessor[ "DBA PRIVILEGE" ] = value;
                }
            }
        }


        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [DefaultValue( "true" )]
        [Name( "ENLIST" )]
        [OracleDescription( "EnlistDescription" )]
        [OracleDisplayName( "Enlist" )]
        [TypeConverter( typeof( OracleEnlistConverter ) )]
        public string Enlist
        {
            get
            {
                return ( string )this.m_vConnectionPropertiesAccessor[ "ENLIST" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "ENLIST" ] = value;
            }
        }


        [DefaultValue( "" )]
        [Browsable( true )]
        [Name( "USER ID" )]
        [OracleDescription( "UserIdDescription" )]
        [OracleCategory( "SecurityCategoryName" )]
        [OracleDisplayName( "User Id" )]
        [OracleConnectionPropertySerialization( OracleConnectionPropertySerializationType.Always )]
        public string UserID
        {
            get
            {
                return ( string )this.m_vConnectionPropertiesAccessor[ "USER ID" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "USER ID" ] = value;
            }
        }


        [DefaultValue( "" )]
        [Browsable( true )]
        [Name( "PASSWORD" )]
        [PasswordPropertyText( true )]
        [OracleDescription( "PasswordDescription" )]
        [OracleCategory( "SecurityCategoryName" )]
        [OracleDisplayName( "Password" )]
        [OracleConnectionPropertySerialization( OracleConnectionPropertySerializationType.Always )]
        public string Password
        {
            get
            {
                return ( string )this.m_vConnectionPropertiesAccessor[ "PASSWORD" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "PASSWORD" ] = value;
            }
        }


        [Browsable( true )]
        [DefaultValue( 0 )]
        [OracleDescription( "ConnectionLifetimeDescription" )]
        [OracleCategory( "PoolingCategoryName" )]
        [OracleDisplayName( "Connection Lifetime" )]
        [Name( "CONNECTION LIFETIME" )]
        public int ConnectionLifeTime
        {
            get
            {
                // The getters for int and bool settings unbox whatever the accessor returns, so a
                // stored value of any other type throws InvalidCastException.
                return ( int )this.m_vConnectionPropertiesAccessor[ "CONNECTION LIFETIME" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "CONNECTION LIFETIME" ] = value;
            }
        }


        [OracleDescription( "IncrPoolSizeDescription" )]
        [OracleDisplayName( "Incr Pool Size" )]
        [Browsable( true )]
        [DefaultValue( 5 )]
        [Name( "INCR POOL SIZE" )]
        [OracleCategory( "PoolingCategoryName" )]
        public int IncrPoolSize
        {
            get
            {
                return ( int )this.m_vConnectionPropertiesAccessor[ "INCR POOL SIZE" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "INCR POOL SIZE" ] = value;
            }
        }


        [Browsable( true )]
        [OracleCategory( "PoolingCategoryName" )]
        [OracleDescription( "DecrPoolSizeDescription" )]
        [Name( "DECR POOL SIZE" )]
        [OracleDisplayName( "Decr Pool Size" )]
        [DefaultValue( 5 )]
        public int DecrPoolSize
        {
            get
            {
                return ( int )this.m_vConnectionPropertiesAccessor[ "DECR POOL SIZE" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "DECR POOL SIZE" ] = value;
            }
        }


        [OracleCategory( "PoolingCategoryName" )]
        [Name( "MAX POOL SIZE" )]
        [OracleDisplayName( "Max Pool Size" )]
        [Browsable( true )]
        [OracleDescription( "MaxPoolSizeDescription" )]
        [DefaultValue( 100 )]
        public int MaxPoolSize
        {
            get
            {
                return ( int )this.m_vConnectionPropertiesAccessor[ "MAX POOL SIZE" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "MAX POOL SIZE" ] = value;
            }
        }


        [Browsable( true )]
        [Name( "MIN POOL SIZE" )]
        [OracleCategory( "PoolingCategoryName" )]
        [OracleDisplayName( "Min Pool Size" )]
        [OracleDescription( "MinPoolSizeDescription" )]
        [DefaultValue( 1 )]
        public int MinPoolSize
        {
            get
            {
                return ( int )this.m_vConnectionPropertiesAccessor[ "MIN POOL SIZE" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "MIN POOL SIZE" ] = value;
            }
        }


        [OracleDescription( "PersistSecurityInfoDescription" )]
        [OracleDisplayName( "Persist Security Info" )]
        [OracleCategory( "SecurityCategoryName" )]
        [DefaultValue( false )]
        [Name( "PERSIST SECURITY INFO" )]
        [Browsable( true )]
        public bool PersistSecurityInfo
        {
            get
            {
                return ( bool )this.m_vConnectionPropertiesAccessor[ "PERSIST SECURITY INFO" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "PERSIST SECURITY INFO" ] = value;
            }
        }


        [Browsable( true )]
        [OracleDescription( "PoolingDescription" )]
        [OracleCategory( "PoolingCategoryName" )]
        [Name( "POOLING" )]
        [DefaultValue( true )]
        [OracleDisplayName( "Pooling" )]
        [OracleConnectionPropertySerialization( typeof( OracleConnectionPropertySerializationAttribute.OraclePoolingShouldSerializePropertyProcessor ) )]
        public bool Pooling
        {
            get
            {
                return ( bool )this.m_vConnectionPropertiesAccessor[ "POOLING" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "POOLING" ] = value;
            }
        }


        [OracleDisplayName( "Connection Timeout" )]
        [OracleDescription( "ConnectionTimeoutDescription" )]
        [OracleCategory( "PoolingCategoryName" )]
        [Name( "CONNECTION TIMEOUT" )]
        [DefaultValue( 15 )]
        [Browsable( true )]
        public int ConnectionTimeout
        {
            get
            {
                return ( int )this.m_vConnectionPropertiesAccessor[ "CONNECTION TIMEOUT" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "CONNECTION TIMEOUT" ] = value;
            }
        }


        [Browsable( true )]
        [Name( "PROXY USER ID" )]
        [DefaultValue( "" )]
        [OracleDescription( "ProxyUserIdDescription" )]
        [OracleCategory( "SecurityCategoryName" )]
        [OracleDisplayName( "Proxy User Id" )]
        public string ProxyUserID
        {
            get
            {
                return ( string )this.m_vConnectionPropertiesAccessor[ "PROXY USER ID" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "PROXY USER ID" ] = value;
            }
        }


        [OracleDescription( "ProxyPasswordDescription" )]
        [OracleCategory( "SecurityCategoryName" )]
        [DefaultValue( "" )]
        [Browsable( true )]
        [Name( "PROXY PASSWORD" )]
        [PasswordPropertyText( true )]
        [OracleDisplayName( "Proxy Password" )]
        public string ProxyPassword
        {
            get
            {
                return ( string )this.m_vConnectionPropertiesAccessor[ "PROXY PASSWORD" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "PROXY PASSWORD" ] = value;
            }
        }


        [OracleCategory( "PoolingCategoryName" )]
        [OracleDescription( "ValidateConnectionDescription" )]
        [Name( "VALIDATE CONNECTION" )]
        [Browsable( true )]
        [OracleDisplayName( "Validate Connection" )]
        [DefaultValue( false )]
        public bool ValidateConnection
        {
            get
            {
                return ( bool )this.m_vConnectionPropertiesAccessor[ "VALIDATE CONNECTION" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "VALIDATE CONNECTION" ] = value;
            }
        }


        [DefaultValue( 10 )]
        [Name( "STATEMENT CACHE SIZE" )]
        [OracleDisplayName( "Statement Cache Size" )]
        [OracleCategory( "InitializationCategoryName" )]
        [OracleDescription( "StatementCacheSizeDescription" )]
        [Browsable( true )]
        public int StatementCacheSize
        {
            get
            {
                return ( int )this.m_vConnectionPropertiesAccessor[ "STATEMENT CACHE SIZE" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "STATEMENT CACHE SIZE" ] = value;
            }
        }


        [DefaultValue( false )]
        [OracleCategory( "PoolingCategoryName" )]
        [Name( "STATEMENT CACHE PURGE" )]
        [OracleDisplayName( "Statement Cache Purge" )]
        [OracleDescription( "StatementCachePurgeDescription" )]
        [Browsable( true )]
        public bool StatementCachePurge
        {
            get
            {
                return ( bool )this.m_vConnectionPropertiesAccessor[ "STATEMENT CACHE PURGE" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "STATEMENT CACHE PURGE" ] = value;
            }
        }


        [OracleDisplayName( "HA Events" )]
        [Browsable( true )]
        [OracleCategory( "RACCategoryName" )]
        [OracleDescription( "HAEventsDescription" )]
        [Name( "HA EVENTS" )]
        [DefaultValue( false )]
        public bool HAEvents
        {
            get
            {
                return ( bool )this.m_vConnectionPropertiesAccessor[ "HA EVENTS" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "HA EVENTS" ] = value;
            }
        }


        [OracleDisplayName( "Load Balancing" )]
        [OracleDescription( "LoadBalancingDescription" )]
        [OracleCategory( "RACCategoryName" )]
        [Browsable( true )]
        [DefaultValue( false )]
        [Name( "LOAD BALANCING" )]
        public bool LoadBalancing
        {
            get
            {
                return ( bool )this.m_vConnectionPropertiesAccessor[ "LOAD BALANCING" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "LOAD BALANCING" ] = value;
            }
        }


        [DefaultValue( true )]
        [Name( "METADATA POOLING" )]
        [OracleDescription( "MetadataPoolingDescription" )]
        [OracleDisplayName( "Metadata Pooling" )]
        [OracleCategory( "InitializationCategoryName" )]
        [Browsable( true )]
        public bool MetadataPooling
        {
            get
            {
                return ( bool )this.m_vConnectionPropertiesAccessor[ "METADATA POOLING" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "METADATA POOLING" ] = value;
            }
        }


        [Browsable( true )]
        [DefaultValue( false )]
        [OracleCategory( "SourceCategoryName" )]
        [Name( "CONTEXT CONNECTION" )]
        [OracleDescription( "ContextConnectionDescription" )]
        [OracleDisplayName( "Context Connection" )]
        public bool ContextConnection
        {
            get
            {
                return ( bool )this.m_vConnectionPropertiesAccessor[ "CONTEXT CONNECTION" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "CONTEXT CONNECTION" ] = value;
            }
        }


        [Browsable( true )]
        [OracleDisplayName( "Promotable Transaction" )]
        [DefaultValue( "promotable" )]
        [Name( "PROMOTABLE TRANSACTION" )]
        [OracleCategory( "SourceCategoryName" )]
        [OracleDescription( "PromotableTransactionDescription" )]
        public string PromotableTransaction
        {
            get
            {
                return ( string )this.m_vConnectionPropertiesAccessor[ "PROMOTABLE TRANSACTION" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "PROMOTABLE TRANSACTION" ] = value;
            }
        }


        [OracleDisplayName( "SelfTunning" )]
        [OracleDescription( "SelfTuningPropertyNameDescription" )]
        [Browsable( true )]
        [Name( "SELF TUNING" )]
        [OracleCategory( "SourceCategoryName" )]
        [DefaultValue( true )]
        public bool SelfTunning
        {
            get
            {
                return ( bool )this.m_vConnectionPropertiesAccessor[ "SELF TUNING" ];
            }
            set
            {
                this.m_vConnectionPropertiesAccessor[ "SELF TUNING" ] = value;
            }
        }


        /// <summary>
        /// Browsable(false) keeps the accessor out of the descriptor table, because the static
        /// constructor asks only for browsable properties.
        /// </summary>
        [Browsable( false )]
        public OracleProviderConnectionPropertiesAccessor ConnectionPropertiesAccessor
        {
            get
            {
                return this.m_vConnectionPropertiesAccessor;
            }
        }

        // Constructors
        static OracleProviderConnectionProperties()
        {
            // Reads only properties carrying Browsable(true); the accessor property is left out.
            PropertyDescriptorCollection oracleProviderClass = TypeDescriptor.GetProperties(
                                                    typeof( OracleProviderConnectionProperties ),
                                                    new Attribute[] { BrowsableAttribute.Yes } );
            // Sized to the filtered count, so the loop below fills every slot.
            s_vConnectionPropertyDescriptors = new OracleConnectionPropertyDescriptor[ oracleProviderClass.Count ];

            int iCount = 0;

            NameAttribute nameAttribute = null;
            string name;
            foreach( PropertyDescriptor pd in oracleProviderClass )
            {
                // The keyword comes from NameAttribute when present, and from the CLR property
                // name otherwise.
                nameAttribute = pd.Attributes[ typeof( NameAttribute ) ] as NameAttribute;
                if( nameAttribute != null )
                {
                    name = nameAttribute.Name;
                }
                else
                {
                    name = pd.Name;
                }

                // No extra attributes are passed, so each descriptor sees just the property's own
                // attributes.
                s_vConnectionPropertyDescriptors[ iCount++ ]
                    = new OracleConnectionPropertyDescriptor( name, pd, null );
            }
            // Sorting by keyword ignoring case puts, for example, "CONNECTION LIFETIME" before
            // "CONNECTION TIMEOUT" and "CONNECTION TIMEOUT" before "CONTEXT CONNECTION".
            Array.Sort<OracleConnectionPropertyDescriptor>( s_vConnectionPropertyDescriptors, OracleConnectionPropertyDescriptorComparer.s_vComparer );

            // Filled after sorting, so each keyword sits at the same index as its descriptor.
            s_vOracleConnectionProperties = new string[ s_vConnectionPropertyDescriptors.Length ];
            iCount = 0;
            foreach( OracleConnectionPropertyDescriptor oracleConnectionPropertyDescriptor in s_vConnectionPropertyDescriptors )
            {
                s_vOracleConnectionProperties[ iCount++ ] = oracleConnectionPropertyDescriptor.Name;
            }
        }

        public OracleProviderConnectionProperties()
        {
            // The accessor is handed this instance while it is still being built; every property
            // getter and setter depends on this field being set.
            this.m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor( this );
        }


        public OracleProviderConnectionProperties( string connectionString )
        {
            // Same as the parameterless constructor, except that the accessor starts from the
            // given connection string.
            this.m_vConnectionPropertiesAccessor = new OracleProviderConnectionPropertiesAccessor( this, connectionString );
        }

        public override bool Equals( object obj )
        {
            if( object.ReferenceEquals(this, obj) )
            {
                return true;
            }
            OracleProviderConnectionProperties properties = obj as OracleProviderConnectionProperties;
            // Two distinct instances are equal when their accessor Identifiers compare equal under
            // the invariant culture; a null or differently typed object is never equal.
            return ( ( properties != null ) 
                     && ( string.Compare( this.ConnectionPropertiesAccessor.Identifier, 
                                          properties.ConnectionPropertiesAccessor.Identifier, 
                                          StringComparison.InvariantCulture ) == 0 ) 
                   );
        }

        public override int GetHashCode()
        {
            // Uses the same Identifier that Equals compares.
            return this.ConnectionPropertiesAccessor.Identifier.GetHashCode();
        }

        public override string ToString()
        {
            return this.m_vConnectionPropertiesAccessor.ToString();
        }

        // Events
        internal void OnPropertyValueChanged( PropertyChangedEventArgs propChanged )
        {
            // Does nothing when no handler is subscribed.
            if( this.propertyChangedEventHandler != null )
            {
                this.propertyChangedEventHandler( this, propChanged );
            }
        }


        private PropertyChangedEventHandler propertyChangedEventHandler;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add. It takes a snapshot, builds the combined delegate, and stores it only
            // if the field still holds the snapshot. If another thread changed the field
            // meanwhile, CompareExchange returns the newer value and the loop retries with it.
            add
            {
                PropertyChangedEventHandler handler = propertyChangedEventHandler;
                PropertyChangedEventHandler comparedTo;
                do
                {
                    comparedTo = handler;
                    PropertyChangedEventHandler handler3 = ( PropertyChangedEventHandler )Delegate.Combine( comparedTo, value );
                    handler = Interlocked.CompareExchange( ref propertyChangedEventHandler, handler3, comparedTo );
                } while( handler != comparedTo );
            }
            // Same retry loop as add, using Delegate.Remove; removing the last handler leaves the
            // field null.
            remove
            {
                PropertyChangedEventHandler handler = propertyChangedEventHandler;
                PropertyChangedEventHandler comparedTo;
                do
                {
                    comparedTo = handler;
                    PropertyChangedEventHandler handler3 = ( PropertyChangedEventHandler )Delegate.Remove( comparedTo, value );
                    handler = Interlocked.CompareExchange( ref propertyChangedEventHandler, handler3, comparedTo );
                } while( handler != comparedTo );
            }
        }
    }
}
