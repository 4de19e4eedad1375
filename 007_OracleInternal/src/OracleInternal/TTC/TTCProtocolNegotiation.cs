using System.Text;
using OracleServer.Managed;

namespace OracleInternal.TTC
{
  /// <summary>
  /// The protocol negotiation: the client offers its TTC versions, the server answers with the one
  /// it speaks, its banner, character sets, conversion flags and capabilities. The server's answer
  /// comes from the server stand-in (ServerInfo).
  /// </summary>
  internal class TTCProtocolNegotiation : TTCFunction
  {
    // The TTC versions this client speaks, newest first.
    static readonly byte[] s_clientVersions = { 6, 5, 4, 3, 2, 1 };

    internal byte m_protocolServerVersion;
    internal string m_protocolServerString;
    internal short m_serverCharSet;
    internal short m_serverNCharSet;
    internal byte m_serverFlags;
    internal byte[] m_serverCompiletimeCapabilities;
    internal byte[] m_serverRuntimeCapabilities;

    internal TTCProtocolNegotiation(MarshallingEngine mEngine)
      : base(mEngine, 1, 0)
    {
      m_ttcCode = 1;
    }

    internal void Negotiate()
    {
      WriteFunctionHeader();
      m_marshallingEngine.MarshalB1Array(s_clientVersions);
      m_marshallingEngine.m_oraBufWriter.FlushData();

      byte serverVersion = ServerInfo.ProtocolVersion;
      foreach (byte v in s_clientVersions)
        if (v <= serverVersion)
        {
          m_protocolServerVersion = v;
          break;
        }
      m_protocolServerString = ServerInfo.Banner;
      m_serverCharSet = ServerInfo.CharacterSet;
      m_serverNCharSet = ServerInfo.NCharacterSet;
      m_serverFlags = ServerInfo.ConversionFlags;
      m_serverCompiletimeCapabilities = ServerInfo.CompiletimeCapabilities();
      m_serverRuntimeCapabilities = ServerInfo.RuntimeCapabilities();
    }

    /// <summary>The encoding of a character set id (AL32UTF8 and UTF8 are UTF-8, AL16UTF16 is UTF-16 big endian).</summary>
    internal static Encoding GetEncoding(short charSetId)
    {
      switch (charSetId)
      {
        case 2000: return Encoding.BigEndianUnicode;
        case 31: return Encoding.GetEncoding("ISO-8859-1");
        default: return Encoding.UTF8;
      }
    }
  }
}
