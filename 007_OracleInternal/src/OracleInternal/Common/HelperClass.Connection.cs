/*
 * Maps token authentication names between their written forms and OracleTokenAuth, and strips one
 * pair of enclosing quotes from a setting value.
 */
using System;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  /// <summary>Token authentication names (TOKEN_AUTH values) and quoted values of the connection settings.</summary>
  internal static partial class HelperClass
  {
    // TOKEN_AUTH values as sqlnet.ora and connect descriptors spell them.
    static readonly string[,] s_tokenAuthNames =
    {
      { "OAUTH", "OAuth" }, { "OCI_TOKEN", "OciToken" }, { "OCI_API_KEY", "OciApiKey" },
      { "OCI_INSTANCE_PRINCIPAL", "OciInstancePrincipal" }, { "OCI_RESOURCE_PRINCIPAL", "OciResourcePrincipal" },
      { "OCI_DELEGATION_TOKEN", "OciDelegationToken" }, { "OCI_INTERACTIVE", "OciInteractive" }, { "OCI_DEFAULT", "OciDefault" },
      { "AZURE_SERVICE_PRINCIPAL", "AzureServicePrincipal" }, { "AZURE_MANAGED_IDENTITY", "AzureManagedIdentity" },
      { "AZURE_INTERACTIVE", "AzureInteractive" }, { "AZURE_DEVICE_CODE", "AzureDeviceCode" }, { "AZURE_DEFAULT", "AzureDefault" },
      { "DISABLED", "Disabled" }
    };

    /// <summary>
    /// Strips the quotes, trims, and matches either spelling without regard to case, then parses
    /// the enum-style name. For example, "'oci_token'" becomes "oci_token", which matches the
    /// OCI_TOKEN row, and Enum.TryParse("OciToken") succeeds. An unknown value returns false with
    /// result left as Disabled.
    /// </summary>
    internal static bool GetTokenAuthEnumFromString(string value, out OracleTokenAuth result)
    {
      result = OracleTokenAuth.Disabled;
      string v = RemoveSingleAndDoubleQuotes(value).Trim();
      for (int i = 0; i < s_tokenAuthNames.GetLength(0); i++)
        if (string.Equals(v, s_tokenAuthNames[i, 0], StringComparison.OrdinalIgnoreCase)
            || string.Equals(v, s_tokenAuthNames[i, 1], StringComparison.OrdinalIgnoreCase))
          return Enum.TryParse(s_tokenAuthNames[i, 1], out result);
      return false;
    }

    /// <summary>
    /// The reverse lookup returns the upper-case form, such as OciApiKey giving OCI_API_KEY. An
    /// enum value missing from the table comes back as its ToString upper-cased.
    /// </summary>
    internal static string GetTokenAuthInString(OracleTokenAuth tokenAuth)
    {
      string name = tokenAuth.ToString();
      for (int i = 0; i < s_tokenAuthNames.GetLength(0); i++)
        if (s_tokenAuthNames[i, 1] == name)
          return s_tokenAuthNames[i, 0];
      return name.ToUpperInvariant();
    }

    /// <summary>The value without its enclosing single or double quotes.</summary>
    internal static string RemoveSingleAndDoubleQuotes(string value)
    {
      // Removes only one layer of quotes, and only when both ends carry the same quote character.
      // So "'a'" becomes "a", a string like "'a\"" is returned as it is, and null or one-character
      // values come back unchanged.
      if (value == null || value.Length < 2)
        return value;
      char first = value[0], last = value[value.Length - 1];
      if ((first == '"' && last == '"') || (first == '\'' && last == '\''))
        return value.Substring(1, value.Length - 2);
      return value;
    }
  }
}
