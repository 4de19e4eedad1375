using System.Collections.Generic;

namespace OracleInternal.Common
{
  /// <summary>
  /// Orders UTF-8 byte arrays byte by byte (unsigned), a shorter array before a longer one with
  /// the same start: the order of the strings' code points.
  /// </summary>
  internal sealed class Utf8ByteArrayComparer : IComparer<byte[]>
  {
    internal static readonly Utf8ByteArrayComparer Instance = new Utf8ByteArrayComparer();

    Utf8ByteArrayComparer() { }

    public int Compare(byte[] x, byte[] y)
    {
      if (ReferenceEquals(x, y)) return 0;
      if (x == null) return -1;
      if (y == null) return 1;
      int n = x.Length < y.Length ? x.Length : y.Length;
      for (int i = 0; i < n; i++)
        if (x[i] != y[i])
          return x[i] < y[i] ? -1 : 1;
      return x.Length.CompareTo(y.Length);
    }
  }
}
