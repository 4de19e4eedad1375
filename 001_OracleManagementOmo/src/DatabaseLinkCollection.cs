using System;
using System.Collections;
using Oracle.Management.Omo;
namespace Oracle.Management.Omo
{
    /// <summary>
    /// Collection of DatabaseLink objects
    /// </summary>
    public class DatabaseLinkCollection : CollectionBase
	{
        /// <summary>
        /// This constructor takes the flag that indicates whether names keep their case
        /// </summary>
        /// <param name="preserveCase"></param>
        internal DatabaseLinkCollection(bool preserveCase):base(preserveCase)
        {
            // Sets the base collection's name-only key flag. Lookups through the string indexer go
            // through GetByName.
            m_keyIsNameOnly = true;
        }

        /// <summary>
        /// Copies and views made by the base collection stay DatabaseLinkCollection instances and
        /// keep the same case setting.
        /// </summary>
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new DatabaseLinkCollection(preserveCase);
        }

        /// <summary>
        /// Provides a generic implementation of collection view for collection objects.
        /// </summary>
        /// <param name="predicate">A delegate that represents the conditions
        /// to use to filter the elements.</param>
        /// <returns>A DatabaseLinkCollection with the matching elements.</returns>
        public DatabaseLinkCollection CreateCollectionView(
            OmoCollectionObjectPredicate predicate)
        {
            // The returned view holds only the elements the predicate accepts, typed as
            // DatabaseLinkCollection.
            return CollectionsViewFactory.CreateCollectionView<DatabaseLinkCollection>(this, predicate);
        }

        #region Indexer
        // Indexer for DatabaseLinks

        /// <summary>
        /// Indexer for DatabaseLinkCollection Object
        /// </summary>
		/// <remarks>
		/// If you have created a database link objects, it won't be added to the DatabaseLinkCollection until 
		/// you apply it to the database via Apply method. Hence, calling this indexer by the specific  
		/// Index may or may not return that database link. it just depends on the type of array because if the 
		/// array is based on ArrayList then the created database link objects are also included and this indexer 
		/// will return that created database link objects also. On the other hand if the array is based on 
		/// DatbaseLinks[]
		///	then this can only return the lists of Database Links which are already exist physically into database.
		/// </remarks>

		/// <param name="index">Index of the DatabaseLink Object</param>
        /// <returns>Database Link object for the supplied index</returns>
		public DatabaseLink this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if the base list holds anything other than
				// a DatabaseLink.
				return (DatabaseLink)base[index];
			}
            set
            {
                base[index] = value;
            }
		}

        /// <summary>
        /// Indexer for DatabaseLinkCollection Object
        /// </summary>
        /// <param name="name">DatabaseLink Name</param>
        /// <returns>Database Link object for the supplied name</returns>
        public DatabaseLink this[string name]
        {
            get
            {
                // "as" yields null instead of throwing when the item found is not a DatabaseLink.
                return GetByName(name) as DatabaseLink;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This method is used to Inserts the specified value into the collection at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void Insert(int index, DatabaseLink value)
		{
			// The object-typed IList overloads below cast and forward to these typed methods. A
			// value that is not a DatabaseLink therefore fails with InvalidCastException before
			// reaching the base list. This also applies to Contains and IndexOf, which throw
			// instead of returning false or -1.
			base.Insert(index,value);
		}

        /// <summary>
        /// This method is used to Removes the specified value from this collection.
        /// </summary>
        /// <param name="value"></param>
        public void Remove(DatabaseLink value)
		{
			base.Remove(value);
		}
		
        /// <summary>
        /// This method is used to verifies that a DatabaseLink Object is present in this DatabaseLink collection.
        /// </summary>
        /// <param name="value">DatabaseLink Object</param>
        /// <returns>boolen value indicate True or False.</returns>
		public bool Contains(DatabaseLink value)
		{
			return base.Contains(value);
		}
		
        /// <summary>
        /// This method is used to finds the specified value in the collection and returns its zero-based index.
        /// </summary>
        /// <param name="value">DatabaseLink object.</param>
        /// <returns>indexed value.</returns>
		public int IndexOf(DatabaseLink value)
		{
			return  base.IndexOf(value);
		}

        /// <summary>
        /// To add a database link object to this DatabaseLinkCollection
		/// You have to apply this DatabaseLink object by calling <code>Apply</code> to save 
		/// changes which are made to this DatabaseLink object.
        /// </summary>
        /// <param name="value">database link object</param>
        /// <returns>Index of the added database link</returns>
		public int Add(DatabaseLink value)
		{
            return base.Add(value);
        }
        #endregion

        /// <summary>
        /// Any object that is not a DatabaseLink is rejected with InvalidCastException, so the
        /// collection holds only database links.
        /// </summary>
        internal override void AddOrReplace(OmoObject obj)
        {
            if (obj is DatabaseLink)
            {
                this.AddOrReplaceInColl(obj);
            }
            else
            {
                throw new System.InvalidCastException();
            }
        }

		#region IList Members
		/// <summary>
        /// This method is used to Inserts the specified value into the collection at the specified index.
		/// </summary>
		/// <param name="index">index of the database link</param>
		/// <param name="value">Object of DatabaseLink Class</param>
        public override void Insert(int index, object value) { Insert(index, (DatabaseLink)value); }

        /// <summary>
        /// This method is used to Removes the specified value from this collection.
        /// </summary>
        /// <param name="value">DatabaseLink Object.</param>
        public override void Remove(object value) { Remove((DatabaseLink)value); }

        /// <summary>
        /// This method is used to verifies that a DatabaseLink Object is present in this DatabaseLink collection.
        /// </summary>
        /// <param name="value">DatabaseLink Object</param>
        /// <returns>boolen value indicate True or False.</returns>
        public override bool Contains(object value) { return Contains((DatabaseLink)value); }

        /// <summary>
        /// This method is used to finds the specified value in the collection and returns its zero-based index.
        /// </summary>
        /// <param name="value">DatabaseLink object.</param>
        /// <returns>indexed value.</returns>
        public override int IndexOf(object value) { return IndexOf((DatabaseLink)value); }

        /// <summary>
        /// To add a database link object to this DatabaseLinkCollection
		/// You have to apply this DatabaseLink object by calling <code>Apply</code> to save 
		/// changes which are made to this DatabaseLink object.
        /// </summary>
        /// <param name="value">database link object</param>
        /// <returns>Index of the added database link</returns>
        public override int Add(object value) { return Add((DatabaseLink)value); }
		#endregion
	}
}
