using System;
using System.Collections.Generic;
using System.Collections;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Represents a comparer which compares two OracleCategoryFilterCondition objects
    /// </summary>
    internal class OracleCategoryFilterConditionComparer : IComparer<OracleCategoryFilterCondition>
    {
        #region Static Variables

        /// <summary>
        /// Singleton instance of OracleCategoryFilterConditionComparer.
        /// </summary>
        public static OracleCategoryFilterConditionComparer s_vCategoryFilterConditionComparer = new OracleCategoryFilterConditionComparer();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a filter condition comparer
        /// </summary>
        public OracleCategoryFilterConditionComparer()
        {
        }

        #endregion // Constructors


        #region Methods

        /// <summary>
        /// Compare two OracleCategoryFilterCondition objects and return 0 indicating they are the same or 1 indicating otherwise
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Int32 Compare(OracleCategoryFilterCondition x, OracleCategoryFilterCondition y)
        {
            // Covers the case where both are null, which returns 0.
            if (Object.ReferenceEquals(x, y))
            {
                return 0;
            }
            // Non-short-circuit OR; both sides are cheap null checks, so the result is the same as
            // with ||.
            if (x == null | y == null)
            {
                return (1);
            }
            // Properties must be the same descriptor instance; two equal descriptors from
            // different lookups count as different.
            if (!Object.ReferenceEquals(x.Property, y.Property) || x.Condition != y.Condition)
            {
                // Only 0 versus non-zero matters; this is unsuitable for sorting because
                // Compare(x, y) and Compare(y, x) both return 1.
                return 1;       // In here we don't care about the result being greater or smaller
            }
            // Object.Equals compares values by their own Equals; arrays therefore match only when
            // they are the same instance.
            if (!Object.Equals(x.Value, y.Value))
            {
                return 1;       // In here we don't care about the result being greater or smaller
            }
            return 0;
        }
        #endregion // Methods

    }
}
