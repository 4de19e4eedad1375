/*
 * Holds a three-way DRCP setting; False is 0 and the default, and None is a separate third value,
 * 2.
 */
namespace OracleInternal.Common
{
  internal enum DrcpType
  {
    False = 0,
    True = 1,
    None = 2,
                    }
}
