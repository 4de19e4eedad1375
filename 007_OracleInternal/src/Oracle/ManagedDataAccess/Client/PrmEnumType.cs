/*
 * Lists parameter enum setting states 1 to 4; NOTSET is 1, not 0, so default(PrmEnumType) is not
 * NOTSET.
 */
namespace Oracle.ManagedDataAccess.Client
{
  internal enum PrmEnumType
  {
    NOTSET = 1,
    VALUE = 2,
    DBTYPE = 3,
    ORADBTYPE = 4
  }
}
