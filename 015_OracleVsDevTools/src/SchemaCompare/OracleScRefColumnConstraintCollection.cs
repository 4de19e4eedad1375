/*
 * Typed collection of OracleScRefColumnConstraint objects; it reports the RefColumnConstraints
 * kind and RefColumnConstraint as its element type, and also exposes a Sorted flag.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScRefColumnConstraintCollection : OracleScObjectCollection<OracleScRefColumnConstraint>
  {
    /// <summary>
    /// Starts true and is never changed here; being protected, only derived classes could change
    /// it.
    /// </summary>
    protected bool m_vSorted = true;

    public bool Sorted
    {
      get
      {
        return this.m_vSorted;
      }
    }

    public override OracleScObjectsCollectionType CollectionType
    {
      get
      {
        return OracleScObjectsCollectionType.RefColumnConstraints;
      }
    }

    public override OracleScObjectType ElementObjectType
    {
      get
      {
        return OracleScObjectType.RefColumnConstraint;
      }
    }
  }
}
