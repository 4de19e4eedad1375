/*
 * Tests two filter conditions for sameness through IComparer. It returns 0 when they are one
 * object, or share the same property descriptor reference, condition code and an equal value, and
 * 1 otherwise, never a negative number.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleCategoryFilterConditionComparer : IComparer<OracleCategoryFilterCondition>
	{
		public OracleCategoryFilterConditionComparer()
		{
		}

		public int Compare(OracleCategoryFilterCondition x, OracleCategoryFilterCondition y)
		{
			if (Object.ReferenceEquals(x, y))
			{
				return 0;
			}
			if (x == null | y == null)
			{
				return 1;
			}
			if (!Object.ReferenceEquals(x.Property, y.Property) || x.Condition != y.Condition)
			{
				return 1;
			}
			if (!x.Value.Equals(y.Value))
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// One shared instance, so callers need not build their own comparer.
		/// </summary>
		public static OracleCategoryFilterConditionComparer s_vCategoryFilterConditionComparer = new OracleCategoryFilterConditionComparer();
	}
}
