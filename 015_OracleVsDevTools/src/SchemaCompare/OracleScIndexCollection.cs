/*
 * Typed collection of OracleScIndex objects; it reports the Indexes collection kind and Index as
 * its element type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScIndexCollection : OracleScObjectCollection<OracleScIndex>
  {
    public override OracleScObjectsCollectionType CollectionType
    {
      get
      {
        return OracleScObjectsCollectionType.Indexes;
      }
    }

    public override OracleScObjectType ElementObjectType
    {
      get
      {
        return OracleScObjectType.Index;
      }
    }

  }
}
