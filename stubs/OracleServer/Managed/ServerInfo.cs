// Stand-in for the Oracle Database server of the managed driver (007): what the server answers in
// the protocol negotiation (the TTC version it speaks, its banner, character sets and capabilities).
// The character set is the one of the PostgreSQL databases it runs on (UTF-8: AL32UTF8).
using System;

namespace OracleServer.Managed
{
  public static class ServerInfo
  {
    /// <summary>The newest TTC version the server speaks.</summary>
    public static byte ProtocolVersion { get { return 6; } }

    public static string Banner
    {
      get
      {
        string v = Environment.GetEnvironmentVariable("ORACLE_SERVER_VERSION");
        return "Oracle Database stand-in (PostgreSQL) " + (string.IsNullOrEmpty(v) ? "19.0.0.0.0" : v);
      }
    }

    /// <summary>AL32UTF8.</summary>
    public static short CharacterSet { get { return 873; } }

    /// <summary>AL16UTF16.</summary>
    public static short NCharacterSet { get { return 2000; } }

    public static byte ConversionFlags { get { return 0; } }

    /// <summary>The compile-time capabilities; byte 7 is the TTC field version the server supports.</summary>
    public static byte[] CompiletimeCapabilities()
    {
      return new byte[] { 6, 0, 0, 0, 0, 0, 0, 12 };
    }

    public static byte[] RuntimeCapabilities()
    {
      return new byte[] { 2, 1, 0 };
    }
  }
}
