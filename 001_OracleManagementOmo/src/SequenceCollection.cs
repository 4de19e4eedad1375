using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Strongly typed collection of <see cref="Sequence"/>
    /// </summary>
    public class SequenceCollection : CollectionBase
    {
        /// <summary>
        /// Keys include the owner schema, because sequences with the same name can exist in
        /// different schemas.
        /// </summary>
        internal SequenceCollection(bool preserveCase) : base (preserveCase)
        {
            base.m_hashedObjects = new Hashtable();
            base.m_keyIsNameOnly = false;
        }

        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new SequenceCollection(preserveCase);
        }

        /// <summary>
        /// Creates collection view.
        /// </summary>
        /// <param name="predicate">Predicate to evaluate if collection element will be included in collection view.</param>
        public SequenceCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<SequenceCollection>(this, predicate);
        }
        /// <summary>
        /// Gets or sets the <see cref="Sequence"/> at the specified index.        
        /// </summary>
        public new Sequence this[int index]
        {
            get { return (Sequence)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Gets the object with the specified name. 
        /// </summary>
        public Sequence this[string name]
        {
            // Looked up by name and owner schema to match the key set in the constructor. The "as"
            // cast returns null if the object found is not a Sequence.
            get { return this.GetByNameAndOwnerSchema(name) as Sequence; }
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index
        /// </summary>
        /// <param name="index">Zero-based index of the element in the collection.</param>
        /// <param name="value">The <see cref="Sequence"/> value to insert.</param>
        public void Insert(int index, Sequence value)
        {
            base.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="value">The <see cref="Sequence"/> object to remove from the collection.</param>
        public void Remove(Sequence value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Determines whether this collection contains a specified <see cref="Sequence"/>. 
        /// </summary>
        /// <param name="value">The <see cref="Sequence"/> to search for in the collection.</param>
        /// <returns>true if the collection contains the specified <see cref="Sequence"/>; otherwise, false.</returns>
        public bool Contains(Sequence value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a <see cref="Sequence"/> 
        /// within the entire collection.
        /// </summary>
        /// <param name="value">The <see cref="Sequence"/> to search for in the collection.</param>
        public int IndexOf(Sequence value)
        {
            return base.IndexOf(value);
        }

        /// <summary>
        /// Adds a <see cref="Sequence"/> to the end of the collection.
        /// </summary>
        /// <param name="value">The <see cref="Sequence"/> to be added to the end of the collection.</param>
        public int Add(Sequence value)
        {
            return base.Add(value);
        }
        
        /// <summary>
        /// Accepts only Sequence objects and throws InvalidCastException before the collection is
        /// touched.
        /// </summary>
        internal override void AddOrReplace(OmoObject obj)
        {
            if (obj is Sequence)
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
        /// These untyped overrides cast and then call the typed overloads. A non-Sequence value
        /// throws InvalidCastException; null passes the cast.
        /// </summary>
        public override void Insert(int index, object value)
        {
            this.Insert(index, (Sequence)value);
        }
        public override void Remove(object value)
        {
            this.Remove((Sequence)value);
        }
        public override bool Contains(object value)
        {
            return this.Contains((Sequence)value);
        }

        public override int IndexOf(object value)
        {
            return this.IndexOf((Sequence) value);
        }
        public override int Add(object value)
        {
            return this.Add((Sequence)value);
        }
        #endregion
        
    }
}
