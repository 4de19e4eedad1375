using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.Network;
using OracleInternal.ServiceObjects;

namespace OracleInternal.TTC
{
  /// <summary>
  /// The TTC layer of one connection: what was negotiated with the server (TTC version, character
  /// set, server version, capabilities), the error object of the last call, and the message buffer
  /// the TTC functions write into. The buffer goes to the server with the next round trip through
  /// m_oracleCommunication, which is where the driver reaches the server stand-in.
  /// </summary>
  internal class MarshallingEngine
  {
    internal OracleCommunication m_oracleCommunication;
    internal OracleConnectionImpl m_connImplReference;
    internal Conv m_dbCharSetConv = new Conv(Encoding.UTF8);
    internal TTCTypeRepresentation m_typeRepresentation = new TTCTypeRepresentation();
    internal TTCError TTCErrorObject = new TTCError();
    internal OraBufWriter m_oraBufWriter = new OraBufWriter();
    internal OraBufReader m_oraBufRdr = new OraBufReader();
    internal CharArrayPooler m_charArrayPooler = new CharArrayPooler();

    /// <summary>The server's version as a number (19.3.0 -> 19300), set after authentication.</summary>
    internal int DBVersion;
    internal byte NegotiatedTTCVersion;
    internal bool m_bDRCPConnection;
    internal bool m_bDRCPSessionAttached;
    /// <summary>null: no fast negotiation was tried; true: the server rejected it; false: it took it.</summary>
    internal bool? m_bFastNegotiationRejectedByServer;
    internal long m_endOfCallStatus;
    internal int m_endToEndECIDSequenceNumber;
    internal byte[] m_hashValue;
    internal bool m_bAddEucsHashToGlobalTable;
    internal bool HasFSAPCapability;
    internal bool HasEOCSCapability;

    internal MarshallingEngine(OracleCommunication oracleCommunication, OracleConnectionImpl connImpl)
    {
      m_oracleCommunication = oracleCommunication;
      m_connImplReference = connImpl;
    }

    #region Marshal: the message buffer
    internal void MarshalUB1(short value) { m_oraBufWriter.Write((byte)value); }
    internal void MarshalSB1(sbyte value) { m_oraBufWriter.Write((byte)value); }
    internal void MarshalB(byte value) { m_oraBufWriter.Write(value); }
    internal void MarshalSB(sbyte value) { m_oraBufWriter.Write((byte)value); }
    internal void MarshalUB2(int value) { MarshalNumber((ulong)(ushort)value, false); }
    internal void MarshalUB4(long value) { MarshalNumber((ulong)(uint)value, false); }
    internal void MarshalSB4(int value) { MarshalSigned(value); }
    internal void MarshalSB8(long value) { MarshalSigned(value); }
    internal void MarshalSWORD(long value) { MarshalSigned(value); }
    internal void MarshalPointer() { m_oraBufWriter.Write(1); }
    internal void MarshalNullPointer() { m_oraBufWriter.Write(0); }

    internal void MarshalB1Array(byte[] value)
    {
      if (value != null)
        m_oraBufWriter.Write(value, 0, value.Length);
    }

    internal void MarshalCHR(byte[] value)
    {
      if (value != null)
        MarshalCLR(value, 0, value.Length);
    }

    /// <summary>A byte chunk: its length, then its bytes.</summary>
    internal void MarshalCLR(byte[] value, int offset, int length)
    {
      MarshalUB4(length);
      m_oraBufWriter.Write(value, offset, length);
    }

    /// <summary>A byte array with its length; null marshals as length 0.</summary>
    internal void MarshalDALC(byte[] value)
    {
      if (value == null || value.Length == 0)
      {
        MarshalUB4(0);
        return;
      }
      MarshalUB4(value.Length);
      MarshalCLR(value, 0, value.Length);
    }

    /// <summary>Key/value pairs: each key and value as a DALC, then its flag.</summary>
    internal void MarshalKEYVAL(byte[][] keys, byte[][] values, byte[] flags, int count)
    {
      for (int i = 0; i < count; i++)
      {
        MarshalDALC(keys[i]);
        MarshalDALC(values[i]);
        MarshalUB4(flags == null ? 0 : flags[i]);
      }
    }

    internal void MarshalKPDKV(byte[][] keys, byte[][] values, byte[] flags, int count)
    {
      MarshalKEYVAL(keys, values, flags, count);
    }

    // Numbers go as a length byte followed by the significant bytes, most significant first.
    void MarshalNumber(ulong value, bool negative)
    {
      byte[] tmp = new byte[8];
      int n = 0;
      while (value != 0)
      {
        tmp[n++] = (byte)(value & 0xFF);
        value >>= 8;
      }
      m_oraBufWriter.Write((byte)(negative ? (n | 0x80) : n));
      for (int i = n - 1; i >= 0; i--)
        m_oraBufWriter.Write(tmp[i]);
    }

