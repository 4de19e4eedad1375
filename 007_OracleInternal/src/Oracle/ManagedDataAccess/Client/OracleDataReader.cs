/*
 * Supplies the DbDataReader members that do not depend on how rows are fetched: indexers, typed
 * getters, chunked byte and char reads, enumeration and closing. Every typed getter goes through
 * GetValue and converts the result with the invariant culture, so most of them throw on a DBNull
 * value. The reader exposes a single result set at depth 0. Close runs only once and, when
 * CloseConnection was requested, closes the connection as well.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleServer.Managed;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>Reads the rows a command returned, forward only.</summary>
  public sealed partial class OracleDataReader : DbDataReader
  {
    readonly OracleCommand m_command;
    OracleConnection m_connection;
    readonly CommandBehavior m_behavior;
    /// <summary>
    /// Set once by Close and never reset, so a closed reader stays closed.
    /// </summary>
    bool m_bClosed;

    public override int Depth { get { return 0; } }

    public override bool IsClosed { get { return m_bClosed; } }

    public override object this[int ordinal] { get { return GetValue(ordinal); } }

    public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

    /// <summary>
    /// Only one result set is supported, so there is never a next one.
    /// </summary>
    public override bool NextResult() { return false; }

    // What the source of the rows does when the reader closes
    partial void OnClose();

    public override void Close()
    {
      // Every call after the first returns at once, so OnClose and the connection close run only
      // once.
      if (m_bClosed) return;
      m_bClosed = true;
      OnClose();
      // With CloseConnection in the behavior, closing the reader also closes the connection it
      // came from.
      if ((m_behavior & CommandBehavior.CloseConnection) != 0 && m_connection != null)
        m_connection.Close();
    }

    public override int GetValues(object[] values)
    {
      // Fills only as many slots as both the array and the row have; for example, a 3-slot array
      // on a 5-column row gets columns 0 to 2 and 3 is returned.
      int n = Math.Min(values.Length, FieldCount);
      for (int i = 0; i < n; i++)
        values[i] = GetValue(i);
      return n;
    }

    /// <summary>
    /// Fetches the whole value only to test whether it is DBNull.
    /// </summary>
    public override bool IsDBNull(int ordinal) { return GetValue(ordinal) is DBNull; }

    public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture); }
    /// <summary>
    /// A Guid value is returned as is; any other value must be a 16-byte array, or the cast or the
    /// Guid constructor throws.
    /// </summary>
    public override Guid GetGuid(int ordinal) { object v = GetValue(ordinal); return v is Guid ? (Guid)v : new Guid((byte[])v); }
    public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture); }

    public OracleDecimal GetOracleDecimal(int i)
    {
      object v = GetValue(i);
      // DBNull becomes OracleDecimal.Null instead of throwing, unlike GetDecimal.
      return v is DBNull ? OracleDecimal.Null : new OracleDecimal(Convert.ToDecimal(v, CultureInfo.InvariantCulture));
    }

    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
    {
      byte[] b = (byte[])GetValue(ordinal);
      // A null buffer asks only for the total length of the value.
      if (buffer == null) return b.Length;
      // The copy count is clamped: for 10 bytes with dataOffset 8 and length 5 it is min(5, 10-8)
      // = 2, and an offset past the end gives 0.
      int n = (int)Math.Max(0, Math.Min(length, b.Length - dataOffset));
      Array.Copy(b, dataOffset, buffer, bufferOffset, n);
      return n;
    }

    /// <summary>
    /// Works like GetBytes, with the same clamping, on the value's string form.
    /// </summary>
    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
    {
      string s = GetString(ordinal);
      if (buffer == null) return s.Length;
      int n = (int)Math.Max(0, Math.Min(length, s.Length - dataOffset));
      s.CopyTo((int)dataOffset, buffer, bufferOffset, n);
      return n;
    }

    /// <summary>
    /// The enumerator closes the connection at the end only when CloseConnection was given.
    /// </summary>
    public override IEnumerator GetEnumerator() { return new DbEnumerator(this, (m_behavior & CommandBehavior.CloseConnection) != 0); }

    void CheckNotClosed()
    {
      if (m_bClosed)
        throw new InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.OBJECT_CLOSED));
    }
  }
}
