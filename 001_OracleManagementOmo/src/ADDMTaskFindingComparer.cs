/*
 * Orders ADDMTaskFinding objects by Impact, highest first, by comparing y against x rather than x
 * against y.
 */
using System.Collections;
using Oracle.Management.Omo;

namespace Oracle.Management.Omo
{
    public class ADDMTaskFindingComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            ADDMTaskFinding findingX = x as ADDMTaskFinding;
            ADDMTaskFinding findingY = y as ADDMTaskFinding;

            // In descending order
            return findingY.Impact.CompareTo(findingX.Impact);
        }
    }
}
