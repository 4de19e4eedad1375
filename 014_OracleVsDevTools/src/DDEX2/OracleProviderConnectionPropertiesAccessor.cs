/*
 * Presents an Oracle connection string as a dictionary with a fixed set of keys and as a type
 * descriptor for a property grid. Values live in the wrapped connection string builder. Keys are
 * checked by binary search in the sorted shared key array of OracleProviderConnectionProperties,
 * and the index found there also picks the entry in this instance's copy of the descriptor array,
 * so the two arrays must keep the same order. The indexer setter, Parse, Reset and Clear raise
 * PropertyChanged and forward the change to the associated connection properties object. The
 * connection identifier is built lazily and dropped whenever one of its source properties changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Text;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using BaseOracleProviderProperties = Oracle.DataAccess.Client.OracleConnectionStringBuilder;

namespace Oracle.VsDevTools.DDEX2
{
	internal class OracleProviderConnectionPropertiesAccessor :
		IVsDataConnectionUIProperties,
		IDictionary<string, object>,
		ICustomTypeDescriptor
	{
		/// <summary>
		/// Starts true and becomes false only in Parse; Reset and Clear leave it unchanged.
		/// </summary>
		private bool m_vIsNew = true;

		/// <summary>
		/// Chooses which properties ToStringRepresentation writes out: properties marked sensitive
		/// appear only with FullString.
		/// </summary>
		protected enum OracleConnectionStringRepresentationType
		{
			FullString,
			DisplayString,
			SafeString
		}

		/// <summary>
		/// Kept here rather than in the builder; it only switches the read-only state of the
		/// credential descriptors.
		/// </summary>
		private bool m_vIntegratedSecurity;
		private string m_vIdentifier;

		private BaseOracleProviderProperties m_vConnectionStringBuilder;
		private OracleConnectionPropertyDescriptor[] m_vConnectionPropertyDescriptors;
		private OracleProviderConnectionProperties m_vConnectionProperties;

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
				m_vIntegratedSecurity = value;

				// Each credential descriptor is replaced with a read-only copy when integrated
				// security is on and a writable copy when it is off. ChangeProperty throws
				// KeyNotFoundException if any of these names is missing from the shared key array.
				foreach(var propertyName in s_vIntegratedSecurityDisablingProperties)
				{
	                ChangeProperty(
	                    propertyName,
                        m_vIntegratedSecurity ? s_vReadOnlyYesAttributes : s_vReadOnlyNoAttributes);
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
				// The cache is rebuilt after any reset to null. The handler field makes the
				// subscription happen once, so rebuilding never stacks handlers.
				// UpdateConnectionIdentifier nulls the cache when a source key changes.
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
		internal BaseOracleProviderProperties ConnectionStringBuilder
		{
			get { return m_vConnectionStringBuilder; }
		}

		[Browsable(false)]
		public OracleConnectionPropertyDescriptor[] ConnectionPropertyDescriptors
		{
			get
			{
				// Each instance clones the descriptor array so that ChangeProperty replacements
				// affect only this accessor. The clone is shallow, so descriptor objects are
				// shared until they are replaced.
				if (m_vConnectionPropertyDescriptors == null)
				{
					m_vConnectionPropertyDescriptors = (OracleConnectionPropertyDescriptor[]) OracleProviderConnectionProperties.s_vConnectionPropertyDescriptors.Clone();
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
        /// Unknown names return false rather than throwing, unlike IsSensitive. A known name asks
        /// the descriptor at the same index whether it would serialize against the connection
        /// properties object.
        /// </summary>
        internal bool IsPropertySerialized(string propertyName)
        {
            int propertyIndex = Array.BinarySearch(OracleProviderConnectionProperties.s_vOracleConnectionProperties, propertyName);

            if (propertyIndex >= 0)
            {
                OracleConnectionPropertyDescriptor[] tPropertyDescriptors = ConnectionPropertyDescriptors;
                return tPropertyDescriptors[propertyIndex].ShouldSerializeValue(m_vConnectionProperties);
            }

            return false;
        }

        internal OracleProviderConnectionPropertiesAccessor(OracleProviderConnectionProperties connectionProperties)
		{
			if (connectionProperties == null)
			{
				throw new ArgumentNullException("connectionProperties", "Associated connection properties argument cannot be null!");
			}

			m_vConnectionProperties = connectionProperties;
            m_vConnectionStringBuilder = new BaseOracleProviderProperties();
		}

		/// <summary>
		/// The builder parses the given string, but m_vIsNew stays true; only Parse clears it.
		/// </summary>
		internal OracleProviderConnectionPropertiesAccessor(OracleProviderConnectionProperties connectionProperties, string connectionString)
		{
			if (connectionProperties == null)
			{
				throw new ArgumentNullException("connectionProperties", "Associated connection properties argument cannot be null!");
			}

			m_vConnectionProperties = connectionProperties;
            m_vConnectionStringBuilder = new BaseOracleProviderProperties(connectionString);
		}

		/// <summary>
		/// Held by Parse, Reset, Clear, CopyTo and enumeration; the indexer itself does not take
		/// it.
		/// </summary>
		object m_vChangeAccessLock = new object();

		/// <summary>
		/// Returns the value as connection-string text: null or DBNull gives an empty string, and
		/// non-strings use ToString. Strings may be upper-cased and quoted, as shown below.
		/// </summary>
		protected string GetValueAsString(string propertyName)
		{
			object propertyValue = this[propertyName];

			if (propertyValue == null || propertyValue == DBNull.Value)
			{
				return string.Empty;
			}

			string stringValue = propertyValue as string;
			if (stringValue != null)
			{
				int cch = stringValue.Length;
				// The comparison is case-sensitive. User ids are upper-cased unless wrapped in
				// double quotes: scott becomes SCOTT, while "Scott" keeps its case.
				if (string.Compare(propertyName, "USER ID", StringComparison.InvariantCulture) == 0 || string.Compare(propertyName, "PROXY USER ID", StringComparison.InvariantCulture) == 0)
				{
					if (cch < 2 || stringValue[0] != '"' || stringValue[cch - 1] != '"')
					{
						stringValue = stringValue.ToUpper();
					}
				}

				// Identify the character which will delimit the string
				char chFirst = '\0', chLast = '\0';
				if (cch > 0)
				{
					chFirst = stringValue[0];
				}
				if (cch > 1)
				{
					chLast = stringValue[cch - 1];
				}

				char delimeterChar = '\0';
				// If exactly one end is a single quote, double quotes are used: 'abc becomes
				// "'abc". Otherwise a double quote at either end selects single quotes: "Scott"
				// becomes '"Scott"'. A value like 'abc' with single quotes at both ends, or
				// O'Brien with none at the ends, is left as is.
				if (chFirst == '\'' ^ chLast == '\'')
				{
					// Got one character..
					delimeterChar = '"';
				}
				else if (chFirst == '"' || chLast == '"')
				{
					delimeterChar = '\'';
				}

				if (delimeterChar != '\0')
				{
					stringValue = delimeterChar + stringValue + delimeterChar;
				}
			}
			else
			{
				stringValue = propertyValue.ToString();
			}

			return stringValue;
		}

		/// <summary>
		/// FullString includes sensitive properties in clear text.
		/// </summary>
		public override string ToString()
		{
			return ToStringRepresentation(OracleConnectionStringRepresentationType.FullString);
		}

		private PropertyChangedEventHandler m_vIdentifierEventHandler;

		/// <summary>
		/// Both name arrays are sorted in the static constructor. BinarySearch on
		/// s_vConnectionIdentifierProperties depends on that order.
		/// </summary>
		private static string[] s_vIntegratedSecurityDisablingProperties;
		private static string[] s_vConnectionIdentifierProperties;
		private static Attribute[] s_vReadOnlyYesAttributes;
		private static Attribute[] s_vReadOnlyNoAttributes;

		/// <summary>
		/// Parse, Reset and Clear raise an empty property name, which matches nothing here, so
		/// those paths null m_vIdentifier themselves.
		/// </summary>
		private void UpdateConnectionIdentifier(object sender, PropertyChangedEventArgs e)
		{
			if (Array.BinarySearch(s_vConnectionIdentifierProperties, e.PropertyName) >= 0)
			{
				m_vIdentifier = null;
			}
		}

		/// <summary>
		/// Writes "{2.0}" and then each identifier property in sorted order: DATA SOURCE, DBA
		/// PRIVILEGE, PROXY USER ID, USER ID. Each value is followed by a dot. Unquoted strings are
		/// upper-cased, while double-quoted strings lose their quotes and keep their case. For
		/// example, orcl, "", "" and scott give {2.0}ORCL...SCOTT.
		/// </summary>
		private string GetConnectionIdentifier()
		{
			var idBuilder = new StringBuilder(128);
			idBuilder.Append("{2.0}");

			foreach (string propertyName in s_vConnectionIdentifierProperties)
			{
				var value = this[propertyName];
				var strVal = value as string;
				if (strVal != null)
				{
					int cch = strVal.Length;
					if (cch < 2 || strVal[0] != '"' || strVal[cch - 1] != '"')
					{
						for (int i = 0; i < cch; i++)
						{
							idBuilder.Append(char.ToUpper(strVal[i]));
						}
					}
					else
					{
						idBuilder.Append(strVal, 1, cch - 2);
					}
				}
				else
				{
					idBuilder.Append(value);
				}
				idBuilder.Append('.');
			}

			// The prefix keeps the length above zero, so this only drops the trailing dot.
			if (idBuilder.Length > 0)
			{
				idBuilder.Length -= 1;
			}

			return idBuilder.ToString();
		}

		/// <summary>
		/// Local subscribers run first, including the identifier invalidation, and the change is
		/// then passed on to the connection properties object.
		/// </summary>
		protected void OnPropertyValueChanged(PropertyChangedEventArgs propChanged)
		{
			if (m_vPropertyChanged != null) m_vPropertyChanged(this, propChanged);
			m_vConnectionProperties.OnPropertyValueChanged(propChanged);
		}

		protected void ChangeProperty(string propertyName, Attribute[] attributes)
		{
			int propertyIndex = Array.BinarySearch(OracleProviderConnectionProperties.s_vOracleConnectionProperties, propertyName);
			if (propertyIndex >= 0)
			{
				OracleConnectionPropertyDescriptor[] propertyDescriptors = ConnectionPropertyDescriptors;
				// Only this instance's array slot is replaced. The new descriptor wraps the old
				// one with the given attributes.
				propertyDescriptors[propertyIndex] = new OracleConnectionPropertyDescriptor(null, propertyDescriptors[propertyIndex], attributes);
			}
			else
			{
				throw new KeyNotFoundException(propertyName);
			}
		}

		/// <summary>
		/// Walks the descriptors in array order. Always and Never decide directly, and any other
		/// serialization type asks the descriptor. Each chosen property is written as NAME=value;
		/// and the final semicolon is removed, so an empty string results when nothing qualifies.
		/// </summary>
		protected string ToStringRepresentation(OracleConnectionStringRepresentationType retresentationType)
		{
			var idBuilder = new StringBuilder(128);

			bool shouldSerializeProperty;

			foreach (var propertyDescriptor in ConnectionPropertyDescriptors)
			{
				switch (propertyDescriptor.SerializationType)
				{
					case OracleConnectionPropertySerializationType.Always:
						shouldSerializeProperty = true;
						break;
					case OracleConnectionPropertySerializationType.Never:
						shouldSerializeProperty = false;
						break;
					case OracleConnectionPropertySerializationType.UserDefined:
					default:
						shouldSerializeProperty = propertyDescriptor.ShouldSerializeValue(m_vConnectionProperties);
						break;
				}

				if (shouldSerializeProperty)
				{
					var propertyName = propertyDescriptor.Name;
					string safeValue;

					if (propertyDescriptor.IsSensitive)
					{
						switch(retresentationType)
						{
							default:
								// Here continue skips to the next descriptor, so DisplayString and
								// SafeString leave out sensitive properties entirely.
								continue;
							case OracleConnectionStringRepresentationType.FullString:
								safeValue = GetValueAsString(propertyName);
								break;
						}
					}
					else
					{
						safeValue = GetValueAsString(propertyName);
					}

					idBuilder.Append(propertyName);
					idBuilder.Append('=');
					idBuilder.Append(safeValue);
					idBuilder.Append(';');
				}
			}

			if (idBuilder.Length > 0)
			{
				idBuilder.Length -= 1;
			}

			return idBuilder.ToString();
		}

		#region Implementation of IVsDataConnectionUIProperties

		public string[] GetSynonyms(string key)
		{
			throw new NotSupportedException();
		}

		#endregion

		#region Implementation of IVsDataConnectionProperties

		/// <summary>
		/// Complete when integrated security is on, when the user id is "/", which needs no
		/// password, or when the password is non-empty. A null user id is incomplete. The values
		/// are read from the connection properties object, not the builder.
		/// </summary>
		[Browsable(false)]
		public bool IsComplete
		{
			get
			{
				if(IntegratedSecurity)
				{
					return true;
				}

				var userId = m_vConnectionProperties.UserID;
				if(userId == null)
				{
					return false;
				}
				
				if (string.Compare(userId, "/", StringComparison.InvariantCulture) == 0)
				{
					return true;
				}

				var password = m_vConnectionProperties.Password;
				if (password != null && password.Length > 0)
				{
					return true;
				}

				return false;
			}
		}

		public bool IsExtensible
		{
			get { return false; }
		}

		/// <summary>
		/// Unknown keys throw KeyNotFoundException here, unlike ContainsKey and
		/// IsPropertySerialized.
		/// </summary>
		public bool IsSensitive(string key)
		{
			int propertyIndex = Array.BinarySearch(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key);
			if (propertyIndex >= 0)
			{
				var propertyDescriptor = ConnectionPropertyDescriptors[propertyIndex];
				return propertyDescriptor.IsSensitive;
			}

			throw new KeyNotFoundException(key);
		}

		public string ToDisplayString()
		{
			return ToStringRepresentation(OracleConnectionStringRepresentationType.DisplayString);
		}

		#endregion

		#region Implementation of IDictionary<string,object>

	    /// <summary>
	    /// Does nothing; values are set through the indexer.
	    /// </summary>
	    public void Add(string key, object value)
	    {
		}

		public bool ContainsKey(string key)
		{
			return Array.BinarySearch(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key) >= 0;
        }

		/// <summary>
		/// Lists every supported key, whether or not the builder holds a value for it.
		/// </summary>
		public ICollection<string> Keys
		{
			get { return OracleProviderConnectionProperties.s_vOracleConnectionProperties; }
		}

		public bool Remove(string key)
		{
			return true;
		}

		/// <summary>
		/// Goes straight to the builder without checking the key against the shared key array,
		/// unlike the indexer.
		/// </summary>
		public bool TryGetValue(string key, out object value)
		{
			return m_vConnectionStringBuilder.TryGetValue(key, out value);
		}

		/// <summary>
		/// Gives a read-only snapshot with one value per supported key, in key-array order.
		/// </summary>
		public ICollection<object> Values
		{
			get
			{
				var list = new List<object>(OracleProviderConnectionProperties.s_vOracleConnectionProperties.Length);
				foreach (string key in OracleProviderConnectionProperties.s_vOracleConnectionProperties)
				{
					list.Add(this[key]);
				}

				return new System.Collections.ObjectModel.ReadOnlyCollection<object>(list);
			}
		}

		/// <summary>
		/// A null key throws ArgumentNullException and a key outside the shared array throws
		/// KeyNotFoundException; the values themselves come from the builder.
		/// </summary>
		public object this[string key]
		{
			get
			{
				if (key == null)
				{
					throw new ArgumentNullException("key");
				}

				if (Array.BinarySearch(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key) < 0)
				{
					throw new KeyNotFoundException(key);
				}

				return this.m_vConnectionStringBuilder[key];
			}
			set
			{
				if (key == null)
				{
					throw new ArgumentNullException("key");
				}

				if (Array.BinarySearch(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key) < 0)
				{
					throw new KeyNotFoundException(key);
				}

				object val;
				// The result is ignored: an absent key leaves val null, so assigning null to it
				// changes nothing and raises no event.
				m_vConnectionStringBuilder.TryGetValue(key, out val);

				// Assigning an equal value neither notifies subscribers nor clears the cached
				// identifier.
				if(!Equals(val, value))
				{
					this.m_vConnectionStringBuilder[key] = value;
					OnPropertyValueChanged(new PropertyChangedEventArgs(key));
				}
			}
		}

		#endregion

		#region Implementation of IVsDataConnectionProperties

		public void Add(string key, Type type, object value)
		{
		}

		/// <summary>
		/// The builder's contents are replaced under the lock. An empty property name then signals
		/// that every property may have changed.
		/// </summary>
		public void Parse(string connectionString)
		{
			m_vIsNew = false;

			lock (m_vChangeAccessLock)
			{
				this.m_vConnectionStringBuilder.ConnectionString = connectionString;
			}

			m_vIdentifier = null;
			OnPropertyValueChanged(new PropertyChangedEventArgs(string.Empty));
		}

		/// <summary>
		/// Sets the property through its descriptor to its DefaultValueAttribute value, or to null
		/// if it has none. An unknown key returns false instead of throwing.
		/// </summary>
		public bool Reset(string key)
		{
			int propertyIndex = Array.BinarySearch(OracleProviderConnectionProperties.s_vOracleConnectionProperties, key);
			if (propertyIndex >= 0)
			{
				OracleConnectionPropertyDescriptor propertyDescriptor = ConnectionPropertyDescriptors[propertyIndex];
				var defaultValueAttribute = propertyDescriptor.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
				propertyDescriptor.SetValue(this, defaultValueAttribute != null ? defaultValueAttribute.Value : null);

				return true;
			}

			return false;
		}

		public void Reset()
		{
			lock (m_vChangeAccessLock)
			{
				m_vConnectionStringBuilder.Clear();
			}

			m_vIdentifier = null;
			OnPropertyValueChanged(new PropertyChangedEventArgs(string.Empty));
		}

		/// <summary>
		/// Gives the same text as ToDisplayString, since ToStringRepresentation treats the two
		/// types alike.
		/// </summary>
		public string ToSafeString()
		{
			return ToStringRepresentation(OracleConnectionStringRepresentationType.SafeString);
		}

		#endregion

		#region Implementation of ICustomTypeDescriptor

		/// <summary>
		/// With noCustomTypeDesc true, TypeDescriptor reads the connection properties object
		/// without calling back into any custom descriptor it has.
		/// </summary>
		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(m_vConnectionProperties, true);
		}

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(m_vConnectionProperties, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(m_vConnectionProperties, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(m_vConnectionProperties, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(m_vConnectionProperties, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(m_vConnectionProperties, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(m_vConnectionProperties, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(m_vConnectionProperties, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(m_vConnectionProperties, true);
		}

		/// <summary>
		/// Filters this instance's descriptors, so read-only replacements show up. A descriptor is
		/// kept only if it matches every given attribute, and null or empty filters return all
		/// descriptors.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			var propertyDescriptors = ConnectionPropertyDescriptors;
			if (attributes == null || attributes.Length == 0)
			{
				return GetProperties();
			}

			var list = new List<OracleConnectionPropertyDescriptor>();
			foreach (OracleConnectionPropertyDescriptor propertyDescriptor in propertyDescriptors)
			{
				if (propertyDescriptor.Attributes.Contains(attributes))
				{
					list.Add(propertyDescriptor);
				}
			}

			return new PropertyDescriptorCollection(list.ToArray());
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return new PropertyDescriptorCollection(ConnectionPropertyDescriptors);
		}

		/// <summary>
		/// Returns the connection properties object whatever descriptor is passed.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return m_vConnectionProperties;
		}

		#endregion
		#region Implementation of INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged
		{
			// Lock-free combine: the CompareExchange loop retries until no other thread has
			// changed the delegate in between.
			add
			{
				PropertyChangedEventHandler propertyChangedEventHandler = m_vPropertyChanged;
				PropertyChangedEventHandler propertyChangedEventHandlerNextAttempt;
				do
				{
					propertyChangedEventHandlerNextAttempt = propertyChangedEventHandler;
					var propertyChangedEventHandlerCombined = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandlerNextAttempt, value);
					propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref m_vPropertyChanged, propertyChangedEventHandlerCombined, propertyChangedEventHandlerNextAttempt);
				}
				while (!ReferenceEquals(propertyChangedEventHandler, propertyChangedEventHandlerNextAttempt));
			}
			remove
			{
				PropertyChangedEventHandler propertyChangedEventHandler = m_vPropertyChanged;
				PropertyChangedEventHandler propertyChangedEventHandlerNextAttempt;
				do
				{
					propertyChangedEventHandlerNextAttempt = propertyChangedEventHandler;
					var propertyChangedEventHandlerDifferenced = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandlerNextAttempt, value);
					propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref m_vPropertyChanged, propertyChangedEventHandlerDifferenced, propertyChangedEventHandlerNextAttempt);
				}
				while (!ReferenceEquals(propertyChangedEventHandler, propertyChangedEventHandlerNextAttempt));
			}
		}

		#endregion

		private PropertyChangedEventHandler m_vPropertyChanged;

		void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
		{
		}

		/// <summary>
		/// Behaves like Reset().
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
			return ContainsKey(item.Key) && Equals(item.Value, this[item.Key]);
		}

		/// <summary>
		/// A null array or an index outside the array returns silently. Copying stops at whichever
		/// end comes first: with 30 keys, length 10 and index 5, only the first 5 keys are copied.
		/// </summary>
		void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
		{
			if (array == null)
			{
				return;
			}

			var arraySize = array.Length;
			if (arrayIndex < 0 || arrayIndex >= arraySize)
			{
				return;
			}

			lock (m_vChangeAccessLock)
			{
				for (int i = 0, j = arrayIndex;
					i < OracleProviderConnectionProperties.s_vOracleConnectionProperties.Length && j < arraySize;
					i++, j++)
				{
					var key = OracleProviderConnectionProperties.s_vOracleConnectionProperties[i];
					array[j] = new KeyValuePair<string, object>(key, this[key]);
				}
			}
		}

		/// <summary>
		/// Counts supported keys, not the ones that have values.
		/// </summary>
		int ICollection<KeyValuePair<string, object>>.Count
		{
			get { return OracleProviderConnectionProperties.s_vOracleConnectionProperties.Length; }
		}

		bool ICollection<KeyValuePair<string, object>>.IsReadOnly
		{
			get { return true; }
		}

		bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
		{
			return true;
		}

		/// <summary>
		/// The pairs are copied under the lock, so later changes do not affect an enumeration
		/// already in progress.
		/// </summary>
		IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
		{
			var totalCount = OracleProviderConnectionProperties.s_vOracleConnectionProperties.Length;
			var list = new List<KeyValuePair<string, object>>(totalCount);

			lock (m_vChangeAccessLock)
			{
				foreach (var key in OracleProviderConnectionProperties.s_vOracleConnectionProperties)
				{
					list.Add(new KeyValuePair<string, object>(key, this[key]));
				}
			}

			return list.GetEnumerator();
		}

		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((IDictionary<string, object>)this).GetEnumerator();
		}

		static OracleProviderConnectionPropertiesAccessor()
		{
			s_vIntegratedSecurityDisablingProperties = new string[]{
				"USER ID",
				"PASSWORD",
				"PERSIST SECURITY INFO",
				"PROXY USER ID",
				"PROXY PASSWORD"};

			s_vConnectionIdentifierProperties = new string[]{
				"USER ID",
				"DATA SOURCE",
				"PROXY USER ID",
				"DBA PRIVILEGE"
			};

			s_vReadOnlyYesAttributes = new Attribute[] { ReadOnlyAttribute.Yes };
			s_vReadOnlyNoAttributes = new Attribute[] { ReadOnlyAttribute.No };

			// The integrated security list is only iterated, so sorting it only sets the order of
			// ChangeProperty calls. The identifier list must be sorted for BinarySearch, and its
			// order also sets the identifier's segment order.
			Array.Sort(s_vIntegratedSecurityDisablingProperties);
			Array.Sort(s_vConnectionIdentifierProperties);
		}
	}
}
