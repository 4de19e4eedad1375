using System;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// What a credential held by OracleSSO or OracleP12 is used for: the secure external password
  /// store, LDAP simple authentication and the web-server (proxy) authentications.
  /// </summary>
  [Flags]
  public enum OracleCredentialFunctionality
  {
    None = 0,
    SEPS = 1,
    LDAPSA = 2,
    WSPA = 4,
    WSSPA = 8,
    All = SEPS | LDAPSA | WSPA | WSSPA
  }
}
