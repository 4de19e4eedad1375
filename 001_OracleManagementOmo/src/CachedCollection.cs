using System;
using System.Collections;
using System.Data;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Defines the base class for all cached collections.
	/// </summary>
	public abstract class CachedCollection : CollectionBase
    {
        /// <summary>
        /// Every override below that changes the contents also resets this cache after the base
        /// change. A new mutating override has to do the same.
        /// </summary>
        private CollectionDataTableCache m_dataTableCache;

	    /// <summary>
	    /// Returns the cache object associated to this OmoCollection
	    /// </summary>
	    internal CollectionDataTableCache DataTableCache
        {
            get
            {
                return m_dataTableCache;
            }
        }

	    /// <summary>
	    /// Default constructor
	    /// </summary>
	    /// <param name="preserveCase">flag specifying if case needs to be preserved or not</param>
	    internal CachedCollection(bool preserveCase) : base(preserveCase)
        {
            // One cache is created per collection and never replaced, so DataTableCache is never
            // null.
            m_dataTableCache = new CollectionDataTableCache();
        }

		/// <summary>
		/// Overrides the base implementation to provide proper cache invalidation.
		/// </summary>
		/// <param name="omoObj">Object to add or replace</param>
		protected override void AddOrReplaceInColl(OmoObject omoObj)
        {
            // The base change runs first, so any rebuild of the cache sees the new contents.
            base.AddOrReplaceInColl(omoObj);    
            m_dataTableCache.Invalidate();
        }

	    /// <summary>
	    /// Removes an object from the collection and invalidates the cache.
	    /// </summary>
	    /// <param name="value">Object to remove</param>
	    public override void Remove(object value)
        {
            base.Remove(value);
            m_dataTableCache.Invalidate();
        }

	    /// <summary>
	    /// Clears the collection of child objects, and provide proper cache 
	    /// invalidation.
	    /// </summary>
	    public override void Clear()
        {
            base.Clear();
            // Clear calls Clear on the cache, while the other changes call Invalidate.
            m_dataTableCache.Clear();
        }

	    /// <summary>
	    /// Refreshes the associated DataTable cache
	    /// </summary>
	    internal void Refresh()
        {
            // This only invalidates the cache and reloads nothing by itself.
            m_dataTableCache.Invalidate();
        }

	    /// <summary>
	    /// Updates an object subjected to a Rename, removing
	    /// it from a hashed entry based on name only, and adding it
	    /// again with the new name.
	    /// </summary>
	    /// <param name="oldValueOfNameProperty">The object's old name</param>
	    /// <param name="objWithNewName">The object itself that is being renamed</param>
	    protected internal override void NameChanged(string oldValueOfNameProperty, OmoObject objWithNewName)
        {
            base.NameChanged(oldValueOfNameProperty, objWithNewName);
            m_dataTableCache.Invalidate();
        }

	    /// <summary>
        /// Purge all objects whose owner is a specified schema -
        /// typically used when the object containing the collection
        /// is the owner.
        /// </summary>
        /// <param name="strSchema">Specified schema</param>
        //NOTE
        //***
        //The problem that this method aims to solve is due to the fact
        //that a database (instance database) has reference to SOME objects
        //owned - however, the set of objects does NOT include all objects
        //owned by the schema in question - therefore, if Table A has an index B
        //held only by some collection throughout the package, and not on the same
        //level as Table A, then Table A will not be able to remove B since it doesn't 
        //hold a reference. Reference-counting is not used for the objects since
        //it adds a whole complicating level of complexity to the GC aspects of the
        //framework.
        protected internal override void RemoveObjectsOfSchema(string strSchema)
        {
            base.RemoveObjectsOfSchema(strSchema);
            m_dataTableCache.Invalidate();
        }
    }
}
