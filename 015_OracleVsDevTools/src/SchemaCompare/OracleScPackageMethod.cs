/*
 * Describes one method declared inside a database package as a comparable schema object, adding a
 * package name, an overload string and an argument collection to the members it inherits from
 * OracleScCodeObject. A static constructor builds a read-only list of property descriptors once
 * for the type. Each descriptor reads and writes an instance through delegates that cast it to
 * this class. Every instance answers descriptor queries from that shared list, makes itself the
 * parent of its own argument collection, and hands itself to a populator by its concrete type when
 * data is loaded.
 */
using System.Collections;
using System.Collections.ObjectModel;
using DevPart = Microsoft.VisualStudio.Data.Services.SupportEntities;
using VsdataCore = Microsoft.VisualStudio.Data.Core;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Per-instance state declared here is only PackageName, Overload and Arguments; Owner, Name
    /// and the flag-like string properties reached by the descriptor delegates are inherited.
    /// </summary>
    class OracleScPackageMethod : OracleScCodeObject
    {
        /// <summary>
        /// Returns the same constant for every instance, so the reported kind never depends on
        /// populated data.
        /// </summary>
        public override OracleScObjectType ObjectType
        {
            get
            {
                return OracleScObjectType.PackageMethod;
            }
        }

        /// <summary>
        /// Backed by m_vPackageName, which starts as null; the "Package Name" descriptor reads and
        /// writes through this property, so any check added to the setter also applies to
        /// descriptor writes.
        /// </summary>
        public string PackageName
        {
            get
            {
                return (this.m_vPackageName);
            }
            set
            {
                this.m_vPackageName = value;
            }
        }


        /// <summary>
        /// Null until set; the "Overload" descriptor gets and sets it through this property and
        /// receives the same default string comparer as the other text values.
        /// </summary>
        public string Overload
        {
            get
            {
                return m_vOverload;
            }
            set
            {
                m_vOverload = value;
            }
        }

        /// <summary>
        /// Has no setter. The instance keeps one collection for its lifetime, created by the field
        /// initializer and parented in the constructor, and the "Arguments" collection descriptor
        /// reaches it only through this getter.
        /// </summary>
        public OracleScPackageMethodArgumentCollection Arguments
        {
            get
            {
                return this.m_vArguments;
            }
        }

        /// <summary>
        /// Shared by all instances and filled only in the static constructor. That constructor
        /// completes before the first instance is created or any static member is used, so
        /// GetPropertyDescriptorsEnumerator never sees it unset.
        /// </summary>
        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

        /// <summary>
        /// Builds ten value descriptors and one collection descriptor, all in the single "Basic"
        /// category, and publishes them in the order they are added. Each delegate casts its
        /// IOracleScObject argument to OracleScPackageMethod, so handing a descriptor an object of
        /// another type throws InvalidCastException.
        /// </summary>
        static OracleScPackageMethod()
        {
            s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();

            // Every descriptor below is given this same category instance, so a reference
            // comparison of their Category values treats them as one group.
            OracleScPropertyDescriptorCategory generalCategory = new OracleScPropertyDescriptorCategory(
                                                                                                        "Basic",
                                                                                                        OracleScPropertyDescriptorCategoryKind.PackageMethodBasic                  
                                                                                                        );

            // StateFlags is a uint, hence the cast of the DefaultComparable flag value.
            generalCategory.StateFlags = (uint)OracleScPropertyDescriptorFlags.DefaultComparable;

            // Filled as a mutable list and wrapped read-only at the end, so the published
            // collection cannot be used to add or remove descriptors.
            List<IOracleScObjectGenericPropertyDescriptor> allPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

             // Reused for each descriptor in turn; each one is fully set up and added to the list
             // before the variable is overwritten.
             IOracleScObjectGenericPropertyDescriptor property;

             // The constructor takes a name, a kind, a getter and a setter delegate, string.Empty,
             // two uint values, a comparer and an integer. Across the value descriptors that
             // integer falls by 100 each time, from 11000 here to 10100 for AuthID. Owner is not
             // declared in this class, so both delegates reach the inherited property.
             property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                           "Owner",
                                                                           OracleScPropertyDescriptorKind.PackageMethodOwner, 
                                                                           delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).Owner; },
                                                                           delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).Owner = s; },
                                                                           string.Empty,
                                                                           0u,
                                                                           0u,
                                                                           OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                           11000
                                                                         );

            // Assigned on each descriptor before it is added, because nothing later in the
            // constructor goes back over the list to set it.
            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // The descriptor name contains a space, unlike the PackageName property it maps to, so
            // any lookup keyed by descriptor name must use "Package Name".
            property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                          "Package Name",
                                                                          OracleScPropertyDescriptorKind.PackageMethodPackageName, 
                                                                          delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).PackageName; },
                                                                          delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).PackageName = s; },
                                                                          string.Empty,
                                                                          24u,
                                                                          0u,
                                                                          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                          10900
                                                                        );

            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // Name is inherited like Owner; it and Overload share 11u as their first uint value.
            property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                         "Name",
                                                                         OracleScPropertyDescriptorKind.PackageMethodName, 
                                                                         delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).Name; },
                                                                         delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).Name = s; },
                                                                         string.Empty,
                                                                         11u,
                                                                         0u,
                                                                         OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                         10800
                                                                       );

            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // Gets and sets the Overload property declared in this class, unlike Owner and Name,
            // which come from the base.
            property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                         "Overload",
                                                                         OracleScPropertyDescriptorKind.PackageMethodOverload, 
                                                                         delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).Overload; },
                                                                         delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).Overload = s; },
                                                                         string.Empty,
                                                                         11u,
                                                                         0u,
                                                                         OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                         10700
                                                                       );
            
            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // Aggregate, Pipelined, Parallel, Interface and Deterministic are typed as strings,
            // not booleans. The setter therefore stores whatever text the populator supplies, and
            // the string comparer is what decides whether two values match. All five use 1u as
            // their first uint value.
            property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                          "Aggregate",
                                                                          OracleScPropertyDescriptorKind.PackageMethodAggregate, 
                                                                          delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).Aggregate; },
                                                                          delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).Aggregate = s; },
                                                                          string.Empty,
                                                                          1u,
                                                                          0u,
                                                                          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                          10600
                                                                         );

            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // Same shape as Aggregate, with the integer stepped down to 10500.
            property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                          "Pipelined",
                                                                          OracleScPropertyDescriptorKind.PackageMethodPipelined, 
                                                                          delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).Pipelined; },
                                                                          delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).Pipelined = s; },
                                                                          string.Empty,
                                                                          1u,
                                                                          0u,
                                                                          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                          10500
                                                                         );

            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // Same shape again, with 10400.
            property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                          "Parallel",
                                                                          OracleScPropertyDescriptorKind.PackageMethodParallel, 
                                                                          delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).Parallel; },
                                                                          delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).Parallel = s; },
                                                                          string.Empty,
                                                                          1u,
                                                                          0u,
                                                                          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                          10400
                                                                         );

            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // Same shape again, with 10300.
            property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                          "Interface",
                                                                          OracleScPropertyDescriptorKind.PackageMethodInterface, 
                                                                          delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).Interface; },
                                                                          delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).Interface = s; },
                                                                          string.Empty,
                                                                          1u,
                                                                          0u,
                                                                          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                          10300
                                                                         );

            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // Last of the five flag-like strings, with 10200.
            property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                          "Deterministic",
                                                                          OracleScPropertyDescriptorKind.PackageMethodDeterministic, 
                                                                          delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).Deterministic; },
                                                                          delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).Deterministic = s; },
                                                                          string.Empty,
                                                                          1u,
                                                                          0u,
                                                                          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                          10200
                                                                        );

            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // AuthID also stays a string, with 5u as its first uint value; it is the last value
            // descriptor before the collection descriptor.
            property = new OracleScObjectValuePropertyDescriptor<string>(
                                                                         "AuthID",
                                                                         OracleScPropertyDescriptorKind.PackageMethodAuthID,
                                                                         delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).AuthID; },
                                                                         delegate(IOracleScObject x, string s) { ((OracleScPackageMethod)x).AuthID = s; },
                                                                         string.Empty,
                                                                         5u,
                                                                         0u,
                                                                         OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                         10100
                                                              );

            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);

            // Unlike the value descriptors, it has only a getter, with no setter, comparer or
            // string.Empty value. It names OracleScObjectType.PackageMethodArgument as the element
            // type, which tells a consumer what type the items in Arguments have.
            property = new OracleScCollectionPropertyDescriptor(
                                                                "Arguments", 
                                                                OracleScPropertyDescriptorKind.PackageMethodArguments, 
                                                                OracleScObjectType.PackageMethodArgument,
                                                                delegate(IOracleScObject x) { return ((OracleScPackageMethod)x).Arguments; },
                                                                3u,
                                                                0u,
                                                                7000
                                                               );

            property.Category = generalCategory;

            allPropertyDescriptors.Add(property);
                       
            // ReadOnlyCollection wraps the list without copying it; the local list goes out of
            // scope here, so the wrapper holds the only remaining reference.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(allPropertyDescriptors);
        }

        /// <summary>
        /// Field initializers run before this body, so m_vArguments already exists; setting its
        /// Parent links the collection back to this method.
        /// </summary>
        public OracleScPackageMethod()
        {
            this.m_vArguments.Parent = this;
        }

        /// <summary>
        /// Protected, so a subclass that replaces this collection must also set the new
        /// collection's Parent, as the constructor does for this one.
        /// </summary>
        protected OracleScPackageMethodArgumentCollection m_vArguments = new OracleScPackageMethodArgumentCollection();

        /// <summary>
        /// Null until populated, while the descriptor is built with string.Empty, so a null value
        /// and an empty value are separate states.
        /// </summary>
        protected string m_vPackageName = null;

        protected string m_vOverload = null;

        /// <summary>
        /// The override is chosen by the runtime type, and passing this with its static type
        /// OracleScPackageMethod makes the compiler bind to the populator overload that best
        /// matches that type.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData(this);
        }
        
        /// <summary>
        /// Answers from the shared static collection for every instance, passing type and flags
        /// through unchanged, so per-instance state never affects which descriptors are returned.
        /// </summary>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }
    }
}
