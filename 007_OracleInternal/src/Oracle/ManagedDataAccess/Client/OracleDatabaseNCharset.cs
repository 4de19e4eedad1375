/*
 * Names two national character sets by the fixed numbers 871 and 2000 rather than by a 0-based
 * sequence, so default(OracleDatabaseNCharset) matches neither member.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleDatabaseNCharset
  {
    UTF8 = 871, // 0x00000367
    AL16UTF16 = 2000, // 0x000007D0
                    }
}
