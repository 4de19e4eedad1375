/*
 * Keeps per-connection Oracle explorer settings in memory, converts them to and from
 * XML-serializable shapes, and reports which parts of two settings objects differ.
 * OracleConnectionPersistentData holds one connection's string, data properties and per-category
 * filters. OracleProviderConnectionPersistentData maps connection keys to those objects; it fills
 * the map from an XML file through nested SerializeableRepresentation types, or from registry
 * entries when the file is missing, and SynchronizeData prunes the map against the explorer's
 * connections. OracleProviderPersistentData builds one shared map on first access from the open
 * explorer connections. The two comparers return bit masks of differences rather than an ordering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using System.ComponentModel;
using System.Text;
using System.Runtime.CompilerServices;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio.Data.Services;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Microsoft.Win32;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Settings for a single connection: its connection string, its data properties and one
	/// optional filter per object category, with Clone giving a deep copy of the properties and
	/// filters.
	/// </summary>
	internal class OracleConnectionPersistentData : ICloneable
    {
		#region Protected/Private Members
		/// <summary>
		/// Starts as String.Empty, so Clone leaves a copy's string empty when this one is null or
		/// empty.
		/// </summary>
		protected string m_vConnectionString = String.Empty;
		private OracleConnectionData m_vConnectionData;
		private OracleConnectionDataProperties m_vConnectionDataProperties;
		private Dictionary<OracleFilterCategoryType, OracleCategoryFilter> m_vCategoryFiltersDictionary = new Dictionary<OracleFilterCategoryType, OracleCategoryFilter>(14);
        #endregion

		#region Public Constructors
		/// <summary>
		/// Seeds a null entry for each of the 18 categories so that indexing the dictionary by any
		/// of them returns null instead of throwing; OracleConnectionPersistentDataComparer.Compare
		/// indexes it this way for every category bit it is asked to check.
		/// </summary>
		public OracleConnectionPersistentData()
		{
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Tables, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Views, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Procedures, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Functions, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Packages, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Synonyms, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Sequences, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.UDTs, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.JavaClasses, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Assemblies, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.XMLSchemas, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Users, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Roles, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Queues, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.QueueTables, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.ADDMTasks, null);
			m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.AWRSnapshots, null);
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.PluggableDBs, null);
		}
		#endregion

		#region Public Properties
		public string ConnectionString
		{
			get
			{
				return m_vConnectionString;
			}
			set
			{
				m_vConnectionString = value;
			}
		}

        /// <summary>
        /// Built lazily from ConnectionDataProperties, which creates default properties if none are
        /// set. Once built it is kept, so replacing ConnectionDataProperties afterwards does not
        /// rebuild it unless this setter is also used.
        /// </summary>
        internal OracleConnectionData ConnectionData
        {
            get
            {
                if (m_vConnectionData == null)
                {
                    m_vConnectionData = new OracleConnectionData(ConnectionDataProperties);
                }
                return m_vConnectionData;
            }
            set
            {
                m_vConnectionData = value;
            }
        }

        /// <summary>
        /// Created on first read when unset; ToSerializeableRepresentation and Clone read the field
        /// directly, so a never-read null stays null there.
        /// </summary>
        public OracleConnectionDataProperties ConnectionDataProperties
        {
            get
            {
                if (m_vConnectionDataProperties == null)
                {
                    m_vConnectionDataProperties = new OracleConnectionDataProperties();
                }
                return m_vConnectionDataProperties;
            }
            set
            {
                m_vConnectionDataProperties = value;
            }
        }

		/// <summary>
		/// Read-only reference: callers change filters by writing entries through the indexer, and
		/// the seeded keys stay in place.
		/// </summary>
		public Dictionary<OracleFilterCategoryType, OracleCategoryFilter> CategoryFiltersDictionary
		{
			get
			{
				return m_vCategoryFiltersDictionary;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Builds the serializable form: the connection string, the same properties object, and one
		/// serialized filter for each category whose filter is not null.
		/// </summary>
		public SerializeableRepresentation ToSerializeableRepresentation()
		{
			OracleConnectionPersistentData.SerializeableRepresentation s_data = new OracleConnectionPersistentData.SerializeableRepresentation();
			s_data.m_vConnectionString = m_vConnectionString;
			// Shares the properties reference rather than copying it, and a null field stays null.
			s_data.m_vConnectionDataProperties = m_vConnectionDataProperties;
			ArrayList s_filters = new ArrayList();
			foreach (OracleCategoryFilter l_filter in m_vCategoryFiltersDictionary.Values)
			{
				if (l_filter != null)
				{
					s_filters.Add(l_filter.ToSerializeableRepresentation());
				}
			}
			// With no filters set, m_vFilters is left null instead of becoming an empty array.
			if (s_filters.Count > 0)
			{
				s_data.m_vFilters = new OracleCategoryFilter.SerializeableRepresentation[s_filters.Count];
				s_filters.CopyTo(s_data.m_vFilters);
			}
			return s_data;
		}

		/// <summary>
		/// Reads a serialized form back into this object. Filters are merged: each one read
		/// replaces the entry for its own CategoryType, and categories missing from sr keep
		/// whatever filter they already held.
		/// </summary>
		public void FromSerializeableRepresentation(SerializeableRepresentation sr)
		{
			ConnectionString = sr.m_vConnectionString;
			// Sets the field, not the property, so a null from sr leaves the property to create
			// defaults on its next read.
			m_vConnectionDataProperties = sr.m_vConnectionDataProperties;
			if (sr.m_vFilters != null)
			{
				foreach (OracleCategoryFilter.SerializeableRepresentation s_filter in sr.m_vFilters)
				{
					OracleCategoryFilter l_filter = new OracleCategoryFilter();
					l_filter.FromSerializeableRepresentation(s_filter);
					// If sr lists the same category twice, the later filter wins; a CategoryType
					// outside the seeded keys is added as a new key.
					m_vCategoryFiltersDictionary[l_filter.CategoryType] = l_filter;
				}
			}
		}
		#endregion

		#region Public Methods Supporting ICloneable Interface

		/// <summary>
		/// Deep copy for the connection string, the properties and each non-null filter.
		/// ConnectionData is not copied; the copy builds its own on first read from its cloned
		/// properties.
		/// </summary>
		public Object Clone()
		{
			OracleConnectionPersistentData o_persistenData = new OracleConnectionPersistentData();
			if (m_vConnectionString != null && m_vConnectionString.Length > 0)
			{
				// String.Clone returns the same instance, which is harmless because strings are
				// immutable.
				o_persistenData.m_vConnectionString = (string)m_vConnectionString.Clone();
			}
			if (m_vConnectionDataProperties != null)
			{
				o_persistenData.m_vConnectionDataProperties = (OracleConnectionDataProperties)(m_vConnectionDataProperties.Clone());
			}
			OracleCategoryFilter l_filter = null;
			// Enumerates this dictionary's keys while writing only to the copy's dictionary, so
			// the enumeration is never invalidated.
			foreach (OracleFilterCategoryType e in m_vCategoryFiltersDictionary.Keys)
			{
				l_filter = m_vCategoryFiltersDictionary[e];
				if (l_filter != null)
				{
					o_persistenData.m_vCategoryFiltersDictionary[e] = (OracleCategoryFilter)(l_filter.Clone());
				}
			}
			return o_persistenData;
		}
		#endregion

		#region Nested Serialization Classes
		/// <summary>
		/// Plain-data shape of one connection's settings, used both by XmlSerializer (through the
		/// attributes) and by ISerializable-based serialization (through GetObjectData and the
		/// matching constructor).
		/// </summary>
		[Serializable]
		[XmlType(TypeName = "OracleConnectionPersistentData")]
		internal class SerializeableRepresentation : ISerializable
		{
			[XmlAttribute(AttributeName = "ConnectionString")]
			public string m_vConnectionString = String.Empty;

			[XmlElement(ElementName = "ConnectionData")]
			internal OracleConnectionDataProperties m_vConnectionDataProperties;

			[XmlArray(ElementName = "Filters")]
			[XmlArrayItem(ElementName = "Filter")]
			internal OracleCategoryFilter.SerializeableRepresentation[] m_vFilters;

			#region Constructors
			public SerializeableRepresentation()
			{
			}

			/// <summary>
			/// Restores only the two values GetObjectData writes; m_vConnectionString keeps its
			/// String.Empty initializer on this path.
			/// </summary>
			public SerializeableRepresentation(SerializationInfo info, StreamingContext context) : this()
			{
				m_vFilters = (OracleCategoryFilter.SerializeableRepresentation[])info.GetValue("Filters", typeof(OracleCategoryFilter.SerializeableRepresentation[]));
				m_vConnectionDataProperties = (OracleConnectionDataProperties)info.GetValue("ConnectionData", typeof(OracleConnectionDataProperties));
			}
			#endregion

			/// <summary>
			/// The names "ConnectionData" and "Filters" must match the ones the deserialization
			/// constructor reads, or GetValue throws on reading.
			/// </summary>
			public void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				info.AddValue("ConnectionData", m_vConnectionDataProperties, typeof(OracleConnectionDataProperties));
				info.AddValue("Filters", m_vFilters, typeof(OracleCategoryFilter.SerializeableRepresentation[]));
			}
		}
        #endregion
    }

	/// <summary>
	/// Provider-wide map from a connection key to its OracleConnectionPersistentData, plus loading
	/// from XML, registry migration and pruning against the explorer's connections.
	/// </summary>
	internal class OracleProviderConnectionPersistentData
    {
		#region Private/Protected Members
		/// <summary>
		/// Key equality and hashing come from OracleProviderConnectionStringComparer, so two
		/// different key objects can address the same entry.
		/// </summary>
		private Dictionary<OracleProviderConnectionString, OracleConnectionPersistentData> m_vConnectionPersistentDataDictionary = new Dictionary<OracleProviderConnectionString, OracleConnectionPersistentData>(OracleProviderConnectionStringComparer.StaticInstance);
		/// <summary>
		/// Name of the registry subkey under the provider key; it is used both to open the cache
		/// and to delete it after migration.
		/// </summary>
		public const string s_vConnectionCacheKeyName = "ConnectionCache";
		private RegistryKey m_vConnectionCacheKey;
        #endregion

		#region Public Constructors
		public OracleProviderConnectionPersistentData()
		{
		}
		#endregion

		#region Internal Properties
		internal Dictionary<OracleProviderConnectionString, OracleConnectionPersistentData> ConnectionPersistentDataDictionary
		{
			get
			{
				return m_vConnectionPersistentDataDictionary;
			}
		}

        /// <summary>
        /// Opened lazily under HKEY_CURRENT_USER; CreateSubKey opens the key when it exists and
        /// creates it otherwise, and the handle is kept for later reads.
        /// </summary>
        internal RegistryKey ConnectionCacheKey
        {
            get
            {
                if (m_vConnectionCacheKey == null)
                {
                    // This local hides the constant of the same name; the result is the provider
                    // key path with the constant appended after a backslash.
                    string s_vConnectionCacheKeyName = String.Format("{0}\\{1}", OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName, OracleProviderConnectionPersistentData.s_vConnectionCacheKeyName);
                    m_vConnectionCacheKey = Registry.CurrentUser.CreateSubKey(s_vConnectionCacheKeyName);
                }
                return m_vConnectionCacheKey;
            }
        }
        #endregion

		#region Public Methods
		/// <summary>
		/// Collects the serialized form of each non-null entry; keys are not written, because
		/// FromSerializeableRepresentation rebuilds them from each entry's connection string and
		/// provider.
		/// </summary>
		public OracleProviderConnectionPersistentData.SerializeableRepresentation ToSerializeableRepresentation()
		{
			OracleProviderConnectionPersistentData.SerializeableRepresentation s_data = new OracleProviderConnectionPersistentData.SerializeableRepresentation();
			ArrayList s_connectionFilters = new ArrayList();
			foreach (OracleConnectionPersistentData l_persistentData in m_vConnectionPersistentDataDictionary.Values)
			{
				if (l_persistentData != null)
				{
					s_connectionFilters.Add(l_persistentData.ToSerializeableRepresentation());
				}
			}
			if (s_connectionFilters.Count > 0)
			{
				s_data.m_vPackageConnectionFilters = new OracleConnectionPersistentData.SerializeableRepresentation[s_connectionFilters.Count];
				s_connectionFilters.CopyTo(s_data.m_vPackageConnectionFilters);
			}
			return s_data;
		}

		/// <summary>
		/// Fills the map from fileName when it exists, otherwise migrates connections from the
		/// registry cache. Any exception is written to the debug log and swallowed, so entries
		/// added before the failure stay in the map.
		/// </summary>
		public void Load(string fileName)
		{
			FileStream s_xmlFilter = null;
			try
			{
				if (File.Exists(fileName))
				{
					// The two handlers below only log unknown nodes and attributes, so extra XML
					// content is skipped rather than treated as an error.
					XmlSerializer l_xs = new SerializeableRepresentationSerializer2();
					l_xs.UnknownNode += new XmlNodeEventHandler(LoadFiltersUnknownNode);
					l_xs.UnknownAttribute += new XmlAttributeEventHandler(LoadFiltersUnknownAttribute);
					s_xmlFilter = new FileStream(fileName, FileMode.Open);
					XmlReaderSettings l_readerSettings = new XmlReaderSettings();
					// Prohibiting DTDs and clearing the resolver means the reader processes no DTD
					// and fetches no external resources while reading the file.
					l_readerSettings.DtdProcessing = DtdProcessing.Prohibit;
					l_readerSettings.XmlResolver = null;
					OracleProviderConnectionPersistentData.SerializeableRepresentation l_sr = (OracleProviderConnectionPersistentData.SerializeableRepresentation)(l_xs.Deserialize(XmlReader.Create(s_xmlFilter, l_readerSettings)));
					FromSerializeableRepresentation(l_sr);
				}
				else
				{
					MigrateSEConnections(fileName);
				}
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
			}
			finally
			{
				// Closes the file stream whether deserialization succeeded, failed or was never
				// reached.
				if (s_xmlFilter != null)
				{
					s_xmlFilter.Close();
				}
			}
		}

		/// <summary>
		/// Adds or replaces an entry for each serialized connection, keyed by its connection string
		/// and the provider read from its DataProvider value. A null connection list leaves the map
		/// unchanged.
		/// </summary>
		public void FromSerializeableRepresentation(OracleProviderConnectionPersistentData.SerializeableRepresentation sr)
		{
			if (sr.m_vPackageConnectionFilters != null)
			{
				OracleConnectionPersistentData l_persistentData;
				DbProvider l_dbProvider = null;
				foreach (OracleConnectionPersistentData.SerializeableRepresentation s_connectionFilter in sr.m_vPackageConnectionFilters)
				{
					l_persistentData = new OracleConnectionPersistentData();
					l_persistentData.FromSerializeableRepresentation(s_connectionFilter);
					// When DataProvider is missing, the entry defaults to
					// OracleDataAccessDbProvider.
					l_dbProvider = DbProvider.OracleDataAccessDbProvider;
					if (s_connectionFilter.m_vConnectionDataProperties != null && s_connectionFilter.m_vConnectionDataProperties.DataProvider != null)
					{
						// String.Equals is exact and case-sensitive, so a provider value written
						// in another case or with braces matches neither constant and falls
						// through to the skip below.
						if (s_connectionFilter.m_vConnectionDataProperties.DataProvider.Equals("068377A0-9A77-45eb-9C83-D6DE15067E0E"))
						{
							l_dbProvider = DbProvider.OracleDataAccessDbProvider;
						}
						else if (s_connectionFilter.m_vConnectionDataProperties.DataProvider.Equals("9D8FDBB9-EE60-4787-B7AE-49831D34AD4B"))
						{
							l_dbProvider = DbProvider.OracleManagedDataAccessDbProvider;
						}
						else
						{
							// Skips connections of any other provider; the object already built
							// for it is dropped.
							continue;
						}
					}
					// The indexer overwrites an existing entry whose key the comparer treats as
					// equal, so the later of two duplicates wins.
					m_vConnectionPersistentDataDictionary[new OracleProviderConnectionString(s_connectionFilter.m_vConnectionString, l_dbProvider)] = l_persistentData;
				}
			}
		}

		private void LoadFiltersUnknownNode(object sender, XmlNodeEventArgs e)
		{
			OracleSVCDbg.WriteLine("Unknown Node:" + e.Name + "\t" + e.Text);
		}

		private void LoadFiltersUnknownAttribute(object sender, XmlAttributeEventArgs e)
		{
			XmlAttribute l_attribute = e.Attr;
			OracleSVCDbg.WriteLine("Unknown attribute " + l_attribute.Name + "='" + l_attribute.Value + "'");
		}

		/// <summary>
		/// Rebuilds the map so that it keeps only cached entries that still match an explorer
		/// connection with the same provider GUID and the same identifier. For example, with A and
		/// B cached and only A in the explorer, just A remains afterwards.
		/// </summary>
		public void SynchronizeData()
		{
			IVsDataExplorerConnection[] l_explorerOracleConnections = OracleProviderUtilities.GetExplorerOracleConnections();

			//
			// Synchronize the connections cached in memory with the explorer connections.
			//

			Dictionary<OracleProviderConnectionString, OracleConnectionPersistentData> l_tempConnectionPersistentDataDictionary = new Dictionary<OracleProviderConnectionString, OracleConnectionPersistentData>(OracleProviderConnectionStringComparer.StaticInstance);

			DbProvider l_dbProvider = null;
			foreach (OracleProviderConnectionString l_connectionKey in m_vConnectionPersistentDataDictionary.Keys)
			{
				string l_connectionString = l_connectionKey.ConnectionString;
				OracleConnectionPersistentData l_persistentData = m_vConnectionPersistentDataDictionary[l_connectionKey];
				// DataProvider must hold a GUID string here; new Guid throws on null or malformed
				// text, and this method does not catch it.
				Guid l_connectionProvider = new Guid(l_persistentData.ConnectionDataProperties.DataProvider);
				if (l_connectionProvider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
				{
					l_dbProvider = DbProvider.OracleDataAccessDbProvider;
				}
				else if (l_connectionProvider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
				{
					l_dbProvider = DbProvider.OracleManagedDataAccessDbProvider;
				}
				// The identifier is taken from the cached connection string, parsed for the
				// provider chosen just above.
				string s_identifier = new OracleProviderConnectionProperties(l_dbProvider, l_connectionString).ConnectionPropertiesAccessor.Identifier;
				for (int i = 0; i < l_explorerOracleConnections.Length; i++)
				{
					IVsDataExplorerConnection s_explorerConnection = l_explorerOracleConnections[i];
					if (s_explorerConnection != null)
					{
						// Each explorer connection is parsed with its own provider, which is
						// assigned to the same variable.
						l_dbProvider = OracleProviderUtilities.GetDbProvider(s_explorerConnection);
						if (s_explorerConnection.Provider == l_connectionProvider)
						{
							OracleProviderConnectionProperties l_explorerConnectionProperties = new OracleProviderConnectionProperties(l_dbProvider, Microsoft.VisualStudio.Data.Services.DataProtection.DecryptString(s_explorerConnection.EncryptedConnectionString));
							// Identifiers are matched without regard to case, using invariant
							// culture rules.
							if (String.Compare(l_explorerConnectionProperties.ConnectionPropertiesAccessor.Identifier, s_identifier, StringComparison.InvariantCultureIgnoreCase) == 0)
							{
								l_tempConnectionPersistentDataDictionary[l_connectionKey] = m_vConnectionPersistentDataDictionary[l_connectionKey];
								// Clearing the slot means each explorer connection can claim at
								// most one cached entry; later passes skip it through the null
								// check above.
								l_explorerOracleConnections[i] = null;
							}
						}
					}
				}
			}
			// Cached entries that matched nothing are absent from the new dictionary and are
			// therefore dropped.
			m_vConnectionPersistentDataDictionary = l_tempConnectionPersistentDataDictionary;
		}

		/// <summary>
		/// Moves connections from the registry cache into the map and then deletes the cache. Only
		/// entries that have a matching explorer connection are carried over, but the whole cache
		/// tree is deleted either way.
		/// </summary>
		protected void MigrateSEConnections(string fileName)
		{
			RegistryKey s_vConnectionCacheKey = ConnectionCacheKey;
			foreach (string s_subKeyName in s_vConnectionCacheKey.GetSubKeyNames())
			{
				OracleProviderConnectionInformation s_availableOracleConnection = new OracleProviderConnectionInformation();
				s_availableOracleConnection.LoadFromRegistry(s_vConnectionCacheKey, s_subKeyName);
				IVsDataExplorerConnection s_explorerConnection = OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderConstants.s_vProviderGuid, s_availableOracleConnection.ConnectionString, false);
				if (s_explorerConnection != null)
				{
					s_availableOracleConnection.ConnectionName = s_explorerConnection.DisplayName;
					OracleConnectionPersistentData s_connectionPersistentData = new OracleConnectionPersistentData();
					s_connectionPersistentData.ConnectionString = s_availableOracleConnection.ConnectionString;
					// The explorer's display name, copied onto the registry entry just above,
					// becomes both the connection name and the display name.
					s_connectionPersistentData.ConnectionDataProperties.ConnectionName = s_availableOracleConnection.ConnectionName;
					s_connectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = s_availableOracleConnection.ConnectionName;
					s_connectionPersistentData.ConnectionDataProperties.DebugOrder = s_availableOracleConnection.DebugOrder;
					s_connectionPersistentData.ConnectionDataProperties.DisplayPublicSynonyms = s_availableOracleConnection.DisplayFiltersPublicSynonyms;
					s_connectionPersistentData.ConnectionDataProperties.IntegratedSecurity = s_availableOracleConnection.IntegratedSecurity;
					s_connectionPersistentData.ConnectionDataProperties.Schemas = s_availableOracleConnection.IncludedSchemas;
					// Cloned so that each migrated connection owns its visibility settings instead
					// of sharing the static default object.
					s_connectionPersistentData.ConnectionDataProperties.VisibileCollections = (OracleProviderConnectionNodesVisibility)OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility.Clone();
                    s_connectionPersistentData.ConnectionDataProperties.DataProvider = DbProvider.OracleDataAccessDbProvider.ToString();
					// Migrated entries are always keyed with OracleDataAccessDbProvider, matching
					// the DataProvider value set above.
					ConnectionPersistentDataDictionary[new OracleProviderConnectionString(s_availableOracleConnection.ConnectionString, DbProvider.OracleDataAccessDbProvider)] = s_connectionPersistentData;
				}
			}
			// Reopens the parent provider key because DeleteSubKeyTree has to be called on the
			// parent of the key being removed.
			s_vConnectionCacheKey = Registry.CurrentUser.CreateSubKey(OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName);
			s_vConnectionCacheKey.DeleteSubKeyTree(s_vConnectionCacheKeyName);
		}
		#endregion

		#region Nested Classes

		/// <summary>
		/// Defers work to the shell's Idle event: the constructor subscribes, and the first Idle
		/// event unsubscribes again, so the handler runs once.
		/// </summary>
		internal class OracleIdleProcessingHandler
		{
			private OracleProviderConnectionPersistentData m_vProviderConnectionPersistentData;
			private string m_vFileName;
			private OracleProviderConnectionPersistentData.OracleIdleProcessingType m_vProcessingType;

			public OracleIdleProcessingHandler(OracleProviderConnectionPersistentData persistentData, string fileName, OracleProviderConnectionPersistentData.OracleIdleProcessingType processingType)
			{
				m_vProviderConnectionPersistentData = persistentData;
				m_vFileName = fileName;
				m_vProcessingType = processingType;
				// The event keeps a reference to this handler, so the object stays reachable after
				// construction until it unsubscribes.
				OracleProviderUtilities.VSGPkg.Idle += new EventHandler(IdleProcessingHandler);
			}

			private void IdleProcessingHandler(object sender, EventArgs e)
			{
				try
				{
					// A newly created delegate removes the earlier subscription because delegates
					// compare equal when they have the same target and method.
					OracleProviderUtilities.VSGPkg.Idle -= new EventHandler(IdleProcessingHandler);
				}
				catch (Exception e1)
				{
					// Failures are written both to the debug output and to the Visual Studio
					// activity log.
					OracleSVCDbg.WriteLine(e1);
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderConnectionPersistentData.OracleIdleProcessingHandler.IdleProcessingHandler", "Exception when saving the connection category filters information.", 0, e1);
				}
			}
		}
		#endregion

		#region Nested Enumerators

		/// <summary>
		/// Kind of deferred work requested from OracleIdleProcessingHandler.
		/// </summary>
		internal enum OracleIdleProcessingType
		{
			None = 0,
			Save = 1,
			Synchronize = 2,
		}
        #endregion

		#region Nested Serialization Classes
		/// <summary>
		/// Root XML shape of the whole file; it holds one serialized entry per connection.
		/// </summary>
		[XmlType(TypeName = "OracleProviderConnectionPersistentData")]
		internal class SerializeableRepresentation
		{
			/// <summary>
			/// XmlElement on an array makes XmlSerializer write a flat run of Connection elements
			/// with no wrapping element.
			/// </summary>
			[XmlElement(ElementName = "Connection")]
			internal OracleConnectionPersistentData.SerializeableRepresentation[] m_vPackageConnectionFilters;

			#region Constructors
			public SerializeableRepresentation()
			{
			}
			#endregion
		}
        #endregion
    }

    /// <summary>
    /// Process-wide access point for the shared provider map and the path of its backing file.
    /// </summary>
    internal static class OracleProviderPersistentData
    {
        private static OracleProviderConnectionPersistentData s_vProviderConnectionPersistentDataInFile = null;
        private static OracleProviderConnectionPersistentData s_vProviderConnectionPersistentData = null;
        private static string s_vProviderConnectionDataFile = null;
        private static string s_vOracleProviderConnectionDataFileName = "OracleProviderConnectionData.xml";
        private static Timer s_vPersistentDataSynchronizationTimer = null;

        /// <summary>
        /// Built once, on first read, from the open explorer connections of either Oracle provider;
        /// later reads return the same object without rescanning.
        /// </summary>
        internal static OracleProviderConnectionPersistentData ProviderConnectionPersistentData
        {
            get
            {
                if (s_vProviderConnectionPersistentData == null)
                {
                    s_vProviderConnectionPersistentData = new OracleProviderConnectionPersistentData();
                    Dictionary<OracleProviderConnectionString, OracleConnectionPersistentData> l_connectionPersitentDataDictionary = s_vProviderConnectionPersistentData.ConnectionPersistentDataDictionary;
                    foreach (Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection l_connection in OracleProviderUtilities.DataExplorerConnectionManager.Connections.Values)
                    {
                        if (l_connection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid ||
                            l_connection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
                        {
                            // Connections that are not open are skipped and get no entry while
                            // building.
                            if (l_connection.Connection != null && l_connection.Connection.State == Microsoft.VisualStudio.Data.Services.DataConnectionState.Open)
                            {
                                Oracle.Management.Omo.DbProvider l_dbProvider = Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider;
                                if (l_connection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
                                {
                                    l_dbProvider = Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider;
                                }
                                else if (l_connection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
                                {
                                    l_dbProvider = Oracle.Management.Omo.DbProvider.OracleManagedDataAccessDbProvider;
                                }
                                OracleProviderConnectionSupport l_connectionSupport = ((System.IServiceProvider)(l_connection.Connection)).GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                                Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy l_dataViewHierarchy = l_connectionSupport.DataViewHierarchy;
                                if (l_dataViewHierarchy != null)
                                {
                                    byte[] l_buffer = null;
                                    // A connection's data comes from its hierarchy's
                                    // "ConnectionPersistentData" bytes when that property exists;
                                    // otherwise it comes from the XML file, using the entry with
                                    // the same key.
                                    if (l_dataViewHierarchy.PersistentProperties.ContainsKey("ConnectionPersistentData") == false)
                                    {
                                        // The file is loaded at most once, into its own map, and
                                        // is shared by every connection that lacks the hierarchy
                                        // property.
                                        if (s_vProviderConnectionPersistentDataInFile == null)
                                        {
                                            s_vProviderConnectionPersistentDataInFile = new OracleProviderConnectionPersistentData();
                                            s_vProviderConnectionPersistentDataInFile.Load(OracleProviderPersistentData.ProviderConnectionDataFile);
                                        }
                                        string l_connectionString = Microsoft.VisualStudio.Data.Services.DataProtection.DecryptString(l_connection.EncryptedConnectionString);
                                        OracleProviderConnectionString l_providerConnectionString = new OracleProviderConnectionString(l_connectionString, l_dbProvider);
                                        if (s_vProviderConnectionPersistentDataInFile.ConnectionPersistentDataDictionary.ContainsKey(l_providerConnectionString) == true)
                                        {
                                            // The same OracleConnectionPersistentData instance
                                            // ends up in both maps, so changing it through one map
                                            // also changes it through the other.
                                            l_connectionPersitentDataDictionary[l_providerConnectionString] = s_vProviderConnectionPersistentDataInFile.ConnectionPersistentDataDictionary[l_providerConnectionString];
                                        }
                                    }
                                    else
                                    {
                                        // The as cast gives null when the stored value is not a
                                        // byte array, and that connection is then skipped.
                                        l_buffer = l_dataViewHierarchy.PersistentProperties["ConnectionPersistentData"] as Byte[];
                                        if (l_buffer != null)
                                        {
                                            OracleConnectionPersistentData l_connectionPersistentData = OracleProviderConnectionSupport.DeserializePersistentDataFromBuffer(l_buffer);
                                            if (l_connectionPersistentData != null)
                                            {
                                                OracleProviderConnectionString l_providerConnectionString = new OracleProviderConnectionString(Microsoft.VisualStudio.Data.Services.DataProtection.DecryptString(l_connection.EncryptedConnectionString), l_dbProvider);
                                                l_connectionPersitentDataDictionary[l_providerConnectionString] = l_connectionPersistentData;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return s_vProviderConnectionPersistentData;
            }
        }

        public static string ProviderConnectionDataFile
        {
            get
            {
                // Computed once and cached for later reads.
                if (s_vProviderConnectionDataFile == null)
                {
                    StringBuilder l_connectionDataFile = new StringBuilder();
                    l_connectionDataFile.Append(OracleProviderUtilities.ApplicationDataDirectory);
                    // The file name is appended with no separator, so ApplicationDataDirectory
                    // must already end with one.
                    l_connectionDataFile.Append(OracleProviderPersistentData.s_vOracleProviderConnectionDataFileName);

                    s_vProviderConnectionDataFile = l_connectionDataFile.ToString();
                }
                return s_vProviderConnectionDataFile;
            }
        }

        /// <summary>
        /// Its signature fits System.Threading.TimerCallback; state is ignored. The work is not
        /// done here but queued as a Synchronize request for the next shell Idle event.
        /// </summary>
        public static void PersistentDataSynchronizationCallback(object state)
        {
            new OracleProviderConnectionPersistentData.OracleIdleProcessingHandler(OracleProviderPersistentData.ProviderConnectionPersistentData, OracleProviderPersistentData.ProviderConnectionDataFile, OracleProviderConnectionPersistentData.OracleIdleProcessingType.Synchronize);
        }

        /// <summary>
        /// Disposes the timer and clears the field, so a second call finds null and does nothing.
        /// </summary>
        public static void Uninitialize()
        {
            if (s_vPersistentDataSynchronizationTimer != null)
            {
                s_vPersistentDataSynchronizationTimer.Dispose();
                s_vPersistentDataSynchronizationTimer = null;
            }
        }
    }

    /// <summary>
    /// Compares two connection settings objects and returns a bit mask of the DataToCompare parts
    /// that differ. It also records the direction of schema and public-synonym changes.
    /// </summary>
    internal class OracleConnectionPersistentDataComparer : IComparer<OracleConnectionPersistentData>
    {
        /// <summary>
        /// The only instance, since the constructor is private; the two difference fields belong to
        /// it, so they describe the most recent Compare call made by any caller.
        /// </summary>
        public static OracleConnectionPersistentDataComparer s_vConnectionPersistentDataComparer = new OracleConnectionPersistentDataComparer();
        #region Private/Protected Members
        /// <summary>
        /// SchemasDifferencesType flags from the last comparison.
        /// </summary>
        private int m_vSchemasDifferences = 0;
        /// <summary>
        /// DisplayPublicSynonymsDifferencesType value from the last comparison.
        /// </summary>
        private int m_vDisplayPublicSynonymsDifferences = 0;
        #endregion

        #region Constructors
        private OracleConnectionPersistentDataComparer()
        {
        }
        #endregion

        #region IComparer<OracleConnectionPersistentData> Implementation
        /// <summary>
        /// Compares every part; a nonzero result is a difference mask, not an ordering.
        /// </summary>
        public int Compare(OracleConnectionPersistentData x, OracleConnectionPersistentData y)
        {
            return Compare(x, y, DataToCompare.All);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Checks only the parts selected in dc and ORs the flag of each part that differs into the
        /// result, so 0 means the selected parts are equal. Read x as the earlier state and y as
        /// the later one: the Added, Removed, Enabled and Disabled results describe the change from
        /// x to y.
        /// </summary>
        public int Compare(OracleConnectionPersistentData x, OracleConnectionPersistentData y, DataToCompare dc)
        {
            // Both difference fields are reset on every call, including the None case, so values
            // from an earlier comparison never carry over.
            m_vDisplayPublicSynonymsDifferences = 0;
            m_vSchemasDifferences = 0;
            if (dc == DataToCompare.None)
            {
                return 0;
            }
            int iRC = 0; // equal
            OracleCategoryFilter xFilter = null;
            OracleCategoryFilter yFilter = null;
            int l_dc = 0;
            Array l_explorerCategoryTypeValues = Enum.GetValues(typeof(OracleFilterCategoryType));
            foreach (OracleFilterCategoryType l_categoryType in l_explorerCategoryTypeValues)
            {
                // Undefined and Connection are not filter categories and have no entry in
                // CategoryFiltersDictionary. Indexing the dictionary with either of them would
                // throw KeyNotFoundException.
                if (l_categoryType != OracleFilterCategoryType.Undefined && l_categoryType != OracleFilterCategoryType.Connection)
                {
                    // The category's enum value chooses its bit; for example a category whose
                    // value is 1 maps to 0x00000002, the value of TablesFilters. The categories
                    // and the DataToCompare filter flags therefore have to stay aligned.
                    l_dc = 1 << (int)l_categoryType;
                    if ((dc & ((DataToCompare)l_dc)) != 0)
                    {
                        xFilter = x.CategoryFiltersDictionary[l_categoryType];
                        yFilter = y.CategoryFiltersDictionary[l_categoryType];
                        // Either filter may be null; the category filter comparer treats two nulls
                        // as equal and a single null as a difference.
                        int l_filterCompare = OracleCategoryFilterComparer.s_vCategoryFilterComparer.Compare(xFilter, yFilter);
                        if (l_filterCompare != 0)
                        {
                            iRC |= l_dc;
                        }
                    }
                }
            }

            // Compare ConnectionName
            if ((dc & DataToCompare.ConnectionName) != 0)
            {
                // String inequality is ordinal and case-sensitive, and null differs from an empty
                // name.
                if (x.ConnectionDataProperties.ConnectionName != y.ConnectionDataProperties.ConnectionName)
                {
                    iRC |= (int)DataToCompare.ConnectionName;
                }
            }

            // Compare Schemas
            if ((dc & DataToCompare.Schemas) != 0)
            {
                bool l_schemasEqual = true;
                string[] xSchemas = x.ConnectionDataProperties.Schemas;
                string[] ySchemas = y.ConnectionDataProperties.Schemas;
                // The same array, or both null, counts as equal without any element check.
                if (xSchemas != ySchemas)
                {
                    if (xSchemas == null || ySchemas == null)
                    {
                        l_schemasEqual = false;
                        if (xSchemas == null)
                        {
                            // x has no schemas and y has some, so y's schemas count as added; an
                            // empty y array counts the same way.
                            m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasAdded;
                        }
                        else
                        {
                            m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasRemoved;
                        }
                    }
                    else
                    {
                        // Array.Sort reorders in place whatever arrays the Schemas property
                        // returned, so the comparison leaves them sorted.
                        Array.Sort(xSchemas);
                        Array.Sort(ySchemas);
                        IEnumerator xEnumerator = xSchemas.GetEnumerator();
                        IEnumerator yEnumerator = ySchemas.GetEnumerator();
                        bool xEnumeratorMoveNext = xEnumerator.MoveNext();
                        bool yEnumeratorMoveNext = yEnumerator.MoveNext();
                        int l_compareValue = 0;
                        // Walks both sorted lists in step: a smaller x item is missing from y
                        // (removed), a smaller y item is missing from x (added), and equal items
                        // advance both. For example, x = {A, C} and y = {B, C}: A before B records
                        // Removed and advances x, then C after B, with Removed already set, breaks
                        // out early.
                        while (xEnumeratorMoveNext && yEnumeratorMoveNext == true)
                        {
                            l_compareValue = string.Compare((string)xEnumerator.Current, (string)yEnumerator.Current);
                            if (l_compareValue < 0)
                            {
                                if ((m_vSchemasDifferences & (int)SchemasDifferencesType.SchemasAdded) != 0)
                                {
                                    // Both kinds of change now exist, so the loop stops; x is
                                    // still pending and the check after the loop records Removed.
                                    // The flags report which kinds of change occurred, not how
                                    // many schemas changed.
                                    yEnumeratorMoveNext = false;
                                    break;
                                }
                                else
                                {
                                    l_schemasEqual = false;
                                    m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasRemoved;                                        
                                    xEnumeratorMoveNext = xEnumerator.MoveNext();
                                }
                            }
                            else if (l_compareValue > 0)
                            {
                                if ((m_vSchemasDifferences & (int)SchemasDifferencesType.SchemasRemoved) != 0)
                                {
                                    // Mirror of the case above: y is left pending, so Added is
                                    // recorded after the loop.
                                    xEnumeratorMoveNext = false;
                                    break;
                                }
                                else
                                {
                                    l_schemasEqual = false;
                                    m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasAdded;
                                    yEnumeratorMoveNext = yEnumerator.MoveNext();
                                }
                            }
                            else
                            {
                                xEnumeratorMoveNext = xEnumerator.MoveNext();
                                yEnumeratorMoveNext = yEnumerator.MoveNext();
                            }
                        }
                        // Items left in x after y ran out, or after an early break, are schemas
                        // missing from y.
                        if (xEnumeratorMoveNext == true)
                        {
                            l_schemasEqual = false;
                            m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasRemoved;
                        }
                        if (yEnumeratorMoveNext == true)
                        {
                            l_schemasEqual = false;
                            m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasAdded;
                        }
                    }
                }
                if (l_schemasEqual == false)
                {
                    iRC |= (int)DataToCompare.Schemas;
                }
            }

            // Compare VisibiltyOptions
            if ((dc & DataToCompare.VisibleCollections) != 0)
            {
                OracleProviderConnectionNodesVisibility xVisibleCollections = x.ConnectionDataProperties.VisibileCollections;
                OracleProviderConnectionNodesVisibility yVisibleCollections = y.ConnectionDataProperties.VisibileCollections;
                if (OracleProviderConnectionNodesVisibility.OracleConnectionNodesVisibilityComparer.s_vConnectionNodesVisibilityComparer.Compare(xVisibleCollections, yVisibleCollections) != 0)
                {
                    iRC |= (int)DataToCompare.VisibleCollections;
                }
            }
            // Compare DisplayPublicSynonyms
            if ((dc & DataToCompare.DisplayPublicSynonyms) != 0)
            {
                if (x.ConnectionDataProperties.DisplayPublicSynonyms != y.ConnectionDataProperties.DisplayPublicSynonyms)
                {
                    iRC |= (int)DataToCompare.DisplayPublicSynonyms;
                    // x true and y false means display of public synonyms was turned off; the
                    // opposite pair means it was turned on.
                    if (x.ConnectionDataProperties.DisplayPublicSynonyms == true)
                    {
                        m_vDisplayPublicSynonymsDifferences = (int)DisplayPublicSynonymsDifferencesType.Disabled;
                    }
                    else
                    {
                        m_vDisplayPublicSynonymsDifferences = (int)DisplayPublicSynonymsDifferencesType.Enabled;
                    }
                }
            }

            return iRC;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Holds SchemasDifferencesType flags set by the last Compare; both can be set at once.
        /// </summary>
        public int SchemasDifferences
        {
            get
            {
                return m_vSchemasDifferences;
            }
            set
            {
                m_vSchemasDifferences = value;
            }
        }

        /// <summary>
        /// Holds a single DisplayPublicSynonymsDifferencesType value set by the last Compare, or
        /// NoChange.
        /// </summary>
        public int DisplayPublicSynonymsDifferences
        {
            get
            {
                return m_vDisplayPublicSynonymsDifferences;
            }
            set
            {
                m_vDisplayPublicSynonymsDifferences = value;
            }
        }
        #endregion

        #region Nested Enumerations
        /// <summary>
        /// Flag per comparable part. Filter flags use low bits, and the four property flags use the
        /// top four bits.
        /// </summary>
        [FlagsAttribute]
        public enum DataToCompare
        {
            None = 0x00000000,
            TablesFilters = 0x00000002,
            ViewsFilters = 0x00000004,
            ProceduresFilters = 0x00000008,
            FunctionsFilters = 0x00000010,
            PackagesFilters = 0x00000020,
            SynonymsFilters = 0x00000040,
            SequencesFilters = 0x00000080,
            UDTsFilters = 0x00000100,
            JavaClassesFilters = 0x00000200,
            AssembliesFilters = 0x00000400,
            XMLSchemasFilters = 0x00000800,
            RolesFilters = 0x00001000,
            UsersFilters = 0x00002000,
            QueuesFilters = 0x00004000,
            QueueTablesFilters = 0x00008000,
            ADDMTasksFilters = 0x00010000,
            AWRSnapshotsFilters = 0x00020000,
            DisplayPublicSynonyms = 0x10000000,
            ConnectionName = 0x20000000,
            Schemas = 0x40000000,
            /// <summary>
            /// 0x80000000 does not fit in an int constant, so unchecked makes it the negative int
            /// with only the top bit set.
            /// </summary>
            VisibleCollections = unchecked((int)0x80000000),
            /// <summary>
            /// Every bit is set, so every category apart from Undefined and Connection is indexed
            /// when All is used.
            /// </summary>
            All = unchecked((int)0xFFFFFFFF)
        }

        /// <summary>
        /// Schema change directions; both flags can be set together.
        /// </summary>
        [FlagsAttribute]
        public enum SchemasDifferencesType
        {
            NoChange = 0,
            SchemasRemoved = 1,
            SchemasAdded = 2
        }

        /// <summary>
        /// Public-synonym display change direction; Compare only ever sets one of these values.
        /// </summary>
        [FlagsAttribute]
        public enum DisplayPublicSynonymsDifferencesType
        {
            NoChange = 0,
            Enabled = 1,
            Disabled = 2
        }
        #endregion
    }
    
    /// <summary>
    /// Equality-only comparer for category filters: the result is 0 or 1 and never expresses an
    /// order.
    /// </summary>
    internal class OracleCategoryFilterComparer : IComparer<OracleCategoryFilter>
    {
        public static OracleCategoryFilterComparer s_vCategoryFilterComparer = new OracleCategoryFilterComparer();

        #region Private Constructors
        private OracleCategoryFilterComparer()
        {
        }
        #endregion

        #region Public Methods

        public int Compare(OracleCategoryFilter x, OracleCategoryFilter y)
        {
            // This also covers two nulls, which compare as equal.
            if (Object.ReferenceEquals(x, y))
            {
                return 0;
            }

            // Only one side can be null at this point, and that counts as a difference.
            if (x == null || y == null)
            {
                return 1;
            }

            if (x.CategoryType != y.CategoryType || x.Disabled != y.Disabled ||
                x.CombineConditionsMode != y.CombineConditionsMode)
            {
                return 1;
            }

            List<OracleCategoryFilterCondition> xConditions = x.FilterConditionsCollection;
            List<OracleCategoryFilterCondition> yConditions = y.FilterConditionsCollection;

            // The filter's condition lists must be non-null here, since their Count is read
            // without a check.
            if (xConditions.Count != yConditions.Count)
            {
                return 1;
            }

            // Conditions are matched by position, so the same conditions in a different order
            // count as different.
            for (int condIdx = 0; condIdx < xConditions.Count; condIdx++)
            {
                int compare = OracleCategoryFilterConditionComparer.s_vCategoryFilterConditionComparer.Compare(xConditions[condIdx], yConditions[condIdx]);
                if (compare != 0)
                {
                    return 1;
                }
            }
            return 0;
        }
        #endregion
    }
}
