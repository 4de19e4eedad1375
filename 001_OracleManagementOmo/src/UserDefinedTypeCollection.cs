using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Strongly typed collection of the user-defined types (<see cref="UserDefinedTypeBase"/>)
    /// </summary>
    public class UserDefinedTypeCollection : CollectionBase
    {
        /// <summary>
        /// Keys include the owner schema, because types with the same name can exist in
        /// different schemas.
        /// </summary>
        internal UserDefinedTypeCollection(bool preserveCase) : base (preserveCase)
        {
            base.m_hashedObjects = new Hashtable();
            base.m_keyIsNameOnly = false;
        }

        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new UserDefinedTypeCollection(preserveCase);
        }

        /// <summary>
        /// Creates collection view.
        /// </summary>
        /// <param name="predicate">Predicate to evaluate if collection element will be included in collection view.</param>
        public UserDefinedTypeCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<UserDefinedTypeCollection>(this, predicate);
        }
        /// <summary>
        /// Gets or sets the <see cref="UserDefinedTypeBase"/> at the specified index.        
        /// </summary>
        public new UserDefinedTypeBase this[int index]
        {
            get { return (UserDefinedTypeBase)base[index]; }
            set { base[index] = value; }
        }

        /// <summary>
        /// Gets the object with the specified name. 
        /// </summary>
        public UserDefinedTypeBase this[string name]
        {
            // Looked up by name and owner schema to match the key set in the constructor. The "as"
            // cast returns null if the object found is not a UserDefinedTypeBase.
            get { return this.GetByNameAndOwnerSchema(name) as UserDefinedTypeBase; }
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index
        /// </summary>
        /// <param name="index">Zero-based index of the element in the collection.</param>
        /// <param name="value">The <see cref="UserDefinedTypeBase"/> value to insert.</param>
        public void Insert(int index, UserDefinedTypeBase value)
        {
            base.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="value">The <see cref="UserDefinedTypeBase"/> object to remove from the collection.</param>
        public void Remove(UserDefinedTypeBase value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Determines whether this collection contains a specified <see cref="UserDefinedTypeBase"/>. 
        /// </summary>
        /// <param name="value">The <see cref="UserDefinedTypeBase"/> to search for in the collection.</param>
        /// <returns>true if the collection contains the specified <see cref="UserDefinedTypeBase"/>; otherwise, false.</returns>
        public bool Contains(UserDefinedTypeBase value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a <see cref="UserDefinedTypeBase"/> 
        /// within the entire collection.
        /// </summary>
        /// <param name="value">The <see cref="UserDefinedTypeBase"/> to search for in the collection.</param>
        public int IndexOf(UserDefinedTypeBase value)
        {
            return base.IndexOf(value);
        }

        /// <summary>
        /// Adds a <see cref="UserDefinedTypeBase"/> to the end of the collection.
        /// </summary>
        /// <param name="value">The <see cref="UserDefinedTypeBase"/> to be added to the end of the collection.</param>
        public int Add(UserDefinedTypeBase value)
        {
            return base.Add(value);
        }
        
        /// <summary>
        /// Accepts only UserDefinedTypeBase objects and throws InvalidCastException before the collection is
        /// touched.
        /// </summary>
        internal override void AddOrReplace(OmoObject obj)
        {
            if (obj is UserDefinedTypeBase)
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
        /// These untyped overrides cast and then call the typed overloads. A non-UserDefinedTypeBase value
        /// throws InvalidCastException; null passes the cast.
        /// </summary>
        public override void Insert(int index, object value)
        {
            this.Insert(index, (UserDefinedTypeBase)value);
        }
        public override void Remove(object value)
        {
            this.Remove((UserDefinedTypeBase)value);
        }
        public override bool Contains(object value)
        {
            return this.Contains((UserDefinedTypeBase)value);
        }

        public override int IndexOf(object value)
        {
            return this.IndexOf((UserDefinedTypeBase) value);
        }
        public override int Add(object value)
        {
            return this.Add((UserDefinedTypeBase)value);
        }
        #endregion
        
    }
}
