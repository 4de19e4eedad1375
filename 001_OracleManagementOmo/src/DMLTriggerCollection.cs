using System;
using System.Collections;
namespace Oracle.Management.Omo
{
	/// <summary>
    /// This class represents a collection of DMLTrigger objects.
	/// </summary>
	public class DMLTriggerCollection : CollectionBase
	{
        #region Constructors

        internal DMLTriggerCollection(bool preserveCase): base(preserveCase)
        {
            m_hashedObjects = new Hashtable();
            // Keys include the owner schema, so triggers with the same name in different schemas
            // can coexist.
            m_keyIsNameOnly = false;
        }
        #endregion
        #region Methods overridden from class CollectionBase
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new DMLTriggerCollection(preserveCase);
        }
        public DMLTriggerCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<DMLTriggerCollection>(this, predicate);
        }

        #endregion
        #region List Implementations
        /// <summary>
        /// Gets the element at the specified index in the collection.
        /// </summary>
        /// <value>Gets the element at the specified index in the collection.</value>
		public DMLTrigger this[int index]
		{
			get {return (DMLTrigger)base[index];}
			set 
			{
				// The replacing element goes through the same pre-add step as Add and Insert.
				PreAddWithCollRef(value);
				base[index]=value;}
		}

        /// <summary>
        /// Current behavior of the returned object is undefined 
        /// if a concurrent operation is being performed in the currently active 
        /// transaction on the connection. Subject to change in future releases.
        /// </summary>
		public DMLTrigger this[string name]
		{
			// Looks up by name and owner schema. Returns null when nothing matches or the match is
			// not a DMLTrigger.
			get {return GetByNameAndOwnerSchema(name) as DMLTrigger;}
		}

        #endregion
        #region type specific methods

		public void Insert(int index, DMLTrigger value)
		{
			PreAddWithCollRef(value);
			base.Insert(index, value);
		}
		public void  Remove(DMLTrigger value)
		{
			PreRemoveWithCollRef(value);
			base.Remove(value);
		}
		public bool Contains(DMLTrigger value) 
		{
			return base.Contains(value);
		}
		public int IndexOf(DMLTrigger value)
		{
			return base.IndexOf(value);
			
		}
		public int Add(DMLTrigger value)
		{
			PreAddWithCollRef(value);
			return base.Add(value);
		}

        public override void Clear()
        {
            PreClearWithCollRef();
            base.Clear();
        }

        public override void RemoveAt(int index)
        {
            // The element is read before removal so the pre-remove step can see it; an invalid
            // index throws here.
            PreRemoveWithCollRef(this[index]);
            base.RemoveAt(index);
        }
        #endregion
        #region internal methods
        internal override void AddOrReplace(OmoObject obj)
        {
            // Anything that is not a DMLTrigger is rejected with InvalidCastException.
            if (!(obj is DMLTrigger))
                throw new InvalidCastException();

            AddOrReplaceInColl(obj);
        }

        internal DMLTrigger GetRemovedElement(string name)
        {
            return GetByNameRemovedElement(name) as DMLTrigger;
        }
        #endregion
        #region Methods overridden from class ArrayList
        /// <summary>
        /// The object overloads cast to DMLTrigger, so a value of any other type throws
        /// InvalidCastException, even from Contains and IndexOf.
        /// </summary>
        public override void Insert(int index, object value)
		{
            Insert(index, (DMLTrigger)value);
		}
		public override void Remove(object value)
		{
			Remove((DMLTrigger)value);
		}
        public override bool Contains(object value)
        {
            return Contains((DMLTrigger)value);
        }
		public override int IndexOf(object value)
		{
			return IndexOf((DMLTrigger)value);
		}
		public override int Add(object value)
		{
			return Add((DMLTrigger)value);
		}
        #endregion
	}
}
