/*
 * Checks the AUTHENTICATION parameter of Google Cloud URLs, accepting only GCP_DEFAULT or no
 * value.
 */
using System;
using OracleInternal.Common;
using OracleInternal.UrlCommon;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;


namespace Oracle.ManagedDataAccess.Gcp
{
  internal class GcpUrlAuth : UrlAuth
  {
    internal const string GCP_AUTHTYPE_DEFAULT = "GCP_DEFAULT";

    internal static void CheckForAuthType(Dictionary<string, object> authParameters)
    {
      string authValue = GetAuthValueFromAuthParam(null, authParameters, "AUTHENTICATION");

      // Valid `AUTHENTICATION` types are:
      // GCP_DEFAULT
      if (!string.IsNullOrEmpty(authValue) && authValue != GCP_AUTHTYPE_DEFAULT)
      {
        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.MELTALIN_INVALID_VALUE, "AUTHENTICATION"));
      }
    }
  }


}
