/*
 * Holds table constraints in a cached collection and gives them ConstraintBase-typed list
 * operations. Every add path (Add, Insert and the index setter) calls PreAddWithCollRef, and every
 * remove path (Remove, RemoveAt and Clear) calls a Pre...WithCollRef hook before the base storage
 * changes. The object-typed overrides cast and then forward to the typed overloads, so both entry
 * points go through the same hooks. Lookup by string goes through GetByName. The class also keeps
 * its own copy of a column-names DataTable.
 */
using System;
using System.Collections;
using Oracle.DataAccess.Client;
using System.Data;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// A collection of table constraints.
	/// </summary>
	public class ConstraintCollection : CachedCollection
	{
		#region Constructors
		internal ConstraintCollection(bool preserveCase) : base(preserveCase)
		{
			// Each instance gets its own Hashtable. This constructor also sets m_keyIsNameOnly to
			// true and m_checkName to false, whereas the trigger and Java class collections set
			// the key flag to false.
			m_hashedObjects = new Hashtable();
			m_keyIsNameOnly = true;
			m_checkName = false;
		}
		#endregion Constructors

		private DataTable m_columnNamesDataTable;

		internal DataTable ColumnNamesDataTable
		{
			get 
			{
				return m_columnNamesDataTable;
			}
			set 
			{ 
				// DataTable.Copy copies both the schema and the rows, so later edits to the
				// caller's table are not seen here. A null value throws NullReferenceException.
				m_columnNamesDataTable = value.Copy();
			}
		}
		#region Internal methods
		
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			// Lets base-class code build a fresh, empty instance of this concrete type with the
			// same case setting.
			return new ConstraintCollection(preserveCase);
		}

		public ConstraintCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			return (ConstraintCollection)CollectionsViewFactory.CreateCollectionView<ConstraintCollection>(this
				, predicate);
		}

		#endregion Internal methods

		#region Strongly Typed Methods
        
		public ConstraintBase this[int index]
		{
			get { return (ConstraintBase)base[index]; }
			set 
			{
				// The hook runs before the slot is overwritten, so the new constraint is prepared
				// before it becomes visible in the list.
				PreAddWithCollRef(value);
				base[index] = value; 
			}
		}

		// Use this indexer for accessing readonly i.e. not settable, members.
		public ConstraintBase this [string name]
		{
			get 
			{
				return (ConstraintBase)GetByName(name);
			}
		}


		public void Insert(int index, ConstraintBase value)
		{
			PreAddWithCollRef(value);
			base.Insert(index, value);
		}

		public void Remove(ConstraintBase value)
		{
			PreRemoveWithCollRef(value);
			base.Remove(value);
		}

		public bool Contains(ConstraintBase value)
		{
			return base.Contains(value);
		}

		public int IndexOf(ConstraintBase value)
		{
			return base.IndexOf(value);
		}

		public int Add(ConstraintBase value)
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
			// The element is read before base.RemoveAt, so the hook receives the item while it is
			// still in the collection.
			PreRemoveWithCollRef(this[index]);
			base.RemoveAt(index);
		}

		#endregion Strongly typed methods

		internal ConstraintBase GetRemovedElement(string name)
		{
			return (ConstraintBase)GetByNameRemovedElement(name);
		}

		internal override void AddOrReplace(OmoObject obj)
		{
			// A null argument also fails the is-test and throws InvalidCastException before
			// AddOrReplaceInColl is reached.
			if(!(obj is ConstraintBase)) throw new InvalidCastException();
			AddOrReplaceInColl(obj);
		}

		#region CollectionBase Overrides

		public override void Insert(int index, object value)
		{
			Insert(index, (ConstraintBase)value);
		}

		public override void Remove(object value)
		{
			Remove((ConstraintBase)value);
		}

		public override bool Contains(object value)
		{
			// The cast comes first, so an argument that is not a ConstraintBase throws
			// InvalidCastException rather than returning false.
			return Contains((ConstraintBase)value);
		}

		public override int IndexOf(object value)
		{
			return IndexOf((ConstraintBase)value);
		}

		public override int Add(object value)
		{
			return Add((ConstraintBase)value);
		}

		#endregion
	}
}
