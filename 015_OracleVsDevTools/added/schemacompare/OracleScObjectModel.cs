// The root of a schema compare object model, which ModelsProcessor and OracleScObjectBuilder
// create. It holds the schemas, users and roles that population fills and the comparer walks,
// after the pattern of OracleScSchema.
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// A composite object with no data of its own. It owns three collections created with each
    /// instance and describes them through one static descriptor set shared by all models.
    /// </summary>
    internal class OracleScObjectModel : OracleScObject
    {
        public override OracleScObjectType ObjectType
        {
            get { return OracleScObjectType.Model; }
        }

        public override OracleScObjectStructuralType StructuralType
        {
            get { return OracleScObjectStructuralType.Composite; }
        }

        // The model has no data of its own; its collections are filled by their own populators.
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
        }

        /// <summary>
        /// These properties are read-only: each collection is created once per model and is not
        /// replaced by this class.
        /// </summary>
        public OracleScSchemaCollection Schemas
        {
            get { return m_vSchemas; }
        }

        public OracleScUserCollection Users
        {
            get { return m_vUsers; }
        }

        public OracleScRoleCollection Roles
        {
            get { return m_vRoles; }
        }

        /// <summary>
        /// The descriptors do not depend on the instance; type and flags go straight to the static
        /// collections built in the static constructor.
        /// </summary>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        /// <summary>
        /// Runs once per type, before the first use, and builds three collection descriptors, all
        /// in the Basic Collections category. Each descriptor has a getter that casts the object to
        /// a model and returns one of its collections.
        /// </summary>
        static OracleScObjectModel()
        {
            s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();
            OracleScPropertyDescriptorCategory vBasicCollectionsCategory =
                new OracleScPropertyDescriptorCategory("Basic Collections", OracleScPropertyDescriptorCategoryKind.ObjectModelBasicCollections);
            vBasicCollectionsCategory.StateFlags = 4u;

            List<IOracleScObjectGenericPropertyDescriptor> vPropertyDescriptorsList = new List<IOracleScObjectGenericPropertyDescriptor>();
            IOracleScObjectGenericPropertyDescriptor vCurrentDescriptor;

            vCurrentDescriptor = new OracleScCollectionPropertyDescriptor(
                "Schemas", OracleScPropertyDescriptorKind.ObjectModelSchemas,
                OracleScObjectType.Schema,
                delegate(IOracleScObject x)
                {
                    // The getter uses an as cast, so it must only be given an OracleScObjectModel;
                    // any other object yields null and fails on the property read.
                    return (x as OracleScObjectModel).Schemas;
                },
                5u,
                0,
                3000);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);

            vCurrentDescriptor = new OracleScCollectionPropertyDescriptor(
                "Users", OracleScPropertyDescriptorKind.ObjectModelUsers,
                OracleScObjectType.User,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScObjectModel).Users;
                },
                5u,
                0,
                2000);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);

            vCurrentDescriptor = new OracleScCollectionPropertyDescriptor(
                "Roles", OracleScPropertyDescriptorKind.ObjectModelRoles,
                OracleScObjectType.Role,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScObjectModel).Roles;
                },
                5u,
                0,
                1000);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);

            // The list is sorted with the priority comparer before it is frozen, so the order the
            // descriptors are added above does not decide their final order.
            vPropertyDescriptorsList.Sort(OracleScPropertyDescriptorPriorityComparer.s_vInstance);
            // Wrapped read-only, so the list shared by every model cannot be changed after the
            // static constructor.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
              new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vPropertyDescriptorsList);
        }

        /// <summary>
        /// Field initializers have already run when this body executes, so the three collections
        /// exist and only need this model as their Parent.
        /// </summary>
        public OracleScObjectModel()
        {
            this.m_vSchemas.Parent = this;
            this.m_vUsers.Parent = this;
            this.m_vRoles.Parent = this;
        }

        /// <summary>
        /// Created by field initializers for every model instance, before the constructor body sets
        /// their parent.
        /// </summary>
        protected OracleScSchemaCollection m_vSchemas = new OracleScSchemaCollection();
        protected OracleScUserCollection m_vUsers = new OracleScUserCollection();
        protected OracleScRoleCollection m_vRoles = new OracleScRoleCollection();

        /// <summary>
        /// Shared by every model and assigned once, in the static constructor.
        /// </summary>
        static private OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
    }
}
