/*
 * Tells whether two filter conditions match. Compare gives 0 for one object, or for the same
 * descriptor instance, condition code and equal value. It gives 1 in every other case, including
 * when only one argument is null.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Oracle.VsDevTools.DDEX2
{
    //Class: OracleCategoryFilterConditionComparer
    //Description: OracleCategoryFilterConditionComparer
    internal class OracleCategoryFilterConditionComparer: IComparer<OracleCategoryFilterCondition>
    {
        public static OracleCategoryFilterConditionComparer s_vCategoryFilterConditionComparer = new OracleCategoryFilterConditionComparer();

        public int Compare(OracleCategoryFilterCondition x, OracleCategoryFilterCondition y)
        {
            if (object.ReferenceEquals(x, y))
                return 0;
            if ((x == null) || (y == null))
                return 1;

            // Descriptors are compared by reference, so two distinct descriptor objects for the
            // same property count as different.
            if ((!object.ReferenceEquals(x.Property, y.Property)) || (x.Condition != y.Condition))
                return 1;
            else
            {
                if (!x.Value.Equals(y.Value))
                    return 1;
                else
                    return 0;
            }
        }
        
    }
}
