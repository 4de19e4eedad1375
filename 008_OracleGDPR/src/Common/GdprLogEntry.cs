/*
 * Carries one GDPR audit record (function, employee and an optional period) that is serialized to
 * JSON for network transfer and formatted as a single line by ToString.
 */
using System;

namespace Oracle.GDPR.Common
{
    public class GdprLogEntry
    {
        public GdprFunction Function { get; set; }
        public Int64 EmployeeID { get; set; }
        public DateTime PeriodFrom { get; set; }
        public DateTime PeriodTo { get; set; }
        public override string ToString()
        {
            return string.Format("Func: {0}; EmpId: {1}; PeriodFrom: {2}; PeriodTo: {3}", Function.ToString(),
                EmployeeID, PeriodFrom, PeriodTo);
        }
    }
}
