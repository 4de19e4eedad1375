/*
 * Declares the callback signature for connection-open events, which takes only an
 * OracleConnectionOpenEventArgs and no sender.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public delegate void OracleConnectionOpenEventHandler(OracleConnectionOpenEventArgs eventArgs);
}
