/*
 * Holds the filter for one category of schema objects: a list of conditions joined by AND or OR, a
 * disabled flag, and the category's shared property metadata. Setting CategoryType picks that
 * metadata object and drops any existing conditions. FilterString joins the conditions' own text
 * each time it is read. ToSerializeableRepresentation and FromSerializeableRepresentation convert
 * to and from a flat XML-serializable form. On restore the category is applied before the
 * conditions are rebuilt, because each condition resolves its property against the metadata that
 * the category selects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;


namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Represents a filter for schema objects of a certain category
	/// </summary>
	internal class OracleCategoryFilter : ICloneable
	{

		#region Fields
		/// <summary>
		/// Starts as Undefined, so the default constructor's assignment of Undefined does not run
		/// the setter's body and no properties object is chosen.
		/// </summary>
		protected OracleFilterCategoryType m_vCategoryType = OracleFilterCategoryType.Undefined;

		/// <summary>
		/// Stays null until AddCondition, the FilterConditionsCollection getter, Clone or a restore
		/// creates it; every reader checks for null first.
		/// </summary>
		protected List<OracleCategoryFilterCondition> m_vFilterConditionsCollection;

		/// <summary>
		/// Stored, cloned and serialized only; FilterString does not consult it.
		/// </summary>
		protected bool m_vDisabled;

		/// <summary>
		/// All joins conditions with " AND "; every other value gives " OR ".
		/// </summary>
		protected OracleCategoryFilterConditionsMatchMode m_vCombineConditionsMode;

		/// <summary>
		/// Last text built by FilterString; it is rebuilt on every read, so changes to the
		/// conditions or the combine mode show up in it.
		/// </summary>
		protected String m_vFilterString;

		/// <summary>
		/// Never serialized; after a restore it is chosen again from the category by the
		/// CategoryType setter.
		/// </summary>
		[XmlIgnore]
		protected OracleCategoryFilterProperties m_vCategoryFilterProperties;
		#endregion


		#region Properties

        /// <summary>
		/// The category type of the schema objects for which this filter can be applied
		/// </summary>
		public OracleFilterCategoryType CategoryType
		{
			get { return m_vCategoryType; }
			set
			{
				// Runs only on a real change, so assigning the current category keeps both the
				// properties object and the existing conditions.
				if (m_vCategoryType != value)
				{
					m_vCategoryType = value;

					#region Create CategoryFilterProperties object depending on the category type

					if (m_vCategoryType == OracleFilterCategoryType.Connection)
					{
						// Each branch takes a static member of the named class, so every filter of
						// the same category refers to one shared properties object.
						m_vCategoryFilterProperties = OracleConnectionDataProperties.s_vConnectionFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.Assemblies)
					{
						m_vCategoryFilterProperties = OracleAssembliesFilterProperties.s_vAssembliesFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.Tables)
					{
						m_vCategoryFilterProperties = OracleTablesFilterProperties.s_vTablesFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.Views)
					{
						m_vCategoryFilterProperties = OracleViewsFilterProperties.s_vViewsFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.Procedures)
					{
						m_vCategoryFilterProperties = OracleProceduresFilterProperties.s_vProceduresFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.Functions)
					{
						m_vCategoryFilterProperties = OracleFunctionsFilterProperties.s_vFunctionsFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.Packages)
					{
						m_vCategoryFilterProperties = OraclePackagesFilterProperties.s_vPackagesFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.Synonyms)
					{
						m_vCategoryFilterProperties = OracleSynonymsFilterProperties.s_vSynonymsFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.Sequences)
					{
						m_vCategoryFilterProperties = OracleSequencesFilterProperties.s_vSequencesFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.UDTs)
					{
						m_vCategoryFilterProperties = OracleUDTsFilterProperties.s_vUDTsFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.JavaClasses)
					{
						m_vCategoryFilterProperties = OracleJavaClassesFilterProperties.s_vJavaClassesFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.XMLSchemas)
					{
						m_vCategoryFilterProperties = OracleXMLSchemasFilterProperties.s_vXMLSchemasFilterProperties;
					}
                                        else if (m_vCategoryType == OracleFilterCategoryType.Users)
                                        {
						m_vCategoryFilterProperties = OracleUsersFilterProperties.s_vUsersFilterProperties;
					}
                                        else if (m_vCategoryType == OracleFilterCategoryType.Roles)
                                        {
						m_vCategoryFilterProperties = OracleRolesFilterProperties.s_vRolesFilterProperties;
					}
                                        else if (m_vCategoryType == OracleFilterCategoryType.Queues)
                                        {
						m_vCategoryFilterProperties = OracleQueuesFilterProperties.s_vQueuesFilterProperties;
					}
                                        else if (m_vCategoryType == OracleFilterCategoryType.QueueTables)
                                        {
						m_vCategoryFilterProperties = OracleQueueTablesFilterProperties.s_vQueueTablesFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.ADDMTasks)
					{
						m_vCategoryFilterProperties = OracleADDMTasksFilterProperties.s_vADDMTasksFilterProperties;
					}
					else if (m_vCategoryType == OracleFilterCategoryType.AWRSnapshots)
					{
						m_vCategoryFilterProperties = OracleAWRSnapshotsFilterProperties.s_vAWRSnapshotsFilterProperties;
					}
                                        else if (m_vCategoryType == OracleFilterCategoryType.PluggableDBs)
					{
						m_vCategoryFilterProperties = OraclePluggableDBsFilterProperties.s_vPluggableDBsFilterProperties;
					}
                                        // Conditions are dropped whenever the category changes.
                                        // For Undefined, or any category not listed above, the
                                        // previous properties object stays in place.
                                        if (m_vFilterConditionsCollection != null)
                                        {
                                            m_vFilterConditionsCollection.Clear();
                                        }
					#endregion
				}
			}
		}
		
        /// <summary>
		/// A list of filter conditions for this category filter
		/// </summary>
		public List<OracleCategoryFilterCondition> FilterConditionsCollection
		{
			get
			{
				// Creates the list on first read, so callers always get a live list they can add
				// to directly.
				if (m_vFilterConditionsCollection == null)
				{
					m_vFilterConditionsCollection = new List<OracleCategoryFilterCondition>();
				}
				return m_vFilterConditionsCollection;
			}
		}

		/// <summary>
		/// Indicates whether use of the configured filter is disabled or not.
		/// </summary>
		public bool Disabled
		{
			get { return m_vDisabled; }
			set { m_vDisabled = value; }
		}

		/// <summary>
		/// Represents the way the filter conditions are combined
		/// </summary>
		public OracleCategoryFilterConditionsMatchMode CombineConditionsMode
		{
			get { return m_vCombineConditionsMode; }
			set { m_vCombineConditionsMode = value; }
		}

		/// <summary>
		/// Returns the computed filter string for this category filter
		/// </summary>
		public String FilterString
		{
			get
			{
				// Rebuilt on every call so the text matches the current conditions and combine mode.
				m_vFilterString = null;
				if (m_vFilterString == null)
				{
					int filterConditionsPresentCounter = 0;
					// For example, conditions with texts "A" and "B" give "A AND B" under All, and
					// "A OR B" otherwise.
					String filterOperator = (m_vCombineConditionsMode == OracleCategoryFilterConditionsMatchMode.All ? " AND " : " OR ");
					StringBuilder filterStringBuilder = new StringBuilder(128);
					if (m_vFilterConditionsCollection != null)
					{
						foreach (OracleCategoryFilterCondition condition in m_vFilterConditionsCollection)
						{
							// Skips the operator only before the first condition; the counter
							// stays at 1 after it, so each later condition is preceded by the
							// operator.
							if (filterConditionsPresentCounter != 0)
							{
								filterStringBuilder.Append(filterOperator);
							}
							else
							{
								filterConditionsPresentCounter++;
							}
							filterStringBuilder.Append(condition.ConditionString);
							// Updated after each appended condition, so it holds the joined text
							// once the loop ends.
							m_vFilterString = filterStringBuilder.ToString();
						}
					}
				}
				if (m_vFilterString != null)
				{
					return m_vFilterString;
				}
				// Reached when there is no list or the list is empty.
				return String.Empty;
			}
		}

		/// <summary>
		/// Category Filter Properties class that contains Filtering Properties of the category
		/// </summary>
		[XmlIgnore]
		public OracleCategoryFilterProperties CategoryFilterProperties
		{
			get { return m_vCategoryFilterProperties; }
		}

		/// <summary>
		/// Returns the PropertiyDescriptorCollection of the filter properties
		/// </summary>
		[XmlIgnore]
		public PropertyDescriptorCollection CategoryFilterPropertyDescriptors
		{
			// Reads through the shared properties object chosen by the CategoryType setter; that
			// object is null until a listed category has been set.
			get { return m_vCategoryFilterProperties.CategoryFilterPropertyDescriptors; }
		}
		#endregion
		#region Constructors

		public OracleCategoryFilter() : this(OracleFilterCategoryType.Undefined)
		{
		}

		public OracleCategoryFilter(OracleFilterCategoryType categoryType)
		{
			// Goes through the setter so the properties object is chosen for any listed category.
			this.CategoryType = categoryType;
		}

		#endregion // Constructors


		#region Methods

		/// <summary>
		/// Adds the new filter condition to the category filter
		/// </summary>
		public bool AddCondition(OracleCategoryFilterCondition condition)
		{
			if (m_vFilterConditionsCollection == null)
			{
				// Created here as well as in the getter, so adding works on a filter that has
				// never been read.
				m_vFilterConditionsCollection = new List<OracleCategoryFilterCondition>(1);
			}
			m_vFilterConditionsCollection.Add(condition);
			return true;
		}

		/// <summary>
		/// Removes the condition from the filter
		/// </summary>
		public bool RemoveCondition(int index)
		{
			// Returns false without throwing when there is no list or the index is outside 0 to
			// Count-1.
			if (m_vFilterConditionsCollection == null || index < 0 || index >= m_vFilterConditionsCollection.Count)
			{
				return false;
			}
			m_vFilterConditionsCollection.RemoveAt(index);
			return true;
		}

        /// <summary>
        /// Converts the current OracleCategoryFilter object to a serializeable OracleCategoryFilter.SerializeableRepresentation object
        /// </summary>
        /// <returns></returns>
        public OracleCategoryFilter.SerializeableRepresentation ToSerializeableRepresentation()
        {
            OracleCategoryFilter.SerializeableRepresentation serializeableRepresentation = new OracleCategoryFilter.SerializeableRepresentation();

            serializeableRepresentation.m_vCategoryType                    = m_vCategoryType;
            serializeableRepresentation.m_vCombineConditionsMode        = m_vCombineConditionsMode;
            serializeableRepresentation.m_vDisabled                        = m_vDisabled;

            Int32 filterConditionsCount = (m_vFilterConditionsCollection == null ? 0 : m_vFilterConditionsCollection.Count);
            // With no conditions m_vConditions stays null, so no Condition elements are written.
            if (filterConditionsCount > 0)
            {
                serializeableRepresentation.m_vConditions    = new OracleCategoryFilterCondition.SerializeableRepresentation[filterConditionsCount];
                Int32 counter                                = 0;

                if (m_vFilterConditionsCollection != null)
                {
                    foreach (Object o in m_vFilterConditionsCollection)
                    {
                        serializeableRepresentation.m_vConditions[counter] = ((OracleCategoryFilterCondition)o).ToSerializeableRepresentation();
                        counter++;
                    }
                }
            }
            return serializeableRepresentation;
        }


        /// <summary>
        /// Applies the passed in serializeableRepresentation to the currenty OracleCategoryFilter object instance.
        /// The OracleCategoryFilterProperties for this category should be assigned first before invoking this method
        /// </summary>
        /// <param name="sr"></param>
        public void FromSerializeableRepresentation(OracleCategoryFilter.SerializeableRepresentation sr)
        {
            m_vDisabled                       = sr.m_vDisabled;
            m_vCombineConditionsMode       = sr.m_vCombineConditionsMode;
            // Must come after nothing that relies on the properties object and before the
            // condition loop: the setter chooses m_vCategoryFilterProperties, which each restored
            // condition uses to find its property by name. If the category is unchanged, the
            // existing conditions are kept and the restored ones are added after them.
            CategoryType                   = sr.m_vCategoryType;

            if (sr.m_vConditions != null)
            {
                foreach (OracleCategoryFilterCondition.SerializeableRepresentation preSR in sr.m_vConditions)
                {
                    OracleCategoryFilterCondition condition = new OracleCategoryFilterCondition();
                    condition.FromSerializeableRepresentation(preSR, m_vCategoryFilterProperties);
                    this.AddCondition(condition);
                }
            }
        }
		#endregion

        #region ICloneable Members

        public object Clone()
        {
            // The constructor runs the CategoryType setter, so the copy refers to the same shared
            // properties object.
            OracleCategoryFilter newFilter    = new OracleCategoryFilter(m_vCategoryType);
            newFilter.m_vDisabled             = m_vDisabled;
            newFilter.m_vCombineConditionsMode = m_vCombineConditionsMode;

            if (m_vFilterConditionsCollection != null)
            {
                newFilter.m_vFilterConditionsCollection = new List<OracleCategoryFilterCondition>(m_vFilterConditionsCollection.Count);
                foreach (OracleCategoryFilterCondition condition in m_vFilterConditionsCollection)
                {
                    // Each condition is cloned through ICloneable, so the copy's conditions are
                    // separate objects from the source's.
                    newFilter.m_vFilterConditionsCollection.Add((OracleCategoryFilterCondition)((ICloneable)condition).Clone());
                }
            }
            return newFilter;
        }

        #endregion

        /// <summary>
		/// Serializeable representation of the current OracleCategoryFilter object
		/// </summary>
		[Serializable]
        [XmlType(TypeName = "OracleCategoryFilter")]
        public class SerializeableRepresentation
		{
			/// <summary>
			/// Applied to an array, this writes one Condition element per entry with no wrapping
			/// element.
			/// </summary>
			[XmlElement(ElementName = "Condition")]
			public OracleCategoryFilterCondition.SerializeableRepresentation[] m_vConditions;

			[XmlElement(ElementName = "CombineMode")]
			public OracleCategoryFilterConditionsMatchMode m_vCombineConditionsMode;

			[XmlElement(ElementName = "Disabled")]
			public Boolean m_vDisabled;

			/// <summary>
			/// Written as the Category attribute of the OracleCategoryFilter element; when it is
			/// missing the value stays Undefined.
			/// </summary>
			[XmlAttribute(AttributeName = "Category")]
			public OracleFilterCategoryType m_vCategoryType = OracleFilterCategoryType.Undefined;
		}
	}
}
