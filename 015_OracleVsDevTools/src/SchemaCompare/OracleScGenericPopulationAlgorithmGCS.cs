/*
 * Variant of the generic population algorithm that fetches all data through the populators' GCS
 * methods instead of the plain ones. Only the two fetching entry points are overridden. The base
 * PopulateCollections and PopulateFields call RetrieveChildObjectsProperties virtually, and the
 * aggregate recursion calls PopulateAggregateContainers virtually, so a traversal started on this
 * class uses the GCS path at every level. Traversal order, state filtering and parent-child
 * matching are inherited unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace Oracle.VsDevTools.SchemaCompare
{
	class OracleScGenericPopulationAlgorithmGCS : OracleScGenericPopulationAlgorithm
	{
		/// <summary>
		/// Follows the same walk as the base version: the first parent's container supplies the
		/// descriptors, collections come before fields and fields before nested aggregates, and
		/// each element kind is fetched once for the whole parent set. Only the fetch call differs.
		/// An empty set or a null container on the first parent returns without doing any work.
		/// </summary>
		public override void PopulateAggregateContainers(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScAggregateContainerPropertyDescriptor aggregateContainerPopertyDescriptor, OracleScObjectEntityState state)
		{
            OracleScAggregateContainerPopulator populator = m_vPopulatorBuilder.GetAggregateContainerPopulator(aggregateContainerPopertyDescriptor.AggregateContainerType);

            IEnumerator<IOracleScObject> en = setOfParentObjects.GetEnumerator();
            if (!en.MoveNext())
            {
                return;
            }
            IOracleScAggregateContainer container = aggregateContainerPopertyDescriptor.GetTypedValue(en.Current);
            if (container == null)
            {
                return;
            }

            IEnumerable<IOracleScObject> setOfContainerElements;
            OracleScObjectEntityState ostate = null;
            OracleScComparisonElementState cstate = null;
            OracleScComparisonElementState pstate = null;

            IEnumerator<IOracleScObjectGenericPropertyDescriptor> cenum;
            OracleScCollectionPropertyDescriptor cpd = null;
            cenum = container.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Collection, OracleScPropertyDescriptorFlags.Comparable);
            while (cenum.MoveNext())
            {
                cpd = cenum.Current as OracleScCollectionPropertyDescriptor;
                if (cpd != null)
                {
                    pstate = state.Categories[cpd.Category.Name];
                    cstate = state.Properties[cpd.Name];
                    if (pstate.Compare && cstate.Compare)
                    {
                        ostate = state.ObjectsComparisonState[cpd.ElementObjectType];
                        // The GCS fetch feeds AssociateCollectionsToParents, which walks both
                        // sequences forward only once, so the returned elements must follow the
                        // parents' order to be attached.
                        setOfContainerElements = populator.PopulateObjectsGCS(setOfParentObjects, requestType, cpd.ElementObjectType);
                        AssociateCollectionsToParents(setOfParentObjects, setOfContainerElements, cpd);
                        List<IOracleScObject> nextSetOfParentObjects = new List<IOracleScObject>();
                        foreach (IOracleScObject o in setOfParentObjects)
                        {
                            nextSetOfParentObjects.AddRange(cpd.GetTypedValue(o).TypedData);
                        }
                        // PopulateSubObjects is inherited, but it recurses through this class's
                        // overrides, which keeps deeper levels on the GCS path.
                        PopulateSubObjects(nextSetOfParentObjects, requestType, ostate);
                    }
                }
            }

            IEnumerator<IOracleScObjectGenericPropertyDescriptor> fenum;
            OracleScFieldPropertyDescriptor fpd = null;
            IOracleScObject fValue;
            fenum = container.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Field, OracleScPropertyDescriptorFlags.Comparable);
            while (fenum.MoveNext())
            {
                fpd = fenum.Current as OracleScFieldPropertyDescriptor;
                if (fpd != null)
                {
                    pstate = state.Categories[fpd.Category.Name];
                    cstate = state.Properties[fpd.Name];
                    if (pstate.Compare && cstate.Compare)
                    {
                        ostate = state.ObjectsComparisonState[fpd.FieldObjectType];
                        // As with collections, the GCS fetch feeds the single-match merge, so each
                        // parent receives at most one field value.
                        setOfContainerElements = populator.PopulateObjectsGCS(setOfParentObjects, requestType, fpd.FieldObjectType);
                        AssociateFieldsToParents(setOfParentObjects, setOfContainerElements, fpd);
                        List<IOracleScObject> nextSetOfParentObjects = new List<IOracleScObject>();
                        foreach (IOracleScObject o in setOfParentObjects)
                        {
                            fValue = fpd.GetTypedValue(o);
                            if (fValue != null)
                            {
                                nextSetOfParentObjects.Add(fValue);
                            }
                        }
                        PopulateSubObjects(nextSetOfParentObjects, requestType, ostate);
                    }
                }
            }


            IEnumerator<IOracleScObjectGenericPropertyDescriptor> aenum;
            OracleScAggregateContainerPropertyDescriptor apd = null;
            aenum = container.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Aggregate, OracleScPropertyDescriptorFlags.Comparable);
            while (aenum.MoveNext())
            {
                apd = aenum.Current as OracleScAggregateContainerPropertyDescriptor;
                if (apd != null)
                {
                    pstate = state.Categories[apd.Category.Name];
                    cstate = state.Properties[apd.Name];
                    // As in the base class, nested aggregates need Compare to be set;
                    // DynamicCompare is not checked here.
                    if (pstate.Compare && cstate.Compare)
                    {
                        ostate = state.AggregateContainersComparisonState[apd.AggregateContainerType];
                        // Virtual dispatch brings this nested call back to this override, with the
                        // same parent set.
                        PopulateAggregateContainers(setOfParentObjects, requestType, apd, ostate);
                    }
                }
            }
        }

		/// <summary>
		/// Overrides the single hook that the base collection and field population use, so plain
		/// child fetches also go through PopulateObjectsGCS.
		/// </summary>
		public override IEnumerable<IOracleScObject> RetrieveChildObjectsProperties(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectType childObjectType)
		{
			OracleScObjectPopulator childPopu = m_vPopulatorBuilder.GetPopulator(childObjectType);
			return childPopu.PopulateObjectsGCS(setOfParentObjects, requestType);
        }
	}
}
