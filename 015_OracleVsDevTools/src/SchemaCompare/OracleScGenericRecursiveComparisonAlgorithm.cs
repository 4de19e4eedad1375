/*
 * Builds a tree of difference objects by comparing a left and a right schema object one property
 * at a time. Collection properties are merged as two ordered element sequences, and field
 * properties compare their single child object. Aggregate containers and plain values are handed
 * to their own comparer or descriptor. Each element comparison goes through a comparer from
 * ObjectComparerBuilder, which must be set before any compare method is called. A null operand
 * means the object exists on one side only.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScGenericRecursiveComparisonAlgorithm : IOracleScComparisonAlgorithm
    {
        #region Protected fields
        /// <summary>
        /// Source of the per-type comparers; every compare method dereferences it, so it must not
        /// be null when a comparison runs.
        /// </summary>
        protected OracleScObjectComparerBuilder m_vObjectComparerBuilder;
        #endregion // Protected fields

        #region Public properties
        public OracleScObjectComparerBuilder ObjectComparerBuilder
        {
            get { return m_vObjectComparerBuilder; }
            set
            {
                if (!object.ReferenceEquals(m_vObjectComparerBuilder, value))
                {
                    m_vObjectComparerBuilder = value;
                }
            }
        }
        #endregion // Public properties

        #region Constructors and Destructors
        public OracleScGenericRecursiveComparisonAlgorithm()
        {
        }
        #endregion // Constructors and Destructors

        #region Public methods
        /// <summary>
        /// Merges the two collections in one pass, like a merge of sorted lists, so both must be
        /// ordered by LogicalCompare_2 for equal elements to meet. Returns a collection difference
        /// whose children hold one element difference for each element, paired or not.
        /// </summary>
        public virtual IOracleScBaseDifference CompareObjectsCollection(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScCollectionPropertyDescriptor collectionPopertyDescriptor, OracleScObjectEntityState state)
        {
            // collection difference
            OracleScObjectCollectionDifference objectCollectionDifference = new OracleScObjectCollectionDifference();
            objectCollectionDifference.LeftOperand = leftOperand;
            objectCollectionDifference.RightOperand = rightOperand;
            objectCollectionDifference.PropertyDescriptor = collectionPopertyDescriptor;
            // The type starts as Identical and is changed only in stage 3 below.
            objectCollectionDifference.Type = OracleScDifferenceType.Identical;

            bool differenceDetected = false;
            List<IOracleScBaseDifference> children = new List<IOracleScBaseDifference>();

            IOracleScObjectsCollection leftCollection = null;
            IOracleScObjectsCollection rightCollection = null;
            // Starting from the enumerators of an empty collection makes a missing operand act as
            // an empty collection, so the loops below need no null checks.
            IEnumerator<IOracleScObject> leftIterator = OracleScObjectCollection<IOracleScObject>.s_vEmptyObjectCollection.GetEnumerator();
            IEnumerator<IOracleScObject> rightIterator = OracleScObjectCollection<IOracleScObject>.s_vEmptyObjectCollection.GetEnumerator();

            // Collection Difference: Algorithm Stage 1.
            if (leftOperand != null)
            {
                leftCollection = collectionPopertyDescriptor.GetTypedValue(leftOperand);
                // The pre-comparison step runs on each present collection before its elements are
                // enumerated; the matching post-comparison steps run in stage 3.
                leftCollection.PerformPreComparisonStep(null);
                leftIterator = leftCollection.TypedData.GetEnumerator();
            }
            if (rightOperand != null)
            {
                rightCollection = collectionPopertyDescriptor.GetTypedValue(rightOperand);
                rightCollection.PerformPreComparisonStep(null);
                rightIterator = rightCollection.TypedData.GetEnumerator();
            }

            // Collection Difference: Algorithm Stage 2.
            bool hasNextLeft = leftIterator.MoveNext();
            bool hasNextRight = rightIterator.MoveNext();
            int comparisonResult = 0;
            OracleScObjectDifference childObjectDifference;
            // One comparer, chosen by the element type, serves every pair in the collection.
            OracleScObjectComparer comparer = m_vObjectComparerBuilder.GetComparer(collectionPopertyDescriptor.ElementObjectType);

            while (hasNextLeft && hasNextRight)
            {
                IOracleScObject leftObject = leftIterator.Current;
                IOracleScObject rightObject = rightIterator.Current;

                // Compare objects
                comparisonResult = leftObject.LogicalCompare_2(rightObject);
                if (comparisonResult == -1) // left missing right operand object
                {
                    childObjectDifference = comparer.CompareObjects(leftObject, null, state);
                    children.Add(childObjectDifference);
                    // A one-sided child that propagates always marks the collection as different,
                    // whatever the child's own type.
                    if (childObjectDifference.Propagation == OracleScDifferencePropagationType.Propagate)
                    {
                        differenceDetected = true;
                    }
                    hasNextLeft = leftIterator.MoveNext();
                }
                else if (comparisonResult == 1) // right missing left operand object
                {
                    childObjectDifference = comparer.CompareObjects(null, rightObject, state);
                    children.Add(childObjectDifference);
                    if (childObjectDifference.Propagation == OracleScDifferencePropagationType.Propagate)
                    {
                        differenceDetected = true;
                    }
                    hasNextRight = rightIterator.MoveNext();
                }
                else // left object matches right operand object
                {
                    childObjectDifference = comparer.CompareObjects(leftObject, rightObject, state);
                    children.Add(childObjectDifference);
                    if (childObjectDifference.Propagation == OracleScDifferencePropagationType.Propagate)
                    {
                        // For a matched pair, only a propagating child that is not Identical
                        // counts as a difference.
                        differenceDetected = differenceDetected || childObjectDifference.Type != OracleScDifferenceType.Identical;
                    }
                    hasNextLeft = leftIterator.MoveNext();
                    hasNextRight = rightIterator.MoveNext();
                }
            }
            // Once one side runs out, every remaining element on the other side exists on that
            // side only.
            while (hasNextLeft)
            {
                childObjectDifference = comparer.CompareObjects(leftIterator.Current, null, state);
                children.Add(childObjectDifference);
                if (childObjectDifference.Propagation == OracleScDifferencePropagationType.Propagate)
                {
                    differenceDetected = true;
                }
                hasNextLeft = leftIterator.MoveNext();
            }
            while (hasNextRight)
            {
                childObjectDifference = comparer.CompareObjects(null, rightIterator.Current, state);
                children.Add(childObjectDifference);
                if (childObjectDifference.Propagation == OracleScDifferencePropagationType.Propagate)
                {
                    differenceDetected = true;
                }
                hasNextRight = rightIterator.MoveNext();
            }

            objectCollectionDifference.Children = children;

            // Collection Difference: Algorithm Stage 3.
            if (leftOperand == null)
            {
                objectCollectionDifference.Type = OracleScDifferenceType.LeftOperandMissing;
            }
            else
            {
                leftCollection.PerformPostComparisonStep(null);
                if (rightOperand == null)
                {
                    objectCollectionDifference.Type = OracleScDifferenceType.RightOperandMissing;
                }
                else
                {
                    rightCollection.PerformPostComparisonStep(null);
                    // differenceDetected changes the type only when both operands exist; otherwise
                    // a missing-operand type is reported.
                    if (differenceDetected)
                    {
                        objectCollectionDifference.Type = OracleScDifferenceType.Different;
                    }
                }
            }

            return objectCollectionDifference;
        }

        /// <summary>
        /// Compares a property that holds a single object. A child difference is built only when at
        /// least one side has a value, so two empty fields leave Children unset and stay Identical.
        /// </summary>
        public virtual IOracleScBaseDifference CompareObjectsField(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScFieldPropertyDescriptor fieldPopertyDescriptor, OracleScObjectEntityState state)
        {
            // field difference
            OracleScObjectFieldDifference objectFieldDifference = new OracleScObjectFieldDifference();
            objectFieldDifference.LeftOperand = leftOperand;
            objectFieldDifference.RightOperand = rightOperand;
            objectFieldDifference.PropertyDescriptor = fieldPopertyDescriptor;
            objectFieldDifference.Type = OracleScDifferenceType.Identical;

            OracleScObjectComparer comparer = m_vObjectComparerBuilder.GetComparer(fieldPopertyDescriptor.FieldObjectType);
            OracleScObjectDifference childObjectDifference = null;

            IOracleScObject leftObject = leftOperand != null ? fieldPopertyDescriptor.GetTypedValue(leftOperand) : null;
            IOracleScObject rightObject = rightOperand != null ? fieldPopertyDescriptor.GetTypedValue(rightOperand) : null;
            if (leftObject != null || rightObject != null)
            {
                childObjectDifference = comparer.CompareObjects(leftObject, rightObject, state);
                List<IOracleScBaseDifference> children = new List<IOracleScBaseDifference>(1);
                children.Add(childObjectDifference);
                objectFieldDifference.Children = children;
            }

            if (leftOperand == null)
            {
                objectFieldDifference.Type = OracleScDifferenceType.LeftOperandMissing;
            }
            else if (rightOperand == null)
            {
                objectFieldDifference.Type = OracleScDifferenceType.RightOperandMissing;
            }
            else if (childObjectDifference != null && childObjectDifference.Propagation == OracleScDifferencePropagationType.Propagate)
            {
                objectFieldDifference.Type = childObjectDifference.Type;
            }

            return objectFieldDifference;
        }

        public virtual IOracleScBaseDifference CompareObjectsAggregateContainer(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScAggregateContainerPropertyDescriptor aggregateContainerPopertyDescriptor, OracleScObjectEntityState state)
        {
            // The aggregate container comparer is chosen by container type and receives the
            // descriptor itself, not extracted values.
            OracleScAggregateContainerComparer comparer = m_vObjectComparerBuilder.GetAggregateContainerComparer(aggregateContainerPopertyDescriptor.AggregateContainerType);
            return comparer.CompareObjects(leftOperand, rightOperand, aggregateContainerPopertyDescriptor, state);
        }

        public virtual IOracleScBaseDifference CompareObjectsProperty(IOracleScObject leftOperand, IOracleScObject rightOperand, IOracleScGenericObjectValuePropertyDescriptor valuePopertyDescriptor)
        {
            // Plain value properties are compared entirely by their descriptor, without a comparer
            // or entity state.
            return valuePopertyDescriptor.CompareProperty(leftOperand, rightOperand);
        }

        public virtual IOracleScBaseDifference CompareObjects(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScObjectEntityState state)
        {
            // The comparer is chosen by whichever operand is present, so at least one operand must
            // be non-null or the call throws.
            OracleScObjectComparer comparer = m_vObjectComparerBuilder.GetComparer(leftOperand != null ? leftOperand.ObjectType : rightOperand.ObjectType);
            return comparer.CompareObjects(leftOperand, rightOperand, state);
        }
        #endregion // Public methods
    }
}
