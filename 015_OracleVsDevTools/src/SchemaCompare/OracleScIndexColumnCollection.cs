/*
 * Typed collection of OracleScIndexColumn objects; it reports the IndexColumns collection kind and
 * IndexColumn as its element type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScIndexColumnCollection : OracleScObjectCollection<OracleScIndexColumn>
  {
    public override OracleScObjectsCollectionType CollectionType
    {
      get
      {
        return OracleScObjectsCollectionType.IndexColumns;
      }
    }

    public override OracleScObjectType ElementObjectType
    {
      get
      {
        return OracleScObjectType.IndexColumn;
      }
    }
  }
}
