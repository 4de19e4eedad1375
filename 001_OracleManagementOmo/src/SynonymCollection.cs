using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Synonym collection class
    /// </summary>
    public class SynonymCollection : CollectionBase
    {
        /// <summary>
        /// Builds a new hashtable for this instance. m_keyIsNameOnly is false here, and the string
        /// indexer looks synonyms up through GetByNameAndOwnerSchema rather than by name alone.
        /// </summary>
        internal SynonymCollection(bool preserveCase) : base(preserveCase)
        {
            m_hashedObjects = new Hashtable();
            m_keyIsNameOnly = false;
        }

        /// <summary>
        /// Returns this subtype so a collection created by the base class can be cast back to
        /// SynonymCollection.
        /// </summary>
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new SynonymCollection(preserveCase);
        }

        public SynonymCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<SynonymCollection>(this, predicate);
        }
        #region Base class overrides

        #region .NET
        /// <summary>
        /// Synonym object array used by the connection object
        /// </summary>
        public Synonym this[int index]
        {
            get { return (Synonym)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Synonym object accessor by name
        /// </summary>
        public Synonym this[string name]
        {
            // The as cast gives null instead of throwing when the object found is not a Synonym.
            get { return GetByNameAndOwnerSchema(name) as Synonym; }
        }

        /// <summary>
        /// Inserts the designated object to the collection at the given index
        /// </summary>
        /// <param name="index">index of insertion</param>
        /// <param name="value">value to insert</param>
        public void Insert(int index, Synonym value)
        {
            // Calls through base, which binds non-virtually. A this call with an object argument
            // would reach the override below and recurse.
            base.Insert(index, value);
        }

        /// <summary>
        /// Removes the designated object from the collection
        /// </summary>
        /// <param name="value">the object to remove</param>
        public void Remove(Synonym value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Determines whether or not the collection contains the designated object
        /// </summary>
        /// <param name="value">the object to find</param>
        /// <returns>true if the item exists in the collection, false otherwise</returns>
        public bool Contains(Synonym value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Returns the index of the designated object
        /// Returns negative index (&lt; 0) if the object does not exist in the collection
        /// </summary>
        /// <param name="value">object to find</param>
        /// <returns>index to fetch obtained</returns>
        public int IndexOf(Synonym value)
        {
            return base.IndexOf(value);
        }

        /// <summary>
        /// Adds the designated object to the collection
        /// </summary>
        /// <param name="value">object to add</param>
        /// <returns>index at which it is added</returns>
        public int Add(Synonym value)
        {
            return base.Add(value);
        }

        /// <summary>
        /// Adds or replace the designated object in the collection
        /// </summary>
        /// <param name="obj">object to add</param>
        internal override void AddOrReplace(OmoObject obj)
        {
            // Keeps the collection homogeneous. Null and any non-Synonym fail the is test and
            // throw InvalidCastException.
            if (obj is Synonym)
            {
                base.AddOrReplaceInColl(obj);
            }
            else
            {
                throw new System.InvalidCastException();
            }
        }
        #endregion

        #region Collection

        /// <summary>
        /// Inserts the designated object to the collection at the given index
        /// </summary>
        /// <param name="index">index of insertion</param>
        /// <param name="value">value to insert</param>
        public override void Insert(int index, object value)
        {
            // The cast throws InvalidCastException for a non-Synonym. Null passes the cast and
            // goes to the typed overload.
            this.Insert(index, (Synonym)value);
        }

        /// <summary>
        /// Removes the designated object from the collection
        /// </summary>
        /// <param name="value">the object to remove</param>
        public override void Remove(object value)
        {
            this.Remove((Synonym)value);
        }

        /// <summary>
        /// Determines whether or not the collection contains the designated object
        /// </summary>
        /// <param name="value">the object to find</param>
        /// <returns>true if the item exists in the collection, false otherwise</returns>
        public override bool Contains(object value)
        {
            return this.Contains((Synonym)value);
        }

        /// <summary>
        /// Returns the index of the designated object
        /// Returns negative index (&lt; 0) if the object does not exist in the collection
        /// </summary>
        /// <param name="value">object to find</param>
        /// <returns>index to fetch obtained</returns>
        public override int IndexOf(object value)
        {
            return this.IndexOf((Synonym)value);
        }

        /// <summary>
        /// Adds the designated object to the collection
        /// </summary>
        /// <param name="value">object to add</param>
        /// <returns>index at which it is added</returns>
        public override int Add(object value)
        {
            return this.Add((Synonym)value);
        }
        #endregion
        #endregion

        public int BinarySearchSynonym(Synonym syn)
        {
            // syn must not be null and must have a connection. The comparer is built from that
            // connection's owner schema name, so the result only means something if the collection
            // is already ordered by the same comparison.
            return this.BinarySearch((object)syn, new OmoObjectComparer(syn.m_conn.OwnerSchemaName ));
        }
    }
}
