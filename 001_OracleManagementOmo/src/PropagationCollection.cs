/*
 * Typed collection of Propagation objects built on the shared CollectionBase. The typed members
 * forward to base members. The object-typed overrides cast their argument to Propagation and then
 * call the typed members. Items are keyed by name alone. CreateCollectionView builds a filtered
 * collection of the same type through CollectionsViewFactory.
 */
using System;
using System.Collections;

namespace Oracle.Management.Omo {
    public class PropagationCollection : CollectionBase {
        internal PropagationCollection(bool preserveCase) : base(preserveCase) {
            m_hashedObjects = null;
            m_keyIsNameOnly = true; // the key of Propagation collection is name only (no owner schema included).
            m_checkName = false;
        }

        internal override CollectionBase CreateNewCollection(bool preserveCase) {
            return new PropagationCollection(preserveCase);
        }

        public PropagationCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<PropagationCollection>(this, predicate);
        }

        #region Properties

        public Propagation this[int index] {
            get { return (Propagation) (base[index]); }
            set { base[index] = value; }
        }


        /// <summary>
        /// The as cast turns any result that is not a Propagation into null, so callers get either
        /// a Propagation or null.
        /// </summary>
        public Propagation this[string name] {
            get {
                return GetByName(name) as Propagation;
            }
        }

        #endregion

        #region Collection Methods

        public void Insert(int index, Propagation value) {
            // Calling base.Insert rather than Insert keeps the call from dispatching back to the
            // object-typed override below.
            base.Insert(index, value);
        }
        public void Remove(Propagation value) {
            base.Remove(value);
        }

        public bool Contains(Propagation value) {
            // If value is not of type Propagation, this will return false.
            return (base.Contains(value));
        }


        public int IndexOf(Propagation value) {
            return (base.IndexOf(value));
        }

        public int Add(Propagation value) {
            return (base.Add(value));
        }
        #endregion

        internal override void AddOrReplace(OmoObject obj)
        {
            // The is test is false for null as well, so a null obj also throws
            // InvalidCastException.
            if (obj is Propagation)
                base.AddOrReplaceInColl(obj);
            else
                throw new InvalidCastException();
        }

        //
        // DynamicCast to Propagation Class
        //

        public override void Insert(int index, Object value) {
            // The cast selects the typed overload rather than this one, so there is no recursion.
            // A non-null value of another type throws InvalidCastException at the cast, while null
            // passes through.
            Insert(index, (Propagation) value);
        }

        public override void Remove(Object value) {
            Remove((Propagation) value);
        }

        public override bool Contains(Object value) {
            return Contains((Propagation) value);
        }

        public override int IndexOf(Object value) {
            return IndexOf((Propagation) value);
        }

        public override int Add(Object value) {
            return Add((Propagation) value);
        }
    }
}
