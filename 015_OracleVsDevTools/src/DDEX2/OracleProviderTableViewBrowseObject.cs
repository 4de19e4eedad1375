/*
 * Browse object for table nodes that reports the class name "Table" and trims its property list
 * according to the table's Kind.
 */
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderTableViewBrowseObject : OracleProviderViewBrowseObject
    {
        public OracleProviderTableViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) :
            this(itemId, hierarchy, null)
        {
        }

        public OracleProviderTableViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) :
            base(itemId, hierarchy, baseBrowseObject)
        {
        }

        protected override void InitializeProperties()
        {
            string[] propertiesToRemove = null;
            // The as-cast gives null when Kind is missing or not a string.
            string kind = m_vDataObject.Properties["Kind"] as string;
            // All three known kinds drop BaseBrowseObject. RELATIONAL also drops ElementName and
            // the three TableType properties, OBJECT also drops ElementName, and XML also drops
            // the TableType properties. Any other Kind passes null to RemoveProperties.
            switch (kind)
            {
                case "RELATIONAL":
                    propertiesToRemove = new string[] { "ElementName", "TableTypeKind", "TableTypeOwner", "TableTypeName", "BaseBrowseObject" };
                    break;
                case "OBJECT":
                    propertiesToRemove = new string[] { "ElementName", "BaseBrowseObject" };
                    break;
                case "XML":
                    propertiesToRemove = new string[] { "TableTypeKind", "TableTypeOwner", "TableTypeName", "BaseBrowseObject" };
                    break;
            }
            RemoveProperties(propertiesToRemove);
        }

        public override string GetClassName()
        {
            return "Table";
        }
    }// end of OracleProviderTableViewBrowseObject class
}
