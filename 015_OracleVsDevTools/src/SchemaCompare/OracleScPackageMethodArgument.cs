/*
 * Describes one argument of a packaged method for schema comparison. It registers, once per type,
 * an ordered list of property descriptors, each pairing a display name and kind with getter and
 * setter lambdas, a default value, a comparer and numeric settings. The static constructor builds
 * that list and stores it read-only in a static collections object that every instance shares.
 * GetPropertyDescriptorsEnumerator leaves filtering by type and flags to that shared object.
 * Beyond what the base class holds, an instance adds only a package name and an overload string,
 * and PopulateObjectData hands the instance to a populator that fills in its values.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    /// <summary>
    /// Schema Compare package method argument.
    /// </summary>
    internal class OracleScPackageMethodArgument : OracleScCodeObjectArgument
    {
        /// <summary>
        /// Package name.
        /// </summary>
        protected string                                m_vPackageName;

        /// <summary>
        /// Overload.
        /// </summary>
        protected string                                m_vOverload;

        /// <summary>
        /// Package method property descriptor collections.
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
                // Returns a constant, so every instance reports the same object type whatever its
                // data; nothing stored in the instance can change what this property answers.
                return(OracleScObjectType.PackageMethodArgument);
            }
        }

        /// <summary>
        /// Package name.
        /// </summary>
        public string   PackageName
        {
            get
            {
                // Reads the raw field, which stays null until a populator or the Package Name
                // descriptor's setter assigns it; it is not replaced with String.Empty here.
                return(this.m_vPackageName);
            }

            set
            {
                // Stores the value as given, with no trimming, case change or null check, so later
                // comparisons see exactly what was assigned.
                this.m_vPackageName = value;
            }
        }

        /// <summary>
        /// Overload.
        /// </summary>
        public string   Overload
        {
            get
            {
                // Returns the raw field, which is null until something assigns it, exactly as
                // PackageName does.
                return(this.m_vOverload);
            }

            set
            {
                // Overload is held as a string, so comparisons of it go through the string
                // comparer registered for it below, not a numeric one; for example "10" and "9"
                // are compared as text.
                this.m_vOverload = value;
            }
        }

        /// <summary>
        /// Create the class and register its property descriptor collections.  Property descriptor collections
        /// are registered in class constructor to ensure that plugins can register property descriptors as part
        /// of their own type initialization.
        /// </summary>
        static OracleScPackageMethodArgument()
        {
            OracleScPropertyDescriptorCategory      vPropertyDescriptorDefaultCollectionCategory;

            List<IOracleScObjectGenericPropertyDescriptor>
                                                    vLocalPropertyDescriptorsAll;

            IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;
            
            // Descriptors are gathered in a mutable local list first; the order of the Add calls
            // below is the order in which the read-only collection later exposes them.
            vLocalPropertyDescriptorsAll = new List<IOracleScObjectGenericPropertyDescriptor>();
            
            // A single category instance is created and assigned to every descriptor below, so all
            // of them share one category object and its StateFlags value.
            vPropertyDescriptorDefaultCollectionCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.PackageMethodArgumentBasic);
            vPropertyDescriptorDefaultCollectionCategory.StateFlags = 4u;
            
            // Each getter and setter lambda casts its argument to this class, so calling one with
            // an object of another type throws InvalidCastException. Owner, like most members used
            // below, is not declared in this class and is reached through inheritance.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner", OracleScPropertyDescriptorKind.PackageMethodArgumentOwner, (x => ((OracleScPackageMethodArgument)x).Owner), (x, s) => { ((OracleScPackageMethodArgument)x).Owner = s; }, String.Empty, 0u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Package Name is one of only two descriptors here backed by this class's own fields;
            // the other is Overload. It follows the common string pattern: String.Empty default
            // and the default string comparer.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Package Name", OracleScPropertyDescriptorKind.PackageMethodArgumentPackageName, (x => ((OracleScPackageMethodArgument)x).PackageName), (x, s) => { ((OracleScPackageMethodArgument)x).PackageName = s; }, String.Empty, 16u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Object Name passes the same flag and second numeric values as Package Name and
            // Overload, but a different kind and final number, so each stays a separate
            // descriptor.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Object Name", OracleScPropertyDescriptorKind.PackageMethodArgumentObjectName, (x => ((OracleScPackageMethodArgument)x).ObjectName), (x, s) => { ((OracleScPackageMethodArgument)x).ObjectName = s; }, String.Empty, 16u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);
            
            // Overload uses a String.Empty default and the string comparer, matching the string
            // type of the field it reads and writes.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Overload", OracleScPropertyDescriptorKind.PackageMethodArgumentOverload, (x => ((OracleScPackageMethodArgument)x).Overload), (x, s) => { ((OracleScPackageMethodArgument)x).Overload = s; }, String.Empty, 16u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);
            
            // Position is a non-nullable decimal, so its default is new decimal(), which is 0, and
            // it uses the plain decimal comparer rather than the null-aware one used for the
            // nullable lengths further down.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal>("Position", OracleScPropertyDescriptorKind.PackageMethodArgumentPosition, (x => ((OracleScPackageMethodArgument)x).Position), (x, d) => { ((OracleScPackageMethodArgument)x).Position = d; }, new decimal(), 11u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalComparer, 10550);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Name is the only descriptor in this list whose default is a non-empty string,
            // "RETURN VALUE"; every other string descriptor here defaults to String.Empty.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name", OracleScPropertyDescriptorKind.PackageMethodArgumentName, (x => ((OracleScPackageMethodArgument)x).Name), (x, s) => { ((OracleScPackageMethodArgument)x).Name = s; }, "RETURN VALUE", 3u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Data Type begins a run of string descriptors that share the same numeric flags,
            // default and comparer and differ only in name, kind, lambdas and final number.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Data Type", OracleScPropertyDescriptorKind.PackageMethodArgumentDataType, (x => ((OracleScPackageMethodArgument)x).DataType), (x, s) => { ((OracleScPackageMethodArgument)x).DataType = s; }, String.Empty, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Defaulted is held as a string, not a bool, so it is read, written and compared as
            // text.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Defaulted", OracleScPropertyDescriptorKind.PackageMethodArgumentDefaulted, (x => ((OracleScPackageMethodArgument)x).Defaulted), (x, s) => { ((OracleScPackageMethodArgument)x).Defaulted = s; }, String.Empty, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10400);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Default Value is kept as text regardless of the argument's data type, so it is
            // compared with the string comparer.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Default Value", OracleScPropertyDescriptorKind.PackageMethodArgumentDefaultValue, (x => ((OracleScPackageMethodArgument)x).DefaultValue), (x, s) => { ((OracleScPackageMethodArgument)x).DefaultValue = s; }, String.Empty, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10300);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // For nullable decimals the default is null rather than 0, so a missing length keeps a
            // separate value from a length of zero; these descriptors use the null-aware decimal
            // comparer.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Nullable<decimal>>("Default Length", OracleScPropertyDescriptorKind.PackageMethodArgumentDefaultLength, (x => ((OracleScPackageMethodArgument)x).DefaultLength), (x, d) => { ((OracleScPackageMethodArgument)x).DefaultLength = d; }, null, 1u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10200);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // In/Out is stored as a string and compared as text; the code sets no allowed values.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("In/Out", OracleScPropertyDescriptorKind.PackageMethodArgumentInOut, (x => ((OracleScPackageMethodArgument)x).InOut), (x, s) => { ((OracleScPackageMethodArgument)x).InOut = s; }, String.Empty, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10100);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Data Length, Data Precision and Data Scale are all nullable decimals with a null
            // default and the null-aware comparer, so an unset value stays null.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Nullable<decimal>>("Data Length", OracleScPropertyDescriptorKind.PackageMethodArgumentDataLength, (x => ((OracleScPackageMethodArgument)x).DataLength), (x, d) => { ((OracleScPackageMethodArgument)x).DataLength = d; }, null, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10000);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Nullable<decimal>>("Data Precision", OracleScPropertyDescriptorKind.PackageMethodArgumentDataPrecision, (x => ((OracleScPackageMethodArgument)x).DataPrecision), (x, d) => { ((OracleScPackageMethodArgument)x).DataPrecision = d; }, null, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9900);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Nullable<decimal>>("Data Scale", OracleScPropertyDescriptorKind.PackageMethodArgumentDataScale, (x => ((OracleScPackageMethodArgument)x).DataScale), (x, d) => { ((OracleScPackageMethodArgument)x).DataScale = d; }, null, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9800);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Radix passes the same numeric flag as Default Length and differs from the nullable
            // descriptors around it, which pass 5u.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Nullable<decimal>>("Radix", OracleScPropertyDescriptorKind.PackageMethodArgumentRadix, (x => ((OracleScPackageMethodArgument)x).Radix), (x, d) => { ((OracleScPackageMethodArgument)x).Radix = d; }, null, 1u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9700);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Character Set Name is a plain string descriptor with the shared defaults.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Character Set Name", OracleScPropertyDescriptorKind.PackageMethodArgumentCharacterSetName, (x => ((OracleScPackageMethodArgument)x).CharacterSetName), (x, s) => { ((OracleScPackageMethodArgument)x).CharacterSetName = s; }, String.Empty, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9600);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Type Owner, Type Name, Type Subname and Type Link form a group of string descriptors
            // with identical settings apart from name, kind, lambdas and final number.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Type Owner", OracleScPropertyDescriptorKind.PackageMethodArgumentTypeOwner, (x => ((OracleScPackageMethodArgument)x).TypeOwner), (x, s) => { ((OracleScPackageMethodArgument)x).TypeOwner = s; }, String.Empty, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9500);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Type Name", OracleScPropertyDescriptorKind.PackageMethodArgumentTypeName, (x => ((OracleScPackageMethodArgument)x).TypeName), (x, s) => { ((OracleScPackageMethodArgument)x).TypeName = s; }, String.Empty, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9400);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Type Subname", OracleScPropertyDescriptorKind.PackageMethodArgumentTypeSubname, (x => ((OracleScPackageMethodArgument)x).TypeSubname), (x, s) => { ((OracleScPackageMethodArgument)x).TypeSubname = s; }, String.Empty, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9300);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Type Link", OracleScPropertyDescriptorKind.PackageMethodArgumentTypeLink, (x => ((OracleScPackageMethodArgument)x).TypeLink), (x, s) => { ((OracleScPackageMethodArgument)x).TypeLink = s; }, String.Empty, 5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9200);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // The getter and setter reach the PlsType member, while the display name is "PLS
            // Type".
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("PLS Type", OracleScPropertyDescriptorKind.PackageMethodArgumentPLSType, (x => ((OracleScPackageMethodArgument)x).PlsType), (x, s) => { ((OracleScPackageMethodArgument)x).PlsType = s; }, String.Empty, 1u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9100);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Character Length is a nullable decimal like the other lengths, so it defaults to
            // null and uses the null-aware decimal comparer.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Nullable<decimal>>("Character Length", OracleScPropertyDescriptorKind.PackageMethodArgumentCharacterLength, (x => ((OracleScPackageMethodArgument)x).CharacterLength), (x, d) => { ((OracleScPackageMethodArgument)x).CharacterLength = d; }, null, 1u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9000);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Char Used is the last descriptor added, so it comes last in the registered order.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Char Used", OracleScPropertyDescriptorKind.PackageMethodArgumentCharUsed, (x => ((OracleScPackageMethodArgument)x).CharUsed), (x, s) => { ((OracleScPackageMethodArgument)x).CharUsed = s; }, String.Empty, 1u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 8900);
            vPropertyDescriptor.Category = vPropertyDescriptorDefaultCollectionCategory;
            vLocalPropertyDescriptorsAll.Add(vPropertyDescriptor);

            // Wrapping the local list in ReadOnlyCollection stops callers of the shared
            // collections from adding or removing descriptors, and no other reference to the list
            // remains, so the set is fixed once this constructor ends. The static field
            // initializer runs before this body, so s_vPropertyDescriptorCollections is already
            // non-null here.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vLocalPropertyDescriptorsAll);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleScPackageMethodArgument()
        {
        }

        /// <summary>
        /// Populate the object; some fields maybe be deferred until accessed.
        /// </summary>
        /// <param name="populator">
        /// Object populator.
        /// </param>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // Passing this with its static type OracleScPackageMethodArgument makes the compiler
            // pick the populator overload for that type, so the populator, not this class, decides
            // which fields are filled now and which are deferred.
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
            // Every instance returns an enumerator over the same static descriptor set, and the
            // filtering by type and flags happens entirely in the collections object, so the
            // instance's own values never change which descriptors come back.
            return(OracleScPackageMethodArgument.s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags));
        }
    }
}
