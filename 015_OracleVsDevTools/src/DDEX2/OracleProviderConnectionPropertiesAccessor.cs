/*
 * Presents an Oracle connection's settings in several forms at once: as a Visual Studio data
 * connection-properties object, a string-keyed dictionary, a custom type descriptor for property
 * grids, and a change-notifying source. The values live in a DbConnectionStringBuilder that the
 * provider creates. Every keyed access is first checked by binary search against the sorted
 * OracleProviderConnectionProperties.s_vOracleConnectionProperties, and the index found also picks
 * the matching entry in the parallel descriptor array. A write that changes a value raises
 * PropertyChanged and forwards the same event to the owning OracleProviderConnectionProperties. A
 * cached connection identifier is dropped when an identity property changes or when the whole
 * string is parsed, reset or cleared; connection strings are rebuilt from the descriptors, and a
 * small adapter class exposes only the descriptor view.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Suppresses the write-only-property code-analysis warning for the named indexer member of the
    /// accessor class declared below.
    /// </summary>
    [SuppressMessage
    (
        "Microsoft.Design",
        "CA1044:PropertiesShouldNotBeWriteOnly",
        Scope = "member",
        Target =
            "Oracle.EntityFramework.VsDevTools.OracleProviderConnectionPropertiesAccessor.#IVsDataConnectionProperties.Item[System.String]")]
    internal class OracleProviderConnectionPropertiesAccessor : IVsDataConnectionUIProperties, IVsDataConnectionProperties,
        IDictionary<string, object>, ICollection<KeyValuePair<string, object>>, IEnumerable<KeyValuePair<string, object>>,
        IEnumerable, ICustomTypeDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// True while the connection uses integrated security; only the IntegratedSecurity setter
        /// changes it, and that setter also toggles the read-only state of the credential
        /// properties.
        /// </summary>
        private bool m_vIntegratedSecurity;
        /// <summary>
        /// Credential keys that become read-only while integrated security is on; the static
        /// constructor sorts them, and the IntegratedSecurity setter walks them in that order.
        /// </summary>
        private static string[] s_vIntegratedSecurityDisablingProperties = new[]
        {
            "USER ID", "PASSWORD", "PERSIST SECURITY INFO",
            "PROXY USER ID", "PROXY PASSWORD",
        };

        /// <summary>
        /// Keys whose values make up the connection identifier and whose change invalidates it; the
        /// static constructor sorts them so UpdateConnectionIdentifier can binary-search them, and
        /// that sorted order is also the order their values appear in the identifier.
        /// </summary>
        private static string[] s_vConnectionIdentifierProperties = new[]
        {
            "USER ID", "DATA SOURCE", "PROXY USER ID", "DBA PRIVILEGE",
        };

        /// <summary>
        /// Cached result of GetConnectionIdentifier; null means it must be rebuilt on the next read
        /// of Identifier.
        /// </summary>
        private string m_vIdentifier;
        /// <summary>
        /// Stays true after either constructor, even one given a connection string; only Parse
        /// clears it.
        /// </summary>
        private bool m_vIsNew = true;
        /// <summary>
        /// Holds the actual key/value pairs; every read and write of a property value goes through
        /// it.
        /// </summary>
        private DbConnectionStringBuilder m_vConnectionStringBuilder;
        /// <summary>
        /// This instance's own copy of the shared descriptor array, created lazily so
        /// ChangeProperty can swap entries without affecting other instances.
        /// </summary>
        private OracleConnectionPropertyDescriptor[] m_vConnectionPropertyDescriptors;
        private OracleProviderConnectionProperties m_vConnectionProperties;
        /// <summary>
        /// Backing delegate for the PropertyChanged event, updated lock-free by the event's add and
        /// remove accessors.
        /// </summary>
        private PropertyChangedEventHandler m_vPropertyChangedEventHandler;
        /// <summary>
        /// Non-null once Identifier has subscribed UpdateConnectionIdentifier, so that subscription
        /// happens at most once per instance.
        /// </summary>
        private PropertyChangedEventHandler m_vIdentifierEventHandler;
        /// <summary>
        /// Shared attribute arrays passed to ChangeProperty to mark a descriptor read-only or
        /// editable.
        /// </summary>
        private static Attribute[] s_vReadOnlyYesAttributes = new Attribute[] {ReadOnlyAttribute.Yes,};

        private static Attribute[] s_vReadOnlyNoAttributes = new Attribute[] {ReadOnlyAttribute.No,};

        [Browsable(false)]
        public bool IsNew
        {
            get { return m_vIsNew; }
        }

        [Browsable(false)]
        public bool IntegratedSecurity
        {
            get { return m_vIntegratedSecurity; }
            set
            {
                // The flag is set before the loop runs; each of the five names must exist among
                // the known properties, or ChangeProperty throws KeyNotFoundException partway
                // through the loop.
                m_vIntegratedSecurity = value;
                foreach (string propertyName in s_vIntegratedSecurityDisablingProperties)
                {
                    ChangeProperty(propertyName, m_vIntegratedSecurity ? s_vReadOnlyYesAttributes : s_vReadOnlyNoAttributes);
                }
            }
        }

        [Browsable(false)]
        public int ConnectTimeout
        {
            get { return m_vConnectionProperties.ConnectionTimeout; }
            set { m_vConnectionProperties.ConnectionTimeout = value; }
        }

        [Browsable(false)]
        public string Identifier
        {
            get
            {
                // The identifier is built on the first read after creation or invalidation. The
                // first build also subscribes UpdateConnectionIdentifier, which nulls the cache
                // whenever a change event names one of the identifier keys.
                if (m_vIdentifier == null)
                {
                    m_vIdentifier = GetConnectionIdentifier();
                    if (m_vIdentifierEventHandler == null)
                    {
                        m_vIdentifierEventHandler = UpdateConnectionIdentifier;
                        PropertyChanged += UpdateConnectionIdentifier;
                    }
                }
                return m_vIdentifier;
            }
        }

        [Browsable(false)]
        internal DbConnectionStringBuilder ConnectionStringBuilder
        {
            get { return m_vConnectionStringBuilder; }
        }

        [Browsable(false)]
        public OracleConnectionPropertyDescriptor[] ConnectionPropertyDescriptors
        {
            get
            {
                if (m_vConnectionPropertyDescriptors == null)
                {
                    // Array.Clone gives a new array holding the same descriptor objects, so
                    // replacing an element here leaves the static array untouched.
                    m_vConnectionPropertyDescriptors =
                        (OracleConnectionPropertyDescriptor[])OracleProviderConnectionProperties.s_vConnectionPropertyDescriptors.Clone();
                }
                return m_vConnectionPropertyDescriptors;
            }
        }

        [Browsable(false)]
        public OracleProviderConnectionProperties ConnectionProperties
        {
            get { return m_vConnectionProperties; }
        }

        /// <summary>
        /// Looks the name up in the sorted property list and uses the same index into the
        /// descriptor array, which relies on both arrays listing the properties in the same order;
        /// unknown names return false.
        /// </summary>
        internal bool IsPropertySerialized(string propertyName)
        {
            int idx =
                Array.BinarySearch<string>(OracleProviderConnectionProperties.s_vOracleConnectionProperties, propertyName);

            if (idx >= 0)
            {
                OracleConnectionPropertyDescriptor[] pDescriptor = ConnectionPropertyDescriptors;
                return pDescriptor[idx].ShouldSerializeValue(m_vConnectionProperties);
            }
            return false;
        }

        /// <summary>
        /// Sorting once here is required because binary searches on these arrays can miss keys if
        /// the arrays are unsorted.
        /// </summary>
        static OracleProviderConnectionPropertiesAccessor()
        {
            Array.Sort<string>(s_vIntegratedSecurityDisablingProperties);
            Array.Sort<string>(s_vConnectionIdentifierProperties);
        }

        /// <summary>
        /// Selects how ToStringRepresentation treats sensitive properties: FullString writes them,
        /// while DisplayString and SafeString leave them out.
        /// </summary>
        protected enum OracleConnectionStringRepresentationType
        {
            FullString,
            DisplayString,
            SafeString,
        }

        /// <summary>
        /// Guards replacing or clearing the builder's contents and the bulk snapshots taken in
        /// CopyTo and GetEnumerator; single-key reads and writes through the indexer do not take
        /// this lock.
        /// </summary>
        private object m_vChangeAccessLock = new object();

        /// <summary>
        /// Throws ArgumentNullException for null properties; the builder starts from whatever the
        /// provider's factory returns for a null connection string.
        /// </summary>
        internal OracleProviderConnectionPropertiesAccessor(OracleProviderConnectionProperties connectionProperties)
        {
            if (connectionProperties == null)
            {
                throw new ArgumentNullException("connectionProperties", "Associated connection properties argument cannot be null!");
            }
            m_vConnectionProperties = connectionProperties;
            m_vConnectionStringBuilder = connectionProperties.DbProvider.CreateDbProviderConnectionStringBuilder(null);
        }

        internal OracleProviderConnectionPropertiesAccessor(OracleProviderConnectionProperties connectionProperties, string connectionString)
        {
            if (connectionProperties == null)
            {
                throw new ArgumentNullException("connectionProperties", "Associated connection properties argument cannot be null!");
            }
            m_vConnectionProperties = connectionProperties;
            m_vConnectionStringBuilder = connectionProperties.DbProvider.CreateDbProviderConnectionStringBuilder(connectionString);
        }

        /// <summary>
        /// Returns the value in the text form used when writing the connection string: null or
        /// DBNull becomes an empty string, non-strings use ToString, and strings may be upper-cased
        /// and wrapped in quotes. Because it reads through the indexer, an unknown name throws
        /// KeyNotFoundException.
        /// </summary>
        protected string GetValueAsString(string propertyName)
        {
            object value = this[propertyName];
            if (value == null || ReferenceEquals(value, DBNull.Value))
            {
                return string.Empty;
            }

            string sValue = value as string;
            if (sValue != null)
            {
                int len = sValue.Length;
                // Both stay '\0' when the string is too short, so a one-character value has a
                // first character but no last one; for example, a lone ' counts as a quote at one
                // end only and is written as "'".
                char first = '\0', last = '\0';
                if (len > 0)
                {
                    first = sValue[0];
                }
                if (len > 1)
                {
                    last = sValue[len - 1];
                }
                char enclose = '\0';
                // The invariant-culture comparison is case-sensitive, so a key spelled password in
                // lower case takes the other branch.
                if (string.Compare(propertyName, "PASSWORD", StringComparison.InvariantCulture) == 0)
                {
                    // A quote at exactly one end is balanced by wrapping in the other quote kind:
                    // 'abc becomes "'abc", and "abc becomes '"abc'.
                    if (first == '\'' ^ last == '\'')
                    {
                        enclose = '"';
                    }
                    else if (first == '"' ^ last == '"')
                    {
                        enclose = '\'';
                    }

                    // With no stray quote, a password containing a space is wrapped in double
                    // quotes unless both ends already carry the same quote kind: my pass becomes
                    // "my pass", while "my pass" is kept as it is. Values of two characters or
                    // fewer are wrapped whenever they contain a space.
                    if (enclose == '\0' && sValue.Contains(" "))
                    {
                        //value of password need in quotas
                        if (len > 2)
                        {
                            if ((first != '"' || last != '"') && (first != '\'' || last != '\''))
                            {
                                enclose = '"';
                            }
                        }
                        else
                        {
                            enclose = '"';
                        }
                    }
                }
                else
                {
                    if ((string.Compare(propertyName, "USER ID", StringComparison.InvariantCulture) == 0) ||
                        (string.Compare(propertyName, "PROXY USER ID", StringComparison.InvariantCulture) == 0))
                    {
                        // User names are upper-cased unless they are wrapped in double quotes, so
                        // scott is written as SCOTT while "scott" keeps its case.
                        if (len < 2 || sValue[0] != '"' || sValue[len - 1] != '"')
                        {
                            sValue = sValue.ToUpper();
                        }
                    }
                    // Unlike the password branch, a double quote at either end selects
                    // single-quote wrapping, so a user ID written "scott" comes out as '"scott"'.
                    if (first == '\'' ^ last == '\'')
                    {
                        enclose = '"';
                    }
                    else if (first == '"' || last == '"')
                    {
                        enclose = '\'';
                    }
                }
                if (enclose != '\0')
                {
                    sValue = enclose + sValue + enclose;
                }
                return sValue;
            }
            return value.ToString();
        }

        /// <summary>
        /// Produces the full string, with sensitive values included.
        /// </summary>
        public override string ToString()
        {
            return ToStringRepresentation(OracleConnectionStringRepresentationType.FullString);
        }

        /// <summary>
        /// Handler subscribed by Identifier. An empty or unlisted property name leaves the cache
        /// alone, so bulk changes such as Parse and Reset must null m_vIdentifier themselves.
        /// </summary>
        private void UpdateConnectionIdentifier(object sender, PropertyChangedEventArgs e)
        {
            if (Array.BinarySearch<string>(s_vConnectionIdentifierProperties, e.PropertyName) >= 0)
            {
                m_vIdentifier = null;
            }
        }

        /// <summary>
        /// Builds a key of the form {2.0}{provider}, followed by the identifier values in sorted
        /// key order (DATA SOURCE, DBA PRIVILEGE, PROXY USER ID, USER ID) joined by dots. Unquoted
        /// strings are upper-cased; double-quoted strings lose their quotes but keep their case.
        /// Other values go through StringBuilder.Append(object), which writes nothing for null. For
        /// data source orcl, a null DBA PRIVILEGE, an empty proxy user and user "Scott", the part
        /// after the provider is ORCL...Scott.
        /// </summary>
        private string GetConnectionIdentifier()
        {
            object value;
            string sValue;
            int len;

            StringBuilder sb = new StringBuilder(128);
            sb.Append("{2.0}");

            //DataProvider
            sb.Append("{");
            sb.Append(m_vConnectionProperties.DbProvider.ToString());
            sb.Append("}");

            //ConnectionIdentifier
            for (int i = 0; i < s_vConnectionIdentifierProperties.Length; i++)
            {
                value = this[s_vConnectionIdentifierProperties[i]];
                sValue = value as string;
                if (sValue != null)
                {
                    len = sValue.Length;
                    if (len < 2 || sValue[0] != '"' || sValue[len - 1] != '"')
                    {
                        for (int j = 0; j < len; j++)
                        {
                            sb.Append(char.ToUpper(sValue[j]));
                        }
                    }
                    else
                    {
                        sb.Append(sValue, 1, len - 2);
                    }
                }
                else
                {
                    sb.Append(value);
                }
                sb.Append('.');
            }

            // This check always passes because the prefix was already appended; it removes the
            // trailing dot left after the last value.
            if (sb.Length > 0)
            {
                sb.Length -= 1;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Notifies this object's subscribers first, then forwards the same event to the owning
        /// properties object, so both layers see every change reported here.
        /// </summary>
        protected void OnPropertyValueChanged(PropertyChangedEventArgs propChanged)
        {
            if (m_vPropertyChangedEventHandler != null)
            {
                m_vPropertyChangedEventHandler(this, propChanged);
            }
            m_vConnectionProperties.OnPropertyValueChanged(propChanged);
        }

        /// <summary>
        /// Replaces the descriptor at the property's index with a new one built from the old
        /// descriptor and the given attributes; only this instance's copy changes. Unknown names
        /// throw KeyNotFoundException.
        /// </summary>
        protected void ChangeProperty(string propertyName, Attribute[] attributes)
        {
            int idx =
                Array.BinarySearch<string>(OracleProviderConnectionProperties.s_vOracleConnectionProperties, propertyName);

            if (idx >= 0)
            {
                OracleConnectionPropertyDescriptor[] pDescriptor = ConnectionPropertyDescriptors;
                pDescriptor[idx] = new OracleConnectionPropertyDescriptor(
                    null,
                    pDescriptor[idx],
                    attributes);
            }
            else
            {
                throw new KeyNotFoundException(propertyName);
            }
        }

        /// <summary>
        /// Walks the descriptors in array order and writes name=value pairs separated by
        /// semicolons, with no trailing semicolon; if nothing is serialized, the result is empty.
        /// Always and Never override ShouldSerializeValue. With DATA SOURCE orcl, USER ID scott and
        /// a sensitive PASSWORD listed in that order, DisplayString yields DATA SOURCE=orcl;USER
        /// ID=SCOTT.
        /// </summary>
        protected string ToStringRepresentation(OracleConnectionStringRepresentationType retresentationType)
        {
            StringBuilder sb = new StringBuilder(128);
            OracleConnectionPropertyDescriptor[] pDescriptor = ConnectionPropertyDescriptors;
            bool serialized;
            string name, value;
            for (int i = 0; i < pDescriptor.Length; i++)
            {
                switch (pDescriptor[i].SerializationType)
                {
                    case OracleConnectionPropertySerializationType.Always:
                        serialized = true;
                        break;
                    case OracleConnectionPropertySerializationType.Never:
                        serialized = false;
                        break;
                    default:
                        serialized = pDescriptor[i].ShouldSerializeValue(m_vConnectionProperties);
                        break;
                }
                if (serialized)
                {
                    name = (string)pDescriptor[i].Name;
                    if (pDescriptor[i].IsSensitive)
                    {
                        switch (retresentationType)
                        {
                            case OracleConnectionStringRepresentationType.FullString:
                                break;
                            case OracleConnectionStringRepresentationType.DisplayString:
                                // This continue applies to the enclosing for loop, so the pair is
                                // skipped entirely rather than written with an empty value.
                                continue;
                            case OracleConnectionStringRepresentationType.SafeString:
                                continue;
                        }
                        value = GetValueAsString(name);
                    }
                    else
                    {
                        value = GetValueAsString(name);
                    }

                    sb.Append(name);
                    sb.Append('=');
                    sb.Append(value);
                    sb.Append(';');
                }
            }
            if (sb.Length > 0)
            {
                sb.Length -= 1;
            }
            return sb.ToString();
        }

        #region IVsDataConnectionUIProperties Members

        public string[] GetSynonyms(string key)
        {
            throw new NotSupportedException();
        }

        [Browsable(false)]
        public bool IsComplete
        {
            // Checks the data source according to the connection type: TNS needs a non-empty name,
            // EZConnect needs a parse result with exactly three keys, and other types are not
            // checked here. Without integrated security, a user ID is required, plus a password
            // unless the user ID is exactly /.
            get
            {
                switch (m_vConnectionProperties.ConnectionType)
                {
                    case OracleProviderConnectionType.TNS:
                        if (string.IsNullOrEmpty(m_vConnectionProperties.DataSource))
                        {
                            return false;
                        }
                        break;
                    case OracleProviderConnectionType.EZConnect:
                        if (OracleProviderUtilities.ParseEZConnectDataSource(m_vConnectionProperties.DataSource).Keys.Count != 3)
                        {
                            return false;
                        }
                        break;
                    default:
                        break;
                }
                if (!IntegratedSecurity)
                {
                    string userValue = m_vConnectionProperties.UserID;
                    if (string.IsNullOrEmpty(userValue))
                    {
                        return false;
                    }
                    if (string.Compare(userValue, "/", StringComparison.InvariantCulture) != 0)
                    {
                        string passwordValue = m_vConnectionProperties.Password;
                        if (string.IsNullOrEmpty(passwordValue))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        public bool IsExtensible
        {
            get { return false; }
        }

        /// <summary>
        /// Unknown keys throw KeyNotFoundException rather than returning false.
        /// </summary>
        public bool IsSensitive(string key)
        {
            int idx = Array.BinarySearch<string>(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key);
            if (idx >= 0)
            {
                return ConnectionPropertyDescriptors[idx].IsSensitive;
            }
            throw new KeyNotFoundException(key);
        }

        public string ToDisplayString()
        {
            return ToStringRepresentation(OracleConnectionStringRepresentationType.DisplayString);
        }

        #endregion

        #region IDictionary<string,object> Members

        public void Add(string key, object value)
        {
        }

        /// <summary>
        /// Answers from the fixed list of known properties, not from what the builder currently
        /// holds.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return Array.BinarySearch<string>(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key) >= 0;
        }

        public ICollection<string> Keys
        {
            get { return OracleProviderConnectionProperties.s_vOracleConnectionProperties; }
        }

        public bool Remove(string key)
        {
            return true;
        }

        /// <summary>
        /// Goes straight to the builder, so, unlike the indexer, it does not reject names outside
        /// the known list.
        /// </summary>
        public bool TryGetValue(string key, out object value)
        {
            return m_vConnectionStringBuilder.TryGetValue(key, out value);
        }

        public ICollection<object> Values
        {
            // Returns a read-only snapshot of the current values in known-key order, each read
            // through the indexer.
            get
            {
                List<object> values = new List<object>(OracleProviderConnectionProperties.s_vOracleConnectionProperties.Length);
                foreach (string key in OracleProviderConnectionProperties.s_vOracleConnectionProperties)
                {
                    values.Add(this[key]);
                }
                return new ReadOnlyCollection<object>(values);
            }
        }

        /// <summary>
        /// Reads and writes only known property names; a null key throws ArgumentNullException and
        /// an unknown one throws KeyNotFoundException.
        /// </summary>
        public object this[string key]
        {
            get
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }
                if (Array.BinarySearch<string>(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key) < 0)
                {
                    throw new KeyNotFoundException(key);
                }
                return m_vConnectionStringBuilder[key];
            }
            set
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }
                if (Array.BinarySearch<string>(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key) < 0)
                {
                    throw new KeyNotFoundException(key);
                }
                // The current value is read first so that writing an equal value changes nothing
                // and raises no event; if the key is absent, backup is null, so assigning null to
                // it is also ignored.
                object backup;
                m_vConnectionStringBuilder.TryGetValue(key, out backup);
                if (!object.Equals(backup, value))
                {
                    m_vConnectionStringBuilder[key] = value;
                    OnPropertyValueChanged(new PropertyChangedEventArgs(key));
                }
            }
        }

        #endregion

        #region IVsDataConnectionProperties Members

        public void Add(string key, Type type, object value)
        {
        }

        /// <summary>
        /// IsNew is cleared before parsing, so it stays false even if the assignment throws. The
        /// cached identifier is then dropped, and a change with an empty property name is raised,
        /// which by INotifyPropertyChanged convention means all properties may have changed.
        /// </summary>
        public void Parse(string connectionString)
        {
            m_vIsNew = false;
            lock (m_vChangeAccessLock)
            {
                m_vConnectionStringBuilder.ConnectionString = connectionString;
            }
            m_vIdentifier = null;
            OnPropertyValueChanged(new PropertyChangedEventArgs(string.Empty));
        }

        public bool Reset(string key)
        {
            // Sets the property to its DefaultValueAttribute value, or to null when it has none,
            // through the descriptor with this object as the component; unknown keys return false
            // instead of throwing.
            int idx = Array.BinarySearch<string>(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key);
            if (idx >= 0)
            {
                OracleConnectionPropertyDescriptor pDesc = ConnectionPropertyDescriptors[idx];
                DefaultValueAttribute dva = pDesc.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
                pDesc.SetValue(this, dva != null ? dva.Value : null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empties the builder and, like Parse, drops the cached identifier and reports a change to
        /// all properties; IsNew is left as it was.
        /// </summary>
        public void Reset()
        {
            lock (m_vChangeAccessLock)
            {
                m_vConnectionStringBuilder.Clear();
            }
            m_vIdentifier = null;
            OnPropertyValueChanged(new PropertyChangedEventArgs(string.Empty));
        }

        public string ToSafeString()
        {
            return ToStringRepresentation(OracleConnectionStringRepresentationType.SafeString);
        }

        #endregion

        #region ICustomTypeDescriptor Members

        /// <summary>
        /// Type-level metadata comes from the owning properties object with its own custom
        /// descriptor bypassed; only the property list comes from this instance's descriptors.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(m_vConnectionProperties, /* noCustomTypeDesc */ true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(m_vConnectionProperties, /* noCustomTypeDesc */ true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(m_vConnectionProperties, /* noCustomTypeDesc */ true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(m_vConnectionProperties, /* noCustomTypeDesc */ true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(m_vConnectionProperties, /* noCustomTypeDesc */ true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(m_vConnectionProperties, /* noCustomTypeDesc */ true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(m_vConnectionProperties, editorBaseType, /* noCustomTypeDesc */ true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(m_vConnectionProperties, attributes, /* noCustomTypeDesc */ true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(m_vConnectionProperties, /* noCustomTypeDesc */ true);
        }

        /// <summary>
        /// A null or empty filter returns every descriptor; otherwise AttributeCollection.Contains
        /// keeps only the descriptors that carry all of the given attributes.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            OracleConnectionPropertyDescriptor[] pDesc = ConnectionPropertyDescriptors;
            if (attributes == null || attributes.Length == 0)
            {
                return GetProperties();
            }
            List<OracleConnectionPropertyDescriptor> props = new List<OracleConnectionPropertyDescriptor>();
            for (int i = 0; i < pDesc.Length; i++)
            {
                if (pDesc[i].Attributes.Contains(attributes))
                {
                    props.Add(pDesc[i]);
                }
            }
            return new PropertyDescriptorCollection(props.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return new PropertyDescriptorCollection(ConnectionPropertyDescriptors);
        }

        /// <summary>
        /// Every descriptor reports the owning properties object as its component, whichever
        /// descriptor is passed in.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return m_vConnectionProperties;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free update: combine with the last seen delegate and publish only if the field
            // still holds it. If another thread changed the field in between, CompareExchange
            // returns the newer value and the loop retries with it.
            add
            {
                PropertyChangedEventHandler propertyChanged = m_vPropertyChangedEventHandler;
                PropertyChangedEventHandler origPropertyChanged;
                do
                {
                    origPropertyChanged = propertyChanged;
                    PropertyChangedEventHandler newPropertyChanged = (PropertyChangedEventHandler)
                                                                     Delegate.Combine(origPropertyChanged, value);
                    propertyChanged = Interlocked.CompareExchange(ref m_vPropertyChangedEventHandler, newPropertyChanged,
                                                                  origPropertyChanged);
                } while (!ReferenceEquals(propertyChanged, origPropertyChanged));
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove instead of Delegate.Combine.
                PropertyChangedEventHandler propertyChanged = m_vPropertyChangedEventHandler;
                PropertyChangedEventHandler origPropertyChanged;
                do
                {
                    origPropertyChanged = propertyChanged;
                    PropertyChangedEventHandler newPropertyChanged = (PropertyChangedEventHandler)
                                                                     Delegate.Remove(origPropertyChanged, value);
                    propertyChanged = Interlocked.CompareExchange(ref m_vPropertyChangedEventHandler, newPropertyChanged,
                                                                  origPropertyChanged);
                } while (!ReferenceEquals(propertyChanged, origPropertyChanged));
            }
        }

        #endregion

        #region ICollection<KeyValuePair<string,object>> Members

        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
        {
        }

        /// <summary>
        /// Has the same effect as Reset().
        /// </summary>
        void ICollection<KeyValuePair<string, object>>.Clear()
        {
            lock (m_vChangeAccessLock)
            {
                m_vConnectionStringBuilder.Clear();
            }
            m_vIdentifier = null;
            OnPropertyValueChanged(new PropertyChangedEventArgs(string.Empty));
        }

        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
        {
            return ContainsKey(item.Key) && object.Equals(item.Value, this[item.Key]);
        }

        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            // A null array or an out-of-range start index is ignored rather than throwing;
            // otherwise pairs are copied in known-key order until either the keys or the array run
            // out.
            if (array == null)
            {
                return;
            }
            int len = array.Length;
            if (arrayIndex < 0 || arrayIndex >= len)
            {
                return;
            }
            string key;
            int i, j;
            lock (m_vChangeAccessLock)
            {
                i = 0;
                j = arrayIndex;
                while (i < OracleProviderConnectionProperties.s_vOracleConnectionProperties.Length && j < len)
                {
                    key = OracleProviderConnectionProperties.s_vOracleConnectionProperties[i];
                    array[j] = new KeyValuePair<string, object>(key, this[key]);
                    i++;
                    j++;
                }
            }
        }

        /// <summary>
        /// Always the number of known property names, whatever the builder holds.
        /// </summary>
        int ICollection<KeyValuePair<string, object>>.Count
        {
            get
            {
                return OracleProviderConnectionProperties.s_vOracleConnectionProperties.Length;
            }
        }

        bool ICollection<KeyValuePair<string, object>>.IsReadOnly
        {
            get { return true; }
        }

        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
        {
            return true;
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,object>> Members

        /// <summary>
        /// Takes a snapshot under the change lock and enumerates that list, so later changes do not
        /// affect an enumeration already in progress.
        /// </summary>
        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            int len = OracleProviderConnectionProperties.s_vOracleConnectionProperties.Length;
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>(len);
            lock (m_vChangeAccessLock)
            {
                foreach (String key in OracleProviderConnectionProperties.s_vOracleConnectionProperties)
                {
                    list.Add(new KeyValuePair<string, object>(key, this[key]));
                }
            }
            return list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<string, object>>)this).GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Forwards every ICustomTypeDescriptor call to the accessor, so a binding target sees the
    /// accessor's property list and metadata without its dictionary and connection-properties
    /// interfaces.
    /// </summary>
    internal class OracleProviderConnectionPropertiesAccessorBindingAdapter : ICustomTypeDescriptor
    {
        private OracleProviderConnectionPropertiesAccessor m_vPropertiesAccessor;

        public OracleProviderConnectionPropertiesAccessorBindingAdapter(OracleProviderConnectionPropertiesAccessor propertiesAccessor)
        {
            // A null accessor throws ArgumentNullException.
            if (propertiesAccessor == null) throw new ArgumentNullException("propertiesAccessor");
            m_vPropertiesAccessor = propertiesAccessor;
        }

        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes()
        {
            return m_vPropertiesAccessor.GetAttributes();
        }

        public string GetClassName()
        {
            return m_vPropertiesAccessor.GetClassName();
        }

        public string GetComponentName()
        {
            return m_vPropertiesAccessor.GetComponentName();
        }

        public TypeConverter GetConverter()
        {
            return m_vPropertiesAccessor.GetConverter();
        }

        public EventDescriptor GetDefaultEvent()
        {
            return m_vPropertiesAccessor.GetDefaultEvent();
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return m_vPropertiesAccessor.GetDefaultProperty();
        }

        public object GetEditor(Type editorBaseType)
        {
            return m_vPropertiesAccessor.GetEditor(editorBaseType);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return m_vPropertiesAccessor.GetEvents(attributes);
        }

        public EventDescriptorCollection GetEvents()
        {
            return m_vPropertiesAccessor.GetEvents();
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return m_vPropertiesAccessor.GetProperties(attributes);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return m_vPropertiesAccessor.GetProperties();
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return m_vPropertiesAccessor.GetPropertyOwner(pd);
        }

        #endregion
    }
}
