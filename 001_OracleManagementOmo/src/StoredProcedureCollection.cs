using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Defines a Strongly-Typed collection class for StoredProcedure objects.
	/// </summary>
	public class StoredProcedureCollection: CachedCollection
	{
		/// <summary>
		/// Should be used internally for creating new collection of Stored Procedures objects
		/// </summary>
		/// <param name="preserveCase">flag specifying if case needs to be preserved or not. 
		/// Stored Procedures object names are case sensitive.</param>
		internal StoredProcedureCollection(bool preserveCase) : base(preserveCase) 
		{
			// Keys here are not name-only, and lookups by name go through GetByNameAndOwnerSchema.
			m_hashedObjects = new Hashtable();
			m_keyIsNameOnly = false;
		}

		/// <summary>
		/// Creates a further collection of the same type
		/// </summary>
		/// <param name="preserveCase">flag specifying if case needs to be preserved or not</param>
		/// <returns>A new, empty StoredProcedureCollection</returns>
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new StoredProcedureCollection(preserveCase);
		}

        /// <summary>
        /// Creates a collection view off of this collection instance.
        /// </summary>
        /// <remarks>Collection views are used to provide oracle centric, but prefiltered
        /// views of the underlying collection - for example, the client might use this
        /// on a per-schema level, or on a per-system level.</remarks>
        /// <param name="predicate">Predicate to use in the evaluation of this set of objects - can also be obtained
        /// through this object's SupportedPredicates property.</param>
        /// <returns>Collection view based off of original collection instance.</returns>
        /// <exception cref="System.NullReferenceException"><paramref name="predicate"/> is a null reference</exception>
        /// <exception cref="System.ArgumentException"><paramref name="predicate"/> is a not a valid predicate</exception>
	    public StoredProcedureCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            // The view is built by the factory from this collection and the given predicate.
            return CollectionsViewFactory.CreateCollectionView<StoredProcedureCollection>(this, predicate);
        }

		/// <summary>
		/// Adds or replaces the object in the collection; only StoredProcedure objects are accepted.
		/// </summary>
		/// <param name="obj">StoredProcedure to add or replace</param>
		internal override void AddOrReplace(OmoObject obj)
		{
			// Any object that is not a StoredProcedure is rejected with InvalidCastException.
			// Accepted objects go through AddOrReplaceInColl, which resets the cache.
			if (obj is StoredProcedure)
				base.AddOrReplaceInColl(obj);
			else
				throw new InvalidCastException();
		}

		/// <summary>
		/// This property provides natural access to the objects in the collection by specifying the index.
		/// </summary>
		public StoredProcedure this[int index]
		{
			get { return (StoredProcedure) base[index]; }
			set { base[index] = value; }
		}
		
		//--------------------------------------------

		/// <summary>
		/// This property provides access to the objects in the collection through specifying
		/// the name.
		/// </summary>
		public StoredProcedure this[string name]
		{
			get 
			{ 
				// "as" yields null if the object found is not a StoredProcedure.
				return GetByNameAndOwnerSchema(name) as StoredProcedure; 
			}
		}
		
		/// <summary>
		/// Insert an item into the list at the specified index.
		/// </summary>
		/// <param name="Parameter">The index at which to insert the value.</param>
		/// <param name="value">The StoredProcedure to insert into the list.</param>
		public void Insert(int Parameter, StoredProcedure value)
		{
			// This must call base. Calling this.Insert with a StoredProcedure argument would pick
			// this overload again and never return.
			base.Insert(Parameter, value);
		}
		
		/// <summary>
		/// <para>Remove an instance of StoredProcedure from the list.</para>
		/// </summary>
		/// <param name="value">The StoredProcedure value to remove from the list.</param>
		public void Remove(StoredProcedure value)
		{
			// base.Remove is the CachedCollection override, which also resets the cache. Calling
			// this.Remove here would recurse.
			base.Remove(value);
		}
		
		/// <summary>
		/// Determine if a specific StoredProcedure object is contained in the list.
		/// </summary>
		/// <param name="value">The StoredProcedure value to search for in the list.</param>
		/// <returns>true if the value was found; false if the value was not found.</returns>
		public bool Contains(StoredProcedure value)
		{
			return base.Contains(value);
		}
		
		/// <summary>
		/// <para>Determine the index of a specific StoredProcedure object
		///    in the list.</para>
		/// </summary>
		/// <param name="value">The StoredProcedure value to search for in the list.</param>
		/// <returns>The zero-based index of value in the list, if value is found; otherwise, -1.</returns>
		public int IndexOf(StoredProcedure value)
		{
			return base.IndexOf(value);
		}
		
		/// <summary>
		/// <para>Add an instance of StoredProcedure to the list.</para>
		/// </summary>
		/// <param name="value">The value to add to the list.</param>
		public int Add(StoredProcedure value)
		{
			return base.Add(value);
		}

		#region IList Members

        /// <summary>
        /// <para>Insert an instance of StoredProcedure to the list.</para>
        /// </summary>
        /// <param name="index">Index to insert object into collection</param>
        /// <param name="value">value to insert.</param>
        public override void Insert(int index, object value)
        {
            // The cast throws InvalidCastException for any other type, and a null reference passes
            // through it. The call lands on the typed overload, which goes on to base.
            this.Insert(index, (StoredProcedure)value);
        }

		/// <summary>
		/// <para>Remove an instance of StoredProcedure from the list.</para>
		/// </summary>
		/// <param name="value">The value to remove from the list.</param>
		public override void Remove(object value)
		{
			// This routes through the typed Remove and so reaches the cache-resetting base Remove.
			// A non-StoredProcedure throws InvalidCastException.
			this.Remove((StoredProcedure)value);
		}

	    /// <summary>
	    /// Determine if a specific StoredProcedure object is contained in the list.
	    /// </summary>
	    /// <param name="value">The StoredProcedure value to search for in the list.</param>
	    /// <returns>true if the value was found; false if the value was not found.</returns>
	    public override bool Contains(object value)
        {
            // The cast throws for a non-StoredProcedure, where a plain list would return false.
            return this.Contains((StoredProcedure)value);
        }

	    /// <summary>
	    /// <para>Determine the index of a specific StoredProcedure object
	    /// in the list.</para>
	    /// </summary>
	    /// <param name="value">The StoredProcedure value to search for in the list.</param>
	    /// <returns>The zero-based index of value in the list, if value is found; otherwise, -1.</returns>
	    public override int IndexOf(object value)
        {
            return this.IndexOf((StoredProcedure)value);
        }

	    /// <summary>
	    /// <para>Add an instance of StoredProcedure to the list.</para>
	    /// </summary>
	    /// <param name="value">The value to add to the list.</param>
	    /// <returns> Adds to the collection the StoreProcedure and gives it a new index</returns>
	    public override int Add(object value)
        {
            // The cast throws for a non-StoredProcedure before anything is added.
            return this.Add((StoredProcedure)value);
        }

		#endregion
	}
}
