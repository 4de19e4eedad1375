/*
 * Declares the rows-copied callback signature, which takes a sender and an
 * OracleRowsCopiedEventArgs.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public delegate void OracleRowsCopiedEventHandler(
    object sender,
    OracleRowsCopiedEventArgs eventArgs);
}
