/*
 * Index storage properties of a relational index-organized table. The class reuses the shared
 * index descriptor list unchanged and differs from its XML counterpart only in the object type it
 * reports.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScRelIOTIndexStrgProp : OracleScIdxStorageProperties
    {
        #region object type

        public override OracleScObjectType ObjectType { get { return OracleScObjectType.RelTableIOTStorageProperties; } }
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
        static OracleScRelIOTIndexStrgProp()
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
        /// the same overload the XML IOT index class reaches.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData((OracleScIdxStorageProperties)this);
        }
    }
}
