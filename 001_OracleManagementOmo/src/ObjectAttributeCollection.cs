using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Collection of ObjectAttribute
    /// </summary>
	public class ObjectAttributeCollection : CollectionBase
	{
		internal ObjectAttributeCollection(Boolean preserveCase) : base(preserveCase)
		{
			m_hashedObjects = new Hashtable();
			m_keyIsNameOnly = true;
		}

		/// <summary>
		/// New collections are built through the same constructor, so they start with an empty
		/// hashtable and the same key setting.
		/// </summary>
		internal override CollectionBase CreateNewCollection(Boolean preserveCase)
		{
			ObjectAttributeCollection newSet =
			   new ObjectAttributeCollection(preserveCase);
			return newSet;
		}

		/// <summary>
		/// Creates sub collection view of this collection using the specified predicate
		/// </summary>
		/// <param name="predicate">specifies the predicate used for selecting 
		/// items from the original collection.</param>
		/// <returns>Collection view</returns>
		public ObjectAttributeCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			return CollectionsViewFactory.CreateCollectionView<ObjectAttributeCollection>
				(this, predicate);
		}

		#region Accessor/ Mutator methods
		/// <summary>
		///  Accesses member of the collection at the specified index
		/// </summary>
		public ObjectAttribute this[ int index  ]
		{
			get
			{
				return( (ObjectAttribute) (base[index]) );
			}
			set
			{
				// The hook runs before the slot is replaced, while the collection still holds the
				// old member.
				PreAddWithCollRef(value);
				base[index] = value;
			}
		}

		/// <summary>
		///  Gets member of the collection with the specified name
		/// </summary>
		/// <param name="name">Attribute name</param>
		/// <returns>ObjectAttribute</returns>
		public ObjectAttribute this[ string name ]
		{
			get
			{
				// Null when no member matches or the match is not an ObjectAttribute.
				return GetByName(name) as ObjectAttribute;
			}
		}
		#endregion
		
		#region Public Methods
	
		/// <summary>
		/// Inserts the position of the specified index.
		/// </summary>
		/// <param name="index">index where to add the new value</param>
		/// <param name="value">value to add</param>
		public void Insert( int index, ObjectAttribute  value )
		{
			PreAddWithCollRef(value);
			base.Insert( index, value );
		}

		/// <summary>
		/// Removes the specified value from the collection.
		/// </summary>
		/// <param name="value">value to remove</param>
		public void Remove( ObjectAttribute  value )
		{
			PreRemoveWithCollRef(value);
			base.Remove( value );
		}

		/// <summary>
		/// Whether the specified value is a member of this collection.
		/// </summary>
		/// <param name="value">value to check</param>
		/// <returns></returns>
		public bool Contains( ObjectAttribute  value )
		{
			return( base.Contains( value ) );
		}

		/// <summary>
		/// Retrieves the index of the member with the specified value.
		/// </summary>
		/// <param name="value">value whose index is to be obtained</param>
		/// <returns>value found, -1 otherwise</returns>
		public int IndexOf( ObjectAttribute  value )
		{
			return( base.IndexOf( value ) );
		}

		/// <summary>
		/// Adds the specified value to end of this collection
		/// </summary>
		/// <param name="value">value to add</param>
		/// <returns>position of the new member</returns>
		public int Add( ObjectAttribute  value )
		{
			PreAddWithCollRef(value);
			return( base.Add( value ) );
		}

		/// <summary>
		/// Clears this collection removing all members
		/// </summary>
		public override void Clear() 
		{
			PreClearWithCollRef();
			base.Clear();
		}

		/// <summary>
		/// Removes the member at the specified index.
		/// </summary>
		/// <param name="index">position of the member to be removed</param>
		public override void RemoveAt(int index)
		{
			// The member is read first so the hook receives the object being removed. An invalid
			// index fails at that read, before the hook runs.
			PreRemoveWithCollRef(this[index]);
			base.RemoveAt (index);
		}

		#endregion

		#region Overriden Methods of CollectionBase used internally
		internal override void AddOrReplace(OmoObject obj)
		{
			// A null obj also fails this test and throws InvalidCastException.
			if (!(obj is ObjectAttribute))
				throw new InvalidCastException();

			AddOrReplaceInColl(obj);
		}
		#endregion
		
		#region Overriden Methods of IList

		/// <summary>
		/// Inserts the position of the specified index.
		/// </summary>
		/// <param name="index">index where to add the new value</param>
		/// <param name="value">value to add</param> 
		public override void Insert( int index , object value ) 
		{
			// The non-generic overloads cast and forward to the typed ones, so a value of another
			// type throws InvalidCastException. Contains and IndexOf throw as well rather than
			// returning false or -1. A null value casts and is forwarded.
			Insert( index, (ObjectAttribute) value );
		}

		/// <summary>
		/// Removes the specified value from the collection.
		/// </summary>
		/// <param name="value">value to remove</param>
		public override void Remove( object value )
		{
			Remove( (ObjectAttribute) value );
		}

		/// <summary>
		/// Whether the specified value is a member of this collection.
		/// </summary>
		/// <param name="value">value to check</param>
		/// <returns></returns>
		public override bool Contains( object value )
		{
			return Contains( (ObjectAttribute) value );
		}

		/// <summary>
		/// Retrieves the index of the member with the specified value.
		/// </summary>
		/// <param name="value">value whose index is to be obtained</param>
		/// <returns>value found, -1 otherwise</returns>
		public override int IndexOf( object value )
		{
			return IndexOf( (ObjectAttribute) value );
		}

		/// <summary>
		/// Adds the specified value to end of this collection
		/// </summary>
		/// <param name="value">value to add</param>
		/// <returns>position of the new member</returns>
		public override int Add( object value )
		{
			return Add( (ObjectAttribute) value );
		}
		#endregion
	}
}
