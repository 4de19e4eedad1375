using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Collection of PackageBody objects.
	/// </summary>
	/// <remarks>
	/// PackageBodyCollection is the collection of PackageBody objects.
	/// This is used for collection operations on Package Body objects. Like 
	/// Addition/deletion/modification of objects.
	/// </remarks>
	public class PackageBodyCollection : CollectionBase
	{
		/// <summary>
		/// Entries are hashed on owner schema and name together. Package bodies with the same name
		/// in different schemas can therefore both be held. preserveCase is passed to the base
		/// unchanged.
		/// </summary>
		internal PackageBodyCollection (bool preserveCase) : 
			base(preserveCase)
		{
			/* reset hashedObject list. This is because m_hashObject
			 * will be initialized to null by CollectionBAse class on
			 * constructor.
			 */
			m_hashedObjects = new Hashtable();

			// key to the hashedObjects is always both ownerschemaname and pkg name
			m_keyIsNameOnly = false;
		}

		/// <summary>
		/// Returns the same collection type with the same preserveCase, so a new collection keeps
		/// the owner-and-name keying.
		/// </summary>
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new PackageBodyCollection(preserveCase);
		}
		
		/// <summary>
		/// Returns a view of this collection.
		/// </summary>
		/// <param name="predicate">
		/// Predicate used to filter objects for the view.
		/// </param>
		/// <returns>
		///	<para>A collection view</para>
		///	<para>-or-</para>
		///	<para>
		///	null, if predicate fails to match any object in this collection.
		///	</para>
		/// </returns>
		public PackageBodyCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			// The generic factory returns the view typed as PackageBodyCollection, not as the base
			// type.
			return CollectionsViewFactory.CreateCollectionView<PackageBodyCollection>(this, predicate);
		}
	
		/// <summary>
		/// Gets and Sets the item at the specified index
		/// </summary>
		public PackageBody this[int index]
		{
			get
			{
				// The setter accepts only a PackageBody, so this cast holds for items added
				// through the typed members.
				return (PackageBody)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		/// <summary>
		/// Gets the item with the specified name
		/// </summary>
		/// <remarks>
		/// <para>
		/// If the user doesn't pass the OwnerSchemaName then this
		/// property goes into the list and finds the first item
		/// having the specified name. If you want to get the item
		/// having the exact OwnerSchemaName then pass it appended
		/// to the name like for example
		/// <code>
		/// y = x[ownerschemaname + "." + "name"];
		/// </code>
		/// where <c>x</c> is the collection and <c>ownerschemaname</c> and 
		/// <c>name</c> are the corresponding names
		/// </para>
		/// <para>Gets null if specified item is not in this collection.</para>
		/// </remarks>
		public PackageBody this[string name]
		{
			get
			{
				// Returns null both when no item matches and when the match is not a PackageBody.
				return GetByNameAndOwnerSchema(name) as PackageBody;
			}
		}
		
		/// <summary>
		/// Inserts an item at the specified index.
		/// </summary>
		/// <param name="index"> index for insertion.</param>
		/// <param name="value"> PackageBody to be inserted.</param>
		public void Insert(int index, PackageBody value)
		{
			// This must call the base, because the object overload below casts and calls back into
			// this method. Calling that overload here would make the two recurse endlessly.
			base.Insert(index, (object)value);
		}

		/// <summary>
		/// Removes the specified PackageBody.
		/// </summary>
		/// <param name="value"> PackageBody to be removed.</param>
		public void Remove(PackageBody value)
		{
			base.Remove((object)value);
		}

		/// <summary>
		/// Determines if this collection contains the specifed value
		/// </summary>
		/// <param name="value">
		///	The PackageBody to search for
		/// </param>
		/// <returns>
		///	<c>true</c> if present, <c>false</c> otherwise
		/// </returns>
		public bool Contains(PackageBody value)
		{
			// This goes to the base, for the same reason as Insert.
			return base.Contains(value);
		}

		/// <summary>
		/// Determines the index of a specific item in this collection.
		/// </summary>
		/// <param name="value">
		/// The PackageBody to search for.
		/// </param>
		/// <returns>
		/// The 0 based index of the item found in collection,-1 otherwise.
		/// </returns>
		public int IndexOf(PackageBody value)
		{
			return base.IndexOf(value);
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="value">
		/// The PackageBody to be added.
		/// </param>
		/// <returns>
		/// The position into which the value was inserted.
		/// </returns>
		public int Add(PackageBody value)
		{
			return (base.Add((object)value));
		}

		internal override void AddOrReplace(OmoObject obj)
		{
			// Anything other than a PackageBody is rejected before the collection is touched.
			if(obj is PackageBody)
			{
				AddOrReplaceInColl(obj);
			}
			else
				throw new InvalidCastException();
		}

		/// <summary>
		/// Inserts an item at the specified index.
		/// </summary>
		/// <param name="index"> index for insertion.</param>
		/// <param name="value"> PackageBody to be inserted.</param>
		public override void Insert(int index, object value)
		{
			// Untyped callers get InvalidCastException for a wrong type. A null value passes the
			// cast and reaches the typed overload.
			Insert(index, (PackageBody)value);
		}

		/// <summary>
		/// Removes the specified PackageBody.
		/// </summary>
		/// <param name="value"> PackageBody to be removed.</param>
		public override void Remove(object value)
		{
			Remove((PackageBody)value);
		}

		/// <summary>
		/// Determines if this collection contains the specifed value
		/// </summary>
		/// <param name="value">
		///	The PackageBody to search for
		/// </param>
		/// <returns>
		///	<c>true</c> if present, <c>false</c> otherwise
		/// </returns>
		public override bool Contains(object value)
		{
			return Contains((PackageBody)value);
		}

		/// <summary>
		/// Determines the index of a specific item in this collection.
		/// </summary>
		/// <param name="value">
		/// The PackageBody to search for.
		/// </param>
		/// <returns>
		/// The 0 based index of the item found in collection,-1 otherwise.
		/// </returns>
		public override int IndexOf(object value)
		{
			return IndexOf((PackageBody)value);
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="value">
		/// The PackageBody to be added.
		/// </param>
		/// <returns>
		/// The position into which the value was inserted.
		/// </returns>
		public override int Add(object value)
		{
			// Routes through the typed Add, so every add path stores only PackageBody objects.
			return Add((PackageBody)value);
		}
	}
}
