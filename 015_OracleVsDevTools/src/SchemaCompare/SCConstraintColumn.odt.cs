/*
 * Models one column of a table constraint for schema comparison: owner, table, constraint and
 * column names, plus the column's position. A static constructor builds, once for the type, a
 * read-only list of five property descriptors. Each descriptor is wired to a pair of static
 * get/set delegates that cast the generic object back to this class and go through its public
 * properties. Every instance shares that list through GetPropertyDescriptorsEnumerator, and
 * PopulateObjectData hands the instance to a populator that fills the fields. Setting
 * ColumnPosition also rewrites the inherited name, so the position decides how the column is
 * named.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScConstraintColumn : OracleScObject
  {
    #region Member Variables
    /// <summary>
    /// Plain storage behind the public properties below; all start null until a populator or a
    /// descriptor setter fills them.
    /// </summary>
    protected string
      m_vOwner                  = null,
      m_vTableName              = null,
      m_vConstraintName         = null,
      m_vColumnName             = null;

    /// <summary>
    /// This property is to store the constraint column position.
    /// </summary>
    protected decimal?
      m_vColumnPosition         = null;
    #endregion Member Variables

    #region Property Descriptors
    /// <summary>
    /// Shared by every instance and filled only by the static constructor, which stores in it the
    /// read-only descriptor list built there.
    /// </summary>
    private static OracleScPropertyDescriptorCollections
      s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();
    #endregion Property Descriptors

    #region Property Accessors and Mutators
    /// <summary>
    /// Gets the type of a specific scObject.
    /// </summary>
    public override OracleScObjectType ObjectType             { get { return(OracleScObjectType.ConstraintColumn ); } }

    /// <summary>
    /// Gets the structural type of a specific scObject.
    /// </summary>
    public override OracleScObjectStructuralType StructuralType
    { get{ return(OracleScObjectStructuralType.Simple); } }

	public string Owner 
    { get { return(m_vOwner); } set { m_vOwner = value; } }

    public string TableName
    { get { return(m_vTableName); } set { m_vTableName = value; } }

    public string ConstraintName
    { get { return(m_vConstraintName); } set { m_vConstraintName = value; } }

    public string ColumnName
    { get { return(m_vColumnName); } set { m_vColumnName = value; } }

    /// <summary>
    /// The setter keeps the inherited name in step with the position: setting 3 stores 3 and names
    /// the object "Column 3". Setting null gives "Column ", because a null decimal? formats as an
    /// empty string. The getter never touches the name.
    /// </summary>
    public decimal? ColumnPosition
    { get { return(m_vColumnPosition); } set { m_vColumnPosition = value;
        m_vName = ("Column " + m_vColumnPosition.ToString()); }
    }
    #endregion Property Accessors and Mutators

    #region Constructors
    public OracleScConstraintColumn() : base()
    { }

    /// <summary>
    /// Runs once, before the type is first used. C# runs the static field initializers below, in
    /// textual order, before this body, so the PVF delegate fields read here are already set.
    /// </summary>
    static OracleScConstraintColumn()
    {
      // Property Descriptors required by all types.

      OracleScPropertyDescriptorCategory vCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.ConstraintColumnBasic);
      vCategory.StateFlags = 4;

      List<IOracleScObjectGenericPropertyDescriptor> vPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

      IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

      vPropertyDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>(
          "Owner",
          OracleScPropertyDescriptorKind.ConstraintColumnOwner,
          PVF_ConstraintColumn_GetOwner, PVF_ConstraintColumn_SetOwner,
          string.Empty,
          0, 0,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
      vPropertyDescriptor.Category = vCategory;
      vPropertyDescriptors.Add(vPropertyDescriptor);

      vPropertyDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>(
          "Table Name",
          OracleScPropertyDescriptorKind.ConstraintColumnTableName,
          PVF_ConstraintColumn_GetTableName, PVF_ConstraintColumn_SetTableName,
          string.Empty,
          16, 0,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
      vPropertyDescriptor.Category = vCategory;
      vPropertyDescriptors.Add(vPropertyDescriptor);

      vPropertyDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>(
          "Constraint Name",
          OracleScPropertyDescriptorKind.ConstraintColumnConstraintName,
          PVF_ConstraintColumn_GetConstraintName, PVF_ConstraintColumn_SetConstraintName,
          string.Empty,
          16, 0,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
      vPropertyDescriptor.Category = vCategory;
      vPropertyDescriptors.Add(vPropertyDescriptor);

      // Column Position is the only descriptor here that is not a string. Its default is 1 rather
      // than an empty string, and it uses the nullable-decimal comparer to match the decimal?
      // property.
      vPropertyDescriptor =
        new OracleScObjectValuePropertyDescriptor<decimal?>(
          "Column Position",
          OracleScPropertyDescriptorKind.ConstraintColumnColumnPosition,
          PVF_ConstraintColumn_GetColumnPosition, PVF_ConstraintColumn_SetColumnPosition,
          (decimal?)1,
          11, 0,
          OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10700);
      vPropertyDescriptor.Category = vCategory;
      vPropertyDescriptors.Add(vPropertyDescriptor);

      vPropertyDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>(
          "Column Name",
          OracleScPropertyDescriptorKind.ConstraintColumnColumnName,
          PVF_ConstraintColumn_GetColumnName, PVF_ConstraintColumn_SetColumnName,
          string.Empty,
          11, 0,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);
      vPropertyDescriptor.Category = vCategory;
      vPropertyDescriptors.Add(vPropertyDescriptor);

      // The descriptors stay in the order added: Owner, Table Name, Constraint Name, Column
      // Position, Column Name. Wrapping the list read-only stops anyone from adding or removing
      // entries through the shared collection.
      s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vPropertyDescriptors);
    }
    #endregion Constructors

    #region Property Value Functions
    // Defined first to utilize the full power of pre-defined typed delegates.
    #region Owner
    private static GetTypedPropertyValueDelegate<string>
      s_vPVF_ConstraintColumn_GetOwner =
        delegate(IOracleScObject x)
            { return(((OracleScConstraintColumn)x).Owner); };

    /// <summary>
    /// Like the getter above, this casts its argument to OracleScConstraintColumn, so applying the
    /// descriptor to any other object type throws InvalidCastException. The write goes through the
    /// public property, so any logic in that setter runs.
    /// </summary>
    private static SetTypedPropertyValueDelegate<string>
      s_vPVF_ConstraintColumn_SetOwner =
        delegate(IOracleScObject x, string s)
            { ((OracleScConstraintColumn)x).Owner = s; };

    /// <summary>
    /// These aliases copy the s_v delegates declared above them. Static initializers run top to
    /// bottom, so each alias must stay below the field it copies, or it would copy null.
    /// </summary>
    private static GetTypedPropertyValueDelegate<string>
      PVF_ConstraintColumn_GetOwner = s_vPVF_ConstraintColumn_GetOwner;
    private static SetTypedPropertyValueDelegate<string>
      PVF_ConstraintColumn_SetOwner = s_vPVF_ConstraintColumn_SetOwner;
    #endregion Owner
    #region Table Name
    private static GetTypedPropertyValueDelegate<string>
      s_vPVF_ConstraintColumn_GetTableName =
        delegate(IOracleScObject x)
            { return(((OracleScConstraintColumn)x).TableName); };

    private static SetTypedPropertyValueDelegate<string>
      s_vPVF_ConstraintColumn_SetTableName =
        delegate(IOracleScObject x, string s)
            { ((OracleScConstraintColumn)x).TableName = s; };

    private static GetTypedPropertyValueDelegate<string>
      PVF_ConstraintColumn_GetTableName = s_vPVF_ConstraintColumn_GetTableName;
    private static SetTypedPropertyValueDelegate<string>
      PVF_ConstraintColumn_SetTableName = s_vPVF_ConstraintColumn_SetTableName;
    #endregion Table Name
    #region Constraint Name
    private static GetTypedPropertyValueDelegate<string>
      s_vPVF_ConstraintColumn_GetConstraintName =
        delegate(IOracleScObject x)
            { return(((OracleScConstraintColumn)x).ConstraintName); };

    private static SetTypedPropertyValueDelegate<string>
      s_vPVF_ConstraintColumn_SetConstraintName =
        delegate(IOracleScObject x, string s)
            { ((OracleScConstraintColumn)x).ConstraintName = s; };

    private static GetTypedPropertyValueDelegate<string>
      PVF_ConstraintColumn_GetConstraintName = s_vPVF_ConstraintColumn_GetConstraintName;
    private static SetTypedPropertyValueDelegate<string>
      PVF_ConstraintColumn_SetConstraintName = s_vPVF_ConstraintColumn_SetConstraintName;
    #endregion Constraint Name
    #region Column Position
    private static GetTypedPropertyValueDelegate<decimal?>
      s_vPVF_ConstraintColumn_GetColumnPosition =
        delegate(IOracleScObject x)
            { return(((OracleScConstraintColumn)x).ColumnPosition); };

    /// <summary>
    /// Writes through the ColumnPosition property, so setting a position through the descriptor
    /// also renames the object.
    /// </summary>
    private static SetTypedPropertyValueDelegate<decimal?>
      s_vPVF_ConstraintColumn_SetColumnPosition =
        delegate(IOracleScObject x, decimal? d)
            { ((OracleScConstraintColumn)x).ColumnPosition = d; };

    private static GetTypedPropertyValueDelegate<decimal?>
      PVF_ConstraintColumn_GetColumnPosition = s_vPVF_ConstraintColumn_GetColumnPosition;
    private static SetTypedPropertyValueDelegate<decimal?>
      PVF_ConstraintColumn_SetColumnPosition = s_vPVF_ConstraintColumn_SetColumnPosition;
    #endregion Column Position
    #region Column Name
    private static GetTypedPropertyValueDelegate<string>
      s_vPVF_ConstraintColumn_GetColumnName =
        delegate(IOracleScObject x)
            { return(((OracleScConstraintColumn)x).ColumnName); };

    private static SetTypedPropertyValueDelegate<string>
      s_vPVF_ConstraintColumn_SetColumnName =
        delegate(IOracleScObject x, string s)
            { ((OracleScConstraintColumn)x).ColumnName = s; };

    private static GetTypedPropertyValueDelegate<string>
      PVF_ConstraintColumn_GetColumnName = s_vPVF_ConstraintColumn_GetColumnName;
    private static SetTypedPropertyValueDelegate<string>
      PVF_ConstraintColumn_SetColumnName = s_vPVF_ConstraintColumn_SetColumnName;
    #endregion Column Name
    #endregion Property Value Functions

    #region Public Methods
    /// <summary>
    /// Uses no instance state: every constraint column returns descriptors from the one shared
    /// collection, passing type and flags through for it to select by.
    /// </summary>
    public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
    { return(s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags)); }

    public override void PopulateObjectData(OracleScObjectPopulator populator)
    {
      // Overload resolution picks the populator method by the compile-time type of this, so the
      // populator's OracleScConstraintColumn overload does the filling.
      populator.PopulateObjectData(this);
    }
    #endregion Public Methods
  }
}
