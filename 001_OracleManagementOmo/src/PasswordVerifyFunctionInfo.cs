/*
 * Holds one named password verify-function setting and turns it into the clause text used when a
 * profile is created or altered. PasswordVerifyFunctionInfo keeps the editable value type and
 * value in m_currAttributes. While the object is marked InDatabase, each change to a differing
 * value first snapshots the current attributes into m_dbAttributes and marks the object Modified,
 * so GetAlteredLimit emits text only for changed settings, while GetCreateLimit builds it from the
 * current values. ObjectMethodCollection is a typed list of ObjectMethod items that runs
 * collection-reference hooks before each add, set, remove or clear.
 */
namespace Oracle.Management.Omo
{
	using System;

	/// <summary>
	/// Summary description for ResourceLimitInfoBase.
	/// </summary>

    public abstract class ResourceLimitInfoBase
    {
        /// <summary>
        /// State holds NotInDatabase or InDatabase in the subclass below. InternalState holds
        /// values such as New or Modified, and that value decides whether altered SQL is produced.
        /// </summary>
        internal  abstract ObjectState State
        {
            get;
            set;
        }

        internal abstract InternalObjectState InternalState
        {
            get;
            set;
        }
		internal abstract void InitAttributes();

        internal abstract String GetAlteredLimit();

        internal abstract String GetCreateLimit();

        internal abstract void ReInitialize();

        internal abstract void printAttribs();
    };

    /// <summary>
    /// Stores the info of custom user password verify function needed to create
    /// one.
    /// </summary>

	public class PasswordVerifyFunctionInfo : ResourceLimitInfoBase
	{ 
        // A class to store changeable attributes
        internal class PasswordLimitInfoAttributes
        {
            /// <summary>
            /// Chooses how the clause is rendered: Default, Null, Function (which uses m_value) or
            /// Ignore (which emits nothing). The constructor leaves it at the enum's zero value;
            /// only InitAttributes sets Ignore.
            /// </summary>
            internal VerifyFunctionValueType m_limitValueType;
            /// <summary>
            /// Function name written after the setting name when the type is Function. The
            /// LimitValue setter maps null to empty, so it stays non-null.
            /// </summary>
            internal string m_value = String.Empty;

            /// <summary>
            /// Copies both fields into a new instance, so the snapshot in m_dbAttributes does not
            /// change when m_currAttributes is edited later.
            /// </summary>
            internal PasswordLimitInfoAttributes Clone()
            {
                PasswordLimitInfoAttributes attrib =
                    new PasswordLimitInfoAttributes();
                attrib.m_limitValueType = this.m_limitValueType;
                attrib.m_value = this.m_value;
                return attrib;
            }
        }

        /// <summary>
        /// m_currAttributes holds the values being edited. m_dbAttributes is the snapshot taken
        /// before a change while InDatabase; it is null for new or reinitialized objects.
        /// </summary>
        internal PasswordLimitInfoAttributes m_currAttributes,
                m_dbAttributes;
        
        /// <summary>
        /// Starts as a new object that is not yet stored, with blank attributes. The Name argument
        /// becomes the first word of the generated clause.
        /// </summary>
        public PasswordVerifyFunctionInfo(string Name)
        {
            m_name = Name;
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
            m_currAttributes = new PasswordLimitInfoAttributes();
        }

        private string m_name;
        private ObjectState m_state;
        private InternalObjectState m_internalState;
        /// <summary>
        /// Saves the current values before they are overwritten and flags the object Modified,
        /// which is what makes GetAlteredLimit return text. Each later change calls it again, so
        /// the snapshot holds the values from just before the most recent change.
        /// </summary>
        private void CloneAttributes()
        {
            m_dbAttributes = m_currAttributes.Clone();
            m_internalState = InternalObjectState.Modified;
        }

        

        ///<summary>
        /// Resource limit group name.
        ///</summary>
        public String Name
        {
            get
            {
                return m_name;
            }
        }

