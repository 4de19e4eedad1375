/*
 * Defines three configuration modes; Unspecified is zero, so default-initialized values hold it.
 */
namespace OracleInternal.Common
{
  internal enum ONSConfigMode
  {
    Unspecified,
    local,
    remote
  };
}
