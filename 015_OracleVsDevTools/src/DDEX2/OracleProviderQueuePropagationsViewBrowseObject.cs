using System;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Browse Object for Oracle Queue.
	/// </summary>
	internal class OracleProviderQueuePropagationsViewBrowseObject : OracleProviderViewBrowseObject
	{
		/// <summary>
		/// Constructor. Called by framework.
		/// </summary>
		/// <param name="itemId">Item Id.</param>
		/// <param name="hierarchy">Hierarchy.</param>
		public OracleProviderQueuePropagationsViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
			: this(itemId, hierarchy, null)
		{
		}

		/// <summary>
		/// Constructor. Called by framework.
		/// </summary>
		/// <param name="itemId">item id.</param>
		/// <param name="hierarchy">Hierarchy.</param>
		/// <param name="baseBrowseObject">Unmanaged browse object for Oracle Queue Propagations.</param>
		public OracleProviderQueuePropagationsViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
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
			// Localized caption taken from resources, unlike Assembly's fixed name.
			return OracleSVCRes.GetString(OracleRESStr.CaptionPropagations);
		}
	}
}
