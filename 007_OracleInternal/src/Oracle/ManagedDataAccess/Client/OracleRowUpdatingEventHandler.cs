/*
 * Declares the row-updating callback signature, which takes a sender and an
 * OracleRowUpdatingEventArgs.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public delegate void OracleRowUpdatingEventHandler(
    object sender,
    OracleRowUpdatingEventArgs e);
}
