using System;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	///<Summary>Represents a collection of Role objects.</Summary>	
	public class RoleCollection : CollectionBase
	{
		/// <summary>
		/// Each collection builds its own hash table, so no lookup table is shared between
		/// instances.
		/// </summary>
		internal RoleCollection(bool preserveCase): base(preserveCase)
		{
			m_hashedObjects = new Hashtable();
			// True here, and the string indexer looks up by name only. Two roles are therefore
			// told apart by name alone.
			m_keyIsNameOnly = true;	
		}

		/// <summary>
		/// Gives the base class an empty collection of this same type with the requested case
		/// setting.
		/// </summary>
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new RoleCollection(preserveCase);
		}
		
		///<Summary>Returns a collection view with the matching objects.</Summary>
		///<returns>Matching objects.</returns>
		///<param name="predicate">The predicate to filter with.</param>
		public RoleCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
            return CollectionsViewFactory.CreateCollectionView<RoleCollection>(this, predicate);
		}

		///<Summary>Indicates the Role object at the specified index.</Summary>	
		///<param name="index">An integer value with a valid index number.</param>
		public Role this[int index]
		{
			get
			{
				return ((Role) (base[index]));
			}
			
			set
			{
				base[index] = (object) value;
			}
		}
		
		///<Summary>Retrieves a Role object based on the Role's name.</Summary>	
		///<param name="name">A string value with a valid Role name in it.</param>	
		public Role this[string name]
		{
			get
			{
				// Yields null when no object has that name, or when the object found is not a
				// Role.
				return GetByName(name) as Role;
			}
		}
		
		///<Summary>Inserts a Role object in the collection.</Summary>	
		///<param name="index">An integer value with a valid index number.</param>
		///<param name="value">A Role object.</param>	
		public void Insert(int index, Role value)
		{
			base.Insert(index, value);
		}
		
		///<Summary>Removes a Role object from the collection.</Summary>
		///<param name="value">A Role object.</param>	
		public void Remove(Role value)
		{
			base.Remove(value);
		}
		
		///<Summary>Given a Role object, does this collection contain it?</Summary>
		///<returns>True if the object was found in the collection.</returns>
		///<param name="value">A Role object.</param>	
		public bool Contains(Role value)
		{
			return base.Contains(value);
		}
		
		///<Summary>Given a Role object, gets its position in the collection.</Summary>
		///<returns>An integer value with the position.</returns>
		///<param name="value">A Role object.</param>	
		public int IndexOf(Role value)
		{
			return base.IndexOf(value);
		}
		
		///<Summary>Adds a Role object in the collection.</Summary>
		///<returns>An integer value with the position of this object in the collection.</returns>	
		///<param name="value">A Role object.</param>	
		public int Add(Role value)
		{
			return base.Add(value);
		}
		
		///<Summary>Adds or modifies an existing entry of an object in the collection. <b>WARNING:Only for internal use.</b></Summary>	
		internal override void AddOrReplace(OmoObject obj)
		{
			// Any object that is not a Role, null included, throws InvalidCastException before the
			// base collection is touched.
			if (obj is Role)
				base.AddOrReplaceInColl(obj);
			else
				throw new InvalidCastException();
		}
		
		///<Summary>Inserts a Role object in the collection.</Summary>	
		///<param name="index">An integer value with a valid index number.</param>
		///<param name="value">A object. This object must be of the type Role.</param>	
		public override void Insert(int index, object value)
		{
			// The cast throws InvalidCastException for a non-Role value. Null passes the cast and
			// reaches the typed overload.
			Insert(index, (Role) value);
		}
		
		///<Summary>Removes a Role object from the collection.</Summary>
		///<param name="value">A object. This object must be of the type Role.</param>	
		public override void Remove(object value)
		{
			Remove((Role) value);
		}
		
		///<Summary>Given a Role object, does this collection contain it?</Summary>
		///<returns>True if the object was found in the collection.</returns>
		///<param name="value">A object. This object must be of the type Role.</param>	
		public override bool Contains(object value)
		{
			// A wrong type throws rather than returning false.
			return Contains((Role) value);
		}
		
		///<Summary>Given a Role object, gets its position in the collection.</Summary>
		///<returns>An integer value with the position.</returns>
		///<param name="value">A object. This object must be of the type Role.</param>	
		public override int IndexOf(object value)
		{
			return IndexOf((Role) value);
		}
		
		///<Summary>Adds a object whose type is Role in the collection.</Summary>
		///<returns>An integer value with the position of this object in the collection.</returns>	
		///<param name="value">A object. This object must be of the type Role.</param>	
		public override int Add(object value)
		{
			// Routes through the typed Add so both entry points end in the same base call.
			return Add((Role) value);
		}
	}
}
