using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Strongly typed collection of <see cref="Schema"/>
    /// </summary>
    public class SchemaCollection : CollectionBase
    {
        /// <summary>
        /// Schemas are keyed by name only, since a schema has no owner schema to qualify it.
        /// </summary>
        internal SchemaCollection(bool preserveCase) : base (preserveCase)
        {
            base.m_hashedObjects = new Hashtable();
            base.m_keyIsNameOnly = true;
        }

        /// <summary>
        /// The new collection keeps the case setting passed in, which may differ from this one.
        /// </summary>
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new SchemaCollection(preserveCase);
        }

        /// <summary>
        /// Creates collection view.
        /// </summary>
        /// <param name="predicate">Predicate to evaluate if collection element will be included in collection view.</param>
        public SchemaCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<SchemaCollection>(this, predicate);
        }
        /// <summary>
        /// Gets or sets the <see cref="Schema"/> at the specified index.        
        /// </summary>
        public new Schema this[int index]
        {
            get { return (Schema)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Gets the object with the specified name. 
        /// </summary>
        public Schema this[string name]
        {
            // The "as" cast returns null if the object found under the name is not a Schema.
            get { return this.GetByName(name) as Schema; }
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index
        /// </summary>
        /// <param name="index">Zero-based index of the element in the collection.</param>
        /// <param name="value">The <see cref="Schema"/> value to insert.</param>
        public void Insert(int index, Schema value)
        {
            base.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="value">The <see cref="Schema"/> object to remove from the collection.</param>
        public void Remove(Schema value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Determines whether this collection contains a specified <see cref="Schema"/>. 
        /// </summary>
        /// <param name="value">The <see cref="Schema"/> to search for in the collection.</param>
        /// <returns>true if the collection contains the specified <see cref="Schema"/>; otherwise, false.</returns>
        public bool Contains(Schema value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a <see cref="Schema"/> 
        /// within the entire collection.
        /// </summary>
        /// <param name="value">The <see cref="Schema"/> to search for in the collection.</param>
        public int IndexOf(Schema value)
        {
            return base.IndexOf(value);
        }

        /// <summary>
        /// Adds a <see cref="Schema"/> to the end of the collection.
        /// </summary>
        /// <param name="value">The <see cref="Schema"/> to be added to the end of the collection.</param>
        public int Add(Schema value)
        {
            return base.Add(value);
        }
        
        /// <summary>
        /// Accepts only Schema objects and throws InvalidCastException before the collection is
        /// touched.
        /// </summary>
        internal override void AddOrReplace(OmoObject obj)
        {
            if (obj is Schema)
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
        /// These untyped overrides cast and then call the typed overloads. A non-Schema value
        /// throws InvalidCastException; null passes the cast and reaches the typed overload.
        /// </summary>
        public override void Insert(int index, object value)
        {
            this.Insert(index, (Schema)value);
        }
        public override void Remove(object value)
        {
            this.Remove((Schema)value);
        }
        public override bool Contains(object value)
        {
            return this.Contains((Schema)value);
        }

        public override int IndexOf(object value)
        {
            return this.IndexOf((Schema) value);
        }
        public override int Add(object value)
        {
            return this.Add((Schema)value);
        }
        #endregion
        
    }
}
