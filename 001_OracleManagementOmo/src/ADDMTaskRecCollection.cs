using System;
using System.Web;
using System.Collections;
namespace Oracle.Management.Omo
{
    /// <summary> Use <c>ADDMTaskRecCollection</c> to access a collection of <c>ADDMTaskRec</c> objects.</summary>
	/// 
    public class ADDMTaskRecCollection : CollectionBase
    {

        /// <summary>
        /// Objects are keyed by name only, which matches the GetByName lookup in the string indexer
        /// below.
        /// </summary>
        internal ADDMTaskRecCollection(bool preserveCase):base(preserveCase)
        {
            m_hashedObjects = new Hashtable();
            m_keyIsNameOnly = true;
        }
        #region Abstract method implementations

        /// <exclude />
        /// 
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            // Lets the base class create an empty collection of this same type with the given case
            // rule.
            return new ADDMTaskRecCollection(preserveCase);
        }

        #endregion // // Abstract method implementations

        /// <summary> Create a collection view of this collection definition</summary>
        /// <param name="predicate">delegate for predicate.  Its type is OmoCollectionObjectPredicate.</param>
        /// <returns>A new collection derived from the current one.</returns>
        /// <exception cref="ArgumentNullException">if predicate is null.</exception>
        public ADDMTaskRecCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            // The view keeps the ADDMTaskRec element type, so callers need no cast.
            return CollectionsViewFactory.CreateCollectionView<ADDMTaskRecCollection>(this, predicate);
        }

        /// <summary> Indexes this <c>ADDMTaskRec</c> collection.</summary>
        /// <remarks> By default, this method will fetch all objects from the DB session
        /// according to the scope level specified in connection. If you use this method
        /// to add something to the collection, it will check whether this object has been
        /// added to the collection already. If yes, a warning will be issued and nothing will
        /// happen. Otherwise, the index will be set to the default value (-1) and the object
        /// will be inserted into the collection.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">if index is invalid.</exception>
        /// 
        public new ADDMTaskRec this[int index]
        {
            get
            {
                // Throws InvalidCastException if the element at index is not an ADDMTaskRec.
                return (ADDMTaskRec)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary> Searches for object with specified name in this <c>ADDMTaskRec</c> collection.</summary>
        /// <remarks>This method will try to fetch the ADDMTaskRec with the
        /// given name from DB during the search. The scope level specified in
        /// the connection will be used for this.
        /// </remarks>
        /// 
        public new ADDMTaskRec this[string name]
        {
            get
            {
                // The as-cast turns a result of another type into null instead of throwing.
                return GetByName(name) as ADDMTaskRec;
            }
        }
        
        #region Collection specific methods
        /// <summary>
        /// Inserts a <c>ADDMTaskRec</c> instance into the collection.
        /// </summary>
        /// <param name="index">
        /// Tells the location in this collection where instance should be inserted.
        /// </param>
        /// <param name="value">
        /// The instance of ADDMTaskRec to insert.
        /// </param>
        /// <exception cref="NullReferenceException">
        /// If ADDMTaskRec is null in this collection.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// If preserve case is true and the instance's name contains unquoted lower case character.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If this instance is already inserted.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If ADDMTaskRec in this collection has another instance with the same name (ignore case if preserve case is false ).
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If index argument is less than zero and is greater than <see cref="CollectionBase.Count">Count</see>.
        /// </exception>
        public void Insert(int index, ADDMTaskRec value)
        {
            // Calls the base implementation directly, not the virtual override below, so the typed
            // and object overloads do not call each other in a loop.
            base.Insert(index, (object)value);
        }
        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="value">
        /// The instance of ADDMTaskRec to be removed.
        /// </param>
        public void Remove(ADDMTaskRec value)
        {
            base.Remove((object)value);
        }

        /// <summary>
        /// Gets a value indicating whether a <c>ADDMTaskRec</c> instance is found with the specified instance.
        /// </summary>
        /// <param name="value">
        /// Instance of ADDMTaskRec to be located in 
        /// this <c>ADDMTaskRecCollection</c> collection.
        /// </param>
        /// <returns>
        /// <b>true</b> if instance is found; otherwise false.
        /// </returns>
        public bool Contains(ADDMTaskRec value)
        {
            return base.Contains((object)value);
        }

        /// <summary>
        /// Obtains the position of the specified ADDMTaskRec object in this collection.
        /// </summary>
        /// <param name="value">
        /// Instance of ADDMTaskRec to locate in this collection.
        /// </param>
        /// <returns>
        /// -1 if the instance was not found in this collection, otherwise the index of the instance.
        /// </returns>
        public int IndexOf(ADDMTaskRec value)
        {
            return base.IndexOf((object)value);
        }

        /// <summary>
        /// Add an instance of ADDMTaskRec into this collection.
        /// </summary>
        /// <param name="value">
        /// Instance of ADDMTaskRec to add.
        /// </param>
        /// <returns>
        /// The index of the instance when it is added.
        /// </returns>
        /// <exception cref="NullReferenceException">
        /// If ADDMTaskRec is null in this collection.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// If preserve case is true and the instance's name contains unquoted lower case character.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If this instance is already inserted.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If ADDMTaskRec in this collection has another instance with the same name (ignore case if preserve case is false ).
        /// </exception>
        public int Add(ADDMTaskRec value)
        {
            return base.Add( (object)value);
        }
        #endregion // Collection specific methods

        #region Internal methods and overridden methods

        /// <exclude />
        /// 
        internal override void AddOrReplace( OmoObject obj )
        {
            ADDMTaskRec tableObj = obj as ADDMTaskRec;

            // Only ADDMTaskRec objects may enter; anything else, null included, throws
            // InvalidCastException before the collection changes.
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
            // The cast throws InvalidCastException for other types; null passes the cast and
            // reaches the base method unchanged.
            Insert(index, (ADDMTaskRec)value);
        }
        /// \internal
        /// <internaldoc />
        public override void Remove(object value)
        {
            // Same cast-and-forward pattern as Insert.
            Remove((ADDMTaskRec)value);
        }
        /// \internal
        /// <internaldoc />
        public override bool Contains(object value)
        {
            // Contains and IndexOf also cast first, so asking about an object of another type
            // throws instead of returning false or -1.
            return Contains((ADDMTaskRec)value);
        }
        /// \internal
        /// <internaldoc />
        public override int IndexOf(object value)
        {
            return IndexOf((ADDMTaskRec)value);
        }
        /// \internal
        /// <internaldoc />
        public override int Add(object value)
        {
            return Add((ADDMTaskRec)value);
        }
        #endregion // overridden methods
        #endregion // Internal methods and overridden methods
    }
}
