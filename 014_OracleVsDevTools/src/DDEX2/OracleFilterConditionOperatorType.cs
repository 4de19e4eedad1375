/*
 * Marks a filter operator as Positive (0) or Negative (1).
 */
namespace Oracle.VsDevTools.DDEX2
	{
    internal enum OracleFilterConditionOperatorType
	{
		Positive = 0,
		Negative = 1
	}
	}
