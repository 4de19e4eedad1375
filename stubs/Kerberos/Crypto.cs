// Stand-in part of Kerberos.NET (not served): the RFC 3961/3962 encryption the client stand-in needs
// to seal an authenticator with a session key (aes128-cts-hmac-sha1-96 = 17, aes256-cts-hmac-sha1-96 = 18).
using System;
using System.Security.Cryptography;

namespace Kerberos.NET.Crypto
{
  public static class KerberosCrypto
  {
    public static byte[] Encrypt(int etype, byte[] key, int usage, byte[] plaintext)
    {
      // Only etypes 17 and 18, each with a key of its own length, are accepted here. Kerberos.NET
      // also handles other types, such as RC4-HMAC (23) and the SHA-2 AES types (19, 20).
      if ((etype != 17 || key.Length != 16) && (etype != 18 || key.Length != 32))
        throw new NotSupportedException("Encryption type " + etype + " is not supported by the stand-in.");
      byte[] ke = DeriveKey(key, usage, 0xAA);
      byte[] ki = DeriveKey(key, usage, 0x55);
      byte[] data = new byte[16 + plaintext.Length];
      RandomNumberGenerator.Fill(data.AsSpan(0, 16));
      plaintext.CopyTo(data, 16);
      byte[] cipher = CtsEncrypt(ke, data);
      byte[] mac;
      using (var hmac = new HMACSHA1(ki))
        mac = hmac.ComputeHash(data);
      byte[] result = new byte[cipher.Length + 12];
      cipher.CopyTo(result, 0);
      Array.Copy(mac, 0, result, cipher.Length, 12);
      return result;
    }

    static byte[] DeriveKey(byte[] key, int usage, byte kind)
    {
      byte[] constant = { (byte)(usage >> 24), (byte)(usage >> 16), (byte)(usage >> 8), (byte)usage, kind };
      byte[] block = NFold(constant, 16);
      byte[] derived = new byte[key.Length];
      using (Aes aes = Aes.Create())
      {
        aes.Key = key;
        for (int n = 0; n < derived.Length; n += 16)
        {
          block = aes.EncryptEcb(block, PaddingMode.None);
          Array.Copy(block, 0, derived, n, Math.Min(16, derived.Length - n));
        }
      }
      return derived;
    }

    // n-fold of RFC 3961 section 5.1
    static byte[] NFold(byte[] input, int outBytes)
    {
      int inBytes = input.Length;
      int lcm = outBytes * inBytes / Gcd(outBytes, inBytes);
      byte[] result = new byte[outBytes];
      int carry = 0;
      for (int i = lcm - 1; i >= 0; i--)
      {
        int msbit = (((inBytes << 3) - 1) + (((inBytes << 3) + 13) * (i / inBytes)) + ((inBytes - (i % inBytes)) << 3)) % (inBytes << 3);
        carry += (((input[((inBytes - 1) - (msbit >> 3)) % inBytes] << 8) | input[(inBytes - (msbit >> 3)) % inBytes]) >> ((msbit & 7) + 1)) & 0xff;
        carry += result[i % outBytes];
        result[i % outBytes] = (byte)carry;
        carry >>= 8;
      }
      for (int i = outBytes - 1; carry != 0 && i >= 0; i--)
      {
        carry += result[i];
        result[i] = (byte)carry;
        carry >>= 8;
      }
      return result;
    }

    static int Gcd(int a, int b) => b == 0 ? a : Gcd(b, a % b);

    // AES CBC with ciphertext stealing (RFC 3962): zero IV, last two blocks swapped
    static byte[] CtsEncrypt(byte[] key, byte[] data)
    {
      using Aes aes = Aes.Create();
      aes.Key = key;
      if (data.Length == 16)
        return aes.EncryptEcb(data, PaddingMode.None);
      int padded = (data.Length + 15) / 16 * 16;
      byte[] input = new byte[padded];
      data.CopyTo(input, 0);
      byte[] cbc = aes.EncryptCbc(input, new byte[16], PaddingMode.None);
      int lastLen = data.Length - (padded - 16);
      byte[] output = new byte[data.Length];
      Array.Copy(cbc, 0, output, 0, padded - 32);
      Array.Copy(cbc, padded - 16, output, padded - 32, 16);
      Array.Copy(cbc, padded - 32, output, padded - 16, lastLen);
      return output;
    }
  }
}
