/*
 * Declares the operator sets and value lists that category filter conditions are built from, plus
 * the contracts for batch jobs. Each operator or value member carries a string representation such
 * as "=", "<>" or "LIKE" and a display-name key. Operators that invert a match also carry the
 * Negative operator type. Every enum here that carries this metadata names OracleEnumTypeConverter
 * as its component-model type converter and declares a DefaultValue, so designers that honour
 * those attributes show and parse the values through that converter. The batch side pairs a
 * bool-returning delegate with item and job interfaces that split work into setup, processing and
 * completion stages.
 */
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools.DDEX 
{
    /// <summary>
    /// No value is explicit, so All is 0 and Any is 1; an unset field therefore reads as All.
    /// Unlike the operator enums below, no converter or default attribute is attached.
    /// </summary>
    public enum OracleCategoryFilterConditionsMatchMode
    {
        All,
        Any,
    }

    /// <summary>
    /// Specifies the operators used for Boolean conditions.
    /// </summary>
    [System.ComponentModel.DefaultValue(OracleCategoryFilterConditionBooleanOperators.Is)]
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleCategoryFilterConditionBooleanOperators
    {
        /// <summary>
        /// Only IsNot is tagged Negative. Across the operator enums in this file, the Negative tag
        /// sits exactly on the members rendered as "&lt;&gt;" or "NOT LIKE".
        /// </summary>
        [OracleFilterConditionStringRepresentationAttribute("=")]
        [OracleDisplayName("StrCollectionFilterCondition_Is")]
        Is,
        [OracleFilterConditionStringRepresentationAttribute("<>")]
        [OracleDisplayName("StrCollectionFilterCondition_IsNot")]
        [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        IsNot,
    }

    /// <summary>
    /// The DefaultValue On is also member 0, so the declared default and an unset field agree. The
    /// members map one to one onto =, &lt;&gt;, &lt;, &lt;=, &gt; and &gt;=, so Before and After
    /// are strict while the OrBefore and OrAfter forms include the boundary.
    /// </summary>
    [System.ComponentModel.DefaultValue( OracleCategoryFilterConditionDateOperators.On )]
    [System.ComponentModel.TypeConverter( typeof( OracleEnumTypeConverter) )]
    public enum OracleCategoryFilterConditionDateOperators
    {
        [OracleFilterConditionStringRepresentationAttribute( "=" )]
        [OracleDisplayName( "StrCollectionFilterCondition_On" )]
        On,
        [OracleFilterConditionStringRepresentationAttribute( "<>" )]
        [OracleDisplayName( "StrCollectionFilterCondition_NotOn" )]
        [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        NotOn,
        [OracleFilterConditionStringRepresentationAttribute( "<" )]
        [OracleDisplayName( "StrCollectionFilterCondition_Before" )]
        Before,
        [OracleFilterConditionStringRepresentationAttribute( "<=" )]
        [OracleDisplayName( "StrCollectionFilterCondition_OnOrBefore" )]
        OnOrBefore,
        [OracleFilterConditionStringRepresentationAttribute( ">" )]
        [OracleDisplayName( "StrCollectionFilterCondition_After" )]
        After,
        [OracleFilterConditionStringRepresentationAttribute( ">=" )]
        [OracleDisplayName( "StrCollectionFilterCondition_OnOrAfter" )]
        OnOrAfter,
    }

    /// <summary>
    /// Specifies the operators used for Enum conditions.
    /// </summary>
    [System.ComponentModel.DefaultValue(OracleCategoryFilterConditionEnumOperators.Is)]
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleCategoryFilterConditionEnumOperators
    {
        /// <summary>
        /// Same members, symbols and display keys as the Boolean operators, with Is 0 and IsNot 1
        /// in both, but the types are distinct, so moving a value from one to the other needs a
        /// cast.
        /// </summary>
        [OracleFilterConditionStringRepresentationAttribute("=")]
        [OracleDisplayName("StrCollectionFilterCondition_Is")]
        Is,
        [OracleFilterConditionStringRepresentationAttribute("<>")]
        [OracleDisplayName("StrCollectionFilterCondition_IsNot")]
        [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        IsNot,
    }

    /// <summary>
    /// Specifies the operators used for numeral conditions.
    /// </summary>
    [System.ComponentModel.DefaultValue( OracleCategoryFilterConditionNumeralOperators.IsEqual )]
    [System.ComponentModel.TypeConverter( typeof( OracleEnumTypeConverter) )]
    public enum OracleCategoryFilterConditionNumeralOperators
    {
        /// <summary>
        /// IsEqual is both member 0 and the DefaultValue. The inclusive comparisons are named
        /// IsEqualOr...Than but carry the symbols "&lt;=" and "&gt;=", so matching a symbol back to
        /// a member has to go by the attribute, not the name.
        /// </summary>
        [OracleFilterConditionStringRepresentationAttribute( "=" )]
        [OracleDisplayName( "StrCollectionFilterCondition_IsEqualTo" )]
        IsEqual,
        [OracleFilterConditionStringRepresentationAttribute( "<>" )]
        [OracleDisplayName( "StrCollectionFilterCondition_IsNotEqualTo" )]
        [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        IsNotEqual,
        [OracleFilterConditionStringRepresentationAttribute( "<" )]
        [OracleDisplayName( "StrCollectionFilterCondition_IsLessThan" )]
        IsLessThan,
        [OracleFilterConditionStringRepresentationAttribute( "<=" )]
        [OracleDisplayName( "StrCollectionFilterCondition_IsEqualOrLessThan" )]
        IsEqualOrLessThan,
        [OracleFilterConditionStringRepresentationAttribute( ">" )]
        [OracleDisplayName( "StrCollectionFilterCondition_IsGreaterThan" )]
        IsGreaterThan,
        [OracleFilterConditionStringRepresentationAttribute( ">=" )]
        [OracleDisplayName( "StrCollectionFilterCondition_IsEqualOrGreaterThan" )]
        IsEqualOrGreaterThan,
    }

    /// <summary>
    /// Specifies the operators used for String conditions.
    /// </summary>
    [System.ComponentModel.DefaultValue( OracleCategoryFilterConditionStringOperators.StartsWith )]
    [System.ComponentModel.TypeConverter( typeof( OracleEnumTypeConverter) )]
    public enum OracleCategoryFilterConditionStringOperators
    {
        /// <summary>
        /// The DefaultValue names StartsWith, which is member 4, while an unset field holds the
        /// zero member Is, so the two defaults differ for this type.
        /// </summary>
        [OracleFilterConditionStringRepresentationAttribute( "=" )]
        [OracleDisplayName( "StrCollectionFilterCondition_Is" )]
        Is,
        [OracleFilterConditionStringRepresentationAttribute( "<>" )]
        [OracleDisplayName( "StrCollectionFilterCondition_IsNot" )]
        [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        IsNot,
        /// <summary>
        /// Contains, StartsWith and EndsWith all share the string "LIKE", so that string alone
        /// cannot be mapped back to one member; code that must tell them apart has to work from the
        /// enum member itself. DoesntContain is the only Negative member of the LIKE group.
        /// </summary>
        [OracleFilterConditionStringRepresentationAttribute( "LIKE" )]
        [OracleDisplayName( "StrCollectionFilterCondition_Contains" )]
        Contains,
        [OracleFilterConditionStringRepresentationAttribute( "NOT LIKE" )]
        [OracleDisplayName( "StrCollectionFilterCondition_DoesntContain" )]
        [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        DoesntContain,
        [OracleFilterConditionStringRepresentationAttribute( "LIKE" )]
        [OracleDisplayName( "StrCollectionFilterCondition_StartsWith" )]
        StartsWith,
        [OracleFilterConditionStringRepresentationAttribute( "LIKE" )]
        [OracleDisplayName( "StrCollectionFilterCondition_EndsWith" )]
        EndsWith,
    }

    /// <summary>
    /// enum AccountStatus
    /// </summary>
    [System.ComponentModel.DefaultValue( OracleConditionValueAccountStatus.Open )]
    [System.ComponentModel.TypeConverter( typeof( OracleEnumTypeConverter) )]
    public enum OracleConditionValueAccountStatus
    {
        /// <summary>
        /// Each member's string representation and display name are the same literal. Combined
        /// states such as EXPIRED &amp; LOCKED are separate members numbered 5 to 8 by declaration
        /// order, not OR-ed bits, because the type has no Flags attribute and its values run 0 to
        /// 8.
        /// </summary>
        [OracleFilterConditionStringRepresentationAttribute( "OPEN" )]
        [OracleDisplayName( "OPEN" )]
        Open,
        [OracleFilterConditionStringRepresentationAttribute( "EXPIRED" )]
        [OracleDisplayName( "EXPIRED" )]
        Expired,
        [OracleFilterConditionStringRepresentationAttribute( "EXPIRED(GRACE)" )]
        [OracleDisplayName( "EXPIRED(GRACE)" )]
        Expired_Grace,
        [OracleFilterConditionStringRepresentationAttribute( "LOCKED(TIMED)" )]
        [OracleDisplayName( "LOCKED(TIMED)" )]
        Locked_Timed,
        [OracleFilterConditionStringRepresentationAttribute( "LOCKED" )]
        [OracleDisplayName( "LOCKED" )]
        Locked,
        [OracleFilterConditionStringRepresentationAttribute( "EXPIRED & LOCKED(TIMED)" )]
        [OracleDisplayName( "EXPIRED & LOCKED(TIMED)" )]
        Expired_And_Locked_Timed,
        [OracleFilterConditionStringRepresentationAttribute( "EXPIRED(GRACE) & LOCKED(TIMED)" )]
        [OracleDisplayName( "EXPIRED(GRACE) & LOCKED(TIMED)" )]
        Expired_Grace_And_Locked_Timed,
        [OracleFilterConditionStringRepresentationAttribute( "EXPIRED & LOCKED" )]
        [OracleDisplayName( "EXPIRED & LOCKED" )]
        Expired_And_Locked,
        [OracleFilterConditionStringRepresentationAttribute( "EXPIRED(GRACE) & LOCKED" )]
        [OracleDisplayName( "EXPIRED(GRACE) & LOCKED" )]
        Expired_Grace_And_Locked,
    }
    
    /// <summary>
    /// enum Authentication
    /// </summary>
    [System.ComponentModel.DefaultValue( OracleConditionValueAuthentication.None )]
    [System.ComponentModel.TypeConverter( typeof( OracleEnumTypeConverter) )]
    public enum OracleConditionValueAuthentication
    {
        /// <summary>
        /// The display text and string representation match here as well, and None is both member 0
        /// and the DefaultValue.
        /// </summary>
        [OracleFilterConditionStringRepresentationAttribute( "None" )]
        [OracleDisplayName( "None" )]
        None,
        [OracleFilterConditionStringRepresentationAttribute( "Password" )]
        [OracleDisplayName( "Password" )]
        Password,
        [OracleFilterConditionStringRepresentationAttribute( "External" )]
        [OracleDisplayName( "External" )]
        External,
        [OracleFilterConditionStringRepresentationAttribute( "Global" )]
        [OracleDisplayName( "Global" )]
        Global,
    }
   
    /// <summary>
    /// enum Object Type
    /// </summary>
    [System.ComponentModel.DefaultValue(OracleConditionValueObjectType.Table)]
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter) )]
    public enum OracleConditionValueObjectType
    {
        /// <summary>
        /// The string representation is upper case while the display name is title case, so Table
        /// is shown as "Table" but represented as "TABLE". UDT is represented as "TYPE" and shown
        /// as "User Defined Type". JavaClass is the only representation that contains a space.
        /// </summary>
        [OracleFilterConditionStringRepresentationAttribute( "TABLE" )]
        [OracleDisplayName( "Table" )]
        Table,
        [OracleFilterConditionStringRepresentationAttribute( "VIEW" )]
        [OracleDisplayName( "View" )]
        View,
        [OracleFilterConditionStringRepresentationAttribute( "PROCEDURE" )]
        [OracleDisplayName( "Procedure" )]
        Procedure,
        [OracleFilterConditionStringRepresentationAttribute( "FUNCTION" )]
        [OracleDisplayName( "Function" )]
        Function,
        [OracleFilterConditionStringRepresentationAttribute( "PACKAGE" )]
        [OracleDisplayName( "Package" )]
        Package,
        [OracleFilterConditionStringRepresentationAttribute( "SYNONYM" )]
        [OracleDisplayName( "Synonym" )]
        Synonym, 
        [OracleFilterConditionStringRepresentationAttribute( "SEQUENCE" )]
        [OracleDisplayName( "Sequence" )]
        Sequence, 
        [OracleFilterConditionStringRepresentationAttribute( "JAVA CLASS" )]
        [OracleDisplayName( "Java Class" )]
        JavaClass,
        [OracleFilterConditionStringRepresentationAttribute( "TYPE" )]
        [OracleDisplayName( "User Defined Type" )]
        UDT,
        [OracleFilterConditionStringRepresentationAttribute( "QUEUE" )]
        [OracleDisplayName( "Queue" )]
        Queue
    }

    /// <summary>
    /// Handler shape shared by all three stage events of a batch item: it gets the acting object
    /// and an untyped argument array and returns a bool.
    /// </summary>
    public delegate bool BatchJobProcessingDelegate( object actor, object [] args );

    /// <summary>
    /// Each stage has both an event of the delegate type above and a matching Do method that takes
    /// the same argument array and returns bool. CancelRemainingProcessing, the operation and item
    /// names and the description strings are get-only, so callers can read them but cannot set them
    /// through this interface.
    /// </summary>
    public interface IOracleBatchJobItem
    {   
        event BatchJobProcessingDelegate ProcessJobItem;
        event BatchJobProcessingDelegate SetupJobItem;
        event BatchJobProcessingDelegate CompletionJobItem;

        bool CancelRemainingProcessing { get; }
        string Operation { get; }
     
        string ItemName { get; }

        string PreProcessingOperationDescription { get; }
        string PostProcessingOperationDescription { get; }

        bool DoProcessJobItem( object [] args );
        bool  DoSetupJobItem( object [] args );
        bool DoCompletionJobItem( object[] args );

    }   

    /// <summary>
    /// Holds items in three containers named for the setup, main and completion stages, which
    /// mirror the three stage methods of IOracleBatchJobItem. The properties are get-only, so
    /// callers work with the containers returned rather than replacing them.
    /// </summary>
    public interface IOracleBatchJob
    {
        string JobName { get; }
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems { get; }
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> CompletionJobItems { get; }
        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems{ get;}
    }

    }
