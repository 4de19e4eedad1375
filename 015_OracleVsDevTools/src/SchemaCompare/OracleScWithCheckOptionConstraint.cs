/*
 * Describes a with-check-option constraint for schema comparison, reusing the table name,
 * constraint name, status, deferral settings and column list reached through OracleScConstraint.
 * The static constructor builds a read-only list of six descriptors once for the type. Status goes
 * in its own Status category, and the other five go under Basic. Each instance gets a fixed name
 * at construction, reports priority 30, and builds its file name lazily from owner, table and
 * constraint name the first time it is read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// The WithCheckOptionConstraint object.
	/// </summary>
	internal class OracleScWithCheckOptionConstraint : OracleScConstraint
	{
#region Static code that generates static collection of PropertyDescriptors
		/// <summary>
		/// This class answers descriptor requests only from this set, through its own
		/// GetPropertyDescriptorsEnumerator.
		/// </summary>
		private static readonly OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		static OracleScWithCheckOptionConstraint()
		{
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

			OracleScPropertyDescriptorCategory vBasicCategory =
				new OracleScPropertyDescriptorCategory(@"Basic", OracleScPropertyDescriptorCategoryKind.WithCheckOptionConstraintBasic);
			vBasicCategory.StateFlags = 4u;

			// A second category, so Status is grouped apart from the other properties.
			OracleScPropertyDescriptorCategory vStatusCategory =
				new OracleScPropertyDescriptorCategory(@"Status", OracleScPropertyDescriptorCategoryKind.WithCheckOptionConstraintStatus);
			vStatusCategory.StateFlags = 4u;

			List<IOracleScObjectGenericPropertyDescriptor> vlAllPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
			IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

			// Table Name property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Table Name",
				OracleScPropertyDescriptorKind.WithCheckOptionConstraintTableName,
				delegate(IOracleScObject o) { return ((OracleScConstraint)o).TableName; },
				delegate(IOracleScObject o, string v) { ((OracleScConstraint)o).TableName = v; },
				string.Empty,
				24u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				11000);
			// Each delegate casts to OracleScConstraint rather than to this class, because every
			// property it touches is reached through the base type.
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Constraint Name property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Constraint Name",
				OracleScPropertyDescriptorKind.WithCheckOptionConstraintConstraintName,
				delegate(IOracleScObject o) { return ((OracleScConstraint)o).ConstraintName; },
				delegate(IOracleScObject o, string v) { ((OracleScConstraint)o).ConstraintName = v; },
				string.Empty,
				11u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10900);
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Status property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Status",
				OracleScPropertyDescriptorKind.WithCheckOptionConstraintStatus,
				delegate(IOracleScObject o) { return ((OracleScConstraint)o).Status; },
				delegate(IOracleScObject o, string v) { ((OracleScConstraint)o).Status = v; },
				string.Empty,
				5u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10800);
			// Status is the only descriptor placed in vStatusCategory.
			vPropertyDescriptor.Category = vStatusCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Deferrable property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Deferrable",
				OracleScPropertyDescriptorKind.WithCheckOptionConstraintDeferrable,
				delegate(IOracleScObject o) { return ((OracleScConstraint)o).Deferrable; },
				delegate(IOracleScObject o, string v) { ((OracleScConstraint)o).Deferrable = v; },
				string.Empty,
				1u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10700);
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Deferred property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Deferred",
				OracleScPropertyDescriptorKind.WithCheckOptionConstraintDeferred,
				delegate(IOracleScObject o) { return ((OracleScConstraint)o).Deferred; },
				delegate(IOracleScObject o, string v) { ((OracleScConstraint)o).Deferred = v; },
				string.Empty,
				1u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10600);
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Columns property
			vPropertyDescriptor = new OracleScCollectionPropertyDescriptor(
				@"Columns",
				OracleScPropertyDescriptorKind.WithCheckOptionConstraintColumns,
				OracleScObjectType.ConstraintColumn,
				delegate(IOracleScObject o) { return ((OracleScConstraint)o).Columns; },
				5u,
				0,
				7000);
			// Columns is a collection descriptor with only a getter and element type
			// ConstraintColumn. Its final value of 7000 sits below the 11000 to 10600 run of the
			// value descriptors.
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Published read-only before any instance can request descriptors.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vlAllPropertyDescriptors);
		}
#endregion Static code that generates static collection of PropertyDescriptors
		
		/// <summary>
		/// The Property indicating that how important it is to list this object type in the order of object creation.
		/// The smaller, the higher priority to be created first.
		/// </summary>
		public override uint Priority
		{ 
			// Fixed at 30 for every instance, and per the summary, lower values are created
			// earlier.
			get { return 30u; }
		}

		/// <summary>
		/// The object type.
		/// </summary>
		public override OracleScObjectType ObjectType
		{ 
			get { return OracleScObjectType.WithCheckOptionConstraint; }
		}

		/// <summary>
		/// The file name of the object.
		/// </summary>
		public override string FileName
		{
			get 
			{ 
				if (string.IsNullOrEmpty(fileName))
				{
					// Built once and cached in fileName, so owner HR, table EMP_V and constraint
					// C1 give "HR.EMP_V.Constraint.C1". Null parts become empty text, and because
					// the result is never empty it is always cached, so later changes to those
					// properties do not alter it while fileName stays set.
					fileName = string.Format("{0}.{1}.Constraint.{2}", Owner, TableName, ConstraintName);
				}

				return fileName; 
			}
		}

		/// <summary>
		/// The default constructor.
		/// </summary>
		public OracleScWithCheckOptionConstraint()
		{
			// Every instance starts with this fixed name, and no member of this class changes it.
			m_vName = "With Check Option";
		}

		/// <summary>
		/// Returns enumerator for 'OracleScPropertyDescriptor' objects of the specified type.
		/// </summary>
		/// <returns>PropertyDescriptor enumerator.</returns>
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			// Descriptor requests go to this class's static set, with type and flags passed on as
			// given.
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}
	}
}
