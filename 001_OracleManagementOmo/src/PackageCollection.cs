using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Collection class for Packages
	/// </summary>
	public class PackageCollection : CachedCollection
	{
		#region Constructor

		// Provide non-default constructors and hide the default one
		/// <summary>
		/// Copy constructor is internal here.
		/// </summary>
		/// <param name="preserveCase">Whether or not to preserve case of
		/// the input</param>
		internal PackageCollection(bool preserveCase) : base(preserveCase)
		{
			// Objects are kept in a hash table whose key is not the name alone. Lookup by name
			// goes through GetByNameAndOwnerSchema.
			m_hashedObjects = new Hashtable();
			m_keyIsNameOnly = false;
		}
		#endregion

		#region Inherited from abstract class
		/// <summary>
		/// Create a new collection of this type
		/// </summary>
		/// <param name="preserveCase">True if all strings passed as input
		/// should be kept with their case as is. Else any object name or
		/// other non-string keyword is uppercased before processing.</param>
		/// <returns>A new instance of a collection of the same type</returns>
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			// The base class calls this to build collections of the same type, passing the case
			// rule through.
			return new PackageCollection(preserveCase);
		}
		#endregion Inherited from abstract class

		#region APIs

		/// <summary>
		/// Create a filtered view of a PackageCollection
		/// </summary>
		/// <param name="predicate">The instance of OmoCollectionObjectPredicate
		/// that does the comparison between an OMO object in the cache and some
		/// criteria. Usually contains the criteria values as members so the
		/// predicate specifies code what to compare the variable object with.
		/// </param>
		/// <returns>null if no items in the cache match the predicate</returns>
		public PackageCollection CreateCollectionView
			(OmoCollectionObjectPredicate predicate)
		{
			return CollectionsViewFactory.CreateCollectionView
				<PackageCollection>(this, predicate);
		}

		/// <summary>
		/// Access a Package by position
		/// </summary>
		public Package this[int index]
		{
			get
			{
				return (Package)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		/// <summary>
		/// Access a Package by name
		/// </summary>
		public Package this[string name]
		{
			get
			{
				// The result is null when nothing matches or when the match is not a Package.
				return (GetByNameAndOwnerSchema(name) as Package);
			}

		}

		/// <summary>
		/// Insert a Package at a specified position
		/// </summary>
		public void Insert(int index, Package value)
		{
			base.Insert(index, value);
		}

		/// <summary>
		/// Remove a Package by reference
		/// </summary>
		public void Remove(Package value)
		{
			base.Remove(value);
		}

		/// <summary>
		/// Explicitly implement the strongly typed Contains()
		/// </summary>
		public bool Contains(Package value)
		{
			return (base.Contains(value));
		}

		/// <summary>
		/// Explicitly implement the strongly typed IndexOf()
		/// </summary>
		public int IndexOf(Package value)
		{
			return base.IndexOf(value);
		}

		/// <summary>
		/// ADD a Package to the collection
		/// </summary>
		public int Add(Package value)
		{
			return base.Add(value);
		}

		/// <summary>
		/// Add or Replace an element of the collection with a given element
		/// </summary>
		/// <param name="obj">The OMO object to add or replace</param>
		internal override void AddOrReplace(OmoObject obj)
		{
			// Only a Package may be added or replaced here. Any other object throws
			// InvalidCastException, and the collection is left unchanged.
			if (obj is Package)
				AddOrReplaceInColl(obj);
			else
				throw new InvalidCastException();
		}
		
		#endregion

		#region Explicit inherited

		/// <summary>
		/// Insert a Package at a specified position
		/// </summary>
		public override void Insert(int index, System.Object value)
		{
			// The object overloads cast to Package, so a value of another type throws
			// InvalidCastException before it reaches the base collection.
			Insert(index, (Package)value);
		}

		/// <summary>
		/// Remove a Package by reference
		/// </summary>
		public override void Remove(System.Object value)
		{
			Remove((Package)value);
		}

		/// <summary>
		/// Explicitly implement the strongly typed Contains()
		/// </summary>
		public override bool Contains(System.Object value)
		{
			return Contains((Package)value);
		}

		/// <summary>
		/// Explicitly implement the strongly typed IndexOf()
		/// </summary>
		public override int IndexOf(System.Object value)
		{
			return IndexOf((Package)value);
		}

		/// <summary>
		/// ADD a Package to the collection
		/// </summary>
		public override int Add(System.Object value)
		{
			return Add((Package)value);
		}
		#endregion Explicit inherited
	}
}
