/*
 * Handler signature that takes a sender and an OracleNotificationEventArgs.
 */
namespace Oracle.ManagedDataAccess.Client
{
    public delegate void OnChangeEventHandler(object sender, OracleNotificationEventArgs eventArgs);
}
