/*
 * Keeps a command's OracleParameter objects in one list whose order is the bind order. The typed
 * Add overloads build a parameter and pass it to Add(OracleParameter), which appends it. Every
 * lookup by name goes through IndexOf(string), which drops leading ':' characters and ignores
 * case. The protected GetParameter and SetParameter overrides used by DbParameterCollection read
 * and write the same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>The parameters of an OracleCommand, in bind order.</summary>
  public sealed class OracleParameterCollection : DbParameterCollection
  {
    /// <summary>
    /// The only store: every member reads or writes this list directly, and the position of a
    /// parameter here is its index in the collection.
    /// </summary>
    readonly List<OracleParameter> m_list = new List<OracleParameter>();

    internal OracleParameterCollection() { }

    public new OracleParameter this[int index]
    {
      get { return m_list[index]; }
      set { m_list[index] = value; }
    }

    public new OracleParameter this[string parameterName]
    {
      get
      {
        int i = IndexOf(parameterName);
        // A missing name throws here rather than returning null. Because IndexOf strips ':' and
        // ignores case, ":EmpNo" finds a parameter named "empno".
        if (i < 0) throw new IndexOutOfRangeException(parameterName);
        return m_list[i];
      }
      set { SetParameter(parameterName, value); }
    }

    /// <summary>
    /// Nothing checks for a duplicate name, so with two parameters named "id", name lookups only
    /// ever reach the first.
    /// </summary>
    public OracleParameter Add(OracleParameter param) { m_list.Add(param); return param; }

    public OracleParameter Add(string name, object val) { return Add(new OracleParameter(name, val)); }

    public OracleParameter Add(string name, OracleDbType dbType) { return Add(new OracleParameter(name, dbType)); }

    public OracleParameter Add(string name, OracleDbType dbType, object val, ParameterDirection dir)
    {
      return Add(new OracleParameter(name, dbType, val, dir));
    }

    public OracleParameter Add(string name, OracleDbType dbType, int size)
    {
      return Add(new OracleParameter(name, dbType, size));
    }

    public OracleParameter Add(string name, OracleDbType dbType, ParameterDirection direction)
    {
      return Add(new OracleParameter(name, dbType, direction));
    }

    public OracleParameter Add(string name, OracleDbType dbType, int size, object val, ParameterDirection dir)
    {
      return Add(new OracleParameter(name, dbType, size, val, dir));
    }

    /// <summary>
    /// The cast throws InvalidCastException for anything but an OracleParameter. The returned index
    /// is the new last position, e.g. 2 when two parameters were already present.
    /// </summary>
    public override int Add(object value) { m_list.Add((OracleParameter)value); return m_list.Count - 1; }

    /// <summary>
    /// Each element goes through Add(object), so a bad element throws after the earlier ones have
    /// already been added.
    /// </summary>
    public override void AddRange(Array values) { foreach (object v in values) Add(v); }

    public override void Clear() { m_list.Clear(); }

    /// <summary>
    /// A value of another type becomes null through "as" before the search.
    /// </summary>
    public override bool Contains(object value) { return m_list.Contains(value as OracleParameter); }

    public override bool Contains(string value) { return IndexOf(value) >= 0; }

    public override void CopyTo(Array array, int index) { ((ICollection)m_list).CopyTo(array, index); }

    public override int Count { get { return m_list.Count; } }

    public override IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }

    public override int IndexOf(object value) { return m_list.IndexOf(value as OracleParameter); }

    // a leading ':' is not part of the name
    public override int IndexOf(string parameterName)
    {
      // A null name stays null and matches nothing, so the result is -1. TrimStart removes every
      // leading colon, so "::a" matches "a". The scan is linear and the first match wins.
      string name = parameterName == null ? null : parameterName.TrimStart(':');
      for (int i = 0; i < m_list.Count; i++)
        if (string.Equals(m_list[i].ParameterName.TrimStart(':'), name, StringComparison.OrdinalIgnoreCase))
          return i;
      return -1;
    }

    public override void Insert(int index, object value) { m_list.Insert(index, (OracleParameter)value); }

    public override bool IsFixedSize { get { return false; } }

    public override bool IsReadOnly { get { return false; } }

    public override bool IsSynchronized { get { return false; } }

    public override void Remove(object value) { m_list.Remove((OracleParameter)value); }

    public override void RemoveAt(int index) { m_list.RemoveAt(index); }

    /// <summary>
    /// A missing name gives -1, and List.RemoveAt then throws ArgumentOutOfRangeException.
    /// </summary>
    public override void RemoveAt(string parameterName) { m_list.RemoveAt(IndexOf(parameterName)); }

    public override object SyncRoot { get { return ((ICollection)m_list).SyncRoot; } }

    protected override DbParameter GetParameter(int index) { return m_list[index]; }

    /// <summary>
    /// Goes through the string indexer, so a missing name throws IndexOutOfRangeException.
    /// </summary>
    protected override DbParameter GetParameter(string parameterName) { return this[parameterName]; }

    protected override void SetParameter(int index, DbParameter value) { m_list[index] = (OracleParameter)value; }

    protected override void SetParameter(string parameterName, DbParameter value)
    {
      // Replaces the first match in place. A missing name gives index -1, and the list throws
      // ArgumentOutOfRangeException.
      m_list[IndexOf(parameterName)] = (OracleParameter)value;
    }
  }
}
