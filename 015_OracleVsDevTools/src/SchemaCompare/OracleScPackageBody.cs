namespace Oracle.VsDevTools.SchemaCompare
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    /// <summary>
    /// Schema Compare package body.
    /// </summary>
    internal class OracleScPackageBody : OracleScObject
    {
        /// <summary>
        /// Package bodies fields.
        /// </summary>
        protected OracleScCodeObjectSourceField      m_vSource = new OracleScCodeObjectSourceField();
        protected OracleScPlSqlSettingsField         m_vPlSqlSettings = new OracleScPlSqlSettingsField();

        /// <summary>
        /// Package body owner.
        /// </summary>
        protected string                             m_vOwner;

        /// <summary>
        /// Package body property descriptor collections.
        /// </summary>
        private static OracleScPropertyDescriptorCollections
                                                     s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();

        /// <summary>
        /// Object type.
        /// </summary>
        public override OracleScObjectType  ObjectType
        {
            get
            {
                return(OracleScObjectType.PackageBody);
            }
        }

        /// <summary>
        /// Structural type.
        /// </summary>
        public override OracleScObjectStructuralType StructuralType
        {
            get
            {
                // A package body is reported as composite, unlike the argument class, which does
                // not override this member.
                return(OracleScObjectStructuralType.Composite);
            }
        }

        /// <summary>
        /// Source.
        /// </summary>
        public OracleScCodeObjectSourceField
                    Source
        {
            get
            {
                return(this.m_vSource);
            }

            set
            {
                this.m_vSource = value;
            }
        }

        /// <summary>
        /// PL/SQL settings.
        /// </summary>
        public OracleScPlSqlSettingsField
                    PlSqlSettings
        {
            get
            {
                return(this.m_vPlSqlSettings);
            }

            set
            {
                this.m_vPlSqlSettings = value;
            }
        }

        /// <summary>
        /// Owner.
        /// </summary>
        public string                            Owner
        {
            get
            {
                return(this.m_vOwner);
            }

            set
            {
                this.m_vOwner = value;
            }
        }

        /// <summary>
        /// Create the class and register its property descriptor collections.  Property descriptor collections
        /// are registered in class constructor to ensure that plugins can register property descriptors as part
        /// of their own type initialization.
        /// </summary>
        static OracleScPackageBody()
        {
            OracleScPropertyDescriptorCategory      vCategory;

            List<IOracleScObjectGenericPropertyDescriptor>
                                                    vLocalPropertyDescriptorsAll;

            IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

            vLocalPropertyDescriptorsAll = new List<IOracleScObjectGenericPropertyDescriptor>();

            vCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.PackageBodyBasic);
            vCategory.StateFlags = 4u;
            
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner", OracleScPropertyDescriptorKind.PackageBodyOwner, (x => ((OracleScPackageBody)x).Owner), (x, s) => { ((OracleScPackageBody)x).Owner = s; }, String.Empty, 0u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
            vPropertyDescriptor.Category = vCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);
            
            // Name carries flags 27u, unlike Owner's 0u, which marks it out from the owner
            // property for filtering by flags.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name", OracleScPropertyDescriptorKind.PackageBodyName, (x => ((OracleScPackageBody)x).Name), (x, s) => { ((OracleScPackageBody)x).Name = s; }, String.Empty, 27u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
            vPropertyDescriptor.Category = vCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);
            
            // Source and settings are field descriptors, so their accessors read and write the
            // Data inside the field objects. They take order values 7000 and 6900, well below
            // Owner and Name, which places them after the scalar properties.
            vPropertyDescriptor = new OracleScFieldPropertyDescriptor("Source", OracleScPropertyDescriptorKind.PackageBodySource, OracleScObjectType.CodeObjectSource, (x => ((OracleScPackageBody)x).Source.Data), (x, f) => { ((OracleScPackageBody)x).Source.Data = f; }, 5u, 0u, 7000);
            vPropertyDescriptor.Category = vCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);
            
            vPropertyDescriptor = new OracleScFieldPropertyDescriptor("PL/SQL Settings", OracleScPropertyDescriptorKind.PackageBodyPLSQLSettings, OracleScObjectType.CodeObjectPlSqlSettings, (x => ((OracleScPackageBody)x).PlSqlSettings.Data), (x, f) => { ((OracleScPackageBody)x).PlSqlSettings.Data = f; }, 5u, 0u, 6900);
            vPropertyDescriptor.Category = vCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // The collection is published only after all four descriptors have been added. It is
            // read-only, so callers cannot change the set of properties.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vLocalPropertyDescriptorsAll);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleScPackageBody()
        {
            // Only the settings field is told its parent here. Source has no parent link assigned
            // in this class. Assigning a new PlSqlSettings instance through the property does not
            // set its parent either.
            this.m_vPlSqlSettings.Parent = this;
        }

        /// <summary>
        /// Populate the object; some fields maybe be deferred until accessed.
        /// </summary>
        /// <param name="populator">
        /// Object populator.
        /// </param>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData(this);
        }

        /// <summary>
        /// Return an iterator (an enumerator) that iterates over all property descriptors from the current
        /// position forward, from beginning to end.
        /// The Current property of the resulting enumerator is of type IOracleScObjectGenericPropertyDescriptor.
        /// </summary>
        /// <param name="type">
        /// Type.
        /// </param>
        /// <param name="flags">
        /// Flags.
        /// </param>
        /// <returns>
        /// Property descriptors enumerator.
        /// </returns>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor>
            GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // The enumerator comes from the class-wide static collection, so every instance
            // returns the same descriptors.
            return(OracleScPackageBody.s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags));
        }
    }
}
