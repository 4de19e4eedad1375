using System;
using System.Collections.Generic;
using System.Linq;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Equality-only comparer: it gives no ordering, so it suits lookups, not sorting.
    /// </summary>
    internal class OracleCategoryFilterConditionComparer : IComparer<OracleCategoryFilterCondition>
    {
        public OracleCategoryFilterConditionComparer()
        {
        }

        // Returns 0 when both conditions refer to the same property, condition and value, 1 otherwise
        public int Compare(OracleCategoryFilterCondition x, OracleCategoryFilterCondition y)
        {
            if (Object.ReferenceEquals(x, y))
                return 0;

            // Non-short-circuit OR; both sides are cheap null checks, so the result is the same.
            if (x == null | y == null)
                return 1;

            // Properties must be the same descriptor instance, not merely equal names.
            if (!Object.ReferenceEquals(x.Property, y.Property) || x.Condition != y.Condition)
                return 1;

            // Values are compared null-safely; string arrays are compared element by element.
            string[] xa = x.Value as string[], ya = y.Value as string[];
            if (xa != null && ya != null ? !xa.SequenceEqual(ya) : !Object.Equals(x.Value, y.Value))
                return 1;

            return 0;
        }

        public static OracleCategoryFilterConditionComparer s_vCategoryFilterConditionComparer = new OracleCategoryFilterConditionComparer();
    }
}
