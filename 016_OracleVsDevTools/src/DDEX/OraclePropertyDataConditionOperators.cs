/*
 * Holds a single condition operator, Is at 0, which is also the default; its display name is an
 * identifier string.
 */
namespace Oracle.VsDevTools.DDEX
{
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OraclePropertyDataConditionOperators.Is)]
    public enum OraclePropertyDataConditionOperators
    {
        [OracleDisplayNameAttribute(@"StrCollectionFilterCondition_Is")]
        Is = 0,
    }
}
