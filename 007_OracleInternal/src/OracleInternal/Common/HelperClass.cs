using System;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>
  /// Checks shared by the configuration and token providers on file locations they are given.
  /// </summary>
  internal static partial class HelperClass
  {
    /// <summary>
    /// A file location a configuration names for attribute attrName is accepted when it is a
    /// rooted local path: relative paths and UNC or device paths are refused.
    /// </summary>
    internal static bool CheckForFileSecurity(string location, string attrName)
    {
      if (string.IsNullOrWhiteSpace(location))
        return false;

      string path = location.Trim().Trim('"');
      return CheckForUncFilePath(path, attrName, false, false) && Path.IsPathRooted(path);
    }

    /// <summary>
    /// Whether path is acceptable with respect to network (UNC) form: a UNC path passes only with
    /// bAllowUnc; otherwise it is refused, by an ArgumentException when bThrow.
    /// </summary>
    internal static bool CheckForUncFilePath(string path, string attrName, bool bAllowUnc, bool bThrow)
    {
      if (bAllowUnc || string.IsNullOrEmpty(path))
        return true;

      string trimmed = path.Trim().Trim('"');
      if (!trimmed.StartsWith(@"\\", StringComparison.Ordinal) && !trimmed.StartsWith("//", StringComparison.Ordinal))
        return true;

      if (ProviderConfig.m_bTraceLevelPublic)
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.CommonConfigProvider,
          OracleTraceFuncName.CheckForFileSecurity, attrName + ": network paths are not allowed");
      if (bThrow)
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_STR_INVALID_VALUE, attrName));
      return false;
    }
  }
}
