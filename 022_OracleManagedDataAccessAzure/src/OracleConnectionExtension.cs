/*
 * Extension methods on OracleConnection that add Azure token authentication.
 */
using System.Transactions;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using System.Security;

namespace Oracle.ManagedDataAccess.Azure;

public static class OracleConnectionExtension
{
    public static void UseAzureTokenAuthentication(this OracleConnection @this,
        AzureTokenAuthentication? azureTokenAuthentication = null)
    {
        // Always passes the shared provider singleton; the settings argument is passed on as
        // given, including null.
        @this.SetTokenAuthenticationDependencies(
            ActiveDirectoryTokenAuthenticationProvider.GetInstanceSingleton(),
            azureTokenAuthentication);
    }

    public static void OpenWithNewClientSecret(this OracleConnection @this, SecureString clientSecret)
    {
        @this.OpenWithNewClientSecret(clientSecret);
    }
}
