/*
 * Lists the outcomes of checking two values for null.
 */
namespace Oracle.ManagedDataAccess.Types
{
  internal enum CompareNullEnum
  {
    BothNull = 0,
    FirstNullOnly = 1,
    SecondNullOnly = 16, // 0x00000010
    /// <summary>
    /// BothNotNull is 17, the same bits as FirstNullOnly and SecondNullOnly combined (1 | 16), and
    /// BothNull is 0.
    /// </summary>
    BothNotNull = 17, // 0x00000011
                    }
}
