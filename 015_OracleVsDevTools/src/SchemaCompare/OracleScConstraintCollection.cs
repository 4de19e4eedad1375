/*
 * Holds the constraints of one schema object for comparison and tracks whether their list is in
 * sorted order. Both data setters replace the list contents, reparent each object to this
 * collection and clear the sorted flag. PerformPreComparisonStep then sorts once with the shared
 * constraint comparer and sets the flag again. Callers that assign data should run the
 * pre-comparison step before relying on element order. The flag starts true, since a freshly built
 * collection has nothing to order.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Represents a collection of <see cref="OracleScConstraint"/> objects
    /// </summary>
    internal abstract class OracleScConstraintCollection : OracleScObjectCollection<OracleScConstraint>
    {
#region Class attributes

        /// <summary>
        /// <see cref="P:Sorted"/>
        /// </summary>
        protected bool m_vSorted = true;

        /// <summary>
        /// Specifies whether or not the collection is sorted
        /// </summary>
        public bool Sorted
        {
            get { return m_vSorted; }
        }

#endregion

#region Properties

        /// <see cref="IOracleScObjectsCollection.CollectionType"/>
        public override OracleScObjectsCollectionType CollectionType
        {
            get { return OracleScObjectsCollectionType.Constraints; }
        }

        /// <see cref="OracleScObjectCollection{OracleScConstraintColumn}.ElementObjectType"/>
        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.Constraint; }
        }

        /// <see cref="OracleScObjectCollection{TObject}.TypedData"/>
        public override IEnumerable<IOracleScObject> TypedData
        {
            get
            {
                return m_vObjectList;
            }
            set
            {
                // An existing list is reused and cleared, so assigning replaces the contents
                // rather than appending to them.
                if (m_vObjectList == null)
                {
                    m_vObjectList = new List<OracleScConstraint>();
                }
                else
                {
                    m_vObjectList.Clear();
                }

                foreach (IOracleScObject obj in value)
                {
                    // Each object is reparented to this collection. The cast throws if an element
                    // is not an OracleScConstraint, and any elements before it stay added.
                    obj.Parent = this;
                    m_vObjectList.Add((OracleScConstraint)obj);
                }

                // Since new objects are being added
                m_vSorted = false;
            }
        }

        /// <see cref="OracleScObjectCollection{TObject}.TypedCollectionData"/>
        public override IEnumerable<OracleScConstraint> TypedCollectionData
        {
            get
            {
                return m_vObjectList;
            }
            // Works the same as the TypedData setter but takes typed elements. It also clears the
            // sorted flag even when the input is empty.
            set
            {
                if (m_vObjectList == null)
                {
                    m_vObjectList = new List<OracleScConstraint>();
                }
                else
                {
                    m_vObjectList.Clear();
                }

                foreach (IOracleScObject obj in value)
                {
                    obj.Parent = this;
                    m_vObjectList.Add((OracleScConstraint)obj);
                }

                // Since new objects are being added
                m_vSorted = false;
            }
        }

#endregion

        public OracleScConstraintCollection()
        {
        }

#region Methods

        /// <see cref="OracleScObjectCollection{TObject}.PerformPreComparisonStep"/>
        public override void PerformPreComparisonStep(object context)
        {
            // Ensure all constraints are sorted
            if (!m_vSorted)
            {
                // In this class the flag is only cleared by the setters, which also create the
                // list. List.Sort is unstable, so constraints that compare equal may swap places.
                m_vObjectList.Sort(OracleScConstraint.s_vConstraintSortComparer);

                // Further calls do nothing until the next assignment.
                m_vSorted = true;
            }
        }

#endregion
    }

    /// <summary>
    /// Represents a collection of <see cref="OracleScTableConstraint"/> objects
    /// </summary>
    internal class OracleScTableConstraintCollection : OracleScConstraintCollection
    {
        /// <summary>
        /// Inherits all storage, reparenting and sort-before-compare behaviour without change.
        /// </summary>
        public OracleScTableConstraintCollection()
        {
        }
    }
}
