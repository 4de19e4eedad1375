/*
 * Holds the comparison settings for one object type or aggregate type as a tree. Each level has a
 * Compare flag per property name and per category name, plus nested states keyed by the object
 * type or aggregate type that each collection, field or aggregate property leads to. The
 * population algorithm reads these dictionaries while walking the objects and switches to the
 * nested state at each level. States are built either from a structure's descriptor dictionaries
 * or by creating a template object or aggregate and enumerating its comparable descriptors. Either
 * way, the builders recurse to create nested states for every type that is referenced.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScObjectEntityState : ICloneable
	{
		/// <summary>
		/// Keyed by category name; a category's Compare flag must be on for any of its properties
		/// to be populated.
		/// </summary>
		protected Dictionary<string, OracleScComparisonElementState> m_vCategories;
		/// <summary>
		/// Keyed by property name; the population algorithm checks this flag together with the
		/// property's category flag.
		/// </summary>
		protected Dictionary<string, OracleScComparisonElementState> m_vProperties;
		/// <summary>
		/// The two nested maps are created lazily by their getters, so they stay null in a state
		/// that never used them; the copy constructor checks for this.
		/// </summary>
		protected Dictionary<OracleScObjectType, OracleScObjectEntityState> m_vObjectsComparisonState;
		protected Dictionary<OracleScAggregateType, OracleScObjectEntityState> m_vAggregateContainersComparisonState;

		public Dictionary<string, OracleScComparisonElementState> Categories
		{
			get { return m_vCategories; }
		}

		public Dictionary<string, OracleScComparisonElementState> Properties
		{
			get { return m_vProperties; }
		}

		public Dictionary<OracleScObjectType, OracleScObjectEntityState> ObjectsComparisonState
		{
			get
			{
				if (m_vObjectsComparisonState == null)
				{
					m_vObjectsComparisonState = new Dictionary<OracleScObjectType, OracleScObjectEntityState>();
				}

				return m_vObjectsComparisonState;
			}
		}

		public Dictionary<OracleScAggregateType, OracleScObjectEntityState> AggregateContainersComparisonState
		{
			get
			{
				if (m_vAggregateContainersComparisonState == null)
				{
					m_vAggregateContainersComparisonState = new Dictionary<OracleScAggregateType, OracleScObjectEntityState>();
				}

				return m_vAggregateContainersComparisonState;
			}
		}

        /// <summary>
        /// Leaves every dictionary null; only the static builders use this constructor, and they
        /// set Properties and Categories before returning.
        /// </summary>
        protected OracleScObjectEntityState() { }

        /// <summary>
        /// Copies all four dictionaries into new instances, so adding or removing keys on the clone
        /// leaves the source unchanged. The element states and nested states are still the same
        /// objects, so a Compare flag changed through either state is seen by both. The source's
        /// Properties and Categories must be non-null, or the Dictionary constructor throws
        /// ArgumentNullException.
        /// </summary>
        protected OracleScObjectEntityState(OracleScObjectEntityState state)
		{
            m_vProperties = new Dictionary<string, OracleScComparisonElementState>(state.m_vProperties);
            m_vCategories = new Dictionary<string, OracleScComparisonElementState>(state.m_vCategories);

			if (state.m_vObjectsComparisonState != null)
			{
				m_vObjectsComparisonState = new Dictionary<OracleScObjectType, OracleScObjectEntityState>(state.m_vObjectsComparisonState);
			}

			if (state.m_vAggregateContainersComparisonState != null)
			{
				m_vAggregateContainersComparisonState = new Dictionary<OracleScAggregateType, OracleScObjectEntityState>(state.m_vAggregateContainersComparisonState);
			}
		}

        /// <summary>
        /// Builds one level from a descriptor enumerator and recurses through each collection,
        /// field or aggregate descriptor to build the nested state for the type it leads to.
        /// Property names must be unique, and two descriptors leading to the same child type or
        /// aggregate type make Add throw ArgumentException. Categories, by contrast, are added only
        /// the first time their name appears.
        /// </summary>
        protected static OracleScObjectEntityState BuildStateFromPropertyDescriptorEnumerator(IEnumerator<IOracleScObjectGenericPropertyDescriptor> en)
        {
            OracleScObjectEntityState state = new OracleScObjectEntityState();
            IOracleScPropertyDescriptor pDescriptor = null;
            IOracleScPropertyDescriptorCategory category = null;
            OracleScComparisonElementState pState = null;

            Dictionary<string, OracleScComparisonElementState> props = new Dictionary<string, OracleScComparisonElementState>();
            Dictionary<string, OracleScComparisonElementState> cats = new Dictionary<string, OracleScComparisonElementState>();
            state.m_vProperties = props;
            state.m_vCategories = cats;

            while (en.MoveNext())
            {
                pDescriptor = en.Current;
                pState = new OracleScComparisonElementState();
                // A property starts enabled when its Flags share any bit with the mask 6u; for
                // example, flags of 2 or 4 enable it, while 1 or 8 do not.
                pState.Compare = ((pDescriptor.Flags & 6u) != 0);
                props.Add(pDescriptor.Name, pState);

                // Descriptors of any other type get only a property entry and no nested state.
                switch (pDescriptor.Type)
                {
                    case OracleScPropertyDescriptorType.Aggregate:
                        OracleScAggregateType at = ((OracleScAggregateContainerPropertyDescriptor)pDescriptor).AggregateContainerType;
                        state.AggregateContainersComparisonState.Add(at, OracleScObjectEntityState.BuildStateForAggregate(at));
                        break;
                    case OracleScPropertyDescriptorType.Collection:
                        OracleScObjectType ct = ((OracleScCollectionPropertyDescriptor)pDescriptor).ElementObjectType;
                        state.ObjectsComparisonState.Add(ct, OracleScObjectEntityState.BuildStateForType(ct));
                        break;
                    case OracleScPropertyDescriptorType.Field:
                        OracleScObjectType cft = ((OracleScFieldPropertyDescriptor)pDescriptor).FieldObjectType;
                        state.ObjectsComparisonState.Add(cft, OracleScObjectEntityState.BuildStateForType(cft));
                        break;
                }

                category = pDescriptor.Category;
                if (!cats.ContainsKey(category.Name))
                {
                    pState = new OracleScComparisonElementState();
                    pState.Compare = ((category.StateFlags & 6u) != 0);
                    cats.Add(category.Name, pState);
                }
            }

            return state;
        }

		/// <summary>
		/// Builds the same shape as BuildStateFromPropertyDescriptorEnumerator, but reads the
		/// structure's Properties and Categories dictionaries. Every category in the structure gets
		/// an entry, whether or not any property uses it.
		/// </summary>
		public static OracleScObjectEntityState BuildStateFromStructure(OracleScObjectEntityStructure eStruct)
		{
			OracleScObjectEntityState state = new OracleScObjectEntityState();
			OracleScComparisonElementState pState = null;

			Dictionary<string, OracleScComparisonElementState> props = new Dictionary<string, OracleScComparisonElementState>();
			Dictionary<string, OracleScComparisonElementState> cats = new Dictionary<string, OracleScComparisonElementState>();
			state.m_vProperties = props;
			state.m_vCategories = cats;

            foreach (IOracleScPropertyDescriptor pDescriptor in eStruct.Properties.Values)
            {
                pState = new OracleScComparisonElementState();
                pState.Compare = ((pDescriptor.Flags & 6u) != 0);

                switch (pDescriptor.Type)
                {
                    case OracleScPropertyDescriptorType.Aggregate:
                        OracleScAggregateType at = ((OracleScAggregateContainerPropertyDescriptor)pDescriptor).AggregateContainerType;
                        state.AggregateContainersComparisonState.Add(at, OracleScObjectEntityState.BuildStateForAggregate(at));
                        break;
                    case OracleScPropertyDescriptorType.Collection:
                        OracleScObjectType ct = ((OracleScCollectionPropertyDescriptor)pDescriptor).ElementObjectType;
                        state.ObjectsComparisonState.Add(ct, OracleScObjectEntityState.BuildStateForType(ct));
                        break;
                    case OracleScPropertyDescriptorType.Field:
                        OracleScObjectType cft = ((OracleScFieldPropertyDescriptor)pDescriptor).FieldObjectType;
                        state.ObjectsComparisonState.Add(cft, OracleScObjectEntityState.BuildStateForType(cft));
						break;
                }

                props.Add(pDescriptor.Name, pState);
            }

            foreach (IOracleScPropertyDescriptorCategory category in eStruct.Categories.Values)
            {
                pState = new OracleScComparisonElementState();
                pState.Compare = ((category.StateFlags & 6u) != 0);

                cats.Add(category.Name, pState);
            }

            return state;
        }

		/// <summary>
		/// Creates a template object of the type only to enumerate its comparable descriptors; the
		/// object is not kept.
		/// </summary>
		public static OracleScObjectEntityState BuildStateForType(OracleScObjectType type)
		{
			OracleScObject o = OracleScObjectBuilder.BuildObject(type);
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> en = o.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.None, OracleScPropertyDescriptorFlags.Comparable);

            return BuildStateFromPropertyDescriptorEnumerator(en);
        }

        /// <summary>
        /// Does for an aggregate container type what BuildStateForType does for an object type.
        /// </summary>
        public static OracleScObjectEntityState BuildStateForAggregate(OracleScAggregateType aggregateType)
        {
            OracleScAggregateContainer aggregate = OracleScAggregateContainerBuilder.BuildAggregateContainer(aggregateType);
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> en = aggregate.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.None, OracleScPropertyDescriptorFlags.Comparable);

            return BuildStateFromPropertyDescriptorEnumerator(en);
        }

		/// <summary>
		/// Returns a new state through the copy constructor, which shares the element and nested
		/// states with this one.
		/// </summary>
		public object Clone()
		{
			return new OracleScObjectEntityState(this);
		}
	}
}
