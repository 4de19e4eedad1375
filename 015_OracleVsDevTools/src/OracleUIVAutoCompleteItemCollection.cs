/*
 * Keeps completion items sorted by trimmed text ignoring case, so Add places each item at its
 * binary-search position and FindMatch can jump straight to the first candidate for a prefix.
 */
using System;
using System.Collections;

namespace Oracle.VsDevTools
{
  internal sealed class OracleUIVAutoCompleteItemCollection : ICollection
  {
    internal OracleUIVAutoCompleteItemCollection()
    {
      m_items = new ArrayList();
    }

    public OracleUIVAutoCompleteItem this[int idx]
    {
      get
      {
        OracleSVCDbg.Assert(idx >= 0 && idx < m_items.Count, "idx is out of range");
        return (OracleUIVAutoCompleteItem)m_items[idx];
      }
    }

    public int IndexOf(OracleUIVAutoCompleteItem item)
    {
      // Returns the index when found, otherwise the bitwise complement of where the item would go.
      int idx = m_items.BinarySearch(item, AutoCompleteItemComparer.Singleton);
      return idx;
    }

    public void Clear()
    {
      m_items.Clear();
    }

    public bool IsSynchronized
    {
      get { return m_items.IsSynchronized; }
    }

    public int Count
    {
      get { return m_items.Count; }
    }

    public void CopyTo(Array array, int index)
    {
      m_items.CopyTo(array, index);
    }

    public object SyncRoot
    {
      get { return m_items.SyncRoot; }
    }

    public int Add(OracleUIVAutoCompleteItem item)
    {
      int idx = m_items.BinarySearch(item, AutoCompleteItemComparer.Singleton);
      // A negative result is the complement of the insertion point; a found index, as when the
      // same item is added again, inserts at that spot.
      if (idx < 0)
        idx = ~idx;

      m_items.Insert(idx, item);
      return idx;
    }

    public void RemoveAt(int idx)
    {
      OracleSVCDbg.Assert(idx >= 0 && idx < m_items.Count, "idx is out of range");
      m_items.RemoveAt(idx);
    }

    public IEnumerator GetEnumerator()
    {
      return m_items.GetEnumerator();
    }

    public int FindMatch(string start)
    {
      OracleSVCDbg.Assert(start != null, "start cannot be null");

      if (start == string.Empty)
        return -1;
      string startUpper = start.ToUpper().Trim();

      // The comparer never reports a string equal to an item, so the search always misses and its
      // complement is the first item whose trimmed text is not below the prefix.
      int idx = ~m_items.BinarySearch(start, AutoCompleteItemComparer.Singleton);
      // Items sharing the prefix sit together from here, so the scan stops at the first that does
      // not, and each still must pass its own Matches; e.g. items DEPT, EMP, EMPLOYEES with prefix
      // em start at index 1.
      for (int i = idx, ii = m_items.Count; i < ii; i++)
      {
        OracleUIVAutoCompleteItem item = (OracleUIVAutoCompleteItem)m_items[i];
        if (!item.Text.Trim().ToUpper().StartsWith(startUpper))
          break;
        if (item.Matches(start))
          return i;
      }
      return -1;
    }

    private class AutoCompleteItemComparer : IComparer
    {
      internal static readonly AutoCompleteItemComparer Singleton =
        new AutoCompleteItemComparer();

      protected AutoCompleteItemComparer(){}

      public int Compare(object x, object y)
      {
        OracleSVCDbg.Assert(x != null, "x cannot be null.");
        OracleSVCDbg.Assert(y != null, "y cannot be null.");

        if (x is OracleUIVAutoCompleteItem && y is OracleUIVAutoCompleteItem)
        {
          OracleUIVAutoCompleteItem xItem = (OracleUIVAutoCompleteItem)x;
          OracleUIVAutoCompleteItem yItem = (OracleUIVAutoCompleteItem)y;
          int rel = string.Compare(xItem.Text.Trim(), yItem.Text.Trim(), true);
          if (rel != 0)
            return rel;
          // Items with equal trimmed text fall back to hash-code order.
          return ((int)xItem.GetHashCode()).CompareTo((int)yItem.GetHashCode());
        }

        if (x is OracleUIVAutoCompleteItem && y is String ||
          x is String && y is OracleUIVAutoCompleteItem)
        {
          string xS, yS;
          int sgn;
          if (x is String)
          {
            xS = (string)x;
            yS = ((OracleUIVAutoCompleteItem)y).Text;
            sgn = -1;
          }
          else
          {
            xS = ((OracleUIVAutoCompleteItem)x).Text;
            yS = (string)y;
            sgn = 1;
          }
          // On equal trimmed text the string sorts before the item on either side, keeping the
          // order consistent for BinarySearch.
          int rel = string.Compare(xS.Trim(), yS.Trim(), true);
          if (rel != 0)
            return rel;
          return sgn;
        }

        // Any other pair of operand types is rejected.
        throw new ArgumentException();
      }
    }

    private ArrayList m_items;
  }

}
