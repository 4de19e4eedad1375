using System;

namespace Oracle.Management.Omo
{
  public abstract class OmoCollectionObjectPredicate : IOmoCollectionPredicate<OmoObject>
  {
    public abstract bool Evaluate(OmoObject element);    
  }

  /// <summary>
  /// Predicate used to filter and create object collection views
  /// containing only objects with a given owner.
  /// </summary>
  public class OmoCollectionObjectOwnerPredicate : OmoCollectionObjectPredicate
  {
    #region Private Members
    private string m_vOwner;
    #endregion

    #region Constructors
    /// <summary>
    /// Quotes are removed from the owner so that a quoted name can match the stored owner schema
    /// name.
    /// </summary>
    public OmoCollectionObjectOwnerPredicate(string owner)
    {
      m_vOwner = Utils.RemoveQuotes(owner);
    }
    #endregion

    public override bool Evaluate(OmoObject element)
    {
      // InvariantCulture comparison is case-sensitive, so "scott" does not match "SCOTT".
      return (String.Compare(m_vOwner, element.OwnerSchemaName, StringComparison.InvariantCulture) == 0); 
    } 
  }
}
