/*
 * Models a foreign key constraint for schema compare. It extends the base constraint with a field
 * that holds the referenced constraint, and with a lazily built, comma-separated list of the
 * referenced columns. A static constructor builds one shared, read-only descriptor list in Basic
 * and Status categories. Apart from the referenced-table and referenced-constraint-field
 * descriptors, each descriptor reads and writes base-constraint members. FileName and
 * ReferencedColumns compute their text on first read and cache it. LogicalCompare_2 decides
 * whether two foreign keys describe the same constraint. It checks priority, referenced owner,
 * referenced table, its own columns and then the referenced columns, and returns -1 at the first
 * mismatch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Globalization;

namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// Not sealed. Priority and the comparison logic can therefore be overridden further down.
	/// </summary>
	class OracleScForeignKeyConstraint : OracleScConstraint
	{
        /// <summary>
        /// Each instance gets its own field object. The constructor sets the field's Parent to this
        /// constraint.
        /// </summary>
        protected OracleScForeignKeyReferencedConstraintField m_vFKeyReferencedConstraint = new OracleScForeignKeyReferencedConstraintField();

		/// <summary>
		/// Shared by all foreign keys and filled once by the static constructor.
		/// </summary>
		private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();

        /// <summary>
        /// Cache for ReferencedColumns; an empty string means "not built yet".
        /// </summary>
        private string m_ReferencedColumns = string.Empty;

		/// <summary>
		/// Built once and kept in the inherited fileName field. For example, Owner HR, TableName
		/// EMP and ConstraintName EMP_FK give "HR.EMP.FK.EMP_FK". Later changes to those names are
		/// not reflected until fileName is cleared.
		/// </summary>
		public override string FileName
		{
			get
			{
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = string.Format(CultureInfo.InvariantCulture,
                                             "{0}.{1}.FK.{2}",
                                             Owner,
                                             TableName,
                                             ConstraintName);
                }
                return fileName;
			}
		}
        /// <summary>
        /// Constant 20. LogicalCompare_2 subtracts the priorities first, so two foreign keys of
        /// this class always pass that step with 0.
        /// </summary>
        public override UInt32 Priority
        {
            get { return 20; }
        }
        public override OracleScObjectType ObjectType
		{
			get { return OracleScObjectType.ForeignKeyConstraint; }
		}
        public OracleScForeignKeyReferencedConstraintField ForeignKeyReferencedConstraint
        {
            get { return m_vFKeyReferencedConstraint; }
        }
        /// <summary>
        /// Joins the referenced constraint's column names on the first read and caches the result.
        /// If the referenced data or its column list is null, it returns empty without caching, so
        /// the next read tries again.
        /// </summary>
        public String ReferencedColumns
        {
            get
            {
                if (string.IsNullOrEmpty(m_ReferencedColumns))
                {
                    OracleScForeignKeyReferencedConstraint constraint = m_vFKeyReferencedConstraint.TypedData;
                    if ((constraint == null) || (constraint.Columns == null) || (constraint.Columns.TypedCollectionData == null))
                    {
                        return string.Empty;
                    }
                    StringBuilder colString = new StringBuilder();
                    int count = 0;
                    foreach (OracleScConstraintColumn column in constraint.Columns.TypedCollectionData)
                    {
                        // The post-increment makes the separator go before every name except the
                        // first. Columns A and B give "A, B".
                        if (count++ > 0)
                        {
                            colString.Append(",").Append(" ");
                        }
                        colString.Append(column.ColumnName);
                    }
                    // If the referenced column list exists but is empty, the cache stays empty and
                    // the list is rebuilt on every read.
                    m_ReferencedColumns = colString.ToString();
                }
                return m_ReferencedColumns;
            }
            // Assigning a value overrides the computed list. Assigning null or empty makes the
            // next read rebuild it.
            set { m_ReferencedColumns = value; }
        }
		/// <summary>
		/// Runs once per type. The property delegates cast to the base OracleScConstraint, except
		/// for Referenced Table and the referenced-constraint field, which need this class.
		/// </summary>
		static OracleScForeignKeyConstraint()
		{
			// Basic category
			OracleScPropertyDescriptorCategory vBasicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.ForeignKeyConstraintBasic);
            // The Basic and Status categories both get state flags 4.
            vBasicCategory.StateFlags = 4u;

			// Status 
			OracleScPropertyDescriptorCategory vStatusCategory = new OracleScPropertyDescriptorCategory("Status", OracleScPropertyDescriptorCategoryKind.ForeignKeyConstraintStatus);
            vStatusCategory.StateFlags = 4u;

            List<IOracleScObjectGenericPropertyDescriptor> vAllPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

            // Add in FKConstraint property descriptors
            IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor = null;
			// name
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Table Name", OracleScPropertyDescriptorKind.ForeignKeyConstraintTableName,
				delegate(IOracleScObject x) { return (x as OracleScConstraint).TableName; },
				delegate(IOracleScObject x, string s) { (x as OracleScConstraint).TableName = s; },
                string.Empty, 24u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
			// Table Name carries flags 24 and the top display priority, 11000. Constraint Name
			// carries 10 and 10900.
			vPropertyDescriptor.Category = vBasicCategory;
			vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Constraint Name", OracleScPropertyDescriptorKind.ForeignKeyConstraintConstraintName,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).ConstraintName; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).ConstraintName = s; },
                string.Empty, 10u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
			vPropertyDescriptor.Category = vBasicCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);
			
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Delete Rule", OracleScPropertyDescriptorKind.ForeignKeyConstraintDeleteRule,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).DeleteRule; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).DeleteRule = s; },
                string.Empty, 5u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
			vPropertyDescriptor.Category = vBasicCategory;
			vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Deferrable", OracleScPropertyDescriptorKind.ForeignKeyConstraintDeferrable,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Deferrable; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).Deferrable = s; },
                string.Empty, 1u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700);
			vPropertyDescriptor.Category = vBasicCategory;
			vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Deferred", OracleScPropertyDescriptorKind.ForeignKeyConstraintDeferred,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Deferred; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).Deferred = s; },
                string.Empty, 1u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);
			vPropertyDescriptor.Category = vBasicCategory;
			vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // The referenced table owner uses the owner-specific descriptor class rather than the
            // plain value descriptor.
            vPropertyDescriptor = new OracleScOwnerValuePropertyDescriptor<string>("Referenced Table Owner",
                OracleScPropertyDescriptorKind.ForeignKeyConstraintReferencedTableOwner,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).ReferencedTableOwner; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).ReferencedTableOwner = s; },
                string.Empty, 5u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500);
            vPropertyDescriptor.Category = vBasicCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);
            
            // This reads and writes through the referenced-constraint field's TypedData. If no
            // referenced constraint has been set, TypedData is null and the delegate throws
            // NullReferenceException.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Referenced Table",
                OracleScPropertyDescriptorKind.RefTable,
                delegate(IOracleScObject x) { return (x as OracleScForeignKeyConstraint).ForeignKeyReferencedConstraint.TypedData.TableName; },
                delegate(IOracleScObject x, string s) { (x as OracleScForeignKeyConstraint).ForeignKeyReferencedConstraint.TypedData.TableName = s; },
                string.Empty, 5u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10400);
            vPropertyDescriptor.Category = vBasicCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Referenced Constraint Name",
                OracleScPropertyDescriptorKind.ForeignKeyConstraintReferencedConstraintName,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).ReferencedConstraintName; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).ReferencedConstraintName = s; },
                string.Empty, 0u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10300);
            vPropertyDescriptor.Category = vBasicCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Status", OracleScPropertyDescriptorKind.ForeignKeyConstraintStatus,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Status; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).Status = s; },
                string.Empty, 5u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10200);
            // Status is the only descriptor placed in the Status category; all the others go to
            // Basic.
            vPropertyDescriptor.Category = vStatusCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Validated", OracleScPropertyDescriptorKind.ConstraintValidated,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Validated; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).Validated = s; },
                string.Empty, 0u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10000);
            vPropertyDescriptor.Category = vBasicCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Validated", OracleScPropertyDescriptorKind.ConstraintValidated,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Validated; },
                delegate(IOracleScObject x, string s) { (x as OracleScConstraint).Validated = s; },
                string.Empty, 0u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10000);
            vPropertyDescriptor.Category = vBasicCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // collections
            vPropertyDescriptor = new OracleScCollectionPropertyDescriptor("Columns", OracleScPropertyDescriptorKind.ForeignKeyConstraintColumns, OracleScObjectType.ConstraintColumn,
                delegate(IOracleScObject x) { return (x as OracleScConstraint).Columns; },
                3u,
                0, 5000);
            // A collection descriptor for ConstraintColumn elements. It takes only a getter,
            // because the column collection object is read from the base constraint and not
            // replaced. Its display priority is 5000.
            vPropertyDescriptor.Category = vBasicCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

            // Reads and replaces the untyped Data of the referenced-constraint field, so the
            // referenced constraint is handled as a nested object of type
            // ForeignKeyReferencedConstraint, with display priority 7000.
            vPropertyDescriptor = new OracleScFieldPropertyDescriptor("Foreign Key Referenced Constraint", OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintField, OracleScObjectType.ForeignKeyReferencedConstraint,
                delegate(IOracleScObject x) { return (x as OracleScForeignKeyConstraint).ForeignKeyReferencedConstraint.Data; },
                delegate(IOracleScObject x, IOracleScObject f) { (x as OracleScForeignKeyConstraint).ForeignKeyReferencedConstraint.Data = f; },
                5u,
                0, 7000);                    // display priority
            vPropertyDescriptor.Category = vBasicCategory;
            vAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Publishes the list read-only. Afterwards nothing keeps a reference to the local
			// list.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vAllPropertyDescriptors);
        }

		/// <summary>
		/// The default display name is "Foreign Key". Setting Parent links the
		/// referenced-constraint field back to its owning constraint.
		/// </summary>
		public OracleScForeignKeyConstraint(): base()
		{
			m_vName = "Foreign Key";
            m_vFKeyReferencedConstraint.Parent = this;
		}

		// OracleScObject
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			// Same result for every instance, because the descriptor collection is static.
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}
        /// <summary>
        /// Returns 0 when both foreign keys match and -1 on any mismatch. The -1 is not an
        /// ordering; it only means "different". The method throws ArgumentNullException when the
        /// target is null, and also when it is not a foreign key, because the as cast then yields
        /// null.
        /// </summary>
        public override int LogicalCompare_2(IOracleScObject targetObject)
        {
            OracleScForeignKeyConstraint fkTarget = targetObject as OracleScForeignKeyConstraint;
            if (fkTarget == null)
            {
                throw new ArgumentNullException("consTargetObject");
            }

            int result = 0;
            // A non-zero difference is returned unchanged at the end. Two instances of this class
            // give 20 - 20 = 0.
            result = (int)(this.Priority - fkTarget.Priority);

            if (result == 0)
            {
                OracleScForeignKeyReferencedConstraint fkConstraintElement1 = this.ForeignKeyReferencedConstraint.TypedData;
                OracleScForeignKeyReferencedConstraint fkConstraintElement2 = fkTarget.ForeignKeyReferencedConstraint.TypedData;
                // If either side has no referenced constraint data, the two are never treated as
                // equal.
                if (fkConstraintElement1 == null || fkConstraintElement2 == null)
                {
                    return -1;
                }
                // The owner check passes in either of two cases. The first is that both keys
                // reference a table in their own schema; for example, HR.EMP referencing HR and
                // SCOTT.EMP referencing SCOTT. The second is that both reference the same owner.
                // String.Equals here is ordinal and case-sensitive.
                if ((this.Owner.Equals(this.ReferencedTableOwner) && fkTarget.Owner.Equals(fkTarget.ReferencedTableOwner)) || this.ReferencedTableOwner.Equals(fkTarget.ReferencedTableOwner))
                {
                    // The referenced table names must match exactly.
                    if (fkConstraintElement1.TableName.Equals(fkConstraintElement2.TableName))
                    {
                        // The constraint's own column list must match before the referenced
                        // columns are looked at.
                        if (this.CompareColumnCollection(fkTarget) == 0)
                        {
                            // The outcome of the referenced constraint's column comparison becomes
                            // the final result.
                            return fkConstraintElement1.CompareColumnCollection(fkConstraintElement2);
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            return result;
        }
	}
}
