/*
 * Gives JavaClass items a typed view over CollectionBase. The typed methods call the base list
 * directly, with no collection-reference hooks. The object overrides cast and then forward to
 * them, so any other type throws InvalidCastException. Lookup by string goes through
 * GetByNameAndOwnerSchema, and the constructor sets m_keyIsNameOnly to false.
 */
using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// A collection of JavaClasses keyed by internal name.
	/// </summary>
	public class JavaClassCollection : CollectionBase
	{
		#region Constructors

		internal JavaClassCollection(bool preserveCase) : base(preserveCase)
		{
			m_hashedObjects = new Hashtable();
			m_keyIsNameOnly = false;
		}

		#endregion Constructors

		#region Internal methods

		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new JavaClassCollection(preserveCase);
		}
		
		public JavaClassCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			// The view comes from the shared factory and is cast back to JavaClassCollection for
			// typed access.
			return (JavaClassCollection)CollectionsViewFactory.CreateCollectionView<JavaClassCollection>(this, predicate);
		}

		#endregion Internal methods

		#region Strongly Typed Methods
        
		public JavaClass this[int index]
		{
			get { return (JavaClass)base[index]; }
			// The slot is replaced directly, and no type check happens beyond the typed parameter.
			set { base[index] = value; }
		}

		// Use this indexer for accessing readonly i.e. not settable, members.
		public JavaClass this [string name]
		{
			get 
			{
				return (JavaClass)GetByNameAndOwnerSchema(name);
			}
		}


		public void Insert(int index, JavaClass value)
		{
			base.Insert(index, value);
		}

		public void Remove(JavaClass value)
		{
			base.Remove(value);
		}

		public bool Contains(JavaClass value)
		{
			return base.Contains(value);
		}

		public int IndexOf(JavaClass value)
		{
			return base.IndexOf(value);
		}

		public int Add(JavaClass value)
		{
			return base.Add(value);
		}
        
		internal override void AddOrReplace(OmoObject obj)
		{
			// Both null and a wrong type fail the is-test and throw InvalidCastException.
			if(!(obj is JavaClass)) throw new InvalidCastException();
			AddOrReplaceInColl(obj);
		}

		#endregion Strongly typed methods
		#region CollectionBase Overrides

		public override void Insert(int index, object value)
		{
			Insert(index, (JavaClass)value);
		}

		public override void Remove(object value)
		{
			Remove((JavaClass)value);
		}

		public override bool Contains(object value)
		{
			// The cast runs before the lookup, so a wrong type throws instead of returning false.
			return Contains((JavaClass)value);
		}

		public override int IndexOf(object value)
		{
			return IndexOf((JavaClass)value);
		}

		public override int Add(object value)
		{
			return Add((JavaClass)value);
		}

		#endregion

	}
}