        public VerifyFunctionValueType ValueType
        {
            get
            {
                return m_currAttributes.m_limitValueType;
            }

            // Only a differing value on an InDatabase object takes the snapshot. Setting the same
            // value, or any value on a new object, leaves the internal state unchanged.
            set
            {
                if (m_state == ObjectState.InDatabase &&
                    value != m_currAttributes.m_limitValueType)
                {
                    CloneAttributes();
                }
                m_currAttributes.m_limitValueType = value;
            }
        }

        public String LimitValue
        {
            get
            {
                return m_currAttributes.m_value;
            }

            set
            {
                // Null and empty both become String.Empty, so the comparison below treats them as
                // equal. For example, setting null when m_value is already empty does not mark the
                // object Modified.
                String strValue = String.Empty;
                if (value == null || value.Length == 0)
                {
                    strValue = String.Empty;
                }
                else
                {
                    strValue = value;
                }

                if (m_state == ObjectState.InDatabase &&
                   strValue != m_currAttributes.m_value)
                {
                    CloneAttributes();
                }
                m_currAttributes.m_value = strValue;
            }
        }
        /// <summary>
        /// Puts the object back to new and drops the snapshot, but keeps the current ValueType and
        /// LimitValue, unlike InitAttributes.
        /// </summary>
        internal override void ReInitialize()
        {
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
            m_dbAttributes = null;
        }
        internal override ObjectState State
        {
            get
            {
                return m_state;
            }

            set
            {
                m_state = value;
            }
        }

        internal override InternalObjectState InternalState
        {
            get
            {
                return m_internalState;
            }

            set
            {
                m_internalState = value;
            }
        }
        /// <summary>
        /// Resets to a new object whose clause is empty. ValueType becomes Ignore, so
        /// GetCreateLimit returns String.Empty until a value type is set.
        /// </summary>
        internal override void InitAttributes()
        {
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
            this.m_currAttributes.m_limitValueType = VerifyFunctionValueType.Ignore;
			this.m_currAttributes.m_value = String.Empty;
			m_dbAttributes = null;
		}

        /// <summary>
        /// Returns the resource limit sql text only if this object has been
        /// modified. 
        /// This will be used while editing the resource limit profile.
        /// </summary>
        /// <returns></returns>
        internal override String GetAlteredLimit()
        {
            // Modified is set by CloneAttributes or by assignment through InternalState. For a new
            // object this therefore returns empty even after values were set.
            if (this.m_internalState == InternalObjectState.Modified)
            {
                return GetCreateLimit();
            }
            return String.Empty;
        }

        /// <summary>
        /// returns the alter / create profile sql text 
        /// </summary>
        /// <returns></returns>
        internal override String GetCreateLimit()
        {            
            String strLimit = String.Empty;

            // Worked example: Name X with Function and LimitValue F gives "X F"; Default gives "X
            // DEFAULT"; Null gives "X NULL".
            strLimit = Name; 

            switch (this.ValueType)
            {
                case VerifyFunctionValueType.Default :
                    strLimit += " DEFAULT" ;
                    break ;
                case VerifyFunctionValueType.Null :
                    strLimit += " NULL";
                    break ;
                case VerifyFunctionValueType.Function :
                    strLimit = strLimit + " " + this.LimitValue;
                    break ; 
                case VerifyFunctionValueType.Ignore :
                    // Ignore discards the name too, so the result is empty, the same as
                    // GetAlteredLimit's unchanged case.
                    strLimit = String.Empty;
                    break ;
                // Any other value, for example one cast from an integer, raises an internal-error
                // OmoException.
                default :
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }

            return strLimit;
        }
        
        /// <summary>
        /// Writes the attributes to the console.
        /// </summary>
        internal override void printAttribs()
        {
            System.Console.WriteLine("NAME:   " + this.Name + "  ValueType: " +
                                this.ValueType + "  Value: " + this.LimitValue) ;
        }
    }

