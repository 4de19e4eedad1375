using System;
using System.Collections;
using Oracle.DataAccess.Client;
namespace Oracle.Management.Omo
{
	///<Summary>Represents a collection of Profile objects.</Summary>	
	public class ProfileCollection : CollectionBase
	{
		/// <summary>
		/// Each collection builds its own hash table, so no lookup table is shared between
		/// instances.
		/// </summary>
		internal ProfileCollection(bool preserveCase): base(preserveCase)
		{
			m_hashedObjects = new Hashtable();
			// True here, and the string indexer looks up by name only. This matches Role and
			// differs from ADDMTask, which looks up by name and owner schema.
			m_keyIsNameOnly = true;	
		}

		/// <summary>
		/// Gives the base class an empty collection of this same type with the requested case
		/// setting.
		/// </summary>
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new ProfileCollection(preserveCase);
		}
		
		/// <summary>
		/// Creation of the collection view based on the Predicate passed
		/// </summary>
		/// <param name="predicate">The Predicate on which the collection view is to be created</param>
		/// <returns>Returns the collection view with the matching objects.</returns>
		public ProfileCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
            return CollectionsViewFactory.CreateCollectionView<ProfileCollection>(this, predicate);
		}

		///<Summary>Indicates the Profile object at the specified index.</Summary>	
		///<param name="index">An integer value with a valid index number.</param>
		public Profile this[int index]
		{
			get
			{
				return ((Profile) (base[index]));
			}
			
			set
			{
				base[index] = (object) value;
			}
		}
		
		///<Summary>Retrieves a Profile object based on the Profile's name.</Summary>	
		///<param name="name">A string value with a valid Profile name in it.</param>	
		public Profile this[string name]
		{
			get
			{
				// Yields null when no object has that name, or when the object found is not a
				// Profile.
				return GetByName(name) as Profile;
			}
		}
		
		///<Summary>Inserts a Profile object in the collection.</Summary>	
		///<param name="index">An integer value with a valid index number.</param>
		///<param name="value">A Profile object.</param>	
		public void Insert(int index, Profile value)
		{
			base.Insert(index, value);
		}
		
		///<Summary>Removes a Profile object from the collection.</Summary>
		///<param name="value">A Profile object.</param>	
		public void Remove(Profile value)
		{
			base.Remove(value);
		}
		
		///<Summary>Given a Profile object, does this collection contain it?</Summary>
		///<returns>True if the object was found in the collection.</returns>
		///<param name="value">A Profile object.</param>	
		public bool Contains(Profile value)
		{
			return base.Contains(value);
		}
		
		///<Summary>Given a Profile object, gets its position in the collection.</Summary>
		///<returns>An integer value with the position.</returns>
		///<param name="value">A Profile object.</param>	
		public int IndexOf(Profile value)
		{
			return base.IndexOf(value);
		}
		
		///<Summary>Adds a Profile object in the collection.</Summary>
		///<returns>An integer value with the position of this object in the collection.</returns>	
		///<param name="value">A Profile object.</param>	
		public int Add(Profile value)
		{
			return base.Add(value);
		}
		
		///<Summary>Adds or modifies an existing entry of an object in the collection. <b>WARNING:Only for internal use.</b></Summary>	
		internal override void AddOrReplace(OmoObject obj)
		{
			// Any object that is not a Profile, null included, throws InvalidCastException before
			// the base collection is touched.
			if (obj is Profile)
				base.AddOrReplaceInColl(obj);
			else
				throw new InvalidCastException();
		}
		
		///<Summary>Inserts a Profile object in the collection.</Summary>	
		///<param name="index">An integer value with a valid index number.</param>
		///<param name="value">A object. This object must be of the type Profile.</param>	
		public override void Insert(int index, object value)
		{
			// The cast throws InvalidCastException for a non-Profile value. Null passes the cast
			// and reaches the typed overload.
			Insert(index, (Profile) value);
		}
		
		///<Summary>Removes a Profile object from the collection.</Summary>
		///<param name="value">A object. This object must be of the type Profile.</param>	
		public override void Remove(object value)
		{
			Remove((Profile) value);
		}
		
		///<Summary>Given a Profile object, does this collection contain it?</Summary>
		///<returns>True if the object was found in the collection.</returns>
		///<param name="value">A object. This object must be of the type Profile.</param>	
		public override bool Contains(object value)
		{
			// A wrong type throws rather than returning false.
			return Contains((Profile) value);
		}
		
		///<Summary>Given a Profile object, gets its position in the collection.</Summary>
		///<returns>An integer value with the position.</returns>
		///<param name="value">A object. This object must be of the type Profile.</param>	
		public override int IndexOf(object value)
		{
			return IndexOf((Profile) value);
		}
		
		///<Summary>Adds a object whose type is Profile in the collection.</Summary>
		///<returns>An integer value with the position of this object in the collection.</returns>	
		///<param name="value">A object. This object must be of the type Profile.</param>	
		public override int Add(object value)
		{
			// Routes through the typed Add so both entry points end in the same base call.
			return Add((Profile) value);
		}
	}
}
