using System;
using System.Collections;

namespace Oracle.Management.Omo
{
/// <summary>
/// Class representing one collection of objects of type ADDMTaskAction.
/// </summary>
public class ADDMTaskActionCollection : CollectionBase
{
	/// <summary>
	/// Prepares the hash table and key mode the base class uses for lookups such as the name
	/// indexer.
	/// </summary>
	internal ADDMTaskActionCollection(Boolean preserveCase)
		: base(preserveCase) 
	{
		m_hashedObjects = new Hashtable();
		m_keyIsNameOnly = true;
	}

	/// <remarks>Creates a new empty collection of this type</remarks>
	internal override CollectionBase CreateNewCollection(Boolean preserveCase)
	{
		// Lets the base class create an empty collection of this same type.
		return new ADDMTaskActionCollection(preserveCase);
	}

	
	/// <summary>
	/// Creates a view into this collection and returns its name.  
	/// <param name="predicate">A user-supplied delegate type that determines the elements to be included in the view and the order 
	/// in which the elements are to be enumerated.</param>
	/// This new collection will reflect the objects in the actual collection based upon the
	/// supplied predicate, but will not refresh the subset if it is refreshed.  Dispose
	/// (<see cref="OmoObject.Dispose"/>) the collection to let the Omo know that the this
	/// is no longer needed.
	/// </summary>
	public ADDMTaskActionCollection CreateCollectionView(OmoCollectionObjectPredicate predicate
		
		) 
	{
		return CollectionsViewFactory.CreateCollectionView<ADDMTaskActionCollection>(this, predicate);
	}

	/// <summary>
	/// Indexer
	/// </summary>
	public ADDMTaskAction this[int index]  
	{
		get  
		{
			return((ADDMTaskAction)base[index]);
		}
	
		set 
		{
			base[index] = value;
		}
	}


    /// <summary>
    /// Indexer
    /// </summary>
    public ADDMTaskAction this[String name]
    {
        get
        {
            // Yields null when the object found is not an ADDMTaskAction.
            return (GetByName(name)) as ADDMTaskAction;
        }
    }		


	/// <summary>
	/// Adds new item at specified index
	/// </summary>
	public void Insert(int index, ADDMTaskAction value) 
	{
		// Calls base.Insert directly. Calling this.Insert with an Object would reach the override
		// below, which casts back here and would loop forever. The same holds for the other typed
		// methods.
		base.Insert(index, (Object)value); 
	}
		
	/// <summary>
	/// Removes the first occurrence of a specific object from the System.Collections.ArrayList.
	/// </summary>
	public void Remove(ADDMTaskAction value) 
	{
		base.Remove((Object)value);
	}

	/// <summary>
	/// Searches for the specified Object and returns true if found.
	/// </summary>
	public bool Contains(ADDMTaskAction value) 
	{
		// If value is not of type ADDMTaskAction, this will return false.
		return(base.Contains(value));
	}

	/// <summary>
	/// Gets the zero-based index of the first occurrence of a value in the System.Collections.ArrayList
	/// </summary>
	public int IndexOf(ADDMTaskAction value) 
	{
		return(base.IndexOf(value));
	}

	/// <summary>
	/// Adds a ADDMTaskAction to this collection. Returns the index at which its added.
	/// </summary>
	public int Add(ADDMTaskAction value) 
	{
		return(base.Add((Object)value));
	}

	
	internal override void AddOrReplace(OmoObject obj)
	{
		if (obj is ADDMTaskAction)
		{	
			AddOrReplaceInColl(obj);
			return;
		}
		
		// Any other object type is rejected, so the collection holds only task actions.
		throw new System.InvalidCastException();
	}
	
	
	/// <summary>
	/// Hiding the not so typed version of methods.  See the Collections Example topic in the Omo
	/// Reference manual for more information.  Please do not use these methods directly, instead
	/// use the other API provided which are type safe.
	/// </summary>
	public override void Insert(Int32 index, Object value) 
	{
		// The cast throws InvalidCastException for any other type; a null passes the cast
		// unchanged.
		this.Insert(index, (ADDMTaskAction) value);
	}
		
	/// <summary>
	/// Hiding the not so typed version of methods.  See the Collections Example topic in the Omo
	/// Reference manual for more information.  Please do not use these methods directly, instead
	/// use the other API provided which are type safe.
	/// </summary>
	public override void Remove(Object value) 
	{
		this.Remove((ADDMTaskAction) value);
	}

	/// <summary>
	/// Hiding the not so typed version of methods.  See the Collections Example topic in the Omo
	/// Reference manual for more information.  Please do not use these methods directly, instead
	/// use the other API provided which are type safe.
	/// </summary>
	public override bool Contains(Object value) 
	{
		// Unlike the typed overload, an object of another type throws here instead of returning
		// false, because the cast comes first.
		return(this.Contains((ADDMTaskAction) value));
	}

	/// <summary>
	/// Hiding the not so typed version of methods.  See the Collections Example topic in the Omo
	/// Reference manual for more information.  Please do not use these methods directly, instead
	/// use the other API provided which are type safe.
	/// </summary>
	public override int IndexOf(Object value) 
	{
		return(this.IndexOf((ADDMTaskAction) value));
	}

	/// <summary>
	/// Hiding the not so typed version of methods.  See the Collections Example topic in the Omo
	/// Reference manual for more information.  Please do not use these methods directly, instead
	/// use the other API provided which are type safe.
	/// </summary>
	public override int Add(Object value) 
	{
		return(this.Add((ADDMTaskAction) value));
	}

}
}
