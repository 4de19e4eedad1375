/*
 * Declares the HA event callback signature, which takes only an OracleHAEventArgs and no sender.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public delegate void OracleHAEventHandler(OracleHAEventArgs eventArgs);
}
