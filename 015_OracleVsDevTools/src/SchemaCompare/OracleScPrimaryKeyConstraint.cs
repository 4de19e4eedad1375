/*
 * Defines the primary key constraint object used in schema comparison, together with the fixed set
 * of property descriptors through which its values are read, written and compared. The static
 * constructor builds that descriptor list once for the type and stores it read-only in a static
 * field. Every instance answers GetPropertyDescriptorsEnumerator from that shared collection,
 * filtered by type and flags. The instance members supply a constant object type and priority, a
 * default name, and a cached file name composed from owner, table and name.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScPrimaryKeyConstraint : OracleScConstraint
    {
        #region Static Constructor
        /// <summary>
        /// Runs once before the type is first used, so all instances share the same descriptor
        /// objects. The getters and setters receive the object as a parameter instead of capturing
        /// one.
        /// </summary>
        static OracleScPrimaryKeyConstraint()
        {
            s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
            OracleScPropertyDescriptorCategory basicCategory = new OracleScPropertyDescriptorCategory("Basic",
                OracleScPropertyDescriptorCategoryKind.PrimaryKeyConstraintBasic);
            basicCategory.StateFlags = 4;
            OracleScPropertyDescriptorCategory statusCategory = new OracleScPropertyDescriptorCategory("Status",
                OracleScPropertyDescriptorCategoryKind.PrimaryKeyConstraintStatus);
            statusCategory.StateFlags = 4;
            // Each value descriptor below takes a display name, a kind, getter and setter
            // delegates, the default string.Empty, two integers, a string comparer and a final
            // integer. The final integers fall by 100 from 11000 to 10300 in list order.
            List<IOracleScObjectGenericPropertyDescriptor> pds = new List<IOracleScObjectGenericPropertyDescriptor>();
            IOracleScObjectGenericPropertyDescriptor desc = new OracleScObjectValuePropertyDescriptor<string>("Table Name",
                OracleScPropertyDescriptorKind.PrimaryKeyConstraintTableName,
                delegate (IOracleScObject x) { return ((OracleScConstraint)x).TableName; },
                delegate (IOracleScObject x, string val) { ((OracleScConstraint)x).TableName = val; },
                string.Empty,
                24,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                11000);
            desc.Category = basicCategory;
            pds.Add(desc);

            desc = new OracleScObjectValuePropertyDescriptor<string>("Constraint Name",
                OracleScPropertyDescriptorKind.PrimaryKeyConstraintConstraintName,
                delegate (IOracleScObject x) { return ((OracleScConstraint)x).ConstraintName; },
                delegate (IOracleScObject x, string val) { ((OracleScConstraint)x).ConstraintName = val; },
                string.Empty,
                10,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10900);
            desc.Category = basicCategory;
            pds.Add(desc);

            desc = new OracleScObjectValuePropertyDescriptor<string>("Index Owner",
                OracleScPropertyDescriptorKind.PrimaryKeyConstraintIndexOwner,
                delegate (IOracleScObject x) { return ((OracleScConstraint)x).IndexOwner; },
                delegate (IOracleScObject x, string val) { ((OracleScConstraint)x).IndexOwner = val; },
                string.Empty,
                4,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10800);
            desc.Category = basicCategory;
            pds.Add(desc);

            desc = new OracleScObjectValuePropertyDescriptor<string>("Index Name",
                OracleScPropertyDescriptorKind.PrimaryKeyConstraintIndexName,
                delegate (IOracleScObject x) { return ((OracleScConstraint)x).IndexName; },
                delegate (IOracleScObject x, string val) { ((OracleScConstraint)x).IndexName = val; },
                string.Empty,
                4,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10700);
            desc.Category = basicCategory;
            pds.Add(desc);

            desc = new OracleScObjectValuePropertyDescriptor<string>("Status",
                OracleScPropertyDescriptorKind.PrimaryKeyConstraintStatus,
                delegate (IOracleScObject x) { return ((OracleScConstraint)x).Status; },
                delegate (IOracleScObject x, string val) { ((OracleScConstraint)x).Status = val; },
                string.Empty,
                5,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10600);
            // Status is the only descriptor assigned to statusCategory; every other descriptor
            // goes in basicCategory.
            desc.Category = statusCategory;
            pds.Add(desc);

            desc = new OracleScObjectValuePropertyDescriptor<string>("Deferrable",
                OracleScPropertyDescriptorKind.PrimaryKeyConstraintDeferrable,
                delegate (IOracleScObject x) { return ((OracleScConstraint)x).Deferrable; },
                delegate (IOracleScObject x, string val) { ((OracleScConstraint)x).Deferrable = val; },
                string.Empty,
                1,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10500);
            desc.Category = basicCategory;
            pds.Add(desc);

            desc = new OracleScObjectValuePropertyDescriptor<string>("Deferred",
                OracleScPropertyDescriptorKind.PrimaryKeyConstraintDeferred,
                delegate (IOracleScObject x) { return ((OracleScConstraint)x).Deferred; },
                delegate (IOracleScObject x, string val) { ((OracleScConstraint)x).Deferred = val; },
                string.Empty,
                1,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10400);
            desc.Category = basicCategory;
            pds.Add(desc);

            // This descriptor uses the shared ConstraintValidated kind instead of a
            // PrimaryKeyConstraint-prefixed kind like the others.
            desc = new OracleScObjectValuePropertyDescriptor<string>("Validated",
                OracleScPropertyDescriptorKind.ConstraintValidated,
                delegate (IOracleScObject x) { return ((OracleScConstraint)x).Validated; },
                delegate (IOracleScObject x, string val) { ((OracleScConstraint)x).Validated = val; },
                string.Empty,
                0,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10300);
            desc.Category = basicCategory;
            pds.Add(desc);

            // Columns is a collection descriptor whose elements are ConstraintColumn objects. It
            // takes only a getter delegate, so the child list is reached solely through the
            // Columns getter.
            desc = new OracleScCollectionPropertyDescriptor("Columns",
                OracleScPropertyDescriptorKind.PrimaryKeyConstraintColumns, OracleScObjectType.ConstraintColumn,
                delegate (IOracleScObject x) { return ((OracleScConstraint)x).Columns; },
                3,
                0,
                5000);
            desc.Category = basicCategory;
            pds.Add(desc);

            // Wrapping the list in ReadOnlyCollection stops descriptors from being added or
            // removed through this collection after the static constructor finishes.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
                new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(pds);
        }
        #endregion

        #region Fields
        /// <summary>
        /// Shared by every instance and assigned only in the static constructor.
        /// </summary>
        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
        #endregion

        #region Properties
        public override uint Priority   // Read Only
        {
            get { return 5; }
        }

        public override OracleScObjectType ObjectType
        {
            get
            {
                return OracleScObjectType.PrimaryKeyConstraint;
            }
        }

        public override string FileName
        {
            get
            {
                // The name is composed on first read when the cached fileName is null or empty.
                // For example, Owner "HR", TableName "EMP" and Name "PrimaryKey" give
                // "HR.EMP.PK.PrimaryKey". Once set, the value is returned unchanged, so later
                // changes to Owner, TableName or Name do not alter it unless fileName is cleared.
                // A null Owner or TableName concatenates as empty, which gives
                // ".EMP.PK.PrimaryKey".
                if (fileName == null || fileName.Length == 0) {
                    fileName = Owner + "." + TableName + ".PK." + Name;
                }
                return fileName;
            }
        }
        #endregion

        #region Constructor
        public OracleScPrimaryKeyConstraint()
        {
            // New instances start with the name "PrimaryKey", which FileName uses unless Name is
            // changed before FileName is first read.
            m_vName = "PrimaryKey";
        }
        #endregion

        #region Methods
        public override System.Collections.Generic.IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // type and flags are forwarded to the shared static collection, so every instance
            // returns the same filtered descriptors.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }
        #endregion
    }
}
