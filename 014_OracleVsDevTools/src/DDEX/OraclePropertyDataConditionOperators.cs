/*
 * Single-member operator enum: Is (0) is both its only value and its declared default.
 */
using System.ComponentModel;


namespace Oracle.VsDevTools.DDEX
	{
    [DefaultValue(OraclePropertyDataConditionOperators.Is)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    public enum OraclePropertyDataConditionOperators
	{
		[OracleDisplayName("StrCollectionFilterCondition_Is")]
		Is = 0
	}
	}
