using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Strongly typed collection of <see cref="QueueTable"/>
    /// </summary>
    public class QueueTableCollection : CollectionBase
    {
        /// <summary>
        /// Keys include the owner schema, because queue tables with the same name can exist in
        /// different schemas.
        /// </summary>
        internal QueueTableCollection(bool preserveCase) : base (preserveCase)
        {
            base.m_hashedObjects = new Hashtable();
            base.m_keyIsNameOnly = false;
        }

        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new QueueTableCollection(preserveCase);
        }

        /// <summary>
        /// Creates collection view.
        /// </summary>
        /// <param name="predicate">Predicate to evaluate if collection element will be included in collection view.</param>
        public QueueTableCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<QueueTableCollection>(this, predicate);
        }
        /// <summary>
        /// Gets or sets the <see cref="QueueTable"/> at the specified index.        
        /// </summary>
        public new QueueTable this[int index]
        {
            get { return (QueueTable)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Gets the object with the specified name. 
        /// </summary>
        public QueueTable this[string name]
        {
            // Looked up by name and owner schema to match the key set in the constructor. The "as"
            // cast returns null if the object found is not a QueueTable.
            get { return this.GetByNameAndOwnerSchema(name) as QueueTable; }
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index
        /// </summary>
        /// <param name="index">Zero-based index of the element in the collection.</param>
        /// <param name="value">The <see cref="QueueTable"/> value to insert.</param>
        public void Insert(int index, QueueTable value)
        {
            base.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="value">The <see cref="QueueTable"/> object to remove from the collection.</param>
        public void Remove(QueueTable value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Determines whether this collection contains a specified <see cref="QueueTable"/>. 
        /// </summary>
        /// <param name="value">The <see cref="QueueTable"/> to search for in the collection.</param>
        /// <returns>true if the collection contains the specified <see cref="QueueTable"/>; otherwise, false.</returns>
        public bool Contains(QueueTable value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a <see cref="QueueTable"/> 
        /// within the entire collection.
        /// </summary>
        /// <param name="value">The <see cref="QueueTable"/> to search for in the collection.</param>
        public int IndexOf(QueueTable value)
        {
            return base.IndexOf(value);
        }

        /// <summary>
        /// Adds a <see cref="QueueTable"/> to the end of the collection.
        /// </summary>
        /// <param name="value">The <see cref="QueueTable"/> to be added to the end of the collection.</param>
        public int Add(QueueTable value)
        {
            return base.Add(value);
        }
        
        /// <summary>
        /// Accepts only QueueTable objects and throws InvalidCastException before the collection is
        /// touched.
        /// </summary>
        internal override void AddOrReplace(OmoObject obj)
        {
            if (obj is QueueTable)
            {
                this.AddOrReplaceInColl(obj);
            }
            else
            {
                throw new InvalidCastException();
            }
        }

        #region Type-safe ICollection implementation
        /// <summary>
        /// These untyped overrides cast and then call the typed overloads. A non-QueueTable value
        /// throws InvalidCastException; null passes the cast.
        /// </summary>
        public override void Insert(int index, object value)
        {
            this.Insert(index, (QueueTable)value);
        }
        public override void Remove(object value)
        {
            this.Remove((QueueTable)value);
        }
        public override bool Contains(object value)
        {
            return this.Contains((QueueTable)value);
        }

        public override int IndexOf(object value)
        {
            return this.IndexOf((QueueTable) value);
        }
        public override int Add(object value)
        {
            return this.Add((QueueTable)value);
        }
        #endregion
        
    }
}
