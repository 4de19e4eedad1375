using System;
using Oracle.DataAccess.Client;


namespace Oracle.Management.Omo
{
	/// <summary>
	/// Represents a collection of AWRSnapshot objects.
	/// </summary>
  public class AWRSnapshotCollection : CollectionBase
  {
    #region Constructors

    /// <summary>
    /// Each collection gets its own Hashtable. Snapshots are keyed by name alone, which matches the
    /// name indexer using GetByName.
    /// </summary>
    internal AWRSnapshotCollection(bool preserveCase) : base(preserveCase)
    {
      m_hashedObjects = new System.Collections.Hashtable();
      m_keyIsNameOnly = true;
    }

    #endregion

    /// <summary>
    /// Creates a AWRSnapshotCollection object with elements of this 
    /// AWRSnapshotCollection which match the predicate condition.
    /// </summary>
    /// <param name="predicate">
    /// <see cref="OmoCollectionObjectPredicate">OmoCollectionObjectPredicate</see> 
    /// </param>
    /// <remarks>
    /// The views functionality is available only for Oracle Database 11g or higher.
    /// Please refer our article on Code Samples used to create Predicate delegates.
    /// The return value of this AWRSnapshotCollection has got all the 
    /// properties and behaviors that this collection has. These properties and 
    /// behaviors are simulated locally.
    /// </remarks> 
    public AWRSnapshotCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
    {
      return CollectionsViewFactory.CreateCollectionView<AWRSnapshotCollection>(this, predicate);
    }

    /// <summary>
    /// The base uses this to create new collections, such as views, so they keep the AWRSnapshot
    /// element type and typed members.
    /// </summary>
    internal override CollectionBase CreateNewCollection(bool preserveCase)
    {
      return new AWRSnapshotCollection(preserveCase);
    }

    public AWRSnapshot this [int index] 
    {
      get 
      {
        return (AWRSnapshot) base[index];
      }
      set 
      {
        base[index] = value;
      }
    }

    /// <summary>
    /// Returns the indexed object with name specified.
    /// </summary>
    /// <param name="name"> Name to be searched </param>
    public AWRSnapshot this [string name] 
    {
      get 
      {
        // With as, an object of another type yields null instead of throwing.
        return GetByName(name) as AWRSnapshot;
      }
    }

    public void Insert(int index,AWRSnapshot value) 
    {
      base.Insert(index,value);
    }

    public void Remove(AWRSnapshot value) 
    {
      base.Remove(value);
    }

    public bool Contains(AWRSnapshot value) 
    {
      return base.Contains(value);
    }

    public int IndexOf(AWRSnapshot value) 
    {
      return base.IndexOf(value);
    }

    public int Add(AWRSnapshot value) 
    {
      return base.Add(value);
    }

    internal override void AddOrReplace(OmoObject obj)
    {
      // The type is checked before the collection is touched, so this path cannot insert another
      // object type.
      if (!(obj is AWRSnapshot))
        throw new System.InvalidCastException();

      base.AddOrReplaceInColl(obj);
    }

    /// <summary>
    /// The cast selects the typed overload. Without it, each object overload here would call
    /// itself. A value of another type throws InvalidCastException.
    /// </summary>
    public override void Insert(int index,object value) 
    {
      Insert(index,(AWRSnapshot) value);
    }
    
    public override void Remove(object value) 
    {
      Remove((AWRSnapshot) value);
    }

    public override bool Contains(object value) 
    {
      return Contains((AWRSnapshot) value);
    }

    public override int IndexOf(object value) 
    {
      return IndexOf((AWRSnapshot) value);
    }

    public override int Add(object value) 
    {
      return Add((AWRSnapshot) value);
    }
  }
}
