using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Produces SQL to get TRANSFORMATION related information that the OMO connected user
  /// has privileges on.
  /// </summary>
  internal class TransformationSqlList : SqlListBase
  {
    /// <summary>
    /// Only static members are used, so this blocks creating instances from outside the class.
    /// </summary>
    private TransformationSqlList()
    {
    }

    // Finds all objects owned by current user with the appropriate name.
    // Note that we do not use the standard <WHERECLAUSE> marker
    // here. This is because the where clause involves bind variables and
    // must be done as such.
    private const string TransformationRefreshQuery =
      @"
SELECT TRANSFORMATION_ID,
       NAME
FROM   USER_TRANSFORMATIONS
WHERE <WHERECLSMARKER>";

    /// <summary>
    /// The name is passed through the :NAME bind variable and never written into the SQL text, so
    /// the caller must add a parameter called NAME.
    /// </summary>
    private const string s_strRefreshWhereClause =
" NAME = :NAME";

    private const string DbaTransformationRefreshQuery = @"
SELECT TRANSFORMATION_ID,
       OWNER,
       NAME
FROM   DBA_TRANSFORMATIONS
WHERE <WHERECLSMARKER>";

    /// <summary>
    /// This needs both :OWNER and :NAME. The DBA query returns rows for every owner, so the name
    /// alone could match more than one transformation.
    /// </summary>
    private const string s_strDbaRefreshWhereClause =
@" OWNER = :OWNER
                                                         AND NAME = :NAME";

    // This method returns a query to fetch transformations.
    // For a batch the where clause is left to the caller.
    public static string GetTransformationRefreshQuery(bool bUseDba,
                                                       bool bForBatch)
    {
      // A batch query comes back with <WHERECLSMARKER> still in it, and the caller must replace it
      // before running the query.
      if (bUseDba)
      {
        if (bForBatch)
          return DbaTransformationRefreshQuery;
        else
          return DbaTransformationRefreshQuery.Replace("<WHERECLSMARKER>",
                                                       s_strDbaRefreshWhereClause);
      }
      else
      {
        if (bForBatch)
          return TransformationRefreshQuery;
        else
          return TransformationRefreshQuery.Replace("<WHERECLSMARKER>",
                                                     s_strRefreshWhereClause);
      }
    }
  }
}
