using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Collections;


namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// This class represents a group of OracleCategoryFilter objects identified by a particular schema
    /// </summary>
    internal class OracleSchemaCategoryFilters
    {
        #region Fields
        // Contains OracleCategory filters belonging to a particular schema
        protected Dictionary<OracleFilterCategoryType, OracleCategoryFilter>    m_vCategoryFiltersDictionary    = new Dictionary<OracleFilterCategoryType, OracleCategoryFilter>(17);

        // Keep track of the schema for which this OracleSchemaCategoryFilter belongs to
        protected String                                                        m_vSchemaName                   = String.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Represents a schema for which the filters have been set
        /// </summary>
        public String SchemaName
        {
            get { return m_vSchemaName; }
            set { m_vSchemaName = value; }
        }

        /// <summary>
        /// Returns a dictionary of OracleCategoryFilter objects for the schema
        /// </summary>
        public Dictionary<OracleFilterCategoryType, OracleCategoryFilter> CategoryFiltersDictionary
        {
            get { return m_vCategoryFiltersDictionary; }
        }
        #endregion

        #region Constructors
        public OracleSchemaCategoryFilters()
        {
            // Initialize the filtersDictionary with all category filter types but with null filter values
            m_vCategoryFiltersDictionary.Add(OracleFilterCategoryType.Tables, null);
            // Every schema gets one slot per category, each starting null, meaning no filter set.
            // Connection and PluggableDBs get no slot here, but FromSerializeableRepresentation
            // may still add them.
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
        #endregion // Constructors

        #region Converters

        /// <summary>
        /// Converts the current OracleSchemaCategoryFilters object to a serializeable OracleSchemaCategoryFilter.SerializeableRepresentation object
        /// </summary>
        /// <returns></returns>
        public OracleSchemaCategoryFilters.SerializeableRepresentation ToSerializeableRepresentation()
        {
            OracleSchemaCategoryFilters.SerializeableRepresentation serializeableRepresentation = new OracleSchemaCategoryFilters.SerializeableRepresentation();

            // The schema name is copied as is; an empty name is written as an empty attribute.
            serializeableRepresentation.m_vSchemaName = m_vSchemaName;

            // In serialized form we don't capture null OracleCategoryFilter objects
            // and also we collect them all together in an array
            ArrayList filterArrayList = new ArrayList();
            // Filters come out in dictionary order, so their order in the XML is not guaranteed.
            foreach (OracleCategoryFilter filter in m_vCategoryFiltersDictionary.Values)
            {
                if (filter != null)
                {
                    filterArrayList.Add(filter.ToSerializeableRepresentation());
                }
            }
            // With no filters set the array stays null and no Filter elements are written.
            if (filterArrayList.Count > 0)
            {
                serializeableRepresentation.m_vFilters = new OracleCategoryFilter.SerializeableRepresentation[filterArrayList.Count];
                filterArrayList.CopyTo(serializeableRepresentation.m_vFilters);
            }
            return serializeableRepresentation;
        }


        /// <summary>
        /// Applies the passed in serializeableRepresentation to the currenty OracleSchemaCategoryFilters object instance.
        /// </summary>
        /// <param name="sr"></param>
        public void FromSerializeableRepresentation(OracleSchemaCategoryFilters.SerializeableRepresentation sr)
        {
            // Existing filters are not cleared first; categories missing from the XML keep their
            // current values.
            m_vSchemaName                   = sr.m_vSchemaName;

            if (sr.m_vFilters != null)
            {
                foreach (OracleCategoryFilter.SerializeableRepresentation preSR in sr.m_vFilters)
                {
                    // A fresh filter is used so its CategoryType comes only from the serialized
                    // data.
                    OracleCategoryFilter newFilter  = new OracleCategoryFilter();
                    newFilter.FromSerializeableRepresentation(preSR);
					// Indexer assignment: a category that repeats in the XML replaces the earlier
					// filter instead of throwing.
					m_vCategoryFiltersDictionary[newFilter.CategoryType] = newFilter;
                }
            }
        }
        #endregion

        /// <summary>
        /// Serializeable representation of the current OracleSchemaCategoryFilters object
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "OracleSchemaCategoryFilters")]
        public class SerializeableRepresentation
        {
            // In serialized form we are only interested with non-null filters
            [XmlElement(ElementName = "Filter")]
            public OracleCategoryFilter.SerializeableRepresentation[]    m_vFilters;

            // Keep track of the schema for which this OracleSchemaCategoryFilter belongs to
            [XmlAttribute(AttributeName = "Schema")]
            public String                                                m_vSchemaName = String.Empty;
        }
    }
}
