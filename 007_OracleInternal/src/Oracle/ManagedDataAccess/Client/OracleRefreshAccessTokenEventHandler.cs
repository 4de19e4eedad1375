/*
 * Declares the callback signature for access-token refresh, which takes only an
 * OracleRefreshAccessTokenEventArgs.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public delegate void OracleRefreshAccessTokenEventHandler(
    OracleRefreshAccessTokenEventArgs eventArgs);
}
