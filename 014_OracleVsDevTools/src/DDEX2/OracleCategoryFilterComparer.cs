/*
 * Tests two category filters for equality to serve as an IComparer: Compare returns 0 only when
 * both are the same reference or match on category type, disabled state, combine mode and every
 * condition in order, and 1 otherwise.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleCategoryFilterComparer : IComparer<OracleCategoryFilter>
  {
    public static OracleCategoryFilterComparer s_vCategoryFilterComparer
      = new OracleCategoryFilterComparer();

    private OracleCategoryFilterComparer()
    {
    }

    public int Compare(OracleCategoryFilter x, OracleCategoryFilter y)
    {
      if (Object.ReferenceEquals(x, y))
        return 0;
      if ((x == null) || (y == null))
        return 1;

      if ((x.CategoryType != y.CategoryType) ||
          (x.Disabled != y.Disabled) ||
          (x.CombineConditionsMode != y.CombineConditionsMode))
        return 1;

      List<OracleCategoryFilterCondition> xConditions = x.FilterConditionsCollection;
      List<OracleCategoryFilterCondition> yConditions = y.FilterConditionsCollection;
      if (xConditions.Count != yConditions.Count)
        return 1;
      for (int i = 0; i < xConditions.Count; i++)
      {
        // Conditions are matched by position, so the same conditions in a different order count as
        // different.
        if (OracleCategoryFilterConditionComparer.s_vCategoryFilterConditionComparer.Compare(xConditions[i], yConditions[i]) != 0)
          return 1;
      }

      return 0;
    }
  }
}
