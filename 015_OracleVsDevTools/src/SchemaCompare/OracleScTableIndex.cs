/*
 * Declares the comparison properties of an index that belongs to a table as a fixed list of
 * descriptors. The list is built once per process and shared by every instance. The static
 * constructor creates three categories. It then wraps each index value in a descriptor that holds
 * a display name, a kind, getter and setter delegates that reach the object through casts, a
 * default value, flag words and, for strings, a comparer. The finished list is frozen in a
 * read-only collection, enumeration requests are handed to that shared collection, and data
 * loading is handed to a populator that receives this instance.
 */
using System;
using System.Collections.Generic;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// The index values that the descriptors read and write are members of OracleScIndex. The
  /// storage-properties descriptor is the only one whose delegates cast to this class instead.
  /// </summary>
  internal class OracleScTableIndex : OracleScIndex
  {
    /// <summary>
    /// Static, so one descriptor collection serves every table index. The static constructor fills
    /// it before any instance can exist, so the enumerator below never finds it unset.
    /// </summary>
    private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

    /// <summary>
    /// Gets the type of the object.
    /// </summary>
    /// <value>The type of the object.</value>
    public override OracleScObjectType ObjectType
    {
      // Constant for every instance whatever its data holds. The same enum member also keys an
      // entry in the map of OracleScXSLTCache.
      get { return OracleScObjectType.TableIndex; }
    }

        #region Enumerator functions

        /// <summary>
        /// Forwards to the shared static collection, so the result depends only on the type and
        /// flags arguments and never on this instance's values. Any filtering by those arguments is
        /// done by that collection.
        /// </summary>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        #endregion

        #region Property descriptors

        private static GetTypedPropertyValueDelegate<string> s_vGTV_Owner;
        private static SetTypedPropertyValueDelegate<string> s_vSTV_Owner;
        private static GetTypedPropertyValueDelegate<string> s_vGTV_TableOwner;
        private static SetTypedPropertyValueDelegate<string> s_vSTV_TableOwner;
        private static GetTypedPropertyValueDelegate<string> s_vGTV_Name;
        private static SetTypedPropertyValueDelegate<string> s_vSTV_Name;
        private static GetTypedPropertyValueDelegate<string> s_vGTV_TableName;
        private static SetTypedPropertyValueDelegate<string> s_vSTV_TableName;
        private static GetTypedPropertyValueDelegate<string> s_vGTV_IndexType;
        private static SetTypedPropertyValueDelegate<string> s_vSTV_IndexType;
        private static GetTypedPropertyValueDelegate<string> s_vGTV_IndexedObject;
        private static SetTypedPropertyValueDelegate<string> s_vSTV_IndexedObject;
        private static GetTypedPropertyValueDelegate<string> s_vGTV_Uniqueness;
        private static SetTypedPropertyValueDelegate<string> s_vSTV_Uniqueness;
        private static GetTypedPropertyValueDelegate<string> s_vGTV_Visibility;
        private static SetTypedPropertyValueDelegate<string> s_vSTV_Visibility;
        private static GetTypedPropertyValueDelegate<string> s_vGTV_Generated;
        private static SetTypedPropertyValueDelegate<string> s_vSTV_Generated;
        private static GetTypedPropertyValueDelegate<IOracleScObjectsCollection> s_vGTV_Columns;
        private static GetTypedPropertyValueDelegate<IOracleScObjectsCollection> s_vGTV_Expressions;
        private static GetTypedPropertyValueDelegate<IOracleScObject> s_vGTV_StorageProperties;
        private static SetTypedPropertyValueDelegate<IOracleScObject> s_vSTV_StorageProperties;
        private static GetTypedPropertyValueDelegate<IOracleScObjectsCollection> s_vGTV_BitMapJoinConditions;

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used, so the
        /// descriptor list is complete before any caller can enumerate it. If anything in here
        /// throws, the runtime raises TypeInitializationException and the class stays unusable for
        /// the rest of the process.
        /// </summary>
        static OracleScTableIndex()
        {
            s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

            // Descriptors are collected in creation order. At the end the list is wrapped
            // read-only, and no other reference to it is kept, so its order and content are fixed
            // from then on.
            List<IOracleScObjectGenericPropertyDescriptor> vAllPDs = new List<IOracleScObjectGenericPropertyDescriptor>();

            // Create categories
            OracleScPropertyDescriptorCategory vCatBasic = new OracleScPropertyDescriptorCategory(
                "Basic",
                OracleScPropertyDescriptorCategoryKind.TableIndexBasic);
            // Basic starts with the Comparable bit set in its state word, while Storage and Status
            // start at zero.
            vCatBasic.StateFlags = (uint)OracleScPropertyDescriptorFlags.Comparable;
            OracleScPropertyDescriptorCategory vCatStorage = new OracleScPropertyDescriptorCategory(
                "Storage",
                OracleScPropertyDescriptorCategoryKind.TableIndexStorage);
            vCatStorage.StateFlags = 0; // initial state
            OracleScPropertyDescriptorCategory vCatStatus = new OracleScPropertyDescriptorCategory(
                "Status",
                OracleScPropertyDescriptorCategoryKind.TableIndexStatus);
            vCatStatus.StateFlags = 0; // initial state


            #region Property descriptors/delegates initialization

            // One variable is reused for every descriptor. Each descriptor must get its Category
            // and be added to vAllPDs before the variable is reassigned, or it is lost.
            IOracleScObjectGenericPropertyDescriptor vPD;

            // Arguments in order are display name, kind, getter, setter, default value (an empty
            // string), a flag word, a second flag word, the string comparer and a number. Both
            // delegates cast the object to OracleScIndex, so any other IOracleScObject makes them
            // throw InvalidCastException. Owner and Table Owner carry no flags, unlike every
            // descriptor after them.
            vPD = new OracleScObjectValuePropertyDescriptor<string>(
                "Owner",
                OracleScPropertyDescriptorKind.TableIndexOwner,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).Owner; },
                delegate (IOracleScObject x, string s) { ((OracleScIndex)x).Owner = s; },
                String.Empty,
                (uint)OracleScPropertyDescriptorFlags.None,
                (uint)OracleScPropertyDescriptorFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                11100);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            vPD = new OracleScObjectValuePropertyDescriptor<string>(
                "Table Owner",
                OracleScPropertyDescriptorKind.TableIndexTableOwner,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).TableOwner; },
                delegate (IOracleScObject x, string s) { ((OracleScIndex)x).TableOwner = s; },
                String.Empty,
                (uint)OracleScPropertyDescriptorFlags.None,
                (uint)OracleScPropertyDescriptorFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                11000);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            // Name and Table Name are the only two descriptors flagged Identifier. Like Index
            // Type, Indexed Object and the three collections, Name is also flagged
            // AlwaysComparable.
            vPD = new OracleScObjectValuePropertyDescriptor<string>(
                "Name",
                OracleScPropertyDescriptorKind.TableIndexName,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).Name; },
                delegate (IOracleScObject x, string s) { ((OracleScIndex)x).Name = s; },
                String.Empty,
                (uint)(OracleScPropertyDescriptorFlags.AlwaysComparable | OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.Identifier),
                (uint)OracleScPropertyDescriptorFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10900);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            // Table Name is flagged Comparable and Identifier but not AlwaysComparable, which
            // differs from Name.
            vPD = new OracleScObjectValuePropertyDescriptor<string>(
                "Table Name",
                OracleScPropertyDescriptorKind.TableIndexTableName,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).TableName; },
                delegate (IOracleScObject x, string s) { ((OracleScIndex)x).TableName = s; },
                String.Empty,
                (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.Identifier),
                (uint)OracleScPropertyDescriptorFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10800);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            // Displayed as "Index Type" but bound to the Type member of OracleScIndex.
            vPD = new OracleScObjectValuePropertyDescriptor<string>(
                "Index Type",
                OracleScPropertyDescriptorKind.TableIndexIndexType,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).Type; },
                delegate (IOracleScObject x, string s) { ((OracleScIndex)x).Type = s; },
                String.Empty,
                (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable),
                (uint)OracleScPropertyDescriptorFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10700);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            vPD = new OracleScObjectValuePropertyDescriptor<string>(
                "Indexed Object",
                OracleScPropertyDescriptorKind.TableIndexIndexedObject,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).IndexedObject; },
                delegate (IOracleScObject x, string s) { ((OracleScIndex)x).IndexedObject = s; },
                String.Empty,
                (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable),
                (uint)OracleScPropertyDescriptorFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10600);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            vPD = new OracleScObjectValuePropertyDescriptor<string>(
                "Uniqueness",
                OracleScPropertyDescriptorKind.TableIndexUniqueness,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).Uniqueness; },
                delegate (IOracleScObject x, string s) { ((OracleScIndex)x).Uniqueness = s; },
                String.Empty,
                (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.Comparable),
                (uint)OracleScPropertyDescriptorFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10500);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            vPD = new OracleScObjectValuePropertyDescriptor<string>(
                "Visibility",
                OracleScPropertyDescriptorKind.TableIndexVisibility,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).Visibility; },
                delegate (IOracleScObject x, string s) { ((OracleScIndex)x).Visibility = s; },
                String.Empty,
                (uint)OracleScPropertyDescriptorFlags.Comparable,
                (uint)OracleScPropertyDescriptorFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10400);
            // Visibility is the only descriptor placed in the Status category.
            vPD.Category = vCatStatus;
            vAllPDs.Add(vPD);

            vPD = new OracleScObjectValuePropertyDescriptor<string>(
                "Generated",
                OracleScPropertyDescriptorKind.TableIndexGenerated,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).Generated; },
                delegate (IOracleScObject x, string s) { ((OracleScIndex)x).Generated = s; },
                String.Empty,
                (uint)OracleScPropertyDescriptorFlags.Comparable,
                (uint)OracleScPropertyDescriptorFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10300);
            // Generated is the only descriptor placed in the Storage category.
            vPD.Category = vCatStorage;
            vAllPDs.Add(vPD);

            // Collection descriptors take an element object type and a getter only, with no
            // setter, default value or comparer. Columns holds IndexColumn objects.
            vPD = new OracleScCollectionPropertyDescriptor(
                "Columns",
                OracleScPropertyDescriptorKind.TableIndexColumns,
                OracleScObjectType.IndexColumn,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).Columns; },
                (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable),
                (uint)OracleScPropertyDescriptorFlags.None,
                7000);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            // Expressions holds IndexExpression objects read from the Expressions member of
            // OracleScIndex.
            vPD = new OracleScCollectionPropertyDescriptor(
                "Expressions",
                OracleScPropertyDescriptorKind.TableIndexExpressions,
                OracleScObjectType.IndexExpression,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).Expressions; },
                (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable),
                (uint)OracleScPropertyDescriptorFlags.None,
                6900);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            // A field descriptor wraps one nested object rather than a string or a collection. Its
            // getter and setter both go through StorageProperties.Data, and because they cast to
            // OracleScTableIndex they work only on this class and its subclasses.
            vPD = new OracleScFieldPropertyDescriptor(
                "Table Index Storage Properties",
                OracleScPropertyDescriptorKind.TableIndexStorageProperties,
                OracleScObjectType.TableIndexStorageProperties,
                delegate (IOracleScObject x) { return ((OracleScTableIndex)x).StorageProperties.Data; },
                delegate (IOracleScObject x, IOracleScObject f) { ((OracleScTableIndex)x).StorageProperties.Data = f; },
                (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.Comparable),
                (uint)OracleScPropertyDescriptorFlags.None,
                6800);
            vPD.Category = vCatBasic;
            vAllPDs.Add(vPD);

            // Holds BitMapJoinIdxColumn objects read from the BMapJoinConditions member of
            // OracleScIndex.
            vPD = new OracleScCollectionPropertyDescriptor(
                "BitMap Join Conditions",
                OracleScPropertyDescriptorKind.BitMapJoinConditions,
                OracleScObjectType.BitMapJoinIdxColumn,
                delegate (IOracleScObject x) { return ((OracleScIndex)x).BMapJoinConditions; },
                (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable),
                (uint)OracleScPropertyDescriptorFlags.None,
                6800);
            vPD.Category = vCatBasic;
            // Last descriptor added. The list now holds thirteen entries in the order they were
            // created.
            vAllPDs.Add(vPD);

            #endregion Property descriptors/delegates initialization


            // Finish initialization
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vAllPDs);
            return;
        }
        #endregion Property descriptors


        /// <summary>
        /// Only runs the base constructor. The descriptors are static and are not built per
        /// instance.
        /// </summary>
        public OracleScTableIndex()
            : base()
        {
        }


        /// <summary>
        /// Passing this with its static type OracleScTableIndex lets the compiler pick the
        /// populator overload that best matches a table index. The loading logic for this type
        /// therefore lives in the populator, not here.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData(this);
        }
    }
}
