using System;
using System.Collections;
using System.Web;

namespace Oracle.Management.Omo
{
    /// <summary> Use <c>TableCollection</c> to access a collection of <c>TableBase</c> objects.</summary>
	
	public class TableCollection : CachedCollection
	{
        #region Constructors
        internal TableCollection(bool preserveCase):base(preserveCase)
	    {	
		    m_hashedObjects = new Hashtable(); 
		    // Keyed by owner schema and name, which the string indexer relies on through
		    // GetByNameAndOwnerSchema.
		    m_keyIsNameOnly = false;
	    }
        #endregion //Constructors

        #region Abstract method implementations

        /// <exclude />
        /// 
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            // Gives the base class an empty TableCollection with the same case rule.
            return new TableCollection(preserveCase);
        }

        #endregion // // Abstract method implementations

        /// <summary> Create a collection view of this collection definition</summary>
        /// <param name="predicate">delegate for predicate.  Its type is OmoCollectionObjectPredicate.</param>
        /// <returns>A new collection derived from the current one.</returns>
        /// <exception cref="ArgumentNullException">if predicate is null.</exception>
        public TableCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            // The view stays a TableCollection, so its elements remain typed as TableBase.
            return CollectionsViewFactory.CreateCollectionView<TableCollection>(this, predicate);
        }

        /// <summary> Indexes this <c>TableBase</c> collection.</summary>
        /// <remarks> By default, this method will fetch all objects from the DB session
        /// according to the scope level specified in connection. If you use this method
        /// to add something to the collection, it will check whether this object has been
        /// added to the collection already. If yes, a warning will be issued and nothing will
        /// happen. Otherwise, the index will be set to the default value (-1) and the object
        /// will be inserted into the collection.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">if index is invalid.</exception>
        /// 
        public new TableBase this[int index]
        {
            get
            {
                // Throws InvalidCastException if the element is not a TableBase or a subtype of
                // it.
                return (TableBase)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary> Searches for object with specified name in this <c>TableBase</c> collection.</summary>
        /// <remarks>This method will try to fetch the TableBase with the
        /// given name from DB during the search. The scope level specified in
        /// the connection will be used for this.
        /// </remarks>
        /// 
        public new TableBase this[string name]
        {
            get
            {
                // Looks up by name and owner schema; a result that is not a TableBase becomes
                // null.
                return GetByNameAndOwnerSchema(name) as TableBase;
            }
        }
        
        #region Collection specific methods
        /// <summary>
        /// Inserts a <c>TableBase</c> instance into the collection.
        /// </summary>
        /// <param name="index">
        /// Tells the location in this collection where instance should be inserted.
        /// </param>
        /// <param name="value">
        /// The instance of TableBase to insert.
        /// </param>
        /// <exception cref="NullReferenceException">
        /// If TableBase is null in this collection.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// If preserve case is true and the instance's name contains unquoted lower case character.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If this instance is already inserted.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If TableBase in this collection has another instance with the same name (ignore case if preserve case is false ).
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If index argument is less than zero and is greater than <see cref="CollectionBase.Count">Count</see>.
        /// </exception>
        public void Insert(int index, TableBase value)
        {
            // Goes straight to the base implementation, so the object overrides that forward here
            // cannot recurse.
            base.Insert(index, (object)value);
        }
        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="value">
        /// The instance of TableBase to be removed.
        /// </param>
        public void Remove(TableBase value)
        {
            base.Remove((object)value);
        }

        /// <summary>
        /// Gets a value indicating whether a <c>TableBase</c> instance is found with the specified instance.
        /// </summary>
        /// <param name="value">
        /// Instance of TableBase to be located in 
        /// this <c>TableCollection</c> collection.
        /// </param>
        /// <returns>
        /// <b>true</b> if instance is found; otherwise false.
        /// </returns>
        public bool Contains(TableBase value)
        {
            return base.Contains((object)value);
        }

        /// <summary>
        /// Obtains the position of the specified TableBase object in this collection.
        /// </summary>
        /// <param name="value">
        /// Instance of TableBase to locate in this collection.
        /// </param>
        /// <returns>
        /// -1 if the instance was not found in this collection, otherwise the index of the instance.
        /// </returns>
        public int IndexOf(TableBase value)
        {
            return base.IndexOf((object)value);
        }

        /// <summary>
        /// Add an instance of TableBase into this collection.
        /// </summary>
        /// <param name="value">
        /// Instance of TableBase to add.
        /// </param>
        /// <returns>
        /// The index of the instance when it is added.
        /// </returns>
        /// <exception cref="NullReferenceException">
        /// If TableBase is null in this collection.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// If preserve case is true and the instance's name contains unquoted lower case character.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If this instance is already inserted.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If TableBase in this collection has another instance with the same name (ignore case if preserve case is false ).
        /// </exception>
        public int Add(TableBase value)
        {
            return base.Add( (object)value);
        }
        #endregion // Collection specific methods

        #region Internal methods and overridden methods

        /// <exclude />
        /// 
        internal override void AddOrReplace( OmoObject obj )
        {
            TableBase tableObj = obj as TableBase;

            // Any TableBase subtype is accepted; null or another type throws InvalidCastException
            // before the collection changes.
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
            // Other types fail the cast with InvalidCastException; null reaches the base method
            // unchanged.
            Insert(index, (TableBase)value);
        }
        /// \internal
        /// <internaldoc />
        public override void Remove(object value)
        {
            // Remove uses the same cast-then-forward pattern.
            Remove((TableBase)value);
        }
        /// \internal
        /// <internaldoc />
        public override bool Contains(object value)
        {
            // Contains and IndexOf cast before searching, so a non-TableBase argument throws
            // rather than giving false or -1.
            return Contains((TableBase)value);
        }
        /// \internal
        /// <internaldoc />
        public override int IndexOf(object value)
        {
            return IndexOf((TableBase)value);
        }
        /// \internal
        /// <internaldoc />
        public override int Add(object value)
        {
            return Add((TableBase)value);
        }
        #endregion // overridden methods
        #endregion // Internal methods and overridden methods
    }
}
