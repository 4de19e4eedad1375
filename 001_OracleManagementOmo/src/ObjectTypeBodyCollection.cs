using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Collection class for ObjectTypeBodys
	/// </summary>
	public class ObjectTypeBodyCollection : CollectionBase
	{
		#region Constructor

		// Provide non-default constructors and hide the default one
		/// <summary>
		/// Copy constructor is internal here.
		/// </summary>
		/// <param name="preserveCase">Whether or not to preserve case of
		/// the input</param>
		internal ObjectTypeBodyCollection(bool preserveCase) : base(preserveCase)
		{
			// Objects are kept in a hash table whose key is not the name alone. The string indexer
			// looks them up through GetByNameAndOwnerSchema.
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
			// The base class calls this to make collections of the same type, and the preserveCase
			// setting is carried over.
			return new ObjectTypeBodyCollection(preserveCase);
		}
		#endregion Inherited from abstract class

		#region APIs

		/// <summary>
		/// Create a filtered view of a ObjectTypeBodyCollection
		/// </summary>
		/// <param name="predicate">The instance of OmoCollectionObjectPredicate
		/// that does the comparison between an OMO object in the cache and some
		/// criteria. Usually contains the criteria values as members so the
		/// predicate specifies code what to compare the variable object with.
		/// </param>
		/// <returns>null if no items in the cache match the predicate</returns>
		public ObjectTypeBodyCollection CreateCollectionView
			(OmoCollectionObjectPredicate predicate)
		{
			return CollectionsViewFactory.CreateCollectionView
				<ObjectTypeBodyCollection>(this, predicate);
		}

		/// <summary>
		/// Access a ObjectTypeBody by position
		/// </summary>
		public ObjectTypeBody this[int index]
		{
			get
			{
				return (ObjectTypeBody)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		/// <summary>
		/// Access a ObjectTypeBody by name
		/// </summary>
		public ObjectTypeBody this[string name]
		{
			get
			{
				// The result is null when no object matches or when the match is not an
				// ObjectTypeBody.
				return (GetByNameAndOwnerSchema(name) as ObjectTypeBody);
			}

		}

		/// <summary>
		/// Insert a ObjectTypeBody at a specified position
		/// </summary>
		public void Insert(int index, ObjectTypeBody value)
		{
			base.Insert(index, value);
		}

		/// <summary>
		/// Remove a ObjectTypeBody by reference
		/// </summary>
		public void Remove(ObjectTypeBody value)
		{
			base.Remove(value);
		}

		/// <summary>
		/// Explicitly implement the strongly typed Contains()
		/// </summary>
		public bool Contains(ObjectTypeBody value)
		{
			return (base.Contains(value));
		}

		/// <summary>
		/// Explicitly implement the strongly typed IndexOf()
		/// </summary>
		public int IndexOf(ObjectTypeBody value)
		{
			return base.IndexOf(value);
		}

		/// <summary>
		/// ADD a ObjectTypeBody to the collection
		/// </summary>
		public int Add(ObjectTypeBody value)
		{
			return base.Add(value);
		}

		/// <summary>
		/// Add or Replace an element of the collection with a given element
		/// </summary>
		/// <param name="obj">The OMO object to add or replace</param>
		internal override void AddOrReplace(OmoObject obj)
		{
			// Only an ObjectTypeBody may be added or replaced here. Any other object throws
			// InvalidCastException, and the collection is left unchanged.
			if (obj is ObjectTypeBody)
				AddOrReplaceInColl(obj);
			else
				throw new InvalidCastException();
		}
		#endregion

		#region Explicit inherited

		/// <summary>
		/// Insert a ObjectTypeBody at a specified position
		/// </summary>
		public override void Insert(int index, System.Object value)
		{
			// The object overloads cast to ObjectTypeBody, so a value of another type throws
			// InvalidCastException before it reaches the base collection.
			Insert(index, (ObjectTypeBody)value);
		}

		/// <summary>
		/// Remove a ObjectTypeBody by reference
		/// </summary>
		public override void Remove(System.Object value)
		{
			Remove((ObjectTypeBody)value);
		}

		/// <summary>
		/// Explicitly implement the strongly typed Contains()
		/// </summary>
		public override bool Contains(System.Object value)
		{
			return Contains((ObjectTypeBody)value);
		}

		/// <summary>
		/// Explicitly implement the strongly typed IndexOf()
		/// </summary>
		public override int IndexOf(System.Object value)
		{
			return IndexOf((ObjectTypeBody)value);
		}

		/// <summary>
		/// ADD a ObjectTypeBody to the collection
		/// </summary>
		public override int Add(System.Object value)
		{
			return Add((ObjectTypeBody)value);
		}
		#endregion Explicit inherited
	}
}
