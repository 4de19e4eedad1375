/*
 * Holds secret text in a private char array that is copied on the way in and on the way out
 * through GetChars, so callers never share its buffer. The factory methods turn null input into a
 * null instance, and both Equals and GetHashCode compare by content. MakeReadOnly blocks only
 * Clear, which overwrites the characters with zeros in place.
 */
using System;
using System.Text;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// Holds a secret (password, token, options) as characters kept out of interned strings; it
  /// can be made read-only and compares by value.
  /// </summary>
  public sealed class OracleOpaqueString : IEquatable<OracleOpaqueString>
  {
    char[] m_chars;
    bool m_bReadOnly;

    internal OracleOpaqueString(char[] chars)
    {
      // Clones the input, so later changes to the caller's array do not reach the stored text;
      // null becomes an empty array, so Length is 0 instead of throwing.
      m_chars = chars == null ? new char[0] : (char[])chars.Clone();
    }

    internal static OracleOpaqueString NewOracleOpaqueString(string value)
    {
      return value == null ? null : new OracleOpaqueString(value.ToCharArray());
    }

    internal static OracleOpaqueString NewOracleOpaqueString(char[] value)
    {
      return value == null ? null : new OracleOpaqueString(value);
    }

    /// <summary>Copies a SecureString's characters; bDispose disposes the SecureString afterwards.</summary>
    internal static OracleOpaqueString NewOracleOpaqueString(System.Security.SecureString value, bool bDispose)
    {
      if (value == null)
        return null;
      // Copies the SecureString into unmanaged memory as UTF-16; the number of chars to read comes
      // from value.Length.
      IntPtr p = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(value);
      char[] chars = new char[value.Length];
      try
      {
        System.Runtime.InteropServices.Marshal.Copy(p, chars, 0, chars.Length);
        return new OracleOpaqueString(chars);
      }
      finally
      {
        // Runs after the constructor has already cloned chars, so zeroing this local buffer and
        // freeing the unmanaged copy leave the returned object intact; it also runs if the copy
        // throws.
        Array.Clear(chars, 0, chars.Length);
        System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(p);
        if (bDispose)
          value.Dispose();
      }
    }

    internal void MakeReadOnly() { m_bReadOnly = true; }

    internal bool IsReadOnly { get { return m_bReadOnly; } }

    internal int Length { get { return m_chars.Length; } }

    internal string GetString() { return new string(m_chars); }

    /// <summary>
    /// Returns a copy, so clearing the returned array does not clear the held text.
    /// </summary>
    internal char[] GetChars() { return (char[])m_chars.Clone(); }

    internal byte[] GetBytes(Encoding encoding) { return encoding.GetBytes(m_chars); }

    internal OracleOpaqueString Trim()
    {
      return new OracleOpaqueString(GetString().Trim().ToCharArray());
    }

    internal void Clear()
    {
      if (m_bReadOnly)
        throw new InvalidOperationException(OracleInternal.Common.OracleStringResourceManager.GetErrorMesg(
          OracleInternal.Common.ResourceStringConstants.OBJECT_READ_ONLY));
      Array.Clear(m_chars, 0, m_chars.Length);
    }

    public bool Equals(OracleOpaqueString other)
    {
      // A null other or a different length gives false; otherwise the comparison stops at the
      // first differing char.
      if (other == null || other.m_chars.Length != m_chars.Length)
        return false;
      for (int i = 0; i < m_chars.Length; i++)
        if (m_chars[i] != other.m_chars[i])
          return false;
      return true;
    }

    public override bool Equals(object obj) { return Equals(obj as OracleOpaqueString); }

    internal static bool Equals(OracleOpaqueString a, OracleOpaqueString b)
    {
      // Two nulls count as equal here, unlike the instance Equals, which returns false for a null
      // argument.
      if (ReferenceEquals(a, b)) return true;
      if (a == null || b == null) return false;
      return a.Equals(b);
    }

    public override int GetHashCode()
    {
      // Example: "ab" gives 17*31+97 = 624, then 624*31+98 = 19442; long strings wrap around in
      // int arithmetic unless checked arithmetic is on.
      int h = 17;
      foreach (char c in m_chars)
        h = h * 31 + c;
      return h;
    }
  }

  internal static class OracleOpaqueStringExtensions
  {
    /// <summary>True for no string (null) or an empty one.</summary>
    internal static bool IsNull(this OracleOpaqueString s)
    {
      // Being an extension method, it also works on a null reference. A cleared string keeps its
      // length, so it does not count as null here.
      return s == null || s.Length == 0;
    }
  }
}
