namespace Oracle.Management.Omo
{
	using System;
    using System.Collections;

	/// <summary>
	/// Summary description for AdvisorTaskExecutionCollection.
	/// </summary>
    public class AdvisorTaskExecutionCollection :CollectionBase
    {
        internal AdvisorTaskExecutionCollection(bool preserveCase) : base(preserveCase)
        {
            m_hashedObjects = new Hashtable();
            // False here, matching the string indexer, which looks up by name and owner schema
            // rather than by name alone.
            m_keyIsNameOnly = false; 
        }
        /// <summary>
        /// Overridden in each subclass so that a new collection has the caller's concrete type.
        /// </summary>
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new AdvisorTaskExecutionCollection(preserveCase);
        }

        /// <summary>
        /// This method is used to get a collection based on the conditions passed in the predicate
        /// </summary>
        /// <param name="predicate">the predicate that will be evaluated for each object in the collection</param>
        /// <returns></returns>
        public AdvisorTaskExecutionCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView(this, predicate);
        }

        public AdvisorTaskExecution this[int index]  
        {
            get 
            {
                return( (AdvisorTaskExecution) base[index] );
            }
            set 
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// indexed property, accessor by an AdvisorTaskExecution name
        /// </summary>
        public AdvisorTaskExecution this[string name]
        {
            get 
            {
                AdvisorTaskExecution t;
                t = GetByNameAndOwnerSchema(name) as AdvisorTaskExecution;
                return(t);
            }
        }
        /// <summary>
        /// These typed members must call through base. An unqualified call would bind to the same
        /// typed overload and recurse without end.
        /// </summary>
        public void Insert(int index, AdvisorTaskExecution value) 
        {
            base.Insert(index,value);
        }
        public void Remove(AdvisorTaskExecution value) 
        {
            base.Remove(value);
        }
        public bool Contains(AdvisorTaskExecution value) 
        {
            return( base.Contains(value) );
        }
        public int IndexOf(AdvisorTaskExecution value) 
        {
            return( base.IndexOf(value) );
        }
        public int Add(AdvisorTaskExecution value) 
        {
            return( base.Add(value) );
        }

        /// <summary>
        /// This method adds an object to the collection or replaces it
        /// </summary>
        /// <param name="obj">The object to be added or replaced</param>
        internal override void AddOrReplace(OmoObject obj)
        {
            // Only AdvisorTaskExecution instances, subclasses included, are accepted; anything
            // else throws InvalidCastException.
            if (obj is AdvisorTaskExecution)
            {
                this.AddOrReplaceInColl(obj);
            }
            else{
                throw new InvalidCastException();
            }
        }



        /// <summary>
        /// The object overloads cast to AdvisorTaskExecution, so a value of another type throws
        /// InvalidCastException before the collection changes.
        /// </summary>
        public override void Insert(int index, object value)
        {
            Insert(index, (AdvisorTaskExecution)value);
				
        }

        public override void Remove(object value)
        {
            Remove((AdvisorTaskExecution)value);      
        }

        public override bool Contains(object value)
        {
            return Contains((AdvisorTaskExecution)value);
        }

        public override int IndexOf(object value)
        {
            return IndexOf  ((AdvisorTaskExecution)value);
        }

        public override int Add(object value)
        {
            return Add((AdvisorTaskExecution)value);
        }
    }
}
