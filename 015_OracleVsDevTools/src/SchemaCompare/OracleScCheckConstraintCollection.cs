using System;

namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// Specialized type collection for check constraint objects.
  /// </summary>
  internal class OracleScCheckConstraintCollection : OracleScObjectCollection<OracleScCheckConstraint>
  {
    /// <summary>
    /// Gets the value that specifies whether or not the current collection is sorted or not.
    /// </summary>
    public bool Sorted { get { return m_vSorted; } }
    // indicates whether or not the current collections is sorted (i.e. when parsing a SQL script with constraints of an object. Is set to false when names are added randomly so it needs sorting afterwards for example when adding more constraints for the same object in Visual Studio.
    protected Boolean m_vSorted = true;

    /// <summary>
    /// Identifies this collection kind to code that dispatches on collection type.
    /// </summary>
    public override OracleScObjectsCollectionType CollectionType
    {
      get { return OracleScObjectsCollectionType.CheckConstraints; }
    }

    /// <summary>
    /// Elements are always check constraints; used to look up the nested comparison state for this
    /// collection.
    /// </summary>
    public override OracleScObjectType ElementObjectType
    {
      get { return OracleScObjectType.CheckConstraint; }
    }

    /// <summary>
    /// Constructs a new object.
    /// </summary>
    public OracleScCheckConstraintCollection()
      : base()
    {
    }
  }
}
