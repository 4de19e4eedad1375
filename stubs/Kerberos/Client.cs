// Stand-in for Kerberos.NET (not served): the client members the Kerberos plug-in (004) calls.
// A service ticket is taken from the MIT ticket cache file (Krb5TicketCache); the AP-REQ is built from
// it with an authenticator sealed under the ticket's session key. Tickets not in the cache would need
// a TGS exchange with a KDC, which this stand-in does not do.
using System;
using System.Collections.Generic;
using System.Formats.Asn1;
using System.IO;
using System.Threading.Tasks;
using Kerberos.NET.Configuration;
using Kerberos.NET.Credentials;
using Kerberos.NET.Crypto;
using Microsoft.Extensions.Logging;

namespace Kerberos.NET
{
  public class RequestServiceTicket
  {
    public string ServicePrincipalName { get; set; }
  }

  public class KerberosProtocolException : Exception
  {
    public KerberosProtocolException(string message) : base(message) { }
  }
}

namespace Kerberos.NET.Credentials
{
  [Flags]
  public enum AuthenticationOptions : long
  {
    None = 0,
    Forwardable = 1 << 30,
    Forwarded = 1 << 29,
    Proxiable = 1 << 28,
    Renewable = 1 << 23,
    Canonicalize = 1 << 16,
    RenewableOk = 1 << 4,
    MutualAuthentication = 1L << 32
  }
}

namespace Kerberos.NET.Transport
{
  public static class TcpKerberosTransport
  {
    public static int MaxPoolSize { get; set; } = 100;
  }
}

namespace Kerberos.NET.Client
{
  public class EncryptionKey
  {
    public int EType { get; set; }
    public ReadOnlyMemory<byte> KeyValue { get; set; }
  }

  public class KrbApReq
  {
    readonly byte[] m_encoded;

    internal KrbApReq(byte[] encoded)
    {
      m_encoded = encoded;
    }

    public ReadOnlyMemory<byte> EncodeApplication() => m_encoded;
  }

  public class ApplicationSessionContext
  {
    public KrbApReq ApReq { get; set; }
    public EncryptionKey SessionKey { get; set; }
  }

  public abstract class TicketCacheBase : IDisposable
  {
    public virtual void Dispose() { }
  }

  /// <summary>Windows LSA logon-session cache: there is no LSA on this platform.</summary>
  public class LsaCredentialCache : TicketCacheBase
  {
    /// <summary>
    /// This constructor throws on every platform, Windows included, whereas Kerberos.NET's
    /// LsaCredentialCache reads the tickets of the Windows logon session.
    /// </summary>
    public LsaCredentialCache(Krb5Config config)
    {
      throw new PlatformNotSupportedException("The LSA ticket cache exists only on Windows.");
    }
  }

  public class CachedPrincipal
  {
    public int NameType;
    public string Realm;
    public List<string> Names = new List<string>();
    public string FullName => string.Join("/", Names) + "@" + Realm;
  }

  public class CachedCredential
  {
    public CachedPrincipal Client;
    public CachedPrincipal Server;
    public int EType;
    public byte[] Key;
    public DateTimeOffset EndTime;
    public byte[] Ticket;
  }

  /// <summary>An MIT file ticket cache (versions 3 and 4, big-endian).</summary>
  public class Krb5TicketCache : TicketCacheBase
  {
    public Krb5TicketCache(string path)
    {
      using var reader = new BinaryReader(File.OpenRead(path));
      int version = U16(reader);
      if (version != 0x0503 && version != 0x0504)
        throw new InvalidDataException("Unsupported ticket cache version " + version.ToString("x"));
      if (version == 0x0504)
        reader.ReadBytes(U16(reader));
      DefaultPrincipal = ReadPrincipal(reader);
      while (reader.BaseStream.Position < reader.BaseStream.Length)
      {
        var cred = new CachedCredential { Client = ReadPrincipal(reader), Server = ReadPrincipal(reader) };
        cred.EType = U16(reader);
        if (version == 0x0503)
          U16(reader);
        cred.Key = Bytes(reader);
        U32(reader); U32(reader);
        cred.EndTime = DateTimeOffset.FromUnixTimeSeconds(U32(reader));
        U32(reader);
        reader.ReadByte();
        U32(reader);
        for (long n = U32(reader); n > 0; n--) { U16(reader); Bytes(reader); }
        for (long n = U32(reader); n > 0; n--) { U16(reader); Bytes(reader); }
        cred.Ticket = Bytes(reader);
        Bytes(reader);
        Credentials.Add(cred);
      }
    }

    public CachedPrincipal DefaultPrincipal { get; }
    public List<CachedCredential> Credentials { get; } = new List<CachedCredential>();

    static int U16(BinaryReader r) => (r.ReadByte() << 8) | r.ReadByte();
    static long U32(BinaryReader r) => ((long)U16(r) << 16) | (uint)U16(r);
    static byte[] Bytes(BinaryReader r) => r.ReadBytes((int)U32(r));

    static CachedPrincipal ReadPrincipal(BinaryReader r)
    {
      var p = new CachedPrincipal { NameType = (int)U32(r) };
      long count = U32(r);
      p.Realm = System.Text.Encoding.UTF8.GetString(Bytes(r));
      for (; count > 0; count--)
        p.Names.Add(System.Text.Encoding.UTF8.GetString(Bytes(r)));
      return p;
    }
  }

