/*
 * Defines the comparison operators offered for each type of filter value: boolean, date, enum,
 * numeric and string. Each member pairs a display key with the SQL comparison text it writes.
 * Members that negate a match also carry OracleFilterConditionOperatorTypeAttribute set to
 * Negative; members without that attribute carry no operator-type mark. Values are explicit,
 * starting at 0.
 */
using System;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
	{
    /// <summary>
    /// Is (0) writes = and IsNot (1) writes &lt;&gt;. The display keys
    /// StrCollectionFilterCondition_Is and StrCollectionFilterCondition_IsNot are reused by the
    /// enum and string operator sets.
    /// </summary>
    [DefaultValue(OracleCategoryFilterConditionBooleanOperators.Is)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleCategoryFilterConditionBooleanOperators
	{
		[OracleFilterConditionStringRepresentation("=")]
		[OracleDisplayName("StrCollectionFilterCondition_Is")]		
		Is = 0,
		[OracleFilterConditionStringRepresentation("<>")]
		[OracleDisplayName("StrCollectionFilterCondition_IsNot")]
		[OracleFilterConditionOperatorTypeAttribute(Type = OracleFilterConditionOperatorType.Negative)]
		IsNot = 1
	}
    
    /// <summary>
    /// Only NotOn is marked Negative. Before and After are plain comparisons: Before (2) writes
    /// &lt; while OnOrBefore (3) writes &lt;=.
    /// </summary>
    [DefaultValue(OracleCategoryFilterConditionDateOperators.On)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleCategoryFilterConditionDateOperators
	{
		[OracleFilterConditionStringRepresentation("=")]
		[OracleDisplayName("StrCollectionFilterCondition_On")]
		On = 0,
		[OracleFilterConditionStringRepresentation("<>")]
		[OracleDisplayName("StrCollectionFilterCondition_NotOn")]
		[OracleFilterConditionOperatorTypeAttribute(Type = OracleFilterConditionOperatorType.Negative)]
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

    /// <summary>
    /// Mirrors the boolean set member for member: Is (0) writes =, and IsNot (1) writes &lt;&gt;
    /// and is marked Negative.
    /// </summary>
    [DefaultValue(OracleCategoryFilterConditionEnumOperators.Is)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleCategoryFilterConditionEnumOperators
	{
		[OracleFilterConditionStringRepresentation("=")]
		[OracleDisplayName("StrCollectionFilterCondition_Is")]
		Is = 0,
		[OracleFilterConditionStringRepresentation("<>")]
		[OracleDisplayName("StrCollectionFilterCondition_IsNot")]
		[OracleFilterConditionOperatorTypeAttribute(Type = OracleFilterConditionOperatorType.Negative)]
		IsNot = 1
	}

    /// <summary>
    /// Six comparisons from IsEqual (0) to IsEqualOrGreaterThan (5). Only IsNotEqual is marked
    /// Negative, and IsEqualOrLessThan writes &lt;=.
    /// </summary>
    [DefaultValue(OracleCategoryFilterConditionNumeralOperators.IsEqual)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleCategoryFilterConditionNumeralOperators
	{
		[OracleFilterConditionStringRepresentation("=")]
		[OracleDisplayName("StrCollectionFilterCondition_IsEqualTo")]
		IsEqual = 0,
		[OracleFilterConditionStringRepresentation("<>")]
		[OracleDisplayName("StrCollectionFilterCondition_IsNotEqualTo")]
		[OracleFilterConditionOperatorTypeAttribute(Type = OracleFilterConditionOperatorType.Negative)]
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

    /// <summary>
    /// The default is StartsWith (4), not member 0 as in the other operator sets.
    /// </summary>
    [DefaultValue(OracleCategoryFilterConditionStringOperators.StartsWith)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleCategoryFilterConditionStringOperators
	{
		[OracleFilterConditionStringRepresentation("=")]
		[OracleDisplayName("StrCollectionFilterCondition_Is")]
		Is = 0,
		[OracleFilterConditionStringRepresentation("<>")]
		[OracleDisplayName("StrCollectionFilterCondition_IsNot")]
		[OracleFilterConditionOperatorTypeAttribute(Type = OracleFilterConditionOperatorType.Negative)]
		IsNot = 1,
		/// <summary>
		/// Contains, StartsWith and EndsWith all write LIKE, so the string alone cannot tell them
		/// apart; code building the pattern has to look at the member itself.
		/// </summary>
		[OracleFilterConditionStringRepresentation("LIKE")]
		[OracleDisplayName("StrCollectionFilterCondition_Contains")]
		Contains = 2,
		/// <summary>
		/// DoesntContain writes NOT LIKE and is the only LIKE form marked Negative.
		/// </summary>
		[OracleFilterConditionStringRepresentation("NOT LIKE")]
		[OracleFilterConditionOperatorTypeAttribute(Type = OracleFilterConditionOperatorType.Negative)]
		[OracleDisplayName("StrCollectionFilterCondition_DoesntContain")]
		DoesntContain = 3,
		[OracleFilterConditionStringRepresentation("LIKE")]
		[OracleDisplayName("StrCollectionFilterCondition_StartsWith")]
		StartsWith = 4,
		[OracleDisplayName("StrCollectionFilterCondition_EndsWith")]
		[OracleFilterConditionStringRepresentation("LIKE")]
		EndsWith = 5
	}
	}
