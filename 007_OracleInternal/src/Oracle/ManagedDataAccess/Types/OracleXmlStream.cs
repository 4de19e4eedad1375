using System.IO;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An XMLType value read as a stream (the bytes of its XML text).</summary>
  public sealed class OracleXmlStream : MemoryStream
  {
    internal OracleXmlStream(byte[] xml) : base(xml ?? new byte[0], false) { }
  }
}