    void MarshalSigned(long value)
    {
      if (value < 0)
        MarshalNumber((ulong)(-value), true);
      else
        MarshalNumber((ulong)value, false);
    }
    #endregion

    #region Unmarshal: the response buffer
    internal byte UnmarshalUB1() { return m_oraBufRdr.ReadByte(); }
    internal ValueTask<byte> UnmarshalUB1Async(bool bAsync = false) { return new ValueTask<byte>(UnmarshalUB1()); }
    internal int UnmarshalUB2() { return (int)UnmarshalNumber(); }
    internal ValueTask<int> UnmarshalUB2Async(bool bAsync = false) { return new ValueTask<int>(UnmarshalUB2()); }
    internal long UnmarshalUB4() { return UnmarshalNumber(); }

    internal ValueTask<byte[]> UnmarshalBufferAsync(int length, bool bAsync = false)
    {
      byte[] b = new byte[length];
      for (int i = 0; i < length; i++)
        b[i] = m_oraBufRdr.ReadByte();
      return new ValueTask<byte[]>(b);
    }

    long UnmarshalNumber()
    {
      byte len = m_oraBufRdr.ReadByte();
      bool negative = (len & 0x80) != 0;
      len &= 0x7F;
      long value = 0;
      for (int i = 0; i < len; i++)
        value = (value << 8) | m_oraBufRdr.ReadByte();
      return negative ? -value : value;
    }
    #endregion

    /// <summary>
    /// After a break (cancel or error) the connection drops what was queued for the server and
    /// what is left of the last response, so the next call starts clean.
    /// </summary>
    internal void ProcessReset()
    {
      m_oraBufWriter.Clear();
      m_oraBufRdr.ClearState();
      m_oracleCommunication.Reset();
    }

    internal ValueTask ProcessResetAsync(bool bAsync = false)
    {
      ProcessReset();
      return default(ValueTask);
    }
  }

  /// <summary>Conversion between strings and the bytes of the database character set.</summary>
  internal class Conv
  {
    readonly Encoding m_encoding;

    internal Conv(Encoding encoding)
    {
      m_encoding = encoding;
    }

    internal int MaxBytesPerChar { get { return m_encoding.GetMaxByteCount(1) - m_encoding.GetMaxByteCount(0); } }

    internal byte[] ConvertStringToBytes(string value, int offset, int count, bool stmtCache = false)
    {
      return m_encoding.GetBytes(value.Substring(offset, count));
    }

    internal string ConvertBytesToString(byte[] value, int offset, int count)
    {
      return m_encoding.GetString(value, offset, count);
    }
  }

  /// <summary>How the server represents data (its conversion flags).</summary>
  internal class TTCTypeRepresentation
  {
    internal byte m_serverConvFlags;
  }

  /// <summary>The message buffer of the TTC functions, sent with the next round trip.</summary>
  internal class OraBufWriter
  {
    readonly List<byte> m_data = new List<byte>();

    internal int Length { get { return m_data.Count; } }

    internal void Write(byte b) { m_data.Add(b); }

    internal void Write(byte[] b, int offset, int length)
    {
      for (int i = 0; i < length; i++)
        m_data.Add(b[offset + i]);
    }

    /// <summary>Takes the queued bytes out of the buffer (they go to the server with the call).</summary>
    internal byte[] FlushData(bool bAsync = false)
    {
      byte[] data = m_data.ToArray();
      m_data.Clear();
      return data;
    }

    internal void Clear() { m_data.Clear(); }
  }

  /// <summary>The response of the last round trip, read by the Unmarshal methods.</summary>
  internal class OraBufReader
  {
    byte[] m_data = new byte[0];
    int m_pos;

    internal void SetData(byte[] data)
    {
      m_data = data ?? new byte[0];
      m_pos = 0;
    }

    internal byte ReadByte()
    {
      if (m_pos >= m_data.Length)
        throw new OracleException(3113, string.Empty, string.Empty,
          OracleStringResourceManager.GetErrorMesgWithErrCode(3113));
      return m_data[m_pos++];
    }

    internal void ClearState()
    {
      m_data = new byte[0];
      m_pos = 0;
    }
  }

  /// <summary>Char buffers reused for string conversions.</summary>
  internal class CharArrayPooler
  {
    readonly Stack<char[]> m_pool = new Stack<char[]>();
    internal int m_size = 4096;

    internal char[] Dequeue()
    {
      lock (m_pool)
        return m_pool.Count > 0 ? m_pool.Pop() : new char[m_size];
    }

    internal void Enqueue(char[] buffer)
    {
      lock (m_pool)
        m_pool.Push(buffer);
    }
  }
}
