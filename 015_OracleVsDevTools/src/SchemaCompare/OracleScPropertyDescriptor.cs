using System;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
namespace Oracle.VsDevTools.SchemaCompare
{
    // Comparers for different values for our properties
    internal static class OracleScPropertyDescriptorComparers
    {
        // default string comparer is the case sensitive comparer
        internal static StringComparer s_vDefaultStringComparer = StringComparer.Create(CultureInfo.CurrentCulture, false);

        // default value for integers
        internal static IComparer<int> s_vDefaultIntegerComparer = new OracleScIntegerComparer();

        // default value for nullable integers
        internal static IComparer<Nullable<int>> s_vDefaultIntegerNullComparer = new OracleScIntegerNullComparer();

        // default value for decimals
        internal static IComparer<decimal> s_vDefaultDecimalComparer = new OracleScDecimalComparer();

        // default value for nullable decimals
        internal static IComparer<Nullable<decimal>> s_vDefaultDecimalNullComparer = new OracleScDecimalNullComparer();

        // default value for text such as SQL
        internal static IComparer<string> s_vDefaultTextComparer = new OracleScTextComparer();
    }

    /// <summary>
    /// Orders two ints the same way as the built-in comparison, giving exactly -1, 0 or 1 rather
    /// than any sign-carrying value.
    /// </summary>
    internal class OracleScIntegerComparer : IComparer<int>
    {
        #region IComparer<int> Members

        // compares two integers and returns where they are in relation to each other
        public int Compare(int x, int y)
        {
            if (x < y)
                return -1;
            if (x > y)
                return 1;
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Orders two decimals, giving exactly -1, 0 or 1.
    /// </summary>
    internal class OracleScDecimalComparer : IComparer<decimal>
    {
        #region IComparer<decimal> Members

        // compares two decimals and returns where they are in relation to each other
        public int Compare(decimal x, decimal y)
        {
            if (x < y)
                return -1;
            if (x > y)
                return 1;
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Orders nullable ints so that null sorts before any value and two nulls are equal. For
    /// example, Compare(null, 5) is -1 and Compare(5, null) is 1.
    /// </summary>
    internal class OracleScIntegerNullComparer : IComparer<Nullable<int>>
    {
        #region IComparer<Nullable<int>> Members

        // compares two Nullable<int>s as the nullable value is equal to the regular value
        public int Compare(Nullable<int> x, Nullable<int> y)
        {
            // The lifted comparison operators are false whenever either side is null, so both
            // sides are checked for null before comparing.
            if (x != null)
            {
                if (y != null)
                {
                    if (x < y)
                        return -1;
                    if (x > y)
                        return 1;
                    return 0;
                }
                else
                    return 1;
            }

            // x is null
            if (y != null)
                return -1;
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Orders nullable decimals with the same rule as the nullable int comparer: null sorts before
    /// any value and two nulls are equal.
    /// </summary>
    internal class OracleScDecimalNullComparer : IComparer<Nullable<decimal>>
    {
        #region IComparer<Nullable<decimal>> Members

        // compares two nullable decimals and returns where they are in relation to each other
        public int Compare(Nullable<decimal> x, Nullable<decimal> y)
        {
            if (x != null)
            {
                if (y != null)
                {
                    if (x < y)
                        return -1;
                    if (x > y)
                        return 1;
                    return 0;
                }
                else
                    return 1;
            }

            // x is null
            if (y != null)
                return -1;
            return 0;
        }

        #endregion
    }

    // compares the text
    internal class OracleScTextComparer : IComparer<string>
    {
        #region IComparer<string> Members

        /// <summary>
        /// Configured once in the constructor and reused for every comparison made by this comparer
        /// instance.
        /// </summary>
        private OracleScTextDifference m_vTextDiff;

        // Returns true if both strings are empty, or if both are non-empty and the text difference finds no differing lines.
        private bool IsIdentical(string x, string y)
        {
            // Two empty strings count as identical without running the text difference. A string
            // of spaces is not empty here, so it never equals an empty string.
            bool retStatus = true;
            int xLen = x.Length;
            int yLen = y.Length;

            // check whether we deal with empty strings
            if ((xLen == 0 && yLen != 0) || (xLen != 0 && yLen == 0))
                retStatus = false;

            // prerform text-difference on the strings only in case they are not empty
            // it is a bottleneck in the comparison process so only identical strings are expected to hit this point
            if ((retStatus == true) && (xLen > 0 && yLen > 0) && (m_vTextDiff != null))
            {
                // Only a differing line clears the result. A null or empty difference list leaves
                // the strings counted as identical.
                List<OracleScTextDifference.LineDifference> vDiffList = m_vTextDiff.DiffCompareText(x, y);
                if (vDiffList != null && vDiffList.Count > 0)
                {
                    foreach (OracleScTextDifference.LineDifference vDiffLine in vDiffList)
                    {
                        if (vDiffLine.m_vDiffType != OracleScTextDifference.LineDifferenceType.Identical)
                        {
                            retStatus = false;
                            break;
                        }
                    }
                }
            }

            return retStatus;
        }

        /// <summary>
        /// Text is compared case-insensitively and with spaces ignored, so "select  A" and "SELECT
        /// a" count as identical.
        /// </summary>
        public OracleScTextComparer()
        {
            m_vTextDiff = new OracleScTextDifference();

            if (m_vTextDiff != null)
            {
                m_vTextDiff.m_vCaseSensitive = false;
                m_vTextDiff.m_vIgnoreSpaces = true;
            }
        }


        /// <summary>
        /// Works as an equality test rather than an ordering: it returns 0 when the texts match and
        /// 1 for any difference, including null against non-null in either order. It is not
        /// suitable for sorting.
        /// </summary>
        public int Compare(string x, string y)
        {
            if (x != null)
            {
                if (y != null)
                {
                    if (!IsIdentical(x, y))
                        return 1;
                    return 0;
                }
                else
                    return 1;
            }
            else
            {
                if (y != null)
                    return 1;
            }

            return 0;
        }

        #endregion
    }
}
