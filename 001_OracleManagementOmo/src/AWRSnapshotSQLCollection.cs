using System;
using System.Collections; 
using Oracle.DataAccess.Client; 

namespace Oracle.Management.Omo
{
	#region AWRSnapshotSQLCollection
	/// <summary>
	/// Collection of AWRSnapshotSQL.
	/// </summary>
	public class AWRSnapshotSQLCollection : CollectionBase
	{
		#region Constructors

		#region PROTECTED

		#region AWRSnapshotSQLCollection
		/// <summary>
		/// Initializes a new instance of the AWRSnapshotSQLCollection class.
		/// </summary>  
		/// <param name="preserveCase">The object names preserve case setting.</param>
		internal AWRSnapshotSQLCollection(bool preserveCase):base(preserveCase)
		{
			// CreateNewCollection also builds new instances through this constructor, so every
			// collection of this type starts with an empty hashtable and m_keyIsNameOnly set to
			// true.
			m_hashedObjects = new Hashtable();
			m_keyIsNameOnly = true;
		} 
		#endregion

		#endregion

		#endregion

		#region Methods

		#region INTERNAL
		#region CreateNewCollection
		/// <summary>
		/// Internal function to create a new instance of 
		/// AWRSnapshotSQLCollection.
		/// </summary>
		/// <param name="preserveCase">The object names preserve case setting.</param>
		/// <returns></returns>
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			// Any collection produced through this override gets the same preserveCase setting and
			// the same key setup as one built directly.
			return new AWRSnapshotSQLCollection(preserveCase);
		} 
		
		#endregion

		#region AddOrReplace
		/// <summary>
		/// Internal method to add a OMO Object into this collection.
		/// </summary>
		/// <param name="obj">The OmoObject to be added</param>
		/// <exception cref="OmoException">An error occurred while adding the OMO
		/// object into the collection</exception>
		internal override void AddOrReplace(OmoObject obj)
		{
			// Only AWRSnapshotSQL items are accepted. Any other OmoObject, and null, fails the
			// type test and raises InvalidCastException.
			if(obj is Oracle.Management.Omo.AWRSnapshotSQL)
			{
				base.AddOrReplaceInColl(obj);
			}
			else
			{
				throw new InvalidCastException();
			}
		}
		#endregion
		#endregion
	
		#region PUBLIC
		/// <summary>
		/// Public method to create a view of this collection. The created view
		/// is filtered on the predicate passed in.
		/// </summary>
		/// <param name="predicate">Criteria for which a view is desired.</param>
		/// <returns>The resulting collection view.</returns>
		public AWRSnapshotSQLCollection CreateCollectionView(
			OmoCollectionObjectPredicate predicate)
		{
			// The view is filtered by the predicate and has the same collection type, so its typed
			// indexers and methods still work.
			return CollectionsViewFactory.CreateCollectionView<AWRSnapshotSQLCollection>(
				this, predicate);
		}

		#region Insert
		/// <summary>
		/// Inserts an object of 'AWRSnapshotSQL' type into the collection at the 
		/// specified index
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted. </param>
		/// <param name="value">The object of 'AWRSnapshotSQL' type to be inserted into the collection.</param>
		public void Insert(int index, AWRSnapshotSQL value) 
		{		
			// This calls the base implementation directly. Calling Insert(index, (object)value)
			// here would re-enter the override below, which casts and calls back into this method
			// without end. The same holds for Remove, Contains, IndexOf and Add.
			base.Insert(index, value);  
		}
		#endregion

		#region Remove
		/// <summary>
		/// Removes the specified object of type AWRSnapshotSQL from the collection.
		/// </summary>
		/// <param name="value">The AWRSnapshotSQL object to be removed from the collection.</param>
		public void Remove(AWRSnapshotSQL value) 
		{		
			base.Remove(value); 
		}
		#endregion
	
		#region Contains
		/// <summary>
		/// Checks whether the specified 'AWRSnapshotSQL' type object is present in the collection.
		/// </summary>
		/// <param name="value">The 'AWRSnapshotSQL' object whose existence in the collection is to checked.</param>
		/// <returns>Returns true if the item is present in the collection otherwise returns false.</returns>
		public bool Contains(AWRSnapshotSQL value) 
		{			
			return base.Contains(value); 
		} 
		#endregion
	
