/*
 * Each class lists, for one category of database object, which properties can be filtered: tables,
 * views, procedures, functions, packages, synonyms, sequences, Java classes and assemblies. Each
 * derives from OracleCategoryFilterProperties, whose CategoryFilterProperties getter uses
 * TypeDescriptor to collect the properties that carry OracleFilterPropertyAttribute, so these
 * attributes decide what a property grid shows. Every filterable property also names an internal
 * identifier and a display-name resource key through its other two attributes. Each class has a
 * protected constructor and one public static instance, so values held in its fields are shared by
 * everyone who uses that instance.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Class that collects properties that could be filtered
	/// </summary>

	#region tables filter properties
	internal class OracleTablesFilterProperties : OracleCategoryFilterProperties
    {
		/// <summary>
		/// Protected, so the only table instance built in this file is the static one below, though
		/// derived classes can still create more.
		/// </summary>
		protected OracleTablesFilterProperties()
		{
		}

		/// <summary>
		/// Created by the static field initializer when the type is initialized; it is a public,
		/// writable field, so code that replaces or edits it changes what every caller sees.
		/// </summary>
		public static OracleTablesFilterProperties s_vTablesFilterProperties = new OracleTablesFilterProperties();
		
        /// <summary>
        /// Owner is the only property in each class that sets Context = 1 on the filter attribute,
        /// and the others keep the attribute's default; which ones the base getter returns depends
        /// on how the attribute matches the context it sets to UInt32.MaxValue.
        /// </summary>
        [OracleFilterPropertyAttribute(Context = 1)]
		[OracleFilterPropertyInternalNameAttribute("OWNER")]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		/// <summary>
		/// The internal name differs per class (TABLE_NAME here, VIEW_NAME, OBJECT_NAME,
		/// SYNONYM_NAME and others below), while every class uses the same display key,
		/// StrProperty_Name_DisplayName.
		/// </summary>
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalNameAttribute("TABLE_NAME")]
		[OracleFilterPropertyAttribute]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		/// <summary>
		/// Enumeration-typed, so its values are the members of OracleConditionValueTableKind; the
		/// field below starts it at Relational.
		/// </summary>
		[OracleFilterPropertyAttribute]
		[OracleDisplayName("StrProperty_TableKind_DisplayName")]
		[OracleFilterPropertyInternalNameAttribute("TABLE_KIND")]
		public OracleConditionValueTableKind Kind
		{
			get
			{
				return m_vKind;
			}
			set
			{
				m_vKind = value;
			}
		}

		/// <summary>
		/// Strings start as string.Empty, so the getters return an empty string rather than null
		/// until a value is assigned; the setters accept null without a check.
		/// </summary>
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected OracleConditionValueTableKind m_vKind = OracleConditionValueTableKind.Relational;
    }
	#endregion

	#region views filter properties
	/// <summary>
	/// Views mirror tables, with owner, name and a kind, but use VIEW_ internal names in place of
	/// TABLE_ ones.
	/// </summary>
	internal class OracleViewsFilterProperties : OracleCategoryFilterProperties
	{
		protected OracleViewsFilterProperties()
		{
		}

		/// <summary>
		/// Single shared view instance, built the same way as the table one.
		/// </summary>
		public static OracleViewsFilterProperties s_vViewsFilterProperties = new OracleViewsFilterProperties();

		/// <summary>
		/// The attribute order differs from the table class but has no effect, since attributes are
		/// looked up by type.
		/// </summary>
		[OracleFilterPropertyInternalNameAttribute("OWNER")]
		[OracleFilterPropertyAttribute(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("VIEW_NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyAttribute]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}
		
		[OracleFilterPropertyInternalNameAttribute("VIEW_KIND")]
		[OracleFilterPropertyAttribute]
		[OracleDisplayName("StrProperty_ViewKind_DisplayName")]
		public OracleConditionValueViewKind Kind
		{
			get
			{
				return m_vKind;
			}
			set
			{
				m_vKind = value;
			}
		}

		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		/// <summary>
		/// Has no initializer, so the view kind starts at the enum's zero value rather than at a
		/// named default like the table kind.
		/// </summary>
		protected OracleConditionValueViewKind m_vKind;
	}
	#endregion

	#region procedures filter properties
	/// <summary>
	/// Procedures, functions and packages expose the same five properties with the same internal
	/// names and display keys; the three classes differ only in class name and static field.
	/// </summary>
	internal class OracleProceduresFilterProperties : OracleCategoryFilterProperties
	{
		protected OracleProceduresFilterProperties()
		{
		}

		public static OracleProceduresFilterProperties s_vProceduresFilterProperties = new OracleProceduresFilterProperties();

		[OracleFilterPropertyInternalNameAttribute("OWNER")]
		[OracleFilterPropertyAttribute(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalNameAttribute("OBJECT_NAME")]
		[OracleFilterPropertyAttribute]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("CREATED")]
		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		[OracleFilterPropertyAttribute]
		public DateTime CreationDate
		{
			get
			{
				return m_vCreationDate;
			}
			set
			{
				m_vCreationDate = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("LAST_DDL_TIME")]
		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		[OracleFilterPropertyAttribute]
		public DateTime LastModificationDate
		{
			get
			{
				return m_vLastModificationDate;
			}
			set
			{
				m_vLastModificationDate = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("PLSQL_DEBUG")]
		[OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		[OracleFilterPropertyAttribute]
		public bool CompiledWithDebugInformation
		{
			get
			{
				return m_vCompiledWithDebugInformation;
			}
			set
			{
				m_vCompiledWithDebugInformation = value;
			}
		}

		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		/// <summary>
		/// DateTime.Now is read once, when the static instance is built, so both dates hold the
		/// type-initialization time and do not advance: an instance initialized at 10:00 still
		/// reports 10:00 an hour later.
		/// </summary>
		protected DateTime m_vCreationDate = DateTime.Now;
		protected DateTime m_vLastModificationDate = DateTime.Now;
		/// <summary>
		/// Has no initializer, so the debug flag starts false.
		/// </summary>
		protected bool m_vCompiledWithDebugInformation;
	}
	#endregion

	#region functions filter properties
	/// <summary>
	/// Same property set as the procedures class, kept as a separate type with its own shared
	/// instance.
	/// </summary>
	internal class OracleFunctionsFilterProperties : OracleCategoryFilterProperties
	{
		protected OracleFunctionsFilterProperties()
		{
		}

		public static OracleFunctionsFilterProperties s_vFunctionsFilterProperties = new OracleFunctionsFilterProperties();

		[OracleFilterPropertyInternalNameAttribute("OWNER")]
		[OracleFilterPropertyAttribute(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalNameAttribute("OBJECT_NAME")]
		[OracleFilterPropertyAttribute]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("CREATED")]
		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		[OracleFilterPropertyAttribute]
		public DateTime CreationDate
		{
			get
			{
				return m_vCreationDate;
			}
			set
			{
				m_vCreationDate = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("LAST_DDL_TIME")]
		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		[OracleFilterPropertyAttribute]
		public DateTime LastModificationDate
		{
			get
			{
				return m_vLastModificationDate;
			}
			set
			{
				m_vLastModificationDate = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("PLSQL_DEBUG")]
		[OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		[OracleFilterPropertyAttribute]
		public bool CompiledWithDebugInformation
		{
			get
			{
				return m_vCompiledWithDebugInformation;
			}
			set
			{
				m_vCompiledWithDebugInformation = value;
			}
		}

		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		/// <summary>
		/// As in the procedures class, both dates are fixed when this type's static instance is
		/// created, which can be a different moment from the procedures one.
		/// </summary>
		protected DateTime m_vCreationDate = DateTime.Now;
		protected DateTime m_vLastModificationDate = DateTime.Now;
		protected bool m_vCompiledWithDebugInformation;
	}
	#endregion

	#region packages filter properties
	/// <summary>
	/// Third copy of the procedure-style property set, here for packages.
	/// </summary>
	internal class OraclePackagesFilterProperties : OracleCategoryFilterProperties
	{
		protected OraclePackagesFilterProperties()
		{
		}

		public static OraclePackagesFilterProperties s_vPackagesFilterProperties = new OraclePackagesFilterProperties();

		[OracleDisplayName("StrProperty_Owner_DisplayName")]	
		[OracleFilterPropertyInternalNameAttribute("OWNER")]
		[OracleFilterPropertyAttribute(Context = 1)]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalNameAttribute("OBJECT_NAME")]
		[OracleFilterPropertyAttribute]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("CREATED")]
		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		[OracleFilterPropertyAttribute]
		public DateTime CreationDate
		{
			get
			{
				return m_vCreationDate;
			}
			set
			{
				m_vCreationDate = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("LAST_DDL_TIME")]
		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		[OracleFilterPropertyAttribute]
		public DateTime LastModificationDate
		{
			get
			{
				return m_vLastModificationDate;
			}
			set
			{
				m_vLastModificationDate = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("PLSQL_DEBUG")]
		[OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		[OracleFilterPropertyAttribute]
		public bool CompiledWithDebugInformation
		{
			get
			{
				return m_vCompiledWithDebugInformation;
			}
			set
			{
				m_vCompiledWithDebugInformation = value;
			}
		}

		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected DateTime m_vCreationDate = DateTime.Now;
		protected DateTime m_vLastModificationDate = DateTime.Now;
		protected bool m_vCompiledWithDebugInformation;
	}
	#endregion

	#region synonyms filter properties
	/// <summary>
	/// Synonyms add three properties about the object a synonym points at (its name, type and
	/// owner), each filterable alongside the synonym's own owner and name.
	/// </summary>
	internal class OracleSynonymsFilterProperties : OracleCategoryFilterProperties
	{
		protected OracleSynonymsFilterProperties()
		{
		}

		public static OracleSynonymsFilterProperties s_vSynonymsFilterProperties = new OracleSynonymsFilterProperties();

		[OracleFilterPropertyInternalNameAttribute("OWNER")]
		[OracleFilterPropertyAttribute(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalNameAttribute("SYNONYM_NAME")]
		[OracleFilterPropertyAttribute]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("REFERENCED_NAME")]
		[OracleDisplayName("StrProperty_SynonymReferencedName_DisplayName")]
		[OracleFilterPropertyAttribute]
		public string ReferencedObjectName
		{
			get
			{
				return m_vReferencedObjectName;
			}
			set
			{
				m_vReferencedObjectName = value;
			}
		}

		/// <summary>
		/// Typed as OracleConditionValueObjectType; with no field initializer it starts at that
		/// enum's zero value.
		/// </summary>
		[OracleFilterPropertyInternalNameAttribute("REFERENCED_TYPE")]
		[OracleDisplayName("StrProperty_SynonymReferencedType_DisplayName")]
		[OracleFilterPropertyAttribute]
		public OracleConditionValueObjectType ReferencedObjectType
		{
			get
			{
				return m_vReferencedObjectType;
			}
			set
			{
				m_vReferencedObjectType = value;
			}
		}

		/// <summary>
		/// REFERENCED_OWNER does not set Context = 1; only the synonym's own Owner does.
		/// </summary>
		[OracleFilterPropertyInternalNameAttribute("REFERENCED_OWNER")]
		[OracleDisplayName("StrProperty_SynonymReferencedOwner_DisplayName")]
		[OracleFilterPropertyAttribute]
		public string ReferencedObjectOwner
		{
			get
			{
				return m_vReferencedObjectOwner;
			}
			set
			{
				m_vReferencedObjectOwner = value;
			}
		}

		/// <summary>
		/// All synonym strings start empty, and the referenced type starts at its enum's zero
		/// value.
		/// </summary>
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected string m_vReferencedObjectName = string.Empty;
		protected OracleConditionValueObjectType m_vReferencedObjectType;
		protected string m_vReferencedObjectOwner = string.Empty;
	}
	#endregion

	#region sequences filter properties
	/// <summary>
	/// Besides owner and name, sequences carry four decimal properties and two
	/// OracleConditionValueYN properties.
	/// </summary>
	internal class OracleSequencesFilterProperties : OracleCategoryFilterProperties
	{
		protected OracleSequencesFilterProperties()
		{
		}

		public static OracleSequencesFilterProperties s_vSequencesFilterProperties = new OracleSequencesFilterProperties();

		[OracleFilterPropertyInternalNameAttribute("OWNER")]
		[OracleFilterPropertyAttribute(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("SEQUENCE_NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyAttribute]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		/// <summary>
		/// Decimal holds whole numbers up to about 7.9e28, far beyond the range of long, so large
		/// sequence limits fit without overflow.
		/// </summary>
		[OracleFilterPropertyInternalNameAttribute("MAX_VALUE")]
		[OracleDisplayName("StrProperty_SequenceMaximumValue_DisplayName")]
		[OracleFilterPropertyAttribute]
		public decimal MaximumValue
		{
			get
			{
				return m_vMaximumValue;
			}
			set
			{
				m_vMaximumValue = value;
			}
		}

		/// <summary>
		/// MinimumValue and MaximumValue are independent fields, and nothing here keeps the minimum
		/// at or below the maximum.
		/// </summary>
		[OracleFilterPropertyInternalNameAttribute("MIN_VALUE")]
		[OracleDisplayName("StrProperty_SequenceMinimumValue_DisplayName")]
		[OracleFilterPropertyAttribute]
		public decimal MinimumValue
		{
			get
			{
				return m_vMinimumValue;
			}
			set
			{
				m_vMinimumValue = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("LAST_NUMBER")]
		[OracleDisplayName("StrProperty_SequenceLastNumber_DisplayName")]
		[OracleFilterPropertyAttribute]
		public decimal LastNumber
		{
			get
			{
				return m_vLastNumber;
			}
			set
			{
				m_vLastNumber = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("INCREMENT_BY")]
		[OracleDisplayName("StrProperty_SequenceIncrement_DisplayName")]
		[OracleFilterPropertyAttribute]
		public decimal Increment
		{
			get
			{
				return m_vIncrement;
			}
			set
			{
				m_vIncrement = value;
			}
		}

		/// <summary>
		/// Ordered and Wrapped share the OracleConditionValueYN enum and differ only in internal
		/// name, ORDER_FLAG versus CYCLE_FLAG.
		/// </summary>
		[OracleFilterPropertyInternalNameAttribute("ORDER_FLAG")]
		[OracleDisplayName("StrProperty_SequenceOrder_DisplayName")]
		[OracleFilterPropertyAttribute]
		public OracleConditionValueYN Ordered
		{
			get
			{
				return m_vOrdered;
			}
			set
			{
				m_vOrdered = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("CYCLE_FLAG")]
		[OracleDisplayName("StrProperty_SequenceCycle_DisplayName")]
		[OracleFilterPropertyAttribute]
		public OracleConditionValueYN Wrapped
		{
			get
			{
				return m_vWrapped;
			}
			set
			{
				m_vWrapped = value;
			}
		}

		/// <summary>
		/// Numeric fields start at 0 and the two YN fields at the enum's zero value, since none has
		/// an initializer.
		/// </summary>
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected decimal m_vMaximumValue;
		protected decimal m_vMinimumValue;
		protected decimal m_vLastNumber;
		protected decimal m_vIncrement;
		protected OracleConditionValueYN m_vOrdered;
		protected OracleConditionValueYN m_vWrapped;
	}
	#endregion

	#region Java classess filter properties
	/// <summary>
	/// Java classes filter on owner and name only.
	/// </summary>
	internal class OracleJavaClassesFilterProperties : OracleCategoryFilterProperties
	{
		protected OracleJavaClassesFilterProperties()
		{
		}

		public static OracleJavaClassesFilterProperties s_vJavaClassesFilterProperties = new OracleJavaClassesFilterProperties();

		[OracleFilterPropertyInternalNameAttribute("OWNER")]
		[OracleFilterPropertyAttribute(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		/// <summary>
		/// The internal name here is plain NAME, not a category-prefixed one like the other classes
		/// use.
		/// </summary>
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalNameAttribute("NAME")]
		[OracleFilterPropertyAttribute]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
	}
	#endregion

	#region Assemblies filter properties
	/// <summary>
	/// Assemblies add a file-specification string to owner and name.
	/// </summary>
	internal class OracleAssembliesFilterProperties : OracleCategoryFilterProperties
	{
		protected OracleAssembliesFilterProperties()
		{
		}

		public static OracleAssembliesFilterProperties s_vAssembliesFilterProperties = new OracleAssembliesFilterProperties();

		[OracleFilterPropertyInternalNameAttribute("OWNER")]
		[OracleFilterPropertyAttribute(Context = 1)]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("ASSEMBLY_NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyAttribute]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		[OracleFilterPropertyInternalNameAttribute("FILE_SPEC")]
		[OracleDisplayName("StrProperty_AssemblyFileSpecification_DisplayName")]
		[OracleFilterPropertyAttribute]
		public string FileSpecification
		{
			get
			{
				return m_vFileSpecification;
			}
			set
			{
				m_vFileSpecification = value;
			}
		}

		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		/// <summary>
		/// Starts empty like the other strings, so an unset specification reads as an empty string.
		/// </summary>
		protected string m_vFileSpecification = string.Empty;
	}
	#endregion
}
