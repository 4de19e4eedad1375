/*
 * Models an Oracle WITH READ ONLY constraint for schema comparison, reusing the table name,
 * constraint name, status, deferrable, deferred and column data held by the OracleScConstraint
 * base. A static constructor builds a six-entry descriptor list once per type, split between Basic
 * and Status categories, and GetPropertyDescriptorsEnumerator serves only that list. Each instance
 * starts with the name "With Read Only", reports a fixed Priority and caches a file name built
 * from owner, table and constraint name.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScWithReadOnlyConstraint : OracleScConstraint
	{
		private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		public override uint Priority
		{
			// The value is the same for every instance and does not depend on the constraint's
			// fields.
			get { return 35; }
		}

		public override OracleScObjectType ObjectType
		{
			get { return OracleScObjectType.WithReadOnlyConstraint; }
		}

		public override string FileName
		{
			get
			{
				if (String.IsNullOrEmpty(fileName))
				{
					// This is built once from Owner, TableName and ConstraintName, so "HR",
					// "EMP_V" and "SYS_C001" give "HR.EMP_V.Constraint.SYS_C001"; later changes to
					// those properties do not refresh the cached value.
					fileName = String.Format("{0}.{1}.Constraint.{2}", Owner, TableName, ConstraintName);
				}

				return fileName;
			}
		}

		/// <summary>
		/// This runs once before first use, and all instances share these descriptors. The
		/// delegates cast to OracleScConstraint with as, so passing a non-constraint object yields
		/// null and throws a NullReferenceException on access.
		/// </summary>
		static OracleScWithReadOnlyConstraint()
		{
			s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();
			OracleScPropertyDescriptorCategory vBasic = new OracleScPropertyDescriptorCategory("Basic",
				OracleScPropertyDescriptorCategoryKind.WithReadOnlyConstraintBasic);
			vBasic.StateFlags = 4;

			OracleScPropertyDescriptorCategory vStatus = new OracleScPropertyDescriptorCategory("Status",
				OracleScPropertyDescriptorCategoryKind.WithReadOnlyConstraintStatus);
			vStatus.StateFlags = 4;

			List<IOracleScObjectGenericPropertyDescriptor> vPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
			IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				"Table Name",
				OracleScPropertyDescriptorKind.WithReadOnlyConstraintTableName,
				delegate(IOracleScObject vObject) { return (vObject as OracleScConstraint).TableName; },
				delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScConstraint).TableName = vValue; },
				String.Empty,
				24,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				11000);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				"Constraint Name",
				OracleScPropertyDescriptorKind.WithReadOnlyConstraintConstraintName,
				delegate(IOracleScObject vObject) { return (vObject as OracleScConstraint).ConstraintName; },
				delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScConstraint).ConstraintName = vValue; },
				String.Empty,
				11,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10900);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			// This is the only descriptor placed in the Status category; the Deferrable and
			// Deferred descriptors that follow go to Basic.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				"Status",
				OracleScPropertyDescriptorKind.WithReadOnlyConstraintStatus,
				delegate(IOracleScObject vObject) { return (vObject as OracleScConstraint).Status; },
				delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScConstraint).Status = vValue; },
				String.Empty,
				5,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10800);
			vPropertyDescriptor.Category = vStatus;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				"Deferrable",
				OracleScPropertyDescriptorKind.WithReadOnlyConstraintDeferrable,
				delegate(IOracleScObject vObject) { return (vObject as OracleScConstraint).Deferrable; },
				delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScConstraint).Deferrable = vValue; },
				String.Empty,
				1,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10700);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
			   "Deferred",
			   OracleScPropertyDescriptorKind.WithReadOnlyConstraintDeferred,
			   delegate(IOracleScObject vObject) { return (vObject as OracleScConstraint).Deferred; },
			   delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScConstraint).Deferred = vValue; },
			   String.Empty,
			   1,
			   0,
			   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			   10600);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			// The ConstraintColumn collection is exposed through a getter alone; no setter
			// delegate is given, so this descriptor cannot replace the collection itself.
			vPropertyDescriptor = new OracleScCollectionPropertyDescriptor(
				"Columns",
				OracleScPropertyDescriptorKind.WithReadOnlyConstraintColumns,
				OracleScObjectType.ConstraintColumn,
				delegate(IOracleScObject vObject) { return (vObject as OracleScConstraint).Columns; },
				5,
				0,
				7000);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(
				vPropertyDescriptors);
		}

		public OracleScWithReadOnlyConstraint()
		{
			// The inherited name field is set directly to a fixed label, and ConstraintName, which
			// FileName uses, is not touched here.
			m_vName = "With Read Only"; 
		}

		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			// Only this class's static descriptor set is returned, without consulting the base
			// class.
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}
	}
}
