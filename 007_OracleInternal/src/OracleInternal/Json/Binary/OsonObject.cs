using System.Collections;
using System.Collections.Generic;
using OracleInternal.Json.Sql;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// An object read from an OSON image. Fields are looked up through the header's field-name
    /// dictionary; enumeration yields them in the order the node stores them.
    /// </summary>
    internal class OsonObject : OsonAbstractObject, IOracleJsonObject
    {
        internal OsonObject(OsonContext ctx, int pos) : base(ctx, pos)
        {
        }

        public int Count
        {
            get { return Size(); }
        }

        public bool ContainsKey(string key)
        {
            return base.ContainsKey(key);
        }

        public OracleJsonValue this[string key]
        {
            get { return (OracleJsonValue)GetInternal(key); }
        }

        public IEnumerator<KeyValuePair<string, OracleJsonValue>> GetEnumerator()
        {
            List<KeyValuePair<string, OracleJsonValue>> fields = new List<KeyValuePair<string, OracleJsonValue>>(m_size);
            for (int i = 0; i < m_size; i++)
            {
                fields.Add(new KeyValuePair<string, OracleJsonValue>(GetFieldName(i), (OracleJsonValue)GetValueInternal(GetChildOffset(i))));
            }
            return fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
