/*
 * Keeps a command's OracleParameter objects in a list whose order is the bind order, with
 * name-based lookup on top. Every name lookup, whether from the indexer, Contains, RemoveAt or the
 * protected DbParameterCollection overrides, goes through IndexOf(string), which compares names
 * without leading colons and ignores case. Untyped inputs pass through Cast, which admits only
 * OracleParameter instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client {
    /// <summary>The parameters of a command, in bind order.</summary>
    public sealed class OracleParameterCollection : DbParameterCollection {
        /// <summary>
        /// Duplicate names are allowed, since Add never checks them; name lookups then find the
        /// first one.
        /// </summary>
        List<OracleParameter> m_list = new List<OracleParameter>();

        internal OracleParameterCollection() {
        }

        public new OracleParameter this[int index] {
            get { return m_list[index]; }
            set { m_list[index] = value; }
        }

        public new OracleParameter this[string parameterName] {
            get {
                int i = IndexOf(parameterName);
                if (i < 0)
                    throw new IndexOutOfRangeException(OpoErrResManager.GetErrorMesg(ErrRes.PRM_NOT_FOUND, new string[] { parameterName }));
                return m_list[i];
            }
            set {
                int i = IndexOf(parameterName);
                if (i < 0)
                    throw new IndexOutOfRangeException(OpoErrResManager.GetErrorMesg(ErrRes.PRM_NOT_FOUND, new string[] { parameterName }));
                // Replaces the parameter in place, so it keeps its bind position.
                m_list[i] = value;
            }
        }

        public override int Count { get { return m_list.Count; } }
        /// <summary>
        /// This is the list's own sync object; no member of this class takes this lock.
        /// </summary>
        public override object SyncRoot { get { return ((ICollection)m_list).SyncRoot; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }

        public OracleParameter Add(OracleParameter param) {
            // Null is rejected here, and every other Add overload funnels through this one.
            if (param == null)
                throw new ArgumentNullException("param");
            m_list.Add(param);
            return param;
        }

        public override int Add(object obj) {
            Add(Cast(obj));
            // The new parameter is last, so its index is Count - 1.
            return m_list.Count - 1;
        }

        public OracleParameter Add(string name, object val) {
            return Add(new OracleParameter(name, val));
        }

        public OracleParameter Add(string name, OracleDbType dbType) {
            return Add(new OracleParameter(name, dbType));
        }

        public OracleParameter Add(string name, OracleDbType dbType, ParameterDirection direction) {
            return Add(new OracleParameter(name, dbType, direction));
        }

        public OracleParameter Add(string name, OracleDbType dbType, object val, ParameterDirection dir) {
            return Add(new OracleParameter(name, dbType, val, dir));
        }

        public OracleParameter Add(string name, OracleDbType dbType, int size) {
            return Add(new OracleParameter(name, dbType, size));
        }

        public OracleParameter Add(string name, OracleDbType dbType, int size, string srcColumn) {
            return Add(new OracleParameter(name, dbType, size, srcColumn));
        }

        public OracleParameter Add(string name, OracleDbType dbType, int size, object val, ParameterDirection dir) {
            return Add(new OracleParameter(name, dbType, size, val, dir));
        }

        public override void AddRange(Array paramArray) {
            // Each element is cast and added in turn; if one is not an OracleParameter, the
            // exception leaves the earlier ones added.
            foreach (object o in paramArray)
                Add(Cast(o));
        }

        public override void Clear() { m_list.Clear(); }
        /// <summary>
        /// A value that is not an OracleParameter is searched as null instead of throwing.
        /// </summary>
        public override bool Contains(object value) { return m_list.Contains(value as OracleParameter); }
        public override bool Contains(string parameterName) { return IndexOf(parameterName) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)m_list).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }
        public override int IndexOf(object value) { return m_list.IndexOf(value as OracleParameter); }

        /// <summary>Position of the parameter of that name, with or without a leading ':', ignoring case.</summary>
        public override int IndexOf(string parameterName) {
            // All leading colons are trimmed, and null is treated as an empty name. Example: ":Id"
            // matches a parameter named "ID" or ":id".
            string name = parameterName == null ? String.Empty : parameterName.TrimStart(':');
            for (int i = 0; i < m_list.Count; i++)
                if (String.Equals(m_list[i].ParameterName.TrimStart(':'), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        public override void Insert(int index, object value) { m_list.Insert(index, Cast(value)); }
        /// <summary>
        /// Cast throws for non-parameters; a parameter not in the list is ignored, since
        /// List.Remove just returns false.
        /// </summary>
        public override void Remove(object value) { m_list.Remove(Cast(value)); }
        public override void RemoveAt(int index) { m_list.RemoveAt(index); }

        public override void RemoveAt(string parameterName) {
            int i = IndexOf(parameterName);
            if (i < 0)
                throw new IndexOutOfRangeException(OpoErrResManager.GetErrorMesg(ErrRes.PRM_NOT_FOUND, new string[] { parameterName }));
            m_list.RemoveAt(i);
        }

        protected override DbParameter GetParameter(int index) { return m_list[index]; }
        /// <summary>
        /// Goes through the name indexer, so a missing name throws IndexOutOfRangeException.
        /// </summary>
        protected override DbParameter GetParameter(string parameterName) { return this[parameterName]; }
        /// <summary>
        /// Cast rejects null and parameters of other providers before the slot is replaced.
        /// </summary>
        protected override void SetParameter(int index, DbParameter value) { m_list[index] = Cast(value); }
        protected override void SetParameter(string parameterName, DbParameter value) { this[parameterName] = Cast(value); }

        static OracleParameter Cast(object o) {
            OracleParameter p = o as OracleParameter;
            if (p == null)
                throw new InvalidCastException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[] { o == null ? "null" : o.GetType().Name }));
            return p;
        }
    }
}
