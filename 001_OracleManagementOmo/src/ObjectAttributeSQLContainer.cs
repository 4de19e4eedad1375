namespace Oracle.Management.Omo
{
	/// <summary>
	/// The query that refreshes one attribute of an object type (binds :OBJECTTYPENAME,
	/// :OBJECTTYPESCHEMA and :ATTRNAME), with the columns ObjectAttribute.ExtractAttributeInfo reads.
	/// </summary>
	internal class ObjectAttributeSQLContainer
	{
		private const string RefreshQuery = @"
SELECT
    ATTR_TYPE_MOD TYPE_MOD, 
    ATTR_TYPE_OWNER TYPE_OWNER,  
    ATTR_TYPE_NAME TYPE_NAME,  
    LENGTH,  
    PRECISION,  
    SCALE,  
    CHARACTER_SET_NAME,  
    ATTR_NO,  
    <INHERITED> INHERITED
FROM ALL_TYPE_ATTRS
WHERE TYPE_NAME = :OBJECTTYPENAME
AND OWNER = :OBJECTTYPESCHEMA
AND ATTR_NAME = :ATTRNAME";

		internal static string GetRefreshQuery(DatabaseVersion pDBVersion)
		{
			// ALL_TYPE_ATTRS has the INHERITED column from 9i on.
			return RefreshQuery.Replace("<INHERITED>", pDBVersion > DatabaseVersion.Ora8i ? "INHERITED" : "'NO'");
		}

		private ObjectAttributeSQLContainer()
		{
		}
	}
}
