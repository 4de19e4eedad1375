/*
 * Loads certificates into wallet objects (PKCS#12, PEM, SSO) and checks which certificate and
 * credential slots they fill, that they keep copies of the data, that modification flags follow
 * content, and that read-only and empty input behave as expected.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace ManagedDataAccess.Tests
{
  public class WalletTests
  {
    /// <summary>
    /// Builds a self-signed RSA 2048 certificate valid from one day before now to one day after, so
    /// it is current when used.
    /// </summary>
    static X509Certificate2 MakeCertificate()
    {
      using (RSA rsa = RSA.Create(2048))
      {
        CertificateRequest request = new CertificateRequest("CN=wallet-test", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
      }
    }

    [Fact]
    public void P12FileFillsCertificateAndCredentialSlots()
    {
      X509Certificate2 cert = MakeCertificate();
      // The PFX is protected with the same password that is then passed to Set.
      byte[] pfx = cert.Export(X509ContentType.Pfx, "secret");

      // The credential flags are combined, so one call fills the TCPS certificate slot and both
      // the SEPS and WSPA credential slots.
      OracleP12 p12 = new OracleP12().Set(pfx, OracleCertificateFunctionality.TCPS, OracleCredentialFunctionality.SEPS | OracleCredentialFunctionality.WSPA,
        OracleOpaqueString.NewOracleOpaqueString("secret"));

      var stored = p12.m_certsAndCreds.GetCertificate(OracleCertificateFunctionality.TCPS);
      // Assert.Same shows that the three slots share one stored object, not three copies.
      Assert.Same(stored, p12.m_certsAndCreds.GetCredential(OracleCredentialFunctionality.SEPS));
      Assert.Same(stored, p12.m_certsAndCreds.GetCredential(OracleCredentialFunctionality.WSPA));
      // Slots that were not named in Set stay empty.
      Assert.False(p12.m_certsAndCreds.ContainsCertificate(OracleCertificateFunctionality.WSS));
      Assert.False(p12.m_certsAndCreds.ContainsCredential(OracleCredentialFunctionality.LDAPSA));

      // The stored bytes are the wallet file, which opens with the stored password.
      X509Certificate2 loaded = new X509Certificate2(stored.Bytes, stored.Passw.GetString());
      Assert.Equal(cert.Thumbprint, loaded.Thumbprint);

      // Once read-only, Set is refused.
      p12.MakeReadOnly();
      // After MakeReadOnly, any further Set throws OracleException.
      Assert.Throws<OracleException>(() => p12.Set(pfx, OracleCertificateFunctionality.WSS, OracleCredentialFunctionality.None));
    }

    [Fact]
    public void PemAndSsoTrackChanges()
    {
      X509Certificate2 cert = MakeCertificate();
      string pem = cert.ExportCertificatePem();

      // All includes LDAPS, so that slot is filled along with the others.
      OraclePEM oraclePem = new OraclePEM().Set(pem, OracleCertificateFunctionality.All);
      Assert.True(oraclePem.m_certsAndCreds.ContainsCertificate(OracleCertificateFunctionality.LDAPS));
      Assert.True(oraclePem.m_certsAndCreds.m_bCertificateModified);

      // Setting the same content again is not a change.
      oraclePem.m_certsAndCreds.ResetModified();
      // string.Copy gives a distinct instance with equal text, so the unchanged flag shows that
      // content is compared, not references.
      oraclePem.Set(string.Copy(pem), OracleCertificateFunctionality.TCPS);
      Assert.False(oraclePem.m_certsAndCreds.m_bCertificateModified);

      // SSO keeps its own copy of the bytes.
      byte[] raw = cert.Export(X509ContentType.Cert);
      OracleSSO sso = new OracleSSO().Set(raw, OracleCertificateFunctionality.TCPS, OracleCredentialFunctionality.None);
      // Changing the caller's array after Set leaves the stored bytes as they were, which proves
      // they were copied.
      raw[0] ^= 0xFF;
      Assert.NotEqual(raw, sso.m_certsAndCreds.GetCertificate(OracleCertificateFunctionality.TCPS).Bytes);

      // Empty data removes what the functionality held.
      sso.Update(null, OracleCertificateFunctionality.TCPS, OracleCredentialFunctionality.None);
      Assert.False(sso.m_certsAndCreds.ContainsCertificate(OracleCertificateFunctionality.TCPS));
    }
  }
}
