using System;
using System.Collections.Generic;
using System.Text;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// A sharding key (or super sharding key): the values of the key columns of the shard a connection
  /// works on, sent to the server in their base64 form.
  /// </summary>
  public sealed class OracleShardingKey
  {
    readonly List<object> m_values = new List<object>();
    byte[] m_bytes;

    public OracleShardingKey(params object[] values)
    {
      if (values != null)
        m_values.AddRange(values);
    }

    internal bool IsSuperShardingKey { get; set; }

    /// <summary>The key's bytes: each value's invariant text, separated by NUL.</summary>
    internal void Build()
    {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < m_values.Count; i++)
      {
        if (i > 0)
          sb.Append('\0');
        sb.Append(Convert.ToString(m_values[i], System.Globalization.CultureInfo.InvariantCulture));
      }
      m_bytes = Encoding.UTF8.GetBytes(sb.ToString());
    }

    internal string EncodeKeyinB64Format()
    {
      return m_bytes == null || m_bytes.Length == 0 ? null : Convert.ToBase64String(m_bytes);
    }
  }
}
