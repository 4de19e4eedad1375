/*
 * Models, for schema compare, a column of a foreign key's referenced constraint. It adds a parent
 * table name and a parent constraint name to the inherited constraint-column data, and reports a
 * fixed object type. A static constructor builds a single read-only list of seven property
 * descriptors that every instance shares through GetPropertyDescriptorsEnumerator. Each descriptor
 * pairs a display name and a descriptor kind with getter and setter delegates, a default value,
 * numeric arguments and a comparer. PopulateObjectData hands the instance to a populator supplied
 * by the caller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Owner, TableName, ConstraintName, ColumnPosition and ColumnName come from
    /// OracleScConstraintColumn, as the descriptor delegates below show. This class adds only the
    /// two parent names.
    /// </summary>
    internal class OracleScForeignKeyReferencedConstraintColumn : OracleScConstraintColumn
    {
        #region --- Protected member variables ---
        /// <summary>
        /// Parent table name of the Foreign Key Reference Column.
        /// </summary>
        protected string m_vParentTableName;

        /// <summary>
        /// Parent constraint name of the Foreign Key Reference Column.
        /// </summary>
        protected string m_vParentConstraintName;
        #endregion --- Protected member variables ---

        #region --- Constructor ---
        /// <summary>
        /// Construct a Schema Compare Constraint Column object.
        /// </summary>
        public OracleScForeignKeyReferencedConstraintColumn()
        {
        }
        #endregion --- Constructor ---

        #region --- Public members ---

        /// <summary>
        /// Gets the object type.
        /// </summary>
        public override OracleScObjectType ObjectType
        {
            get
            {
                // A fixed value, independent of instance state, which lets callers tell this
                // column apart from other schema-compare objects.
                return OracleScObjectType.ForeignKeyReferenceConstraintColumn;
            }
        }

        /// <summary>
        /// Gets/Sets the Foreign Key parent table name.
        /// </summary>
        public string ParentTableName
        {
            get
            {
                // Read and written by the Parent Table Name descriptor's delegates.
                return m_vParentTableName;
            }
            set
            {
                // Stored without checks. The field starts as null, although the matching
                // descriptor's default is string.Empty.
                m_vParentTableName = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Foreign Key parent constraint.
        /// </summary>
        public string ParentConstraintName
        {
            get
            {
                // Read and written by the Parent Constraint Name descriptor's delegates.
                return m_vParentConstraintName;
            }
            set
            {
                // Like ParentTableName: stored as given, and null until set.
                m_vParentConstraintName = value;
            }
        }
        #endregion --- Public members ---

        #region --- Schema Compare Constraint Column Support ---

        #region --- Static members ---
        /// <summary>
        /// Declare the property descriptor collections and categories.
        /// </summary>
        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();


        /// <summary>
        /// Implement the same property descriptors for every instance of this type.
        /// </summary>
        static OracleScForeignKeyReferencedConstraintColumn()
        {
            // One category object is shared by all seven descriptors. Its StateFlags is set here,
            // once, before any descriptor is built.
            OracleScPropertyDescriptorCategory basic = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.ConstraintColumnBasic);
            basic.StateFlags = 4u;
            // This variable is reused for each descriptor. Every descriptor is given the Basic
            // category and then added to allPropertyDescriptors, so a new entry needs both steps
            // to appear in the shared collection.
            IOracleScObjectGenericPropertyDescriptor propertyDescriptor;
            List<IOracleScObjectGenericPropertyDescriptor> allPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

            #region --- ParentTableName ---
            // The getter and setter cast with as. Handing them an object of another type yields
            // null and then a NullReferenceException, so only instances of this class work with
            // the two parent-name descriptors. The last argument falls from 11900 here to 10600
            // for Column Name, in the order the entries are added.
            propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Parent Table Name",
                                                                                  OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintParentTableName,
                                                                                  delegate(IOracleScObject x) { return (x as OracleScForeignKeyReferencedConstraintColumn).ParentTableName; },
                                                                                  delegate(IOracleScObject x, string s) { (x as OracleScForeignKeyReferencedConstraintColumn).ParentTableName = s; },
                                                                                  string.Empty,
                                                                                  16u,
                                                                                   0,
                                                                                  OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                                  11900);
            propertyDescriptor.Category = basic;
            allPropertyDescriptors.Add(propertyDescriptor);
            #endregion

            #region --- ParentConstraintName ---
            // Same shape as Parent Table Name, with the same default and flag value, but reads and
            // writes ParentConstraintName.
            propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Parent Constraint Name",
                                                                                  OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintParentConstraintName,
                                                                                  delegate(IOracleScObject x) { return (x as OracleScForeignKeyReferencedConstraintColumn).ParentConstraintName; },
                                                                                  delegate(IOracleScObject x, string s) { (x as OracleScForeignKeyReferencedConstraintColumn).ParentConstraintName = s; },
                                                                                  string.Empty,
                                                                                  16u,
                                                                                   0,
                                                                                  OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                                  11800);
            propertyDescriptor.Category = basic;
            allPropertyDescriptors.Add(propertyDescriptor);
            #endregion

            #region --- Owner ---
            // From here on the delegates cast to the base OracleScConstraintColumn, so these
            // descriptors reach the inherited properties. Owner passes 0 where the parent-name
            // entries pass 16u.
            propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner",
                                                                                  OracleScPropertyDescriptorKind.ConstraintColumnOwner,
                                                                                  delegate(IOracleScObject x) { return (x as OracleScConstraintColumn).Owner; },
                                                                                  delegate(IOracleScObject x, string s) { (x as OracleScConstraintColumn).Owner = s; },
                                                                                  string.Empty,
                                                                                  0,
                                                                                   0,
                                                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                                   11000);
            propertyDescriptor.Category = basic;
            allPropertyDescriptors.Add(propertyDescriptor);
            #endregion

            #region --- TableName ---
            // Table Name, and Constraint Name after it, pass 4u, the same value given to the Basic
            // category's StateFlags.
            propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Table Name",
                                                                                  OracleScPropertyDescriptorKind.ConstraintColumnTableName,
                                                                                  delegate(IOracleScObject x) { return (x as OracleScConstraintColumn).TableName; },
                                                                                  delegate(IOracleScObject x, string s) { (x as OracleScConstraintColumn).TableName = s; },
                                                                                  string.Empty,
                                                                                  4u,
                                                                                   0,
                                                                                  OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                                  10900);
            propertyDescriptor.Category = basic;
            allPropertyDescriptors.Add(propertyDescriptor);
            #endregion

            #region --- ConstraintName ---
            // Same shape as Table Name, reading and writing the inherited ConstraintName with the
            // string comparer.
            propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Constraint Name",
                                                                                  OracleScPropertyDescriptorKind.ConstraintColumnConstraintName,
                                                                                  delegate(IOracleScObject x) { return (x as OracleScConstraintColumn).ConstraintName; },
                                                                                  delegate(IOracleScObject x, string s) { (x as OracleScConstraintColumn).ConstraintName = s; },
                                                                                  string.Empty,
                                                                                  4u,
                                                                                   0,
                                                                                  OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                                  10800);
            propertyDescriptor.Category = basic;
            allPropertyDescriptors.Add(propertyDescriptor);
            #endregion

            #region --- ColumnPosition ---
            // The only descriptor that is not a string: ColumnPosition is a nullable decimal with
            // a default of 1. It is compared with s_vDefaultDecimalNullComparer instead of the
            // string comparer.
            propertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Column Position",
                                                                                  OracleScPropertyDescriptorKind.ConstraintColumnColumnPosition,
                                                                                  delegate(IOracleScObject x) { return (x as OracleScConstraintColumn).ColumnPosition; },
                                                                                  delegate(IOracleScObject x, decimal? d) { (x as OracleScConstraintColumn).ColumnPosition = d; },
                                                                                  (decimal?)1,
                                                                                  11u,
                                                                                   0,
                                                                                   OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                                                                                   10700);
            propertyDescriptor.Category = basic;
            allPropertyDescriptors.Add(propertyDescriptor);
            #endregion

            #region --- ColumnName ---
            // Column Name passes the same flag value as Column Position, 11u, and is the last
            // entry added.
            propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Column Name",
                                                                                  OracleScPropertyDescriptorKind.ConstraintColumnColumnName,
                                                                                  delegate(IOracleScObject x) { return (x as OracleScConstraintColumn).ColumnName; },
                                                                                  delegate(IOracleScObject x, string s) { (x as OracleScConstraintColumn).ColumnName = s; },
                                                                                  string.Empty,
                                                                                  11u,
                                                                                   0,
                                                                                  OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                                  10600);
            propertyDescriptor.Category = basic;
            allPropertyDescriptors.Add(propertyDescriptor);
            #endregion

            // The list is wrapped only after all seven entries are added. The list itself never
            // leaves this constructor, so the shared collection's contents cannot change
            // afterwards. The CLR runs a static constructor once, before the type is first used,
            // so every instance sees the same descriptors.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(allPropertyDescriptors);
        }
        #endregion Static

        #region --- Instance members ---
        /// <see cref="Oracle.VsDevTools.SchemaCompare.OracleScObject.GetPropertyDescriptorsEnumerator(Oracle.VsDevTools.SchemaCompare.OracleScPropertyDescriptorType, Oracle.VsDevTools.SchemaCompare.OracleScPropertyDescriptorFlags)"/>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // Uses only the shared static collection, so every instance returns the same result
            // for a given type and flags. The filtering by those two arguments happens inside that
            // collection.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        /// <see cref="Oracle.VsDevTools.SchemaCompare.OracleScObject.PopulateObjectData(Oracle.VsDevTools.SchemaCompare.OracleScObjectPopulator)"/>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // Passing this with its derived static type lets overload resolution choose the most
            // specific PopulateObjectData overload the populator offers for this class.
            populator.PopulateObjectData(this);
        }
        #endregion Instance
        #endregion --- Schema Compare Constraint Column Support ---
    }
}
