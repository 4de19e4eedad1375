/*
 * Describes one column of an index for schema comparison: the index and table it belongs to, its
 * name, position, lengths and sort direction. Setting ColumnPosition also sets the object's name,
 * so columns are named by their position. A static constructor registers one descriptor per
 * property in a set that every instance shares. All but Descend go in a Basic category and Descend
 * goes in a Sort category. GetPropertyDescriptorsEnumerator returns that set filtered by type and
 * flags, and PopulateObjectData hands this object to a populator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScIndexColumn : OracleScObject
	{
		public override OracleScObjectType ObjectType
		{
			get
			{
				return OracleScObjectType.IndexColumn;
			}
		}

		public override OracleScObjectStructuralType StructuralType
		{
			get
			{
				return OracleScObjectStructuralType.Simple;
			}
		}

		public string IndexOwner
		{
			get
			{
				return this.m_vIndexOwner;
			}
			set
			{
				this.m_vIndexOwner = value;
			}
		}

		public string IndexName
		{
			get
			{
				return this.m_vIndexName;
			}
			set
			{
				this.m_vIndexName = value;
			}
		}

		public string TableOwner
		{
			get
			{
				return this.m_vTableOwner;
			}
			set
			{
				this.m_vTableOwner = value;
			}
		}

		public string TableName
		{
			get
			{
				return this.m_vTableName;
			}
			set
			{
				this.m_vTableName = value;
			}
		}

		public string ColumnName
		{
			get
			{
				return this.m_vColumnName;
			}
			set
			{
				this.m_vColumnName = value;
			}
		}

		/// <summary>
		/// The setter has a side effect beyond storing the value, and the descriptor's setter
		/// delegate goes through it too.
		/// </summary>
		public decimal ColumnPosition
		{
			get
			{
				return this.m_vColumnPosition;
			}
			set
			{
				this.m_vColumnPosition = value;
                // A value of 3 gives "Column 3", while 3.0m gives "Column 3.0" because
                // decimal.ToString keeps the scale. The name is set only here, so an object never
                // given a position keeps its earlier name.
                this.m_vName = "Column " + this.m_vColumnPosition.ToString();
			}
		}

		public decimal ColumnLength
		{
			get
			{
				return this.m_vColumnLength;
			}
			set
			{
				this.m_vColumnLength = value;
			}
		}

		/// <summary>
		/// Nullable so that an absent length stays distinct from zero. Its descriptor uses null as
		/// the default and compares it with the nullable-decimal comparer.
		/// </summary>
		public decimal? CharacterLength
		{
			get
			{
				return this.m_vCharacterLength;
			}
			set
			{
				this.m_vCharacterLength = value;
			}
		}

		public string Descend
		{
			get
			{
				return this.m_vDescend;
			}
			set
			{
				this.m_vDescend = value;
			}
		}

		protected string m_vIndexOwner;
		protected string m_vIndexName;
		protected string m_vTableOwner;
		protected string m_vTableName;
		protected string m_vColumnName;
		protected decimal m_vColumnPosition;
		protected decimal m_vColumnLength;
		protected decimal? m_vCharacterLength;
		protected string m_vDescend;

		private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		/// <summary>
		/// Runs once, before the class is first used. Descriptors are added in this order: Table
		/// Owner, Index Name, Table Name, Index Owner, Column Position, Column Name, Column Length,
		/// Character Length, Descend. Their last argument falls by 100 at each step, from 11000 to
		/// 10200.
		/// </summary>
		static OracleScIndexColumn()
		{
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

			OracleScPropertyDescriptorCategory category = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.IndexColumnBasic);
			category.StateFlags = (uint)(4);

			// A second category, so sort direction is grouped apart from the identifying
			// properties.
			OracleScPropertyDescriptorCategory category2 = new OracleScPropertyDescriptorCategory("Sort", OracleScPropertyDescriptorCategoryKind.IndexColumnSort);
			category2.StateFlags = (uint)(0);

			List<IOracleScObjectGenericPropertyDescriptor> list = new List<IOracleScObjectGenericPropertyDescriptor>();

			IOracleScObjectGenericPropertyDescriptor propDesc;

			propDesc = new OracleScObjectValuePropertyDescriptor<string>(
				"Table Owner", 
				OracleScPropertyDescriptorKind.IndexColumnTableOwner, 
				delegate (IOracleScObject x) { return (x as OracleScIndexColumn).TableOwner; },
				delegate (IOracleScObject x, string s) { (x as OracleScIndexColumn).TableOwner = s; },
				string.Empty,
				(uint)(0),
				(uint)(0), 
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
				11000);
			propDesc.Category = category;
			list.Add(propDesc);

			propDesc = new OracleScObjectValuePropertyDescriptor<string>(
				"Index Name",
				OracleScPropertyDescriptorKind.IndexColumnIndexName,
				delegate (IOracleScObject x) { return (x as OracleScIndexColumn).IndexName; },
				delegate (IOracleScObject x, string s) { (x as OracleScIndexColumn).IndexName = s; },
				string.Empty,
				(uint)(16),
				(uint)(0),
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10900);
			propDesc.Category = category;
			list.Add(propDesc);

			propDesc = new OracleScObjectValuePropertyDescriptor<string>(
				"Table Name", 
				OracleScPropertyDescriptorKind.IndexColumnTableName, 
				delegate (IOracleScObject x) { return (x as OracleScIndexColumn).TableName; },
				delegate (IOracleScObject x, string s) { (x as OracleScIndexColumn).TableName = s; },
				string.Empty,
				(uint)(0), 
				(uint)(0), 
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
				10800);
			propDesc.Category = category;
			list.Add(propDesc);

			propDesc = new OracleScObjectValuePropertyDescriptor<string>(
				"Index Owner", 
				OracleScPropertyDescriptorKind.IndexColumnIndexOwner, 
				delegate (IOracleScObject x) { return (x as OracleScIndexColumn).IndexOwner; },
				delegate (IOracleScObject x, string s) { (x as OracleScIndexColumn).IndexOwner = s; },
				string.Empty,
				(uint)(0), 
				(uint)(0), 
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
				10700);
			propDesc.Category = category;
			list.Add(propDesc);

			// Column Position defaults to 1 and Column Length to 0, and both use the decimal
			// comparer.
			propDesc = new OracleScObjectValuePropertyDescriptor<decimal>(
				"Column Position", 
				OracleScPropertyDescriptorKind.IndexColumnColumnPosition, 
				delegate (IOracleScObject x) { return (x as OracleScIndexColumn).ColumnPosition; },
				delegate (IOracleScObject x, decimal d) { (x as OracleScIndexColumn).ColumnPosition = d; },
				(decimal)(1), 
				(uint)(11), 
				(uint)(0), 
				OracleScPropertyDescriptorComparers.s_vDefaultDecimalComparer, 
				10600);
			propDesc.Category = category;
			list.Add(propDesc);

			propDesc = new OracleScObjectValuePropertyDescriptor<string>(
				"Column Name", 
				OracleScPropertyDescriptorKind.IndexColumnColumnName, 
				delegate (IOracleScObject x) { return (x as OracleScIndexColumn).ColumnName; },
				delegate (IOracleScObject x, string s) { (x as OracleScIndexColumn).ColumnName = s; },
				string.Empty,
				(uint)(3), 
				(uint)(0), 
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
				10500);
			propDesc.Category = category;
			list.Add(propDesc);

			propDesc = new OracleScObjectValuePropertyDescriptor<decimal>(
				"Column Length", 
				OracleScPropertyDescriptorKind.IndexColumnColumnLength, 
				delegate (IOracleScObject x) { return (x as OracleScIndexColumn).ColumnLength; },
				delegate (IOracleScObject x, decimal d) { (x as OracleScIndexColumn).ColumnLength = d; },
				(decimal)(0), 
				(uint)(5), 
				(uint)(0), 
				OracleScPropertyDescriptorComparers.s_vDefaultDecimalComparer, 
				10400);
			propDesc.Category = category;
			list.Add(propDesc);

			propDesc = new OracleScObjectValuePropertyDescriptor<decimal?>(
				"Character Length", 
				OracleScPropertyDescriptorKind.IndexColumnCharacterLength, 
				delegate (IOracleScObject x) { return (x as OracleScIndexColumn).CharacterLength; },
				delegate (IOracleScObject x, decimal? d) { (x as OracleScIndexColumn).CharacterLength = d; },
				null, 
				(uint)(5), 
				(uint)(0), 
				OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 
				10300);
			propDesc.Category = category;
			list.Add(propDesc);

			// Descend is the only descriptor placed in the Sort category instead of Basic.
			propDesc = new OracleScObjectValuePropertyDescriptor<string>(
				"Descend", 
				OracleScPropertyDescriptorKind.IndexColumnDescend, 
				delegate (IOracleScObject x) { return (x as OracleScIndexColumn).Descend; },
				delegate (IOracleScObject x, string s) { (x as OracleScIndexColumn).Descend = s; },
				string.Empty,
				(uint)(5), 
				(uint)(0), 
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
				10200);
			propDesc.Category = category2;
			list.Add(propDesc);
			// Wrapping the list as read-only fixes the shared set once construction ends.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(list);
		}

		public OracleScIndexColumn()
		{
		}

		/// <summary>
		/// Every instance returns the same static descriptor set, so descriptors must never hold
		/// per-object state.
		/// </summary>
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}

		/// <summary>
		/// this is passed with its static type, so overload resolution picks the most specific
		/// populator overload that accepts an OracleScIndexColumn.
		/// </summary>
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			populator.PopulateObjectData(this);
		}
	}

}
