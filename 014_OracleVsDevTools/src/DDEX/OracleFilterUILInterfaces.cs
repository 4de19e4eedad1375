/*
 * Describes, as attributed enums, the operators, value choices and object categories of filter
 * conditions, along with one delegate that takes an object enumerator, its info, restriction and
 * parameter arrays and a sort string, and returns a DbDataReader. Operator and value members carry
 * their condition text in OracleFilterConditionStringRepresentation and their label in
 * OracleDisplayName. Negating operators also carry an OracleFilterConditionOperatorType of
 * Negative. Every public enum here hands type conversion to OracleEnumTypeConverter and names a
 * default member through DefaultValue, except the match-mode enum, which has neither. Category
 * members also name a provider collection and an object type, so one enum value ties a filter
 * category to the strings that identify its objects.
 */
namespace Oracle.VsDevTools.DDEX
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;

    #region Delegates

    // OracleDataTypeDelegates
    /// <summary>   Delegate OracleDataTypeEnumerator. </summary>
    /// <param name="enumerator">     The enumerator. </param>
    /// <param name="enumeratorInfo"> Information describing the enumerator. </param>
    /// <param name="restrictions">   Options for controlling the restriction. </param>
    /// <param name="sort">           The sort. </param>
    /// <param name="parameters">     Options for controlling the operation. </param>
    /// <returns>   A DataReader. </returns>
    internal delegate System.Data.Common.DbDataReader OracleDataTypeEnumeratorDelegate(
        OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, 
        object[] restrictions, string sort, object[] parameters );
    // OracleDataTypeDelegates
    #endregion

    #region Enumeration: OracleCategoryFilterConditionsMatchMode
    /// <summary> Enumeration for the filter category types. </summary>
    public enum OracleCategoryFilterConditionsMatchMode
    {
        /// <summary>
        /// All is value 0, so an uninitialized field of this type holds All. Unlike the operator
        /// enums below, neither member carries a representation or display attribute.
        /// </summary>
        All,
        Any
    }
    #endregion

    #region Enumeration: OracleFilterConditionOperatorType
    /// <summary> Enumeration for the kind of a filter condition operator. </summary>
    internal enum OracleFilterConditionOperatorType
    {
        /// <summary>
        /// Positive is value 0 and is never set explicitly below. Operator members with no
        /// OracleFilterConditionOperatorType attribute, such as Is or Before, carry no marker at
        /// all.
        /// </summary>
        Positive,
        /// <summary>
        /// Negative is applied only to the negating members: IsNot in the boolean, enum and string
        /// sets, plus NotOn, IsNotEqual and DoesntContain. Their representations are &lt;&gt; or
        /// NOT LIKE.
        /// </summary>
        Negative
    }
    #endregion

    #region Enumeration: OracleCategoryFilterConditionBooleanOperators
    /// <summary> Enumeration for boolean operations. </summary>
    [DefaultValue ( OracleCategoryFilterConditionBooleanOperators.Is )]
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    public enum OracleCategoryFilterConditionBooleanOperators
    {
        /// <summary>
        /// Is maps to = and shares its display key with Is in the enum and string operator sets. It
        /// is both value 0 and the declared default.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "=" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_Is" )]
        Is,

        /// <summary>
        /// IsNot maps to &lt;&gt; and is the only member of this set marked Negative.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "<>" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_IsNot" )]
        [OracleFilterConditionOperatorType ( Type = OracleFilterConditionOperatorType.Negative )]
        IsNot
    }
    #endregion

    #region Enumeration: OracleCategoryFilterConditionDateOperators
    /// <summary> Enumeration for Date operations. </summary>
    [DefaultValue ( OracleCategoryFilterConditionDateOperators.On )]
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    public enum OracleCategoryFilterConditionDateOperators
    {
        /// <summary>
        /// On maps to = and is value 0, matching the declared default. The set runs from equality
        /// through the strict and inclusive bounds.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "=" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_On" )]
        On,

        /// <summary>
        /// NotOn maps to &lt;&gt; and is the only date operator marked Negative, even though Before
        /// and After also exclude the given date.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "<>" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_NotOn" )]
        [OracleFilterConditionOperatorType ( Type = OracleFilterConditionOperatorType.Negative )]
        NotOn,

        /// <summary>
        /// Before maps to the strict &lt;, so a date equal to the condition value does not satisfy
        /// it. OnOrBefore below adds equality with &lt;=.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "<" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_Before" )]
        Before,

        [OracleFilterConditionStringRepresentation ( "<=" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_OnOrBefore" )]
        OnOrBefore,

        /// <summary>
        /// After maps to the strict &gt;, while OnOrAfter below uses &gt;=.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( ">" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_After" )]
        After,

        [OracleFilterConditionStringRepresentation ( ">=" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_OnOrAfter" )]
        OnOrAfter
    }
    #endregion

    #region Enumeration: OracleCategoryFilterConditionEnumOperators
    /// <summary> Enumeration for Enum operations. </summary>
    [DefaultValue ( OracleCategoryFilterConditionEnumOperators.Is )]
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    public enum OracleCategoryFilterConditionEnumOperators
    {
        /// <summary>
        /// The enum operator set offers only the two equality tests, = and &lt;&gt;, with the same
        /// display keys as the boolean set.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "=" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_Is" )]
        Is,

        [OracleFilterConditionStringRepresentation ( "<>" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_IsNot" )]
        [OracleFilterConditionOperatorType ( Type = OracleFilterConditionOperatorType.Negative )]
        IsNot,
    }
    #endregion

    #region Enumeration: OracleCategoryFilterConditionNumeralOperators
    /// <summary> Enumeration for numeral operations. </summary>
    [DefaultValue ( OracleCategoryFilterConditionNumeralOperators.IsEqual )]
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    public enum OracleCategoryFilterConditionNumeralOperators
    {
        /// <summary>
        /// Numeral operators mirror the date set one for one: six members with the same six
        /// representations in the same order, differing only in names and display keys.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "=" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_IsEqualTo" )]
        IsEqual,

        /// <summary>
        /// IsNotEqual is value 1 and the only numeral member marked Negative.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "<>" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_IsNotEqualTo" )]
        [OracleFilterConditionOperatorType ( Type = OracleFilterConditionOperatorType.Negative )]
        IsNotEqual,

        [OracleFilterConditionStringRepresentation ( "<" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_IsLessThan" )]
        IsLessThan,

        [OracleFilterConditionStringRepresentation ( "<=" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_IsEqualOrLessThan" )]
        IsEqualOrLessThan,

        [OracleFilterConditionStringRepresentation ( ">" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_IsGreaterThan" )]
        IsGreaterThan,

        /// <summary>
        /// IsEqualOrGreaterThan maps to &gt;= and is value 5, the last member of the set.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( ">=" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_IsEqualOrGreaterThan" )]
        IsEqualOrGreaterThan,
    }
    #endregion

    #region Enumeration: OracleCategoryFilterConditionStringOperators
    /// <summary> Enumeration for strings operations. </summary>
    [DefaultValue ( OracleCategoryFilterConditionStringOperators.StartsWith )]
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    public enum OracleCategoryFilterConditionStringOperators
    {
        /// <summary>
        /// Is is value 0 here, but this set's declared default is StartsWith, value 4 (Is 0, IsNot
        /// 1, Contains 2, DoesntContain 3, StartsWith 4). So default(T) and the DefaultValue
        /// attribute name different members.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "=" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_Is" )]
        Is,

        [OracleFilterConditionStringRepresentation ( "<>" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_IsNot" )]
        [OracleFilterConditionOperatorType ( Type = OracleFilterConditionOperatorType.Negative )]
        IsNot,

        /// <summary>
        /// Contains, StartsWith and EndsWith all map to LIKE, so the representation text alone does
        /// not tell them apart; only the member itself does.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "LIKE" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_Contains" )]
        Contains,

        /// <summary>
        /// DoesntContain maps to NOT LIKE and is marked Negative, as the negated form of Contains.
        /// No negated forms exist for StartsWith or EndsWith.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "NOT LIKE" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_DoesntContain" )]
        [OracleFilterConditionOperatorType ( Type = OracleFilterConditionOperatorType.Negative )]
        DoesntContain,

        /// <summary>
        /// StartsWith is the declared default of this set, although it is not value 0.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "LIKE" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_StartsWith" )]
        StartsWith,

        [OracleFilterConditionStringRepresentation ( "LIKE" )]
        [OracleDisplayName ( "StrCollectionFilterCondition_EndsWith" )]
        EndsWith,

    }
    #endregion

    #region Enumeration: OracleCategoryFilterConditionYesNoOperators
    /// <summary> Enumeration for Yes/No operations. </summary>
    [DefaultValue ( OracleConditionValueYN.Y )]
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    public enum OracleConditionValueYN
    {
        /// <summary>
        /// Y is value 0 and the declared default. Its representation is the single letter Y,
        /// whereas OracleConditionValueYesNo below uses the full words YES and NO.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "Y" )]
        [OracleDisplayName ( "Yes" )]
        Y,

        [OracleFilterConditionStringRepresentation ( "N" )]
        [OracleDisplayName (  "No" )]
        N,
    }

    #endregion

    #region Enumerations: ConditionValue Options
    #region Enumeration: OracleConditionValueAccountStatus
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueAccountStatus.Open )]
    public enum OracleConditionValueAccountStatus
    {
        /// <summary>
        /// Account status representations equal their display names exactly, including spaces,
        /// parentheses and ampersands. Member names spell the same states with underscores and And,
        /// so EXPIRED(GRACE) becomes Expired_Grace.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "OPEN" )]
        [OracleDisplayName ( "OPEN" )]
        Open,

        [OracleFilterConditionStringRepresentation ( "EXPIRED" )]
        [OracleDisplayName ( "EXPIRED" )]
        Expired,

        [OracleFilterConditionStringRepresentation ( "EXPIRED(GRACE)" )]
        [OracleDisplayName ( "EXPIRED(GRACE)" )]
        Expired_Grace,

        [OracleFilterConditionStringRepresentation ( "LOCKED(TIMED)" )]
        [OracleDisplayName ( "LOCKED(TIMED)" )]
        Locked_Timed,

        [OracleFilterConditionStringRepresentation ( "LOCKED" )]
        [OracleDisplayName ( "LOCKED" )]
        Locked,

        /// <summary>
        /// Combined states join two single states with " &amp; ". For example, EXPIRED and
        /// LOCKED(TIMED) give EXPIRED &amp; LOCKED(TIMED). The four combinations pair EXPIRED or
        /// EXPIRED(GRACE) with LOCKED(TIMED) or LOCKED.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "EXPIRED & LOCKED(TIMED)" )]
        [OracleDisplayName ( "EXPIRED & LOCKED(TIMED)" )]
        Expired_And_Locked_Timed,

        [OracleFilterConditionStringRepresentation ( "EXPIRED(GRACE) & LOCKED(TIMED)" )]
        [OracleDisplayName ( "EXPIRED(GRACE) & LOCKED(TIMED)" )]
        Expired_Grace_And_Locked_Timed,

        [OracleFilterConditionStringRepresentation ( "EXPIRED & LOCKED" )]
        [OracleDisplayName ( "EXPIRED & LOCKED" )]
        Expired_And_Locked,

        [OracleFilterConditionStringRepresentation ( "EXPIRED(GRACE) & LOCKED" )]
        [OracleDisplayName ( "EXPIRED(GRACE) & LOCKED" )]
        Expired_Grace_And_Locked,
    }
    #endregion

    #region Enumeration: OracleConditionValueAuthentication
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueAuthentication.None )]
    public enum OracleConditionValueAuthentication
    {
        /// <summary>
        /// Authentication values keep mixed case in both representation and display text, unlike
        /// the upper-case object type strings below. None is value 0 and the default.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "None" )]
        [OracleDisplayName ( "None" )]
        None,

        [OracleFilterConditionStringRepresentation ( "Password" )]
        [OracleDisplayName ( "Password" )]
        Password,

        [OracleFilterConditionStringRepresentation ( "External" )]
        [OracleDisplayName ( "External" )]
        External,

        [OracleFilterConditionStringRepresentation ( "Global" )]
        [OracleDisplayName ( "Global" )]
        Global
    }
    #endregion

    #region Enumeration: OracleConditionValueObjectType
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueObjectType.Table )]
    public enum OracleConditionValueObjectType
    {
        /// <summary>
        /// Object type representations are upper case, while the display text is in title case.
        /// Table is value 0 and the default.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "TABLE" )]
        [OracleDisplayName ( "Table" )]
        Table,

        [OracleFilterConditionStringRepresentation ( "VIEW" )]
        [OracleDisplayName ( "View" )]
        View,

        [OracleFilterConditionStringRepresentation ( "PROCEDURE" )]
        [OracleDisplayName ( "Procedure" )]
        Procedure,

        [OracleFilterConditionStringRepresentation ( "FUNCTION" )]
        [OracleDisplayName ( "Function" )]
        Function,

        [OracleFilterConditionStringRepresentation ( "PACKAGE" )]
        [OracleDisplayName ( "Package" )]
        Package,

        [OracleFilterConditionStringRepresentation ( "SYNONYM" )]
        [OracleDisplayName ( "Synonym" )]
        Synonym,

        [OracleFilterConditionStringRepresentation ( "SEQUENCE" )]
        [OracleDisplayName ( "Sequence" )]
        Sequence,

        /// <summary>
        /// JavaClass maps to JAVA CLASS, with an embedded space that the member name lacks.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "JAVA CLASS" )]
        [OracleDisplayName ( "Java Class" )]
        JavaClass,

        /// <summary>
        /// UDT maps to TYPE and displays as User Defined Type, so its representation differs from
        /// both its member name and its display text.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "TYPE" )]
        [OracleDisplayName ( "User Defined Type" )]
        UDT,

        /// <summary>
        /// Queue is value 9, the last of ten object types.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "QUEUE" )]
        [OracleDisplayName ( "Queue" )]
        Queue,
    }
    #endregion

    #region Enumeration: OracleConditionValueQueueTablePayloadType
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueQueueTablePayloadType.XML )]
    public enum OracleConditionValueQueueTablePayloadType
    {
        /// <summary>
        /// Payload types use the same upper-case text for representation and display. XML is value
        /// 0 and the default.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "XML" )]
        [OracleDisplayName ( "XML" )]
        XML,

        [OracleFilterConditionStringRepresentation ( "RAW" )]
        [OracleDisplayName ( "RAW" )]
        RAW,

        [OracleFilterConditionStringRepresentation ( "VARIANT" )]
        [OracleDisplayName ( "VARIANT" )]
        VARIANT,

        /// <summary>
        /// This UDT belongs to the payload-type set and maps to UDT. It is distinct from
        /// OracleConditionValueObjectType.UDT, which maps to TYPE.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "UDT" )]
        [OracleDisplayName ( "UDT" )]
        UDT,
    }
    #endregion

    #region Enumeration: OracleConditionValueQueueType
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueQueueType.Normal )]
    public enum OracleConditionValueQueueType
    {
        /// <summary>
        /// Queue types keep mixed case. Normal is value 0 and the default. Inside this enum,
        /// Exception names the member, not System.Exception.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "Normal" )]
        [OracleDisplayName ( "Normal" )]
        Normal,

        [OracleFilterConditionStringRepresentation ( "Exception" )]
        [OracleDisplayName ( "Exception" )]
        Exception,
    }
    #endregion

    #region Enumeration: OracleConditionValueStatus
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueStatus.Valid )]
    public enum OracleConditionValueStatus
    {
        /// <summary>
        /// Status text Valid and Invalid keeps mixed case. Valid is value 0 and the default.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "Valid" )]
        [OracleDisplayName ( "Valid" )]
        Valid,

        [OracleFilterConditionStringRepresentation ( "Invalid" )]
        [OracleDisplayName ( "Invalid" )]
        Invalid
    }
    #endregion

    #region Enumeration: OracleConditionValueTableKind
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueTableKind.Object )]
    public enum OracleConditionValueTableKind
    {
        /// <summary>
        /// Table kind uses the same three representations as view kind below (OBJECT, RELATIONAL
        /// and XML), with title-case display text for the first two.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "OBJECT" )]
        [OracleDisplayName ( "Object" )]
        Object,

        [OracleFilterConditionStringRepresentation ( "RELATIONAL" )]
        [OracleDisplayName ( "Relational" )]
        Relational,
        
        [OracleFilterConditionStringRepresentation ( "XML" )]
        [OracleDisplayName ( "XML" )]
        XML,
    }
    #endregion
    #region Enumeration: OracleConditionValueUDTType
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueUDTType.Object )]
    public enum OracleConditionValueUDTType
    {
        [OracleFilterConditionStringRepresentation ( "OBJECT" )]
        [OracleDisplayName ( "Object" )]
        Object,

        /// <summary>
        /// Varray and NestedTable keep mixed case in their representations while Object uses
        /// OBJECT, so the three values of this set do not share one casing.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "Varray" )]
        [OracleDisplayName ( "Varying Array" )]
        Varray,
        
        /// <summary>
        /// NestedTable displays as Nested Table, with a space that its representation lacks.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "NestedTable" )]
        [OracleDisplayName ( "Nested Table" )]
        NestedTable,
    }
    #endregion
    #region Enumeration: OracleConditionValueViewKind
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueViewKind.Typed )]
    public enum OracleConditionValueViewKind
    {
        /// <summary>
        /// Typed maps to OBJECT with display text Object, so its name differs from its text. It is
        /// value 0 and the declared default.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "OBJECT" )]
        [OracleDisplayName ( "Object" )]
        Typed,

        [OracleFilterConditionStringRepresentation ( "RELATIONAL" )]
        [OracleDisplayName ( "Relational" )]
        Relational,

        [OracleFilterConditionStringRepresentation ( "XML" )]
        [OracleDisplayName ( "XML" )]
        XML,
    }
    #endregion
    #region Enumeration: OracleConditionValueXMLSchemaLocal
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueXMLSchemaLocal.LOCAL )]
    public enum OracleConditionValueXMLSchemaLocal
    {
        /// <summary>
        /// LOCAL is value 0 and the default. Member names, representations and display texts are
        /// identical throughout this set.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "LOCAL" )]
        [OracleDisplayName (  "LOCAL" )]
        LOCAL,

        [OracleFilterConditionStringRepresentation ( "GLOBAL" )]
        [OracleDisplayName ( "GLOBAL" )]
        GLOBAL,
    }
    #endregion
    #region Enumeration: OracleConditionValueYesNo
    /// <summary> Enumeration for the ConditionValue Options. </summary>
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    [DefaultValue ( OracleConditionValueYesNo.Yes )]
    public enum OracleConditionValueYesNo
    {
        /// <summary>
        /// Yes maps to YES and is value 0 and the default. It parallels the single-letter
        /// OracleConditionValueYN set above.
        /// </summary>
        [OracleFilterConditionStringRepresentation ( "YES" )]
        [OracleDisplayName ( "Yes" )]
        Yes,
        
        [OracleFilterConditionStringRepresentation ( "NO" )]
        [OracleDisplayName ( "No" )]
        No,
    }
    #endregion
    #endregion

    #region Enumeration: OracleFilterCategoryType
    /// <summary> Enumeration for the filter category types. </summary>
    [DefaultValue (  OracleFilterCategoryType.Connection )]
    [TypeConverter ( typeof(OracleEnumTypeConverter) )]
    public enum OracleFilterCategoryType
    {
        /// <summary>
        /// Undefined is -1, below every real category, and is marked Browsable(false). Connection
        /// then takes 0, so default(OracleFilterCategoryType) equals the declared default,
        /// Connection.
        /// </summary>
        [OracleDisplayName ( "Undefined" )]
        [Browsable ( false )]
        Undefined = -1,

        /// <summary>
        /// Connection has a display name but, unlike every later member, no provider collection or
        /// object type.
        /// </summary>
        [OracleDisplayName ( "Connection" )]
        Connection,

        /// <summary>
        /// Each category from Tables onward names a provider collection, usually a plural, and an
        /// object type, usually a singular. Tables is 1, and the values count up to AWRSnapshots at
        /// 17.
        /// </summary>
        [OracleDisplayName ( "Tables" )]
        [OracleProviderCollectionType ( "Tables" )]
        [OracleProviderObjectType ( "Table" )]
        Tables,

        [OracleDisplayName ( "Views" )]
        [OracleProviderCollectionType ( "Views" )]
        [OracleProviderObjectType ( "View" )]
        Views,

        [OracleDisplayName ( "Procedures" )]
        [OracleProviderCollectionType ( "Procedures" )]
        [OracleProviderObjectType ( "Procedure" )]
        Procedures,

        [OracleDisplayName ( "Functions" )]
        [OracleProviderCollectionType ( "Functions" )]
        [OracleProviderObjectType ( "Function" )]
        Functions,

        [OracleDisplayName ( "Packages" )]
        [OracleProviderCollectionType ( "Packages" )]
        [OracleProviderObjectType ( "Package" )]
        Packages,

        [OracleDisplayName ( "Synonyms" )]
        [OracleProviderCollectionType ( "Synonyms" )]
        [OracleProviderObjectType ( "Synonym" )]
        Synonyms,

        [OracleDisplayName ( "Sequences" )]
        [OracleProviderCollectionType ( "Sequences" )]
        [OracleProviderObjectType ( "Sequence" )]
        Sequences,

        /// <summary>
        /// UDTs uses the collection UserDataTypes and the object type UserDataType. Neither matches
        /// the member name or the display text, User Defined Types.
        /// </summary>
        [OracleDisplayName ( "User Defined Types" )]
        [OracleProviderCollectionType ( "UserDataTypes" )]
        [OracleProviderObjectType ( "UserDataType" )]
        UDTs,

        /// <summary>
        /// JavaClasses uses Java_Classes, with an underscore, as its collection but JavaClass,
        /// without one, as its object type. XMLSchemas below does the same with XML_Schemas and
        /// XMLSchema.
        /// </summary>
        [OracleDisplayName ( "Java Classes" )]
        [OracleProviderCollectionType ( "Java_Classes" )]
        [OracleProviderObjectType ( "JavaClass" )]
        JavaClasses,

        /// <summary>
        /// Assemblies displays as .NET Assemblies, while its collection and object type are
        /// Assemblies and Assembly.
        /// </summary>
        [OracleDisplayName ( ".NET Assemblies" )]
        [OracleProviderCollectionType ( "Assemblies" )]
        [OracleProviderObjectType ( "Assembly" )]
        Assemblies,

        [OracleDisplayName ( "XML Schemas" )]
        [OracleProviderCollectionType ( "XML_Schemas" )]
        [OracleProviderObjectType ( "XMLSchema" )]
        XMLSchemas,

        [OracleDisplayName ( "Roles" )]
        [OracleProviderCollectionType ( "Roles" )]
        [OracleProviderObjectType ( "Role" )]
        Roles,

        [OracleDisplayName ( "Users" )]
        [OracleProviderCollectionType ( "Users" )]
        [OracleProviderObjectType ( "User" )]
        Users,

        [OracleDisplayName ( "Queues" )]
        [OracleProviderCollectionType ( "Queues" )]
        [OracleProviderObjectType ( "Queue" )]
        Queues,

        /// <summary>
        /// QueueTables displays without a space, matching its collection name, unlike the spaced
        /// display names of ADDM Tasks and AWR Snapshots.
        /// </summary>
        [OracleDisplayName ( "QueueTables" )]
        [OracleProviderCollectionType ( "QueueTables" )]
        [OracleProviderObjectType ( "QueueTable" )]
        QueueTables,

        [OracleDisplayName ( "ADDM Tasks" )]
        [OracleProviderCollectionType ( "ADDMTasks" )]
        [OracleProviderObjectType ( "ADDMTask" )]
        ADDMTasks,

        /// <summary>
        /// AWRSnapshots is value 17, the last category.
        /// </summary>
        [OracleDisplayName ( "AWR Snapshots" )]
        [OracleProviderCollectionType ( "AWRSnapshots" )]
        [OracleProviderObjectType ( "AWRSnapshot" )]
        AWRSnapshots,
    }
    #endregion
}
