/*
 * Declares the enums behind connection filter conditions. The value enums list database object
 * types, authentication kinds and account statuses. The operator enums list comparisons for
 * string, date, number, boolean and enum properties. Each member is tagged with two attributes, a
 * display name and the string used in a filter condition. The enum-level TypeConverter and
 * DefaultValue attributes attach OracleEnumTypeConverter and a default member to each enum that
 * has them. Negative operators carry an extra attribute so they can be told apart from positive
 * ones without looking at the operator text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX {
    /// <summary>
    /// The filter strings are the uppercase object-type keywords, while the display names are mixed
    /// case.
    /// </summary>
    [DefaultValue(OracleConditionValueObjectType.Table)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueObjectType {
        [OracleDisplayName("Table")]
        [OracleFilterConditionStringRepresentation("TABLE")]
        Table = 0,

        [OracleDisplayName("View")]
        [OracleFilterConditionStringRepresentation("VIEW")]
        View = 1,

        [OracleDisplayName("Procedure")]
        [OracleFilterConditionStringRepresentation("PROCEDURE")]
        Procedure = 2,

        [OracleDisplayName("Function")]
        [OracleFilterConditionStringRepresentation("FUNCTION")]
        Function = 3,

        [OracleDisplayName("Package")]
        [OracleFilterConditionStringRepresentation("PACKAGE")]
        Package = 4,

        [OracleDisplayName("Synonym")]
        [OracleFilterConditionStringRepresentation("SYNONYM")]
        Synonym = 5,

        [OracleDisplayName("Sequence")]
        [OracleFilterConditionStringRepresentation("SEQUENCE")]
        Sequence = 6,

        /// <summary>
        /// The filter string contains a space, so anything that splits or quotes these strings must
        /// treat "JAVA CLASS" as a single token.
        /// </summary>
        [OracleDisplayName("Java Class")]
        [OracleFilterConditionStringRepresentation("JAVA CLASS")]
        JavaClass = 7,

        /// <summary>
        /// The display name and the filter string differ here: the member shows as "User Defined
        /// Type" but filters on "TYPE".
        /// </summary>
        [OracleDisplayName("User Defined Type")]
        [OracleFilterConditionStringRepresentation("TYPE")]
        UDT = 8,

        [OracleDisplayName("Queue")]
        [OracleFilterConditionStringRepresentation("QUEUE")]
        Queue = 9
    }

    //------------------------------------------------------------------------

    [DefaultValue(OracleConditionValueAuthentication.None)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum
    OracleConditionValueAuthentication {
        /// <summary>
        /// Unlike the object types, these filter strings are mixed case and identical to their
        /// display names.
        /// </summary>
        [OracleDisplayName("None")]
        [OracleFilterConditionStringRepresentation("None")]
        None = 0,

        [OracleDisplayName("Password")]
        [OracleFilterConditionStringRepresentation("Password")]
        Password = 1,

        [OracleDisplayName("External")]
        [OracleFilterConditionStringRepresentation("External")]
        External = 2,

        [OracleDisplayName("Global")]
        [OracleFilterConditionStringRepresentation("Global")]
        Global = 3
    }

    //------------------------------------------------------------------------

    [DefaultValue(OracleConditionValueAccountStatus.Open)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleConditionValueAccountStatus {
        /// <summary>
        /// Values run 0 to 8 in order and are not bit flags. Each combined status is its own
        /// member. ORing single statuses gives the wrong member: Expired (1) | Locked (4) = 5,
        /// which is Expired_And_Locked_Timed, not Expired_And_Locked (7).
        /// </summary>
        [OracleDisplayName("OPEN")]
        [OracleFilterConditionStringRepresentation("OPEN")]
        Open = 0,

        [OracleDisplayName("EXPIRED")]
        [OracleFilterConditionStringRepresentation("EXPIRED")]
        Expired = 1,

        [OracleDisplayName("EXPIRED(GRACE)")]
        [OracleFilterConditionStringRepresentation("EXPIRED(GRACE)")]
        Expired_Grace = 2,

        [OracleDisplayName("LOCKED(TIMED)")]
        [OracleFilterConditionStringRepresentation("LOCKED(TIMED)")]
        Locked_Timed = 3,

        [OracleDisplayName("LOCKED")]
        [OracleFilterConditionStringRepresentation("LOCKED")]
        Locked = 4,

        /// <summary>
        /// Display and filter strings keep the literal " &amp; " and the parenthesized qualifiers,
        /// so they must be matched exactly as written.
        /// </summary>
        [OracleDisplayName("EXPIRED & LOCKED(TIMED)")]
        [OracleFilterConditionStringRepresentation("EXPIRED & LOCKED(TIMED)")]
        Expired_And_Locked_Timed = 5,

        [OracleDisplayName("EXPIRED(GRACE) & LOCKED(TIMED)")]
        [OracleFilterConditionStringRepresentation("EXPIRED(GRACE) & LOCKED(TIMED)")]
        Expired_Grace_And_Locked_Timed = 6,

        /// <summary>
        /// A combined status is chosen by its own member, never derived from the single statuses
        /// above it.
        /// </summary>
        [OracleDisplayName("EXPIRED & LOCKED")]
        [OracleFilterConditionStringRepresentation("EXPIRED & LOCKED")]
        Expired_And_Locked = 7,

        [OracleDisplayName("EXPIRED(GRACE) & LOCKED")]
        [OracleFilterConditionStringRepresentation("EXPIRED(GRACE) & LOCKED")]
        Expired_Grace_And_Locked = 8
    }

    //------------------------------------------------------------------------

    public enum OracleCategoryFilterConditionsMatchMode {
        /// <summary>
        /// This enum has no attributes, no converter and no explicit numbers, so All is 0 and is
        /// also default(OracleCategoryFilterConditionsMatchMode).
        /// </summary>
        All,
        Any
    }

    //------------------------------------------------------------------------

    [DefaultValue(OracleCategoryFilterConditionStringOperators.StartsWith)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleCategoryFilterConditionStringOperators {
        /// <summary>
        /// The enum-level default is StartsWith (4), not the zero member Is. The display names here
        /// are identifier-style strings rather than the plain words used in the value enums.
        /// </summary>
        [OracleFilterConditionStringRepresentation("=")]
        [OracleDisplayName("StrCollectionFilterCondition_Is")]
        Is = 0,

        /// <summary>
        /// The Negative operator-type attribute appears only on IsNot and DoesntContain among the
        /// string operators. It lets negative operators be told apart by attribute rather than by
        /// parsing "&lt;&gt;" or "NOT LIKE".
        /// </summary>
        [OracleFilterConditionStringRepresentation("<>")]
         [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        [OracleDisplayName("StrCollectionFilterCondition_IsNot")]
        IsNot = 1,

        [OracleFilterConditionStringRepresentation("LIKE")]
        [OracleDisplayName("StrCollectionFilterCondition_Contains")]
        Contains = 2,

        [OracleFilterConditionStringRepresentation("NOT LIKE")]
         [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        [OracleDisplayName("StrCollectionFilterCondition_DoesntContain")]
        DoesntContain = 3,

        // Use LIKE for the rest ( CONTAINS, STARTS WITH and ENDS WITH )

        [OracleFilterConditionStringRepresentation("LIKE")]
        [OracleDisplayName("StrCollectionFilterCondition_StartsWith")]
        StartsWith = 4,

        /// <summary>
        /// Contains, StartsWith and EndsWith all share the filter string "LIKE". The string
        /// representation alone cannot say which of the three was chosen; only the enum value keeps
        /// that distinction.
        /// </summary>
        [OracleFilterConditionStringRepresentation("LIKE")]
        [OracleDisplayName("StrCollectionFilterCondition_EndsWith")]
        EndsWith = 5
    }

    //------------------------------------------------------------------------

    [DefaultValue(OracleCategoryFilterConditionDateOperators.On)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleCategoryFilterConditionDateOperators {
        /// <summary>
        /// Date operators default to On (0). NotOn is the only one tagged Negative, and the four
        /// range operators map to the plain SQL comparison symbols.
        /// </summary>
        [OracleFilterConditionStringRepresentation("=")]
        [OracleDisplayName("StrCollectionFilterCondition_On")]
        On = 0,

        [OracleFilterConditionStringRepresentation("<>")]
         [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        [OracleDisplayName("StrCollectionFilterCondition_NotOn")]
        NotOn = 1,

        [OracleFilterConditionStringRepresentation("<")]
        [OracleDisplayName("StrCollectionFilterCondition_Before")]
        Before = 2,

        [OracleFilterConditionStringRepresentation("<=")]
        [OracleDisplayName("StrCollectionFilterCondition_OnOrBefore")]
        OnOrBefore = 3,

        [OracleFilterConditionStringRepresentation(">")]
        [OracleDisplayName("StrCollectionFilterCondition_After")]
        After = 4,

        [OracleFilterConditionStringRepresentation(">=")]
        [OracleDisplayName("StrCollectionFilterCondition_OnOrAfter")]
        OnOrAfter = 5
    }

    //------------------------------------------------------------------------

    [DefaultValue(OracleCategoryFilterConditionNumeralOperators.IsEqual)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleCategoryFilterConditionNumeralOperators {
        /// <summary>
        /// Same layout as the date operators: one equality, one Negative inequality, then four
        /// ordered comparisons. The default is IsEqual (0).
        /// </summary>
        [OracleFilterConditionStringRepresentation("=")]
        [OracleDisplayName("StrCollectionFilterCondition_IsEqualTo")]
        IsEqual = 0,

        [OracleFilterConditionStringRepresentation("<>")]
         [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        [OracleDisplayName("StrCollectionFilterCondition_IsNotEqualTo")]
        IsNotEqual = 1,

        [OracleFilterConditionStringRepresentation("<")]
        [OracleDisplayName("StrCollectionFilterCondition_IsLessThan")]
        IsLessThan = 2,

        [OracleFilterConditionStringRepresentation("<=")]
        [OracleDisplayName("StrCollectionFilterCondition_IsEqualOrLessThan")]
        IsEqualOrLessThan = 3,

        [OracleFilterConditionStringRepresentation(">")]
        [OracleDisplayName("StrCollectionFilterCondition_IsGreaterThan")]
        IsGreaterThan = 4,

        [OracleFilterConditionStringRepresentation(">=")]
        [OracleDisplayName("StrCollectionFilterCondition_IsEqualOrGreaterThan")]
        IsEqualOrGreaterThan = 5
    }

    //------------------------------------------------------------------------

    [DefaultValue(OracleCategoryFilterConditionBooleanOperators.Is)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleCategoryFilterConditionBooleanOperators {
        /// <summary>
        /// Only equality and inequality are offered for booleans. The display-name keys are the
        /// same ones the string operators use for Is and IsNot.
        /// </summary>
        [OracleFilterConditionStringRepresentation("=")]
        [OracleDisplayName("StrCollectionFilterCondition_Is")]
        Is = 0,

        [OracleFilterConditionStringRepresentation("<>")]
         [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        [OracleDisplayName("StrCollectionFilterCondition_IsNot")]
        IsNot = 1
    }

    //------------------------------------------------------------------------

    [DefaultValue(OracleCategoryFilterConditionEnumOperators.Is)]
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleCategoryFilterConditionEnumOperators {
        /// <summary>
        /// Same two members, strings and default as the boolean operators, so the numeric values 0
        /// and 1 mean the same thing in both enums.
        /// </summary>
        [OracleFilterConditionStringRepresentation("=")]
        [OracleDisplayName("StrCollectionFilterCondition_Is")]
        Is = 0,

        [OracleFilterConditionStringRepresentation("<>")]
         [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
        [OracleDisplayName("StrCollectionFilterCondition_IsNot")]
        IsNot = 1
    }
}
