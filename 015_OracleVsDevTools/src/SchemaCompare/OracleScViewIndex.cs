using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Represents a schema compare view index.
    /// </summary>
    internal class OracleScViewIndex : OracleScIndex
    {
        /// <summary>
        /// Schema Compare property descriptor collections.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

        /// <summary>
        /// Initializes static fields of the class.
        /// </summary>
        static OracleScViewIndex()
        {
            // All prop descsriptors.

            s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

            // Property descriptor categories.

            OracleScPropertyDescriptorCategory vBasicPropertyCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.ViewIndexBasic);
            // Basic is the only one of the three categories given a nonzero StateFlags value;
            // Storage and Status both use 0. Keep this difference in mind when adding a category
            // or moving descriptors between them, since each descriptor takes on the flags of its
            // category.
            vBasicPropertyCategory.StateFlags = 4u;

            // Compression and the extent, transaction, freelist and percentage settings below all
            // join this category. Segment Created, although it is declared after Visibility, is
            // also assigned here.
            OracleScPropertyDescriptorCategory vStoragePropertyCategory = new OracleScPropertyDescriptorCategory("Storage", OracleScPropertyDescriptorCategoryKind.ViewIndexStorage);
            vStoragePropertyCategory.StateFlags = 0u;

            // Visibility is the only descriptor placed in this category.
            OracleScPropertyDescriptorCategory vStatusPropertyCategory = new OracleScPropertyDescriptorCategory("Status", OracleScPropertyDescriptorCategoryKind.ViewIndexStatus);
            vStatusPropertyCategory.StateFlags = 0u;

            // Property descriptors.

            List<IOracleScObjectGenericPropertyDescriptor> vAllPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
            // This one variable is reused for every descriptor. Each instance must get its
            // Category and be added to the list before the variable is reassigned; otherwise the
            // previous descriptor is lost or ends up uncategorised.
            IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

            // Basic properties.

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Table Owner", OracleScPropertyDescriptorKind.ViewIndexTableOwner,
                delegate(IOracleScObject vObject)
                {
                    // Every getter and setter casts with "as" and then dereferences the result.
                    // They therefore require an OracleScIndex or a subclass: any other
                    // IOracleScObject produces a null and throws NullReferenceException.
                    return (vObject as OracleScIndex).TableOwner;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).TableOwner = stValue;
                },
                string.Empty, 0, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
            // The category must be set before the descriptor is added, so the shared list never
            // holds a descriptor without a group.
            vPropertyDescriptor.Category = vBasicPropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // The trailing numbers fall by 100 with each descriptor, from 11000 here down to 8500
            // for Segment Created, then jump to 7000 and 6900 for the two collections. A new entry
            // should take a value that fits into this sequence without repeating one already used.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Table Name", OracleScPropertyDescriptorKind.ViewIndexTableName,
                delegate(IOracleScObject vObject)
                {
                    // String properties default to string.Empty rather than null and are compared
                    // with the shared default string comparer.
                    return (vObject as OracleScIndex).TableName;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).TableName = stValue;
                },
                string.Empty, 24, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
            vPropertyDescriptor.Category = vBasicPropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // The display name stays "Name", while the kind is the view-index-specific
            // ViewIndexName. This keeps it distinct from the kinds used by other object types that
            // share the same OracleScIndex properties.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name", OracleScPropertyDescriptorKind.ViewIndexName,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Name;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).Name = stValue;
                },
                string.Empty, 11, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
            vPropertyDescriptor.Category = vBasicPropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Index Type", OracleScPropertyDescriptorKind.ViewIndexIndexType,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Type;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).Type = stValue;
                },
                string.Empty, 3, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700);
            vPropertyDescriptor.Category = vBasicPropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Indexed Object", OracleScPropertyDescriptorKind.ViewIndexIndexedObject,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).IndexedObject;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).IndexedObject = stValue;
                },
                string.Empty, 3, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);
            vPropertyDescriptor.Category = vBasicPropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Uniqueness", OracleScPropertyDescriptorKind.ViewIndexUniqueness,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Uniqueness;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).Uniqueness = stValue;
                },
                string.Empty, 5, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500);
            vPropertyDescriptor.Category = vBasicPropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Compression", OracleScPropertyDescriptorKind.ViewIndexCompression,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Compression;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).Compression = stValue;
                },
                string.Empty, 1, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10400);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // Numeric storage properties are decimal? and default to null, not 0. That way an
            // absent value and a zero value stay distinct, and the null-aware decimal comparer can
            // tell them apart.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Prefix Length", OracleScPropertyDescriptorKind.ViewIndexPrefixLength,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).PrefixLength;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).PrefixLength = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10300);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Tablespace Name", OracleScPropertyDescriptorKind.ViewIndexTablespaceName,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).TablespaceName;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).TablespaceName = stValue;
                },
                string.Empty, 4, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10200);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // Each of the numeric properties from here on follows the same pattern as Prefix
            // Length: a nullable decimal, a null default and the same null-aware comparer. Only
            // the name, kind and trailing value change.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Initial Transactions", OracleScPropertyDescriptorKind.ViewIndexInitialTransactions,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).InitialTransactions;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).InitialTransactions = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10100);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Maximum Transactions", OracleScPropertyDescriptorKind.ViewIndexMaximumTransactions,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).MaximumTransactions;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).MaximumTransactions = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10000);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Initial Extent", OracleScPropertyDescriptorKind.ViewIndexInitialExtent,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).InitialExtent;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).InitialExtent = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9900);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Next Extent", OracleScPropertyDescriptorKind.ViewIndexNextExtent,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).NextExtent;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).NextExtent = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9800);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Minimum Extents", OracleScPropertyDescriptorKind.ViewIndexMinimumExtents,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).MinimumExtents;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).MinimumExtents = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9700);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Maximum Extents", OracleScPropertyDescriptorKind.ViewIndexMaximumExtents,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).MaximumExtents;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).MaximumExtents = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9600);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Percentage Increase", OracleScPropertyDescriptorKind.ViewIndexPercentageIncrease,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).PercentageIncrease;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).PercentageIncrease = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9500);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Percentage Threshold", OracleScPropertyDescriptorKind.ViewIndexPercentageThreshold,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).PercentageThreshold;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).PercentageThreshold = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9400);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Freelists", OracleScPropertyDescriptorKind.ViewIndexFreelists,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Freelists;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).Freelists = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9300);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Freelist Groups", OracleScPropertyDescriptorKind.ViewIndexFreelistGroups,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).FreelistGroups;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).FreelistGroups = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9200);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Percentage Free", OracleScPropertyDescriptorKind.ViewIndexPercentageFree,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).PercentageFree;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).PercentageFree = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9100);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Include Column", OracleScPropertyDescriptorKind.ViewIndexIncludeColumn,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).IncludeColumn;
                },
                delegate(IOracleScObject vObject, decimal? dValue)
                {
                    (vObject as OracleScIndex).IncludeColumn = dValue;
                },
                default(decimal?), 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9000);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // Flag-like settings such as Logging, Partitioned and Generated are kept as strings.
            // They are compared textually by the default string comparer, not parsed.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Logging", OracleScPropertyDescriptorKind.ViewIndexLogging,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Logging;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).Logging = stValue;
                },
                string.Empty, 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 8900);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Partitioned", OracleScPropertyDescriptorKind.ViewIndexPartitioned,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Partitioned;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).Partitioned = stValue;
                },
                string.Empty, 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 8800);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Generated", OracleScPropertyDescriptorKind.ViewIndexGenerated,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Generated;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).Generated = stValue;
                },
                string.Empty, 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 8700);
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Visibility", OracleScPropertyDescriptorKind.ViewIndexVisibility,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Visibility;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).Visibility = stValue;
                },
                string.Empty, 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 8600);
            // This is the only descriptor assigned to the Status category.
            vPropertyDescriptor.Category = vStatusPropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Segment Created", OracleScPropertyDescriptorKind.ViewIndexSegmentCreated,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).SegmentCreated;
                },
                delegate(IOracleScObject vObject, string stValue)
                {
                    (vObject as OracleScIndex).SegmentCreated = stValue;
                },
                string.Empty, 1, 0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 8500);
            // Segment Created is grouped with the storage settings, not with Visibility under
            // Status.
            vPropertyDescriptor.Category = vStoragePropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // Collection descriptors take only a getter. Their elements are
            // OracleScObjectType.IndexColumn objects, which are compared as child objects, not as
            // a single value.
            vPropertyDescriptor = new OracleScCollectionPropertyDescriptor(
                "Columns", OracleScPropertyDescriptorKind.ViewIndexColumns, OracleScObjectType.IndexColumn,
                delegate(IOracleScObject vObject)
                {
                    // The getter returns the live Columns collection of the index. The descriptor
                    // has no setter, so the collection's content is filled elsewhere and not
                    // through this descriptor.
                    return (vObject as OracleScIndex).Columns;
                },
                3, 0, 7000);
            // Although Columns and Expressions are declared last, they belong to the Basic
            // category together with the owner, name and type properties.
            vPropertyDescriptor.Category = vBasicPropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // Expressions are handled like Columns, with elements of type
            // OracleScObjectType.IndexExpression.
            vPropertyDescriptor = new OracleScCollectionPropertyDescriptor(
                "Expressions", OracleScPropertyDescriptorKind.ViewIndexExpressions, OracleScObjectType.IndexExpression,
                delegate(IOracleScObject vObject)
                {
                    return (vObject as OracleScIndex).Expressions;
                },
                3, 0, 6900);
            vPropertyDescriptor.Category = vBasicPropertyCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // Only the full list is assigned here; filtering by type and flags happens inside the
            // collection when it is enumerated. The list is wrapped in a ReadOnlyCollection, so
            // once the static constructor finishes, no caller can add, remove or reorder
            // descriptors.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vAllPropertyDescriptors);
        }

        /// <summary>
        /// Gets the Schema Compare object type.
        /// </summary>
        public override OracleScObjectType ObjectType
        {
            // This override is what tells a view index apart from other OracleScIndex objects.
            // Comparison and population logic that switches on ObjectType will treat instances of
            // this class as ViewIndex.
            get { return OracleScObjectType.ViewIndex; }
        }

        /// <summary>
        /// Gets the Schema Compare property descriptors.
        /// </summary>
        /// <param name="type">The type of property descriptors to retrieve.</param>
        /// <param name="flags">Retrieval flags.</param>
        /// <returns>Schema Compare property descriptors enumerator.</returns>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // All instances share the one static collection built in the static constructor.
            // Per-object state never affects which descriptors are returned; only type and flags
            // do.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        /// <summary>
        /// Populates Schema Compare object data using the specified populator.
        /// </summary>
        /// <param name="populator">Schema Compare object populator.</param>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // Passing "this" from the subclass lets overload resolution choose the populator
            // method for the most specific type that has an overload at compile time. Moving this
            // call into the base class would change which overload is bound.
            populator.PopulateObjectData(this);
        }
    }
}
