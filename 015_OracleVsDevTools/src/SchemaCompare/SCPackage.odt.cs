/*
 * Represents a PL/SQL package as a composite schema-compare object. Its owner and name are simple
 * values, while its body, source text, PL/SQL settings and method list live in separate field and
 * collection objects. The instance constructor links the settings, body and methods containers
 * back to the package. The static constructor builds one shared, read-only set of six property
 * descriptors whose delegates read and write those members. Field descriptors work through each
 * wrapper's Data, so the wrapper stays in place while its content is swapped, and display type,
 * file name and display name are built lazily and then cached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScPackage : OracleScObject
  {
    #region Member Variables
    protected string
      m_vOwner                = null;
    #endregion Member Variables

    #region Property Descriptors
    /// <summary>
    /// One collection shared by every package instance, filled once by the static constructor.
    /// </summary>
    private static OracleScPropertyDescriptorCollections
      s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();
    #endregion Property Descriptors

    #region Property Accessors and Mutators
    /// <summary>
    /// Gets the type of a specific scObject.
    /// </summary>
    public override OracleScObjectType      ObjectType            { get { return(OracleScObjectType.Package             ); } }

    /// <summary>
    /// Gets the structural type of a specific scObject.
    /// </summary>
    public override OracleScObjectStructuralType StructuralType
    { get{ return(OracleScObjectStructuralType.Composite); } }

    /// <summary>
    /// Gets/Sets the source object of the package.
    /// </summary>
    public OracleScCodeObjectSourceField      Source                { get { return(m_vSource               ); } set { m_vSource               = value; } } protected OracleScCodeObjectSourceField       m_vSource         = new OracleScCodeObjectSourceField();

    /// <summary>
    /// Gets/Sets the PL/SQL settings of the package.
    /// </summary>
    public OracleScPlSqlSettingsField         PlSqlSettings         { get { return(m_vPlSqlSettings        ); } set { m_vPlSqlSettings        = value; } } protected OracleScPlSqlSettingsField          m_vPlSqlSettings  = new OracleScPlSqlSettingsField();

    /// <summary>
    /// Gets/Sets the body of the package.
    /// </summary>
    public OracleScPackageBodyField           PackageBody           { get { return(m_vPackageBody          ); } set { m_vPackageBody          = value; } } protected OracleScPackageBodyField            m_vPackageBody    = new OracleScPackageBodyField();

    /// <summary>
    /// Gets the methods of the package.
    /// </summary>
    public OracleScPackageMethodCollection          Methods                 { get { return(m_vMethods       ); } } protected OracleScPackageMethodCollection   m_vMethods         = new OracleScPackageMethodCollection();

    /// <summary>
    /// Gets/Sets the schema name of the package.
    /// </summary>
	public string Owner 
    { get { return(m_vOwner); } set { m_vOwner = value; } }


    public override string                  ObjectDisplayType
    {
      get
      {
        // Cached in the inherited objectDisplayType field. The resource lookup runs again whenever
        // the cached value is null or empty, which includes the case where the lookup itself
        // returned an empty string.
        if (string.IsNullOrEmpty(objectDisplayType))
        {
          objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgPackage);
        }

        return objectDisplayType;
      }
    }

    public override string                  FolderName
    {
      // A fixed folder name, the same for every package.
      get { return "Packages"; }
    }

    public override string                  FileName
    {
      get
      {
        // Built once and then reused. With SchemaName "HR" and Name "PAYROLL" it becomes
        // "HR.PAYROLL" and keeps that value even if Name changes later, so the name must be set
        // before the first read. A null schema name formats as empty, giving ".PAYROLL".
        if (string.IsNullOrEmpty(fileName))
        {
          fileName = string.Format("{0}.{1}", this.SchemaName, this.Name);
        }

        return fileName;
      }
    }

    /// <summary>
    /// Gets the display name of a specific scObject.
    /// </summary>
    public override string                  ObjectDisplayName
    {
      get
      {
        // Same template and pattern as FileName, but cached separately in objectDisplayName, so
        // the two values can be built at different times.
        if (string.IsNullOrEmpty(objectDisplayName))
        {
          string vDisplayNameTemplate   = "{0}.{1}";

          objectDisplayName = string.Format(vDisplayNameTemplate, this.SchemaName, this.Name);
        }

        return objectDisplayName;
      }
    }

    /// <summary>
    /// Gets the schema name of a specific object.
    /// </summary>
    public override string                  SchemaName
    { get { return OracleScSqlGeneratorUtils.GetSchemaName(this); } }
    #endregion Property Accessors and Mutators

    #region Constructors
    public OracleScPackage() : base()
    {
      // Only this constructor assigns Parent. The PlSqlSettings and PackageBody setters store
      // whatever object they are given as it is.
      m_vPlSqlSettings.Parent = this;
      m_vPackageBody.Parent = this;
      m_vMethods.Parent = this;
    }

    /// <summary>
    /// Runs once for the type, after the static delegate fields below have been initialized in
    /// textual order, so the PVF fields passed here are already set.
    /// </summary>
    static OracleScPackage()
    {
      OracleScPropertyDescriptorCategory vCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.PackageBasic);
      vCategory.StateFlags = 4;

      List<IOracleScObjectGenericPropertyDescriptor> vPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

      IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

      // Basic Descriptors Category.

      vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner", OracleScPropertyDescriptorKind.PackageOwner, PVF_Package_GetOwner, PVF_Package_SetOwner, string.Empty, 16, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000); vPropertyDescriptor.Category = vCategory; vPropertyDescriptors.Add(vPropertyDescriptor);
      // Name reads and writes the inherited Name property, unlike Owner, which has its own field
      // in this class.
      vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name", OracleScPropertyDescriptorKind.PackageName, PVF_Package_GetName, PVF_Package_SetName, string.Empty, 11, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900); vPropertyDescriptor.Category = vCategory; vPropertyDescriptors.Add(vPropertyDescriptor);
      // Package Body
      vPropertyDescriptor = new OracleScFieldPropertyDescriptor("Package Body", OracleScPropertyDescriptorKind.PackagePackageBody, OracleScObjectType.PackageBody, PVF_Package_GetPackageBody, PVF_Package_SetPackageBody, 3, 0, 5000); vPropertyDescriptor.Category = vCategory; vPropertyDescriptors.Add(vPropertyDescriptor);

      
      // Field descriptors take the object type of the nested value instead of a default and a
      // comparer. Their getters and setters move IOracleScObject values in and out of the
      // wrapper's Data.
      vPropertyDescriptor =
        new OracleScFieldPropertyDescriptor(
          "Source",
          OracleScPropertyDescriptorKind.PackageSource,
          OracleScObjectType.CodeObjectSource,
          PVF_Package_GetSource,
          PVF_Package_SetSource,
          5,
          0,
          4900);
      vPropertyDescriptor.Category = vCategory;
      vPropertyDescriptors.Add(vPropertyDescriptor);

      vPropertyDescriptor =
        new OracleScFieldPropertyDescriptor(
          "PL/SQL Settings",
          OracleScPropertyDescriptorKind.PackagePLSQLSettings,
          OracleScObjectType.CodeObjectPlSqlSettings,
          PVF_Package_GetPlSqlSettings,
          PVF_Package_SetPlSqlSettings,
          5,
          0,
          4800);
      vPropertyDescriptor.Category = vCategory;
      vPropertyDescriptors.Add(vPropertyDescriptor);
      // Methods
      vPropertyDescriptor = new OracleScCollectionPropertyDescriptor("Methods", OracleScPropertyDescriptorKind.PackageMethods, OracleScObjectType.PackageMethod, PVF_Package_GetMethods, 3, 0, 7000); vPropertyDescriptor.Category = vCategory; vPropertyDescriptors.Add(vPropertyDescriptor);
      
      // The list holds Owner, Name, Package Body, Source, PL/SQL Settings and Methods, in the
      // order added. Methods uses a collection descriptor given only a getter, matching the
      // Methods property, which has no setter.
      s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vPropertyDescriptors);
    }
    #endregion Constructors

    #region Property Value Functions
    // Defined first to utilize the full power of pre-defined typed delegates.
    #region Basic Functions
    #region Owner.
    private static GetTypedPropertyValueDelegate<string>
      s_vPVF_Package_GetOwner               = delegate(IOracleScObject x)
            { return(((OracleScPackage)x).Owner); };

    /// <summary>
    /// An alias copy of the s_v delegate above. Each alias must stay below the field it copies,
    /// because static initializers run top to bottom and an alias placed above would copy null.
    /// </summary>
    private static GetTypedPropertyValueDelegate<string>
      PVF_Package_GetOwner                  = s_vPVF_Package_GetOwner;

    private static SetTypedPropertyValueDelegate<string>
      s_vPVF_Package_SetOwner               = delegate(IOracleScObject x, string s)
            { ((OracleScPackage)x).Owner = s; };

    private static SetTypedPropertyValueDelegate<string>
      PVF_Package_SetOwner                  = s_vPVF_Package_SetOwner;
    #endregion Owner.
    #region Name.
    private static GetTypedPropertyValueDelegate<string>
      s_vPVF_Package_GetName       = delegate(IOracleScObject x)
            { return (((OracleScPackage)x).Name); };
    private static SetTypedPropertyValueDelegate<string>
      s_vPVF_Package_SetName       = delegate(IOracleScObject x, string s)
            { ((OracleScPackage)x).Name = s; };

    private static GetTypedPropertyValueDelegate<string>
      PVF_Package_GetName       = s_vPVF_Package_GetName;
    private static SetTypedPropertyValueDelegate<string>
      PVF_Package_SetName       = s_vPVF_Package_SetName;
    #endregion Name.
    #endregion Basic Functions

    #region Additional Functions
    #region Package Body
    private static GetTypedPropertyValueDelegate<IOracleScObject>
      s_vPVF_Package_GetPackageBody = delegate(IOracleScObject x)
            { return (((OracleScPackage)x).PackageBody.Data); };
    /// <summary>
    /// Writes into PackageBody.Data rather than replacing PackageBody, so the wrapper object, and
    /// the Parent the constructor gave it, stay the same.
    /// </summary>
    private static SetTypedPropertyValueDelegate<IOracleScObject>
      s_vPVF_Package_SetPackageBody = delegate(IOracleScObject x, IOracleScObject f)
            { ((OracleScPackage)x).PackageBody.Data = f; };

    private static GetTypedPropertyValueDelegate<IOracleScObject>
      PVF_Package_GetPackageBody = s_vPVF_Package_GetPackageBody;
    private static SetTypedPropertyValueDelegate<IOracleScObject>
      PVF_Package_SetPackageBody = s_vPVF_Package_SetPackageBody;
    #endregion Package Body
    #region Source
    private static GetTypedPropertyValueDelegate<IOracleScObject>
      s_vPVF_Package_GetSource =
      delegate (IOracleScObject x)
            { return(((OracleScPackage)x).Source.Data); };
    private static SetTypedPropertyValueDelegate<IOracleScObject>
      s_vPVF_Package_SetSource =
        delegate(IOracleScObject x, IOracleScObject f)
            { ((OracleScPackage)x).Source.Data = f; };

    private static GetTypedPropertyValueDelegate<IOracleScObject>
      PVF_Package_GetSource = s_vPVF_Package_GetSource;
    private static SetTypedPropertyValueDelegate<IOracleScObject>
      PVF_Package_SetSource = s_vPVF_Package_SetSource;
    #endregion Source
    #region PL/SQL Settings
    private static GetTypedPropertyValueDelegate<IOracleScObject>
      s_vPVF_Package_GetPlSqlSettings =
      delegate (IOracleScObject x)
            { return(((OracleScPackage)x).PlSqlSettings.Data); };
    private static SetTypedPropertyValueDelegate<IOracleScObject>
      s_vPVF_Package_SetPlSqlSettings =
        delegate(IOracleScObject x, IOracleScObject f)
            { ((OracleScPackage)x).PlSqlSettings.Data = f; };

    private static GetTypedPropertyValueDelegate<IOracleScObject>
      PVF_Package_GetPlSqlSettings = s_vPVF_Package_GetPlSqlSettings;
    private static SetTypedPropertyValueDelegate<IOracleScObject>
      PVF_Package_SetPlSqlSettings = s_vPVF_Package_SetPlSqlSettings;
    #endregion PL/SQL Settings
    #region Methods
    /// <summary>
    /// Returns the live collection, so adding or removing methods through this descriptor changes
    /// the package directly.
    /// </summary>
    private static GetTypedPropertyValueDelegate<IOracleScObjectsCollection>
      s_vPVF_Package_GetMethods =
        delegate (IOracleScObject x)
            { return(((OracleScPackage)x).Methods); };

    private static GetTypedPropertyValueDelegate<IOracleScObjectsCollection>
      PVF_Package_GetMethods = s_vPVF_Package_GetMethods;
    #endregion Methods
    #endregion Additional Functions
    #endregion Property Value Functions

    #region Public Methods
    public override void PopulateObjectData(OracleScObjectPopulator populator)
    {
      // Overload resolution on the compile-time type of this routes the call to the populator's
      // OracleScPackage overload.
      populator.PopulateObjectData(this);
    }

    /// <summary>
    /// Every package returns descriptors from the shared static collection, passing type and flags
    /// through for it to filter.
    /// </summary>
    public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
    { return(s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags)); }
    #endregion Public Methods

  }
}
