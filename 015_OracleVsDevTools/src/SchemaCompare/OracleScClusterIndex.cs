/*
 * Builds, once for the whole type, a fixed read-only list of 28 property descriptors that get and
 * set the fields of an index object, and exposes that list to every cluster index instance. Each
 * descriptor pairs a display label and a kind value with getter and setter delegates, a default, a
 * comparer for its value type and an ordering number, and is tagged with one of three categories.
 * The static constructor fills the shared collections object before any instance or override below
 * can run. GetPropertyDescriptorsEnumerator hands the caller's type and flags through to that
 * object, while ObjectType and PopulateObjectData give the type a fixed tag and route population
 * to the populator with this concrete type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Adds no instance state over OracleScIndex. Every descriptor below reads and writes inherited
    /// members, so only the descriptor table, the object-type tag and the population call differ
    /// for this type.
    /// </summary>
    internal class OracleScClusterIndex : OracleScIndex
    {
        #region Public Constructors

        /// <summary>
        /// Empty because all per-instance data lives in OracleScIndex. The runtime runs the static
        /// constructor before the first instance is created, so the descriptor table already exists
        /// when this body executes.
        /// </summary>
        public OracleScClusterIndex()
        {
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Shared by all instances. The field initializer runs before the static constructor body,
        /// so this object exists when its descriptor list is assigned at the end of that body;
        /// nothing in this type replaces it afterward.
        /// </summary>
        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections =
            new OracleScPropertyDescriptorCollections();

        #endregion

        #region Type Static Initializer

        /// <summary>
        /// Runs once per application domain, before the first instance or static access, so the
        /// descriptors are built one time and reused by every cluster index. The last numeric
        /// argument of each value descriptor drops by 100 per entry in the order added. For
        /// example, Table Owner gets 11000, Table Name 10900, and the twenty-sixth, Segment
        /// Created, gets 11000 − 25 × 100 = 8500; the two collections follow with 5000 and 4900. A
        /// descriptor inserted between two others would need a value between theirs to keep the
        /// sequence descending.
        /// </summary>
        static OracleScClusterIndex()
        {
            // Eight descriptors join Basic: the six fields Table Owner through Uniqueness, plus
            // the Columns and Expressions collections. Basic's StateFlags value differs from the
            // other two categories; what the value means is defined by the category type.
            OracleScPropertyDescriptorCategory vBasicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.ClusterIndexBasic);
            vBasicCategory.StateFlags = 4;
            // Storage collects 19 descriptors, from Compression through Segment Created. Each
            // category object is created once here and shared by reference among all the
            // descriptors that use it.
            OracleScPropertyDescriptorCategory vStorageCategory = new OracleScPropertyDescriptorCategory("Storage", OracleScPropertyDescriptorCategoryKind.ClusterIndexStorage);
            vStorageCategory.StateFlags = 0;
            // Status holds only the Visibility descriptor. Segment Created, added right after it,
            // goes back to Storage.
            OracleScPropertyDescriptorCategory vStatusCategory = new OracleScPropertyDescriptorCategory("Status", OracleScPropertyDescriptorCategoryKind.ClusterIndexStatus);
            vStatusCategory.StateFlags = 0;
            // Gathers descriptors in the order they are added, and that order is kept when the
            // list is wrapped at the end of this constructor.
            System.Collections.Generic.List<IOracleScObjectGenericPropertyDescriptor> vPropertyDescriptors = new System.Collections.Generic.List<IOracleScObjectGenericPropertyDescriptor>();

            // Each value descriptor takes a label, a kind value, getter and setter delegates, a
            // default, two small integers, a comparer and the ordering number. For string
            // properties the default is string.Empty and the comparer is the default string
            // comparer. The generic argument, the default and the comparer therefore have to agree
            // in type.
            IOracleScObjectGenericPropertyDescriptor vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Table Owner",
                    OracleScPropertyDescriptorKind.ClusterIndexTableOwner,
                    delegate(IOracleScObject objX)
                    {
                        // The delegates cast to OracleScIndex, not to this type, so they work on
                        // any index object. An argument that is not an OracleScIndex makes the
                        // as-cast yield null, and the property read then throws
                        // NullReferenceException, so callers must pass an index.
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        // Returns the member's current value as is, including null or empty; the
                        // descriptor, not this delegate, holds the default to compare against.
                        return vThisObject.TableOwner;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        // Setters store the incoming value unchanged, with no trimming or
                        // validation at this level.
                        vThisObject.TableOwner = strX;
                    },
                    string.Empty,
                    0,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    11000);
            // Category is set before Add. The list holds the same reference, so the descriptor
            // carries its category into the collection.
            vObjPropDescriptor.Category = vBasicCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // The variable is reused for each descriptor. Each new instance is added to the list
            // before the next assignment overwrites the variable, so none is lost.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Table Name",
                    OracleScPropertyDescriptorKind.ClusterIndexTableName,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.TableName;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        // A null passed to this setter is stored as null. The string.Empty default
                        // is given separately to the descriptor and is not applied here.
                        vThisObject.TableName = strX;
                    },
                    string.Empty,
                    24,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    10900);
            vObjPropDescriptor.Category = vBasicCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Name",
                    OracleScPropertyDescriptorKind.ClusterIndexName,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Name;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.Name = strX;
                    },
                    string.Empty,
                    11,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    10800);
            vObjPropDescriptor.Category = vBasicCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Index Type reads and writes the inherited Type member; the label and the member name
            // differ.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Index Type",
                    OracleScPropertyDescriptorKind.ClusterIndexIndexType,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Type;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.Type = strX;
                    },
                    string.Empty,
                    3,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    10700);
            vObjPropDescriptor.Category = vBasicCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Indexed Object",
                    OracleScPropertyDescriptorKind.ClusterIndexIndexedObject,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.IndexedObject;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.IndexedObject = strX;
                    },
                    string.Empty,
                    3,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    10600);
            vObjPropDescriptor.Category = vBasicCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Uniqueness is the last Basic value descriptor. The ordering number keeps descending
            // into the next entry even though its category changes.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Uniqueness",
                    OracleScPropertyDescriptorKind.ClusterIndexUniqueness,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Uniqueness;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.Uniqueness = strX;
                    },
                    string.Empty,
                    5,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    10500);
            vObjPropDescriptor.Category = vBasicCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Compression is the first descriptor placed in Storage, continuing the sequence at
            // 10400.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Compression",
                    OracleScPropertyDescriptorKind.ClusterIndexCompression,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Compression;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.Compression = strX;
                    },
                    string.Empty,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    10400);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Numeric fields use decimal? with a null default and the nullable decimal comparer,
            // so an absent value stays null instead of becoming zero. Prefix Length is the first
            // of these.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Prefix Length",
                    OracleScPropertyDescriptorKind.ClusterIndexPrefixLength,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.PrefixLength;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        // Null can be assigned through this setter because both the delegate
                        // parameter and the target member accept decimal?.
                        vThisObject.PrefixLength = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    10300);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Tablespace Name is a string among the decimal storage fields, so it uses
            // string.Empty and the string comparer, unlike its neighbors.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Tablespace Name",
                    OracleScPropertyDescriptorKind.ClusterIndexTablespaceName,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.TablespaceName;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.TablespaceName = strX;
                    },
                    string.Empty,
                    4,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    10200);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Initial Transactions through Percentage Free are all nullable decimals with a null
            // default and the same integer pair, 1 and 0. They differ only in label, kind, member
            // and ordering number, which falls from 10100 to 9100.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Initial Transactions",
                    OracleScPropertyDescriptorKind.ClusterIndexInitialTransactions,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.InitialTransactions;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.InitialTransactions = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    10100);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Maximum Transactions",
                    OracleScPropertyDescriptorKind.ClusterIndexMaximumTransactions,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.MaximumTransactions;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.MaximumTransactions = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    10000);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Initial Extent",
                    OracleScPropertyDescriptorKind.ClusterIndexInitialExtent,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.InitialExtent;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.InitialExtent = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9900);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Next Extent",
                    OracleScPropertyDescriptorKind.ClusterIndexNextExtent,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.NextExtent;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.NextExtent = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9800);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Minimum Extents",
                    OracleScPropertyDescriptorKind.ClusterIndexMinimumExtents,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.MinimumExtents;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.MinimumExtents = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9700);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Maximum Extents",
                    OracleScPropertyDescriptorKind.ClusterIndexMaximumExtents,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.MaximumExtents;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.MaximumExtents = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9600);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Percentage Increase",
                    OracleScPropertyDescriptorKind.ClusterIndexPercentageIncrease,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.PercentageIncrease;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.PercentageIncrease = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9500);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Percentage Threshold",
                    OracleScPropertyDescriptorKind.ClusterIndexPercentageThreshold,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.PercentageThreshold;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.PercentageThreshold = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9400);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Freelists",
                    OracleScPropertyDescriptorKind.ClusterIndexFreelists,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Freelists;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.Freelists = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9300);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Freelist Groups",
                    OracleScPropertyDescriptorKind.ClusterIndexFreelistGroups,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.FreelistGroups;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.FreelistGroups = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9200);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Percentage Free",
                    OracleScPropertyDescriptorKind.ClusterIndexPercentageFree,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.PercentageFree;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.PercentageFree = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9100);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Include Column is typed decimal? like the storage figures before it, not string, so
            // it shares the decimal-null comparer.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Include Column",
                    OracleScPropertyDescriptorKind.ClusterIndexIncludeColumn,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.IncludeColumn;
                    },
                    delegate(IOracleScObject objX, decimal? decimalX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.IncludeColumn = decimalX;
                    },
                    null,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                    9000);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Logging, Partitioned and Generated switch back to string values with string.Empty
            // defaults, and all three stay in Storage.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Logging",
                    OracleScPropertyDescriptorKind.ClusterIndexLogging,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Logging;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.Logging = strX;
                    },
                    string.Empty,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    8900);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Partitioned",
                    OracleScPropertyDescriptorKind.ClusterIndexPartitioned,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Partitioned;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.Partitioned = strX;
                    },
                    string.Empty,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    8800);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Generated",
                    OracleScPropertyDescriptorKind.ClusterIndexGenerated,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Generated;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.Generated = strX;
                    },
                    string.Empty,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    8700);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Visibility is the only descriptor placed in the Status category.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Visibility",
                    OracleScPropertyDescriptorKind.ClusterIndexVisibility,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Visibility;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.Visibility = strX;
                    },
                    string.Empty,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    8600);
            vObjPropDescriptor.Category = vStatusCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Segment Created comes after Visibility in the list but is assigned to Storage. List
            // order and category grouping are therefore independent.
            vObjPropDescriptor =
                new OracleScObjectValuePropertyDescriptor<string>("Segment Created",
                    OracleScPropertyDescriptorKind.ClusterIndexSegmentCreated,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.SegmentCreated;
                    },
                    delegate(IOracleScObject objX, string strX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        vThisObject.SegmentCreated = strX;
                    },
                    string.Empty,
                    1,
                    0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                    8500);
            vObjPropDescriptor.Category = vStorageCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Collection descriptors take an element object type instead of a value type, and
            // supply only a getter. There is no setter delegate, default or comparer.
            vObjPropDescriptor =
                new OracleScCollectionPropertyDescriptor("Columns",
                    OracleScPropertyDescriptorKind.ClusterIndexColumns,
                    OracleScObjectType.IndexColumn,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        // Returns the inherited Columns member, whose elements belong to the
                        // IndexColumn object type given above.
                        return vThisObject.Columns;
                    },
                    3,
                    0,
                    5000);
            vObjPropDescriptor.Category = vBasicCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Expressions mirrors Columns but uses the IndexExpression element type and the next
            // lower ordering number, 4900.
            vObjPropDescriptor =
                new OracleScCollectionPropertyDescriptor("Expressions",
                    OracleScPropertyDescriptorKind.ClusterIndexExpressions,
                    OracleScObjectType.IndexExpression,
                    delegate(IOracleScObject objX)
                    {
                        OracleScIndex vThisObject = objX as OracleScIndex;
                        return vThisObject.Expressions;
                    },
                    3,
                    0,
                    4900);
            // Both collections go to Basic, next to the identity fields.
            vObjPropDescriptor.Category = vBasicCategory;
            vPropertyDescriptors.Add(vObjPropDescriptor);
            // Wrapping the list in ReadOnlyCollection stops callers from adding or removing
            // descriptors through the shared object. The local list goes out of scope here, so the
            // set stays fixed for the life of the type.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
                new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vPropertyDescriptors);
        }

        #endregion

        #region IOracleScObjectGenericPropertyDescriptorCollections Members

        /// <summary>
        /// Although this is an instance method, the result does not depend on the instance: every
        /// cluster index enumerates the same shared descriptors.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // The type and flags are forwarded unchanged, so any selection they cause happens
            // inside the collections object.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        #endregion

        #region OracleScObject Overridden Members

        /// <summary>
        /// A constant tag: every instance reports ClusterIndex, whatever its data.
        /// </summary>
        public override OracleScObjectType ObjectType
        {
            get
            {
                return OracleScObjectType.ClusterIndex;
            }
        }

        /// <summary>
        /// The call below passes this with compile-time type OracleScClusterIndex. C# overload
        /// resolution then picks the populator overload that best matches that type rather than one
        /// for a base type.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // The populator does all the work; this method adds nothing before or after the call.
            populator.PopulateObjectData(this);
        }

        #endregion
    }
}
