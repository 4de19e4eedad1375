/*
 * Runs a browser-based OCI login and turns its result into a session-token authentication
 * provider. GetSessionTokenProvider starts a local HttpListener, makes an RSA key pair, opens the
 * login page with the public key and the listener as redirect target, and then blocks on a shared
 * ManualResetEvent. OnContext serves a script to the browser, takes the tokens the script sends
 * back to /token, stores them in static fields and sets the event. The session token's claims, the
 * key pair and the region then build the provider. The token fields and the event are static, so
 * every call shares them.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Threading;
using System.Collections.Generic;

using Oci.Common;
using Oci.Common.Auth;
using Oci.Common.Utils;

using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;

using static OracleInternal.Common.ProviderConfig;
using OracleInternal.Common;
using Trace = OracleInternal.Common.Trace;

namespace Oracle.ManagedDataAccess.Oci
{
  internal static class OciInteractiveAuthentication
  {
    #region Private Fields

    /// <summary>
    /// Written by OnContext from the security_token query parameter and read after the event fires;
    /// it is null when the redirect carried no such parameter.
    /// </summary>
    private static string m_sessionToken = string.Empty;
    /// <summary>
    /// Read only by GetIssuerRegion, and only when the caller gave no region.
    /// </summary>
    private static string m_idToken = string.Empty;
    /// <summary>
    /// Starts unsignaled; OnContext sets it once both tokens are stored.
    /// </summary>
    private static ManualResetEvent m_manualResetEvent = new(false);

    /// <summary>
    /// Served for the root path. The tokens arrive in the URL fragment, which a browser never sends
    /// to a server, so the script drops the leading '#' and resends the fragment as the query
    /// string of a GET to /token, which OnContext then parses.
    /// </summary>
    private static byte[] SCRIPT_RESPONSE = Encoding.UTF8.GetBytes(
      "<script type='text/javascript'>\n" +
      "  hash = window.location.hash\n" +
      "  \n" +
      "  // remove leading '#' so that python can detect it\n" +
      "  if (hash[0] === '#') {\n" +
      "      hash = hash.substr(1)\n" +
      "  }\n" +
      "  \n" +
      "  \n" +
      "  function reqListener () {\n" +
      "      document.write('Authorization completed! Please close this window and return to your application.')\n" +
      "  }\n" +
      "  \n" +
      "  var oReq = new XMLHttpRequest();\n" +
      "  oReq.addEventListener(\"load\", reqListener);\n" +
      "  oReq.open(\"GET\", \"/token?\" + hash);\n" +
      "  oReq.send();\n" +
      "</script>");

    #endregion

    #region Internal Methods

    /// <summary>
    /// Blocks until the browser login finishes, then returns a provider that signs with a key pair
    /// made for this call. The listener starts before the browser opens, so the redirect finds
    /// something listening. When region is null, the login host defaults to
    /// login.oci.oraclecloud.com, and the region is later read from the id token.
    /// </summary>
    public static SessionTokenAuthenticationDetailsProvider GetSessionTokenProvider(Region region, string tenancyName = null)
    {
      if (m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.GetSessionToken);
      }

      Uri redirectAddress = new UriBuilder(Uri.UriSchemeHttp, "localhost", 8181).Uri;
      // The listener travels as the IAsyncResult's AsyncState, which is how the finally block
      // reaches it to close it.
      IAsyncResult responseAsyncResult = AcceptRedirect(redirectAddress);

      try
      {
        AsymmetricCipherKeyPair cipherKeyPair = GenerateKeyPair();
        OpenBrowser(region, tenancyName, (RsaKeyParameters)cipherKeyPair.Public, redirectAddress);
        // There is no timeout, so this waits until a /token request is handled.
        m_manualResetEvent.WaitOne();

        if (m_sessionToken == null)
          throw new System.IO.InvalidDataException("missing security_token");

        // The id token's issuer_region claim names the region only when the caller passed none.
        region ??= GetIssuerRegion();

        return CreateSessionTokenAuthDetailsProvider(m_sessionToken, cipherKeyPair, region);
      }
      finally
      {
        // The listener is closed on success and on failure, which frees port 8181 for a later
        // call.
        HttpListener httpListener = (HttpListener)responseAsyncResult.AsyncState;

        if (httpListener != null && httpListener.IsListening)
        {
          httpListener.Close();
        }

        // Returns the event to unsignaled so the next call waits for its own redirect.
        m_manualResetEvent.Reset();
      }
    }

    #endregion

    #region Private Methods

    // Launch a local HTTP server to receive the redirect from IDCS.
    private static IAsyncResult AcceptRedirect(Uri redirectAddress)
    {
      if (m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.AcceptRedirect);
      }

      try
      {
        HttpListener httpListener = new();
        httpListener.Prefixes.Add(redirectAddress.AbsoluteUri);
        httpListener.Start();
        // Returns at once; OnContext runs when the first request arrives and gets the listener as
        // its state.
        return httpListener.BeginGetContext(OnContext, httpListener);
      }
      catch (Exception e)
      {
        if (m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.AcceptRedirect, $"Faild to start HttpListener server on http://localhost:8181{Environment.NewLine}{e}");
        }

        // Rethrowing makes GetSessionTokenProvider fail before any key is made or browser is
        // opened.
        throw;
      }
      finally
      {
        if (m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.AcceptRedirect);
        }
      }
    }

    // HTTP server callback, that sends HTML JS to parse URL fragment in a browser.
    // Also processes the request that carries the session token.
    private static void OnContext(IAsyncResult ar)
    {
      if (m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.OnContext);
      }

      try
      {
        HttpListener httpListener = (HttpListener)ar.AsyncState;

        // After Close, IsListening is false, so a callback that runs then does nothing.
        if (httpListener.IsListening)
        {
          HttpListenerContext context = httpListener.EndGetContext(ar);
          HttpListenerRequest request = context.Request;

          // The first request is the browser landing on the redirect address, whose fragment stays
          // client-side, so RawUrl is just "/".
          if (request.RawUrl == "/")
          {
            HttpListenerResponse response = context.Response;
            response.ContentLength64 = SCRIPT_RESPONSE.Length;
            Stream outputStream = response.OutputStream;
            outputStream.Write(SCRIPT_RESPONSE, offset: 0, SCRIPT_RESPONSE.Length);
            outputStream.Close();

            // After sending the response, wait for the browser to send the parsed URL fragment
            httpListener.BeginGetContext(OnContext, httpListener);
          }
          else if (request.RawUrl.Contains("/token?"))
          {
            // The fragment resent by the script arrives here as a query string, for example
            // /token?security_token=...&id_token=..., so each token is read as a named parameter.
            var queryStrings = request.QueryString;

            // Both tokens are written before Set, so the waiting thread reads them after WaitOne
            // returns; a login that was cancelled or failed redirects with error parameters instead,
            // and leaves them null.
            m_sessionToken = queryStrings["security_token"];
            m_idToken = queryStrings["id_token"];

            HttpListenerResponse response = context.Response;
            response.ContentLength64 = 0;
            response.StatusCode = 200;
            response.Headers.Add("Server", string.Empty);
            response.Headers.Add("Date", string.Empty);
            response.OutputStream.Close();
            response.Close();
            // Set only after the reply is closed. No new BeginGetContext is issued, so this is the
            // last request the listener handles.
            m_manualResetEvent.Set();
          }
          else
          {
            // Other paths are skipped and listening resumes, so stray requests do not end the
            // wait.
            httpListener.BeginGetContext(OnContext, httpListener);
          }
        }
      }
      catch (Exception e)
      {
        if (m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.OnContext, $"Failed to get response on HttpListener server on http://localhost:8181{Environment.NewLine}{e}");
        }

        // On this path the event is never set.
        throw;
      }
      finally
      {
        if (m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.OnContext);
        }
      }
    } //OnContext

    // Now the authentication flow is designed to authenticate the user through IDCS. So asymmetric 
    // RSA key is used. The session token obtain from the server should match with this key.
    private static AsymmetricCipherKeyPair GenerateKeyPair()
    {
      if (m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.GenerateKeyPair);
      }

      RSACryptoServiceProvider rsaServiceProvider = null;

      try
      {
        rsaServiceProvider = new RSACryptoServiceProvider(2048);
        // Turns the .NET key into BouncyCastle key objects, which the rest of the class uses for
        // the JWK, the fingerprint and the private-key supplier.
        return DotNetUtilities.GetRsaKeyPair(rsaServiceProvider);
      }
      catch (Exception e)
      {
        if (m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.GenerateKeyPair, $"Failed to generate key pair{Environment.NewLine}{e}");
        }

        throw;
      }
      finally
      {
        // Runs on every path, including after a failure.
        rsaServiceProvider?.Clear();

        if (m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.GenerateKeyPair);
        }
      }
    } //GenerateKeyPair

    // Redirect the user over to the IDCS login page. We pass the URL of the local listener 
    // as the redirect target. That listener is what will receive the security token.
    private static void OpenBrowser(Region region, string tenancyName, RsaKeyParameters publicKey, Uri redirectAddress)
    {
      if (m_bTraceLevelPrivate)
      {
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.OpenBrowser);
      }

      string urlPath = string.Empty;

      try
      {
        // With no region the host is login.oci.oraclecloud.com; otherwise, for example, region id
        // us-ashburn-1 in a realm with domain oraclecloud.com gives
        // login.us-ashburn-1.oraclecloud.com.
        string regionId = region != null ? region.RegionId : "oci";
        string domain = region != null ? region.Realm.SecondLevelDomain : "oraclecloud.com";
        urlPath = $"https://login.{regionId}.{domain}/v1/oauth2/authorize?"
                + $"action=login&client_id=iaas_console&response_type={EncodeUrlParameter("token id_token")}&nonce={EncodeUrlParameter(Guid.NewGuid().ToString())}&scope=openid&public_key={EncodeUrlParameter(Convert.ToBase64String(Encoding.UTF8.GetBytes(EncodeJwk(publicKey))))}&redirect_uri={EncodeUrlParameter($"http://{redirectAddress.Host}:{redirectAddress.Port}")}" + (tenancyName == null ? "" : "&tenant=" + EncodeUrlParameter(tenancyName));

        ProcessStartInfo processStartInfo = new()
        {
          UseShellExecute = true,
          FileName = urlPath
        };

        // UseShellExecute passes the URL to the system's default handler, which opens the browser.
        Process.Start(processStartInfo);
      }
      catch (Exception e)
      {
        if (m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.OpenBrowser, $"Failed open browser with url: {urlPath}{Environment.NewLine}{e}");
        }

        throw;
      }
      finally
      {
        if (m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.OpenBrowser);
        }
      }
    } //OpenBrowser

    /// <summary>
    /// Builds the JWK JSON by hand. BouncyCastle's ToByteArray gives big-endian two's complement,
    /// so a modulus with its top bit set gains a leading zero byte, and the values use standard
    /// base64.
    /// </summary>
    private static string EncodeJwk(RsaKeyParameters publicKey) => "{" +
               $"\"kty\": \"RSA\", \"n\": \"{Convert.ToBase64String(publicKey.Modulus.ToByteArray())}\", \"e\": \"{Convert.ToBase64String(publicKey.Exponent.ToByteArray())}\", \"kid\": \"Ignored\"" +
      "}";

    /// <summary>
    /// Spaces become '+', so "token id_token" is sent as token+id_token.
    /// </summary>
    private static string EncodeUrlParameter(string parameter) => WebUtility.UrlEncode(parameter);

    /// <summary>
    /// Tenant and user come from the session token's tenant and sub claims, and the fingerprint
    /// comes from the public key. A claim missing from the dictionary makes the indexer throw
    /// KeyNotFoundException, which is traced and rethrown like any other failure.
    /// </summary>
    private static SessionTokenAuthenticationDetailsProvider CreateSessionTokenAuthDetailsProvider(string sessionToken, AsymmetricCipherKeyPair keyPair, Region region)
    {
      try
      {
        var managementPlaneToken = ParseJwtToken(sessionToken);

        var provider = new SimpleAuthenticationDetailsProvider
        {
          Fingerprint = EncodeFingerprint((RsaKeyParameters)keyPair.Public) ?? throw new System.IO.InvalidDataException("missing " + ConfigUtils.FINGERPRINT),
          TenantId = managementPlaneToken["tenant"].ToString() ?? throw new System.IO.InvalidDataException("missing " + ConfigUtils.TENANCY),
          UserId = managementPlaneToken["sub"].ToString() ?? throw new System.IO.InvalidDataException("missing " + ConfigUtils.USER),
          PrivateKeySupplier = new PrivateKeySupplier((RsaKeyParameters)keyPair.Private),
          Region = region
        };

        return new SessionTokenAuthenticationDetailsProvider(provider, sessionToken);
      }
      catch (Exception e)
      {
        if (m_bTraceLevelPrivate)
        {
          Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Error, OracleTraceClassName.OciInteractiveAuthentication, OracleTraceFuncName.GetSessionToken, $"Failed to create SessionTokenAuthenticationDetailsProvider object.\n{e}");
        }

        throw;
      }
    } //CreateSessionTokenAuthDetailsProvider

    /// <summary>
    /// Reads issuer_region from the id token stored by OnContext, lowercases it, and resolves it as
    /// a region code or id, so IAD is looked up as iad.
    /// </summary>
    private static Region GetIssuerRegion()
    {
      var idToken = ParseJwtToken(m_idToken);
      return Region.FromRegionCodeOrId((idToken["issuer_region"].ToString() ?? throw new System.IO.InvalidDataException("id_token does not contain an issuer_region claim")).ToLower());
    }

    /// <summary>
    /// Hashes the UTF-8 PEM text of the public key with MD5 and writes the 16 bytes as lowercase
    /// hex pairs joined by colons, for example 0a:1b:..., which is 47 characters.
    /// </summary>
    private static string EncodeFingerprint(RsaKeyParameters publickey)
    {
      MD5Digest digester = new();
      byte[] data = Encoding.UTF8.GetBytes(GetPublicKeyString(publickey));

      digester.BlockUpdate(data, inOff: 0, data.Length);
      byte[] fpBytes = new byte[digester.GetDigestSize()];
      digester.DoFinal(fpBytes, outOff: 0);

      StringBuilder sb = new();
      sb.Append(fpBytes[0].ToString("x2"));

      for (int i = 1; i < fpBytes.Length; i++)
      {
        sb.Append(":");
        sb.Append(fpBytes[i].ToString("x2"));
      }
      return sb.ToString();
    } //EncodeFingerprint

    /// <summary>
    /// The payload is the second dot-separated segment of the JWT. Values deserialize as
    /// JsonElement, which is why callers use ToString to get the claim text.
    /// </summary>
    private static Dictionary<string, object> ParseJwtToken(string sessionToken)
    {
      string payload = sessionToken.Split('.')[1];
      return JsonSerializer.Deserialize<Dictionary<string, object>>(ParseBase64WithoutPadding(payload));
    }

    /// <summary>
    /// Turns base64url into standard base64 and restores padding. A length of 22 (remainder 2) gets
    /// "==" and 23 gets "="; with a remainder of 1 nothing is added, and FromBase64String throws.
    /// </summary>
    private static byte[] ParseBase64WithoutPadding(string base64)
    {
      base64 = base64.Replace('-', '+').Replace('_', '/');

      switch (base64.Length % 4)
      {
        case 2:
          base64 += "==";
          break;
        case 3:
          base64 += "=";
          break;
      }
      return Convert.FromBase64String(base64);
    } //ParseBase64WithoutPadding

    /// <summary>
    /// Produces the PEM text that EncodeFingerprint hashes.
    /// </summary>
    private static string GetPublicKeyString(RsaKeyParameters publickey)
    {
      StringWriter sw = new();
      new PemWriter(sw).WriteObject(publickey);
      sw.Flush();
      return sw.ToString();
    }

    #endregion
  } //OciInteractiveAuthentication
}
