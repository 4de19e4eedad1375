namespace Oracle.Management.Omo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Oracle.DataAccess.Client;

    /// <summary>
    /// Strongly typed collection of ViewBase objects.
    /// </summary>
    public class ViewCollection : CachedCollection
    {
        internal ViewCollection(bool preserveCase)
            : base(preserveCase)
        {
            this.m_hashedObjects = new Hashtable();
            // Keys are not name-only, so lookups by name go through GetByNameAndOwnerSchema.
            this.m_keyIsNameOnly = false;//avoids conflict for inconsistent collection
        }

        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new ViewCollection(preserveCase);
        }

        public ViewCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView <ViewCollection>(this, predicate);
        }

        /// <summary>
        /// This property provides typed retrieval of objects in the array.
        /// </summary>
        public ViewBase this[int View]
        {
            get
            {
                return ((ViewBase)(base[View]));
            }
            set
            {
                base[View] = value;
            }
        }

        public ViewBase this[string name]
        {
            get
            {
                // Returns null when no entry matches or when the entry is not a ViewBase.
                return GetByNameAndOwnerSchema(name) as ViewBase;
            }
        }

        /// <summary>
        /// Typed version of CollectionBase.Insert.
        /// </summary>
        public void Insert(int View, ViewBase value)
        {
            base.Insert(View, value);
        }

        /// <summary>
        /// Typed version of CollectionBase.Remove.
        /// </summary>
        public void Remove(ViewBase value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Typed version of CollectionBase.Contains.
        /// </summary>
        public bool Contains(ViewBase value)
        {
            // If value is not of type ViewBase, this will return false.
            return (base.Contains(value));
        }

        /// <summary>
        /// Typed version of CollectionBase.IndexOf.
        /// </summary>
        public int IndexOf(ViewBase value)
        {
            return (base.IndexOf(value));
        }

        /// <summary>
        /// Typed version of CollectionBase.Add.
        /// </summary>
        public int Add(ViewBase value)
        {
            return (base.Add(value));
        }

        internal override void AddOrReplace(OmoObject obj)
        {
            // Only ViewBase objects are accepted; anything else throws InvalidCastException.
            if (obj is ViewBase)
            {
                base.AddOrReplaceInColl(obj);
            }
            else
                throw new InvalidCastException();
        }

        /// <summary>
        /// The object overloads cast to ViewBase, so any other type throws InvalidCastException; a
        /// null passes the cast.
        /// </summary>
        public override void Insert(int index, object value)
        {
            Insert(index, (ViewBase)value);
        }

        public override void Remove(object value)
        {
            Remove((ViewBase)value);
        }

        public override bool Contains(object value)
        {
            // The cast runs before the lookup, so a value of another type throws rather than
            // returning false.
            return Contains((ViewBase)value);
        }

        public override int IndexOf(object value)
        {
            return IndexOf((ViewBase)value);
        }

        public override int Add(object value)
        {
            return Add((ViewBase)value);
        }
    }
}