    /// <summary>
    /// Summary description for ObjectMethodCollection.
    /// </summary>
    public class ObjectMethodCollection : CollectionBase
    {
        /// <summary>
        /// Leaves m_hashedObjects null, unlike AdvisorTaskExecutionCollection, which creates a
        /// Hashtable. CreateNewCollection below keeps this concrete type for new collections.
        /// </summary>
        internal ObjectMethodCollection(bool preserveCase): base(preserveCase)
        {
            m_hashedObjects = null;
        }
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new ObjectMethodCollection(preserveCase);
        }

        /// <summary>
        /// This method is used to get a collection based on the conditions passed in the predicate
        /// </summary>
        /// <param name="predicate">the predicate that will be evaluated for each object in the collection</param>
        /// <returns></returns>
        public ObjectMethodCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView(this, predicate);
        }

        public ObjectMethod this[int index]  
        {
            get 
            {
                return( (ObjectMethod) base[index] );
            }
            // The hook runs before the list changes, so if it throws, the item is not stored.
            set 
            {
                PreAddWithCollRef(value);
                base[index] = value;
            }
        }

        /// <summary>
        /// indexed property, accessor by an ObjectMethod name
        /// </summary>
        public ObjectMethod this[String name]  
        {
            get 
            {
                ObjectMethod objmethod;
                objmethod = GetByName(name) as ObjectMethod;
                return(objmethod);
            }
        }
        public void Insert(int index, ObjectMethod value) 
        {
            PreAddWithCollRef(value);
            base.Insert(index,value);
        }
        public void Remove(ObjectMethod value) 
        {
            PreRemoveWithCollRef(value);
            base.Remove(value);
        }
        public bool Contains(ObjectMethod value) 
        {
            return( base.Contains(value) );
        }
        public int IndexOf(ObjectMethod value) 
        {
            return( base.IndexOf(value) );
        }
        public int Add(ObjectMethod value) 
        {
            PreAddWithCollRef(value);
            return( base.Add(value) );
        }

        /// <summary>
        /// Overridden so that clearing and removal by position run the same collection-reference
        /// hooks as Remove.
        /// </summary>
        public override void Clear()
        {
            PreClearWithCollRef();
            base.Clear();
        }

        public override void RemoveAt(int index)
        {
            // The item is fetched first so the hook receives the object rather than the position.
            PreRemoveWithCollRef(this[index]);
            base.RemoveAt(index);
        }

        /// <summary>
        /// Overloaded methods share a name, so MethodNumber tells them apart. The scan is linear,
        /// the name match is case-sensitive, and null is returned when no pair matches.
        /// </summary>
        internal ObjectMethod GetOverloadedMethod(String name, int methodNumber)
        {
            foreach (ObjectMethod meth in this)
            {
                if (meth.m_name == name && meth.MethodNumber == methodNumber)
                {
                    return meth;
                }
            }
            return null;
        }
        /// <summary>
        /// This method adds an object to the collection or replaces it
        /// </summary>
        /// <param name="obj">The object to be added or replaced</param>
        internal override void AddOrReplace(OmoObject obj)
        {
            // Only ObjectMethod instances are accepted; any other OmoObject raises
            // InvalidCastException before the collection is touched.
            if (obj is ObjectMethod)
            {
                this.AddOrReplaceInColl(obj);
            }
            else{
                throw new InvalidCastException();
            }
        }

        /// <summary>
        /// The object overloads cast and forward to the typed ones. A value of the wrong type
        /// throws InvalidCastException, and Insert, Remove and Add still run the hooks.
        /// </summary>
        public override void Insert(int index, object value)
        {
            Insert(index, (ObjectMethod)value);
				
        }

        public override void Remove(object value)
        {
            Remove((ObjectMethod)value);      
        }

        public override bool Contains(object value)
        {
            return Contains((ObjectMethod)value);
        }

        public override int IndexOf(object value)
        {
            return IndexOf  ((ObjectMethod)value);
        }

        public override int Add(object value)
        {
            return Add((ObjectMethod)value);
        }
    }
}
