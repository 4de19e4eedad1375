/*
 * Represents a unique key constraint as a schema-compare object. The static constructor builds a
 * shared read-only list of property descriptors once. Their getters and setters reach the
 * OracleScConstraint base members, and they are grouped into Basic and Status categories. Each new
 * instance starts with the name "Unique Key". Its file name is built once from owner, table and
 * constraint name, and logical comparison is handed to the base column-collection comparison.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// Unique key constraint. Its descriptors, file name and priority differ from the other
	/// constraint kinds.
	/// </summary>
	internal class OracleScUniqueKeyConstraint : OracleScConstraint
	{
		/// <summary>
		/// Runs once per type, so all instances share the descriptors built here.
		/// </summary>
		static OracleScUniqueKeyConstraint(){
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
			var category = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.UniqueKeyConstraintBasic);
			category.StateFlags = 4U;
			// Status is the only descriptor placed in this second category. Every other entry uses
			// Basic.
			var category2 = new OracleScPropertyDescriptorCategory("Status", OracleScPropertyDescriptorCategoryKind.UniqueKeyConstraintStatus);
			category2.StateFlags = 4U;
			List<IOracleScObjectGenericPropertyDescriptor> list = new List<IOracleScObjectGenericPropertyDescriptor>();
			// Table Name passes 24U as its first flag value, the largest used here. The accessors
			// cast to OracleScConstraint, so the descriptors only touch base-class members.
			IOracleScObjectGenericPropertyDescriptor item = new OracleScObjectValuePropertyDescriptor<string>("Table Name", OracleScPropertyDescriptorKind.UniqueKeyConstraintTableName, delegate(IOracleScObject x)
			{
				var o = x as OracleScConstraint;
				return o.TableName;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScConstraint = x as OracleScConstraint;
				oracleScConstraint.TableName = s;
			}, string.Empty, 24U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Constraint Name", OracleScPropertyDescriptorKind.UniqueKeyConstraintConstraintName, delegate(IOracleScObject x)
			{
				var oracleScConstraint2 = x as OracleScConstraint;
				return oracleScConstraint2.ConstraintName;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScConstraint3 = x as OracleScConstraint;
				oracleScConstraint3.ConstraintName = s;
			}, string.Empty, 10U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Index Owner", OracleScPropertyDescriptorKind.UniqueKeyConstraintIndexOwner, delegate(IOracleScObject x)
			{
				var oracleScConstraint4 = x as OracleScConstraint;
				return oracleScConstraint4.IndexOwner;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScConstraint5 = x as OracleScConstraint;
				oracleScConstraint5.IndexOwner = s;
			}, string.Empty, 4U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Index Name", OracleScPropertyDescriptorKind.UniqueKeyConstraintIndexName, delegate(IOracleScObject x)
			{
				var oracleScConstraint6 = x as OracleScConstraint;
				return oracleScConstraint6.IndexName;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScConstraint7 = x as OracleScConstraint;
				oracleScConstraint7.IndexName = s;
			}, string.Empty, 4U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Status", OracleScPropertyDescriptorKind.UniqueKeyConstraintStatus, delegate(IOracleScObject x)
			{
				var oracleScConstraint8 = x as OracleScConstraint;
				return oracleScConstraint8.Status;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScConstraint9 = x as OracleScConstraint;
				oracleScConstraint9.Status = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600)
			{
				Category = category2
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Deferrable", OracleScPropertyDescriptorKind.UniqueKeyConstraintDeferrable, delegate(IOracleScObject x)
			{
				var oracleScConstraint10 = x as OracleScConstraint;
				return oracleScConstraint10.Deferrable;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScConstraint11 = x as OracleScConstraint;
				oracleScConstraint11.Deferrable = s;
			}, string.Empty, 1U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Deferred", OracleScPropertyDescriptorKind.UniqueKeyConstraintDeferred, delegate(IOracleScObject x)
			{
				var oracleScConstraint12 = x as OracleScConstraint;
				return oracleScConstraint12.Deferred;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScConstraint13 = x as OracleScConstraint;
				oracleScConstraint13.Deferred = s;
			}, string.Empty, 1U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10400)
			{
				Category = category
			};
			list.Add(item);
			// Validated passes 0U for both flag values. Every other string entry here uses a
			// non-zero first value.
			item = new OracleScObjectValuePropertyDescriptor<string>("Validated", OracleScPropertyDescriptorKind.ConstraintValidated, delegate(IOracleScObject x)
			{
				var oracleScConstraint14 = x as OracleScConstraint;
				return oracleScConstraint14.Validated;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScConstraint15 = x as OracleScConstraint;
				oracleScConstraint15.Validated = s;
			}, string.Empty, 0U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10300)
			{
				Category = category
			};
			list.Add(item);
			// The Columns descriptor gets only a getter and no setter. It holds objects of type
			// ConstraintColumn and comes last, with ordering value 7000.
			item = new OracleScCollectionPropertyDescriptor("Columns", OracleScPropertyDescriptorKind.UniqueKeyConstraintColumns, OracleScObjectType.ConstraintColumn, delegate(IOracleScObject x)
			{
				var oracleScConstraint16 = x as OracleScConstraint;
				return oracleScConstraint16.Columns;
			}, 3U, 0U, 7000)
			{
				Category = category
			};
			list.Add(item);
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(list);
		}

		/// <summary>
		/// Each instance starts with the fixed name "Unique Key" in m_vName.
		/// </summary>
		public OracleScUniqueKeyConstraint()
		{
			m_vName = "Unique Key";
		}

		/// <summary>
		/// A fixed priority value of 10, the same for every unique key constraint.
		/// </summary>
		public override uint Priority => 10U;

		public override OracleScObjectType ObjectType => OracleScObjectType.UniqueKeyConstraint;

		/// <summary>
		/// Cached after first use. Owner "HR", TableName "EMP" and ConstraintName "EMP_UK" give
		/// "HR.EMP.UC.EMP_UK".
		/// </summary>
		public override string FileName => !string.IsNullOrEmpty(fileName) ? fileName : (fileName = $"{Owner}.{TableName}.UC.{ConstraintName}");

		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags) => s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);

		/// <summary>
		/// The comparison result comes only from the column collections. The target is cast with
		/// "as", so a target that is not a constraint reaches CompareColumnCollection as null.
		/// </summary>
		public override int LogicalCompare_2(IOracleScObject targetObject) => CompareColumnCollection(targetObject as OracleScConstraint);

		/// <summary>
		/// Shared descriptor set, assigned only in the static constructor.
		/// </summary>
		private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
	}
}
