using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Shell;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Browse Object Provider for View Nodes
    ///  
    /// This class is responsible to provide the properties box with 
    /// in which way the properties of the selected node should be 
    /// rendered.
    /// </summary>
    internal class OracleViewBrowseObjectProvider : OracleCustomViewBrowseObjectProvider
    {
        /*
         * Constructor
         */
        public OracleViewBrowseObjectProvider() : base()
        {
        }

        /*
         * Get Browse Object
         */
        public override object GetBrowseObject(int itemId, object autoBrowseObj)
        {
            object obj = DataViewHierarchyAccessor.GetObjectType(itemId);
            object isRefreshedFromDB = DataViewHierarchyAccessor.GetObjectProperty(itemId, 
                "IsRefreshedFromDB");
            // Nodes not yet loaded from the database are queued for refresh with the connection
            // support; the automatic browse object is returned unchanged.
            if (!(bool)isRefreshedFromDB)
            {
                (DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport).AddNodeToRefresh(
                   DataViewHierarchyAccessor, itemId);
            }
            
            return autoBrowseObj;
        }
    } 
    
    /* 
     * OracleViewBrowseObjectColumnProvider implementation
     */
    internal class OracleViewBrowseColumnObjectProvider : OracleCustomViewBrowseObjectProvider
    {
        /*
         * Constructor
         */
        public OracleViewBrowseColumnObjectProvider() : base()
        {
        }

        /*
         * Get Browse Object
         *
         */
        public override object GetBrowseObject(int itemId, object autoBrowseObj)
        {
            object isRefreshedFromDB = DataViewHierarchyAccessor.GetObjectProperty(itemId, 
                "IsRefreshedFromDB");

            // Column nodes use the same refresh queuing, and the automatic browse object is then
            // wrapped in OracleColumnBrowseObject.
            if (!(bool)isRefreshedFromDB)
            {
                (DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport).AddNodeToRefresh(
                   DataViewHierarchyAccessor, itemId);
            }

            return new OracleColumnBrowseObject(itemId, DataViewHierarchyAccessor, new object[] { autoBrowseObj });
        }
    } 
    
    /* 
     * OracleViewBrowseCategoriesObjectProvider implementation
     * This class is specific to display the properties of OracleCollectionNodeProperties and OracleParameter
     */
    internal class OracleViewBrowseCategoriesObjectProvider : OracleCustomViewBrowseObjectProvider
    {
        private ArrayList m_visitedNodesList = new ArrayList();

        /*
         * Constructor
         */
        public OracleViewBrowseCategoriesObjectProvider() : base()
        {
        }

        /*
         * Get Browse Object
         *
         */
        [SuppressMessage("Microsoft.Usage", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override object GetBrowseObject(int itemId, object autoBrowseObj)
        {
            // Any failure while flagging the refresh is swallowed, so the properties window still
            // receives a browse object.
            try
            {
                OracleConnectionSupport connectionSupport = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                // in VS2005 if refreshfromdb is false show the refresh hyperlink, dev tools will refresh the node
                // in doubleclick event. In VS2008 dev tools will set refreshfromdb to true and ask VSTSDE to
                //do the refresh. When user clicks whereused tab the tab will be refreshed.
                bool refreshFromDB = false;
                // On VSVersion8 the collection is always flagged for refresh; other versions read
                // the node's property.
                if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
                {
                    refreshFromDB = true;
                }
                else
                {
                    refreshFromDB = (bool)DataViewHierarchyAccessor.GetProperty(itemId, -2071);
                }
                // Collection properties are looked up by the node's object type, and the refresh
                // flag is set on that shared entry.
                OracleCollectionNodeProperties collectionNodeProperties = connectionSupport.CollectionsProperties.GetCollectionTypeProperties(DataViewHierarchyAccessor.GetObjectType(itemId));
                if (refreshFromDB || collectionNodeProperties != null)
                {
                    collectionNodeProperties.RefreshCollectionFromDB = true;
                }
            }
            catch { }
            return new OracleCategoriesBrowseObject(itemId, DataViewHierarchyAccessor, new object[] { autoBrowseObj });
        }
    } 
    
    /* 
     * OracleViewBrowseNavigationCategoriesObjectProvider implementation
     * This class is specific to display the properties of OracleObjectType
     */
    internal class OracleViewBrowseNavigationCategoriesObjectProvider : OracleCustomViewBrowseObjectProvider
    {
        /*
         * Constructor
         */
        public OracleViewBrowseNavigationCategoriesObjectProvider() : base()
        {
        }

        /*
         * Get Browse Object
         *
         */
        public override object GetBrowseObject(int itemId, object autoBrowseObj)
        {
            // Object type nodes get no refresh check; a new wrapper around the automatic browse
            // object is returned every time.
            return new OracleNavigationCategoriesBrowseObject(
                itemId, 
                DataViewHierarchyAccessor, 
                new object[] { autoBrowseObj });
        }
    } 
    
}
