/*
 * Builds name-keyed lookups of the comparable property descriptors, and of the categories they
 * belong to, for one object type or one aggregate type. The public factories create a sample
 * instance and ask it for the descriptors flagged Comparable. They pass that enumerator to the
 * shared builder, which fills both dictionaries in enumeration order.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScObjectEntityStructure
    {
        #region Fields
        /// <summary>
        /// Maps category name to category, with one entry for each distinct category name found
        /// among the properties.
        /// </summary>
        protected Dictionary<string, IOracleScPropertyDescriptorCategory> m_vCategories;
        protected Dictionary<string, IOracleScPropertyDescriptor> m_vProperties;
        #endregion

        #region Properties
        public Dictionary<string, IOracleScPropertyDescriptorCategory> Categories
        {
            get { return m_vCategories; }
        }

        public Dictionary<string, IOracleScPropertyDescriptor> Properties
        {
            get { return m_vProperties; }
        }
        #endregion

        #region Construction & Initialization
        protected OracleScObjectEntityStructure()
        {
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two descriptors share a Name, so descriptor
        /// names must be unique within a type. Categories are deduplicated by name, and the first
        /// category seen under a name is kept; for example, descriptors in Basic, Basic and Status
        /// give two categories. The enumerator is consumed and not reset.
        /// </summary>
        protected static OracleScObjectEntityStructure BuildStructureFromPropertyDescriptorEnumerator(IEnumerator<IOracleScObjectGenericPropertyDescriptor> en)
        {
            OracleScObjectEntityStructure objStructure = new OracleScObjectEntityStructure();
            IOracleScPropertyDescriptor pd;
            IOracleScPropertyDescriptorCategory pdCategory;
            Dictionary<string, IOracleScPropertyDescriptor> entityProperties = new Dictionary<string, IOracleScPropertyDescriptor>();
            Dictionary<string, IOracleScPropertyDescriptorCategory> entityCategories = new Dictionary<string, IOracleScPropertyDescriptorCategory>();
            objStructure.m_vProperties = entityProperties;
            objStructure.m_vCategories = entityCategories ;

            while (en.MoveNext())
            {
                pd = en.Current;
                entityProperties.Add(pd.Name, pd);

                pdCategory = pd.Category;
                if (!entityCategories.ContainsKey(pdCategory.Name))
                {
                    entityCategories.Add(pdCategory.Name, pdCategory);
                }
            }

            return objStructure;
        }

        public static OracleScObjectEntityStructure BuildStructureForType(OracleScObjectType type)
        {
            // The built object serves only as a source of descriptors and is dropped once the
            // enumerator has been taken.
            OracleScObject obj = OracleScObjectBuilder.BuildObject(type);
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> en = obj.GetPropertyDescriptorsEnumerator(
                OracleScPropertyDescriptorType.None, OracleScPropertyDescriptorFlags.Comparable);
            return BuildStructureFromPropertyDescriptorEnumerator(en);
        }

        public static OracleScObjectEntityStructure BuildStructureForAggregate(OracleScAggregateType aggregateType)
        {
            OracleScAggregateContainer agg = OracleScAggregateContainerBuilder.BuildAggregateContainer(aggregateType);
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> en = agg.GetPropertyDescriptorsEnumerator(
                OracleScPropertyDescriptorType.None, OracleScPropertyDescriptorFlags.Comparable);
            return BuildStructureFromPropertyDescriptorEnumerator(en);
        }
        #endregion
    }
}
