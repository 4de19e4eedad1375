/*
 * Index storage properties of an XML index-organized table. The class reuses the shared index
 * descriptor list unchanged and differs from its relational counterpart only in the object type it
 * reports.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScXMLIOTIndexStrgProp : OracleScIdxStorageProperties
    {
        #region object type

        public override OracleScObjectType ObjectType { get { return OracleScObjectType.XMLTableIOTStorageProperties; } }
        public override OracleScObjectStructuralType StructuralType { get { return OracleScObjectStructuralType.Composite; } }
        #endregion

        #region Property descriptor collections

        /// <summary>
        /// Created by its initializer before the static constructor runs, so it can be filled
        /// there.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();


        /// <summary>
        /// Copies the shared index descriptors into this class's read-only collection once, when
        /// the type is first used.
        /// </summary>
        static OracleScXMLIOTIndexStrgProp()
        {
            List<IOracleScObjectGenericPropertyDescriptor> lst = new List<IOracleScObjectGenericPropertyDescriptor>();
            lst.AddRange(IdxPropertyDescriptors);
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(lst);
        }

        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return (s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags));
        }
        #endregion

        /// <summary>
        /// The cast to the base class makes the populator's base-class overload handle the object,
        /// the same overload the relational IOT index class reaches.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData((OracleScIdxStorageProperties)this);
        }
    }
}
