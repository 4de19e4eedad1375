/*
 * Maps object keys to values by sorting keys into buckets by hash code, with the class itself
 * serving as the SortedList comparer. Each bucket holds two parallel lists, keys and values, and
 * IndexOf picks the exact key within its bucket.
 */
using System;

namespace Oracle.VsDevTools
{
	internal class OracleUILObjectMap : System.Collections.IComparer
	{
		private System.Collections.SortedList m_list;

		internal OracleUILObjectMap()
		{
			m_list = new System.Collections.SortedList(this);
		}

		internal object this[object key]
		{
			get
			{
				System.Collections.ArrayList[] lists = (System.Collections.ArrayList[])m_list[key];
				if (lists == null) return null;
				int i = lists[0].IndexOf(key);
				if (i < 0) return null;
				// Null is returned both for an absent key and for a key that was stored with a
				// null value.
				return lists[1][i];
			}
			set
			{
				System.Collections.ArrayList[] lists = (System.Collections.ArrayList[])m_list[key];

				if (lists == null) {
					lists = new System.Collections.ArrayList[2];
					lists[0] = new System.Collections.ArrayList();
					lists[1] = new System.Collections.ArrayList();
					m_list[key] = lists;
				}

				int i = lists[0].IndexOf(key);
				if (i < 0) {
					lists[0].Add(key);
					lists[1].Add(value);
				} else {
					lists[1].RemoveAt(i);
					lists[1].Insert(i, value);
				}
			}
		}

		public int Compare(object x, object y)
		{
			// Keys are ordered by hash code alone, so distinct keys with equal hash codes share
			// one bucket.
			return x.GetHashCode().CompareTo(y.GetHashCode());
		}
	}
}
