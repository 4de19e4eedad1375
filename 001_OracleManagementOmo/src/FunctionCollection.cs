/*
 * A collection of Function objects over CachedCollection. The typed members forward to the base,
 * and the object overloads cast their argument and call the typed ones, so a value that is not a
 * Function fails with InvalidCastException.
 */
using System;
using System.Collections;


namespace Oracle.Management.Omo
{
	public class FunctionCollection : CachedCollection
	{
        internal FunctionCollection(bool preserveCase) : base(preserveCase)
        {
			m_hashedObjects           = new Hashtable();
			// Lookup keys are not built from the name alone.
			m_keyIsNameOnly			  = false;
		}

        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {			
            return new FunctionCollection(preserveCase);
        }

        public FunctionCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<FunctionCollection>(this, predicate);
        }


		public Function this[int index]
		{
			get
			{
				return (Function)base[index];
			}

			set
			{
				base[index] = value;
			}
		}

		public Function this[String name]
		{
			get
			{
				// The as cast yields null if the object found is not a Function.
				Function obj = GetByNameAndOwnerSchema(name) as Function;
				return obj;
			}
		}

		public void Insert(int index, Function value)
		{
			base.Insert(index, value);
		}

		public void Remove(Function value)
		{
			base.Remove(value);
		}

		public bool Contains(Function value)
		{
			return (base.Contains(value));
		}

		public int IndexOf(Function value)
		{
            return (base.IndexOf(value));
		}

		public int Add(Function value)
		{
			return (base.Add(value));
		}
		
		internal override void AddOrReplace(OmoObject obj)
		{
			if (obj is Function)
			{
				this.AddOrReplaceInColl((OmoObject)obj);
			}
			else
			{
				// Anything that is not a Function is rejected before it reaches the shared
				// collection.
				throw new System.InvalidCastException();
			}
		}

        public override void Insert(Int32 index, Object value)
        {
            // The cast selects the Function overload. Without it, this call would resolve to this
            // method and recurse.
            Insert(index, (Function)value);
        }

        public override void Remove(Object value)
        {
            Remove((Function)value);
        }

        public override bool Contains(Object value)
        {
            return Contains((Function)value);
        }

        public override Int32 IndexOf(Object value)
        {
            return IndexOf((Function)value);
        }

        public override Int32 Add(Object value)
        {
            return Add((Function)value);
        }
	}
}
