/*
 * Models one table column for schema comparison. Plain properties hold the column's attributes,
 * and a static constructor builds, once per type, a read-only list of property descriptors that
 * read and write those properties through lambdas. Each descriptor pairs a display name and kind
 * with a getter, setter, default value, comparer, category and numeric arguments, so generic
 * compare code can walk the descriptors instead of knowing each property.
 * GetPropertyDescriptorsEnumerator hands that shared list to callers, and PopulateObjectData
 * passes the column to a populator so the populator's overload for this type fills the values.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScTableColumn : OracleScObject
	{
		public override OracleScObjectType ObjectType
		{
			get { return OracleScObjectType.TableColumn; }
		}

		public override OracleScObjectStructuralType StructuralType
		{
			get { return OracleScObjectStructuralType.Simple; }
		}

		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		public string TableName
		{
			get { return m_vTableName; }
			set { m_vTableName = value; }
		}

		public string DataType
		{
			get { return m_vDataType; }
			set { m_vDataType = value; }
		}

		public string DataTypeModifier
		{
			get { return m_vDataTypeModifier; }
			set { m_vDataTypeModifier = value; }
		}

		public string DataTypeOwner
		{
			get { return m_vDataTypeOwner; }
			set { m_vDataTypeOwner = value; }
		}

		public Decimal? DataLength
		{
			get { return m_vDataLength; }
			set { m_vDataLength = value; }
		}

		public Decimal? DataPrecision
		{
			get { return m_vDataPrecision; }
			set { m_vDataPrecision = value; }
		}

		public Decimal? DataScale
		{
			get { return m_vDataScale; }
			set { m_vDataScale = value; }
		}

		public string Nullable
		{
			get { return m_vNullable; }
			set { m_vNullable = value; }
		}

		public Decimal? ColumnID
		{
			get { return m_vColumnID; }
			set { m_vColumnID = value; }
		}

		public Decimal? DefaultLength
		{
			get { return m_vDefaultLength; }
			set { m_vDefaultLength = value; }
		}

		public string DataDefault
		{
			get { return m_vDataDefault; }
			set { m_vDataDefault = value; }
		}
  
		public string CharacterSetName
		{
			get { return m_vCharacterSetName; }
			set { m_vCharacterSetName = value; }
		}

		public string DefaultOnNull { get; set; }

		public Decimal? DeclarationCharacterColumnLength
		{
			get { return m_vDeclarationCharacterColumnLength; }
			set { m_vDeclarationCharacterColumnLength = value; }
		}

		public Decimal? CharacterColumnLength
		{
			get { return m_vCharacterColumnLength; }
			set { m_vCharacterColumnLength = value; }
		}

		public string CharUsed
		{
			get { return m_vCharUsed; }
			set { m_vCharUsed = value; }
		}

		/// <summary>
		/// Reached by the Identity Column descriptor as IdentityColumn.Data, so replacing this with
		/// null makes that descriptor's getter and setter throw a NullReferenceException.
		/// </summary>
		public OracleScIdentityColumnField IdentityColumn
		{
			get { return m_vIdentityColumn; }
			set { m_vIdentityColumn = value; }
		}

		/// <summary>
		/// Reached by the XMLColumns descriptor as XMLTypeColumn.Data; the same null rule as
		/// IdentityColumn applies.
		/// </summary>
		public OracleScXMLTableColumnField XMLTypeColumn
		{
			get { return m_vXMLTypeColumn; }
			set { m_vXMLTypeColumn = value; }
		}

		protected string m_vOwner;
		protected string m_vTableName;
		protected string m_vDataType;
		protected string m_vDataTypeModifier;
		protected string m_vDataTypeOwner;
		protected Decimal? m_vDataLength;
		protected Decimal? m_vDataPrecision;
		protected Decimal? m_vDataScale;
		protected string m_vNullable;
		protected Decimal? m_vColumnID;
		protected Decimal? m_vDefaultLength;
		protected string m_vDataDefault;
		protected string m_vCharacterSetName;
		protected Decimal? m_vDeclarationCharacterColumnLength;
		protected Decimal? m_vCharacterColumnLength;
		protected string m_vCharUsed;
		/// <summary>
		/// Both child fields are created here so a freshly constructed column can be read and
		/// written through the field descriptors without any further setup.
		/// </summary>
		protected OracleScIdentityColumnField m_vIdentityColumn = new OracleScIdentityColumnField();
		protected OracleScXMLTableColumnField m_vXMLTypeColumn = new OracleScXMLTableColumnField();

		/// <summary>
		/// Built once by the static constructor and shared by every instance, including
		/// OracleScViewColumn instances, which do not replace it.
		/// </summary>
		private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		/// <summary>
		/// Runs once before the type is first used; every descriptor is created here, so a property
		/// with no descriptor in this list is invisible to code that only walks descriptors.
		/// </summary>
		static OracleScTableColumn()
		{
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

			// One category object is shared by all descriptors below, so changing its StateFlags
			// affects every one of them at once.
			OracleScPropertyDescriptorCategory vCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.TableColumnBasic);
			vCategory.StateFlags = 4u;
			// Filled in declaration order; that order is the order the read-only collection
			// exposes.
			List<IOracleScObjectGenericPropertyDescriptor> genericTableColumnPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
			IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

			// Every value descriptor follows this shape: display name, kind, a getter and a setter
			// that cast the object to OracleScTableColumn, a default value, two unsigned
			// arguments, a comparer and an integer. The cast means passing an object that is not
			// an OracleScTableColumn or a subclass throws InvalidCastException.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner", OracleScPropertyDescriptorKind.TableColumnOwner, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).Owner, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).Owner = vValue, String.Empty,
																				0u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Table Name", OracleScPropertyDescriptorKind.TableColumnTableName, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).TableName, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).TableName = vValue, String.Empty,
																				24u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			// Name is inherited from OracleScObject; it is read and written here through the
			// column type like the other properties.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name", OracleScPropertyDescriptorKind.TableColumnName, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).Name, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).Name = vValue, String.Empty,
																				11u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Data Type", OracleScPropertyDescriptorKind.TableColumnDataType, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).DataType, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).DataType = vValue, String.Empty,
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Data Type Modifier", OracleScPropertyDescriptorKind.TableColumnDataTypeModifier, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).DataTypeModifier, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).DataTypeModifier = vValue, String.Empty,
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			// Unlike its neighbours, this descriptor is an OracleScOwnerValuePropertyDescriptor
			// rather than an OracleScObjectValuePropertyDescriptor, with otherwise the same
			// argument shape.
			vPropertyDescriptor = new OracleScOwnerValuePropertyDescriptor<string>("Data Type Owner", OracleScPropertyDescriptorKind.TableColumnDataTypeOwner, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).DataTypeOwner, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).DataTypeOwner = vValue, String.Empty,
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			// Decimal descriptors use default(Decimal?), which is null, as their default and the
			// decimal null comparer instead of the string comparer used by the string descriptors,
			// whose default is String.Empty.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Decimal?>("Data Length", OracleScPropertyDescriptorKind.TableColumnDataLength, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).DataLength, (IOracleScObject vObject, Decimal? dValue) => ((OracleScTableColumn)vObject).DataLength = dValue, default(Decimal?),
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10400);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Decimal?>("Data Precision", OracleScPropertyDescriptorKind.TableColumnDataPrecision, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).DataPrecision, (IOracleScObject vObject, Decimal? dValue) => ((OracleScTableColumn)vObject).DataPrecision = dValue, default(Decimal?),
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10300);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Decimal?>("Data Scale", OracleScPropertyDescriptorKind.TableColumnDataScale, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).DataScale, (IOracleScObject vObject, Decimal? dValue) => ((OracleScTableColumn)vObject).DataScale = dValue, default(Decimal?),
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10200);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Nullable", OracleScPropertyDescriptorKind.TableColumnNullable, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).Nullable, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).Nullable = vValue, String.Empty,
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10100);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			// The final integer keeps falling by 100 per descriptor in declaration order, from
			// 11000 for Owner down to 9400 for Char Used.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Decimal?>("ColumnID", OracleScPropertyDescriptorKind.TableColumnColumnID, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).ColumnID, (IOracleScObject vObject, Decimal? dValue) => ((OracleScTableColumn)vObject).ColumnID = dValue, default(Decimal?),
																				4u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10000);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Decimal?>("Default Length", OracleScPropertyDescriptorKind.TableColumnDefaultLength, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).DefaultLength, (IOracleScObject vObject, Decimal? dValue) => ((OracleScTableColumn)vObject).DefaultLength = dValue, default(Decimal?),
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9900);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Data Default", OracleScPropertyDescriptorKind.TableColumnDataDefault, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).DataDefault, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).DataDefault = vValue, String.Empty,
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9800);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Character Set Name", OracleScPropertyDescriptorKind.TableColumnCharacterSetName, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).CharacterSetName, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).CharacterSetName = vValue, String.Empty,
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9700);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Decimal?>("Declaration Character Column Length", OracleScPropertyDescriptorKind.TableColumnDeclarationCharacterColumnLength, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).DeclarationCharacterColumnLength, (IOracleScObject vObject, Decimal? dValue) => ((OracleScTableColumn)vObject).DeclarationCharacterColumnLength = dValue, default(Decimal?),
																				4u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9600);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Decimal?>("Character Column Length", OracleScPropertyDescriptorKind.TableColumnCharacterColumnLength, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).CharacterColumnLength, (IOracleScObject vObject, Decimal? dValue) => ((OracleScTableColumn)vObject).CharacterColumnLength = dValue, default(Decimal?),
																				4u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9500);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Char Used", OracleScPropertyDescriptorKind.TableColumnCharUsed, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).CharUsed, (IOracleScObject vObject, string vValue) => ((OracleScTableColumn)vObject).CharUsed = vValue, String.Empty,
																				5u, 0u, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9400);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);

			// Field descriptors take an object type instead of a default and comparer; the getter
			// and setter act on the child field's Data, leaving the IdentityColumn field object
			// itself in place.
			vPropertyDescriptor = new OracleScFieldPropertyDescriptor("Identity Column", OracleScPropertyDescriptorKind.IdentityColumn, OracleScObjectType.IdentityColumn, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).IdentityColumn.Data, (IOracleScObject vObject, IOracleScObject icField) => ((OracleScTableColumn)vObject).IdentityColumn.Data = icField,
																				5u, 0u, 4800);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);

			// This descriptor gets 4900 while the one added just before it gets 4800, so its
			// integer is higher even though it comes later in the list.
			vPropertyDescriptor = new OracleScFieldPropertyDescriptor("XMLColumns", OracleScPropertyDescriptorKind.XMLTableColumns, OracleScObjectType.XMLTableColumn, (IOracleScObject vObject) => ((OracleScTableColumn)vObject).XMLTypeColumn.Data, (IOracleScObject vObject, IOracleScObject xColumnField) => ((OracleScTableColumn)vObject).XMLTypeColumn.Data = xColumnField,
																				5u, 0u, 4900);
			vPropertyDescriptor.Category = vCategory;
			genericTableColumnPropertyDescriptors.Add(vPropertyDescriptor);

			// Wrapping the list in a ReadOnlyCollection stops callers from changing the shared set
			// through the collection; the list itself is still referenced only from this
			// constructor.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(genericTableColumnPropertyDescriptors);
		}

		/// <summary>
		/// Empty because the field initializers already create the child field objects and the
		/// static descriptors are shared.
		/// </summary>
		public OracleScTableColumn()
		{
		}

		/// <summary>
		/// Forwards the caller's type and flags to the shared static collection; the result is the
		/// same set for every instance of this class and of OracleScViewColumn.
		/// </summary>
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}

		/// <summary>
		/// Passing this with its static type OracleScTableColumn lets overload resolution in the
		/// populator pick the method for table columns; subclasses override this so their own type
		/// is seen instead.
		/// </summary>
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			populator.PopulateObjectData(this);
		}
	}
}
