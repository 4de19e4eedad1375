namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// Class that represents a collection of OracleScUsers objects. Derived from OracleScObjectCollection with OracleScUser as a template specialization.
  /// </summary>
  internal class OracleScUserCollection : OracleScObjectCollection<OracleScUser>
  {
    /// <summary>
    /// Identifies this collection as holding users, with each element of the User object type.
    /// </summary>
    public override OracleScObjectsCollectionType CollectionType
    {
      get
      {
        return OracleScObjectsCollectionType.Users;
      }
    }

    public override OracleScObjectType ElementObjectType
    {
      get
      {
        return OracleScObjectType.User;
      }
    }
  }
}
