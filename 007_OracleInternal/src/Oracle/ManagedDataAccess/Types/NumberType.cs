/*
 * Lists number kinds 1 to 5; no member is zero, so the default value is unnamed.
 */
namespace Oracle.ManagedDataAccess.Types
{
  internal enum NumberType
  {
    INT = 1,
    REAL = 2,
    PINF = 3,
    NINF = 4,
    NAN = 5,
                    }
}
