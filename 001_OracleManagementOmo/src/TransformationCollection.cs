/*
 * A typed collection of Transformation objects built on the library's CollectionBase. Each
 * object-typed override casts its argument to Transformation and forwards it to the typed
 * overload, which calls the base method. A value of another type therefore throws
 * InvalidCastException before it reaches the base, while a null passes the cast. The string
 * indexer looks items up through GetByNameAndOwnerSchema, and CreateNewCollection and
 * CreateCollectionView produce further collections of this same type.
 */
namespace Oracle.Management.Omo
{
    using System;
    using System.Collections;

    public class TransformationCollection : CollectionBase
    {
        internal TransformationCollection(bool preserveCase)
            : base(preserveCase)
        {
            this.m_hashedObjects = new Hashtable();
            this.m_keyIsNameOnly = false;//avoids conflict for inconsistent collection
        }


        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new TransformationCollection(preserveCase);
        }

        /// <summary>
        /// The factory is given this collection and the predicate, and the result is typed as a
        /// TransformationCollection.
        /// </summary>
        public TransformationCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<TransformationCollection>(this, predicate);
        }

        public Transformation this[int index]
        {
            get
            {
                return ((Transformation)(base[index]));
            }
            set
            {
                base[index] = value;
            }
        }

        public Transformation this[string name]
        {
            get
            {
                // The as cast yields null when the lookup result is not a Transformation.
                return GetByNameAndOwnerSchema(name) as Transformation;
            }
        }

        /// <summary>
        /// Typed version of CollectionBase.Insert.
        /// </summary>
        public void Insert(int index, Transformation value)
        {
            base.Insert(index, value);
        }

        /// <summary>
        /// Typed version of CollectionBase.Remove.
        /// </summary>
        public void Remove(Transformation value)
        {
            base.Remove(value);
        }

        /// <summary>
        /// Typed version of CollectionBase.Contains.
        /// </summary>
        public bool Contains(Transformation value)
        {
            // If value is not of type Transformation, this will return false.
            return (base.Contains(value));
        }

        /// <summary>
        /// Typed version of CollectionBase.IndexOf.
        /// </summary>
        public int IndexOf(Transformation value)
        {
            return (base.IndexOf(value));
        }


        /// <summary>
        /// Typed version of CollectionBase.Add.
        /// </summary>
        public int Add(Transformation value)
        {
            return (base.Add(value));
        }

        internal override void AddOrReplace(OmoObject obj)
        {
            // Only Transformation objects are passed on to AddOrReplaceInColl; anything else
            // throws InvalidCastException and leaves the collection unchanged.
            if (obj is Transformation)
            {
                base.AddOrReplaceInColl(obj);
            }
            else
                throw new InvalidCastException();
        }

        public override void Insert(int index, object value)
        {
            Insert(index, (Transformation)value);
        }

        public override void Remove(object value)
        {
            Remove((Transformation)value);
        }

        /// <summary>
        /// A value of another type throws InvalidCastException at this cast, so it never reaches
        /// the typed Contains overload.
        /// </summary>
        public override bool Contains(object value)
        {
            return Contains((Transformation)value);
        }

        public override int IndexOf(object value)
        {
            return IndexOf((Transformation)value);
        }

        public override int Add(object value)
        {
            return Add((Transformation)value);
        }


    }
}
