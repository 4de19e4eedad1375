/*
 * Defines the storage settings shared by schema-compare objects and the property descriptors that
 * let generic code read, write, compare and categorise them. OracleScStorageProperties holds
 * owner, tablespace, extent, transaction, freelist and text flag values. It builds descriptor
 * lists that pair a display name and kind with getter and setter delegates, a default, flags, a
 * comparer and an order value. Two lists are cached per class, one built with comparison flags and
 * one without. OracleScTableStorageProperties extends the comparable list with four table-only
 * settings and caches that combined list separately.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Abstract base whose instances are the targets of every descriptor built here; each getter
    /// and setter casts its IOracleScObject argument with `as`, so passing any other object type
    /// yields null and the delegate throws NullReferenceException.
    /// </summary>
    abstract internal class OracleScStorageProperties : OracleScObject
    {
        #region Data members

        /// <summary>
        /// Backing fields are protected so subclasses can fill them directly; the public properties
        /// below are plain pass-throughs with no validation or change tracking.
        /// </summary>
        protected string m_vOwner;
        protected string m_vTablespaceName;
        /// <summary>
        /// The numeric settings are nullable, matching the descriptors' null default and the
        /// null-aware decimal comparer used for each of them.
        /// </summary>
        protected decimal? m_vPercentageFree;
        protected decimal? m_vInitialTransactions;
        protected decimal? m_vMaximumTransactions;
        protected decimal? m_vInitialExtent;
        protected decimal? m_vNextExtent;
        protected decimal? m_vMinimumExtents;
        protected decimal? m_vMaximumExtents;
        protected decimal? m_vPercentageIncrease;
        protected decimal? m_vFreelists;
        protected decimal? m_vFreelistGroups;
        /// <summary>
        /// Logging, partitioned, compression and read-only states are kept as raw strings, so
        /// comparison depends on the string comparer and not on any parsed value.
        /// </summary>
        protected string m_vLogging;
        protected string m_vPartitioned;
        protected string m_vCompression;
        protected string m_vReadOnly;

        /// <summary>
        /// Lazily built cache returned by CompareablePropertyDescriptors; it stays null until the
        /// first read of that property.
        /// </summary>
        static private List<IOracleScObjectGenericPropertyDescriptor> m_compareablePropertyDescriptors = null;
        /// <summary>
        /// Lazily built cache for NonCompareablePropertyDescriptors, kept separate so the two lists
        /// hold different descriptor instances with different flags.
        /// </summary>
        static private List<IOracleScObjectGenericPropertyDescriptor> m_noncompareablePropertyDescriptors = null;

        /// <summary>
        /// The new modifier marks these category objects as hiding any same-named static members
        /// inherited from the base, so descriptors built here and in the table subclass reference
        /// these instances.
        /// </summary>
        protected static new OracleScPropertyDescriptorCategory catBasic = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.Basic);
        protected static new OracleScPropertyDescriptorCategory catStorage = new OracleScPropertyDescriptorCategory("Storage", OracleScPropertyDescriptorCategoryKind.Storage);
        /// <summary>
        /// catRAC and catStatus are declared alongside the others; in this class only catBasic and
        /// catStorage are assigned, while the table subclass also assigns catRAC to Cluster Name.
        /// </summary>
        protected static new OracleScPropertyDescriptorCategory catRAC = new OracleScPropertyDescriptorCategory("RAC", OracleScPropertyDescriptorCategoryKind.RAC);
        protected static new OracleScPropertyDescriptorCategory catStatus = new OracleScPropertyDescriptorCategory("Status", OracleScPropertyDescriptorCategoryKind.Status);
        #endregion

        #region Methods

        /// <summary>
        /// Construct the property descriptors.
        /// </summary>
        /// <param name="bComparable">true - needs to compared</param>
        /// <returns>The constructed list.</returns>
        protected static List<IOracleScObjectGenericPropertyDescriptor> ConstructPropertyDescriptors(bool bComparable)
        {
            // Builds a fresh list on every call; each call creates new descriptor objects, and
            // caching happens only in the two static properties below.
            List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptorList = new List<IOracleScObjectGenericPropertyDescriptor>();

            // Flag value given to the thirteen storage descriptors from Percentage Free through
            // Compression: 1 when bComparable is true and 0 otherwise. For example,
            // ConstructPropertyDescriptors(false) produces a Percentage Free descriptor with flags
            // 0.
            uint uiCompareFlags = 1u;
            // Owner, Name and Tablespace Name ignore this switch and always get their fixed flags
            // (0, 24 and 4), so only the remaining descriptors differ between the comparable and
            // non-comparable lists.
            if (!bComparable)
            {
                uiCompareFlags = 0;
            }

            // Basic Category
            // Owner
            IOracleScObjectGenericPropertyDescriptor propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<String>("Owner", OracleScPropertyDescriptorKind.Owner,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).Owner; },
                    delegate(IOracleScObject x, String s) { (x as OracleScStorageProperties).Owner = s; },
                    String.Empty, 0u, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, (int)OracleScPropertyDescriptorGenericOrder.Owner);
            // Owner uses flags 0u in both lists, a String.Empty default and the default string
            // comparer; the category is set after construction because the descriptor constructor
            // takes no category.
            propertyDescriptor.Category = catBasic;
            propertyDescriptorList.Add(propertyDescriptor);

            // Name
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<String>("Name", OracleScPropertyDescriptorKind.Name,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).Name; },
                    delegate(IOracleScObject x, String s) { (x as OracleScStorageProperties).Name = s; },
                    String.Empty, 24u, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, (int)OracleScPropertyDescriptorGenericOrder.Name);
            // Name reads and writes the Name member inherited from the base object, and carries
            // flags 24u whatever bComparable is.
            propertyDescriptor.Category = catBasic;
            propertyDescriptorList.Add(propertyDescriptor);
            
            // Storage Category
            // Tablespace Name
            propertyDescriptor = 
                new OracleScObjectValuePropertyDescriptor<String>("Tablespace Name", OracleScPropertyDescriptorKind.TablespaceName,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).TablespaceName; },
                    delegate(IOracleScObject x, String s) { (x as OracleScStorageProperties).TablespaceName = s; },
                    String.Empty, 4u, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, (int)OracleScPropertyDescriptorGenericOrder.TablespaceName);
            // Tablespace Name keeps flags 4u in both lists, so building the non-comparable list
            // does not zero it out the way it does for Percentage Free onward.
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // Percentage Free
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Percentage Free", OracleScPropertyDescriptorKind.PercentageFree,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).PercentageFree; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).PercentageFree = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.PercentageFree);
            // Every decimal descriptor pairs a null default with the null-aware decimal comparer,
            // so an unset value on either side is handled by that comparer and not by decimal
            // arithmetic.
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // InitialTransactions
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Initial Transactions", OracleScPropertyDescriptorKind.InitialTransactions,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).InitialTransactions; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).InitialTransactions = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.InitialTrans);
            // The order argument is the matching OracleScPropertyDescriptorGenericOrder member
            // cast to int; the enum member names here are shorter than the kinds (InitialTrans,
            // MaxTrans).
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // MaximumTransactions
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Maximum Transactions", OracleScPropertyDescriptorKind.MaximumTransactions,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).MaximumTransactions; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).MaximumTransactions = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.MaxTrans);
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);
            
            // InitialExtent
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Initial Extent", OracleScPropertyDescriptorKind.InitialExtent,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).InitialExtent; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).InitialExtent = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.InitialExtent);
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // NextExtent
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Next Extent", OracleScPropertyDescriptorKind.NextExtent,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).NextExtent; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).NextExtent = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.NextExtent);
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // MinimumExtents
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Minimum Extents", OracleScPropertyDescriptorKind.MinimumExtents,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).MinimumExtents; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).MinimumExtents = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.MinExtents);
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // MaximumExtents
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Maximum Extents", OracleScPropertyDescriptorKind.MaximumExtents,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).MaximumExtents; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).MaximumExtents = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.MaxExtents);
            // Minimum and maximum extents are separate descriptors with no cross-check; nothing
            // here requires MinimumExtents to be at most MaximumExtents.
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // Percentage Increase
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Percentage Increase", OracleScPropertyDescriptorKind.PercentageIncrease,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).PercentageIncrease; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).PercentageIncrease = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.PercentIncrease);
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // Freelists
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Freelists", OracleScPropertyDescriptorKind.Freelists,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).Freelists; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).Freelists = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.FreeLists);
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // FreelistGroups
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Freelist Groups", OracleScPropertyDescriptorKind.FreelistGroups,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).FreelistGroups; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScStorageProperties).FreelistGroups = d; },
                    (decimal?)null, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.FreelistGroups);
            // Freelist Groups is the last numeric descriptor; the three string flag descriptors
            // that follow use String.Empty defaults and the default string comparer.
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // Logging
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<String>("Logging", OracleScPropertyDescriptorKind.Logging,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).Logging; },
                    delegate(IOracleScObject x, String s) { (x as OracleScStorageProperties).Logging = s; },
                    String.Empty, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, (int)OracleScPropertyDescriptorGenericOrder.Logging);
            // Logging and the two descriptors after it take uiCompareFlags like the numeric ones,
            // so they also drop to 0 in the non-comparable list.
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // Partitioned
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<String>("Partitioned", OracleScPropertyDescriptorKind.Partitioned,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).Partitioned; },
                    delegate(IOracleScObject x, String s) { (x as OracleScStorageProperties).Partitioned = s; },
                    String.Empty, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, (int)OracleScPropertyDescriptorGenericOrder.Partitioned);
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // Compression
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<String>("Compression", OracleScPropertyDescriptorKind.Compression,
                    delegate(IOracleScObject x) { return (x as OracleScStorageProperties).Compression; },
                    delegate(IOracleScObject x, String s) { (x as OracleScStorageProperties).Compression = s; },
                    String.Empty, uiCompareFlags, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, (int)OracleScPropertyDescriptorGenericOrder.Compresiion);
            // Compression is the sixteenth and last descriptor, so the returned list has 16
            // entries in the order added. ReadOnly has a field and property but is not given a
            // descriptor here.
            propertyDescriptor.Category = catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // The caller owns the returned list; when it comes through the cached properties, the
            // same instance is handed to every caller, so any change to it is seen by all users of
            // this class.
            return propertyDescriptorList;       
        }
  
        #endregion

        /// <summary>
        /// Gets the compareable property descriptors.
        /// </summary>
        protected static List<IOracleScObjectGenericPropertyDescriptor> CompareablePropertyDescriptors
        {
            // On the first read this builds the list with bComparable true and stores it; later
            // reads return that same instance without rebuilding.
            get
            {
               // The null check is the only guard; the field is never reset here, so the list is
               // built once for the life of the process.
               if (m_compareablePropertyDescriptors == null)
               {
                   m_compareablePropertyDescriptors = OracleScStorageProperties.ConstructPropertyDescriptors(true);
               }

               return m_compareablePropertyDescriptors;
            }
        }

        /// <summary>
        /// Properties that are are not compareable.
        /// </summary>
        protected static List<IOracleScObjectGenericPropertyDescriptor> NonCompareablePropertyDescriptors
        {
            // Same lazy pattern as the comparable list, calling
            // ConstructPropertyDescriptors(false) so descriptors from Percentage Free onward carry
            // flags 0.
            get
            {
                if (m_noncompareablePropertyDescriptors == null)
                {
                    m_noncompareablePropertyDescriptors = OracleScStorageProperties.ConstructPropertyDescriptors(false);
                }

                return m_noncompareablePropertyDescriptors;
            }
        }

        /// <summary>
        /// Read and written through the Owner descriptor's delegates as well as directly by
        /// callers.
        /// </summary>
        public String Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        /// <summary>
        /// Tablespace name as a raw string; the descriptor default is String.Empty, while the field
        /// itself starts as null until set.
        /// </summary>
        public String TablespaceName
        {
             get { return m_vTablespaceName; }
            set { m_vTablespaceName = value; }
        }

        /// <summary>
        /// Null when not set; the descriptor's null-aware comparer decides how null compares with a
        /// number.
        /// </summary>
        public decimal? PercentageFree
        {
            get { return m_vPercentageFree; }
            set { m_vPercentageFree = value; }
        }

        public decimal? InitialTransactions
        {
            get { return m_vInitialTransactions; }
            set { m_vInitialTransactions = value; }
        }

        public decimal? MaximumTransactions
        {
            get { return m_vMaximumTransactions; }
            set { m_vMaximumTransactions = value; }
        }

        public decimal? InitialExtent
        {
            get { return m_vInitialExtent; }
            set { m_vInitialExtent = value; }
        }

        public decimal? NextExtent
        {
            get { return m_vNextExtent; }
            set { m_vNextExtent = value; }
        }

        public decimal? MinimumExtents
        {
            get { return m_vMinimumExtents; }
            set { m_vMinimumExtents = value; }
        }

        public decimal? MaximumExtents
        {
            get { return m_vMaximumExtents; }
            set { m_vMaximumExtents = value; }
        }

        public decimal? PercentageIncrease
        {
            get { return m_vPercentageIncrease; }
            set { m_vPercentageIncrease = value; }
        }

        public decimal? Freelists
        {
            get { return m_vFreelists; }
            set { m_vFreelists = value; }
        }

        public decimal? FreelistGroups
        {
            get { return m_vFreelistGroups; }
            set { m_vFreelistGroups = value; }
        }

        public String Logging
        {
            get { return m_vLogging; }
            set { m_vLogging = value; }
        }

        public String Partitioned
        {
            get { return m_vPartitioned; }
            set { m_vPartitioned = value; }
        }

        public String Compression
        {
            get { return m_vCompression; }
            set { m_vCompression = value; }
        }

        /// <summary>
        /// ReadOnly is stored like the other flag strings but sits outside the descriptor lists, so
        /// descriptor-driven comparison and display do not include it.
        /// </summary>
        public String ReadOnly
        {
            get { return m_vReadOnly; }
            set { m_vReadOnly = value; }
        }

    }
    
    /// <summary>
    /// Adds four table settings and a third cached descriptor list that starts from the base
    /// class's comparable list and appends descriptors for these settings.
    /// </summary>
    abstract internal class OracleScTableStorageProperties : OracleScStorageProperties
    {
        /// <summary>
        /// Cache for TableStoargePropertyDescriptors, separate from the base caches and null until
        /// first read.
        /// </summary>
        static List<IOracleScObjectGenericPropertyDescriptor> m_tableStoargePropertyDescriptors = null;
        /// <summary>
        /// Table-only values are protected for direct use by subclasses, like the base fields.
        /// </summary>
        protected decimal? m_vPercentageUsed;
        protected String m_vCompressFor;
        protected String m_vNested;
        protected String m_vClusterName;

        /// <summary>
        /// The first read builds the table list, which in turn forces the base comparable list to
        /// be built and cached if it is not yet.
        /// </summary>
        protected static List<IOracleScObjectGenericPropertyDescriptor> TableStoargePropertyDescriptors
        {
             get
             {
                // Built once and reused; callers share one list instance, as with the base caches.
                if (m_tableStoargePropertyDescriptors == null)
                {
                    m_tableStoargePropertyDescriptors = OracleScTableStorageProperties.ConstructTableStoragePropertyDescriptors();
                }

                return m_tableStoargePropertyDescriptors;
             }
        }

        /// <summary>
        /// Nullable like the base numeric settings, and compared with the same null-aware decimal
        /// comparer.
        /// </summary>
        public decimal? PercentageUsed
        {
            get { return m_vPercentageUsed; }
            set { m_vPercentageUsed = value; }
        }

        public String CompressFor
        {
            get { return m_vCompressFor; }
            set { m_vCompressFor = value; }
        }

        public String Nested
        {
            get { return m_vNested; }
            set { m_vNested = value; }
        }

        /// <summary>
        /// Cluster name as a raw string; its descriptor is the only one placed in the RAC category.
        /// </summary>
        public String ClusterName
        {
            get { return m_vClusterName; }
            set { m_vClusterName = value; }
        }

        /// <summary>
        /// Construct the property descriptors.
        /// </summary>
        /// <returns>The constructed list.</returns>
        protected static List<IOracleScObjectGenericPropertyDescriptor> ConstructTableStoragePropertyDescriptors()
        {
            // Result order is the 16 base comparable descriptors followed by Percentage Used,
            // Compress For, Nested and Cluster Name, giving 20 entries.
            List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptorList = new List<IOracleScObjectGenericPropertyDescriptor>();

            // Populate the comparable first
            propertyDescriptorList.AddRange(OracleScStorageProperties.CompareablePropertyDescriptors);

            // PercentageUsed
            IOracleScObjectGenericPropertyDescriptor propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<decimal?>("Percentage Used", OracleScPropertyDescriptorKind.PercentageUsed,
                    delegate(IOracleScObject x) { return (x as OracleScTableStorageProperties).PercentageUsed; },
                    delegate(IOracleScObject x, decimal? d) { (x as OracleScTableStorageProperties).PercentageUsed = d; },
                    (decimal?)null, 1u, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, (int)OracleScPropertyDescriptorGenericOrder.PercentUsed);
            // The four table descriptors use a fixed 1u flag, matching the value the comparable
            // base list gives its switchable descriptors, and cast to
            // OracleScTableStorageProperties, so they only work on table storage objects.
            propertyDescriptor.Category = OracleScStorageProperties.catStorage;
            propertyDescriptorList.Add(propertyDescriptor);
                
            // Compress For
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<String>("Compress For", OracleScPropertyDescriptorKind.CompressFor,
                    delegate(IOracleScObject x) { return (x as OracleScTableStorageProperties).CompressFor; },
                    delegate(IOracleScObject x, String s) { (x as OracleScTableStorageProperties).CompressFor = s; },
                    String.Empty, 1u, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, (int)OracleScPropertyDescriptorGenericOrder.CompressFor);
            // Compress For is a separate string from the base Compression setting and has its own
            // kind and order value.
            propertyDescriptor.Category = OracleScStorageProperties.catStorage;
            propertyDescriptorList.Add(propertyDescriptor);

            // Nested
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<String>("Nested", OracleScPropertyDescriptorKind.Nested,
                    delegate(IOracleScObject x) { return (x as OracleScTableStorageProperties).Nested; },
                    delegate(IOracleScObject x, String s) { (x as OracleScTableStorageProperties).Nested = s; },
                    String.Empty, 1u, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, (int)OracleScPropertyDescriptorGenericOrder.Nested);
            // Nested goes in the Basic category, not Storage, so it is grouped with Owner and
            // Name.
            propertyDescriptor.Category = OracleScStorageProperties.catBasic;
            propertyDescriptorList.Add(propertyDescriptor);

            // ClusterName
            propertyDescriptor =
                new OracleScObjectValuePropertyDescriptor<String>("Cluster Name", OracleScPropertyDescriptorKind.ClusterName,
                    delegate(IOracleScObject x) { return (x as OracleScTableStorageProperties).ClusterName; },
                    delegate(IOracleScObject x, String s) { (x as OracleScTableStorageProperties).ClusterName = s; },
                    String.Empty, 1u, 0,
                    OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, (int)OracleScPropertyDescriptorGenericOrder.Cluster);
            // Cluster Name is assigned catRAC, the only use of that category in this code.
            propertyDescriptor.Category = OracleScStorageProperties.catRAC;
            propertyDescriptorList.Add(propertyDescriptor);

            // AddRange copies references, so the first 16 entries are the same descriptor objects
            // held in the base comparable cache; changing one of them, such as its Category,
            // changes it in both lists.
            return propertyDescriptorList;
        }
    }
}
