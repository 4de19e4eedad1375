using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Strongly typed collection of <see cref="PluggableDB"/>
    /// </summary>
    public class PluggableDBCollection : CollectionBase
    {
        /// <summary>
        /// Pluggable databases belong to no schema, so they are keyed by name only.
        /// </summary>
        internal PluggableDBCollection(bool preserveCase) : base (preserveCase)
        {
            base.m_hashedObjects = new Hashtable();
            base.m_keyIsNameOnly = true;
        }

        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new PluggableDBCollection(preserveCase);
        }

        /// <summary>
        /// Creates collection view.
        /// </summary>
        /// <param name="predicate">Predicate to evaluate if collection element will be included in collection view.</param>
        public PluggableDBCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<PluggableDBCollection>(this, predicate);
        }
        /// <summary>
        /// Gets or sets the <see cref="PluggableDB"/> at the specified index.        
        /// </summary>
        public new PluggableDB this[int index]
        {
            get { return (PluggableDB)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Gets the object with the specified name. 
        /// </summary>
        public PluggableDB this[string name]
        {
            // Looked up by name to match the key set in the constructor.
            get { return this.GetByName(name) as PluggableDB; }
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index
        /// </summary>
        /// <param name="index">Zero-based index of the element in the collection.</param>
        /// <param name="value">The <see cref="PluggableDB"/> value to insert.</param>
        public void Insert(int index, PluggableDB value)
        {
            base.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="value">The <see cref="PluggableDB"/> object to remove from the collection.</param>
        public void Remove(PluggableDB value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Determines whether this collection contains a specified <see cref="PluggableDB"/>. 
        /// </summary>
        /// <param name="value">The <see cref="PluggableDB"/> to search for in the collection.</param>
        /// <returns>true if the collection contains the specified <see cref="PluggableDB"/>; otherwise, false.</returns>
        public bool Contains(PluggableDB value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a <see cref="PluggableDB"/> 
        /// within the entire collection.
        /// </summary>
        /// <param name="value">The <see cref="PluggableDB"/> to search for in the collection.</param>
        public int IndexOf(PluggableDB value)
        {
            return base.IndexOf(value);
        }

        /// <summary>
        /// Adds a <see cref="PluggableDB"/> to the end of the collection.
        /// </summary>
        /// <param name="value">The <see cref="PluggableDB"/> to be added to the end of the collection.</param>
        public int Add(PluggableDB value)
        {
            return base.Add(value);
        }
        
        /// <summary>
        /// Accepts only PluggableDB objects and throws InvalidCastException before the collection is
        /// touched.
        /// </summary>
        internal override void AddOrReplace(OmoObject obj)
        {
            if (obj is PluggableDB)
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
        /// These untyped overrides cast and then call the typed overloads. A non-PluggableDB value
        /// throws InvalidCastException; null passes the cast.
        /// </summary>
        public override void Insert(int index, object value)
        {
            this.Insert(index, (PluggableDB)value);
        }
        public override void Remove(object value)
        {
            this.Remove((PluggableDB)value);
        }
        public override bool Contains(object value)
        {
            return this.Contains((PluggableDB)value);
        }

        public override int IndexOf(object value)
        {
            return this.IndexOf((PluggableDB) value);
        }
        public override int Add(object value)
        {
            return this.Add((PluggableDB)value);
        }
        #endregion
        
    }
}
