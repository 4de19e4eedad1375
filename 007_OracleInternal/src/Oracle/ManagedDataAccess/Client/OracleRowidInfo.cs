/*
 * Lists rowid handling choices with the values 1, 16 and 32; no member is zero.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleRowidInfo
  {
    Default = 1,
    Include = 16, // 0x00000010
    Exclude = 32, // 0x00000020
                    }
}
