/*
 * Exposes the keywords of an Oracle connection string as typed, attributed properties that a data
 * connection dialog or property grid can edit. The values are stored in a
 * DbConnectionStringBuilder that the provider factory creates. Every typed property reads and
 * writes through the string indexer, which updates the builder and raises PropertyChanged. A
 * lazily built array of wrapping descriptors follows the same sorted keyword order as a static
 * table, so a binary search of the keyword array gives an index into the descriptor array. Output
 * strings are built by walking that table and quoting each value through GetValueAsString, and a
 * cached identifier is cleared whenever a property changes. The static constructor sorts every
 * lookup array before any instance can search it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;

using Microsoft.VisualStudio.Data;
using static Oracle.Management.Omo.DbProvider;


namespace Oracle.VsDevTools.DDEX
{
    //key value map of all oracle connection string properties
    class OracleConnectionProperties : DataConnectionProperties, ICustomTypeDescriptor, IDictionary, ICollection, IEnumerable
    {
        /// <summary>
        /// These uppercase keywords are both the keys stored in the builder and the names that
        /// every lookup in this class binary-searches for with a case-sensitive comparison. Callers
        /// must pass them exactly as spelled here: "Data Source" would not be found by Contains,
        /// IsSensitive or GetProperty.
        /// </summary>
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
            
        /// <summary>
        /// A user id made of just this value makes IsComplete report true even when no password is
        /// stored.
        /// </summary>
        public const string s_vNativeAuthenticationUserId = "/";

        // Default/native values
        public const string s_vDefaultRole = "Default";
        public const string s_vSysdbaRole = "SYSDBA";
        public const string s_vSysoperRole = "SYSOPER";

        // Special TNS aliases
        public const string s_vLocalTNSAlias = "(Local Database)";

        /// <summary>
        /// Only IsComplete and the IntegratedSecurity accessor read this flag; setting it also
        /// switches the login descriptors to read-only or back.
        /// </summary>
        private bool m_vIntegratedSecurity;

        /// <summary>
        /// Holds every stored keyword/value pair. The indexer, Parse, both Reset overloads,
        /// ShouldPersistProperty and ToStringRepresentation all go through it, and the provider
        /// factory creates it in each constructor.
        /// </summary>
        System.Data.Common.DbConnectionStringBuilder m_vStringBuilder;  
        /// <summary>
        /// True only for an instance created with the parameterless constructor, and only until
        /// Parse loads a string into it.
        /// </summary>
        private bool m_vIsNew;     
        /// <summary>
        /// Cached result of GetConnectionIdentifier; null means the next Identifier read rebuilds
        /// it. It is cleared by UpdateConnectionIdentifier on any PropertyChanged, and directly by
        /// the DBAPrivilege setter when that setter removes its key without raising the event.
        /// </summary>
        private string m_vIdentifier;
        private string m_vConnectionName;
        /// <summary>
        /// Built lazily by ConnectionProperties, with one slot per row of the info table in the
        /// same sorted order. An index found in the sorted keyword array therefore addresses the
        /// matching descriptor here.
        /// </summary>
        private PropertyDescriptor[] m_vOracleConnectionProperties;
        /// <summary>
        /// Keyword-to-value snapshot taken on the first access through KeyValueDictionary. It is
        /// not rebuilt when values change later, so enumerations see the values of that moment.
        /// </summary>
        private Dictionary<String, Object> m_vKeyValueDictionary;
        /// <summary>
        /// Kept so that the identifier-clearing handler is subscribed to PropertyChanged only once,
        /// however often Identifier is rebuilt.
        /// </summary>
        private DataConnectionPropertyChangedEventHandler m_vIdentifierEventHandler;

        /// <summary>
        /// Login keywords whose descriptors become read-only while IntegratedSecurity is true: user
        /// id, password, persist security info, proxy user id and proxy password.
        /// </summary>
        private static String[] s_vIntegratedSecurityDisablingProperties;  // Sorted
        /// <summary>
        /// Keywords whose values make up Identifier; after sorting, their order fixes the order of
        /// the segments in the identifier string.
        /// </summary>
        private static String[] s_vConnectionIdentifierProperties;  // Sorted
        /// <summary>
        /// The two keywords that IsSensitive reports as sensitive.
        /// </summary>
        private static String[] s_vConnectionPasswordProperties;   // Sorted
        /// <summary>
        /// Returned as-is by GetBasicProperties, so callers share this one sorted instance.
        /// </summary>
        private static String[] s_vConnectionBasicProperties;   // Sorted
        /// <summary>
        /// Filled once from the keyword array after sorting, so OrderedProperties lists the
        /// keywords alphabetically.
        /// </summary>
        private static StringCollection s_vOrderedConnectionProperties;
        /// <summary>
        /// Shared attribute arrays used when re-wrapping descriptors. IntegratedSecurity picks the
        /// Yes or No read-only set.
        /// </summary>
        private static Attribute[] s_vReadOnlyYesAttributes;
        private static Attribute[] s_vReadOnlyNoAttributes;
        private static Attribute[] s_vReadOnlyNoPasswordTextAttributes;
        private static Attribute[] s_vPasswordTextAttribute;
        /// <summary>
        /// Compiled pattern for an '=' followed by optional spaces, a double-quoted value captured
        /// in the "quoted" group, and trailing spaces. It is protected, so derived types can reach
        /// it.
        /// </summary>
        protected static Regex s_vRegularExpression;

        /// <summary>
        /// One row of the property table: it links a connection string keyword to the CLR property
        /// that exposes it and carries the flags used when writing strings.
        /// </summary>
        private class ConnectionPropertyInfo
        {
            /// <summary>
            /// Uppercase connection string keyword. The table is sorted on this field, and the
            /// wrapping descriptor reports it as its Name.
            /// </summary>
            internal String m_vInternalPropertyName;
            /// <summary>
            /// Name of the reflected CLR property that ConnectionProperties matches with an exact,
            /// case-sensitive comparison.
            /// </summary>
            internal String m_vPropertyName;
            /// <summary>
            /// When true, ToStringRepresentation leaves the keyword out of the display string; only
            /// the two password rows set it.
            /// </summary>
            internal bool m_vIsSensitive;
            /// <summary>
            /// When true, the keyword is written even if the builder holds no value for it; the
            /// DATA SOURCE and USER ID rows set it.
            /// </summary>
            internal bool m_vShouldAlwaysSerialize;

            public ConnectionPropertyInfo()
            {

            }

            public ConnectionPropertyInfo(string internalPropertyName, string propertyName,
                                            bool isSensitive, bool shouldAlwaysSerialize)
            {
                m_vInternalPropertyName = internalPropertyName;
                m_vPropertyName = propertyName;
                m_vIsSensitive = isSensitive;
                m_vShouldAlwaysSerialize = shouldAlwaysSerialize;
            }
        }


        // sorted by m_vInternalPropertyName
        private static ConnectionPropertyInfo[] s_vOracleConnectionPropertiesInfo =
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
            new ConnectionPropertyInfo(s_vValidateConnectionPropertyName, "ValidateConnection", false, false),
        };

        /// <summary>
        /// Orders table rows by keyword with an invariant-culture comparison. The static
        /// constructor uses it to sort the info table.
        /// </summary>
        private class InternalPropertyNameComparer : IComparer<ConnectionPropertyInfo>
        {
            static internal InternalPropertyNameComparer s_vComparer = new InternalPropertyNameComparer();

            public int Compare(ConnectionPropertyInfo x, ConnectionPropertyInfo y)
            {
                return string.Compare(x.m_vInternalPropertyName, y.m_vInternalPropertyName, StringComparison.InvariantCulture);
            }
        }   // InternalPropertyNameComparer

        // Sorted
        private static String[] s_vOracleConnectionProperties = 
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
            s_vValidateConnectionPropertyName,
        };

        /// <summary>
        /// Wraps a reflected property descriptor so that its Name is the uppercase keyword instead
        /// of the CLR name and its attributes can be replaced. It shows an empty Data Source as the
        /// local alias, and it routes reset and serialization questions back to the owning
        /// OracleConnectionProperties.
        /// </summary>
        private class OraclePropertyDescriptor : PropertyDescriptor
        {
          
            /// <summary>
            /// Keyword reported as Name; when it is null, Name and the hash codes fall back to the
            /// base descriptor.
            /// </summary>
            private string m_vOracleConnectionPropertyName;
            /// <summary>
            /// Computed once in the constructor so that NameHashCode and GetHashCode agree with the
            /// overridden Name.
            /// </summary>
            private int m_vOracleConnectionPropertyNameHashCode;
            private Type m_vComponentType;
            private Type m_vPropertyType;
            /// <summary>
            /// The reflected descriptor that actually calls the typed getter and setter. When one
            /// wrapper wraps another, this field still holds the first reflected descriptor, so
            /// wrappers never chain.
            /// </summary>
            private PropertyDescriptor m_vBaseDescriptor;
            
            public override bool IsReadOnly
            {
                // Reads the merged attribute set. A wrapper built with ReadOnlyAttribute.Yes
                // therefore reports read-only even though the CLR property has a setter.
                get { return (Attributes.Contains(ReadOnlyAttribute.Yes)); }
            }
            public override Type PropertyType
            {
                get { return m_vPropertyType; }
            }
            public override Type ComponentType
            {
                get { return m_vComponentType; }
            }
            public override string Name
            {
                get { return m_vOracleConnectionPropertyName ?? base.Name; }
            }
            protected override int NameHashCode
            {
                get { return m_vOracleConnectionPropertyName != null ? m_vOracleConnectionPropertyNameHashCode : base.NameHashCode; }
            }

            public override int GetHashCode()
            {
                return m_vOracleConnectionPropertyName != null ? m_vOracleConnectionPropertyNameHashCode : base.GetHashCode();
            }

            /// <summary>
            /// If descriptor is already an OraclePropertyDescriptor, the keyword argument is
            /// ignored and the name, types and base descriptor are copied from it, so only the
            /// attributes differ. IntegratedSecurity relies on this when it passes null as the
            /// keyword.
            /// </summary>
            public OraclePropertyDescriptor(String oracleConnectionPropertyName, PropertyDescriptor descriptor, Attribute[] attributes) :
                base(descriptor, attributes)
            {
                OraclePropertyDescriptor oPropertyDescriptor = descriptor as OraclePropertyDescriptor;
                
                if (oPropertyDescriptor != null)
                {
                    m_vOracleConnectionPropertyName = oPropertyDescriptor.m_vOracleConnectionPropertyName;
                    m_vComponentType = oPropertyDescriptor.m_vComponentType;
                    m_vPropertyType = oPropertyDescriptor.m_vPropertyType;
                    m_vBaseDescriptor = oPropertyDescriptor.m_vBaseDescriptor;
                }
                else
                {
                    m_vOracleConnectionPropertyName = oracleConnectionPropertyName;
                    m_vComponentType = descriptor.ComponentType;
                    m_vPropertyType = descriptor.PropertyType;
                    m_vBaseDescriptor = descriptor;
                }

                if (m_vOracleConnectionPropertyName != null)
                {
                    m_vOracleConnectionPropertyNameHashCode = m_vOracleConnectionPropertyName.GetHashCode();
                }
            }

            /// <summary>
            /// Always true; ResetValue then writes the property's DefaultValue through Reset(name).
            /// </summary>
            public override bool CanResetValue(object component)
            {
                return true;
            }

            public override object GetValue(object component)
            {
                // The base descriptor invokes the typed getter, which reads the builder through
                // the indexer.
                object value = m_vBaseDescriptor.GetValue(component);
                string sValue = value as string;
                // For example, a stored DATA SOURCE of "" reads as "(Local Database)", and the
                // DataSource setter turns that alias back into "", so the round trip through a
                // property grid keeps the value. Only empty strings on the DATA SOURCE descriptor
                // are mapped; null and other properties pass through unchanged.
                if ((sValue != null) && (sValue.Length == 0) && (string.Compare(m_vOracleConnectionPropertyName, s_vDataSourcePropertyName, StringComparison.InvariantCulture) == 0))
                {
                    return (s_vLocalTNSAlias);
                }
                return (value);
            }

            /// <summary>
            /// Reset(Name) can find the property because Name is the keyword that GetProperty
            /// searches for.
            /// </summary>
            public override void ResetValue(object component)
            {
                OracleConnectionProperties props = component as OracleConnectionProperties;
                if (props != null)
                {
                    props.Reset(Name);
                }
                else
                {
                    throw new ArgumentException("Parameter must be non null and of type OracleConnectionProperties.", "component");
                }
            }

            public override void SetValue(object component, object value)
            {
                // Goes through the typed setter and then the indexer, so every descriptor write
                // also raises PropertyChanged.
                m_vBaseDescriptor.SetValue(component, value);
            }

            public override bool ShouldSerializeValue(object component)
            {
                OracleConnectionProperties props = component as OracleConnectionProperties;
                if (props != null)
                {
                    // Answered by ShouldPersistProperty, so the DATA SOURCE descriptor always
                    // reports that it should be serialized.
                    return(props.ShouldPersistProperty(Name));
                }
                else
                {
                    throw new ArgumentException("Parameter must be non null and of type OracleConnectionProperties.", "component");
                }
            }
        }   // OraclePropertyDescriptor

        [Browsable(false)]
        protected PropertyDescriptor[] ConnectionProperties
        {
            get
            {
                // Built on the first read and reused afterwards. IntegratedSecurity later replaces
                // individual slots in this same array.
                if (m_vOracleConnectionProperties == null)
                {
                    // Passing true skips this class's own ICustomTypeDescriptor, whose
                    // GetProperties reads this very property; without it the call would loop back
                    // here.
                    PropertyDescriptorCollection oracleConnectionProperties = TypeDescriptor.GetProperties(this, true);
                    m_vOracleConnectionProperties = new PropertyDescriptor[s_vOracleConnectionPropertiesInfo.Length];
                    ConnectionPropertyInfo propInfo;
                    String sDefaultPropertyName;
                    for (int i = 0; i < s_vOracleConnectionPropertiesInfo.Length; i++)
                    {
                        propInfo = s_vOracleConnectionPropertiesInfo[i];
                        sDefaultPropertyName = propInfo.m_vPropertyName;
                        // A linear scan for the CLR property named in the row. For example, the
                        // row "DATA SOURCE"/"DataSource" matches the DataSource property and is
                        // wrapped under the name "DATA SOURCE". A row with no matching property
                        // leaves its slot null.
                        foreach (PropertyDescriptor propDescriptor in oracleConnectionProperties)
                        {
                            if (string.Compare(sDefaultPropertyName, propDescriptor.Name, StringComparison.InvariantCulture) == 0)
                            {
                                m_vOracleConnectionProperties[i] = new OraclePropertyDescriptor(propInfo.m_vInternalPropertyName, propDescriptor, null);
                                break;
                            }
                        }
                    }
                }

                return (m_vOracleConnectionProperties);
            }
        }   // ConnectionProperties

        [Browsable(false)]
        protected Dictionary<String, Object> KeyValueDictionary
        {
            get
            {
                if (m_vKeyValueDictionary == null)
                {
                    // The capacity equals the table size. Keys are descriptor names, that is
                    // keywords, and values are read through each descriptor, so an empty Data
                    // Source is stored here as the local alias.
                    m_vKeyValueDictionary = new Dictionary<string, object>(s_vOracleConnectionPropertiesInfo.Length);
                    foreach (PropertyDescriptor propDescriptor in ConnectionProperties)
                    {
                        m_vKeyValueDictionary.Add(propDescriptor.Name, propDescriptor.GetValue(this));
                    }
                }
                return (m_vKeyValueDictionary);
            }
        }

        /// <summary>
        /// Sorting here must finish before any lookup, because Contains, IsSensitive, GetProperty
        /// and the IntegratedSecurity setter binary-search these arrays. GetProperty also uses an
        /// index found in the keyword array to index ConnectionProperties, which is built in
        /// info-table order, so the two sorts must produce the same order.
        /// </summary>
        static OracleConnectionProperties()
        {
            s_vIntegratedSecurityDisablingProperties = new String[]
            {
                s_vUserIDPropertyName,
                s_vPasswordPropertyName,
                s_vPersistSecurityInfoPropertyName,
                s_vProxyUserIDPropertyName,
                s_vProxyPasswordPropertyName
            };

            s_vConnectionIdentifierProperties = new String[]
            {
                s_vUserIDPropertyName,
                s_vDataSourcePropertyName,
                s_vProxyUserIDPropertyName,
                s_vDBAPrivilegePropertyName
            };

            s_vConnectionPasswordProperties = new String[]
            {
                s_vPasswordPropertyName,
                s_vProxyPasswordPropertyName
            };

            s_vConnectionBasicProperties = new String[]
            {
                s_vUserIDPropertyName,
                s_vPasswordPropertyName,
                s_vDataSourcePropertyName,
                s_vDBAPrivilegePropertyName
            };

            s_vOrderedConnectionProperties = new StringCollection();
            s_vReadOnlyYesAttributes = new Attribute[] { ReadOnlyAttribute.Yes };
            s_vReadOnlyNoAttributes = new Attribute[] { ReadOnlyAttribute.No };
            s_vReadOnlyNoPasswordTextAttributes = new Attribute[] { ReadOnlyAttribute.No, PasswordPropertyTextAttribute.Yes };
            s_vPasswordTextAttribute = new Attribute[] { PasswordPropertyTextAttribute.Yes };
            s_vRegularExpression = new Regex("=[ ]*(?<quoted>\"[^\"]*\")[ ]*", RegexOptions.Compiled | RegexOptions.Singleline);

            // Make sure the array is sorted.
            Array.Sort<String>(s_vOracleConnectionProperties);
            Array.Sort<ConnectionPropertyInfo>(s_vOracleConnectionPropertiesInfo, InternalPropertyNameComparer.s_vComparer);
            
            // Sorted lists to perform faster searches.
            Array.Sort<String>(s_vIntegratedSecurityDisablingProperties);
            Array.Sort<String>(s_vConnectionIdentifierProperties);
            Array.Sort<String>(s_vConnectionPasswordProperties);
            Array.Sort<String>(s_vConnectionBasicProperties);

            // Added after sorting, so the collection is in alphabetical keyword order.
            s_vOrderedConnectionProperties.AddRange(s_vOracleConnectionProperties);
        }

        public OracleConnectionProperties()
        {            
            // Only this constructor marks the instance as new; the string constructors leave the
            // flag false.
            m_vIsNew = true;
            m_vStringBuilder = OracleDataAccessDbProvider.CreateDbProviderConnectionStringBuilder(String.Empty);            
        }

        public OracleConnectionProperties(String connectionString) : this(connectionString, false)
        {            
        }

        public OracleConnectionProperties(String connectionString, bool bIsEncrypted)
        {
            if (bIsEncrypted)
            {
                // The builder receives the decrypted text; the encrypted form is not kept.
                connectionString = DataProtection.DecryptString(connectionString);
            }

            m_vStringBuilder = OracleDataAccessDbProvider.CreateDbProviderConnectionStringBuilder(connectionString);
        }

        // Adds property. Does nothing in this class.
        public override void Add(String propertyName)
        {
            // Do nothing
        }

        // Returns true if property is included in the IDictionary.
        public override bool Contains(String propertyName)
        {
            // A binary search of the sorted keyword array. It reports whether the keyword is
            // known, not whether the builder holds a value for it.
            return (Array.BinarySearch<String>(s_vOracleConnectionProperties, propertyName) >= 0);
        }

        // Returns true if the connection identifiers are same.
        public override bool EquivalentTo(DataConnectionProperties connectionProperties)
        {
            // The same instance is equivalent without building any identifier.
            if (Object.ReferenceEquals(this, connectionProperties))
            {
                return (true);
            }

            OracleConnectionProperties oracleConnectionProps = connectionProperties as OracleConnectionProperties;
            if (oracleConnectionProps == null)
            {
                return (false);
            }
            // Only the identifiers are compared, and they are built from data source, DBA
            // privilege, proxy user id and user id. Two instances that differ only in password or
            // pooling settings count as equivalent, and "hr" matches "HR" because unquoted values
            // are uppercased.
            return (string.Compare(this.Identifier, oracleConnectionProps.Identifier, StringComparison.InvariantCulture) == 0);
        }

        // Returns the basic properties list
        public override string[] GetBasicProperties()
        {
            // Returns the shared static array itself, not a copy.
            return s_vConnectionBasicProperties;
        }

        // Returns Enumerator for the IDictionary.
        public override System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates the values of the first-access snapshot, not the live builder values.
            return (KeyValueDictionary.Values.GetEnumerator());
        }

        // Returns if property is sensitive Such as password etc.
        public override Boolean IsSensitive(String propertyName)
        {
            // True only for PASSWORD and PROXY PASSWORD, spelled exactly in uppercase.
            return (Array.BinarySearch<String>(s_vConnectionPasswordProperties, propertyName) >= 0);
        }

        // Parses a string and populate the properties of derived class.
        public override void Parse(String s)
        {
            m_vIsNew = false;
            // Assigning ConnectionString replaces every stored pair with those parsed from s. The
            // following event with an empty property name signals that any property may have
            // changed, and once Identifier has been read, it clears the cached identifier.
            m_vStringBuilder.ConnectionString = s;

            //Fire the event
            OnPropertyChanged(new DataConnectionPropertyChangedEventArgs(string.Empty));
        }
                            
        // Removes property. Does nothing in this class.
        public override void Remove(String propertyName)
        {
            // Do nothing
        }

        // Clears all the properties
        public override void Reset()
        {
            // Empties the builder without raising PropertyChanged.
            m_vStringBuilder.Clear();
        }

        // Reinitializes individual property
        public override void Reset(String propertyName)
        {
            // An unknown keyword is ignored without an error.
            PropertyDescriptor descriptor = GetProperty(propertyName);
            if (descriptor != null)
            {
                Attribute attribute = descriptor.Attributes[typeof(DefaultValueAttribute)];
                // For example, Reset("MAX POOL SIZE") writes 100 from [DefaultValue(100)], and
                // Reset("PASSWORD") writes "". The write goes through the typed setter, so it
                // raises PropertyChanged.
                descriptor.SetValue(this, (attribute != null) ? ((DefaultValueAttribute)attribute).Value : null);
            }
        }

        protected PropertyDescriptor GetProperty(String propertyName)
        {
            // Relies on the keyword array and ConnectionProperties sharing one order. Returns null
            // for an unknown keyword or for a slot that ConnectionProperties left unmatched.
            int index = Array.BinarySearch<String>(s_vOracleConnectionProperties, propertyName);
            if (index >= 0)
            {
                return ConnectionProperties[index];
            }
            return (null);
        }

        /// <summary>
        /// Uses the same lookup as Reset(name) but only returns the DefaultValue without writing
        /// it. Returns null when the keyword or the attribute is missing.
        /// </summary>
        protected virtual Object GetDefaultValue(String propertyName)
        {
            PropertyDescriptor descriptor = GetProperty(propertyName);
            if (descriptor != null)
            {
                Attribute attribute = descriptor.Attributes[typeof(DefaultValueAttribute)];
                if (attribute != null)
                {
                    return ((DefaultValueAttribute)attribute).Value;
                }
            }
            return (null);
        }

        // This helper method returns the value as a string for the specified Oracle connection string property name. The value returned by this method will be
        // valid for the appropriate Oracle connection string keyword parameter.
        protected override String GetValueAsString(String propertyName)
        {            
            // Reads the raw value through the indexer, not the descriptor, so an empty Data Source
            // stays empty here. null means the key is absent and DBNull means it is present with a
            // null value; both produce an empty value in the output.
            object value = this[propertyName];            
            if (value == null || value == Convert.DBNull)
            {
                return (String.Empty);
            }

            String svalue = value as string;                        
            if(svalue != null)
            {
                int iLength = svalue.Length;
                if ((string.Compare(propertyName, s_vUserIDPropertyName, StringComparison.InvariantCulture) == 0) ||
                    (string.Compare(propertyName, s_vProxyUserIDPropertyName, StringComparison.InvariantCulture) == 0))
                {
                    // User name is to be uppercased if not quoted
                    if ((iLength < 2) || (svalue[0] != '"') || (svalue[iLength - 1] != '"'))
                    {
                        svalue = svalue.ToUpper();
                    }
                }
                // Use quotes if the embedded quotes mismatch.
                char first = '\0';
                char last = '\0';
                const char singleQuote = '\'';
                const char doubleQuote = '"';
                // first is set for any non-empty value, but last only when there are at least two
                // characters. A one-character value therefore never counts as starting and ending
                // with the same quote.
                if (iLength > 0)
                {
                    first = svalue[0];
                }
                if (iLength > 1)
                {
                    last = svalue[iLength - 1];
                }
                char quote = '\0';
                // Examples: 'abc becomes "'abc" and a single "'" becomes "\"'\"". A value already
                // wrapped in single quotes at both ends fails this test and passes through the
                // later branches unchanged.
                if ((first == singleQuote) ^ (last == singleQuote))
                {
                    //One and only one of first or last is singlequote.
                    quote = doubleQuote;
                }
                else if ((first == doubleQuote) || (last == doubleQuote))
                {
                    // Examples: "abc" in double quotes becomes '"abc"', and a quoted user id
                    // "\"hr\"" is written as '"hr"'.
                    quote = singleQuote;
                }
                else if (svalue.IndexOf(';') >= 0)
                {
                    // A ';' inside the value would end it; quote it so it is read back whole.
                    quote = (svalue.IndexOf(doubleQuote) >= 0) ? singleQuote : doubleQuote;
                }

                // Examples from the ';' branch: a;b becomes "a;b", while a;"b already holds a
                // double quote and becomes 'a;"b'. A value that matches no branch, such as orcl,
                // is written as it is.
                if (quote != '\0')
                {
                    svalue = quote + svalue + quote;
                }
            }
            else
            {
              // Non-string values use ToString, so an int 100 gives "100" and a bool true gives
              // "True"; they are never quoted.
              svalue = value.ToString();  
            }

            return svalue;
        }

        // Checks if the property would be persisted in the connection string.
        protected override bool ShouldPersistProperty(string propertyName)
        {
           
            if (string.Compare(propertyName, s_vDataSourcePropertyName, StringComparison.InvariantCulture) == 0)
            {
                // Data Source is a mandatory Keyword, so always persist it even if the user leaves it blank
                return (true);
            }

            if (string.Compare(propertyName, s_vDBAPrivilegePropertyName, StringComparison.InvariantCulture) == 0)
            {
               // if this keyword is present with an empty value persist it otherwise not
               string dbaPrivilege = this.DBAPrivilege;
               if ((dbaPrivilege != null) && (dbaPrivilege.Length == 0))
               {
                 return(false);
               }               
            }
            // For every other keyword, the property is persisted exactly when the builder holds a
            // value for it; ShouldSerialize checks whether the key is present.
            return m_vStringBuilder.ShouldSerialize(propertyName);
        }
        
        // This is a wrapper for the ShouldPersistProperty() method, designed to be called by classes outside of this object
        internal bool IsPropertySerialized(String propertyName)
        {
            // Lets other classes in the assembly ask the protected override without deriving from
            // this type.
            return ShouldPersistProperty(propertyName);
        }

        public override void Test()
        {
            // Opens a connection with a copy of the full settings, passwords included, that has
            // pooling forced off. An exception from Open reaches the caller, and the using block
            // disposes the connection on both paths.
            using (DbConnection connection = OracleDataAccessDbProvider.CreateDbProviderConnection(this.ToInternalFullString()))
            {    
                connection.Open();
                connection.Close();
            }            
        }

        // Key based access for properties.
        public override Object this[string propertyName]
        {
            get
            {
                Object value = null;
                // An absent key yields null, so the typed string getters return null for keywords
                // that were never set.
                if (!m_vStringBuilder.ContainsKey(propertyName))
                {
                    return (null);
                }
                value = m_vStringBuilder[propertyName];
                if (value == null)
                {
                    // A key present with a null value yields DBNull, so callers can tell a key
                    // stored without a value from a key that was never set.
                    return (System.DBNull.Value);
                }
                return (value);
            }

            set
            {
                // DBNull written back is turned into null, and DbConnectionStringBuilder treats a
                // null value as removing the key.
                if (value == System.DBNull.Value)
                {
                    value = null;
                }
                m_vStringBuilder[propertyName] = value;                
                // Raised after every write, including writes from the typed setters and from
                // Reset(name). The identifier handler depends on this event to drop its cache.
                OnPropertyChanged(new DataConnectionPropertyChangedEventArgs(propertyName));
            }
        }

        [Browsable(false)]
        public String Identifier
        {
            get
            {
                // The identifier is rebuilt only when the cache is empty. The handler is added on
                // the first build only; after that, any property change clears the cache so the
                // next read builds it again.
                if (m_vIdentifier == null)
                {
                    m_vIdentifier = GetConnectionIdentifier();

                    if (m_vIdentifierEventHandler == null)
                    {
                        m_vIdentifierEventHandler = new DataConnectionPropertyChangedEventHandler(UpdateConnectionIdentifier);
                        this.PropertyChanged += m_vIdentifierEventHandler;
                    }
                }
                return m_vIdentifier;
            }
        }

        [Browsable(false)]
        public Boolean IsNew
        {
            get
            {
                return (m_vIsNew);
            }
        }

        [Browsable(false)]
        protected override StringCollection OrderedProperties
        {
            get
            {
                // The same alphabetical collection is shared by every instance.
                return (s_vOrderedConnectionProperties);
            }
        }

        [Browsable(false)]
        public Boolean IntegratedSecurity
        {
            set
            {
                // Integrated Security is not a persistant property.
                m_vIntegratedSecurity = value;

                // Disable/Enable properties depending upon the flag
                PropertyDescriptor[] propDescriptors = ConnectionProperties;
                int iPropIndex;
                // Each of the five login descriptors is replaced by a wrapper that carries
                // ReadOnly Yes when value is true and No when it is false. The null keyword makes
                // each wrapper copy its name from the one it replaces. The builder is not touched,
                // so a stored user id or password still appears in the connection string.
                for (int iDisablingProp = 0; iDisablingProp < s_vIntegratedSecurityDisablingProperties.Length; iDisablingProp++)
                {
                    // The index found in the keyword array is used in the descriptor array, which
                    // depends on both arrays sharing one sorted order.
                    iPropIndex = Array.BinarySearch<String>(s_vOracleConnectionProperties, s_vIntegratedSecurityDisablingProperties[iDisablingProp]);
                    if (iPropIndex >= 0)
                    {
                        propDescriptors[iPropIndex] = new OraclePropertyDescriptor(null, propDescriptors[iPropIndex], (value == true) ? s_vReadOnlyYesAttributes : s_vReadOnlyNoAttributes);
                    }
                }
            }
            get
            {
                return (m_vIntegratedSecurity);
            }
        }
        
        // Synonyms
        [OracleDescription("DataSourceDescription")]
        [OracleCategory("SourceCategoryName")]
        [Browsable(true)]
        [DefaultValue("")]
        [OracleDisplayName("Data Source")]
        [BasicProperty(true)]
        [TypeConverter(typeof(OracleDataSourceConverter))]
        [Name("DATA SOURCE")]
        public string DataSource
        {
            get
            {
                return (string)this[s_vDataSourcePropertyName];
            }
            set
            {
                // The inverse of the descriptor's GetValue mapping: the alias shown for an empty
                // Data Source is stored back as "".
                if (string.Compare(value, s_vLocalTNSAlias, StringComparison.InvariantCulture) == 0)
                {
                    value = string.Empty;
                }
                this[s_vDataSourcePropertyName] = (string)value;
            }
        }

        [Browsable(true)]
        [DefaultValue("")]
        [OracleCategory("SourceCategoryName")]
        [OracleDescription("DBAPrivilegeDescription")]
        [BasicProperty(true)]
        [TypeConverter(typeof(NorvaTorPrivilegeConverter))]
        [Name("DBA PRIVILEGE")]
        [OracleDisplayName("DBA Privilege")]
        public string DBAPrivilege
        {
            get
            {
                string dbaPrivilege = (string)this[s_vDBAPrivilegePropertyName];
                // Return "Default" if we get "" since it is the same as DefaultValue in PrivilegeConverter
                if ((dbaPrivilege != null) && (dbaPrivilege.Length == 0))
                {
                    return (s_vDefaultRole);
                }

                return (dbaPrivilege);
            }
            set
            {
                // Setting "Default" is treated like setting "", so the key is removed rather than
                // stored.
                if (string.Compare(s_vDefaultRole, value, StringComparison.InvariantCulture) == 0)
                {
                    value = string.Empty;
                }

                if ((value != null) && (value.Length == 0))
                {                    
                    // Removing the key directly bypasses the indexer, so no PropertyChanged is
                    // raised. Clearing m_vIdentifier here stops Identifier from returning a value
                    // that still contains the old privilege. For example, after SYSDBA is set and
                    // then Default, the key is gone and the identifier is rebuilt without SYSDBA.
                    m_vStringBuilder.Remove(s_vDBAPrivilegePropertyName);
                    m_vIdentifier = null;
                }
                else
                {
                    // Any other value goes through the indexer, including null, which removes the
                    // key there and raises PropertyChanged.
                    this[s_vDBAPrivilegePropertyName] = (string)value;                                                
                }
            }
        }
        
        /// <summary>
        /// Kept as a string with its own type converter, unlike the bool-typed pooling flags below.
        /// </summary>
        [Name("ENLIST")]       
        [TypeConverter(typeof(OracleEnlistConverter))]
        [Browsable(true)]
        [OracleDescription("EnlistDescription")]
        [DefaultValue("true")]
        [OracleDisplayName("Enlist")]
        [OracleCategory("PoolingCategoryName")]
        public string Enlist
        {
            get
            {
                return (string)this[s_vEnlistPropertyName];
            }
            set
            {
                this[s_vEnlistPropertyName] = (string)value;
            }
        }

        // User Name property. Accesses the connection string key "User Id".
        [OracleDisplayName("User Id")]
        [BasicProperty(true)]
        [Browsable(true)]
        [OracleCategory("SecurityCategoryName")]
        [Name("USER ID")]
        [OracleDescription("UserIdDescription")]
        [DefaultValue("")]
        public string UserID
        {
            get
            {
                return (string)this[s_vUserIDPropertyName];
            }
            set
            {
                this[s_vUserIDPropertyName] = (string)value;                
            }
        }

        // Password property. Accesses the connection string key "Password"
        [Browsable(true)]
        [OracleDescription("PasswordDescription")]
        [Name("PASSWORD")]
        [OracleDisplayName("Password")]
        [DefaultValue("")]
        [PasswordPropertyText(true)]
        [OracleCategory("SecurityCategoryName")]
        [BasicProperty(true)]
        public string Password
        {
            get
            {
                return (string)this[s_vPasswordPropertyName];
            }
            set
            {
                this[s_vPasswordPropertyName] = (string)value;                        
            }
        }
        
        // Connection Lifetime property. Accesses the connection string key "Connection Lifetime".
        [DefaultValue(0)]
        [OracleDescription("ConnectionLifetimeDescription")]
        [OracleCategory("PoolingCategoryName")]
        [OracleDisplayName("Connection Lifetime")]
        [Name("CONNECTION LIFETIME")]
        [Browsable(true)]
        public int ConnectionLifeTime
        {
            get
            {
                return (int)this[s_vConnectionLifeTimePropertyName];
            }
            set
            {
                this[s_vConnectionLifeTimePropertyName] = value;                        
            }
        }

        // Incr pool size  property. Accesses the connection string key "Incr pool size"
        [OracleDisplayName("Incr Pool Size")]
        [OracleCategory("PoolingCategoryName")]
        [OracleDescription("IncrPoolSizeDescription")]
        [DefaultValue(5)]
        [Browsable(true)]
        [Name("INCR POOL SIZE")]
        public int IncrPoolSize
        {
            get
            {
                return ((int)this[s_vIncrPoolSizePropertyName]);
            }
            set
            {
                this[s_vIncrPoolSizePropertyName] = value;
            }
        }

        // Decr pool size  property. Accesses the connection string key "Decr pool size".
        [Browsable(true)]
        [DefaultValue(5)]
        [OracleCategory("PoolingCategoryName")]
        [Name("DECR POOL SIZE")]
        [OracleDisplayName("Decr Pool Size")]
        [OracleDescription("DecrPoolSizeDescription")]
        public int DecrPoolSize
        {
            get
            {
                return ((int)this[s_vDecrPoolSizePropertyName]);
            }
            set
            {
                this[s_vDecrPoolSizePropertyName] = value;
            }
        }

        // Max pool size property. Accesses the connection string key "Max pool size".
        [OracleCategory("PoolingCategoryName")]
        [DefaultValue(100)]
        [Browsable(true)]
        [Name("MAX POOL SIZE")]
        [OracleDisplayName("Max Pool Size")]
        [OracleDescription("MaxPoolSizeDescription")]
        public int MaxPoolSize
        {
            get
            {
                return ((int)this[s_vMaxPoolSizePropertyName]);
            }
            set
            {
                this[s_vMaxPoolSizePropertyName] = value;
            }
        }

        // Min pool size property. Accesses the connection string key "Min pool size".
        [Browsable(true)]
        [OracleDescription("MinPoolSizeDescription")]
        [OracleCategory("PoolingCategoryName")]
        [DefaultValue(1)]
        [Name("MIN POOL SIZE")]
        [OracleDisplayName("Min Pool Size")]
        public int MinPoolSize
        {
            get
            {
                return ((int)this[s_vMinPoolSizePropertyName]);
            }
            set
            {
                this[s_vMinPoolSizePropertyName] = value;

            }
        }
        
        
        // Persist Security Info property. Accesses the connection string key "Persist Security Info".
        [Name("PERSIST SECURITY INFO")]
        [OracleDescription("PersistSecurityInfoDescription")]   
        [OracleCategory("SecurityCategoryName")]
        [Browsable(true)]        
        [OracleDisplayName("Persist Security Info")]
        [DefaultValue(false)]
        public bool PersistSecurityInfo
        {
            get
            {
                return ((bool)this[s_vPersistSecurityInfoPropertyName]);
            }
            set
            {
                this[s_vPersistSecurityInfoPropertyName] = value;
            }
        }

        // Pooling property. Accesses the connection string key "Pooling".
        [Browsable(true)]
        [OracleCategory("PoolingCategoryName")]
        [OracleDescription("PoolingDescription")]
        [DefaultValue(true)]
        [OracleDisplayName("Pooling")]
        [Name("POOLING")]
        public bool Pooling
        {
            get
            {
                return (bool)this[s_vPoolingPropertyName];
            }
            set
            {
                this[s_vPoolingPropertyName] = value;
            }
        }

        // Connection Timeout property. Accesses the connection string key "Connection Timeout".
        [OracleDescription("ConnectionTimeoutDescription")]
        [Browsable(true)]
        [OracleCategory("PoolingCategoryName")]
        [OracleDisplayName("Connection Timeout")]
        [DefaultValue(15)]
        [Name("CONNECTION TIMEOUT")]
        public int ConnectionTimeout
        {
            get
            {
                return (int)this[s_vConnectionTimeoutPropertyName];
            }
            set
            {
                this[s_vConnectionTimeoutPropertyName] = value;
            }
        }

        /// <summary>
        /// Hidden alias that reads and writes the same CONNECTION TIMEOUT key as ConnectionTimeout.
        /// </summary>
        [Browsable(false)]
        public int ConnectTimeout
        {
            get
            {
                return (this.ConnectionTimeout);
            }
            set
            {
                this.ConnectionTimeout = value;
            }
        }

        // Proxy User property. Accesses the connection string key "Proxy user id".
        [OracleDescription("ProxyUserIdDescription")]
        [OracleDisplayName("Proxy User Id")]
        [OracleCategory("SecurityCategoryName")]
        [DefaultValue("")]
        [Browsable(true)]        
        [Name("PROXY USER ID")]
        public string ProxyUserID
        {
            get
            {
                return (string)this[s_vProxyUserIDPropertyName];
            }
            set
            {
                this[s_vProxyUserIDPropertyName] = value;
            }
        }

        // Proxy Password property. Accesses the connection string key "Proxy password".
        [OracleDisplayName("Proxy Password")]
        [OracleDescription("ProxyPasswordDescription")]
        [OracleCategory("SecurityCategoryName")]
        [DefaultValue("")]
        [PasswordPropertyText(true)]
        [Browsable(true)]                
        [Name("PROXY PASSWORD")]
        public string ProxyPassword
        {
            get
            {
                return (string)this[s_vProxyPasswordPropertyName];
            }
            set
            {
                this[s_vProxyPasswordPropertyName] = value;
            }
        }
       
        
        // Validate Connection property. Accesses the connection string key "Validate Connection".
        [OracleDisplayName("Validate Connection")]
        [OracleDescription("ValidateConnectionDescription")]
        [DefaultValue(false)]
        [Browsable(true)]
        [OracleCategory("PoolingCategoryName")]
        [Name("VALIDATE CONNECTION")]
        public bool ValidateConnection
        {
            get
            {
                return ((bool)this[s_vValidateConnectionPropertyName]);
            }
            set
            {
                this[s_vValidateConnectionPropertyName] = (bool)value;
                
            }
        }

        // Statement cache size property. Accesses the key in the connection string.
        [OracleCategory("InitializationCategoryName")]
        [DefaultValue(10)]
        [OracleDisplayName("Statement Cache Size")]
        [Browsable(true)]
        [Name("STATEMENT CACHE SIZE")]
        [OracleDescription("StatementCacheSizeDescription")]
        public int StatementCacheSize
        {
            get
            {
                return (int)this[s_vStatementCacheSizePropertyName];
            }
            set
            {
                this[s_vStatementCacheSizePropertyName] = value;
            }
        }

        // StatementCachePurge. Accesses the connection string key "StatementCachePurge".
        [DefaultValue(false)]
        [OracleDescription("StatementCachePurgeDescription")]
        [OracleDisplayName("Statement Cache Purge")]
        [OracleCategory("PoolingCategoryName")]
        [Name("STATEMENT CACHE PURGE")]
        [Browsable(true)]
        public bool StatementCachePurge
        {
            get
            {
                return (bool)this[s_vStatementCachePurgePropertyName];
            }
            set
            {
                this[s_vStatementCachePurgePropertyName] = value;
            }
        }

        // HA Events. Accesses the connection string key "HA Events".       
        [OracleDisplayName("HA Events")]
        [Browsable(true)]
        [Name("HA EVENTS")]
        [OracleDescription("HAEventsDescription")]
        [OracleCategory("RACCategoryName")]
        [DefaultValue(false)]
        public bool HAEvents
        {
            get
            {
                return (bool)this[s_vHAEventsPropertyName];
            }
            set
            {
                this[s_vHAEventsPropertyName] = value;
            }
        }

        // Load Balancing. Accesses the connection string key "Load Balancing".       
        [OracleCategory("RACCategoryName")]
        [DefaultValue(false)]
        [Browsable(true)]
        [OracleDescription("LoadBalancingDescription")]
        [OracleDisplayName("Load Balancing")]
        [Name("LOAD BALANCING")]
        public bool LoadBalancing
        {
            get
            {
                return (bool)this[s_vLoadBalancingPropertyName];
            }
            set
            {
                this[s_vLoadBalancingPropertyName] = value;
            }
        }

        // Metadata Pooling. Accesses the connection string key "Metadata Pooling".
        [Name("METADATA POOLING")]
        [OracleCategory("InitializationCategoryName")]
        [DefaultValue(true)]
        [OracleDisplayName("Metadata Pooling")]
        [OracleDescription("MetadataPoolingDescription")]
        [Browsable(true)]
        public bool MetadataPooling
        {
            get
            {
                return (bool)this[s_vMetadataPoolingPropertyName];
            }
            set
            {
                this[s_vMetadataPoolingPropertyName] = value;
            }
        }

        // context connection flag. Accesses the key in the connection sring.
        [OracleCategory("SourceCategoryName")]
        [OracleDisplayName("Context Connection")]
        [OracleDescription("ContextConnectionDescription")]
        [Browsable(true)]
        [Name("CONTEXT CONNECTION")]
        [DefaultValue(false)]
        public bool ContextConnection
        {
            get
            {
                return (bool)this[s_vContextConnectionPropertyName];
            }
            set
            {
                this[s_vContextConnectionPropertyName] = value;                
            }
        }

        /// <summary>
        /// Matches Add and Remove doing nothing: the set of keywords is fixed by the table.
        /// </summary>
        [Browsable(false)]
        public override bool IsExtensible
        {
            get
            {
                return (false);
            }
        }

        /// <summary>
        /// Checks run in order: integrated security, then whether a user id is stored, then native
        /// authentication, then whether a non-empty password is stored.
        /// </summary>
        [Browsable(false)]
        public override bool IsComplete
        {
            get
            {
                // Native authentication is also Complete
                if (IntegratedSecurity)
                {
                    return true;
                }

                string userId = UserID;
                // null means no USER ID key is stored at all.
                if (userId == null)
                {
                    return false;
                }
                
                // A user id of exactly "/" needs no password.
                if (string.Compare(userId, s_vNativeAuthenticationUserId, StringComparison.InvariantCulture) == 0)
                {
                    return true;
                }

                string password = Password;
                // For example, a user id of hr with no password key, or with an empty password,
                // gives false; with a password of pw it gives true.
                if ((password != null) && (password.Length > 0))
                {
                    return true;
                }
                
                return false;
            }
        }

        /// <summary>
        /// Stored only in this field; it is not written to the connection string or used in
        /// Identifier.
        /// </summary>
        [Browsable(false)]
        public String ConnectionName
        {
            set
            {
                m_vConnectionName = value;
            }
            get
            {
                return (m_vConnectionName);
            }
        }
        
        /// <summary>
        /// Subscribed by Identifier. It ignores which property changed and always drops the cache.
        /// </summary>
        private void UpdateConnectionIdentifier(Object sender, DataConnectionPropertyChangedEventArgs e)
        {
            m_vIdentifier = null;
        }

        /// <summary>
        /// Joins the identifier keywords' values into one comparable string used by EquivalentTo
        /// and exposed by Identifier.
        /// </summary>
        private string GetConnectionIdentifier()
        {
            StringBuilder oIDBuilder = new StringBuilder(128);
            // Each value is appended straight after the prefix or the previous '.', and a '.' is
            // added after each value.
            oIDBuilder.Append("{1.0}");

            object valueObj;
            string valueStr;
            int stringLength;
            // The sorted order here is DATA SOURCE, DBA PRIVILEGE, PROXY USER ID, USER ID. An
            // absent key returns null, and appending a null object adds nothing, which leaves an
            // empty segment.
            foreach (string identifiedProperty in s_vConnectionIdentifierProperties)
            {
                valueObj = this[identifiedProperty];
                valueStr = valueObj as string;
                if (valueStr != null)
                {
                    stringLength = valueStr.Length;
                    // Unquoted values are uppercased character by character; a value wrapped in
                    // double quotes has the quotes stripped and keeps its case, so "\"Hr\""
                    // contributes Hr.
                    if ((stringLength < 2) || (valueStr[0] != '"') || (valueStr[stringLength - 1] != '"'))
                    {
                        // Not quoted, so uppercase.
                        for (int i = 0; i < stringLength; i++)
                        {
                            oIDBuilder.Append(Char.ToUpper(valueStr[i]));
                        }
                    }
                    else
                    {
                        // Quoted string.
                        oIDBuilder.Append(valueStr, 1, stringLength - 2);
                    }
                }
                else
                {
                    oIDBuilder.Append(valueObj);
                }
                oIDBuilder.Append('.');
            }
            // Example: data source orcl and user id hr, with no privilege or proxy, give
            // "{1.0}ORCL...HR". The prefix guarantees the builder is never empty, so only the
            // final '.' is trimmed.
            if (oIDBuilder.Length > 0)
            {
                oIDBuilder.Length -= 1;
            }
            return (oIDBuilder.ToString());
        }

        public override String ToFullString()
        {
            // The full string includes password values.
            return (ToStringRepresentation(false));
        }

        public override String ToDisplayString()
        {
            // The display string leaves out the two sensitive keywords.
            return (ToStringRepresentation(true));

        }

        public string ToInternalFullString()
        {
            // Parses the full string into a fresh instance so that forcing Pooling off leaves this
            // instance unchanged. Because Pooling is then stored in the copy's builder, the output
            // contains POOLING=False. Test opens its connection with this string.
            OracleConnectionProperties ocp = new OracleConnectionProperties(ToStringRepresentation(false));
            ocp.Pooling = false; // We disable pooling at this point.

            return (ocp.ToStringRepresentation(false));
        }

        /// <summary>
        /// Walks the info table in keyword order and writes keyword=value pairs separated by ';'.
        /// </summary>
        protected String ToStringRepresentation(bool isDisplayString)
        {
            StringBuilder sb = new StringBuilder(128);
            {
                ConnectionPropertyInfo propInfo;
                string propName;
                bool shouldSerialize;

                for (int i = 0; i < s_vOracleConnectionPropertiesInfo.Length; i++)
                {
                    propInfo = s_vOracleConnectionPropertiesInfo[i];
                    propName = propInfo.m_vInternalPropertyName;

                    if ((isDisplayString) && (propInfo.m_vIsSensitive))
                    {
                        // Do not add passwords if we are dispalying in a textbox so as to not overexpose the credentials.
                        continue;
                    }

                    // DATA SOURCE and USER ID are always written, as "DATA SOURCE=" when unset;
                    // every other keyword is written only when the builder holds it. For example,
                    // a builder with DATA SOURCE=orcl, USER ID=hr and PASSWORD=pw gives "DATA
                    // SOURCE=orcl;PASSWORD=pw;USER ID=HR" in full and "DATA SOURCE=orcl;USER
                    // ID=HR" for display.
                    shouldSerialize = propInfo.m_vShouldAlwaysSerialize || m_vStringBuilder.ShouldSerialize(propName);                    
                    
                    if (shouldSerialize)
                    {
                        sb.Append(propName);
                        sb.Append('=');
                        
                        sb.Append(GetValueAsString(propName));
                        
                        sb.Append(';');
                    }
                }
            }

            // Remove ';'
            if (sb.Length > 0)
            {
                // Removes the ';' after the last pair.
                sb.Length -= 1;
            }

            return (sb.ToString());
        }

        #region ICustomTypeDescriptor explicit interface definitions

        /// <summary>
        /// This method and the other delegating members pass noCustomTypeDesc as true, so they use
        /// the class's reflected metadata and never call back into this implementation.
        /// </summary>
        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return (TypeDescriptor.GetAttributes(this, true));
        }

        String ICustomTypeDescriptor.GetClassName()
        {
            return (TypeDescriptor.GetClassName(this, true));
        }

        String ICustomTypeDescriptor.GetComponentName()
        {
            return (TypeDescriptor.GetComponentName(this, true));
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return (TypeDescriptor.GetConverter(this, true));
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return (TypeDescriptor.GetDefaultEvent(this, true));
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return (TypeDescriptor.GetDefaultProperty(this, true));
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return (TypeDescriptor.GetEditor(this, editorBaseType, true));
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return (TypeDescriptor.GetEvents(this, attributes, true));
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return (TypeDescriptor.GetEvents(this, true));
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // Returns a copy, so callers cannot replace entries of the cached array. With filter
            // attributes, a descriptor is kept only when it matches every given attribute. For
            // example, filtering on ReadOnlyAttribute.Yes returns the five login descriptors only
            // while IntegratedSecurity is true.
            PropertyDescriptor[] currentProperties = ConnectionProperties;
            PropertyDescriptor[] properties;
            if ((attributes == null) || (attributes.Length == 0))
            {
                properties = new PropertyDescriptor[currentProperties.Length];
                currentProperties.CopyTo(properties, 0);
            }
            else
            {
                List<PropertyDescriptor> attributedPropertyDescriptorsList = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor designProperty in currentProperties)
                {
                    if (designProperty.Attributes.Contains(attributes))
                    {
                        attributedPropertyDescriptorsList.Add(designProperty);
                    }
                }
                properties = attributedPropertyDescriptorsList.ToArray();
            }
            return new PropertyDescriptorCollection(properties);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // The same copy as the unfiltered branch above, so the property grid sees the
            // keyword-named wrappers instead of the reflected CLR properties.
            PropertyDescriptor[] currentProperties = ConnectionProperties;
            PropertyDescriptor[] properties = new PropertyDescriptor[currentProperties.Length];
            currentProperties.CopyTo(properties, 0);
            return new PropertyDescriptorCollection(properties);
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor acts on this instance.
            return this;
        }

        #endregion ICustomTypeDescriptor interface

        #region ICollection explicit interface definitions

        /// <summary>
        /// Copies the values of the first-access snapshot.
        /// </summary>
        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)(KeyValueDictionary.Values)).CopyTo(array, index);
        }

        int System.Collections.ICollection.Count
        {
            // The table size, 22, not the number of keys the builder currently holds.
            get { return ((ICollection)(ConnectionProperties)).Count; }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            // Both members forward to the descriptor array: an array reports false here and
            // returns itself as its SyncRoot.
            get { return ((ICollection)(ConnectionProperties)).IsSynchronized; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return ((ICollection)(ConnectionProperties)).SyncRoot; }
        }

        #endregion ICollection interface

        #region IEnumerable explicit interface definitions
        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Forwards to the public override, so it enumerates snapshot values.
            return (GetEnumerator());
        }

        #endregion IEnumerable interface

        #region IDictionary explicit interface definitions
        /// <summary>
        /// Ignored, like Add(string) and Remove(string).
        /// </summary>
        void System.Collections.IDictionary.Add(Object key, Object value)
        {
        }

        void System.Collections.IDictionary.Clear()
        {
            // Same effect as Reset(): the builder is emptied and no event is raised.
            m_vStringBuilder.Clear();
        }

        bool System.Collections.IDictionary.Contains(Object key)
        {
            // The key is converted with ToString and must then match a keyword exactly.
            return (Contains(key.ToString()));
        }

        IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
        {
            // The Dictionary enumerator is boxed as an IDictionaryEnumerator and yields the
            // snapshot's keyword/value pairs.
            return ((IDictionaryEnumerator)(this.KeyValueDictionary.GetEnumerator()));
        }

        bool System.Collections.IDictionary.IsFixedSize
        {
            get { return (true); }
        }

        bool System.Collections.IDictionary.IsReadOnly
        {
            get { return (true); }
        }

        ICollection System.Collections.IDictionary.Keys
        {
            get { return (this.KeyValueDictionary.Keys); }
        }

        void System.Collections.IDictionary.Remove(Object key)
        {
        }

        ICollection System.Collections.IDictionary.Values
        {
            get { return (this.KeyValueDictionary.Values); }
        }

        Object System.Collections.IDictionary.this[Object key]
        {
            // Converts the key with ToString and uses the string indexer, so reads return null or
            // DBNull as described there and writes raise PropertyChanged.
            get { return (this[key.ToString()]); }
            set { this[key.ToString()] = value; }
        }        

        #endregion IDictionary interface
    }

}
