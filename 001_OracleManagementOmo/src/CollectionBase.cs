/*
 * Keeps an ordered list of schema objects together with an optional Hashtable keyed by
 * "owner.name" or plain name, and keeps the two in step on every add, insert, replace, remove,
 * clear and rename. When the Hashtable is null, lookups fall back to linear scans of the list. An
 * optional view collection is mirrored on each add, insert, remove and clear. IndexCollection
 * wraps these members with typed ones that also set or clear each object's back-reference, so an
 * index can sit in only one collection at a time. Bulk helpers change states or owners, or remove
 * objects by internal state with the read-only flag lifted, and a comparer orders dependencies by
 * referenced owner and then name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Resources;

namespace Oracle.Management.Omo
{
    public abstract partial class CollectionBase : AbstractCollectionBase
    {
        #region Fields
        /// <summary>
        /// Maps keys built by PrepareKey to objects; when null, lookups scan the list instead and
        /// all hash upkeep is skipped.
        /// </summary>
        protected System.Collections.Hashtable m_hashedObjects;
        /// <summary>
        /// If true hold Hashtables with only object names as the key (typical for roles, profiles)
        ///	oherwise object names are prefixed with schema names.
        /// </summary>
        protected internal bool m_keyIsNameOnly;
        /// <summary>
        /// Second collection that Add, Insert, Remove, RemoveAt and Clear mirror their changes
        /// into; null means no mirroring.
        /// </summary>
        private CollectionBase m_vViewUnderlyingCollection;
        internal abstract CollectionBase CreateNewCollection(bool preserveCase);
        internal abstract void AddOrReplace(OmoObject omoObj);

        internal string OwnerSchemaName
        {
            get { return m_ownerSchemaName; }
            set
            {
                // Trimmed on set so keys built from it by PrepareKey carry no stray whitespace;
                // null is stored as is.
                if (value != null)
                    value = value.Trim();
                m_ownerSchemaName = value;
            }
        }

        public override object this[int index]
        {
            get { return base[index]; }
            // The new object goes into the list first, then the old object's hash entry is dropped
            // and the new one hashed; if its key is already held, AddInHash takes the new object
            // back out of the list and throws.
            set
            {
                OmoObject omoObj = (OmoObject)value;
                CheckObject(omoObj);
                OmoObject oldObj = base[index] as OmoObject;
                base[index] = value;
                RemoveFromHash(oldObj);
                AddInHash(omoObj, true);
            }
        }

        internal CollectionBase ViewUnderlyingCollection
        {
            get { return m_vViewUnderlyingCollection; }
            set { m_vViewUnderlyingCollection = value; }
        }

        /// <summary>
        /// Default owner used when a lookup name or an object has no schema part; it starts empty,
        /// so unqualified keys fall back to the bare name.
        /// </summary>
        protected string m_ownerSchemaName = string.Empty;
        /// <summary>
        /// When true, CheckObject rejects objects whose Name is null or empty.
        /// </summary>
        protected bool m_checkName = true;
        #endregion

        #region Constructors
        internal CollectionBase(bool preserveCase)
            : base(preserveCase)
        {
        }
        #endregion

        #region Access Methods
        /// Retrieves an object from collection for the given by name and optionally owner schema name.
        /// Format in input 'name' is, [ownerSchema.]name
        internal OmoObject GetByNameAndOwnerSchema(string name)
        {
            // Accepts "owner.name" or a bare name; a null or empty argument throws
            // ArgumentException before any parsing.
            if (name == null || name.Length == 0)
                throw new ArgumentException();
            string ownerSchema = string.Empty;
            string newName = string.Empty;
            Utils.ExtractOwnerAndName(name, out ownerSchema, out newName);
            StringBuilder bld = new StringBuilder(64);
            // A missing owner is replaced by the collection's own owner wrapped in double quotes,
            // so both parts go through DBFormattedString the same way.
            if (ownerSchema.Length == 0)
            {
                bld.Append("\"");
                bld.Append(m_ownerSchemaName);
                bld.Append("\"");
                ownerSchema = bld.ToString();
            }

            if (m_hashedObjects != null)
            {
                // The builder is reused for the probe key, so its length is reset first.
                bld.Length = 0;
                bld.Append(Utils.DBFormattedString(ownerSchema, m_preserveCase));
                bld.Append('.');
                bld.Append(Utils.DBFormattedString(newName, m_preserveCase));
                return m_hashedObjects[bld.ToString()] as OmoObject;
            }
            // Without a hash, the first non-null object whose Name and OwnerSchemaName equal the
            // formatted parts is returned, or null if none matches.
            foreach (OmoObject obj in this)
            {
                if (obj != null && obj.Name == Utils.DBFormattedString(newName, m_preserveCase) &&
                    obj.OwnerSchemaName == Utils.DBFormattedString(ownerSchema, m_preserveCase))
                    return obj;
            }
            return null;
        }

        /// Retrieves an object from collection for the given name
        /// It is an error if there are 2 objects with the same name in a collection.
        internal OmoObject GetByName(string name)
        {
            if (name == null || name.Length == 0)
                throw new ArgumentException();
            // Probes with the formatted bare name, so it only finds objects whose hash key is the
            // plain name, as PrepareKey builds when m_keyIsNameOnly is set or no owner applies.
            if (m_hashedObjects != null)
            {
                return m_hashedObjects[Utils.DBFormattedString(name, m_preserveCase)] as OmoObject;
            }

            // The linear fallback matches Name only, so among same-named objects in different
            // schemas the earliest in the list wins.
            foreach (OmoObject obj in this)
            {
                if (obj != null && obj.Name == Utils.DBFormattedString(name, m_preserveCase))
                    return obj;
            }
            return null;
        }

        internal void ChangeOwnerSchemaNameAllObjects(string newOwnerSchemaName)
        {
            foreach (OmoObject obj in this)
            {
                if (obj != null)
                    obj.OwnerSchemaName = newOwnerSchemaName;
            }
        }

        /// <summary>
        /// Writes the state fields directly; null entries are skipped here and in the helpers
        /// around it.
        /// </summary>
        internal void ChangeInternalStateAllObjects(InternalObjectState newInternalState)
        {
            foreach (OmoObject obj in this)
            {
                if (obj != null)
                    obj.m_internalState = newInternalState;
            }
        }

        internal void ChangeStatesAllObjects(ObjectState newState, InternalObjectState newInternalState)
        {
            foreach (OmoObject obj in this)
            {
                if (obj != null)
                {
                    obj.m_state = newState;
                    obj.m_internalState = newInternalState;
                }
            }
        }

        internal void ReInitializeAllObjects()
        {
            foreach (OmoObject obj in this)
            {
                if (obj != null)
                {
                    obj.ReInitialize();
                    // Assigned after ReInitialize so each object ends with its back-reference
                    // pointing at this collection, whatever ReInitialize did to it.
                    obj.m_collectionReference = this;
                }
            }
        }

        internal void RemoveObjects(InternalObjectState removeInternalState)
        {
            RemoveObjects(removeInternalState, false);
        }

        /// Removes objects from the collection with a given internal state. Can 
        /// optionally mark all removed objects with reInit=true.
        internal void RemoveObjects(InternalObjectState removeInternalState, bool reInit)
        {
            ArrayList arrList = new ArrayList();
            foreach (OmoObject obj in this)
            {
                if (obj != null && obj.m_internalState == removeInternalState)
                    arrList.Add(obj);
            }
            // The read-only flag is saved, cleared for the removals and restored afterwards, so
            // these removals proceed while the collection is flagged read-only.
            bool tmpReadOnly = m_readOnly;
            m_readOnly = false;
            foreach (OmoObject obj in arrList)
            {
                // Remove is virtual, so typed subclasses also clear the back-reference;
                // ReInitialize runs only after the object has left the list and hash.
                Remove(obj);
                if (reInit)
                    obj.ReInitialize();
            }
            m_readOnly = tmpReadOnly;
        }

        /// Removes objects from the collection with a given internal state and sets their Omo internal states
        /// For exmple: Remove the newly added table and fix the state to NotPresentInDatabase since the create table would have bombed.
        internal void RemoveObjects(InternalObjectState removeInternalState, InternalObjectState newInternalStateForRemovedObjects, ObjectState newStateForRemovedObjects)
        {
            ArrayList arrList = new ArrayList();
            // Searching and changing state has to be decoupled
            // from deletion, since deletion results in modifying
            // the iteration to be enumerated.
            foreach (OmoObject obj in this)
            {
                if (obj != null && obj.m_internalState == removeInternalState)
                {
                    arrList.Add(obj);
                    // States are set during the scan, before removal, so each removed object
                    // leaves with its new states already in place.
                    obj.m_internalState = newInternalStateForRemovedObjects;
                    obj.m_state = newStateForRemovedObjects;
                }
            }

            bool tmpReadOnly = m_readOnly;
            m_readOnly = false;
            foreach (object obj in arrList)
                Remove(obj);
            m_readOnly = tmpReadOnly;
        }

        /// <summary>
        /// Called with the name before the change; the object itself already carries the new Name.
        /// </summary>
        protected internal virtual void NameChanged(string oldValueOfNameProperty, OmoObject objWithNewName)
        {
            CheckObject(objWithNewName);
            if (m_hashedObjects == null)
                return;
            // The holder of the new key is read before the old key is dropped: when the name did
            // not really change, both keys match, the lookup returns objWithNewName itself and it
            // is simply re-hashed.
            OmoObject existingObj = m_hashedObjects[PrepareKey(objWithNewName.OwnerSchemaName, objWithNewName.Name)] as OmoObject;
            m_hashedObjects.Remove(PrepareKey(objWithNewName.OwnerSchemaName, oldValueOfNameProperty));
            // Another object already using the new key is pushed out of the collection entirely,
            // so the renamed object takes the key.
            if (existingObj != null && !object.ReferenceEquals(existingObj, objWithNewName))
            {
                Remove(existingObj);
            }
            // No duplicate check is needed, since the key is now free after the removals above.
            AddInHash(objWithNewName, false);
        }

        /// <summary>
        /// Add or replace the underlying omoObject in the collection. If object already exists in the collection,
        /// the original object is removed from the collection and the new one is added, else the new object is added
        /// to the list.
        /// </summary>
        /// <param name="omoObj"></param>
        protected virtual void AddOrReplaceInColl(OmoObject omoObj)
        {
            // An object already in the list is left where it is.
            if (Contains(omoObj))
                return;
            OmoObject oldChild = null;

            if (m_hashedObjects != null)
            {
                // The match is whatever is hashed under the new object's key; without a hash, the
                // first object with the same Name and OwnerSchemaName.
                oldChild = m_hashedObjects[PrepareKey(omoObj.OwnerSchemaName, omoObj.Name)] as OmoObject;
            }
            else
            {
                foreach (OmoObject obj in this)
                {
                    if (obj != null && obj.Name == omoObj.Name && obj.OwnerSchemaName == omoObj.OwnerSchemaName)
                    {
                        oldChild = obj;
                        break;
                    }
                }
            }

            // Remove then Add go through the virtual overrides with the read-only flag lifted, so
            // the replacement is added through Add rather than put into the old slot.
            bool tmpReadOnly = m_readOnly;
            m_readOnly = false;
            if (oldChild != null)
                Remove(oldChild);
            Add(omoObj);
            m_readOnly = tmpReadOnly;
        }

        /// Retrieves an object from removedcollection for the given name
        /// It is an error if there are 2 objects with the same name in a collection.
        protected OmoObject GetByNameRemovedElement(string name)
        {
            if (name == null || name.Length == 0)
                throw new ArgumentException();
            // Searches m_removedElementArraylist, not the live list, and matches Name only.
            foreach (OmoObject obj in m_removedElementArraylist)
            {
                if (obj != null && obj.Name == Utils.DBFormattedString(name, m_preserveCase))
                    return obj;
            }
            return null;
        }

        /// Retrieves an object from collection for the given by name and optionally owner schema name.
        /// Format in input 'name' is, ["ownerSchema".]name
        protected OmoObject GetByNameAndOwnerSchemaRemovedElement(string name)
        {
            if (name == null || name.Length == 0)
                throw new ArgumentException();

            string ownerSchema = string.Empty;
            string newName = string.Empty;
            Utils.ExtractOwnerAndName(name, out ownerSchema, out newName);
            if (ownerSchema.Length == 0)
            {
                // Don't call Utils.QuoteIfNeeded here since now we are trying to construct the name used in the database.
                ownerSchema = OmoObject.AddQuotes(m_ownerSchemaName);
            }

            // The first removed object whose formatted Name and OwnerSchemaName both match is
            // returned.
            foreach (OmoObject obj in m_removedElementArraylist)
            {
                if (obj != null && obj.Name == Utils.DBFormattedString(newName, m_preserveCase) && obj.OwnerSchemaName == Utils.DBFormattedString(ownerSchema, m_preserveCase))
                    return obj;
            }
            return null;
        }

        /// Check if object is not already added to some other collection.
        protected void PreAddWithCollRef(OmoObject omoObj)
        {
            if (omoObj == null)
                return; // "Add" will raise an exception
            // Any existing back-reference throws, even one to this same collection, so adding an
            // object twice is rejected here before the duplicate-key check in AddInHash.
            if (omoObj.CollectionReference == null)
            {
                omoObj.CollectionReference = this;
            }
            else
            {
                throw new OmoException(ErrRes.OBJ_IN_MULT_COLL, new string[] {
                    Utils.GetQualifiedName(null, omoObj.InternalOwnerSchemaName, omoObj.InternalName, false, true) });
            }
        }

        /// Check if object can no longer be added to any collection.
        /// Called from Remove/Clear operations on collection.
        protected static void PreRemoveWithCollRef(OmoObject omoObj)
        {
            // With the back-reference cleared, a later PreAddWithCollRef will accept the object
            // for another collection.
            if (omoObj != null)
                omoObj.CollectionReference = null;
        }

        protected void CheckObject(OmoObject obj)
        {
            // Runs before every add, insert, replace and rename in this class.
            if (obj == null)
                throw new ArgumentNullException();
            if (m_checkName)
            {
                if (obj.Name == null || obj.Name.Length == 0)
                    throw new OmoException(ErrRes.INVALID_NAME_OBJ_ADDED_IN_COLL, null);
            }
        }

        protected string PrepareKey(OmoObject obj)
        {
            return PrepareKey(obj.OwnerSchemaName, obj.Name);
        }

        /// Called when collection is to be cleared
        protected void PreClearWithCollRef()
        {
            // Only back-references are cleared; the caller still has to empty the list and hash.
            foreach (OmoObject obj in this)
                PreRemoveWithCollRef(obj);
        }
        #endregion

        #region Private methods
        private void RemoveFromHash(OmoObject OmoObj)
        {
            if (m_hashedObjects == null || OmoObj == null)
                return;
            OmoObject realObj = OmoObj;

            string currkey = PrepareKey(realObj);
            // Fast path: the object is normally stored under the key computed from its current
            // owner and name.
            if (object.ReferenceEquals(OmoObj, m_hashedObjects[currkey]))
            {
                m_hashedObjects.Remove(currkey);
                return;
            }
            // If its name or owner changed since it was hashed, the current key misses, so the
            // table is scanned for the entry holding this exact reference.
            foreach (DictionaryEntry obj in m_hashedObjects)
            {
                if (object.ReferenceEquals(obj.Value, OmoObj))
                {
                    m_hashedObjects.Remove(obj.Key);
                    // Breaking right after Remove keeps the enumerator from advancing over the
                    // modified Hashtable.
                    break;
                }
            }
        }

        private void AddInHash(OmoObject obj, bool checkException)
        {
            if (m_hashedObjects == null)
                return;
            string currkey = PrepareKey(obj);
            // Only the first object per key is hashed.
            if (!m_hashedObjects.ContainsKey(currkey))
            {
                m_hashedObjects[currkey] = obj;
            }
            else if (checkException)
            {
                // The caller already put the object in the list, so base.Remove, which bypasses
                // this class's hash and view handling, takes it back out before the duplicate-key
                // error is thrown; with checkException false the object simply stays unhashed.
                bool tmpReadOnly = m_readOnly;
                m_readOnly = false;
                base.Remove(obj);
                m_readOnly = tmpReadOnly;
                throw new OmoException(ErrRes.SAME_ID_OBJ_ALREADY_IN_COLL, new string[] { currkey });
            }
        }

        /// <summary>
        /// Example with m_keyIsNameOnly false and m_ownerSchemaName "APP": (null or "", "IDX1")
        /// gives "APP.IDX1" and ("HR", "IDX1") gives "HR.IDX1"; with m_ownerSchemaName empty too
        /// the key is "IDX1". With m_keyIsNameOnly true the owner is ignored.
        /// </summary>
        private string PrepareKey(string ownerSchema, string name)
        {
            string tmpOwnerSchema = string.Empty;
            string key = string.Empty;
            if (m_keyIsNameOnly)
            {
                key = name;
            }
            else
            {
                if (ownerSchema == null)
                {
                    // ownerSchema will be null if the OmoObject passed is for a new object
                    // which does not have an OwnerSchemaName property.
                    tmpOwnerSchema = m_ownerSchemaName;
                }
                else
                {
                    tmpOwnerSchema = ownerSchema;
                    if (tmpOwnerSchema.Length == 0)
                        tmpOwnerSchema = m_ownerSchemaName;
                }
                if (tmpOwnerSchema == null || tmpOwnerSchema.Length == 0)
                {
                    key = name;
                }
                else
                {
                    StringBuilder bld = new StringBuilder(64);
                    bld.Append(tmpOwnerSchema);
                    bld.Append('.');
                    bld.Append(name);
                    key = bld.ToString();
                }
            }
            return key;
        }

        #endregion

        #region Private API called by collections generated by COM++
        protected internal void ReplaceInHash(string oldOwnerSchema, string oldName, OmoObject newObj)
        {
            if (m_hashedObjects == null)
                return;
            CheckObject(newObj);
            string oldkey = PrepareKey(oldOwnerSchema, oldName);
            // Nothing happens unless an entry exists under the old owner and name; then that key
            // is dropped and newObj hashed under its own key, left unhashed if that key is taken.
            if (m_hashedObjects.ContainsKey(oldkey))
            {
                m_hashedObjects.Remove(oldkey);
                AddInHash(newObj, false);
            }
        }

        protected internal virtual void RemoveObjectsOfSchema(string strSchema)
        {
            // Walks from the last index down so removing position j never shifts an index still to
            // be visited.
            int j = Count - 1;
            while (j >= 0)
            {
                OmoObject tmpObj = base[j] as OmoObject;
                // Compares the m_ownerSchema field with String.Equals, an exact, case-sensitive
                // match.
                if (tmpObj.m_ownerSchema.Equals(strSchema))
                {
                    string tmpKey = PrepareKey(tmpObj);
                    m_hashedObjects.Remove(tmpKey);
                    // The hash entry is removed under the object's current key before
                    // RemoveAtWithoutTracking drops it from the list.
                    RemoveAtWithoutTracking(j);
                }
                j--;
            } // while
        }
        #endregion

        #region Override base collection methods
        public override int Add(object value)
        {
            OmoObject omoObj = (OmoObject)value;
            CheckObject(omoObj);

            // The list is updated first so AddInHash can undo it on a duplicate key; the view is
            // touched only after hashing succeeds.
            int i = base.Add(value);
            AddInHash(omoObj, true);
            if (m_vViewUnderlyingCollection != null)
                m_vViewUnderlyingCollection.Add(value);
            return i;
        }

        public override void Insert(int index, object value)
        {
            OmoObject omoObj = (OmoObject)value;
            CheckObject(omoObj);
            base.Insert(index, value);
            AddInHash(omoObj, true);
            if (m_vViewUnderlyingCollection != null)
            {
                // Specifically for the AdapterPoolObjects collection
                // Will be harmless for other collections.
                if (index > 0)
                {
                    // Example: this holds [A, B] and C is inserted at 1, so A is the predecessor;
                    // if the view is [X, A, Y, B], A sits at 1 and C goes into the view at 2. At
                    // index 0, or when the predecessor is not in the view, the view gets the same
                    // index.
                    object obj = this[index - 1];
                    if (obj != null)
                    {
                        int predecessorIndex = m_vViewUnderlyingCollection.IndexOf(obj);
                        if (predecessorIndex >= 0)
                            index = predecessorIndex + 1;
                    }
                }

                m_vViewUnderlyingCollection.Insert(index, value);
            }
        }

        public override void Clear()
        {
            if (m_vViewUnderlyingCollection != null)
            {
                // Items are removed from the view one by one before the list is emptied, so the
                // view keeps any items it held that were never in this collection.
                foreach (object oo in this)
                    m_vViewUnderlyingCollection.Remove(oo);
            }

            base.Clear();
            // The hash is emptied after the list; back-references are left to subclasses such as
            // IndexCollection.Clear.
            if (m_hashedObjects != null)
                m_hashedObjects.Clear();
        }

        public override void Remove(object value)
        {
            base.Remove(value);
            // RemoveFromHash ignores null and does nothing when the object is not found in the
            // hash.
            RemoveFromHash((OmoObject)value);
            if (m_vViewUnderlyingCollection != null)
                m_vViewUnderlyingCollection.Remove(value);
        }

        /// <summary>
        /// Removes the element at the specified index from the collection.
        /// </summary>
        /// <param name="index"></param>
        public override void RemoveAt(int index)
        {
            // The element is read before removal because its hash entry and view copy are removed
            // by reference afterwards.
            object oo = base[index];
            base.RemoveAt(index);
            RemoveFromHash(oo as OmoObject);
            if (m_vViewUnderlyingCollection != null)
                m_vViewUnderlyingCollection.Remove(oo);
        }
        #endregion

        #region class IComparer
        public void SortTheCollection(IComparer comparingObject)
        {
            // Hash keys come from names, not positions, so reordering needs no hash update.
            sortArrayList(comparingObject);
        }
        #endregion

    }

    #region IndexCollection
    /// <summary>
    /// List of indexes on a table.
    /// </summary>
    public class IndexCollection : CollectionBase
    {
        internal IndexCollection(bool preserveCase)
            : base(preserveCase)
        {
            // Always hashed, with owner.name keys, so equally named indexes in different schemas
            // can coexist.
            m_hashedObjects = new System.Collections.Hashtable();
            m_keyIsNameOnly = false;
        }

        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new IndexCollection(preserveCase);
        }

        public IndexCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<IndexCollection>(this, predicate);
        }

        public new Index this[int index]
        {
            get { return (Index)base[index]; }
            set
            {
                // The back-reference is claimed before the replace, so an index already in any
                // collection throws before the list changes.
                PreAddWithCollRef(value);
                base[index] = value;
            }
        }

        public Index this[string name]
        {
            // A bare name is looked up in the collection's own schema.
            get { return GetByNameAndOwnerSchema(name) as Index; }
        }

        public void Insert(int index, Index value)
        {
            PreAddWithCollRef(value);
            base.Insert(index, value);
        }

        public void Remove(Index value)
        {
            PreRemoveWithCollRef(value);
            base.Remove(value);
        }

        public bool Contains(Index value)
        {
            return base.Contains(value);
        }

        public int IndexOf(Index value)
        {
            return base.IndexOf(value);
        }

        public int Add(Index value)
        {
            PreAddWithCollRef(value);
            return base.Add(value);
        }

        public override void Clear()
        {
            PreClearWithCollRef();
            base.Clear();
        }

        public override void RemoveAt(int index)
        {
            // The typed indexer fetches the Index so its back-reference is cleared before it
            // leaves the list.
            PreRemoveWithCollRef(this[index]);
            base.RemoveAt(index);
        }

        internal Index GetRemovedElement(string name)
        {
            return GetByNameAndOwnerSchemaRemovedElement(name) as Index;
        }

        internal override void AddOrReplace(OmoObject obj)
        {
            // Anything other than an Index, null included, throws InvalidCastException.
            if (obj is Index)
            {
                base.AddOrReplaceInColl(obj);
                return;
            }
            throw new InvalidCastException();
        }

        /// <summary>
        /// The object overrides cast to Index and route through the typed members, so the untyped
        /// API also maintains back-references; a non-Index throws InvalidCastException, while null
        /// passes the cast and Add and Insert then reject it in CheckObject.
        /// </summary>
        public override void Insert(int index, object value)
        {
            Insert(index, (Index)value);
        }

        public override void Remove(object value)
        {
            Remove((Index)value);
        }

        public override bool Contains(object value)
        {
            return Contains((Index)value);
        }

        public override int IndexOf(object value)
        {
            return IndexOf((Index)value);
        }

        public override int Add(object value)
        {
            return Add((Index)value);
        }
    }
    #endregion


    #region DependencyOwnerNameComparer
    /// <summary>
    /// This class implements <see cref="System.Collections.Generic.IComparer{T}" /> to facilitate sorting by owner and name, 
    /// with the System.String.Compare method.
    /// </summary>
    internal class DependencyOwnerNameComparer : System.Collections.Generic.IComparer<Dependency>
    {
        public DependencyOwnerNameComparer() { }

        public int Compare(Dependency x, Dependency y)
        {
            int result;
            // Orders by m_refOwner first and by m_refName only when owners compare equal, using
            // String.Compare's culture-sensitive, case-sensitive comparison, which sorts null
            // before any string.
            if ((result = String.Compare(x.m_refOwner, y.m_refOwner)) == 0)
                result = String.Compare(x.m_refName, y.m_refName);
            return result;
        }

        /// <summary>
        /// Shared stateless instance, so callers need not allocate a comparer per sort.
        /// </summary>
        internal static DependencyOwnerNameComparer Comparer = new DependencyOwnerNameComparer();
    }
    #endregion
}
