/*
 * Represents a relational view as a schema-compare object: it reports RelationalView as its type,
 * owns a column collection, and exposes Owner, Name, Text, Read Only and Columns through property
 * descriptors. The descriptors are built once in the static constructor and shared by every
 * instance; each reads or writes the view through delegates that cast the passed object with as,
 * so the object given to them must be an OracleScRelationalView. PopulateObjectData hands the view
 * back to the populator to be filled.
 */
using System.Collections.Generic;
using Oracle.VsDevTools.Xsl;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScRelationalView : OracleScView
    {
        #region Constructors

        public OracleScRelationalView()
            : base()
        { }

        #endregion

        #region Overriden Abstract base class methods

        /// <summary>
        /// Fixed for every instance of this class.
        /// </summary>
        public override OracleScObjectType ObjectType
        {
            get { return OracleScObjectType.RelationalView; }
        }

        /// <summary>
        /// Get the enumerator for all or some categories.
        /// </summary>
        /// <param name="type">Property descriptor type.</param>
        /// <param name="flags">Property descriptor flags.</param>
        /// <returns>Get property descriptors enumerator.</returns>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // Filtering by type and flags is left to the shared collection built in the static
            // constructor.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // Passes this with its static type OracleScRelationalView, so the populator's overload
            // for that type is chosen.
            populator.PopulateObjectData(this);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Always the instance created with the object; there is no setter, so callers fill it in
        /// place.
        /// </summary>
        public OracleScViewColumnCollection Columns
        {
            get { return (m_vColumns); }
        }

        #endregion

        #region Static Data
        /// <summary>
        /// Shared by every view and set once by the static constructor.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
        static OracleScRelationalView()
        {
            s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

            // Basic Category
            OracleScPropertyDescriptorCategory basicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.RelationalViewBasic);
            // Every descriptor below is placed in this single Basic category.
            basicCategory.StateFlags = 4u;

            List<IOracleScObjectGenericPropertyDescriptor> basicDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
            // Each value descriptor takes a name, a kind, get and set delegates, an empty-string
            // default, flags, state flags, the default string comparer and a priority; priorities
            // fall from 11000 for Owner to 7000 for Columns.
            IOracleScObjectGenericPropertyDescriptor descriptor = new OracleScObjectValuePropertyDescriptor<string>
                ("Owner",
                       OracleScPropertyDescriptorKind.RelationalViewOwner,
                       delegate(IOracleScObject o)
                       {
                           return ((o as OracleScRelationalView).Owner);
                       },
                       delegate(IOracleScObject o, string s)
                       {
                           (o as OracleScRelationalView).Owner = s;
                       },
                       string.Empty,
                       16u,
                       (uint)OracleScPropertyDescriptorStateFlags.None,
                       OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                       11000);
            descriptor.Category = basicCategory;
            basicDescriptors.Add(descriptor);

            descriptor = new OracleScObjectValuePropertyDescriptor<string>
                ("Name",
                       OracleScPropertyDescriptorKind.RelationalViewName,
                       delegate(IOracleScObject o)
                       {
                           return ((o as OracleScRelationalView).Name);
                       },
                       delegate(IOracleScObject o, string s)
                       {
                           (o as OracleScRelationalView).Name = s;
                       },
                       string.Empty,
                       11u,
                       (uint)OracleScPropertyDescriptorStateFlags.None,
                       OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                       10900);
            descriptor.Category = basicCategory;
            basicDescriptors.Add(descriptor);

            descriptor = new OracleScObjectValuePropertyDescriptor<string>
                ("Text",
                       OracleScPropertyDescriptorKind.RelationalViewText,
                       delegate(IOracleScObject o)
                       {
                           return ((o as OracleScRelationalView).Text);
                       },
                       delegate(IOracleScObject o, string s)
                       {
                           (o as OracleScRelationalView).Text = s;
                       },
                       string.Empty,
                       5u,
                       (uint)OracleScPropertyDescriptorStateFlags.None,
                       OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                       10800);
            descriptor.Category = basicCategory;
            basicDescriptors.Add(descriptor);

            // Read Only is held as a string, not a bool, and compared with the same string
            // comparer as the other values.
            descriptor = new OracleScObjectValuePropertyDescriptor<string>
                ("Read Only",
                       OracleScPropertyDescriptorKind.RelationalViewReadOnly,
                       delegate(IOracleScObject o)
                       {
                           return ((o as OracleScRelationalView).ReadOnly);
                       },
                       delegate(IOracleScObject o, string s)
                       {
                           (o as OracleScRelationalView).ReadOnly = s;
                       },
                       string.Empty,
                       5u,
                       (uint)OracleScPropertyDescriptorStateFlags.None,
                       OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                       10700);
            descriptor.Category = basicCategory;
            basicDescriptors.Add(descriptor);

            // The collection descriptor gets only a getter; writes through it reach the
            // descriptor's empty setter, so Columns changes only by editing the returned
            // collection.
            descriptor = new OracleScCollectionPropertyDescriptor
                ("Columns",
                       OracleScPropertyDescriptorKind.RelationalViewColumns,
                       OracleScObjectType.ViewColumn,
                       delegate(IOracleScObject o)
                       {
                           return ((o as OracleScRelationalView).Columns);
                       },
                       3u,
                       (uint)OracleScPropertyDescriptorStateFlags.None,
                       7000);
            descriptor.Category = basicCategory;
            basicDescriptors.Add(descriptor);


            // Unlike the triggers container, this list is not sorted by priority, so descriptors
            // stay in the order added, which here already falls by priority.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
                new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(basicDescriptors);
        }
        #endregion

        #region Private/Protected Data Members

        /// <summary>
        /// Created per instance and never replaced, so Columns is never null.
        /// </summary>
        protected OracleScViewColumnCollection m_vColumns = new OracleScViewColumnCollection();
        #endregion


    }

}
