/*
 * Groups the views of a schema into relational and XML collections for comparison. A static
 * constructor builds, once for the type, a shared descriptor set: one Basic category and two
 * collection descriptors that read the schema's view collections, sorted by priority and stored
 * read-only. Each instance owns its two collections and sets itself as their parent.
 * GetPropertyDescriptorsEnumerator serves every instance from the shared static set.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScViewsAggregateContainer : OracleScAggregateContainer
    {
        #region Constructors and Destructors
        /// <summary>
        /// Runs once, before the type is first used, so every instance shares the same descriptors.
        /// </summary>
        static OracleScViewsAggregateContainer()
        {
            OracleScViewsAggregateContainer.s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();

            // category
            OracleScPropertyDescriptorCategory basicCategory = new OracleScPropertyDescriptorCategory(
                    "Basic",
                    OracleScPropertyDescriptorCategoryKind.ViewsAggregateContainerBasic);
            basicCategory.StateFlags = 4u;

            List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

            // collections
            IOracleScObjectGenericPropertyDescriptor propertyDescriptor;
			// RelationalView objects get priority 5000 so that they are
			// displayed in viewer earlier than any other kind of Schema object.
            propertyDescriptor = new OracleScCollectionPropertyDescriptor(
                    "Relational",
                    OracleScPropertyDescriptorKind.ViewsAggregateContainerRelational,
                    OracleScObjectType.RelationalView,
                    delegate(IOracleScObject x) { return ((x as OracleScSchema).Views).RelationalViews; },
                    5u,
                    0u,
                    5000);
            propertyDescriptor.Category = basicCategory;
            propertyDescriptors.Add(propertyDescriptor);

			// XMLView objects get priority 4900 so that they are
			// displayed in viewer earlier than any other kind of Schema object and later than
			// RelationalView objects.
            propertyDescriptor = new OracleScCollectionPropertyDescriptor(
                    "XML",
                    OracleScPropertyDescriptorKind.ViewsAggregateContainerXML,
                    OracleScObjectType.XMLView,
                    delegate(IOracleScObject x) { return ((x as OracleScSchema).Views).XMLViews; },
                    5u,
                    0u,
                    4900);
            propertyDescriptor.Category = basicCategory;
            propertyDescriptors.Add(propertyDescriptor);

            // Sorting before the list is wrapped fixes the order that every later enumeration
            // sees: relational first at 5000, then XML at 4900.
            propertyDescriptors.Sort(OracleScPropertyDescriptorPriorityComparer.s_vInstance);

            // all property descriptors
            OracleScViewsAggregateContainer.s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(propertyDescriptors);
        }
        #endregion // Constructors and Destructors

        #region Public properties
        public override OracleScAggregateType AggregateType { 
            get { return OracleScAggregateType.Views; } 
        }
		public OracleScRelationalViewCollection RelationalViews
		{
			get { return m_vRelationalViews; }
		}
		public OracleScXMLViewCollection XMLViews
		{
			get { return m_vXMLViews; }
		}
        #endregion // Public properties

        #region Protected properties
		/// <summary>
		/// Field initializers run before the constructor body, so both collections exist when the
		/// constructor sets their Parent.
		/// </summary>
		protected OracleScRelationalViewCollection m_vRelationalViews = new OracleScRelationalViewCollection();
		protected OracleScXMLViewCollection m_vXMLViews = new OracleScXMLViewCollection();
        #endregion // Protected properties
          
        #region Private static readonly fields
		private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
        #endregion // Private static readonly fields

        #region Public methods
        public OracleScViewsAggregateContainer()
        {
            // Each collection points back to this container as its parent.
            m_vRelationalViews.Parent = this;
            m_vXMLViews.Parent = this;
        }
        #endregion // Public methods

        #region Public methods
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // Filtering by type and flags is done by the shared static collection; this instance
            // adds nothing of its own.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }
        #endregion // Public methods
    }
}
