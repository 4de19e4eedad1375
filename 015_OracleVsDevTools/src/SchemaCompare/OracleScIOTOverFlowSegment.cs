/*
 * Models an index-organized table's overflow segment for schema comparison, with Owner, Name and
 * OverFlow Segment exposed as generic property descriptors. The abstract base builds the
 * descriptor list once and shares it. The relational and XML subclasses each copy that list into
 * their own read-only collection, answer enumeration requests from it, and pass themselves to the
 * populator as the base type. A small collection type for referenced foreign-key constraint
 * columns is also declared here.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    //
    // OracleScIOTOverFlowSegment class
    //
    abstract internal class OracleScIOTOverFlowSegment : OracleScObject
    {
        /// <summary>
        /// Plain accessors over protected fields; the descriptor delegates below read and write
        /// through them.
        /// </summary>
        public string OverFlowSegment
        {
            get { return m_vOverFlowSegment; }
            set { m_vOverFlowSegment = value; }
        }

        public string Owner
        {
            get { return this.m_vOwner; }
            set { this.m_vOwner = value; }
        }


        /// <summary>
        /// The list is built on first access and kept in a private static field of this abstract
        /// class, so both subclasses receive the same descriptor instances.
        /// </summary>
        protected static List<IOracleScObjectGenericPropertyDescriptor> PropertyDescriptors
        {
            get
            {
                if (m_propertyDescriptors == null)
                {
                    m_propertyDescriptors = ConstructPropertyDescriptors();
                }
                return m_propertyDescriptors;
            }
        }

        //
        // OracleScIOTOverFlowSegment::ConstructPropertyDescriptors
        //
        protected static List<IOracleScObjectGenericPropertyDescriptor> ConstructPropertyDescriptors()
        {
            // The descriptors built below all share this one category object.
            var category = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.IOTTableBasic);
            category.StateFlags = 4;
            IOracleScObjectGenericPropertyDescriptor pdbuf;

            // Descriptors are added in the order Owner, Name, OverFlow Segment, with display
            // orders 11000, 10900 and 10800.
            List<IOracleScObjectGenericPropertyDescriptor> propDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

            // 
            // Owner Descriptor
            //
            pdbuf = new OracleScObjectValuePropertyDescriptor<string>(
                "Owner",
                OracleScPropertyDescriptorKind.IOTTableOwner,
                delegate (IOracleScObject x)
                {
                    // The delegates cast with as, so they expect an object derived from
                    // OracleScIOTOverFlowSegment.
                    return (x as OracleScIOTOverFlowSegment).Owner;
                },
                delegate (IOracleScObject x, string s)
                {
                    (x as OracleScIOTOverFlowSegment).Owner = s;
                },
                string.Empty,
                0,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
            // displayOrder
                11000
                );
            pdbuf.Category = category;
            propDescriptors.Add(pdbuf);

            //
            // Name Descriptor
            //
            pdbuf = new OracleScObjectValuePropertyDescriptor<string>(
                "Name",
                OracleScPropertyDescriptorKind.IOTTableName,
                delegate (IOracleScObject x)
                {
                    // Name is inherited rather than declared in this class.
                    return (x as OracleScIOTOverFlowSegment).Name;
                },
                delegate (IOracleScObject x, string s)
                {
                    (x as OracleScIOTOverFlowSegment).Name = s;
                },
                string.Empty,
                24,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10900
                );

            pdbuf.Category = category;
            propDescriptors.Add(pdbuf);

            //
            // OverFlowSegment Descriptor
            //
            pdbuf = new OracleScObjectValuePropertyDescriptor<string>(
                "OverFlow Segment",
                OracleScPropertyDescriptorKind.IOTOverFlowSegment,
                delegate (IOracleScObject x)
                {
                    return (x as OracleScIOTOverFlowSegment).OverFlowSegment;
                },
                delegate (IOracleScObject x, string s)
                {
                    (x as OracleScIOTOverFlowSegment).OverFlowSegment = s;
                },
                string.Empty,
                1,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
            // displayOrder
                10800
                );
            pdbuf.Category = category;
            propDescriptors.Add(pdbuf);

            return propDescriptors;
        }

        /// <summary>
        /// Backing fields for OverFlowSegment and Owner, reachable from subclasses.
        /// </summary>
        protected string m_vOverFlowSegment;
        protected string m_vOwner;

        private static List<IOracleScObjectGenericPropertyDescriptor> m_propertyDescriptors;
    }

    //
    // OracleScRelIOTOverFlowSegment class
    //
    internal class OracleScRelIOTOverFlowSegment : OracleScIOTOverFlowSegment
    {
        /// <summary>
        /// This identifies the relational variant, with the Simple structural type.
        /// </summary>
        public override OracleScObjectType ObjectType { get { return OracleScObjectType.RelIOTOverFlowSegment; } }
        public override OracleScObjectStructuralType StructuralType { get { return OracleScObjectStructuralType.Simple; } }


        /// <summary>
        /// Copies the shared descriptors into a read-only collection owned by this class. The
        /// static field initializer setting null runs before this body, so this assignment is what
        /// remains.
        /// </summary>
        static OracleScRelIOTOverFlowSegment()
        {
            s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
            List<IOracleScObjectGenericPropertyDescriptor> listAllPDs = new List<IOracleScObjectGenericPropertyDescriptor>();
            listAllPDs.AddRange(PropertyDescriptors);
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
            new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(listAllPDs);
        }

        public OracleScRelIOTOverFlowSegment()
        { }

        public override System.Collections.Generic.IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type,
                    OracleScPropertyDescriptorFlags flags)
        {
            // Filtering by descriptor type and flags is done by the collection object.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // Casting to the base type makes overload resolution choose the populator method for
            // OracleScIOTOverFlowSegment, so both variants are populated the same way.
            populator.PopulateObjectData((OracleScIOTOverFlowSegment)this);
        }

        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = null;
    }

    //
    // OracleScXMLIOTOverFlowSegment class
    //
    internal class OracleScXMLIOTOverFlowSegment : OracleScIOTOverFlowSegment
    {
        /// <summary>
        /// This identifies the XML variant, with the Simple structural type.
        /// </summary>
        public override OracleScObjectType ObjectType { get { return OracleScObjectType.XMLIOTOverFlowSegment; } }
        public override OracleScObjectStructuralType StructuralType { get { return OracleScObjectStructuralType.Simple; } }


        /// <summary>
        /// Builds this class's own read-only copy of the shared descriptor list, following the same
        /// steps as the relational variant.
        /// </summary>
        static OracleScXMLIOTOverFlowSegment()
        {
            s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
            List<IOracleScObjectGenericPropertyDescriptor> listAllPDs = new List<IOracleScObjectGenericPropertyDescriptor>();
            listAllPDs.AddRange(PropertyDescriptors);
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
            new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(listAllPDs);
        }

        public OracleScXMLIOTOverFlowSegment()
        { }

        public override System.Collections.Generic.IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type,
                    OracleScPropertyDescriptorFlags flags)
        {
            // Filtering by type and flags is done by this class's collection.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // The base-type cast selects the same populator overload that the relational variant
            // uses.
            populator.PopulateObjectData((OracleScIOTOverFlowSegment)this);
        }

        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = null;
    }

    //
    // OracleScForeignKeyReferenceConstraintColumnCollection class
    // 
    class OracleScForeignKeyReferenceConstraintColumnCollection : OracleScObjectCollection<OracleScForeignKeyReferencedConstraintColumn>
    {
        /// <summary>
        /// Referenced foreign-key columns are reported under the ConstraintColumns collection type.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType { get { return OracleScObjectsCollectionType.ConstraintColumns; } }
        public override OracleScObjectType ElementObjectType { get { return OracleScObjectType.ForeignKeyReferenceConstraintColumn; } }
    }
}
