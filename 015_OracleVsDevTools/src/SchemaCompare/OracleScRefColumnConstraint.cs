/*
 * Describes an Oracle REF column constraint for schema comparison. The static constructor runs
 * once for the type and builds a read-only list of seven property descriptors: six string values
 * and one collection of constraint columns, placed in a "Basic" or a "Status" category. Each
 * descriptor reads or writes its value through delegates that cast the compared object to
 * OracleScConstraint. Every instance shares that list, and GetPropertyDescriptorsEnumerator passes
 * the type and flag filtering on to the shared collection object. FileName is built from Owner,
 * TableName and Name on first read and then cached.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;


namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScRefColumnConstraint : OracleScConstraint
    {
        #region Static private members

        /// <summary>
        /// One collection object for the whole type. Its m_vAllPropertyDescriptors is filled only
        /// by the static constructor, which the runtime runs before the first instance is created
        /// or any static member is read.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

        #endregion Static private members

        #region Superclass overrides

        /// <summary>
        /// A fixed value for this type; it does not depend on any instance state.
        /// </summary>
        public override uint Priority
        {
            get
            {
                return 25u;
            }
        }

        public override OracleScObjectType ObjectType
        {
            get
            {
                return OracleScObjectType.RefColumnConstraint;
            }
        }

        public override string FileName
        {
            get
            {
                // The name is built only when the cached field is null or empty, so later changes
                // to Owner, TableName or Name do not change it. Example: Owner "HR", TableName
                // "EMP" and Name "REFColumn" give "HR.EMP.Constraint.REFColumn".
                if (String.IsNullOrEmpty(fileName))
                {
                    fileName = String.Format("{0}.{1}.Constraint.{2}", Owner, TableName, Name);
                }
                   return fileName;
            }
        }
        #endregion Superclass overrides

        #region Static construction

        static OracleScRefColumnConstraint()
        {
            // Both categories get the same StateFlags value and differ only in label and kind.
            OracleScPropertyDescriptorCategory vBasicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.RefColumnConstraintBasic);
            vBasicCategory.StateFlags = 4u;

            OracleScPropertyDescriptorCategory vStatusCategory = new OracleScPropertyDescriptorCategory("Status", OracleScPropertyDescriptorCategoryKind.RefColumnConstraintStatus);
            vStatusCategory.StateFlags = 4u;


            List<IOracleScObjectGenericPropertyDescriptor> vDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
            IOracleScObjectGenericPropertyDescriptor vDescriptor = null;

            // Arguments in order are the display label, the kind, a getter, a setter, string.Empty
            // as the default, a per-descriptor uint, the flag bits, the string comparer, and an
            // int that falls by 100 for each later value descriptor (11000, 10900, ...). Zero
            // shifted left stays zero, so no flag bits are set. The delegates use "as", so an
            // object that is not an OracleScConstraint becomes null and the property access throws
            // NullReferenceException.
            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Table Name",
                OracleScPropertyDescriptorKind.RefColumnConstraintTableName,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).TableName; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).TableName = s; },
                string.Empty,
                24u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                11000);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Constraint Name",
                OracleScPropertyDescriptorKind.RefColumnConstraintConstraintName,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).ConstraintName; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).ConstraintName = s; },
                string.Empty,
                10u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10900);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Search Condition",
                OracleScPropertyDescriptorKind.RefColumnConstraintSearchCondition,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).SearchCondition; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).SearchCondition = s; },
                string.Empty,
                3u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10800);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Status",
                OracleScPropertyDescriptorKind.RefColumnConstraintStatus,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Status; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).Status = s; },
                string.Empty,
                5u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10700);
            // This is the only descriptor placed in the Status category; the others all go to
            // Basic.
            vDescriptor.Category = vStatusCategory;
            vDescriptors.Add(vDescriptor);

            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Deferrable",
                OracleScPropertyDescriptorKind.RefColumnConstraintDeferrable,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Deferrable; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).Deferrable = s; },
                string.Empty,
                1u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10600);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Deferred",
                OracleScPropertyDescriptorKind.RefColumnConstraintDeferred,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Deferred; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).Deferred = s; },
                string.Empty,
                1u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10500);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            // A collection descriptor has only a getter, with no setter, default or comparer. It
            // returns the constraint's Columns, whose elements are of type ConstraintColumn.
            vDescriptor = new OracleScCollectionPropertyDescriptor("Columns",
                OracleScPropertyDescriptorKind.RefColumnConstraintColumns,
                OracleScObjectType.ConstraintColumn,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Columns; },
                3u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                7000);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            // Wrapping the local list in a ReadOnlyCollection stops consumers from adding or
            // removing descriptors. The list is not touched after this point.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vDescriptors);

        }

        #endregion Static construction

        #region Construction

        public OracleScRefColumnConstraint()
        {
            // Every new instance starts with this name in m_vName until something assigns another.
            m_vName = "REFColumn";
        }

        #endregion Construction

        #region IOracleScObjectUserInterface Members

        /// <summary>
        /// Uses the shared static collection, so all instances give the same descriptors for the
        /// same type and flags.
        /// </summary>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        #endregion

    }
}
