using System;
using System.Collections;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// This class represents the comparer used for two OracleCategoryFilter objects.
  /// </summary>
  public class OracleCategoryFilterComparer : IComparer<OracleCategoryFilter>
  {

    /// <summary>
    /// The static instance of this class.
    /// </summary>
    public static OracleCategoryFilterComparer s_vCategoryFilterComparer = new OracleCategoryFilterComparer();

    /// <summary>
    /// Privte constructor.
    /// </summary>
    private OracleCategoryFilterComparer() { }

    /// <summary>
    /// Compares two OracleCategoryFilters.
    /// </summary>
    /// <param name="x">Data1 to compare.</param>
    /// <param name="y">Data2 to compare.</param>
    /// <returns>1 if not equal, 0 if equal.</returns>
    public int Compare(OracleCategoryFilter x, OracleCategoryFilter y)
    {
      // The same object, or two nulls, count as equal.
      if (Object.ReferenceEquals(x, y))
      {
        return 0;
      }
      if (x == null || y == null)
      {
        return 1;
      } // if()

      // First simple tests.
      if ((x.CategoryType != y.CategoryType) ||
         (x.Disabled != y.Disabled) ||
         (x.CombineConditionsMode != y.CombineConditionsMode))
      {
        return 1;
      } // if ()

      ArrayList xCondition = x.FilterConditionsCollection;
      ArrayList yCondition = y.FilterConditionsCollection;

      if (xCondition.Count != yCondition.Count)
      {
        return 1;
      } // if ()

      // Conditions are compared by position, so the same conditions in a different order count as
      // different.
      for (int i = 0; i < xCondition.Count; i++)
      {
        if (OracleCategoryFilterConditionComparer.s_vCategoryFilterConditionComparer.Compare((OracleCategoryFilterCondition)xCondition[i],
          (OracleCategoryFilterCondition)yCondition[i]) != 0)
        {
          return 1;
        } // if ()
      } // for

      return 0;
    } // Compare

  } // class OracleCategoryFilterComparer
} // namespace Oracle.VsDevTools.DDEX
