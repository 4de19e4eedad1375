/*
 * Writes a krb5.conf and an MIT credentials cache by hand, then calls AnoKerberos.Authenticate. It
 * checks that the cached session key comes back and that the AP-REQ carries the cached ticket
 * bytes unchanged. The helpers write big-endian integers and length-prefixed byte strings.
 * WriteCache lays out the header, the default principal and one credential in the order the cache
 * format uses.
 */
using System;
using System.Formats.Asn1;
using System.IO;
using System.Text;
using Oracle.ManagedDataAccess.Kerberos;
using Xunit;

namespace DriverPlugins.Tests
{
  /// <summary>
  /// 004: a service ticket for SN/Host from krb5.conf and an MIT ticket cache (written here, as
  /// kinit/kvno would leave it): the AP-REQ bytes carry the cached ticket, the session key comes out.
  /// </summary>
  public class KerberosTests : IDisposable
  {
    readonly string m_dir = Directory.CreateTempSubdirectory("krb5").FullName;

    public void Dispose() => Directory.Delete(m_dir, true);

    static void U16(BinaryWriter w, int v) { w.Write((byte)(v >> 8)); w.Write((byte)v); }
    /// <summary>
    /// Writes a 32-bit big-endian value as two 16-bit halves, high half first. Data prefixes its
    /// bytes with such a length.
    /// </summary>
    static void U32(BinaryWriter w, long v) { U16(w, (int)(v >> 16) & 0xffff); U16(w, (int)v & 0xffff); }
    static void Data(BinaryWriter w, byte[] b) { U32(w, b.Length); w.Write(b); }
    static void Principal(BinaryWriter w, string realm, params string[] names)
    {
      // The leading 1 is the name type, followed by the component count, the realm and each
      // component. The service principal passes two components, the service and the host.
      U32(w, 1); U32(w, names.Length); Data(w, Encoding.UTF8.GetBytes(realm));
      foreach (string n in names) Data(w, Encoding.UTF8.GetBytes(n));
    }

    // A credentials cache (version 0x0504) with one service ticket for oracle/db.example.com.
    string WriteCache(byte[] sessionKey, byte[] ticket)
    {
      string path = Path.Combine(m_dir, "krb5cc");
      using var w = new BinaryWriter(File.Create(path));
      // The cache version, then a header section of length 0.
      U16(w, 0x0504); U16(w, 0);
      // The cache's default principal, followed by the credential's client and server principals.
      Principal(w, "EXAMPLE.COM", "scott");
      Principal(w, "EXAMPLE.COM", "scott");
      Principal(w, "EXAMPLE.COM", "oracle", "db.example.com");
      // The key type code and the key bytes. The test later expects exactly these bytes back as
      // the session key.
      U16(w, 18); Data(w, sessionKey);
      long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
      // Auth, start, end and renew-till times: valid from now for one hour, with renew-till left
      // at 0.
      U32(w, now); U32(w, now); U32(w, now + 3600); U32(w, 0);
      // The is_skey byte and ticket flags, then counts of 0 addresses and 0 authorization entries.
      w.Write((byte)0); U32(w, 0); U32(w, 0); U32(w, 0);
      // The ticket bytes, then an empty second ticket.
      Data(w, ticket); Data(w, new byte[0]);
      return path;
    }

    [Fact]
    public void ServiceTicketFromCacheGivesApReqAndSessionKey()
    {
      string conf = Path.Combine(m_dir, "krb5.conf");
      // The default realm differs from the cache's realm, so the service realm must come from the
      // domain_realm mapping of the host's domain.
      File.WriteAllText(conf, "[libdefaults]\n  default_realm = OTHER.ORG\n[domain_realm]\n  .example.com = EXAMPLE.COM\n");
      byte[] key = new byte[32];
      // A seeded Random makes the 32-byte key the same on every run.
      new Random(1).NextBytes(key);
      var t = new AsnWriter(AsnEncodingRules.DER);
      // A minimal DER value under application tag 1. Only its exact bytes are compared later, not
      // its content.
      t.PushSequence(new Asn1Tag(TagClass.Application, 1, true));
      t.WriteOctetString(Encoding.ASCII.GetBytes("ticket-from-kdc"));
      t.PopSequence(new Asn1Tag(TagClass.Application, 1, true));
      byte[] ticket = t.Encode();
      string cache = WriteCache(key, ticket);

      byte[] apReq = AnoKerberos.Authenticate("FILE:" + conf, "FILE:" + cache, "oracle", "db.example.com", out byte[] sessionKey);

      Assert.Equal(key, sessionKey);
      // Unwraps the application-14 outer sequence and its inner sequence. It then checks field [0]
      // is 5 and field [1] is 14, skips field [2], and compares field [3] with the cached ticket
      // bytes.
      var r = new AsnReader(apReq, AsnEncodingRules.DER).ReadSequence(new Asn1Tag(TagClass.Application, 14, true)).ReadSequence();
      Assert.True(r.ReadSequence(new Asn1Tag(TagClass.ContextSpecific, 0, true)).TryReadInt32(out int pvno) && pvno == 5);
      Assert.True(r.ReadSequence(new Asn1Tag(TagClass.ContextSpecific, 1, true)).TryReadInt32(out int type) && type == 14);
      r.ReadSequence(new Asn1Tag(TagClass.ContextSpecific, 2, true));
      Assert.Equal(ticket, r.ReadSequence(new Asn1Tag(TagClass.ContextSpecific, 3, true)).ReadEncodedValue().ToArray());
    }
  }
}
