/*
 * Lists timestamp kinds 0 to 3, with TimeStamp as the default.
 */
namespace Oracle.ManagedDataAccess.Types
{
  internal enum TSType
  {
    TimeStamp = 0,
    TimeStampLTZ = 1,
    UtcTimeTZ = 2,
    LocalTimeTZ = 3, // 0x00000003
                    }
}
