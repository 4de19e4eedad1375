/*
 * Lists bulk copy results as the single bits 1, 2, 4 and 8; no member is zero.
 */
namespace OracleInternal.BulkCopy
{
  internal enum BulkCopyResult
  {
    Success = 1,
    AllRowRead = 2,
    UserAbort = 4,
    Timeout = 8,
                    }
}
