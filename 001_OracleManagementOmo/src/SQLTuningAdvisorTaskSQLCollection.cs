using System;
using System.Collections;
using System.Collections.Generic;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Represents a collection <see cref="SQLTuningAdvisorTaskSQL"/> objects
    /// <p>This class is a read only collection</p>
    /// </summary>
    /// <remarks>Inherits from <see cref="Oracle.Management.Omo.CollectionBase"/></remarks>
    public class SQLTuningAdvisorTaskSQLCollection : CollectionBase
    {

        /// <summary>
        /// Constructor called internally by the Connection class.
        /// This collection would contain items of type <see cref="SQLTuningAdvisorTaskSQL"/>.
        /// </summary>
        /// <param name="preserveCase">When checking for existence of an item in the collection, if true, casing will be
        /// preserved.  Checking whether item foo exists in the collection will return false if the collection contains FOO
        /// and the casing is preserved.</param>
        internal SQLTuningAdvisorTaskSQLCollection(bool preserveCase)
            : base(preserveCase)
        {
            // Items are hashed by name only. Lookups through the string indexer and duplicate
            // checks in the base depend on this key choice.
            m_hashedObjects = new Hashtable();
            m_keyIsNameOnly = true;
        }

        /// <summary>
        /// Creates and returns an empty collection of the same type
        /// </summary>
        /// <param name="preserveCase">When checking for existence of an item in the collection, if true, casing will be
        /// preserved.  Checking whether item foo exists in the collection will return false if the collection contains FOO
        /// and the casing is preserved.</param>
        /// <returns></returns>
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            // The base class uses this to create empty collections. Returning the concrete type
            // lets views be cast back to SQLTuningAdvisorTaskSQLCollection.
            return new SQLTuningAdvisorTaskSQLCollection(preserveCase);
        }

        /// <summary>
        /// Creates a SQLTuningAdvisorTaskSQL subCollection from this collection which holds
        /// the SQL Tuning Advisor objects satisfying the Filter condition <see cref="OmoCollectionObjectPredicate "/>. 
        /// </summary>
        /// <param name="predicate">
        /// Criteria on the basis of which SQL Tuning Advisor tasks are included in the new collection
        /// </param>
        /// <returns>A SQLTuningAdvisorTaskSQL subcollection containing the required SQL Tuning Advisor tasks</returns>
        /// <remarks>
        /// </remarks>  
        public SQLTuningAdvisorTaskSQLCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            // Builds a separate collection holding only the matching items; this collection itself
            // is not filtered.
            return CollectionsViewFactory.CreateCollectionView<SQLTuningAdvisorTaskSQLCollection>(this, predicate);
        }
        /// <summary>
        /// Retrieves the item with the specified index from the collection.
        /// <p>This is the default indexer property of this class.</p>
        /// <p>Item at index 0 corresponds to the first element in the collection.  To iterate through the entire collection, simply start at 0 and loop until index equals
        /// the total number of items in the collection (ItemCount).</p>
        /// </summary>
        /// <param name="index">The index of the item to retrieve</param>
        /// <returns>A <see cref="SQLTuningAdvisorTaskSQL"/> representing the item with the specified index</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown if the index specified is outside the range of 0 through ItemCount
        /// </exception>
        public new SQLTuningAdvisorTaskSQL this[int index]
        {
            get
            {
                // InvalidCastException is thrown if the slot holds an object of another type.
                return ((SQLTuningAdvisorTaskSQL)base[index]);
            }
            set
            {
                // The typed setter keeps other types out through this indexer.
                base[index] = value;
            }
        }

        /// <summary>
        /// Retrieves the item with the specified identifier from the collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>Item with the specified identifier or null if the item is not in the collection</returns>
        public SQLTuningAdvisorTaskSQL this[string name]
        {
            get
            {
                // null covers two cases: the name is absent, or the item under that name is not a
                // SQLTuningAdvisorTaskSQL. Case sensitivity follows the preserveCase flag.
                return GetByName(name) as SQLTuningAdvisorTaskSQL;
            }
        }


        #region Mutators

        /// <summary>
        /// Inserts an item to the collection at the specified index.  Any items that would be after the specified index will be shifted one index later.
        /// <p>This method is a modifier for the collection</p>
        /// </summary>
        /// <param name="index">The location where the item will be inserted.  The item will become the index'th item in the collection.</param>
        /// <param name="value">The item to be inserted</param>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// Thrown if an item already exists with the same name and preserveCase is true.
        /// <p>Thrown if the collection is Read-only.</p>
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown if the index is not in the expected range.
        /// </exception>
        public void Insert(int index, SQLTuningAdvisorTaskSQL value)
        {
            // Duplicate-name, read-only and index-range checks are left to the base Insert.
            base.Insert(index, value);
        }

        /// <summary>
        /// Removes the specified item from this collection.
        /// <p>This method is a modifier for the collection</p>
        /// </summary>
        ///
        /// <param name="value">The item to remove</param>
        public void Remove(SQLTuningAdvisorTaskSQL value)
        {
            base.Remove(value);
        }

        #endregion

        /// <summary>
        /// Determines whether this collection contains a specified object
        /// </summary>
        /// <param name="value">The object to locate</param>
        /// <returns>True if the object is a member of this collection, False otherwise</returns>
        public bool Contains(SQLTuningAdvisorTaskSQL value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Determines the index in this collection of a specified object
        /// </summary>
        /// <param name="value">The object to locate</param>
        /// <returns>The index in this collection of a specified object</returns>
        public int IndexOf(SQLTuningAdvisorTaskSQL value)
        {
            return base.IndexOf(value);
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        ///
        /// <param name="value">The Table to add to the collection</param>
        ///
        /// <returns>
        /// The index at which the Table was added.
        /// </returns>
        public int Add(SQLTuningAdvisorTaskSQL value)
        {
            return base.Add(value);
        }

        /// <summary>
        /// Adds or replaces a SQL Tuning Advisor task to the collection.
        /// Used internally by the database connection
        /// <exception cref="System.InvalidCastException">If the object being added to the collection is not of type <see cref="SQLTuningAdvisorTaskSQL"/></exception>
        /// <seealso cref="Oracle.Management.Omo.CollectionBase.AddOrReplace"/>
        /// </summary>
        internal override void AddOrReplace(OmoObject obj)
        {
            // Anything that is not a SQLTuningAdvisorTaskSQL, null included, throws
            // InvalidCastException and is not added.
            if (obj is SQLTuningAdvisorTaskSQL)
                AddOrReplaceInColl(obj);
            else
                throw new System.InvalidCastException();
        }

        #region implicit conversions for compatibility

        public override void Insert(int index, object value)
        {
            // The cast routes the call to Insert(int, SQLTuningAdvisorTaskSQL). Without it this
            // override would call itself. A wrong type fails here, before any base check.
            Insert(index, (SQLTuningAdvisorTaskSQL)value);
        }

        public override void Remove(object value)
        {
            // The cast selects the typed Remove; an uncast object would call this method again.
            Remove((SQLTuningAdvisorTaskSQL)value);
        }

        /// <summary>
        /// Determines whether this collection contains a specified object
        /// </summary>
        /// <param name="value">The object to locate</param>
        /// <returns>True if the object is a member of this collection, False otherwise</returns>
        public override bool Contains(object value)
        {
            // The cast selects the typed overload, so an argument of another type throws rather
            // than returning false.
            return Contains((SQLTuningAdvisorTaskSQL)value);
        }

        /// <summary>
        /// Determines the index in this collection of a specified object
        /// </summary>
        /// <param name="value">The object to locate</param>
        /// <returns>The index in this collection of a specified object</returns>
        public override int IndexOf(object value)
        {
            // The cast selects the typed overload, so an argument of another type throws rather
            // than returning -1.
            return IndexOf((SQLTuningAdvisorTaskSQL)value);
        }

        public override int Add(object value)
        {
            // The cast selects Add(SQLTuningAdvisorTaskSQL); without it this method would recurse.
            return Add((SQLTuningAdvisorTaskSQL)value);
        }

        # endregion

    }

}
