/*
 * Defines one filter-property class per database object category: views, procedures, functions,
 * packages, synonyms, sequences, Java classes, assemblies, user-defined types, XML schemas, roles,
 * users, queues and queue tables. Each class derives from OracleCategoryFilterProperties and holds
 * only plain properties that pass straight through to protected fields. Each property carries
 * three attributes: an internal-name string such as "OWNER", a display-name resource key, and an
 * OracleFilterProperty marker. Every class hides its constructor and exposes one public static
 * instance, created when the type is initialized and shared by every reader of that field.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Filter properties for views: owner, view name and view kind. Like every class here, it adds
    /// no logic beyond storing values.
    /// </summary>
    internal class OracleViewsFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// Owner is the only property given OracleFilterProperty(Context = 1u) in each class that
        /// has one; every other property uses the attribute with no arguments.
        /// </summary>
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("VIEW_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// The view kind is typed as the OracleConditionValueViewKind enum rather than a string, so
        /// only that enum's values can be assigned.
        /// </summary>
        [OracleFilterPropertyInternalName("VIEW_KIND"), OracleDisplayName("StrProperty_ViewKind_DisplayName"), OracleFilterProperty]
        public OracleConditionValueViewKind Kind
        {
            get { return m_vKind; }
            set { m_vKind = value; }
        }

        /// <summary>
        /// The string fields start as string.Empty, not null, but the setters store whatever they
        /// receive, null included, with no check.
        /// </summary>
        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// With no initializer, m_vKind holds the enum's zero value until a setter runs.
        /// </summary>
        protected OracleConditionValueViewKind m_vKind;

        /// <summary>
        /// The protected constructor stops code outside this class and its subclasses from creating
        /// instances, leaving the static field below as the usual way in. Instance field
        /// initializers run before the base-class constructor, so the fields already hold their
        /// defaults if the OracleCategoryFilterProperties constructor reads them.
        /// </summary>
        protected OracleViewsFilterProperties() { }

        /// <summary>
        /// The instance is built during type initialization. The field is public and not readonly,
        /// so code in this assembly can replace it. Any change made to its properties is seen by
        /// every later reader.
        /// </summary>
        public static OracleViewsFilterProperties s_vViewsFilterProperties = new OracleViewsFilterProperties();
    }


    /// <summary>
    /// Filter properties for procedures: owner, name, creation and last-DDL times, and a
    /// debug-compilation flag. Functions and packages below declare the same five properties with
    /// the same attributes.
    /// </summary>
    internal class OracleProceduresFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("OBJECT_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// Creation and last-modification times are typed as DateTime and are paired with the
        /// internal names "CREATED" and "LAST_DDL_TIME".
        /// </summary>
        [OracleFilterPropertyInternalName("CREATED"), OracleDisplayName("StrProperty_Creation_DisplayName"), OracleFilterProperty]
        public DateTime CreationDate
        {
            get { return m_vCreationDate; }
            set { m_vCreationDate = value; }
        }

        [OracleFilterPropertyInternalName("LAST_DDL_TIME"), OracleDisplayName("StrProperty_LastModification_DisplayName"), OracleFilterProperty]
        public DateTime LastModificationDate
        {
            get { return m_vLastModificationDate; }
            set { m_vLastModificationDate = value; }
        }

        /// <summary>
        /// A plain bool defaults to false, so an untouched instance reports false for this flag
        /// rather than "unknown".
        /// </summary>
        [OracleFilterPropertyInternalName("PLSQL_DEBUG"), OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName"), OracleFilterProperty]
        public bool CompiledWithDebugInformation
        {
            get { return m_vCompiledWithDebugInformation; }
            set { m_vCompiledWithDebugInformation = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// DateTime.Now is read once, when each instance is constructed. For the shared static
        /// instance, both dates therefore hold the local time of type initialization until
        /// something sets them.
        /// </summary>
        protected DateTime m_vCreationDate = DateTime.Now;
        protected DateTime m_vLastModificationDate = DateTime.Now;
        protected bool m_vCompiledWithDebugInformation = false;

        protected OracleProceduresFilterProperties() { }

        /// <summary>
        /// A single shared instance, created during type initialization; the same rules apply as
        /// for the views instance.
        /// </summary>
        public static OracleProceduresFilterProperties s_vProceduresFilterProperties = new OracleProceduresFilterProperties();
    }


    /// <summary>
    /// Declared separately from the procedures class, although the members match. A change to one
    /// class does not carry over to the procedures or packages class.
    /// </summary>
    internal class OracleFunctionsFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner= value; }
        }

        [OracleFilterPropertyInternalName("OBJECT_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName= value; }
        }

        [OracleFilterPropertyInternalName("CREATED"), OracleDisplayName("StrProperty_Creation_DisplayName"), OracleFilterProperty]
        public DateTime CreationDate
        {
            get { return m_vCreationDate; }
            set { m_vCreationDate = value; }
        }

        [OracleFilterPropertyInternalName("LAST_DDL_TIME"), OracleDisplayName("StrProperty_LastModification_DisplayName"), OracleFilterProperty]
        public DateTime LastModificationDate
        {
            get { return m_vLastModificationDate; }
            set { m_vLastModificationDate = value; }
        }

        [OracleFilterPropertyInternalName("PLSQL_DEBUG"), OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName"), OracleFilterProperty]
        public bool CompiledWithDebugInformation
        {
            get { return m_vCompiledWithDebugInformation; }
            set { m_vCompiledWithDebugInformation= value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected DateTime m_vCreationDate = DateTime.Now;
        protected DateTime m_vLastModificationDate = DateTime.Now;
        protected bool m_vCompiledWithDebugInformation = false;

        protected OracleFunctionsFilterProperties() { }

        /// <summary>
        /// Shared instance for functions. Its dates take the time at which this type, not the
        /// procedures type, is initialized.
        /// </summary>
        public static OracleFunctionsFilterProperties s_vFunctionsFilterProperties = new OracleFunctionsFilterProperties();
    }


    /// <summary>
    /// Package filter properties, matching the procedures and functions sets member for member.
    /// </summary>
    internal class OraclePackagesFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("OBJECT_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        [OracleFilterPropertyInternalName("CREATED"), OracleDisplayName("StrProperty_Creation_DisplayName"), OracleFilterProperty]
        public DateTime CreationDate
        {
            get { return m_vCreationDate; }
            set { m_vCreationDate = value; }
        }

        [OracleFilterPropertyInternalName("LAST_DDL_TIME"), OracleDisplayName("StrProperty_LastModification_DisplayName"), OracleFilterProperty]
        public DateTime LastModificationDate
        {
            get { return m_vLastModificationDate; }
            set { m_vLastModificationDate = value; }
        }

        [OracleFilterPropertyInternalName("PLSQL_DEBUG"), OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName"), OracleFilterProperty]
        public bool CompiledWithDebugInformation
        {
            get { return m_vCompiledWithDebugInformation; }
            set { m_vCompiledWithDebugInformation = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected DateTime m_vCreationDate = DateTime.Now;
        protected DateTime m_vLastModificationDate = DateTime.Now;
        /// <summary>
        /// Stays false until a setter runs, as in the procedure and function classes.
        /// </summary>
        protected bool m_vCompiledWithDebugInformation = false;

        protected OraclePackagesFilterProperties() { }

        public static OraclePackagesFilterProperties s_vPackagesFilterProperties = new OraclePackagesFilterProperties();
    }


    /// <summary>
    /// Filter properties for synonyms: the synonym's own owner and name, plus the name, type and
    /// owner of the object it refers to.
    /// </summary>
    internal class OracleSynonymsFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("SYNONYM_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// The referenced object is described by three independent properties. Nothing here
        /// requires them to be set together or to agree with each other.
        /// </summary>
        [OracleFilterPropertyInternalName("REFERENCED_NAME"), OracleDisplayName("StrProperty_SynonymReferencedName_DisplayName"), OracleFilterProperty]
        public string ReferencedObjectName
        {
            get { return m_vReferencedObjectName; }
            set { m_vReferencedObjectName = value; }
        }

        [OracleFilterPropertyInternalName("REFERENCED_TYPE"), OracleDisplayName("StrProperty_SynonymReferencedType_DisplayName"), OracleFilterProperty]
        public OracleConditionValueObjectType ReferencedObjectType
        {
            get { return m_vReferencedObjectType; }
            set { m_vReferencedObjectType = value; }
        }

        [OracleFilterPropertyInternalName("REFERENCED_OWNER"), OracleDisplayName("StrProperty_SynonymReferencedOwner_DisplayName"), OracleFilterProperty]
        public string ReferencedObjectOwner
        {
            get { return m_vReferencedObjectOwner; }
            set { m_vReferencedObjectOwner = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected string m_vReferencedObjectName = string.Empty;
        /// <summary>
        /// The referenced object type defaults to the zero value of OracleConditionValueObjectType.
        /// </summary>
        protected OracleConditionValueObjectType m_vReferencedObjectType;
        protected string m_vReferencedObjectOwner = string.Empty;

        protected OracleSynonymsFilterProperties() { }

        public static OracleSynonymsFilterProperties s_vSynonymsFilterProperties = new OracleSynonymsFilterProperties();
    }


    /// <summary>
    /// Filter properties for sequences: owner, name, four decimal numeric attributes and two flags
    /// typed as OracleConditionValueYN.
    /// </summary>
    internal class OracleSequencesFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("SEQUENCE_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// The maximum, minimum, last number and increment are independent decimals. No ordering
        /// between them is enforced, so a minimum above the maximum is stored as given.
        /// </summary>
        [OracleFilterPropertyInternalName("MAX_VALUE"), OracleDisplayName("StrProperty_SequenceMaximumValue_DisplayName"), OracleFilterProperty]
        public decimal MaximumValue
        {
            get { return m_vMaximumValue; }
            set { m_vMaximumValue = value; }
        }

        [OracleFilterPropertyInternalName("MIN_VALUE"), OracleDisplayName("StrProperty_SequenceMinimumValue_DisplayName"), OracleFilterProperty]
        public decimal MinimumValue
        {
            get { return m_vMinimumValue; }
            set { m_vMinimumValue = value; }
        }

        [OracleFilterPropertyInternalName("LAST_NUMBER"), OracleDisplayName("StrProperty_SequenceLastNumber_DisplayName"), OracleFilterProperty]
        public decimal LastNumber
        {
            get { return m_vLastNumber; }
            set { m_vLastNumber = value; }
        }

        [OracleFilterPropertyInternalName("INCREMENT_BY"), OracleDisplayName("StrProperty_SequenceIncrement_DisplayName"), OracleFilterProperty]
        public decimal Increment
        {
            get { return m_vIncrement; }
            set { m_vIncrement = value; }
        }

        /// <summary>
        /// Ordered and Wrapped use OracleConditionValueYN instead of bool, unlike the bool flags in
        /// the procedure and queue classes.
        /// </summary>
        [OracleFilterPropertyInternalName("ORDER_FLAG"), OracleDisplayName("StrProperty_SequenceOrder_DisplayName"), OracleFilterProperty]
        public OracleConditionValueYN Ordered
        {
            get { return m_vOrdered; }
            set { m_vOrdered = value; }
        }

        [OracleFilterPropertyInternalName("CYCLE_FLAG"), OracleDisplayName("StrProperty_SequenceCycle_DisplayName"), OracleFilterProperty]
        public OracleConditionValueYN Wrapped
        {
            get { return m_vWrapped; }
            set { m_vWrapped = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        /// <summary>
        /// The numeric fields have no initializers, so each starts at 0m.
        /// </summary>
        protected decimal m_vMaximumValue;
        protected decimal m_vMinimumValue;
        protected decimal m_vLastNumber;
        protected decimal m_vIncrement;
        protected OracleConditionValueYN m_vOrdered;
        protected OracleConditionValueYN m_vWrapped;

        protected OracleSequencesFilterProperties() { }

        /// <summary>
        /// Shared sequences instance, created during type initialization.
        /// </summary>
        public static OracleSequencesFilterProperties s_vSequencesFilterProperties= new OracleSequencesFilterProperties();
    }


    /// <summary>
    /// Java class filtering covers only owner and name; the name is paired with the internal name
    /// "NAME".
    /// </summary>
    internal class OracleJavaClassesFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;

        protected OracleJavaClassesFilterProperties() { }

        /// <summary>
        /// Shared Java classes instance, created during type initialization.
        /// </summary>
        public static OracleJavaClassesFilterProperties s_vJavaClassesFilterProperties = new OracleJavaClassesFilterProperties();
    }


    /// <summary>
    /// Assembly filter properties: owner, name and a file specification string.
    /// </summary>
    internal class OracleAssembliesFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("ASSEMBLY_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// FileSpecification is a free string with an empty default; no path or format checks are
        /// made.
        /// </summary>
        [OracleFilterPropertyInternalName("FILE_SPEC"), OracleDisplayName("StrProperty_AssemblyFileSpecification_DisplayName"), OracleFilterProperty]
        public string FileSpecification
        {
            get { return m_vFileSpecification; }
            set { m_vFileSpecification = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected string m_vFileSpecification = string.Empty;

        protected OracleAssembliesFilterProperties() {}

        /// <summary>
        /// Shared assemblies instance, created during type initialization.
        /// </summary>
        public static OracleAssembliesFilterProperties s_vAssembliesFilterProperties = new OracleAssembliesFilterProperties();
    }


    /// <summary>
    /// Filter properties for user-defined types: identity, kind, timestamps, debug flag, four
    /// yes/no traits, and the owner/name pairs of the supertype and the collection element type.
    /// </summary>
    internal class OracleUDTsFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("TYPE_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// Kind is typed as OracleConditionValueUDTType and paired with the internal name
        /// "TYPECODE".
        /// </summary>
        [OracleFilterPropertyInternalName("TYPECODE"), OracleDisplayName("StrProperty_UDTTypeCode_DisplayName"), OracleFilterProperty]
        public OracleConditionValueUDTType Kind
        {
            get { return m_vKind; }
            set { m_vKind = value; }
        }

        [OracleFilterPropertyInternalName("CREATED"), OracleDisplayName("StrProperty_Creation_DisplayName"), OracleFilterProperty]
        public DateTime CreationDate
        {
            get { return m_vCreationDate; }
            set { m_vCreationDate = value; }
        }

        [OracleFilterPropertyInternalName("LAST_DDL_TIME"), OracleDisplayName("StrProperty_LastModification_DisplayName"), OracleFilterProperty]
        public DateTime LastModificationDate
        {
            get { return m_vLastModificationDate; }
            set { m_vLastModificationDate = value; }
        }

        [OracleFilterPropertyInternalName("PLSQL_DEBUG"), OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName"), OracleFilterProperty]
        public bool CompiledWithDebugInformation
        {
            get { return m_vCompiledWithDebugInformation; }
            set { m_vCompiledWithDebugInformation = value; }
        }

        /// <summary>
        /// Predefined, Incomplete, Instantiable and Final use OracleConditionValueYesNo, a
        /// different enum from the YN type used for sequences. Each starts at that enum's zero
        /// value.
        /// </summary>
        [OracleFilterPropertyInternalName("PREDEFINED"), OracleDisplayName("StrProperty_UDTPredefined_DisplayName"), OracleFilterProperty]
        public OracleConditionValueYesNo Predefined
        {
            get { return m_vPredefined; }
            set { m_vPredefined = value; }
        }

        [OracleFilterPropertyInternalName("INCOMPLETE"), OracleDisplayName("StrProperty_UDTIncomplete_DisplayName"), OracleFilterProperty]
        public OracleConditionValueYesNo Incomplete
        {
            get { return m_vIncomplete; }
            set { m_vIncomplete = value; }
        }

        [OracleFilterPropertyInternalName("INSTANTIABLE"), OracleDisplayName("StrProperty_UDTInstantiable_DisplayName"), OracleFilterProperty]
        public OracleConditionValueYesNo Instantiable
        {
            get { return m_vInstantiable; }
            set { m_vInstantiable = value; }
        }

        [OracleFilterPropertyInternalName("FINAL"), OracleDisplayName("StrProperty_UDTFinal_DisplayName"), OracleFilterProperty]
        public OracleConditionValueYesNo Final
        {
            get { return m_vFinal; }
            set { m_vFinal = value; }
        }

        /// <summary>
        /// The supertype is described by a separate name and owner; both stay empty unless
        /// assigned.
        /// </summary>
        [OracleFilterPropertyInternalName("SUPERTYPE_NAME"), OracleDisplayName("StrProperty_UDTSuperTypeName_DisplayName"), OracleFilterProperty]
        public string SupertypeObjectName
        {
            get { return m_vSupertypeObjectName; }
            set { m_vSupertypeObjectName = value; }
        }

        [OracleFilterPropertyInternalName("SUPERTYPE_OWNER"), OracleDisplayName("StrProperty_UDTSuperTypeOwner_DisplayName"), OracleFilterProperty]
        public string SupertypeObjectOwner
        {
            get { return m_vSupertypeObjectOwner; }
            set { m_vSupertypeObjectOwner = value; }
        }

        /// <summary>
        /// The element-type name and owner form a second pair, set independently of the supertype
        /// pair.
        /// </summary>
        [OracleFilterPropertyInternalName("ELEM_TYPE_NAME"), OracleDisplayName("StrProperty_UDTElementTypeName_DisplayName"), OracleFilterProperty]
        public string CollectionElementObjectName
        {
            get { return m_vCollectionElementObjectName; }
            set { m_vCollectionElementObjectName = value; }
        }

        [OracleFilterPropertyInternalName("ELEM_TYPE_OWNER"), OracleDisplayName("StrProperty_UDTElementTypeOwner_DisplayName"), OracleFilterProperty]
        public string CollectionElementObjectOwner
        {
            get { return m_vCollectionElementObjectOwner; }
            set { m_vCollectionElementObjectOwner = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected OracleConditionValueUDTType m_vKind;
        /// <summary>
        /// Both timestamps take DateTime.Now when the instance is constructed, as in the procedure
        /// classes.
        /// </summary>
        protected DateTime m_vCreationDate = DateTime.Now;
        protected DateTime m_vLastModificationDate = DateTime.Now;
        protected bool m_vCompiledWithDebugInformation = false;
        protected OracleConditionValueYesNo m_vPredefined;
        protected OracleConditionValueYesNo m_vIncomplete;
        protected OracleConditionValueYesNo m_vInstantiable;
        protected OracleConditionValueYesNo m_vFinal;
        protected string m_vSupertypeObjectName = string.Empty;
        protected string m_vSupertypeObjectOwner = string.Empty;
        protected string m_vCollectionElementObjectName = string.Empty;
        protected string m_vCollectionElementObjectOwner = string.Empty;

        protected OracleUDTsFilterProperties() { }

        /// <summary>
        /// Shared UDT instance, created during type initialization.
        /// </summary>
        public static OracleUDTsFilterProperties s_vUDTsFilterProperties = new OracleUDTsFilterProperties();
    }


    /// <summary>
    /// Filter properties for XML schemas: owner, internal name, schema URL, qualified schema URL
    /// and a locality value.
    /// </summary>
    internal class OracleXMLSchemasFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("NAME"), OracleDisplayName("StrProperty_XMLSchemaInternalName_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        [OracleFilterPropertyInternalName("SCHEMA_URL"), OracleDisplayName("StrProperty_XMLSchemaURL_DisplayName"), OracleFilterProperty]
        public string SchemaURL
        {
            get { return m_vSchemaURL; }
            set { m_vSchemaURL = value; }
        }

        [OracleFilterPropertyInternalName("QUAL_SCHEMA_URL"), OracleDisplayName("StrProperty_XMLQualifiedSchemaURL_DisplayName"), OracleFilterProperty]
        public string QualifiedSchemaURL
        {
            get { return m_vQualifiedSchemaURL; }
            set { m_vQualifiedSchemaURL = value; }
        }

        /// <summary>
        /// Local is typed as OracleConditionValueXMLSchemaLocal, with the display key
        /// "StrPropNameScope".
        /// </summary>
        [OracleFilterPropertyInternalName("LOCAL"), OracleDisplayName("StrPropNameScope"), OracleFilterProperty]
        public OracleConditionValueXMLSchemaLocal Local
        {
            get { return m_vLocal; }
            set { m_vLocal = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected string m_vSchemaURL = string.Empty;
        protected string m_vQualifiedSchemaURL = string.Empty;
        protected OracleConditionValueXMLSchemaLocal m_vLocal;

        protected OracleXMLSchemasFilterProperties() { }

        /// <summary>
        /// Shared XML schemas instance, created during type initialization.
        /// </summary>
        public static OracleXMLSchemasFilterProperties s_vXMLSchemasFilterProperties = new OracleXMLSchemasFilterProperties();
    }


    /// <summary>
    /// Roles have no Owner property, so this class carries no property marked with Context = 1u.
    /// </summary>
    internal class OracleRolesFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("ROLE_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// Authentication uses the same OracleConditionValueAuthentication enum and the same
        /// internal name "AUTHENTICATION_TYPE" as the users class below.
        /// </summary>
        [OracleFilterPropertyInternalName("AUTHENTICATION_TYPE"), OracleDisplayName("StrProperty_RoleAuthentication_DisplayName"), OracleFilterProperty]
        public OracleConditionValueAuthentication Authentication
        {
            get { return m_vAuthentication; }
            set { m_vAuthentication = value; }
        }

        protected string m_vName = string.Empty;
        protected OracleConditionValueAuthentication m_vAuthentication;

        protected OracleRolesFilterProperties() { }

        /// <summary>
        /// Shared roles instance, created during type initialization.
        /// </summary>
        public static OracleRolesFilterProperties s_vRolesFilterProperties = new OracleRolesFilterProperties();
    }


    /// <summary>
    /// Filter properties for users. Like roles, this class has no Owner and no Context-marked
    /// property.
    /// </summary>
    internal class OracleUsersFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// The user name is paired with "USER_NAME" and its own display key, not the shared
        /// StrProperty_Name_DisplayName.
        /// </summary>
        [OracleFilterPropertyInternalName("USER_NAME"), OracleDisplayName("StrProperty_UserName_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        [OracleFilterPropertyInternalName("AUTHENTICATION_TYPE"), OracleDisplayName("StrProperty_UserAuthentication_DisplayName"), OracleFilterProperty]
        public OracleConditionValueAuthentication Authentication
        {
            get { return m_vAuthentication; }
            set { m_vAuthentication = value; }
        }

        /// <summary>
        /// Account status has no initializer and starts at the zero value of
        /// OracleConditionValueAccountStatus.
        /// </summary>
        [OracleFilterPropertyInternalName("ACCOUNT_STATUS"), OracleDisplayName("StrProperty_UserAccountStatus_DisplayName"), OracleFilterProperty]
        public OracleConditionValueAccountStatus AccountStatus
        {
            get { return m_vAccountStatus; }
            set { m_vAccountStatus = value; }
        }

        [OracleFilterPropertyInternalName("CREATED"), OracleDisplayName("StrProperty_UserCreation_DisplayName"), OracleFilterProperty]
        public DateTime CreationDate
        {
            get { return m_vCreationDate; }
            set { m_vCreationDate = value; }
        }

        /// <summary>
        /// The lock and expiry dates are plain DateTime values, so an unset date shows the
        /// construction time rather than being empty.
        /// </summary>
        [OracleFilterPropertyInternalName("LOCK_DATE"), OracleDisplayName("StrProperty_UserLockDate_DisplayName"), OracleFilterProperty]
        public DateTime LockDate
        {
            get { return m_vLockDate; }
            set { m_vLockDate = value; }
        }

        [OracleFilterPropertyInternalName("EXPIRY_DATE"), OracleDisplayName("StrProperty_UserExpiryDate_DisplayName"), OracleFilterProperty]
        public DateTime ExpiryDate
        {
            get { return m_vExpiryDate; }
            set { m_vExpiryDate = value; }
        }

        [OracleFilterPropertyInternalName("EXTERNAL_NAME"), OracleDisplayName("StrProperty_UserExternalName_DisplayName"), OracleFilterProperty]
        public string ExternalName
        {
            get { return m_vExternalName; }
            set { m_vExternalName = value; }
        }

        [OracleFilterPropertyInternalName("PROFILE"), OracleDisplayName("StrProperty_UserProfile_DisplayName"), OracleFilterProperty]
        public string Profile
        {
            get { return m_vProfile; }
            set { m_vProfile = value; }
        }

        [OracleFilterPropertyInternalName("DEFAULT_TABLESPACE"), OracleDisplayName("StrProperty_UserDefaultTablespace_DisplayName"), OracleFilterProperty]
        public string DefaultTablespace
        {
            get { return m_vDefaultTablespace; }
            set { m_vDefaultTablespace = value; }
        }

        [OracleFilterPropertyInternalName("TEMPORARY_TABLESPACE"), OracleDisplayName("StrProperty_UserTemporaryTablespace_DisplayName"), OracleFilterProperty]
        public string TemporaryTablespace
        {
            get { return m_vTemporaryTablespace; }
            set { m_vTemporaryTablespace = value; }
        }

        /// <summary>
        /// Stays false until set, like the other bool flags here.
        /// </summary>
        [OracleFilterPropertyInternalName("LOGGED_ON_USER"), OracleDisplayName("StrProperty_UserLoggedOn_DisplayName"), OracleFilterProperty]
        public bool LoggedOnUser
        {
            get { return m_vLoggedOnUser; }
            set { m_vLoggedOnUser = value; }
        }

        protected string m_vName = string.Empty;
        protected OracleConditionValueAuthentication m_vAuthentication;
        protected OracleConditionValueAccountStatus m_vAccountStatus;
        /// <summary>
        /// All three user dates read DateTime.Now separately during construction, so they can
        /// differ slightly from one another.
        /// </summary>
        protected DateTime m_vCreationDate = DateTime.Now;
        protected DateTime m_vLockDate = DateTime.Now;
        protected DateTime m_vExpiryDate = DateTime.Now;
        protected string m_vExternalName = string.Empty;
        protected string m_vProfile = string.Empty;
        protected string m_vDefaultTablespace = string.Empty;
        protected string m_vTemporaryTablespace = string.Empty;
        protected bool m_vLoggedOnUser = false;

        protected OracleUsersFilterProperties() { }

        /// <summary>
        /// Shared users instance, created during type initialization.
        /// </summary>
        public static OracleUsersFilterProperties s_vUsersFilterProperties = new OracleUsersFilterProperties();
    }


    /// <summary>
    /// Filter properties for queues: owner, name, queue type, the owning queue table's name, and
    /// enqueue and dequeue flags.
    /// </summary>
    internal class OracleQueuesFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("QUEUE_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        [OracleFilterPropertyInternalName("QUEUE_TYPE"), OracleDisplayName("StrProperty_QueueType_DisplayName"), OracleFilterProperty]
        public OracleConditionValueQueueType Kind
        {
            get { return m_vKind; }
            set { m_vKind = value; }
        }

        /// <summary>
        /// Backed by m_vQTableName. Its internal name "QUEUETABLE_NAME" is the same one the queue
        /// tables class uses for its Name property.
        /// </summary>
        [OracleFilterPropertyInternalName("QUEUETABLE_NAME"), OracleDisplayName("StrProperty_QueueTableName_DisplayName"), OracleFilterProperty]
        public string QueueTableName
        {
            get { return m_vQTableName; }
            set { m_vQTableName = value; }
        }

        /// <summary>
        /// Enqueue and dequeue are separate bool flags backed by m_vEnqueuEnabled and
        /// m_vDequeuEnabled; both start false.
        /// </summary>
        [OracleFilterPropertyInternalName("ENQUEUE_ENABLED"), OracleDisplayName("StrProperty_QueueEnqueueEnabled_DisplayName"), OracleFilterProperty]
        public bool EnqueueEnabled
        {
            get { return m_vEnqueuEnabled; }
            set { m_vEnqueuEnabled = value; }
        }

        [OracleFilterPropertyInternalName("DEQUEUE_ENABLED"), OracleDisplayName("StrProperty_QueueDequeueEnabled_DisplayName"), OracleFilterProperty]
        public bool DequeueEnabled
        {
            get { return m_vDequeuEnabled; }
            set { m_vDequeuEnabled = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected OracleConditionValueQueueType m_vKind;
        protected string m_vQTableName = string.Empty;
        protected bool m_vEnqueuEnabled = false;
        protected bool m_vDequeuEnabled = false;

        protected OracleQueuesFilterProperties() { }

        /// <summary>
        /// Shared queues instance, created during type initialization.
        /// </summary>
        public static OracleQueuesFilterProperties s_vQueuesFilterProperties = new OracleQueuesFilterProperties();
    }


    /// <summary>
    /// Queue table filter properties: owner, name and payload type.
    /// </summary>
    internal class OracleQueueTablesFilterProperties : OracleCategoryFilterProperties
    {
        [OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName"), OracleFilterProperty(Context = 1u)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalName("QUEUETABLE_NAME"), OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterProperty]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// PayLoadType is backed by the field m_vKind. A subclass writing m_vKind changes what
        /// PayLoadType returns.
        /// </summary>
        [OracleFilterPropertyInternalName("PAYLOAD_TYPE"), OracleDisplayName("StrProperty_QueueTablePayloadType_DisplayName"), OracleFilterProperty]
        public OracleConditionValueQueueTablePayloadType PayLoadType
        {
            get { return m_vKind; }
            set { m_vKind = value; }
        }

        protected string m_vOwner = string.Empty;
        protected string m_vName = string.Empty;
        protected OracleConditionValueQueueTablePayloadType m_vKind;

        protected OracleQueueTablesFilterProperties() { }

        /// <summary>
        /// Shared queue tables instance, created during type initialization.
        /// </summary>
        public static OracleQueueTablesFilterProperties s_vQueueTablesFilterProperties = new OracleQueueTablesFilterProperties();
    }
}
