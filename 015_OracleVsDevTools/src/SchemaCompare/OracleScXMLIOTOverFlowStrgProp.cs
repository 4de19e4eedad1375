/*
 * Storage properties of an XML index-organized table's overflow segment. The class is built on the
 * table storage properties and exposes exactly their descriptor list,
 * TableStoargePropertyDescriptors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Oracle.VsDevTools.SchemaCompare
{
    // Summary:
    //  XML table IOT overflow storage properties
    internal class OracleScXMLIOTOverFlowStrgProp : OracleScTableStorageProperties
    {
        #region Object type

        public override OracleScObjectType ObjectType { get { return OracleScObjectType.XMLTableIOTOvfStorageProperties; } }
        /// <summary>
        /// Reported as composite, like the relational overflow class and unlike the plain
        /// relational table storage.
        /// </summary>
        public override OracleScObjectStructuralType StructuralType { get { return OracleScObjectStructuralType.Composite; } }

        #endregion

        #region Property descriptor collections

        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

        /// <summary>
        /// Copies the table storage descriptors once into this class's own read-only collection.
        /// </summary>
        static OracleScXMLIOTOverFlowStrgProp()
        {
            List<IOracleScObjectGenericPropertyDescriptor> lst = new List<IOracleScObjectGenericPropertyDescriptor>();
            lst.AddRange(TableStoargePropertyDescriptors);
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(lst);
        }

        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return (s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags));
        }
        #endregion

        /// <summary>
        /// The cast to the base class sends the object to the same populator overload that the
        /// other table storage classes use.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData((OracleScTableStorageProperties)this);
        }
    }
}
