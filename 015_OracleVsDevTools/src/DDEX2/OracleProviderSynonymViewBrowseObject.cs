/*
 * Describes synonym nodes for the properties view, relying on the base class for properties and
 * reporting a fixed class name.
 */
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderSynonymViewBrowseObject: OracleProviderViewBrowseObject
    {
        public OracleProviderSynonymViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
            : this(itemId, hierarchy, null)
        {
        }

        public OracleProviderSynonymViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
            : base(itemId, hierarchy, baseBrowseObject)
        {
        }

        /// <summary>
        /// No synonym-specific properties are added here.
        /// </summary>
        protected override void InitializeProperties()
        {
        }

        public override string GetClassName()
        {
            // A literal rather than a resource string, so this name is not localized.
            return "Synonym";
        }
    }
}
