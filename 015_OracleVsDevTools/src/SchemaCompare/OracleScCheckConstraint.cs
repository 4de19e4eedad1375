/*
 * Models a check constraint for schema comparison. It builds a cached file name and reports a
 * fixed priority of 15. It orders itself among sibling constraints by priority and then by search
 * condition. A static constructor builds one descriptor list per type, wrapped read-only. The list
 * exposes table name, constraint name, search condition, status flags and columns through getter
 * and setter delegates. Every instance answers GetPropertyDescriptorsEnumerator from that single
 * shared collection, filtered by descriptor type and flags.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    
    internal class OracleScCheckConstraint : OracleScConstraint
    {
        public override string FileName
        {
            get
            {
                // The name is built on the first read and then cached in fileName. Later changes
                // to Owner, TableName or ConstraintName do not alter it while the cache is
                // non-empty. For example, owner HR, table EMP and constraint EMP_CK give
                // "HR.EMP.CC.EMP_CK".
                if (string.IsNullOrEmpty(this.fileName))
                {
                    this.fileName = string.Format("{0}.{1}.CC.{2}", Owner, TableName, ConstraintName);
                }
                return this.fileName;
            }
        }

        public override uint Priority
        {
            // LogicalCompare_2 subtracts this value from the target's priority value, so it
            // decides the order against other constraint kinds first.
            get { return 15u; }
        }

        public override OracleScObjectType ObjectType
        {
            get { return OracleScObjectType.CheckConstraint; }
        }

    //---------------------------------------------------------
    // Name: OracleScCheckConstraint()
    /// <summary>
    /// Initializes a new instance of the <see cref="OracleScCheckConstraint"/> class.
    /// </summary>
    //---------------------------------------------------------
    public OracleScCheckConstraint()
        {
            this.m_vName = "Check";
        }

        #region OverRidden Methods

        #region IOracleScObject Implementation
        //---------------------------------------------------------
        // Name: GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        /// <summary>
        /// Gets the property descriptors enumerator.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="flags">The flags.</param>
        /// <returns></returns>
        //---------------------------------------------------------
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // Every instance delegates to the same static collection, so the result depends only
            // on type and flags, never on instance state.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }
        #endregion IOracleScObject Implementation

        #region IComparable Implementation

        //---------------------------------------------------------
        // Name: LogicalCompare_2(IOracleScObject targetObject)
        /// <summary>
        /// Determines whether child objects 
        /// in the same parent are logicaly equal and which comes first
        /// </summary>
        /// <param name="targetObject">child objects in the same parent</param>
        /// <returns>Less than zero 
        /// This instance is logically less than value. 
        /// Zero 
        /// This instance is logically equal to value. 
        /// Greater than zero 
        /// This instance is logically greater than value. 
        /// </returns>
        //---------------------------------------------------------
        public override int LogicalCompare_2(IOracleScObject targetObject)
        {
            // A null target throws ArgumentNullException, and so does a target that is not an
            // OracleScConstraint, because the as cast yields null.
            OracleScConstraint consTargetObject = targetObject as OracleScConstraint;

            if (consTargetObject == null)
            {
                throw new ArgumentNullException("consTargetObject"); 
            }

            int iResult = 0;

            // Both uint priorities are cast to int before subtracting, so a lower-priority target
            // yields a positive result. For example, this 15 against a target with priority 10
            // gives 5, which orders this constraint after the target.
            iResult = (int)this.Priority - (int)consTargetObject.Priority;

            if (iResult == 0)
            {
                // A null search condition on this side yields -1 even when the target's condition
                // is also null. Two such constraints therefore never compare equal.
                if (this.SearchCondition == null)
                {
                    iResult = -1;
                }
                else
                {
                    // string.Compare is culture-sensitive and case-sensitive here. A null target
                    // condition sorts before any non-null string, so the result is positive.
                    iResult = string.Compare(this.SearchCondition, consTargetObject.SearchCondition);
                }
            }
            return iResult;
        }
        #endregion IComparable Implementation
        #endregion OverRidden Methods

        #region Private Fields
        /// <summary>
        /// Shared by all instances and filled once by the static constructor below.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

        static OracleScCheckConstraint()
        {
            s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

            OracleScPropertyDescriptorCategory basicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.CheckConstraintBasic);

            // Both categories receive the same StateFlags value.
            basicCategory.StateFlags = 4u;

            OracleScPropertyDescriptorCategory statusCategory =
                new OracleScPropertyDescriptorCategory("Status", OracleScPropertyDescriptorCategoryKind.CheckConstraintStatus);

            statusCategory.StateFlags = 4u;

            List<IOracleScObjectGenericPropertyDescriptor> lstPropertyDescriptor = new List<IOracleScObjectGenericPropertyDescriptor>();

            //Basic ---> Table Name
            IOracleScObjectGenericPropertyDescriptor basicPropertyDescriptorTableName =
                new OracleScObjectValuePropertyDescriptor<string>("Table Name",
                OracleScPropertyDescriptorKind.CheckConstraintTableName,
                delegate(IOracleScObject x)
                {
                    // The getter and setter delegates cast through OracleScConstraint, so they
                    // read and write the base-class properties of any constraint instance passed
                    // in.
                    return ((x as OracleScConstraint).TableName);
                },

                delegate(IOracleScObject x, string s)
                {
                    (x as OracleScConstraint).TableName = s;
                },

                string.Empty,

                24u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                11000);

            // Each descriptor must have its category set before it is added, because the list is
            // frozen at the end of the constructor.
            basicPropertyDescriptorTableName.Category = basicCategory;

            // The final numeric argument falls from 11000 by 100 for each value descriptor that
            // follows (10900, 10800, 10700, 10600, 10500), then drops to 10300 for Validated and
            // 5000 for Columns.
            lstPropertyDescriptor.Add(basicPropertyDescriptorTableName);

            //Basic ---> Constraint Name
            IOracleScObjectGenericPropertyDescriptor basicPropertyDescriptorConstraintName =
                new OracleScObjectValuePropertyDescriptor<string>("Constraint Name",
                OracleScPropertyDescriptorKind.CheckConstraintConstraintName,
                delegate(IOracleScObject x)
                {
                    return ((x as OracleScConstraint).ConstraintName);
                },

                delegate(IOracleScObject x, string s)
                {
                    (x as OracleScConstraint).ConstraintName = s;
                },

                string.Empty,

                10u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10900);

            basicPropertyDescriptorConstraintName.Category = basicCategory;

            lstPropertyDescriptor.Add(basicPropertyDescriptorConstraintName);

            //Specific ---> Search Condition
            IOracleScObjectGenericPropertyDescriptor basicPropertyDescriptorSearchCondition =
                new OracleScObjectValuePropertyDescriptor<string>("Search Condition",
                OracleScPropertyDescriptorKind.CheckConstraintSearchCondition,
                delegate(IOracleScObject x)
                {
                    return ((x as OracleScConstraint).SearchCondition);
                },

                delegate(IOracleScObject x, string s)
                {
                    (x as OracleScConstraint).SearchCondition = s;
                },

                string.Empty,

                3u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10800);

            basicPropertyDescriptorSearchCondition.Category = basicCategory;

            lstPropertyDescriptor.Add(basicPropertyDescriptorSearchCondition);

            //Status ---> Status
            IOracleScObjectGenericPropertyDescriptor statusPropertyDescriptorStatus =
                new OracleScObjectValuePropertyDescriptor<string>("Status",
                OracleScPropertyDescriptorKind.CheckConstraintStatus,
                delegate(IOracleScObject x)
                {
                    return ((x as OracleScConstraint).Status);
                },

                delegate(IOracleScObject x, string s)
                {
                    (x as OracleScConstraint).Status = s;
                },

                string.Empty,

                5u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10700);

            // Only the Status descriptor is placed in statusCategory. Deferrable, Deferred and
            // Validated are assigned to basicCategory despite their Status comments.
            statusPropertyDescriptorStatus.Category = statusCategory;

            lstPropertyDescriptor.Add(statusPropertyDescriptorStatus);

            //Status ---> Deferrable
            IOracleScObjectGenericPropertyDescriptor statusPropertyDescriptorDeferrable =
                new OracleScObjectValuePropertyDescriptor<string>("Deferrable",
                OracleScPropertyDescriptorKind.CheckConstraintDeferrable,
                delegate(IOracleScObject x)
                {
                    return ((x as OracleScConstraint).Deferrable);
                },

                delegate(IOracleScObject x, string s)
                {
                    (x as OracleScConstraint).Deferrable = s;
                },

                string.Empty,

                1u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,

                10600);

            statusPropertyDescriptorDeferrable.Category = basicCategory;

            lstPropertyDescriptor.Add(statusPropertyDescriptorDeferrable);

            //Status ---> Deferred
            IOracleScObjectGenericPropertyDescriptor statusPropertyDescriptorDeferred =
                new OracleScObjectValuePropertyDescriptor<string>("Deferred",
                OracleScPropertyDescriptorKind.CheckConstraintDeferred,
                delegate(IOracleScObject x)
                {
                    return ((x as OracleScConstraint).Deferred);
                },

                delegate(IOracleScObject x, string s)
                {
                    (x as OracleScConstraint).Deferred = s;
                },

                string.Empty,

                1u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10500);

            statusPropertyDescriptorDeferred.Category = basicCategory;

            lstPropertyDescriptor.Add(statusPropertyDescriptorDeferred);

            //Status ---> Validated
            IOracleScObjectGenericPropertyDescriptor statusPropertyDescriptorValidated =
                new OracleScObjectValuePropertyDescriptor<string>("Validated",
                OracleScPropertyDescriptorKind.ConstraintValidated,
                delegate(IOracleScObject x)
                {
                    // Validated uses the general ConstraintValidated kind rather than a
                    // check-constraint-specific kind.
                    return ((x as OracleScConstraint).Validated);
                },

                delegate(IOracleScObject x, string s)
                {
                    (x as OracleScConstraint).Validated = s;
                },

                string.Empty,

                0u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10300);

            statusPropertyDescriptorValidated.Category = basicCategory;

            lstPropertyDescriptor.Add(statusPropertyDescriptorValidated);

            // Columns is a collection descriptor whose children are ConstraintColumn objects. It
            // has only a getter returning the constraint's Columns, with no setter.
            IOracleScObjectGenericPropertyDescriptor specificPropertyDescriptorCHConstraintsColumns =
                new OracleScCollectionPropertyDescriptor("Columns", OracleScPropertyDescriptorKind.CheckConstraintColumns, OracleScObjectType.ConstraintColumn,
                delegate(IOracleScObject x)
                {
                    return ((x as OracleScConstraint).Columns);
                },
                3u,
                0u,
            5000);

            specificPropertyDescriptorCHConstraintsColumns.Category = basicCategory;

            lstPropertyDescriptor.Add(specificPropertyDescriptorCHConstraintsColumns);

            // The list is wrapped last, after every descriptor is added. The ReadOnlyCollection
            // stops the shared descriptors from being changed through this collection.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(lstPropertyDescriptor);
        }

        #endregion Private Fields
    }
}
