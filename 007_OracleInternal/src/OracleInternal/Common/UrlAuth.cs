using System;
using System.Collections.Generic;
using System.Security;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>
  /// Base of the credentials a provider plug-in builds from a URL's authentication parameters
  /// to reach its cloud service. The static helpers read one parameter: from the URL when given
  /// there (secure values are held as OracleOpaqueString), else from an environment variable.
  /// </summary>
  internal abstract class UrlAuth
  {
    internal static bool IsAuthValueFromAuthParamExist(string[] paramList, Dictionary<string, object> authParameters, string name)
    {
      return authParameters != null && authParameters.ContainsKey(name);
    }

    /// <summary>
    /// The parameter's value as text, or null when the URL does not give it.
    /// </summary>
    internal static string GetAuthValueFromAuthParam(string[] paramList, Dictionary<string, object> authParameters, string name)
    {
      object value;
      if (authParameters == null || !authParameters.TryGetValue(name, out value) || value == null)
        return null;
      OracleOpaqueString opaque = value as OracleOpaqueString;
      return opaque != null ? opaque.GetString() : value.ToString();
    }

    internal static string GetAuthValueFromAuthParamAndEnv(string[] paramList, Dictionary<string, object> authParameters, string name, string envVarName)
    {
      string value = GetAuthValueFromAuthParam(paramList, authParameters, name);
      return !string.IsNullOrEmpty(value) ? value : Environment.GetEnvironmentVariable(envVarName);
    }

    /// <summary>
    /// Same as GetAuthValueFromAuthParamAndEnv, as a read-only SecureString; null when neither
    /// source gives a value.
    /// </summary>
    internal static SecureString GetSecuredAuthValueFromAuthParamAndEnv(string[] paramList, Dictionary<string, object> authParameters, string name, string envVarName)
    {
      string value = GetAuthValueFromAuthParamAndEnv(paramList, authParameters, name, envVarName);
      if (value == null)
        return null;
      SecureString secure = new SecureString();
      foreach (char c in value)
        secure.AppendChar(c);
      secure.MakeReadOnly();
      return secure;
    }
  }
}
