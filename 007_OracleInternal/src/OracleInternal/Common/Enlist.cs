/*
 * Holds a three-way enlistment setting; False is 0 and the default, and Dynamic is 2.
 */
namespace OracleInternal.Common
{
  internal enum Enlist
  {
    False = 0,
    True = 1,
    Dynamic = 2,
                    }
}
