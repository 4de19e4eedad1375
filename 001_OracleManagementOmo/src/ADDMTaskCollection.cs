using System;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	///<Summary>Represents a collection of ADDMTask objects.</Summary>	
	public class ADDMTaskCollection : CollectionBase
	{
		/// <summary>
		/// Each collection builds its own hash table, so no lookup table is shared between
		/// instances.
		/// </summary>
		internal ADDMTaskCollection(bool preserveCase): base(preserveCase)
		{
			m_hashedObjects = new Hashtable();
			// False here, and the string indexer looks up by name and owner schema together. The
			// Role and Profile collections set it to true and look up by name alone.
			m_keyIsNameOnly = false;	
		}

		/// <summary>
		/// Gives the base class an empty collection of this same type with the requested case
		/// setting.
		/// </summary>
		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new ADDMTaskCollection(preserveCase);
		}
		
		///<Summary>Returns a collection view with the matching objects.</Summary>
		///<returns>Matching objects.</returns>
		///<param name="predicate">The predicate to filter with.</param>
		public ADDMTaskCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
            return CollectionsViewFactory.CreateCollectionView<ADDMTaskCollection>(this, predicate);
		}

		///<Summary>Indicates the ADDMTask object at the specified index.</Summary>	
		///<param name="index">An integer value with a valid index number.</param>
		public ADDMTask this[int index]
		{
			get
			{
				return ((ADDMTask) (base[index]));
			}
			
			set
			{
				base[index] = (object) value;
			}
		}
		
		///<Summary>Retrieves a ADDMTask object based on the ADDMTask's name.</Summary>	
		///<param name="name">A string value with a valid ADDMTask name in it.</param>	
		public ADDMTask this[string name]
		{
			get
			{
				// Yields null when the lookup finds nothing or finds an object that is not an
				// ADDMTask.
				return GetByNameAndOwnerSchema(name) as ADDMTask;
			}
		}
		
		///<Summary>Inserts a ADDMTask object in the collection.</Summary>	
		///<param name="index">An integer value with a valid index number.</param>
		///<param name="value">A ADDMTask object.</param>	
		public void Insert(int index, ADDMTask value)
		{
			base.Insert(index, value);
		}
		
		///<Summary>Removes a ADDMTask object from the collection.</Summary>
		///<param name="value">A ADDMTask object.</param>	
		public void Remove(ADDMTask value)
		{
			base.Remove(value);
		}
		
		///<Summary>Given a ADDMTask object, does this collection contain it?</Summary>
		///<returns>True if the object was found in the collection.</returns>
		///<param name="value">A ADDMTask object.</param>	
		public bool Contains(ADDMTask value)
		{
			return base.Contains(value);
		}
		
		///<Summary>Given a ADDMTask object, gets its position in the collection.</Summary>
		///<returns>An integer value with the position.</returns>
		///<param name="value">A ADDMTask object.</param>	
		public int IndexOf(ADDMTask value)
		{
			return base.IndexOf(value);
		}
		
		///<Summary>Adds a ADDMTask object in the collection.</Summary>
		///<returns>An integer value with the position of this object in the collection.</returns>	
		///<param name="value">A ADDMTask object.</param>	
		public int Add(ADDMTask value)
		{
			return base.Add(value);
		}
		
		///<Summary>Adds or modifies an existing entry of an object in the collection. <b>WARNING:Only for internal use.</b></Summary>	
		internal override void AddOrReplace(OmoObject obj)
		{
			// Any object that is not an ADDMTask, null included, throws InvalidCastException
			// before the base collection is touched.
			if (obj is ADDMTask)
				base.AddOrReplaceInColl(obj);
			else
				throw new InvalidCastException();
		}
		
		///<Summary>Inserts a ADDMTask object in the collection.</Summary>	
		///<param name="index">An integer value with a valid index number.</param>
		///<param name="value">A object. This object must be of the type ADDMTask.</param>	
		public override void Insert(int index, object value)
		{
			// The cast throws InvalidCastException for a non-ADDMTask value. A null value passes
			// the cast and reaches the typed overload.
			Insert(index, (ADDMTask) value);
		}
		
		///<Summary>Removes a ADDMTask object from the collection.</Summary>
		///<param name="value">A object. This object must be of the type ADDMTask.</param>	
		public override void Remove(object value)
		{
			Remove((ADDMTask) value);
		}
		
		///<Summary>Given a ADDMTask object, does this collection contain it?</Summary>
		///<returns>True if the object was found in the collection.</returns>
		///<param name="value">A object. This object must be of the type ADDMTask.</param>	
		public override bool Contains(object value)
		{
			// Same cast rule as the other object overloads: a wrong type throws rather than
			// returning false.
			return Contains((ADDMTask) value);
		}
		
		///<Summary>Given a ADDMTask object, gets its position in the collection.</Summary>
		///<returns>An integer value with the position.</returns>
		///<param name="value">A object. This object must be of the type ADDMTask.</param>	
		public override int IndexOf(object value)
		{
			return IndexOf((ADDMTask) value);
		}
		
		///<Summary>Adds a object whose type is ADDMTask in the collection.</Summary>
		///<returns>An integer value with the position of this object in the collection.</returns>	
		///<param name="value">A object. This object must be of the type ADDMTask.</param>	
		public override int Add(object value)
		{
			// Routes through the typed Add so both entry points end in the same base call.
			return Add((ADDMTask) value);
		}
	}
}
