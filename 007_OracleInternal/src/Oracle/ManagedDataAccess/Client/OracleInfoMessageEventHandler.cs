/*
 * Declares the info-message callback signature, which takes a sender and an
 * OracleInfoMessageEventArgs.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public delegate void OracleInfoMessageEventHandler(
    object sender,
    OracleInfoMessageEventArgs eventArgs);
}
