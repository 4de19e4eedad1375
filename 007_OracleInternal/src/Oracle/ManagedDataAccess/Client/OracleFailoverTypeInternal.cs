/*
 * Lists internal failover types as single-bit values 2, 4, 8 and 32 beside None at 0; None and
 * Session match the numbers in OracleFailoverType.
 */
namespace Oracle.ManagedDataAccess.Client
{
  internal enum OracleFailoverTypeInternal
  {
    None = 0,
    Session = 2,
    Select = 4,
    Transactional = 8,
    Auto = 32, // 0x00000020
                    }
}
