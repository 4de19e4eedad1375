using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary> 
	///A strongly-typed collection of Oracle.Management.Omo.ObjectType objects.
	/// </summary> 
	public class ObjectTypeCollection : CollectionBase
	{
		internal ObjectTypeCollection(bool preserveCase)
			: base(preserveCase)
		{
      // Objects are hashed with a key that is more than the name, matching the
      // name-and-owner-schema lookup in the string indexer.
      m_hashedObjects = new Hashtable();
      m_keyIsNameOnly = false;
		}

		
    internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			// Lets the base build a new empty collection of this same type that keeps the caller's
			// case setting.
			return new ObjectTypeCollection(preserveCase);
		}
    
    /// <summary>
		/// create collection view.
		/// </summary>
		public ObjectTypeCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			return CollectionsViewFactory.CreateCollectionView(this, predicate);
		}
    
    
    /// <summary> 
		///Get an item from the ObjectTypeCollection using an array subscript
		/// </summary> 
		public ObjectType this[int index]
		{
			get { return (ObjectType) base[index]; }
			set 
			{
				base[index] = value;				
			}			    
		}

		/// <summary> 
		///Get an item from the ObjectTypeCollection using an name
		/// </summary> 
		public ObjectType this[string name]
		{
			get 
			{
        // The lookup uses the owner schema as well as the name, so two types with the same name in
        // different schemas stay apart. Returns null when the item is not an ObjectType.
        return GetByNameAndOwnerSchema(name) as ObjectType;
			}			    
		}
		    
    /// <summary> 
		///Insert an object at a particular index
		/// </summary> 
		public void Insert(int index, ObjectType value)
		{
			base.Insert(index,value);
		}

		/// <summary> 
		///Remove an item from the collection
		/// </summary> 
		public void Remove(ObjectType value)
		{
			base.Remove(value);
		}
								
		/// <summary> 
		///Check to see if an item is in the collection.
		/// </summary> 
		public bool Contains(ObjectType value)
		{
			return base.Contains(value);
		}

		/// <summary> 
		///Get the index of an item in the collection.
		/// </summary> 
		public int IndexOf ( ObjectType value) 
		{
			return base.IndexOf(value);
		}
				       
		/// <summary> 
		///Insert an object at the end of the collection
		/// </summary> 
		public int Add(ObjectType value) 
		{
			return base.Add(value);
		}

    internal override void AddOrReplace(OmoObject obj)
    {
      // Anything that is not an ObjectType is rejected before the collection or its hash table
      // changes.
      if (false == (obj is ObjectType) )
        throw new InvalidCastException();
      base.AddOrReplaceInColl(obj);
    }
    
    #region List<T> Interface 
  
    #region Type Safe, Do not add
		///<summary>
		/// Override of the base method (specific to the type). This method performs validation of the type first.
		/// This is type safe and external folks should use this wrapper instead of calling base.Insert(int,object)
		/// </summary> 
		public override void Insert  (int index, object value)
    {
      // The cast throws InvalidCastException for a wrong type, but a null passes through. The
      // typed overload is chosen, so this does not recurse.
      Insert(index, (ObjectType)value);
    }

		///<summary>
		/// Override of the base method (specific to the type). This method performs validation of the type first.
		/// This is type safe and external folks should use this wrapper instead of calling base.Remove(object)
		/// </summary>
		public override void Remove(object value)
    {
      // Same cast rule as Insert: a wrong type throws, a null is passed on.
      Remove( (ObjectType) value);
    }

		/// <summary>
		/// Override of the base method (specific to the type). This method performs validation of the type first
		/// This is type safe and external folks should use this wrapper instead of calling base.Contains(object)
		/// </summary>
		public override bool Contains(object value)
    {
      // A wrong type throws here instead of returning false.
      return Contains((ObjectType) value);
    }
   
		///<summary>
		/// Override of the base method (specific to the type). This method performs validation of the type first.
		/// This is type safe and external folks should use this wrapper instead of calling base.IndexOf(object)
		/// </summary> 
		public override int IndexOf  (object value)
    {
      // A wrong type throws here instead of returning -1.
      return IndexOf( (ObjectType) value);
    }

		///<summary> 
		///Override of the base method (specific to the type). This method performs validation of the type first.
		///This is type safe and external folks should use this wrapper instead of calling base.Add(object)
		///</summary> 
		public override int Add      (object value)
    {
      return Add ( (ObjectType) value);
    }

    #endregion

    #endregion
	}
}
