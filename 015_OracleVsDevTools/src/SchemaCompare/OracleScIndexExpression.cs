/*
 * Models one index-expression entry for schema comparison. It holds the index owner and name, the
 * table owner and name, a column position and the expression text, and publishes them through
 * property descriptors that are built once for the type. The static constructor creates six
 * descriptors, all in one Basic category. Each descriptor has getter and setter delegates that
 * cast the compared object back to this class to reach a property. Every instance shares that
 * read-only descriptor list, and setting ColumnPosition also rewrites the inherited name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// The IndexExpression object.
	/// </summary>
	internal class OracleScIndexExpression : OracleScObject
	{
#region Class members
		/// <summary>
		/// Backing fields for the public properties. The strings stay null and the position stays 0
		/// until a setter or the populator assigns them.
		/// </summary>
		protected string		m_vIndexOwner;
		protected string		m_vIndexName;
		protected string		m_vTableOwner;
		protected string		m_vTableName;
		/// <summary>
		/// Stored as decimal to match the decimal descriptor and comparer registered for Column
		/// Position.
		/// </summary>
		protected decimal		m_vColumnPosition;
		protected string		m_vExpression;
#endregion Class members

#region Static code that generates static collection of PropertyDescriptors
		/// <summary>
		/// One descriptor set for the whole type, shared by every instance and filled only in the
		/// static constructor.
		/// </summary>
		private static readonly OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		/// <summary>
		/// The runtime runs this once, before the type is first used, so the descriptor list exists
		/// before any instance asks for it.
		/// </summary>
		static OracleScIndexExpression()
		{
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

			OracleScPropertyDescriptorCategory vBasicCategory =
				new OracleScPropertyDescriptorCategory(@"Basic", OracleScPropertyDescriptorCategoryKind.IndexExpressionBasic);
			// The value is passed as is, and the shown code gives every category this same value.
			vBasicCategory.StateFlags = 4u;

			List<IOracleScObjectGenericPropertyDescriptor> vlAllPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
			// Reused for each descriptor in turn, which gets its category and is added to the list
			// before the variable is reassigned.
			IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

			// Table Owner property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Table Owner",
				OracleScPropertyDescriptorKind.IndexExpressionTableOwner,
				delegate(IOracleScObject o) { return ((OracleScIndexExpression)o).TableOwner; },
				delegate(IOracleScObject o, string v) { ((OracleScIndexExpression)o).TableOwner = v; },
				string.Empty,
				0,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				11000);
			// Every descriptor here shares vBasicCategory, so all six fall into one Basic group.
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Table Name property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Table Name",
				OracleScPropertyDescriptorKind.IndexExpressionTableName,
				delegate(IOracleScObject o) { return ((OracleScIndexExpression)o).TableName; },
				delegate(IOracleScObject o, string v) { ((OracleScIndexExpression)o).TableName = v; },
				string.Empty,
				16u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10900);
			// The final argument drops by 100 from one descriptor to the next, from 11000 for
			// Table Owner down to 10500 for Column Position, so the list order and that value run
			// the same way.
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Index Owner property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Index Owner",
				OracleScPropertyDescriptorKind.IndexExpressionIndexOwner,
				delegate(IOracleScObject o) { return ((OracleScIndexExpression)o).IndexOwner; },
				delegate(IOracleScObject o, string v) { ((OracleScIndexExpression)o).IndexOwner = v; },
				string.Empty,
				0,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10800);
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Index Name property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Index Name",
				OracleScPropertyDescriptorKind.IndexExpressionIndexName,
				delegate(IOracleScObject o) { return ((OracleScIndexExpression)o).IndexName; },
				delegate(IOracleScObject o, string v) { ((OracleScIndexExpression)o).IndexName = v; },
				string.Empty,
				16u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10700);
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Expression property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Expression",
				OracleScPropertyDescriptorKind.IndexExpressionExpression,
				delegate(IOracleScObject o) { return ((OracleScIndexExpression)o).Expression; },
				delegate(IOracleScObject o, string v) { ((OracleScIndexExpression)o).Expression = v; },
				string.Empty,
				3u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10600);
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Column Position property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal>(
				@"Column Position",
				OracleScPropertyDescriptorKind.IndexExpressionColumnPosition,
				delegate(IOracleScObject o) { return ((OracleScIndexExpression)o).ColumnPosition; },
				delegate(IOracleScObject o, decimal d) { ((OracleScIndexExpression)o).ColumnPosition = d; },
				1,
				11u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultDecimalComparer,
				10500);
			// Column Position is the only non-string descriptor. Its default is 1 rather than
			// string.Empty, it uses the decimal comparer, and its setter delegate goes through
			// ColumnPosition, so a value set this way also renames the object.
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			// Wrapping the list in a ReadOnlyCollection stops callers from adding or removing
			// descriptors through this field.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vlAllPropertyDescriptors);
		}
#endregion Static code that generates static collection of PropertyDescriptors
	
		/// <summary>
		/// The object type.
		/// </summary>
		public override OracleScObjectType ObjectType
		{ 
			get { return OracleScObjectType.IndexExpression; }
		}

		/// <summary>
		/// The object structural type.
		/// </summary>
		public override OracleScObjectStructuralType StructuralType
		{ 
			get { return OracleScObjectStructuralType.Simple; }
		}

		/// <summary>
		/// Index owner.
		/// </summary>
		public string IndexOwner
		{
			get { return m_vIndexOwner; }
			set { m_vIndexOwner = value; }
		}

		/// <summary>
		/// Index name.
		/// </summary>
		public string IndexName
		{
			get { return m_vIndexName; }
			set { m_vIndexName = value; }
		}

		/// <summary>
		/// Table owner.
		/// </summary>
		public string TableOwner
		{
			get { return m_vTableOwner; }
			set { m_vTableOwner = value; }
		}

		/// <summary>
		/// Table name.
		/// </summary>
		public string TableName
		{
			get { return m_vTableName; }
			set { m_vTableName = value; }
		}

		/// <summary>
		/// Column position.
		/// </summary>
		public decimal ColumnPosition
		{
			get { return m_vColumnPosition; }
			set 
			{ 
				m_vColumnPosition = value;
				// Keeps the name in step with the position, so 3 gives "Column 3".
				// decimal.ToString keeps the scale and the current culture's format, so 3.0 gives
				// "Column 3.0".
				m_vName = @"Column " + m_vColumnPosition.ToString();
			}
		}

		/// <summary>
		/// Expression.
		/// </summary>
		public string Expression
		{
			get { return m_vExpression; }
			set { m_vExpression = value; }
		}

		/// <summary>
		/// The default constructor.
		/// </summary>
		public OracleScIndexExpression()
        {}

		/// <summary>
		/// Returns enumerator for 'OracleScPropertyDescriptor' objects of the specified type.
		/// </summary>
		/// <returns>PropertyDescriptor enumerator.</returns>
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			// Every instance answers from the same static collections object, with type and flags
			// passed through unchanged.
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}

		/// <summary>
		/// Populate data of the RESTORED OBJECT class instance.
		/// </summary>
		/// <param name="populator">Object populator.</param>
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			// Passing this with its static type OracleScIndexExpression makes the compiler bind to
			// the populator overload that best matches this class.
			populator.PopulateObjectData(this);
		}
	}
}
