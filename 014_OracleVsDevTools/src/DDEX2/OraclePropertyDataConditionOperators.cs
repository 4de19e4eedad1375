/*
 * Internal counterpart of the DDEX operator set: it holds only Is (0), which is also its declared
 * default.
 */
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
	{   
    [DefaultValue(OraclePropertyDataConditionOperators.Is)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OraclePropertyDataConditionOperators
		{
		[OracleDisplayName("StrCollectionFilterCondition_Is")]		
		Is = 0
		}
	}
