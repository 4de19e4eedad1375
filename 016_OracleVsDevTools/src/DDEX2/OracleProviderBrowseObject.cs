using System;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Marshal = System.Runtime.InteropServices.Marshal;

namespace Oracle.VsDevTools.DDEX2
{
    // Summary:
    //     A "Table" implementation of Microsoft.VisualStudio.Data.Core.VsDataBrowseObject
    class OracleProviderTableViewBrowseObject : OracleProviderViewBrowseObject
    {
        // Summary:
        //     Initializes a new instance of the OracleProviderTableViewBrowseObject class.
        //
        // Parameters:
        //   itemId:
        //     The item identifier (ITEMID) of the Visual Studio data view node corresponding
        //     to this browse object.
        //
        //   hierarchy:
        //     The Microsoft.VisualStudio.Data.Services.IVsDataViewHierarchy to use.
        public OracleProviderTableViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null) { }

        //
        // Summary:
        //     Initializes a new instance of the OracleProviderTableViewBrowseObject class.
        //
        // Parameters:
        //   itemId:
        //     The item identifier (ITEMID) of the Visual Studio data view node corresponding
        //     to this browse object.
        //
        //   hierarchy:
        //     The Microsoft.VisualStudio.Data.Services.IVsDataViewHierarchy to use.
        //
        //   baseBrowseObject:
        //     The Microsoft.VisualStudio.Data.Services.IVsDataBrowseObjectFactory implemented
        //     by the currently active data provider.
        public OracleProviderTableViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject) { }

        // Summary:
        //     Updates the properties available from this object.
        protected override void InitializeProperties()
        {
            // Stays null when Kind is missing, not a string, or none of the three listed values,
            // and that null is what gets passed to RemoveProperties.
            string[] vNames = null;

            // The "as string" cast yields null for a non-string or missing Kind, and a switch on
            // null matches no case, so no names are chosen.
            switch(m_vDataObject.Properties["Kind"] as string)
            {
                case "RELATIONAL":
                    // A relational table drops the element name and all table-type properties,
                    // since those belong only to typed tables.
                    vNames = new string[] { "ElementName", "TableTypeKind", "TableTypeOwner", "TableTypeName", "BaseBrowseObject" };
                    break;
                case "XML":
                    // An XML table keeps ElementName and drops the table-type properties.
                    vNames = new string[] {"TableTypeKind", "TableTypeOwner", "TableTypeName", "BaseBrowseObject"};
                    break;
                case "OBJECT":
                    // An object table keeps its TableType properties and drops ElementName.
                    vNames = new string[] { "ElementName", "BaseBrowseObject" };
                    break;
            }

            // Runs after the switch so the names picked for the table's kind are removed from the
            // property list.
            RemoveProperties(vNames);
        }

        // Summary:
        //     Gets the name of this object as it is known to the Visual Studio Database
        //     tools. This method gets called when this browse object is added to the object
        //     list tool. It filters this object out of the Properties window.
        //
        // Returns:
        //     The name of this object as it is known to the Visual Studio Database tools.
        public override string GetClassName()
        {
            // The returned string must stay "Table" to match the class name the database tools
            // expect for this node type.
            return "Table";
        }
    }

    /// <summary>
    /// Creates a table browse object for each table node, passing this provider's Site as the view
    /// hierarchy.
    /// </summary>
    class OracleProviderTableViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public override object CreateBrowseObject(int itemId, Object autoBrowseObj)
        {
            // autoBrowseObj is passed through as the base browse object, so its properties stay
            // available under this one.
            return new OracleProviderTableViewBrowseObject(itemId, this.Site, autoBrowseObj);
        }
    }

    class OracleProviderViewViewBrowseObject : OracleProviderViewBrowseObject
    {
        // Summary:
        //     Initializes a new instance of the OracleProviderViewViewBrowseObject class.
        //
        // Parameters:
        //   itemId:
        //     The item identifier (ITEMID) of the Visual Studio data view node corresponding
        //     to this browse object.
        //
        //   hierarchy:
        //     The Microsoft.VisualStudio.Data.Services.IVsDataViewHierarchy to use.
        public OracleProviderViewViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null) { }

        //
        // Summary:
        //     Initializes a new instance of the OracleProviderViewViewBrowseObject class.
        //
        // Parameters:
        //   itemId:
        //     The item identifier (ITEMID) of the Visual Studio data view node corresponding
        //     to this browse object.
        //
        //   hierarchy:
        //     The Microsoft.VisualStudio.Data.Services.IVsDataViewHierarchy to use.
        //
        //   baseBrowseObject:
        //     The Microsoft.VisualStudio.Data.Services.IVsDataBrowseObjectFactory implemented
        //     by the currently active data provider.
        public OracleProviderViewViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject) { }

        // Summary:
        //     Updates the properties available from this object.
        protected override void InitializeProperties()
        {
            string[] vNames = null;

            // Same kind rule as for tables: a Kind that is missing or unknown leaves vNames null.
            switch(m_vDataObject.Properties["Kind"] as string)
            {
                case "RELATIONAL":
                    // A relational view drops the element name and the view-type properties.
                    vNames = new string[] { "ElementName", "ViewTypeKind", "ViewTypeOwner", "ViewTypeName", "BaseBrowseObject" };
                    break;
                case "XML":
                    // An XML view keeps ElementName and drops the view-type properties.
                    vNames = new string[] { "ViewTypeKind", "ViewTypeOwner", "ViewTypeName", "BaseBrowseObject" };
                    break;
                case "OBJECT":
                    // An object view keeps its ViewType properties and drops ElementName.
                    vNames = new string[] { "ElementName", "BaseBrowseObject" };
                    break;
            }

            RemoveProperties(vNames);
        }

        // Summary:
        //     Gets the name of this object as it is known to the Visual Studio Database
        //     tools. This method gets called when this browse object is added to the object
        //     list tool. It filters this object out of the Properties window.
        //
        // Returns:
        //     The name of this object as it is known to the Visual Studio Database tools.
        public override string GetClassName()
        {
            // The returned string must stay "View" to match what the database tools expect for
            // view nodes.
            return "View";
        }
    }

    /// <summary>
    /// Creates a view browse object for each view node, wired the same way as the table provider.
    /// </summary>
    class OracleProviderViewViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        public override object CreateBrowseObject(int itemId, Object autoBrowseObj)
        {
            return new OracleProviderViewViewBrowseObject(itemId, this.Site, autoBrowseObj);
        }
    }
}
