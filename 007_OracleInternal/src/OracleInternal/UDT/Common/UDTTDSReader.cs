/*
 * Reads big-endian unsigned values from a byte array through a cursor that starts at a begin
 * index, and offsets given to SkipTo or returned by RelativeOffset count from that index. Each
 * read checks bounds first and throws an OracleException coded -7301 on overrun, then advances the
 * cursor. Enter and exit calls around a type descriptor go to a parse context, which several
 * readers can share.
 */
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

#nullable disable
namespace OracleInternal.UDT.Common
{
  internal class UDTTDSReader
  {
    private byte[] m_tds;
    private long m_beginPos;
    private long m_pos;
    private UDTTDSParseContext m_parseContext;

    internal UDTTDSReader(byte[] tds, long beginIndex)
      : this(tds, beginIndex, (UDTTDSParseContext) null)
    {
    }

    internal UDTTDSReader(byte[] tds, long beginIndex, UDTTDSParseContext parseContext)
    {
      // A begin index equal to the array length is allowed, and every later read then fails the
      // bounds check.
      if (tds == null || beginIndex < 0L || beginIndex > (long) tds.Length)
        this.ThrowInvalidTDS("Invalid TDS start offset");
      this.m_tds = tds;
      this.m_pos = this.m_beginPos = beginIndex;
      // Handing the same context to several readers makes them share one set of open descriptors
      // and one depth count.
      this.m_parseContext = parseContext ?? new UDTTDSParseContext();
    }

    internal byte[] TDS => this.m_tds;

    internal long RelativeOffset => this.m_pos - this.m_beginPos;

    internal long AbsoluteOffset => this.m_pos;

    internal UDTTDSParseContext ParseContext => this.m_parseContext;

    internal void EnterTypeDescriptor(long descriptorOffset)
    {
      // The descriptor offset is checked against the whole array, not only the part after the
      // begin index.
      if (descriptorOffset < 0L || descriptorOffset >= (long) this.m_tds.Length || !this.m_parseContext.EnterTypeDescriptor(descriptorOffset))
        this.ThrowInvalidTDS("Cyclic or over-depth UDT metadata");
    }

    internal void ExitTypeDescriptor(long descriptorOffset) => this.m_parseContext.ExitTypeDescriptor(descriptorOffset);

    internal void ThrowInvalidTDS(string detail) => throw new OracleException(-7301, OracleTraceClassName.UDTTDSReader.ToString(), OracleTraceFuncName.ParseTypeInfo.ToString(), OracleStringResourceManager.GetErrorMesg(50087, new string[1]
    {
      string.Format("({0}) {1}", (object) -7301, (object) detail)
    }), -1);

    /// <summary>
    /// Written as a subtraction so that offset plus count cannot overflow: with 10 bytes, begin 4,
    /// offset 5 and count 2, 5 exceeds 10-4-2=4 and is rejected.
    /// </summary>
    private bool IsValidOffset(long offset, int byteCount) => offset >= 0L && byteCount >= 0 && offset <= (long) this.m_tds.Length - this.m_beginPos - (long) byteCount;

    private void EnsureAvailable(int byteCount)
    {
      long offset = this.m_pos - this.m_beginPos;
      if (!this.IsValidOffset(offset, byteCount))
        this.ThrowInvalidTDS("TDS offset is outside the descriptor");
    }

    internal void SkipBytes(int number)
    {
      this.EnsureAvailable(number);
      this.m_pos += (long) number;
    }

    internal void CheckNextByte(byte value)
    {
      this.EnsureAvailable(1);
      try
      {
        if ((int) value != (int) this.m_tds[this.m_pos])
        {
          if (ProviderConfig.m_bTraceLevelPrivate)
            Trace.Write(OracleTraceLevel.Private, OracleTraceTag.UDT | OracleTraceTag.Private, OracleTraceClassName.UDTTDSReader, OracleTraceFuncName.CheckNextByte, new string[1]
            {
              string.Format("Expected value={0}, TDS value={1}, Error={2}", (object) value, (object) this.m_tds[this.m_pos], (object) (-7302).ToString())
            });
          throw new OracleException(-7302, OracleTraceClassName.UDTTDSReader.ToString(), OracleTraceFuncName.CheckNextByte.ToString(), OracleStringResourceManager.GetErrorMesg(50087, new string[1]
          {
            string.Format("({0}) {1}", (object) -7302, (object) this.m_tds[this.m_pos])
          }), -1);
        }
      }
      finally
      {
        // The cursor moves past the byte even when it mismatches, but not when the bounds check
        // throws.
        ++this.m_pos;
      }
    }

    internal byte ReadByte()
    {
      this.EnsureAvailable(1);
      try
      {
        return this.m_tds[this.m_pos];
      }
      finally
      {
        ++this.m_pos;
      }
    }

    internal int ReadUB2()
    {
      this.EnsureAvailable(2);
      try
      {
        // Big-endian unsigned 16-bit value, so bytes 01 02 give 258.
        return (((int) this.m_tds[this.m_pos] & (int) byte.MaxValue) << 8) + ((int) this.m_tds[this.m_pos + 1L] & (int) byte.MaxValue);
      }
      finally
      {
        this.m_pos += 2L;
      }
    }

    internal long ReadLong()
    {
      this.EnsureAvailable(4);
      try
      {
        // The first three bytes fit in an int before widening to long, so FF FF FF FF yields
        // 4294967295, never a negative number.
        return (long) ((((int) this.m_tds[this.m_pos] & (int) byte.MaxValue) * 256 + ((int) this.m_tds[this.m_pos + 1L] & (int) byte.MaxValue)) * 256 + ((int) this.m_tds[this.m_pos + 2L] & (int) byte.MaxValue)) * 256L + (long) ((int) this.m_tds[this.m_pos + 3L] & (int) byte.MaxValue);
      }
      finally
      {
        this.m_pos += 4L;
      }
    }

    internal void SkipTo(long offset)
    {
      // The offset is relative to the begin index and may equal the end, leaving nothing to read.
      if (!this.IsValidOffset(offset, 0))
        this.ThrowInvalidTDS("TDS offset is outside the descriptor");
      this.m_pos = this.m_beginPos + offset;
    }
  }
}
