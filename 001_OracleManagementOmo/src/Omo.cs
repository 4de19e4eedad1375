using System;
using System.Collections;
using OracleConnection = Oracle.DataAccess.Client.OracleConnection;
using OracleTransaction = Oracle.DataAccess.Client.OracleTransaction;
using OracleDataAdapter = Oracle.DataAccess.Client.OracleDataAdapter;
using OracleCommand = Oracle.DataAccess.Client.OracleCommand;
using OracleParameter = Oracle.DataAccess.Client.OracleParameter;
using OracleDataReader = Oracle.DataAccess.Client.OracleDataReader;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Kernel resource limit of a profile.
    /// </summary>
    public class KernelLimitInfo : ResourceLimitInfoBase
    {

        /// <summary>
        /// The values of one limit. The current copy is the one being edited, and the database copy
        /// is a snapshot taken when an in-database limit is first changed.
        /// </summary>
        internal class KernelLimitInfoAttributes
        {
            // unit used in size based attributes
            internal MemoryUnit m_unit = MemoryUnit.Bytes;
            // valuetype used for all types of limits
            internal ResourceLimitValueType m_limitValueType;
            // value used for all enumeration types of limits
            internal int m_value;


            internal KernelLimitInfoAttributes Clone()
            {
                KernelLimitInfoAttributes attrClone = new KernelLimitInfoAttributes();
                attrClone.m_limitValueType = m_limitValueType;
                attrClone.m_value = m_value;
                attrClone.m_unit = this.m_unit;
                return attrClone;
            }
        }

        internal KernelLimitInfoAttributes m_currAttributes;
        /// <summary>
        /// Null until a change is made to a limit that is in the database, and reset to null by
        /// ReInitialize and InitAttributes.
        /// </summary>
        internal KernelLimitInfoAttributes m_dbAttributes;
        private string m_name;

        private ObjectState m_state;
        private InternalObjectState m_internalState;


        /// constructor
        public KernelLimitInfo(string Name)
        {
            m_name = Name;
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
            m_currAttributes = new KernelLimitInfoAttributes();
        }

        /// <summary>
        /// This is called before the setter stores the new value, so the copy holds the values as
        /// they were just before this change. It also marks the limit Modified, which is what makes
        /// GetAlteredLimit emit a clause.
        /// </summary>
        private void CloneAttributes()
        {
            m_dbAttributes = m_currAttributes.Clone();
            m_internalState = InternalObjectState.Modified;
        }

        // public properties

        /// name of the limit
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// ValueType
        /// </summary>
        public ResourceLimitValueType ValueType
        {
            get
            {
                return m_currAttributes.m_limitValueType;
            }

            set
            {
                // Changes are tracked only for limits already in the database. Assigning the
                // current value again does not mark the limit modified. A limit not yet in the
                // database is written whole through GetCreateLimit.
                if (m_state == ObjectState.InDatabase && value != m_currAttributes.m_limitValueType)
                {
                    CloneAttributes();
                }
                m_currAttributes.m_limitValueType = value;

            }

        }

        /// <summary>
        /// Value
        /// </summary>
        public int LimitValue
        {
            get
            {
                return m_currAttributes.m_value;
            }

            set
            {
                if (m_state == ObjectState.InDatabase && value != m_currAttributes.m_value)
                {
                    CloneAttributes();
                }
                m_currAttributes.m_value = value;

            }

        }

        /// <summary>
        /// Unit
        /// </summary>
        public MemoryUnit LimitUnit
        {
            get
            {
                return m_currAttributes.m_unit;
            }

            set
            {
                if (m_state == ObjectState.InDatabase && value != m_currAttributes.m_unit)
                {
                    CloneAttributes();
                }
                m_currAttributes.m_unit = value;

            }

        }

        // internal accessors

        internal override void ReInitialize()
        {
            // The current values are kept, but the limit is treated as new again, so the next
            // statement writes it in full.
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;
            m_dbAttributes = null;
        }

        internal override ObjectState State
        {
            get { return m_state; }
            set { m_state = value; }
        }


        internal override InternalObjectState InternalState
        {
            get { return m_internalState; }
            set { m_internalState = value; }

        }



        /// <summary>
        /// Ignore is the starting value type, so a freshly initialised limit adds no clause until
        /// it is set.
        /// </summary>
        internal override void InitAttributes()
        {
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.New;

            m_currAttributes.m_limitValueType = ResourceLimitValueType.Ignore;
            m_currAttributes.m_unit = MemoryUnit.Bytes;
            m_currAttributes.m_value = 0;
            m_dbAttributes = null;
        }


        /// <summary>
        /// An unchanged limit yields an empty string, so it adds nothing to an ALTER statement. A
        /// modified limit repeats its full clause, since the clause syntax is the same for create
        /// and alter.
        /// </summary>
        internal override String GetAlteredLimit()
        {
            if (m_internalState == InternalObjectState.Modified)
            {
                return GetCreateLimit();
            }

            return string.Empty;
        }


        /// <summary>
        /// The result is the name followed by the setting, for example "PRIVATE_SGA 10 M" for value
        /// 10 in megabytes, or the name plus " DEFAULT" or " UNLIMITED". Ignore returns an empty
        /// string, name included, so the limit is left out. An unknown value type throws an
        /// internal error.
        /// </summary>
        internal override String GetCreateLimit()
        {
            string strLimit = string.Empty;

            strLimit = Name;
            switch (ValueType)
            {
                case ResourceLimitValueType.Default:
                    strLimit = strLimit + " DEFAULT";
                    break;

                case ResourceLimitValueType.Unlimited:
                    strLimit = strLimit + " UNLIMITED";
                    break;

                case ResourceLimitValueType.Value:
                    {
                        strLimit = strLimit + " " + LimitValue.ToString();
                        // Only this name takes a unit, and the comparison is exact and
                        // case-sensitive. For every other limit LimitUnit is ignored and only the
                        // number is written.
                        if (Name == "PRIVATE_SGA")
                        {
                            strLimit = strLimit + " ";
                            // An unit value other than the three listed throws an internal error
                            // instead of writing an unknown suffix.
                            switch (LimitUnit)
                            {
                                case MemoryUnit.Bytes:
                                    strLimit = strLimit.TrimEnd();
                                    break;

                                case MemoryUnit.KiloBytes:
                                    strLimit = strLimit + "K";
                                    break;

                                case MemoryUnit.MegaBytes:
                                    strLimit = strLimit + "M";
                                    break;

                                default:
                                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

                            }
                        }

                        break;
                    }

                case ResourceLimitValueType.Ignore:
                    strLimit = string.Empty;
                    break;

                default:
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

            }


            return strLimit;
        }

        internal override void printAttribs()
        {
            Console.WriteLine("NAME:   " + Name +
                "  ValueType: " + ValueType.ToString() + "  Value: " + LimitValue.ToString() + "  ValueUnit:  " + LimitUnit.ToString());
        }



    }

    /// <summary>
    /// This class supports a collection of <see cref="Dependency"/> objects.
    /// </summary>
    public class DependencyCollection : AbstractCollectionBase
    {
        ///<summary>
        /// Intializes the DependencyCollection class.
        ///</summary>
        internal DependencyCollection(bool preserveCase) : base(preserveCase) { }

        /// <summary>
        /// Indexer for the collection that gets/sets a <see cref="Dependency"/> using an index value.
        /// </summary>
        public Dependency this[int index]
        {
            get { return (Dependency)base[index]; }

            set
            {
                // A dependency can belong to only one collection at a time. CollectionReference is
                // set here and must be null beforehand.
                Dependency obj = (Dependency)value;

                // add object only if it was not in any collection
                if (obj.CollectionReference == null)
                {
                    Dependency old = (Dependency)base[index];
                    if (old != null)
                        RemoveFromHash(old);
                    //update the hashtable too
                    try
                    {
                        AddDependencyTextInHash(value);
                    }
                    catch
                    {
                        if (old != null)
                            AddDependencyTextInHash(old);
                        throw;
                    }
                    obj.CollectionReference = this;
                    base[index] = value;
                    if (old != null)
                        old.CollectionReference = null;


                }
                else
                {
                    // can not add the same object in more that one collection
                    throw new OmoException(ErrRes.OBJ_IN_MULT_COLL, (string)obj.RefrencedName);
                }
            }
        }

        /// <summary>
        /// Inserts an element into the collection at a specified index
        /// </summary>
        public void Insert(int index, Dependency value)
        {
            // add object only if it was not in any collection
            Dependency obj = (Dependency)value;

            // Same ownership rule as Add: an object already in a collection is rejected.
            if (obj.CollectionReference == null)
            {
                //update the hashtable too
                AddDependencyTextInHash(value);
                obj.CollectionReference = this;
                base.Insert(index, value);
            }
            else
            {
                // can not add the same object in more that one collection
                throw new OmoException(ErrRes.OBJ_IN_MULT_COLL, (string)obj.RefrencedName);
            }
        }

        /// <summary>
        /// Removes the specified element from the collection.
        /// </summary>
        public void Remove(Dependency value)
        {
            // The reference is cleared before removal so the object can be added to a collection
            // again.
            Dependency obj = (Dependency)value;
            // remove from the "parent" collection
            obj.CollectionReference = null;
            base.Remove(value);
            RemoveFromHash(value);
        }

        /// <summary>
        /// Remove all objects from the collection.
        /// <seealso cref="System.Collections.CollectionBase.Clear"/>
        /// </summary>
        public override void Clear()
        {
            // Each element is detached first so it can be added to another collection afterwards.
            // The key table is emptied together with the list so the two stay in step.
            Object val;
            IEnumerator enu = this.GetEnumerator();

            while ((enu.MoveNext() == true))
            {
                val = enu.Current;
                ((Dependency)val).CollectionReference = null;
            }

            base.Clear();
            m_depenedencyInText.Clear();
        }

        /// <summary>
        /// Determines whether the collection contains the specified element.
        /// </summary>
        public bool Contains(Dependency value)
        {
            return base.Contains(value);
        }

        /// <summary>
        /// Returns the index in the collection of a specified element.
        /// </summary>
        public int IndexOf(Dependency value)
        {
            return base.IndexOf(value);
        }

        /// <summary>
        /// Adds a <see cref="Dependency"/> to the collection.
        /// </summary>
        public int Add(Dependency value)
        {
            Dependency obj = (Dependency)value;

            // add object only if it was not in any collection
            if (obj.CollectionReference == null)
            {
                //update the hashtable too
                AddDependencyTextInHash(value);
                obj.CollectionReference = this;
                int ret = base.Add(value);

                return ret;
            }
            else
            {
                // can not add the same object in more that one collection
                throw new OmoException(ErrRes.OBJ_IN_MULT_COLL, (string)obj.RefrencedName);
            }
        }


        /// <summary>
        /// Search the dependency which is dependent on the supplied object
        /// </summary>
        public Dependency SearchDependency(string refDBLink,string refObjectOwner,String refObjectName, SchemaObjectType refObjectType,bool isSoftDependency)
        {
            return SearchDependency(refDBLink, refObjectOwner, refObjectName,
                Utils.GetSchemaObjectType(refObjectType),  isSoftDependency);
        }
        /// <summary>
        /// Search the dependency whose type is unknown
        /// </summary>
        public Dependency SearchDependency(string refDBLink,string refObjectOwner,String refObjectName,bool isSoftDependency)
        {
            // With "NON-EXISTENT" as the type, this finds only dependencies whose stored type,
            // uppercased, is that text.
            return SearchDependency(refDBLink, refObjectOwner, refObjectName,
                "NON-EXISTENT", isSoftDependency);
        }

        /// <summary>
        /// Search the dependency which is dependent on the supplied object
        /// if the type is unknown supply "NON-EXISTENT" in the refTypeName field
        /// refTypeName field is case insenstive
        /// </summary>
        private Dependency SearchDependency(string refDBLink,string refObjectOwner,String refObjectName,String refObjectType,bool isSoftDependency)
        {

            string dblink = string.Empty;
            string owner = string.Empty;
            string name = string.Empty;
            string refType = string.Empty;
            string dependencyType = string.Empty;

            // A name is required, and an empty one is treated like null. A missing dblink becomes
            // empty, and a missing owner falls back to the collection's owner schema.
            if (refObjectName == null || refObjectName.Length == 0)
                throw new ArgumentNullException();

            //transform the name to  the same wasy to atabase transform
            name = Utils.DBFormattedString(refObjectName, m_preserveCase);

            //transform the refType to   uppercarse
            if (refObjectType == null || refObjectType.Length == 0)
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

            refType = refObjectType.ToUpper();

            //transform the dblink to uppercase
            if (refDBLink != null)
                dblink = refDBLink.ToUpper();

            //transform the ref okjext owner to the database formatted name
            if (refObjectOwner == null || refObjectOwner.Length == 0)
                owner = m_ownerSchemaName;
            else
                owner = Utils.DBFormattedString(refObjectOwner, m_preserveCase);


            if (isSoftDependency)
                dependencyType = "SOFT";
            else
                dependencyType = "HARD";

            //generate the key (text) to find out the dependency in the hashtable
            string key = dblink + "@" + owner + "." + name + "@@" + refType.ToUpper() + "@@@" + dependencyType;

            if (m_depenedencyInText.ContainsKey(key))
                return (Dependency)m_depenedencyInText[key];

            return null;


        }


        // adds the dependency text in the hashtable. each dependency has an unique text associated
        private void AddDependencyTextInHash(Dependency dpdObj)
        {
            // Two dependencies with the same key text raise an internal error, so each key maps to
            // one dependency.
            string key = GenerateDependencyText(dpdObj);

            if (m_depenedencyInText.ContainsKey(key))
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

            m_depenedencyInText.Add(key, dpdObj);

        }

        /// <summary>
        /// Only the type is uppercased here. The dblink, owner, name and dependency type are used
        /// as stored, so a stored dependency is found only if its dblink is uppercase, its owner
        /// and name match Utils.DBFormattedString output, and its DependencyType is exactly "HARD"
        /// or "SOFT". A null dblink concatenates as empty, as in the search. RefrencedType must not
        /// be null, because ToUpper would throw.
        /// </summary>
        private static String GenerateDependencyText(Dependency dpd)
        {
            string key;
            key = dpd.RefrencedDBLink + "@" + dpd.RefrencedOwner + "." + dpd.RefrencedName + "@@" + dpd.RefrencedType.ToUpper() + "@@@" + dpd.DependencyType;

            return key;
        }

        /// <summary>
        /// The key is recomputed from the current field values. If a referenced field changed after
        /// the dependency was added, the key no longer matches and the table entry stays.
        /// </summary>
        private void RemoveFromHash(Dependency dpdObj)
        {
            string key = GenerateDependencyText(dpdObj);
            m_depenedencyInText.Remove(key);
        }
        //hastable to represent the dependency text to the dependency
        private Hashtable m_depenedencyInText = new Hashtable();
        //owner of the collection
        protected string m_ownerSchemaName = string.Empty;

        ///<summary>
        /// Owner schema name
        ///</summary>
        internal string OwnerSchemaName
        {
            get { return m_ownerSchemaName; }
            set { m_ownerSchemaName = value; }
        }

        #region " IList implementation "


        //with enforced type-safety

        ///<summary>
        ///Inserts an element into the DependencyCollection at the specified index.
        ///</summary>
        ///<param name="index">Zero-based index at which value should be inserted.</param>
        ///<param name="value">The <see cref="Dependency"/> to insert.</param>
        ///<seealso cref="Insert"/>
        public override void Insert(int index, Object value)
        {
            Insert(index, (Dependency)value);
        }
        ///<summary>
        ///Removes the specified element from the DependencyCollection.
        ///<parm name="vaue">Element to remove from the collection.</parm>
        ///<seealso cref="Remove"/>
        ///</summary>
        public override void Remove(Object value)
        {
            Remove((Dependency)value);
        }
        /// <summary>
        /// Determines whether the DependencyCollection contains the specified element.
        /// </summary>
        ///<param name="value">Element to search for in the DependencyCollection.</param>
        ///<returns>true if the DependencyCollection contains the specified value; otherwise, false. 
        ///</returns>
        ///<seealso cref="Contains"/>
        public override bool Contains(Object value)
        {
            return Contains((Dependency)value);
        }

        /// <summary>
        /// Returns the zero-based index of the specified element in the DependencyCollection.
        /// <param name="value">Element to search for in the DependencyCollection.</param>
        /// </summary>
        ///<seealso cref="IndexOf"/>
        public override int IndexOf(Object value)
        {
            return IndexOf((Dependency)value);
        }
        ///<summary>
        ///Adds an element to the  DependencyCollection.
        ///<param name="value">Element to be added to the DependencyCollection.</param>
        ///</summary>
        ///<seealso cref="Add"/>
        public override int Add(Object value)
        {
            return Add((Dependency)value);
        }

        ///<summary>
        ///Removes the element at the specified index from the DependencyCollection..
        ///<param name="index">Zero-based index of the element to remove.</param>
        ///</summary>
        ///<seealso cref="RemoveAt"/>
        public override void RemoveAt(int index)
        {
            // removes the object from the "parent" collection
            Dependency obj = this[index];
            // The dependency is detached and its key dropped as well as the list entry, so it can
            // join another collection.
            if (obj != null)
                obj.CollectionReference = null;

            base.RemoveAt(index);
            //remove the obj from the has text table
            if (obj != null)
                RemoveFromHash(obj);
        }

        #endregion " IList implementation "

        /// <summary>
        /// One instance is shared by every caller of EmptyDependencyCollection, so anything added
        /// through it is seen by all of them.
        /// </summary>
        private static DependencyCollection s_vEmptyDependencyCollection = new DependencyCollection(false);
        ///<summary>
        ///Returns an empty DependencyCollection.
        ///<seealso cref="Dependency"/>
        /// <seealso cref="DependencyCollection"/>
        ///</summary>
        public static DependencyCollection EmptyDependencyCollection
        {
            get
            {
                return s_vEmptyDependencyCollection;
            }
        }

    }

    /// <summary>
    ///The <see cref="Dependency"/> class provides the functionality to describe an dependency between ojects.
    ///It has all the information about a dependency.
    /// </summary>
    public class Dependency
    {
        //constructor is not public
        // this class can not be created outside the assmelby
        internal Dependency() { }


        /// <summary>
        /// Only columns 2 to 6 are read, in this order: referenced owner, name, type, dblink, and
        /// dependency type. A DBNull value becomes null.
        /// </summary>
        internal void FillData(OracleDataReader reader)
        {
            //small optimization fill in the data using the ffast method
            object[] values = new object[12];
            reader.GetValues(values);

            object val = values[2];
            m_refOwner = (val == System.DBNull.Value ? null : (string)val);

            val = values[3];
            m_refName = (val == System.DBNull.Value ? null : (string)val);

            val = values[4];
            m_refType = (val == System.DBNull.Value ? null : (string)val);

            val = values[5];
            m_refDBLink = (val == System.DBNull.Value ? null : (string)val);

            val = values[6];
            m_type = (val == System.DBNull.Value ? null : (string)val);

        }

        // owner of the referenced object
        internal string m_refOwner;
        // name the referenced object
        internal string m_refName;
        /// <summary>
        /// The owner of the referenced object
        /// </summary>
        public string RefrencedOwner
        {
            get { return m_refOwner; }
            set
            {
                m_refOwner = value;
            }
        }
        /// <summary>
        /// The Name of the referenced object
        /// </summary>
        public string RefrencedName
        {
            get { return m_refName; }
            set { m_refName = value; }
        }
        // type of the referenced object
        internal string m_refType;
        /// <summary>
        /// The type of the referenced object
        /// </summary>
        public string RefrencedType
        {
            get { return m_refType; }
            set { m_refType = value; }
        }

        // name of the dblink
        internal string m_refDBLink;
        /// <summary>
        /// Dblink where the referenced object is
        /// </summary>
        public string RefrencedDBLink
        {
            get { return m_refDBLink; }
            set { m_refDBLink = value; }
        }
        // dependency type
        internal string m_type;
        /// <summary>
        /// Dependency type 
        /// Can be hard/soft
        /// </summary>
        public string DependencyType
        {
            get { return m_type; }
            set
            {
                m_type = value;
            }
        }

        /// <summary>
        /// Non-null while the dependency belongs to a collection. The collection methods set it and
        /// clear it.
        /// </summary>
        private AbstractCollectionBase m_collRef;
        // Reference to a collection which contains this object
        internal AbstractCollectionBase CollectionReference
        {
            get { return m_collRef; }
            set { m_collRef = value; }
        }

    }

} //Oracle.Management.Omo