		#region IndexOf
		/// <summary>
		/// Returns the zero-based index of the specified type AWRSnapshotSQL object. 
		/// </summary>
		/// <param name="value">The 'AWRSnapshotSQL' type object whose index is to returned.</param>
		/// <returns>Returns the zero-based index of the specified type AWRSnapshotSQL object.</returns>
		public int IndexOf(AWRSnapshotSQL value) 
		{		
			return base.IndexOf(value); 
		}
		#endregion
	
		#region Add
		/// <summary>
		/// Adds a type AWRSnapshotSQL object to the collection.
		/// </summary>
		/// <param name="value">The value to be added. </param>
		/// <returns>Returns the position into which the new element was inserted.</returns>
		public int Add(AWRSnapshotSQL value) 
		{		
			return base.Add(value);  
		}
		#endregion

		#region this
		/// <summary>
		/// Gets or sets an item from the Collection.
		/// </summary>
		/// <value>The 'AWRSnapshotSQL' type object to be
		/// obtained or set in the Collection.</value>
		public AWRSnapshotSQL this[int index]
		{
			get
			{
				// This is a direct cast, so an item of another type throws InvalidCastException.
				// The name indexer below returns null in that case instead.
				return (AWRSnapshotSQL)(base[index]); 
			}
			set
			{
				base[index]=value;
			}
		} 

		/// <summary>
		/// Gets an object from the Collection.
		/// </summary>
		/// <value>The 'AWRSnapshotSQL' type object to be
		/// obtained from the Collection.</value>
		public AWRSnapshotSQL this[string name]
		{
			get
			{
				// Returns null when no item has this name or the item found is not an
				// AWRSnapshotSQL.
				return GetByName(name) as AWRSnapshotSQL; 
			}
		} 
		#endregion
		#endregion

		// Abstract (must override) implementations
		#region CollectionBase implementations

		#region Insert
		/// <summary>
		/// Inserts an object of 'AWRSnapshotSQL' type into the collection at the 
		/// specified index
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted. </param>
		/// <param name="value">The object of 'AWRSnapshotSQL' type to be inserted into the collection.</param>
		public override void Insert(int index, object value) 
		{		
			// These object overloads cast first, so a value of the wrong type throws
			// InvalidCastException before the base collection is touched. A null passes the cast
			// and goes through unchanged.
			Insert(index,(AWRSnapshotSQL)value); 
		}
		#endregion

		#region Remove
		/// <summary>
		/// Removes the specified object of type AWRSnapshotSQL from the collection.
		/// </summary>
		/// <param name="value">The AWRSnapshotSQL object to be removed from the collection.</param>
		public override void Remove(object value) 
		{		
			Remove((AWRSnapshotSQL)value); 
		}
		#endregion

		#region Contains
		/// <summary>
		/// Checks whether the specified 'AWRSnapshotSQL' type object is present in the collection.
		/// </summary>
		/// <param name="value">The 'AWRSnapshotSQL' object whose existence in the collection is to checked.</param>
		/// <returns>Returns true if the item is present in the collection otherwise returns false.</returns>
		public override bool Contains(object value) 
		{			
			return Contains((AWRSnapshotSQL)value); 
		} 
		#endregion

		#region IndexOf
		/// <summary>
		/// Returns the zero-based index of the specified type AWRSnapshotSQL object. 
		/// </summary>
		/// <param name="value">The 'AWRSnapshotSQL' type object whose index is to returned.</param>
		/// <returns>Returns the zero-based index of the specified type AWRSnapshotSQL object.</returns>
		public override int IndexOf(object value) 
		{		
			return IndexOf((AWRSnapshotSQL)value); 
		}
		#endregion

		#region Add
		/// <summary>
		/// Adds a type AWRSnapshotSQL object to the collection.
		/// </summary>
		/// <param name="value">The value to be added. </param>
		/// <returns>Returns the position into which the new element was inserted.</returns>
		public override int Add(object value) 
		{		
			return Add((AWRSnapshotSQL)value); 
		}
		#endregion
		
		#endregion
		#endregion
	}
	#endregion
}
