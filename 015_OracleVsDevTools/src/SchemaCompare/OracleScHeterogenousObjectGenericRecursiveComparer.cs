using Oracle.VsDevTools;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// Dedicated object comparer for heterogenous database object collections.
  /// </summary>
  /// <remarks> The reason for this dedicated comparer is that the base OracleScObjectGenericRecursiveComparer class is using metadata to retrieve comparable types, and that metadata
  /// is defined per object class type in order to minimize check up costs. However there are cases when the collection being compared is holding different types of dervied object types
  /// (a good example for this would be for the collection being targeteds in the OracleScTriggerSchemaObject, where a triggers can have triggers, tables, views as targeted objects).
  /// In this case, the comparer needs to analyze each enclosed object and retrieve comparable properties for each object separately.
  /// </remarks>
  internal class OracleScHeterogenousObjectGenericRecursiveComparer : OracleScObjectGenericRecursiveComparer
  {
    // caches the last compared object type so that the comparable properties can be recalculated in the particular case when the objects of the collection
    // are of different types (instead of recalculating comparable properties for each object of any given type that are all the same
    protected OracleScObjectType m_vLastComparedObjectType;
    /// <summary>
    /// Constructs a new object.
    /// </summary>
    /// <param name="builder">An object of type OracleScObjectGenericRecursiveComparerBuilder which is used to build comparers of type OracleScObjectGenericRecursiveComparer.</param>
    public OracleScHeterogenousObjectGenericRecursiveComparer(OracleScObjectGenericRecursiveComparerBuilder builder) : base(builder)
    {
    }

    /// <summary>
    /// Performs the actual comparison of the current database object.
    /// </summary>
    /// <param name="leftOperand">The object on the left-hand side in the comparison operation.</param>
    /// <param name="rightOperand">The object on the right-hand side in the comparison operation.</param>
    /// <param name="state">The comparison state for the current objects of interest.</param>
    /// <returns>An OracleScObjectDifference container instance with the results of the comparison.</returns>
    public override OracleScObjectDifference CompareObjects(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScObjectEntityState state)
    {
      // At least one operand must be non-null; the type is taken from whichever side exists.
      IOracleScObject pInstance = leftOperand != null ? leftOperand : rightOperand;
      // Clearing the cached list forces the base class to rebuild descriptors from this object's
      // type, since the base caches them for the first object only. Consecutive objects of the
      // same type reuse the cache.
      if (m_vLastComparedObjectType != pInstance.ObjectType)
      {
        // if the new type is different than the old one recalculate the comparable properties
        m_vComparableProperties = null;
        // remember the current type for the next pass
        m_vLastComparedObjectType = pInstance.ObjectType;
      }
      // forward call to base implementation
      return base.CompareObjects(leftOperand, rightOperand, state);
    }
  }
}
