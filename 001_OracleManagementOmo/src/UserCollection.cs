using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Summary description for Users.
	/// </summary>
	public class UserCollection : CollectionBase
	{
		#region Constructors

		//Local CTOR
		internal UserCollection(bool preserveCase)
			: base (preserveCase)
		{
			this.m_hashedObjects = new Hashtable();
			// Keyed by name alone, so the string indexer finds a user by its name only.
			this.m_keyIsNameOnly = true;			//This collection is hashed by name Only
		}

		/// <summary>
		/// Builds an empty collection of the same type with the given case flag.
		/// </summary>
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new UserCollection(preserveCase);
		}
		#endregion


		public UserCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
            return CollectionsViewFactory.CreateCollectionView<UserCollection>(this, predicate);
		}

		public User this[int index]
		{
			get
			{
				return (User)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		public User this[string name]
		{
			get
			{
				// The "as" cast gives null when the lookup result is not a User.
				return GetByName(name) as User;
			}
		}


		#region Collection Class-defined Methods

		public void Insert(int index, User value)
		{
			base.Insert(index, value);
		}

		public void Remove(User value)
		{
			base.Remove(value);
		}

		public bool Contains(User value)
		{
			// If value is not of type User, this will return false.
			return (base.Contains(value));
		}

		public int IndexOf(User value)
		{
			return (base.IndexOf(value));
		}

		public int Add(User value)
		{
			return base.Add(value);
		}
		#endregion

		#region Add Support

		internal override void AddOrReplace(OmoObject obj)
		{
			if (obj is User)
			{
				base.AddOrReplaceInColl(obj);
			}
			else
			{
				// Only User objects can be added or replaced here.
				throw new InvalidCastException();
			}
		}
		#endregion

		#region Collection Class Overrides

		//The Omo type is inserted only if the value is of type User. Users are the only objects
		//that can be inserted into this collection.

		public override void Insert(int index, object value)
		{
			// The cast throws InvalidCastException for a non-null value that is not a User; null
			// passes through as a null User.
			Insert(index, (User)value);
		}

		public override void Remove(object value)
		{
			Remove((User)value);
		}

        public override bool Contains(object value)
		{
			// A non-User argument throws at this cast before it reaches base.Contains.
			return Contains((User)value);
		}

		public override int IndexOf(object value)
		{
			return IndexOf((User)value);
		}

		public override int Add(object value)
		{
			return Add((User)value);
		}

		#endregion

	}
}
