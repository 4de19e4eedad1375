/*
 * Groups the four trigger collections of a schema, table, view, schema and database triggers,
 * under one aggregate reporting the Triggers type. A static constructor builds one shared set of
 * collection descriptors, one per collection, whose getters take an OracleScSchema and reach
 * through its Triggers property, so the object passed to them is the owning schema, not this
 * container. The descriptors are sorted by priority before being frozen in a read-only collection.
 */
using System;
using System.Collections.Generic;
using Oracle.VsDevTools.Xsl;

namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScTriggersAggregateContainer : OracleScAggregateContainer
	{
	    #region Constructors
        public OracleScTriggersAggregateContainer()
			: base()
		{
		}
		#endregion

        #region Overriden abstract base class methods
        /// <summary>
        /// Fixed for every instance; identifies this container among aggregate types.
        /// </summary>
        public override OracleScAggregateType AggregateType
        {
            get { return (OracleScAggregateType.Triggers); }
        }
        /// <summary>
        /// Gets the enumerator for all or some property descriptors.
        /// </summary>
        /// <param name="type">Property descriptor type.</param>
        /// <param name="flags">Property descriptor flags.</param>
        /// <returns>Property descriptors enumerator.</returns>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // Filtering by descriptor type and flags is left to the shared static collection.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Each trigger collection is created with the container and has no setter, so these
        /// getters never return null and callers fill the collections in place.
        /// </summary>
        public OracleScTableTriggerCollection TableTriggers
        {
            get { return (m_vTableTriggers);}
        }

        public OracleScViewTriggerCollection ViewTriggers
        {
            get { return (m_vViewTriggers); }
        }

        public OracleScSchemaTriggerCollection SchemaTriggers
        {
            get { return (m_vSchemaTriggers); }
        }

        public OracleScDatabaseTriggerCollection DatabaseTriggers
        {
            get { return (m_vDatabaseTriggers); }
        }

        #endregion

        #region Private/Protected Data Members
        protected OracleScTableTriggerCollection    m_vTableTriggers = new OracleScTableTriggerCollection();
        protected OracleScViewTriggerCollection m_vViewTriggers = new OracleScViewTriggerCollection();
        protected OracleScSchemaTriggerCollection m_vSchemaTriggers = new OracleScSchemaTriggerCollection();
        protected OracleScDatabaseTriggerCollection m_vDatabaseTriggers = new OracleScDatabaseTriggerCollection();
        #endregion

        #region Static Data
        /// <summary>
        /// Shared by every container and filled once by the static constructor.
        /// </summary>
        private static OracleScAggregateContainer.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
        static OracleScTriggersAggregateContainer()
        {
            s_vPropertyDescriptorCollections = new OracleScAggregateContainer.OracleScPropertyDescriptorCollections();

            // Basic Category
            OracleScPropertyDescriptorCategory basicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.TriggersAggregateContainerBasic);
            // All four descriptors below belong to this one Basic category.
            basicCategory.StateFlags = 4u;
            List<IOracleScObjectGenericPropertyDescriptor> basicDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

            // Each collection descriptor records the element type of its triggers, flags 5u and a
            // priority; priorities fall by 100, from 5000 for table triggers to 4700 for database
            // triggers.
            IOracleScObjectGenericPropertyDescriptor descriptor = new OracleScCollectionPropertyDescriptor
                ("Table Triggers",
                       OracleScPropertyDescriptorKind.TriggersAggregateContainerTableTriggers,
                       OracleScObjectType.TableTrigger,
                       delegate(IOracleScObject o)
                       {
                           // The as cast yields null for anything but an OracleScSchema and the
                           // member access then throws, so these getters must be given the schema.
                           return ((o as OracleScSchema).Triggers.TableTriggers);
                       },
                       5u,
                       (uint)OracleScPropertyDescriptorStateFlags.None,
                       5000);
            descriptor.Category = basicCategory;
            basicDescriptors.Add(descriptor);

            descriptor = new OracleScCollectionPropertyDescriptor
                ("View Triggers",
                       OracleScPropertyDescriptorKind.TriggersAggregateContainerViewTriggers,
                       OracleScObjectType.ViewTrigger,
                       delegate(IOracleScObject o)
                       {
                           return ((o as OracleScSchema).Triggers.ViewTriggers);
                       },
                       5u,
                       (uint)OracleScPropertyDescriptorStateFlags.None,
                       4900);
            descriptor.Category = basicCategory;
            basicDescriptors.Add(descriptor);

            descriptor = new OracleScCollectionPropertyDescriptor
                ("Schema Triggers",
                       OracleScPropertyDescriptorKind.TriggersAggregateContainerSchemaTriggers,
                       OracleScObjectType.SchemaTrigger,
                       delegate(IOracleScObject o)
                       {
                           return ((o as OracleScSchema).Triggers.SchemaTriggers);
                       },
                       5u,
                       (uint)OracleScPropertyDescriptorStateFlags.None,
                       4800);
            descriptor.Category = basicCategory;
            basicDescriptors.Add(descriptor);

            descriptor = new OracleScCollectionPropertyDescriptor
                ("Database Triggers",
                       OracleScPropertyDescriptorKind.TriggersAggregateContainerDatabaseTriggers,
                       OracleScObjectType.DatabaseTrigger,
                       delegate(IOracleScObject o)
                       {
                           return ((o as OracleScSchema).Triggers.DatabaseTriggers);
                       },
                       5u,
                       (uint)OracleScPropertyDescriptorStateFlags.None,
                       4700);
            descriptor.Category = basicCategory;
            basicDescriptors.Add(descriptor);

            // Orders the descriptors with the priority comparer before freezing, so reordering the
            // additions above does not change enumeration order.
            basicDescriptors.Sort(OracleScPropertyDescriptorPriorityComparer.s_vInstance);

            // Wrapped read-only so the shared list cannot be changed through the collection after
            // construction.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
                new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(basicDescriptors);
        }
        #endregion
	}
}
