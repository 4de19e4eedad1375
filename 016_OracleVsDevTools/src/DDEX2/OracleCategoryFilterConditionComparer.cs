/*
 * Tests two filter conditions for equality rather than order: Compare returns 0 when they match
 * and 1 otherwise, never a negative number.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Summary description for OracleCategoryFilterConditionComparer.
	/// </summary>
	internal class OracleCategoryFilterConditionComparer :
        IComparer<OracleCategoryFilterCondition>
	{
		public OracleCategoryFilterConditionComparer()
		{
		}

        public static OracleCategoryFilterConditionComparer s_vCategoryFilterConditionComparer = new OracleCategoryFilterConditionComparer();

        #region IComparer Members

        public int Compare(OracleCategoryFilterCondition x, OracleCategoryFilterCondition y)
        {
            if (Object.ReferenceEquals(x, y))
                return 0;
            if (x == null || y == null)
                return 1; // not equal
            // The descriptor must be the very same instance, not merely one with the same name.
            // Values then go through Object.Equals, so two separate string[] arrays holding the
            // same names still compare as different and give 1.
            if (!Object.ReferenceEquals(x.Property, y.Property) || x.Condition != y.Condition)
                return 1; // not equal
            // A null value is equal only to another null value.
            if (!Object.Equals(x.Value, y.Value))
                return 1;
            return 0;
        }
        #endregion
    }

}
