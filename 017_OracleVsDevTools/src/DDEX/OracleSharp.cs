/*
 * Declares enumerations and contracts for an Oracle object explorer and its filters, with no
 * executable logic. Most enums tag each member with a display name and a filter string through
 * custom attributes, and route conversion through OracleEnumTypeConverter. The operator enums pair
 * each member with a comparison token and, for negated forms, a Negative operator-type flag; the
 * value enums supply the literal text the operator compares. OracleFilterCategoryType links each
 * category to provider object and collection type names, while OracleProviderTypes gives fixed
 * numbers to node kinds. The second namespace adds batch-job and property-proxy interfaces and
 * internal copies of several public value enums.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Shows Yes and No like OracleConditionValueYN, but carries the full words "YES" and "NO" as
    /// its filter strings instead of single letters, so the two enums are not interchangeable where
    /// the filter string is what gets compared.
    /// </summary>
    [DefaultValue(OracleConditionValueYesNo.Yes)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueYesNo
    {
        [OracleDisplayName("Yes")]
        [OracleFilterConditionStringRepresentation("YES")]
        Yes,
        [OracleDisplayName("No")]
        [OracleFilterConditionStringRepresentation("NO")]
        No
    }
    [DefaultValue(OracleConditionValueYN.Y)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueYN
    {
        [OracleDisplayName("Yes")]
        [OracleFilterConditionStringRepresentation("Y")]
        Y,
        [OracleDisplayName("No")]
        [OracleFilterConditionStringRepresentation("N")]
        N
    }
    /// <summary>
    /// The first member is named Typed, yet it displays as "Object" and carries "OBJECT", so code
    /// that matches on the filter string must read the attribute rather than the member name. Typed
    /// is also the zero value, which agrees with the DefaultValue.
    /// </summary>
    [DefaultValue(OracleConditionValueViewKind.Typed)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueViewKind
    {
        [OracleDisplayName("Object")]
        [OracleFilterConditionStringRepresentation("OBJECT")]
        Typed,
        [OracleDisplayName("Relational")]
        [OracleFilterConditionStringRepresentation("RELATIONAL")]
        Relational,
        [OracleDisplayName("XML")]
        [OracleFilterConditionStringRepresentation("XML")]
        XML
    }
    /// <summary>
    /// Carries the same three strings as OracleConditionValueViewKind, but its first member is
    /// named Object rather than Typed, so values of the two enums cannot be mapped across by member
    /// name.
    /// </summary>
    [DefaultValue(OracleConditionValueTableKind.Object)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueTableKind
    {
        [OracleDisplayName("Object")]
        [OracleFilterConditionStringRepresentation("OBJECT")]
        Object,
        [OracleDisplayName("Relational")]
        [OracleFilterConditionStringRepresentation("RELATIONAL")]
        Relational,
        [OracleDisplayName("XML")]
        [OracleFilterConditionStringRepresentation("XML")]
        XML
    }
    [DefaultValue(OracleConditionValueXMLSchemaLocal.LOCAL)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueXMLSchemaLocal
    {
        [OracleDisplayName("LOCAL")]
        [OracleFilterConditionStringRepresentation("LOCAL")]
        LOCAL,
        [OracleDisplayName("GLOBAL")]
        [OracleFilterConditionStringRepresentation("GLOBAL")]
        GLOBAL
    }
    /// <summary>
    /// The filter strings mix casing: "OBJECT" is upper case, while "Varray" and "NestedTable" keep
    /// the member spelling. Any case-sensitive comparison against stored values sees exactly these
    /// strings.
    /// </summary>
    [DefaultValue(OracleConditionValueUDTType.Object)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueUDTType
    {
        [OracleDisplayName("Object")]
        [OracleFilterConditionStringRepresentation("OBJECT")]
        Object,
        [OracleDisplayName("Varying Array")]
        [OracleFilterConditionStringRepresentation("Varray")]
        Varray,
        [OracleDisplayName("Nested Table")]
        [OracleFilterConditionStringRepresentation("NestedTable")]
        NestedTable
    }
    [DefaultValue(OracleConditionValueQueueType.Normal)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueQueueType
    {
        [OracleDisplayName("Normal")]
        [OracleFilterConditionStringRepresentation("Normal")]
        Normal,
        [OracleDisplayName("Exception")]
        [OracleFilterConditionStringRepresentation("Exception")]
        Exception
    }
    /// <summary>
    /// Each payload type uses its member name as both display text and filter string, and XML, as
    /// the zero value, is also the default.
    /// </summary>
    [DefaultValue(OracleConditionValueQueueTablePayloadType.XML)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueQueueTablePayloadType
    {
        [OracleDisplayName("XML")]
        [OracleFilterConditionStringRepresentation("XML")]
        XML,
        [OracleDisplayName("RAW")]
        [OracleFilterConditionStringRepresentation("RAW")]
        RAW,
        [OracleDisplayName("VARIANT")]
        [OracleFilterConditionStringRepresentation("VARIANT")]
        VARIANT,
        [OracleDisplayName("UDT")]
        [OracleFilterConditionStringRepresentation("UDT")]
        UDT
    }
    /// <summary>
    /// Valid is both the zero value and the declared default, so an unset field and the
    /// DefaultValue agree.
    /// </summary>
    [DefaultValue(OracleConditionValueStatus.Valid)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueStatus
    {
        [OracleDisplayName("Valid")]
        [OracleFilterConditionStringRepresentation("Valid")]
        Valid,
        [OracleDisplayName("Invalid")]
        [OracleFilterConditionStringRepresentation("Invalid")]
        Invalid
    }
    /// <summary>
    /// Its single member has a display name but, unlike the category operator enums, no filter
    /// string attribute, so no comparison token is attached to it here.
    /// </summary>
    [DefaultValue(OraclePropertyDataConditionOperators.Is)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OraclePropertyDataConditionOperators
    {
        [OracleDisplayName("StrCollectionFilterCondition_Is")]
        Is
    }

    /// <summary>
    /// Any method with this shape can supply rows for a data-type enumerator: it receives the
    /// enumerator, its info, restriction values, a sort string and extra parameters, and returns a
    /// DbDataReader. That reader is disposable, so whoever ends up holding it has to close it.
    /// </summary>
    internal delegate DbDataReader OracleDataTypeEnumeratorDelegate(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters);

    /// <summary>
    /// Values are explicit, so inserting a member does not renumber the others. Connection is 0,
    /// which makes it both default(T) and the declared DefaultValue.
    /// </summary>
    [DefaultValue(OracleFilterCategoryType.Connection)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleFilterCategoryType
    {
        /// <summary>
        /// Undefined sits at -1, outside the 0–17 range used by real categories. It carries
        /// Browsable(false), the standard marker for members that should not be listed for
        /// browsing.
        /// </summary>
        [Browsable(false)]
        [OracleDisplayName("Undefined")]
        Undefined = -1,
        /// <summary>
        /// Unlike every later category, Connection has no provider object or collection type
        /// attributes, so a lookup of those names finds nothing for it or for Undefined.
        /// </summary>
        [OracleDisplayName("Connection")]
        Connection = 0,
        [OracleDisplayName("Tables")]
        [OracleProviderObjectType("Table")]
        [OracleProviderCollectionType("Tables")]
        Tables = 1,
        [OracleDisplayName("Views")]
        [OracleProviderObjectType("View")]
        [OracleProviderCollectionType("Views")]
        Views = 2,
        [OracleDisplayName("Procedures")]
        [OracleProviderObjectType("Procedure")]
        [OracleProviderCollectionType("Procedures")]
        Procedures = 3,
        [OracleDisplayName("Functions")]
        [OracleProviderObjectType("Function")]
        [OracleProviderCollectionType("Functions")]
        Functions = 4,
        [OracleDisplayName("Packages")]
        [OracleProviderObjectType("Package")]
        [OracleProviderCollectionType("Packages")]
        Packages = 5,
        [OracleDisplayName("Synonyms")]
        [OracleProviderObjectType("Synonym")]
        [OracleProviderCollectionType("Synonyms")]
        Synonyms = 6,
        [OracleDisplayName("Sequences")]
        [OracleProviderObjectType("Sequence")]
        [OracleProviderCollectionType("Sequences")]
        Sequences = 7,
        /// <summary>
        /// UDTs maps to "UserDataType"/"UserDataTypes", so the provider names cannot be derived
        /// from the member name.
        /// </summary>
        [OracleDisplayName("User Defined Types")]
        [OracleProviderObjectType("UserDataType")]
        [OracleProviderCollectionType("UserDataTypes")]
        UDTs = 8,
        /// <summary>
        /// This collection name contains an underscore ("Java_Classes"), as does "XML_Schemas"
        /// below, while most others are plain plurals, so collection names must be taken from the
        /// attribute rather than built from the member.
        /// </summary>
        [OracleDisplayName("Java Classes")]
        [OracleProviderObjectType("JavaClass")]
        [OracleProviderCollectionType("Java_Classes")]
        JavaClasses = 9,
        [OracleDisplayName(".NET Assemblies")]
        [OracleProviderObjectType("Assembly")]
        [OracleProviderCollectionType("Assemblies")]
        Assemblies = 10,
        [OracleDisplayName("XML Schemas")]
        [OracleProviderObjectType("XMLSchema")]
        [OracleProviderCollectionType("XML_Schemas")]
        XMLSchemas = 11,
        [OracleDisplayName("Roles")]
        [OracleProviderObjectType("Role")]
        [OracleProviderCollectionType("Roles")]
        Roles = 12,
        [OracleDisplayName("Users")]
        [OracleProviderObjectType("User")]
        [OracleProviderCollectionType("Users")]
        Users = 13,
        [OracleDisplayName("Queues")]
        [OracleProviderObjectType("Queue")]
        [OracleProviderCollectionType("Queues")]
        Queues = 14,
        [OracleDisplayName("QueueTables")]
        [OracleProviderObjectType("QueueTable")]
        [OracleProviderCollectionType("QueueTables")]
        QueueTables = 15,
        [OracleDisplayName("ADDM Tasks")]
        [OracleProviderObjectType("ADDMTask")]
        [OracleProviderCollectionType("ADDMTasks")]
        ADDMTasks = 16,
        [OracleDisplayName("AWR Snapshots")]
        [OracleProviderObjectType("AWRSnapshot")]
        [OracleProviderCollectionType("AWRSnapshots")]
        AWRSnapshots = 17
    }

    /// <summary>
    /// Marks whether an operator is a negated comparison. In the operator enums, only the negated
    /// members (for example IsNot, NotOn, IsNotEqual and DoesntContain) carry the Negative value
    /// explicitly.
    /// </summary>
    internal enum OracleFilterConditionOperatorType {
        Positive = 0,
        Negative = 1
    }

    /// <summary>
    /// Numbered 0–6 in the order declared, and the values are explicit.
    /// </summary>
    internal enum OracleObjectsNavigationRequestRefreshType {
        Refresh = 0,
        Previous = 1,
        Next = 2,
        First = 3,
        Last = 4,
        AddNode = 5,
        Update = 6
    }

    /// <summary>
    /// Holds the same names and numbers as the internal OracleViewType below, so a value converts
    /// between the two by numeric cast. Keep both in step when a view is added.
    /// </summary>
    public enum OracleServerExplorerDataViews {
            ObjectsView = 0,
            SchemasView = 1,
    }
    internal enum OracleViewType {
        ObjectsView = 0,
        SchemasView = 1
    }

    /// <summary>
    /// Plural collection kinds run from 0 to 27 and single-object kinds from 29 onward. The numbers
    /// are explicit and leave gaps at 28, 42, 43 and 72, so a loop over a numeric range would meet
    /// values that name no member.
    /// </summary>
    internal enum OracleProviderTypes {
        RootType = 0,
        ConnectionType = 1,
        TablesType = 2,
        ViewsType = 3,
        ProceduresType = 4,
        FunctionsType = 5,
        PackagesType = 6,
        SynonymsType = 7,
        SequencesType = 8,
        XML_DatabaseType = 9,
        XML_SchemasType = 10,
        Java_ClassesType = 11,
        AssembliesType = 12,
        SchemasType = 13,
        RolesType = 14,
        UsersType = 15,
        UserDataTypesType = 16,
        TableConstraintsType = 17,
        TableIndexesType = 18,
        TableTriggersType = 19,
        ViewTriggersType = 20,
        AQType = 21,
        QueuesType = 22,
        QueueTablesType = 23,
        QueueSubscribersType = 24,
        QueuePropagationsType = 25,
        ADDMTasksType = 26,
        AWRSnapshotsType = 27,
        /// <summary>
        /// 28 is skipped: nothing between AWRSnapshotsType (27) and TableType (29) is declared.
        /// </summary>
        TableType = 29,
        TableColumnType = 30,
        ViewType = 31,
        ViewColumnType = 32,
        TableIndexType = 33,
        TableConstraintType = 34,
        TableTriggerType = 35,
        TableIndexColumnType = 36,
        TableConstraintColumnType = 37,
        ViewTriggerType = 38,
        ProcedureType = 39,
        FunctionType = 40,
        ProgramParameterType = 41,
        /// <summary>
        /// 42 and 43 are unused, so PackageType starts at 44 directly after ProgramParameterType
        /// (41).
        /// </summary>
        PackageType = 44,
        PackageBodyType = 45,
        PackageMethodType = 46,
        PackageProgramParameterType = 47,
        SynonymType = 48,
        SequenceType = 49,
        XMLSchemaType = 50,
        JavaClassType = 51,
        AssemblyType = 52,
        SchemaType = 53,
        UserType = 54,
        RoleType = 55,
        UserDataTypeType = 56,
        UDTTypeBodyType = 57,
        UDTAttributeType = 58,
        UDTMethodType = 59,
        UDTMethodParameterType = 60,
        UDTMethodResultType = 61,
        DBLinkObjectType = 62,
        NavigationType = 63,
        NavigationNextType = 64,
        NavigationPreviousType = 65,
        QueueType = 66,
        QueueTableType = 67,
        QueueSubscriberType = 68,
        QueuePropagationType = 69,
        ADDMTaskType = 70,
        AWRSnapshotType = 71,
        /// <summary>
        /// 72 is unused, so TableViewDataWindowType follows AWRSnapshotType (71) at 73. UnknownType
        /// (76) is the highest declared value.
        /// </summary>
        TableViewDataWindowType = 73,
        ProgramColumnType = 74,
        PackageProgramColumnType = 75,
        UnknownType = 76
    }

    /// <summary>
    /// Kinds of batch job for a multiple selection, numbered 0–4. Both generate-script kinds are
    /// listed separately from delete and compile.
    /// </summary>
    internal enum OracleSEMultipleSelectionBatchJobType {
        DeleteJob = 0,
        CompileJob = 1,
        CompileDebugJob = 2,
        GenerateScriptJob = 3,
        GenerateScriptToProjectJob = 4
    }

    /// <summary>
    /// VSVersionNone is 0, so an unset or default value reads as no version. The versions then rise
    /// by one from 1 to 4.
    /// </summary>
    public enum RunningVSVersion {
        VSVersionNone = 0,
        VSVersion7 = 1,
        VSVersion8 = 2,
        VSVersion9 = 3,
        VSVersion10 = 4
    }
}
namespace Oracle.VsDevTools.DDEX2 {
  /// <summary>
  /// Handler shape for the batch item stages: it takes the acting object and an argument array and
  /// returns a bool result.
  /// </summary>
  public delegate bool BatchJobProcessingDelegate(object actor, object[] args);
  /// <summary>
  /// Members have implicit values 0 to 4 in declaration order, with None as 0 and so as default(T).
  /// Reordering them changes those numbers.
  /// </summary>
  internal enum CfgProducts {
    None, ODPU, ODPM, ODPUEF6, ODPMEF6
  }
  /// <summary>
  /// Has the same signature as IOracleProviderObjectProperty.GetPropertyValue, so that method group
  /// can be assigned to this delegate directly.
  /// </summary>
  internal delegate object GetPropertyValueDelegate(IOracleProviderObjectProxy objectProxy);

    /// <summary>
    /// A job exposes three item containers, for setup, main processing and completion, through
    /// getters only. Implementations create the containers themselves, and callers work with the
    /// instances returned.
    /// </summary>
    public interface IOracleBatchJob 
  {
    string JobName { get; }

    OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems { get; }

    OracleSyncronizedFIFOContainer<IOracleBatchJobItem> CompletionJobItems { get; }

    OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems { get; }
  }

  /// <summary>
  /// Each stage has both an event of type BatchJobProcessingDelegate and a Do method that takes the
  /// argument array and returns bool. Which one an implementation triggers from the other is left
  /// to that implementation.
  /// </summary>
  public interface IOracleBatchJobItem 
  {
    event BatchJobProcessingDelegate ProcessJobItem;

    event BatchJobProcessingDelegate SetupJobItem;

    event BatchJobProcessingDelegate CompletionJobItem;

    /// <summary>
    /// Read-only: an item reports whether later processing should stop, but nothing in this
    /// interface lets a caller set it.
    /// </summary>
    bool CancelRemainingProcessing { get; }

    string Operation { get; }

    string PreProcessingOperationDescription { get; }

    string PostProcessingOperationDescription { get; }

    string ItemName { get; }

    bool DoProcessJobItem(object[] args);

    bool DoSetupJobItem(object[] args);

    bool DoCompletionJobItem(object[] args);
  }

  /// <summary>
  /// Describes one property of a provider object: its name, maximum length and CLR type, plus a way
  /// to read its value from a proxy.
  /// </summary>
  internal interface IOracleProviderObjectProperty {
    string PropertyName { get; }

    int PropertyMaxLength { get; }

    Type PropertyType { get; }

    object GetPropertyValue(IOracleProviderObjectProxy objectProxy);
  }

  /// <summary>
  /// Name and Schema are settable, while other values are read by integer index through GetValue.
  /// IsNullValue lets a caller test for null at an index before reading.
  /// </summary>
  internal interface IOracleProviderObjectProxy {
    string Name { get; set; }

    string Schema { get; set; }

    object GetValue(int propertyIndex);

    bool IsNullValue(int propertyIndex);

    string[] GetIdentifierPropertyNames();

    /// <summary>
    /// SortedList keeps its entries in key order under its comparer, not in insertion order, so
    /// positions in the list move when a key is added.
    /// </summary>
    SortedList<string, IOracleProviderObjectProperty> GetProperties();
  }
  
  /// <summary>
  /// Inside this namespace, names such as OracleConditionValueStatus resolve to the local internal
  /// copies before the DDEX types imported by the using directive.
  /// </summary>
  [DefaultValue(OracleCategoryFilterConditionBooleanOperators.Is)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleCategoryFilterConditionBooleanOperators
  {
    [OracleDisplayName("StrCollectionFilterCondition_Is")]
    [OracleFilterConditionStringRepresentation("=")]
    Is,
    /// <summary>
    /// OracleFilterConditionOperatorType is declared in the DDEX namespace and reaches this one
    /// through the file's using directive.
    /// </summary>
    [OracleDisplayName("StrCollectionFilterCondition_IsNot")]
    [OracleFilterConditionStringRepresentation("<>")]
    [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
    IsNot
  }

  /// <summary>
  /// Maps date comparisons onto the plain comparison tokens. For example, OnOrBefore carries
  /// "&lt;=" and After carries "&gt;". Only NotOn is flagged Negative.
  /// </summary>
  [DefaultValue(OracleCategoryFilterConditionDateOperators.On)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleCategoryFilterConditionDateOperators
  {
    [OracleDisplayName("StrCollectionFilterCondition_On")]
    [OracleFilterConditionStringRepresentation("=")]
    On,
    [OracleFilterConditionStringRepresentation("<>")]
    [OracleDisplayName("StrCollectionFilterCondition_NotOn")]
    [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
    NotOn,
    [OracleDisplayName("StrCollectionFilterCondition_Before")]
    [OracleFilterConditionStringRepresentation("<")]
    Before,
    [OracleFilterConditionStringRepresentation("<=")]
    [OracleDisplayName("StrCollectionFilterCondition_OnOrBefore")]
    OnOrBefore,
    [OracleFilterConditionStringRepresentation(">")]
    [OracleDisplayName("StrCollectionFilterCondition_After")]
    After,
    [OracleFilterConditionStringRepresentation(">=")]
    [OracleDisplayName("StrCollectionFilterCondition_OnOrAfter")]
    OnOrAfter
  }

  [DefaultValue(OracleCategoryFilterConditionEnumOperators.Is)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleCategoryFilterConditionEnumOperators
  {
    [OracleDisplayName("StrCollectionFilterCondition_Is")]
    [OracleFilterConditionStringRepresentation("=")]
    Is,
    [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
    [OracleDisplayName("StrCollectionFilterCondition_IsNot")]
    [OracleFilterConditionStringRepresentation("<>")]
    IsNot
  }

  /// <summary>
  /// IsEqual is both the zero value and the declared default. The order of the attributes on each
  /// member does not matter.
  /// </summary>
  [DefaultValue(OracleCategoryFilterConditionNumeralOperators.IsEqual)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleCategoryFilterConditionNumeralOperators
  {
    [OracleFilterConditionStringRepresentation("=")]
    [OracleDisplayName("StrCollectionFilterCondition_IsEqualTo")]
    IsEqual,
    [OracleFilterConditionStringRepresentation("<>")]
    [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
    [OracleDisplayName("StrCollectionFilterCondition_IsNotEqualTo")]
    IsNotEqual,
    [OracleDisplayName("StrCollectionFilterCondition_IsLessThan")]
    [OracleFilterConditionStringRepresentation("<")]
    IsLessThan,
    [OracleFilterConditionStringRepresentation("<=")]
    [OracleDisplayName("StrCollectionFilterCondition_IsEqualOrLessThan")]
    IsEqualOrLessThan,
    [OracleFilterConditionStringRepresentation(">")]
    [OracleDisplayName("StrCollectionFilterCondition_IsGreaterThan")]
    IsGreaterThan,
    [OracleFilterConditionStringRepresentation(">=")]
    [OracleDisplayName("StrCollectionFilterCondition_IsEqualOrGreaterThan")]
    IsEqualOrGreaterThan
  }

  /// <summary>
  /// The declared default is StartsWith, but default(T) is Is (0), so a field left unset and the
  /// DefaultValue disagree.
  /// </summary>
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  [DefaultValue(OracleCategoryFilterConditionStringOperators.StartsWith)]
  internal enum OracleCategoryFilterConditionStringOperators
  {
    [OracleFilterConditionStringRepresentation("=")]
    [OracleDisplayName("StrCollectionFilterCondition_Is")]
    Is,
    [OracleDisplayName("StrCollectionFilterCondition_IsNot")]
    [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
    [OracleFilterConditionStringRepresentation("<>")]
    IsNot,
    /// <summary>
    /// Contains, StartsWith and EndsWith all carry "LIKE", so the token alone cannot tell them
    /// apart; the member itself must be kept to know where wildcards belong. DoesntContain carries
    /// "NOT LIKE" and is flagged Negative.
    /// </summary>
    [OracleDisplayName("StrCollectionFilterCondition_Contains")]
    [OracleFilterConditionStringRepresentation("LIKE")]
    Contains,
    [OracleFilterConditionStringRepresentation("NOT LIKE")]
    [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
    [OracleDisplayName("StrCollectionFilterCondition_DoesntContain")]
    DoesntContain,
    [OracleFilterConditionStringRepresentation("LIKE")]
    [OracleDisplayName("StrCollectionFilterCondition_StartsWith")]
    StartsWith,
    [OracleFilterConditionStringRepresentation("LIKE")]
    [OracleDisplayName("StrCollectionFilterCondition_EndsWith")]
    EndsWith
  }

  /// <summary>
  /// Marked Serializable. A serialized enum stores its numeric value, so swapping All (0) and Any
  /// (1) would change how stored data reads back.
  /// </summary>
  [Serializable]
  internal enum OracleCategoryFilterConditionsMatchMode
  {
    All,
    Any
  }

  /// <summary>
  /// Display and filter strings are identical for each status, and combined states spell out "
  /// &amp; " and parentheses, so matching needs the exact text including spaces.
  /// </summary>
  [DefaultValue(OracleConditionValueAccountStatus.Open)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueAccountStatus
  {
    [OracleDisplayName("OPEN")]
    [OracleFilterConditionStringRepresentation("OPEN")]
    Open,
    [OracleDisplayName("EXPIRED")]
    [OracleFilterConditionStringRepresentation("EXPIRED")]
    Expired,
    [OracleFilterConditionStringRepresentation("EXPIRED(GRACE)")]
    [OracleDisplayName("EXPIRED(GRACE)")]
    Expired_Grace,
    [OracleDisplayName("LOCKED(TIMED)")]
    [OracleFilterConditionStringRepresentation("LOCKED(TIMED)")]
    Locked_Timed,
    [OracleDisplayName("LOCKED")]
    [OracleFilterConditionStringRepresentation("LOCKED")]
    Locked,
    /// <summary>
    /// Combined statuses are separate members rather than flags, so a value cannot be built by
    /// OR-ing Expired and Locked_Timed.
    /// </summary>
    [OracleDisplayName("EXPIRED & LOCKED(TIMED)")]
    [OracleFilterConditionStringRepresentation("EXPIRED & LOCKED(TIMED)")]
    Expired_And_Locked_Timed,
    [OracleDisplayName("EXPIRED(GRACE) & LOCKED(TIMED)")]
    [OracleFilterConditionStringRepresentation("EXPIRED(GRACE) & LOCKED(TIMED)")]
    Expired_Grace_And_Locked_Timed,
    [OracleDisplayName("EXPIRED & LOCKED")]
    [OracleFilterConditionStringRepresentation("EXPIRED & LOCKED")]
    Expired_And_Locked,
    [OracleDisplayName("EXPIRED(GRACE) & LOCKED")]
    [OracleFilterConditionStringRepresentation("EXPIRED(GRACE) & LOCKED")]
    Expired_Grace_And_Locked
  }

  /// <summary>
  /// None is the zero value and the default. Each display name equals its filter string.
  /// </summary>
  [DefaultValue(OracleConditionValueAuthentication.None)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueAuthentication
  {
    [OracleDisplayName("None")]
    [OracleFilterConditionStringRepresentation("None")]
    None,
    [OracleDisplayName("Password")]
    [OracleFilterConditionStringRepresentation("Password")]
    Password,
    [OracleDisplayName("External")]
    [OracleFilterConditionStringRepresentation("External")]
    External,
    [OracleFilterConditionStringRepresentation("Global")]
    [OracleDisplayName("Global")]
    Global
  }

  /// <summary>
  /// Most filter strings are the upper-case member name, but JavaClass carries "JAVA CLASS" with a
  /// space and UDT carries "TYPE", so the attribute is the only reliable source.
  /// </summary>
  [DefaultValue(OracleConditionValueObjectType.Table)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueObjectType
  {
    [OracleFilterConditionStringRepresentation("TABLE")]
    [OracleDisplayName("Table")]
    Table,
    [OracleFilterConditionStringRepresentation("VIEW")]
    [OracleDisplayName("View")]
    View,
    [OracleFilterConditionStringRepresentation("PROCEDURE")]
    [OracleDisplayName("Procedure")]
    Procedure,
    [OracleFilterConditionStringRepresentation("FUNCTION")]
    [OracleDisplayName("Function")]
    Function,
    [OracleDisplayName("Package")]
    [OracleFilterConditionStringRepresentation("PACKAGE")]
    Package,
    [OracleFilterConditionStringRepresentation("SYNONYM")]
    [OracleDisplayName("Synonym")]
    Synonym,
    [OracleFilterConditionStringRepresentation("SEQUENCE")]
    [OracleDisplayName("Sequence")]
    Sequence,
    [OracleDisplayName("Java Class")]
    [OracleFilterConditionStringRepresentation("JAVA CLASS")]
    JavaClass,
    [OracleDisplayName("User Defined Type")]
    [OracleFilterConditionStringRepresentation("TYPE")]
    UDT,
    [OracleDisplayName("Queue")]
    [OracleFilterConditionStringRepresentation("QUEUE")]
    Queue
  }

  /// <summary>
  /// Internal copy of the public DDEX enum with the same members, strings and order, so numeric
  /// casts between the two preserve meaning as long as both stay aligned.
  /// </summary>
  [DefaultValue(OracleConditionValueQueueTablePayloadType.XML)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueQueueTablePayloadType
  {
    [OracleDisplayName("XML")]
    [OracleFilterConditionStringRepresentation("XML")]
    XML,
    [OracleDisplayName("RAW")]
    [OracleFilterConditionStringRepresentation("RAW")]
    RAW,
    [OracleDisplayName("VARIANT")]
    [OracleFilterConditionStringRepresentation("VARIANT")]
    VARIANT,
    [OracleFilterConditionStringRepresentation("UDT")]
    [OracleDisplayName("UDT")]
    UDT
  }

  [DefaultValue(OracleConditionValueQueueType.Normal)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueQueueType
  {
    [OracleDisplayName("Normal")]
    [OracleFilterConditionStringRepresentation("Normal")]
    Normal,
    [OracleFilterConditionStringRepresentation("Exception")]
    [OracleDisplayName("Exception")]
    Exception
  }

  [DefaultValue(OracleConditionValueStatus.Valid)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueStatus
  {
    [OracleDisplayName("Valid")]
    [OracleFilterConditionStringRepresentation("Valid")]
    Valid,
    [OracleFilterConditionStringRepresentation("Invalid")]
    [OracleDisplayName("Invalid")]
    Invalid
  }

  [DefaultValue(OracleConditionValueTableKind.Object)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueTableKind
  {
    [OracleDisplayName("Object")]
    [OracleFilterConditionStringRepresentation("OBJECT")]
    Object,
    [OracleFilterConditionStringRepresentation("RELATIONAL")]
    [OracleDisplayName("Relational")]
    Relational,
    [OracleFilterConditionStringRepresentation("XML")]
    [OracleDisplayName("XML")]
    XML
  }

  [DefaultValue(OracleConditionValueUDTType.Object)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueUDTType
  {
    [OracleDisplayName("Object")]
    [OracleFilterConditionStringRepresentation("OBJECT")]
    Object,
    [OracleDisplayName("Varying Array")]
    [OracleFilterConditionStringRepresentation("Varray")]
    Varray,
    [OracleDisplayName("Nested Table")]
    [OracleFilterConditionStringRepresentation("NestedTable")]
    NestedTable
  }

  [DefaultValue(OracleConditionValueViewKind.Typed)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueViewKind
  {
    [OracleDisplayName("Object")]
    [OracleFilterConditionStringRepresentation("OBJECT")]
    Typed,
    [OracleDisplayName("Relational")]
    [OracleFilterConditionStringRepresentation("RELATIONAL")]
    Relational,
    [OracleDisplayName("XML")]
    [OracleFilterConditionStringRepresentation("XML")]
    XML
  }

  [DefaultValue(OracleConditionValueXMLSchemaLocal.LOCAL)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueXMLSchemaLocal
  {
    [OracleDisplayName("LOCAL")]
    [OracleFilterConditionStringRepresentation("LOCAL")]
    LOCAL,
    [OracleFilterConditionStringRepresentation("GLOBAL")]
    [OracleDisplayName("GLOBAL")]
    GLOBAL
  }

  /// <summary>
  /// Mirrors the public OracleConditionValueYN: Y is 0 and the default, with filter strings "Y" and
  /// "N".
  /// </summary>
  [DefaultValue(OracleConditionValueYN.Y)]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  internal enum OracleConditionValueYN
  {
    [OracleDisplayName("Yes")]
    [OracleFilterConditionStringRepresentation("Y")]
    Y,
    [OracleFilterConditionStringRepresentation("N")]
    [OracleDisplayName("No")]
    N
  }
}
