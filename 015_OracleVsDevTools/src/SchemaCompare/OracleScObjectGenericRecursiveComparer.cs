using System;
using Oracle.VsDevTools;
using System.Collections.Generic;
using oc = System.Collections;
using System.Windows.Forms;
using Microsoft.VisualStudio;

namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// Performs recursive generic comparison. Desired database objects properties are identified by attribute values defined in the Custom Attributes section of the currently active schema comparison profile.
  /// </summary>
  internal class OracleScObjectGenericRecursiveComparer : OracleScObjectComparer
  {
    // the list of comparable properties on the objects to be compared
    protected List<IOracleScObjectGenericPropertyDescriptor> m_vComparableProperties;
    // the object that created this instance of the comparer
    protected OracleScObjectGenericRecursiveComparerBuilder m_vParentBuilder;
    /// <summary>
    /// Constructs a new object.
    /// </summary>
    /// <param name="builder">An object of type OracleScObjectGenericRecursiveComparerBuilder which is used to build comparers of type OracleScObjectGenericRecursiveComparer.</param>
    public OracleScObjectGenericRecursiveComparer(OracleScObjectGenericRecursiveComparerBuilder builder)
    {
      m_vParentBuilder = builder;
    }
    
    /// <summary>
    /// Get list of comparable property descriptors of the current database object instance.
    /// </summary>
    /// <param name="dbObject">The object whose comparable property descriptors to retrieve.</param>
    /// <returns>A list of comparable property descriptors of the current database object instance.</returns> 
    protected virtual List<IOracleScObjectGenericPropertyDescriptor> GetComparableProperties(IOracleScObject dbObject)
    {
      // The list is built once per comparer instance from the first object passed in; later calls
      // return the cached list regardless of dbObject, so one instance must only see objects
      // sharing the same property metadata.
      if (m_vComparableProperties == null)
      {
        m_vComparableProperties = new List<IOracleScObjectGenericPropertyDescriptor>();
        // Only descriptors flagged Comparable are taken; passing None as the type means no
        // filtering by descriptor type.
        IEnumerator<IOracleScObjectGenericPropertyDescriptor> enumerator = dbObject.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.None, OracleScPropertyDescriptorFlags.Comparable);
        while (enumerator.MoveNext())
        {
          m_vComparableProperties.Add(enumerator.Current);
        }
      }
      return m_vComparableProperties;
    }

    /// <summary>
    /// Performs the actual comparison of the current database object.
    /// </summary>
    /// <param name="leftOperand">The object on the left-hand side in the comparison operation.</param>
    /// <param name="rightOperand">The object on the right-hand side in the comparison operation.</param>
    /// <param name="state">The comparison state for the current objects of interest.</param>
    /// <returns>An OracleScObjectDifference container instance with the results of the comparison.</returns>
    public override OracleScObjectDifference CompareObjects(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScObjectEntityState state)
    {
      bool bContinuePropagation = false;
      IOracleScComparisonAlgorithm pAlgorithm = m_vParentBuilder.ComparisonAlgorithm;
      OracleScObjectDifference pDifference = new OracleScObjectDifference();
      pDifference.LeftOperand = leftOperand;
      pDifference.RightOperand = rightOperand;
      // set to Identical from the start, so as not to have to calculate this for each and every property comparison result, 
      // because something can only be changed to Different or Left/RightOperandMissing, never the other way around
      pDifference.Type = OracleScDifferenceType.Identical;
      List<IOracleScBaseDifference> pDifferences = new List<IOracleScBaseDifference>();
      IOracleScBaseDifference pPropertyDifference = null;
      OracleScObjectEntityState pState = null;
      OracleScComparisonElementState pCategoryState = null;
      OracleScComparisonElementState pPropertyState = null;

      // Either operand may be null (object missing on one side), so the descriptors come from
      // whichever side exists; if both are null this dereferences null.
      foreach (IOracleScObjectGenericPropertyDescriptor pPropertyDescriptor in GetComparableProperties(leftOperand != null ? leftOperand : rightOperand))
      {
        // Category and property state lookups happen for every descriptor, so the state must hold
        // an entry for each comparable property name and category.
        pCategoryState = state.Categories[pPropertyDescriptor.Category.Name];
        pPropertyState = state.Properties[pPropertyDescriptor.Name];
        pPropertyDifference = null;
        switch (pPropertyDescriptor.Type)
        {
          case OracleScPropertyDescriptorType.Value:
          case OracleScPropertyDescriptorType.OwnerValue:
            {
              // A property is compared only when both its category and the property itself are
              // enabled in the active profile; otherwise no child difference is recorded.
              if (pCategoryState.Compare && pPropertyState.Compare)
                pPropertyDifference = pAlgorithm.CompareObjectsProperty(leftOperand, rightOperand, (IOracleScGenericObjectValuePropertyDescriptor)pPropertyDescriptor);
            }break;
          case OracleScPropertyDescriptorType.Field:
            {
              if (pCategoryState.Compare && pPropertyState.Compare)
              {
                // Field and collection comparisons recurse with the state registered for the
                // nested object type, not the current state.
                pState = state.ObjectsComparisonState[(pPropertyDescriptor as OracleScFieldPropertyDescriptor).FieldObjectType];
                pPropertyDifference = pAlgorithm.CompareObjectsField(leftOperand, rightOperand, (OracleScFieldPropertyDescriptor)pPropertyDescriptor, pState);
              }
            }break;
          case OracleScPropertyDescriptorType.Collection:
            {
              if (pCategoryState.Compare && pPropertyState.Compare)
              {
                pState = state.ObjectsComparisonState[(pPropertyDescriptor as OracleScCollectionPropertyDescriptor).ElementObjectType];
                pPropertyDifference = pAlgorithm.CompareObjectsCollection(leftOperand, rightOperand, (OracleScCollectionPropertyDescriptor)pPropertyDescriptor, pState);
              }
            }break;
          case OracleScPropertyDescriptorType.Aggregate:
            {
              // check for the presence of the property in the left-hand object in case the object is not available in the right-hand object -
              // this indicates the current state is a dynamic run (i.e. compare left-hand object with itself)
              if ((pCategoryState.Compare && pPropertyState.Compare) 
                || (pPropertyState.DynamicCompare && leftOperand != null && leftOperand.CompareProperty(pPropertyDescriptor.Name)))
              {
                // Aggregates can also be compared in a dynamic run, where only the left operand
                // exists and it is compared against itself if it opts in for this property name.
                pState = state.AggregateContainersComparisonState[(pPropertyDescriptor as OracleScAggregateContainerPropertyDescriptor).AggregateContainerType];
                pPropertyDifference = pAlgorithm.CompareObjectsAggregateContainer(leftOperand, rightOperand, (OracleScAggregateContainerPropertyDescriptor)pPropertyDescriptor, pState);
              }
            }break;
        }
        // A null result means the property was skipped, not that it was identical; skipped
        // properties are left out of Children.
        if (pPropertyDifference != null)
        {
          // Only non-identical children marked Propagate change this object's type; differences
          // with another propagation setting are still listed as children but leave the parent
          // Identical.
          if (pPropertyDifference.Type != OracleScDifferenceType.Identical && pPropertyDifference.Propagation == OracleScDifferencePropagationType.Propagate)
            bContinuePropagation = true;
          pDifferences.Add(pPropertyDifference);
        }
      }
      // Children is assigned even when empty, so callers get an empty list rather than null.
      pDifference.Children = pDifferences;
      // Missing-operand types take precedence over Different, so a one-sided object with
      // propagating child differences reports which side is missing.
      if (bContinuePropagation)
      {
        // identical instances have no need for such conditions
        if (leftOperand == null)
          pDifference.Type = OracleScDifferenceType.LeftOperandMissing;
        else if (rightOperand == null)
          pDifference.Type = OracleScDifferenceType.RightOperandMissing;
        else 
          pDifference.Type = OracleScDifferenceType.Different;
      }
      return pDifference;
    }
  }
}
