using System;
using System.Collections;
using System.Collections.Generic;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Represents a collection <see cref="TableSpace"/> objects
    /// <p>This class is a read only collection</p>
    /// </summary>
    /// <remarks>Inherits from <see cref="Oracle.Management.Omo.CollectionBase"/></remarks>
    public class TableSpaceCollection : CollectionBase
    {

        /// <summary>
        /// Constructor called internally by the Connection class.
        /// This collection would contain items of type <see cref="TableSpace"/>.
        /// </summary>
        /// <param name="preserveCase">When checking for existence of an item in the collection, if true, casing will be
        /// preserved.  Checking whether item foo exists in the collection will return false if the collection contains FOO
        /// and the casing is preserved.</param>
        internal TableSpaceCollection(bool preserveCase)
            : base(preserveCase)
        {
            // The collection keeps its own Hashtable and keys items by name alone. This is what
            // the string indexer and the duplicate-name checks rely on.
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
            // The base class calls this when it needs an empty collection. Returning the concrete
            // type lets views and copies be cast back to TableSpaceCollection.
            return new TableSpaceCollection(preserveCase);
        }

        /// <summary>
        /// Creates a TableSpace subCollection from this collection which holds
        /// the TableSpace objects satisfying the Filter condition <see cref="OmoCollectionObjectPredicate "/>. 
        /// </summary>
        /// <param name="predicate">
        /// Criteria on the basis of which TableSpace objects are included in the new collection
        /// </param>
        /// <returns>A TableSpace subcollection containing the required TableSpace objects</returns>
        /// <remarks>
        /// </remarks>  
        public TableSpaceCollection CreateCollectionView(OmoCollectionObjectPredicate predicate) 
        {
           // The view is a new TableSpaceCollection holding only the items the predicate accepts;
           // this collection is left unchanged.
           return CollectionsViewFactory.CreateCollectionView<TableSpaceCollection>(this, predicate);
        }
        /// <summary>
        /// Retrieves the item with the specified index from the collection.
        /// <p>This is the default indexer property of this class.</p>
        /// <p>Item at index 0 corresponds to the first element in the collection.  To iterate through the entire collection, simply start at 0 and loop until index equals
        /// the total number of items in the collection (ItemCount).</p>
        /// </summary>
        /// <param name="index">The index of the item to retrieve</param>
        /// <returns>A <see cref="TableSpace"/> representing the item with the specified index</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown if the index specified is outside the range of 0 through ItemCount
        /// </exception>
        ///////////////////////
        /// ADM custom code start
        ///////////////////////
        public new TableSpace this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if the slot holds something other than a
                // TableSpace.
                return ((TableSpace)base[index]);
            }
            set
            {
                // Typing the setter as TableSpace keeps other object types out through this
                // indexer.
                base[index] = value;
            }
        }
        ///////////////////////
        /// ADM custom code end
        ///////////////////////

        /// <summary>
        /// Retrieves the item with the specified identifier from the collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>Item with the specified identifier or null if the item is not in the collection</returns>
        public TableSpace this[string name]
        {
            get
            {
                // Returns null both when no item has that name and when the stored item is not a
                // TableSpace. Whether the lookup ignores case depends on the preserveCase flag
                // given to the constructor.
                return GetByName(name) as TableSpace;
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
        public void Insert(int index, TableSpace value)
        {
            // Duplicate-name, read-only and index-range checks all happen in the base Insert.
            base.Insert(index, value);
        }

        /// <summary>
        /// Removes the specified item from this collection.
        /// <p>This method is a modifier for the collection</p>
        /// </summary>
        ///
        /// <param name="value">The item to remove</param>
        public void Remove(TableSpace value)
        {
            base.Remove(value);
        }

        #endregion

        /// <summary>
        /// Determines whether this collection contains a specified object
        /// </summary>
        /// <param name="value">The object to locate</param>
        /// <returns>True if the object is a member of this collection, False otherwise</returns>
        public bool Contains(TableSpace value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Determines the index in this collection of a specified object
        /// </summary>
        /// <param name="value">The object to locate</param>
        /// <returns>The index in this collection of a specified object</returns>
        public int IndexOf(TableSpace value)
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
        public int Add(TableSpace value)
        {
            // Returns the index assigned by the base collection.
            return base.Add(value);
        }

        /// <summary>
        /// Adds or replaces a TableSpace to the collection
        /// Used internally by the database connection
        /// <exception cref="System.InvalidCastException">If the object being added to the collection is not of type <see cref="TableSpace"/></exception>
        /// <seealso cref="Oracle.Management.Omo.CollectionBase.AddOrReplace"/>
        /// </summary>
        internal override void AddOrReplace(OmoObject obj)
        {
            // Only TableSpace instances are accepted. Any other type, and also null, fails the
            // "is" test and throws InvalidCastException.
            if (obj is TableSpace)
                AddOrReplaceInColl(obj);
            else
                throw new System.InvalidCastException();
        }

        #region implicit conversions for compatibility

        public override void Insert(int index, object value)
        {
            // The cast is needed to pick the typed overload. Without it the call would bind to
            // this override again and recurse without end. A wrong type throws
            // InvalidCastException here, before the base is reached.
            Insert(index, (TableSpace)value);
        }

        public override void Remove(object value)
        {
            // The cast selects Remove(TableSpace); passing the object as it is would call this
            // method again.
            Remove((TableSpace)value);
        }

        /// <summary>
        /// Determines whether this collection contains a specified object
        /// </summary>
        /// <param name="value">The object to locate</param>
        /// <returns>True if the object is a member of this collection, False otherwise</returns>
        public override bool Contains(object value)
        {
            // The cast selects the typed overload. A non-TableSpace argument throws instead of
            // returning false.
            return Contains((TableSpace)value);
        }

        /// <summary>
        /// Determines the index in this collection of a specified object
        /// </summary>
        /// <param name="value">The object to locate</param>
        /// <returns>The index in this collection of a specified object</returns>
        public override int IndexOf(object value)
        {
            // The cast selects the typed overload. A non-TableSpace argument throws instead of
            // returning -1.
            return IndexOf((TableSpace)value);
        }

        public override int Add(object value)
        {
            // The cast selects Add(TableSpace); without it Add(object) would call itself.
            return Add((TableSpace)value);
        }

        #endregion

    }

}
