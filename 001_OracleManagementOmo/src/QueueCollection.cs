using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Strongly typed collection of <see cref="Queue"/>
    /// </summary>
    public class QueueCollection : CollectionBase
    {
        /// <summary>
        /// Keys include the owner schema, because queues with the same name can exist in
        /// different schemas.
        /// </summary>
        internal QueueCollection(bool preserveCase) : base (preserveCase)
        {
            base.m_hashedObjects = new Hashtable();
            base.m_keyIsNameOnly = false;
        }

        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new QueueCollection(preserveCase);
        }

        /// <summary>
        /// Creates collection view.
        /// </summary>
        /// <param name="predicate">Predicate to evaluate if collection element will be included in collection view.</param>
        public QueueCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<QueueCollection>(this, predicate);
        }
        /// <summary>
        /// Gets or sets the <see cref="Queue"/> at the specified index.        
        /// </summary>
        public new Queue this[int index]
        {
            get { return (Queue)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Gets the object with the specified name. 
        /// </summary>
        public Queue this[string name]
        {
            // Looked up by name and owner schema to match the key set in the constructor. The "as"
            // cast returns null if the object found is not a Queue.
            get { return this.GetByNameAndOwnerSchema(name) as Queue; }
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index
        /// </summary>
        /// <param name="index">Zero-based index of the element in the collection.</param>
        /// <param name="value">The <see cref="Queue"/> value to insert.</param>
        public void Insert(int index, Queue value)
        {
            base.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="value">The <see cref="Queue"/> object to remove from the collection.</param>
        public void Remove(Queue value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Determines whether this collection contains a specified <see cref="Queue"/>. 
        /// </summary>
        /// <param name="value">The <see cref="Queue"/> to search for in the collection.</param>
        /// <returns>true if the collection contains the specified <see cref="Queue"/>; otherwise, false.</returns>
        public bool Contains(Queue value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a <see cref="Queue"/> 
        /// within the entire collection.
        /// </summary>
        /// <param name="value">The <see cref="Queue"/> to search for in the collection.</param>
        public int IndexOf(Queue value)
        {
            return base.IndexOf(value);
        }

        /// <summary>
        /// Adds a <see cref="Queue"/> to the end of the collection.
        /// </summary>
        /// <param name="value">The <see cref="Queue"/> to be added to the end of the collection.</param>
        public int Add(Queue value)
        {
            return base.Add(value);
        }
        
        /// <summary>
        /// Accepts only Queue objects and throws InvalidCastException before the collection is
        /// touched.
        /// </summary>
        internal override void AddOrReplace(OmoObject obj)
        {
            if (obj is Queue)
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
        /// These untyped overrides cast and then call the typed overloads. A non-Queue value
        /// throws InvalidCastException; null passes the cast.
        /// </summary>
        public override void Insert(int index, object value)
        {
            this.Insert(index, (Queue)value);
        }
        public override void Remove(object value)
        {
            this.Remove((Queue)value);
        }
        public override bool Contains(object value)
        {
            return this.Contains((Queue)value);
        }

        public override int IndexOf(object value)
        {
            return this.IndexOf((Queue) value);
        }
        public override int Add(object value)
        {
            return this.Add((Queue)value);
        }
        #endregion
        
    }
}
