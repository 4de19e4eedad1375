using System.Collections;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Constructs a collection view given a collection and a predicate.
  /// Uses the factory method pattern to construct a derived class of 
  /// CollectionBase holding the elements accepted by the predicate.
  /// </summary>
  internal class CollectionsViewFactory
  {
    /// <summary>
    /// Builds a view of the same concrete type and case setting, holding the elements the predicate
    /// accepts in their original order. An empty source gives an empty view.
    /// </summary>
    internal static T CreateCollectionView<T> (T baseCollection, OmoCollectionObjectPredicate predicate)
      where T : CollectionBase
    {
      T filteredColl = (T)baseCollection.CreateNewCollection(baseCollection.m_preserveCase);

      foreach(OmoObject item in (AbstractCollectionBase)baseCollection)
      {
        if (predicate.Evaluate(item))
        {
          ((AbstractCollectionBase)filteredColl).Add(item);
        }
      }

      // Links the view to the collection it was filtered from.
      filteredColl.ViewUnderlyingCollection = (CollectionBase) baseCollection;

      return filteredColl;  
    }
  }
}
