using System;
using System.Collections;
using System.Web;
using Oracle.DataAccess.Client;


namespace Oracle.Management.Omo
{
    /// <summary> Use <c>XMLSchemaCollection</c> to access a collection of <c>XMLSchema</c> objects.</summary>
	
	public class XMLSchemaCollection : CollectionBase
	{
        #region Constructors
        internal XMLSchemaCollection(bool preserveCase):base(preserveCase)
	    {	
            m_hashedObjects = new Hashtable(); 
		    // Keyed by owner schema and name, not name alone, matching GetByNameAndOwnerSchema in
		    // the string indexer.
		    m_keyIsNameOnly = false;
	    }

        #endregion //Constructors

        #region Abstract method implementations

        /// <exclude />
        /// 
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            // Used by the base class to make an empty collection of this type with the same case
            // rule.
            return new XMLSchemaCollection(preserveCase);
        }

        #endregion // // Abstract method implementations

        /// <summary> Create a collection view of this collection definition</summary>
        /// <param name="predicate">delegate for predicate.  Its type is OmoCollectionObjectPredicate.</param>
        /// <returns>A new collection derived from the current one.</returns>
        /// <exception cref="ArgumentNullException">if predicate is null.</exception>
        public XMLSchemaCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            // Keeps the XMLSchema element type in the returned view.
            return CollectionsViewFactory.CreateCollectionView<XMLSchemaCollection>(this, predicate);
        }

        /// <summary> Indexes this <c>XMLSchema</c> collection.</summary>
        /// <remarks> By default, this method will fetch all objects from the DB session
        /// according to the scope level specified in connection. If you use this method
        /// to add something to the collection, it will check whether this object has been
        /// added to the collection already. If yes, a warning will be issued and nothing will
        /// happen. Otherwise, the index will be set to the default value (-1) and the object
        /// will be inserted into the collection.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">if index is invalid.</exception>
        /// 
        public new XMLSchema this[int index]
        {
            get
            {
                // Throws InvalidCastException when the stored element is not an XMLSchema.
                return (XMLSchema)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary> Searches for object with specified name in this <c>XMLSchema</c> collection.</summary>
        /// <remarks>This method will try to fetch the XMLSchema with the
        /// given name from DB during the search. The scope level specified in
        /// the connection will be used for this.
        /// </remarks>
        /// 
        public new XMLSchema this[string name]
        {
            get
            {
                // The name is resolved together with the owner schema; a result of another type
                // becomes null.
                return GetByNameAndOwnerSchema(name) as XMLSchema;
            }
        }
        
        #region Collection specific methods
        /// <summary>
        /// Inserts a <c>XMLSchema</c> instance into the collection.
        /// </summary>
        /// <param name="index">
        /// Tells the location in this collection where instance should be inserted.
        /// </param>
        /// <param name="value">
        /// The instance of XMLSchema to insert.
        /// </param>
        /// <exception cref="NullReferenceException">
        /// If XMLSchema is null in this collection.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// If preserve case is true and the instance's name contains unquoted lower case character.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If this instance is already inserted.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If XMLSchema in this collection has another instance with the same name (ignore case if preserve case is false ).
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If index argument is less than zero and is greater than <see cref="CollectionBase.Count">Count</see>.
        /// </exception>
        public void Insert(int index, XMLSchema value)
        {
            // Uses the base method directly, so the object override that forwards here does not
            // loop back.
            base.Insert(index, (object)value);
        }
        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="value">
        /// The instance of XMLSchema to be removed.
        /// </param>
        public void Remove(XMLSchema value)
        {
            base.Remove((object)value);
        }

        /// <summary>
        /// Gets a value indicating whether a <c>XMLSchema</c> instance is found with the specified instance.
        /// </summary>
        /// <param name="value">
        /// Instance of XMLSchema to be located in 
        /// this <c>XMLSchemaCollection</c> collection.
        /// </param>
        /// <returns>
        /// <b>true</b> if instance is found; otherwise false.
        /// </returns>
        public bool Contains(XMLSchema value)
        {
            return base.Contains((object)value);
        }

        /// <summary>
        /// Obtains the position of the specified XMLSchema object in this collection.
        /// </summary>
        /// <param name="value">
        /// Instance of XMLSchema to locate in this collection.
        /// </param>
        /// <returns>
        /// -1 if the instance was not found in this collection, otherwise the index of the instance.
        /// </returns>
        public int IndexOf(XMLSchema value)
        {
            return base.IndexOf((object)value);
        }

        /// <summary>
        /// Add an instance of XMLSchema into this collection.
        /// </summary>
        /// <param name="value">
        /// Instance of XMLSchema to add.
        /// </param>
        /// <returns>
        /// The index of the instance when it is added.
        /// </returns>
        /// <exception cref="NullReferenceException">
        /// If XMLSchema is null in this collection.
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// If preserve case is true and the instance's name contains unquoted lower case character.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If this instance is already inserted.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If XMLSchema in this collection has another instance with the same name (ignore case if preserve case is false ).
        /// </exception>
        public int Add(XMLSchema value)
        {
            return base.Add( (object)value);
        }
        #endregion // Collection specific methods

        #region Internal methods and overridden methods

        /// <exclude />
        /// 
        internal override void AddOrReplace( OmoObject obj )
        {
            XMLSchema tableObj = obj as XMLSchema;

            // Null and objects that are not XMLSchema throw InvalidCastException; the collection
            // is left unchanged.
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
            // The cast throws for other types; null is handed to the base method as is.
            Insert(index, (XMLSchema)value);
        }
        /// \internal
        /// <internaldoc />
        public override void Remove(object value)
        {
            // Same cast-and-forward pattern as Insert.
            Remove((XMLSchema)value);
        }
        /// \internal
        /// <internaldoc />
        public override bool Contains(object value)
        {
            // Contains and IndexOf cast before searching, so a foreign type throws instead of
            // returning false or -1.
            return Contains((XMLSchema)value);
        }
        /// \internal
        /// <internaldoc />
        public override int IndexOf(object value)
        {
            return IndexOf((XMLSchema)value);
        }
        /// \internal
        /// <internaldoc />
        public override int Add(object value)
        {
            return Add((XMLSchema)value);
        }
        #endregion // overridden methods
        #endregion // Internal methods and overridden methods
    }
}
