/*
 * Holds the index storage values compared for index-organized tables and table indexes, on top of
 * the general storage properties. It also builds one shared list of property descriptors through
 * which those values are read, written and compared. The list is created lazily the first time
 * IdxPropertyDescriptors is read. Each concrete subclass copies it into its own read-only
 * descriptor collection in its static constructor. Every descriptor pairs a display name and kind
 * with a getter and a setter that cast the object to this class, so using one on an unrelated type
 * throws InvalidCastException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Abstract class
    /// </summary>
    abstract internal class OracleScIdxStorageProperties : OracleScStorageProperties
    {
        /// <summary>
        /// The three numeric values start as null and stay null until a populator sets them.
        /// </summary>
        protected decimal? m_vPercentageThreshold = null;
        protected decimal? m_vIncludeColumn = null;
        protected decimal? m_vPrefixLength = null;
        protected string m_vGenerated;
        protected string m_vIndexName;

        #region Properties

        public decimal? PercentageThreshold
        {
            get { return m_vPercentageThreshold; }
            set { m_vPercentageThreshold = value; }
        }
        public decimal? IncludeColumn
        {
            get { return m_vIncludeColumn; }
            set { m_vIncludeColumn = value; }
        }

        public decimal? PrefixLength
        {
            get { return m_vPrefixLength; }
            set { m_vPrefixLength = value; }
        }

        public string Generated
        {
            get { return m_vGenerated; }
            set { m_vGenerated = value; }
        }
        public string IndexName
        {
            get { return m_vIndexName;}
            set { m_vIndexName = value;}
        }

        #endregion

        #region Index property descriptors

        /// <summary>
        /// Backing field for the shared list; it stays null until IdxPropertyDescriptors is first
        /// read.
        /// </summary>
        private static List<IOracleScObjectGenericPropertyDescriptor> m_idxPropertyDescriptors;
        protected static List<IOracleScObjectGenericPropertyDescriptor> IdxPropertyDescriptors
        {
            get
            {
                // Built on the first read and reused after that, so every subclass holds
                // references to the same descriptor objects.
                if (m_idxPropertyDescriptors == null)
                    m_idxPropertyDescriptors = ConstructIndexPropertyDescriptors();
                return m_idxPropertyDescriptors;
            }
        }

        /// <summary>
        /// Starts from the comparable descriptors inherited from the base class. It then appends
        /// five index descriptors in a fixed order: percentage threshold, include column,
        /// generated, prefix length and name.
        /// </summary>
        protected static List<IOracleScObjectGenericPropertyDescriptor> ConstructIndexPropertyDescriptors()
        {
            List<IOracleScObjectGenericPropertyDescriptor> lst = new List<IOracleScObjectGenericPropertyDescriptor>();
            lst.AddRange(CompareablePropertyDescriptors);
            IOracleScObjectGenericPropertyDescriptor desc;

            // The numeric descriptors default to null and use the decimal null comparer. The
            // string descriptors further down default to string.Empty and use the string comparer.
            desc = new OracleScObjectValuePropertyDescriptor<decimal?>(
                        "Percentage Threshold",
                        OracleScPropertyDescriptorKind.IndexPercentageThreshold,
                        x => ((OracleScIdxStorageProperties)x).PercentageThreshold,
                        (x, d) => { ((OracleScIdxStorageProperties)x).PercentageThreshold = d; },
                        null,
                        1U,0U,
                        OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                        9400);
            desc.Category = catStorage;
            lst.Add(desc);

            //Index Include Column
            desc = new OracleScObjectValuePropertyDescriptor<decimal?>(
                        "Include Column",
                        OracleScPropertyDescriptorKind.IndexIncludeColumn,
                        x => ((OracleScIdxStorageProperties)x).IncludeColumn,
                        (x, d) => { ((OracleScIdxStorageProperties)x).IncludeColumn = d; },
                        null,
                        1U, 0U,
                        OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                        9300);
            desc.Category = catStorage;
            lst.Add(desc);

            // Generated is compared as a string, unlike the three numeric values around it.
            desc = new OracleScObjectValuePropertyDescriptor<string>(
                        "Generated",
                        OracleScPropertyDescriptorKind.IndexGenerated,
                        x => ((OracleScIdxStorageProperties)x).Generated,
                        (x, s) => { ((OracleScIdxStorageProperties)x).Generated = s; },
                        string.Empty,
                        1U,0U,
                        OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                        9200);
            desc.Category = catStorage;
            lst.Add(desc);

            desc = new OracleScObjectValuePropertyDescriptor<decimal?>(
                        "Prefix Length",
                        OracleScPropertyDescriptorKind.IndexPrefixLength,
                        x => ((OracleScIdxStorageProperties)x).PrefixLength,
                        (x, d) => { ((OracleScIdxStorageProperties)x).PrefixLength = d; },
                        null,
                        1U,0U,
                        OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                        9100);
            desc.Category = catStorage;
            lst.Add(desc);

            // The name descriptor is the only one here passed 18U rather than 1U as its first
            // numeric argument.
            desc = new OracleScObjectValuePropertyDescriptor<string>(
                        "Name",
                        OracleScPropertyDescriptorKind.IndexName,
                        x => ((OracleScIdxStorageProperties)x).IndexName,
                        (x, s) => { ((OracleScIdxStorageProperties)x).IndexName = s; },
                        string.Empty,
                        18U,0U,
                        OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                        9000);
            // The name goes into the basic category, while the other four values go into the
            // storage category.
            desc.Category = catBasic;
            lst.Add(desc);

            return lst;
        }
        #endregion
    }

    /// <summary>
    /// Storage properties of a table index, a composite object whose descriptor set is exactly the
    /// shared index list.
    /// </summary>
    internal class OracleScTableIndexStorageProperties : OracleScIdxStorageProperties
    {
        #region object type

        public override OracleScObjectType ObjectType { get { return OracleScObjectType.TableIndexStorageProperties; } }
        public override OracleScObjectStructuralType StructuralType { get { return OracleScObjectStructuralType.Composite; } }
        #endregion

        #region Property descriptor collections

        /// <summary>
        /// The field initializer runs before the static constructor body, so the collection already
        /// exists when the constructor fills it.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();


        static OracleScTableIndexStorageProperties()
        {
            List<IOracleScObjectGenericPropertyDescriptor> lst = new List<IOracleScObjectGenericPropertyDescriptor>();
            // Copies the shared list into a new list before wrapping it read-only, so later
            // changes to the shared list do not reach this collection.
            lst.AddRange(IdxPropertyDescriptors);
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(lst);
        }

        /// <summary>
        /// Filtering by descriptor type and flags is left to the collection built in the static
        /// constructor.
        /// </summary>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return (s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags));
        }
        #endregion

        /// <summary>
        /// Passes this object to the populator, and the overload is chosen at compile time for this
        /// class's own type. The IOT index classes instead cast to the base class first.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData(this);
        }   
    }
}
