/*
 * Describes the filter fields offered for each category of database object, such as tables, views,
 * procedures, sequences and assemblies. Ten derived classes each keep one shared static instance
 * and declare their fields as properties tagged with a filter attribute, a display-name resource
 * key and an internal name string such as OWNER or TABLE_NAME. The base class returns the tagged
 * properties through TypeDescriptor, filtered by one static attribute whose Context is refreshed
 * from the static s_vPropertiesContext on every read. Callers therefore set that context first and
 * then read CategoryFilterPropertyDescriptors.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Base for the per-category filter classes; it holds no filter fields of its own and only
    /// supplies the filtered property list built by reflection over the derived instance.
    /// </summary>
    internal class OracleCategoryFilterProperties
    {
        /// <summary>
        /// Kept out of XmlSerializer output, since it is a computed view of this object rather than
        /// filter data.
        /// </summary>
        [XmlIgnore]
        public PropertyDescriptorCollection CategoryFilterPropertyDescriptors
        {
            get
            {
                // The attribute object is shared by every derived class, so the context in force
                // is whatever s_vPropertiesContext holds when this getter runs; assigning the
                // static field afterwards has no effect until the next read.
                s_vPropertyFilterAttribute.Context = s_vPropertiesContext;
                // TypeDescriptor reflects over the runtime type of this, so a derived instance
                // yields its own properties, each kept or dropped by matching its
                // OracleFilterProperty against the shared attribute.
                return TypeDescriptor.GetProperties(this, s_vFilterPropertyAttributes);
            }
        }

        /// <summary>
        /// Protected so that only the category classes below create instances; each of them in turn
        /// exposes a single static instance.
        /// </summary>
        protected OracleCategoryFilterProperties()
            : base()
        {
        }

        /// <summary>
        /// Created once, when the class is initialized; its Context is rewritten on each descriptor
        /// read instead of a new attribute being built.
        /// </summary>
        internal static OracleFilterPropertyAttribute s_vPropertyFilterAttribute = new OracleFilterPropertyAttribute();

        /// <summary>
        /// Static initializers run in textual order, so this array picks up the attribute created
        /// on the line above; moving it above that field would store null in the array.
        /// </summary>
        public static Attribute[] s_vFilterPropertyAttributes =
            new Attribute[] { OracleCategoryFilterProperties.s_vPropertyFilterAttribute };

        /// <summary>
        /// Default context applied to the filter attribute until a caller assigns another value;
        /// the Owner properties below are tagged with Context = 1.
        /// </summary>
        public static uint s_vPropertiesContext = uint.MaxValue;
    }

    #region OracleTablesFilterProperties

    /// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OracleTablesFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		/// <summary>
		/// The string fields start empty rather than null, so an untouched filter reads back as an
		/// empty owner and name.
		/// </summary>
		protected string									m_vOwner = string.Empty;
		protected string									m_vName = string.Empty;
		/// <summary>
		/// The only enum field in these classes given an explicit starting value; the other enum
		/// fields below start at their type's zero value.
		/// </summary>
		protected OracleConditionValueTableKind				m_vKind = OracleConditionValueTableKind.Relational;

		#endregion
		
		#region Constructors

		protected OracleTablesFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		/// <summary>
		/// The single instance callers use for table filters; it is created when the class is first
		/// initialized, and the protected constructor keeps outside code from making others.
		/// </summary>
		public static OracleTablesFilterProperties			s_vTablesFilterProperties = new OracleTablesFilterProperties();            

		#endregion

        #region Public Properties

        /// <summary>
        /// Owner alone carries Context = 1, while Name and Kind use the attribute's default
        /// Context, so the two groups carry different values for the shared filter attribute to
        /// compare against.
        /// </summary>
        [OracleFilterProperty(Context = 1)]
        [OracleDisplayName("StrProperty_Owner_DisplayName")]
        [OracleFilterPropertyInternalName("OWNER")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterProperty]
        [OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("TABLE_NAME")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}        

		/// <summary>
		/// The internal name TABLE_KIND is paired with an enum-typed property, so the value offered
		/// for this field is one of that enum's members rather than free text.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_TableKind_DisplayName")]
		[OracleFilterPropertyInternalName("TABLE_KIND")]
		public OracleConditionValueTableKind Kind
		{
			get { return m_vKind; }
			set { m_vKind = value; }
		}

		#endregion

	}
	#endregion

	#region OracleViewsFilterProperties
	/// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OracleViewsFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		protected string					m_vOwner = string.Empty;
		protected string					m_vName = string.Empty;
		/// <summary>
		/// Left uninitialized, so Kind starts at the zero value of its enum rather than a chosen
		/// member, unlike the tables filter.
		/// </summary>
		protected OracleConditionValueViewKind m_vKind;

		#endregion

		#region Constructors

		protected OracleViewsFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		/// <summary>
		/// Shared view-filter instance; like the tables one it is built by the static initializer,
		/// so all readers see and change the same property values.
		/// </summary>
		public static OracleViewsFilterProperties				s_vViewsFilterProperties = new OracleViewsFilterProperties();
		
		#endregion

		#region Public Properties

		/// <summary>
		/// Same owner and name pairing as the tables filter, except that the name maps to the
		/// internal string VIEW_NAME.
		/// </summary>
		[OracleFilterProperty(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]		
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

        [OracleFilterProperty]
        [OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("VIEW_NAME")]		
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}

        /// <summary>
        /// VIEW_KIND mirrors TABLE_KIND from the tables filter but uses its own view-kind enum.
        /// </summary>
        [OracleFilterProperty]
		[OracleDisplayName("StrProperty_ViewKind_DisplayName")]
		[OracleFilterPropertyInternalName("VIEW_KIND")]
		public OracleConditionValueViewKind Kind
		{
			get { return m_vKind; }
			set { m_vKind = value; }
		}

		#endregion
	}
	#endregion

	#region OracleProceduresFilterProperties
	/// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OracleProceduresFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		protected string					m_vOwner = string.Empty;
		protected string					m_vName = string.Empty;
		/// <summary>
		/// Both date fields take DateTime.Now when the shared instance is built, so their defaults
		/// are the class initialization time, not the time a filter is opened.
		/// </summary>
		protected DateTime					m_vCreationDate = DateTime.Now;
		protected DateTime					m_vLastModificationDate = DateTime.Now;
		protected bool						m_vCompiledWithDebugInformation;

		#endregion

		#region Constructors

		protected OracleProceduresFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		/// <summary>
		/// Shared procedure-filter instance; its Now-based dates are fixed when this initializer
		/// runs and do not change afterwards unless set.
		/// </summary>
		public static OracleProceduresFilterProperties			s_vProceduresFilterProperties = new OracleProceduresFilterProperties();
		
		#endregion

		#region Public Properties

		/// <summary>
		/// The attributes are listed in a different order from the other Owner properties, but
		/// listing order does not affect attribute matching, so this Owner behaves like the rest.
		/// </summary>
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterProperty(Context = 1)]
		[OracleFilterPropertyInternalName("OWNER")]		
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		/// <summary>
		/// Procedures, functions and packages all map their name to the internal string
		/// OBJECT_NAME, and they share CREATED, LAST_DDL_TIME and PLSQL_DEBUG for the remaining
		/// fields.
		/// </summary>
		[OracleFilterProperty]
        [OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("OBJECT_NAME")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}

		[OracleFilterProperty]
        [OracleDisplayName("StrProperty_Creation_DisplayName")]
		[OracleFilterPropertyInternalName("CREATED")]
		public DateTime CreationDate
		{
			get { return m_vCreationDate; }
			set { m_vCreationDate = value; }
		}

		[OracleFilterProperty]
        [OracleDisplayName("StrProperty_LastModification_DisplayName")]
		[OracleFilterPropertyInternalName("LAST_DDL_TIME")]
		public DateTime LastModificationDate
		{
			get { return m_vLastModificationDate; }
			set { m_vLastModificationDate = value; }
		}

		/// <summary>
		/// A plain bool, so this field offers only true or false, unlike the Yes/No enums used by
		/// the UDTs filter.
		/// </summary>
		[OracleFilterProperty]
        [OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		[OracleFilterPropertyInternalName("PLSQL_DEBUG")]
		public bool CompiledWithDebugInformation
		{
			get { return m_vCompiledWithDebugInformation; }
			set { m_vCompiledWithDebugInformation = value; }
		}

		#endregion
	}
	#endregion

	#region OracleFunctionsFilterProperties
	/// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OracleFunctionsFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		/// <summary>
		/// The field set is identical to the procedures filter, including the Now-based date
		/// defaults taken when this class is initialized.
		/// </summary>
		protected string					m_vOwner = string.Empty;
		protected string					m_vName = string.Empty;
		protected DateTime					m_vCreationDate = DateTime.Now;
		protected DateTime					m_vLastModificationDate = DateTime.Now;
		protected bool						m_vCompiledWithDebugInformation;

		#endregion

		#region Constructors

		protected OracleFunctionsFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		/// <summary>
		/// A separate shared instance, so values set on the function filter never appear on the
		/// procedure or package filters even though the fields match.
		/// </summary>
		public static OracleFunctionsFilterProperties			s_vFunctionsFilterProperties = new OracleFunctionsFilterProperties();
		
		#endregion

		#region Public Properties

		/// <summary>
		/// Owner again carries Context = 1, while the remaining four properties keep the default
		/// Context.
		/// </summary>
		[OracleFilterProperty(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]		
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("OBJECT_NAME")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		[OracleFilterPropertyInternalName("CREATED")]
		public DateTime CreationDate
		{
			get { return m_vCreationDate; }
			set { m_vCreationDate = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		[OracleFilterPropertyInternalName("LAST_DDL_TIME")]
		public DateTime LastModificationDate
		{
			get { return m_vLastModificationDate; }
			set { m_vLastModificationDate = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		[OracleFilterPropertyInternalName("PLSQL_DEBUG")]		
		public bool CompiledWithDebugInformation
		{
			get { return m_vCompiledWithDebugInformation; }
			set { m_vCompiledWithDebugInformation = value; }
		}

		#endregion
	}
	#endregion

	#region OraclePackagesFilterProperties
	/// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OraclePackagesFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		protected string					m_vOwner = string.Empty;
		protected string					m_vName = string.Empty;
		/// <summary>
		/// Written with System.DateTime.Now rather than DateTime.Now; both name the same member, so
		/// the defaults behave as in the procedure and function filters.
		/// </summary>
		protected DateTime					m_vCreationDate = System.DateTime.Now;
		protected DateTime					m_vLastModificationDate = System.DateTime.Now;
		protected bool						m_vCompiledWithDebugInformation;

		#endregion

		#region Constructors

		protected OraclePackagesFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		/// <summary>
		/// Shared package-filter instance, built by its static initializer like those of the other
		/// nine categories.
		/// </summary>
		public static OraclePackagesFilterProperties			s_vPackagesFilterProperties = new OraclePackagesFilterProperties();
		
		#endregion

		#region Public Properties

		[OracleFilterProperty(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]		
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("OBJECT_NAME")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		[OracleFilterPropertyInternalName("CREATED")]
		public DateTime CreationDate
		{
			get { return m_vCreationDate; }
			set { m_vCreationDate = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		[OracleFilterPropertyInternalName("LAST_DDL_TIME")]
		public DateTime LastModificationDate
		{
			get { return m_vLastModificationDate; }
			set { m_vLastModificationDate = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		[OracleFilterPropertyInternalName("PLSQL_DEBUG")]		
		public bool CompiledWithDebugInformation
		{
			get { return m_vCompiledWithDebugInformation; }
			set { m_vCompiledWithDebugInformation = value; }
		}

		#endregion
	}
	#endregion

	#region OracleSynonymsFilterProperties
	/// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OracleSynonymsFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		/// <summary>
		/// All four string fields start empty, while the referenced object type starts at its
		/// enum's zero value.
		/// </summary>
		protected string										m_vOwner = string.Empty;
		protected string										m_vName = string.Empty;
		protected string										m_vReferencedObjectName = string.Empty;
		protected OracleConditionValueObjectType				m_vReferencedObjectType;
		protected string										m_vReferencedObjectOwner = string.Empty;

		#endregion

		#region Constructors

		protected OracleSynonymsFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		/// <summary>
		/// Shared synonym-filter instance; like the others, it is the only instance that outside
		/// code can obtain.
		/// </summary>
		public static OracleSynonymsFilterProperties			s_vSynonymsFilterProperties = new OracleSynonymsFilterProperties();
		
		#endregion

		#region Public Properties
		[OracleFilterProperty(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]		
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("SYNONYM_NAME")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}

		/// <summary>
		/// The three REFERENCED_ fields are separate filter properties, each with its own display
		/// key, so a filter can constrain the target's name, type and owner independently.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_SynonymReferencedName_DisplayName")]
		[OracleFilterPropertyInternalName("REFERENCED_NAME")]
		public string ReferencedObjectName
		{
			get { return m_vReferencedObjectName; }
			set { m_vReferencedObjectName = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_SynonymReferencedType_DisplayName")]
		[OracleFilterPropertyInternalName("REFERENCED_TYPE")]		
		public OracleConditionValueObjectType ReferencedObjectType
		{
			get { return m_vReferencedObjectType; }
			set { m_vReferencedObjectType = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_SynonymReferencedOwner_DisplayName")]
		[OracleFilterPropertyInternalName("REFERENCED_OWNER")]		
		public string ReferencedObjectOwner
		{
			get { return m_vReferencedObjectOwner; }
			set { m_vReferencedObjectOwner = value; }
		}

		#endregion
	}
	#endregion

	#region OracleSequencesFilterProperties
	/// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OracleSequencesFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		protected string									m_vOwner = string.Empty;
		protected string									m_vName = string.Empty;
		/// <summary>
		/// The four decimal fields start at 0 and the two flag enums at their zero value, so an
		/// untouched sequence filter holds zeros rather than empty strings.
		/// </summary>
		protected decimal									m_vMaximumValue;
		protected decimal									m_vMinimumValue;
		protected decimal									m_vLastNumber;
		protected decimal									m_vIncrement;
		protected OracleConditionValueYN					m_vOrdered;
		protected OracleConditionValueYN					m_vWrapped;

		#endregion

		#region Constructors

		protected OracleSequencesFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		public static OracleSequencesFilterProperties			s_vSequencesFilterProperties = new OracleSequencesFilterProperties();
		
		#endregion

		#region Public Properties
		[OracleFilterProperty(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]		
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("SEQUENCE_NAME")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}

		/// <summary>
		/// Decimal rather than an integer type, so the filter can hold values as wide as decimal
		/// allows for MAX_VALUE, MIN_VALUE, LAST_NUMBER and INCREMENT_BY.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_SequenceMaximumValue_DisplayName")]
		[OracleFilterPropertyInternalName("MAX_VALUE")]
		public decimal MaximumValue
		{
			get { return m_vMaximumValue; }
			set { m_vMaximumValue = value; }
		}
	
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_SequenceMinimumValue_DisplayName")]
		[OracleFilterPropertyInternalName("MIN_VALUE")]		
		public decimal MinimumValue
		{
			get { return m_vMinimumValue; }
			set { m_vMinimumValue = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_SequenceLastNumber_DisplayName")]
		[OracleFilterPropertyInternalName("LAST_NUMBER")]
		public decimal LastNumber
		{
			get { return m_vLastNumber; }
			set { m_vLastNumber = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_SequenceIncrement_DisplayName")]
		[OracleFilterPropertyInternalName("INCREMENT_BY")]
		public decimal Increment
		{
			get { return m_vIncrement; }
			set { m_vIncrement = value; }
		}

		/// <summary>
		/// ORDER_FLAG and CYCLE_FLAG use the Y/N condition enum, which is a different type from the
		/// Yes/No enum that the UDTs filter uses.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_SequenceOrder_DisplayName")]
		[OracleFilterPropertyInternalName("ORDER_FLAG")]		
		public OracleConditionValueYN Ordered
		{
			get { return m_vOrdered; }
			set { m_vOrdered = value; }
		}

		/// <summary>
		/// The property is named Wrapped but maps to CYCLE_FLAG with the SequenceCycle display key.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_SequenceCycle_DisplayName")]
		[OracleFilterPropertyInternalName("CYCLE_FLAG")]
		public OracleConditionValueYN Wrapped
		{
			get { return m_vWrapped; }
			set { m_vWrapped = value; }
		}


		#endregion
	}
	#endregion

	#region OracleJavaClassesFilterProperties
	/// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OracleJavaClassesFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		/// <summary>
		/// Only owner and name are filterable for this category, and both start empty.
		/// </summary>
		protected string												m_vOwner = string.Empty;
		protected string												m_vName = string.Empty;
		#endregion

		#region Constructors

		protected OracleJavaClassesFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		public static OracleJavaClassesFilterProperties					s_vJavaClassesFilterProperties = new OracleJavaClassesFilterProperties();
		
		#endregion

		#region Public Properties

		[OracleFilterProperty(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]		
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		/// <summary>
		/// The name maps to the internal string NAME rather than to a category-prefixed name like
		/// those of the other categories.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("NAME")]		
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}

		#endregion
	}
	#endregion

	#region OracleAssembliesFilterProperties
	/// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OracleAssembliesFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		protected string												m_vOwner = string.Empty;
		protected string												m_vName = string.Empty;
		/// <summary>
		/// The third string field, mapped to FILE_SPEC, starts empty like owner and name.
		/// </summary>
		protected string												m_vFileSpecification = string.Empty;
		#endregion

		#region Constructors

		protected OracleAssembliesFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		public static OracleAssembliesFilterProperties					s_vAssembliesFilterProperties = new OracleAssembliesFilterProperties();
		
		#endregion

		#region Public Properties
		[OracleFilterProperty(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]		
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("ASSEMBLY_NAME")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_AssemblyFileSpecification_DisplayName")]
		[OracleFilterPropertyInternalName("FILE_SPEC")]
		public string FileSpecification
		{
			get { return m_vFileSpecification; }
			set { m_vFileSpecification = value; }
		}

		#endregion
	}
	#endregion

	#region OracleUDTsFilterProperties
	/// <summary>
	/// Nodes Properties.
	/// </summary>
    internal class OracleUDTsFilterProperties : OracleCategoryFilterProperties
	{
		#region Protected MembersData

		/// <summary>
		/// Kind and the four Yes/No flags have no initializer and start at their enums' zero
		/// values, the two dates take DateTime.Now at class initialization, and the six string
		/// fields start empty.
		/// </summary>
		protected string												m_vOwner = string.Empty;
		protected string												m_vName = string.Empty;
		protected OracleConditionValueUDTType							m_vKind;
		protected DateTime												m_vCreationDate = System.DateTime.Now;
		protected DateTime												m_vLastModificationDate = System.DateTime.Now;
		protected bool													m_vCompiledWithDebugInformation;
		protected OracleConditionValueYesNo								m_vPredefined;
		protected OracleConditionValueYesNo								m_vIncomplete;
		protected OracleConditionValueYesNo								m_vInstantiable;
		protected OracleConditionValueYesNo								m_vFinal;
		protected string												m_vSupertypeObjectName = string.Empty;
		protected string												m_vSupertypeObjectOwner = string.Empty;
		protected string												m_vCollectionElementObjectName = string.Empty;
		protected string												m_vCollectionElementObjectOwner = string.Empty;
		#endregion

		#region Constructors

		protected OracleUDTsFilterProperties()
            : base()
		{
		}
		#endregion

		#region Public Static Members

		/// <summary>
		/// Shared instance for the UDTs filter, the largest of the ten categories with fourteen
		/// filter properties.
		/// </summary>
		public static OracleUDTsFilterProperties						s_vUDTsFilterProperties = new OracleUDTsFilterProperties();
		
		#endregion

		#region Public Properties
		[OracleFilterProperty(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]		
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("TYPE_NAME")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}

		/// <summary>
		/// TYPECODE maps to an enum property, so this kind is one of that enum's members rather
		/// than free text.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTTypeCode_DisplayName")]
		[OracleFilterPropertyInternalName("TYPECODE")]		
		public OracleConditionValueUDTType Kind
		{
			get { return m_vKind; }
			set { m_vKind = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		[OracleFilterPropertyInternalName("CREATED")]
		public DateTime CreationDate
		{
			get { return m_vCreationDate; }
			set { m_vCreationDate = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		[OracleFilterPropertyInternalName("LAST_DDL_TIME")]
		public DateTime LastModificationDate
		{
			get { return m_vLastModificationDate; }
			set { m_vLastModificationDate = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		[OracleFilterPropertyInternalName("PLSQL_DEBUG")]		
		public bool CompiledWithDebugInformation
		{
			get { return m_vCompiledWithDebugInformation; }
			set { m_vCompiledWithDebugInformation = value; }
		}

		/// <summary>
		/// PREDEFINED, INCOMPLETE, INSTANTIABLE and FINAL use the Yes/No enum rather than bool,
		/// unlike PLSQL_DEBUG above, which stays a bool.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTPredefined_DisplayName")]
		[OracleFilterPropertyInternalName("PREDEFINED")]
		public OracleConditionValueYesNo Predefined
		{
			get { return m_vPredefined; }
			set { m_vPredefined = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTIncomplete_DisplayName")]
		[OracleFilterPropertyInternalName("INCOMPLETE")]		
		public OracleConditionValueYesNo Incomplete
		{
			get { return m_vIncomplete; }
			set { m_vIncomplete = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTInstantiable_DisplayName")]
		[OracleFilterPropertyInternalName("INSTANTIABLE")]
		public OracleConditionValueYesNo Instantiable
		{
			get { return m_vInstantiable; }
			set { m_vInstantiable = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTFinal_DisplayName")]
		[OracleFilterPropertyInternalName("FINAL")]
		public OracleConditionValueYesNo Final
		{
			get { return m_vFinal; }
			set { m_vFinal = value; }
		}

		/// <summary>
		/// The supertype and the collection element are each split into separate name and owner
		/// fields, following the owner and name pattern that every category here uses.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTSuperTypeName_DisplayName")]
		[OracleFilterPropertyInternalName("SUPERTYPE_NAME")]
		public string SupertypeObjectName
		{
			get { return m_vSupertypeObjectName; }
			set { m_vSupertypeObjectName = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTSuperTypeOwner_DisplayName")]
		[OracleFilterPropertyInternalName("SUPERTYPE_OWNER")]
		public string SupertypeObjectOwner
		{
			get { return m_vSupertypeObjectOwner; }
			set { m_vSupertypeObjectOwner = value; }
		}

		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTElementTypeName_DisplayName")]
		[OracleFilterPropertyInternalName("ELEM_TYPE_NAME")]		
		public string CollectionElementObjectName
		{
			get { return m_vCollectionElementObjectName; }
			set { m_vCollectionElementObjectName = value; }
		}

		/// <summary>
		/// The last filter field of the last category; like every property in these classes, its
		/// setter only stores the value, with no checks.
		/// </summary>
		[OracleFilterProperty]
		[OracleDisplayName("StrProperty_UDTElementTypeOwner_DisplayName")]
		[OracleFilterPropertyInternalName("ELEM_TYPE_OWNER")]
		public string CollectionElementObjectOwner
		{
			get { return m_vCollectionElementObjectOwner; }
			set { m_vCollectionElementObjectOwner = value; }
		}

        #endregion
    }
    #endregion
}
