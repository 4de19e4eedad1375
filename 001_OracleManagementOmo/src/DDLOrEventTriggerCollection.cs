/*
 * Gives DDLOrEventTrigger items a typed view over CollectionBase. The typed overloads forward
 * straight to the base list without any pre-add or pre-remove hooks. The object overrides cast and
 * then delegate to those overloads, so passing any other type throws InvalidCastException. Lookup
 * by string uses GetByNameAndOwnerSchema, and the constructor sets m_keyIsNameOnly to false.
 */
using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// A collection of DDL or event triggers.
	/// </summary>
	public class DDLOrEventTriggerCollection : CollectionBase
	{
		#region Constructors
		internal DDLOrEventTriggerCollection(bool preserveCase) : base(preserveCase)
		{
			m_hashedObjects = new Hashtable();
			m_keyIsNameOnly = false;
		}
		#endregion Constructors

		#region Internal methods

		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new DDLOrEventTriggerCollection(preserveCase);
		}
		
		public DDLOrEventTriggerCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			// The factory's result is cast back to this type, so callers get typed indexers on the
			// filtered view.
			return (DDLOrEventTriggerCollection)CollectionsViewFactory.CreateCollectionView<DDLOrEventTriggerCollection>(this, predicate);
		}

		#endregion Internal methods

		#region Strongly Typed Methods
        
		public DDLOrEventTrigger this[int index]
		{
			get { return (DDLOrEventTrigger)base[index]; }
			// The setter writes the slot directly and calls no hook, unlike the constraint
			// collection's setter.
			set { base[index] = value; }
		}

		// Use this indexer for accessing readonly i.e. not settable, members.
		public DDLOrEventTrigger this [string name]
		{
			get 
			{
				return (DDLOrEventTrigger)GetByNameAndOwnerSchema(name);
			}
		}


		public void Insert(int index, DDLOrEventTrigger value)
		{
			base.Insert(index, value);
		}

		public void Remove(DDLOrEventTrigger value)
		{
			base.Remove(value);
		}

		public bool Contains(DDLOrEventTrigger value)
		{
			return base.Contains(value);
		}

		public int IndexOf(DDLOrEventTrigger value)
		{
			return base.IndexOf(value);
		}

		public int Add(DDLOrEventTrigger value)
		{
			return base.Add(value);
		}
        
		internal override void AddOrReplace(OmoObject obj)
		{
			// A null argument also fails the is-test, so it throws InvalidCastException instead of
			// reaching AddOrReplaceInColl.
			if(!(obj is DDLOrEventTrigger)) throw new InvalidCastException();
			AddOrReplaceInColl(obj);
		}

		#endregion Strongly typed methods
		#region CollectionBase Overrides

		public override void Insert(int index, object value)
		{
			Insert(index, (DDLOrEventTrigger)value);
		}

		public override void Remove(object value)
		{
			Remove((DDLOrEventTrigger)value);
		}

		public override bool Contains(object value)
		{
			// Casting first means a non-trigger argument throws instead of returning false.
			return Contains((DDLOrEventTrigger)value);
		}

		public override int IndexOf(object value)
		{
			return IndexOf((DDLOrEventTrigger)value);
		}

		public override int Add(object value)
		{
			return Add((DDLOrEventTrigger)value);
		}

		#endregion

	}
}
