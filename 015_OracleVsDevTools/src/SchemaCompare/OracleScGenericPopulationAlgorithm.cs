/*
 * Loads a tree of schema objects one level at a time. It starts from a set of parent objects of
 * one type and walks their comparable collection, field and aggregate-container property
 * descriptors. For each kind of child, one populator call fetches the children for the whole
 * parent set; the children are then attached to their parents by matching identifier values, and
 * the walk recurses with the children as the next parent set. An OracleScObjectEntityState tree,
 * walked in step with the objects, decides which categories and properties are populated.
 * PopulatorBuilder must be set before any populate call, because every fetch goes through it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScGenericPopulationAlgorithm : IOracleScPopulationAlgorithm
    {
        /// <summary>
        /// Source of the per-type and per-aggregate populators; it is null until PopulatorBuilder
        /// is assigned, and the populate methods dereference it directly.
        /// </summary>
        protected OracleScObjectPopulatorBuilder m_vPopulatorBuilder;

        public OracleScObjectPopulatorBuilder PopulatorBuilder
        {
            get { return m_vPopulatorBuilder; }
            set
            {
                // Casting both sides to object forces a reference comparison, which bypasses any
                // equality operator the builder type may define; assigning the same instance
                // changes nothing.
                if ((object)m_vPopulatorBuilder != (object)value)
                {
                    m_vPopulatorBuilder = value;
                }
            }
        }

        /// <summary>
        /// Handles one level of the tree. The first parent acts as the template: its descriptors
        /// are applied to every object in the set, so the set is expected to hold objects of a
        /// single type. An empty set or a null first element ends the recursion. Collections are
        /// handled first, then fields, then aggregate containers, and each descriptor's subtree is
        /// fully populated before the next descriptor is handled.
        /// </summary>
        public virtual void PopulateSubObjects(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectEntityState state)
        {
            IEnumerator<IOracleScObject> pen = setOfParentObjects.GetEnumerator();
            if (!pen.MoveNext())
            {
                return;
            }
            IOracleScObject o = pen.Current;
            if (o == null)
            {
                return;
            }

            OracleScObjectEntityState ostate = null;
            OracleScComparisonElementState cstate = null;
            OracleScComparisonElementState pstate = null;

            IEnumerator<IOracleScObjectGenericPropertyDescriptor> en;
            OracleScCollectionPropertyDescriptor cpd = null;
            en = o.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Collection, OracleScPropertyDescriptorFlags.Comparable);
            while (en.MoveNext())
            {
                cpd = en.Current as OracleScCollectionPropertyDescriptor;
                if (cpd != null)
                {
                    // Both the category and the property must be enabled. The dictionary indexers
                    // throw KeyNotFoundException when a name has no entry, so the state must have
                    // been built from the same descriptors as the object.
                    pstate = state.Categories[cpd.Category.Name];
                    cstate = state.Properties[cpd.Name];
                    if (pstate.Compare && cstate.Compare)
                    {
                        // Switches to the child type's own state, so the recursive call filters
                        // the children's properties by the children's settings rather than the
                        // parent's.
                        ostate = state.ObjectsComparisonState[cpd.ElementObjectType];
                        PopulateCollections(setOfParentObjects, requestType, cpd, ostate);
                    }
                }
            }

            OracleScFieldPropertyDescriptor fpd = null;
            en = o.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Field, OracleScPropertyDescriptorFlags.Comparable);
            while (en.MoveNext())
            {
                fpd = en.Current as OracleScFieldPropertyDescriptor;
                if (fpd != null)
                {
                    pstate = state.Categories[fpd.Category.Name];
                    cstate = state.Properties[fpd.Name];
                    if (pstate.Compare && cstate.Compare)
                    {
                        ostate = state.ObjectsComparisonState[fpd.FieldObjectType];
                        PopulateFields(setOfParentObjects, requestType, fpd, ostate);
                    }
                }
            }

            OracleScAggregateContainerPropertyDescriptor apd = null;
            en = o.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Aggregate, OracleScPropertyDescriptorFlags.Comparable);
            while (en.MoveNext())
            {
                apd = en.Current as OracleScAggregateContainerPropertyDescriptor;
                if (apd != null)
                {
                    pstate = state.Categories[apd.Category.Name];
                    cstate = state.Properties[apd.Name];
                    // Aggregate containers are also populated when the property allows dynamic
                    // comparison, even if its Compare flag is off.
                    if (pstate.Compare && (cstate.Compare || cstate.DynamicCompare))
                    {
                        ostate = state.AggregateContainersComparisonState[apd.AggregateContainerType];
                        PopulateAggregateContainers(setOfParentObjects, requestType, apd, ostate);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches every child of the element type for the whole parent set in one call and
        /// distributes the children onto their parents' collections. It then flattens all attached
        /// children, across all parents, into one list that becomes the parent set for the next
        /// level. For example, two tables holding three and two columns give a next set of five
        /// columns.
        /// </summary>
        public virtual void PopulateCollections(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScCollectionPropertyDescriptor collectionPopertyDescriptor, OracleScObjectEntityState state)
        {
            IEnumerable<IOracleScObject> childObjects = RetrieveChildObjectsProperties(setOfParentObjects, requestType, collectionPopertyDescriptor.ElementObjectType);

            AssociateCollectionsToParents(setOfParentObjects, childObjects, collectionPopertyDescriptor);

            List<IOracleScObject> nextSetOfParentObjects = new List<IOracleScObject>();
            foreach (IOracleScObject o in setOfParentObjects)
            {
                nextSetOfParentObjects.AddRange(collectionPopertyDescriptor.GetTypedValue(o).TypedData);
            }

            PopulateSubObjects(nextSetOfParentObjects, requestType, state);
        }

        /// <summary>
        /// Merge-joins the parent sequence with the child sequence. Both are walked once, forward
        /// only, so children are attached only when both sequences follow the same order under
        /// LogicalCompare_1. Each child's parent-identifier values are copied into a scratch key
        /// and the parent is compared with that key. For example, with parents A, B, C and children
        /// a1, a2, c1: A takes a1 and a2; then A and B each compare below c1's key and step on; C
        /// takes c1.
        /// </summary>
        public virtual void AssociateCollectionsToParents(IEnumerable<IOracleScObject> setOfParentObjects, IEnumerable<IOracleScObject> objectColl, OracleScCollectionPropertyDescriptor collectionPopertyDescriptor)
        {
            IEnumerator<IOracleScObject> penum = setOfParentObjects.GetEnumerator();
            IEnumerator<IOracleScObject> coll = objectColl.GetEnumerator();


            bool hasnextParent = penum.MoveNext();
            bool hasnextChild = coll.MoveNext();
            IOracleScObject p = null;
            IOracleScObject t = null;
            IOracleScObject key = null;

			List<IOracleScObject> properChildren = new List<IOracleScObject>();

			int cmpret;
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> kenum = null;
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> penumtuple = null;

            if (hasnextParent)
            {
                // A single key object is built from the first parent's type and reused for every
                // comparison; its identifier descriptors receive each child's values in turn.
                key = OracleScObjectBuilder.BuildObject(penum.Current.ObjectType);
                kenum = key.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.Identifier);
            }

            while (hasnextParent)
            {
                p = penum.Current;

                while (hasnextChild)
                {
                    t = coll.Current;

                    if (penumtuple == null)
                    {
                        // The parent-identifier descriptors are taken from the first child only
                        // and reused, so every child must expose them in the same order as the
                        // key's identifier descriptors.
                        penumtuple = t.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.ParentIdentifier);
                    }

                    // Both enumerators are rewound before each child so that values pair up
                    // position by position; the copying stops at the end of the shorter list.
                    kenum.Reset();
                    penumtuple.Reset();

                    while (kenum.MoveNext() && penumtuple.MoveNext())
                    {
                        kenum.Current.SetValue(key, penumtuple.Current.GetValue(t));
                    }

                    cmpret = p.LogicalCompare_1(key);

                    // The current parent sorts before this child's key, so no later child can
                    // match it either; the walk moves to the next parent and keeps the same child.
                    if (cmpret < 0)
                    {
                        break;
                    }
                    else if (cmpret > 0)
                    {
                        // This child's key sorts before the current parent, so no remaining parent
                        // can match it; the child is dropped without being attached.
                        hasnextChild = coll.MoveNext();
                        continue;
					}
					else
					{
						properChildren.Add(t);
                        hasnextChild = coll.MoveNext();
                    }
                }
                // The list collected for this parent, which may be empty, is assigned as its
                // collection, so parents without children still have TypedData set.
                collectionPopertyDescriptor.GetTypedValue(p).TypedData = properChildren;
                properChildren.Clear();
                
                hasnextParent = penum.MoveNext();
            }
        }

        /// <summary>
        /// Works like PopulateCollections for single-valued fields: fetch, attach, then recurse on
        /// the non-null field values only. Parents whose field is still null add nothing to the
        /// next level.
        /// </summary>
        public virtual void PopulateFields(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScFieldPropertyDescriptor fieldPopertyDescriptor, OracleScObjectEntityState state)
        {
            IEnumerable<IOracleScObject> childObjects = RetrieveChildObjectsProperties(setOfParentObjects, requestType, fieldPopertyDescriptor.FieldObjectType);

            AssociateFieldsToParents(setOfParentObjects, childObjects, fieldPopertyDescriptor);

            List<IOracleScObject> nextSetOfParentObjects = new List<IOracleScObject>();
            IOracleScObject t = null;
            foreach (IOracleScObject o in setOfParentObjects)
            {
                t = fieldPopertyDescriptor.GetTypedValue(o);
                if (t != null)
                {
                    nextSetOfParentObjects.Add(t);
                }
            }
            PopulateSubObjects(nextSetOfParentObjects, requestType, state);
        }

        /// <summary>
        /// Uses the same merge walk as AssociateCollectionsToParents, but each parent takes at most
        /// one child, because after a match both sequences advance. A parent with no matching child
        /// keeps whatever value its field already held. A second child carrying the same parent key
        /// then compares below the next parent and is skipped.
        /// </summary>
        public virtual void AssociateFieldsToParents(IEnumerable<IOracleScObject> setOfParentObjects, IEnumerable<IOracleScObject> objectColl, OracleScFieldPropertyDescriptor fieldPopertyDescriptor)
        {
            IEnumerator<IOracleScObject> penum = setOfParentObjects.GetEnumerator();
            IEnumerator<IOracleScObject> coll = objectColl.GetEnumerator();


            bool hasnextParent = penum.MoveNext();
            bool hasnextChild = coll.MoveNext();
            IOracleScObject p = null;
            IOracleScObject t = fieldPopertyDescriptor.DefaultTypedValue;
            IOracleScObject key = null;

			int cmpret;
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> kenum = null;
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> penumtuple = null;

            if (hasnextParent)
            {
                key = OracleScObjectBuilder.BuildObject(penum.Current.ObjectType);
                kenum = key.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.Identifier);
            }

            while (hasnextParent)
            {
                p = penum.Current;

                while (hasnextChild)
                {
                    t = coll.Current;

                    if (penumtuple == null)
                    {
                        penumtuple = t.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.ParentIdentifier);
                    }

                    kenum.Reset();
                    penumtuple.Reset();

                    while (kenum.MoveNext() && penumtuple.MoveNext())
                    {
                        kenum.Current.SetValue(key, penumtuple.Current.GetValue(t));
                    }

                    cmpret = p.LogicalCompare_1(key);

                    if (cmpret < 0)
                    {
                        break;
                    }
                    else if (cmpret > 0)
                    {
                        hasnextChild = coll.MoveNext();
                        continue;
					}
					else
					{
						fieldPopertyDescriptor.SetTypedValue(p, t);
                        hasnextChild = coll.MoveNext();
						break;
					}
                }
                
                hasnextParent = penum.MoveNext();
            }
        }

        /// <summary>
        /// The container on the first parent serves as the template for its descriptors. One
        /// aggregate populator fetches each kind of element for the whole parent set, and the
        /// container's descriptors are applied to the parent objects through the same merge walks
        /// used for plain collections and fields. An empty parent set or a null container on the
        /// first parent ends this branch.
        /// </summary>
        public virtual void PopulateAggregateContainers(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScAggregateContainerPropertyDescriptor aggregateContainerPopertyDescriptor, OracleScObjectEntityState state)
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
                        // Elements come from the aggregate populator, keyed by element type,
                        // rather than from RetrieveChildObjectsProperties.
                        setOfContainerElements = populator.PopulateObjects(setOfParentObjects, requestType, cpd.ElementObjectType);
                        AssociateCollectionsToParents(setOfParentObjects, setOfContainerElements, cpd);
                        List<IOracleScObject> nextSetOfParentObjects = new List<IOracleScObject>();
                        foreach (IOracleScObject o in setOfParentObjects)
                        {
                            nextSetOfParentObjects.AddRange(cpd.GetTypedValue(o).TypedData);
                        }
                        // The recursion uses the element type's state, taken from this aggregate's
                        // state.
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
                        setOfContainerElements = populator.PopulateObjects(setOfParentObjects, requestType, fpd.FieldObjectType);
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
                    // Unlike in PopulateSubObjects, nested aggregates are checked on Compare
                    // alone, without DynamicCompare. They receive the same parent set, so the
                    // nested container is read from the same parent objects.
                    if (pstate.Compare && cstate.Compare)
                    {
                        ostate = state.AggregateContainersComparisonState[apd.AggregateContainerType];
                        PopulateAggregateContainers(setOfParentObjects, requestType, apd, ostate);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the populator for the child type and has it load the children of all parents at
        /// once. The association walks only match children correctly when this result is ordered
        /// compatibly with the parent set.
        /// </summary>
        public virtual IEnumerable<IOracleScObject> RetrieveChildObjectsProperties(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectType childObjectType)
        {
            OracleScObjectPopulator childPopu = m_vPopulatorBuilder.GetPopulator(childObjectType);
            return childPopu.PopulateObjects(setOfParentObjects, requestType);
        }
    }
}
