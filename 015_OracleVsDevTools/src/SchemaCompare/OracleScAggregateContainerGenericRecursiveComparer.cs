/*
 * Compares two objects' aggregate containers property by property and builds a difference tree.
 * Each comparable descriptor of the container is dispatched by its type to the parent builder's
 * comparison algorithm, which may recurse back into aggregate comparers for nested containers.
 * Category and property switches in the entity state decide which descriptors are compared at all.
 * The container-level verdict comes from the operands' presence and from whether any child
 * difference is both non-identical and marked to propagate.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScAggregateContainerGenericRecursiveComparer : OracleScAggregateContainerComparer
	{
		/// <summary>
		/// Cached on the first call to GetComparableProperties and reused for every later call on
		/// this comparer instance.
		/// </summary>
		protected List<IOracleScObjectGenericPropertyDescriptor> m_vComparableProperties;

		protected OracleScObjectGenericRecursiveComparerBuilder m_vParentBuilder;

		public OracleScAggregateContainerGenericRecursiveComparer(OracleScObjectGenericRecursiveComparerBuilder builder)
		{
			m_vParentBuilder = builder;
		}

		/// <summary>
		/// The list is built from the first container passed in. Later calls return that same list
		/// whatever container they receive, so one instance should only be used for a single
		/// aggregate container type.
		/// </summary>
		protected virtual List<IOracleScObjectGenericPropertyDescriptor> GetComparableProperties(IOracleScAggregateContainer dbObject)
		{
			if (m_vComparableProperties == null)
			{
				m_vComparableProperties = new List<IOracleScObjectGenericPropertyDescriptor>();
				IEnumerator<IOracleScObjectGenericPropertyDescriptor> propertiesEnumerator = dbObject.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.None, OracleScPropertyDescriptorFlags.Comparable);
				while (propertiesEnumerator.MoveNext())
				{
					m_vComparableProperties.Add(propertiesEnumerator.Current);
				}
			}
			return m_vComparableProperties;
		}

		public override OracleScObjectAggregateContainerDifference CompareObjects(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScAggregateContainerPropertyDescriptor aggregateContainerPopertyDescriptor, OracleScObjectEntityState state)
		{
			bool childrenHaveCompleteDifferences = false;
			IOracleScComparisonAlgorithm comparisonAlgorithm = m_vParentBuilder.ComparisonAlgorithm;
			// The container is read from whichever operand exists, left first. This lets a
			// one-sided comparison still enumerate descriptors.
			IOracleScAggregateContainer aggregateContainer = aggregateContainerPopertyDescriptor.GetTypedValue((leftOperand != null) ? leftOperand : rightOperand);
			OracleScObjectAggregateContainerDifference difference = new OracleScObjectAggregateContainerDifference();
			difference.LeftOperand = leftOperand;
			difference.RightOperand = rightOperand;
			difference.PropertyDescriptor = aggregateContainerPopertyDescriptor;
			// This is provisional; the final type is always assigned after the loop.
			difference.Type = OracleScDifferenceType.Identical;
			List<IOracleScBaseDifference> children = new List<IOracleScBaseDifference>();
			foreach (IOracleScObjectGenericPropertyDescriptor desc in GetComparableProperties(aggregateContainer))
			{
				IOracleScBaseDifference childDifference = null;
				// Both the descriptor's category and the descriptor itself must have Compare set.
				// Otherwise childDifference stays null and the property is left out of the
				// children entirely.
				OracleScComparisonElementState compareState = state.Categories[desc.Category.Name];
				OracleScComparisonElementState propertyState = state.Properties[desc.Name];
				OracleScObjectEntityState childState = null;
				switch (desc.Type)
				{
				case OracleScPropertyDescriptorType.Field:
					if (compareState.Compare && propertyState.Compare)
					{
						// The child state is chosen by the field's object type. For example, the
						// trigger's PL/SQL Settings descriptor looks up ObjectsComparisonState for
						// CodeObjectPlSqlSettings.
						childState = state.ObjectsComparisonState[(desc as OracleScFieldPropertyDescriptor).FieldObjectType];
						childDifference = comparisonAlgorithm.CompareObjectsField(leftOperand, rightOperand, (OracleScFieldPropertyDescriptor)desc, childState);
					}
					break;
				case OracleScPropertyDescriptorType.Collection:
					if (compareState.Compare && propertyState.Compare)
					{
						childState = state.ObjectsComparisonState[(desc as OracleScCollectionPropertyDescriptor).ElementObjectType];
						childDifference = comparisonAlgorithm.CompareObjectsCollection(leftOperand, rightOperand, (OracleScCollectionPropertyDescriptor)desc, childState);
					}
					break;
				case OracleScPropertyDescriptorType.Aggregate:
					if (compareState.Compare && propertyState.Compare)
					{
						childState = state.AggregateContainersComparisonState[(desc as OracleScAggregateContainerPropertyDescriptor).AggregateContainerType];
						childDifference = comparisonAlgorithm.CompareObjectsAggregateContainer(leftOperand, rightOperand, (OracleScAggregateContainerPropertyDescriptor)desc, childState);
					}
					break;
				}
				if (childDifference != null)
				{
					// A non-identical child that does not propagate is still kept as a child but
					// leaves the parent Identical.
					if (childDifference.Type != OracleScDifferenceType.Identical && childDifference.Propagation == OracleScDifferencePropagationType.Propagate)
					{
						childrenHaveCompleteDifferences = true;
					}
					children.Add(childDifference);
				}
			}
			difference.Children = children;
			// A missing operand takes precedence over child results. For example, a null left
			// operand yields LeftOperandMissing even when every child is Identical.
			if (leftOperand == null)
			{
				difference.Type = OracleScDifferenceType.LeftOperandMissing;
			}
			else if (rightOperand == null)
			{
				difference.Type = OracleScDifferenceType.RightOperandMissing;
			}
			else
			{
				difference.Type = (childrenHaveCompleteDifferences ? OracleScDifferenceType.Different : OracleScDifferenceType.Identical);
			}
			return difference;
		}
	}
}
