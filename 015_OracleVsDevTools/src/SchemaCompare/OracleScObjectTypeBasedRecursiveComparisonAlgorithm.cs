/*
 * Compares collections of unique key, check and foreign key constraints by searching for matching
 * elements instead of merging ordered sequences, so element order does not matter. Every other
 * element type goes to the base class merge. ScItemToProcess pairs each left element with a flag
 * that records whether it found a match.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScObjectTypeBasedRecursiveComparisonAlgorithm : OracleScGenericRecursiveComparisonAlgorithm
    {
        #region Constructors and Destructors
        public OracleScObjectTypeBasedRecursiveComparisonAlgorithm()
            : base()
        {
        }
        #endregion // Constructors and Destructors

        #region Public methods
		public override IOracleScBaseDifference CompareObjectsCollection(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScCollectionPropertyDescriptor collectionPopertyDescriptor, OracleScObjectEntityState state)
		{
            // Only these three element types take the search-based path; the result has the same
            // shape and the same stage 3 rules as the base class.
            switch (collectionPopertyDescriptor.ElementObjectType)
            {
                case OracleScObjectType.UniqueKeyConstraint:
                case OracleScObjectType.CheckConstraint:
                case OracleScObjectType.ForeignKeyConstraint:
                    {
                        // collection difference
                        OracleScObjectCollectionDifference objectCollectionDifference = new OracleScObjectCollectionDifference();
                        objectCollectionDifference.LeftOperand = leftOperand;
                        objectCollectionDifference.RightOperand = rightOperand;
                        objectCollectionDifference.PropertyDescriptor = collectionPopertyDescriptor;
                        objectCollectionDifference.Type = OracleScDifferenceType.Identical;

                        bool differenceDetected = false;
                        List<IOracleScBaseDifference> children = new List<IOracleScBaseDifference>();

                        IOracleScObjectsCollection leftCollection = null;
                        IOracleScObjectsCollection rightCollection = null;
                        IEnumerator<IOracleScObject> leftIterator = OracleScObjectCollection<IOracleScObject>.s_vEmptyObjectCollection.GetEnumerator();
                        IEnumerator<IOracleScObject> rightIterator = OracleScObjectCollection<IOracleScObject>.s_vEmptyObjectCollection.GetEnumerator();
                        // Working copy of the right elements that shrinks as matches are found, so
                        // each right element is paired at most once.
                        List<IOracleScObject> rightObjects = new List<IOracleScObject>();
                        List<ScItemToProcess> leftItems = new List<ScItemToProcess>();

                        // Collection Difference: Algorithm Stage 1.
                        if (leftOperand != null)
                        {
                            leftCollection = collectionPopertyDescriptor.GetTypedValue(leftOperand);
                            leftCollection.PerformPreComparisonStep(null);
                            leftIterator = leftCollection.TypedData.GetEnumerator();
                            while (leftIterator.MoveNext())
                            {
                                leftItems.Add(new ScItemToProcess(leftIterator.Current, false));
                            }
                        }
                        if (rightOperand != null)
                        {
                            rightCollection = collectionPopertyDescriptor.GetTypedValue(rightOperand);
                            rightCollection.PerformPreComparisonStep(null);
                            rightIterator = rightCollection.TypedData.GetEnumerator();
                            while (rightIterator.MoveNext())
                            {
                                rightObjects.Add(rightIterator.Current);
                            }
                        }

						int comparisonResult = 0;
						OracleScObjectDifference childObjectDifference;
						OracleScObjectComparer comparer = m_vObjectComparerBuilder.GetComparer(collectionPopertyDescriptor.ElementObjectType);

                        // Collection Difference: Algorithm Stage 2.
						// Match each left object with the first equal right object
						for (int leftIndex = 0; leftIndex < leftItems.Count; leftIndex++)
						{
							IOracleScObject leftObject = leftItems[leftIndex].ScObject;
							for (int rightIndex = 0; rightIndex < rightObjects.Count; rightIndex++)
							{
								IOracleScObject rightObject = rightObjects[rightIndex];
								comparisonResult = leftObject.LogicalCompare_2(rightObject);
								if (comparisonResult == 0) // left object matches right operand object
								{
									childObjectDifference = comparer.CompareObjects(leftObject, rightObject, state);
									children.Add(childObjectDifference);
									if (childObjectDifference.Propagation == OracleScDifferencePropagationType.Propagate)
									{
										differenceDetected = differenceDetected || childObjectDifference.Type != OracleScDifferenceType.Identical;
									}
									leftItems[leftIndex].ProcessedValue = true;
									// Removing the matched element and breaking at once keeps
									// rightIndex valid and stops the search for this left element.
									rightObjects.RemoveAt(rightIndex);
									break;
								}
							}
						}

						// left objects without a match
						for (int leftIndex = 0; leftIndex < leftItems.Count; leftIndex++)
						{
							if (!leftItems[leftIndex].ProcessedValue)
							{
								childObjectDifference = comparer.CompareObjects(leftItems[leftIndex].ScObject, null, state);
								children.Add(childObjectDifference);
								if (childObjectDifference.Propagation == OracleScDifferencePropagationType.Propagate)
								{
									differenceDetected = true;
								}
							}
						}

						// right objects without a match
						for (int rightIndex = 0; rightIndex < rightObjects.Count; rightIndex++)
						{
							childObjectDifference = comparer.CompareObjects(null, rightObjects[rightIndex], state);
							children.Add(childObjectDifference);
							if (childObjectDifference.Propagation == OracleScDifferencePropagationType.Propagate)
							{
								differenceDetected = true;
							}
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
								if (differenceDetected)
								{
									objectCollectionDifference.Type = OracleScDifferenceType.Different;
								}
							}
						}

                        // make return value
                        return objectCollectionDifference;
                    }

                default:
                    return base.CompareObjectsCollection(leftOperand, rightOperand, collectionPopertyDescriptor, state);
            }
		}
        #endregion // Public methods
    }
	/// <summary>
	/// Holder for one left collection element and its matched state during the search-based
	/// comparison.
	/// </summary>
	internal class ScItemToProcess
	{
		internal IOracleScObject ScObject { get; private set; }
		/// <summary>
		/// Set to true once the element has been paired, so the unmatched pass skips it.
		/// </summary>
		internal bool ProcessedValue { get; set; }

		internal ScItemToProcess(IOracleScObject obj, bool processVal)
		{
			ScObject = obj;
			ProcessedValue = processVal;
		}
	}
}
