/*
 * Property bags, one class per object category, whose public properties are the fields a user can
 * filter that category by. Each class keeps its values in protected fields, exposes one shared
 * static instance and hides its constructor, so values come from that instance or from a subclass.
 * Attributes on each property give a display-name string, an internal name and the filter
 * attribute used by the base class's descriptor property. Owner alone carries that attribute with
 * Context set to 1; every other property uses the attribute's defaults.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;


namespace Oracle.VsDevTools.DDEX2
{
    //Class: OracleTablesFilterProperties
    //Description: OracleTablesFilterProperties
    internal class OracleTablesFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// Strings start empty, not null, but the setters store whatever they receive with no
        /// checks. For example, after Owner = null the getter returns null, not string.Empty.
        /// </summary>
        protected string                        m_vOwner                =string.Empty;
        protected string                        m_vName                 =string.Empty;
        /// <summary>
        /// The only enum field in this file given a starting value; the enum fields of the other
        /// bags start at their type's zero value.
        /// </summary>
        protected OracleConditionValueTableKind m_vKind                 =OracleConditionValueTableKind.Relational;
        /// <summary>
        /// The one instance of this bag outside subclasses, since the constructor is protected.
        /// Values set through it are seen by every user of the field, and calling the base
        /// descriptor property on it lists the properties of its runtime type.
        /// </summary>
        public static OracleTablesFilterProperties s_vTablesFilterProperties=new OracleTablesFilterProperties();

        protected OracleTablesFilterProperties() {}

        /// <summary>
        /// Owner carries the filter attribute with Context = 1 and the internal name Schema.
        /// Anything keyed on internal names must use Schema, not Owner.
        /// </summary>
        [OracleFilterPropertyAttribute(Context = 1), OracleDisplayNameAttribute("StrProperty_Owner_DisplayName"), OracleFilterPropertyInternalNameAttribute("Schema")]

        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        /// <summary>
        /// Name and Kind carry the filter attribute without named arguments, so its Context keeps
        /// whatever default the attribute class gives it.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName"), OracleFilterPropertyInternalNameAttribute("Name"), OracleFilterPropertyAttribute]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// The internal name Kind matches the property name here and in the views bag. The UDT and
        /// queue-table bags give their enum properties different internal names.
        /// </summary>
        [OracleFilterPropertyInternalNameAttribute("Kind"), OracleDisplayNameAttribute("StrProperty_TableKind_DisplayName"), OracleFilterPropertyAttribute]
        public OracleConditionValueTableKind Kind
        {
            get { return m_vKind; }
            // No range check: any value of the enum type, including a cast number with no named
            // member, is stored as given.
            set { m_vKind = value; }
        }
    }

    //Class: OracleViewsFilterProperties
    //Description: OracleViewsFilterProperties
    internal class OracleViewsFilterProperties : OracleCategoryFilterProperties
    {
        protected string                        m_vOwner                =string.Empty;
        protected string                        m_vName                 =string.Empty;
        /// <summary>
        /// No initializer, so a fresh views bag reports Kind as the enum member whose value is 0,
        /// or as the bare number 0 if no member has it.
        /// </summary>
        protected OracleConditionValueViewKind  m_vKind;
        /// <summary>
        /// Shared instance for views, following the same pattern as the tables bag.
        /// </summary>
        public static OracleViewsFilterProperties s_vViewsFilterProperties=new OracleViewsFilterProperties();

        protected OracleViewsFilterProperties() {}

        /// <summary>
        /// Attribute order varies from bag to bag and carries no meaning in C#.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName"), OracleFilterPropertyAttribute(Context = 1), OracleFilterPropertyInternalNameAttribute("Schema")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalNameAttribute("Name"), OracleDisplayNameAttribute("StrProperty_Name_DisplayName"), OracleFilterPropertyAttribute]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// Shares the internal name Kind with the tables bag but uses a view-specific display
        /// string and enum type.
        /// </summary>
        [OracleFilterPropertyInternalNameAttribute("Kind"), OracleDisplayNameAttribute("StrProperty_ViewKind_DisplayName"), OracleFilterPropertyAttribute]
        public OracleConditionValueViewKind Kind
        {
            get { return m_vKind; }
            set { m_vKind = value; }
        }
    }

    //Class: OracleProceduresFilterProperties
    //Description: OracleProceduresFilterProperties
    internal class OracleProceduresFilterProperties : OracleCategoryFilterProperties
    {
        protected string m_vOwner                   =string.Empty;
        protected string m_vName                    =string.Empty;
        protected bool   m_vCompiledWithDebugInformation=false;
        public static OracleProceduresFilterProperties s_vProceduresFilterProperties=new OracleProceduresFilterProperties();

        protected OracleProceduresFilterProperties() {}

        /// <summary>
        /// Same Owner-to-Schema pairing and Context = 1 as in every bag that has an Owner.
        /// </summary>
        [OracleFilterPropertyAttribute(Context = 1), OracleFilterPropertyInternalNameAttribute("Schema"), OracleDisplayNameAttribute("StrProperty_Owner_DisplayName")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalNameAttribute("Name"), OracleDisplayNameAttribute("StrProperty_Name_DisplayName"), OracleFilterPropertyAttribute]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// The property CompiledWithDebugInformation maps to the internal name IsCompiledWithDebug.
        /// The functions, packages and UDT bags use the same pair, and in each of them the flag
        /// starts false.
        /// </summary>
        [OracleFilterPropertyAttribute, OracleFilterPropertyInternalNameAttribute("IsCompiledWithDebug"), OracleDisplayNameAttribute("StrProperty_IsCompiledWithDebug_DisplayName")]
        public bool CompiledWithDebugInformation
        {
            get { return m_vCompiledWithDebugInformation; }
            set { m_vCompiledWithDebugInformation = value; }
        }
    }

    //Class: OracleFunctionsFilterProperties
    //Description: OracleFunctionsFilterProperties
    internal class OracleFunctionsFilterProperties : OracleCategoryFilterProperties
    {
        protected string m_vOwner                   =string.Empty;
        protected string m_vName                    =string.Empty;
        protected bool   m_vCompiledWithDebugInformation =false;
        /// <summary>
        /// Shared instance for functions; the class has the same three properties and attributes as
        /// the procedures bag.
        /// </summary>
        public static OracleFunctionsFilterProperties s_vFunctionsFilterProperties=new OracleFunctionsFilterProperties();

        protected OracleFunctionsFilterProperties() {}

        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName"), OracleFilterPropertyInternalNameAttribute("Schema"), OracleFilterPropertyAttribute(Context = 1)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalNameAttribute("Name"), OracleFilterPropertyAttribute, OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        [OracleDisplayNameAttribute("StrProperty_IsCompiledWithDebug_DisplayName"), OracleFilterPropertyInternalNameAttribute("IsCompiledWithDebug"), OracleFilterPropertyAttribute]
        public bool CompiledWithDebugInformation
        {
            get { return m_vCompiledWithDebugInformation; }
            set { m_vCompiledWithDebugInformation = value; }
        }
    }

    //Class: OraclePackagesFilterProperties
    //Description: OraclePackagesFilterProperties
    internal class OraclePackagesFilterProperties : OracleCategoryFilterProperties
    {
        protected string m_vOwner                   =string.Empty;
        protected string m_vName                    =string.Empty;
        protected bool   m_vCompiledWithDebugInformation = false;
        /// <summary>
        /// Shared instance for packages, again with Owner, Name and the debug flag as in the
        /// procedures bag.
        /// </summary>
        public static OraclePackagesFilterProperties s_vPackagesFilterProperties=new OraclePackagesFilterProperties();

        protected OraclePackagesFilterProperties() {}

        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName"), OracleFilterPropertyInternalNameAttribute("Schema"), OracleFilterPropertyAttribute(Context = 1)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalNameAttribute("Name"), OracleFilterPropertyAttribute, OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        [OracleDisplayNameAttribute("StrProperty_IsCompiledWithDebug_DisplayName"), OracleFilterPropertyInternalNameAttribute("IsCompiledWithDebug"), OracleFilterPropertyAttribute]
        public bool CompiledWithDebugInformation
        {
            get { return m_vCompiledWithDebugInformation; }
            set { m_vCompiledWithDebugInformation = value; }
        }
    }

    //Class: OracleSynonymsFilterProperties
    //Description: OracleSynonymsFilterProperties
    internal class OracleSynonymsFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// All four strings start empty. Two hold values for the synonym itself and two hold
        /// referenced-object values.
        /// </summary>
        protected string m_vOwner                   =string.Empty;
        protected string m_vName                    =string.Empty;
        protected string m_vReferencedObjectName    =string.Empty;
        protected string m_vReferencedObjectOwner   =string.Empty;
        public static OracleSynonymsFilterProperties s_vSynonymsFilterProperties=new OracleSynonymsFilterProperties();

        protected OracleSynonymsFilterProperties() {}

        [OracleFilterPropertyAttribute(Context = 1), OracleFilterPropertyInternalNameAttribute("Schema"), OracleDisplayNameAttribute("StrProperty_Owner_DisplayName")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalNameAttribute("Name"), OracleFilterPropertyAttribute, OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// The internal names ReferencedName and ReferencedOwner are shorter than the property
        /// names, so mapping by property name would not reach them.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_SynonymReferencedName_DisplayName"), OracleFilterPropertyInternalNameAttribute("ReferencedName"), OracleFilterPropertyAttribute]
        public string ReferencedObjectName
        {
            get { return m_vReferencedObjectName; }
            set { m_vReferencedObjectName = value; }
        }

        /// <summary>
        /// Although this property also holds an owner, it does not get Context = 1; only Owner has
        /// that in this bag.
        /// </summary>
        [OracleFilterPropertyInternalNameAttribute("ReferencedOwner"), OracleFilterPropertyAttribute, OracleDisplayNameAttribute("StrProperty_SynonymReferencedOwner_DisplayName")]
        public string ReferencedObjectOwner
        {
            get { return m_vReferencedObjectOwner; }
            set { m_vReferencedObjectOwner = value; }
        }
    }

    //Class: OracleSequencesFilterProperties
    //Description: OracleSequencesFilterProperties
    internal class OracleSequencesFilterProperties : OracleCategoryFilterProperties
    {
        protected string m_vOwner                   =string.Empty;
        protected string m_vName                    =string.Empty;
        /// <summary>
        /// Shared instance for sequences, which filter only by Owner and Name.
        /// </summary>
        public static OracleSequencesFilterProperties s_vSequencesFilterProperties=new OracleSequencesFilterProperties();

        protected OracleSequencesFilterProperties() {}

        [OracleFilterPropertyAttribute(Context = 1), OracleFilterPropertyInternalNameAttribute("Schema"), OracleDisplayNameAttribute("StrProperty_Owner_DisplayName")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName"), OracleFilterPropertyAttribute, OracleFilterPropertyInternalNameAttribute("Name")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }
    }

    //Class: OracleJavaClassesFilterProperties
    //Description: OracleJavaClassesFilterProperties
    internal class OracleJavaClassesFilterProperties : OracleCategoryFilterProperties
    {
        protected string m_vOwner                   =string.Empty;
        protected string m_vName                    =string.Empty;
        /// <summary>
        /// Shared instance for Java classes, which also have only Owner and Name.
        /// </summary>
        public static OracleJavaClassesFilterProperties s_vJavaClassesFilterProperties=new OracleJavaClassesFilterProperties();

        protected OracleJavaClassesFilterProperties() {}

        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName"), OracleFilterPropertyAttribute(Context = 1), OracleFilterPropertyInternalNameAttribute("Schema")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyAttribute, OracleFilterPropertyInternalNameAttribute("Name"), OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }
    }

    //Class: OracleAssembliesFilterProperties
    //Description: OracleAssembliesFilterProperties
    internal class OracleAssembliesFilterProperties : OracleCategoryFilterProperties
    {
        protected string m_vOwner                   =string.Empty;
        protected string m_vName                    =string.Empty;
        protected string m_vFileSpecification       =string.Empty;
        public static OracleAssembliesFilterProperties s_vAssembliesFilterProperties=new OracleAssembliesFilterProperties();

        protected OracleAssembliesFilterProperties() {}

        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName"), OracleFilterPropertyInternalNameAttribute("Schema"), OracleFilterPropertyAttribute(Context = 1)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalNameAttribute("Name"), OracleFilterPropertyAttribute, OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// FileSpecification keeps the same text as its internal name and uses an assembly-specific
        /// display string.
        /// </summary>
        [OracleFilterPropertyInternalNameAttribute("FileSpecification"), OracleFilterPropertyAttribute, OracleDisplayNameAttribute("StrProperty_AssemblyFileSpecification_DisplayName")]
        public string FileSpecification
        {
            get { return m_vFileSpecification; }
            set { m_vFileSpecification = value; }
        }
    }

    //Class: OracleUDTsFilterProperties
    //Description: OracleUDTsFilterProperties
    internal class OracleUDTsFilterProperties : OracleCategoryFilterProperties
    {
        protected string                        m_vOwner                =string.Empty;
        protected string                        m_vName                 =string.Empty;
        /// <summary>
        /// No initializer, so Kind starts at the zero value of the UDT enum.
        /// </summary>
        protected OracleConditionValueUDTType   m_vKind;
        protected bool                          m_vCompiledWithDebugInformation =false;
        public static OracleUDTsFilterProperties s_vUDTsFilterProperties=new OracleUDTsFilterProperties();

        protected OracleUDTsFilterProperties() {}

        [OracleFilterPropertyInternalNameAttribute("Schema"), OracleDisplayNameAttribute("StrProperty_Owner_DisplayName"), OracleFilterPropertyAttribute(Context = 1)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleFilterPropertyInternalNameAttribute("Name"), OracleDisplayNameAttribute("StrProperty_Name_DisplayName"), OracleFilterPropertyAttribute]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// Kind is published under the internal name TypeCode, unlike the Kind properties of the
        /// tables and views bags.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_UDTTypeCode_DisplayName"), OracleFilterPropertyAttribute, OracleFilterPropertyInternalNameAttribute("TypeCode")]
        public OracleConditionValueUDTType Kind
        {
            get { return m_vKind; }
            set { m_vKind = value; }
        }

        [OracleDisplayNameAttribute("StrProperty_IsCompiledWithDebug_DisplayName"), OracleFilterPropertyAttribute, OracleFilterPropertyInternalNameAttribute("IsCompiledWithDebug")]
        public bool CompiledWithDebugInformation
        {
            get { return m_vCompiledWithDebugInformation; }
            set { m_vCompiledWithDebugInformation = value; }
        }
    }

    //Class: OracleXMLSchemasFilterProperties
    //Description: OracleXMLSchemasFilterProperties
    internal class OracleXMLSchemasFilterProperties : OracleCategoryFilterProperties
    {
        protected string                            m_vOwner                =string.Empty;
        protected string                            m_vName                 =string.Empty;
        /// <summary>
        /// Two URL strings, plain and qualified, each with its own internal name and display string
        /// below.
        /// </summary>
        protected string                            m_vSchemaURL            =string.Empty;
        protected string                            m_vQualifiedSchemaURL   =string.Empty;
        /// <summary>
        /// Local has no initializer and starts at its enum's zero value; IsBinary starts false.
        /// </summary>
        protected OracleConditionValueXMLSchemaLocal m_vLocal;
        protected bool                              m_IsBinary              = false;
        public static OracleXMLSchemasFilterProperties s_vXMLSchemasFilterProperties=new OracleXMLSchemasFilterProperties();

        protected OracleXMLSchemasFilterProperties() {}

        [OracleFilterPropertyAttribute(Context = 1), OracleFilterPropertyInternalNameAttribute("Schema"), OracleDisplayNameAttribute("StrProperty_Owner_DisplayName")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        /// <summary>
        /// Name here takes an XML-schema display string instead of the common name string, while
        /// its internal name stays Name.
        /// </summary>
        [OracleFilterPropertyAttribute, OracleFilterPropertyInternalNameAttribute("Name"), OracleDisplayNameAttribute("StrProperty_XMLSchemaInternalName_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        [OracleDisplayNameAttribute("StrProperty_XMLSchemaURL_DisplayName"), OracleFilterPropertyInternalNameAttribute("SchemaURL"), OracleFilterPropertyAttribute]
        public string SchemaURL
        {
            get { return m_vSchemaURL; }
            set { m_vSchemaURL = value; }
        }

        [OracleFilterPropertyAttribute, OracleDisplayNameAttribute("StrProperty_XMLQualifiedSchemaURL_DisplayName"), OracleFilterPropertyInternalNameAttribute("QualifiedSchemaURL")]
        public string QualifiedSchemaURL
        {
            get { return m_vQualifiedSchemaURL; }
            set { m_vQualifiedSchemaURL = value; }
        }

        /// <summary>
        /// Internal name Local. The display string StrPropNameScope, like StrIsBinary below, does
        /// not follow the StrProperty_..._DisplayName pattern of most other properties.
        /// </summary>
        [OracleFilterPropertyInternalNameAttribute("Local"), OracleDisplayNameAttribute("StrPropNameScope"), OracleFilterPropertyAttribute]
        public OracleConditionValueXMLSchemaLocal Local
        {
            get { return m_vLocal; }
            set { m_vLocal = value; }
        }

        [OracleFilterPropertyInternalNameAttribute("IsBinary"), OracleFilterPropertyAttribute, OracleDisplayNameAttribute("StrIsBinary")]
        public bool IsBinary
        {
            get { return m_IsBinary; }
            set { m_IsBinary = value; }
        }
    }

    //Class: OracleRolesFilterProperties
    //Description: OracleRolesFilterProperties
    internal class OracleRolesFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// This bag has no Owner, so none of its properties carries Context = 1 on the filter
        /// attribute.
        /// </summary>
        protected string m_vName  =string.Empty;
        public static OracleRolesFilterProperties s_vRolesFilterProperties=new OracleRolesFilterProperties();

        protected OracleRolesFilterProperties() {}

        [OracleFilterPropertyInternalNameAttribute("Name"), OracleFilterPropertyAttribute, OracleDisplayNameAttribute("StrProperty_Name_DisplayName")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }
    }

    //Class: OracleUsersFilterProperties
    //Description: OracleUsersFilterProperties
    internal class OracleUsersFilterProperties : OracleCategoryFilterProperties
    {
        protected string m_vName  =string.Empty;
        public static OracleUsersFilterProperties s_vUsersFilterProperties=new OracleUsersFilterProperties();

        protected OracleUsersFilterProperties() {}

        /// <summary>
        /// Same one-property shape as the roles bag, but Name uses a user-specific display string.
        /// </summary>
        [OracleFilterPropertyInternalNameAttribute("Name"), OracleDisplayNameAttribute("StrProperty_UserName_DisplayName"), OracleFilterPropertyAttribute]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }
    }

    //Class: OracleQueuesFilterProperties
    //Description: OracleQueuesFilterProperties
    internal class OracleQueuesFilterProperties : OracleCategoryFilterProperties
    {
        protected string m_vOwner                   =string.Empty;
        protected string m_vName                    =string.Empty;
        /// <summary>
        /// Shared instance for queues: Owner and Name only, as for sequences.
        /// </summary>
        public static OracleQueuesFilterProperties s_vQueuesFilterProperties=new OracleQueuesFilterProperties();

        protected OracleQueuesFilterProperties() {}

        [OracleDisplayNameAttribute("StrProperty_Owner_DisplayName"), OracleFilterPropertyInternalNameAttribute("Schema"), OracleFilterPropertyAttribute(Context = 1)]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName"), OracleFilterPropertyAttribute, OracleFilterPropertyInternalNameAttribute("Name")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }
    }

    //Class: OracleQueueTablesFilterProperties
    //Description: OracleQueueTablesFilterProperties
    internal class OracleQueueTablesFilterProperties : OracleCategoryFilterProperties
    {
        protected string m_vOwner                       =string.Empty;
        protected string m_vName                        =string.Empty;
        /// <summary>
        /// Backs PayLoadType and has no initializer, so a fresh bag reports the payload type as the
        /// enum's zero value.
        /// </summary>
        protected OracleConditionValueQueueTablePayloadType m_vKind;
        public static OracleQueueTablesFilterProperties s_vQueueTablesFilterProperties=new OracleQueueTablesFilterProperties();

        protected OracleQueueTablesFilterProperties() {}

        [OracleFilterPropertyAttribute(Context = 1), OracleDisplayNameAttribute("StrProperty_Owner_DisplayName"), OracleFilterPropertyInternalNameAttribute("Schema")]
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        [OracleDisplayNameAttribute("StrProperty_Name_DisplayName"), OracleFilterPropertyAttribute, OracleFilterPropertyInternalNameAttribute("Name")]
        public string Name
        {
            get { return m_vName; }
            set { m_vName = value; }
        }

        /// <summary>
        /// The internal name PayloadType differs in case from the property name PayLoadType, so
        /// exact-case comparisons between the two names fail.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_QueueTablePayloadType_DisplayName"), OracleFilterPropertyAttribute, OracleFilterPropertyInternalNameAttribute("PayloadType")]
        public OracleConditionValueQueueTablePayloadType PayLoadType
        {
            get { return m_vKind; }
            set { m_vKind = value; }
        }
    }
}
