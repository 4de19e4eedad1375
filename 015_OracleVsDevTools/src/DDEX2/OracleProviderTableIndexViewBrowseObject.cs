using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Design.Serialization;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// This BrowseObject provides object specific properties on a given object in a data view or in a database
	/// </summary>
	internal class OracleProviderTableIndexViewBrowseObject : OracleProviderViewBrowseObject
	{
		/// <summary>
		/// Called when constructing feature browse objects for top level objects in the hierarchy.
		/// </summary>
		public OracleProviderTableIndexViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null)
		{}

		/// <summary>
		/// Called when constructing feature browse objects that have a base browse object.
		/// E.g. servers have a base browse object called OracleProviderObjectExplorerConnection
		///
		/// The browse object will query properties from objectExplorerConnection object and
		/// remote objectExplorerConnection objects when needed.  OracleProviderObjectExplorerConnection
		/// object contains all the necessary information for query and druid looks up for this purpose.
		/// </summary>
		public OracleProviderTableIndexViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject) 
		{
        }

		/// <summary>
		/// This browse object adds no properties beyond those of its base.
		/// </summary>
		protected override void InitializeProperties()
		{
        }

		public override string GetClassName()
		{ 
            // Class name shown for this object in the property grid.
            return "Table Index"; 
        }
	}
}