  public class KerberosClient : IDisposable
  {
    readonly Krb5Config m_config;
    readonly ILogger m_logger;

    public KerberosClient(Krb5Config config, ILoggerFactory logger = null)
    {
      m_config = config;
      m_logger = logger?.CreateLogger("KerberosClient");
    }

    /// <summary>
    /// Nothing in this stub reads these options, while Kerberos.NET applies them to the ticket
    /// requests it sends to a KDC.
    /// </summary>
    public AuthenticationOptions AuthenticationOptions { get; set; } =
      AuthenticationOptions.Forwardable | AuthenticationOptions.Renewable | AuthenticationOptions.Canonicalize | AuthenticationOptions.RenewableOk;

    public TicketCacheBase Cache { get; set; }

    public Task<ApplicationSessionContext> GetServiceTicket(RequestServiceTicket rst)
    {
      string spn = rst.ServicePrincipalName;
      int slash = spn.IndexOf('/');
      string realm = m_config.RealmOfHost(slash >= 0 ? spn.Substring(slash + 1) : null);
      string wanted = spn + "@" + realm;
      m_logger?.LogInformation("Service ticket for {spn}", wanted);

      var cache = Cache as Krb5TicketCache ?? throw new InvalidOperationException("No ticket cache.");
      CachedCredential cred = cache.Credentials.Find(c =>
        string.Equals(c.Server.FullName, wanted, StringComparison.OrdinalIgnoreCase) && c.EndTime > DateTimeOffset.UtcNow);
      if (cred == null)
        throw new KerberosProtocolException("No valid ticket for " + wanted + " in the ticket cache (the stand-in does not request tickets from a KDC).");

      return Task.FromResult(new ApplicationSessionContext
      {
        SessionKey = new EncryptionKey { EType = cred.EType, KeyValue = cred.Key },
        ApReq = new KrbApReq(EncodeApReq(cred))
      });
    }

    // AP-REQ (RFC 4120 5.5.1) with an authenticator (5.5.1) sealed under key usage 11
    static byte[] EncodeApReq(CachedCredential cred)
    {
      DateTime now = DateTime.UtcNow;
      var auth = new AsnWriter(AsnEncodingRules.DER);
      Asn1Tag app2 = new Asn1Tag(TagClass.Application, 2, true);
      auth.PushSequence(app2);
      auth.PushSequence();
      Explicit(auth, 0, w => w.WriteInteger(5));
      Explicit(auth, 1, w => GeneralString(w, cred.Client.Realm));
      Explicit(auth, 2, w => Principal(w, cred.Client));
      Explicit(auth, 4, w => w.WriteInteger(now.Ticks / 10 % 1000000));
      Explicit(auth, 5, w => w.WriteGeneralizedTime(new DateTimeOffset(now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond))), true));
      auth.PopSequence();
      auth.PopSequence(app2);
      byte[] sealedAuth = KerberosCrypto.Encrypt(cred.EType, cred.Key, 11, auth.Encode());

      var w = new AsnWriter(AsnEncodingRules.DER);
      Asn1Tag app14 = new Asn1Tag(TagClass.Application, 14, true);
      w.PushSequence(app14);
      w.PushSequence();
      Explicit(w, 0, x => x.WriteInteger(5));
      Explicit(w, 1, x => x.WriteInteger(14));
      Explicit(w, 2, x => x.WriteBitString(new byte[4]));
      Explicit(w, 3, x => x.WriteEncodedValue(cred.Ticket));
      Explicit(w, 4, x =>
      {
        x.PushSequence();
        Explicit(x, 0, y => y.WriteInteger(cred.EType));
        Explicit(x, 2, y => y.WriteOctetString(sealedAuth));
        x.PopSequence();
      });
      w.PopSequence();
      w.PopSequence(app14);
      return w.Encode();
    }

    static void Explicit(AsnWriter w, int tag, Action<AsnWriter> inner)
    {
      Asn1Tag t = new Asn1Tag(TagClass.ContextSpecific, tag, true);
      w.PushSequence(t);
      inner(w);
      w.PopSequence(t);
    }

    static void GeneralString(AsnWriter w, string s)
    {
      // GeneralString (universal 27), which AsnWriter has no writer for: written as its DER encoding
      byte[] value = System.Text.Encoding.UTF8.GetBytes(s);
      var tlv = new List<byte> { 0x1B };
      if (value.Length < 0x80)
        tlv.Add((byte)value.Length);
      else
        tlv.AddRange(new byte[] { 0x82, (byte)(value.Length >> 8), (byte)value.Length });
      tlv.AddRange(value);
      w.WriteEncodedValue(tlv.ToArray());
    }

    static void Principal(AsnWriter w, CachedPrincipal p)
    {
      w.PushSequence();
      Explicit(w, 0, x => x.WriteInteger(p.NameType));
      Explicit(w, 1, x =>
      {
        x.PushSequence();
        foreach (string n in p.Names)
          GeneralString(x, n);
        x.PopSequence();
      });
      w.PopSequence();
    }

    public void Dispose()
    {
      Cache?.Dispose();
    }
  }
}
