/*
 * Reads a pickled UDT image forward from position zero: a length byte, then a 4-byte big-endian
 * length when the byte is the long-length indicator, then the data bytes. Every read first calls
 * Ensure, which throws OracleException -7301 when the image is null or fewer bytes remain than
 * requested. A truncated image therefore raises that error instead of an index exception.
 */
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace OracleInternal.UDT.Common
{
  /// <summary>
  /// Reads a pickled UDT image in the layout UDTPickleContextWriter writes.
  /// </summary>
  internal class UDTPickleContextReader
  {
    private readonly byte[] m_image;
    private int m_pos;

    internal UDTPickleContextReader(byte[] image)
    {
      m_image = image;
    }

    internal int Position
    {
      get { return m_pos; }
    }

    private void Ensure(int count)
    {
      // Writing the test as m_pos > Length - count avoids overflowing m_pos + count when count is
      // large, and a negative count fails too.
      if (m_image == null || count < 0 || m_pos > m_image.Length - count)
        throw new OracleException(-7301, OracleTraceClassName.UDTPickleContextReader.ToString(), string.Empty,
          OracleStringResourceManager.GetErrorMesg(50087, "(-7301) pickle image is truncated"), -1);
    }

    internal byte ReadByte()
    {
      Ensure(1);
      return m_image[m_pos++];
    }

    /// <summary>
    /// The length that follows lenFlags, the length byte already read: -1 for a null element.
    /// </summary>
    internal int ReadLength(byte lenFlags)
    {
      if (lenFlags == UDTPickleContextWriter.NULL_INDICATOR)
        return -1;
      if (lenFlags != UDTPickleContextWriter.LONG_LENGTH_INDICATOR)
        return lenFlags;
      Ensure(4);
      // Example: the bytes 00 00 01 2C give a length of 300.
      int length = (m_image[m_pos] << 24) | (m_image[m_pos + 1] << 16) | (m_image[m_pos + 2] << 8) | m_image[m_pos + 3];
      m_pos += 4;
      return length;
    }

    internal int ReadLength()
    {
      return ReadLength(ReadByte());
    }

    internal byte[] ReadData(int length)
    {
      Ensure(length);
      byte[] data = new byte[length];
      System.Array.Copy(m_image, m_pos, data, 0, length);
      m_pos += length;
      return data;
    }
  }
}
