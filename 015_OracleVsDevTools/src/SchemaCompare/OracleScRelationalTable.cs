/*
 * Describes a relational table for schema comparison. It adds a column collection and IOT and
 * storage sub-objects to the shared table fields inherited from OracleScTable, and publishes a
 * fixed list of property descriptors. Those descriptors let generic code read and write each
 * compared value through lambdas. The static constructor builds that list once for the type, and
 * GetPropertyDescriptorsEnumerator hands the type and flags through to it. The instance
 * constructor makes this table the parent of its column collection and constraint container, while
 * Initialize must be called separately to put "N" defaults into the mapping-table and
 * overflow-segment fields.
 */
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    // Declaration of class object du type OracleScRelationalTable
    internal class OracleScRelationalTable : OracleScTable
    {

        #region Property Descriptors
        /// <summary>
        /// Static, so every OracleScRelationalTable shares this one descriptor set. It is filled
        /// exactly once, when the static constructor assigns m_vAllPropertyDescriptors.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

        /// <summary>
        /// Runs once, before the first use of the type. The static field initializer above has
        /// already run by then, so s_vPropertyDescriptorCollections exists when the list is stored
        /// into it at the end.
        /// </summary>
        static OracleScRelationalTable() // due to use of delegate fields
        { // Create property descriptor collection

            // Every descriptor built below is assigned this Basic category through prop.Category.
            OracleScPropertyDescriptorCategory relationalTableBasicPropCat = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.RelationalTableBasic);
            relationalTableBasicPropCat.StateFlags = 4u;
            OracleScPropertyDescriptorCategory relationalTableStoragePropCat = new OracleScPropertyDescriptorCategory("Storage", OracleScPropertyDescriptorCategoryKind.RelationalTableStorage);
            relationalTableStoragePropCat.StateFlags = 0;
            OracleScPropertyDescriptorCategory relationalTableRACPropCat = new OracleScPropertyDescriptorCategory("RAC", OracleScPropertyDescriptorCategoryKind.RelationalTableRAC);
            relationalTableRACPropCat.StateFlags = 0;
            OracleScPropertyDescriptorCategory relationalTableStatusPropCat = new OracleScPropertyDescriptorCategory("Status", OracleScPropertyDescriptorCategoryKind.RelationalTableStatus);
            relationalTableStatusPropCat.StateFlags = 0;

            // Descriptors are added in a fixed order, and that order is kept by the read-only
            // wrapper built from this list at the end.
            List<IOracleScObjectGenericPropertyDescriptor> valuePropertyDescriptorList = new List<IOracleScObjectGenericPropertyDescriptor>();
            IOracleScObjectGenericPropertyDescriptor prop;

            // A value descriptor takes a display name, a kind, a getter and a setter, a default of
            // string.Empty, two unsigned values, a string comparer and a trailing number. The
            // lambdas cast their argument with as, so they are only valid for
            // OracleScRelationalTable instances. With any other object the cast gives null and the
            // member access throws.
            prop = new OracleScObjectValuePropertyDescriptor<string>(
                "Owner",
                OracleScPropertyDescriptorKind.RelationalTableOwner,
                (x) => (x as OracleScRelationalTable).Owner,
                (x, s) => (x as OracleScRelationalTable).Owner = s,
                string.Empty,
                16u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                11000);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);

            prop = new OracleScObjectValuePropertyDescriptor<string>
                (
                "Name",
                OracleScPropertyDescriptorKind.RelationalTableName,
                (x) => (x as OracleScRelationalTable).Name,
                (x, s) => (x as OracleScRelationalTable).Name = s,
                string.Empty,
                11u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10900);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);


            // Reads and writes IndexOrganized, the same string that OracleScTable.CompareProperty
            // tests against "Y" to decide whether constraints are compared at all.
            prop = new OracleScObjectValuePropertyDescriptor<string>
                (
                "IOT TYPE",
                OracleScPropertyDescriptorKind.IOTType,
                (x) => (x as OracleScRelationalTable).IndexOrganized,
                (x, s) => (x as OracleScRelationalTable).IndexOrganized = s,
                string.Empty,
				1u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10880);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);




            // A collection descriptor gets only a getter, because Columns has no setter. It names
            // TableColumn as the element object type, which matches a case in
            // OracleScObjectBuilder.
            prop = new OracleScCollectionPropertyDescriptor(
                "Columns",
                OracleScPropertyDescriptorKind.RelationalTableColumns,
                OracleScObjectType.TableColumn,
                (x) => (x as OracleScRelationalTable).Columns,
                3u,
                0u,
                7000);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);


            // The constraint container is exposed by getter only. Whether it is compared at all
            // depends on OracleScTable.CompareProperty, which allows it only for index-organized
            // tables.
            prop = new OracleScAggregateContainerPropertyDescriptor(
                "Constraints",
                OracleScPropertyDescriptorKind.RelationalTableConstraints,
                OracleScAggregateType.TableConstraints,
                (x) => (x as OracleScRelationalTable).Constraints,
                5u,
                0u,
                5000);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);



            // Field descriptors read and write the Data inside each wrapper, not the wrapper
            // itself. The wrappers are created by field initializers, so the getters find a
            // wrapper even before Initialize has put anything into Data.
            prop = new OracleScFieldPropertyDescriptor(
                "Mapping Table",
                OracleScPropertyDescriptorKind.IOTMappingTable,
                OracleScObjectType.RelIOTMappingTable,
                (x) => (x as OracleScRelationalTable).IOTMappingTable.Data,
                (x, f) => (x as OracleScRelationalTable).IOTMappingTable.Data = f,
                5u,
					0u,
                10900);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);


            // The overflow segment gets its "N" default only from Initialize, so until then its
            // Data holds whatever the wrapper starts with.
            prop = new OracleScFieldPropertyDescriptor(
                "OverFlow Segment",
                OracleScPropertyDescriptorKind.IOTOverFlowSegment,
                OracleScObjectType.RelIOTOverFlowSegment,
                (x) => (x as OracleScRelationalTable).IOTOverFlowSegment.Data,
                (x, f) => (x as OracleScRelationalTable).IOTOverFlowSegment.Data = f,
                5u,
					0u,
                10800);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);


            prop = new OracleScFieldPropertyDescriptor(
                "Rel Table IOT Storage Properties",
                OracleScPropertyDescriptorKind.RelTableIOTStorageProperties,
                OracleScObjectType.RelTableIOTStorageProperties,
                (x) => (x as OracleScRelationalTable).IOTIndexStorageProperties.Data,
                (x, f) => (x as OracleScRelationalTable).IOTIndexStorageProperties.Data = f,
                5u,
					0u,
                10700);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);


            prop = new OracleScFieldPropertyDescriptor(
                "Rel Table IOT Ovf Storage Properties",
                OracleScPropertyDescriptorKind.RelTableIOTOvfStorageProperties,
                OracleScObjectType.RelTableIOTOvfStorageProperties,
                (x) => (x as OracleScRelationalTable).IOTOverFlowStorageSegmentProperties.Data,
                (x, f) => (x as OracleScRelationalTable).IOTOverFlowStorageSegmentProperties.Data = f,
                5u,
					0u,
                10600);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);

            // StorageProperties has no public setter, so the setter lambda can only replace the
            // Data inside the existing wrapper.
            prop = new OracleScFieldPropertyDescriptor(
                "Rel Table Storage Properties",
                OracleScPropertyDescriptorKind.RelStorageProperties,
                OracleScObjectType.RelTableStorageProperties,
                (x) => (x as OracleScRelationalTable).StorageProperties.Data,
                (x, f) => (x as OracleScRelationalTable).StorageProperties.Data = f, // Storage
                5u,
					0u,
                10500);
            prop.Category = relationalTableBasicPropCat;
            valuePropertyDescriptorList.Add(prop);

            // The ReadOnlyCollection wraps the local list instead of copying it. Because nothing
            // else keeps a reference to that list after the constructor ends, the shared
            // descriptor set cannot change afterwards.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
					new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(valuePropertyDescriptorList);

        }
        #endregion


        // Public properties
        public override OracleScObjectType ObjectType
        {
            get
            {
                // Matches the RelationalTable case in OracleScObjectBuilder, which builds this
                // class.
                return OracleScObjectType.RelationalTable;
            }
        }

        /// <summary>
        /// Read-only property. The collection is created with the object and given this table as
        /// its parent in the constructor.
        /// </summary>
        public OracleScTableColumnCollection Columns
        {
            get
			{
				return m_vColumns;
			}
        }

        // Properties to show along with the invisible DDL
        // Example the IOT info or Partition info or Storage info



        public OracleScRelTableStoragePropertiesField StorageProperties
        {
            get
			{
				return m_vStorageProperties;
			}
        }

        /// <summary>
        /// The setter replaces the whole wrapper object. The descriptor lambdas then read and write
        /// Data on whatever wrapper is current.
        /// </summary>
        public OracleScRelIOTOverFlowStrgPropField IOTOverFlowStorageSegmentProperties
        {
            get
            {
                return m_vIOTOverFlowStorageSegmentProperties;
            }

            set
            {
                m_vIOTOverFlowStorageSegmentProperties = value;
            }
        }

        public OracleScRelIOTIndexStrgPropField IOTIndexStorageProperties
        {
            get
            {
                return m_vIOTIndexStorageProperties;
            }

            set
            {
                m_vIOTIndexStorageProperties = value;
            }
        }

        /// <summary>
        /// Initialize writes a new mapping object into this wrapper's Data, so replacing the
        /// wrapper after Initialize drops that default.
        /// </summary>
        public OracleScRelIOTMappingPropField IOTMappingTable
        {
            get
            {
                return m_vIOTMappingTable;
            }

            set
            {
                m_vIOTMappingTable = value;
            }
        }

        public OracleScRelIOTOverFlowSegmentField IOTOverFlowSegment
        {
            get
            {
                return m_vIOTOverFlowSegment;
            }

            set
            {
                m_vIOTOverFlowSegment = value;
            }
        }

        /// <summary>
        /// Created per instance by the field initializer. Its Parent is set to this table in the
        /// constructor.
        /// </summary>
        protected OracleScTableColumnCollection m_vColumns = new OracleScTableColumnCollection();

        // Member declaration for class OracleScRelationalTable.
        protected OracleScRelTableStoragePropertiesField m_vStorageProperties
            = new OracleScRelTableStoragePropertiesField();
        protected OracleScRelIOTOverFlowStrgPropField m_vIOTOverFlowStorageSegmentProperties
            = new OracleScRelIOTOverFlowStrgPropField();
        protected OracleScRelIOTIndexStrgPropField m_vIOTIndexStorageProperties = new OracleScRelIOTIndexStrgPropField();
        protected OracleScRelIOTMappingPropField m_vIOTMappingTable = new OracleScRelIOTMappingPropField();
        protected OracleScRelIOTOverFlowSegmentField m_vIOTOverFlowSegment = new OracleScRelIOTOverFlowSegmentField();
        // Construction functions
        public OracleScRelationalTable()
            : base()
        {
            // Initialization for class OracleScRelationalTable
            m_vColumns.Parent = this;
            // m_vConstraints is declared and created in OracleScTable. Base field initializers and
            // the base constructor finish before this body runs, so it already exists here.
            m_vConstraints.Parent = this;
        }




        /// <summary>
        /// Ignores the instance and returns an enumerator over the shared static descriptor set,
        /// passing type and flags straight through.
        /// </summary>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(
            OracleScPropertyDescriptorType type,
            OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }


        /// <summary>
        /// virtual function to be overridden in inherit class
        /// </summary>
        /// <param name="populator"></param>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // Passing this with its static type lets C# overload resolution choose the populator's
            // most specific overload for this class. OracleScTable instead casts to
            // OracleScObject.
            populator.PopulateObjectData(this);
        }



        /// <summary>
        /// Function to initialize Relational Table
        /// to set defaults.
        /// </summary>
        public void Initialize()
        {
            // Puts a new mapping object with MappingTable "N" into the existing wrapper's Data and
            // makes this table its parent. The overflow segment is then handled the same way.
            // Calling Initialize again replaces both with fresh default objects.
            OracleScRelIOTMappingProp mTable = new OracleScRelIOTMappingProp();
            mTable.MappingTable = "N";
            this.IOTMappingTable.Data = mTable;
            mTable.Parent = this;


            OracleScRelIOTOverFlowSegment overFlowSegment = new OracleScRelIOTOverFlowSegment();
            overFlowSegment.OverFlowSegment = "N";
            this.IOTOverFlowSegment.Data = overFlowSegment;
            overFlowSegment.Parent = this;
        }
    } // End of class OracleScRelationalTable
} // End of namespace SchemaCompare
