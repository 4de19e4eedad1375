/*
 * Lists vector storage kinds Dense (1) and Sparse (2); no member is zero.
 */
namespace Oracle.ManagedDataAccess.Client
{
  public enum OracleVectorType
  {
    Dense = 1,
    Sparse = 2
  }
}
