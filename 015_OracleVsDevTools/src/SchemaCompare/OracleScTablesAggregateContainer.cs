/*
 * Groups a schema's relational and XML table collections under one Tables aggregate. Each instance
 * owns the two collections and sets itself as their parent. A static constructor builds one
 * shared, read-only set of property descriptors, which every instance hands out through
 * GetPropertyDescriptorsEnumerator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScTablesAggregateContainer : OracleScAggregateContainer
    {
        public override OracleScAggregateType AggregateType
        {
            get
            {
                return OracleScAggregateType.Tables;
            }
        }

        public OracleScRelationalTableCollection RelationalTables
        {
            get
            {
                return m_vRelationalTables;
            }
        }

        public OracleScXMLTableCollection XMLTables
        {
            get
            {
                return m_vXMLTables;
            }
        }

        public OracleScTablesAggregateContainer()
        {
            // Parent links let each collection reach this container; they are set once here, since
            // the collections are created with the instance.
            m_vRelationalTables.Parent = this;
            m_vXMLTables.Parent = this;
        }

        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        /// <summary>
        /// Runs once for the type, so all instances share the descriptors built here.
        /// </summary>
        static OracleScTablesAggregateContainer()
        {

            s_vPropertyDescriptorCollections = new OracleScAggregateContainer.OracleScPropertyDescriptorCollections();

            OracleScPropertyDescriptorCategory category = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.TablesAggregateContainerBasic);
            category.StateFlags = 4U;


            List<IOracleScObjectGenericPropertyDescriptor> lstProperties = new List<IOracleScObjectGenericPropertyDescriptor>();
            // The getter casts its argument to OracleScSchema and goes through its Tables
            // property, so the descriptor must be evaluated against the schema rather than this
            // container. Passing any other object makes the as cast yield null, and the property
            // access then throws NullReferenceException.
            IOracleScObjectGenericPropertyDescriptor iscobjectgenericpropertydescriptor = new OracleScCollectionPropertyDescriptor("Relational", OracleScPropertyDescriptorKind.TablesAggregateContainerRelational, OracleScObjectType.RelationalTable,
                new GetTypedPropertyValueDelegate<IOracleScObjectsCollection>((IOracleScObject x) => (x as OracleScSchema).Tables.RelationalTables), 5U, 0U, 5000);
            iscobjectgenericpropertydescriptor.Category=(category);
            lstProperties.Add(iscobjectgenericpropertydescriptor);

            iscobjectgenericpropertydescriptor = new OracleScCollectionPropertyDescriptor("XML", OracleScPropertyDescriptorKind.TablesAggregateContainerXML, OracleScObjectType.XMLTable,
                new GetTypedPropertyValueDelegate<IOracleScObjectsCollection>((IOracleScObject x) => (x as OracleScSchema).Tables.XMLTables), 5U, 0U, 4900);
            iscobjectgenericpropertydescriptor.Category=(category);
            lstProperties.Add(iscobjectgenericpropertydescriptor);

            // The final order comes from the shared priority comparer, not from the order in which
            // the two descriptors were added.
            lstProperties.Sort(OracleScPropertyDescriptorPriorityComparer.s_vInstance);

            // Wrapped read-only so callers cannot change the shared list through this collection.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(lstProperties);
        }

        protected OracleScRelationalTableCollection m_vRelationalTables = new OracleScRelationalTableCollection();
        protected OracleScXMLTableCollection m_vXMLTables = new OracleScXMLTableCollection();
        

        static OracleScAggregateContainer.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;


    }
}
