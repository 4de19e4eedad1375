/*
 * Groups database error numbers: named constants for a few specific failures, plus a lookup that
 * reports whether an error number is one of a fixed set meaning the target object does not exist.
 */
using System.Collections;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Database error numbers used by the package.
  /// </summary>
  internal struct OracleDatabaseErrors
  {
    /// <summary>
    /// None of these constants is a key in the lookup table below, so IsObjectNotExistsError
    /// returns false for each of them.
    /// </summary>
    public const int INSUFFICIENT_PRIVILEGES = 1031;
    public const int DROPFAILED_HAVEDEPENDENTCONSTRAINTS = 2449;
    public const int USER_DEFINED_TYPE_HAS_DEPENDENCIES = 2303;
    public const int SYNONYMHASDEPENDENCIES = 22933;
    public const int QUEUETABLEHASDEPENDENTQUEUES = 24012;

    /// <summary>
    /// Keyed by error number; the string values are descriptive only and are never read.
    /// </summary>
    private static Hashtable ObjectNotExists;

    /// <summary>
    /// Returns true if the error number means that the object does not exist.
    /// </summary>
    public static bool IsObjectNotExistsError(int errorNumber)
    {
      // Filled on the first call and reused by every later call.
      if (ObjectNotExists == null)
      {
        ObjectNotExists = new Hashtable();
        ObjectNotExists.Add(942, "Table//View Does not Exist");
        ObjectNotExists.Add(4043, "func/Proc/Object/Package/Body etc Does not Exist");
        ObjectNotExists.Add(2024, "Database Link Does not Exist");
        ObjectNotExists.Add(943, "Cluster Does not Exist");
        ObjectNotExists.Add(30333, "Dimension Does not Exist");
        ObjectNotExists.Add(1418, "Index Does not Exist");
        ObjectNotExists.Add(29833, "IndexType Does not Exist");
        ObjectNotExists.Add(12003, "Materialized View Does not Exist");
        ObjectNotExists.Add(29807, "Operator Does not Exist");
        ObjectNotExists.Add(18002, "Outline Does not Exist");
        ObjectNotExists.Add(2380, "Profile Does not Exist");
        ObjectNotExists.Add(1919, "Role Does not Exist");
        ObjectNotExists.Add(2289, "sequence Does not Exist");
        ObjectNotExists.Add(1432, "Synonym Does not Exist");
        ObjectNotExists.Add(1434, "Public Synonym Does not Exist");
        ObjectNotExists.Add(4080, "Trigger Does not Exist");
        ObjectNotExists.Add(1918, "User Does not Exist");
        ObjectNotExists.Add(959, "TableSpace Does not Exist");
      }
      // Only exact key matches count: 942 returns true, while -942 returns false because every key
      // is positive.
      if (ObjectNotExists.ContainsKey(errorNumber))
      {
        return true;
      }
      return false;
    }
  }
}
