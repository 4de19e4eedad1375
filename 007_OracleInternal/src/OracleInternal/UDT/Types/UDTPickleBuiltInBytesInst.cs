/*
 * Holds one built-in attribute of a pickled UDT as raw bytes. Create reads the element through
 * UDTPickleContextReader: first the length byte, read here or already read by a caller that had to
 * inspect it, then the data. A null indicator leaves m_bytes null. IsNull, GetCustomValue and
 * WriteJson all branch on that null and hand non-null bytes to the UDT type for conversion.
 * PickleImageLength gives the size the element takes when it is written back in the same layout.
 */
using System.Text.Json;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.UDT.Common;

namespace OracleInternal.UDT.Types
{
  /// <summary>
  /// A built-in attribute read from a pickled image: its raw bytes, or null.
  /// </summary>
  internal class UDTPickleBuiltInBytesInst : UDTInst, IUDTPickleInst
  {
    protected byte[] m_bytes;

    internal UDTPickleBuiltInBytesInst(UDTBuiltInType udtType)
      : base(udtType)
    {
    }

    internal static UDTPickleBuiltInBytesInst Create(UDTBuiltInType udtType, UDTPickleContextReader reader)
    {
      UDTPickleBuiltInBytesInst inst = new UDTPickleBuiltInBytesInst(udtType);
      inst.Initialize(reader);
      return inst;
    }

    internal static UDTPickleBuiltInBytesInst Create(UDTBuiltInType udtType, UDTPickleContextReader reader, byte lenFlags)
    {
      UDTPickleBuiltInBytesInst inst = new UDTPickleBuiltInBytesInst(udtType);
      inst.Initialize(reader, lenFlags);
      return inst;
    }

    internal void Initialize(UDTPickleContextReader reader)
    {
      Initialize(reader, reader.ReadByte());
    }

    /// <summary>
    /// lenFlags is the element's first length byte, already read by the caller.
    /// </summary>
    internal void Initialize(UDTPickleContextReader reader, byte lenFlags)
    {
      int length = reader.ReadLength(lenFlags);
      // A zero length reads an empty array, which is not null, so IsNull stays false for an empty
      // value.
      m_bytes = length < 0 ? null : reader.ReadData(length);
    }

    internal byte[] Bytes
    {
      get { return m_bytes; }
    }

    public override bool IsNull
    {
      get { return m_bytes == null; }
    }

    public int PickleImageLength
    {
      // A null element takes its single indicator byte. Data of N bytes within MAX_SHORT_LENGTH
      // takes N + 1; longer data takes N + 5 (the indicator plus a 4-byte length).
      get { return m_bytes == null ? 1 : m_bytes.Length + (m_bytes.Length <= UDTPickleContextWriter.MAX_SHORT_LENGTH ? 1 : 5); }
    }

    public void InitializePickleNull()
    {
      m_bytes = null;
    }

    public override void ReleaseResource()
    {
      m_bytes = null;
    }

    public object GetCustomValue(OracleConnection conn, out OracleUdtStatus udtStatus, out OracleUdtStatus[] elemStatusArray)
    {
      elemStatusArray = null;
      udtStatus = IsNull ? OracleUdtStatus.Null : OracleUdtStatus.NotNull;
      // The status and the returned value always agree: Null pairs with the type's null custom
      // value, NotNull with the converted bytes.
      return IsNull ? m_udtType.GetNullCustomValue(conn) : m_udtType.GetCustomValue(conn, this);
    }

    public void WriteJson(OracleConnection conn, Utf8JsonWriter writer, string name)
    {
      if (IsNull)
        WriteJsonNull(conn, writer, name);
      else
        m_udtType.WriteJson(conn, writer, name, this);
    }

    public void WriteJson(OracleConnection conn, Utf8JsonWriter writer)
    {
      if (IsNull)
        WriteJsonNull(conn, writer);
      else
        m_udtType.WriteJson(conn, writer, this);
    }

    public void WriteJsonNull(OracleConnection conn, Utf8JsonWriter writer, string name)
    {
      writer.WriteNull(name);
    }

    public void WriteJsonNull(OracleConnection conn, Utf8JsonWriter writer)
    {
      writer.WriteNullValue();
    }
  }
}
