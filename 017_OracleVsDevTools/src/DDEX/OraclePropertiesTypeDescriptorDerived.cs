/*
 * Provides property-grid objects for category nodes in Server Explorer. The categories object
 * names itself after the first part of the node's object identifier and adds a read-only
 * Connection property, which it reads from the parent hierarchy. The navigation subclass adds
 * Items, StartIndex and EndIndex. While the Objects view is selected, each of these shows the
 * connection's synonym paging status; in other views each returns whatever value was stored last.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
    class OracleCategoriesBrowseObject : OraclePropertiesTypeDescriptor
    {
        public OracleCategoriesBrowseObject(int itemId, DataViewHierarchyAccessor hierarchyAccessor, object[] browserObjects) : base(itemId, hierarchyAccessor, browserObjects) 
        {
        }

        public override string GetClassName()
        {
            // The class name comes from the first element of the node's identifier.
            object[] objectIdentifier = m_vHierarchyAccessor.GetObjectIdentifier(m_vItemID);
            return objectIdentifier[0].ToString();
        }

        [OracleDisplayName("Connection")]
        [OracleCategory("Connection Category")]
        [OracleDescription("Connection Description")]
        [ReadOnly(true)]
        [Browsable(true)]
        public string ConnectionName
        {
            get
            {
                object connName;
                int itemId = 0;

                // -2 is the int form of VSITEMID_ROOT, so the lookups start from the root of this
                // data view hierarchy.
                itemId = -2;

                // The connection node lives in the parent hierarchy, so the code fetches that
                // hierarchy and the node's item id in it before asking for the name.
                IVsHierarchy ivsh = (IVsHierarchy)m_vHierarchyAccessor.GetProperty((int)itemId, (int)__VSHPROPID.VSHPROPID_ParentHierarchy);
                itemId = (int)m_vHierarchyAccessor.GetProperty((int)itemId, (int)__VSHPROPID.VSHPROPID_ParentHierarchyItemid);

                ivsh.GetProperty((uint)itemId, (int)__VSHPROPID.VSHPROPID_Name, out connName);

                // The cast yields null if the name property is not a string.
                return connName as String;
            }
        }
    }

    class OracleNavigationCategoriesBrowseObject : OracleCategoriesBrowseObject
    {
        public OracleNavigationCategoriesBrowseObject(int itemId, DataViewHierarchyAccessor hierarchyAccessor, object[] browserObjects) : base(itemId, hierarchyAccessor, browserObjects) 
        {
        }

        /// <summary>
        /// These backing fields hold the last computed or set value, and the getters return them
        /// unchanged when no navigation status is available.
        /// </summary>
        protected object m_vItems;
        protected object m_vStartIndex;
        protected object m_vEndIndex;

        [OracleDisplayNameAttribute("StrProperty_Navigation_Items_DisplayName")]
        [OracleDescriptionAttribute("StrProperty_Navigation_Items_Description")]
        [OracleCategoryAttribute("StrProperty_Navigation_Category")]
        [ReadOnly(true)]
        [Browsable(true)]
        public object Items
        {
            get 
            {
                OracleObjectsNavigationStatus navStatus = null;

                // Only the Objects view reads the navigation status; in any other view the getter
                // returns the stored value.
                if (m_vHierarchyAccessor.SelectedDataView == OracleServerExplorerDataViews.ObjectsView.ToString())
                {
                    navStatus = (m_vHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport).SynonymsNavigationStatus;
                }

                if (navStatus != null)
                {
                    int elementsCount = navStatus.ElementCount;

                    // An element count of -1 clears the value, so the grid shows nothing; any
                    // other count is shown as it is.
                    if (elementsCount == -1)
                        m_vItems = null;
                    else
                        m_vItems = elementsCount; 
                }

                return m_vItems; 
            }
            set { m_vItems = value; }
        }


        [OracleDisplayNameAttribute("StrProperty_Navigation_StartIndex_DisplayName")]
        [OracleDescriptionAttribute("StrProperty_Navigation_StartIndex_Description")]
        [OracleCategoryAttribute("StrProperty_Navigation_Category")]
        [ReadOnly(true)]
        [Browsable(true)]
        public object StartIndex
        {
            get 
            {
                OracleObjectsNavigationStatus navStatus = null;

                if (m_vHierarchyAccessor.SelectedDataView == OracleServerExplorerDataViews.ObjectsView.ToString())
                {
                    navStatus = (m_vHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport).SynonymsNavigationStatus;
                }

                if (navStatus != null)
                {
                    int elementsCount = navStatus.ElementCount;
                    // While paging is active, the status StartIndex is shown one higher, so a
                    // start of 0 appears as 1; a count of -1 clears the value.
                    if (elementsCount == -1)
                        m_vStartIndex = null;
                    else
                        m_vStartIndex = navStatus.StartIndex + 1;
                }

                return m_vStartIndex; 
            }
            set { m_vStartIndex = value; }
        }


        [OracleDisplayName("StrProperty_Navigation_EndIndex_DisplayName")]
        [OracleDescription("StrProperty_Navigation_EndIndex_Description")]
        [OracleCategory("StrProperty_Navigation_Category")]
        [ReadOnly(true)]
        [Browsable(true)]
        public object EndIndex
        {
            get 
            {
                OracleObjectsNavigationStatus navStatus = null;

                if (m_vHierarchyAccessor.SelectedDataView == OracleServerExplorerDataViews.ObjectsView.ToString())
                {
                    navStatus = (m_vHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport).SynonymsNavigationStatus;
                }

                if (navStatus != null)
                {
                    int elementsCount = navStatus.ElementCount;
                    // Unlike StartIndex, EndIndex is shown exactly as the status reports it.
                    if (elementsCount == -1)
                        m_vEndIndex = null;
                    else
                        m_vEndIndex = navStatus.EndIndex;
                }

                return m_vEndIndex; 
            }
            set { m_vEndIndex = value; }
        }
    }  
}
