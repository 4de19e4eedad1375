using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Collection of IndexedColumns Objects.
	/// </summary>
	/// <remarks>
	/// IndexedColumnCollection is a collection of IndexedColumn objects.
	/// This is used to provide a collection of 
	/// Addition/deletion/modification of such objects.
	/// </remarks>
	public class IndexedColumnCollection : CollectionBase
	{
		/// <summary>
		/// There is no hash table here, and names are not checked on add. Lookup is therefore by
		/// index or by reference only, and no string indexer is offered.
		/// </summary>
		internal IndexedColumnCollection ():
			base(false)
		{
			//no hashed collection for this collection
			m_hashedObjects = null;

			/* we cannot use objects in this collection to key 
			 * it since it contains the IndexedColumn objects which
			 * are themselves keyed on index + IndexedColumn name
			 * So don't check names on any such addition
			 */
			m_checkName = false;
		}

		/// <summary>
		/// preserveCase is ignored, because this collection is always built with false.
		/// </summary>
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new IndexedColumnCollection();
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
		public IndexedColumnCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			return CollectionsViewFactory.CreateCollectionView<IndexedColumnCollection>(this, predicate);
		}
	
		/// <summary>
		/// Gets and Sets the item at the specified index
		/// </summary>
		public IndexedColumn this[int index]
		{
			get
			{
				return (IndexedColumn)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		/// <summary>
		/// Inserts an item at the specified index.
		/// </summary>
		/// <param name="index"> index for insertion.</param>
		/// <param name="value"> IndexedColumn to be inserted.</param>
		public void Insert(int index, IndexedColumn value)
		{
			// This must call the base, because the object overload below casts and calls back into
			// this method.
			base.Insert(index, (object)value);
		}

		/// <summary>
		/// Removes the specified IndexedColumn.
		/// </summary>
		/// <param name="value"> IndexedColumn to be removed.</param>
		public void Remove(IndexedColumn value)
		{
			base.Remove((object)value);
		}

		/// <summary>
		/// Determines if this collection contains the specifed value
		/// </summary>
		/// <param name="value">
		///	The IndexedColumn to search for
		/// </param>
		/// <returns>
		///	<c>true</c> if present, <c>false</c> otherwise
		/// </returns>
		public bool Contains(IndexedColumn value)
		{
			return base.Contains(value);
		}

		/// <summary>
		/// Determines the index of a specific item in this collection.
		/// </summary>
		/// <param name="value">
		/// The IndexedColumn to search for.
		/// </param>
		/// <returns>
		/// The 0 based index of the item found in collection,-1 otherwise.
		/// </returns>
		public int IndexOf(IndexedColumn value)
		{
			return base.IndexOf(value);
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="value">
		/// The IndexedColumn to be added.
		/// </param>
		/// <returns>
		/// The position into which the value was inserted.
		/// </returns>
		public int Add(IndexedColumn value)
		{
			return (base.Add((object)value));
		}

		internal override void AddOrReplace(OmoObject obj)
		{
			// Anything other than an IndexedColumn is rejected with InvalidCastException before
			// the collection changes.
			if(obj is IndexedColumn)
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
		/// <param name="value"> IndexedColumn to be inserted.</param>
		public override void Insert(int index, object value)
		{
			// Untyped callers get InvalidCastException for a wrong type, while a null value passes
			// the cast.
			Insert(index, (IndexedColumn)value);
		}

		/// <summary>
		/// Removes the specified IndexedColumn.
		/// </summary>
		/// <param name="value"> IndexedColumn to be removed.</param>
		public override void Remove(object value)
		{
			Remove((IndexedColumn)value);
		}

		/// <summary>
		/// Determines if this collection contains the specifed value
		/// </summary>
		/// <param name="value">
		///	The IndexedColumn to search for
		/// </param>
		/// <returns>
		///	<c>true</c> if present, <c>false</c> otherwise
		/// </returns>
		public override bool Contains(object value)
		{
			return Contains((IndexedColumn)value);
		}

		/// <summary>
		/// Determines the index of a specific item in this collection.
		/// </summary>
		/// <param name="value">
		/// The IndexedColumn to search for.
		/// </param>
		/// <returns>
		/// The 0 based index of the item found in collection,-1 otherwise.
		/// </returns>
		public override int IndexOf(object value)
		{
			return IndexOf((IndexedColumn)value);
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="value">
		/// The IndexedColumn to be added.
		/// </param>
		/// <returns>
		/// The position into which the value was inserted.
		/// </returns>
		public override int Add(object value)
		{
			// Routes through the typed Add, so every add path stores only IndexedColumn objects.
			return Add((IndexedColumn)value);
		}
	}
}
