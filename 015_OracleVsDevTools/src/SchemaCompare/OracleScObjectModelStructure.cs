using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// A class to represent the current object model structure.
    /// It contains the information about the objects and their properties as well as constraints between them.
    /// </summary>
    internal class OracleScObjectModelStructure
    {
        /// <summary>
        /// Protected instance field.
        /// Dictionary to contain the structure of classes contents for the object model.
        /// </summary>
        protected Dictionary<OracleScObjectType, OracleScObjectEntityStructure> m_vObjectsStructure;
        /// <summary>
        /// Protected instance field.
        /// Dictionary to contain the structure of classes contents for the object model aggregates.
        /// </summary>
        protected Dictionary<OracleScAggregateType, OracleScObjectEntityStructure> m_vAggregateContainersStructure;

        /// <summary>
        /// Instance property.
        /// Dictionary which description object model main objects structure.
        /// </summary>
        public Dictionary<OracleScObjectType, OracleScObjectEntityStructure> ObjectsStructure
        {
            get { return m_vObjectsStructure; }
        }

        /// <summary>
        /// Instance property.
        /// Dictionary which description object model aggregate containers structure.
        /// </summary>
        public Dictionary<OracleScAggregateType, OracleScObjectEntityStructure> AggregateContainersStructure
        {
            get { return m_vAggregateContainersStructure; }
        }

        /// <summary>
        /// Class field.
        /// Instance of this class.
        /// </summary>
        public readonly static OracleScObjectModelStructure s_vInstance;

        /// <summary>
        /// Class constructor.
        /// </summary>
        static OracleScObjectModelStructure()
        {
            // The single shared instance is created on first use of the class.
            s_vInstance = new OracleScObjectModelStructure();
        }

        /// <summary>
        /// Protected instance constructor.
        /// Populating the model structure dictionaries obtaining the information from object.
        /// </summary>
        protected OracleScObjectModelStructure()
        {
            m_vObjectsStructure = new Dictionary<OracleScObjectType, OracleScObjectEntityStructure>();
            OracleScObject sampleObject = null;
            foreach (OracleScObjectType objectType in System.Enum.GetValues(typeof(OracleScObjectType)))
            {
                // A sample object is built only to check whether the type is supported. Types for
                // which the builder returns null are left out of the dictionary.
                sampleObject = OracleScObjectBuilder.BuildObject(objectType);
                if (sampleObject != null)
                {
                    m_vObjectsStructure.Add(objectType, 
                        OracleScObjectEntityStructure.BuildStructureForType(objectType));
                }
            }
            m_vAggregateContainersStructure = new Dictionary<OracleScAggregateType, OracleScObjectEntityStructure>();
            {
                OracleScAggregateContainer sampleContainer = null;
                foreach (OracleScAggregateType aggregateType in System.Enum.GetValues(typeof(OracleScAggregateType)))
                {
                    // Aggregate types follow the same rule: any type without a container is left
                    // out, so lookups for it will fail.
                    sampleContainer = OracleScAggregateContainerBuilder.BuildAggregateContainer(aggregateType);
                    if (sampleContainer != null)
                    {
                        m_vAggregateContainersStructure.Add(aggregateType,
                            OracleScObjectEntityStructure.BuildStructureForAggregate(aggregateType));
                    }
                }
            }
        }
    }
}
