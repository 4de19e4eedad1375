using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// This class represents the persistent data for an Oracle connection node.
	/// A connection node represents a connection to a Database and its children represent 
	/// collections of database objects that are contained in the Database.
	/// Clients of this class can create/initialize an instance, typically by passing a 
	/// an Oracle Connection string property value via the connection string property.
	/// This class can create XML serialed data that represents its persistent data and 
	/// can initialize itself given an instance of a class serialized to XML.
	/// </summary>
	public class OracleConnectionPersistentData : ICloneable
	{
		///////////////////////////////////////////////////////////////
		//
		// Static types.
		//

		/// <summary>
		/// Serializeable representation of OracleConnectionPersistentData.
		/// </summary>
		[XmlType(TypeName="OracleConnectionPersistentData")]
		public class SerializeableRepresentation
		{
			[XmlAttribute(AttributeName = "ConnectionString")]
			public string m_vConnectionString = string.Empty;

			[XmlElement(ElementName = "ConnectionData")]
			public OracleConnectionDataProperties m_vConnectionDataProperties;

			[XmlArray(ElementName="Filters"), 
			XmlArrayItem(ElementName = "Filter")]		
			public OracleCategoryFilter.SerializeableRepresentation[] m_vFilters;
		}

		///////////////////////////////////////////////////////////////
		//
		// Instance variables.
		//

		protected string m_vConnectionString = string.Empty;

		/// <summary>
		/// A dictionary of category filters.
		/// Each filter can be null or assigned an OracleCategoryFilter instance
		/// </summary>
		protected Dictionary<OracleFilterCategoryType, OracleCategoryFilter> m_vCategoryFiltersDictionary
			= new Dictionary<OracleFilterCategoryType, OracleCategoryFilter>(14);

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

		// This classs modles a database connection
		// NOTE: E2E = Managed Data Access = MDA.
		protected OracleConnectionData m_vConnectionData;
		public OracleConnectionData ConnectionData
		{
			get
			{
				if (m_vConnectionData == null)
				{
					// NOTE:  Create a new E2E ConnectData instance and pass it the parsed connection string.
					m_vConnectionData = new OracleConnectionData(this.ConnectionDataProperties);
				}
				return m_vConnectionData;
			}
			set
			{
				m_vConnectionData = value;
			}
		}

		protected OracleConnectionDataProperties m_vConnectionDataProperties;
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

		public Dictionary<OracleFilterCategoryType, OracleCategoryFilter> CategoryFiltersDictionary
		{
			get
			{
				return m_vCategoryFiltersDictionary;
			}
		}
		
		///////////////////////////////////////////////////////////////
		//
		// Instance construction.
		//

		public OracleConnectionPersistentData()
		{
			// Every category is pre-seeded with null so that Clone and deserialization can assign
			// by key. A category whose key is missing from this list is still added when it is
			// assigned through the indexer.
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
		}

		///////////////////////////////////////////////////////////////
		//
		// Instance operations.
		//

		
		/// <summary>
		/// Returns a new serializeable object representing the persistent state.
		/// </summary>
		public SerializeableRepresentation ToSerializeableRepresentation()
		{
			SerializeableRepresentation vRet = new SerializeableRepresentation();
			// Basic node persistence data.
			vRet.m_vConnectionString = m_vConnectionString;
			// This assigns the backing field, not the property, so a null value is serialized as
			// null rather than as a newly created properties object. The instance is shared by
			// reference with the representation, not copied.
			vRet.m_vConnectionDataProperties = m_vConnectionDataProperties;
			ArrayList vFilters = new ArrayList();
			foreach (OracleCategoryFilter filter in m_vCategoryFiltersDictionary.Values)
			{
				if (filter != null)
				{
					vFilters.Add(filter.ToSerializeableRepresentation());
				}
			}
			
			// When no filter is set, m_vFilters stays null and XmlSerializer omits the Filters
			// element. FromSerializeableRepresentation then sees null and leaves every category at
			// null.
			if (vFilters.Count != 0)
			{
				// Only persist if there is something to persist.
				vRet.m_vFilters = new OracleCategoryFilter.SerializeableRepresentation[vFilters.Count];
				vFilters.CopyTo(vRet.m_vFilters);
			}

			return vRet;
		}
		
		/// <summary>
		/// Deserialize from the specified serializeable representation.
		/// </summary>
		/// <param name="sr">Serializeable representation of this class.</param>
		public void FromSerializeableRepresentation(SerializeableRepresentation sr)
		{
			ConnectionString = sr.m_vConnectionString;
			// The cached m_vConnectionData is not reset here, so a ConnectionData already built
			// from the earlier properties stays in use after restore.
			m_vConnectionDataProperties = sr.m_vConnectionDataProperties;
			// Restore only overwrites the categories that appear in sr. Categories not listed keep
			// whatever filter this instance already had, so call this on a new instance to get an
			// exact restore.
			if (sr.m_vFilters != null)
			{
				// No filters = nulls.
				OracleCategoryFilter filter;
				foreach (OracleCategoryFilter.SerializeableRepresentation filterSr in sr.m_vFilters)
				{
					filter = new OracleCategoryFilter();
					filter.FromSerializeableRepresentation(filterSr);
					// A restored category that is not pre-seeded is added by the indexer. If two
					// filters share a category, the later one wins.
					m_vCategoryFiltersDictionary[filter.CategoryType] = filter;
				}
			}
		}
		#region ICloneable Members

		/// <summary>
		/// Implementation of ICloneable interface - the CreateDeepCopy method.
		/// </summary>
		/// <returns>Object.</returns>
		public object Clone()
		{
			// The cached m_vConnectionData is not copied, so the clone rebuilds it lazily from its
			// own cloned properties.
			OracleConnectionPersistentData data = new OracleConnectionPersistentData();

			// Clone all the instance variabnles and add to the clone.
			// NOTE: Attempt to conserve memory - use lazy-instanting and simply copy reference
			// for zero Length strings until an assignment is made.
			if (this.m_vConnectionString != null && this.m_vConnectionString.Length > 0)
			{
				// string.Clone returns the same instance; strings are immutable, so sharing the
				// reference is harmless.
				data.m_vConnectionString = (string)this.m_vConnectionString.Clone();
			}
			if (this.m_vConnectionDataProperties != null)
			{
				data.m_vConnectionDataProperties = (OracleConnectionDataProperties)this.m_vConnectionDataProperties.Clone();
			}
			OracleCategoryFilter filter = null;
			// Reading through the key set while writing to a different dictionary is allowed. Null
			// filters are skipped because the new instance already holds null for each pre-seeded
			// key.
			foreach (OracleFilterCategoryType categoryType in this.m_vCategoryFiltersDictionary.Keys)
			{
				filter = this.m_vCategoryFiltersDictionary[categoryType];
				if (filter != null)
				{
					data.m_vCategoryFiltersDictionary[categoryType] = (OracleCategoryFilter)filter.Clone();
				}
			}

			return data;
		}

		#endregion
	}


}
