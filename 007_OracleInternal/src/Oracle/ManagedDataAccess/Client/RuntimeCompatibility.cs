using System;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary> 
  /// Allows per-environment feature testing. 
  /// </summary>
  internal static class RuntimeCompatibility
  {
    /// <summary> 
    /// Same as Environment.Version.Major >= 11. 
    /// </summary>
    internal static readonly bool IsNet11OrLater = Environment.Version.Major >= 11;
  }
}
