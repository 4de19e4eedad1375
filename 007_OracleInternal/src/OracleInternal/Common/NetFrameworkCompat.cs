#if NETFRAMEWORK
using System;

namespace OracleInternal
{
  /// <summary>
  /// The members of newer runtimes that the driver calls and .NET Framework 4.8 lacks, as static
  /// extensions of the same types so the calls compile unchanged for net48.
  /// </summary>
  internal static class NetFrameworkCompat
  {
    extension(float)
    {
      internal static bool IsFinite(float f) => !float.IsNaN(f) && !float.IsInfinity(f);
    }

    extension(double)
    {
      internal static bool IsFinite(double d) => !double.IsNaN(d) && !double.IsInfinity(d);
    }

    extension(BitConverter)
    {
      internal static int SingleToInt32Bits(float value) => BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
    }
  }
}
#endif
