/*
 * Tests two filter conditions for sameness. They match only when they are the same object, or when
 * they share one descriptor instance, one condition code and an equal value.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleCategoryFilterConditionComparer : IComparer<OracleCategoryFilterCondition>
	{
		public static OracleCategoryFilterConditionComparer s_vCategoryFilterConditionComparer = 
			new OracleCategoryFilterConditionComparer();

		public OracleCategoryFilterConditionComparer()
		{
		}

		#region IComparer<OracleCategoryFilterCondition> Members

		/// <summary>
		/// Returns only 0 or 1, never a negative number, so it states equality rather than an
		/// order. A null against a non-null gives 1.
		/// </summary>
		public int Compare(OracleCategoryFilterCondition x, OracleCategoryFilterCondition y)
		{
			if(Object.ReferenceEquals(x, y))
				return 0;
			if((x == null) || (y == null))
				return 1;
			if(!Object.ReferenceEquals(x.Property, y.Property) || x.Condition != y.Condition)
				return 1;

			object vValue1 = x.Value;
			object vValue2 = y.Value;
			// Object.Equals compares arrays by reference, so two different string[] values with
			// equal contents still give 1.
			if(!Object.Equals(vValue1, vValue2)) return 1;
			
			return 0;
		}

		#endregion
	}
}
