/*
 * Declares the row-updated callback signature, which takes a sender and an
 * OracleRowUpdatedEventArgs.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public delegate void OracleRowUpdatedEventHandler(object sender, OracleRowUpdatedEventArgs e);
}
