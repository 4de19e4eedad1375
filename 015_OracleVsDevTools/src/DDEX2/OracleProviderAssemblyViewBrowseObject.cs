using System;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Browse Object for Oracle Assembly.
	/// </summary>
	internal class OracleProviderAssemblyViewBrowseObject : OracleProviderViewBrowseObject
	{
		/// <summary>
		/// Constructor. Called by framework.
		/// </summary>
		/// <param name="itemId">Item Id.</param>
		/// <param name="hierarchy">Hierarchy.</param>
		public OracleProviderAssemblyViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
			: this(itemId, hierarchy, null)
		{
		}

		/// <summary>
		/// Constructor. Called by framework.
		/// </summary>
		/// <param name="itemId">item id.</param>
		/// <param name="hierarchy">Hierarchy.</param>
		/// <param name="baseBrowseObject">Unmanaged browse object for Oracle Assembly.</param>
		public OracleProviderAssemblyViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
			: base(itemId, hierarchy, baseBrowseObject)
		{
		}

		/// <summary>
		/// Overridden method to add properties.
		/// </summary>
		protected override void InitializeProperties()
		{
		}

		/// <summary>
		/// Gets class name.
		/// </summary>
		/// <returns>class name.</returns>
		public override string GetClassName()
		{
			// Fixed English text that is not taken from the resources, so it is never localized.
			return "Assembly";
		}
	}
}
