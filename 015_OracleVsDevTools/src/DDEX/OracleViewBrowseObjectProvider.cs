/*
 * Supplies the object the property browser shows for a data view node. The base provider hands
 * back the automatically built browse object unchanged. Each derived provider wraps that object,
 * with the item id and the hierarchy accessor, in a column, category or navigation-category browse
 * object.
 */
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell;



namespace Oracle.VsDevTools.DDEX
{
	internal class OracleViewBrowseObjectProvider : DataViewBrowseObjectProvider
	{
		public OracleViewBrowseObjectProvider ()
		{}

		public override object GetBrowseObject (int itemId, object autoBrowseObj)
		{
			// Returning the automatic object as is keeps the default properties for nodes that
			// need no custom wrapper.
			return autoBrowseObj;
		}
	}

    internal class OracleViewBrowseColumnObjectProvider : OracleViewBrowseObjectProvider
    {
        public OracleViewBrowseColumnObjectProvider ()
		{}

		public override object GetBrowseObject (int itemId, object autoBrowseObj)
		{
			// The automatic object is passed inside a one-element array.
			return new OracleColumnBrowseObject (itemId, this.DataViewHierarchyAccessor, new object[] { autoBrowseObj });
		}
    }

    internal class OracleViewBrowseCategoriesObjectProvider : OracleViewBrowseObjectProvider
    {
        public OracleViewBrowseCategoriesObjectProvider ()
		{}

		public override object GetBrowseObject (int itemId, object autoBrowseObj)
		{
			return new OracleCategoriesBrowseObject (itemId, this.DataViewHierarchyAccessor, new object[] { autoBrowseObj });
		}
    }

    internal class OracleViewBrowseNavigationCategoriesObjectProvider : OracleViewBrowseObjectProvider
    {
        public OracleViewBrowseNavigationCategoriesObjectProvider ()
		{}

		public override object GetBrowseObject (int itemId, object autoBrowseObj)
		{
			return new OracleNavigationCategoriesBrowseObject (itemId, this.DataViewHierarchyAccessor, new object[] { autoBrowseObj });
		}
    }
}
