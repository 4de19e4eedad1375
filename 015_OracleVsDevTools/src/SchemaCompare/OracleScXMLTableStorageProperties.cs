/*
 * Storage properties of an XML table. It uses the shared table storage descriptor list and reports
 * its own object type, XMLTableStorageProperties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Oracle.VsDevTools.SchemaCompare
{
    // Summary:
    //  XML table storage properties
    internal class OracleScXMLTableStorageProperties : OracleScTableStorageProperties
    {
        #region Object type

        public override OracleScObjectType ObjectType { get { return OracleScObjectType.XMLTableStorageProperties; } }
        /// <summary>
        /// Composite, whereas the relational table storage properties report simple.
        /// </summary>
        public override OracleScObjectStructuralType StructuralType { get { return OracleScObjectStructuralType.Composite; } }

        #endregion

        #region Property descriptor collections

        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

        /// <summary>
        /// Copies the table storage descriptors once into this class's own read-only collection.
        /// </summary>
        static OracleScXMLTableStorageProperties()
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
        /// The cast to the base class sends the object to the populator's table storage overload
        /// shared with the relational and overflow classes.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData((OracleScTableStorageProperties)this);
        }
    }
}
