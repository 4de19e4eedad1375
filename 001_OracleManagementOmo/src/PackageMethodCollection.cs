using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary> 
	///A strongly-typed collection of type Oracle.Management.Omo.PackageMethod
	/// </summary> 
	public class PackageMethodCollection : Oracle.Management.Omo.CachedCollection
	{
		
		internal PackageMethodCollection(bool preserveCase)
			: base(preserveCase)
		{
			// This collection sets no hashed-object table. ObjectTypeCollection sets one.
			m_hashedObjects = null;
		}

		
    /// <summary>
    /// Lets the base build a new empty collection of this same type that keeps the caller's case
    /// setting.
    /// </summary>
    internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new PackageMethodCollection(preserveCase);
		}

		/// <summary>
		/// create collection view.
		/// </summary>
		public PackageMethodCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			return CollectionsViewFactory.CreateCollectionView(this, predicate);
		}


       /// <summary> 
		///Get an item from the PackageMethodCollection using an array subscript
		/// </summary> 
		public PackageMethod this[int index]
		{
			get { return (PackageMethod) base[index]; }
			set 
			{
				base[index] = value;				
			}			    
		}

		/// <summary> 
		///Get an item from the PackageMethodCollection using an name
		/// </summary> 
		public PackageMethod this[string name]
		{
			get 
			{		
				// Returns null when the matching item is not a PackageMethod.
				return GetByName(name) as PackageMethod;
			}			    
		}
		    
    /// <summary> 
		///Insert a PackageMethod object in the PackageMethodCollection at a particular index
		/// </summary> 
		public void Insert(int Parameter, PackageMethod value)
		{
			base.Insert(Parameter,value);
		}

		/// <summary> 
		///Remove a PackageMethod object from the PackageMethodCollection
		/// </summary> 
		public void Remove(PackageMethod value)
		{
			base.Remove(value);
		}
								
		/// <summary> 
		///Check to see if a PackageMethod object indexists in the PackageMethodCollection.
		/// </summary> 
		public bool Contains(PackageMethod value)
		{
			return base.Contains(value);
		}

		/// <summary> 
		///Get the index of a PackageMethod object in the PackageMethodCollection.
		/// </summary> 
		public int IndexOf ( PackageMethod value) 
		{
			return base.IndexOf(value);
		}
				       
		/// <summary> 
		///Insert a PackageMethod object at the end of the PackageMethodCollection
		/// </summary> 
		public int Add(PackageMethod value) 
		{
			return base.Add(value);
		}

    /// <summary>
    /// Overloads share a name, so only the name together with the overload number picks one method.
    /// The name match is exact and case-sensitive. Returns null when no method matches.
    /// </summary>
    internal PackageMethod GetOverloadedMethod(string name, int methodNumber)
    {
      foreach (PackageMethod pm in this)
      {
        if ( pm.m_name == name && pm.OverLoadNumber == methodNumber )
          return pm;
      }
      return null;
    }

    internal override void AddOrReplace(OmoObject obj)
    {
      // Other types are rejected before the collection is touched.
      if (false == (obj is PackageMethod) )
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
      // The cast throws InvalidCastException for a wrong type, but a null passes through. Because
      // the argument is typed as PackageMethod, the typed overload is called and this method does
      // not recurse.
      Insert(index, (PackageMethod)value);
    }

		///<summary>
		/// Override of the base method (specific to the type). This method performs validation of the type first.
		/// This is type safe and external folks should use this wrapper instead of calling base.Remove(object)
		/// </summary>
		public override void Remove(object value)
    {
      // Same cast rule as Insert: a wrong type throws, a null is passed on.
      Remove( (PackageMethod) value);
    }

		/// <summary>
		/// Override of the base method (specific to the type). This method performs validation of the type first
		/// This is type safe and external folks should use this wrapper instead of calling base.Contains(object)
		/// </summary>
		public override bool Contains(object value)
    {
      // A wrong type throws here instead of returning false.
      return Contains((PackageMethod) value);
    }
   
		///<summary>
		/// Override of the base method (specific to the type). This method performs validation of the type first.
		/// This is type safe and external folks should use this wrapper instead of calling base.IndexOf(object)
		/// </summary> 
		public override int IndexOf  (object value)
    {
      // A wrong type throws here instead of returning -1.
      return IndexOf( (PackageMethod) value);
    }

		///<summary> 
		///Override of the base method (specific to the type). This method performs validation of the type first.
		///This is type safe and external folks should use this wrapper instead of calling base.Add(object)
		///</summary> 
		public override int Add      (object value)
    {
      // The cast makes the typed Add run, which then calls the base.
      return Add ( (PackageMethod) value);
    }

    #endregion

    #endregion
  }
}
