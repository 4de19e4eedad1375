/*
 * Feeds hand-built, JWT-shaped tokens to OracleAccessToken.ParseDBToken. It checks the subject,
 * expiry and jwk read from the payload, and the OracleException numbers thrown for an expired
 * token and for a token without dots.
 */
using System;
using System.Text;
using Oracle.DataAccess.Client;
using Xunit;

namespace OracleDataAccess.Tests
{
    public class AccessTokenTests
    {
        static string Base64Url(string json)
        {
            // Base64url as JWTs use it: trailing '=' padding is removed, and '+' and '/' become
            // '-' and '_'.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        static char[] Jwt(string payloadJson)
        {
            // Header, payload and signature joined by the dots the parser splits on. The signature
            // part is always the same fixed text.
            return (Base64Url("{\"alg\":\"RS256\"}") + "." + Base64Url(payloadJson) + ".c2ln").ToCharArray();
        }

        [Fact]
        public void ParsesSubExpAndJwk()
        {
            // One hour ahead, in whole Unix seconds, so the round trip through expires compares
            // exactly.
            long exp = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds();
            char[] token = Jwt("{\"sub\":\"scott\",\"exp\":" + exp + ",\"jwk\":\"k???\"}");
            Assert.Contains('_', token);   // the payload needs base64url decoding

            OracleAccessToken.ParseDBToken(token, out string sub, out DateTimeOffset expires, out string jwk);

            Assert.Equal("scott", sub);
            Assert.Equal(exp, expires.ToUnixTimeSeconds());
            Assert.Equal("k???", jwk);
        }

        [Fact]
        public void ExpiredTokenIsRefused()
        {
            long exp = DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();
            OracleException e = Assert.Throws<OracleException>(() =>
                OracleAccessToken.ParseDBToken(Jwt("{\"sub\":\"scott\",\"exp\":" + exp + "}"), out _, out _, out _));
            Assert.Equal(25708, e.Number);
        }

        [Fact]
        public void TokenWithoutDotsIsInvalid()
        {
            OracleException e = Assert.Throws<OracleException>(() =>
                OracleAccessToken.ParseDBToken("eyAdlQAqUbUxI453fGA3".ToCharArray(), out _, out _, out _));
            Assert.Equal(25707, e.Number);
        }
    }
}
