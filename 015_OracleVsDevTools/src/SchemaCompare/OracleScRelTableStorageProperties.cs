/*
 * Storage properties of a relational table. It uses the shared table storage descriptor list and
 * is the only class in this group that reports a simple structural type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    // Summary:
    //  Relational table storage properties
    internal class OracleScRelTableStorageProperties : OracleScTableStorageProperties
    {
        #region Object type

        public override OracleScObjectType ObjectType { get { return OracleScObjectType.RelTableStorageProperties; } }
        /// <summary>
        /// Simple, whereas the XML table and the IOT overflow storage classes report composite.
        /// </summary>
        public override OracleScObjectStructuralType StructuralType { get { return OracleScObjectStructuralType.Simple; } }

        #endregion

        #region Property descriptor collections

        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

        /// <summary>
        /// Copies the table storage descriptors once into this class's own read-only collection.
        /// </summary>
        static OracleScRelTableStorageProperties()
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
        /// shared with the overflow and XML classes.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData((OracleScTableStorageProperties)this);
        }
    }
}
