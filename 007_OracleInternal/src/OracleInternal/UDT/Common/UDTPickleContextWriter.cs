using System.IO;

namespace OracleInternal.UDT.Common
{
  /// <summary>
  /// Builds a pickled UDT image. A length is one byte up to 245, else 0xFE and 4 big-endian bytes;
  /// a null element is the single byte 0xFF. Each method returns the number of bytes written.
  /// </summary>
  internal class UDTPickleContextWriter
  {
    internal const byte NULL_INDICATOR = 0xFF;
    internal const byte LONG_LENGTH_INDICATOR = 0xFE;
    internal const int MAX_SHORT_LENGTH = 245;

    private MemoryStream m_image = new MemoryStream();

    internal int WriteElementNull()
    {
      m_image.WriteByte(NULL_INDICATOR);
      return 1;
    }

    internal int WriteLength(int length)
    {
      if (length <= MAX_SHORT_LENGTH)
      {
        m_image.WriteByte((byte)length);
        return 1;
      }
      m_image.WriteByte(LONG_LENGTH_INDICATOR);
      m_image.WriteByte((byte)(length >> 24));
      m_image.WriteByte((byte)(length >> 16));
      m_image.WriteByte((byte)(length >> 8));
      m_image.WriteByte((byte)length);
      return 5;
    }

    internal int WriteData(byte[] data)
    {
      m_image.Write(data, 0, data.Length);
      return data.Length;
    }

    internal byte[] GetImage()
    {
      return m_image.ToArray();
    }
  }
}
