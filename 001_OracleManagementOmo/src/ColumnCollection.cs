using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Class representing a collection of Column objects.
  /// </summary>
	public class ColumnCollection: CachedCollection
	{
    /// <summary>
    /// Columns are keyed by name only, so name lookups ignore the owner.
    /// </summary>
    internal ColumnCollection (bool preserveCase): base(preserveCase)
    {
      m_hashedObjects = new Hashtable();
      m_keyIsNameOnly = true;	// could be <name,owner>, but doesn't seem necessary
    }

    internal override CollectionBase CreateNewCollection(bool preserveCase)
    {
      return new ColumnCollection(preserveCase);
    }

    public ColumnCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
    {
       return CollectionsViewFactory.CreateCollectionView<ColumnCollection>(this, predicate);
    }
		
    /// <summary>
    /// Gives access to the elements of the collection based upon the index number.
    /// </summary>
    public Column this [int index]
		{
			get { return (Column) base[index]; }
      set 
      {
        // Every add path (set, Insert, Add) calls PreAddWithCollRef before the element is stored.
        // New add paths should keep that order.
        PreAddWithCollRef(value);
        base[index] = value;
      }
		}

    /// <summary>
    /// Gives access to the elements of the collection based upon the name of
    /// the contained column (case if the preserveCase option is specified) (must override for case-sensitive)
    /// </summary>
    public Column this[string name]
    {
      get { return this.GetByName(name) as Column; }
    }

    public void Insert(int index, Column value) 
		{
      PreAddWithCollRef(value);
      base.Insert(index, (object)value);
		}

    public void Remove(Column value)
		{
      CollectionBase.PreRemoveWithCollRef(value);
			base.Remove((object)value);
		}

    public override void RemoveAt(int index)
    {
      // The element is read before RemoveAt. After removal the index holds a different element or
      // is out of range.
      CollectionBase.PreRemoveWithCollRef(this[index]);
      base.RemoveAt(index);
    }

    public bool Contains(Column value) 
		{
			return base.Contains(value);
		}

    public int IndexOf(Column value) 
		{
			return base.IndexOf(value);
		}

    public int Add(Column value) 
		{
      PreAddWithCollRef(value);
      return base.Add((object)value);
		}

    /// <summary>
    /// Removes all columns from the collection.
    /// </summary>
    public override void Clear()
		{
      // PreClearWithCollRef runs while the elements are still in the list.
      PreClearWithCollRef();
			base.Clear();
		}


    internal Column GetRemovedElement(string name)
    {
      return GetByNameRemovedElement(name) as Column;
    }

    /// <summary>
    /// Only Column objects are accepted. Any other type throws InvalidCastException.
    /// </summary>
    internal override void AddOrReplace(OmoObject obj)
    {
      if (obj is Column)
        AddOrReplaceInColl(obj);
      else
        throw new InvalidCastException();
    }

    /// <summary>
    /// The object overloads cast and forward to the typed ones. A non-Column throws
    /// InvalidCastException; null passes the cast.
    /// </summary>
    public override void Insert(int index, object value) 
    {
      Insert(index, (Column)value);
    }
    public override void Remove(object value) 
    {
      Remove((Column) value);		// cast to our instance type
    }

    public override bool Contains(object value) 
    {
      return Contains((Column) value);	// cast to our instance type
    }

    public override int IndexOf(object value) 
    {
      return IndexOf((Column) value);	// cast to our instance type
    }

    public override int Add(object value) 
    {
      return Add((Column) value);	// cast to our instance type
    }
  }
}
