using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Browse object provider for View.
	/// </summary>
	internal class OracleProviderUserDefinedTypeMethodResultViewBrowseObjectProvider
		: OracleProviderViewBrowseObjectProvider
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public OracleProviderUserDefinedTypeMethodResultViewBrowseObjectProvider() : base()
		{
		}

		/// <summary>
		/// Creates instance of <see cref="OracleProviderUserDefinedTypeMethodResultViewBrowseObject"/>.
		/// </summary>
		/// <param name="itemId">Identifies the data view tree node that owns this browse object.</param>
		/// <param name="autoBrowseObj">Auto browse object.</param>
		/// <returns><see cref="OracleProviderUserDefinedTypeMethodResultViewBrowseObject"/>.</returns>
		public override object CreateBrowseObject(int itemId, object autoBrowseObj)
		{
			// The browse object is tied to this provider's Site, and the auto browse object is
			// passed through for wrapping.
			return new OracleProviderUserDefinedTypeMethodResultViewBrowseObject(itemId, this.Site, autoBrowseObj);
		}
	}
}
