/*
 * Declares the failover callback signature; the handler's OracleFailoverReturnCode result is
 * passed back to whoever raised the event.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public delegate OracleFailoverReturnCode OracleFailoverEventHandler(
    object sender,
    OracleFailoverEventArgs eventArgs);
}
