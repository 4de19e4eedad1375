/*
 * Defines the comparison operators offered for each kind of filter value: string, boolean, enum,
 * number and date. Each member maps through its string representation to operator text such as =
 * or LIKE, and to a display-name identifier. Only members whose text is <> or NOT LIKE carry an
 * OracleFilterConditionOperatorType attribute, always set to Negative, and that type is taken from
 * Oracle.VsDevTools.DDEX through the using directive.
 */
using System;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// StartsWith, value 4, is the declared default here, yet
    /// default(OracleCategoryFilterConditionStringOperators) is Is at 0, so a zeroed value and the
    /// DefaultValue attribute name different operators.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleCategoryFilterConditionStringOperators.StartsWith)]
    internal enum OracleCategoryFilterConditionStringOperators
    {
        [OracleFilterConditionStringRepresentation(@"=")]
        [OracleDisplayName(@"StrCollectionFilterCondition_Is")]
        Is = 0,
        [OracleFilterConditionStringRepresentation(@"<>")]
        [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
        [OracleDisplayName(@"StrCollectionFilterCondition_IsNot")]
        IsNot = 1,
        /// <summary>
        /// Contains, StartsWith and EndsWith all map to LIKE, so the representation alone cannot
        /// tell them apart, and turning the text back into a member cannot recover which one was
        /// meant; the member itself has to be kept.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"LIKE")]
        [OracleDisplayName(@"StrCollectionFilterCondition_Contains")]
        Contains = 2,
        /// <summary>
        /// DoesntContain pairs NOT LIKE with the Negative marker and is the only negative operator
        /// among the LIKE forms.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"NOT LIKE")]
        [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
        [OracleDisplayName(@"StrCollectionFilterCondition_DoesntContain")]
        DoesntContain = 3,
        [OracleFilterConditionStringRepresentation(@"LIKE")]
        [OracleDisplayName(@"StrCollectionFilterCondition_StartsWith")]
        StartsWith = 4,
        [OracleFilterConditionStringRepresentation(@"LIKE")]
        [OracleDisplayName(@"StrCollectionFilterCondition_EndsWith")]
        EndsWith = 5
    }

    /// <summary>
    /// Boolean and enum operators are the same pair, Is as = and IsNot as &lt;&gt; marked Negative,
    /// kept as separate types with the same values 0 and 1.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleCategoryFilterConditionBooleanOperators.Is)]
    internal enum OracleCategoryFilterConditionBooleanOperators
    {
        [OracleFilterConditionStringRepresentation(@"=")]
        [OracleDisplayName(@"StrCollectionFilterCondition_Is")]
        Is = 0,
        [OracleFilterConditionStringRepresentation(@"<>")]
        [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
        [OracleDisplayName(@"StrCollectionFilterCondition_IsNot")]
        IsNot = 1
    }

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleCategoryFilterConditionEnumOperators.Is)]
    internal enum OracleCategoryFilterConditionEnumOperators
    {
        [OracleFilterConditionStringRepresentation(@"=")]
        [OracleDisplayName(@"StrCollectionFilterCondition_Is")]
        Is = 0,
        [OracleFilterConditionStringRepresentation(@"<>")]
        [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
        [OracleDisplayName(@"StrCollectionFilterCondition_IsNot")]
        IsNot = 1
    }

    /// <summary>
    /// Numeric operators run from 0 to 5 in the order =, &lt;&gt;, &lt;, &lt;=, &gt;, &gt;=, and
    /// IsEqual at 0 is the default.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleCategoryFilterConditionNumeralOperators.IsEqual)]
    internal enum OracleCategoryFilterConditionNumeralOperators
    {
        [OracleFilterConditionStringRepresentation(@"=")]
        [OracleDisplayName(@"StrCollectionFilterCondition_IsEqualTo")]
        IsEqual = 0,
        [OracleFilterConditionStringRepresentation(@"<>")]
        [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
        [OracleDisplayName(@"StrCollectionFilterCondition_IsNotEqualTo")]
        IsNotEqual = 1,
        [OracleFilterConditionStringRepresentation(@"<")]
        [OracleDisplayName(@"StrCollectionFilterCondition_IsLessThan")]
        IsLessThan = 2,
        [OracleFilterConditionStringRepresentation(@"<=")]
        [OracleDisplayName(@"StrCollectionFilterCondition_IsEqualOrLessThan")]
        IsEqualOrLessThan = 3,
        [OracleFilterConditionStringRepresentation(@">")]
        [OracleDisplayName(@"StrCollectionFilterCondition_IsGreaterThan")]
        IsGreaterThan = 4,
        [OracleFilterConditionStringRepresentation(@">=")]
        [OracleDisplayName(@"StrCollectionFilterCondition_IsEqualOrGreaterThan")]
        IsEqualOrGreaterThan = 5
    }

    /// <summary>
    /// Date operators use the same six texts in the same order as the numeric ones, with date
    /// wording in their display names, e.g. Before is &lt; and OnOrAfter is &gt;=.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleCategoryFilterConditionDateOperators.On)]
    internal enum OracleCategoryFilterConditionDateOperators
    {
        [OracleFilterConditionStringRepresentation(@"=")]
        [OracleDisplayName(@"StrCollectionFilterCondition_On")]
        On = 0,
        [OracleFilterConditionStringRepresentation(@"<>")]
        [OracleFilterConditionOperatorType(Type = OracleFilterConditionOperatorType.Negative)]
        [OracleDisplayName(@"StrCollectionFilterCondition_NotOn")]
        NotOn = 1,
        [OracleFilterConditionStringRepresentation(@"<")]
        [OracleDisplayName(@"StrCollectionFilterCondition_Before")]
        Before = 2,
        [OracleFilterConditionStringRepresentation(@"<=")]
        [OracleDisplayName(@"StrCollectionFilterCondition_OnOrBefore")]
        OnOrBefore = 3,
        [OracleFilterConditionStringRepresentation(@">")]
        [OracleDisplayName(@"StrCollectionFilterCondition_After")]
        After = 4,
        [OracleFilterConditionStringRepresentation(@">=")]
        [OracleDisplayName(@"StrCollectionFilterCondition_OnOrAfter")]
        OnOrAfter = 5
    }

}
