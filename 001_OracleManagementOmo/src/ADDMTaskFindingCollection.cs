using System;
using System.Web;
using System.Collections;
namespace Oracle.Management.Omo
{
    /// <summary> Use <c>ADDMTaskFindingCollection</c> to access a collection of <c>ADDMTaskFinding</c> objects.</summary>
	/// 
    public class ADDMTaskFindingCollection : CollectionBase
    {

        /// <summary>
        /// Keyed by name only, matching the GetByName lookup used by the string indexer.
        /// </summary>
        internal ADDMTaskFindingCollection(bool preserveCase):base(preserveCase)
        {
            m_hashedObjects = new Hashtable();
            m_keyIsNameOnly = true;
        }
        #region Abstract method implementations

        /// <exclude />
        /// 
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            // The base class uses this to build an empty ADDMTaskFindingCollection with the same
            // case rule.
            return new ADDMTaskFindingCollection(preserveCase);
        }

        #endregion // // Abstract method implementations

        /// <summary> Create a collection view of this collection definition</summary>
        /// <param name="predicate">delegate for predicate.  Its type is OmoCollectionObjectPredicate.</param>
        /// <returns>A new collection derived from the current one.</returns>
        /// <exception cref="ArgumentNullException">if predicate is null.</exception>
        public ADDMTaskFindingCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            // The resulting view is typed as ADDMTaskFindingCollection, so no cast is needed by
            // callers.
            return CollectionsViewFactory.CreateCollectionView<ADDMTaskFindingCollection>(this, predicate);
        }

        /// <summary> Indexes this <c>ADDMTaskFinding</c> collection.</summary>
        /// <remarks> By default, this method will fetch all objects from the DB session
        /// according to the scope level specified in connection. If you use this method
        /// to add something to the collection, it will check whether this object has been
        /// added to the collection already. If yes, a warning will be issued and nothing will
        /// happen. Otherwise, the index will be set to the default value (-1) and the object
        /// will be inserted into the collection.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">if index is invalid.</exception>
        /// 
        public new ADDMTaskFinding this[int index]
        {
            get
            {
                // An element that is not an ADDMTaskFinding makes this cast throw
                // InvalidCastException.
                return (ADDMTaskFinding)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary> Searches for object with specified name in this <c>ADDMTaskFinding</c> collection.</summary>
        /// <remarks>This method will try to fetch the ADDMTaskFinding with the
        /// given name from DB during the search. The scope level specified in
        /// the connection will be used for this.
        /// </remarks>
        /// 
        public new ADDMTaskFinding this[string name]
        {
            get
            {
                // A result of another type comes back as null through the as-cast.
                return GetByName(name) as ADDMTaskFinding;
            }
        }
        
        #region Collection specific methods
        /// <summary>
        /// Inserts a <c>ADDMTaskFinding</c> instance into the collection.
        /// </summary>
        /// <param name="index">
        /// Tells the location in this collection where instance should be inserted.
        /// </param>
        /// <param name="value">
        /// The instance of ADDMTaskFinding to insert.
        /// </param>
        /// <exception cref="NullReferenceException">
        /// If ADDMTaskFinding is null in this collection.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// If preserve case is true and the instance's name contains unquoted lower case character.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If this instance is already inserted.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If ADDMTaskFinding in this collection has another instance with the same name (ignore case if preserve case is false ).
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If index argument is less than zero and is greater than <see cref="CollectionBase.Count">Count</see>.
        /// </exception>
        public void Insert(int index, ADDMTaskFinding value)
        {
            // Goes to the base implementation directly; the object overrides below forward here,
            // so the chain ends in the base class.
            base.Insert(index, (object)value);
        }
        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="value">
        /// The instance of ADDMTaskFinding to be removed.
        /// </param>
        public void Remove(ADDMTaskFinding value)
        {
            base.Remove((object)value);
        }

        /// <summary>
        /// Gets a value indicating whether a <c>ADDMTaskFinding</c> instance is found with the specified instance.
        /// </summary>
        /// <param name="value">
        /// Instance of ADDMTaskFinding to be located in 
        /// this <c>ADDMTaskFindingCollection</c> collection.
        /// </param>
        /// <returns>
        /// <b>true</b> if instance is found; otherwise false.
        /// </returns>
        public bool Contains(ADDMTaskFinding value)
        {
            return base.Contains((object)value);
        }

        /// <summary>
        /// Obtains the position of the specified ADDMTaskFinding object in this collection.
        /// </summary>
        /// <param name="value">
        /// Instance of ADDMTaskFinding to locate in this collection.
        /// </param>
        /// <returns>
        /// -1 if the instance was not found in this collection, otherwise the index of the instance.
        /// </returns>
        public int IndexOf(ADDMTaskFinding value)
        {
            return base.IndexOf((object)value);
        }

        /// <summary>
        /// Add an instance of ADDMTaskFinding into this collection.
        /// </summary>
        /// <param name="value">
        /// Instance of ADDMTaskFinding to add.
        /// </param>
        /// <returns>
        /// The index of the instance when it is added.
        /// </returns>
        /// <exception cref="NullReferenceException">
        /// If ADDMTaskFinding is null in this collection.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// If preserve case is true and the instance's name contains unquoted lower case character.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If this instance is already inserted.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If ADDMTaskFinding in this collection has another instance with the same name (ignore case if preserve case is false ).
        /// </exception>
        public int Add(ADDMTaskFinding value)
        {
            return base.Add( (object)value);
        }
        #endregion // Collection specific methods

        #region Internal methods and overridden methods

        /// <exclude />
        /// 
        internal override void AddOrReplace( OmoObject obj )
        {
            ADDMTaskFinding tableObj = obj as ADDMTaskFinding;

            // Rejects null and non-ADDMTaskFinding objects with InvalidCastException before any
            // change to the collection.
            if ( tableObj != null)
            {
                base.AddOrReplaceInColl(obj);
            }
            else
            {
                throw new InvalidCastException();
            }
        }

        #region overridden methods

        /// \internal
        /// <internaldoc />
        public override void Insert(int index, object value)
        {
            // Non-ADDMTaskFinding values fail the cast with InvalidCastException; null is passed
            // on unchanged.
            Insert(index, (ADDMTaskFinding)value);
        }
        /// \internal
        /// <internaldoc />
        public override void Remove(object value)
        {
            // Remove follows the same cast-then-forward pattern.
            Remove((ADDMTaskFinding)value);
        }
        /// \internal
        /// <internaldoc />
        public override bool Contains(object value)
        {
            // Contains and IndexOf cast too, so a query with a foreign type throws rather than
            // answering false or -1.
            return Contains((ADDMTaskFinding)value);
        }
        /// \internal
        /// <internaldoc />
        public override int IndexOf(object value)
        {
            return IndexOf((ADDMTaskFinding)value);
        }
        /// \internal
        /// <internaldoc />
        public override int Add(object value)
        {
            return Add((ADDMTaskFinding)value);
        }
        #endregion // overridden methods
        #endregion // Internal methods and overridden methods
    }
}
