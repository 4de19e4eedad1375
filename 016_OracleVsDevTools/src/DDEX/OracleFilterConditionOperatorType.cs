/*
 * Positive or negative operator kind; DDEX2 operator attributes set Negative.
 */
namespace Oracle.VsDevTools.DDEX
{
    internal enum OracleFilterConditionOperatorType
    {
        Positive = 0, Negative = 1
    }
}
